using UnityEngine;

/// <summary>
/// Wobbles its object round a small circle about the place it started at.
/// </summary>
public class CircleMovement : MonoBehaviour
{
    private const float radius = 10f;
    private const float turnsPerSecond = 0.5f;

    private Vector3 _center;
    private float _angle;

    void Start()
    {
        _center = transform.localPosition;
    }

    void Update()
    {
        _angle += Time.deltaTime * turnsPerSecond * 2f * Mathf.PI;
        transform.localPosition = _center + new Vector3(Mathf.Cos(_angle) - 1f, Mathf.Sin(_angle), 0f) * radius;
    }
}

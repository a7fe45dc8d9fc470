using UnityEngine;

/// <summary>
/// An eye's pupil: it turns from the eye's centre toward the object looked at.
/// </summary>
public class Looker : MonoBehaviour
{
    private const float reach = 0.3f;

    public Transform lookObject;
    private Vector3 _center;

    void Start()
    {
        _center = transform.localPosition;
    }

    void Update()
    {
        if (lookObject == null)
        {
            return;
        }
        Vector3 direction = lookObject.position - (transform.parent != null ? transform.parent.TransformPoint(_center) : _center);
        direction.z = 0f;
        transform.localPosition = _center + direction.normalized * reach;
    }
}

using UnityEngine;

/// <summary>
/// The swim catch background layers: its children drift against the swimming direction, along x
/// when isLeftFly, else along y, and wrap round past minPos by size.
/// </summary>
public class SwinCatchParallax : MonoBehaviour
{
    public bool isLeftFly = true;
    public float speed = 100f;
    public float minPos = -2000f;
    public float size = 4000f;

    void Update()
    {
        Vector3 step = (isLeftFly ? Vector3.right : Vector3.up) * speed * Time.deltaTime;
        foreach (Transform child in transform)
        {
            child.localPosition -= step;
            float pos = isLeftFly ? child.localPosition.x : child.localPosition.y;
            if (pos < minPos)
            {
                child.localPosition += (isLeftFly ? Vector3.right : Vector3.up) * size;
            }
        }
    }
}

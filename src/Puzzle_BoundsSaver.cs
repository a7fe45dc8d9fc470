/*
 * Keeps currB as an axis-aligned box around all child renderers that covers both this frame's and
 * the previous frame's extent, so movement between frames is included. Start, also available from
 * the context menu, seeds both fields.
 */
using UnityEngine;

public class Puzzle_BoundsSaver : MonoBehaviour {

    public Bounds lastB;
    public Bounds currB;
    private Bounds frameBounds;
    [ContextMenu("start")]
	void Start () {
        lastB = getBounds();
        currB = lastB;
	}
	
	// Update is called once per frame
	void Update () {
        frameBounds = getBounds();
        currB = add(lastB, frameBounds);
        lastB = frameBounds;
	}

    private Bounds getBounds()
    {
        Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
        // Starting from a zero-size box at the transform position keeps the pivot inside the
        // result even when the renderers lie elsewhere.
        Bounds bounds = new Bounds(transform.position, Vector3.zero);
        if (renderers.Length < 1)
            return bounds;
        foreach (Renderer renderer in renderers)
        {
            bounds = add(bounds, renderer.bounds);
        }
        return bounds;
    }

    /// <summary>
    /// Union by componentwise min and max, rebuilt as a box from its centre and size.
    /// </summary>
    private Bounds add(Bounds b1, Bounds b2)
    {
        Vector3 min = new Vector3(Mathf.Min(b1.min.x, b2.min.x),
        Mathf.Min(b1.min.y, b2.min.y), Mathf.Min(b1.min.z, b2.min.z));
        Vector3 max = new Vector3(Mathf.Max(b1.max.x, b2.max.x),
        Mathf.Max(b1.max.y, b2.max.y), Mathf.Max(b1.max.z, b2.max.z));
        return new Bounds((max + min) / 2, max - min);
    }
}

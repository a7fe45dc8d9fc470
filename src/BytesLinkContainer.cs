/*
 * MeshUnParser builds or reuses this object's mesh from link in Awake and releases it in
 * OnDestroy.
 */
using UnityEngine;

public class BytesLinkContainer : MonoBehaviour {

    public TextAsset link;
    private void Awake()
    {
        MeshUnParser.Unpack(this);
    }
    private void OnDestroy()
    {
        MeshUnParser.Decrement(this);
    }
}

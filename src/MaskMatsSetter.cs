/*
 * Switches the materials of active child MeshRenderers to a masking shader and feeds them the mask
 * object's world rectangle. Init must run first, since mats is null until it fills the list.
 * SetPosSize then writes the bounds, and does so in every LateUpdate while everyFrame is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaskMatsSetter : MonoBehaviour {
    public GameObject MaskGO;
    public Texture mask;
    public bool everyFrame;
    List<Material> mats;

    [ContextMenu("Init")]
    public void Init()
    {
        mats = new List<Material>(200);
        MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer meshRenderer in renderers)
        {
            Material[] materials = meshRenderer.materials;
            foreach (Material mat in materials)
            {
                // A shader name without "Default" is left unchanged. Reading materials gives
                // per-renderer copies, so shared materials are untouched.
                mat.shader = Shader.Find(mat.shader.name.Replace("Default", "Mask"));
                mat.SetTexture("_MaskTex", mask);
                mats.Add(mat);
            }
        }
    }
    private void LateUpdate()
    {
        if (everyFrame)
        {
            SetPosSize();
        }
    }
    public void SetPosSize()
    {
        Bounds b = MaskGO.GetComponent<Renderer>().bounds;
        float x = b.min.x, y = b.min.y;
        float w = b.size.x, h = b.size.y;
        {
            foreach (Material mat in mats)
            {
                // The vector packs the min corner, then the size: bounds from (1,2) to (4,6) give
                // (1,2,3,4).
                mat.SetVector("_PosSize", new Vector4(x, y, w, h));
            }
        }
    }
}

/*
 * Inspection and tinting tool for this object's mesh that also runs in edit mode. The start menu
 * copies the mesh arrays into public fields, and Update then uses vert and bw to outline the
 * vertex at HighlightIndex and log its first two bone weights. The rad and line menus overwrite
 * the vertex colors of the MeshFilter's shared mesh with red-to-blue gradients, and fix mats
 * rebuilds the renderer's materials.
 */
using UnityEngine;

[ExecuteInEditMode]

public class RazborMesha : MonoBehaviour
{
    public Vector2[] uv;
    public Vector2[] uv1;
    public Vector3[] vert;
    public int[] tria;
    public Color[] colors;
    public Matrix4x4[] bp;
    public BoneWeight[] bw;

    public bool saveMesh;
    public string path;
    public int HighlightIndex=-1;

	[ContextMenu("start")]
	void StartRazbor()
    {
        Mesh mesh;

        MeshFilter meshFilter= GetComponent<MeshFilter>();
        // MeshFilter is checked before SkinnedMeshRenderer. Without either, or without a mesh, the
        // fields keep their previous values.
        if(!meshFilter)
        {
            SkinnedMeshRenderer sRenderer = GetComponent<SkinnedMeshRenderer>();
            if (!sRenderer)
            {
                return;
            }
            mesh=sRenderer.sharedMesh;
        }
        else
        {
            mesh = meshFilter.sharedMesh;
        }

        if(!mesh)
        {
            return;
        }

        uv = mesh.uv;
        vert = mesh.vertices;
        uv1 = mesh.uv2;
        tria = mesh.triangles;
        colors = mesh.colors;
        bp = mesh.bindposes;
        bw = mesh.boneWeights;
    }
    [ContextMenu("rad")]
    void RadianGradient()
    {
        Color start = Color.red,
        end = Color.blue;
        
        
        // This writes into the shared mesh, so every object using it changes. Bounds are refreshed
        // first so that center and extents match the current vertices.
        Mesh mesh = gameObject.GetComponent<MeshFilter>().sharedMesh;
        mesh.RecalculateBounds();
        Vector3[] vertexes = mesh.vertices;
        Color[] colors = new Color[vertexes.Length];

        float maxLenth;
        maxLenth = ((Vector2)mesh.bounds.extents).magnitude;
        Vector3 center = mesh.bounds.center;
        for (int i = 0; i < colors.Length; ++i)
        {
            // XY distance is divided by the length of the extents: extents (3,4) give 5, so a
            // vertex 3 units right of center gets 0.6, and the bounding-box corners reach 1.
            float lerp = ((Vector2)(vertexes[i] - center)).magnitude / maxLenth;
            colors[i] = Color.Lerp(start, end, lerp);
        }
        mesh.colors = colors;
    }
    [ContextMenu("line")]
    void LineGradient()
    {
        Color start = Color.red,
        end = Color.blue;


        Mesh mesh = gameObject.GetComponent<MeshFilter>().sharedMesh;
        mesh.RecalculateBounds();
        Vector3[] vertexes = mesh.vertices;
        Color[] colors = new Color[vertexes.Length];

        float width;
        width = mesh.bounds.size.x;
        float startPos = mesh.bounds.min.x;
        for (int i = 0; i < colors.Length; ++i)
        {
            // The leftmost vertex gets red and the rightmost blue: with min x -5 and width 10, x 0
            // gives 0.5.
            float lerp = (vertexes[i].x - startPos) / width;
            colors[i] = Color.Lerp(start, end, lerp);
        }
        mesh.colors = colors;
    }
    // Update is called once per frame
    void Update ()
    {
        DrawDebug();
    }
    void DrawDebug()
    {
        // Nothing is drawn until start has filled vert. The marker uses position and lossy X/Y
        // scale only, ignoring rotation and Z, and forms a diamond 3 units from center to each
        // tip.
        if(vert != null && vert.Length > 0&& HighlightIndex>=0 && HighlightIndex<vert.Length)
        {
            Vector3 dotPos = transform.position + new Vector3(transform.lossyScale.x * vert[HighlightIndex].x,
                                                              transform.lossyScale.y * vert[HighlightIndex].y);
            Vector3 upPoint = dotPos + Vector3.up * 3,
                    rightPoint = dotPos + Vector3.right * 3,
                    downPoint = dotPos + Vector3.down * 3,
                    leftPoint = dotPos + Vector3.left * 3;

            Debug.DrawLine(upPoint, rightPoint, Color.red);
            Debug.DrawLine(rightPoint, downPoint, Color.red);
            Debug.DrawLine(downPoint, leftPoint, Color.red);
            Debug.DrawLine(leftPoint, upPoint, Color.red);
            if(HighlightIndex>-1 && bw.Length > 0)
            {
                // The modulo guards against bw being shorter than vert; a mesh without bone
                // weights has none to log.
                BoneWeight bone = bw[HighlightIndex % bw.Length];
                Debug.Log(string.Format("i1 {0} i2 {1} w1 {2} w2 {3}", bone.boneIndex0, bone.boneIndex1, bone.weight0 ,bone.weight1));
            }

        }
    }
	[ContextMenu("fix mats")]
	public void FixMaterials()
	{
		Renderer r = GetComponent<Renderer>();
		Material[] mats = r.sharedMaterials;
		for(int i =0; i<mats.Length; ++i)
		{
			// Each new material keeps only the shader plus _GradientColor and _Color from the old
			// one, so other properties return to shader defaults. Assigning materials gives this
			// renderer its own set.
			Material m = new Material(mats [i].shader);
			if(m.HasProperty("_GradientColor"))
				m.SetTexture ("_GradientColor", mats[i].GetTexture ("_GradientColor"));
			if (m.HasProperty("_Color"))
				m.color= mats[i].color;
			mats [i] = m;
		}
		r.materials = mats;
	}
}

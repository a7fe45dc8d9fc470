using UnityEngine;

/// <summary>
/// Stores the names and local positions of puzzle pieces so the children can be removed in the
/// editor and rebuilt at runtime as textured quads.
/// </summary>
public class Detali_Storing : MonoBehaviour {

	public Color color;

	public string[] _detaliNames;				// names of detali
	public Vector3[] _detaliPos;				// localPositions of detali

	[ContextMenu("Pack")]
	public void Pack () {
		int c = transform.childCount;
		_detaliNames = new string[c];
		_detaliPos = new Vector3[c];

		Vector2 _scale = (Vector2)transform.parent.GetChild(0).localScale;

		if(_scale != Vector2.one)												// Ищем scale отличный от 1
		{
			Transform iknow = transform.parent.GetChild(0);						// скейлим detali и его родителя
			var t_pos = iknow.localPosition;
			t_pos.x = t_pos.x / _scale.x;
			t_pos.y = t_pos.y / _scale.y;
			iknow.localPosition = t_pos;
			// Depth scale is kept; only x and y are reset to 1.
			iknow.localScale = new Vector3(1,1,iknow.localScale.z);

			foreach(Transform _t in transform)									// скейлим все детали
			{
				var __pos = _t.localPosition;
				__pos.x = __pos.x / _scale.x;
				__pos.y = __pos.y / _scale.y;
				_t.localPosition = __pos;
				_t.localScale = new Vector3(1,1,iknow.localScale.z);
			}
		}

		for (int w = 0; w < c; w++)
		{
			_detaliNames[w] = transform.GetChild(w).name;
			_detaliPos[w] = transform.GetChild(w).localPosition;
		}

		// Deleted from the end so the remaining child indices stay valid while removing.
		for(int i = c-1;i > -1;i--)												// удаляем все-все-все
		{
			DestroyImmediate(transform.GetChild(i).gameObject);
		}
	}

	[ContextMenu("UnPack")]
	public void UnPack () {
		int _d = _detaliNames.Length;
		GameObject _container = transform.parent.GetChild(0).gameObject;		// получаем контейнер
		Vector3 _scale = _container.transform.localScale;						// для скейла

		for(int i = 0; i < _d; i ++)
		{
			Transform _piece = _container.FindChild(_detaliNames[i]).transform;	// ищем детали по имени
			_piece.gameObject.SetActive(true);									// включаем детали на случай если забыли
			// Rendered before the original renderer is switched off, since a disabled renderer
			// would not show in the capture.
			Texture tex = rendGOInTex(_piece);
			_piece.GetComponent<Renderer>().enabled = false;						// тем самым отключаем нативный рендерер создателя детали

			Mesh m = null;															// мешь - основа для текстуры
			MeshFilter mf = _piece.GetComponent<MeshFilter>(); 
			if(mf != null && mf.sharedMesh != null) 			
			{
				m = mf.sharedMesh; 
			}
			else
			{
				// Pieces without a usable MeshFilter must have a SkinnedMeshRenderer.
				m = _piece.GetComponent<SkinnedMeshRenderer>().sharedMesh;
			}

			// Mesh centre as a fraction of mesh size, then rescaled to texture pixels, so the quad
			// keeps the piece's pivot offset.
			var mid = m.bounds.center;
			mid.x = mid.x / m.bounds.size.x;
			mid.y = mid.y / m.bounds.size.y;
			
			Mesh mesh = new Mesh();

			// Quad the size of the texture in pixels; for a 200x100 texture the corners are at
			// ±100, ±50 around the offset.
			Vector3 half = new Vector3(tex.width/2, tex.height/2 , 0);
			Vector3 half2 = new Vector3(half.x, -half.y, 0);
			mid.x = mid.x * tex.width ; mid.y = mid.y * tex.height;

			mid.z = 0;

			mesh.vertices = new Vector3[]{-half+mid, -half2+mid, half+mid, half2+mid};// для всех позиций
			
			// UVs in the same corner order as the vertices, so the texture is not flipped.
			mesh.uv = new Vector2[]{Vector2.zero,Vector2.up,Vector2.one,Vector2.right};	// для всех текстур
			
			mesh.triangles = new int[]{0, 1, 2, 0, 2, 3};		// для всех треугольников
						
			Material M = new Material(Shader.Find("Custom/SiluetteShader"));
	        M.mainTexture = tex;
			M.SetTexture("_AlphaMap", tex);
	        M.color = color;

			Material _M = new Material(Shader.Find("Unlit/Transparent"));
	        _M.mainTexture = tex;

			Transform outP = new GameObject(_piece.name + "_Copy").transform;
			outP.parent = _piece.parent;
			outP.position = _piece.position;
			outP.localScale = _piece.localScale;
			outP.localRotation = _piece.localRotation;
			outP.gameObject.AddComponent<MeshRenderer>().sharedMaterial = M;
			outP.gameObject.AddComponent<MeshFilter>().sharedMesh = mesh;

			// Same name as the piece so later actions find it by name; its renderer starts off.
			Transform outP2 = new GameObject(_piece.name).transform;
			outP2.parent = transform;
			outP2.localScale = _scale;
			outP2.localPosition = _detaliPos[i];
			outP2.rotation = outP.rotation;
			outP2.gameObject.AddComponent<MeshRenderer>().material = _M;
			outP2.gameObject.GetComponent<MeshRenderer>().enabled = false;
			outP2.gameObject.AddComponent<MeshFilter>().mesh = mesh;
			outP2.gameObject.AddComponent<PlayMakerFSM>();
			outP2.gameObject.AddComponent<BoxCollider>();
		}
	}
///<summary>
/// Rasterize (transform -> gameobject -> rotation/scale/translation -> "rendering ruled: main" -> texture)  
/// t - transform  
///</summary>
	public static Texture rendGOInTex(Transform t)
	{
		//move to a point of origin T
		Vector3 euler = t.rotation.eulerAngles;
		// Undoes rotation and parent scale so the capture is axis-aligned and at the piece's world
		// size in units.
		t.rotation = Quaternion.identity;

		Vector3 scale = t.localScale;
		Vector3 pScale = t.parent.lossyScale;
		t.localScale = new Vector3(1f / pScale.x, 1f / pScale.y, 1);

		//get the rendered size of GO
		Bounds b = t.GetComponent<Renderer>().bounds;			
		float x = b.size.x;
		float y = b.size.y;

		//changing layer everywhere, cause target cams' rendered layer won't be reversed
		int originalLayer = t.gameObject.layer;
		// Only this object is moved to layer 10, not its children, so the camera below sees this
		// object alone.
		setLayer(t, 10, false);

		//new GO for cameraing, creating camera with setted params
		GameObject g = new GameObject();
		g.layer = 10;
		g.transform.position = b.center + (Vector3.back * 100);
		Camera cam = g.AddComponent<Camera>();
		cam.orthographic = true;
		// Camera frame matches the renderer bounds exactly, one pixel per world unit.
		cam.orthographicSize = y/2;
		cam.aspect = x/y;
		cam.backgroundColor = new Color(0,0,0,0);
		// Mask 1024 is bit 10, layer 10 only.
		cam.cullingMask = 1024; //10 layer
		cam.clearFlags = CameraClearFlags.Color;
		cam.nearClipPlane = 1;
		cam.farClipPlane = 10000;

		//creating new texture rend
		RenderTexture rt = new RenderTexture((int)x, (int)y, 16, RenderTextureFormat.Default);
		rt.name = t.name + "_tex";
		cam.targetTexture = rt;

		//rendering to texture
		    cam.Render();
		    rt.Create();

		cam.targetTexture = null;

		//delete all under for empty up
		Object.Destroy(g);

		Texture returnTexture = rt;

		//back
		t.rotation = Quaternion.Euler(euler);
		t.localScale = scale;
		setLayer(t, originalLayer, false);

		return returnTexture;
	}

	/// <summary>
	/// Recursion defaults to including children, but rendGOInTex passes false.
	/// </summary>
	public static void setLayer(Transform t, int layer, bool child = true)		// grand set layer check)
	{
		t.gameObject.layer = layer;

		if(child)
		{
			foreach(Transform child_ in t)
			{
				setLayer(child_, layer);
			}
		}
	}

	public static Bounds getBounds(Transform t) {										// 1 from 2, GO up mesh border getter
		Renderer[] c = t.GetComponentsInChildren<Renderer>();
		// An object without renderers gives empty bounds at its own position.
		var b = (c.Length > 0) ? c[0].bounds : new Bounds(t.position,Vector3.zero);
		
		if(c.Length >= 2){
			foreach(Renderer r in c){
				b = add(b, r.bounds);
			}
		}
		return b;
	}
	public static Bounds add(Bounds b1, Bounds b2){									// 2 from 2, GO up mesh border getter
		// Grows b1 to include both corners of b2, which is enough for axis-aligned boxes.
		b1.Encapsulate(b2.min);
		b1.Encapsulate(b2.max);
		return b1;
	}
}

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
		int count = transform.childCount;
		_detaliNames = new string[count];
		_detaliPos = new Vector3[count];

		Vector2 _scale = transform.parent.GetChild(0).localScale;

		if(_scale != Vector2.one)												// Ищем scale отличный от 1
		{
			Transform container = transform.parent.GetChild(0);						// скейлим detali и его родителя
			var t_pos = container.localPosition;
			t_pos.x = t_pos.x / _scale.x;
			t_pos.y = t_pos.y / _scale.y;
			container.localPosition = t_pos;
			// Depth scale is kept; only x and y are reset to 1.
			container.localScale = new Vector3(1,1,container.localScale.z);

			foreach(Transform child in transform)									// скейлим все детали
			{
				var pos = child.localPosition;
				pos.x = pos.x / _scale.x;
				pos.y = pos.y / _scale.y;
				child.localPosition = pos;
				child.localScale = new Vector3(1,1,container.localScale.z);
			}
		}

		for (int w = 0; w < count; w++)
		{
			_detaliNames[w] = transform.GetChild(w).name;
			_detaliPos[w] = transform.GetChild(w).localPosition;
		}

		// Deleted from the end so the remaining child indices stay valid while removing.
		for(int i = count-1;i > -1;i--)												// удаляем все-все-все
		{
			DestroyImmediate(transform.GetChild(i).gameObject);
		}
	}

	[ContextMenu("UnPack")]
	public void UnPack () {
		int count = _detaliNames.Length;
		GameObject _container = transform.parent.GetChild(0).gameObject;		// получаем контейнер
		Vector3 _scale = _container.transform.localScale;						// для скейла

		for(int i = 0; i < count; i ++)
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
						
			Material silhouetteMaterial = new Material(Shader.Find("Custom/SiluetteShader"));
	        silhouetteMaterial.mainTexture = tex;
			silhouetteMaterial.SetTexture("_AlphaMap", tex);
	        silhouetteMaterial.color = color;

			Material pieceMaterial = new Material(Shader.Find("Unlit/Transparent"));
	        pieceMaterial.mainTexture = tex;

			Transform copy = new GameObject(_piece.name + "_Copy").transform;
			copy.parent = _piece.parent;
			copy.position = _piece.position;
			copy.localScale = _piece.localScale;
			copy.localRotation = _piece.localRotation;
			copy.gameObject.AddComponent<MeshRenderer>().sharedMaterial = silhouetteMaterial;
			copy.gameObject.AddComponent<MeshFilter>().sharedMesh = mesh;

			// Same name as the piece so later actions find it by name; its renderer starts off.
			Transform storedPiece = new GameObject(_piece.name).transform;
			storedPiece.parent = transform;
			storedPiece.localScale = _scale;
			storedPiece.localPosition = _detaliPos[i];
			storedPiece.rotation = copy.rotation;
			storedPiece.gameObject.AddComponent<MeshRenderer>().material = pieceMaterial;
			storedPiece.gameObject.GetComponent<MeshRenderer>().enabled = false;
			storedPiece.gameObject.AddComponent<MeshFilter>().mesh = mesh;
			storedPiece.gameObject.AddComponent<PlayMakerFSM>();
			storedPiece.gameObject.AddComponent<BoxCollider>();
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
		GameObject cameraObject = new GameObject();
		cameraObject.layer = 10;
		cameraObject.transform.position = b.center + (Vector3.back * 100);
		Camera cam = cameraObject.AddComponent<Camera>();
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
		Object.Destroy(cameraObject);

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
		Renderer[] renderers = t.GetComponentsInChildren<Renderer>();
		// An object without renderers gives empty bounds at its own position.
		var b = (renderers.Length > 0) ? renderers[0].bounds : new Bounds(t.position,Vector3.zero);
		
		if(renderers.Length >= 2){
			foreach(Renderer r in renderers){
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

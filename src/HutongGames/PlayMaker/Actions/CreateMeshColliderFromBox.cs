/*
 * Replaces the owner's BoxCollider with a MeshCollider built from a flat quad that matches the
 * box's X/Y extent. The quad lies at local z 0.01 whatever the box's depth. Afterwards the box is
 * disabled, not removed.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Caltavel_UniAction")]
	public class CreateMeshColliderFromBox : FsmStateAction
	{
		public FsmOwnerDefault own;

		BoxCollider box;
		Vector3 size;
		Vector3 center;

		public override void OnEnter ()
        {
			GameObject go = Fsm.GetOwnerDefaultTarget (own);
			box = go.GetComponent<BoxCollider> ();
			// Uses half extents. A size of (2,4,1) with center (1,0,0) puts the quad's corners at
			// x 0 and 2 and at y -2 and 2.
			size = box.size /2f;
			center = box.center;

			Mesh boxMesh = new Mesh();
			boxMesh.name = "Scripted_New_Mesh";
	
			// Corners run bottom-left, bottom-right, top-right, top-left, and the triangle list
			// depends on this order.
			boxMesh.vertices = new Vector3[] {
				new Vector3 (-size.x + center.x, -size.y+center.y, 0.01f),
				new Vector3 (+size.x + center.x, -size.y+center.y, 0.01f),
				new Vector3 (+size.x + center.x, +size.y+center.y, 0.01f),
				new Vector3 (-size.x + center.x, +size.y+center.y, 0.01f),
			};
			
			boxMesh.uv = new Vector2[] {
				new Vector2 (0, 0),
				new Vector2 (0, 1),
				new Vector2 (1, 1),
				new Vector2 (1, 0),
			};
			
			// Both triangles wind so the face points toward local -z, the side seen by a camera
			// looking along +z.
			boxMesh.triangles = new int[] { 0, 2, 1, 0, 3, 2};
			
			boxMesh.RecalculateNormals ();
			MeshCollider mesh = go.AddComponent<MeshCollider> ();
			mesh.sharedMesh = boxMesh;
			// Disabling leaves the BoxCollider on the object, so a later run still finds it and
			// its size; each run adds another MeshCollider.
			box.enabled = false;

			Finish ();
		}
	}
}

/*
 * Fits the character (the parent of Pers) on screen while leaving room for the detail boxes. The
 * combined bounds of the parent's first two children are measured. The parent is then scaled
 * uniformly in x and y so those bounds fit a region 150 units narrower than the screen and one box
 * size shorter. Next it is moved so the scaled bounds' center lands one box size divided by 2.25
 * above the origin. An object named ParentForDetali, if found, gets the same scale.
 */
using Assets.Scripts.Lornetra;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Boxes")]
	public class Boxes_SetScaleForPers : FsmStateAction
	{
		public FsmGameObject Pers;
		public FsmFloat BoxSize;
		const string gameObjectName = "ParentForDetali";

		public override void OnEnter ()
		{
			float screenHeight_half = Camera.main.orthographicSize;
			// The full screen width: half height times aspect times 2.
			float screenWidth = screenHeight_half * Camera.main.aspect * 2;
			GameObject parent = Pers.Value.transform.parent.gameObject;
			float detaliSize = BoxSize.Value;

			Bounds persBorder = GetBoundsSize.Instance.Add(GetBoundsSize.Instance.GetBoundsAll(parent.transform.GetChild(0)),
			                                               GetBoundsSize.Instance.GetBoundsAll(parent.transform.GetChild(1)));
		
			var target = Vector2.up * detaliSize / 2.25f;
			var size = new Vector2 (screenWidth - 150, screenHeight_half * 2 - detaliSize);
		
			// Min keeps the proportions. For a 1000×600 region and 500×400 bounds, the ratios are
			// 2 and 1.5, so 1.5 is used.
			float scale = Mathf.Min (size.x / persBorder.size.x, size.y / persBorder.size.y);
		
			persBorder.center *= scale;
			persBorder.size *= scale;
		
			target -= (Vector2)persBorder.center;
		
			Vector3 newS = parent.transform.localScale;
			newS *= scale;
			// Dividing z back out means only x and y are scaled.
			newS.z = newS.z / scale;
			parent.transform.localScale = newS;
		
			parent.transform.localPosition = (Vector3)target + Vector3.forward * parent.transform.localPosition.z;
		
			GameObject parentForDetali = GameObject.Find(gameObjectName);
		
			if (parentForDetali)
			{
				parentForDetali.transform.localScale = newS;
			}

			Finish ();
		}
	}
}

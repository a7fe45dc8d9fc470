/*
 * Tests whether posToTest stays at least distance away, in the XY plane, from every direct child
 * of Parent1 and Parent2, and writes the result to storeValue. OnEnter walks both child lists
 * through CheckDistance, clears the flag on any hit and finishes in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_Vector3")]
	public class CheckPosForPikabooGO : FsmStateAction
	{
		public FsmVector3 posToTest;
		public FsmGameObject Parent1;
		public FsmGameObject Parent2;
		public FsmFloat distance;
		public FsmBool storeValue;

		/// <summary>
		/// Reset at each entry because the action instance keeps this value between runs.
		/// </summary>
		private bool good = true;

		public override void OnEnter ()
		{
			storeValue.Value = true;
			good = true;

			GameObject searchContainer1 = Parent1.Value;
			GameObject searchContainer2 = Parent2.Value;
			int childsCount1 = searchContainer1.transform.childCount;
			int childsCount2 = searchContainer2.transform.childCount;
			if (childsCount1 > 0) {
				for (int i = 0; i < childsCount1; i++) {
					// Every child is tested even after a hit, because the result depends only on
					// whether any one child is too close.
					if (CheckDistance (posToTest.Value - searchContainer1.transform.GetChild (i).position)) {
						good = false;
					}
				}
			}
			if (childsCount2 > 0) {
				for (int i = 0; i < childsCount2; i++) {
					if (CheckDistance (posToTest.Value - searchContainer2.transform.GetChild (i).position)) {
						good = false;
					}
				}
			}
			storeValue.Value = good;
			Finish ();
		}

		public bool CheckDistance (Vector3 V1)
		{
			// Depth is ignored. An offset of (3,4,100) gives 5, so with distance 6 the position
			// counts as too close. A distance exactly equal to the threshold passes.
			float dist = Mathf.Sqrt (V1.x * V1.x + V1.y * V1.y);
			return dist < distance.Value;
		}
	}
}

/*
 * Destroys every direct child of the owner object and finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions
{
    [HutongGames.PlayMaker.Tooltip("Verification is anim plaing")]
    [ActionCategory("Monster_GameObject")]
    public class DestroyAllChildrenGO : FsmStateAction
    {
        public FsmOwnerDefault gameObject;

        public override void OnEnter()
        {
			GameObject go = Fsm.GetOwnerDefaultTarget (gameObject);	
			int childCount = go.transform.childCount;
			if (childCount > 0) {
				// Destroy takes effect at the end of the frame, so childCount and the child
				// indices stay unchanged during the loop, and each child is read once.
				for (int i = childCount - 1; i >= 0; i--) {
					GameObject childGO = go.transform.GetChild (i).gameObject;
					GameObject.Destroy (childGO);
				}
			}

			Finish ();
        }
    }
}

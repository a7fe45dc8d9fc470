/*
 * Sets the owner's scale to its first child's scale, or to one when toOne is set, while keeping
 * the children's world transforms. It detaches the children, rescales the parent and reattaches
 * them, so children[0].localScale is read while the child has no parent.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Boxes")]
	public class BOX_MarkaParentResize : FsmStateAction
	{
		public FsmOwnerDefault parent;
		public FsmBool toOne;

		public override void OnEnter()
		{
			Transform par = Fsm.GetOwnerDefaultTarget(parent).transform;

			Transform[] children = new Transform[par.childCount];

			for (int i = 0; i < children.Length; i++)
			{
				children[i] = par.GetChild(i);
			}

			foreach (Transform t in children)
			{
				t.parent = null;
			}

			par.localScale = !toOne.Value? children[0].localScale : Vector3.one;

			foreach (Transform t in children)
			{
				t.parent = par;
			}

			Finish();
		}
	}
}

/*
 * Activates or deactivates the resolved owner object according to IsActive, then finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_GameObject")]
	[Tooltip("Verification is anim plaing")]
	public class SetActiveGO : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject")]
		public FsmOwnerDefault gameObject;
		
		[RequiredField]
		public FsmBool IsActive;

		GameObject go;

		public override void OnEnter()
		{
			// get the game object
			go = Fsm.GetOwnerDefaultTarget(gameObject);
			// Unity's truth test fails for a missing or destroyed object, so that case finishes
			// without change.
			if (go)
			{
				go.SetActive(IsActive.Value);
			}

			Finish();
		}
	}
}

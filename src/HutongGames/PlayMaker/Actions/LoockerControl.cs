/*
 * Points every Looker under Vedro at the owner object by setting its lookObject, then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("Verification Correct Number Click")]
	[ActionCategory("Monster_GameObject")]
	public class LoockerControl : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject Clicked")]
		public FsmOwnerDefault gameObject;

		public FsmGameObject Vedro;
		private GameObject go;

		public override void OnEnter ()
		{
			go = Fsm.GetOwnerDefaultTarget (gameObject);
			// GetComponentsInChildren includes Vedro itself and skips inactive children by
			// default.
			Looker[] glazki = Vedro.Value.GetComponentsInChildren<Looker>();
			foreach (Looker l in glazki)
			{
				l.lookObject = go.transform;
			}
			Finish ();
		}
	}
}

/*
 * Reports into isEnable whether the owner is active itself (activeSelf, ignoring its parents),
 * either once or every frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Caltavel_UniAction")]
	public class isEnableGameObject : FsmStateAction
	{
		[RequiredField]
		public FsmOwnerDefault gameObject;
		public FsmBool everyFrame;
		public FsmBool isEnable;


		private GameObject _go;

		public override void OnEnter ()
		{
			_go = Fsm.GetOwnerDefaultTarget (gameObject);
			if (_go != null) {
				isEnable.Value = _go.activeSelf;
			}
			// With everyFrame set the action never finishes, and OnUpdate keeps the value current.
			// A missing owner leaves isEnable unchanged.
			if ( !everyFrame .Value ){
				Finish ();
			}

		}
		public override void OnUpdate ()
		{
			if (_go != null) {
				isEnable.Value = _go.activeSelf;
			}

		}
	}
}

/*
 * Keeps storeResult equal to whether a mouse button is held, reading InputMT on entry and on every
 * frame after.
 */
using UnityEngine;


namespace HutongGames.PlayMaker.Actions
{
    [Tooltip("Gets the pressed state of the specified Mouse Button and stores it in a Bool Variable. See Unity Input Manager doc.")]
	[ActionCategory(ActionCategory.Device)]
	public class GetMouseButtonWithOnEnter : FsmStateAction
	{
		[RequiredField]
		public MouseButton button;

		[UIHint(UIHint.Variable)]
		[RequiredField]
		public FsmBool storeResult;

		public override void Reset()
		{
			button = MouseButton.Left;
			storeResult = null;
		}

		public override void OnEnter()
		{
			// Sampling here as well gives a value on the entry frame. The action never finishes,
			// so it runs until the state exits.
			storeResult.Value = InputMT.GetMouseButton((int)button);
		}

		public override void OnUpdate()
		{
			storeResult.Value = InputMT.GetMouseButton((int)button);
		}
	}
}

using UnityEngine;

namespace SuperABC.UI
{
	[HutongGames.PlayMaker.ActionCategory("SuperABC.UI")]
	public class ShowInAppBanner : HutongGames.PlayMaker.FsmStateAction 
	{
		public HutongGames.PlayMaker.FsmGameObject inAppMenu;

		public override void OnEnter()
		{
			// The open get-full-version view is handed to the FSM through this variable; once the
			// full content is owned LockClick opens none.
			Alphabets.instance.LockClick();
			inAppMenu.Value = GlobalSingletonBehaviour<GFVController>.instance.uiView;
			Finish();
		}
	}
}

using UnityEngine;

namespace SuperABC.UI
{
	[HutongGames.PlayMaker.ActionCategory("SuperABC.UI")]
	public class ShowInAppBanner : HutongGames.PlayMaker.FsmStateAction 
	{
		public HutongGames.PlayMaker.FsmGameObject inAppMenu;

		public override void OnEnter()
		{
			Finish();
		}
	}
}

/*
 * Removes what BOX_AddShadowBlink added. With isLetter set, it destroys each Shadow_Blink found
 * under the shadow parent; otherwise it destroys each HighlightingDetail found there, including
 * one on the parent itself.
 */
using HighlightingSystem;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("BOXES")]
	public class BOX_RemoveShadowBlink : FsmStateAction
	{
		public FsmGameObject ParentShadow;
		public FsmBool isLetter;
		
		public override void OnEnter()
		{
			if (isLetter.Value)
			{
				foreach (Shadow_Blink t in ParentShadow.Value.GetComponentsInChildren<Shadow_Blink>())
				{
					Object.Destroy(t);
				}
			}
			else
			{
				foreach (HighlightingDetail t in ParentShadow.Value.GetComponentsInChildren<HighlightingDetail>())
				{
					Object.Destroy(t);
				}
			}

			Finish();
		}
	}
}

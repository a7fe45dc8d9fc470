/*
 * PlayMaker action that fires FreeEvent when Alphabets.instance.LockClick() returns true and
 * finishes either way.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Caltavel_UniAction")]
	public class Lock_Click : FsmStateAction
	{
        public FsmEvent FreeEvent;

        public override void OnEnter()
		{
            if (Alphabets.instance.LockClick())
            {
                Fsm.Event(FreeEvent);
            }
            Finish();
        }
	}
}

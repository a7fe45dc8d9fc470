/*
 * A PlayMaker action that triggers one fade when its state is entered, then finishes at once
 * without waiting. White fades go to MgScreenFaderController for 1.3 s: WhiteFadeUp runs the Out
 * mode and WhiteFadeDown runs In. Black and tile fades are broadcast as Messenger events for
 * FadeController. Any other fadeType does nothing.
 */
using UnityEngine;
using Mage.Effects;
using SuperABC.MiniGames.Utils;
using HutongGames.PlayMaker;

namespace SuperABC.UI
{
    [ActionCategory("SuperABC.UI")]
    public class FadeEvent : FsmStateAction
    {
        public FadeTypes fadeType;

        public override void OnEnter()
        {
            DoFade();
            Finish();
        }

        private void DoFade()
        {
            switch(fadeType)
            {
                case FadeTypes.WhiteFadeUp:
                    MgScreenFaderController.Run(MageAppFadingMode.Out, 1.3f);
                    break;
                case FadeTypes.WhiteFadeDown:
                    MgScreenFaderController.Run(MageAppFadingMode.In, 1.3f);
                    break;
                case FadeTypes.BlackFadeUp:
                    Messenger.Broadcast("BlackFadeUp");
                    break;
                case FadeTypes.BlackFadeDown:
                    Messenger.Broadcast("BlackFadeDown");
                    break;
                case FadeTypes.TileFadeUp:
                    Messenger.Broadcast("TileFadeUp");
                    break;
                case FadeTypes.TileFadeDown:
                    Messenger.Broadcast("TileFadeDown");
                    break;
            }
        }
    }
}

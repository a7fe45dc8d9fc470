/*
 * PlayMaker action that calls AudioController.StopAll when its state is entered, then finishes at
 * once.
 */
using Beldero.Utils;
using HutongGames.PlayMaker;

namespace Assets.Scripts.Lornetra
{
    [ActionCategory("Lornetra_Sound")]
    public class BelderoDestroySound: FsmStateAction
    {
        public override void OnEnter()
        {
            AudioController.StopAll();
            Finish();
        }
    }
}

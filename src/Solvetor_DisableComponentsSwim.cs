/*
 * Turns off the Animation, PlayMakerFSM and BoxCollider on the object in player, then finishes;
 * the object needs all three components.
 */
using HutongGames.PlayMaker;

public class Solvetor_DisableComponentsSwim : FsmStateAction
{
    public FsmGameObject player;

    public override void OnEnter()
    {
        UnityEngine.GameObject currentPers = player.Value;
        currentPers.GetComponent<UnityEngine.Animation>().enabled = false;
        currentPers.GetComponent<PlayMakerFSM>().enabled = false;
        currentPers.GetComponent<UnityEngine.BoxCollider>().enabled = false;

        Finish();
    }

}

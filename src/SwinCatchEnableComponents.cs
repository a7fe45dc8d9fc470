/*
 * A PlayMaker action that prepares a character for one mini-game on entering its state, then
 * finishes. For SwimCatch it destroys each PlayMakerFSM and the PlayMakerMouseEvents on the
 * character and its first child. On the character alone, it enables the swim animation and control
 * scripts and the box collider, deepens the collider and adds a trigger handler. The boxes and
 * hide-and-seek flags enable only the FSMs whose name matches.
 */
using HutongGames.PlayMaker;
using SuperABC.MiniGames.SwimCatch;
using UnityEngine;

public class SwinCatchEnableComponents : FsmStateAction
{
    public FsmGameObject Character;
    public bool isBoxes;
    public bool isHideAndSeek;
    public bool isSwimCatch;

    public override void OnEnter()
    {
        DestroyComponents(Character.Value);
        // The character needs at least one child; GetChild(0) throws otherwise.
        DestroyComponents(Character.Value.transform.GetChild(0).gameObject);
        EnableComponents(Character.Value);
        Finish();
    }

    void DestroyComponents(GameObject character)
    {
        if (isSwimCatch)
        {
            var characterFSMs = character.GetComponents<PlayMakerFSM>();
            foreach (var characterFSM in characterFSMs)
                UnityEngine.Object.Destroy(characterFSM);

            var touchListener = character.GetComponent<PlayMakerMouseEvents>();
            UnityEngine.Object.Destroy(touchListener);
        }
    }

    void EnableComponents(GameObject character)
    {
        if (isBoxes)
        {
            var characterFSMs = character.GetComponents<PlayMakerFSM>();
            foreach (var characterFSM in characterFSMs)
                if (characterFSM.FsmName == "BoxesGame_SilhouetteBehavior")
                    characterFSM.enabled = true;
        }

        if (isSwimCatch)
        {
            character.GetComponent<SwinCatchPlayerAnimation>().enabled = true;
            character.GetComponent<SwinCatchPlayerControl>().enabled = true;
            var charCollider = character.GetComponent<BoxCollider>();
            charCollider.enabled = true;
            // Only the z size grows. For example, (100, 200, 10) becomes (100, 200, 2010).
            charCollider.size = charCollider.size + new Vector3(0f, 0f, 2000);
            character.AddComponent<MiniGames.SwimCatchGame.OnTriggerEnterCustom>();
        }

        if (isHideAndSeek)
        {
            var characterFSMs = character.GetComponents<PlayMakerFSM>();
            foreach (var characterFSM in characterFSMs)
                if (characterFSM.FsmName == "HideAndSeekGame_CharacterBehavior")
                    characterFSM.enabled = true;
        }
    }
}

/*
 * PlayMaker action that passes its path, volume, speed, speedIsTime and loop values to
 * Audio.PlaySound on state entry, then finishes immediately.
 */
using Beldero.Utils;
using HutongGames.PlayMaker;

[ActionCategory("Lornetra_Sound")]
public class BelderoPlaySound : FsmStateAction
{
    public FsmString pathToSound;
    public FsmFloat volume = 1f;
    public FsmFloat speed = 1f;
    public FsmBool speedIsTime = false;
    public FsmBool loop = false;

    public override void OnEnter()
    {
        Audio.PlaySound(pathToSound.Value, volume.Value, speed.Value, speedIsTime.Value, loop.Value);
        Finish();
    }
}

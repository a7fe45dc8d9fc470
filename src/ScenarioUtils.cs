using Beldero.Utils;
using UnityEngine;

public static class ScenarioUtils
{
    /// <summary>
    /// Speed factor of every scenario animation.
    /// </summary>
    public static float AnimSpeed = 1.0f;

    /// <summary>
    /// Plays the clip on a temporary AudioSource under the main camera; null without a clip or
    /// camera.
    /// </summary>
    public static AudioController.Sound PlaySound(AudioClip clip, float volume, float speed = 1.0f, bool speed_is_time = false, bool loop = false)
    {
        return Audio.PlaySound(clip, volume, speed, speed_is_time, loop);
    }

    /// <summary>
    /// Plays the object's animation with the sound of the same name.
    /// </summary>
    public static AnimBasic PlayWithSound(GameObject obj, string animName, float speed)
    {
        return Anim.PlayWithSound(obj, animName, speed, false, WrapMode.Default, 1.0f, null, false);
    }
}

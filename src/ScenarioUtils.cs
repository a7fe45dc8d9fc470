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
    public static AudioSource PlaySound(AudioClip clip, float volume, float speed = 1.0f, bool speed_is_time = false, bool loop = false)
    {
        return TD_ScenarioPWS.PlaySound("Scenario", clip, volume, speed, speed_is_time, loop);
    }
}

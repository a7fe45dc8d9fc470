using UnityEngine;

public static class ScenarioUtils
{
    /// <summary>
    /// Speed factor of every scenario animation.
    /// </summary>
    public static float AnimSpeed = 1.0f;
}

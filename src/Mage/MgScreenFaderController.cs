using System.Collections;
using Mage.Effects;
using UnityEngine;

/// <summary>
/// The full-screen fader: alpha 1 hides the screen, 0 shows it.
/// </summary>
public class MgScreenFaderController : GlobalSingletonBehaviour<MgScreenFaderController> {
    public float alpha;
    private Coroutine _fading;

    /// <summary>
    /// Fades the screen out (to hidden) or in (to shown) over the time.
    /// </summary>
    public static void Run(MageAppFadingMode mode, float time) {
        MgScreenFaderController fader = instance;
        if (fader._fading != null) {
            fader.StopCoroutine(fader._fading);
        }
        fader._fading = fader.StartCoroutine(fader.Fade(mode == MageAppFadingMode.Out ? 0f : 1f, mode == MageAppFadingMode.Out ? 1f : 0f, time));
    }

    private IEnumerator Fade(float from, float to, float time) {
        float start = Time.time;
        alpha = from;
        while (alpha != to) {
            yield return null;
            alpha = time > 0f ? Mathf.Lerp(from, to, (Time.time - start) / time) : to;
        }
        _fading = null;
    }
}

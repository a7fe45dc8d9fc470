using System.Collections;
using Mage.Effects;
using UnityEngine;

/// <summary>
/// Loads a scene behind a fade out.
/// </summary>
public class SceneFader : MonoBehaviour {
    public float fadeTime = 1.0f;

    public void LoadScene(int index) {
        MgScreenFaderController.Run(MageAppFadingMode.Out, fadeTime);
        StartCoroutine(MgCoroutineHelper.WaitThenCallback(fadeTime, () => AppState.instance.LoadScene(index)));
    }
}

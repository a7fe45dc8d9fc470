/*
 * Fades the alpha of currentFader's material in response to four Messenger events that FadeEvent
 * broadcasts. Listeners are added in Awake and removed in OnDestroy only while the event table
 * still holds each key. Each event starts a DoFade coroutine that lerps a value over 1.5 s and
 * writes 1 minus it as alpha. Overlapping events therefore run at once and both write to the same
 * material.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SuperABC.UI
{
    public class FadeController : MonoBehaviour
    {
        public MeshRenderer currentFader;

        private void Awake()
        {
            Messenger.AddListener("BlackFadeUp", OnBlackFadeUp);
            Messenger.AddListener("BlackFadeDown", OnBlackFadeDown);
            Messenger.AddListener("TileFadeUp", OnTileFadeUp);
            Messenger.AddListener("TileFadeDown", OnTileFadeDown);
        }

        private void OnDestroy()
        {
            if (Messenger.eventTable.ContainsKey("BlackFadeUp"))
                Messenger.RemoveListener("BlackFadeUp", OnBlackFadeUp);
            if (Messenger.eventTable.ContainsKey("BlackFadeDown"))
                Messenger.RemoveListener("BlackFadeDown", OnBlackFadeDown);
            if (Messenger.eventTable.ContainsKey("TileFadeUp"))
                Messenger.RemoveListener("TileFadeUp", OnTileFadeUp);
            if (Messenger.eventTable.ContainsKey("TileFadeDown"))
                Messenger.RemoveListener("TileFadeDown", OnTileFadeDown);
        }

        /// <summary>
        /// Values are inverted into alpha. BlackFadeUp runs alpha 0 to 0.7 and BlackFadeDown 0.7 to
        /// 0. TileFadeUp runs 0 to 1 and TileFadeDown 1 to 0.
        /// </summary>
        private void OnBlackFadeUp()
        {
            StartCoroutine(DoFade(1f, 0.3f));
        }

        private void OnBlackFadeDown()
        {
            StartCoroutine(DoFade(0.3f, 1f));
        }

        private void OnTileFadeUp()
        {
            StartCoroutine(DoFade(1f, 0f));
        }

        private void OnTileFadeDown()
        {
            StartCoroutine(DoFade(0f, 1f));
        }

        IEnumerator DoFade(float fromAlpha, float toAlpha, float duration = 1.5f)
        {
            float timeStartedLerping = Time.time;
            // Renderer.material gives this renderer its own material instance, so only this
            // renderer changes.
            Material material = currentFader.material;

            while (true)
            {
                float timeSinceStarted = Time.time - timeStartedLerping;
                float percentageComplete = timeSinceStarted / duration;
                // Lerp clamps the fraction, so the last frame writes exactly toAlpha. For example,
                // 0.75 s into a 1.5 s fade from 1 to 0.3 gives 0.65, which is alpha 0.35.
                float currentAlpha = Mathf.Lerp(fromAlpha, toAlpha, percentageComplete);

                Color color = material.color;
                color.a = 1f - Mathf.Abs(currentAlpha);
                material.color = color;

                if (percentageComplete >= 1)
                    break;

                yield return new WaitForEndOfFrame();
            }
        }
    }
}

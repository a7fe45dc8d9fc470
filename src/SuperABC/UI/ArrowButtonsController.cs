/*
 * Places a left or right arrow button at the screen edge on Awake. On a touch through
 * OnMouseDownMT, it plays its click animation and a click sound loaded from Resources.
 */
using UnityEngine;
using Assets.Scripts.Lornetra;

namespace SuperABC.UI
{
    public class ArrowButtonsController : MonoBehaviour
    {
        public bool isRightButton;
        private const string clickPath = "Sounds/Click";
        private const float offsetCoof = 20f;
        private const float zPos = -5000f;

        private void Awake()
        {
            SetTransformParams();
        }

        private void SetTransformParams()
        {
            Bounds bounds = GetBoundsSize.Instance.GetBoundsAll(transform);
            float orthoSize = Camera.main.orthographicSize;
            float orthoWideSize = Camera.main.aspect * orthoSize;
            // Keeps a margin of one twentieth of the half-width. With orthographic size 5 and
            // aspect 2, the half-width is 10, so extents.x 1 gives x = 10 - (1 + 0.5) = 8.5.
            float xPos = orthoWideSize - (bounds.extents.x + orthoWideSize / offsetCoof);

            if (isRightButton)
                transform.localPosition = new Vector3(xPos, 0f, zPos);
            else
                transform.localPosition = new Vector3(-xPos, 0f, zPos);
        }

        private void PlayClickAnim()
        {
            gameObject.GetComponent<Animation>().Play();
        }

        private void ClickSound()
        {
            AudioClip clip = Resources.Load(clickPath) as AudioClip;
            ScenarioUtils.PlaySound(clip, 1.0f);
        }

        private void OnMouseDownMT()
        {
            PlayClickAnim();
            ClickSound();
        }
    }
}

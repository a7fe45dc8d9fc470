/*
 * Base for corner buttons. OnClick plays a click sound and starts the animation only if it is
 * idle. RecalculateTransform returns a top-corner position that subclasses assign in Awake.
 */
using UnityEngine;
using Assets.Scripts.Lornetra;

namespace SuperABC.UI
{
    public class BaseButtonController : MonoBehaviour
    {
        public bool isLeftButton;
        private const string clickPath = "Sounds/Click";

        public virtual void OnClick()
        {
            ClickSound();

            Animation clickAnimation = gameObject.GetComponent<Animation>();

            if (!clickAnimation.isPlaying)
                clickAnimation.Play();
        }

        public Vector3 RecalculateTransform()
        {
            float orthSize = Camera.main.orthographicSize;
            float orthWideSize = orthSize * Camera.main.aspect;
            Bounds bounds = GetBoundsSize.Instance.GetBoundsAll(gameObject.transform);

            // Both margins use orthographic size / 40, not the width. With size 10, aspect 1.5 and
            // extents (1, 1), y = 10 - 1.25 = 8.75 and x = 15 - 1.25 = 13.75.
            float yPos = orthSize - ((bounds.extents.y) + orthSize / 40f);
            float xPos = orthWideSize - (bounds.extents.x + orthSize / 40f);
            float zPos = 0f;

            if (isLeftButton)
                return new Vector3(-xPos, yPos, zPos);
            else
                return new Vector3(xPos, yPos, zPos);
        }

        private void ClickSound()
        {
            AudioClip clip = Resources.Load(clickPath) as AudioClip;
            ScenarioUtils.PlaySound(clip, 1.0f);
        }
    }
}

/*
 * A corner button placed by RecalculateTransform. After the base click sound and animation, it
 * instantiates a new SettingsMenu prefab on every touch.
 */
using UnityEngine;

namespace SuperABC.UI
{
    public class SettingsButtonController : BaseButtonController
    {
        private void Awake()
        {
            transform.localPosition = RecalculateTransform();
        }

        private void OnMouseDownMT()
        {
            OnClick();
        }

        public override void OnClick()
        {
            base.OnClick();

            Object settingsMenu = Resources.Load("PREFABS/Containers/Menu/SettingsMenu");
            Instantiate(settingsMenu);
        }
    }
}

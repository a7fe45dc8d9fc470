/*
 * On Awake, moves this object under the main camera's UIContainer child when one exists and resets
 * its local position. It then scales it and sizes and places the MaskCamera by aspect ratio.
 * Aspects of 1.7 or more get scale 0.7, mask size 450 and y raised by 60. Narrower screens get
 * scale 0.5 and mask size 350.
 */
using UnityEngine;

namespace SuperABC.UI
{
    public class ChangeInAppPos : MonoBehaviour
    {
        private const string uiContainerName = "UIContainer";
        private const string maskCameraName = "MaskCamera";

        private const float _xPos = -26.0f;
        private const float _yPos = 36.0f;
        private const float _zPos = -10000f;
        private const float _yOffset = 60.0f;
        private const float orthographicSize = 350f;
        private const float orthoWideCoof = 100f;

        private float _orthoCoof = 100f;

        private void Awake()
        {
            ChangeTransformParams();
        }

        private void ChangeTransformParams()
        {
            bool isWide = Camera.main.aspect >= 1.7;
            GameObject maskCamera = GameObject.Find(maskCameraName);
            GameObject uiContainer = Camera.main.gameObject.FindChild(uiContainerName);

            if (uiContainer)
                transform.SetParent(uiContainer.transform);

            // Adds 1000 to the mask size only when the main camera's orthographic size is above
            // 1000. For example, main size 1200 on a wide screen gives 1450; otherwise it stays
            // 450.
            _orthoCoof = Camera.main.orthographicSize > 1000f ? 1000f : 0f;

            transform.localPosition = Vector3.zero;

            if (isWide)
            {
                transform.localScale = new Vector3(0.7f, 0.7f, 0.1f);
                maskCamera.GetComponent<Camera>().orthographicSize = (450f + _orthoCoof);
                maskCamera.transform.localPosition = new Vector3(_xPos, _yPos + _yOffset, _zPos);
            } 
            else
            {
                transform.localScale = new Vector3(0.5f, 0.5f, 0.1f);
                maskCamera.GetComponent<Camera>().orthographicSize = (orthographicSize + _orthoCoof);
                maskCamera.transform.localPosition = new Vector3(_xPos, _yPos, _zPos);
            }
        }
    }
}

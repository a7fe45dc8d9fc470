/*
 * On Awake, moves the buy button to a fixed local position with unit scale, hides the restore
 * button and logs the change.
 */
using UnityEngine;

namespace SuperABC.UI
{
    public class InAppButtonSwitcher : MonoBehaviour
    {
        public GameObject buyButton;
        public GameObject restoreButton;

        private void Awake()
        {
            buyButton.transform.localPosition = new Vector3(2f, 256f, -14f);
            buyButton.transform.localScale = new Vector3(1f, 1f, 1f);
            restoreButton.SetActive(false);
            Debug.Log("InApp buttons - restore disabled, buy - moved;");
        }
    }
}

/*
 * A corner button that goes back to scene 1 when touched, or when EscButtonHandle runs
 * ReturnToMainMenu. The coroutine fades out over 2 s. After 1.5 s it destroys destroyableObjects,
 * deactivates switchableObjects and starts loading scene 1 asynchronously. _isReturning clears 2.5
 * s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Mage.Effects;

namespace SuperABC.UI
{
    public class HomeButtonController : BaseButtonController
    {
        public GameObject[] destroyableObjects;
        public GameObject[] switchableObjects;
        private bool _isReturning;

        private void Awake()
        {
            transform.localPosition = RecalculateTransform();
        }

        private void OnMouseDownMT()
        {
            if (!_isReturning)
                OnClick();
        }

        public override void OnClick()
        {
            base.OnClick();
            StartCoroutine(ReturnToMainMenu());
        }

        public IEnumerator ReturnToMainMenu()
        {
            // The back key starts this too; a return already under way is not started twice.
            if (_isReturning)
                yield break;
            _isReturning = true;
            MgScreenFaderController.Run(MageAppFadingMode.Out, 2.0f);

            // The 1.5 s wait ends inside the 2 s fade, so the objects are removed while the fade
            // is still running.
            yield return new WaitForSeconds(1.5f);

            if (destroyableObjects.Length != 0)
            {
                foreach (GameObject destGO in destroyableObjects)
                    Destroy(destGO);
            }

            if (switchableObjects.Length != 0)
            {
                foreach (GameObject switchGO in switchableObjects)
                    switchGO.SetActive(false);
            }

            SceneManager.LoadSceneAsync(1);

            yield return new WaitForSeconds(2.5f);
            _isReturning = false;
        }
    }
}

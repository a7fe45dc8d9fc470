/*
 * Handles the Escape key each frame. While no UI view mode flag is set in AppState, a visible
 * HomeButton returns to the main screen through its HomeButtonController. Otherwise, an ExitMenu
 * prefab is created under the main camera's first child, at scale 1.5 and z 1000.
 */
using UnityEngine;
using System.Collections;
using SuperABC.UI;

namespace SuperABC.UI
{
    public class EscButtonHandle : MonoBehaviour
    {
        private GameObject _exitViewObj;
        private bool _destroyingView;
        private bool _isEscClicked;

        private void Update()
        {
            DoAction();
        }

        private void DoAction()
        {
            if (_destroyingView)
            {
                if (Time.time > 1f)
                    _destroyingView = false;
            }
            else if (Input.GetKeyUp(KeyCode.Escape) && !_isEscClicked)
            {
                // Any view that has ORed its mode into uiViewMode blocks the key entirely.
                if (GlobalSingletonBehaviour<AppState>.instance.uiViewMode != 0)
                    return;

                GameObject homeButton = GameObject.Find("HomeButton");
                if (homeButton && homeButton.activeSelf)
                    StartCoroutine(ReturnToMainScreen(homeButton));
                else if (!_exitViewObj)
                    CreateExitView();
            }
        }

        private void CreateExitView()
        {
            GameObject exitMenuPrefab = Resources.Load<GameObject>("PREFABS/Containers/Menu/ExitMenu");
            GameObject exitMenuObj = Instantiate(exitMenuPrefab);

            exitMenuObj.transform.SetParent(Camera.main.gameObject.transform.GetChild(0));
            exitMenuObj.transform.localPosition = new Vector3(0f, 0f, 1000f);
            exitMenuObj.transform.localScale = Vector3.one * 1.5f;
            _exitViewObj = exitMenuObj;
        }

        private IEnumerator ReturnToMainScreen(GameObject homeButton)
        {
            HomeButtonController buttonsController = homeButton.GetComponentInParent<HomeButtonController>();

            if (buttonsController)
                StartCoroutine(buttonsController.ReturnToMainMenu());
            // Blocks further presses for 1.5 s. HomeButtonController also ignores a return that is
            // already running.
            _isEscClicked = true;

            yield return new WaitForSeconds(1.5f);
            _isEscClicked = false;
        }
    }
}

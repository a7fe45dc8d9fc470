/*
 * Each frame, checks that all four carousel platforms hold at least one child. If any is empty, it
 * clears the saved letter for the current language and sets NeededNum and NeededNumberNow to 1. It
 * then reloads the scene at build index 0. After the reload, InitializeCarousel reads the empty
 * saved letter and starts from the first letter again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SuperABC.MainScreen
{
    public class IsCarouselBroken : MonoBehaviour
    {
        public GameObject firstPlatform;
        public GameObject secondPlatform;
        public GameObject thirdPlatform;
        public GameObject lastPlatform;

        public void Update()
        {
            if (firstPlatform.transform.childCount <= 0 || secondPlatform.transform.childCount <= 0 ||
                thirdPlatform.transform.childCount <= 0 || lastPlatform.transform.childCount <= 0)
            {
                const string currentLetterPart = "CurrentLetter_";
                string playerPrefsPart = currentLetterPart + AppState.instance.currentLangStr;

                PlayerPrefs.SetString(playerPrefsPart, string.Empty);
                PlayerPrefs.SetInt("NeededNum", 1);
                PlayerPrefs.SetInt("NeededNumberNow", 1);
                SceneManager.LoadScene(0);
            }
        }
    }
}

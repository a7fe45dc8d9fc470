/*
 * Shows the choose-mode menu only for English, German or Russian, and only while PlayerPrefs lacks
 * ModeChoosed = 1; then it removes this component. ChooseModeMenu (default 1) allows the menu.
 * ModeRandomValue (default 0) makes it pick OneCharMode at random.
 */
using UnityEngine;

namespace SuperABC.UI
{
    public class InitChooseModeMenu : MonoBehaviour
    {
        private const string chooseModePath = "PREFABS/Containers/Menu/ChooseModeMenu";

        private void Start()
        {
            CreateMenu();
        }

        private void CreateMenu()
        {
            bool isUsed = PlayerPrefs.GetInt("ModeChoosed", 0) == 1;
            bool availableMenu = PlayerPrefs.GetInt("ChooseModeMenu", 1) == 1;
            bool availableRandom = PlayerPrefs.GetInt("ModeRandomValue", 0) == 1;

            if (!IsLangAllowed() || isUsed)
            {
                Destroy(this);
                return;
            }

            // Integer Random.Range excludes the upper bound, so OneCharMode becomes 0 or 1.
            if (availableRandom)
                PlayerPrefs.SetInt("OneCharMode", Random.Range(0, 2));

            if (availableMenu)
                Instantiate(Resources.Load(chooseModePath));

            // Set even when the menu is disabled, so later runs go straight to Destroy.
            PlayerPrefs.SetInt("ModeChoosed", 1);
            Destroy(this);
        }

        private bool IsLangAllowed()
        {
            bool isLangAllowed = false;
            switch (GlobalSingletonBehaviour<AppState>.instance.currentLang)
            {
                case MageAppUILang.en:
                case MageAppUILang.de:
                case MageAppUILang.ru:
                    isLangAllowed = true;
                    break;
            }
            
            return isLangAllowed;
        }
    }
}

/*
 * Reports the letters-or-syllables mode choice to analytics when this object is destroyed. Start
 * records OneCharMode; in the menu an event is sent only if the value changed since then,
 * otherwise the final value is always sent as the first-run choice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace CustomAnalytics.ChooseModeMenu
{
    public class ChooseModeMenuAnalytics : MonoBehaviour
    {
        public bool isMenu;

        private bool _isOneCharMode;
        private const string lettersParam = "Letters";
        private const string syllablesParam = "Syllables";

        private const string modeParam = "Mode";

        private const string analyticsParamOnFirstRun = "FirstRun_ModeType";
        private const string analyticsSettingsParam = "SettingsMenu_ModeType";

        #region --- unity methods ----------------------------------------------

        void Start()
        {
            _isOneCharMode = PlayerPrefs.GetInt("OneCharMode", 0) == 1;
        }

        void OnDestroy()
        {
            bool dataIsOneCharMode = PlayerPrefs.GetInt("OneCharMode", 0) == 1;

            // The parameter key is Mode plus an underscore and the language, and its value is
            // Letters when OneCharMode is 1, else Syllables.
            var lang = "_" + AppState.instance.currentLangStr;

            if (isMenu)
            {
                if (_isOneCharMode != dataIsOneCharMode)
                {
                    Analytics.CustomEvent(analyticsSettingsParam, new Dictionary<string, object>
                    {
                        {modeParam + lang, dataIsOneCharMode == false ? syllablesParam : lettersParam}
                    });
                }
            }
            else
            {
                Analytics.CustomEvent(analyticsParamOnFirstRun, new Dictionary<string, object>
                {
                    {modeParam + lang, dataIsOneCharMode == false ? syllablesParam : lettersParam}
                });
            }
        }

        #endregion
    }
}

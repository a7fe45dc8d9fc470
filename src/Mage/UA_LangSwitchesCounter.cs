using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Counts the UI language switches of the app and reports the count to analytics.
/// </summary>
public static class UA_LangSwitchesCounter {
    private const string countKey = "UA_LangSwitches";
    private static bool _isCounting;

    /// <summary>
    /// Starts counting (once); with send, the count so far is reported now.
    /// </summary>
    public static void Run(bool send) {
        if (!_isCounting && AppSettings.instance.promo.enableLangChangeAnalytics) {
            _isCounting = true;
            Messenger.AddListener<MageAppUILang>("MageAppUIViewEvent.LangUI", OnLangSwitched);
        }
        if (send) {
            Analytics.CustomEvent("LangSwitches", new Dictionary<string, object> { { "count", PlayerPrefs.GetInt(countKey, 0) } });
        }
    }

    private static void OnLangSwitched(MageAppUILang lang) {
        PlayerPrefs.SetInt(countKey, PlayerPrefs.GetInt(countKey, 0) + 1);
    }
}

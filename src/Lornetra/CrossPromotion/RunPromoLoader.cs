/*
 * Requests eight promos for MageAppUILang.none, then loads promos for the current language. In
 * multi-language builds it also runs UA_LangSwitchesCounter with false.
 */
using RENNOVIA.Services.CrossPromotion;
using UnityEngine;

namespace Lornetra.CrossPromotion
{
    public class RunPromoLoader : MonoBehaviour
    {
        void Start()
        {
            CrossManager.instance.SetNumberOfPromosForLanguage(MageAppUILang.none, 8);
            CrossManager.instance.LoadPromoForCurrentLanguage();
            
            if (AppSettings.instance.ui.isMultiLang)
            {
                UA_LangSwitchesCounter.Run(false);   
            }
        }
    }
}

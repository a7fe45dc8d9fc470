/*
 * PlayMaker action that sends a custom analytics event named EventName plus the language, carrying
 * the tapped character and the game mode, then finishes.
 */
using Beldero;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("BOXES")]
    public class BOX_SentPersAnaliticsEvent : FsmStateAction
    {
        #region --- member variables -------------------------------------------

        public FsmString EventName = "ZZZ_PersClick_";
        public FsmInt LetterNum;
        public FsmInt PersNum;

        #endregion

        #region --- interface methods ------------------------------------------
        public override void OnEnter()
        {
            var alpInstance = Alphabets.instance;
            var eventName = EventName.Value + AppState.instance.currentLangStr;
            // PersNum is 1-based: 1 takes the first entry of the letter's character list, and that
            // entry indexes Perses to get the value sent.
            var param = new Dictionary<string, object>()
                {
                    {"Pers", alpInstance.Perses[alpInstance.GetCharacterListByLetterIndex(LetterNum.Value)[PersNum.Value - 1]]},
                    { "GameMode", PlayerPrefs.GetInt("OneCharMode",0) == 1 ? "Letters" : "Syllables" }
                };
            Analytics.CustomEvent(eventName, param);
            Finish();
        }
        #endregion
    } 
}

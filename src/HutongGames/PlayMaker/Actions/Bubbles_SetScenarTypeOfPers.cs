/*
 * Publishes two scenario variables for the character at index Num. "{type}" gets an animation
 * folder path built from typeOfPers, and "{Lett}" gets the letter Alphabets returns for that
 * index. Each key is added on first use and overwritten with SafeSet after that.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

#region Temp

namespace HutongGames.PlayMaker.Actions
{
    [HutongGames.PlayMaker.Tooltip("Verification is anim plaing")]
    [ActionCategory("Bubbles")]
    public class Bubbles_SetScenarTypeOfPers : FsmStateAction
    {
        public FsmInt Num;

        /// <summary>
        /// Index 0 is blank so the table lines up with Num. Valid indices run from 0 to 33: Num 1
        /// yields "anim/U/", and Num 0 yields "anim//". Any index outside that range throws
        /// IndexOutOfRangeException.
        /// </summary>
        string[] typeOfPers = new string[] { "",
                                             "U", "N", "V", "U", "N", "S", "V", "S", "N", "U", "V", "S", "N", "V", "U", "S", "N", "V", "U", "N", "S", "U", "V", "N", "U", "N", "V", "U", "V", "S", "V", "S", "N"
                                             };
        
        public override void OnEnter()
        {
            if (!ScenarioPlayer.global_vars.ContainsKey("{type}"))
                ScenarioPlayer.global_vars.Add("{type}", "anim/" + typeOfPers[Num.Value] + "/");
            else
                ScenarioPlayer.global_vars.SafeSet("{type}", "anim/" + typeOfPers[Num.Value] + "/");

            if (!ScenarioPlayer.global_vars.ContainsKey("{Lett}"))
                ScenarioPlayer.global_vars.Add("{Lett}", Alphabets.instance.GetLetterBuyKey(Num.Value));
            else
                ScenarioPlayer.global_vars.SafeSet("{Lett}", Alphabets.instance.GetLetterBuyKey(Num.Value));

            Finish();
        }
    }
}
#endregion

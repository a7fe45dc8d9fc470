/*
 * Tints the owner's material with the colour assigned to a letter and shares that colour with the
 * scenario system as 0–255 components. OnEnter maps neededLetterIndex to a letter through
 * Alphabets and looks its colour up in LettersColor. It sets the colour on the Renderer, then
 * SetScenarioParams writes "{r}", "{g}" and "{b}".
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Assets.Scripts.Lornetra;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_Color")]
    public class ColorForLevel : FsmStateAction
    {
        public FsmOwnerDefault owner;
        public FsmInt neededLetterIndex;

        public Color GetNeededColor(int index)
        {
            string letter = Alphabets.instance.GetLetterBuyKey(index);
            // Indexing the dictionary throws KeyNotFoundException when the letter has no colour
            // entry.
            return LettersColor.instance.LetterColorDictionary[letter];
        }

        public override void OnEnter()
        {
            Color neededColor = GetNeededColor(neededLetterIndex.Value);
            GameObject go = Fsm.GetOwnerDefaultTarget(owner);
            // Renderer.material gives this renderer its own material instance, so other objects
            // sharing the material keep their colour.
            go.GetComponent<Renderer>().material.color = neededColor;
            SetScenarioParams(neededColor);

            Finish();
        }

        private void SetScenarioParams(Color color)
        {
            // Components scale from 0–1 to 0–255 without rounding, so r = 0.5 is written as the
            // text 127.5.
            float r = color.r * 255;
            float g = color.g * 255;
            float b = color.b * 255;

            // Only "{r}" is checked; its presence is taken to mean "{g}" and "{b}" exist too.
            if(!ScenarioPlayer.global_vars.ContainsKey("{r}"))
            {
                ScenarioPlayer.global_vars.Add("{r}", r.ToString());
                ScenarioPlayer.global_vars.Add("{g}", g.ToString());
                ScenarioPlayer.global_vars.Add("{b}", b.ToString());
            }
            else
            {
                ScenarioPlayer.global_vars.SafeSet("{r}", r.ToString());
                ScenarioPlayer.global_vars.SafeSet("{g}", g.ToString());
                ScenarioPlayer.global_vars.SafeSet("{b}", b.ToString());
            }

        }
    }
}

/*
 * Chooses placement and scale values for the drawable letter based on screen aspect and the
 * current letter, writes them to FSM variables, and finishes. Wider screens with an allowed letter
 * get a higher position (y -180) and a scale that grows from 0.8 to 1.15. All other cases get y
 * -230, a fixed 0.8 scale and a larger head offset.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace Assets.Scripts.Lornetra
{
    [ActionCategory("Lornetra_Firstlevel")]
    public class SetDrawableCharacterParams : FsmStateAction
    {
        public FsmString currentLetter;
        public FsmFloat neededAspect;

        public FsmVector3 storeScale;
        public FsmVector3 storePosition;
        public FsmVector3 toScale;

        public FsmFloat headOffset;
        public FsmFloat resetHeadOffset;


        private const int zPos = 5000;

        public override void OnEnter()
        {
            // Only screens wider than neededAspect can use the enlarged layout. At or below it,
            // the letter never matters.
            if (Camera.main.aspect > neededAspect.Value)
            {
                if (IsAllowedCharacters())
                {
                    storePosition.Value = new Vector3(0, -180, zPos);
                    storeScale.Value = new Vector3(0.8f, 0.8f, 1);
                    toScale.Value = new Vector3(1.15f, 1.15f, 1);

                    headOffset.Value = 30f;
                    resetHeadOffset.Value = -30f;
                }
                else
                {
                    storePosition.Value = new Vector3(0, -230, zPos);
                    storeScale.Value = new Vector3(0.8f, 0.8f, 1);
                    toScale.Value = new Vector3(0.8f, 0.8f, 1);

                    headOffset.Value = 100;
                    resetHeadOffset.Value = -100;
                }
            }
            else
            {
                storePosition.Value = new Vector3(0, -230, zPos);
                storeScale.Value = new Vector3(0.8f, 0.8f, 1);
                toScale.Value = new Vector3(0.8f, 0.8f, 1);
                
                headOffset.Value = 100;
                resetHeadOffset.Value = -100;
            }
            
            Finish();
        }

        /// <summary>
        /// Returns false for "YO", for "J'", and for any name containing '.', '^' or '~'.
        /// Everything else is allowed.
        /// </summary>
        private bool IsAllowedCharacters()
        {
            bool result = true;

            // Stripping "(Clone)" makes instance names like "A(Clone)" match the same way as "A".
            // A null currentLetter would throw here.
            string letterName = currentLetter.Value.Replace("(Clone)", string.Empty);
            
            switch (letterName)
            {
                case "YO":
                    result = false;
                    break;
                case "J'":
                    result = false;
                    break;
            }

            if (letterName.Contains("..") || letterName.Contains("^") || letterName.Contains("~") || letterName.Contains("."))
            {
                result = false;
            }
            
            return result;
        }
    }
}

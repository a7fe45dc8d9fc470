/*
 * Chooses one of four animation names from anims using the bottom and right flags, and stores it
 * in storeAnimName.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;
using HutongGames.PlayMaker.Actions;
using Beldero.Utils;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_GameObject")]
    public class Pryatki_SetAnim : FsmStateAction
    {
        public FsmString[] anims;
        
        public FsmBool boolBottom;
        public FsmBool boolRight;
        public FsmString storeAnimName;
        private int num;

        public override void OnEnter()
        {
            SetAnim();
            
            Finish();
        }

        public void SetAnim()
        {
	        if (boolBottom.Value)
	        {
		        // On the bottom side the right flag is overwritten by a coin flip; otherwise its
		        // incoming value decides. Index 0 is bottom-right, 1 bottom-left, 2 right, 3 left,
		        // so anims needs at least four entries.
		        boolRight.Value = UnityEngine.Random.value > 0.5f;
		        
		        if (boolRight.Value)
			        num = 0;
		        else
			        num = 1;
	        }
	        else
	        {
		        if (boolRight.Value)
			        num = 2;
		        else
			        num = 3;
	        }

	        storeAnimName.Value = anims[num].Value;
        }
    }
}

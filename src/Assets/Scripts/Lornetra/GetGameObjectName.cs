/*
 * Copies the owner's name into storeOwnerName and, when takeColorIndex is on, parses an integer
 * from it into neededColor. It uses the third underscore-separated field when the name contains
 * PODJOMNIY_KRAN and the second otherwise.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;
namespace Assets.Scripts.Lornetra
{
    [ActionCategory("Lornetra_Misc")]
    public class GetGameObjectName : FsmStateAction
    {
        [ObjectType(typeof(GameObject))]
        public FsmOwnerDefault owner;
        public FsmString storeOwnerName;
        public FsmBool takeColorIndex = true;
        public FsmInt neededColor;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(owner);

            storeOwnerName.Value = go.name;

            if(takeColorIndex.Value)
            {
                string[] split = storeOwnerName.Value.Split('_');

                // Example: a name A_4 gives 4. Both branches need that field to exist and to be
                // numeric for Convert.ToInt32.
                neededColor.Value = storeOwnerName.Value.Contains("PODJOMNIY_KRAN") ? Convert.ToInt32(split[2]) : Convert.ToInt32(split[1]);
            }

            Finish();
        }
    }
}

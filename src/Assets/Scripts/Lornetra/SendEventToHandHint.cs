/*
 * Sends eventName to eventTarget only when the name of the owner's parent equals the name of
 * handPrefab's first child. Any "(Clone)" suffix is removed from both names before they are
 * compared.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace Assets.Scripts.Lornetra
{
    public class SendEventToHandHint : FsmStateAction
    {
        [ObjectType(typeof(GameObject))]
        public FsmOwnerDefault owner;
        public FsmGameObject handPrefab;
        public FsmEvent eventName;
        public FsmEventTarget eventTarget;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(owner);

            // Removing "(Clone)" lets an instantiated copy match the name of the object it was
            // made from.
            string nameElement1 = go.transform.parent.gameObject.name.Replace("(Clone)", string.Empty);

            string nameElement2 = "";

            // Without a child on handPrefab, nameElement2 keeps its initial value.
            if(handPrefab.Value.transform.childCount > 0)
            {
                nameElement2 = handPrefab.Value.transform.GetChild(0).name.Replace("(Clone)", string.Empty);
            }

            if(nameElement1 == nameElement2)
            {
                Fsm.Event(eventTarget, eventName);
            }
            Finish();
        }
    }
}

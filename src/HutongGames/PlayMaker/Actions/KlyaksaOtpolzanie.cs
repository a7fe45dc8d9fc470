/*
 * Slides the owner along x each frame at speed units per second and fires ArrivedEvent once its x
 * minus vedro's x drops below DistanceToVedro. The vedro object is read only on entry. The action
 * never finishes, so it runs until an event moves the FSM on.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_Transform")]
    [Tooltip("Verification Correct Number Click")]
    public class KlyaksaOtpolzanie : FsmStateAction
    {
        [Tooltip("The GameObject Clicked")]
        [RequiredField]
        public FsmOwnerDefault gameObject;

        [Tooltip("The GameObject Clicked")]
        [RequiredField]
        public FsmFloat speed;

        public FsmFloat DistanceToVedro;

        public FsmEvent ArrivedEvent;
        public FsmGameObject Vedro;
        
        private GameObject go;
        private GameObject vedro;

        public override void OnEnter()
        {
            go = Fsm.GetOwnerDefaultTarget(gameObject);
            vedro = Vedro.Value;
        }

        public override void OnUpdate()
        { 
            go.transform.position += new Vector3(speed.Value * Time.deltaTime, 0f, 0f);
            
            var position = go.transform.position;
            
            // A signed difference. Example: with vedro at x 500 and a distance of 50, the event
            // fires whenever x is below 550, so an owner already left of that point triggers it on
            // the first frame.
            if (position.x - vedro.transform.position.x < DistanceToVedro.Value)
            {
                Fsm.Event(ArrivedEvent);
            }
        }
    }
}

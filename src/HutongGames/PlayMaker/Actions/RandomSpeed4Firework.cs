/*
 * Sets Xspd and Yspd to the parts of a velocity of length spd aimed from the owner's position
 * toward point in the XY plane, then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using HutongGames.PlayMaker.Actions;
using Beldero.Utils;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_GameObject")]
    public class RandomSpeed4Firework : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault gameObject;
        public FsmVector3 point;
        public FsmFloat spd;

        public FsmFloat Xspd;
        public FsmFloat Yspd;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);

            Vector3 focusPoint = point.Value;
            focusPoint -= go.transform.position;
            // Depth is dropped so only x and y set the direction; an offset of (3, 4) with spd 10
            // gives Xspd 6 and Yspd 8.
            focusPoint.z = 0;
            
            float speed = spd.Value;

            float dx = focusPoint.x;
            float dy = focusPoint.y;
            // If the point lies on the object in x and y, the distance is 0 and both outputs become
            // NaN.
            float distance = Mathf.Sqrt(dx * dx + dy * dy);
            Xspd.Value = speed * dx / distance;
            Yspd.Value = speed * dy / distance;

            Finish();
        }
    }
}

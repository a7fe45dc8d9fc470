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

        /// <summary>
        /// Splits the speed spd into x and y parts aimed from the object toward point, flat in the
        /// z plane.
        /// </summary>
        public override void OnEnter()
        {
            GameObject goT = Fsm.GetOwnerDefaultTarget(gameObject);

            Vector3 gPos = goT.transform.position;
            Vector3 focusPoint = point.Value;
            focusPoint -= gPos;
            focusPoint.z = 0;
            
            float Speed = spd.Value;

            float c1 = focusPoint.x;
            float c2 = focusPoint.y;
            // If the point lies on the object in x and y, cGig is 0 and both outputs become NaN.
            float cGig = Mathf.Sqrt(c1 * c1 + c2 * c2);
            // Example: offset (3, 4) with speed 10 gives distance 5, so Xspd 6 and Yspd 8.
            float XSpeed = Speed * c1 / cGig;
            float YSpeed = Speed * c2 / cGig;

            Xspd.Value = XSpeed;
            Yspd.Value = YSpeed;

            Finish();
        }
    }
}

/*
 * Reparents every GameObject in gameObjects under the owner object in a single frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions
{
    [HutongGames.PlayMaker.Tooltip("Verification is anim plaing")]
    [ActionCategory("Monster_GameObject")]
    public class MassSetParentGO : FsmStateAction
    {
		public FsmOwnerDefault Parent;
		public FsmGameObject[] gameObjects;
		 
        public override void OnEnter()
        {
			GameObject parentObj = Fsm.GetOwnerDefaultTarget (Parent);
			foreach (FsmGameObject tempGO in gameObjects) 
			{
				// Null entries are skipped. Assigning transform.parent keeps each object's world
				// position, rotation and scale.
				if (tempGO.Value != null)
					tempGO.Value.transform.parent = parentObj.transform;
			}			
			
			Finish ();
        }
    }
}

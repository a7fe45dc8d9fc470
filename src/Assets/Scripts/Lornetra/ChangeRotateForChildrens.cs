/*
 * Sets the world rotation of the owner object and of its descendants to Quaternion.identity once
 * on state entry, then finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;


namespace Assets.Scripts.Lornetra
{
    [ActionCategory("Lornetra_FirstLevel")]
    public class ChangeRotateForChildrens : FsmStateAction
    {
        public FsmOwnerDefault owner;

        public override void OnEnter()
        {
            var currentGo = Fsm.GetOwnerDefaultTarget(owner);
            // GetComponentsInChildren includes the owner's own Transform and, with its default
            // argument, skips inactive descendants.
            var childrens = currentGo.GetComponentsInChildren<Transform>();
            foreach (var child in childrens)
            {
                // Sets world rotation, not localRotation, so each object ends up unrotated in
                // world space whatever its parents do.
                child.rotation = Quaternion.identity;
            }
            Finish();
        }
    }
}

/*
 * Computes a fixed end point from the main orthographic camera, keeps the owner's z, stores it in
 * storeEndPosition and finishes. Example: orthographicSize 540 and aspect 16/9 give a half-width
 * of 960, so the point is (480, -216, z) in world units, whatever the camera's position.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace Assets.Scripts.Lornetra
{
    [ActionCategory("Lornetra_Transform")]
    public class GetEndPosition : FsmStateAction
    {
        public FsmOwnerDefault owner;
        public FsmVector3 storeEndPosition;
        
        public override void OnEnter()
        {
            var child = Fsm.GetOwnerDefaultTarget(owner);
            
            var cameraHeight = Camera.main.orthographicSize;
            var cameraWidth = cameraHeight * Camera.main.aspect;

            var boundObject = GetBoundsSize.Instance.GetBounds(child.transform);
            
            var xPos = (cameraWidth / 2);
            var yPos = -(cameraHeight / 2.5f);
            var zPos = child.transform.position.z;

            storeEndPosition.Value = new Vector3(xPos, yPos, zPos);
            
            Finish();
        }
    }
}

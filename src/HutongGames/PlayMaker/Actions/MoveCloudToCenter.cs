/*
 * Places the cloud object once and finishes. x is half the camera's half-width, y is the top edge
 * minus the cloud's y extent divided by 1.85, and z is fixed at -5010. Example: orthographicSize
 * 540, aspect 16/9 and extent 100 give about (480, 485.9, -5010) in world units.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Assets.Scripts.Lornetra;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Lornetra_Transform")]
    public class MoveCloudToCenter : FsmStateAction
    {
        public FsmGameObject cloudGameObject;
        private float _screenWidth;
        private float _screenHeight;
        private float _cloudHeight;
        
        public override void OnEnter()
        {
            InitializeSizes();
            
            Finish();
        }

        private void InitializeSizes()
        {
            var cloudTransform = cloudGameObject.Value.transform;
            
            var cloudBounds = GetBoundsSize.Instance.GetBounds(cloudTransform);
            
            _cloudHeight = cloudBounds.extents.y;

            _screenHeight = Camera.main.orthographicSize;
            _screenWidth = Camera.main.aspect * _screenHeight;

            var newPosition = new Vector3(_screenWidth / 2, _screenHeight - (_cloudHeight / 1.85f), -5010);
            
            cloudGameObject.Value.transform.position = newPosition;
        }
    }
}

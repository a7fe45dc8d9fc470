/*
 * Moves the owner object every frame along a cosine path in x and y around a base point fixed on
 * state entry. The shared time variable advances by the frame time and is never reset here, so the
 * path continues from wherever time stands. The action never calls Finish and runs until the state
 * exits.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;


namespace Assets.Scripts.Lornetra
{
    public class CloudMovement : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault owner;
        public FsmFloat yPosition;
        public FsmFloat time, xt, yt;
        public FsmVector3 storeStartPos;

        private GameObject _cloudGameObject;
        private Vector3 _startPosition;

        private Vector3 _position;
        private float _xPosition, _yPosition;

        public override void OnEnter()
        {
            _cloudGameObject = Fsm.GetOwnerDefaultTarget(owner);
            // A quarter of the visible width (half of the half-width), used as the x amplitude.
            _xPosition = Camera.main.orthographicSize * Camera.main.aspect / 2;
            // The base point is set back by both amplitudes so that at time 0, where cos is 1, the
            // object sits at its entry position.
            _startPosition = _cloudGameObject.transform.position - new Vector3(_xPosition, yPosition.Value, 0);
            // Records the entry position for other actions.
            storeStartPos.Value = _cloudGameObject.transform.position;
        }

        public override void OnUpdate()
        {
            Move();
        }

        private void Move()
        {
            time.Value += Time.deltaTime;
            // xt and yt are half-periods in seconds and must be non-zero: at time = xt, cos is -1,
            // so x reaches 2·_xPosition left of the entry point. The new position always has z of
            // 0.
            var yPos = yPosition.Value * Mathf.Cos(time.Value * Mathf.PI / yt.Value);
            var xPos = _xPosition * Mathf.Cos(time.Value * Mathf.PI / xt.Value);
            _position = _startPosition + new Vector3(xPos, yPos);
            _cloudGameObject.transform.position = _position;
        }

        
    }
}

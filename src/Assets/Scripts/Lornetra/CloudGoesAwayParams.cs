/*
 * Computes once on state entry an x beyond the right edge of the view for the owner object and
 * writes it into endPosition; the object itself is not moved.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;


namespace Assets.Scripts.Lornetra
{
    public class CloudGoesAwayParams : FsmStateAction
    {
        public FsmOwnerDefault owner;
        public FsmVector3 endPosition;

        private GameObject _currentGo;
        public override void OnEnter()
        {
            _currentGo = Fsm.GetOwnerDefaultTarget(owner);
            var cloudCompSize = GetBoundsSize.Instance.GetBounds(_currentGo.transform);
            var screenWidth = Camera.main.orthographicSize * Camera.main.aspect;
            // orthographicSize times aspect is half the visible width, measured here from world
            // x=0. Three bounds half-widths are added: half width 8 and extents.x 1 give x = 11. Y
            // and z stay at the object's current values.
            endPosition.Value = new Vector3(screenWidth + cloudCompSize.extents.x * 3.0f, _currentGo.transform.position.y, _currentGo.transform.position.z);
            Finish();
        }
    }
}

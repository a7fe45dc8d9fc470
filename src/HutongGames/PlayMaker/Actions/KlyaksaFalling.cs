/*
 * Makes the owner fall straight down at speed units per second. It fires arrivedEvent when the
 * owner comes within checkedDistanceToVedro of vedro in the x-y plane, and endFalling when it
 * drops below minYPos. On entry it also computes the two floor heights, stores vedro's position,
 * and may jump at once to toOtpolzaniye if the owner is already low.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Assets.Scripts.Lornetra;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_Transform")]
    public class KlyaksaFalling : FsmStateAction
    {
        [RequiredField]
        [UnityEngine.Tooltip("The GameObject Clicked")]
        public FsmOwnerDefault gameObject;

        [UnityEngine.Tooltip("SpeedFalling")]
        [RequiredField]
        public FsmFloat speed;

        public FsmFloat checkedDistanceToVedro;
        public FsmFloat minYOtpuskaniye;
        public FsmFloat minYPos;
        public FsmBool isKlyaksa = true;

        public FsmEvent toOtpolzaniye;
        public FsmEvent arrivedEvent;
        public FsmEvent endFalling;
        
        public FsmGameObject vedro;
        public FsmVector3 storeVedroPos;

        private GameObject _currentBlobGo;
        private float _blobBoundsByY;
        private float _halfSizeOfBlob = 139;

        public override void OnEnter()
        {
            _currentBlobGo = Fsm.GetOwnerDefaultTarget(gameObject);

            var position = _currentBlobGo.transform.position;

            // Any z above -3000 is pushed 2000 toward negative z. Example: z -1500 becomes -3500,
            // while -3200 is left alone.
            if (position.z > -3000f)
            {
                _currentBlobGo.transform.position += new Vector3(0, 0, -2000);
            }
            
            // Checked on entry too, so an owner that starts near vedro fires arrivedEvent without
            // falling.
            CheckRangeToFinishObj(checkedDistanceToVedro.Value);

            storeVedroPos.Value = vedro.Value.transform.position;
            _blobBoundsByY = GetBoundsSize.Instance.GetBounds(_currentBlobGo.transform).extents.y;

            // Both floors are measured up from the bottom edge. With isKlyaksa true, the end floor
            // is 139 above the bottom. With it false, it is 139 / 1.8 ≈ 77.2 above.
            minYPos.Value = !isKlyaksa.Value ?  -Camera.main.orthographicSize + _halfSizeOfBlob / 1.8f : -Camera.main.orthographicSize + _halfSizeOfBlob;
            // With isKlyaksa true, this threshold uses half the owner's y extent from
            // GetBoundsSize. With it false, it is 139 / 1.7 ≈ 81.8 above the bottom.
            minYOtpuskaniye.Value = !isKlyaksa.Value ?  -Camera.main.orthographicSize + _halfSizeOfBlob / 1.7f : -Camera.main.orthographicSize + _blobBoundsByY / 2;

            if (_currentBlobGo.transform.position.y < minYOtpuskaniye.Value)
            {
                Fsm.Event(toOtpolzaniye);
            }

        }

        public override void OnUpdate()
        {
            // Positive speed moves the owner down.
            _currentBlobGo.transform.position -= new Vector3(0f, speed.Value * Time.deltaTime, 0f);

            if (_currentBlobGo.transform.position.y < minYPos.Value)
            {
                Fsm.Event(endFalling);
            }
            
            CheckRangeToFinishObj(checkedDistanceToVedro.Value);
        }

        private void CheckRangeToFinishObj(float distance)
        {
            // z is zeroed on both positions, so the layer offset applied on entry does not count
            // toward the distance.
            var firstObject = Fsm.GetOwnerDefaultTarget(gameObject);

            var secondObject = vedro.Value;

            var firstPos = firstObject.transform.position;
            firstPos = new Vector3(firstPos.x, firstPos.y, 0);
            
            var secondPos = secondObject.transform.position;
            secondPos = new Vector3(secondPos.x, secondPos.y, 0);
            
            if (Vector3.Distance(firstPos, secondPos) < distance)
            {
                Fsm.Event(arrivedEvent);
            }
        }
    }
}

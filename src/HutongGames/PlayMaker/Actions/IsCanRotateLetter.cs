/*
 * Decides on entry whether the owner object should spin, then, when everyFrame is set, turns it
 * about z each frame. Spinning needs enough passed levels, a level type other than 2, and a random
 * roll within a chance that grows with the passed-level count. The roll and chance from OnEnter
 * are kept in fields and rechecked in RotateObject.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Random = UnityEngine.Random;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Lornetra_Transform")]
    public class IsCanRotateLetter : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault gameObject;

        public FsmInt NeededPassedLevels;
        public FsmInt countSuccessfullyPassedLevels;
        public FsmInt typeOfCurrentLevel;

        
        public bool everyFrame;
        
        //Local variables
        private GameObject _currentObject;
        private float _rotateChance;
        private float _randomValue;
        
        private float _speed;
        private float _angle;
        private bool _isLeft;
        
        //Cost variables
        private const int minAngle = 0;
        private const int maxAngle = 360;
        private const int minSpeed = 40;
        private const int maxSpeed = 50;
        private const float maxChance = 0.85f;  

        public override void OnEnter()
        {
            _randomValue = Random.value;
            // Counts of 4 or less give chance 0. Because Random.value is never negative,
            // RotateObject's strict check then never passes.
            _rotateChance = countSuccessfullyPassedLevels.Value > 4 ? CalculateChance() : 0;
            
            if (countSuccessfullyPassedLevels.Value >= NeededPassedLevels.Value && _randomValue <= _rotateChance && typeOfCurrentLevel.Value != 2)
            {
                InitializeFields();
                               
                RotateObject();
            }

            // Without everyFrame the action finishes at once, and OnUpdate is not called.
            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            // RotateObject repeats the roll test from OnEnter, so the object only turns if OnEnter
            // ran InitializeFields and set _currentObject.
            if (countSuccessfullyPassedLevels.Value >= NeededPassedLevels.Value && typeOfCurrentLevel.Value != 2)
            {
                RotateObject();
            }
        }

       
        
        private void InitializeFields()
        {
            _currentObject = Fsm.GetOwnerDefaultTarget(gameObject);

            _currentObject.transform.localRotation = Quaternion.Euler(0, 0, _angle);
            
            // Int overloads: angle 0..359 degrees and speed 40..49 degrees per second.
            // Random.value above 0.5 picks counter-clockwise.
            _angle = Random.Range(minAngle, maxAngle);
            _speed = Random.Range(minSpeed, maxSpeed);

            if (Random.value > 0.5)
            {
                _isLeft = true;
            }
            else
            {
                _isLeft = false;
            }
        }

        private void RotateObject()
        {
            if (_randomValue < _rotateChance)
            {
               
                if (_isLeft)
                {
                    _angle += Time.deltaTime * _speed;
                }
                else
                {
                    _angle -= Time.deltaTime * _speed;
                }

                _currentObject.transform.localRotation = Quaternion.Euler(0, 0, _angle);
            }
        }

        /// <summary>
        /// The chance rises linearly from 0.3 at 5 levels to 0.85 at 20 and stays there. Example:
        /// 12 levels gives 7 × 0.55 / 15 + 0.3 ≈ 0.557.
        /// </summary>
        private float CalculateChance()
        {
            var result = countSuccessfullyPassedLevels.Value >= 20 ? maxChance : (countSuccessfullyPassedLevels.Value - 5) * 0.55f / 15 + 0.3f;

            return result;
        }
    }
}

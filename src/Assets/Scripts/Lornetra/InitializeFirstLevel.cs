/*
 * Moves the owner object every frame along one of four paths, chosen by flightType. Type 1 drifts
 * with a sine/cosine wobble. Type 2 glides toward a point past the left edge. Type 3 falls with a
 * sideways sway. Type 4 bounces inside a box around the origin and sends jellyEvent with a sound
 * at each bounce. Random parameters are rolled once per action instance, on the first OnEnter.
 * OnEnter never calls Finish, so OnUpdate keeps running while the state is active.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Beldero.Utils;
using System;

namespace Assets.Scripts.Lornetra
{
    [ActionCategory("Lornetra_Transform")]
    public class InitializeFirstLevel : FsmStateAction
    {
        public FsmOwnerDefault owner;
        public FsmInt flightType;
        public FsmBool isFirstTypeOfJump;
        
        public FsmEventTarget eventTarget;
        public FsmEvent jellyEvent;
        
        
        //Local variables
        private Vector3 _lastPosition;
        private Vector3 _deltaPosition;
        /// <summary>
        /// Clamp ranges for jelly speeds after a bounce. The x pair (300..600) is used at the right
        /// wall and the y pair (1200..1800) at the floor in the first jump type.
        /// </summary>
        private Vector2 _minVectorSpeed = new Vector2(300, 1200);
        private Vector2 _maxVectorSpeed = new Vector2(600, 1800);
        private Vector3 _jellyPositionRange;
        /// <summary>
        /// Wobble offset applied in the previous DefaultFlight frame. It is subtracted before the
        /// new one is added, so offsets replace each other instead of piling up.
        /// </summary>
        private Vector3 _sinPosition = Vector3.zero;

        private float _period;
        private float _phase;
        private float _amplitude;
        private float _time;
        private float _lifeTime;
        
        private float _xSpeed;
        private float _ySpeed;
        private float _xAlpha;
        private float _yAlpha;
        private float _xt;
        private float _yt;

        private float _cameraWidth;
        private float _cameraHeight;

        /// <summary>
        /// Initial jelly speed ranges. The y bounds straddle zero, so the first vertical speed can
        /// point up or down.
        /// </summary>
        private float _jellyMinSpeedX = 500;
        private float _jellyMaxSpeedX = 800;
        private float _jellyMinSpeedY = 800;
        private float _jellyMaxSpeedY = -800;

        /// <summary>
        /// Rain speeds are scaled by deltaTime times 60, which makes them units per 1/60 s frame.
        /// Example: a y speed of -3 moves about 180 units per second downward.
        /// </summary>
        private float _timeScale = 60;
        private float _gravity = 300;

        private float _neededTimeToDestroy = 0.4f;

        /// <summary>
        /// Balloon speed in units per second, re-rolled on every OnEnter.
        /// </summary>
        private float maxSpeed = 300;

        private GameObject _currentGo;
        
        //Const variables
        private const float defaultMinSpeedX = -200f;
        private const float defaultMaxSpeedX = -400f;
        private const float defaultMinSpeedY = 75f;
        private const float defaultMaxSpeedY = 125f;

        /// <summary>
        /// Rain x speeds can be slightly negative or positive. Both y bounds are negative, so rain
        /// always falls.
        /// </summary>
        private const float rainMinSpeedX = -0.3f;
        private const float rainMaxSpeedX = 1.6f;
        private const float rainMinSpeedY = -2.5f;
        private const float rainMaxSpeedY = -4.5f;
        
        private const float minAmplitude = 2f;
        private const float maxAmplitude = 6f;
        private const float minPhase = 0f;
        private const float maxPhase = Mathf.PI;
        private const float minPeriod = 1f;
        private const float maxPeriod = 3f;
        
        /// <summary>
        /// Wobble amplitudes in world units for type 1: x offset 120..250 and y offset 100..200.
        /// </summary>
        private const float minAlphaX = 120f;
        private const float maxAlphaX = 250f;
        private const float minAlphaY = 100f;
        private const float maxAlphaY = 200f;
        
        /// <summary>
        /// Time divisors for the wobble. A value t gives a period of 2πt seconds, so 1..2 gives
        /// about 6.3..12.6 s.
        /// </summary>
        private const float xTmin = 1f;
        private const float xTmax = 2f;
        
        private bool _isInit;
        
        private float _neededZPos;

        /// <summary>
        /// _lastPosition is taken from the transform on each entry, so a jelly resumes from
        /// wherever the object currently is.
        /// </summary>
        public override void OnEnter()
        {
            _currentGo = Fsm.GetOwnerDefaultTarget(owner);
            
            _lastPosition = _currentGo.transform.position;

            // Because _isInit stays true, a later entry reuses the first entry's speeds, lifetime
            // and wobble instead of rolling new ones.
            if (!_isInit)
            {
                InitializeFields();
            }
            
            // This is the int overload, so the upper bound is exclusive: 220..349.
            maxSpeed = UnityEngine.Random.Range(220, 350);
        }
        
        public override void OnUpdate()
        {
            // A flightType outside 1..4 leaves the object still.
            switch (flightType.Value)
            {
                case 1:
                    DefaultFlight();
                    break;
                case 2:
                    BalloonsFlight();
                    break;
                case 3:
                    RainFlight();
                    break;
                case 4:
                {
                    if (!isFirstTypeOfJump.Value)
                    {
                        JelleJumpSecondType();
                    }
                    else
                    {
                        // Gravity is re-rolled every frame, so the fall's curvature jitters
                        // slightly from frame to frame.
                        _gravity = UnityEngine.Random.Range(1500f, 1900f);
                        JelleJumpFirstType();
                    }

                    break;
                }
            }
        }

        private void InitializeFields()
        {
            // orthographicSize is half the view height, so these are half-height and half-width in
            // world units.
            _cameraHeight = UnityEngine.Camera.main.orthographicSize;
            _cameraWidth = _cameraHeight * UnityEngine.Camera.main.aspect;
            
            if (flightType.Value == 1)
            {
                _xAlpha = UnityEngine.Random.Range(minAlphaX, maxAlphaX);
                _yAlpha = UnityEngine.Random.Range(minAlphaY, maxAlphaY);
                _xSpeed = UnityEngine.Random.Range(defaultMinSpeedX, defaultMaxSpeedX);
                _ySpeed = UnityEngine.Random.Range(defaultMinSpeedY, defaultMaxSpeedY);
                _xt = UnityEngine.Random.Range(xTmin, xTmax);
                _yt = UnityEngine.Random.Range(xTmin, xTmax);
            }
            else if (flightType.Value == 2)
            {
                // The owner must have at least one child, or GetChild(0) throws.
                var child = _currentGo.transform.GetChild(0).gameObject;
                child.AddComponent<CircleMovement>();
                
                // DestroyImmediate removes these components now rather than at the end of the
                // frame, so they are gone before the first BalloonsFlight step.
                UnityEngine.Object.DestroyImmediate(_currentGo.GetComponent<CircleCollider2D>());
                UnityEngine.Object.DestroyImmediate(_currentGo.GetComponent<Rigidbody2D>());
            }
            else if (flightType.Value == 3)
            {
                _xSpeed = UnityEngine.Random.Range(rainMinSpeedX, rainMaxSpeedX);
                _ySpeed = UnityEngine.Random.Range(rainMinSpeedY, rainMaxSpeedY);
                _amplitude = UnityEngine.Random.Range(minAmplitude, maxAmplitude);
                _period = UnityEngine.Random.Range(minPeriod, maxPeriod);
                _phase = UnityEngine.Random.Range(minPhase, maxPhase);
            }
            else if (flightType.Value == 4)
            {
                _xSpeed = UnityEngine.Random.Range(_jellyMinSpeedX, _jellyMaxSpeedX);
                _ySpeed = UnityEngine.Random.Range(_jellyMinSpeedY, _jellyMaxSpeedY);
                // Half-extents of the bounce box, 150 units inside the screen edges on each axis.
                // The z component is zero.
                _jellyPositionRange = new Vector3(_cameraWidth - 150f, _cameraHeight - 150f);
                // Seconds during which side walls bounce the jelly. After that it can leave the
                // screen sideways.
                _lifeTime = UnityEngine.Random.Range(7f, 20f);
            }

            _isInit = true;
        }

        private float GetAlpha(Vector2 dir)
        {
            float alpha = Mathf.Acos(dir.x);
            if (dir.y < 0)
                alpha = 2 * Mathf.PI - alpha;
            return alpha;
        }
        
        /// <summary>
        /// Moves along a straight base path at (_xSpeed, _ySpeed) per second and adds a fresh
        /// wobble offset, so the visible position is base path plus offset.
        /// </summary>
        private void DefaultFlight()
        {
            _lastPosition = _currentGo.transform.position;

            _lastPosition -= _sinPosition;
                                    
            var deltaTime = Time.deltaTime;

            _time += deltaTime;

            _deltaPosition = new Vector3(_xSpeed * deltaTime, _ySpeed * deltaTime);
            // Example: with _xt = 1.5 and _xAlpha = 200, the x offset swings ±200 around the base
            // path every ~9.4 s.
            _sinPosition = new Vector3(Mathf.Sin(_time / _xt) * _xAlpha, Mathf.Cos(_time / _yt) * _yAlpha);

            _lastPosition += _deltaPosition + _sinPosition;

            _currentGo.transform.position = _lastPosition;
        }
        
        /// <summary>
        /// MoveTowards never overshoots, so the object stops exactly at the target point, 300 past
        /// the left edge and 100 below the top.
        /// </summary>
        private void BalloonsFlight()
        {
            var position = _currentGo.transform.position;

            var cameraHeight = _cameraHeight - 100;

            var endPosition = new Vector3(-_cameraWidth - 300, cameraHeight, position.z);

            var step = maxSpeed * Time.deltaTime;

            _currentGo.transform.position = Vector3.MoveTowards(position, endPosition, step);
        }
        
        /// <summary>
        /// Sway uses the global Time.time rather than _time, so its phase depends on the game clock
        /// as well as the random _phase.
        /// </summary>
        private void RainFlight()
        {
            var position = _currentGo.transform.position;

            var passedTime = Time.deltaTime * _timeScale;
            
            // _period is used as the angular speed of the sway. Example: _period 2 gives one swing
            // every π seconds.
            var x = Time.time * _period + _phase;

            var deltaX = _amplitude * (float)Math.Sin(x);
            
            position.x = position.x + (_xSpeed + deltaX) * passedTime;
            position.y = position.y + _ySpeed * passedTime;

            _currentGo.transform.position = position;
        }

        /// <summary>
        /// Integrates at half of deltaTime, so the jump runs at half speed. The new position is
        /// built from _lastPosition, not from the transform.
        /// </summary>
        private void JelleJumpFirstType()
        {
            var time = Time.deltaTime / 2;
           
            var position = _lastPosition;

            position.x = position.x + _xSpeed * time;
            position.y = position.y + _ySpeed * time;

            _ySpeed -= _gravity * time;

            _lifeTime -= Time.deltaTime;

            // Floor bounce happens only when the floor is crossed downward between two frames, so
            // an object that starts below the floor keeps falling.
            if (_lastPosition.y > -_jellyPositionRange.y && position.y < -_jellyPositionRange.y)
            {
                _ySpeed = -_ySpeed;

                // Factor is 0.8..1.25, applied after the flip.
                _ySpeed *= 0.8f + UnityEngine.Random.value * .45f;
                
                SendEvent();
                
                // Upward speed after a floor bounce is clamped to 1200..1800. Example: arriving at
                // -1000 gives 1000, times 0.9 is 900, which is raised to 1200.
                if (_ySpeed > _maxVectorSpeed.y)
                    _ySpeed = _maxVectorSpeed.y;
                
                if (_ySpeed < _minVectorSpeed.y)
                    _ySpeed = _minVectorSpeed.y;
            }
            
            // The left wall bounces only while lifetime remains. The x speed is scaled but not
            // clamped here.
            if (_lastPosition.x > -_jellyPositionRange.x && position.x < -_jellyPositionRange.x)
            {
                if (_lifeTime > 0)
                {
                    SendEvent();
                    
                    _xSpeed *= 0.8f + UnityEngine.Random.value * .45f;
                    _xSpeed = -_xSpeed;
                }
            }
            
            // The right-wall crossing speed is positive. It is scaled (while alive), clamped to
            // 300..600, then negated to -600..-300. After lifetime it is only clamped and not
            // flipped, so the object exits right.
            if (_lastPosition.x < _jellyPositionRange.x && position.x > _jellyPositionRange.x)
            {
                if (_lifeTime > 0)
                {
                    _xSpeed *= 0.8f + UnityEngine.Random.value * .45f;

                    SendEvent();
                }
                    
                if (_xSpeed > _maxVectorSpeed.x)
                    _xSpeed = _maxVectorSpeed.x;
                    
                if (_xSpeed < _minVectorSpeed.x)
                    _xSpeed = _minVectorSpeed.x;

                if (_lifeTime > 0)
                {
                    _xSpeed = -_xSpeed;
                }
            }
            
            // Once its x passes 200 units beyond the right edge, or beyond the left edge after its
            // lifetime, the object is destroyed. maxAlphaY is used here as the margin.
            var outside = UnityEngine.Camera.main.orthographicSize * UnityEngine.Camera.main.aspect + maxAlphaY;
            if (_currentGo.transform.position.x > outside || (_lifeTime <= 0 && _currentGo.transform.position.x < -outside))
            {
                // Destroy takes effect after the current frame, so the writes below still reach
                // the object.
                UnityEngine.Object.Destroy(_currentGo);
            }
           
           _currentGo.transform.position = position;
            
            _lastPosition = position;
        }
        
        /// <summary>
        /// A variant with no speed scaling: the floor and a ceiling both flip vertical speed
        /// unchanged. Gravity is the field's current value, which is 300 unless the first type has
        /// re-rolled it.
        /// </summary>
        private void JelleJumpSecondType()
        {
            _jellyMinSpeedX = 300;
            _jellyMaxSpeedX = 600f;
            _jellyMinSpeedY = 600f;
            _jellyMaxSpeedY = -600f;
            
            // Integrates at deltaTime / 1.75, slightly faster than the first type's half step.
            var time = Time.deltaTime / 1.75f;

            var position = _lastPosition;

            position.x = position.x + _xSpeed * time;
            position.y = position.y + _ySpeed * time;
            
            _ySpeed -= _gravity * time;
            
            _lifeTime -= Time.deltaTime;
            
            if (_lastPosition.y > -_jellyPositionRange.y && position.y < -_jellyPositionRange.y)
            {
                _ySpeed = -_ySpeed;
                
                SendEvent();
            }

            // A ceiling exists only in this type. Crossing the box top upward flips the speed
            // down.
            if (_lastPosition.y < _jellyPositionRange.y && position.y > _jellyPositionRange.y)
            {
                _ySpeed = -_ySpeed;
                
                SendEvent();
            }
            
            if (_lastPosition.x > -_jellyPositionRange.x && position.x < -_jellyPositionRange.x)
            {
                if (_lifeTime > 0)
                {
                    _xSpeed = -_xSpeed;
                   
                    SendEvent();
                }
            }
            
            if (_lastPosition.x < _jellyPositionRange.x && position.x > _jellyPositionRange.x)
            {
                if (_lifeTime > 0)
                {
                    _xSpeed = -_xSpeed;
                    
                    SendEvent();
                }
            }
            
            // Only leaving past the right edge plus 200 destroys the object here. An exit on the
            // left is never removed.
            if (_currentGo.transform.position.x > UnityEngine.Camera.main.orthographicSize * UnityEngine.Camera.main.aspect + maxAlphaY)
            {
                UnityEngine.Object.Destroy(_currentGo);
            }
            
            _currentGo.transform.position = position;
            
            _lastPosition = position;
        }

        /// <summary>
        /// Each bounce plays the JellyJump sound at volume 0.65 and sends jellyEvent to
        /// eventTarget. This can move the FSM to another state in mid-update.
        /// </summary>
        private void SendEvent()
        {
            var volume = 0.65f;
            
            var path = "GameObjectSounds/JellyJump";
            
            Audio.PlaySound(path, volume);
            
            Fsm.Event(eventTarget, jellyEvent);
        }
    }
}

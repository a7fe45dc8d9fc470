using UnityEngine;

namespace Beldero.Utils
{
    /// <summary>
    /// One clip of an object's Animation, played at a speed or over a time.
    /// </summary>
    public class AnimBasic
    {
        private readonly Animation _animation;
        private readonly AnimationState _state;

        private AnimBasic(Animation animation, AnimationState state)
        {
            _animation = animation;
            _state = state;
        }

        /// <summary>
        /// Null when the object has no Animation or the Animation has no clip of that name.
        /// </summary>
        public static AnimBasic Create(GameObject obj, string animName)
        {
            Animation animation = obj == null ? null : obj.GetComponent<Animation>();
            if (animation == null || animation[animName] == null)
            {
                return null;
            }
            return new AnimBasic(animation, animation[animName]);
        }

        public bool enabled
        {
            get { return _animation.enabled; }
            set { _animation.enabled = value; }
        }

        public WrapMode wrapMode
        {
            get { return _state.wrapMode; }
            set { _state.wrapMode = value; }
        }

        public float time
        {
            get { return _state.time; }
            set { _state.time = value; }
        }

        public float length
        {
            get { return _state.length; }
        }

        /// <summary>
        /// Plays at speed; with speedIsTime the speed is in clip lengths per second. A negative
        /// speed plays backwards from the end.
        /// </summary>
        public void Play(float speed, bool speedIsTime)
        {
            _state.speed = speedIsTime ? speed * _state.length : speed;
            _animation.Play(_state.name);
        }
    }
}

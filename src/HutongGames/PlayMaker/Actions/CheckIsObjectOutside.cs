/*
 * Sends outsideEvent to myEventTarget while the owner object is beyond the visible area plus a
 * margin based on its bounds. Screen size and bounds are read once on entry, so later scaling or
 * camera changes are not seen. With everyFrame false the action finishes on entry and never runs
 * the test. With it true the test runs each frame and the event fires on every frame the object
 * stays outside.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Lornetra_Transform")]
    public class CheckIsObjectOutside : FsmStateAction
	{
        public FsmOwnerDefault owner;
        public bool everyFrame;
        public FsmEvent outsideEvent;
        public FsmEventTarget myEventTarget;
		
        private GameObject _currentGameObject;
        private Bounds _currentGoBounds;

        private float _screenWidth, _screenHeight;

		public override void OnEnter()
		{
		    Initialize();

		    if (!everyFrame)
                Finish();
		}

	    public override void OnUpdate()
	    {
	        if (IsOutside())
	        {
                Fsm.Event(myEventTarget, outsideEvent);
	        }
        }

        private void Initialize()
	    {
	        _currentGameObject = Fsm.GetOwnerDefaultTarget(owner);
	        _currentGoBounds = Assets.Scripts.Lornetra.GetBoundsSize.Instance.GetBounds(_currentGameObject.transform);

	        // orthographicSize is half the visible height and times aspect gives half the width.
	        // Both are compared against world positions, so the test measures from the world
	        // origin.
	        _screenHeight = Camera.main.orthographicSize;
	        _screenWidth = _screenHeight * Camera.main.aspect;
	    }


	    private bool IsOutside()
	    {
	        // Margins are uneven: 8 half-widths on the right and 2 on the left. With half width 8
	        // and extents.x 0.5, x above 12 or below -9 counts as outside.
	        if (_currentGameObject.transform.position.x > _screenWidth + _currentGoBounds.extents.x * 8 ||
                _currentGameObject.transform.position.x < -_screenWidth - _currentGoBounds.extents.x * 2)
	        {
	            return true;
	        }

            // Vertically the margins are 2 half-heights above the view and 8 below it.
            if (_currentGameObject.transform.position.y > _screenHeight + _currentGoBounds.extents.y * 2 ||
                _currentGameObject.transform.position.y < -_screenHeight - _currentGoBounds.extents.y * 8)
            {
                return true;
            }


            return false;
	    }

    }

   
}

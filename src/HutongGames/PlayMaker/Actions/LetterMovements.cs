/*
 * Chooses start and end points for a letter crossing the screen. OnEnter takes the view size from
 * the main camera, widening the half-width by a quarter. PositionsInitialize then derives bottom,
 * middle and top heights from the owner's bounds, picks a random height type for each side and a
 * random z, and picks a direction. The shared counter globalSameStartDirection goes up for each
 * right-to-left move and down for each left-to-right one. That counter is checked after each pick
 * to decide whether to redo the move the other way.
 */
using Assets.Scripts.Lornetra;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	public class LetterMovements : FsmStateAction 
	{
		public FsmOwnerDefault owner;
		public FsmGameObject parentForBoxes;

		public FsmVector3 storeEndPosition;
		public FsmVector3 storeStartPosition;

		public FsmInt globalSameStartDirection;
		private GameObject _currentGameObject;
		private Bounds _ownerBounds;
		private Bounds _boxesParentBounds;

		private float _screenWidth;
		private float _screenHeight;
		private float _topScreenHeight;
		private float _bottomScreenHeight;
		private float _middleScreenHeight;

		private int _rightRandomPosType;
		private int _leftRandomPosType;

		private int _zPos;

		public override void OnEnter()
		{
			_screenHeight = Camera.main.orthographicSize;
			_screenWidth = Camera.main.aspect * _screenHeight * 1.25f;
			PositionsInitialize();

			Finish();
		}

		private void PositionsInitialize()
		{
			_currentGameObject = Fsm.GetOwnerDefaultTarget(owner);

			_ownerBounds = GetBoundsSize.Instance.GetBounds(_currentGameObject.transform);
			_boxesParentBounds = GetBoundsSize.Instance.GetBounds(parentForBoxes.Value.transform);

			_topScreenHeight = _screenHeight - _ownerBounds.extents.y * 2f;
			_bottomScreenHeight = -_screenHeight + _ownerBounds.extents.y * 1.7f;
			// The midpoint between top and bottom.
			_middleScreenHeight = (_topScreenHeight + _bottomScreenHeight) / 2f;
			// Adding the owner's half-width pushes both end x values further out by the letter's
			// own width.
			_screenWidth += _ownerBounds.extents.x;

			// Integer Range excludes the upper end: types 1 to 3 (bottom, middle, top).
			_leftRandomPosType = Random.Range(1, 4);
			_rightRandomPosType = Random.Range(1, 4);
			
			// The loop redraws until z is a multiple of 10: -640 is kept and -643 is drawn again.
			do
			{
				_zPos = Random.Range(-500, -900);
			}
			while (Mathf.Abs(_zPos % 10) > 0.01f);

			// A right-to-left pick that lifts the counter to 3 or more is redone left to right. A
			// left-to-right pick that drops it to -1 or below is redone right to left. For
			// example, with the counter at 2, right to left gives 3, then 2, then 1, and the
			// letter goes left to right.
			if (Random.value > 0.5f)
			{
				MoveRightToLeft();

				if (globalSameStartDirection.Value >= 3)
				{
					globalSameStartDirection.Value -= 1;
					MoveLeftToRight();
				}
			}
			else
			{
				MoveLeftToRight();

				if (globalSameStartDirection.Value <= -1)
				{
					globalSameStartDirection.Value += 1;
					MoveRightToLeft();
				}
			}
		}

		private void MoveRightToLeft()
		{
			globalSameStartDirection.Value += 1;
			// Each move writes both stores, so a redo overwrites the first pick's positions.
			TypeOfMovement(_rightRandomPosType, _screenWidth, storeStartPosition);
			TypeOfMovement(_leftRandomPosType, -_screenWidth, storeEndPosition);
		}

		private void MoveLeftToRight()
		{
			globalSameStartDirection.Value -= 1;
			TypeOfMovement(_leftRandomPosType, -_screenWidth, storeStartPosition);
			TypeOfMovement(_rightRandomPosType, _screenWidth, storeEndPosition);
		}

		/// <summary>
		/// Type 1 is bottom, 2 is middle, and any other value is top.
		/// </summary>
		private void TypeOfMovement(int type, float xPos, FsmVector3 storeVector3)
		{
			if (type == 1)
			{
				storeVector3.Value = new Vector3(xPos, _bottomScreenHeight, _zPos);
			}
			else if (type == 2)
			{
				storeVector3.Value = new Vector3(xPos, _middleScreenHeight, _zPos);
			}
			else
			{
				storeVector3.Value = new Vector3(xPos, _topScreenHeight, _zPos);
			}
		}
	}
}

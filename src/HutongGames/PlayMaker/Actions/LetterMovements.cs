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
		private Bounds _onwnerBounds;
		private Bounds _boxesParentBounds;

		private float _screenWidth;
		private float _screenHeight;
		private float _topScreenHeight;
		private float _bottomScreenHeight;
		private float _middleScreenHeight;

		private int _leftRandomPosType;
		private int _rightRandomPosType;
		private bool _isLeftDirection;

		private int _zPos;

		public override void OnEnter()
		{
			_screenHeight = Camera.main.orthographicSize;
			// Range reaches 25% past the screen edge, then widens by the letter half width so it
			// starts and ends out of view.
			_screenWidth = Camera.main.aspect * _screenHeight * 1.25f;
			PositionsInitialize();

			Finish();
		}

		private void PositionsInitialize()
		{
			_currentGameObject = Fsm.GetOwnerDefaultTarget(owner);

			_onwnerBounds = GetBoundsSize.Instance.GetBounds(_currentGameObject.transform);
			_boxesParentBounds = GetBoundsSize.Instance.GetBounds(parentForBoxes.Value.transform);

			_topScreenHeight = _screenHeight - _onwnerBounds.extents.y * 2f;
			_bottomScreenHeight = -_screenHeight + _onwnerBounds.extents.y * 1.7f;
			// The midpoint between top and bottom.
			_middleScreenHeight = (_topScreenHeight + _bottomScreenHeight) / 2f;
			_screenWidth += _onwnerBounds.extents.x;

			// Integer Range excludes the upper end: types 1 to 3 (bottom, middle, top).
			_rightRandomPosType = Random.Range(1, 4);
			_leftRandomPosType = Random.Range(1, 4);
			
			// Integer Range with min above max returns values in (-900, -500]; the loop keeps
			// redrawing until the depth is a multiple of 10.
			do
			{
				_zPos = Random.Range(-500, -900);
			}
			while (Mathf.Abs(_zPos % 10) > 0.01f);

			// globalSameStartDirection counts net left and right starts; at 3 or -1 the letter is
			// moved the other way so starts stay balanced.
			if (Random.value > 0.5f)
			{
				MoveLeftToRight();

				if (globalSameStartDirection.Value >= 3)
				{
					globalSameStartDirection.Value -= 1;
					MoveRigthToLeft();
				}
			}
			else
			{
				MoveRigthToLeft();

				if (globalSameStartDirection.Value <= -1)
				{
					globalSameStartDirection.Value += 1;
					MoveLeftToRight();
				}
			}
		}

		private void MoveLeftToRight()
		{
			globalSameStartDirection.Value += 1;
			// Start position is on the positive x side and end on the negative side, despite the
			// method name.
			TypeOfMovement(_leftRandomPosType, _screenWidth, storeStartPosition);
			TypeOfMovement(_rightRandomPosType, -_screenWidth, storeEndPosition);
			_isLeftDirection = true;
		}

		private void MoveRigthToLeft()
		{
			globalSameStartDirection.Value -= 1;
			TypeOfMovement(_rightRandomPosType, -_screenWidth, storeStartPosition);
			TypeOfMovement(_leftRandomPosType, _screenWidth, storeEndPosition);
			_isLeftDirection = false;
		}

		/// <summary>
		/// Types 1 and 2 choose bottom or middle height; any other value gives the top height.
		/// </summary>
		private void TypeOfMovement(int type, float xPos, FsmVector3 storeVector3)
		{
			if (type == 1)
			{
				storeVector3.Value = new Vector3(xPos, _bottomScreenHeight, (float)_zPos);
			}
			else if (type == 2)
			{
				storeVector3.Value = new Vector3(xPos, _middleScreenHeight, (float)_zPos);
			}
			else
			{
				storeVector3.Value = new Vector3(xPos, _topScreenHeight, (float)_zPos);
			}
		}
	}
}

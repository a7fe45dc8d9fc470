/*
 * Shows or hides the flag animation on the main screen depending on whether the centered letter
 * has been painted. Each frame it reads the swiper's local x. Once x is unchanged from the last
 * frame and falls on a multiple of the item width, it checks the first child of
 * centerCharacterControl once for that stop. It plays FLAGI with 1 or -1 only when the shown state
 * changes. The flags' box colliders are on from such a stop until the swiper moves again.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace SuperABC.MainScreen
{
	public class FlagsAnimController : MonoBehaviour
	{
		public GameObject[] flags;
		public GameObject centerCharacterControl;
		public GameObject swiperObject;

		private string _currentLetter;
		private bool _isFlagShowed;
		private bool _isMoving = true;
		private bool _isPainted;
		private float _xPos;
		private float _lastXPos;

		private void Update()
		{
			float _width = swiperObject.GetComponent<HScrollProxyWidget>()
			                                      .settings.itemWidth;
			_xPos = swiperObject.transform.localPosition.x;

			if (_xPos == _lastXPos)
			{
				// For an item width of 600, x -1200 gives 0 and counts as a stop on an item, while
				// x 1250 gives 50 and no check runs. _isMoving limits the check to once per stop.
				if ((int)_xPos % _width == 0f && _isMoving)
				{
					CheckIsPainted();
					SendEvent(_isPainted);
					_isMoving = false;
				}
			}
			else
			{
				_isMoving = true;
			}

			_lastXPos = _xPos;

			if (_isMoving)
			{
				IsEnableFlagsCollider(false);
			}
			else
			{
				IsEnableFlagsCollider(true);
			}
		}

		private void SendEvent(bool isPainted)
		{
			if (isPainted)
			{
				if (!_isFlagShowed)
				{
					_isFlagShowed = true;

					Beldero.Utils.Anim.PlayWithSound(gameObject, "FLAGI", 1f, false, WrapMode.Default, 1.0f, null,
					                              true);
				}
			}
			else
			{
				if (_isFlagShowed)
				{	
					_isFlagShowed = false;

					Beldero.Utils.Anim.PlayWithSound(gameObject, "FLAGI", -1f, false, WrapMode.Default, 1.0f, null,
					                              true);
				}
			}
		}

		private void CheckIsPainted()
		{
			float minDistance = 99999f;

			Transform selectedObject = centerCharacterControl.transform.GetChild(0);
			Vector3 direction = Vector3.zero - selectedObject.position;

			direction.z = 0;

			// minDistance is local and starts at 99999, so this test passes unless the child is at
			// least that far from the origin in x and y.
			if (direction.magnitude < minDistance)
			{
				minDistance = direction.magnitude;

				// Promo entries count as not painted, which hides the flags.
				if (selectedObject.name.Contains("_Promo"))
				{
					_isPainted = false;
				}
				else
				{
					_currentLetter = centerCharacterControl.transform.GetChild(0).name.Replace("(Clone)", string.Empty);
					_isPainted = IsDrawed(_currentLetter);
				}
			}
		}

		private void IsEnableFlagsCollider(bool isEnable)
		{
			foreach (var flag in flags)
			{
				flag.GetComponent<BoxCollider>().enabled = isEnable;
			}
		}

		private bool IsDrawed(string currentLetter)
		{
			bool isExist = false;
			string currentLang = AppState.instance.currentLangStr;
			// The key is the letter name, an underscore and the current language string. A stored
			// 1 means painted; a missing key or any other value means not painted.
			string letter = currentLetter + "_" + currentLang;

			if (PlayerPrefs.HasKey(letter))
			{
				isExist = (PlayerPrefs.GetInt(letter) == 1);
			}

			return isExist;
		}
	}
}

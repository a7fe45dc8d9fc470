/*
 * Enlarges small box colliders under the owner of a PlayMaker state. On entering the state, the
 * action walks every descendant of the owner depth-first. Each one that has a BoxCollider and
 * passes the size test gets its x and y scaled by scaleCoof, with minSize as a floor. The action
 * then finishes at once.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace Assets.Scripts.Lornetra
{
	[ActionCategory("Lornetra_Boxes")]
	public class AutoScalingBoxCollider : FsmStateAction
	{
		public FsmOwnerDefault owner;
		public FsmFloat scaleCoof;
		public FsmFloat minSize = 250;

		private GameObject _owner;
		private const int xMaxValue = 500;
		private const int yMaxValue = 500;

		public override void OnEnter()
		{
			_owner = Fsm.GetOwnerDefaultTarget (owner);

			CheckChildRecursively(_owner);

			Finish();
		}

		/// <summary>
		/// True when the collider is under 500 on both axes, or under 1000 on one axis while under
		/// 500 on the other. For example, 800×300 passes and 800×600 does not. Z is never checked.
		/// </summary>
		private bool IsNeededToIncrease(GameObject currentDetail)
		{
			bool isNeeded = false;

			BoxCollider box = currentDetail.GetComponent<BoxCollider>();

			if (box.size.x < xMaxValue && box.size.y < yMaxValue)
			{
				isNeeded = true;
			}
			else if (box.size.x < xMaxValue * 2 && box.size.y < yMaxValue)
			{
				isNeeded = true;
			}
			else if (box.size.x < xMaxValue && box.size.y < yMaxValue * 2)
			{
				isNeeded = true;
			}
			return isNeeded;
		}

		private void IncreaseBoxCollider(GameObject currentDetail)
		{
			BoxCollider currentBox = currentDetail.GetComponent<BoxCollider>();
			Vector3 currentSizeBox = currentBox.size;

			// Max keeps each axis at least minSize. With scaleCoof 1.5 and minSize 250, x 100
			// becomes 250 and x 400 becomes 600. Z keeps its old value.
			currentSizeBox.x = Mathf.Max(currentSizeBox.x * scaleCoof.Value, minSize.Value);
			currentSizeBox.y = Mathf.Max(currentSizeBox.y * scaleCoof.Value, minSize.Value);

			currentBox.size = currentSizeBox;
		}

		private void CheckChildRecursively(GameObject owner)
		{
			foreach (Transform child in owner.transform)
			{
				if (child.gameObject.GetComponent<BoxCollider>() != null &&
				    IsNeededToIncrease(child.gameObject))
				{
					IncreaseBoxCollider(child.gameObject);
				}

				// The recursion goes into every child whether or not it was enlarged, so colliders
				// at any depth are reached.
				CheckChildRecursively(child.gameObject);
			}
		}
	}
}

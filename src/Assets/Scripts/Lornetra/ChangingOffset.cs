/*
 * Computes where a detail should move to, with z pinned at -8500. The stored position is normally
 * the detail's own x and y. On wide screens (aspect above 1.5), a detail whose bounds extents are
 * under 150 on both x and y is treated as small: bigScaleValue is multiplied by increaseCoof, and
 * the stored position is shifted by (-100, 100, 0) through the offset variable.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace Assets.Scripts.Lornetra
{
	[ActionCategory("Lornetra_Boxes")]
	public class ChangingOffset : FsmStateAction
	{
		public FsmOwnerDefault currentDetail;
		public FsmVector3 posWithOffset;
		public FsmVector3 bigScaleValue;
		public FsmFloat increaseCoof;
		public FsmVector3 offset = Vector3.zero;
		private const int xMaxValue = 150;
		private const int yMaxValue = 150;
		private const int maxZpos = -8500;

		public override void OnEnter()
		{
			GameObject detail = Fsm.GetOwnerDefaultTarget(currentDetail);

			Vector3 dPosWithOffset = detail.transform.position;
			dPosWithOffset.z = maxZpos;
			posWithOffset.Value = dPosWithOffset;

			// The aspect test comes first, so bounds are only measured on wide screens.
			if (Camera.main.aspect > 1.5f && IsNeededToIncrease(detail))
			{
				IncreaseParamsOfDetail(detail);
			}

			Finish();
		}

		private bool IsNeededToIncrease(GameObject detail)
		{
			bool isNeeded = false;
			Bounds bounds = GetBoundsSize.Instance.GetBounds(detail.transform);

			if (bounds.extents.x < xMaxValue && bounds.extents.y < yMaxValue)
			{
				isNeeded = true;
			}

			return isNeeded;
		}

		private void IncreaseParamsOfDetail(GameObject detail)
		{
			// The multiply is in place, so each pass through this branch compounds bigScaleValue
			// again.
			bigScaleValue.Value *= increaseCoof.Value;
			offset.Value = new Vector3(-100f, 100f, 0f);

			Vector3 dPosWithOffset = detail.transform.position;
			dPosWithOffset.z = maxZpos;
			posWithOffset.Value = dPosWithOffset + offset.Value;
		}
	}
}

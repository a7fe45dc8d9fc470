/*
 * Checks the owner on entry and every frame until its bounds fit horizontally inside the main
 * orthographic camera's view. When they fit, it sends sendEvent to eventTarget and finishes. Half
 * the view width is the orthographic size times the aspect. The owner's x must lie strictly
 * between the two edges, each pulled inward by the owner's half-width.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace Assets.Scripts.Lornetra
{
	public class IsLetterInsideScreen : FsmStateAction 
	{
		public FsmOwnerDefault owner;

		public FsmBool isInside;

		public FsmEventTarget eventTarget;
		public FsmEvent sendEvent;

		
		public override void OnEnter()
		{
			CheckIsLetterInsideScreen();
		}

		public override void OnUpdate()
		{
			CheckIsLetterInsideScreen();
		}

		private void CheckIsLetterInsideScreen()
		{
			GameObject tempObject = Fsm.GetOwnerDefaultTarget(owner);

			float screenHeightHalf = Camera.main.orthographicSize;
			float screenWidthHalf = Camera.main.aspect*screenHeightHalf;
			Bounds targetBounds = GetBoundsSize.Instance.GetBounds(tempObject.transform);

			// For example, orthographic size 384, aspect 1.5 and extents.x 100 give an allowed x
			// range of -476 to 476, exclusive.
			float maxWidthScreen = screenWidthHalf - targetBounds.extents.x;
			float minWidthScreen = -screenWidthHalf + targetBounds.extents.x;
			Vector3 pos = tempObject.transform.position;

			if (pos.x < maxWidthScreen && pos.x > minWidthScreen)
			{
				Fsm.Event(eventTarget, sendEvent);
				Finish();
			}
		}
	}
}

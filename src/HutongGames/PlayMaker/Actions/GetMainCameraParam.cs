/*
 * Reads the main camera's orthographic extents, aspect ratio and world position into FSM variables
 * in one frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_Camera")]
    public class GetMainCameraParam : FsmStateAction
    {
        public FsmFloat XSize;
        public FsmFloat YSize;
        public FsmFloat aspect;
        public FsmVector3 Pos;

        public override void OnEnter()
        {
			Camera mainCamera = Camera.main;

            //horizontal camera size = vertical camera size * aspect ratio
			XSize.Value = mainCamera.orthographicSize * mainCamera.aspect;
			// orthographicSize is half the view height, so both sizes are half extents: size 5
			// with aspect 1.6 gives an XSize of 8.
			YSize.Value = mainCamera.orthographicSize;
			aspect.Value = mainCamera.aspect;

			//transform position
			Pos.Value = mainCamera.gameObject.transform.position;

			Finish();
		}
	}
}

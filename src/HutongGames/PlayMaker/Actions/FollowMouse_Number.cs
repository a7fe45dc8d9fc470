/*
 * Drags the owner object with the pointer while its state is active, can turn it upright around
 * the cursor, and reports when it reaches a target. OnEnter records the grab offset and pulls the
 * object to DistanceToCamera in front of the camera. OnUpdate moves and rotates it, checks the
 * target, and raises CustomMouseUpEvent on release; OnExit restores depth and rotation as
 * configured. Non-letters measure their distance to Vedro, and letters with Vedro do so inside
 * FollowMouse. Letters without Vedro search the shadows collected on entry once timeToWait has
 * passed.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;

    [ActionCategory("Monster_Transform")]
	public class FollowMouse_Number : FsmStateAction
	{
		public FsmOwnerDefault gameObject;
		public FsmBool needRotateToZero = true;
		public FsmBool needToReturnByZ = false;
		public FsmFloat speedRotate = 100f;
		public FsmFloat DistanceToCamera = 8000;
		public FsmFloat timeToWait = 3;
		public FsmGameObject Vedro;
		public FsmEvent CustomMouseUpEvent;
		public FsmEvent ArrivedEvent;
		public FsmFloat CheckedDistanceToVedro;

		public FsmVector3 offset;
		public FsmBool isPers;
		public FsmBool isLetter;
		public FsmGameObject shadowsParent;
		public FsmGameObject goParents;
		public FsmGameObject shadowStore;

		/// <summary>
		/// Holds shadows named for the dragged letter. It is filled in OnEnter and emptied in
		/// OnExit, so entries do not pile up across drags.
		/// </summary>
		List<Transform> _shadows = new List<Transform> ();

		private GameObject _owner;
		private float _lastAngle;
		private Camera _camera;
		private Transform _transform;
		/// <summary>
		/// Rotation axis chosen on entry so the object turns back to zero the shorter way.
		/// </summary>
		private Vector3 _sideToRotate;

		/// <summary>
		/// Depth before the drag, restored in OnExit when needToReturnByZ is set.
		/// </summary>
		private float oldZPos;

		/// <summary>
		/// Offset from the pointer's world point to the object, which keeps the object from jumping
		/// onto the cursor; Rotate adds its own displacement to it.
		/// </summary>
		private Vector3 deltaPos;
		private float _time;

		public override void Reset ()
		{
			gameObject = null;
		}

		public override void OnEnter ()
		{
			// Each drag waits timeToWait afresh before its shadows are checked.
			_time = 0;
			if (isLetter.Value) {
				// The parent's name from its eighth character on is the shadow suffix: a parent
				// named "abcdefgX" selects shadows named "Shadow_X". A name shorter than seven
				// characters makes Substring throw.
				FindShadows (shadowsParent .Value .transform, "Shadow_" + goParents .Value .name .Substring (7));
			}

            _camera = Camera.main;
            _owner = Fsm.GetOwnerDefaultTarget(gameObject);
			// With no owner nothing is set up and the action does not finish; FollowMouse then
			// logs and returns each frame.
			if (_owner == null) {
				return;
			}
			_transform = _owner.transform;
			
			oldZPos = _transform.position.z;
			// The x/y difference is the grab offset. Its z is replaced by DistanceToCamera,
			// because FollowMouse adds deltaPos to the pointer's world point.
			Vector3 mp = _camera.ScreenToWorldPoint (InputMT.mousePosition);
			deltaPos.x = _transform.position.x - mp.x;
			deltaPos.y = _transform.position.y - mp.y;
			deltaPos.z = DistanceToCamera.Value;
			
			// Euler z runs from 0 to 360. At 350 the object turns about forward up to 360; at 10
			// it turns about back down to 0.
			if (_transform.rotation.eulerAngles.z > 180)
			{
				_sideToRotate = Vector3.forward;
			}
			else
			{
				_sideToRotate = Vector3.back;
			}
			
			_lastAngle = Quaternion.Angle(_transform.rotation, Camera.main.transform.rotation);
			
			Vector3 pos = _transform.position;
			// During the drag the object sits DistanceToCamera along world z from the camera.
			pos.z = Camera.main.transform.position.z + DistanceToCamera.Value;
			_transform.position = pos;
		}
		
		public override void OnUpdate()
		{
			FollowMouse();
			
			if (needRotateToZero.Value)
			{
				Rotate();
				// A rise of more than 0.1 degrees means the last step overshot alignment, so the
				// rotation snaps to the camera's and stops. Otherwise the new angle becomes the
				// baseline for the next frame.
				if (_lastAngle - Quaternion.Angle(_transform.rotation, Camera.main.transform.rotation) < -0.1f)
				{
					Vector3 oldPos = _transform.position;
					_transform.rotation = Camera.main.transform.rotation;
					// This writes the FSM variable, so later entries skip the rotation unless
					// something sets it back to true.
					needRotateToZero.Value = false;
					
					Vector3 delta = _transform.position - oldPos;
					deltaPos += delta;
				}
				else
				{
					_lastAngle = Quaternion.Angle(_transform.rotation, Camera.main.transform.rotation);
				}
			}	
			
			
			// Non-letter objects check Vedro here after moving; letters with Vedro are checked
			// inside FollowMouse instead.
			if (Vedro .Value != null && !isLetter .Value ) {
				CheckRangeToFinishObj (CheckedDistanceToVedro.Value);
				SendUpdateTimerEvent ();
			} else if (isLetter .Value && Vedro .Value == null ) 
			{

				// _time counts only for letters without Vedro. Once it passes timeToWait, the
				// shadows are checked every frame.
				_time += Time .deltaTime;
				if (_time > timeToWait .Value ) {
					FindNearestObj ();
				}
			}

			// Any ArrivedEvent from this frame's checks has already been sent before this event.
			if (InputMT.GetMouseButtonUp(0))
				Fsm .Event (CustomMouseUpEvent);
		}

		public override void OnExit()
		{
			if (needToReturnByZ.Value)
			{
				// Restores the depth recorded in OnEnter; x and y keep their dragged values.
				Vector3 pos = _owner.transform.position;
				pos.z = oldZPos;
				_owner.transform.position = pos;
			}
			if (isPers .Value ) {
				_owner.transform.rotation = Quaternion.Euler (Vector3.zero);
			}

			_shadows.Clear ();
		}

		#region Methods

		private void SendUpdateTimerEvent()
		{
			var vedrochik = Vedro.Value.GetComponent<PlayMakerFSM>();
			if (vedrochik)
			{
				vedrochik.SendEvent("UpdateTimer");
			}
		}

		private void FollowMouse()
		{
			if (_camera == null)
			{
				Debug.Log("cam == null");
				return;
			}
			if (_transform == null)
			{
				Debug.Log("transform == null");
				return;
			}
			
			Vector3 mousePos = _camera.ScreenToWorldPoint(InputMT.mousePosition);
			_transform.position = mousePos + deltaPos + offset.Value;
			
			
			// Other objects than letters are checked once, in OnUpdate.
			if (Vedro.Value != null && isLetter.Value)
			{
			CheckRangeToFinishObj (CheckedDistanceToVedro.Value);
			SendUpdateTimerEvent();
			}


		}
		
		public void Rotate()
		{
			
			
			Vector3 oldPos = _transform.position;
			
			float angle = speedRotate.Value * Time.deltaTime;
			Vector3 mousePos = Camera.main.ScreenToWorldPoint(InputMT.mousePosition);
			mousePos.z = _transform.position.z;
			
			// Turning about the pointer moves the object's position as well as its angle.
			_transform.RotateAround(mousePos, _sideToRotate, angle);
			
			Vector3 delta = _transform.position - oldPos;
			
			// Carrying the shift into deltaPos stops the next FollowMouse from undoing it.
			deltaPos += delta;
			
		}


		void CheckRangeToFinishObj(float distance)
		{
			Vector3 letter = _owner.transform.position;
			// Depth is dropped so only distance in the screen plane counts: (3,4) against (0,0)
			// gives 5, which arrives when the threshold is 6.
			letter = new Vector3 (letter.x, letter.y, 0);
			Vector3 finished = Vedro.Value.transform.position;
			finished = new Vector3 (finished.x, finished.y, 0);

			if (Vector3.Distance (letter, finished ) < distance )
			{
				if (isPers.Value) {
					_owner.transform.rotation = Quaternion.Euler (Vector3.zero);
				}

				// Sent on every frame the object is within range, not only the first.
				Fsm .Event (ArrivedEvent);
			}

		}

		void FindNearestObj()
		{
			Vector3 letter = _owner.transform.position;
			letter.z = 0;
			for (int i = 0; i < _shadows .Count; i++) {
				GameObject shadow = _shadows [i].gameObject;
				Vector3 finished = shadow.transform.position;
				finished.z = 0;
				// Every shadow in range overwrites shadowStore and raises ArrivedEvent, so the
				// last match in list order is stored, not the closest one.
				bool canSpawn = Vector3.Distance (letter, finished ) < CheckedDistanceToVedro.Value;
				if ( canSpawn ) {
					shadowStore.Value = shadow;
					Fsm .Event (ArrivedEvent);
				}
			}

		}

		/// <summary>
		/// Depth-first walk that includes t itself; every match at any depth is added.
		/// </summary>
		public void FindShadows(Transform t, string name)
		{
			if (t.name == name) {
				_shadows.Add (t);
			}
			foreach (Transform child in t)
			 FindShadows(child, name);
		}

		#endregion
	}
}

using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Boxes")]
	public class FireCracker_Init : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The owner FireCracker")]
		public FsmOwnerDefault owner;

		[Tooltip("The FireCracker prefab")]
		[RequiredField]
		public FsmGameObject FireCracker;

		[Tooltip("The FireCracker prefab")]
		[RequiredField]
		public FsmGameObject Salute;

		/// <summary>
		/// Launches 5 to 7 rockets from the owner toward a star-shaped set of points around the
		/// upper screen centre.
		/// </summary>
		public override void OnEnter()
		{
			Transform launcher = Fsm.GetOwnerDefaultTarget(owner).transform;
			GameObject rocketPrefab = Random.value > 0.5f ? FireCracker.Value : Salute.Value;
			// The integer Random.Range excludes its upper bound, so rocketCount is 5, 6 or 7.
			int rocketCount = Random.Range(5, 8);
			List<Vector3> points = new List<Vector3>();
			points.Add(Camera.main.transform.position + Vector3.up * Camera.main.orthographicSize / 3f + Vector3.forward * 1000f);
			float radius = Camera.main.orthographicSize / 2f;
			float angle = Random.Range(0f, 360f);
			// The step is 360 * step / rocketCount degrees; with 5 rockets and step 2 each point is
			// 144 degrees on, which draws a star.
			int step = Random.Range(1, rocketCount);
			// A step sharing a factor with rocketCount would send rockets to the same points; of 5,
			// 6 and 7 only 6 has factors, 2 and 3.
			while (rocketCount == 6 && (step % 2 == 0 || step % 3 == 0))
				step = Random.Range(1, rocketCount);
			for (int i = 1; i < rocketCount; i++)
			{
				// The remaining points lie on a circle around the first point, with a radius of
				// half the orthographic size.
				points.Add(points[0] + (Vector3)RotateV2(Vector2.up, angle) * radius);
				angle += 360f * step / rocketCount;
			}
			for (int k = 0; k < rocketCount; k++)
			{
				Transform rocket = Object.Instantiate(rocketPrefab).transform;
				rocket.position = launcher.position + Vector3.forward * 1000f;
				rocket.localScale = launcher.localScale / 2f;
				Raketa_Controller controller = rocket.GetComponent<Raketa_Controller>();
				controller.PosTo = points[k];
				// Each rocket waits 0.1 s longer than the one before: 1.0, 1.1, 1.2 s and so on.
				controller.WaitTime = 1f + k * 0.1f;
				controller.ScaleTo = Vector3.one * 0.8f;
			}
			Finish();
		}

		/// <summary>
		/// Rotates p counterclockwise by an angle given in degrees.
		/// </summary>
		public static Vector2 RotateV2(Vector2 p, float angle)
		{
			float sin = Mathf.Sin(angle * Mathf.PI / 180f);
			float cos = Mathf.Cos(angle * Mathf.PI / 180f);
			return new Vector2(p.x * cos - p.y * sin, p.x * sin + p.y * cos);
		}
	}
}

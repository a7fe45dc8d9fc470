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
			Transform go = Fsm.GetOwnerDefaultTarget(owner).transform;
			GameObject FireCracker = Random.value > 0.5f ? this.FireCracker.Value : Salute.Value;
			// The integer Random.Range excludes its upper bound, so num is 5, 6 or 7.
			int num = Random.Range(5, 8);
			List<Vector3> list = new List<Vector3>();
			list.Add(Camera.main.transform.position + Vector3.up * Camera.main.orthographicSize / 3f + Vector3.forward * 1000f);
			float num2 = Camera.main.orthographicSize / 2f;
			float num3 = Random.Range(0f, 360f);
			// The step is 360 * num4 / num degrees; with num 5 and num4 2 each point is 144
			// degrees on, which draws a star.
			int num4 = Random.Range(1, num);
			// A step sharing a factor with num would send rockets to the same points; of 5, 6 and 7
			// only 6 has factors, 2 and 3.
			while (num == 6 && (num4 % 2 == 0 || num4 % 3 == 0))
				num4 = Random.Range(1, num);
			for (int i = 1; i < num; i++)
			{
				// The remaining points lie on a circle around the first point, with a radius of
				// half the orthographic size.
				list.Add(list[0] + (Vector3)RotateV2(Vector2.up, num3) * num2);
				num3 += 360f * num4 / num;
			}
			for (int k = 0; k < num; k++)
			{
				Transform transform = Object.Instantiate(FireCracker).transform;
				transform.position = go.position + Vector3.forward * 1000f;
				transform.localScale = go.localScale / 2f;
				Raketa_Controller component = transform.GetComponent<Raketa_Controller>();
				component.PosTo = list[k];
				// Each rocket waits 0.1 s longer than the one before: 1.0, 1.1, 1.2 s and so on.
				component.WaitTime = 1f + (float)k * 0.1f;
				component.ScaleTo = Vector3.one * 0.8f;
			}
			Finish();
		}

		/// <summary>
		/// Rotates p counterclockwise by an angle given in degrees.
		/// </summary>
		public static Vector2 RotateV2(Vector2 p, float angle)
		{
			float num = Mathf.Sin(angle * Mathf.PI / 180f);
			float num2 = Mathf.Cos(angle * Mathf.PI / 180f);
			return new Vector2(p.x * num2 - p.y * num, p.x * num + p.y * num2);
		}
	}
}

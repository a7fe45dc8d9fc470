/*
 * Highlights a box round's shadows. With isLetter set, it walks the shadow parent's whole
 * hierarchy and adds Shadow_Blink to every object named "Shadow_" plus parentGo's name with
 * "Letter_" removed. Otherwise it adds HighlightingDetail to the shadow parent only.
 */
using HighlightingSystem;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("BOXES")]
	public class BOX_AddShadowBlink : FsmStateAction
	{
		public FsmGameObject parentShadow;
		public FsmGameObject parentGo;
		public FsmBool isLetter = true;

		public override void OnEnter()
		{
			GameObject shPar = parentShadow.Value;

			if (isLetter.Value)
			{
				AddBlink(shPar.transform, "Shadow_" + parentGo.Value.name.Replace("Letter_", string.Empty));
			}
			else
			{
				AddBlink(shPar.transform);
			}

			Finish();
		}

		private void AddBlink(Transform transform, string name)
		{
			if (transform.name == name)
			{
				transform.gameObject.AddComponent<Shadow_Blink>();
			}

			foreach (Transform t in transform)
			{
				AddBlink(t, name);
			}
		}

		private void AddBlink(Transform transform)
		{
			transform.gameObject.AddComponent<HighlightingDetail>();
		}
	}
}

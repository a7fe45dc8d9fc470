/*
 * Completes a placed detail. It destroys the Detal object and the child of Pers named after it
 * with "_Copy" appended, then re-enables the renderer of the child of Pers that has the detail's
 * own name.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Boxes")]
	public class Detali_Action_End : FsmStateAction 
	{
		public FsmGameObject Detal;
		public FsmGameObject Pers;

		public override void OnEnter()
		{
			string n = Detal.Value.name;

			Object.Destroy(Detal.Value);
			Object.Destroy(Pers.Value.FindChild(n + "_Copy"));

			Debug.Log(string.Format("Name is {0}", n));

			Pers.Value.FindChild(n).GetComponent<Renderer>().enabled = true;

			Finish();
		}
	}
}

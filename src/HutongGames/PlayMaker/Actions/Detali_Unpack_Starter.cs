/*
 * On entering the state, calls UnPack on the Detali_Storing component of par to build that
 * object's detail copies.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Boxes")]
	public class Detali_Unpack_Starter : FsmStateAction {

		public FsmGameObject par;

		public override void OnEnter(){
			par.Value.GetComponent<Detali_Storing>().UnPack();

		}
	}
}

/*
 * Converts between a letter and its index through Alphabets. By default name becomes num; with
 * Reverse set, num becomes name. It finishes in the same frame.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory ("BOXES")]
	public class LetterToNumAct : FsmStateAction
	{
		public FsmString name;
		public FsmInt num;
		public FsmBool Reverse = false;

		public override void OnEnter ()
		{
			if (!Reverse .Value) {
				num.Value = Alphabets.instance.GetIndexByLetter (name.Value);
			} else {
				name.Value = Alphabets.instance.GetLetterBuyKey (num.Value);
			}


			Finish ();
		}
	}
}

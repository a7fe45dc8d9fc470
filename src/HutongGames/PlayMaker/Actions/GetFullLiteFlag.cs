/*
 * Copies Alphabets.instance.IsFullContent into storeValue and finishes in the same frame.
 */
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Caltavel_UniAction")]
	public class GetFullLiteFlag : FsmStateAction
	{
		public FsmBool storeValue;

		public override void OnEnter ()
		{
			storeValue.Value = Alphabets.instance.IsFullContent;
			Finish ();
		}
	}
}

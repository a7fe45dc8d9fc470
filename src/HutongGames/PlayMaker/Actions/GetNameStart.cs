/*
 * Cuts a name at its first underscore or opening parenthesis and stores the part before it.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("BOXES")]
	public class GetNameStart : FsmStateAction
	{

		public FsmGameObject gameObject;
		public FsmString name;
		public FsmString storeValue;

		public override void OnEnter ()
		{
			string NameWithEnd = string.Empty;

			if (gameObject .Value != null) {
				NameWithEnd = gameObject.Value.name;
			}
			// A non-empty name takes precedence over the GameObject's name; with neither, the
			// result is an empty string.
			if ( !string.IsNullOrEmpty( name.Value) ) {
				NameWithEnd = name.Value;
			}

			// With no underscore or bracket the whole name is kept; "Cat_01" gives "Cat".
			int endNameIndex = NameWithEnd.Length;

			for (int i = 0; i < NameWithEnd.Length; i++)
			{
				// Setting i to the length ends the loop at the first match. "Box (1)" gives "Box "
				// with its trailing space.
				if (NameWithEnd[i] == '_' || NameWithEnd[i] == '(')
				{
					endNameIndex = i;
					i = NameWithEnd .Length;
				}
			}

			NameWithEnd = NameWithEnd.Substring(0, endNameIndex);

			storeValue.Value = NameWithEnd;
			Finish();
		}	
	}
}

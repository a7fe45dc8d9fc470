/*
 * Picks the prefab for entry num and stores it in storePrefab. With letterEqTrue it loads the
 * letter's asset from Resources. Otherwise it resolves num through the current language's
 * character table and clones the first child of the matching container entry.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;
using SuperABC.Core;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory ("Monsters")]
	public class LoadRightPrefabAct :FsmStateAction
	{
		public FsmString path;
		public FsmInt num;
		public FsmBool letterEqTrue;
		public FsmBool isCharacter;
		public FsmGameObject storePrefab;
		private SortedDictionary<int,string> characterIndexes;
		private string _neededName = string.Empty;

		public override void OnEnter ()
		{
			if ( letterEqTrue .Value  ) {
				_neededName = Alphabets.instance.GetLetterBuyKey(num.Value);
				// Stores the loaded asset itself, not an instance; Resources.Load returns null
				// when no asset sits at that path.
				GameObject obj = Resources.Load<GameObject> ("PREFABS/Containers/Letters_Characters/" + _neededName);

				storePrefab.Value = obj;
			} else
			{
				characterIndexes = Alphabets.instance.GetCharactersByCurrentLanguage();
				// num is a key of the sorted dictionary, not a position, and a missing key throws
				// KeyNotFoundException.
				_neededName = Alphabets.instance.GetRightNameOfCharacter (characterIndexes[num.Value]);
				GameObject objCharacter = ContainerSingletone.instance.characterContainer.Find ( (x) => x.name == _neededName);
				string storeName = objCharacter.name;
				// Instantiate adds a "(Clone)" suffix to the name, so the container's name is put
				// back here.
				objCharacter = GameObject.Instantiate (objCharacter.transform.GetChild (0).gameObject);
				objCharacter.name = storeName;
				storePrefab.Value = objCharacter;
			}

			Finish ();
		}
	}
}

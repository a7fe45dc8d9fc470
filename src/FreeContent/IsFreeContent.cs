/*
 * Decides whether a letter can be used without full content, then sends isTrue or isFalse. The
 * letter name comes from character's first child when character is set, otherwise from
 * characterName, with "(Clone)" removed. Its one-based position in the default character list,
 * plus one when isGame is set, is compared with the last free letter index. The letter is not free
 * only when full content is absent and that position exceeds the index.
 */
using CrossPromo;
using HutongGames.PlayMaker;
using UnityEngine;

namespace FreeContent
{
	[ActionCategory("Lornetra_Misc")]
	public class IsFreeContent : FsmStateAction 
	{
		public FsmGameObject character;
		public FsmString characterName;
		public FsmEvent isTrue;
		public FsmEvent isFalse;

		public bool isGame;

		private string _letterName;

		public override void OnEnter ()
		{
			if (IsFree())
			{
				Fsm.Event(isTrue);
			}
			else
			{
				Fsm.Event(isFalse);
			}

			Finish ();
		}

		private bool IsFree()
		{
			bool _isFree = true;

			if (character.Value)
			{
				_letterName = character.Value.transform.GetChild(0).name.Replace("(Clone)", string.Empty);
			}
			else
			{
				_letterName = characterName.Value.Replace("(Clone)", string.Empty);
			}

			Debug.Log("Letter Name is: " + _letterName);

			var _characters = PromoInitialize.instance.GetDefaultCharacterList();
			// FindIndex gives -1 for an unknown name, so the position becomes 0, or 1 with isGame.
			// Such a letter counts as free unless the last free index is below that.
			int _letterIndex = _characters.FindIndex(x=> x == _letterName) + 1;

			int _freeLetters = Alphabets.instance.LastFreeLetterIndex();

			if (isGame)
			{
				_letterIndex += 1;
			}

			if (!Alphabets.instance.IsFullContent && (_letterIndex > _freeLetters))
			{
				_isFree = false;
			}

			return _isFree;
		}
	}
}

/*
 * Builds the hide-and-seek characters for the current letter. It finds the first character linked
 * to currentCharacterIndex, clones that character's first child as a template, and gives the
 * template the HideAndSeekGame_CharacterBehavior FSM template. It then puts one copy into each of
 * three preset spots, moving each spot under charactersParent. The template itself is destroyed at
 * the end.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using SuperABC.Core;
using UnityEngine;

namespace SuperABC.MiniGames.HideAndSeek
{
    [ActionCategory("SuperABC.HideAndSeek")]
    public class HideAndSeekInitializer : FsmStateAction
    {
        public FsmInt currentCharacterIndex;
        public GameObject charactersParent;
        public FsmGameObject preset;

        public override void OnEnter()
        {
            Initialize();

            Finish();
        }

        private void Initialize()
        {
            // Only characterList[0] is used, so the list must hold at least one index.
            List<int> characterList = Alphabets.instance.GetCharacterListByLetterIndex(currentCharacterIndex.Value);
            string characterName = Alphabets.instance.ConvertIndexToCharacterName(characterList[0]);
            GameObject character = ContainerSingletone.instance.characterContainer.Find(x => x.name == characterName);
            character = Object.Instantiate(character.transform.GetChild(0).gameObject);
            // The FSM template is set before any copy is made, so every copy carries it.
            character.GetComponent<PlayMakerFSM>().SetFsmTemplate(Resources.Load("HideAndSeekGame_CharacterBehavior") as FsmTemplate);

            // Each call moves child 1 out of the preset, so the three calls take the three spots
            // in turn and each gets one clone.
            CreateCharacters(character, preset.Value.transform.GetChild(1).gameObject);
            CreateCharacters(character, preset.Value.transform.GetChild(1).gameObject);
            CreateCharacters(character, preset.Value.transform.GetChild(1).gameObject);

            Object.Destroy(character);
        }

        private void CreateCharacters(GameObject character, GameObject currentPreset)
        {
            currentPreset.transform.SetParent(charactersParent.transform);
            // Each spot goes under charactersParent at 25000 on every local axis.
            currentPreset.transform.localPosition = Vector3.one * 25000f;

            GameObject currentCharacter = Object.Instantiate(character);
            currentCharacter.transform.SetParent(currentPreset.transform);
            currentCharacter.transform.localPosition = Vector3.zero;
            currentCharacter.transform.localScale = Vector3.one;
            // The copy is named from the spot's name up to its first underscore plus "(Clone)".
            // For example, a spot named A_1 gives A(Clone).
            currentCharacter.name = currentPreset.name.Split('_')[0] + "(Clone)";
        }
    }
}

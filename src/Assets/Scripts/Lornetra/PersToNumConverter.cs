/*
 * Converts between a character name and its index through Alphabets.instance. isRevertValues picks
 * the direction: false writes storeCharacterIndex from characterName, and true writes
 * characterName from storeCharacterIndex.
 */
using HutongGames.PlayMaker;

namespace Assets.Scripts.Lornetra
{
    [ActionCategory("Lornetra_Converter")]
    public class PersToNumConverter : FsmStateAction
    {
        public FsmString characterName;
        public FsmInt storeCharacterIndex;
        public FsmBool isRevertValues = false;

        public override void OnEnter()
        {
            if (!isRevertValues.Value)
            {
                storeCharacterIndex.Value = Alphabets.instance.ConvertCharacterNameToIndex(characterName.Value);
            }
            else
            {
                characterName.Value = Alphabets.instance.ConvertIndexToCharacterName(storeCharacterIndex.Value);
            }

            Finish();
        }
    }
}

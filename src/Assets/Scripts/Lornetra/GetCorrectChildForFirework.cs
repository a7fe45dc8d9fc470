using UnityEngine;
using HutongGames.PlayMaker;

namespace Assets.Scripts.Lornetra
{
    [ActionCategory("Lornetra_GameObject")]
    public class GetCorrectChildForFirework : FsmStateAction
    {
        public FsmGameObject lettersPrefab;
        public FsmGameObject storeChild;
        
        public override void OnEnter()
        {
            var count = Alphabets.instance.AlphabetLength;
            // Random.Range with ints excludes the upper bound, so the index runs from 1 to
            // AlphabetLength - 1 and index 0 is never picked.
            var index = Random.Range(1, count);
            var neededLetter = Alphabets.instance.GetLetterBuyKey(index);
            
            // The prefab is looked up by the letter's key under Resources, so every key must have
            // a matching asset name in that folder.
            var loadedPrefab = Resources.Load<GameObject>("PREFABS/Containers/Letters_Skin/" + neededLetter);

            if (loadedPrefab != null)
            {
                // On a failed load storeChild keeps whatever value it had before.
                storeChild.Value = loadedPrefab;
            }
            else
            {
                Debug.Log("Needed object is null. Something went wrong.");
            }
                        
            Finish();
        }
    }
}

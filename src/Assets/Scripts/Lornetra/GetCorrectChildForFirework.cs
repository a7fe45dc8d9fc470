/*
 * Picks a random letter, loads its skin prefab from Resources by name, and stores the prefab asset
 * itself (not an instance) in storeChild, then finishes at once. If no prefab is found, it logs
 * and storeChild keeps its earlier value.
 */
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
            // Keys run from 1 to AlphabetLength; the int upper bound is exclusive.
            var index = Random.Range(1, count + 1);
            var neededLetter = Alphabets.instance.GetLetterBuyKey(index);
            
            // The letter name is the asset name, so it must match the prefab's file name under
            // that folder exactly.
            var loadedPrefab = Resources.Load<GameObject>("PREFABS/Containers/Letters_Skin/" + neededLetter);

            if (loadedPrefab != null)
            {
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

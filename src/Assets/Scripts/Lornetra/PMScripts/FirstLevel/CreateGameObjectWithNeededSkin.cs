/*
 * Picks a random skin for the owner's letter from a prefab chosen by level type, and stores it in
 * storeObject. Type 1 uses the bubble prefab, 2 the balloon prefab and 4 the jelly prefab; any
 * other value leaves storeObject unchanged. The skin is a child GameObject of the prefab itself,
 * and nothing is instantiated here. Choosing a skin can also move the letter found under the
 * owner.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace Assets.Scripts.Lornetra.PMScripts.FirstLevel
{
    [ActionCategory("Lornetra_GameObject")]
    public class CreateGameObjectWithNeededSkin : FsmStateAction
    {
        public FsmOwnerDefault owner;
        public FsmGameObject bubblePrefab;
        public FsmGameObject balloonPrefab;
        public FsmGameObject jellyPrefab;
        public FsmGameObject storeObject;
        public FsmInt currentLevelType;

        public override void OnEnter()
        {
            switch (currentLevelType.Value)
            {
                case 1:
                    SetGameObject(bubblePrefab.Value);
                    break;
                case 2:
                    SetGameObject(balloonPrefab.Value);
                    break;
                case 4:
                    SetGameObject(jellyPrefab.Value);
                    break;
            }
            
            Finish();
        }

        private void SetGameObject(GameObject prefab)
        {
            storeObject.Value = GetChildFromPrefab(prefab);
        }

        private GameObject GetChildFromPrefab(GameObject prefab)
        {
            var count = prefab.transform.childCount;
            // Random.Range with ints excludes its upper bound, giving an index from 0 to count-1,
            // so the prefab needs at least one child.
            var skin = prefab.transform.GetChild(Random.Range(0, count)).gameObject;

            // Fixed path: the owner's child 0, then its child 3, then that one's child 0; the
            // hierarchy must match or GetChild fails.
            var letter = Fsm.GetOwnerDefaultTarget(owner).transform.GetChild(0).GetChild(3).GetChild(0);
            var colour = Alphabets.instance.GetLetterColor(letter.name.Replace("(Clone)", string.Empty));
            // The redraw loop below only ends if the prefab has at least one child whose name
            // lacks "_Y_".
            if (colour == "YELLOW")
            {
                // Yellow letters reject "_Y_" skins and draw again; the prefab keeps them for
                // other letters.
                while (skin.name.Contains("_Y_"))
                {
                    skin = prefab.transform.GetChild(Random.Range(0, count)).gameObject;
                }
            }
            // The shift adds to localPosition, so running this action again on the same letter
            // lowers it again.
            if (skin.name.Contains("TREUG"))
            {
                // TREUG skins lower the letter by 70 local units; the check uses the skin that is
                // kept.
                letter.localPosition += new Vector3(0, -70, 0);
            }


            return skin;
        }
    }
}

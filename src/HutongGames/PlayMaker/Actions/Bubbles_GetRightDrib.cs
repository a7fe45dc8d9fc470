/*
 * Spawns a copy of a template object for the letter at letterNum and hands it to the FSM through
 * storeGO. OnEnter replaces negative indices with 1 and takes neededPos with a random depth.
 * CreateBlob then finds the template in the scene by a prefix plus the letter's LetterColor
 * string, clones it, places the clone and enables its PlayMakerFSM. The prefix is "Fluid_" when
 * typeOfLevel is 3 and "Blob_" otherwise.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

#region Temp_Start Bubbles

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("BOX_GameObject")]
    public class Bubbles_GetRightDrib : FsmStateAction
    {
        public FsmInt typeOfLevel;
        public FsmInt letterNum;
        public FsmVector3 neededPos;
        public FsmGameObject storeGO;

        private const string blobNamePart = "Blob_";
        private const string fluidNamePart = "Fluid_";

        public override void OnEnter()
        {
            // Any index of -1 or lower falls back to 1; zero is kept as it is.
            if (letterNum.Value <= -1)
            {
                letterNum.Value = 1;
            }

            Vector3 position = neededPos.Value;
            // Random.Range accepts a min above max; z lands between -9300 and -9000.

            position.z = Random.Range(-9000, -9300);
            storeGO.Value = CreateBlob(position);

            Finish();
        }

        private GameObject CreateBlob(Vector3 worldPos)
        {
            string addPartToBlob = typeOfLevel.Value == 3 ? fluidNamePart : blobNamePart;
            // Slashes are stripped from the LetterColor entry before it forms part of the object
            // name.
            string stringBlob = Alphabets.instance.LetterColor[Alphabets.instance.GetLetterBuyKey(letterNum.Value)].Replace("/", string.Empty);
            GameObject blob = GameObject.Find(addPartToBlob + stringBlob);
            // The found object serves only as a template; the clone is what gets positioned and
            // returned. GameObject.Find sees active objects only.
            blob = GameObject.Instantiate(blob);
            blob.transform.position = worldPos;
            // The clone's FSM is switched on here, so a template kept with its FSM disabled stays
            // idle.
            blob.GetComponent<PlayMakerFSM>().enabled = true;

            return blob;
        }
    }
}
#endregion

/*
 * Spawns one bubble carrying a letter prefab on each state entry and finishes. The first entry
 * always uses the needed letter. Later entries choose a wrong letter with 60% chance, but a run of
 * two of one kind forces the other. The spawn point depends on flightType. The letter is placed
 * inside the bubble's hierarchy, and its "FLAT" child is hidden.
 */
using System;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Lornetra_GetLetter")]
    public class GetLetter : FsmStateAction
    {
        //Local variables
        private UnityEngine.GameObject _currentLetterGo;
        private UnityEngine.Vector3 _currentPosition;
        private float _zPos;
        private int _randomIndex;
        private float _cameraWidth;
        private float _cameraHeight;
        /// <summary>
        /// The z scale is almost flat, so the bubble's depth barely changes from its prefab.
        /// </summary>
        private readonly UnityEngine.Vector3 _bubbleScale = new UnityEngine.Vector3(0.66f, 0.66f, 0.01f);

        public FsmGameObject bubbleGo;
        public FsmGameObject parentBubbleGo;
        public FsmGameObject cloud;
        public FsmInt neededLetterNum;

        public FsmInt rightCounter;
        public FsmInt wrongCounter;

        public FsmString currentLetter;
        /// <summary>
        /// Shared as an FSM variable: set false after the first spawn, and the camera sizes are
        /// read only while it is true.
        /// </summary>
        public FsmBool isFirstEntry = true;

        public FsmInt flightType;

        /// <summary>
        /// Bubbles spawn at a z from layersStartZ to layersEndZ, in layers 20 apart.
        /// </summary>
        private const int layersStartZ = -1500;
        private const int layersEndZ = -4500;
        private const float minPosY = -800f;
        private const float maxPosY = 400f;
        /// <summary>
        /// Each pick raises its own counter and zeroes the other. Counting only the changes made
        /// here, no kind appears three times in a row: right, right forces wrong.
        /// </summary>
        private const int maxCount = 2;

        public override void OnEnter()
        {
            LetterInitialize();

            Finish();
        }

        private void LetterInitialize()
        {
            if (isFirstEntry.Value)
            {
                _cameraHeight = UnityEngine.Camera.main.orthographicSize;
                _cameraWidth = _cameraHeight * UnityEngine.Camera.main.aspect;

                GetRightLetter();

                GameObjectInstatiate();

                isFirstEntry.Value = false;
            }
            else
            {
                if (rightCounter.Value == maxCount)
                {
                    GetWrongLetter();
                }
                else if (wrongCounter.Value == maxCount)
                {
                    GetRightLetter();
                }
                else
                {
                    // Random.value is in [0, 1], so values below 0.6 pick a wrong letter.
                    if (UnityEngine.Random.value < 0.6f)
                    {
                        GetWrongLetter();
                    }
                    else
                    {
                        GetRightLetter();
                    }
                }

                GameObjectInstatiate();
            }
        }

        /// <summary>
        /// The needed letter is looked up by its key. Both counters are FSM variables, so their
        /// values persist between entries.
        /// </summary>
        private void GetRightLetter()
        {
            currentLetter.Value = Alphabets.instance.GetLetterBuyKey(neededLetterNum.Value);

            rightCounter.Value += 1;
            wrongCounter.Value = 0;
        }

        private void GetWrongLetter()
        {
            do
            {
                // Letter indices run from 1 to AlphabetLength; the int upper bound is exclusive.
                // The loop needs at least two letters, or it never ends.
                _randomIndex = UnityEngine.Random.Range(1, Alphabets.instance.AlphabetLength + 1);
            } while (_randomIndex == neededLetterNum.Value);

            currentLetter.Value = Alphabets.instance.GetLetterBuyKey(_randomIndex);

            wrongCounter.Value += 1;
            rightCounter.Value = 0;
        }

        private void GameObjectInstatiate()
        {
            _currentLetterGo = UnityEngine.Resources.Load<UnityEngine.GameObject>("PREFABS/Containers/Letters_Skin/" + currentLetter.Value);
            
            if (_currentLetterGo != null)
            {
                do
                {
                    // The int overload is used, so _zPos is a whole number and the loop retries
                    // until it is an exact multiple of 20. On average this takes about 20 draws.
                    _zPos = UnityEngine.Random.Range(layersStartZ, layersEndZ);
                } while (Math.Abs(_zPos % 20f) > 0.5f);
                
                // For a flightType outside 1..4, _currentPosition keeps the previous spawn's
                // value, or zero on the first.
                if (flightType.Value == 1)
                {
                    // Type 1 starts 200 past the right edge at a random height from -800 to 400.
                    _currentPosition = new UnityEngine.Vector3((_cameraWidth + 200), UnityEngine.Random.Range(minPosY, maxPosY), _zPos);
                }
                else if (flightType.Value == 2)
                {
                    // Type 2 starts 200 past the right edge, between 250 above the bottom and y =
                    // -100.
                    _currentPosition = new UnityEngine.Vector3((_cameraWidth + 200), UnityEngine.Random.Range((-_cameraHeight + 250), -100), _zPos);
                }
                else if (flightType.Value == 3)
                {
                   // Type 3 starts at the cloud's x and y, with the layered z.
                   _currentPosition = new UnityEngine.Vector3(cloud.Value.transform.position.x, cloud.Value.transform.position.y, _zPos); 
                }
                else if (flightType.Value == 4)
                {
                    // Type 4 starts 300 past the left edge, halfway up the upper half.
                    _currentPosition = new UnityEngine.Vector3((-_cameraWidth - 300), (_cameraHeight / 2) , _zPos);
                }
                
                var bubble = UnityEngine.Object.Instantiate(bubbleGo.Value, _currentPosition, UnityEngine.Quaternion.identity);
                bubble.transform.localScale = _bubbleScale;
                bubble.transform.parent = parentBubbleGo.Value.transform;
                
                var letter = UnityEngine.Object.Instantiate(_currentLetterGo);
                // The bubble prefab's first child must have at least four children. The letter
                // goes under the fourth.
                letter.transform.parent = bubble.transform.GetChild(0).GetChild(3);
                
                letter.transform.localScale = UnityEngine.Vector3.one;
                letter.transform.localPosition = new UnityEngine.Vector3(0, 0, -10);
                
                // The name is set as letter plus "(Clone)", which SetDrawableCharacterParams
                // strips again before checking the letter.
                letter.name = currentLetter.Value + "(Clone)";

                // Only the first child whose name contains "FLAT" is hidden. The break stops the
                // search there.
                foreach (UnityEngine.Transform child in letter.transform)
                {
                    if (child.name.Contains("FLAT"))
                    {
                        child.gameObject.SetActive(false);
                        break;
                    }
                }
            }
            else
            {
                UnityEngine.Debug.Log("Something went worng; There is no such letter; Name is: " +
                                      currentLetter.Value);
            }
        }
    }
}

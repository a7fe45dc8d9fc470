/*
 * Creates firework stars for the game's ending and supplies the points that on-screen hints move
 * between, as PlayMaker actions that each finish on the frame they are entered. EndGameFirework
 * runs in two roles: one state creates numbered star clones below the screen, and a later state on
 * each clone reads the number back from its name to pick where that star flies. GetParamsHendHelp
 * reads the hand's position and writes one or two waypoints and a flag into FSM variables, then
 * marks one matching letter with a hint prefab. StartPosForStars puts its owner near the top edge
 * of the camera.
 */
using UnityEngine;
using HutongGames.PlayMaker;

using System.Collections.Generic;

namespace Assets.Scripts.Lornetra.PMScripts.LastLevel
{
    /// <summary>
    /// With isCreateStars set, it clones starGo countOfPoints times below the bottom edge.
    /// Otherwise starGo must be one of those clones, and neededPosition receives a random fly
    /// target chosen by the clone's number.
    /// </summary>
    [ActionCategory("Lornetra_Misc")]
    public class EndGameFirework : FsmStateAction
    {
        /// <summary>
        /// The loop runs for indices 1 through this value. Every index above 4 is clamped to 4, so
        /// extra stars stack on the same start position.
        /// </summary>
        public FsmInt countOfPoints = 2;
        public FsmGameObject starGo;
        public FsmVector3 neededPosition;
        public bool isCreateStars = true;

        private float _cameraHeight;
        private float _cameraWidth;

        public override void OnEnter()
        {
            // For an orthographic camera, orthographicSize is half the view height in world units.
            // For example, size 1000 and aspect 1.5 give a half-width of 1500.
            _cameraHeight = Camera.main.orthographicSize;
            _cameraWidth = Camera.main.aspect * _cameraHeight;

            if (isCreateStars)
                InstantiateStar();
            else
                neededPosition.Value = GetPosForFly(int.Parse(starGo.Value.name.Replace("FireworkStar_", string.Empty)));

            Finish();
        }

        /// <summary>
        /// Start points sit 200 units below the bottom edge at a fixed z. With half-height 1000 and
        /// half-width 1500, index 3 gives (-750, -1200, -8400) and index 1 gives (-200, -1200,
        /// -8400).
        /// </summary>
        private Vector3 GetStarPosition(int posIndex)
        {
            Vector3 retVal = Vector3.zero;

            if (posIndex > 4) posIndex = 4;

            switch (posIndex)
            {
                // Index 0 falls back to Vector3.zero. InstantiateStar starts counting at 1, so it
                // never asks for this index.
                case 0: break;
                case 1: retVal = new Vector3(-200, -(_cameraHeight + 200), -8400); break;
                case 2: retVal = new Vector3(200, -(_cameraHeight + 200), -8400);  break;
                case 3: retVal = new Vector3(-(_cameraWidth / 2), -(_cameraHeight + 200), -8400);  break;
                case 4: retVal = new Vector3((_cameraWidth / 2), -(_cameraHeight + 200), -8400);  break;
            }

            return retVal;
        }

        /// <summary>
        /// Fly targets are random. Indices 1 and 2 fall within 400 units of the left or right
        /// quarter line (±half-width/2) with y in ±400. Indices 3 and 4 use the span between
        /// half-width/2 and half-width/1.33 with y in ±200.
        /// </summary>
        private Vector3 GetPosForFly(int posIndex)
        {
            Vector3 retVal = Vector3.zero;

            if (posIndex > 4) posIndex = 4;

            switch (posIndex)
            {
                case 0: break;
                case 1: retVal = new Vector3(Random.Range(-(_cameraWidth / 2) - 400, -(_cameraWidth / 2) + 400), Random.Range(-400, 400), -8400); break;
                case 2: retVal = new Vector3(Random.Range((_cameraWidth / 2) - 400, (_cameraWidth / 2) + 400), Random.Range(-400, 400), -8400);  break;
                case 3: retVal = new Vector3(Random.Range(-(_cameraWidth / 1.33f), -(_cameraWidth / 2)), Random.Range(-200, 200), -8400);  break;
                case 4: retVal = new Vector3(Random.Range((_cameraWidth / 1.33f), (_cameraWidth / 2)), Random.Range(-200, 200), -8400);  break;
            }

            return retVal;
        }

        private void InstantiateStar()
        {
            for (int i = 1; i <= countOfPoints.Value; i++)
            {
                var star = Object.Instantiate(starGo.Value, GetStarPosition(i), Quaternion.identity);
                // The number in this name is the only link between a clone and its flight slot
                // when the action later runs in its second role.
                star.name = "FireworkStar_" + i;
            }
        }
    }

    /// <summary>
    /// Fills firstPoint, secondPoint and centerPoint around the owner (the hand) for a vertical or
    /// horizontal motion, and sets isOneValue when only one outward point is used. It then tags one
    /// random letter under lettersParent named letter + "(Clone)" with a hint prefab.
    /// </summary>
    public class GetParamsHendHelp : FsmStateAction
    {
        public FsmOwnerDefault owner;
        public FsmVector3 firstPoint;
        public FsmVector3 secondPoint;
        public FsmVector3 centerPoint;
        public FsmGameObject lettersParent;
        public FsmString letter;
        public FsmBool isVerticalMovement;
        public FsmBool isOneValue;

        private GameObject _handGo;

        private float _screenWidth;
        private float _screenHeight;

        /// <summary>
        /// Rebuilt on each entry by GetCorrectLetter.
        /// </summary>
        private List<GameObject> _lettersList = new List<GameObject>();

        public override void OnEnter()
        {
            _handGo = Fsm.GetOwnerDefaultTarget(owner);

            // Both limits are pulled 150 units in from the half-extents. Width is computed from
            // the already reduced height and then reduced again. For example, size 1000 and aspect
            // 1.5 give height 850 and width 1.5 × 850 − 150 = 1125.
            _screenHeight = Camera.main.orthographicSize - 150;
            _screenWidth = Camera.main.aspect * _screenHeight - 150;

            CalculatePositions();
            InstantiateHintOnLetter();

            Finish();
        }

        private void CalculatePositions()
        {
            var handPos = _handGo.transform.position;
            var handPosZ = handPos.z;

            if (isVerticalMovement.Value)
            {
                var handPosX = handPos.x;

                // The center point keeps the hand's x and z and zeroes the axis of motion.
                centerPoint.Value = new Vector3(handPosX, 0, handPosZ);

                // Near the top edge, only one target is used: 1.5 × height below the hand, with
                // the second point set to the center. With height 850 and hand y 600, 950 > 850,
                // so firstPoint.y = 600 − 1275 = −675.
                if (handPos.y + 350 > _screenHeight)
                {
                    firstPoint.Value = new Vector3(handPosX, handPos.y - (_screenHeight * 1.5f), handPosZ);
                    secondPoint.Value = centerPoint.Value;

                    isOneValue.Value = true;
                }
                else if (handPos.y - 450 < -_screenHeight)
                {
                    firstPoint.Value = new Vector3(handPosX, handPos.y + (_screenHeight * 1.5f), handPosZ);
                    secondPoint.Value = centerPoint.Value;

                    isOneValue.Value = true;
                }
                else
                {
                    // In the middle band, the motion spans 350 above to 800 below the hand, and
                    // both points are distinct.
                    firstPoint.Value = new Vector3(handPosX, handPos.y + 350, handPosZ);
                    secondPoint.Value = new Vector3(handPosX, handPos.y - 800, handPosZ);

                    isOneValue.Value = false;
                }
            }
            else // horizontal move
            {
                // Same three cases along x, using the reduced width instead of the height.
                var handPosY = handPos.y;

                centerPoint.Value = new Vector3(0, handPosY, handPosZ);

                if (handPos.x + 350 > _screenWidth)
                {
                    firstPoint.Value = new Vector3(handPos.x - (_screenWidth * 1.5f), handPosY, handPosZ);
                    secondPoint.Value = centerPoint.Value;

                    isOneValue.Value = true;
                }
                else if (handPos.x - 450 < -_screenWidth)
                {
                    firstPoint.Value = new Vector3(handPos.x + (_screenWidth * 1.5f), handPosY, handPosZ);
                    secondPoint.Value = centerPoint.Value;

                    isOneValue.Value = true;
                }
                else
                {
                    firstPoint.Value = new Vector3(handPos.x + 350, handPosY, handPosZ);
                    secondPoint.Value = new Vector3(handPos.x - 800, handPosY, handPosZ);

                    isOneValue.Value = false;
                }
            }
        }

        private void GetCorrectLetter()
        {
            // Cleared first, so repeated entries don't pile up stale matches.
            _lettersList.Clear();

            foreach (Transform child in lettersParent.Value.transform)
            {
                // Only exact clone names match. A letter already renamed to "_Hinted" is skipped,
                // so it is not hinted a second time.
                if (child.name == letter.Value + "(Clone)")
                    _lettersList.Add(child.gameObject);
            }
        }

        private void InstantiateHintOnLetter()
        {
            GetCorrectLetter();

            // The integer Random.Range excludes the upper bound, so each match is equally likely.
            // With no matches it returns 0, and the count check below exits before any indexing.
            var lettersIndex = Random.Range(0, _lettersList.Count);

            if (lettersIndex == -1 || _lettersList.Count == 0)
                return;

            var letterGo = _lettersList[lettersIndex];

            letterGo.name = letter.Value + "_Hinted";

            // The prefab is loaded from Resources, cloned, then parented. Setting transform.parent
            // keeps the world position, so localPosition is zeroed afterwards to center the hint
            // on the letter.
            var neededLetterGo = Resources.Load<GameObject>("PREFABS/MiniGames/SwimCatchGame/NeededLetterHint");
            neededLetterGo = Object.Instantiate(neededLetterGo, Vector3.zero, Quaternion.identity);

            neededLetterGo.transform.parent = letterGo.transform;
            neededLetterGo.transform.localPosition = Vector3.zero;
        }
    }
}

namespace Assets.Scripts.Lornetra
{
    /// <summary>
    /// Moves the owner to x 0, 100 units below the top edge, at z −6500. For example,
    /// orthographicSize 1000 gives y 900.
    /// </summary>
    [ActionCategory("Lornetra_LastLevel")]
    public class StartPosForStars : FsmStateAction
    {
        public FsmOwnerDefault owner;

        public override void OnEnter()
        {
            GameObject starManager = Fsm.GetOwnerDefaultTarget(owner);

            var camYPos = Camera.main.orthographicSize;

            starManager.transform.position = new Vector3(0, camYPos - 100, -6500);

            Finish();
        }
    }
}

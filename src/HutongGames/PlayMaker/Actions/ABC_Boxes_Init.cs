/*
 * Sets up one round of the box spelling game. It picks a character by letter and 1-based character
 * number and instantiates its prefab. It turns the character's spelling pattern into a row of
 * hyphen pieces, gaps for spaces, and colored boxes filled with letter and shadow-letter prefabs.
 * The row is scaled to the camera width and centered on x = 0, and each box is wrapped in a
 * container whose FSM gets staggered timing and animation names. In syllable mode each box's mark
 * gets a stretched mesh, a sound name and letter jump offsets. Letter wait times, the total wait
 * and the box height are written to FSM variables before Finish.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using SuperABC.Core;
using SuperABC.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Boxes")]
	public class ABC_Boxes_Init : FsmStateAction
	{
		/// <summary>
		/// Resource name of the FSM template put on the character's first child, loaded with
		/// Resources.Load each round.
		/// </summary>
		private const string boxesTemplatePath = "BoxesGame_SilhouetteBehavior";
		public FsmFloat storeWaitTime;
		public FsmInt letterNum;
		public FsmInt persNum;
		public FsmGameObject mainObjBoxes;
		public FsmGameObject parentForCreated;
		public FsmGameObject storePers;
		public FsmGameObject storeScenario;
		public FsmGameObject storeParts;
		public FsmGameObject defice;
		public FsmGameObject boxPar;
		/// <summary>
		/// Its children are the box prefabs; OnEnter picks the one whose name contains the letter
		/// count and color number, such as 2_4.
		/// </summary>
		public GameObject boxesContainer;
		public GameObject loaderTexScenar;
		public FsmFloat storeBoxSize;

		private List<GameObject> _boxesList = new List<GameObject>();
		private List<GameObject> _shadowLetterList = new List<GameObject>();
		/// <summary>
		/// Filled by AddLetter in creation order; a letter's index in this list sets its staggered
		/// wait time at the end of OnEnter.
		/// </summary>
		private readonly List<GameObject> _letters = new List<GameObject>();
		private Alphabets _alp;
		private bool _oneCharMode = false;

		public override void OnEnter()
		{
			// A new round starts from empty lists, not the boxes and letters of the last one.
			_boxesList.Clear();
			_letters.Clear();
			foreach (Transform t in boxesContainer.transform)
				_boxesList.Add(t.gameObject);

			_alp = Alphabets.instance;

			// persNum is 1-based, so a value of 1 takes entry 0 of the letter's character list.
			// The resulting id picks the prefab name and both pattern lists.
			int characterID = _alp.GetCharacterListByLetterIndex(letterNum.Value)[persNum.Value - 1];
			string persName = _alp.Perses[characterID];

			_oneCharMode = _alp.IsOneCharMode;
			List<string> pattern;
			List<string> prononcePattern;
			// In one-letter mode the pronunciation list is the spelling list itself. Otherwise it
			// comes from the transcription list and is read with the same index as the pattern, so
			// the two lists have to line up entry for entry.
			if (_oneCharMode)
			{
				pattern = _alp.GetSpellingPatternByLetterIndex(characterID);
				prononcePattern = pattern;
			}
			else
			{
				pattern = _alp.GetSyllablesSpellingPatternByLetterIndex(characterID);
				prononcePattern = _alp.GetTranscriptionPatternByLetterIndex(characterID);
			}

            GameObject newChar = ContainerSingletone.instance.characterContainer.Find(x => x.name == persName);
            newChar = GameObject.Instantiate(newChar);
            // Unity names an instance after its prefab plus "(Clone)", which is seven characters;
            // cutting them off makes the name match persName again.
            newChar.name = newChar.name.Substring(0, newChar.name.Length - 7);
            // The prefab's children are used by position: 0 is the character, 1 its parts and 2
            // its scenario.
            storePers.Value = newChar.transform.GetChild(0).gameObject;
			storePers.Value.GetComponent<PlayMakerFSM>().SetFsmTemplate((Resources.Load(boxesTemplatePath) as FsmTemplate));
			storePers.Value.GetComponent<BoxCollider>().enabled = false;
			DisableChildsByList.instance.DisableChilds(storePers.Value);
			storeParts.Value = newChar.transform.GetChild(1).gameObject;
			storeScenario.Value = newChar.transform.GetChild(2).gameObject;
			newChar.SetActive(true);

			newChar.transform.SetParent(mainObjBoxes.Value.transform);

			//Pattern
			float patternInTime = 0.7f;
			float letterInBoxTime = 0.15f;

			float charInTime = 1.15f;
			if (_oneCharMode)
				charInTime = 0.5f;

			float rotateLetterTime = 0.1f;
			float rotateSilhTime2 = 0.15f;

			// Range with int arguments excludes the upper bound, so this is 1 or 2, shared by
			// every box of the round.
			int boxRand = UnityEngine.Random.Range(1, 3);
			string boxInAnim = "Box_In_" + boxRand;
			string letBoxInAnim = "BoxXX_In_" + boxRand;

			// Also drawn once per round: half the time every box uses the Skok variants, otherwise
			// the Prig ones.
			string boxPrigAnimation = UnityEngine.Random.value < 0.5f ? "Skok" : "Prig";
			string letBoxPrigAnimation = "BoxXX_" + boxPrigAnimation;
			string boxPrigAnimation2 = "Box_" + boxPrigAnimation;

			// Widths are in box units, where one unit is boxesScrScale world units at scale 1.
			// They grow more slowly than the cell count, and any count above six takes the
			// seven-cell width.
			float unitBoxWidth = 1f;//1 cell
			float twoBoxWidth = 1.56f;//2 cells
			float threeBoxWidth = 1.87f;//3 cells
			float fourBoxWidth = 2.1f;//4 cells
			float fiveBoxWidth = 2.3f;//5 cells
			float sixBoxWidth = 2.58f;//6 cells
			float sevBoxWidth = 2.85f;//7 cells

			float difisWidth = 0.5f;
			float spaceWidth = 0.66f;

			float maxScale = 1.3f;
			float boxesScrScale = 375f;

			// Parallel lists with one entry per pattern entry: a box, a hyphen, or null for a
			// space, plus its width. Index i here is also index i in pattern and prononcePattern.
			List<Transform> tBoxList = new List<Transform>();
			List<float> tBoxWidths = new List<float>();

			float totalBoxWidth = 0f;

			int lastBox = -1; // не можем появиться несколько раз

            foreach (string s in pattern)
            {

                if (s == "-")
                {
                    totalBoxWidth += difisWidth;

                    // Named "-" so the layout loop can tell hyphens apart; they get quarter scale,
                    // a lower position and no box variables.
                    Transform boxDifis = UnityEngine.Object.Instantiate(defice.Value).transform;
                    boxDifis.name = "-";
                    tBoxList.Add(boxDifis);
                    tBoxWidths.Add(difisWidth);
                    continue;
                }

                if (s == " ")
                {
                    totalBoxWidth += spaceWidth;

                    tBoxWidths.Add(spaceWidth);
                    tBoxList.Add(null);

                    continue;
                }

                // A syllable such as a/b/c becomes three letters and so a three-cell box.
                List<string> letterList = _alp.DivideWordToLetters(s, '/');

                int count = letterList.Count;

                float boxWidth =
                    count == 1 ? unitBoxWidth :
                    count == 2 ? twoBoxWidth :
                    count == 3 ? threeBoxWidth :
                    count == 4 ? fourBoxWidth :
                    count == 5 ? fiveBoxWidth :
                    count == 6 ? sixBoxWidth :
                    sevBoxWidth
                ;

                totalBoxWidth += boxWidth;
                tBoxWidths.Add(boxWidth);


                // The first letter's color index selects an entry of BadColors, an
                // underscore-separated list of box colors to avoid. The previous box's color is
                // added so two neighbors never share one.
                string color = _alp.BadColors[_alp.LetterColor[letterList[0]]];
                List<string> boxColors = _alp.DivideWordToLetters(color, '_');
                boxColors.Add(lastBox.ToString());

                // Draws a color number from 1 to 6 until it is not in the avoid list; lastBox
                // keeps it for the next box.
                do
                {
                    lastBox = UnityEngine.Random.Range(1, 7);
                }
                while (boxColors.Contains(lastBox.ToString()));

                // The template is the first container child whose name contains the count and the
                // color; for example, a two-letter box of color 4 matches "2_4".
                Transform box = UnityEngine.Object.Instantiate(_boxesList.FirstOrDefault(x => x.name.Contains(count + "_" + lastBox))).transform;
                box.name = "BOX";

                for (int i = 0; i < letterList.Count; i++)
                {
                    // Letter slots are numbered from 1, so letter i goes into Letter_Control_(i +
                    // 1). In one-letter mode the slot is lowered 10 units.
                    Transform letterT = box.gameObject.FindChild("Letter_Control_" + (i + 1)).transform;

                    if (_oneCharMode)
                        letterT.localPosition += Vector3.down * 10;

                    AddLetter(letterList[i], letterT);
                }

                tBoxList.Add(box);
            }

            float camHeight = Camera.main.orthographicSize;
            float camWidth = (Camera.main.orthographicSize * Camera.main.aspect) * 2;
            // The scale fits the whole row into the camera width, capped at 1.3. For example,
            // orthographic size 540 at 16:9 gives camWidth 1920. A total of 4.06 units then gives
            // 1920 / 4.06 / 375 ≈ 1.26, while a total of 3 gives ≈ 1.71, which is capped to 1.3.
            float tScale = Mathf.Min((camWidth / totalBoxWidth) / boxesScrScale, maxScale);
            // Starts at the first box's center. x is -(total - first width) / 2 units, so the row
            // spans -total/2 to +total/2 around x = 0. y puts a box center half a scaled unit
            // above -orthographicSize, and z is -1000.
            Vector3 setPos = (Vector3.down * (camHeight - (tScale * boxesScrScale) / 2f) + Vector3.left * (totalBoxWidth - tBoxWidths[0]) * boxesScrScale * tScale / 2f) + Vector3.back * 1000;

            for (int i = 0; i < tBoxList.Count; i++)
            {
                // A space slot only advances the position. This reads tBoxWidths[i + 1], so a
                // pattern must not end with a space.
                if (tBoxList[i] == null)
                {
                    setPos += Vector3.right * boxesScrScale * (tBoxWidths[i] + tBoxWidths[i + 1]) * tScale / 2f;
                    continue;
                }

                Transform empty = new GameObject().transform;
                empty.position = setPos;

                // Each step is half this width plus half the next, so neighbors meet edge to edge;
                // the last box has no next width to add.
                if (i != tBoxList.Count - 1)
                    setPos += Vector3.right * boxesScrScale * (tBoxWidths[i] + tBoxWidths[i + 1]) * tScale / 2f;

                empty.localScale = new Vector3(tScale, tScale, 1);
                empty.name = "Container_" + pattern[i];
                Transform box = UnityEngine.Object.Instantiate(boxPar.Value).transform;
                box.parent = empty;
                box.localScale = Vector3.one;
                box.localPosition = Vector3.zero;
                tBoxList[i].parent = box;
                tBoxList[i].localPosition = Vector3.zero;
                // The wrapper, not the content, is raised 3860 local units within its container.
                tBoxList[i].parent.localPosition += Vector3.up * 3860;
                tBoxList[i].localScale = Vector3.one;

                if (tBoxList[i].name == "-")
                {
                    tBoxList[i].localScale = Vector3.one / 4;
                }

                empty.gameObject.AddComponent<EmptyGO_Destroyer>();
                empty.parent = parentForCreated.Value.transform;

                box.GetComponent<Animation>().enabled = true;
                PlayMakerFSM play = box.GetComponent<PlayMakerFSM>();
                // Boxes arrive 0.15 s apart after 0.7 s, plus up to 0.1 s of random jitter, and i
                // counts spaces too. For example, i = 2 gives 1.0 to 1.1 s.
                play.FsmVariables.GetFsmFloat("WaitTime").Value = patternInTime + letterInBoxTime * i + UnityEngine.Random.Range(0, 0.1f);
                // A box with a Letter_Control_3 child gets the BoxXX animation names; any other
                // gets the Box ones.
                play.FsmVariables.GetFsmString("AnimName").Value = box.gameObject.FindChild("Letter_Control_3") == null ? boxInAnim : letBoxInAnim;
                play.FsmVariables.GetFsmString("PrigName").Value = box.gameObject.FindChild("Letter_Control_3") == null ? boxPrigAnimation2 : letBoxPrigAnimation;

                if (tBoxList[i].name != "-")
                {
                    play.FsmVariables.GetFsmGameObject("Ten_GO").Value = tBoxList[i].gameObject.FindChild("TEN_BOX");
                    play.FsmVariables.GetFsmGameObject("Box_Tex_GO").Value = tBoxList[i].gameObject.FindChild("BOX").transform.GetChild(0).gameObject;
                    // Integer division of the FSM count under the wrapper, less one, by 2; for
                    // example, 5 FSMs give 2.
                    play.FsmVariables.GetFsmInt("countNeeded").Value = (box.GetComponentsInChildren<PlayMakerFSM>().Length - 1) / 2;
                }
                else
                {
                    tBoxList[i].localPosition += Vector3.down * 50;
                }

                GameObject mark = tBoxList[i].gameObject.FindChild("Marka");
                if (mark != null)
                {
                    // The mark stays hidden in one-letter mode; only syllable mode shapes it and
                    // gives it a sound.
                    mark.GetComponent<MeshRenderer>().enabled = !_oneCharMode;
                    if (!_oneCharMode)
                    {
                        if (mark.transform.childCount > 1)
                        {
                            DrawLettersTogether(mark.transform);
                        }

                        // Runs after any DrawLettersTogether packing, so the mesh width and the
                        // centering shift use the packed shadows.
                        GenerateMesh(mark);
                        mark.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmString("SyllableSoundName").Value = prononcePattern[i];

                        if (mark.transform.childCount > 1)
                        {
                            // Jump targets spread the letters evenly across the box. Each letter
                            // takes 1.7 times its LETTER bounds width, and the remaining width is
                            // split into equal gaps. For example, a box 300 wide with two letters
                            // of 100 gives a gap of 100 and centers at left + 50 and left + 250.
                            Bounds boxBounds = Assets.Scripts.Lornetra.GetBoundsSize.Instance.GetBounds(tBoxList[i]);
                            float[] widthArray = new float[mark.transform.childCount];

                            float widths = 0f;
                            for (int j = 0; j < widthArray.Length; j++)
                            {
                                widthArray[j] = Assets.Scripts.Lornetra.GetBoundsSize.Instance.GetBounds(mark.transform.GetChild(j), "LETTER").size.x * 1.7f;
                                widths += widthArray[j];
                            }

                            float bordes = (boxBounds.size.x - widths) / (mark.transform.childCount - 1);

                            float[] positions = new float[widthArray.Length];
                            positions[0] = (boxBounds.min.x) + widthArray[0] / 2;

                            for (int j = 1; j < mark.transform.childCount; j++)
                            {
                                positions[j] = positions[j - 1] + (widthArray[j - 1] + widthArray[j]) / 2 + bordes;
                            }

                            for (int j = 0; j < mark.transform.childCount; j++)
                            {
                                Transform letBox = mark.transform.GetChild(j).GetChild(0);
                                // Stored as the distance from the slot's current x to its target,
                                // multiplied by the x lossy scale of the slot's parent.
                                letBox.GetChild(0).GetComponent<PlayMakerFSM>().FsmVariables.GetFsmFloat("XPosForJump").Value = (positions[j] - letBox.position.x) * letBox.parent.lossyScale.x;
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < _letters.Count; i++)
            {
                PlayMakerFSM pl = _letters[i].transform.GetChild(0).GetComponent<PlayMakerFSM>();
                // Letters start turning after every box is in and the character has entered, 0.15
                // s apart. WaitTime plus WaitTime2 equals storeWaitTime for every letter. With 3
                // pattern entries, syllable mode and 4 letters, letter 0 gets 2.4 s and 1.1 s, and
                // the total is 3.5 s.
                pl.FsmVariables.GetFsmFloat("WaitTime").Value = patternInTime + letterInBoxTime * pattern.Count + charInTime + rotateLetterTime + rotateSilhTime2 * i;
                pl.FsmVariables.GetFsmFloat("WaitTime2").Value = rotateSilhTime2 * (_letters.Count - i) + 0.5f;
            }

            // Height of the first slot's bounds, taken after scaling and layout.
            storeBoxSize.Value = Assets.Scripts.Lornetra.GetBoundsSize.Instance.GetBounds(tBoxList[0]).size.y;

            storeWaitTime.Value = pattern.Count * letterInBoxTime + patternInTime + charInTime + rotateLetterTime + 0.5f + rotateSilhTime2 * _letters.Count;

            Finish();
        }

        /// <summary>
        /// Returns name with every occurrence of d removed, building the result one character at a
        /// time; for example, "ba/na" with '/' gives "bana".
        /// </summary>
        private string DelCharFromSyll(string name, char d)
        {
            string res = string.Empty;

            for (int i = 0; i < name.Length; i++)
            {
                if (name[i] != d)
                {
                    res += name[i];
                }
            }

            return res;
        }

        /// <summary>
        /// Closes wide gaps between a mark's shadow letters, taking them to be in left-to-right
        /// child order. When the gap between child i's right edge and child i+1's left edge exceeds
        /// 30 times the mark's x scale, children 0 to i all move right by the excess; a limit of 30
        /// and a gap of 50 moves them by 20. Bounds are measured only once, which works because a
        /// child moves only after its own right-hand gap has been checked.
        /// </summary>
        private void DrawLettersTogether(Transform t)
        {
            float maxDist = 30f;
            float minDistPos = maxDist * t.lossyScale.x;

            Transform[] shadowT = new Transform[t.childCount];
            for (int i = 0; i < t.childCount; i++)
            {
                shadowT[i] = t.GetChild(i);
            }

            Bounds[] bounds = new Bounds[shadowT.Length];
            for (int i = 0; i < t.childCount; i++)
            {
                bounds[i] = Assets.Scripts.Lornetra.GetBoundsSize.Instance.GetBounds(shadowT[i], "Shadow");
            }

            for (int i = 0; i < shadowT.Length - 1; i++)
            {
                float dist = bounds[i + 1].min.x - bounds[i].max.x;
                if (dist > minDistPos)
                {
                    for (int j = 0; j <= i; j++)
                    {
                        shadowT[j].position += Vector3.right * (dist - minDistPos);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the mark's mesh with a horizontal strip sized to its shadow letters: a left
        /// cap, creationCount middle pieces and a right cap. Each piece is 0.333 of 77 units wide
        /// and 226.6 high, and the strip is centered on the mark's pivot. For example, shadows 200
        /// local units wide give (int)(200 / 77 / 0.333) + 2 = 9 middle pieces.
        /// </summary>
        private void GenerateMesh(GameObject mark)
        {
            Bounds bounds = Assets.Scripts.Lornetra.GetBoundsSize.Instance.GetBounds(mark.transform, "Shadow");

            Vector2 size = bounds.size;
            size.x = size.x / mark.transform.lossyScale.x;
            size.y = size.y / mark.transform.lossyScale.y;

            float face = 0.333f;
            float mid = 0.333f;
            Vector2 markTex = new Vector2(77f, 226.6f);

            int creationCount = (int)(size.x / markTex.x / face) + 2;

            Vector3[] vertices = new Vector3[creationCount * 4 + 8];
            int[] triangles = new int[creationCount * 6 + 12];
            Vector2[] uv = new Vector2[creationCount * 4 + 8];

            vertices[0] = Vector3.left * markTex.x * (mid * creationCount / 2 + face) + Vector3.down * markTex.y / 2;
            vertices[1] = vertices[0] + Vector3.up * markTex.y;

            vertices[2] = Vector3.left * markTex.x * mid * creationCount / 2 + Vector3.down * markTex.y / 2;
            vertices[3] = vertices[0] + Vector3.up * markTex.y;

            Vector3 moveSize = vertices[creationCount * 4 + 5] - vertices[0];

            // Each pass places one vertical seam at x = -25.6 × (creationCount / 2 - i) and writes
            // it twice, as the right edge of one quad and the left edge of the next.
            for (int i = 0; i < creationCount + 1; i++)
            {
                vertices[i * 4 + 2] = Vector3.left * markTex.x * mid * (creationCount / 2f - i) + Vector3.down * markTex.y / 2;
                vertices[i * 4 + 3] = Vector3.left * markTex.x * mid * (creationCount / 2f - i) + Vector3.up * markTex.y / 2;
                vertices[i * 4 + 4] = vertices[i * 4 + 2];
                vertices[i * 4 + 5] = vertices[i * 4 + 3];
            }

            // The right cap mirrors the left one through the origin, so the strip is symmetric
            // about the pivot.
            vertices[creationCount * 4 + 4] = -vertices[3];
            vertices[creationCount * 4 + 5] = -vertices[2];
            vertices[creationCount * 4 + 6] = -vertices[1];
            vertices[creationCount * 4 + 7] = -vertices[0];

            uv[0] = new Vector2(0, 0);
            uv[1] = new Vector2(0, 1);
            uv[2] = new Vector2(face, 0);
            uv[3] = new Vector2(face, 1);
            uv[uv.Length - 2] = new Vector2(1, 0);
            uv[uv.Length - 1] = new Vector2(1, 1);
            uv[uv.Length - 3] = new Vector2(1 - face, 1);
            uv[uv.Length - 4] = new Vector2(1 - face, 0);

            // Middle vertices switch u between 0.333 and 0.667 every two indices, so each middle
            // quad samples u from 0.333 to 0.667 while the caps take the outer thirds; v is 0 for
            // even indices and 1 for odd ones.
            for (int i = 4; i < uv.Length - 4; i++)
            {
                uv[i] = new Vector2((1 - 2 * ((i / 2) % 2)) * face + (i / 2) % 2, i % 2);
            }

            // Quad i uses vertices 4i to 4i+3 as two triangles, (0, 1, 3) and (0, 3, 2).
            for (int i = 0; i < creationCount + 2; i++)
            {
                triangles[i * 6 + 0] = i * 4 + 0;
                triangles[i * 6 + 1] = i * 4 + 1;
                triangles[i * 6 + 2] = i * 4 + 3;

                triangles[i * 6 + 3] = i * 4 + 0;
                triangles[i * 6 + 4] = i * 4 + 3;
                triangles[i * 6 + 5] = i * 4 + 2;
            }

            Mesh newTile = new Mesh
            {
                vertices = vertices,
                triangles = triangles,
                uv = uv
            };

            mark.GetComponent<MeshFilter>().mesh = newTile;

            // The bounds were measured before the new mesh was set. Shifting every child by the
            // pivot's offset from their center puts the letters over the middle of the strip.
            foreach (Transform t in mark.transform)
            {
                t.position += Vector3.right * (mark.transform.position.x - bounds.center.x);
            }
        }

        /// <summary>
        /// Creates one letter in a box slot: the letter prefab, its shadow just behind it and a
        /// loader instance. It then centers the letter and shadow horizontally on the shadow's
        /// bounds.
        /// </summary>
        private void AddLetter(string name, Transform parent)
        {
            Transform letter = Resources.Load<GameObject>("PREFABS/Containers/Letters_Characters/" + name).transform;

            letter = GameObject.Instantiate(letter.gameObject).transform;
            // BOX_AddShadowBlink finds a letter's shadow by swapping this Letter_ prefix for the
            // Shadow_ prefix set in InstantiateShadowLetter.
            letter.name = "Letter_" + name;
            letter.parent = parent;

            letter.localScale = !_oneCharMode ? new Vector3(0.18f, 0.18f, 1) : new Vector3(0.198f, 0.198f, 1);
            letter.localPosition = Vector3.back * 22;

            // Renamed so the FindChild call below and the LETTER bounds used for jump targets can
            // find it.
            letter.GetChild(0).name = "LETTER_" + name;
            _letters.Add(letter.gameObject);

            Transform shadowLet = InstantiateShadowLetter(name, parent, letter.gameObject.FindChild("LETTER_" + name).transform.position + Vector3.forward / 20f);

            Bounds bounds2 = Assets.Scripts.Lornetra.GetBoundsSize.Instance.GetBoundsAll(shadowLet);
            // Moves the shadow and the letter together so the shadow's bounds center sits on the
            // shadow's own x.
            Vector3 move = Vector3.left * (bounds2.center.x - shadowLet.position.x);
            shadowLet.position += move;
            letter.position += move;

            // Names containing "S." get fixed local heights: shadow at y = -9 and letter at y =
            // 18.
            if (name.Contains("S."))
            {
                Vector3 tPos2 = shadowLet.localPosition;
                tPos2.y = -9f;
                shadowLet.localPosition = tPos2;

                Vector3 tPos = letter.localPosition;
                tPos.y = 18f;
                letter.localPosition = tPos;
            }

            var loader = GameObject.Instantiate(loaderTexScenar);
            loader.transform.parent = letter.GetChild(0);
            loader.SetActive(true);

            letter.gameObject.AddComponent<Assets.Scripts.Lornetra.IsLetterDrawed>();
        }

        /// <summary>
        /// Loads the letter's skin prefab and uses its first child whose name contains FLAT, or the
        /// whole prefab if there is none. It places an instance at the given position with the
        /// letter's scale and a semi-transparent tint on each material.
        /// </summary>
        private Transform InstantiateShadowLetter(string name, Transform parent, Vector3 position)
        {
            Color color = new Color(0.364f, 0.454f, 0.67f, 0.65f);

            GameObject skin = Resources.Load<GameObject>("PREFABS/Containers/Letters_Skin/" + name);

            foreach (Transform child in skin.transform)
            {
                if (child.name.Contains("FLAT"))
                {
                    skin = child.gameObject;
                    break;
                }
            }

            Transform shadow = GameObject.Instantiate(skin).transform;
            shadow.name = "Shadow_" + name;
            shadow.parent = parent;

            Vector3 scale = new Vector3(0.18f, 0.18f, 1);
            Vector3 oneCharModeScale = new Vector3(0.198f, 0.198f, 1);

            shadow.localScale = !_oneCharMode ? scale : oneCharModeScale;

            shadow.position = position;

            Material[] materials = shadow.GetComponent<Renderer>().materials;

            if (materials != null && materials.Length > 0)
            {
                foreach (Material material in materials)
                {
                    material.color = color;
                }
            }

            return shadow;
        }
    }
}

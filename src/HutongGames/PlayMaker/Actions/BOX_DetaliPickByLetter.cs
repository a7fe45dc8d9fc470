/*
 * Splits a character's part meshes into one group per letter box, counting pattern entries other
 * than hyphens and spaces. Every part gets the detail FSM template, a collider and a visible
 * renderer. The parts are then sorted by size and spread over numbered empty groups under the
 * parts parent, each part keeping its local position. The parts parent is deactivated at the end.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Boxes")]
	public class BOX_DetaliPickByLetter : FsmStateAction
	{
		public FsmGameObject partsParent;
		public FsmInt LetterNum;
		public FsmInt PersKey;
		public FsmTemplate detal;
		Alphabets _Alp;

		public override void OnEnter()
		{
			Transform t = partsParent.Value.transform;

			_Alp = Alphabets.instance;

			int tPersKey = _Alp.GetCharacterListByLetterIndex(LetterNum.Value)[PersKey.Value - 1];

			List<string> pattern = _Alp.IsOneCharMode ? _Alp.GetSpellingPatternByLetterIndex(tPersKey) : _Alp.GetSyllablesSpellingPatternByLetterIndex(tPersKey);

			string patternText = string.Empty;

			foreach (string entry in pattern)
			{
				patternText += entry + "_";
			}

			// Logs the pattern joined with trailing underscores; for example, ["ba", "na"] logs as
			// ba_na_.
			Debug.Log(patternText);

			int tBoxCount = pattern.Count;

			// Every hyphen and every space is discounted; none of them gets a group.
			tBoxCount -= pattern.FindAll(x => x == "-" || x == " ").Count;

			int partCount = t.childCount;
			
			GameObject[] parts = new GameObject[partCount];

			for (int i = 0; i < partCount; i++)
			{
				parts[i] = t.GetChild(i).gameObject;

				PlayMakerFSM fsm = parts[i].GetComponent<PlayMakerFSM>();
				fsm.SetFsmTemplate(detal);

				if (parts[i].GetComponent<BoxCollider>() == null)
					parts[i].AddComponent<BoxCollider>();

				fsm.GetComponent<MeshRenderer>().enabled = true;
			}

			// Bubble sort by renderer bounds diagonal, largest first, so part 0 is the biggest and
			// the last part the smallest.
			for (int i = 0; i < partCount; i++)
			{
				for (int j = 0; j < partCount - i - 1; j++)
				{
					if (parts[j].GetComponent<Renderer>().bounds.size.magnitude < parts[j + 1].GetComponent<Renderer>().bounds.size.magnitude)
					{
						GameObject tGO = parts[j];
						parts[j] = parts[j + 1];
						parts[j + 1] = tGO;
					}
				}
			}

			Transform[] boxes = new Transform[tBoxCount];

			for (int i = 0; i < tBoxCount; i++)
			{
				boxes[i] = new GameObject().transform;
				boxes[i].name = i.ToString();
				boxes[i].parent = t;

				boxes[i].localPosition = Vector3.zero;

				boxes[i].localScale = Vector3.one;
			}

			// For example, 10 parts and 3 groups give 3.0. Part 0 goes to group 0, the loop puts
			// parts 1–3 in group 0, 4–6 in group 1 and 7–8 in group 2, and part 9 joins group 2
			// after the loop. The added 0.01 keeps a product such as 5.9999 from truncating one
			// step short.
			float divInterval = (float)(partCount - 1) / tBoxCount;

			Vector3 tPos = parts[0].transform.localPosition;
			parts[0].transform.parent = boxes[0];
			parts[0].transform.localPosition = tPos;

			int groupStart = 1;

			for (int i = 0; i < tBoxCount; i++)
			{
				int groupEnd = (int)(divInterval * (i + 1) + 0.01f) + 1;

				// The last group stops one part short because the final part is attached after the
				// loop.
				if (i == tBoxCount - 1)
					groupEnd--;

				if (groupEnd != groupStart)
				{
					for (int j = groupStart; j < groupEnd; j++)
					{
						tPos = parts[j].transform.localPosition;
						parts[j].transform.SetParent(boxes[i]);
						parts[j].transform.localPosition = tPos;
					}
				}

				groupStart = groupEnd;
			}

			tPos = parts[partCount - 1].transform.localPosition;
			parts[partCount - 1].transform.parent = boxes[tBoxCount - 1];
			parts[partCount - 1].transform.localPosition = tPos;
			
			t.gameObject.SetActive(false);

			Finish();
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Sorts the character's parts by size and splits them into one group per box, in the order of
	/// the spelled pattern.
	/// </summary>
	[ActionCategory("Boxes")]
	public class BOX_DetaliPickByLetter : FsmStateAction
	{
		public FsmGameObject partsParent;
		public FsmInt LetterNum;
		public FsmInt PersKey;
		public FsmTemplate detal;
		Alphabets _Alp;
		private int count;

		public override void OnEnter()
		{
			Transform t = partsParent.Value.transform;

			_Alp = Alphabets.instance;

			int tPersKey = _Alp.GetCharacterListByLetterIndex(LetterNum.Value)[PersKey.Value - 1];

			List<string> pattern = _Alp.IsOneCharMode ? _Alp.GetSpellingPatternByLetterIndex(tPersKey) : _Alp.GetSyllablesSpellingPatternByLetterIndex(tPersKey);

			string dd = string.Empty;

			foreach (string ss in pattern)
			{
				dd += ss + "_";
			}

			Debug.Log(dd);

			int tBoxCount = pattern.Count;

			// Every hyphen and every space is discounted; none of them gets a group.
			tBoxCount -= pattern.FindAll(x => x == "-" || x == " ").Count;

			int deteelCount = t.childCount;
			
			GameObject[] deteelMassive = new GameObject[deteelCount];

			for (int i = 0; i < deteelCount; i++)
			{
				deteelMassive[i] = t.GetChild(i).gameObject;

				PlayMakerFSM tPMf = deteelMassive[i].GetComponent<PlayMakerFSM>();
				tPMf.SetFsmTemplate(detal);

				if (deteelMassive[i].GetComponent<BoxCollider>() == null)
					deteelMassive[i].AddComponent<BoxCollider>();

				tPMf.GetComponent<MeshRenderer>().enabled = true;
			}

			// Bubble sort from largest to smallest bounds, so the largest parts land in the first
			// groups.
			for (int i3 = 0; i3 < deteelCount; i3++)
			{
				for (int j3 = 0; j3 < deteelCount - i3 - 1; j3++)
				{
					if (deteelMassive[j3].GetComponent<Renderer>().bounds.size.magnitude < deteelMassive[j3 + 1].GetComponent<Renderer>().bounds.size.magnitude)
					{
						GameObject tGO = deteelMassive[j3];
						deteelMassive[j3] = deteelMassive[j3 + 1];
						deteelMassive[j3 + 1] = tGO;
					}
				}
			}

			Transform[] boxM = new Transform[tBoxCount];

			for (int i = 0; i < tBoxCount; i++)
			{
				boxM[i] = new GameObject().transform;
				boxM[i].name = i.ToString();
				boxM[i].parent = t;

				boxM[i].transform.localPosition = Vector3.zero;

				boxM[i].transform.localScale = Vector3.one;
			}

			// Spreads the parts evenly over the groups. Example: 10 parts and 3 boxes give 3 per
			// step, so groups of 1-3, 4-6 and 7-9, with part 0 in the first group and the last
			// part in the last group.
			float divInterval = (float)(deteelCount - 1) / tBoxCount;

			Vector3 tPos = deteelMassive[0].transform.localPosition;
			deteelMassive[0].transform.parent = boxM[0];
			deteelMassive[0].transform.localPosition = tPos;

			int tBibo = 1;

			for (int i = 0; i < tBoxCount; i++)
			{
				// The 0.01 guards against float error pulling an exact boundary down when it is
				// truncated.
				int tBobo = (int)(divInterval * (i + 1) + 0.01f) + 1;

				if (i == tBoxCount - 1)
					tBobo--;

				if (tBobo != tBibo)
				{
					for (int j = tBibo; j < tBobo; j++)
					{
						// Saving and restoring localPosition keeps the part's offset, since the
						// new parent shares the origin and scale of the old one.
						tPos = deteelMassive[j].transform.localPosition;
						deteelMassive[j].transform.SetParent(boxM[i]);
						deteelMassive[j].transform.localPosition = tPos;
					}
				}

				tBibo = tBobo;
			}

			tPos = deteelMassive[deteelCount - 1].transform.localPosition;
			deteelMassive[deteelCount - 1].transform.parent = boxM[tBoxCount - 1];
			deteelMassive[deteelCount - 1].transform.localPosition = tPos;
			
			t.gameObject.SetActive(false);

			Finish();
		}
	}
}

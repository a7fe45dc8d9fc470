/*
 * On Start, tints a letter's materials with a fixed colour at alpha 0.65. It finds TELO_CONTROL
 * and takes its first child. It then uses the first child of that child's LETTER object, falling
 * back to the first child itself when LETTER is missing.
 */
using UnityEngine;

namespace SuperABC.MainScreen
{
	public class SetLetterNeededColor : MonoBehaviour 
	{
		readonly Color silhouetteColor = new Color(0.364f, 0.454f, 0.670f, 0.650f);

		Material[] materials;

		void Start ()
		{
			GameObject teloControl = gameObject.FindChild("TELO_CONTROL");
			Transform firstChild = teloControl.transform.GetChild (0);
			GameObject letter = firstChild.gameObject.FindChild ("LETTER");

			if (letter) {
				letter = letter.transform.GetChild(0).gameObject;
			} else {
				Debug.Log("Where is letter?");
				letter = firstChild.gameObject;
			}

			Renderer rend = letter.GetComponent<Renderer>();

			if(rend)
			{
				// Renderer.materials returns per-renderer instances, so the tint does not change
				// shared materials.
				materials = rend.materials;
			}

			if (materials != null && materials.Length > 0)
			{
				foreach (var mat in materials)
				{
					mat.color = silhouetteColor;
				}
			}
		}
	}
}

// Stand-in for the highlighting system (HighlightingSystem.HighlightingDetail): the component that
// marks an object to be outlined. Nothing is drawn.
using UnityEngine;

namespace HighlightingSystem
{
	public class HighlightingDetail : MonoBehaviour { }
}

using UnityEngine;

namespace SuperABC.Helper
{
    /// <summary>
    /// Colours of a silhouette: its second colour, for the moment it is found.
    /// </summary>
    public class ColorController : MonoBehaviour
    {
        public Color _secondColor;
    }
}

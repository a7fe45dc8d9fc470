using UnityEngine;

namespace Assets.Scripts.Lornetra
{
    /// <summary>
    /// Marks a letter of the boxes game that was drawn in its box.
    /// </summary>
    public class IsLetterDrawed : MonoBehaviour
    {
    }
}

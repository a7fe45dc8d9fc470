using UnityEngine;

namespace Beldero.Utils
{
    public static class SceneObjects
    {
        /// <summary>
        /// The first active component of the type in the scene; null when there is none.
        /// </summary>
        public static T FirstComponent<T>() where T : Object
        {
            return Object.FindObjectOfType<T>();
        }
    }

    /// <summary>
    /// The one component of the type: the scene's, or one created on a new object.
    /// </summary>
    public abstract class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance
        {
            get
            {
                T instance = Object.FindObjectOfType<T>();
                return instance != null ? instance : new GameObject(typeof(T).Name).AddComponent<T>();
            }
        }
    }
}

using UnityEngine;

namespace Beldero.Utils
{
    public static class ObjectUtils
    {
        /// <summary>
        /// Puts the child under the parent at the parent's origin, unrotated and unscaled.
        /// </summary>
        public static void ResetToParent(Transform child, Transform parent)
        {
            child.SetParent(parent, false);
            child.localPosition = Vector3.zero;
            child.localRotation = Quaternion.identity;
            child.localScale = Vector3.one;
        }

        /// <summary>
        /// Enables the object's and its children's behaviours, renderers and colliders.
        /// </summary>
        public static void EnableAllComponents(GameObject obj)
        {
            foreach (Behaviour b in obj.GetComponentsInChildren<Behaviour>(true))
            {
                b.enabled = true;
            }
            foreach (Renderer r in obj.GetComponentsInChildren<Renderer>(true))
            {
                r.enabled = true;
            }
            foreach (Collider c in obj.GetComponentsInChildren<Collider>(true))
            {
                c.enabled = true;
            }
        }
    }
}

using UnityEngine;

namespace Assets.Scripts.Lornetra
{
    /// <summary>
    /// World bounds of the renderers of a hierarchy.
    /// </summary>
    public class GetBoundsSize
    {
        private static GetBoundsSize _instance;

        public static GetBoundsSize Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GetBoundsSize();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Union of the enabled renderers of the active objects of the hierarchy; an empty bounds at
        /// the object's position when there is none.
        /// </summary>
        public Bounds GetBounds(Transform target)
        {
            return GetBounds(target, string.Empty);
        }

        /// <summary>
        /// As GetBounds, counting only objects whose name contains namePart.
        /// </summary>
        public Bounds GetBounds(Transform target, string namePart)
        {
            return Union(target, target.GetComponentsInChildren<Renderer>(), namePart, true);
        }

        /// <summary>
        /// Union of every renderer of the hierarchy, hidden or inactive ones too.
        /// </summary>
        public Bounds GetBoundsAll(Transform target)
        {
            return Union(target, target.GetComponentsInChildren<Renderer>(true), string.Empty, false);
        }

        public Bounds Add(Bounds a, Bounds b)
        {
            a.Encapsulate(b);
            return a;
        }

        private Bounds Union(Transform target, Renderer[] renderers, string namePart, bool enabledOnly)
        {
            Bounds result = new Bounds(target.position, Vector3.zero);
            bool first = true;
            foreach (Renderer r in renderers)
            {
                if ((enabledOnly && !r.enabled) || !r.name.Contains(namePart))
                {
                    continue;
                }
                if (first)
                {
                    result = r.bounds;
                    first = false;
                }
                else
                {
                    result.Encapsulate(r.bounds);
                }
            }
            return result;
        }
    }
}

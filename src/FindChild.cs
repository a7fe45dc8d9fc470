/*
 * Walks a transform's descendants depth-first and compares names exactly. Each match is written to
 * the static result, so Find returns the last match recorded, or null when there is none. Find
 * clears result before each walk.
 */
using UnityEngine;

public class FindChild : MonoBehaviour
{

    private static GameObject result;

    public static GameObject Find(Transform parent, string name)
    {
        result = null;
        GetChild(parent, name);
        return result;
    }

    static GameObject GetChild(Transform parent, string name)
    {
        if (parent.childCount == 0)
        {
            return null;
        }

        for (var i = 0; i < parent.childCount; i++)
        {
            var child = parent.GetChild(i);
            if (child.name == name)
            {
                result = child.gameObject;
                return child.gameObject;
            }

            if (child.childCount > 0)
            {
                GetChild(child, name);
            }

        }

        return null;
    }
}

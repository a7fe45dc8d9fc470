using UnityEngine;

public static class MgUnityExtension {
    /// <summary>
    /// A descendant of the object by name, searched as FindChild.Find does; null when there is none
    /// or the object is missing.
    /// </summary>
    public static GameObject FindChild(this GameObject go, string name) {
        return go == null ? null : global::FindChild.Find(go.transform, name);
    }
}

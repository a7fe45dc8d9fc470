using System;
using UnityEngine;

public static class MgUnityHelper {
    /// <summary>
    /// The platform the app runs on.
    /// </summary>
    public static MageAppPlatform platform {
        get {
            return Application.platform == RuntimePlatform.Android ? MageAppPlatform.android : MageAppPlatform.none;
        }
    }

    /// <summary>
    /// Loads the asset Resources/subPath+name; ext is the asset file's extension in the project.
    /// Throws when there is no such asset.
    /// </summary>
    public static T CreateFromResources<T>(string subPath, string name, string ext) where T : UnityEngine.Object {
        T asset = Resources.Load<T>(subPath + name);
        if (asset == null) {
            throw new ArgumentException("MgUnityHelper: no resource " + subPath + name + ext);
        }
        return asset;
    }
}

using System;
using UnityEngine;

public static class MgUnityHelper
{
    /// <summary>
    /// The platform the app runs on.
    /// </summary>
    public static MageAppPlatform platform
    {
        get
        {
            switch (Application.platform) {
                case RuntimePlatform.Android: return MageAppPlatform.android;
                case RuntimePlatform.IPhonePlayer: return MageAppPlatform.ios;
                case RuntimePlatform.OSXPlayer: case RuntimePlatform.OSXEditor: return MageAppPlatform.osx;
                case RuntimePlatform.WindowsPlayer: case RuntimePlatform.WindowsEditor: return MageAppPlatform.windows;
                case RuntimePlatform.LinuxPlayer: case RuntimePlatform.LinuxEditor: return MageAppPlatform.linux;
                case RuntimePlatform.WebGLPlayer: return MageAppPlatform.web;
                default: return MageAppPlatform.none;
            }
        }
    }

    /// <summary>
    /// Loads the asset Resources/subPath+name; ext is the asset file's extension in the project.
    /// Throws when there is no such asset.
    /// </summary>
    public static T CreateFromResources<T>(string subPath, string name, string ext) where T : UnityEngine.Object
    {
        T asset = Resources.Load<T>(subPath + name);
        if (asset == null) {
            throw new ArgumentException("MgUnityHelper: no resource " + subPath + name + ext);
        }
        return asset;
    }
}

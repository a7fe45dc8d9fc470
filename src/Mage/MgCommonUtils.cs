using System;
using UnityEngine;

public static class MgCommonUtils {
    /// <summary>
    /// Parses "major.minor[.build[.revision]]"; missing parts are 0.
    /// </summary>
    public static Version GetAppVersion(string ver) {
        string[] parts = ver.Split('.');
        int[] n = new int[4];
        for (int i = 0; i < parts.Length && i < 4; i++) {
            n[i] = int.Parse(parts[i]);
        }
        return new Version(n[0], n[1], n[2], n[3]);
    }

    /// <summary>
    /// The store's version code for a version: two decimal digits for each part after the major.
    /// </summary>
    public static int GetAppBundleCode(Version version) {
        return ((version.Major * 100 + version.Minor) * 100 + Math.Max(version.Build, 0)) * 100 + Math.Max(version.Revision, 0);
    }

    /// <summary>
    /// The code asset bundles are built for: the version without its revision.
    /// </summary>
    public static int GetAssetBundleCode(Version version) {
        return (version.Major * 100 + version.Minor) * 100 + Math.Max(version.Build, 0);
    }

    /// <summary>
    /// The store page of an app.
    /// </summary>
    public static string GetAppStoreUri(string appId) {
        return "market://details?id=" + appId;
    }

    /// <summary>
    /// Opens the address, logging who opened it.
    /// </summary>
    public static void OpenUriWithAudit(MonoBehaviour caller, string uri) {
        Debug.Log(("OpenUri " + uri + " by " + (caller != null ? caller.name : "-")).AddTime());
        Application.OpenURL(uri);
    }
}

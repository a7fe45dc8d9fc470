using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Data kept as a JSON file.
/// </summary>
[Serializable]
public class MgBaseJSONData<T> where T : MgBaseJSONData<T>, new() {
    public bool SaveToFile(string path, bool prettyPrint) {
        try {
            string json = JsonUtility.ToJson(this);
            File.WriteAllText(path, prettyPrint ? Newtonsoft.Json.Linq.JToken.Parse(json).ToString() : json);
            return true;
        } catch (Exception e) {
            Debug.LogError("MgBaseJSONData: can't save " + path + ": " + e.Message);
            return false;
        }
    }

    /// <summary>
    /// Null when the file is missing or holds no valid data.
    /// </summary>
    public static T CreateFromFile(string path) {
        try {
            return File.Exists(path) ? JsonUtility.FromJson<T>(File.ReadAllText(path)) : null;
        } catch (Exception e) {
            Debug.LogError("MgBaseJSONData: can't load " + path + ": " + e.Message);
            return null;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Extension methods of the framework for dictionaries, enums and log or analytics strings.
/// </summary>
public static class MgExtensions {
    /// <summary>
    /// The value for the key, or defValue when the key is missing.
    /// </summary>
    public static TValue SafeGet<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue defValue = default(TValue)) {
        TValue value;
        return dict != null && dict.TryGetValue(key, out value) ? value : defValue;
    }

    /// <summary>
    /// Adds the key or replaces its value.
    /// </summary>
    public static void SafeSet<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value) {
        dict[key] = value;
    }

    /// <summary>
    /// The value for the key, else the value for defKey, else default.
    /// </summary>
    public static TValue SafeGetByDefKey<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TKey defKey) {
        TValue value;
        if (dict == null) {
            return default(TValue);
        }
        if (dict.TryGetValue(key, out value)) {
            return value;
        }
        return dict.SafeGet(defKey);
    }

    /// <summary>
    /// Gives every value of the enum a key, holding defValue or, with newInstance, a new TValue.
    /// </summary>
    public static Dictionary<TKey, TValue> DefValueForEnumKey<TKey, TValue>(this Dictionary<TKey, TValue> dict, TValue defValue, bool newInstance) {
        foreach (TKey key in Enum.GetValues(typeof(TKey))) {
            if (!dict.ContainsKey(key)) {
                dict.Add(key, newInstance ? (TValue)Activator.CreateInstance(typeof(TValue), true) : defValue);
            }
        }
        return dict;
    }

    public static string ConvertToString(this Enum value) {
        return value.ToString();
    }

    /// <summary>
    /// Prefixes a log message with the time since start-up.
    /// </summary>
    public static string AddTime(this string message) {
        return "[" + UnityEngine.Time.realtimeSinceStartup.ToString("F3") + "] " + message;
    }

    /// <summary>
    /// A name analytics accepts: letters, digits and '_' only, at most 100 characters.
    /// </summary>
    public static string ToUnityAnalytics(this string value) {
        if (string.IsNullOrEmpty(value)) {
            return string.Empty;
        }
        StringBuilder sb = new StringBuilder(value.Length);
        foreach (char c in value) {
            sb.Append(char.IsLetterOrDigit(c) || c == '_' ? c : '_');
        }
        return sb.Length > 100 ? sb.ToString(0, 100) : sb.ToString();
    }
}

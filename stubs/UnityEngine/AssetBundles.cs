// Stand-in for the engine's asset bundles, their cache, Hash128, JsonUtility and UI Text
// (UnityEngine, UnityEngine.UI). A bundle file of the stand-in is UTF-8 text, one asset name a line.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
	public struct Hash128 : IEquatable<Hash128>
	{
		readonly string _hex;
		Hash128(string hex) { _hex = hex; }
		/// <summary>Parses 32 hex digits (shorter strings are padded with zeros).</summary>
		public static Hash128 Parse(string hex)
		{
			string h = (hex ?? "").Trim().ToLowerInvariant();
			if (h.Length > 32 || h.Any(c => !Uri.IsHexDigit(c))) return new Hash128("");
			return new Hash128(h.PadRight(32, '0'));
		}
		public bool isValid { get { return !string.IsNullOrEmpty(_hex) && _hex.Any(c => c != '0'); } }
		public bool Equals(Hash128 o) { return ToString() == o.ToString(); }
		public override bool Equals(object o) { return o is Hash128 && Equals((Hash128)o); }
		public override int GetHashCode() { return ToString().GetHashCode(); }
		public override string ToString() { return _hex ?? new string('0', 32); }
	}

	/// <summary>Which versions of which bundles the device keeps.</summary>
	public static class Caching
	{
		static readonly Dictionary<string, HashSet<Hash128>> _cached = new Dictionary<string, HashSet<Hash128>>();
		public static bool IsVersionCached(string name, Hash128 hash)
		{
			HashSet<Hash128> v;
			return _cached.TryGetValue(name, out v) && v.Contains(hash);
		}
		/// <summary>Keeps a downloaded version, as a bundle download with a hash does.</summary>
		public static void MarkCached(string name, Hash128 hash)
		{
			if (!_cached.ContainsKey(name)) _cached[name] = new HashSet<Hash128>();
			_cached[name].Add(hash);
		}
		public static bool ClearAllCachedVersions(string name) { return _cached.Remove(name); }
		public static bool ClearCache() { _cached.Clear(); return true; }
	}

	public class AssetBundle : Object
	{
		string[] _assets = new string[0];
		public string[] GetAllAssetNames() { return (string[])_assets.Clone(); }
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			string text = System.Text.Encoding.UTF8.GetString(binary);
			return new AssetBundle { _assets = text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray() };
		}
	}

	/// <summary>
	/// JSON of the fields the engine serializes. As the engine's, it writes and reads objects only:
	/// a list or array on its own is written as {} and is not read back.
	/// </summary>
	public static class JsonUtility
	{
		public static string ToJson(object obj) { return obj is System.Collections.ICollection ? "{}" : JsonConvert.SerializeObject(obj, SerializedFields.settings); }
		public static T FromJson<T>(string json)
		{
			if (typeof(System.Collections.ICollection).IsAssignableFrom(typeof(T))) throw new ArgumentException("JSON must represent an object type.");
			return JsonConvert.DeserializeObject<T>(json, SerializedFields.settings);
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
	}
	public class Text : Graphic
	{
		public string text = string.Empty;
	}
}

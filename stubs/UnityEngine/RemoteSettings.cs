// Stand-in for the engine's remote settings (UnityEngine.RemoteSettings): values the host sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class RemoteSettings
	{
		/// <summary>
		/// Filled only by the host; Unity fills these from its Remote Settings service.
		/// </summary>
		public static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key, int def = 0) { object v; return values.TryGetValue(key, out v) ? System.Convert.ToInt32(v) : def; }
		public static float GetFloat(string key, float def = 0f) { object v; return values.TryGetValue(key, out v) ? System.Convert.ToSingle(v) : def; }
		public static string GetString(string key, string def = "") { object v; return values.TryGetValue(key, out v) ? System.Convert.ToString(v) : def; }
	}
}

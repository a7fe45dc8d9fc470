// Stand-in for the engine's static services (UnityEngine): Time over the host's stepped clock,
// Input fed by the host, Screen, Application, Debug, PlayerPrefs (in memory), Resources (the game's
// Resources folder and the assets the host registered) and the attributes scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// Returns the stepped unscaled clock in this stub, unlike Unity, where
		/// realtimeSinceStartup is wall-clock time since the player started.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - _levelLoadTime; } }
		public static float timeScale = 1f;
		public static int frameCount { get; private set; }
		static float _levelLoadTime;

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			frameCount++;
		}
		internal static void LevelLoaded() { _levelLoadTime = time; }
		internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = _levelLoadTime = 0f; frameCount = 0; timeScale = 1f; }
	}

	public enum KeyCode { Escape = 27 }

	/// <summary>The pointer and keys. The host presses and releases them; a change shows in the next frame.</summary>
	public static class Input
	{
		static readonly HashSet<int> _buttons = new HashSet<int>(), _down = new HashSet<int>(), _up = new HashSet<int>();
		static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>(), _keysDown = new HashSet<KeyCode>(), _keysUp = new HashSet<KeyCode>();
		static readonly List<Action> _pending = new List<Action>();
		static Collider _pressed;
		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButton(int b) { return _buttons.Contains(b); }
		public static bool GetMouseButtonDown(int b) { return _down.Contains(b); }
		public static bool GetMouseButtonUp(int b) { return _up.Contains(b); }
		public static bool GetKeyUp(KeyCode k) { return _keysUp.Contains(k); }
		public static void ResetInputAxes() { _down.Clear(); _up.Clear(); _keysDown.Clear(); _keysUp.Clear(); }

		// --- the host's side: a device feeding the next frame ---
		public static void PointerDown(Vector2 screen, int button = 0)
		{
			_pending.Add(() => { mousePosition = screen; _buttons.Add(button); _down.Add(button); });
		}
		public static void PointerMove(Vector2 screen) { _pending.Add(() => mousePosition = screen); }
		public static void PointerUp(Vector2 screen, int button = 0)
		{
			_pending.Add(() => { mousePosition = screen; _buttons.Remove(button); _up.Add(button); });
		}
		public static void KeyDown(KeyCode k) { _pending.Add(() => { _keys.Add(k); _keysDown.Add(k); }); }
		public static void KeyUp(KeyCode k) { _pending.Add(() => { _keys.Remove(k); _keysUp.Add(k); }); }
		/// <summary>A tap: down in one frame and up in the next.</summary>
		public static void Tap(Vector2 screen) { PointerDown(screen); _pending.Add(null); PointerUp(screen); }

		internal static void BeginFrame()
		{
			_down.Clear(); _up.Clear(); _keysDown.Clear(); _keysUp.Clear();
			while (_pending.Count > 0)
			{
				Action a = _pending[0];
				_pending.RemoveAt(0);
				if (a == null) break;
				a();
			}
		}

		/// <summary>OnMouseDown / OnMouseUp / OnMouseUpAsButton to the collider under the pointer.</summary>
		internal static void DispatchMouse()
		{
			if (_down.Contains(0))
			{
				_pressed = Physics.ColliderAtScreenPoint(mousePosition);
				if (_pressed != null) _pressed.gameObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
			}
			if (_up.Contains(0) && _pressed != null)
			{
				Collider pressed = _pressed;
				_pressed = null;
				if (pressed == null) return;
				pressed.gameObject.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
				if (Physics.ColliderAtScreenPoint(mousePosition) == pressed)
					pressed.gameObject.SendMessage("OnMouseUpAsButton", null, SendMessageOptions.DontRequireReceiver);
			}
		}

		internal static void Reset()
		{
			_buttons.Clear(); _down.Clear(); _up.Clear(); _keys.Clear(); _keysDown.Clear(); _keysUp.Clear(); _pending.Clear();
			_pressed = null; mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 unless the host assigns them, unlike Unity, which reports the real
		/// screen or window size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		/// <summary>
		/// A fixed Android platform in this stub, unlike Unity, which reports the platform the
		/// player runs on.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string version = "1.0.0";
		public static int targetFrameRate = -1;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		static string _persistent;
		public static string persistentDataPath
		{
			get
			{
				if (_persistent == null)
				{
					// A folder under the system temp path named by the process id, so each run
					// starts empty, unlike Unity, whose persistent folder keeps its data between
					// runs.
					_persistent = Path.Combine(Path.GetTempPath(), "engine-host-" + Environment.ProcessId);
					Directory.CreateDirectory(_persistent);
				}
				return _persistent;
			}
		}
		public static string loadedLevelName { get { return EngineHost.SceneName(EngineHost.loadedScene); } }
		public static void LoadLevel(int index) { EngineHost.LoadScene(index); }
		/// <summary>
		/// Only records the address in EngineHost.openedUrls and opens nothing, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.openedUrls.Add(url); }
		public static event Action<string, string, LogType> logMessageReceived;
		/// <summary>
		/// Passes an empty stack trace, unlike Unity, which passes the trace of the logged message.
		/// </summary>
		internal static void RaiseLog(string msg, LogType type) { if (logMessageReceived != null) logMessageReceived(msg, "", type); }
	}

	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		public static bool isDebugBuild = true;
		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			EngineHost.log.Add(text);
			Console.WriteLine(text);
			Application.RaiseLog(text, type);
		}
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception e) { Write(LogType.Exception, e); }
		/// <summary>
		/// Empty in this stub, while Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b, Color color = default(Color), float duration = 0f) { }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
		public static int GetInt(string key, int def = 0) { object v; return _values.TryGetValue(key, out v) && v is int ? (int)v : def; }
		public static float GetFloat(string key, float def = 0f) { object v; return _values.TryGetValue(key, out v) && v is float ? (float)v : def; }
		public static string GetString(string key, string def = "") { object v; return _values.TryGetValue(key, out v) && v is string ? (string)v : def; }
		public static void SetInt(string key, int value) { _values[key] = value; }
		public static void SetFloat(string key, float value) { _values[key] = value; }
		public static void SetString(string key, string value) { _values[key] = value; }
		public static bool HasKey(string key) { return _values.ContainsKey(key); }
		public static void DeleteKey(string key) { _values.Remove(key); }
		public static void DeleteAll() { _values.Clear(); }
		/// <summary>
		/// Does nothing, since the values live only in memory for this process, unlike Unity, which
		/// writes them to disk.
		/// </summary>
		public static void Save() { }
	}

	public class TextAsset : Object
	{
		readonly byte[] _bytes;
		public TextAsset() : this(string.Empty) { }
		public TextAsset(string text) { _bytes = System.Text.Encoding.UTF8.GetBytes(text); }
		public TextAsset(byte[] bytes) { _bytes = bytes; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(_bytes); } }
		public byte[] bytes { get { return _bytes; } }
	}

	/// <summary>
	/// Loads from the game's Resources folder beside the program (text and byte files as TextAsset,
	/// ".asset" files as a ScriptableObject filled from their JSON) and from the assets the host
	/// registered under a path.
	/// </summary>
	public static class Resources
	{
		static readonly string[] _extensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".asset" };
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			Object asset = EngineHost.FindAsset(path);
			if (asset != null && type.IsInstanceOfType(asset)) return asset;
			foreach (string ext in _extensions)
			{
				string file = Path.Combine(folder, path + ext);
				if (!File.Exists(file)) continue;
				if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject) && ext == ".asset")
				{
					ScriptableObject so = ScriptableObject.CreateInstance(type);
					JsonConvert.PopulateObject(File.ReadAllText(file), so, SerializedFields.settings);
					so.name = Path.GetFileName(path);
					return so;
				}
				if (!type.IsAssignableFrom(typeof(TextAsset))) continue;
				TextAsset text = new TextAsset(File.ReadAllBytes(file));
				text.name = Path.GetFileName(path);
				return text;
			}
			return null;
		}
		public static T[] LoadAll<T>(string path) where T : Object
		{
			// Returns only assets the host registered and never reads files in the Resources
			// folder, unlike Unity, which loads every asset under the path.
			return EngineHost.AllAssets(path).OfType<T>().ToArray();
		}
		/// <summary>
		/// Unloads nothing and returns an operation that is already done.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	/// <summary>The fields the engine serializes: public ones and those marked [SerializeField].</summary>
	public class SerializedFields : DefaultContractResolver
	{
		public static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new SerializedFields(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			Converters = { new Newtonsoft.Json.Converters.StringEnumConverter() }
		};
		protected override List<System.Reflection.MemberInfo> GetSerializableMembers(Type objectType)
		{
			List<System.Reflection.MemberInfo> list = new List<System.Reflection.MemberInfo>();
			for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
				foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
						list.Add(f);
			return list;
		}
		protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty p = base.CreateProperty(member, memberSerialization);
			p.Readable = p.Writable = true;
			return p;
		}
	}

	// --- attributes ---
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	public class PropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}

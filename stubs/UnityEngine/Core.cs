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
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - _levelLoadTime; } }
		public static float fixedDeltaTime = 0.02f;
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

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	/// <summary>The pointer and keys. The host presses and releases them; a change shows in the next frame.</summary>
	public static class Input
	{
		static readonly HashSet<int> _buttons = new HashSet<int>(), _down = new HashSet<int>(), _up = new HashSet<int>();
		static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>(), _keysDown = new HashSet<KeyCode>(), _keysUp = new HashSet<KeyCode>();
		static readonly List<Action> _pending = new List<Action>();
		static Collider _pressed;
		public static Vector3 mousePosition { get; private set; }
		public static bool multiTouchEnabled = true;
		public static bool simulateMouseWithTouches = true;
		public static int touchCount { get { return _buttons.Contains(0) ? 1 : 0; } }
		public static bool touchSupported { get { return true; } }
		public static bool anyKey { get { return _keys.Count > 0 || _buttons.Count > 0; } }
		public static bool anyKeyDown { get { return _keysDown.Count > 0 || _down.Count > 0; } }
		public static Touch GetTouch(int index)
		{
			return new Touch { position = mousePosition, phase = _down.Contains(0) ? TouchPhase.Began : (_up.Contains(0) ? TouchPhase.Ended : TouchPhase.Moved) };
		}
		public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }

		public static bool GetMouseButton(int b) { return _buttons.Contains(b); }
		public static bool GetMouseButtonDown(int b) { return _down.Contains(b); }
		public static bool GetMouseButtonUp(int b) { return _up.Contains(b); }
		public static bool GetKey(KeyCode k) { return _keys.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return _keysDown.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return _keysUp.Contains(k); }
		public static bool GetButtonDown(string name) { return false; }
		public static float GetAxis(string name) { return 0f; }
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

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static float dpi = 160f;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout;
		public static bool fullScreen = true;
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English = 10, German = 15, Russian = 30, Unknown = 42 }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static string version = "1.0.0";
		public static string identifier = "com.example.app";
		public static string bundleIdentifier { get { return identifier; } }
		public static string productName = "App";
		public static string companyName = "Company";
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		static string _persistent;
		public static string persistentDataPath
		{
			get
			{
				if (_persistent == null)
				{
					_persistent = Path.Combine(Path.GetTempPath(), "engine-host-" + Environment.ProcessId);
					Directory.CreateDirectory(_persistent);
				}
				return _persistent;
			}
		}
		public static string temporaryCachePath { get { return persistentDataPath; } }
		public static int loadedLevel { get { return EngineHost.loadedScene; } }
		public static string loadedLevelName { get { return EngineHost.SceneName(EngineHost.loadedScene); } }
		public static void LoadLevel(int index) { EngineHost.LoadScene(index); }
		public static void LoadLevel(string name) { EngineHost.LoadScene(EngineHost.SceneIndex(name)); }
		public static void OpenURL(string url) { EngineHost.openedUrls.Add(url); }
		public static bool quitRequested { get; private set; }
		public static void Quit() { quitRequested = true; }
		public static event Action<string, string, LogType> logMessageReceived;
		internal static void RaiseLog(string msg, LogType type) { if (logMessageReceived != null) logMessageReceived(msg, "", type); }
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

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
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
		public static void LogException(Exception e) { Write(LogType.Exception, e); }
		public static void DrawLine(Vector3 a, Vector3 b, Color color = default(Color), float duration = 0f) { }
		public static void DrawRay(Vector3 a, Vector3 dir, Color color = default(Color), float duration = 0f) { }
		public static void Break() { }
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
			return EngineHost.AllAssets(path).OfType<T>().ToArray();
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
		public static void UnloadAsset(Object asset) { }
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
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}

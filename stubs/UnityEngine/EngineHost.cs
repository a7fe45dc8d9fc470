// Stand-in for the engine's player loop and scene (UnityEngine): it keeps the live objects, calls
// the script messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), runs
// coroutines over a stepped clock, destroys objects at the end of a frame, loads scenes
// and holds the assets the host registered. A host (the start program or a test) lays out a scene
// and calls Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly List<GameObject> _roots = new List<GameObject>();
		static readonly List<Component> _awake = new List<Component>();
		static readonly HashSet<Component> _started = new HashSet<Component>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> _pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();
		static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		static int? _pendingScene;
		static bool _inEndOfFrame;

		/// <summary>Scene names by build index, as the build settings list them.</summary>
		public static readonly List<string> sceneNames = new List<string>();
		/// <summary>Called after a scene was loaded, so the host can lay it out.</summary>
		public static Action<int> sceneBuilder;
		/// <summary>Every message Debug wrote, in order.</summary>
		public static readonly List<string> log = new List<string>();
		/// <summary>Every address that Application.OpenURL was given.</summary>
		public static readonly List<string> openedUrls = new List<string>();
		public static int loadedScene { get; private set; }
		public static int sceneLoadCount { get; private set; }

		/// <summary>Drops every object, asset, setting and timer: a fresh engine.</summary>
		public static void Reset()
		{
			bool rethrow = ThrowScriptExceptions;
			ThrowScriptExceptions = false;
			// A second round takes the objects that OnDestroy handlers created.
			for (int round = 0; round < 2; round++)
				foreach (GameObject go in _roots.ToArray()) DestroyNow(go);
			ThrowScriptExceptions = rethrow;
			_roots.Clear(); _awake.Clear(); _started.Clear(); _coroutines.Clear();
			_pendingDestroy.Clear(); _assets.Clear(); log.Clear(); openedUrls.Clear(); sceneNames.Clear();
			sceneBuilder = null; _pendingScene = null; loadedScene = 0; sceneLoadCount = 0;
			Time.Reset(); Input.Reset(); Physics.Reset(); PlayerPrefs.DeleteAll(); Screen.width = 1280; Screen.height = 720;
		}

		/// <summary>Registers an asset under a Resources path, as the asset database holds it.</summary>
		public static void RegisterAsset(string path, Object asset) { _assets[path] = asset; }
		internal static IEnumerable<Object> AllAssets(string folder)
		{
			string prefix = folder.TrimEnd('/') + "/";
			return _assets.Where(p => p.Key.StartsWith(prefix) || p.Key == folder).Select(p => p.Value);
		}
		internal static Object FindAsset(string path)
		{
			Object o;
			return _assets.TryGetValue(path, out o) ? o : null;
		}

		/// <summary>Runs one frame of dt seconds.</summary>
		public static void Step(float dt = 1f / 60f)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			List<Component> live = _awake.Where(IsLive).ToList();
			foreach (Component c in live)
			{
				if (_started.Contains(c) || !IsLive(c)) continue;
				_started.Add(c);
				Invoke(c, "Start");
			}
			Input.DispatchMouse();
			foreach (Component c in live)
				if (IsLive(c)) Invoke(c, "Update");
			ResumeCoroutines(false);
			// Trigger messages run once per frame here, after Update and the resumed coroutines,
			// unlike Unity, which runs physics and trigger callbacks in the fixed-step loop before
			// Update.
			Physics.StepTriggers();
			foreach (Component c in live)
				if (IsLive(c)) c.EngineTick(Time.deltaTime);
			foreach (Component c in live)
				if (IsLive(c)) Invoke(c, "LateUpdate");
			ResumeCoroutines(true);
			EndFrame();
		}

		/// <summary>Steps frames for the given number of seconds.</summary>
		public static void RunFor(float seconds, float dt = 1f / 60f)
		{
			float end = Time.time + seconds - dt * 0.5f;
			while (Time.time < end) Step(dt);
		}

		/// <summary>Steps frames until the condition holds or the time runs out; tells which.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f, float dt = 1f / 60f)
		{
			float end = Time.time + maxSeconds;
			while (!condition())
			{
				if (Time.time >= end) return false;
				Step(dt);
			}
			return true;
		}

		static bool IsLive(Component c)
		{
			if (c._destroyed || c._gameObject == null || !c._gameObject.activeInHierarchy) return false;
			Behaviour b = c as Behaviour;
			return b == null || b.enabled;
		}

		static void EndFrame()
		{
			_inEndOfFrame = true;
			foreach (KeyValuePair<Object, float> p in _pendingDestroy.ToArray())
			{
				if (p.Value > Time.time) continue;
				_pendingDestroy.Remove(p);
				if (!p.Key._destroyed) DestroyNow(p.Key);
			}
			_inEndOfFrame = false;
			if (_pendingScene.HasValue)
			{
				int index = _pendingScene.Value;
				_pendingScene = null;
				foreach (GameObject go in _roots.ToArray())
					if (!go._dontDestroy) DestroyNow(go);
				loadedScene = index;
				sceneLoadCount++;
				Time.LevelLoaded();
				if (sceneBuilder != null) sceneBuilder(index);
				SceneManagement.SceneManager.RaiseLoaded(index);
			}
		}

		internal static void LoadScene(int index) { _pendingScene = index; }
		internal static string SceneName(int index) { return index >= 0 && index < sceneNames.Count ? sceneNames[index] : "Scene" + index; }

		// --- objects ---

		internal static void Register(GameObject go) { _roots.Add(go); }
		internal static void Root(GameObject go) { if (!_roots.Contains(go)) _roots.Add(go); }
		internal static void Unroot(GameObject go) { _roots.Remove(go); }
		internal static IEnumerable<GameObject> Roots() { return _roots.Where(g => !g._destroyed).ToArray(); }
		internal static IEnumerable<GameObject> AllGameObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject r in Roots()) Collect(r.transform, all);
			return all;
		}
		static void Collect(Transform t, List<GameObject> all)
		{
			all.Add(t.gameObject);
			foreach (Transform c in t._children.ToArray()) Collect(c, all);
		}

		internal static void AwakeComponent(Component c)
		{
			if (_awake.Contains(c)) return;
			_awake.Add(c);
			Invoke(c, "Awake");
			if (!c._destroyed && IsLive(c))
			{
				c.EngineEnable();
				Invoke(c, "OnEnable");
			}
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(go.transform, all);
			foreach (GameObject g in all)
			{
				if (g != go && !g._activeSelf) continue;
				foreach (Component c in g._components.ToArray())
				{
					if (active)
					{
						if (!_awake.Contains(c)) AwakeComponent(c);
						else if (IsLive(c)) { c.EngineEnable(); Invoke(c, "OnEnable"); }
					}
					else
					{
						Behaviour b = c as Behaviour;
						if (b == null || b.enabled) Invoke(c, "OnDisable");
						StopCoroutines(c as MonoBehaviour, x => true);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b, bool enabled)
		{
			if (!_awake.Contains(b)) { AwakeComponent(b); return; }
			if (enabled) b.EngineEnable();
			Invoke(b, enabled ? "OnEnable" : "OnDisable");
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			_pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj._destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform._children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go._components.ToArray().Reverse()) DestroyComponent(c, go.activeInHierarchy);
				go._destroyed = true;
				Transform p = go.transform._parent;
				if (p != null) p._children.Remove(go.transform);
				_roots.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform) { DestroyNow(comp._gameObject); return; }
			if (comp != null)
			{
				DestroyComponent(comp, comp._gameObject.activeInHierarchy);
				comp._gameObject._components.Remove(comp);
				return;
			}
			obj._destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c._destroyed) return;
			bool awake = _awake.Contains(c);
			if (awake && active && IsLive(c)) Invoke(c, "OnDisable");
			if (awake) Invoke(c, "OnDestroy");
			StopCoroutines(c as MonoBehaviour, x => true);
			c._destroyed = true;
			_awake.Remove(c);
			_started.Remove(c);
		}

		// --- messages ---

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			MethodInfo m;
			if (_methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			_methods[key] = m;
			return m;
		}

		/// <summary>Calls a script message on the object when its type has it; tells whether it did.</summary>
		internal static bool Invoke(Object target, string name, object arg = null)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
				MonoBehaviour mb = target as MonoBehaviour;
				if (result is IEnumerator && mb != null) StartCoroutine(mb, (IEnumerator)result, name);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				// With ThrowScriptExceptions set, as it is by default, the exception ends the
				// frame and reaches the host, unlike Unity, which logs it and goes on with the
				// next script.
				if (ThrowScriptExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		/// <summary>When set, an exception in a script message is rethrown to the host, not only logged.</summary>
		public static bool ThrowScriptExceptions = true;

		// --- coroutines ---

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine(owner, routine, methodName);
			if (owner._gameObject == null || !owner._gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object is inactive!");
				c.done = true;
				return c;
			}
			_coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			if (owner == null) return;
			foreach (Coroutine c in _coroutines.Where(x => ReferenceEquals(x.owner, owner) && match(x)).ToArray())
			{
				c.done = true;
				_coroutines.Remove(c);
			}
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (c.done || c.frame == Time.frameCount && !endOfFrame || !_coroutines.Contains(c)) continue;
				if (c.owner._destroyed) { c.done = true; _coroutines.Remove(c); continue; }
				if (c.endOfFrame != endOfFrame || !c.Ready()) continue;
				Advance(c);
			}
		}

		static void Advance(Coroutine c)
		{
			c.frame = Time.frameCount;
			c.wait = null;
			c.resumeAt = 0f;
			c.endOfFrame = false;
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					c.done = true; _coroutines.Remove(c);
					Debug.LogException(e);
					// Rethrows into the running frame when ThrowScriptExceptions is set, unlike
					// Unity, which only logs the exception and ends that coroutine.
					if (ThrowScriptExceptions) throw;
					return;
				}
				if (c.done) return;
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				else if (y is WaitForEndOfFrame) c.endOfFrame = !_inEndOfFrame;
				else if (y != null) c.wait = y;
				return;
			}
			c.done = true;
			_coroutines.Remove(c);
		}

		// --- cloning ---

		/// <summary>
		/// Instantiate: copies a GameObject with its children and components (or an asset). Fields the
		/// engine serializes are copied, and references into the copied hierarchy point at the copies.
		/// </summary>
		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original is Component ? ((Component)original)._gameObject : original as GameObject;
			if (srcGo == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject clone = CloneTree(srcGo, map);
			clone.name = srcGo.name + "(Clone)";
			foreach (KeyValuePair<object, object> p in map.ToArray())
				if (p.Key is Component) CopyFields(p.Key, p.Value, map);
			Transform t = clone.transform;
			if (parent != null) t.SetParent(parent, false);
			if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
			else if (parent != null && worldPositionStays)
			{
				t.position = srcGo.transform.position;
				t.rotation = srcGo.transform.rotation;
			}
			if (clone.activeInHierarchy) ActivationChanged(clone, true);
			return original is Component ? (Object)map[original] : clone;
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject go = (GameObject)src.ShallowClone();
			typeof(GameObject).GetField("_components", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(go, new List<Component>());
			go._destroyed = false;
			go._dontDestroy = false;
			map[src] = go;
			foreach (Component c in src._components)
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy._gameObject = go;
				go._components.Add(copy);
				map[c] = copy;
			}
			Register(go);
			Transform t = go.transform, st = src.transform;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (Transform child in st._children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				Unroot(cc);
				cc.transform._parent = t;
				t._children.Add(cc.transform);
			}
			return go;
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		/// <summary>What the engine carries into a copy: public and [SerializeField] fields, not [NonSerialized] ones.</summary>
		static bool Serialized(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
			if (f.FieldType.IsSubclassOf(typeof(Delegate))) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true) || f.DeclaringType.Assembly == typeof(EngineHost).Assembly;
		}

		/// <summary>[Serializable] classes, and classes derived from a serializable class of the stand-ins.</summary>
		static bool Copied(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				if (t.IsSerializable && (t == type || t.Assembly == typeof(EngineHost).Assembly)) return true;
			return type.Assembly == typeof(EngineHost).Assembly;
		}

		/// <summary>
		/// A new script's serialized fields as the engine's serializer gives them: empty arrays,
		/// lists and strings, and fresh instances of serializable classes, never null.
		/// </summary>
		internal static void SerializedDefaults(Component c)
		{
			if (c.GetType().Assembly == typeof(EngineHost).Assembly) return;
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				if (!Serialized(f) || f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t == typeof(string)) f.SetValue(c, string.Empty);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
				else if (t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
					f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
				if (Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Object || depth > 16 || v is Delegate || v is Type) return v;
			Type type = v.GetType();
			if (type.IsValueType && type.Assembly != typeof(EngineHost).Assembly) return v;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				if (a.Rank == 1)
					for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return a;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object o in (IList)v) list.Add(CopyValue(o, map, depth + 1));
				return list;
			}
			if (type.IsValueType) return v;
			if (!Copied(type) || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				return v;
			object copy = Activator.CreateInstance(type, true);
			map[v] = copy;
			CopyFields(v, copy, map);
			return copy;
		}
	}

	/// <summary>Copies a serializable value as Instantiate would.</summary>
	public static class EngineCopy
	{
		public static T Of<T>(T value) where T : class
		{
			T copy = (T)Activator.CreateInstance(value.GetType(), true);
			EngineHost.CopyFields(value, copy, new Dictionary<object, object> { { value, copy } });
			return copy;
		}
	}

	/// <summary>A running coroutine: its stack of nested enumerators and what it waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal readonly IEnumerator Root;
		internal readonly string MethodName;
		internal bool done, endOfFrame;
		internal object wait;
		internal float resumeAt;
		internal int frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner; Root = routine; MethodName = methodName;
			stack.Push(routine);
		}

		internal bool Ready()
		{
			if (resumeAt > 0f && Time.time < resumeAt) return false;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
			return true;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}

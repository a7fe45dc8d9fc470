// Stand-in for the engine's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and ScriptableObject. Objects live in the host's scene (EngineHost); a destroyed
// object compares equal to null and converts to false, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Object
	{
		static int _nextId;
		int _id = ++_nextId;
		string _name = string.Empty;
		[NonSerialized] internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }
		public int GetInstanceID() { return _id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && _destroyed); }
		public override int GetHashCode() { return _id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineHost.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineHost.DestroyNow(obj); }
		/// <summary>
		/// allowAssets is ignored and the object is always destroyed; Unity refuses to destroy an
		/// asset unless allowAssets is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowAssets) { DestroyImmediate(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			if (go != null) go.transform.root.gameObject._dontDestroy = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.Clone(original, null, null, null, false); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)EngineHost.Clone(original, parent, null, null, worldPositionStays);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)EngineHost.Clone(original, null, position, rotation, true);
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineHost.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go._components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		/// <summary>Copies into a fresh clone what the engine would carry over (see EngineHost.Clone).</summary>
		internal Object ShallowClone() { Object o = (Object)MemberwiseClone(); o._id = ++_nextId; return o; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineHost.Invoke(so, "Awake");
			EngineHost.Invoke(so, "OnEnable");
			return so;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _dontDestroy;
		/// <summary>
		/// Any string is accepted here; Unity throws when a tag is set that is not defined in the
		/// project.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is accepted here; Unity only takes layers 0 to 31 and logs an error for other
		/// values.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			EngineHost.Register(this);
			AddComponent<Transform>();
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return (Transform)_components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (_destroyed || !_activeSelf) return false;
				Transform p = transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			bool now = activeInHierarchy;
			if (was != now) EngineHost.ActivationChanged(this, now);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = this;
			EngineHost.SerializedDefaults(c);
			_components.Add(c);
			// Only m_Type0 and m_Type1 are added; Unity also adds the third type a
			// RequireComponent can name. No check here stops a second Transform or a type marked
			// DisallowMultipleComponent, both of which Unity refuses.
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { rc.m_Type0, rc.m_Type1 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			if (activeInHierarchy) EngineHost.AwakeComponent(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
				if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		public Component[] GetComponents(Type type)
		{
			return _components.Where(c => !c._destroyed && type.IsInstanceOfType(c)).ToArray();
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(this, type, includeInactive, list);
			return list.ToArray();
		}
		static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			list.AddRange(go.GetComponents(type));
			foreach (Transform child in go.transform._children.ToArray())
				CollectInChildren(child.gameObject, type, includeInactive, list);
		}
		public T GetComponentInParent<T>() { return GetComponentsInParent<T>().FirstOrDefault(); }
		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			for (Transform t = transform; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy)
					list.AddRange(t.gameObject.GetComponents<T>());
			return list.ToArray();
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in _components.ToArray())
				if (c is MonoBehaviour && !c._destroyed)
					received |= EngineHost.Invoke(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		/// <summary>
		/// options is only passed down and never acted on: each object is sent its message with
		/// DontRequireReceiver, so no error is logged when nothing receives it. Unity logs one
		/// under RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in transform._children.ToArray())
				child.gameObject.BroadcastMessage(methodName, value, options);
		}


		/// <summary>Finds an active object by name, or by a path such as "/Root/Child".</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject root in EngineHost.Roots())
				{
					if (root.name != parts[0] || !root.activeInHierarchy) continue;
					if (parts.Length == 1) return root;
					Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return EngineHost.AllGameObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject _gameObject;
		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject == null ? null : _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			_gameObject.SendMessage(methodName, value, options);
		}
		public void SendMessage(string methodName, SendMessageOptions options) { _gameObject.SendMessage(methodName, null, options); }

		/// <summary>Engine-side hooks of built-in components: enable, start and per-frame work.</summary>
		internal virtual void EngineEnable() { }
		internal virtual void EngineTick(float dt) { }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (_gameObject != null && _gameObject.activeInHierarchy && !_destroyed) EngineHost.EnabledChanged(this, value);
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName);
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return EngineHost.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(Coroutine routine) { EngineHost.StopCoroutines(this, c => c == routine); }
		public void StopAllCoroutines() { EngineHost.StopCoroutines(this, c => true); }


		public static void print(object message) { Debug.Log(message); }
	}
}

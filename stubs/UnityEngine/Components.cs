// Stand-in for the engine's built-in components (UnityEngine): cameras map screen to world, renderers
// and colliders have bounds from their mesh and transform, animations and audio sources play for
// their clip's length over the stepped clock. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor = Color.black;
		public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0, 0, 1, 1);
		public int renderCount { get; private set; }

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				return EngineHost.AllGameObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }
		public static int allCamerasCount { get { return allCameras.Length; } }
		[NonSerialized] float? _aspect;
		/// <summary>Width over height of the view, unless set.</summary>
		public float aspect { get { return _aspect ?? (float)pixelWidth / pixelHeight; } set { _aspect = value; } }
		public void ResetAspect() { _aspect = null; }
		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public Rect pixelRect { get { return new Rect(0, 0, pixelWidth, pixelHeight); } }

		float HalfHeight(float distance)
		{
			return orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight(v.z), w = h * aspect;
			Transform t = transform;
			return t.position + t.right * ((v.x - 0.5f) * 2f * w) + t.up * ((v.y - 0.5f) * 2f * h) + t.forward * v.z;
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Transform t = transform;
			Vector3 d = p - t.position;
			float z = Vector3.Dot(d, t.forward);
			float h = HalfHeight(z), w = h * aspect;
			return new Vector3(Vector3.Dot(d, t.right) / (2f * w) + 0.5f, Vector3.Dot(d, t.up) / (2f * h) + 0.5f, z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane + 1f));
			return new Ray(near, far - near);
		}
		public Ray ViewportPointToRay(Vector3 v) { return ScreenPointToRay(ViewportToScreenPoint(v)); }
		/// <summary>Draws nothing; counts the request.</summary>
		public void Render() { renderCount++; }
	}

	public struct Ray
	{
		public Vector3 origin;
		Vector3 _direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; _direction = direction.normalized; }
		public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }
		public Vector3 GetPoint(float d) { return origin + _direction * d; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		/// <summary>The nearest enabled collider along the ray, tested against its world bounds.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity)
		{
			hit = new RaycastHit();
			float best = maxDistance;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				float d;
				if (!c.enabled || !IntersectRay(c.bounds, ray, out d) || d > best) continue;
				best = d;
				hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
			}
			return hit.collider != null;
		}
		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity) { RaycastHit h; return Raycast(ray, out h, maxDistance); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				float d;
				if (c.enabled && IntersectRay(c.bounds, ray, out d) && d <= maxDistance)
					hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		static bool IntersectRay(Bounds b, Ray r, out float dist)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float o = r.origin[i], d = r.direction[i], mn = b.min[i], mx = b.max[i];
				if (Mathf.Abs(d) < 1E-8f)
				{
					if (o < mn || o > mx) { dist = 0f; return false; }
					continue;
				}
				float t1 = (mn - o) / d, t2 = (mx - o) / d;
				tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
				tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
			}
			dist = Mathf.Max(tmin, 0f);
			return tmax >= tmin && tmax >= 0f;
		}

		static readonly HashSet<long> _touching = new HashSet<long>();

		/// <summary>
		/// Trigger contacts: when two enabled colliders start or stop overlapping and one of them is a
		/// trigger, each object is sent OnTriggerEnter or OnTriggerExit with the other collider.
		/// </summary>
		internal static void StepTriggers()
		{
			Collider[] all = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds)) continue;
					long key = Key(a, b);
					now.Add(key);
					if (_touching.Contains(key)) continue;
					a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
				}
			foreach (long key in _touching)
			{
				if (now.Contains(key)) continue;
				Collider a = all.FirstOrDefault(c => c.GetInstanceID() == (int)(key >> 32)), b = all.FirstOrDefault(c => c.GetInstanceID() == (int)key);
				if (a != null && b != null)
				{
					a.gameObject.SendMessage("OnTriggerExit", b, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnTriggerExit", a, SendMessageOptions.DontRequireReceiver);
				}
			}
			_touching.Clear();
			_touching.UnionWith(now);
		}
		static long Key(Collider a, Collider b)
		{
			int x = Math.Min(a.GetInstanceID(), b.GetInstanceID()), y = Math.Max(a.GetInstanceID(), b.GetInstanceID());
			return ((long)x << 32) | (uint)y;
		}
		internal static void Reset() { _touching.Clear(); }

		internal static Collider ColliderAtScreenPoint(Vector3 screen)
		{
			Camera cam = Camera.main;
			if (cam == null) return null;
			RaycastHit hit;
			return Raycast(cam.ScreenPointToRay(screen), out hit) ? hit.collider : null;
		}
	}

	public class Collider : Component
	{
		[SerializeField] bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal static Bounds WorldBounds(Transform t, Bounds local)
		{
			Vector3 mn = local.min, mx = local.max;
			Bounds b = new Bounds(t.TransformPoint(mn), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z)));
			return b;
		}
		public Vector3 ClosestPoint(Vector3 p) { return bounds.ClosestPoint(p); }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return WorldBounds(transform, new Bounds(center, size)); } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public override Bounds bounds { get { return WorldBounds(transform, new Bounds(center, Vector3.one * radius * 2f)); } }
	}
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool convex;
		public override Bounds bounds { get { return sharedMesh == null ? base.bounds : WorldBounds(transform, sharedMesh.bounds); } }
	}

	public class TrailRenderer : Renderer
	{
		public float startWidth = 1f;
		public float endWidth = 1f;
		public float time = 5f;
	}

	/// <summary>Emits nothing; it keeps whether it plays.</summary>
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
	}
	public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
	public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public bool isKinematic;
		public RigidbodyType2D bodyType;
		public void AddForce(Vector2 force) { velocity += force; }
	}

	public class Renderer : Component
	{
		[SerializeField] bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public Material[] sharedMaterials = new Material[0];
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public int sortingLayerID;
		public bool receiveShadows = true;
		public bool isVisible { get { return _enabled && gameObject.activeInHierarchy; } }
		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}
		/// <summary>The renderer's own copy of its first material, made on first use.</summary>
		public Material material
		{
			get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
			set { sharedMaterial = value; }
		}
		[NonSerialized] bool _instanced;
		public Material[] materials
		{
			get
			{
				if (!_instanced)
				{
					sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray();
					_instanced = true;
				}
				return sharedMaterials;
			}
			set { sharedMaterials = value; _instanced = true; }
		}
		protected virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.zero); }
		/// <summary>World bounds from the mesh (or sprite) and the transform.</summary>
		public Bounds bounds { get { return Collider.WorldBounds(transform, LocalBounds()); } }
	}
	public class MeshRenderer : Renderer
	{
		protected override Bounds LocalBounds()
		{
			MeshFilter f = GetComponent<MeshFilter>();
			return f != null && f.sharedMesh != null ? f.sharedMesh.bounds : base.LocalBounds();
		}
	}
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		protected override Bounds LocalBounds() { return sharedMesh != null ? sharedMesh.bounds : base.LocalBounds(); }
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
		protected override Bounds LocalBounds() { return sprite != null ? sprite.bounds : base.LocalBounds(); }
	}
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>The filter's own copy of its mesh, made on first use.</summary>
		public Mesh mesh
		{
			get
			{
				if (sharedMesh != null && !_instanced) { sharedMesh = Object.Instantiate(sharedMesh); _instanced = true; }
				return sharedMesh;
			}
			set { sharedMesh = value; _instanced = true; }
		}
		[NonSerialized] bool _instanced;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public int fontSize;
		public float characterSize = 1f;
		public TextAnchor anchor;
		public TextAlignment alignment;
	}
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }

	// --- animation ---

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationClip : Object
	{
		/// <summary>Length in seconds; the asset fixes it.</summary>
		public float length { get; set; }
		public float frameRate = 60f;
		public WrapMode wrapMode;
		public bool legacy = true;
		public bool empty { get { return length <= 0f; } }
		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class TrackedReference { }

	public class AnimationState : TrackedReference
	{
		public AnimationClip clip;
		public string name;
		public float speed = 1f;
		public float time;
		public float weight = 1f;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip == null ? 0f : clip.length; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		public float normalizedSpeed { get { return length > 0f ? speed / length : 0f; } set { speed = value * length; } }
	}

	/// <summary>Plays its clips for their length over the stepped clock.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		[SerializeField] AnimationClip _clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public bool animatePhysics;
		[SerializeField] List<AnimationState> _states = new List<AnimationState>();
		[NonSerialized] bool _autoPlayed;

		public AnimationClip clip
		{
			get { return _clip; }
			set
			{
				_clip = value;
				if (value != null) State(value.name, value);
				if (isActiveAndEnabled) EngineEnable();
			}
		}
		internal override void EngineEnable()
		{
			if (_autoPlayed || !playAutomatically || _clip == null) return;
			_autoPlayed = true;
			Play();
		}
		AnimationState State(string n, AnimationClip c)
		{
			AnimationState s = _states.FirstOrDefault(x => x.name == n);
			if (s == null && c != null) { s = new AnimationState { name = n, clip = c }; _states.Add(s); }
			return s;
		}
		public AnimationState this[string n] { get { return State(n, null); } }
		public void AddClip(AnimationClip c, string n) { AnimationState s = State(n, c); s.clip = c; }
		public void RemoveClip(string n) { _states.RemoveAll(s => s.name == n); }
		public AnimationClip GetClip(string n) { AnimationState s = State(n, null); return s == null ? null : s.clip; }
		public int GetClipCount() { return _states.Count; }
		public bool isPlaying { get { return _states.Any(s => s.enabled); } }
		public bool IsPlaying(string n) { AnimationState s = State(n, null); return s != null && s.enabled; }
		public bool Play() { return _clip != null && Play(_clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string n) { return Play(n, PlayMode.StopSameLayer); }
		public bool Play(string n, PlayMode mode)
		{
			AnimationState s = State(n, null);
			if (s == null || !gameObject.activeInHierarchy) return false;
			foreach (AnimationState o in _states) if (o != s) o.enabled = false;
			s.enabled = true;
			s.time = s.speed < 0f ? s.length : 0f;
			return true;
		}
		public void CrossFade(string n, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(n, mode); }
		public AnimationState PlayQueued(string n, QueueMode mode = QueueMode.CompleteOthers) { Play(n); return State(n, null); }
		public AnimationState CrossFadeQueued(string n, float fadeLength = 0.3f, QueueMode mode = QueueMode.CompleteOthers) { return PlayQueued(n, mode); }
		public void Blend(string n, float targetWeight = 1f, float fadeLength = 0.3f) { Play(n); }
		public void Stop() { foreach (AnimationState s in _states) { s.enabled = false; s.time = 0f; } }
		public void Stop(string n) { AnimationState s = State(n, null); if (s != null) { s.enabled = false; s.time = 0f; } }
		public void Rewind() { foreach (AnimationState s in _states) s.time = 0f; }
		public void Rewind(string n) { AnimationState s = State(n, null); if (s != null) s.time = 0f; }
		public void Sample() { }
		public IEnumerator GetEnumerator() { return _states.ToArray().GetEnumerator(); }

		internal override void EngineTick(float dt)
		{
			foreach (AnimationState s in _states)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : (wrapMode != WrapMode.Default ? wrapMode : (s.clip.wrapMode));
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) continue;
				if (s.time >= s.length && s.speed >= 0f || s.time <= 0f && s.speed < 0f)
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
		}
	}

	public struct AnimatorStateInfo
	{
		internal string _name;
		public float normalizedTime;
		public float length;
		public float speed;
		public bool loop;
		public bool IsName(string name) { return _name == name; }
		public int shortNameHash { get { return Animator.StringToHash(_name); } }
		public int fullPathHash { get { return Animator.StringToHash("Base Layer." + _name); } }
		public int nameHash { get { return fullPathHash; } }
		public bool IsTag(string tag) { return false; }
	}

	/// <summary>
	/// The state graph of an Animator, as the asset holds it: states with a length, each maybe going on
	/// to a next state when it ends, and transitions taken when a trigger is set.
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
		internal class State { public string name; public float length; public string next; }
		internal class Transition { public string from, trigger, to; }
		internal readonly List<State> states = new List<State>();
		internal readonly List<Transition> transitions = new List<Transition>();
		public void AddState(string name, float length, string next = null) { states.Add(new State { name = name, length = length, next = next }); }
		/// <summary>A transition on a trigger; from null means from any state.</summary>
		public void AddTransition(string from, string trigger, string to) { transitions.Add(new Transition { from = from, trigger = trigger, to = to }); }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		public bool applyRootMotion;
		[NonSerialized] readonly HashSet<string> _triggers = new HashSet<string>();
		[NonSerialized] readonly Dictionary<string, object> _params = new Dictionary<string, object>();
		[NonSerialized] string _state;
		[NonSerialized] float _time;

		public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }
		public void SetTrigger(string name) { _triggers.Add(name); }
		public void ResetTrigger(string name) { _triggers.Remove(name); }
		public void SetBool(string name, bool v) { _params[name] = v; }
		public bool GetBool(string name) { object v; return _params.TryGetValue(name, out v) && (bool)v; }
		public void SetFloat(string name, float v) { _params[name] = v; }
		public float GetFloat(string name) { object v; return _params.TryGetValue(name, out v) ? (float)v : 0f; }
		public void SetInteger(string name, int v) { _params[name] = v; }
		public int GetInteger(string name) { object v; return _params.TryGetValue(name, out v) ? (int)v : 0; }
		public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { Enter(stateName); }
		public void Rebind() { _state = null; _triggers.Clear(); }

		RuntimeAnimatorController.State Current()
		{
			if (runtimeAnimatorController == null) return null;
			if (_state == null && runtimeAnimatorController.states.Count > 0) Enter(runtimeAnimatorController.states[0].name);
			return runtimeAnimatorController.states.FirstOrDefault(s => s.name == _state);
		}
		void Enter(string name) { _state = name; _time = 0f; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			RuntimeAnimatorController.State s = Current();
			if (s == null) return new AnimatorStateInfo();
			return new AnimatorStateInfo { _name = s.name, length = s.length, speed = speed, normalizedTime = s.length > 0f ? _time / s.length : 1f };
		}

		internal override void EngineTick(float dt)
		{
			RuntimeAnimatorController.State s = Current();
			if (s == null) return;
			foreach (RuntimeAnimatorController.Transition t in runtimeAnimatorController.transitions)
			{
				if ((t.from == null || t.from == s.name) && _triggers.Remove(t.trigger) && t.to != s.name)
				{
					Enter(t.to);
					return;
				}
			}
			_time += dt * speed;
			if (s.next != null && _time >= s.length) Enter(s.next);
		}
	}

	// --- audio ---

	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	/// <summary>Plays its clip for the clip's length (divided by the pitch), or forever when looping.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float spatialBlend;
		public int priority = 128;
		public float panStereo;
		[NonSerialized] bool _playing;
		[NonSerialized] float _time;
		[NonSerialized] readonly List<float> _oneShots = new List<float>();
		public int playCount { get; private set; }

		public float time { get { return _time; } set { _time = value; } }
		public bool isPlaying { get { return _playing || _oneShots.Count > 0; } }
		internal override void EngineEnable() { if (playOnAwake && clip != null && !_playing) Play(); }
		public void Play() { if (clip == null) return; _playing = true; playCount++; }
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) { _oneShots.Add(c.length); playCount++; } }
		public void Stop() { _playing = false; _time = 0f; _oneShots.Clear(); }
		public void Pause() { _playing = false; }
		public void UnPause() { if (clip != null) _playing = true; }

		internal override void EngineTick(float dt)
		{
			for (int i = _oneShots.Count - 1; i >= 0; i--)
				if ((_oneShots[i] -= dt) <= 0f) _oneShots.RemoveAt(i);
			if (!_playing || clip == null) return;
			_time += dt * Mathf.Abs(pitch);
			if (_time < clip.length) return;
			if (loop) _time = clip.length > 0f ? _time % clip.length : 0f;
			else { _playing = false; _time = 0f; }
		}
	}

	// --- graphics data ---

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
		/// <summary>Every shader name is known: the stand-in draws nothing.</summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!_shaders.TryGetValue(name, out s)) _shaders[name] = s = new Shader { name = name };
			return s;
		}
		public static int PropertyToID(string name) { return name.GetHashCode(); }
	}

	public class Texture : Object
	{
		public int width, height;
		public TextureWrapMode wrapMode;
		public FilterMode filterMode;
	}
	public enum TextureWrapMode { Repeat, Clamp }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void Apply() { }
	}
	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth;
		public RenderTextureFormat format;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
		public bool Create() { return true; }
		public void Release() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public float pixelsPerUnit = 100f;
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
		}
	}

	/// <summary>A material keeps its shader and properties.</summary>
	public class Material : Object
	{
		public Shader shader;
		public int renderQueue = -1;
		[SerializeField] Dictionary<string, object> _props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name; renderQueue = source.renderQueue;
			_props = new Dictionary<string, object>(source._props);
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		T Get<T>(string key, T def) { object v; return _props.TryGetValue(key, out v) && v is T ? (T)v : def; }
		public bool HasProperty(string name) { return _props.ContainsKey(name) || name == "_Color" || name == "_MainTex"; }
		public Color GetColor(string n) { return Get(n, Color.white); }
		public void SetColor(string n, Color c) { _props[n] = c; }
		public float GetFloat(string n) { return Get(n, 0f); }
		public void SetFloat(string n, float v) { _props[n] = v; }
		public int GetInt(string n) { return Get(n, 0); }
		public void SetInt(string n, int v) { _props[n] = v; }
		public Vector4 GetVector(string n) { return Get(n, Vector4.zero); }
		public void SetVector(string n, Vector4 v) { _props[n] = v; }
		public Texture GetTexture(string n) { return Get<Texture>(n, null); }
		public void SetTexture(string n, Texture t) { _props[n] = t; }
		public Vector2 GetTextureOffset(string n) { return Get(n + "_ST_offset", Vector2.zero); }
		public void SetTextureOffset(string n, Vector2 v) { _props[n + "_ST_offset"] = v; }
		public Vector2 GetTextureScale(string n) { return Get(n + "_ST_scale", Vector2.one); }
		public void SetTextureScale(string n, Vector2 v) { _props[n + "_ST_scale"] = v; }
		public void EnableKeyword(string k) { _props["kw:" + k] = true; }
		public void DisableKeyword(string k) { _props.Remove("kw:" + k); }
		public bool IsKeywordEnabled(string k) { return _props.ContainsKey("kw:" + k); }
		public void CopyPropertiesFromMaterial(Material m) { _props = new Dictionary<string, object>(m._props); }
	}

	public struct BoneWeight
	{
		public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
		public float weight0, weight1, weight2, weight3;
	}

	/// <summary>Mesh data: vertices, triangles per submesh, uvs, colours, skinning and their bounds.</summary>
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv2 = new Vector2[0];
		public Vector3[] normals = new Vector3[0];
		public Vector4[] tangents = new Vector4[0];
		public Color[] colors = new Color[0];
		public Color32[] colors32 = new Color32[0];
		public Matrix4x4[] bindposes = new Matrix4x4[0];
		public BoneWeight[] boneWeights = new BoneWeight[0];
		List<int[]> _submeshes = new List<int[]> { new int[0] };
		Bounds? _bounds;
		public int vertexCount { get { return vertices.Length; } }
		public int subMeshCount
		{
			get { return _submeshes.Count; }
			set { while (_submeshes.Count < value) _submeshes.Add(new int[0]); if (value > 0 && _submeshes.Count > value) _submeshes.RemoveRange(value, _submeshes.Count - value); }
		}
		/// <summary>Every submesh's triangles, one after another; setting makes a single submesh.</summary>
		public int[] triangles
		{
			get { return _submeshes.SelectMany(t => t).ToArray(); }
			set { _submeshes = new List<int[]> { value ?? new int[0] }; }
		}
		public Bounds bounds
		{
			get { if (!_bounds.HasValue) RecalculateBounds(); return _bounds.Value; }
			set { _bounds = value; }
		}
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { _bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			_bounds = b;
		}
		public void RecalculateNormals() { normals = vertices.Select(v => Vector3.back).ToArray(); }
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; normals = new Vector3[0]; _bounds = null; }
		public void SetVertices(List<Vector3> v) { vertices = v.ToArray(); _bounds = null; }
		/// <summary>Indices must point at existing vertices, as the engine checks.</summary>
		public void SetTriangles(int[] t, int submesh)
		{
			if (t.Any(i => i < 0 || i >= vertices.Length)) throw new ArgumentException("Mesh.SetTriangles: an index is out of the vertex range");
			if (submesh >= _submeshes.Count) subMeshCount = submesh + 1;
			_submeshes[submesh] = t;
		}
		public void SetTriangles(List<int> t, int submesh) { SetTriangles(t.ToArray(), submesh); }
		public int[] GetTriangles(int submesh) { return _submeshes[submesh]; }
		public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uv = uvs.ToArray(); else uv2 = uvs.ToArray(); }
		public void MarkDynamic() { }
		public void UploadMeshData(bool markNoLongerReadable) { }
		internal static Mesh Cube()
		{
			Mesh m = new Mesh { name = "Cube" };
			List<Vector3> v = new List<Vector3>();
			for (int i = 0; i < 8; i++) v.Add(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
			m.vertices = v.ToArray();
			return m;
		}
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
		public static implicit operator Color32(Color c)
		{
			return new Color32((byte)Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.a) * 255f));
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		public int buildIndex;
		public string name { get { return EngineHost.SceneName(buildIndex); } }
		public bool isLoaded { get { return true; } }
		public bool IsValid() { return buildIndex >= 0; }
	}

	/// <summary>Loads a scene at the end of the frame, dropping the old scene's objects.</summary>
	public static class SceneManager
	{
		public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static int sceneCountInBuildSettings { get { return EngineHost.sceneNames.Count; } }
		public static Scene GetActiveScene() { return new Scene { buildIndex = EngineHost.loadedScene }; }
		public static void LoadScene(int index) { EngineHost.LoadScene(index); }
		public static void LoadScene(string name) { EngineHost.LoadScene(EngineHost.SceneIndex(name)); }
		public static void LoadScene(int index, LoadSceneMode mode) { LoadScene(index); }
		public static AsyncOperation LoadSceneAsync(int index) { LoadScene(index); return new AsyncOperation { isDone = true }; }
		public static AsyncOperation LoadSceneAsync(string name) { LoadScene(name); return new AsyncOperation { isDone = true }; }
		internal static void RaiseLoaded(int index)
		{
			if (sceneLoaded != null) sceneLoaded(new Scene { buildIndex = index }, LoadSceneMode.Single);
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		readonly List<UnityAction> _listeners = new List<UnityAction>();
		public void AddListener(UnityAction a) { _listeners.Add(a); }
		public void RemoveListener(UnityAction a) { _listeners.Remove(a); }
		public void RemoveAllListeners() { _listeners.Clear(); }
		public void Invoke() { foreach (UnityAction a in _listeners.ToArray()) a(); }
	}
	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> a) { _listeners.Add(a); }
		public void RemoveListener(UnityAction<T0> a) { _listeners.Remove(a); }
		public void RemoveAllListeners() { _listeners.Clear(); }
		public void Invoke(T0 arg) { foreach (UnityAction<T0> a in _listeners.ToArray()) a(arg); }
	}
}

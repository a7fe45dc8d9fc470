// Stand-in for the engine's built-in components (UnityEngine): cameras map screen to world, renderers
// and colliders have bounds from their mesh and transform, animations and audio sources play for
// their clip's length over the stepped clock. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Color = 2, SolidColor = 2 }

	public class Camera : Behaviour
	{
		/// <summary>
		/// Cameras here start orthographic, while a new Unity camera starts in perspective.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public int cullingMask = -1;
		public Color backgroundColor = Color.black;
		public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
		public RenderTexture targetTexture;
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
		[NonSerialized] float? _aspect;
		/// <summary>Width over height of the view, unless set.</summary>
		public float aspect { get { return _aspect ?? (float)pixelWidth / pixelHeight; } set { _aspect = value; } }
		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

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
	}

	public static class Physics
	{

		/// <summary>The nearest enabled collider along the ray, tested against its world bounds.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity)
		{
			// Only each collider's axis-aligned world bounds are tested, while Unity tests the
			// collider's real shape. A ray that starts inside those bounds hits at distance 0,
			// while Unity reports no hit for a collider that holds the ray's origin.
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
			// No Rigidbody is needed here, while Unity sends trigger messages only when one of the
			// pair has one. OnTriggerStay is never sent here, while Unity sends it on each physics
			// step for as long as the pair overlaps.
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
	}
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return WorldBounds(transform, new Bounds(center, size)); } }
	}
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public override Bounds bounds { get { return sharedMesh == null ? base.bounds : WorldBounds(transform, sharedMesh.bounds); } }
	}

	public class TrailRenderer : Renderer
	{
		public float startWidth = 1f;
	}

	/// <summary>Emits nothing; it keeps whether it plays.</summary>
	public class ParticleSystem : Component { }

	public class Collider2D : Behaviour { }
	public class CircleCollider2D : Collider2D { }
	public class Rigidbody2D : Component { }

	public class Renderer : Component
	{
		[SerializeField] bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public Material[] sharedMaterials = new Material[0];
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
	}

	// --- animation ---

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0 }

	public class AnimationClip : Object
	{
		/// <summary>Length in seconds; the asset fixes it.</summary>
		public float length { get; set; }
		public WrapMode wrapMode;
		public AnimationClip() { }
		/// <summary>
		/// The clip's length is set directly here, while Unity's AnimationClip.length is read-only
		/// and Unity has no such constructor.
		/// </summary>
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class TrackedReference { }

	public class AnimationState : TrackedReference
	{
		public AnimationClip clip;
		public string name;
		public float speed = 1f;
		public float time;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip == null ? 0f : clip.length; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
	}

	/// <summary>Plays its clips for their length over the stepped clock.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		[SerializeField] AnimationClip _clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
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
		public bool isPlaying { get { return _states.Any(s => s.enabled); } }
		public bool IsPlaying(string n) { AnimationState s = State(n, null); return s != null && s.enabled; }
		public bool Play() { return _clip != null && Play(_clip.name); }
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
		public void Stop() { foreach (AnimationState s in _states) { s.enabled = false; s.time = 0f; } }
		public void Stop(string n) { AnimationState s = State(n, null); if (s != null) { s.enabled = false; s.time = 0f; } }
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
		public bool IsName(string name) { return _name == name; }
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
		/// <summary>
		/// AddState and AddTransition exist only in this stub. Unity's RuntimeAnimatorController
		/// cannot be edited at runtime, and its states and transitions come from an asset built in
		/// the editor.
		/// </summary>
		public void AddState(string name, float length, string next = null) { states.Add(new State { name = name, length = length, next = next }); }
		/// <summary>A transition on a trigger; from null means from any state.</summary>
		public void AddTransition(string from, string trigger, string to) { transitions.Add(new Transition { from = from, trigger = trigger, to = to }); }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		[NonSerialized] readonly HashSet<string> _triggers = new HashSet<string>();
		[NonSerialized] string _state;
		[NonSerialized] float _time;

		public void SetTrigger(string name) { _triggers.Add(name); }

		RuntimeAnimatorController.State Current()
		{
			if (runtimeAnimatorController == null) return null;
			if (_state == null && runtimeAnimatorController.states.Count > 0) Enter(runtimeAnimatorController.states[0].name);
			return runtimeAnimatorController.states.FirstOrDefault(s => s.name == _state);
		}
		void Enter(string name) { _state = name; _time = 0f; }

		/// <summary>
		/// The layer argument is ignored here because there is a single state graph, while Unity
		/// keeps a current state for each layer.
		/// </summary>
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
					// The state changes at once here, while a Unity transition normally blends
					// over a duration and may wait for an exit time.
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
			// The stream argument is ignored, and the clip keeps only its counts, with no sample
			// data.
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}

	/// <summary>Plays its clip for the clip's length (divided by the pitch), or forever when looping.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		[NonSerialized] bool _playing;
		[NonSerialized] float _time;
		public int playCount { get; private set; }

		public float time { get { return _time; } set { _time = value; } }
		public bool isPlaying { get { return _playing; } }
		internal override void EngineEnable() { if (playOnAwake && clip != null && !_playing) Play(); }
		/// <summary>
		/// Play keeps the current time when the source is already playing, while Unity's Play
		/// starts the clip again from the beginning.
		/// </summary>
		public void Play() { if (clip == null) return; _playing = true; playCount++; }
		public void Stop() { _playing = false; _time = 0f; }

		internal override void EngineTick(float dt)
		{
			if (!_playing || clip == null) return;
			// Negative pitch still moves time forward here, while Unity plays the clip backwards.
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
			// Unity returns null for a shader name it cannot find. Here any name gets a shader,
			// which is made once and then reused.
			if (!_shaders.TryGetValue(name, out s)) _shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}
	public enum RenderTextureFormat { Default = 7 }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public class RenderTexture : Texture
	{
		public int depth;
		public RenderTextureFormat format;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
		public bool Create() { return true; }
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
		T Get<T>(string key, T def) { object v; return _props.TryGetValue(key, out v) && v is T ? (T)v : def; }
		/// <summary>
		/// Unity answers from the shader's declared properties. Here a name counts only if it has
		/// been set, or if it is _Color or _MainTex.
		/// </summary>
		public bool HasProperty(string name) { return _props.ContainsKey(name) || name == "_Color" || name == "_MainTex"; }
		public Color GetColor(string n) { return Get(n, Color.white); }
		public void SetColor(string n, Color c) { _props[n] = c; }
		public void SetFloat(string n, float v) { _props[n] = v; }
		public Vector4 GetVector(string n) { return Get(n, Vector4.zero); }
		public void SetVector(string n, Vector4 v) { _props[n] = v; }
		public Texture GetTexture(string n) { return Get<Texture>(n, null); }
		public void SetTexture(string n, Texture t) { _props[n] = t; }
		/// <summary>
		/// The offset is kept under its own key, so SetVector on _MainTex_ST does not change it,
		/// while Unity reads the offset from the last two components of that vector.
		/// </summary>
		public Vector2 GetTextureOffset(string n) { return Get(n + "_ST_offset", Vector2.zero); }
		public void SetTextureOffset(string n, Vector2 v) { _props[n + "_ST_offset"] = v; }
	}

	public struct BoneWeight
	{
		public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
		public float weight0, weight1, weight2, weight3;
	}

	/// <summary>Mesh data: vertices, triangles per submesh, uvs, colours, skinning and their bounds.</summary>
	public class Mesh : Object
	{
		/// <summary>
		/// These arrays are plain fields, so editing an element changes the mesh itself, while
		/// Unity's getters return copies.
		/// </summary>
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv2 = new Vector2[0];
		public Vector3[] normals = new Vector3[0];
		public Color[] colors = new Color[0];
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
			// Here there is no index check and the bounds are not refreshed, so bounds cached by
			// an earlier read stay as they were. Unity rejects triangles that point past the
			// vertices and recalculates the bounds when triangles are assigned.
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
		/// <summary>
		/// Every normal is set to Vector3.back here, while Unity computes normals from the
		/// triangles.
		/// </summary>
		public void RecalculateNormals() { normals = vertices.Select(v => Vector3.back).ToArray(); }
		/// <summary>Indices must point at existing vertices, as the engine checks.</summary>
		public void SetTriangles(int[] t, int submesh)
		{
			if (t.Any(i => i < 0 || i >= vertices.Length)) throw new ArgumentException("Mesh.SetTriangles: an index is out of the vertex range");
			if (submesh >= _submeshes.Count) subMeshCount = submesh + 1;
			_submeshes[submesh] = t;
		}
	}

}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0 }

	public struct Scene
	{
		public int buildIndex;
	}

	/// <summary>Loads a scene at the end of the frame, dropping the old scene's objects.</summary>
	public static class SceneManager
	{
		public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static void LoadScene(int index) { EngineHost.LoadScene(index); }
		/// <summary>
		/// The returned operation is already done here, while Unity's asynchronous load finishes
		/// over later frames.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(int index) { LoadScene(index); return new AsyncOperation { isDone = true }; }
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

}

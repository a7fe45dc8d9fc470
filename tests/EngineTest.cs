using System;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh engine: no objects, assets, prefs, listeners or timers.
/// </summary>
public abstract class EngineTest : IDisposable
{
	/// <summary>Every plain-HTTP request of the game goes to this local server, serving an empty folder.</summary>
	static readonly FileStorageServer.StorageServer DefaultStorage =
		new FileStorageServer.StorageServer(System.IO.Directory.CreateTempSubdirectory("storage").FullName);

	protected EngineTest()
	{
		DefaultStorage.UseAsProxy();
		EngineHost.Reset();
		UnityEngine.Random.InitState(1);
		Messenger.eventTable.Clear();
		FsmVariables.GlobalVariables.variables.Clear();
		Billing.AppStoreBilling.Reset();
		UnityEngine.Analytics.Analytics.events.Clear();
		MageMeSys.UtilsProxy.installedApps.Clear();
		Application.platform = RuntimePlatform.Android;
	}

	/// <summary>An FSM on the owner that runs the actions in its first state, then goes to "Done".</summary>
	protected static PlayMakerFSM Fsm(GameObject owner, params FsmStateAction[] actions)
	{
		PlayMakerFSM fsm = owner.AddComponent<PlayMakerFSM>();
		fsm.Fsm.AddState("Run", actions);
		fsm.Fsm.AddState("Done");
		fsm.Fsm.AddTransition("Run", "FINISHED", "Done");
		return fsm;
	}

	/// <summary>An FSM that runs the action in "Run" and goes to a state named after each event.</summary>
	protected static PlayMakerFSM Watch(GameObject owner, FsmStateAction action, params string[] events)
	{
		PlayMakerFSM fsm = owner.AddComponent<PlayMakerFSM>();
		fsm.Fsm.AddState("Run", action);
		foreach (string e in events) {
			fsm.Fsm.AddState(e);
			fsm.Fsm.AddTransition("Run", e, e);
		}
		return fsm;
	}

	/// <summary>Runs the actions as one FSM state for a frame.</summary>
	protected static PlayMakerFSM Run(params FsmStateAction[] actions)
	{
		PlayMakerFSM fsm = Fsm(new GameObject("Owner"), actions);
		EngineHost.Step();
		return fsm;
	}

	protected static void Language(MageAppUILang lang) { AppState.instance.currentLang = lang; }

	public virtual void Dispose() { EngineHost.Reset(); }

	/// <summary>An orthographic main camera at z = -10 looking along +z, 5 units half-height.</summary>
	protected static Camera MainCamera()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 0, -10);
		return go.AddComponent<Camera>();
	}

	/// <summary>Taps the object's collider through the pointer, and lets two frames pass.</summary>
	protected static void Tap(GameObject go)
	{
		Input.Tap(Camera.main.WorldToScreenPoint(go.GetComponent<Collider>().bounds.center));
		EngineHost.Step();
		EngineHost.Step();
	}

	/// <summary>
	/// A prefab: kept under an inactive root, as the asset database keeps it out of the scene, and
	/// registered under its Resources path when one is given.
	/// </summary>
	protected static GameObject Asset(GameObject prefab, string path = null)
	{
		GameObject root = _assetRoot != null ? _assetRoot : AssetRoot();
		prefab.transform.SetParent(root.transform, false);
		if (path != null) EngineHost.RegisterAsset(path, prefab);
		return prefab;
	}

	static GameObject AssetRoot()
	{
		GameObject root = new GameObject("AssetDatabase");
		root.SetActive(false);
		_assetRoot = root;
		return root;
	}
	static GameObject _assetRoot;

	/// <summary>A child object with a renderer of the given size.</summary>
	protected static GameObject Box(string name, Transform parent, Vector3 size)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { size * -0.5f, size * 0.5f } };
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
		return go;
	}

	/// <summary>Floats equal within 1e-4, for sequences.</summary>
	protected class FloatEq : System.Collections.Generic.IEqualityComparer<float>
	{
		public bool Equals(float a, float b) { return System.Math.Abs(a - b) < 1e-4; }
		public int GetHashCode(float f) { return 0; }
	}

	/// <summary>Equal within the engine's vector tolerance.</summary>
	protected static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-3f, "Expected " + expected + ", got " + actual);
	}

	protected static AudioClip Clip(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
	}

	/// <summary>Sets the static fields of the types back to their defaults, as in a new process.</summary>
	protected static void ResetStatics(params Type[] types)
	{
		foreach (Type t in types)
			foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
				if (!f.IsInitOnly && !f.IsLiteral)
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
	}
}

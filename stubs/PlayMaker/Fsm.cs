// Stand-in for PlayMaker's runtime (HutongGames.PlayMaker): FSMs of states with actions and
// transitions, events, variables, templates and the PlayMakerFSM component that steps its FSM each
// frame. The FSM graph itself is the host's part: it adds states, actions, transitions and
// variables, as an FSM asset would hold them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	[Serializable]
	public class FsmEvent
	{
		static readonly Dictionary<string, FsmEvent> _events = new Dictionary<string, FsmEvent>();
		public string Name;
		public FsmEvent() { }
		public FsmEvent(string name) { Name = name; }
		public static FsmEvent GetFsmEvent(string name)
		{
			FsmEvent e;
			if (!_events.TryGetValue(name, out e)) _events[name] = e = new FsmEvent(name);
			return e;
		}
		public static FsmEvent Finished { get { return GetFsmEvent("FINISHED"); } }
		public override string ToString() { return Name; }
	}

	public enum OwnerDefaultOption { UseOwner, SpecifyGameObject }

	[Serializable]
	public class FsmOwnerDefault
	{
		public OwnerDefaultOption OwnerOption;
		public FsmGameObject GameObject = new FsmGameObject();
		public FsmOwnerDefault() { }
		/// <summary>A specified object (the host's shorthand for an FSM asset's setting).</summary>
		public FsmOwnerDefault(UnityEngine.GameObject go) { OwnerOption = OwnerDefaultOption.SpecifyGameObject; GameObject = go; }
	}

	[Serializable]
	public class FsmEventTarget
	{
		/// <summary>
		/// This stub has four targets. PlayMaker's EventTarget also has BroadcastAll, HostFSM and
		/// SubFSMs, so code that uses those will not build against it.
		/// </summary>
		public enum EventTarget { Self, GameObject, GameObjectFSM, FSMComponent }
		public EventTarget target;
		public FsmBool excludeSelf = false;
		public FsmOwnerDefault gameObject = new FsmOwnerDefault();
		public FsmString fsmName = "";
		public FsmBool sendToChildren = false;
		public PlayMakerFSM fsmComponent;
	}

	[Serializable]
	public class FsmTransition
	{
		public string EventName;
		public string ToState;
	}

	[Serializable]
	public class FsmState
	{
		public string Name;
		public List<FsmStateAction> actions = new List<FsmStateAction>();
		public List<FsmTransition> transitions = new List<FsmTransition>();
		[NonSerialized] public Fsm Fsm;
	}

	/// <summary>A state machine: states, global transitions, variables and the active state.</summary>
	[Serializable]
	public class Fsm
	{
		public string Name = "FSM";
		public List<FsmState> states = new List<FsmState>();
		public List<FsmTransition> globalTransitions = new List<FsmTransition>();
		public string StartState;
		public FsmVariables Variables = new FsmVariables();
		[NonSerialized] public PlayMakerFSM Owner;
		[NonSerialized] FsmState _active;
		[NonSerialized] string _pendingEvent;
		[NonSerialized] bool _inActions;
		[NonSerialized] bool _started;

		public UnityEngine.GameObject GameObject { get { return Owner == null ? null : Owner.gameObject; } }
		public string ActiveStateName { get { return _active == null ? "" : _active.Name; } }
		public bool Started { get { return _started; } }

		// --- the host's side: building the graph ---
		public FsmState AddState(string name, params FsmStateAction[] actions)
		{
			FsmState s = new FsmState { Name = name, actions = actions.ToList() };
			states.Add(s);
			if (StartState == null) StartState = name;
			return s;
		}
		public void AddTransition(string from, string eventName, string to)
		{
			FsmTransition t = new FsmTransition { EventName = eventName, ToState = to };
			if (from == null) globalTransitions.Add(t);
			else GetState(from).transitions.Add(t);
		}
		public FsmState GetState(string name) { return states.FirstOrDefault(s => s.Name == name); }

		internal void Init(PlayMakerFSM owner)
		{
			Owner = owner;
			foreach (FsmState s in states)
			{
				s.Fsm = this;
				foreach (FsmStateAction a in s.actions) a.Init(s);
			}
		}

		public void Start()
		{
			if (_started) return;
			_started = true;
			if (StartState != null) SwitchState(GetState(StartState));
		}

		public void Stop()
		{
			if (_active != null) foreach (FsmStateAction a in _active.actions) a.OnExit();
			_active = null;
			_started = false;
		}

		public void Update()
		{
			if (_active == null) return;
			FsmState state = _active;
			_inActions = true;
			foreach (FsmStateAction a in state.actions.ToArray())
			{
				if (a.Finished || !a.Enabled) continue;
				a.OnUpdate();
				if (_pendingEvent != null || _active != state) break;
			}
			_inActions = false;
			AfterActions(state);
		}

		public void LateUpdate()
		{
			if (_active == null) return;
			// Calls OnLateUpdate on every running action each frame. PlayMaker calls it only when
			// the FSM's HandleLateUpdate is set, which an action turns on in OnPreprocess.
			foreach (FsmStateAction a in _active.actions.ToArray())
				if (!a.Finished && a.Enabled) a.OnLateUpdate();
		}

		void AfterActions(FsmState state)
		{
			if (_pendingEvent != null)
			{
				string e = _pendingEvent;
				_pendingEvent = null;
				Transition(e);
			}
			else if (_active == state && state.actions.Count > 0 && state.actions.All(a => a.Finished || !a.Enabled))
				Transition(FsmEvent.Finished.Name);
		}

		void SwitchState(FsmState next)
		{
			if (next == null) return;
			if (_active != null) foreach (FsmStateAction a in _active.actions) if (a.Enabled) a.OnExit();
			_active = next;
			_inActions = true;
			foreach (FsmStateAction a in next.actions.ToArray())
			{
				a.Finished = false;
				if (!a.Enabled) continue;
				a.OnEnter();
				if (_pendingEvent != null || _active != next) break;
			}
			_inActions = false;
			if (_active == next) AfterActions(next);
		}

		void Transition(string eventName)
		{
			if (_active == null) return;
			FsmTransition t = _active.transitions.FirstOrDefault(x => x.EventName == eventName)
				?? globalTransitions.FirstOrDefault(x => x.EventName == eventName);
			if (t != null) SwitchState(GetState(t.ToState));
		}

		/// <summary>Sends an event to this FSM: the active state's transition (or a global one) is taken.</summary>
		public void Event(FsmEvent fsmEvent)
		{
			if (fsmEvent == null || string.IsNullOrEmpty(fsmEvent.Name)) return;
			Event(fsmEvent.Name);
		}
		public void Event(string eventName)
		{
			if (string.IsNullOrEmpty(eventName) || _active == null) return;
			if (_inActions) { if (_pendingEvent == null) _pendingEvent = eventName; return; }
			Transition(eventName);
		}
		public void Event(FsmEventTarget target, FsmEvent fsmEvent)
		{
			if (fsmEvent == null) return;
			Event(target, fsmEvent.Name);
		}
		public void Event(FsmEventTarget target, string eventName)
		{
			if (target == null) { Event(eventName); return; }
			List<PlayMakerFSM> fsms = new List<PlayMakerFSM>();
			UnityEngine.GameObject go;
			switch (target.target)
			{
				case FsmEventTarget.EventTarget.Self:
					Event(eventName);
					return;
				case FsmEventTarget.EventTarget.GameObject:
				case FsmEventTarget.EventTarget.GameObjectFSM:
					go = GetOwnerDefaultTarget(target.gameObject);
					if (go == null) return;
					fsms.AddRange(target.sendToChildren != null && target.sendToChildren.Value ? go.GetComponentsInChildren<PlayMakerFSM>() : go.GetComponents<PlayMakerFSM>());
					if (target.target == FsmEventTarget.EventTarget.GameObjectFSM)
						fsms = fsms.Where(f => f.FsmName == target.fsmName.Value).ToList();
					break;
				case FsmEventTarget.EventTarget.FSMComponent:
					if (target.fsmComponent != null) fsms.Add(target.fsmComponent);
					break;
				default:
					fsms.AddRange(PlayMakerFSM.FsmList);
					break;
			}
			foreach (PlayMakerFSM f in fsms)
				if (!(target.excludeSelf != null && target.excludeSelf.Value && f.Fsm == this)) f.Fsm.Event(eventName);
		}

		public UnityEngine.GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			if (ownerDefault == null) return null;
			return ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner ? GameObject : ownerDefault.GameObject.Value;
		}
	}

	/// <summary>An action in a state; the FSM calls OnEnter, OnUpdate and OnExit.</summary>
	[Serializable]
	public abstract class FsmStateAction
	{
		[NonSerialized] FsmState _state;
		public bool Enabled = true;
		public bool Finished { get; internal set; }
		public Fsm Fsm { get { return _state == null ? null : _state.Fsm; } }
		public UnityEngine.GameObject Owner { get { return Fsm == null ? null : Fsm.GameObject; } }

		internal void Init(FsmState state) { _state = state; }
		public virtual void Reset() { }
		public virtual void OnEnter() { }
		public virtual void OnUpdate() { }
		public virtual void OnLateUpdate() { }
		public virtual void OnExit() { }
		public void Finish() { Finished = true; }
		public void LogWarning(string text) { Debug.LogWarning(text); }
	}

	/// <summary>An FSM asset that PlayMakerFSM.SetFsmTemplate copies.</summary>
	public class FsmTemplate : ScriptableObject
	{
		public Fsm fsm = new Fsm();
	}
}

/// <summary>The component that runs an FSM on its GameObject.</summary>
public class PlayMakerFSM : MonoBehaviour
{
	[SerializeField] HutongGames.PlayMaker.Fsm fsm = new HutongGames.PlayMaker.Fsm();
	[SerializeField] HutongGames.PlayMaker.FsmTemplate fsmTemplate;
	static readonly List<PlayMakerFSM> _list = new List<PlayMakerFSM>();

	public static List<PlayMakerFSM> FsmList { get { return _list.Where(f => f != null && f.isActiveAndEnabled).ToList(); } }
	public HutongGames.PlayMaker.Fsm Fsm { get { return fsm; } }
	public string FsmName { get { return fsm.Name; } set { fsm.Name = value; } }
	public HutongGames.PlayMaker.FsmVariables FsmVariables { get { return fsm.Variables; } }
	public string ActiveStateName { get { return fsm.ActiveStateName; } }
	public HutongGames.PlayMaker.FsmTemplate FsmTemplate { get { return fsmTemplate; } }

	void Awake() { fsm.Init(this); }
	void OnEnable() { if (!_list.Contains(this)) _list.Add(this); }
	void OnDisable() { _list.Remove(this); }
	void OnDestroy() { _list.Remove(this); fsm.Stop(); }
	void Start() { fsm.Init(this); fsm.Start(); }
	void Update() { if (!fsm.Started) { fsm.Init(this); fsm.Start(); } else fsm.Update(); }
	void LateUpdate() { fsm.LateUpdate(); }

	/// <summary>Runs a copy of the template's FSM in place of this one.</summary>
	public void SetFsmTemplate(HutongGames.PlayMaker.FsmTemplate template)
	{
		fsm.Stop();
		fsmTemplate = template;
		fsm = template == null ? new HutongGames.PlayMaker.Fsm() : EngineCopy.Of(template.fsm);
		fsm.Init(this);
		if (isActiveAndEnabled && !fsm.Started) fsm.Start();
	}

	public void SendEvent(string eventName) { fsm.Event(eventName); }
	public static void BroadcastEvent(string eventName)
	{
		foreach (PlayMakerFSM f in FsmList) f.fsm.Event(eventName);
	}
}

/// <summary>Hands the object's mouse messages on to its FSMs as PlayMaker's MOUSE events.</summary>
public class PlayMakerMouseEvents : MonoBehaviour
{
	void OnMouseDown() { Send("MOUSE DOWN"); }
	void OnMouseUp() { Send("MOUSE UP"); }
	void OnMouseUpAsButton() { Send("MOUSE UP AS BUTTON"); }
	void Send(string eventName)
	{
		foreach (PlayMakerFSM f in GetComponents<PlayMakerFSM>()) if (f.enabled) f.SendEvent(eventName);
	}
}

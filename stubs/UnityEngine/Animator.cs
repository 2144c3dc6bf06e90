// Stand-in for the Unity engine: Animator (keeps its parameters; runs the states of a controller that has any), StateMachineBehaviour, legacy Animation, AnimationCurve and clips.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal int _shortNameHash;
		internal int _fullPathHash;
		internal float _normalizedTime;
		internal float _length;
		internal float _speed;

		public int shortNameHash { get { return _shortNameHash; } }
		public float length { get { return _length; } }
	}

	/// <summary>
	/// What a controller asset holds, as far as a state machine with behaviours needs it: its states (the first is the
	/// default one), each with its behaviours and transitions, and transitions from any state. A blank controller has none.
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
		public readonly List<AnimatorState> States = new List<AnimatorState>();
		public readonly List<AnimatorTransition> AnyStateTransitions = new List<AnimatorTransition>();

		public AnimatorState State(string name, params StateMachineBehaviour[] behaviours)
		{
			var state = new AnimatorState { name = name };
			state.behaviours.AddRange(behaviours);
			States.Add(state);
			return state;
		}
	}

	public class AnimatorState
	{
		public string name;
		/// <summary>An animation event of the state's clip: sent (SendMessage) to the animator's object when the state is entered.</summary>
		public string eventFunction;
		public object eventArgument;
		public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
		public readonly List<AnimatorTransition> transitions = new List<AnimatorTransition>();

		/// <summary>Adds a transition to destination, taken when trigger is set (null: when the state has run exitTime seconds).</summary>
		public AnimatorState To(string destination, string trigger, float exitTime = 0f)
		{
			transitions.Add(new AnimatorTransition { destination = destination, trigger = trigger, exitTime = exitTime });
			return this;
		}
	}

	/// <summary>Taken when its trigger is set (consuming it), its integer condition holds and its exit time has passed.</summary>
	public class AnimatorTransition
	{
		public string destination;
		public string trigger;
		public string intParameter;
		public int intValue;
		public float exitTime;
	}

	/// <summary>
	/// The Animator keeps the parameters set on it (triggers stay set until ResetTrigger or a transition takes them),
	/// the last state passed to Play, speed and time. GetBool on a trigger tells whether it is set. When its controller
	/// has states it runs them after each frame's Update: it enters the default state, calls the state's behaviours
	/// (OnStateEnter, OnStateUpdate each frame, OnStateExit) and takes the first transition whose conditions hold.
	/// </summary>
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		private readonly Dictionary<string, bool> _triggers = new Dictionary<string, bool>();
		private readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
		private readonly Dictionary<int, string> _names = new Dictionary<int, string>();
		[SerializeField] private RuntimeAnimatorController _controller;
		private string _state;
		private float _normalizedTime;
		private double _time;

		public float speed { get; set; } = 1f;

		/// <summary>Null unless set (the host or a test sets a blank one where a dialog waits for its animations).</summary>
		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return _controller; }
			set { _controller = value; }
		}

		public bool isInitialized
		{
			get { return gameObject != null && gameObject.activeInHierarchy; }
		}

		public static int StringToHash(string name)
		{
			// CRC32 of the name, as the engine's hashes are.
			uint crc = 0xFFFFFFFF;
			foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return (int)~crc;
		}

		private string Remember(string name)
		{
			_names[StringToHash(name)] = name;
			return name;
		}

		public void SetBool(string name, bool value) { _bools[Remember(name)] = value; }

		public void SetTrigger(string name) { _triggers[Remember(name)] = true; }
		public void ResetTrigger(string name) { _triggers[Remember(name)] = false; }

		public void SetInteger(string name, int value) { _ints[Remember(name)] = value; }

		public int GetInteger(string name)
		{
			int v;
			return _ints.TryGetValue(name, out v) ? v : 0;
		}

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			_state = Remember(stateName);
			if (!float.IsNegativeInfinity(normalizedTime)) _normalizedTime = normalizedTime;
			else _normalizedTime = 0f;
		}

		public void SetTime(double time)
		{
			_time = time;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			int h = _state == null ? 0 : StringToHash(_state);
			return new AnimatorStateInfo { _shortNameHash = h, _fullPathHash = h, _normalizedTime = _normalizedTime, _length = 1f, _speed = speed };
		}

		public bool IsInTransition(int layerIndex)
		{
			return false;
		}

		public void Update(float deltaTime)
		{
			var states = _controller == null ? null : _controller.States;
			if (states == null || states.Count == 0) return;
			var current = _state == null ? null : states.FirstOrDefault(x => x.name == _state);
			if (current == null)
			{
				Enter(states[0]);
				return;
			}
			_stateTime += deltaTime;
			var info = GetCurrentAnimatorStateInfo(0);
			foreach (var b in current.behaviours.ToArray()) Engine.CallMessage(b, "OnStateUpdate", this, info, 0);
			if (_state != current.name || gameObject == null) return;
			var transition = current.transitions.Concat(_controller.AnyStateTransitions).FirstOrDefault(Holds);
			if (transition == null) return;
			if (transition.trigger != null) _triggers[transition.trigger] = false;
			foreach (var b in current.behaviours.ToArray()) Engine.CallMessage(b, "OnStateExit", this, info, 0);
			Enter(states.First(x => x.name == transition.destination));
		}

		private float _stateTime;

		private bool Holds(AnimatorTransition t)
		{
			bool set;
			if (t.trigger != null && !(_triggers.TryGetValue(t.trigger, out set) && set)) return false;
			if (t.intParameter != null && GetInteger(t.intParameter) != t.intValue) return false;
			return _stateTime >= t.exitTime && (t.trigger != null || t.intParameter != null || t.exitTime > 0f);
		}

		private void Enter(AnimatorState state)
		{
			Play(state.name);
			_stateTime = 0f;
			var info = GetCurrentAnimatorStateInfo(0);
			foreach (var b in state.behaviours.ToArray()) Engine.CallMessage(b, "OnStateEnter", this, info, 0);
			if (state.eventFunction != null && gameObject != null) gameObject.SendMessage(state.eventFunction, state.eventArgument);
		}

		/// <summary>Runs the state machines of the active animators; the player loop calls it after Update.</summary>
		internal static void RunStateMachines(float deltaTime)
		{
			foreach (Animator a in Engine.FindObjects(typeof(Animator), false).ToArray())
			{
				if (!a._destroyed && a.isActiveAndEnabled && a._controller != null) a.Update(deltaTime * a.speed);
			}
		}
	}

	/// <summary>Its callbacks run as the Animator enters, stays in and leaves the controller state that holds it.</summary>
	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	/// <summary>Legacy Animation: Play/Rewind/Stop are recorded, nothing moves.</summary>
	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		/// <summary>Number of Play calls (not in Unity's API; for tests).</summary>
		public int PlayCount { get; private set; }

		public bool Play()
		{
			PlayCount++;
			return true;
		}

		public void Rewind()
		{
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return new object[0].GetEnumerator();
		}
	}

	[Serializable]
	public struct Keyframe
	{
		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}

		public float time { get; set; }
		public float value { get; set; }
	}

	/// <summary>Evaluates by linear interpolation between its keys (clamped at the ends); no keys gives 0.</summary>
	[Serializable]
	public class AnimationCurve
	{
		[SerializeField] private Keyframe[] _keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			_keys = keys == null ? new Keyframe[0] : keys.OrderBy(k => k.time).ToArray();
		}

		public AnimationCurve() : this(new Keyframe[0])
		{
		}

		public float Evaluate(float time)
		{
			if (_keys.Length == 0) return 0f;
			if (time <= _keys[0].time) return _keys[0].value;
			var last = _keys[_keys.Length - 1];
			if (time >= last.time) return last.value;
			for (int i = 1; i < _keys.Length; i++)
			{
				if (time <= _keys[i].time)
				{
					var a = _keys[i - 1];
					var b = _keys[i];
					float t = b.time == a.time ? 1f : (time - a.time) / (b.time - a.time);
					return a.value + (b.value - a.value) * t;
				}
			}
			return last.value;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}
	}
}

// Stand-in for the Unity engine: the player loop (frames, Time, engine messages, deferred Destroy, Instantiate) and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Drives the engine one frame at a time. The host (and tests) call RunFrame; nothing waits in real time.
	/// Order within a frame: Time advances, the keys typed since the last frame are read, one queued scene load is done,
	/// timed Destroys fall due, Start (for behaviours not yet started), FixedUpdate, Update, coroutines, LateUpdate, end-of-frame coroutines,
	/// then pending Destroys are carried out and one-frame Input states are cleared.
	/// </summary>
	public static class PlayerLoop
	{
		public static bool InFrame { get; private set; }

		/// <summary>Set by Application.Quit; the host should stop running frames.</summary>
		public static bool QuitRequested { get; internal set; }

		public static void RunFrame(float deltaTime)
		{
			if (InFrame) throw new InvalidOperationException("RunFrame called inside a frame");
			InFrame = true;
			Engine.EnterDepth();
			try
			{
				Time.Advance(deltaTime);
				Input.BeginFrame();
				WWW.PublishFinished();
				SceneManagerState.ProcessPendingLoad();
				Engine.FlushDestroys();
				Engine.ProcessTimedDestroys();
				Engine.FlushDestroys();
				Engine.RunStart();
				Engine.FlushDestroys();
				// FixedUpdate runs exactly once per frame here, unlike Unity, which runs it zero
				// or more times per frame to keep pace with its fixed timestep.
				Engine.RunPhase("FixedUpdate");
				Engine.FlushDestroys();
				Engine.RunPhase("Update");
				Engine.FlushDestroys();
				Animator.RunStateMachines(deltaTime);
				Engine.FlushDestroys();
				Coroutines.RunPhase(false);
				Engine.FlushDestroys();
				Engine.RunPhase("LateUpdate");
				Engine.FlushDestroys();
				Coroutines.RunPhase(true);
			}
			finally
			{
				Engine.ExitDepth();
				InFrame = false;
				Input.EndFrame();
			}
		}

		private static bool _quitSent;

		/// <summary>Sends OnApplicationQuit to the live behaviours and raises Application.quitting, once (until Reset).</summary>
		public static void SendApplicationQuit()
		{
			if (_quitSent) return;
			_quitSent = true;
			Engine.Broadcast("OnApplicationQuit");
			Application.RaiseQuitting();
		}

		/// <summary>
		/// Destroys every object (OnDisable/OnDestroy run), drops coroutines, queued scene loads, timed destroys,
		/// scene event handlers and Input state, and sets Time and scenes back to their start. For tests.
		/// </summary>
		public static void Reset()
		{
			Engine.DestroyEverything();
			Coroutines.Clear();
			SceneManagerState.Reset();
			SceneManager.ClearHandlers();
			Time.Reset();
			Input.Reset();
			Application.OpenedUrls.Clear();
			QuitRequested = false;
			_quitSent = false;
		}
	}

	/// <summary>Engine bookkeeping: live objects, messages, activation, destroy, instantiate.</summary>
	internal static class Engine
	{
		internal static readonly List<GameObject> _gameObjects = new List<GameObject>();
		internal static readonly List<GameObject> _roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		private static readonly List<Object> _pendingDestroy = new List<Object>();
		private static readonly List<KeyValuePair<Object, float>> _timedDestroy = new List<KeyValuePair<Object, float>>();
		private static readonly HashSet<Object> _destroying = new HashSet<Object>();
		private static readonly Dictionary<string, MethodInfo> _messageCache = new Dictionary<string, MethodInfo>();
		private static int _depth;
		private static bool _flushing;

		internal const int AssetScene = -2;

		// ---- depth / deferred destroy ----

		internal static void EnterDepth()
		{
			_depth++;
		}

		internal static void ExitDepth()
		{
			_depth--;
			if (_depth == 0) FlushDestroys();
		}

		internal static void RequestDestroy(Object obj)
		{
			if (_depth > 0)
			{
				if (!_pendingDestroy.Contains(obj)) _pendingDestroy.Add(obj);
			}
			else
			{
				DestroyNow(obj);
			}
		}

		internal static void ScheduleDestroy(Object obj, float at)
		{
			_timedDestroy.Add(new KeyValuePair<Object, float>(obj, at));
		}

		internal static void ProcessTimedDestroys()
		{
			var due = _timedDestroy.Where(p => p.Value <= Time.time).ToList();
			foreach (var p in due)
			{
				_timedDestroy.Remove(p);
				RequestDestroy(p.Key);
			}
		}

		internal static void FlushDestroys()
		{
			if (_flushing) return;
			_flushing = true;
			_depth++;
			try
			{
				while (_pendingDestroy.Count > 0)
				{
					var batch = _pendingDestroy.ToArray();
					_pendingDestroy.Clear();
					foreach (var o in batch) DestroyNow(o);
				}
			}
			finally
			{
				_depth--;
				_flushing = false;
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj._destroyed || _destroying.Contains(obj)) return;
			EnterDepth();
			try
			{
				if (obj is GameObject go) DestroyGameObject(go);
				else if (obj is Transform t) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead: " + t.name);
				else if (obj is Component c) DestroyComponent(c, true);
				else obj._destroyed = true;
			}
			finally
			{
				ExitDepth();
			}
		}

		private static void DestroyGameObject(GameObject go)
		{
			_destroying.Add(go);
			try
			{
				foreach (var child in go.transform._children.ToArray()) DestroyGameObject(child.gameObject);
				foreach (var c in go._components.ToArray()) DestroyComponent(c, false);
				var t = go.transform;
				if (t._parent != null) t._parent._children.Remove(t);
				_roots.Remove(go);
				_gameObjects.Remove(go);
				foreach (var c in go._components) c._destroyed = true;
				go._destroyed = true;
			}
			finally
			{
				_destroying.Remove(go);
			}
		}

		private static void DestroyComponent(Component c, bool removeFromList)
		{
			if (c._destroyed || _destroying.Contains(c)) return;
			_destroying.Add(c);
			try
			{
				if (c is MonoBehaviour mb)
				{
					if (mb._onEnableCalled)
					{
						mb._onEnableCalled = false;
						CallMessage(mb, "OnDisable");
					}
					Coroutines.StopAll(mb);
					if (mb._awoken) CallMessage(mb, "OnDestroy");
					_behaviours.Remove(mb);
				}
				c._destroyed = true;
				if (removeFromList && c._gameObject != null) c._gameObject._components.Remove(c);
			}
			finally
			{
				_destroying.Remove(c);
			}
		}

		internal static void DestroyEverything()
		{
			_pendingDestroy.Clear();
			_timedDestroy.Clear();
			EnterDepth();
			try
			{
				foreach (var go in _gameObjects.ToArray())
				{
					if (!go._destroyed && go.transform._parent == null) DestroyGameObject(go);
				}
			}
			finally
			{
				_depth--;
				_pendingDestroy.Clear();
			}
			_gameObjects.Clear();
			_roots.Clear();
			_behaviours.Clear();
		}

		// ---- registry ----

		internal static void RegisterGameObject(GameObject go)
		{
			_gameObjects.Add(go);
			_roots.Add(go);
			go._scene = SceneManagerState.ActiveHandle;
		}

		internal static IEnumerable<GameObject> LiveGameObjects()
		{
			return _gameObjects.Where(g => !g._destroyed && g.transform.root.gameObject._scene != AssetScene).ToArray();
		}

		internal static Component AttachComponent(GameObject go, Type type, bool withMessages)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				throw new ArgumentException("AddComponent: " + type + " is not a concrete Component type");
			}
			if (withMessages) AddRequiredComponents(go, type);
			var c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = go;
			go._components.Add(c);
			var mb = c as MonoBehaviour;
			if (mb != null)
			{
				_behaviours.Add(mb);
				if (withMessages && go.activeInHierarchy)
				{
					EnterDepth();
					try
					{
						Activate(mb);
					}
					finally
					{
						ExitDepth();
					}
				}
			}
			return c;
		}

		private static void AddRequiredComponents(GameObject go, Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
				{
					if (req == null || req.IsAbstract || req.IsInterface || !typeof(Component).IsAssignableFrom(req)) continue;
					if (go.GetComponent(req) == null) go.AddComponent(req);
				}
			}
		}

		// ---- activation ----

		private static bool Valid(MonoBehaviour mb)
		{
			return !mb._destroyed && mb._gameObject != null && !mb._gameObject._destroyed;
		}

		private static void Activate(MonoBehaviour mb)
		{
			if (!mb._awoken)
			{
				mb._awoken = true;
				CallMessage(mb, "Awake");
			}
			if (Valid(mb) && mb._enabled && !mb._onEnableCalled && mb._gameObject.activeInHierarchy)
			{
				mb._onEnableCalled = true;
				CallMessage(mb, "OnEnable");
			}
		}

		private static void Deactivate(MonoBehaviour mb)
		{
			if (mb._onEnableCalled)
			{
				mb._onEnableCalled = false;
				CallMessage(mb, "OnDisable");
			}
		}

		internal static void HierarchyActiveChanged(GameObject go, bool active)
		{
			EnterDepth();
			try
			{
				if (active) ActivateTree(go);
				else DeactivateTree(go);
			}
			finally
			{
				ExitDepth();
			}
		}

		private static void ActivateTree(GameObject go)
		{
			foreach (var c in go._components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				if (c is MonoBehaviour mb && Valid(mb) && ReferenceEquals(mb._gameObject, go)) Activate(mb);
			}
			foreach (var child in go.transform._children.ToArray())
			{
				if (child.gameObject._activeSelf && !child.gameObject._destroyed && go.activeInHierarchy) ActivateTree(child.gameObject);
			}
		}

		private static void DeactivateTree(GameObject go)
		{
			foreach (var c in go._components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb._destroyed)
				{
					Deactivate(mb);
					Coroutines.StopAll(mb);
				}
			}
			foreach (var child in go.transform._children.ToArray())
			{
				if (child.gameObject._activeSelf && !child.gameObject._destroyed) DeactivateTree(child.gameObject);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			var mb = b as MonoBehaviour;
			if (mb == null || !Valid(mb) || !mb._gameObject.activeInHierarchy) return;
			EnterDepth();
			try
			{
				if (mb._enabled) Activate(mb);
				else Deactivate(mb);
			}
			finally
			{
				ExitDepth();
			}
		}

		// ---- frame phases ----

		internal static void RunStart()
		{
			foreach (var mb in _behaviours.ToArray())
			{
				if (Valid(mb) && mb._awoken && !mb._started && mb.isActiveAndEnabled)
				{
					mb._started = true;
					CallMessage(mb, "Start");
				}
			}
		}

		internal static void RunPhase(string message)
		{
			foreach (var mb in _behaviours.ToArray())
			{
				if (!Valid(mb) || !mb._awoken || !mb.isActiveAndEnabled) continue;
				if (!mb._started)
				{
					mb._started = true;
					CallMessage(mb, "Start");
					if (!Valid(mb) || !mb.isActiveAndEnabled) continue;
				}
				if (FindMessage(mb.GetType(), message, 0) != null) CallMessage(mb, message);
			}
		}

		internal static void Broadcast(string message, params object[] args)
		{
			EnterDepth();
			try
			{
				foreach (var mb in _behaviours.ToArray())
				{
					if (Valid(mb) && mb._gameObject.activeInHierarchy) CallMessage(mb, message, args);
				}
			}
			finally
			{
				ExitDepth();
			}
		}

		// ---- messages ----

		private static bool IsEngineBase(Type t)
		{
			return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object)
				|| t == typeof(ScriptableObject) || t == typeof(StateMachineBehaviour) || t == typeof(object);
		}

		/// <summary>The most-derived declaration of an engine message, whatever its access modifier.</summary>
		internal static MethodInfo FindMessage(Type type, string name, int argc)
		{
			string key = type.AssemblyQualifiedName + "|" + name + "|" + argc;
			MethodInfo m;
			if (_messageCache.TryGetValue(key, out m)) return m;
			m = null;
			for (var t = type; t != null && !IsEngineBase(t); t = t.BaseType)
			{
				foreach (var candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (candidate.Name == name && !candidate.IsAbstract && !candidate.ContainsGenericParameters && candidate.GetParameters().Length == argc)
					{
						m = candidate;
						break;
					}
				}
				if (m != null) break;
			}
			_messageCache[key] = m;
			return m;
		}

		internal static void CallMessage(Object target, string name, params object[] args)
		{
			var m = FindMessage(target.GetType(), name, args == null ? 0 : args.Length);
			if (m == null) return;
			EnterDepth();
			try
			{
				m.Invoke(target, args == null || args.Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			finally
			{
				ExitDepth();
			}
		}

		// ---- find ----

		internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
		{
			foreach (var go in LiveGameObjects())
			{
				if (go._destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (var c in go._components.ToArray())
				{
					if (!c._destroyed && type.IsInstanceOfType(c)) yield return c;
				}
			}
		}

		internal static IEnumerable<Component> ComponentsInChildren(GameObject go, Type type, bool includeInactive)
		{
			if (go._destroyed) yield break;
			if (includeInactive || go.activeInHierarchy)
			{
				foreach (var c in go._components.ToArray())
				{
					if (!c._destroyed && type.IsInstanceOfType(c)) yield return c;
				}
			}
			foreach (var child in go.transform._children.ToArray())
			{
				foreach (var c in ComponentsInChildren(child.gameObject, type, includeInactive)) yield return c;
			}
		}

		internal static IEnumerable<Component> ComponentsInParent(GameObject go, Type type, bool includeInactive)
		{
			for (var t = go.transform; t != null; t = t._parent)
			{
				var g = t.gameObject;
				if (!includeInactive && !g.activeInHierarchy) continue;
				foreach (var c in g._components.ToArray())
				{
					if (!c._destroyed && type.IsInstanceOfType(c)) yield return c;
				}
			}
		}

		internal static GameObject FindGameObject(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				var path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				string rest = slash < 0 ? null : path.Substring(slash + 1);
				foreach (var root in _roots.ToArray())
				{
					if (root._destroyed || root._scene == AssetScene || root.name != rootName || !root.activeInHierarchy) continue;
					if (rest == null) return root;
					var found = root.transform.Find(rest);
					if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
				}
				return null;
			}
			return LiveGameObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}

		// ---- instantiate ----

		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if (ReferenceEquals(original, null) || original._destroyed)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
			if (ReferenceEquals(sourceGo, null))
			{
				return original.CloneAsset();
			}
			EnterDepth();
			try
			{
				var map = new Dictionary<Object, Object>();
				var clone = CloneTree(sourceGo, map);
				clone._name = sourceGo.name + "(Clone)";
				foreach (var pair in map.ToArray())
				{
					if (pair.Key is Component sc) CopySerializedFields(sc, pair.Value, map);
				}
				if (parent != null)
				{
					clone.transform.SetParentInternal(parent, worldPositionStays, false);
				}
				if (position.HasValue) clone.transform.position = position.Value;
				if (rotation.HasValue) clone.transform.rotation = rotation.Value;
				if (clone.activeInHierarchy) HierarchyActiveChanged(clone, true);
				return ReferenceEquals(original, sourceGo) ? clone : map[original];
			}
			finally
			{
				ExitDepth();
			}
		}

		private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(source.name, true);
			clone._activeSelf = source._activeSelf;
			clone._tag = source._tag;
			clone._layer = source._layer;
			map[source] = clone;
			map[source.transform] = clone.transform;
			foreach (var c in source._components)
			{
				if (c._destroyed || c is Transform) continue;
				var cc = AttachComponent(clone, c.GetType(), false);
				map[c] = cc;
			}
			foreach (var child in source.transform._children)
			{
				if (child.gameObject._destroyed) continue;
				var cchild = CloneTree(child.gameObject, map);
				cchild.transform.SetParentInternal(clone.transform, false, false);
			}
			return clone;
		}

		internal static void CopySerializedFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map, 0));
				}
			}
		}

		private static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		private static object Remap(object v, Dictionary<Object, Object> map, int level)
		{
			if (v == null) return null;
			if (v is Object o)
			{
				Object r;
				return map.TryGetValue(o, out r) ? r : o;
			}
			if (v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (level > 8) return v;
			if (v is Array arr)
			{
				var copy = (Array)arr.Clone();
				if (!arr.GetType().GetElementType().IsPrimitive)
				{
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map, level + 1), i);
				}
				return copy;
			}
			var vt = v.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(vt);
				foreach (var item in (IList)v) list.Add(Remap(item, map, level + 1));
				return list;
			}
			if (vt.IsClass && vt.IsDefined(typeof(SerializableAttribute), false) && vt.GetConstructor(Type.EmptyTypes) != null
				&& !typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(vt))
			{
				var copy = Activator.CreateInstance(vt);
				CopySerializedFields(v, copy, map);
				return copy;
			}
			if (v is UnityEngine.Events.UnityEventBase ev)
			{
				return ev.Clone(o => { Object r; return o != null && map.TryGetValue(o, out r) ? r : o; });
			}
			// Any other value, such as a Dictionary or a class without [Serializable], is passed
			// through as the same instance, so clone and original share it, unlike Unity, which
			// does not serialize such fields and leaves the clone with its own initial value.
			return v;
		}
	}

	public static class Time
	{
		/// <summary>
		/// Nothing here sets this away from 1, so deltaTime always equals unscaledDeltaTime, unlike
		/// Unity, where Time.timeScale can slow or stop game time.
		/// </summary>
		private static float _timeScale = 1f;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		private static float _levelLoadTime;

		internal static void Advance(float dt)
		{
			if (dt < 0) dt = 0;
			frameCount++;
			unscaledDeltaTime = dt;
			// deltaTime is not capped here, unlike Unity, which clamps it to
			// Time.maximumDeltaTime.
			deltaTime = dt * _timeScale;
			unscaledTime += dt;
			time += deltaTime;
			// realtimeSinceStartup is the sum of the steps passed to RunFrame, unlike Unity, where
			// it follows the real clock.
			realtimeSinceStartup += dt;
		}

		internal static void LevelLoaded()
		{
			_levelLoadTime = time;
		}

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0f;
			frameCount = 0;
			_timeScale = 1f;
			_levelLoadTime = 0f;
		}
	}

	// ---- coroutines ----

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal IEnumerator _root;
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal object _wait;
		internal int _readyFrame;
		internal float _resumeAt;
		internal bool _done;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;

		public WaitForSeconds(float seconds)
		{
			_seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>
	/// This stub's CustomYieldInstruction does not implement IEnumerator, unlike Unity's, which
	/// does.
	/// </summary>
	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> _predicate;

		public WaitUntil(Func<bool> predicate)
		{
			_predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return !_predicate(); }
		}
	}

	internal static class Coroutines
	{
		private static readonly List<Coroutine> _running = new List<Coroutine>();
		private static bool _endOfFramePhase;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { _owner = owner, _root = routine };
			c._stack.Push(routine);
			owner._coroutines.Add(c);
			_running.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(Coroutine c)
		{
			c._done = true;
			_running.Remove(c);
			if (c._owner != null) c._owner._coroutines.Remove(c);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (var c in owner._coroutines.ToArray()) Stop(c);
		}

		internal static void Clear()
		{
			foreach (var c in _running.ToArray()) Stop(c);
			_running.Clear();
		}

		private static void Step(Coroutine c)
		{
			Engine.EnterDepth();
			try
			{
				while (!c._done)
				{
					var top = c._stack.Peek();
					bool moved;
					try
					{
						moved = top.MoveNext();
					}
					catch (Exception e)
					{
						Debug.LogException(e);
						Stop(c);
						return;
					}
					if (c._done) return;
					if (!moved)
					{
						c._stack.Pop();
						if (c._stack.Count == 0)
						{
							Stop(c);
							return;
						}
						continue;
					}
					var y = top.Current;
					if (y is IEnumerator nested)
					{
						c._stack.Push(nested);
						continue;
					}
					SetWait(c, y);
					return;
				}
			}
			finally
			{
				Engine.ExitDepth();
			}
		}

		private static void SetWait(Coroutine c, object y)
		{
			c._wait = y;
			if (y is WaitForEndOfFrame)
			{
				c._readyFrame = PlayerLoop.InFrame && !_endOfFramePhase ? Time.frameCount : Time.frameCount + 1;
			}
			else
			{
				c._readyFrame = Time.frameCount + 1;
			}
			var wfs = y as WaitForSeconds;
			if (wfs != null) c._resumeAt = Time.time + wfs._seconds;
		}

		private static bool IsReady(Coroutine c)
		{
			var y = c._wait;
			if (y is Coroutine other) return other._done;
			if (Time.frameCount < c._readyFrame) return false;
			if (y == null) return true;
			if (y is WaitForSeconds) return Time.time >= c._resumeAt;
			if (y is CustomYieldInstruction cy) return !cy.keepWaiting;
			if (y is AsyncOperation op) return op.isDone;
			return true;
		}

		internal static void RunPhase(bool endOfFrame)
		{
			_endOfFramePhase = endOfFrame;
			try
			{
				foreach (var c in _running.ToArray())
				{
					if (c._done) continue;
					if (c._owner != null && c._owner._destroyed)
					{
						Stop(c);
						continue;
					}
					if ((c._wait is WaitForEndOfFrame) != endOfFrame) continue;
					bool ready;
					try
					{
						ready = IsReady(c);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
						Stop(c);
						continue;
					}
					if (ready) Step(c);
				}
			}
			finally
			{
				_endOfFramePhase = false;
			}
		}
	}
}

// Stand-in for the Unity engine: scenes (SceneManager, Scene, LoadSceneMode) and AsyncOperation.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		private bool _allowSceneActivation = true;

		public bool isDone { get; internal set; }
		public float progress { get; internal set; }

		public bool allowSceneActivation
		{
			get { return _allowSceneActivation; }
			set { _allowSceneActivation = value; }
		}

		/// <summary>
		/// Handlers added after Complete has run are never called in this stub, unlike Unity, which
		/// calls a handler added to an operation that is already done at once.
		/// </summary>
		public event Action<AsyncOperation> completed;

		internal void Complete()
		{
			progress = 1f;
			isDone = true;
			var handler = completed;
			if (handler != null) handler(this);
		}

		internal static AsyncOperation Done()
		{
			var op = new AsyncOperation();
			op.Complete();
			return op;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public struct Scene
	{
		private readonly int _handle;

		internal Scene(int handle)
		{
			_handle = handle;
		}

		public string name
		{
			get { return SceneManagerState.NameOf(_handle); }
		}

		public static bool operator ==(Scene a, Scene b)
		{
			return a._handle == b._handle;
		}

		public static bool operator !=(Scene a, Scene b)
		{
			return a._handle != b._handle;
		}

		public override bool Equals(object other)
		{
			return other is Scene s && s._handle == _handle;
		}

		public override int GetHashCode()
		{
			return _handle;
		}

		public override string ToString()
		{
			return name;
		}
	}

	/// <summary>
	/// Scenes are not written: loading a scene destroys the root objects of the loaded scenes (all but the
	/// DontDestroyOnLoad ones, for LoadSceneMode.Single), makes the new scene active and raises sceneLoaded,
	/// which the host answers by creating the scene's root view; then activeSceneChanged is raised.
	/// LoadScene and LoadSceneAsync are both carried out at the start of a following frame (one load per frame,
	/// in the order asked for); LoadSceneAsync's AsyncOperation is done then.
	/// </summary>
	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		public static Scene GetActiveScene()
		{
			return new Scene(SceneManagerState.ActiveHandle);
		}

		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			// Any scene name is accepted here and, once processed, gives a new empty scene; Unity
			// instead logs an error and loads nothing for a scene that is not in the build
			// settings.
			SceneManagerState.Enqueue(sceneName, mode, new AsyncOperation());
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			SceneManagerState.Enqueue(sceneName, mode, op);
			return op;
		}

		internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
		{
			var h = sceneLoaded;
			if (h != null) h(scene, mode);
		}

		internal static void RaiseSceneUnloaded(Scene scene)
		{
			var h = sceneUnloaded;
			if (h != null) h(scene);
		}

		internal static void RaiseActiveSceneChanged(Scene a, Scene b)
		{
			var h = activeSceneChanged;
			if (h != null) h(a, b);
		}

		internal static void ClearHandlers()
		{
			sceneLoaded = null;
			sceneUnloaded = null;
			activeSceneChanged = null;
		}
	}

	internal static class SceneManagerState
	{
		internal const int DontDestroyOnLoadHandle = -1;
		internal const string InitialSceneName = "Main";

		private class PendingLoad
		{
			public string Name;
			public LoadSceneMode Mode;
			public AsyncOperation Op;
		}

		private static readonly Dictionary<int, string> _names = new Dictionary<int, string>();
		private static readonly HashSet<int> _loaded = new HashSet<int>();
		private static readonly Queue<PendingLoad> _pending = new Queue<PendingLoad>();
		private static int _next = 1;

		internal static int ActiveHandle;

		static SceneManagerState()
		{
			Reset();
		}

		internal static void Reset()
		{
			_names.Clear();
			_loaded.Clear();
			_pending.Clear();
			_next = 1;
			_names[DontDestroyOnLoadHandle] = "DontDestroyOnLoad";
			_names[Engine.AssetScene] = null;
			ActiveHandle = NewScene(InitialSceneName);
		}

		internal static int NewScene(string name)
		{
			int h = _next++;
			_names[h] = name;
			_loaded.Add(h);
			return h;
		}

		internal static string NameOf(int handle)
		{
			string n;
			return _names.TryGetValue(handle, out n) ? n : null;
		}

		internal static void Enqueue(string name, LoadSceneMode mode, AsyncOperation op)
		{
			op.progress = 0f;
			_pending.Enqueue(new PendingLoad { Name = name, Mode = mode, Op = op });
		}

		internal static void Unload(int handle)
		{
			if (!_loaded.Contains(handle)) return;
			foreach (var root in Engine._roots.ToArray())
			{
				if (!root._destroyed && root._scene == handle) Engine.DestroyNow(root);
			}
			_loaded.Remove(handle);
			SceneManager.RaiseSceneUnloaded(new Scene(handle));
		}

		/// <summary>Carries out the first queued load (called at the start of each frame).</summary>
		internal static void ProcessPendingLoad()
		{
			if (_pending.Count == 0) return;
			var load = _pending.Peek();
			if (!load.Op.allowSceneActivation)
			{
				load.Op.progress = 0.9f;
				return;
			}
			_pending.Dequeue();
			var old = new Scene(ActiveHandle);
			if (load.Mode == LoadSceneMode.Single)
			{
				foreach (var h in _loaded.ToArray()) Unload(h);
			}
			int handle = NewScene(load.Name);
			ActiveHandle = handle;
			Time.LevelLoaded();
			var scene = new Scene(handle);
			Debug.Log("Scene loaded: " + load.Name);
			SceneManager.RaiseSceneLoaded(scene, load.Mode);
			if (old != scene) SceneManager.RaiseActiveSceneChanged(old, scene);
			load.Op.Complete();
		}
	}
}

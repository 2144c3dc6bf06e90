// Stand-in for the Unity engine: the object model (Object with fake-null, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject, Instantiate/Destroy/Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		private static int _nextInstanceId = 1;

		internal bool _destroyed;
		internal readonly int _instanceId = _nextInstanceId++;
		[SerializeField] internal string _name = "";

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o._destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (other is Object o) return this == o;
			return other == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return _instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// ---- Destroy ----

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj._destroyed) return;
			if (t > 0f)
			{
				Engine.ScheduleDestroy(obj, Time.time + t);
				return;
			}
			Engine.RequestDestroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			DestroyImmediate(obj, false);
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (ReferenceEquals(obj, null) || obj._destroyed) return;
			// allowDestroyingAssets is ignored, so an asset is destroyed like any other object,
			// unlike Unity, which refuses to destroy an asset unless that flag is true.
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (ReferenceEquals(target, null)) return;
			GameObject go = target as GameObject ?? (target is Component c ? c.gameObject : null);
			if (ReferenceEquals(go, null)) return;
			// The engine keeps only root objects; on a child it warns and does nothing.
			if (go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go._scene = SceneManagerState.DontDestroyOnLoadHandle;
		}

		// ---- Find ----

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.FindObjects(type, false).FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.FindObjects(typeof(T), false).Cast<T>().ToArray();
		}

		// ---- Instantiate ----

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.Instantiate(original, null, false, null, null);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Engine.Instantiate(original, parent, worldPositionStays, null, null);
		}

		/// <summary>Copy of a non-scene object (asset, ScriptableObject, texture...): fields copied, fresh identity.</summary>
		internal virtual Object CloneAsset()
		{
			var copy = (Object)MemberwiseClone();
			typeof(Object).GetField("_instanceId", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(copy, _nextInstanceId++);
			copy._destroyed = false;
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		[SerializeField] internal bool _activeSelf = true;
		internal int _scene;
		private Transform _transform;
		[SerializeField] internal string _tag = "Untagged";
		[SerializeField] internal int _layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, Type.EmptyTypes)
		{
		}

		public GameObject(string name, params Type[] components)
		{
			_name = name ?? "";
			Engine.RegisterGameObject(this);
			// The transform is always a RectTransform in this stub, unlike Unity, where a new
			// GameObject gets a plain Transform.
			_transform = (Transform)Engine.AttachComponent(this, typeof(RectTransform), false);
			if (components != null)
			{
				foreach (var t in components)
				{
					if (t == typeof(Transform) || t == typeof(RectTransform)) continue;
					AddComponent(t);
				}
			}
		}

		internal GameObject(string name, bool bare)
		{
			_name = name ?? "";
			Engine.RegisterGameObject(this);
			_transform = (Transform)Engine.AttachComponent(this, typeof(RectTransform), false);
		}

		public Transform transform
		{
			get { return _transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (_destroyed || !_activeSelf) return false;
				var p = _transform == null ? null : _transform._parent;
				return p == null ? _scene != Engine.AssetScene : p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (_destroyed || _activeSelf == value) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			bool now = activeInHierarchy;
			if (was != now) Engine.HierarchyActiveChanged(this, now);
		}

		public bool CompareTag(string tag)
		{
			// A tag that is not defined just compares false here, unlike Unity, which also logs an
			// error for it.
			return _tag == tag;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform) || componentType == typeof(RectTransform)) return _transform;
			return Engine.AttachComponent(this, componentType, true);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in _components)
			{
				if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			return GetComponents(typeof(T)).Cast<T>().ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			return _components.Where(c => !c._destroyed && type.IsInstanceOfType(c)).ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			return Engine.ComponentsInChildren(this, type, includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Engine.ComponentsInChildren(this, typeof(T), includeInactive).Cast<T>().ToArray();
		}

		public T GetComponentInParent<T>()
		{
			return GetComponentInParent<T>(false);
		}

		public T GetComponentInParent<T>(bool includeInactive)
		{
			return (T)(object)Engine.ComponentsInParent(this, typeof(T), includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInParent<T>()
		{
			return GetComponentsInParent<T>(false);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			return Engine.ComponentsInParent(this, typeof(T), includeInactive).Cast<T>().ToArray();
		}

		/// <summary>
		/// When no behaviour has the method, nothing is reported here, unlike Unity, whose default
		/// SendMessageOptions.RequireReceiver logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (var c in _components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb._destroyed)
				{
					if (value == null) Engine.CallMessage(mb, methodName);
					else Engine.CallMessage(mb, methodName, value);
				}
			}
		}

		public static GameObject Find(string name)
		{
			return Engine.FindGameObject(name);
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject
		{
			get { return _gameObject; }
		}

		public Transform transform
		{
			get { return _gameObject == null ? null : _gameObject.transform; }
		}

		public override string name
		{
			get { return _gameObject == null ? base.name : _gameObject.name; }
			set
			{
				if (_gameObject == null) base.name = value;
				else _gameObject.name = value;
			}
		}

		public bool CompareTag(string tag)
		{
			return _gameObject != null && _gameObject.CompareTag(tag);
		}

		public T GetComponent<T>()
		{
			return _gameObject == null ? default(T) : _gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return _gameObject == null ? new T[0] : _gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return _gameObject == null ? default(T) : _gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return _gameObject == null ? new T[0] : _gameObject.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return _gameObject == null ? new T[0] : _gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return _gameObject == null ? default(T) : _gameObject.GetComponentInParent<T>();
		}

		public T[] GetComponentsInParent<T>()
		{
			return _gameObject == null ? new T[0] : _gameObject.GetComponentsInParent<T>();
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return !_destroyed && _enabled && _gameObject != null && _gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken;
		internal bool _started;
		internal bool _onEnableCalled;
		internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (_destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the behaviour " + GetType().Name + " is destroyed");
				return null;
			}
			if (_gameObject != null && !_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine == null) return;
			Coroutines.Stop(routine);
		}

		public void StopAllCoroutines()
		{
			Coroutines.StopAll(this);
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so._name = "";
			Engine.CallMessage(so, "Awake");
			Engine.CallMessage(so, "OnEnable");
			return so;
		}
	}
}

// Stand-in for the Unity engine: UnityEvents, EventSystems and the UI components (Graphic, Image, Text, Button, Toggle, ScrollRect, layout groups, CanvasScaler...), which hold the values set on them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
	public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

	/// <summary>
	/// Invoke runs the persistent calls (a prefab's or scene's wiring, kept by Instantiate with their targets mapped to
	/// the copy), then the runtime listeners in the order added (on a copy, so listeners may change the list).
	/// </summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> _listeners = new List<Delegate>();
		private readonly List<KeyValuePair<Object, System.Reflection.MethodInfo>> _persistentCalls = new List<KeyValuePair<Object, System.Reflection.MethodInfo>>();

		internal void AddPersistent(Delegate call)
		{
			_persistentCalls.Add(new KeyValuePair<Object, System.Reflection.MethodInfo>((Object)call.Target, call.Method));
		}

		/// <summary>Runs the persistent calls whose target is alive; a void method takes no argument.</summary>
		protected void InvokePersistent(params object[] args)
		{
			foreach (var call in _persistentCalls.ToArray())
			{
				if (call.Key != null) call.Value.Invoke(call.Key, System.Reflection.BindingFlags.DoNotWrapExceptions, null, call.Value.GetParameters().Length == 0 ? null : args, null);
			}
		}

		public void RemoveAllListeners()
		{
			_listeners.Clear();
		}

		internal void Add(Delegate d)
		{
			if (d != null) _listeners.Add(d);
		}

		internal void Remove(Delegate d)
		{
			// Only the last registration of an equal delegate is removed here, so a listener added
			// twice stays once; Unity's RemoveListener removes every registration that matches the
			// target and method.
			int i = _listeners.LastIndexOf(d);
			if (i >= 0) _listeners.RemoveAt(i);
		}

		internal Delegate[] Snapshot()
		{
			return _listeners.ToArray();
		}

		internal UnityEventBase Clone(Func<Object, Object> map)
		{
			var clone = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (var call in _persistentCalls) clone._persistentCalls.Add(new KeyValuePair<Object, System.Reflection.MethodInfo>(map(call.Key), call.Value));
			return clone;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }

		public void Invoke()
		{
			InvokePersistent();
			foreach (UnityAction d in Snapshot()) d();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }

		public void Invoke(T0 arg0)
		{
			InvokePersistent(arg0);
			foreach (UnityAction<T0> d in Snapshot()) d(arg0);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}

	public class PointerEventData
	{
	}

	public interface IBeginDragHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}

}

namespace UnityEngine
{
	[Serializable]
	public class RectOffset
	{
		[SerializeField] private int _left, _right, _top, _bottom;

		public RectOffset()
		{
		}

		public int left { get { return _left; } set { _left = value; } }
		public int right { get { return _right; } set { _right = value; } }
		public int top { get { return _top; } set { _top = value; } }
		public int bottom { get { return _bottom; } set { _bottom = value; } }

		public override string ToString()
		{
			return "RectOffset (l:" + _left + " r:" + _right + " t:" + _top + " b:" + _bottom + ")";
		}
	}

	public class Canvas : Behaviour
	{
		[SerializeField] private Camera _worldCamera;

		public Camera worldCamera
		{
			get { return _worldCamera; }
			set { _worldCamera = value; }
		}

		public string sortingLayerName { get; set; } = "Default";

		public bool isRootCanvas
		{
			get
			{
				var p = transform == null ? null : transform.parent;
				return p == null || p.GetComponentInParent<Canvas>() == null;
			}
		}

		/// <summary>
		/// Does nothing in this stub, while Unity updates the layout and geometry of all canvases
		/// before it returns.
		/// </summary>
		public static void ForceUpdateCanvases()
		{
		}
	}

	/// <summary>No rendering: screen and world coordinates are taken as the same.</summary>
	public class Camera : Behaviour
	{
		public int cullingMask { get; set; } = -1;
		public float nearClipPlane { get; set; } = 0.3f;

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(new Vector3(position.x, position.y, -nearClipPlane), Vector3.forward);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		[SerializeField] internal Color _color = Color.white;

		public virtual Color color
		{
			get { return _color; }
			set { _color = value; }
		}
	}

	public class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public enum Type
		{
			Simple = 0,
			Sliced = 1,
			Tiled = 2,
			Filled = 3
		}

		[SerializeField] private Sprite _sprite;
		[SerializeField] private Type _type;
		[SerializeField] private bool _preserveAspect;
		[SerializeField] private float _fillAmount = 1f;

		public Sprite sprite
		{
			get { return _sprite; }
			set { _sprite = value; }
		}

		public Type type
		{
			get { return _type; }
			set { _type = value; }
		}

		public bool preserveAspect
		{
			get { return _preserveAspect; }
			set { _preserveAspect = value; }
		}

		public float fillAmount
		{
			get { return _fillAmount; }
			set { _fillAmount = Mathf.Clamp01(value); }
		}
	}

	public class RawImage : MaskableGraphic
	{
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] private string _text = "";

		public virtual string text
		{
			get { return _text; }
			set { _text = value ?? ""; }
		}
	}

	[Serializable]
	public class AnimationTriggers
	{
		[SerializeField] private string _normalTrigger = "Normal";
		[SerializeField] private string _disabledTrigger = "Disabled";

		public string normalTrigger { get { return _normalTrigger; } set { _normalTrigger = value; } }
		public string disabledTrigger { get { return _disabledTrigger; } set { _disabledTrigger = value; } }
	}

	public class Selectable : UIBehaviour
	{
		public enum Transition
		{
			None = 0,
			ColorTint = 1,
			SpriteSwap = 2,
			Animation = 3
		}

		[SerializeField] private bool _interactable = true;
		[SerializeField] private Transition _transition = Transition.ColorTint;
		[SerializeField] private AnimationTriggers _animationTriggers = new AnimationTriggers();

		public bool interactable
		{
			get { return _interactable; }
			set { _interactable = value; }
		}

		public Transition transition
		{
			get { return _transition; }
			set { _transition = value; }
		}

		public AnimationTriggers animationTriggers
		{
			get { return _animationTriggers; }
			set { _animationTriggers = value; }
		}
	}

	/// <summary>onClick runs its listeners on Invoke; OnPointerClick invokes it when active and interactable.</summary>
	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return _onClick; }
			set { _onClick = value; }
		}
	}

	/// <summary>Setting isOn to a new value invokes onValueChanged (and switches off the other toggles of its group).</summary>
	public class Toggle : Selectable
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		[SerializeField] private bool _isOn;
		[SerializeField] private ToggleGroup _group;
		[SerializeField] private ToggleEvent _onValueChanged = new ToggleEvent();

		public ToggleEvent onValueChanged
		{
			get { return _onValueChanged; }
			set { _onValueChanged = value; }
		}

		public ToggleGroup group
		{
			get { return _group; }
			set
			{
				if (_group != null) _group.UnregisterToggle(this);
				_group = value;
				if (_group != null && IsActive())
				{
					_group.RegisterToggle(this);
					if (_isOn) _group.NotifyToggleOn(this);
				}
			}
		}

		public bool isOn
		{
			get { return _isOn; }
			set { Set(value, true); }
		}

		public void SetIsOnWithoutNotify(bool value)
		{
			Set(value, false);
		}

		private void Set(bool value, bool sendCallback)
		{
			if (_isOn == value) return;
			_isOn = value;
			if (_group != null && _group.isActiveAndEnabled && IsActive())
			{
				if (_isOn || (!_group.AnyTogglesOn() && !_group.allowSwitchOff))
				{
					_isOn = true;
					_group.NotifyToggleOn(this, sendCallback);
				}
			}
			if (sendCallback) _onValueChanged.Invoke(_isOn);
		}

		/// <summary>A tap: flips the toggle when active and interactable.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && interactable) isOn = !isOn;
		}

		protected void OnEnable()
		{
			if (_group != null) _group.RegisterToggle(this);
		}

		protected void OnDisable()
		{
			if (_group != null) _group.UnregisterToggle(this);
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		private readonly List<Toggle> _toggles = new List<Toggle>();

		[SerializeField] private bool _allowSwitchOff;

		public bool allowSwitchOff
		{
			get { return _allowSwitchOff; }
			set { _allowSwitchOff = value; }
		}

		public void RegisterToggle(Toggle toggle)
		{
			if (!_toggles.Contains(toggle)) _toggles.Add(toggle);
		}

		public void UnregisterToggle(Toggle toggle)
		{
			_toggles.Remove(toggle);
		}

		public void NotifyToggleOn(Toggle toggle)
		{
			NotifyToggleOn(toggle, true);
		}

		public void NotifyToggleOn(Toggle toggle, bool sendCallback)
		{
			// There is no check that the toggle is in this group, unlike Unity, which throws an
			// ArgumentException for a toggle from another group.
			foreach (var t in _toggles.ToArray())
			{
				if (t == toggle) continue;
				if (sendCallback) t.isOn = false;
				else t.SetIsOnWithoutNotify(false);
			}
		}

		public bool AnyTogglesOn()
		{
			return _toggles.Any(t => t != null && t.isOn);
		}
	}

	/// <summary>
	/// Holds its positions; onValueChanged runs on Invoke, and in LateUpdate when normalizedPosition was changed
	/// since the last frame (as the engine does).
	/// </summary>
	public class ScrollRect : UIBehaviour
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		[SerializeField] private RectTransform _content;
		[SerializeField] private ScrollRectEvent _onValueChanged = new ScrollRectEvent();
		[SerializeField] private Vector2 _normalizedPosition = new Vector2(0f, 1f);
		private Vector2 _lastReported = new Vector2(0f, 1f);

		public RectTransform content
		{
			get { return _content; }
			set { _content = value; }
		}

		public ScrollRectEvent onValueChanged
		{
			get { return _onValueChanged; }
			set { _onValueChanged = value; }
		}

		public Vector2 velocity { get; set; }

		public float horizontalNormalizedPosition
		{
			get { return _normalizedPosition.x; }
			// Only the number is stored: content is not moved, and the next LateUpdate reports the
			// change. Unity moves the content to the matching position when this is set.
			set { _normalizedPosition = new Vector2(value, _normalizedPosition.y); }
		}

		public float verticalNormalizedPosition
		{
			get { return _normalizedPosition.y; }
			set { _normalizedPosition = new Vector2(_normalizedPosition.x, value); }
		}

		protected void LateUpdate()
		{
			if (_normalizedPosition != _lastReported)
			{
				_lastReported = _normalizedPosition;
				_onValueChanged.Invoke(_normalizedPosition);
			}
		}
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		[SerializeField] private RectOffset _padding = new RectOffset();

		public RectOffset padding
		{
			get { return _padding; }
			set { _padding = value; }
		}

		/// <summary>
		/// Empty in this stub, so no child is ever sized or placed. In Unity, the horizontal and
		/// vertical groups set their children's sizes and positions from padding and spacing.
		/// </summary>
		public virtual void SetLayoutHorizontal()
		{
		}

		/// <summary>
		/// Empty, as SetLayoutHorizontal is. Unity's groups lay out their children along the
		/// vertical axis here.
		/// </summary>
		public virtual void SetLayoutVertical()
		{
		}
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		[SerializeField] private float _spacing;

		public float spacing
		{
			get { return _spacing; }
			set { _spacing = value; }
		}
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class LayoutElement : UIBehaviour
	{
		[SerializeField] private float _preferredWidth = -1f;
		[SerializeField] private float _preferredHeight = -1f;

		public float preferredWidth { get { return _preferredWidth; } set { _preferredWidth = value; } }
		public float preferredHeight { get { return _preferredHeight; } set { _preferredHeight = value; } }
	}

	public class CanvasScaler : UIBehaviour
	{
		[SerializeField] private Vector2 _referenceResolution = new Vector2(800f, 600f);

		public Vector2 referenceResolution
		{
			get { return _referenceResolution; }
			set { _referenceResolution = value; }
		}
	}

}

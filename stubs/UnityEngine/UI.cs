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

		public int GetPersistentEventCount()
		{
			return 0;
		}

		/// <summary>Number of runtime listeners (not in Unity's API; for tests).</summary>
		public int ListenerCount
		{
			get { return _listeners.Count; }
		}

		internal void Add(Delegate d)
		{
			if (d != null) _listeners.Add(d);
		}

		internal void Remove(Delegate d)
		{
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

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }

		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (UnityAction<T0, T1> d in Snapshot()) d(arg0, arg1);
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }

		public void Invoke(T0 arg0, T1 arg1, T2 arg2)
		{
			foreach (UnityAction<T0, T1, T2> d in Snapshot()) d(arg0, arg1, arg2);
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

		public bool IsDestroyed()
		{
			return this == null;
		}
	}

	public class EventSystem : UIBehaviour
	{
		private static EventSystem _current;

		public static EventSystem current
		{
			get { return _current != null ? _current : FindObjectOfType<EventSystem>(); }
			set { _current = value; }
		}

		public GameObject currentSelectedGameObject { get; private set; }
		public bool sendNavigationEvents { get; set; } = true;
		public int pixelDragThreshold { get; set; } = 10;

		public void SetSelectedGameObject(GameObject selected)
		{
			currentSelectedGameObject = selected;
		}

		public bool IsPointerOverGameObject()
		{
			return false;
		}

		public bool IsPointerOverGameObject(int pointerId)
		{
			return false;
		}
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}

		public bool used { get; private set; }

		public void Use()
		{
			used = true;
		}

		public GameObject selectedObject { get; set; }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			Left = 0,
			Right = 1,
			Middle = 2
		}

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public int pointerId { get; set; }
		public int clickCount { get; set; }
		public float clickTime { get; set; }
		public bool dragging { get; set; }
		public InputButton button { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public GameObject pointerEnter { get; set; }
		public Vector2 scrollDelta { get; set; }
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IBeginDragHandler : IEventSystemHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler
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

		public RectOffset(int left, int right, int top, int bottom)
		{
			_left = left;
			_right = right;
			_top = top;
			_bottom = bottom;
		}

		public int left { get { return _left; } set { _left = value; } }
		public int right { get { return _right; } set { _right = value; } }
		public int top { get { return _top; } set { _top = value; } }
		public int bottom { get { return _bottom; } set { _bottom = value; } }
		public int horizontal { get { return _left + _right; } }
		public int vertical { get { return _top + _bottom; } }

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
		public int sortingLayerID { get; set; }
		public int sortingOrder { get; set; }
		public bool overrideSorting { get; set; }
		public float planeDistance { get; set; } = 100f;
		public float scaleFactor { get; set; } = 1f;
		public bool pixelPerfect { get; set; }

		public bool isRootCanvas
		{
			get
			{
				var p = transform == null ? null : transform.parent;
				return p == null || p.GetComponentInParent<Canvas>() == null;
			}
		}

		public Canvas rootCanvas
		{
			get
			{
				var all = GetComponentsInParent<Canvas>(true);
				return all.Length == 0 ? this : all[all.Length - 1];
			}
		}

		public static void ForceUpdateCanvases()
		{
		}
	}

	/// <summary>No rendering: screen and world coordinates are taken as the same.</summary>
	public class Camera : Behaviour
	{
		public int cullingMask { get; set; } = -1;
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; }
		public float depth { get; set; }
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		public static Camera main
		{
			get
			{
				var cams = FindObjectsOfType<Camera>();
				return cams.FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
			}
		}

		public static Camera[] allCameras
		{
			get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); }
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(new Vector3(position.x, position.y, -nearClipPlane), Vector3.forward);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return position;
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		[SerializeField] internal Color _color = Color.white;
		[SerializeField] private bool _raycastTarget = true;

		public virtual Color color
		{
			get { return _color; }
			set { _color = value; }
		}

		public bool raycastTarget
		{
			get { return _raycastTarget; }
			set { _raycastTarget = value; }
		}

		public virtual Texture mainTexture
		{
			get { return null; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		public Canvas canvas
		{
			get { return GetComponentInParent<Canvas>(); }
		}

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			var c = _color;
			c.a = alpha;
			color = c;
		}

		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, _color.a);
		}

		public virtual void SetAllDirty()
		{
		}

		public virtual void SetVerticesDirty()
		{
		}

		public virtual void SetLayoutDirty()
		{
		}

		public virtual void SetMaterialDirty()
		{
		}

		public virtual void SetNativeSize()
		{
		}
	}

	public class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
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

		public enum FillMethod
		{
			Horizontal = 0,
			Vertical = 1,
			Radial90 = 2,
			Radial180 = 3,
			Radial360 = 4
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

		public Sprite overrideSprite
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

		public FillMethod fillMethod { get; set; }
		public int fillOrigin { get; set; }
		public bool fillClockwise { get; set; } = true;
		public bool fillCenter { get; set; } = true;

		public override Texture mainTexture
		{
			get { return _sprite == null ? null : _sprite.texture; }
		}
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField] private Texture _texture;
		[SerializeField] private Rect _uvRect = new Rect(0f, 0f, 1f, 1f);

		public Texture texture
		{
			get { return _texture; }
			set { _texture = value; }
		}

		public Rect uvRect
		{
			get { return _uvRect; }
			set { _uvRect = value; }
		}

		public override Texture mainTexture
		{
			get { return _texture; }
		}
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] private string _text = "";

		public virtual string text
		{
			get { return _text; }
			set { _text = value ?? ""; }
		}

		public int fontSize { get; set; } = 14;
		public bool supportRichText { get; set; } = true;
		public bool resizeTextForBestFit { get; set; }
		public float lineSpacing { get; set; } = 1f;

		public float preferredWidth
		{
			get { return _text.Length * fontSize * 0.5f; }
		}

		public float preferredHeight
		{
			get { return fontSize; }
		}
	}

	[Serializable]
	public class AnimationTriggers
	{
		[SerializeField] private string _normalTrigger = "Normal";
		[SerializeField] private string _highlightedTrigger = "Highlighted";
		[SerializeField] private string _pressedTrigger = "Pressed";
		[SerializeField] private string _selectedTrigger = "Selected";
		[SerializeField] private string _disabledTrigger = "Disabled";

		public string normalTrigger { get { return _normalTrigger; } set { _normalTrigger = value; } }
		public string highlightedTrigger { get { return _highlightedTrigger; } set { _highlightedTrigger = value; } }
		public string pressedTrigger { get { return _pressedTrigger; } set { _pressedTrigger = value; } }
		public string selectedTrigger { get { return _selectedTrigger; } set { _selectedTrigger = value; } }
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
		[SerializeField] private Graphic _targetGraphic;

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

		public Graphic targetGraphic
		{
			get { return _targetGraphic; }
			set { _targetGraphic = value; }
		}

		public Image image
		{
			get { return _targetGraphic as Image; }
			set { _targetGraphic = value; }
		}

		public Animator animator
		{
			get { return GetComponent<Animator>(); }
		}

		public virtual bool IsInteractable()
		{
			return _interactable;
		}

		public virtual void Select()
		{
			if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}

	/// <summary>onClick runs its listeners on Invoke; OnPointerClick invokes it when active and interactable.</summary>
	public class Button : Selectable, IPointerClickHandler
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

		private void Press()
		{
			if (!IsActive() || !IsInteractable()) return;
			_onClick.Invoke();
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			Press();
		}
	}

	/// <summary>Setting isOn to a new value invokes onValueChanged (and switches off the other toggles of its group).</summary>
	public class Toggle : Selectable, IPointerClickHandler
	{
		public enum ToggleTransition
		{
			None = 0,
			Fade = 1
		}

		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		[SerializeField] private bool _isOn;
		[SerializeField] private ToggleGroup _group;
		[SerializeField] private ToggleEvent _onValueChanged = new ToggleEvent();
		[SerializeField] private Graphic _graphic;

		public ToggleEvent onValueChanged
		{
			get { return _onValueChanged; }
			set { _onValueChanged = value; }
		}

		public Graphic graphic
		{
			get { return _graphic; }
			set { _graphic = value; }
		}

		public ToggleTransition toggleTransition { get; set; } = ToggleTransition.Fade;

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

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable()) isOn = !isOn;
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

		public IEnumerable<Toggle> ActiveToggles()
		{
			return _toggles.Where(t => t != null && t.isOn).ToArray();
		}

		public void SetAllTogglesOff()
		{
			bool old = _allowSwitchOff;
			_allowSwitchOff = true;
			foreach (var t in _toggles.ToArray()) t.isOn = false;
			_allowSwitchOff = old;
		}
	}

	/// <summary>
	/// Holds its positions; onValueChanged runs on Invoke, and in LateUpdate when normalizedPosition was changed
	/// since the last frame (as the engine does).
	/// </summary>
	public class ScrollRect : UIBehaviour
	{
		public enum MovementType
		{
			Unrestricted = 0,
			Elastic = 1,
			Clamped = 2
		}

		public enum ScrollbarVisibility
		{
			Permanent = 0,
			AutoHide = 1,
			AutoHideAndExpandViewport = 2
		}

		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		[SerializeField] private RectTransform _content;
		[SerializeField] private RectTransform _viewport;
		[SerializeField] private bool _horizontal = true;
		[SerializeField] private bool _vertical = true;
		[SerializeField] private ScrollRectEvent _onValueChanged = new ScrollRectEvent();
		[SerializeField] private Vector2 _normalizedPosition = new Vector2(0f, 1f);
		private Vector2 _lastReported = new Vector2(0f, 1f);

		public RectTransform content
		{
			get { return _content; }
			set { _content = value; }
		}

		public RectTransform viewport
		{
			get { return _viewport; }
			set { _viewport = value; }
		}

		public bool horizontal
		{
			get { return _horizontal; }
			set { _horizontal = value; }
		}

		public bool vertical
		{
			get { return _vertical; }
			set { _vertical = value; }
		}

		public ScrollRectEvent onValueChanged
		{
			get { return _onValueChanged; }
			set { _onValueChanged = value; }
		}

		public MovementType movementType { get; set; } = MovementType.Elastic;
		public float elasticity { get; set; } = 0.1f;
		public bool inertia { get; set; } = true;
		public float decelerationRate { get; set; } = 0.135f;
		public float scrollSensitivity { get; set; } = 1f;
		public Vector2 velocity { get; set; }

		public Vector2 normalizedPosition
		{
			get { return _normalizedPosition; }
			set { _normalizedPosition = value; }
		}

		public float horizontalNormalizedPosition
		{
			get { return _normalizedPosition.x; }
			set { _normalizedPosition = new Vector2(value, _normalizedPosition.y); }
		}

		public float verticalNormalizedPosition
		{
			get { return _normalizedPosition.y; }
			set { _normalizedPosition = new Vector2(_normalizedPosition.x, value); }
		}

		public void StopMovement()
		{
			velocity = Vector2.zero;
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

	public interface ILayoutElement
	{
	}

	public interface ILayoutController
	{
		void SetLayoutHorizontal();
		void SetLayoutVertical();
	}

	public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutController
	{
		[SerializeField] private RectOffset _padding = new RectOffset();

		public RectOffset padding
		{
			get { return _padding; }
			set { _padding = value; }
		}

		public virtual void SetLayoutHorizontal()
		{
		}

		public virtual void SetLayoutVertical()
		{
		}

		public virtual void CalculateLayoutInputHorizontal()
		{
		}

		public virtual void CalculateLayoutInputVertical()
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

		public bool childForceExpandWidth { get; set; } = true;
		public bool childForceExpandHeight { get; set; } = true;
		public bool childControlWidth { get; set; } = true;
		public bool childControlHeight { get; set; } = true;
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class LayoutElement : UIBehaviour, ILayoutElement
	{
		[SerializeField] private bool _ignoreLayout;
		[SerializeField] private float _minWidth = -1f;
		[SerializeField] private float _minHeight = -1f;
		[SerializeField] private float _preferredWidth = -1f;
		[SerializeField] private float _preferredHeight = -1f;
		[SerializeField] private float _flexibleWidth = -1f;
		[SerializeField] private float _flexibleHeight = -1f;

		public bool ignoreLayout { get { return _ignoreLayout; } set { _ignoreLayout = value; } }
		public float minWidth { get { return _minWidth; } set { _minWidth = value; } }
		public float minHeight { get { return _minHeight; } set { _minHeight = value; } }
		public float preferredWidth { get { return _preferredWidth; } set { _preferredWidth = value; } }
		public float preferredHeight { get { return _preferredHeight; } set { _preferredHeight = value; } }
		public float flexibleWidth { get { return _flexibleWidth; } set { _flexibleWidth = value; } }
		public float flexibleHeight { get { return _flexibleHeight; } set { _flexibleHeight = value; } }
	}

	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode
		{
			ConstantPixelSize = 0,
			ScaleWithScreenSize = 1,
			ConstantPhysicalSize = 2
		}

		public enum ScreenMatchMode
		{
			MatchWidthOrHeight = 0,
			Expand = 1,
			Shrink = 2
		}

		[SerializeField] private Vector2 _referenceResolution = new Vector2(800f, 600f);

		public Vector2 referenceResolution
		{
			get { return _referenceResolution; }
			set { _referenceResolution = value; }
		}

		public ScaleMode uiScaleMode { get; set; }
		public ScreenMatchMode screenMatchMode { get; set; }
		public float matchWidthOrHeight { get; set; }
		public float scaleFactor { get; set; } = 1f;
	}

}

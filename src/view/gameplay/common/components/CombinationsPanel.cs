/*
 * Keeps the combinations panel's open and closed visuals in step with its toggle.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.gameplay.common.components
{
	[RequireComponent(typeof(Canvas))]
	public class CombinationsPanel : View
	{
		[SerializeField] private Toggle _toggle;
		[SerializeField] private Image _cross;
		[SerializeField] private Image _ask;
		[SerializeField] private RectTransform _contextContainer;

		private Canvas _canvas;

		public Toggle Toggle
		{
			get { return _toggle; }
		}
		public RectTransform ContextContainer
		{
			get { return _contextContainer; }
		}

		protected override void Awake()
		{
			base.Awake();
			_toggle.onValueChanged.AddListener(OnToggle);
			_canvas = GetComponent<Canvas>();
		}

		/// <summary>
		/// The cross icon shows while the panel is open and the question mark while it is closed.
		/// The canvas moves to "UI_1" when open and back to "UI_0" when closed, so the open panel
		/// draws on the other sorting layer.
		/// </summary>
		private void OnToggle(bool value)
		{
			_cross.gameObject.SetActive(value);
			_ask.gameObject.SetActive(!value);
			_canvas.sortingLayerName = value ? "UI_1" : "UI_0";
		}
	}
}

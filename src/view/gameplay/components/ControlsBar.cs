/*
 * Holds the roll button, the save button and the alert animation that plays when saving is
 * refused.
 */
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.model.game.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.gameplay.components
{
	public class ControlsBar : View
	{
		[SerializeField]
		private MagicButton _buttonSave;

		[SerializeField]
		private Button _buttonRoll;

		[SerializeField]
		private Animation _alert300;

		protected override void Awake()
		{
			base.Awake();
			// Rewinds and hides the alert so it is not visible until the first PlayAlert.
			_alert300.Rewind();
			_alert300.gameObject.SetActive(false);
		}

		public void PlayAlert()
		{
			// Rewinds before playing, so repeated calls restart the alert from its first frame.
			_alert300.gameObject.SetActive(true);
			_alert300.Rewind();
			_alert300.Play();
		}

		public MagicButton ButtonSave
		{
			get { return _buttonSave; }
		}
		public Button ButtonRoll
		{
			get { return _buttonRoll; }
		}
	}
}

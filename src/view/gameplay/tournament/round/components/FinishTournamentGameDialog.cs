/*
 * End-of-tournament dialog that shows win or loss content, either the coin prize or a no-coins
 * panel, and the finishing place. Setup is reached directly or through the IWidget overload, which
 * casts its data to Settings, and it adds the caller's callbacks to the Replay and Lobby events.
 * The buttons wired in Awake raise those events, with Replay carrying the share toggle's state.
 */
using System;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay.popup;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace com.telrania.dice.legends.view.gameplay.tournament.round.components
{
	public class FinishTournamentGameDialog : AnimatedDialog, IWidget
	{
		[SerializeField]
		private GameObject _winContent;
		[SerializeField]
		private GameObject _lostContent;

		[SerializeField]
		private GameObject _coinsContent;
		[SerializeField]
		private GameObject _noCoinsContent;

		[SerializeField]
		private TextMeshProUGUI _winCoins;
		[SerializeField]
		private TextMeshProUGUI _placeText;

		[SerializeField]
		private Button _replayButton;
		[SerializeField]
		private Button _closeButton;

		[SerializeField]
		private Toggle _shareToggle;
		
		public event Action Lobby;
		public event Action<bool> Replay;

		public class Settings
		{
			public readonly long Prize;
			public readonly int Position;
			public readonly bool Won;
			public readonly Action<bool> ReplayClick;
			public readonly Action CloseClick;

			public Settings(long prize, int position, bool won, Action<bool> replayClick, Action closeClick)
			{
				Prize = prize;
				Position = position;
				Won = won;
				ReplayClick = replayClick;
				CloseClick = closeClick;
			}
		}

		public int Winner
		{
			get; private set;
		}

		protected override void Awake()
		{
			base.Awake();
			_replayButton.onClick.AddListener(OnReplayClick);
			_closeButton.onClick.AddListener(OnCloseClick);
		}

		private void OnCloseClick()
		{
			if (Lobby != null)
				Lobby();
		}

		private void OnReplayClick()
		{
			if (Replay != null)
				Replay(_shareToggle.isOn);
		}

		public void Setup(Settings settings)
		{
			_winContent.SetActive(settings.Won);
			_lostContent.SetActive(!settings.Won);
			// The share toggle only takes input after a win.
			_shareToggle.enabled = settings.Won;

			// A zero or negative prize shows the no-coins panel instead of a coin amount.
			if( settings.Prize > 0 )
			{
				_coinsContent.SetActive(true);
				_noCoinsContent.SetActive(false);
				_winCoins.text = settings.Prize.ToString("N0");
			}
			else
			{
				_coinsContent.SetActive(false);
				_noCoinsContent.SetActive(true);
			}

			// Example: position 2 gives "2'nd PLACE" and position 4 gives "4'th PLACE".
			_placeText.text = settings.Position + "'" + GetPlacePostfix(settings.Position) + " PLACE";

			Replay += settings.ReplayClick;
			Lobby += settings.CloseClick;
		}

		private string GetPlacePostfix(int place)
		{
			if (place < 10)
			{
				switch (place)
				{
					case 1:
						return "st";
					case 2:
						return "nd";
					case 3:
						return "rd";
					default:
						return "th";
				}
			}
			return string.Empty;
		}


		public void Setup(object data)
		{
			// The cast throws InvalidCastException if data is not a Settings instance.
			Setup((Settings) data);
		}
	}
}

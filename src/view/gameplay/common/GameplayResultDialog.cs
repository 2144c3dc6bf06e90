/*
 * Shows the end-of-match popup: fills the winner and loser panels, the coin balance tween, the win
 * amount and the reason for an abnormal finish from an IGameResult, then reports the player's
 * choice. Setup takes a Settings value and adds its Replay and Close callbacks to the dialog's
 * events. Button clicks in Awake call OnReplayClick and OnLobbyClick, which raise those events.
 * The lobby path also closes the dialog, while the replay path leaves closing to the callback's
 * handler.
 */
using System;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.view.gameplay.headtohead.components;
using com.telrania.dice.legends.view.overlay.popup;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using com.telrania.dice.legends.view.common.tween;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.model.dto;

namespace com.telrania.dice.legends.view.gameplay.common
{
	/// <summary>
	/// Can also be set up through the untyped IWidget.Setup, which expects a boxed Settings value.
	/// </summary>
	public class GameplayResultDialog : AnimatedDialog, IWidget
	{
		[SerializeField]
		private ResultPlayerInfo _winner;
		[SerializeField]
		private ResultPlayerInfo _looser;
		[SerializeField] private Button _replayButton;
		[SerializeField] private Button _closeButton;
		[SerializeField] private Toggle _shareToggle;
		[SerializeField] private Tween _balance;
		[SerializeField] private TextMeshProUGUI _winAmount;
		[SerializeField] private GameObject _loseType;
		[SerializeField] private TextMeshProUGUI _loseTypeText;
		[SerializeField] private string _lostDueToTimeoutText;
		[SerializeField] private string _playerLeaveGameText;
		[SerializeField] private string _failedToLoadText;

		public event Action<bool> Replay;
		public event Action Lobby;

		protected override void Awake()
		{
			base.Awake();

			// Reported once per instance, when Unity first wakes the dialog, not on each Setup.
			GoogleAnalytics.Client.SendScreenHit("Popup_GameplayResult");

			if (_replayButton != null)
			{
				_replayButton.onClick.AddListener(OnReplayClick);
			}
			if (_closeButton != null)
			{
				_closeButton.onClick.AddListener(OnLobbyClick);
			}
		}

		private void OnLobbyClick()
		{
			// The event has no subscribers until Setup has added args.Close, so a click before
			// Setup only closes the dialog.
			if (Lobby != null)
			{
				Lobby();
			}
			Close();
		}

		private void OnReplayClick()
		{
			if (Replay != null)
			{
				// The share flag is true only when the toggle exists, is visible in the hierarchy
				// and is checked, so a hidden toggle never requests sharing even if it is left on.
				Replay(_shareToggle != null && _shareToggle.gameObject.activeInHierarchy && _shareToggle.isOn);
			}
		}

		/// <summary>
		/// Carries everything Setup needs in one value, so it can pass through the untyped
		/// Setup(object) overload.
		/// </summary>
		public struct Settings
		{
			public readonly IGameResult GameResult;
			public readonly IUserModel UserModel;
			public readonly bool IsSocial;
			public readonly bool IsEnoughCoins;
			public readonly Action<bool> Replay;
			public readonly Action Close;

			public Settings(bool isSocial, bool isEnoughCoins, IGameResult gameResult, IUserModel userModel, Action<bool> replay, Action close)
			{
				IsSocial = isSocial;
				IsEnoughCoins = isEnoughCoins;
				GameResult = gameResult;
				Replay = replay;
				Close = close;
				UserModel = userModel;
			}
		}

		public virtual void Setup(Settings args)
		{
			if (_replayButton != null)
			{
				// Replay stays visible but cannot be clicked when the player cannot afford another
				// match.
				_replayButton.interactable = args.IsEnoughCoins;
			}
			if (_closeButton != null)
			{
				_closeButton.interactable = true;
			}
			var result = args.GameResult;
			var user = args.UserModel;
			var winner = args.GameResult.Winner;
			// The toggle's visibility is changed only when the local user won; otherwise it keeps
			// whatever state the prefab or an earlier Setup left.
			if(winner != null && winner.User.IsItMe) {
				_shareToggle.gameObject.SetActive(args.IsSocial);
			}
			if (_loseType != null)
			{
				// Each listed finish type shows its inspector-set message; any other type,
				// including NORMAL, hides the banner.
				switch (args.GameResult.GameFinishType)
				{
					case GameFinishType.LOAD_FAILED:
						_loseType.SetActive(true);
						_loseTypeText.text = _failedToLoadText;
						break;
					case GameFinishType.SERVER_ZONK:
						_loseType.SetActive(true);
						_loseTypeText.text = _lostDueToTimeoutText;
						break;
					case GameFinishType.USER_LEAVE:
						_loseType.SetActive(true);
						_loseTypeText.text = _playerLeaveGameText;
						break;
					default:
						_loseType.SetActive(false);
						break;
				}
			}

			if (_winner != null)
			{
                // Scores are written only for a normal finish; a missing score table shows 0
                // instead of failing.
                if(args.GameResult.GameFinishType == GameFinishType.NORMAL)
				    _winner.SetScore(result.ScoreTable == null ? 0 : result.ScoreTable[result.Winner]);
				_winner.SetUser(result.Winner);
				if (_winner.LevelProgressBar != null)
				{
					// Both panels show the level progress of the same user model, with the same
					// delta.
					_winner.SetLevelProgress(user.Level, user.LevelProgress, result.LevelProgressDelta);
				}
			}
			if (_looser != null)
			{
				if(args.GameResult.GameFinishType == GameFinishType.NORMAL)
				    _looser.SetScore(result.ScoreTable == null ? 0 : result.ScoreTable[result.Loser]);
				_looser.SetUser(result.Loser);
				if (_looser.LevelProgressBar != null)
				{
					_looser.SetLevelProgress(user.Level, user.LevelProgress, result.LevelProgressDelta);
				}
			}

			if (_balance != null)
			{
				// The tween runs from the balance before the match to the current one, e.g.
				// balance 1500 with delta 500 counts from 1000 up to 1500.
				_balance.Setup(Convert.ToInt32(user.CoinsBalance - result.CoinBalanceDelta), Convert.ToInt32(user.CoinsBalance));
			}

			if (_winAmount != null)
			{
				_winAmount.text = result.CoinBalanceDelta.ToString("N0");
			}

			// Adds to the events rather than replacing them, so every callback passed to Setup
			// stays subscribed.
			Replay += args.Replay;
			Lobby += args.Close;
		}

		public void Setup(object data)
		{
			// Unboxes the argument; anything other than a Settings value throws
			// InvalidCastException.
			Setup((Settings) data);
		}
	}
}

/*
 * Dialog shown after a tournament round. It displays the score, the current position and how many
 * players are still pending, and SetCurrentPosition refreshes the position while the dialog stays
 * open.
 */
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay.popup;
using TMPro;
using UnityEngine;
using Button = UnityEngine.UI.Button;

namespace com.telrania.dice.legends.view.gameplay.tournament.round.components
{
	public class FinishTournamentRoundDialog: AnimatedDialog, IWidget
	{
		[SerializeField]
		private TextMeshProUGUI _score;
		[SerializeField]
		private TextMeshProUGUI _position;
		[SerializeField]
		private TextMeshProUGUI _playersNum;

		public class Settings
		{
			public Settings(int score, int position, int players)
			{
				Score = score;
				Position = position;
				PlayersNum = players;
			}

			public int Score { get; private set; }
			public int Position { get; private set; }
			public int PlayersNum { get; private set; }
		}

		public void Setup(Settings settings)
		{
			_score.text = settings.Score.ToString("N0");
			// Position is zero-based, so 0 renders as "- 1 -".
			_position.text = "- " + (settings.Position + 1) + " -";
			// The rich-text color tag shows the pending player count in yellow inside the
			// sentence.
			_playersNum.text = "Wait for <color=\"yellow\">" + settings.PlayersNum + "</color> more players\nto get the final result";
		}

		public void SetCurrentPosition(int position)
		{
			_position.text = "- " + (position + 1) + " -";
		}

		public void Setup(object data)
		{
			Setup((Settings)data);
		}
	}
}

/*
 * Screen root for tournament play. Awake builds and starts its TournamentContext and hides the
 * dropdown's sign button, Start completes the tournament timer and starts WatchDog, and OnDestroy
 * stops WatchDog again.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.gameplay.common;

namespace com.telrania.dice.legends.view.gameplay.tournament
{
	public class TournamentScreenView : GameplayContextView
	{
		public void Awake()
		{
			context = new TournamentContext(this, true);
			context.Start();

			_dropdownMenu.ToggleSignButton(false);
		}

		protected override void Start()
		{
			base.Start();
			TimeTracker.CompleteTimer(GameType.TOURNAMENT.ToString(), true);
			WatchDog.Start();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			WatchDog.Stop();
		}
	}
}

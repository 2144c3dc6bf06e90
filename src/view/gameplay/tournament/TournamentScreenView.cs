using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.gameplay.common;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace com.telrania.dice.legends.view.gameplay.tournament
{
	/// <summary>
	/// Root view of the tournament scene; it creates and starts its own StrangeIoC context.
	/// </summary>
	public class TournamentScreenView : GameplayContextView
	{
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher Dispatcher { get; set; }

		public void Awake()
		{
			// The context has to exist before any child mediator registers, so it is built in
			// Awake and not in Start.
			context = new TournamentContext(this, true);
			context.Start();

			_dropdownMenu.ToggleSignButton(false);
		}

		protected void Start()
		{
			TimeTracker.CompleteTimer(GameType.TOURNAMENT.ToString(), true);
			WatchDog.Start();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// The watchdog is stopped here to pair with the Start call.
			WatchDog.Stop();
		}
	}
}

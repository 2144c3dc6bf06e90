/*
 * Lets the player deselect dice by clicking them, but only during the Turn state. It does this by
 * attaching the inherited OnDiceClick handler on entry and detaching it on exit.
 */
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.view.gameplay.components;

namespace com.telrania.dice.legends.view.gameplay.headtohead.components
{
	public class H2HSelectedDiceDeckMediator : SelectedDiceDeckMediator
	{
		[Inject]
		public IGameplayState GameplayState { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();

			GameplayState.Configure(State.Turn)
				.OnEntry(() =>
					{
						View.DiceClick += OnDiceClick;
					})
				.OnExit(() =>
					{
						View.DiceClick -= OnDiceClick;
					});
		}
	}
}

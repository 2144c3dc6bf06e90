/*
 * Connects the roll and save controls and the table's cup to the roll and collect commands. It
 * enables them only during the Turn state and re-checks them whenever the scoring combinations
 * change. Entry and exit callbacks are registered on GameplayState once, in OnRegister.
 */
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.model.game.api;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.gameplay.components
{
	public class ControlsMediator : EventMediator
	{
		[Inject]
		public IGameplayModel GameplayModel { get; set; }
		[Inject]
		public IGameplayState GameplayState { get; set; }
		[Inject]
		public ControlsBar View { get; set; }

		[Inject]
		public TableView TableView { get; set; }

		private bool _removed;

		public override void OnRegister()
		{
			base.OnRegister();

			View.ButtonRoll.onClick.AddListener(OnButtonRoll);
			View.ButtonSave.onClick.AddListener(OnButtonSave);
			View.ButtonRoll.interactable = false;
			View.ButtonSave.interactable = false;

			TableView.TouchCup += OnTouchCup;

			GameplayState.Configure(com.telrania.dice.legends.model.game.api.State.Turn)
				.OnEntry(() =>
					{
						// The cup shakes on entering a turn only if a roll is allowed.
						if (!_removed) TableView.ShakeCup(GameplayModel.CanRoll());
					})
				.OnExit(() =>
					{
						if (!_removed) TableView.ShakeCup(false);
					})
				.OnEntry(() => { if (!_removed) View.ButtonRoll.interactable = GameplayModel.CanRoll(); })
				.OnExit(() => { if (!_removed) View.ButtonRoll.interactable = false; })
				.OnExit(() => { if (!_removed) View.ButtonSave.interactable = false; })
				.OnEntry(() => { if (!_removed) GameplayModel.ScoringCombinationsChanged += OnDeckChanged; })
				.OnExit(() => GameplayModel.ScoringCombinationsChanged -= OnDeckChanged);
		}

		public override void OnRemove()
		{
			base.OnRemove();

			View.ButtonRoll.onClick.RemoveListener(OnButtonRoll);
			View.ButtonSave.onClick.RemoveListener(OnButtonSave);

			TableView.TouchCup -= OnTouchCup;

			// OnRemove does not unregister the state callbacks, so this flag keeps them from
			// touching the view after removal.
			_removed = true;
			GameplayModel.ScoringCombinationsChanged -= OnDeckChanged;
		}

		private void OnButtonSave()
		{
			// The save button's own Button stays clickable whatever its interactable state, so
			// clicks arrive here even when saving is not allowed. During a turn such a click plays
			// the alert instead of collecting.
			if (View.ButtonSave.interactable)
			{
				dispatcher.Dispatch(typeof(CollectDiceCommand));
			}
			else if (GameplayState.IsInState(com.telrania.dice.legends.model.game.api.State.Turn))
			{
				View.PlayAlert();
			}
		}

		private void OnButtonRoll()
		{
			dispatcher.Dispatch(typeof(RollDiceCommand));
		}

		private void OnTouchCup()
		{
			// Touching the cup rolls only when the roll button is enabled.
			if (View.ButtonRoll.interactable)
			{
				OnButtonRoll();
			}
		}

		protected virtual void OnDeckChanged()
		{
			View.ButtonRoll.interactable = GameplayModel.CanRoll();
			View.ButtonSave.interactable = GameplayModel.CanCollect();

			// The cup shakes exactly when rolling is possible.
			TableView.ShakeCup(View.ButtonRoll.interactable);
		}
	}
}

/*
 * Forwards gameplay model events to SelectedDiceDeckView and the dice-assets signal to its asset
 * pool. A new selection is added to the current row, a deselection is removed from it, and roll
 * changes move and lock rows. Combination changes redraw the hints. OnDiceClick is defined here
 * but wired up only by subclasses.
 */
using System.Linq;
using com.telrania.dice.legends.Assets.Scripts.view.gameplay.common;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.gameplay.api;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.gameplay.common.components.deck;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.gameplay.components
{
	public class SelectedDiceDeckMediator : EventMediator
	{
		[Inject]
		public IScoringProcessor ScoringProcessor { get; set; }

		[Inject]
		public IGameplayModel GameplayModel { get; set; }

		[Inject]
		public SelectedDiceDeckView View { get; set; }

		[Inject]
		public GameplaySignal.DiceAssetsLoaded DiceAssetsLoadedSignal { get; set; }

		public override void OnRegister()
		{
			GameplayModel.Cleared += OnClearTable;
			// The view method is subscribed directly, so the model's rows restore the whole grid.
			GameplayModel.SelectedDiceChanged += View.SetSelectedDice;
			GameplayModel.DieSelected += OnDieSelected;
			GameplayModel.DieDeselected += OnDieDeselected;
			GameplayModel.ScoringCombinationsChanged += UpdateScoringCombinations;
			GameplayModel.RollNumberChange += OnRollNumberChange;
			GameplayModel.CurrentPlayerChanged += OnCurrentPlayerChanged;
			DiceAssetsLoadedSignal.AddListener(View.PoolDiceAssets);
		}


		public override void OnRemove()
		{
			GameplayModel.Cleared -= OnClearTable;
			GameplayModel.SelectedDiceChanged -= View.SetSelectedDice;
			GameplayModel.DieSelected -= OnDieSelected;
			GameplayModel.DieDeselected -= OnDieDeselected;
			GameplayModel.ScoringCombinationsChanged -= UpdateScoringCombinations;
			GameplayModel.RollNumberChange -= OnRollNumberChange;
			GameplayModel.CurrentPlayerChanged -= OnCurrentPlayerChanged;
			DiceAssetsLoadedSignal.RemoveListener(View.PoolDiceAssets);
		}

		private void OnCurrentPlayerChanged(IPlayerModel currentPlayer)
		{
			View.SetCurrentPlayerAssets(currentPlayer.UserModel);
		}

		private void OnRollNumberChange()
		{
			View.SetRollNumber(GameplayModel.RollNumber);
			// Hints belong to the previous row, so they are dropped when the roll changes.
			View.ClearHints();
		}

		private void OnClearTable()
		{
			View.Clear();
		}

		protected void OnDiceClick(SelectedDiceView dice)
		{
			// Clicking a placed die deselects its face in the model; the model's DieDeselected
			// event then removes it from the view.
			GameplayModel.DeselectDie(dice.Face);
		}

		private void OnDieSelected(int face)
		{
			// The new die's column is one less than the selection count, e.g. a third selected die
			// goes to column 2.
			var rowNumber = GameplayModel.SelectedDice.Count() - 1;
			View.CreateDice(View.CurrentRow, rowNumber, face);
		}

		protected void OnDieDeselected(int face)
		{
			View.RemoveDie(face);
		}

		private void UpdateScoringCombinations()
		{
			// A null list means no combination is scoring, so hints are cleared and the row label
			// blanked.
			if (GameplayModel.ScoringCombinations != null)
			{
				View.ShowScoringCombinations(GameplayModel.ScoringCombinations);
			}
			else
			{
				View.ClearHints();
				View.SetZeroPoints();
			}
		}
	}
}

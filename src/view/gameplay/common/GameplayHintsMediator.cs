/*
 * Connects the GameplayHints view to the gameplay events. The highlight and clear signals, and the
 * table's DiceChanged event, go straight to the view. When TipDelay is above zero, entering the
 * Turn state works out the scoring combinations for the round dice and asks the view to highlight
 * those dice after the delay. Leaving Turn clears the highlights.
 */
using System.Linq;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.service.gameplay.api;
using com.telrania.dice.legends.view.gameplay.components;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.gameplay.common
{
    public class GameplayHintsMediator : EventMediator
    {
        [Inject]
        public GameplaySignal.HighlightScoringDice HighlightScoringDice { get; set; }

        [Inject]
        public GameplaySignal.ClearDiceHighlights ClearDiceHighlights { get; set; }

        [Inject(GameplaySettings.TipDelay)]
        public float TipDelay { get; set; }

        [Inject]
        public IGameplayModel GameplayModel { get; set; }

        [Inject]
        public IGameplayState GameplayState { get; set; }

        [Inject]
        public IScoringProcessor ScoringProcessor { get; set; }

        [Inject]
        public GameplayHints View { get; set; }

        [Inject]
        public TableView TableView { get; set; }

        public override void OnRegister()
        {
            HighlightScoringDice.AddListener(View.HighlightDice);
            ClearDiceHighlights.AddListener(View.ClearHighlights);

            TableView.DiceChanged += View.UpdateHighlights;

            // With the context's value of 4, tips appear 4 seconds into a turn. A value of zero or
            // below leaves the Turn state without any tip handlers.
            if (TipDelay > 0)
            {
                GameplayState.Configure(State.Turn)
                    .OnEntry(ShowTips)
                    .OnExit(View.ClearHighlights);
            }
        }

        private void ShowTips()
        {
            // No tip is scheduled when IsFarkle reports true.
            if (GameplayModel.IsFarkle())
            {
                return;
            }
            var combinations = ScoringProcessor.GetScoringCombinations(GameplayModel.RoundDice);
            // The dice of all scoring combinations are flattened into one list and mapped to the
            // matching table dice.
            var dice = TableView.GetDice(combinations.SelectMany(m => m.Dice));
            View.HighlightDice(dice, TipDelay);
        }

        /// <summary>
        /// This removes the same delegates added in OnRegister.
        /// </summary>
        public override void OnRemove()
        {
            HighlightScoringDice.RemoveListener(View.HighlightDice);
            ClearDiceHighlights.RemoveListener(View.ClearHighlights);

            TableView.DiceChanged -= View.UpdateHighlights;
        }
    }
}

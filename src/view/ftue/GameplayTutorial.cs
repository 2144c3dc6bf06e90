namespace com.telrania.dice.legends.view.ftue
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Tutorial of the offline jackpot match: besides the steps it holds whether dice may be
    /// collected, asks for table dice to be highlighted and owns the highlight of a scoring
    /// combination until the step passes.
    /// </summary>
    public class GameplayTutorial : TutorialController
    {
        private GameObject _combinationHighlight;

        public event Action<int[], float> TableDiceHighlightRequested;

        public bool CanCollect { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            CanCollect = true;
        }

        public void ToggleCanCollect(bool canCollect)
        {
            CanCollect = canCollect;
        }

        /// <summary>
        /// Dice are given by their index on the table.
        /// </summary>
        public void HighlightTableDice(int[] dice, float delay)
        {
            if (TableDiceHighlightRequested != null)
            {
                TableDiceHighlightRequested(dice, delay);
            }
        }

        public void HighlightScoringCombination(GameObject highlight)
        {
            ClearCombinationHighlight();
            _combinationHighlight = highlight;
        }

        public override void PassCurrentStep()
        {
            ClearCombinationHighlight();
            base.PassCurrentStep();
        }

        protected override void OnDestroy()
        {
            ClearCombinationHighlight();
            base.OnDestroy();
        }

        private void ClearCombinationHighlight()
        {
            if (_combinationHighlight != null)
            {
                Destroy(_combinationHighlight);
                _combinationHighlight = null;
            }
        }
    }
}

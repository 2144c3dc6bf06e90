/*
 * Forwards gameplay model events to the popup container. A round history change goes straight to
 * the view. A change in scoring combinations shows the bonus popup only when the bonus score for
 * the current combinations is above zero.
 */
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.service.gameplay.api;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.gameplay.common
{
    public class GameplayPopupContainerMediator : EventMediator
    {
        [Inject]
        public IGameplayModel GameplayModel { get; set; }

        [Inject]
        public IScoringProcessor ScoringProcessor { get; set; }

        [Inject]
        public GameplayPopupContainer View { get; set; }

        public override void OnRegister()
        {
            GameplayModel.RoundHistoryChanged += View.OnHistoryChanged;
            GameplayModel.ScoringCombinationsChanged += OnScoringCombinationsChanged;
        }

        private void OnScoringCombinationsChanged()
        {
            // A bonus of zero or less shows nothing.
            if(ScoringProcessor.GetBonusScore(GameplayModel.ScoringCombinations) > 0)
                View.ShowHintBonusScore();
        }

        public override void OnRemove()
        {
            // Removing works because a method-group delegate made from the same target and method
            // compares equal to the one that was added.
            GameplayModel.RoundHistoryChanged -= View.OnHistoryChanged;
            GameplayModel.ScoringCombinationsChanged -= OnScoringCombinationsChanged;
        }
    }
}

/*
 * Keeps one game card's padlock and play button in step with the user's level and coin balance.
 * Both are recomputed on registration, when the card receives a template, and whenever balance or
 * level changes; OnRemove drops the three subscriptions taken in OnRegister. The padlock depends
 * on level alone, while play needs both the level and enough coins.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.lobby.gameselector
{
    public class GameTemplateButtonMediator : EventMediator
    {
        [Inject]
        public IUserModel UserModel { get; set; }

        [Inject]
        public GameTemplateButton View { get; set; }

        public override void OnRegister()
        {
            UserModel.BalanceChanged += OnUserBalanceChanged;
            UserModel.LevelChanged += OnUserLevelChanged;
            View.TemplateChanged += ViewOnTemplateChanged;
            // Does nothing if the card has no template yet; TemplateChanged triggers the same
            // check once Setup runs.
            UpdateLock();
            // Play is enabled only when coins cover the cost and the level is reached, e.g.
            // balance 500 and cost 500 enable it at the game's level.
            if (View.GameTemplate != null)
                View.TogglePlayButton(UserModel.CoinsBalance >= View.GameTemplate.Cost && View.GameTemplate.GameLevel <= UserModel.Level);
        }

        public override void OnRemove()
        {
            UserModel.BalanceChanged -= OnUserBalanceChanged;
            UserModel.LevelChanged -= OnUserLevelChanged;
            View.TemplateChanged -= ViewOnTemplateChanged;
        }

        private void ViewOnTemplateChanged(GameTemplateButton gameTemplateButton, GameTemplate gameTemplate)
        {
            UpdateLock();
            View.TogglePlayButton(UserModel.CoinsBalance >= View.GameTemplate.Cost && View.GameTemplate.GameLevel <= UserModel.Level);
        }

        private void OnUserBalanceChanged(double j)
        {
            UpdateLock();
            View.TogglePlayButton(UserModel.CoinsBalance >= View.GameTemplate.Cost && View.GameTemplate.GameLevel <= UserModel.Level);
        }

        /// <summary>
        /// Unlock enables the button, so play is set again from the balance after it.
        /// </summary>
        private void OnUserLevelChanged(int j)
        {
            UpdateLock();
            View.TogglePlayButton(UserModel.CoinsBalance >= View.GameTemplate.Cost && View.GameTemplate.GameLevel <= UserModel.Level);
        }

        private void UpdateLock()
        {
            var template = View.GameTemplate;
            if (template == null)
                return;

            // A game is locked when its level is above the user's, e.g. a level 5 game for a level
            // 4 user; an equal level unlocks it.
            if (template.GameLevel > UserModel.Level)
            {
                View.Lock();
            }
            else
            {
                View.Unlock();
            }
        }
    }
}

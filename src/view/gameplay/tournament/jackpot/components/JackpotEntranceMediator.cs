/*
 * Drives the jackpot entrance panel. It fills the rules from the selected lobby game and mirrors
 * jackpot changes. When the context view's animation completes, it starts the game and removes the
 * panel.
 */
using com.telrania.dice.legends.model.game.jackpot;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.view.gameplay.common;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.tournament.jackpot.components
{
    public class JackpotEntranceMediator : EventMediator
    {
        [Inject]
        public JackpotEntrance View { get; set; }

        [Inject]
        public ILobbyModel LobbyModel { get; set; }

        [Inject]
        public IJackpotGameplayModel GameplayModel { get; set; }

        [Inject]
        public IGameplayContextView ContextView { get; set; }

        public override void OnRegister()
        {
            ContextView.AnimationComplete += OnAnimationComplete;
            GameplayModel.JackpotChanged += View.SetJackpot;
        }

        public override void OnRemove()
        {
            ContextView.AnimationComplete -= OnAnimationComplete;
            GameplayModel.JackpotChanged -= View.SetJackpot;
        }

        [PostConstruct]
        public void UpdateJackpot()
        {
            // The rules come from the lobby's selected game: points to win and number of rounds.
            View.SetRules(LobbyModel.SelectedGame.PointToWin, LobbyModel.SelectedGame.RoundNumber);
        }

	    private void OnAnimationComplete()
        {
            // The game starts first, and then the panel's GameObject is destroyed, so the entrance
            // is gone once play begins.
            GameplayModel.StartGame();
            Destroy(View.gameObject);
        }
    }
}

/*
 * Keeps the jackpot header in step with the gameplay model. In Start it sets the rules and the
 * starting pot from the selected lobby game, and on each JackpotChanged it animates the pot.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.game.jackpot;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.gameplay.tournament.jackpot.components
{
    public class JackpotHeaderMediator : EventMediator
    {
        [Inject]
        public JackpotHeaderView View { get; set; }

        [Inject]
        public ILobbyModel LobbyModel { get; set; }

        [Inject]
        public IJackpotGameplayModel GameplayModel { get; set; }

        public override void OnRegister()
        {
            GameplayModel.JackpotChanged += View.UpdateJackpot;
        }

        public override void OnRemove()
        {
            GameplayModel.JackpotChanged -= View.UpdateJackpot;
        }

        public void Start()
        {
            GameTemplate selectedGameTemplate = LobbyModel.SelectedGame;
            View.SetRules(selectedGameTemplate.PointToWin, selectedGameTemplate.RoundNumber);
            // The starting amount is set without animation; later changes tween from the value on
            // screen.
            View.SetJackpot(selectedGameTemplate.Win);
        }


    }
}

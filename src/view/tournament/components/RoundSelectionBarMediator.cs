/*
 * Links the round selection bar to the lobby models. At registration it sets the title from the
 * selected game. It refreshes the bar whenever the tournament lobby's round templates change. On
 * Play it stores the chosen round in the model, then dispatches SearchTournamentCommand.
 */
using System.Collections.Generic;
using com.telrania.dice.legends.controller.lobby.tournament;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby;
using com.telrania.dice.legends.model.lobby.api;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.tournament.components
{
    public class RoundSelectionBarMediator : EventMediator
    {
        [Inject]
        public RoundSelectionBar View { get; set; }

        [Inject]
        public ILobbyModel LobbyModel { get; set; }

        [Inject]
        public ITournamentLobbyModel TournamentLobbyModel { get; set; }

        public override void OnRegister()
        {
            View.SetGameTemplate(LobbyModel.SelectedGame);
            // The bar receives rounds only when this event fires. Templates already present at
            // registration are not pushed here.
            TournamentLobbyModel.RoundTemplatesChanged += OnRoundTemplatesChanged;
            // Pressing Play starts a tournament search for the chosen round.
            View.OnEnterRound += EnterRound;
        }

        private void EnterRound(RoundTemplate template)
        {
            // The round is recorded in the model before the dispatch, as the command is sent
            // without a payload.
            TournamentLobbyModel.SelectRound(template);
            dispatcher.Dispatch(typeof(SearchTournamentCommand));
        }

        private void OnRoundTemplatesChanged(IEnumerable<RoundTemplate> roundTemplates)
        {
            View.SetRoundTemplates(roundTemplates);
        }

        public override void OnRemove()
        {
            TournamentLobbyModel.RoundTemplatesChanged -= OnRoundTemplatesChanged;
            View.OnEnterRound -= EnterRound;
        }
    }
}

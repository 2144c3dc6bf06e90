/*
 * Requests the round templates of the selected game from the lobby service on the game server and
 * stores them in the tournament lobby model. Retain keeps the command open until the response has
 * been written, so commands that follow it in a sequence see the rounds.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.service.lobby.api;
using com.telrania.dice.legends.service.network.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.lobby.tournament
{
    public class GetRoundTemplatesCommand : global::strange.extensions.command.impl.Command
    {
        [Inject] public IGameServer GameServer { get; set; }
        [Inject] public ITournamentLobbyModel TournamentLobbyModel { get; set; }
        [Inject] public ILobbyModel LobbyModel { get; set; }
        [Inject] public ILobbyService LobbyService { get; set; }

        public override void Execute()
        {
            Retain();

            GameServer.SendRequest<GameTemplateRoundRequest, GameTemplateRoundResponse>(ServiceType.LOBBY,
                new GameTemplateRoundRequest(LobbyModel.SelectedGame.Id),
                OnRoundTemplatesResponse);
        }

        private void OnRoundTemplatesResponse(GameTemplateRoundResponse response)
        {
            TournamentLobbyModel.SetRoundTemplates(response.GameTemplatesRounds);
            Release();
        }
    }
}

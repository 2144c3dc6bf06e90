/*
 * Searches a tournament game for the selected template and the current round number, sending an
 * analytics event before the request. On an OK result it loads the tournament gameplay scene. On
 * any other result it only marks the command failed and leaves the scene unchanged.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.service.network.api;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.lobby.tournament
{
    public class SearchTournamentCommand : EventCommand
    {
        [Inject] public IGameServer GameServer { get; set; }
        [Inject] public SceneSignal.LoadSceneAsync LoadSceneAsyncSignal { get; set; }
        [Inject] public ILobbyModel LobbyModel { get; set; }
        [Inject] public ITournamentLobbyModel TournamentLobbyModel { get; set; }

        public override void Execute()
        {
            Retain();

			GoogleAnalytics.Client.SendEventHit("Play Game", "Search Game", "Tournament", -1, false);

            GameServer.SendRequest<TournamentSearchGameRequest, TournamentSearchGameResponse>(ServiceType.TOURNAMENT,
                new TournamentSearchGameRequest(LobbyModel.SelectedGame.Id, TournamentLobbyModel.CurrentRound.RoundNumber),
                OnResponse);
        }

        private void OnResponse(TournamentSearchGameResponse response)
        {
            Debug.Log(response.ToString());
            if (response.Result.ErrorCode == ErrorCode.OK)
            {
                LoadSceneAsyncSignal.Dispatch(Scene.TournamentGameplay);
            }
            else
            {
                Fail();
            }

            // Release runs on both paths, so the command ends once the response arrives.
            Release();
        }
    }
}

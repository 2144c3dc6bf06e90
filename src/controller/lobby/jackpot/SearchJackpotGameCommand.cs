/*
 * Asks the jackpot service on the game server to search a game for the lobby's selected template,
 * logging an analytics event first. The command stays retained until the response arrives. On any
 * error it marks itself failed and sends the player back to the lobby scene.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.service.network.api;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.lobby.jackpot
{
    public class SearchJackpotGameCommand : EventCommand
    {
        [Inject] public IGameServer GameServer { get; set; }
        [Inject] public SceneSignal.LoadSceneAsync LoadSceneAsyncSignal { get; set; }
        [Inject] public ILobbyModel LobbyModel { get; set; }
        [Inject] public ApplicationSignal.MaintenanceMode MaintenanceModeSignal { get; set; }

        public override void Execute()
        {
            Retain();

			GoogleAnalytics.Client.SendEventHit("Play Game", "Search Game", "Jackpot", -1, false);

            GameServer.SendRequest<JackpotSearchGameRequest, JackpotSearchGameResponse>(ServiceType.JACKPOT,
                new JackpotSearchGameRequest(LobbyModel.SelectedGame.Id),
                OnResponse);
        }

        private void OnResponse(JackpotSearchGameResponse response)
        {
            Debug.Log(response.ToString());
            // An OK result needs nothing here beyond ending the command. For maintenance mode the
            // maintenance signal also fires, before the failure and the lobby reload.
            if (response.Result.ErrorCode != ErrorCode.OK)
            {
                Debug.LogError(response.Result.ErrorMessage);
				if (response.Result.ErrorCode == ErrorCode.MAINTENANCE_MODE)
				{
					MaintenanceModeSignal.Dispatch("3");
				}
				Fail();
                LoadSceneAsyncSignal.Dispatch(Scene.Lobby);
            }

            Release();
        }
    }
}

/*
 * Starts and cancels head-to-head opponent search by sending H2H requests to the game server for
 * the lobby's selected game. Starting also sends an analytics event. The replies lead only to
 * logs, a maintenance signal, or a call to the caller's onFail.
 */
using System;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.searchgame.api;
using static com.telrania.dice.legends.ApplicationSignal;

namespace com.telrania.dice.legends.service.searchgame
{
    public class H2HMatchmakingService : IMatchmakingService
    {
        [Inject]
        public IGameServer GameServer { get; set; }
        [Inject]
        public ILobbyModel LobbyModel { get; set; }
        [Inject]
        public MaintenanceMode MaintenanceModeSignal { get; set; }

        public void StartMatchmaking(Action onFail)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Gameplay, "h2h Start matchmaking");
            GoogleAnalytics.Client.SendEventHit("Play Game", "Search Game", "H2h", -1, false);
            GameServer.SendRequest<H2hSearchGameRequest, H2hSearchGameResponse>(ServiceType.H2H, new H2hSearchGameRequest(LobbyModel.SelectedGame.Id), response =>
            {
                // onFail runs for maintenance mode and every other non-OK code; an OK reply is
                // only logged.
                switch (response.Result.ErrorCode)
                {
                    case ErrorCode.OK:
                        DlLogger.LogInfo(DlLogger.LogCategory.Gameplay, "Opponent found");
                        break;
                    case ErrorCode.MAINTENANCE_MODE:
                        // The maintenance signal is dispatched before onFail runs.
                        MaintenanceModeSignal.Dispatch("4");
                        DlLogger.LogError(DlLogger.LogCategory.Gameplay, "Maintenance mode");
                        onFail();
                        break;
                    default:
                        DlLogger.LogError(DlLogger.LogCategory.Gameplay, "MatchMaking Error: " + response.Result.ErrorMessage);
                        onFail();
                        break;
                }
            });
        }

        public void InterruptMatchmaking()
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Gameplay, "Interrupt matchmaking");
            // The caller gets no result; a failed cancellation is only logged.
            GameServer.SendRequest<H2hSearchGameCancelRequest, H2hSearchGameCancelResponse>(ServiceType.H2H, new H2hSearchGameCancelRequest(), (response) =>
            {
                if (response.Result.ErrorCode == ErrorCode.OK)
                {
                    DlLogger.LogInfo(DlLogger.LogCategory.Gameplay, "Searching opponent Interrupted");
                }
                else
                {
                    DlLogger.LogError(DlLogger.LogCategory.Gameplay, (string.Format("MatchMaking Cancelling Error: {0}, {1}", response.Result.ErrorCode, response.Result.ErrorMessage)));
                }
            });
        }
    }
}

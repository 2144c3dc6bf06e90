/*
 * Sets up the lobby from the game server. It sends the user's level to the lobby service and
 * stores the returned total list size and template index in the lobby model. Only then does it
 * dispatch the Setup signal.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.view.lobby;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.lobby
{
    public class SetupLobbyCommand : EventCommand
    {
        [Inject] public LobbySignal.Setup SetupSignal { get; set; }

        [Inject] public ILobbyModel LobbyModel { get; set; }

        [Inject] public IUserModel UserModel { get; set; }

        [Inject] public IGameServer GameServer { get; set; }

        public override void Execute()
        {
            // Held open until the server response arrives, so listeners of the Setup signal see a
            // model that already has the size and index.
            Retain();

            GameServer.SendRequest<UserGameTemplateIndexRequest, UserGameTemplateIndexResponse>(ServiceType.LOBBY,
                new UserGameTemplateIndexRequest(UserModel.Level),
                response =>
                {
                    LobbyModel.Setup(response.TotalSize, response.TemplateIndex);

                    SetupSignal.Dispatch();
                    Release();
                });
        }
    }
}

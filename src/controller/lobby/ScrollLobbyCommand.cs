/*
 * Passes the scroll position stored in the lobby model to the ScrollLobby signal, so its listeners
 * can scroll the lobby to that place.
 */
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.view.lobby;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.lobby
{
    public class ScrollLobbyCommand : EventCommand
    {
        [Inject] public LobbySignal.ScrollLobby ScrollLobbySignal { get; set; }
        [Inject] public ILobbyModel LobbyModel { get; set; }

        public override void Execute()
        {
            ScrollLobbySignal.Dispatch(LobbyModel.ScrollPosition);
        }
    }
}

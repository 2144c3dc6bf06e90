/*
 * Signal types shared inside the lobby context: Setup carries no data, ScrollLobby carries an int
 * and SelectGame carries a GameTemplate.
 */
using com.telrania.dice.legends.model.dto;
using strange.extensions.signal.impl;

namespace com.telrania.dice.legends.view.lobby
{
    public class LobbySignal
    {
        public class Setup : Signal
        {
        }

        public class ScrollLobby : Signal<int>
        {
        }

        public class SelectGame : Signal<GameTemplate>
        {
        }
    }
}

/*
 * Starts matchmaking with a failure callback, and interrupts it.
 */
using System;

namespace com.telrania.dice.legends.service.searchgame.api
{
    public interface IMatchmakingService
    {
        void StartMatchmaking(Action onFail);
        void InterruptMatchmaking();
    }
}

/*
 * Read side of the bonus: an availability flag and an integer waiting time, each with an event
 * carrying its new value.
 */
using System;

namespace com.telrania.dice.legends.service.bonus.api 
{
    public interface IBonusState 
    {
        event Action<bool> BonusAvailable;
        event Action<int> WaitingTimeChanged;

        bool IsBonusAvailable { get; }
        int NextBonusWaitingTime { get; }
    }
}

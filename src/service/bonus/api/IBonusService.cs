/*
 * Requests bonus state and collects a bonus; the collect call reports a bool through a callback.
 */
using System;

namespace com.telrania.dice.legends.service.bonus.api
{
    public interface IBonusService
    {
        void RequestBonusState();
        void CollectBonus(Action<bool> onResponse);
    }
}

/*
 * Two gift tabs, Send and Collect, and a service that fetches the gift list and user stats,
 * collects a gift by token and sends one to a user id. Collect errors are reported as strings
 * through an event.
 */
using System;

namespace com.telrania.dice.legends.service.gift.api
{
    public enum GiftsTab
    {
        Send,
        Collect,
    }

    public interface IGiftService
    {
        event Action<string> GiftCollectError;

        void GetList();
        void GetUserStat();
        void CollectGift(string giftToken);
        void SendGift(string userId);
    }
}

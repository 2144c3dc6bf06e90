/*
 * Gift screen state: friends to send to, coupon gifts, daily gifts, user stats, the open tab and a
 * gift count. The four data sets, the count and collected coupons each have an event carrying the
 * new value, while the tab has none. Outcome calls record a sent gift, a cancelled send by user
 * id, a collected coupon and a collected daily gift, and Clear resets the model.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.service.gift.dto;
using com.telrania.dice.legends.model.dto;

namespace com.telrania.dice.legends.service.gift.api
{
    public interface IGiftsModel
    {
        event Action<CollectResponse> CouponCollected;
        event Action<IEnumerable<FriendToSend>> FriendsUpdated;
        event Action<IEnumerable<CouponInfo>> GiftsUpdated;
        event Action<IEnumerable<DailyGift>> DailyGiftsUpdated;
        event Action<UserStatsResponse> StatsUpdated;
        event Action<int> GiftsCountChanged;

        IEnumerable<FriendToSend> Friends { get; }
        IEnumerable<CouponInfo> Gifts { get; }
        IEnumerable<DailyGift> DailyGifts { get; }
        UserStatsResponse UserStats { get; }
        GiftsTab CurrentTab { get; }
        int GiftsCount { get; }

        void SelectTab(GiftsTab tab);
        /// <summary>
        /// Takes no argument, whereas UpdateUserStats, UpdateGifts and UpdateDailyGifts each take
        /// the new data.
        /// </summary>
        void UpdateFriends();
        void UpdateUserStats(UserStatsResponse stats);
        void UpdateGifts(IEnumerable<CouponInfo> gifts);
        void UpdateDailyGifts(IEnumerable<DailyGift> dailyGifts);
        void GiftSent(GiftSentResponse response);
        void GiftCancelSend(string userId);
        void GiftCollected(CollectResponse response);
        void DailyGiftCollected(DailyGift gift);
        void Clear();
    }
}

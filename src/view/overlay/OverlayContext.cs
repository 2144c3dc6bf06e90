/*
 * Strange context for the overlay layer. The constructor builds a table that maps three
 * notification view types to prefab names. mapBindings injects that table as IDictionary<Type,
 * string>, then pairs each overlay view with its mediator: the navigation bar, notifications,
 * profile, payment page, leaderboard, gifts, dialog container and in-game preloader.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.service.notification.impl.notification;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.common.components.notification;
using com.telrania.dice.legends.view.gifts;
using com.telrania.dice.legends.view.gifts.collect;
using com.telrania.dice.legends.view.gifts.send;
using com.telrania.dice.legends.view.leaderboard;
using com.telrania.dice.legends.view.overlay.notification;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.dice.legends.view.overlay.preloader;
using com.telrania.dice.legends.view.pp;
using com.telrania.dice.legends.view.profile;
using strange.extensions.context.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.overlay
{
    public class OverlayContext : MVCSContext
    {
        /// <summary>
        /// Keyed by notification class. A type missing from the table has no prefab name here.
        /// </summary>
        private readonly IDictionary<Type, string> _notificationPrefabs;

        public OverlayContext(OverlayContextView view, bool autoMapping) : base(view, autoMapping)
        {
            // Each value is the prefab name for that notification type. A new notification type
            // needs its own row.
            _notificationPrefabs = new Dictionary<Type, string>
                                   {
                                       {typeof(LevelUpNotification), "LevelUpNotification"},
                                       {typeof(JackpotResultNotification), "JackpotResultNotification"},
                                       {typeof(TournamentResultNotification), "TournamentResultNotification"}
                                   };
        }

        protected override void mapBindings()
        {
            // Bound as a value, so every injection of IDictionary<Type, string> in this context
            // receives this same instance.
            injectionBinder.Bind<IDictionary<Type, string>>().ToValue(_notificationPrefabs);

            // Each binding makes the mediator when a view of that type registers with this
            // context. The gift item views have mediators of their own.
            mediationBinder.Bind<NavigationBarView>().ToMediator<NavigationBarMediator>();
            mediationBinder.Bind<NotificationBar>().ToMediator<NotificationBarMediator>();
            mediationBinder.Bind<ProfileView>().ToMediator<ProfileMediator>();
            mediationBinder.Bind<PaymentPageView>().ToMediator<PaymentPageMediator>();
            mediationBinder.Bind<TournamentNotification>().ToMediator<TournamentNotificationMediator>();
            mediationBinder.Bind<LeaderboardView>().ToMediator<LeaderboardMediator>();
            mediationBinder.Bind<LeaderboardScrollableListView>().ToMediator<LeaderboardScrollableListMediator>();
            mediationBinder.Bind<GiftsDialogView>().ToMediator<GiftsPopupMediator>();
            mediationBinder.Bind<GiftsCollectView>().ToMediator<GiftsCollectMediator>();
            mediationBinder.Bind<GiftsSendView>().ToMediator<GiftsSendMediator>();
            mediationBinder.Bind<GiftCollectItemView>().ToMediator<GiftCollectItemMediator>();
            mediationBinder.Bind<DailyGiftItemView>().ToMediator<DailyGiftItemMediator>();
            mediationBinder.Bind<GiftSendItemView>().ToMediator<GiftSendItemMediator>();
            mediationBinder.Bind<DialogContainer>().ToMediator<DialogContainerMediator>();
            mediationBinder.Bind<IngamePreloaderView>().ToMediator<PopupPreloaderMediator>();
        }
    }
}

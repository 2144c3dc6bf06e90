/*
 * Connects the collect tab to the gifts model. It forwards updates of the coupon list and the
 * daily gift list to the view. Each non-null stats update pushes the collect limit to the view and
 * asks the gift service for the gift list, which later comes back through GiftsUpdated.
 */
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.service.gift.dto;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.gifts.collect
{
    public class GiftsCollectMediator : Mediator
    {
        [Inject]
        public GiftsCollectView View { get; set; }

        [Inject]
        public IGiftsModel Model { get; set; }

        [Inject]
        public IGiftService GiftService { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            Model.GiftsUpdated += View.UpdateGifts;
            Model.DailyGiftsUpdated += View.UpdateDailyGifts;
            Model.StatsUpdated += OnStatsUpdated;
        }

        public override void OnRemove()
        {
            base.OnRemove();
            Model.GiftsUpdated -= View.UpdateGifts;
            Model.DailyGiftsUpdated -= View.UpdateDailyGifts;
            Model.StatsUpdated -= OnStatsUpdated;
        }

        private void OnStatsUpdated(UserStatsResponse stats)
        {
            // A null stats update is ignored; the limit is read from the model's stats, not from
            // the argument.
            if (stats != null)
            {
                View.SetLimit(Model.UserStats.UserToUserStats.CollectLimit);
                GiftService.GetList();
            }
        }
    }
}

/*
 * Connects the gift model to GiftsSendView. Friend-list updates from the model go straight to
 * View.UpdateFriends. Each non-null stats update asks the model to refresh the friend list, which
 * then arrives through that same event.
 */
using strange.extensions.mediation.impl;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.service.gift.dto;


namespace com.telrania.dice.legends.view.gifts.send
{
    public class GiftsSendMediator : Mediator
    {
        [Inject]
        public GiftsSendView View { get; set; }

        [Inject]
        public IGiftsModel Model { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            Model.StatsUpdated += OnUserStatsUpdated;
            Model.FriendsUpdated += View.UpdateFriends;
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Removal uses the same method groups as registration, so the delegates match.
            Model.StatsUpdated -= OnUserStatsUpdated;
            Model.FriendsUpdated -= View.UpdateFriends;
        }

        private void OnUserStatsUpdated(UserStatsResponse stats)
        {
            if (stats != null) 
                Model.UpdateFriends();
        }
    }
}

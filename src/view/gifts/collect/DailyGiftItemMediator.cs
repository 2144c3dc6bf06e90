/*
 * Handles one daily gift row. It loads the sender's avatar, either right away if the view already
 * holds a gift or once the view reports one. A collect click sends a collect request to the gift
 * server, and only an OK answer records the gift in the model and marks the row collected.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.userservice.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.gifts.collect
{
    public class DailyGiftItemMediator : Mediator
    {
        [Inject]
        public DailyGiftItemView View { get; set; }

        [Inject]
        public IUserService UserService { get; set; }

        [Inject]
        public IGameServer GameServer { get; set; }

        [Inject]
        public IGiftsModel GiftsModel { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.Collect += OnCollect;
            // Setup may run before or after registration, so both orders have to be covered here.
            if (View.DailyGift != null)
            {
                UserService.GetUserImage(View.DailyGift.SenderAvatar, View.SetAvatar);
            }
            else
            {
                View.DailyGiftReceived += OnDailyGiftReceived;
            }
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.Collect -= OnCollect;
            View.DailyGiftReceived -= OnDailyGiftReceived;
        }

        private void OnDailyGiftReceived(DailyGift gift)
        {
            // Unsubscribes after the first gift, so a later Setup on this view does not load the
            // avatar again through this handler.
            View.DailyGiftReceived -= OnDailyGiftReceived;
            UserService.GetUserImage(gift.SenderAvatar, View.SetAvatar);
        }

        private void OnCollect()
        {
            // The request carries no gift data; the response handler reads the gift from the view.
            GameServer.SendRequest<CollectDailyGiftRequest, CollectDailyGiftResponse>(ServiceType.GIFT, new CollectDailyGiftRequest(), OnCollectDalyGift);
        }

        private void OnCollectDalyGift(CollectDailyGiftResponse response)
        {
            // Only an OK result marks the gift collected in the model and the view.
            if (response.Result.ErrorCode != ErrorCode.OK)
            {
                return;
            }
            GiftsModel.DailyGiftCollected(View.DailyGift);
            View.Collected();
        }
    }
}

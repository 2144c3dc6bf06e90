/*
 * Handles one row in the send tab. It loads the avatar of the row's user by profile id, either
 * right away or when the view reports the profile. It re-checks on each UserUpdated. A send click
 * asks the gift service to send a gift to the row's user.
 */
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.service.userservice.api;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.gifts.send
{
    public class GiftSendItemMediator : Mediator
    {
        [Inject]
        public GiftSendItemView View { get; set; }

        [Inject]
        public IUserService UserService { get; set; }

        [Inject]
        public IGiftService GiftService { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.Send += OnSend;
            View.UserUpdated += UserChanged;
            // Runs once at registration to cover a user that was set before the mediator
            // registered.
            UserChanged();
        }

        private void UserChanged()
        {
            if (View.User != null)
            {
                OnProfileReceived(View.User.UserProfile);
            }
            else
            {
                // With no user yet, the avatar waits for the view's ProfileReceived event.
                View.ProfileReceived += OnProfileReceived;
            }
        }

        public override void OnRemove()
        {
            View.ProfileReceived -= OnProfileReceived;
            View.UserUpdated -= UserChanged;
            base.OnRemove();
        }

        private void OnProfileReceived(UnityEngine.SocialPlatforms.IUserProfile user)
        {
            UserService.GetUserImageByFbId(user.id, View.SetAvatar);
        }

        private void OnSend(string userId)
        {
            // The recipient is the id from View.User's profile.
            GiftService.SendGift(View.User.UserProfile.id);
        }

    }
}

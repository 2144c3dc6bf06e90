/*
 * Links the Facebook login to the stored guest account. It sends the profile service a login
 * request with the guest token and the local Facebook user's id, first and last name, birthday and
 * current access token. The command stays retained until OnResponse, which removes its handler and
 * clears the user model's profile data before it checks the result. An error is logged, the
 * connect state machine steps back, and the command fails and releases. Success moves the machine
 * to its next state, shows the Facebook success popup if the response grants a bonus, and
 * releases.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.service.userservice.api.facebook;
using com.telrania.dice.legends.service.userservice.platform.facebook;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using Facebook.Unity;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using strange.extensions.command.impl;
using static com.telrania.dice.legends.view.overlay.PopupSignal;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.dice.legends.view.facebook;

namespace com.telrania.dice.legends.controller.social.facebook
{
    public class FbMergeAccountCommand : Command
    {
        [Inject]
        public IGameServer GameServer { get; set; }

        [Inject]
        public IUserModel UserModel { get; set; }

        [Inject]
        public ISocialPlatform SocialPlatform { get; set; }

        [Inject]
        public IPersistentStorage<DataKey> PersistentStorage { get; set; }

        [Inject]
        public FacebookConnectFsm ConnectFsm { get; set; }

        [Inject]
        public ShowPopupSignal ShowPopupSignal { get; set; }

        [Inject]
        public IAssetRegistry PopupAssetRegistry { get; set; }

        public override void Execute()
        {
            Retain();
			// The cast requires the local user to be an IFacebookLocalUser. The guest token is
			// read without a HasKey check, so both must be in place before this command runs.
			IFacebookLocalUser user = (IFacebookLocalUser) SocialPlatform.localUser;
			string guestId = PersistentStorage.LoadData<string>(DataKey.GuestAuthToken);
            GameServer.AddResponseHandler<LoginSocialNetworkAccountResponse>(ServiceType.PROFILE, OnResponse);
			GameServer.SendRequest<LoginSocialNetworkAccountRequest>(ServiceType.PROFILE, new LoginSocialNetworkAccountRequest(guestId, user.id, user.FirstName, user.LastName, user.Birthday, AccessToken.CurrentAccessToken.TokenString, SocialNetworkType.FACEBOOK));
        }

        private void OnResponse(LoginSocialNetworkAccountResponse response)
		{
			GameServer.RemoveResponseHandler<LoginSocialNetworkAccountResponse>(ServiceType.PROFILE, OnResponse);
			// Profile data is cleared before the error check, so it is cleared on both the failure
			// path and the success path.
			UserModel.ClearProfileData();

            if (response.Result.ErrorCode != ErrorCode.NoError)
            {
				Debug.LogError(string.Format("LoginSocialNetworkAccountResponse, errorCode: {0}, message: {1}", response.Result.ErrorCode, response.Result.ErrorMessage));
                // A server error steps the machine back, then fails and releases the command.
                ConnectFsm.Fire(FacebookConnectFsm.FbTrigger.PreviousState);
                Fail();
                Release();
                return;
            }

            ConnectFsm.Fire(FacebookConnectFsm.FbTrigger.NextState);
            if (response.ProvideBonus)
            {
                // The popup's close callback is empty and Release runs right after the dispatch,
                // so the command does not wait for the popup.
                ShowPopupSignal.Dispatch(new PopupData
                {
					AssetName = AssetName.GetAssetName(Widget.FbSuccess),
					AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.FbSuccess)),
					Payload = new FbSuccessView.Settings(-1, () => {})
                });
            }
            Release();
        }
    }
}

/*
 * Asks for confirmation of a Facebook logout with a yes/no dialog. The command stays retained from
 * Execute until either the StillHere callback, which fails and releases it, or the server's answer
 * to the request sent by the Logout callback. That request asks the profile service to detach the
 * Facebook account under a guest token. A NoError response fires the Logout trigger, logs out the
 * local Facebook user and removes the stored login data. An error response only marks the command
 * failed. Both outcomes remove the response handler and release.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.service.userservice.api.facebook;
using com.telrania.dice.legends.service.userservice.platform.facebook;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using static com.telrania.dice.legends.view.overlay.PopupSignal;
using com.telrania.dice.legends.view.overlay.popup;
using strange.extensions.command.impl;
using System;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.controller.social.facebook
{
    public class FbLogoutCommand : Command
    {
        [Inject]
        public ISocialPlatform SocialPlatform { get; set; }

        [Inject]
        public IGameServer GameServer { get; set; }

        [Inject]
        public IPersistentStorage<DataKey> PersistentStorage { get; set; }

        [Inject]
        public ShowPopupSignal ShowPopupSignal { get; set; }

        [Inject]
        public IAssetRegistry PopupAssetRegistry { get; set; }

        [Inject]
        public FacebookConnectFsm FacebookFsm { get; set; }

        public override void Execute()
        {
            Retain();

			PopupData popupData = new PopupData
			{
				AssetName = AssetName.GetAssetName(Widget.Dialog),
				AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.Dialog)),
				Payload = new Dialog.Settings("DON'T YOU WANT GIFTS?", "Stay Facebook connected to keep getting FREE COIN GIFTS every day!", StillHere, Logout, Dialog.ButtonsType.YesNo, "KEEP GIFTS", "LOGOUT")
			};
			ShowPopupSignal.Dispatch(popupData);
        }

        private void Logout()
        {
			string guestId;
			// Reuses the stored guest token if there is one. Otherwise a new GUID string is
			// created and saved first, so later calls find and send the same guest id.
			if (PersistentStorage.HasKey(DataKey.GuestAuthToken))
			{
				guestId = PersistentStorage.LoadData<string>(DataKey.GuestAuthToken);
			}
			else
			{
				guestId = Guid.NewGuid().ToString();
				PersistentStorage.SaveData<string>(DataKey.GuestAuthToken, guestId);
			}

			// The handler is registered before the request is sent, so OnResponse can receive the
			// reply. OnResponse removes the handler on its first call.
			GameServer.AddResponseHandler<LogoutSocialNetworkAccountResponse>(ServiceType.PROFILE, OnResponse);
			GameServer.SendRequest<LogoutSocialNetworkAccountRequest>(ServiceType.PROFILE, new LogoutSocialNetworkAccountRequest(guestId, SocialNetworkType.FACEBOOK));
		}

        private void StillHere()
		{
			Fail();
			Release();
		}

        private void OnResponse(LogoutSocialNetworkAccountResponse response)
        {
            GameServer.RemoveResponseHandler<LogoutSocialNetworkAccountResponse>(ServiceType.PROFILE, OnResponse);
            if (response.Result.ErrorCode != ErrorCode.NoError)
            {
                Fail();
            }
            else
            {
                FacebookFsm.Fire(FacebookConnectFsm.FbTrigger.Logout);
                IFacebookLocalUser user = (IFacebookLocalUser) SocialPlatform.localUser;
                user.Logout();
                PersistentStorage.RemoveData<object>(DataKey.FacebookLoginData);
            }
            Release();
        }
    }
}

/*
 * Opens the Facebook mobile app invite with the configured app link and a preview image hosted
 * under the static asset base URL. The command stays retained until the asynchronous result
 * arrives. A result with no error and no cancellation logs a success event and shows a success
 * dialog, and the command is released only when that dialog closes. Any other result releases the
 * command at once. BackToTarget only writes a log line.
 */
using com.telrania.dice.legends.model.config;
using com.telrania.dice.legends.service.network.requsetbuilder;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using static com.telrania.dice.legends.view.overlay.PopupSignal;
using com.telrania.dice.legends.view.overlay.popup;
using Facebook.Unity;
using strange.extensions.command.impl;
using System;
using UnityEngine;

namespace com.telrania.dice.legends.controller.social.facebook
{
    public class FbInviteFriends: EventCommand
    {
        /// <summary>
        /// Relative path appended to the static asset base URL to form the address of the invite
        /// preview image.
        /// </summary>
        private const string PreviewImageUrl = "img/invite/invite_preview.jpg";

        [Inject]
        public IAssetRegistry PopupAssetRegistry { get; set; }

        [Inject] 
        public ShowPopupSignal ShowPopupSignal { get; set; }

        [Inject]
        public IRequestBuidler<AssetServiceRequestBuilder.RequestType> AssetServiceRequestBuilder { get; set; }

        public override void Execute()
        {
            Retain();

            GoogleAnalytics.Client.SendEventHit("Lobby", "Invite Friends", "Init");

            var smartLink = RuntimeConfig.NetworkConfig.GetSocialVariable<string>(SocialVariables.FbAppUrl);
            // The builder is asked for a StaticAsset request, and the built string is used as the
            // base URL.
            var baseUrl = AssetServiceRequestBuilder.CreateRequest(com.telrania.dice.legends.model.config.AssetServiceRequestBuilder.RequestType.StaticAsset).Build();
            var previewImageUrl = UrlUtil.Combine(baseUrl, PreviewImageUrl);

            // Both the smart link and the combined preview address are parsed with the Uri
            // constructor here, so each must be a well-formed absolute URI.
            FB.Mobile.AppInvite(new Uri(smartLink), new Uri(previewImageUrl), OnInvited);
        }

        private void OnInvited(IAppInviteResult result)
        {
            Debug.LogWarning(string.Format("FB Invite Result: {0}, {1}", result.Cancelled, result.RawResult));
            // The only success path is an empty error with no cancellation. Both errors and
            // cancellations take the else branch.
            if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
            {
                GoogleAnalytics.Client.SendEventHit("Lobby", "Invite Friends", "Success");
                ShowPopupSignal.Dispatch(new PopupData
                {
					AssetName = AssetName.GetAssetName(Widget.Dialog),
					AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.Dialog)),
					Payload = new Dialog.Settings("SUCCESS", "Your invite was sent!", () => { BackToTarget(); Release(); }, null, Dialog.ButtonsType.Ok, null)
                });
            }
            else
            {
                BackToTarget();
                Release();
            }
        }

        private void BackToTarget()
        {
            Debug.LogWarning("FB Invite backToTarget");
        }
    }
}

/*
 * Makes sure the Facebook user has the publish_actions permission, and does nothing unless
 * Facebook is the active platform. If the user's permission list already contains it, the command
 * releases at once. Otherwise it stays retained, requests the permission and waits for
 * PublishPermissionReceived.
 */
using strange.extensions.command.impl;
using com.telrania.dice.legends.service.userservice.api.facebook;
using System.Linq;
using UnityEngine.SocialPlatforms;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.util;

namespace com.telrania.dice.legends.controller.social.facebook
{
    public class FbRequestSharingPermission : EventCommand
    {
        [Inject]
        public ISocialPlatform SocialPlatform { get; set; }

        [Inject]
        public ISocialPlatformProxy SocialProxy { get; set; }

        /// <summary>
        /// Stored so that the handler unsubscribes from the same user object it subscribed to.
        /// </summary>
        private IFacebookLocalUser _fbUser;

        public override void Execute()
        {
            if(SocialProxy.ActivePlatformType != PlatformType.Facebook)
            {
                return;
            }
            Retain();

            _fbUser = (IFacebookLocalUser) SocialPlatform.localUser;
            if (_fbUser.Permissions.Contains("publish_actions"))
            {
                DlLogger.LogInfo(DlLogger.LogCategory.Login, "We are already have publish_actions permission");
                Release();
            }
            else
            {
                DlLogger.LogInfo(DlLogger.LogCategory.Login, "Request publish_actions permission");
                _fbUser.PublishPermissionReceived += OnPublishPermissionsReceived;
                _fbUser.RequestPublishPermission();
            }
        }

        private void OnPublishPermissionsReceived(bool isApproved)
        {
            _fbUser.PublishPermissionReceived -= OnPublishPermissionsReceived;
            DlLogger.LogInfo(DlLogger.LogCategory.Login, string.Format("publish_actions permission approved: {0}", isApproved));
            // A refusal marks the command failed. In both cases the command releases after the
            // handler is removed.
            if (!isApproved)
            {
                Fail();
            }
            Release();
        }
    }
}

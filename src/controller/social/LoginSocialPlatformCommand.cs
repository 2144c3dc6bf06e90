/*
 * Authenticates the local user on the injected social platform and stays retained until the
 * notifier reports success, failure or cancellation. Success calls the overridden Release
 * directly. Failure and cancellation mark the command failed, release it and dispatch the matching
 * LoginEvent. Release removes all three handlers and then sets AppoxeeBridge fields and tags
 * depending on whether Facebook is the active platform type.
 */
using UnityEngine.SocialPlatforms;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.util;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.social
{
    public class LoginSocialPlatformCommand : EventCommand
    {
        [Inject]
        public ISocialPlatform SocialPlatform { get; set; }

        [Inject]
        public ISocialPlatformNotifier LoginNotifier { get; set; }

        [Inject]
        public ISocialPlatformProxy SocialProxy { get; set; }

        public override void Execute()
        {
            Retain();

            LoginNotifier.LoginFailed += OnLoginFail;
            LoginNotifier.LoginCanceled += OnLoginCancel;
            LoginNotifier.LoginSuccess += Release;
            // The authenticate callback is empty, so the outcome is handled through the notifier
            // events subscribed above.
            SocialPlatform.Authenticate(SocialPlatform.localUser, auth => { });
        }

        private void OnLoginCancel()
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Login, "LoginSocialPlatformCommand.OnLoginCancel");
            Fail();
            Release();
            dispatcher.Dispatch(LoginEvent.LoginCancel);
        }

        private void OnLoginFail()
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Login, "LoginSocialPlatformCommand.OnLoginFail");
            Fail();
            Release();
            dispatcher.Dispatch(LoginEvent.LoginFail);
        }

        /// <summary>
        /// Every outcome passes through here, so unsubscribing here stops later notifier events
        /// from reaching this finished command. The device fields are written after base.Release.
        /// </summary>
        public override void Release()
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Login, "LoginSocialPlatformCommand.Release");
            LoginNotifier.LoginSuccess -= Release;
            LoginNotifier.LoginFailed -= OnLoginFail;
            LoginNotifier.LoginCanceled -= OnLoginCancel;
            base.Release();
            if(SocialProxy.ActivePlatformType == PlatformType.Facebook)
            {
                AppoxeeBridge.SetStringField("Facebook","Yes");
                AppoxeeBridge.SetStringField("FacebookId",SocialPlatform.localUser.id);
                AppoxeeBridge.AddTagsToDevice(new string[]{ "Facebook" });
            }else{
                AppoxeeBridge.SetStringField("Facebook","No");
                AppoxeeBridge.RemoveTagsFromDevice(new string[]{ "Facebook" });
            }
        }
    }
}

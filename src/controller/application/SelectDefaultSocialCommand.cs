/*
 * Chooses the loading path from the saved social platform. With none saved, it records install
 * analytics, fails the command and fires the preloader state's fail trigger. Otherwise it retains
 * the command, subscribes to the proxy's platform-changed event and selects the saved platform.
 * The handler then unsubscribes and releases, which lets the command finish.
 */
using com.telrania.dice.legends.model.login;
using com.telrania.dice.legends.model.preloader;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.util;
using GoogleAnalytics;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.application {
    public class SelectDefaultSocialCommand : EventCommand {
        [Inject]
        public IPlatformFactory PlatformFactory { get; set; }

        [Inject]
        public ILoginModel LoginModel { get; set; }

        [Inject]
        public ISocialPlatformProxy PlatformProxy { get; set; }

        [Inject]
        public PreloaderState State { get; set; }

        public override void Execute() {
            Client.SendScreenHit("Loading_SelectDefaultSocialCommand");

            TimeTracker.CompleteTimer(TimeTracker.Elements.Initial);

            if (LoginModel.SocialPlatform == PlatformType.None) {
                Client.SendEventHit("Install", "Installed", string.Empty);
                Client.SendScreenHit("Loading_Installed");
                Fail();
                State.FireTriggerFail();
            } else {
                Retain();
                Client.SendScreenHit("Loading_LoginToDefaultSocial");

                // Subscribing before SelectPlatform matters if the proxy raises PlatformChanged
                // synchronously. Subscribing afterwards would miss that event and leave the
                // command retained.
                PlatformProxy.PlatformChanged += OnSocialPlatformChanged;
                PlatformProxy.SelectPlatform(LoginModel.SocialPlatform);
            }
        }

        private void OnSocialPlatformChanged() {
            Client.SendScreenHit("Loading_LoginToDefaultSocial_Done");

            PlatformProxy.PlatformChanged -= OnSocialPlatformChanged;
            Release();
        }
    }
}

/*
 * Turns a login button press into a scene change. It records the analytics hit, starts the
 * main-lobby timer, locks the buttons, stores the chosen platform in the login model and loads the
 * preloader scene. The two handlers differ in platform and event label. Only the guest path also
 * sends the GuestLogin analytics trigger.
 */
using com.telrania.dice.legends.view.analytics;
using com.telrania.dice.legends.view.analytics.api;
using com.telrania.dice.legends.model.login;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.util;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.login.components
{
    public class LoginButtonsMediator : EventMediator
    {
        [Inject]
        public LoginButtons View { get; set; }

        [Inject]
        public SceneSignal.LoadScene LoadSceneSignal { get; set; }

        [Inject]
        public ILoginModel LoginModel { get; set; }

        [Inject]
        public IAnalyticsTracker AnalyticsTracker { get; set; }

        public override void OnRegister()
        {
            View.LoginFb += OnClickFb;
            View.LoginGuest += OnClickGuest;
        }

        public override void OnRemove()
        {
            View.LoginFb -= OnClickFb;
            View.LoginGuest -= OnClickGuest;
        }

        private void OnClickGuest()
        {
            GoogleAnalytics.Client.SendEventHit("FTUE", "Guest Login", string.Empty, -1, false);
            TimeTracker.StartTimer(TimeTracker.Elements.MainLobby);
            AnalyticsTracker.HandleTrigger(AnalyticsTriggerType.GuestLogin);
            // The buttons are locked before the load is dispatched, so a repeated press cannot
            // dispatch a second load.
            View.SetButtonsInteractable(false);
            LoginModel.SocialPlatform = PlatformType.Guest;
            LoadSceneSignal.Dispatch(Scene.Preloader);
        }

        private void OnClickFb()
        {
            GoogleAnalytics.Client.SendEventHit("FTUE", "FB Login", string.Empty, -1, false);
            TimeTracker.StartTimer(TimeTracker.Elements.MainLobby);
            View.SetButtonsInteractable(false);
            // The platform is written to the login model before the load is dispatched, so it is
            // already set when the preloader scene starts.
            LoginModel.SocialPlatform = PlatformType.Facebook;
            LoadSceneSignal.Dispatch(Scene.Preloader);
        }
    }
}

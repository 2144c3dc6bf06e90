/*
 * Scene root of the login screen. On Awake it creates and starts the login context, completes the
 * login-screen and initial timers, and reports the screen to Google Analytics.
 */
using strange.extensions.context.api;
using strange.extensions.context.impl;

using com.telrania.dice.legends.util;

namespace com.telrania.dice.legends.view.login
{
    public class LoginScreenView : ContextView
    {
        public void Awake()
        {
            context = new LoginContext(this, true);
            context.Start();
            TimeTracker.CompleteTimer(TimeTracker.Elements.LoginScreen, true);
            TimeTracker.CompleteTimer(TimeTracker.Elements.Initial, true);
            GoogleAnalytics.Client.SendScreenHit("Scene_Login");
        }
    }
}

using System;
using com.telrania.dice.legends.util;
using Facebook.Unity;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.service.userservice.platform.facebook
{
    /// <summary>
    /// Sign-in through Facebook. The SDK is initialized when the platform is made, and the
    /// callback given to the constructor runs once it is ready (at once when it already is).
    /// Achievements and leaderboards are not offered on Facebook: those calls answer empty.
    /// </summary>
    public class FacebookPlatform : SignInPlatform
    {
        private readonly Action _onInitialized;
        private readonly FacebookLocalUser _localUser;

        /// <summary>
        /// storedUser is the user kept from an earlier run, or null; its account data carries the
        /// earlier sign-in to the SDK.
        /// </summary>
        public FacebookPlatform(Action onInitialized, ILocalUser storedUser)
        {
            _onInitialized = onInitialized;
            _localUser = storedUser as FacebookLocalUser ?? new FacebookLocalUser(null);

            if (FB.IsInitialized)
            {
                OnInitComplete();
                return;
            }

            var accountData = _localUser.AccountData;
            FB.Init(OnInitComplete, null, accountData != null ? accountData.AuthResponse : null);
        }

        /// <summary>
        /// The platform is reported ready even when the SDK failed to initialize; the sign-in then
        /// fails instead of leaving the caller waiting.
        /// </summary>
        private void OnInitComplete()
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Login, "Facebook initialized: " + FB.IsInitialized);
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }

            if (_onInitialized != null)
            {
                _onInitialized();
            }
        }

        public override ILocalUser localUser
        {
            get { return _localUser; }
        }

        /// <summary>
        /// The callback runs before LoginSuccess, LoginFailed or LoginCanceled is raised, so the
        /// result is recorded before the listeners of those events go on.
        /// </summary>
        public override void Authenticate(ILocalUser user, Action<bool> callback)
        {
            if (!FB.IsInitialized)
            {
                DlLogger.LogWarning(DlLogger.LogCategory.Login, "Facebook is not initialized");
                callback(false);
                RaiseLoginFailed();
                return;
            }

            user.Authenticate(success =>
            {
                callback(success);

                var facebookUser = user as FacebookLocalUser;
                if (success)
                {
                    RaiseLoginSuccess();
                }
                else if (facebookUser != null && facebookUser.LoginCanceled)
                {
                    RaiseLoginCanceled();
                }
                else
                {
                    RaiseLoginFailed();
                }
            });
        }
    }
}

/*
 * Logs in to the game server with the session id from the user model and the Facebook or guest
 * identity, then reads the profile before ending. The command stays retained across three steps:
 * the login result, a profile request sent on success, and the profile response. The overridden
 * Release detaches the login handlers on every exit. Any failure goes through OnFail, which
 * dispatches the maintenance signal and returns to the login scene.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.login;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.api.facebook;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.analytics;
using com.telrania.dice.legends.view.analytics.api;
using com.telrania.dice.legends.view.gameplay.common;
using Sfs2X.Entities;
using strange.extensions.command.impl;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.controller.network
{
    public class LoginGameServerCommand : Command
    {
        [Inject] public IGameServer GameServer { get; set; }
		[Inject] public IUserModel UserModel { get; set; }
		[Inject] public ISocialPlatform SocialPlatform { get; set; }
		[Inject] public ISocialPlatformProxy PlatformProxy { get; set; }
		[Inject(PlayerType.Me)] public ISfsUserProxy<GameUserVariable> UserVariableProxy { get; set; }
		[Inject] public IAnalyticsTracker AnalyticsTracker { get; set; }
		[Inject] public SceneSignal.LoadSceneAsync LoadSceneAsyncSignal { get; set; }
		[Inject] public ApplicationSignal.MaintenanceMode MaintenanceModeSignal { get; set; }
		[Inject] public ApplicationSignal.LoadingError LoadingErrorSignal { get; set; }
		public override void Execute()
        {
            // Already logged in: the command ends without retaining.
            if (GameServer.IsLoggedIn)
                return;

            Retain();

            DlLogger.LogInfo(DlLogger.LogCategory.Login, "Login process start");

            GameServer.LoginSuccess += OnSuccess;
            GameServer.LoginFail += OnFail;

            // The session id comes from the user model, where the client service login stores it.
            var loginCommand = new LoginCommandBuilder()
                .AddSessionId(UserModel.SessionId);

			var facebookUser = SocialPlatform.localUser as IFacebookLocalUser;

            LoginCommand command = facebookUser != null
                ? loginCommand.AddFacebookUser(facebookUser).Build()
                : loginCommand.AddGuestUser(SocialPlatform.localUser).Build();
            GameServer.Login(SocialPlatform.localUser.id, command);
        }

        /// <summary>
        /// errorCode defaults to -1 so the profile step can call this without a code; only code 8
        /// picks the other maintenance message. Release runs before the signals and the scene load,
        /// so the login handlers are already detached by then.
        /// </summary>
        private void OnFail(int errorCode = -1)
        {
            DlLogger.LogWarning(DlLogger.LogCategory.Login, "Login fail");
            Fail();
            Release();
			if (errorCode == 8)
			{
				MaintenanceModeSignal.Dispatch("2");
			}
			else
			{
				MaintenanceModeSignal.Dispatch("9");
			}
            PlatformProxy.SelectPlatform(PlatformType.None);
            LoadSceneAsyncSignal.Dispatch(Scene.Login);
        }

        /// <summary>
        /// Success does not end the command, which waits for the profile response instead. The user
        /// is given to the user model and to the user variable proxy before the request, because
        /// the profile handler reads through that proxy.
        /// </summary>
        private void OnSuccess()
        {
            User user = GameServer.MySelf;
            DlLogger.LogInfo(DlLogger.LogCategory.Login, $"Login success -> user.Id: {user.Id}, user.Name: {user.Name}");
            UserModel.User = user;
            UserVariableProxy.User = user;

            GameServer.AddResponseHandler<ProfileDataResponse>(ServiceType.PROFILE, OnGotProfileResponse);
            GameServer.SendRequest<ProfileDataRequest>(ServiceType.PROFILE, new ProfileDataRequest());

            AnalyticsTracker.HandleTrigger(AnalyticsTriggerType.Login);
        }

        private void OnGotProfileResponse(ProfileDataResponse profileDataResponse)
        {
            // Removed first so the handler runs only once per login.
            GameServer.RemoveResponseHandler<ProfileDataResponse>(ServiceType.PROFILE, OnGotProfileResponse);
            DlLogger.LogInfo(DlLogger.LogCategory.Login, $"ProfileDataResponse -> p.UserId: {profileDataResponse.UserId}");
            try
            {
                // The profile is read from the user's PROFILE variable, not from the response
                // argument. Any exception while reading it, such as a missing variable or a failed
                // cast, is treated as a login failure.
                var response = (ProfileDataResponse)UserVariableProxy.GetVariable<Sfs2X.Entities.Data.ISFSObject>(
                    GameUserVariable.PROFILE).GetClass("data");
                DlLogger.LogInfo(DlLogger.LogCategory.Login, $"After Login -> userId: {response.UserId}");
				AppoxeeBridge.SetDeviceAlias(response.UserId.ToString());
				AppoxeeBridge.SetStringField("UserId", response.UserId.ToString());
            }
            catch (Exception e)
            {
				Debug.LogError($"Login Error: {e}");
				OnFail();
				return;
            }
            Release();
        }

        /// <summary>
        /// Overridden so both exits, the profile success and OnFail, unsubscribe both login events
        /// before the command ends.
        /// </summary>
        public override void Release()
        {
            GameServer.LoginSuccess -= OnSuccess;
            GameServer.LoginFail -= OnFail;
            base.Release();
        }
    }
}

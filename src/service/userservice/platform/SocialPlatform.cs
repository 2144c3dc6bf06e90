/*
 * Serves as the single ISocialPlatform the rest of the game uses, forwarding each call to
 * whichever platform SelectPlatform made active. SelectPlatform clears the old platform's auth
 * data and moves the login event relays to the new platform. It then raises PlatformChanged once
 * the factory reports the new platform initialized, either at once or later. A successful
 * Authenticate also records the social profile in UserModel, saves the platform's auth data and
 * stores the active login type.
 */
using System;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.platform.guest;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.model.user.api;
using UnityEngine.SocialPlatforms;
using com.telrania.dice.legends.util;

namespace com.telrania.dice.legends.service.userservice.platform
{
	public class SocialPlatform : ISocialPlatform, ISocialPlatformNotifier, ISocialPlatformProxy
	{
		public event Action PlatformChanged;

		[Inject]
		public IPlatformFactory PlatformFactory { get; set; }

		[Inject]
		public IPersistentStorage<DataKey> PersistentStorage { get; set; }

		[Inject]
		public IUserModel UserModel { get; set; }

		public ILocalUser localUser
		{
			// Reads the active platform, so SelectPlatform must first have been called with a type
			// other than None.
			get { return _activePlatform.localUser; }
		}

		public PlatformType ActivePlatformType { get; private set; }

		private ISocialPlatform _activePlatform;
		private bool _activePlatformInitialized;

		public void SelectPlatform(PlatformType platformType)
		{
			DlLogger.LogInfo(DlLogger.LogCategory.Login, String.Format("SocialPlatform.SelectPlatform: {0}->{1}",  ActivePlatformType,platformType));

			// Reselecting the current type does nothing, so its auth data and listeners stay
			// intact.
			if (ActivePlatformType == platformType)
			{
				return;
			}

			// Auth data of the outgoing type is cleared first; leaving Facebook removes its stored
			// login and logs out of the SDK.
			PlatformFactory.ClearAuthData(ActivePlatformType);
			ActivePlatformType = platformType;

			if (_activePlatform != null)
			{
				RemovePlatformListeners();
			}

			_activePlatformInitialized = false;

			if (platformType == PlatformType.None)
			{
				_activePlatform = null;
				return;
			}

			// Subscribed before GetPlatform so that a synchronous raise inside it sets
			// _activePlatformInitialized in time for the check below. Example: a first guest
			// selection raises the event during GetPlatform, so PlatformChanged fires before
			// SelectPlatform returns. A first Facebook selection leaves the flag false, so
			// PlatformChanged waits for FacebookPlatform's callback.
			PlatformFactory.PlatformInitialized += OnPlatformInitialized;
			_activePlatform = PlatformFactory.GetPlatform(platformType);

			AddPlatformListeners();

			if (_activePlatformInitialized)
			{
				// _activePlatform was initialized in PlatformFactory.GetPlatform
				if (PlatformChanged != null)
					PlatformChanged();
			}
			else
			{
				// _activePlatform wasn't initialized and PlatformFactory.PlatformInitialized will be called later
				PlatformFactory.PlatformInitialized += DispatchPlatformInitializedAsync;
			}
		}

		#region ISocialPlatformNotifier

		private void AddPlatformListeners()
		{
			// The cast requires the active platform to implement ISocialPlatformNotifier and
			// throws InvalidCastException otherwise.
			var platformNotifier = (ISocialPlatformNotifier)_activePlatform;
			platformNotifier.LoginSuccess += OnLoginSuccess;
			platformNotifier.LoginFailed += OnLoginFailed;
			platformNotifier.LoginCanceled += OnLoginCanceled;
		}

		private void RemovePlatformListeners()
		{
			var platformNotifier = (ISocialPlatformNotifier)_activePlatform;
			platformNotifier.LoginSuccess -= OnLoginSuccess;
			platformNotifier.LoginFailed -= OnLoginFailed;
			platformNotifier.LoginCanceled -= OnLoginCanceled;
		}

		public event Action LoginSuccess;
		public event Action LoginFailed;
		public event Action LoginCanceled;

		private void OnLoginSuccess()
		{
			DlLogger.LogInfo(DlLogger.LogCategory.Login, String.Format("SocialPlatform.OnLoginSuccess: {0}", ActivePlatformType));

			if (LoginSuccess != null)
				LoginSuccess();
		}

		private void OnLoginFailed()
		{
			DlLogger.LogInfo(DlLogger.LogCategory.Login, String.Format("SocialPlatform.OnLoginFailed: {0}", ActivePlatformType));

			if (LoginFailed != null)
				LoginFailed();
		}

		private void OnLoginCanceled()
		{
			DlLogger.LogInfo(DlLogger.LogCategory.Login, String.Format("SocialPlatform.OnLoginCanceled: {0}", ActivePlatformType));

			if (LoginCanceled != null)
				LoginCanceled();
		}

		#endregion

		/// <summary>
		/// Removes itself so it runs at most once per selection; it only sets the flag, and raising
		/// PlatformChanged is left to SelectPlatform or DispatchPlatformInitializedAsync.
		/// </summary>
		private void OnPlatformInitialized()
		{
			PlatformFactory.PlatformInitialized -= OnPlatformInitialized;
			_activePlatformInitialized = true;
		}

		private void DispatchPlatformInitializedAsync()
		{
			// Also removes itself, so a later PlatformInitialized does not raise PlatformChanged
			// again through this handler.
			PlatformFactory.PlatformInitialized -= DispatchPlatformInitializedAsync;

			if (PlatformChanged != null)
				PlatformChanged();
		}

		#region ISocialPlatformProxy

		public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			// These proxy members pass straight to _activePlatform and need a selected platform
			// other than None.
			_activePlatform.LoadUsers(userIDs, callback);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			_activePlatform.ReportProgress(achievementID, progress, callback);
		}

		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
		{
			_activePlatform.LoadAchievementDescriptions(callback);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			_activePlatform.LoadAchievements(callback);
		}

		public IAchievement CreateAchievement()
		{
			return _activePlatform.CreateAchievement();
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			_activePlatform.ReportScore(score, board, callback);
		}

		public void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			_activePlatform.LoadScores(leaderboardID, callback);
		}

		public ILeaderboard CreateLeaderboard()
		{
			return _activePlatform.CreateLeaderboard();
		}

		public void ShowAchievementsUI()
		{
			_activePlatform.ShowAchievementsUI();
		}

		public void ShowLeaderboardUI()
		{
			_activePlatform.ShowLeaderboardUI();
		}

		public void Authenticate(ILocalUser user, Action<bool> callback)
		{
			DlLogger.LogInfo(DlLogger.LogCategory.Login, String.Format("SocialPlatform.Autenticate: {0}", ActivePlatformType));

			// On success the wrapper stores the profile, the auth data and the login type as an
			// int, then calls the caller's callback; the callback receives auth whether or not it
			// succeeded.
			_activePlatform.Authenticate(user, auth =>
			{
				if (auth)
				{
					UserModel.SetSnProfile(localUser);
					PlatformFactory.SaveAuthData(ActivePlatformType, _activePlatform);
					PersistentStorage.SaveData(DataKey.ActiveLoginType, (int) ActivePlatformType);
				}

				callback(auth);
			});
		}

		public void LoadFriends(ILocalUser user, Action<bool> callback)
		{
			_activePlatform.LoadFriends(user, callback);
		}

		public void LoadScores(ILeaderboard board, Action<bool> callback)
		{
			_activePlatform.LoadScores(board, callback);
		}

		public bool GetLoading(ILeaderboard board)
		{
			return _activePlatform.GetLoading(board);
		}

		#endregion
	}
}

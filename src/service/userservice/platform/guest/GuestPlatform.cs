using System;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.util;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.service.userservice.platform.guest
{
	/// <summary>
	/// Sign-in as a guest: nothing outside the device is involved, so the sign-in always succeeds.
	/// Achievements and leaderboards are not offered to guests: those calls answer empty.
	/// </summary>
	public class GuestPlatform : ISocialPlatform, ISocialPlatformNotifier
	{
		public event Action LoginSuccess;
		public event Action LoginFailed;
		public event Action LoginCanceled;

		private readonly GuestLocalUser _localUser;

		public GuestPlatform(GuestLocalUser localUser)
		{
			_localUser = localUser;
		}

		public ILocalUser localUser
		{
			get { return _localUser; }
		}

		/// <summary>
		/// The callback runs before LoginSuccess or LoginFailed is raised, so the result is
		/// recorded before the listeners of those events go on.
		/// </summary>
		public void Authenticate(ILocalUser user, Action<bool> callback)
		{
			user.Authenticate(success =>
			{
				DlLogger.LogInfo(DlLogger.LogCategory.Login, "Guest login: " + success);
				callback(success);

				var handler = success ? LoginSuccess : LoginFailed;
				if (handler != null)
				{
					handler();
				}
			});
		}

		public void LoadFriends(ILocalUser user, Action<bool> callback)
		{
			user.LoadFriends(callback);
		}

		public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			callback(new IUserProfile[0]);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			callback(false);
		}

		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
		{
			callback(new IAchievementDescription[0]);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(new IAchievement[0]);
		}

		public IAchievement CreateAchievement()
		{
			return null;
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			callback(false);
		}

		public void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			callback(new IScore[0]);
		}

		public void LoadScores(ILeaderboard board, Action<bool> callback)
		{
			callback(false);
		}

		public ILeaderboard CreateLeaderboard()
		{
			return null;
		}

		public bool GetLoading(ILeaderboard board)
		{
			return false;
		}

		public void ShowAchievementsUI()
		{
		}

		public void ShowLeaderboardUI()
		{
		}
	}
}

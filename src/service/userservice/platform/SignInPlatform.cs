/*
 * Base for the social platforms that sign a player in: a subclass supplies the local user and
 * Authenticate, and reports the outcome through the protected Raise methods, which fire the
 * matching event. Every achievement and leaderboard call answers its callback at once, before the
 * method returns.
 */
using System;
using com.telrania.dice.legends.service.userservice.api;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.service.userservice.platform
{
	/// <summary>
	/// What the guest and Facebook platforms share: the sign-in events, friends loaded through the
	/// local user, and achievements and leaderboards, which neither offers, answered empty.
	/// </summary>
	public abstract class SignInPlatform : ISocialPlatform, ISocialPlatformNotifier
	{
		public event Action LoginSuccess;
		public event Action LoginFailed;
		public event Action LoginCanceled;

		public abstract ILocalUser localUser { get; }

		public abstract void Authenticate(ILocalUser user, Action<bool> callback);

		/// <summary>
		/// The events can only be invoked inside this class, so subclasses report outcomes through
		/// these helpers once their own callback has run.
		/// </summary>
		protected void RaiseLoginSuccess()
		{
			Raise(LoginSuccess);
		}

		protected void RaiseLoginFailed()
		{
			Raise(LoginFailed);
		}

		protected void RaiseLoginCanceled()
		{
			Raise(LoginCanceled);
		}

		public void LoadFriends(ILocalUser user, Action<bool> callback)
		{
			user.LoadFriends(callback);
		}

		public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			// No profile is ever looked up, whatever ids are passed; callers get an empty array,
			// never null.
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

		/// <summary>
		/// Returns null, so callers must check before using the result; CreateLeaderboard below
		/// does the same.
		/// </summary>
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

		/// <summary>
		/// With no subscribers the event field is null and nothing happens.
		/// </summary>
		private static void Raise(Action handler)
		{
			if (handler != null)
			{
				handler();
			}
		}
	}
}

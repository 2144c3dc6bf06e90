using System;
using com.telrania.dice.legends.util;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.service.userservice.platform.guest
{
	/// <summary>
	/// Sign-in as a guest: nothing outside the device is involved, so the sign-in always succeeds.
	/// Achievements and leaderboards are not offered to guests: those calls answer empty.
	/// </summary>
	public class GuestPlatform : SignInPlatform
	{
		private readonly GuestLocalUser _localUser;

		public GuestPlatform(GuestLocalUser localUser)
		{
			_localUser = localUser;
		}

		public override ILocalUser localUser
		{
			get { return _localUser; }
		}

		/// <summary>
		/// The callback runs before LoginSuccess or LoginFailed is raised, so the result is
		/// recorded before the listeners of those events go on.
		/// </summary>
		public override void Authenticate(ILocalUser user, Action<bool> callback)
		{
			user.Authenticate(success =>
			{
				DlLogger.LogInfo(DlLogger.LogCategory.Login, "Guest login: " + success);
				callback(success);

				if (success)
				{
					RaiseLoginSuccess();
				}
				else
				{
					RaiseLoginFailed();
				}
			});
		}
	}
}

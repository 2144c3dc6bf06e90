using System;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.service.userservice.platform.guest
{
	/// <summary>
	/// A player without a social account. The auth token kept on the device is the user's id, so
	/// the same guest account is used on every launch. A guest has no friends.
	/// </summary>
	public class GuestLocalUser : LocalUser
	{
		private const string GuestName = "Guest";

		public GuestLocalUser(string authToken)
		{
			id = authToken;
			userName = GuestName;
			friends = new IUserProfile[0];
		}

		/// <summary>
		/// Nothing has to be asked of anyone: a guest is signed in at once.
		/// </summary>
		public override void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}

		public override void Authenticate(Action<bool, string> callback)
		{
			Authenticate(success => callback(success, null));
		}

		public override void LoadFriends(Action<bool> callback)
		{
			callback(true);
		}
	}
}

using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.service.userservice.platform.guest
{
	/// <summary>
	/// A player without a social account. The auth token kept on the device is the user's id, so
	/// the same guest account is used on every launch. A guest has no friends.
	/// </summary>
	public class GuestLocalUser : ILocalUser
	{
		private const string GuestName = "Guest";

		public GuestLocalUser(string authToken)
		{
			id = authToken;
			userName = GuestName;
			friends = new IUserProfile[0];
		}

		public string userName { get; private set; }
		public string id { get; private set; }
		public bool isFriend { get { return false; } }
		public UserState state { get { return authenticated ? UserState.Online : UserState.Offline; } }
		public Texture2D image { get { return null; } }
		public IUserProfile[] friends { get; private set; }
		public bool authenticated { get; private set; }
		public bool underage { get { return false; } }

		/// <summary>
		/// Nothing has to be asked of anyone: a guest is signed in at once.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}

		public void Authenticate(Action<bool, string> callback)
		{
			Authenticate(success => callback(success, null));
		}

		public void LoadFriends(Action<bool> callback)
		{
			callback(true);
		}
	}
}

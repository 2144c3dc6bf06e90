using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.service.userservice.platform
{
	/// <summary>
	/// A signed-in player as the social platform API sees one, whatever platform signed it in: online once
	/// authenticated, no friend of itself, no image of its own and never under age.
	/// </summary>
	public abstract class LocalUser : ILocalUser
	{
		public string userName { get; protected set; }
		public string id { get; protected set; }
		public bool isFriend { get { return false; } }
		public UserState state { get { return authenticated ? UserState.Online : UserState.Offline; } }
		public Texture2D image { get { return null; } }
		public IUserProfile[] friends { get; protected set; }
		public bool authenticated { get; protected set; }
		public bool underage { get { return false; } }

		public abstract void Authenticate(Action<bool> callback);
		public abstract void Authenticate(Action<bool, string> callback);
		public abstract void LoadFriends(Action<bool> callback);
	}
}

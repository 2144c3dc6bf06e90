/*
 * A social friend offered as a gift target, with the level that sorts the friend list and a flag
 * for an already sent gift. GiftsModel calls SendThis on a confirmed send and CancelThis on a
 * failed or cancelled one.
 */
using System;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.service.gift.dto
{
	public class FriendToSend
	{
		public event Action Sent;
		public event Action Cancel;

		public IUserProfile UserProfile { get; private set; }
		public int Level { get; private set; }
		public bool AlreadySent { get; set; }
		public bool Registered { get; set; }

		public FriendToSend(IUserProfile profile, int level)
		{
			UserProfile = profile;
			Level = level;
		}

		/// <summary>
		/// Raises Cancel only; no flag changes.
		/// </summary>
		public void CancelThis()
		{
			if (Cancel != null)
				Cancel();
		}

		public void SendThis()
		{
			AlreadySent = true;

			if (Sent != null)
				Sent();
		}
	}
}

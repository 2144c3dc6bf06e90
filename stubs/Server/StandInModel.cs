// Stand-in for the game server: what the stand-in knows of a user and a room, as it tells the SmartFox client.
using System.Collections.Generic;

namespace LocalServer
{
	/// <summary>
	/// A user as the server describes it. Variables hold SmartFox variable values: null, bool,
	/// int, double, string, ISFSObject or ISFSArray.
	/// </summary>
	public class StandInUser
	{
		public StandInUser()
		{
			Variables = new List<KeyValuePair<string, object>>();
			PrivilegeId = 1;
		}

		public int Id { get; set; }
		public string Name { get; set; }
		public int PrivilegeId { get; set; }
		/// <summary>
		/// Player id in the room the user is described for (0 for none, negative for a
		/// spectator).
		/// </summary>
		public int PlayerId { get; set; }
		public List<KeyValuePair<string, object>> Variables { get; set; }
	}

	public class StandInRoom
	{
		public StandInRoom()
		{
			Variables = new List<KeyValuePair<string, object>>();
			Users = new List<StandInUser>();
			GroupId = "default";
			MaxUsers = 2;
		}

		public int Id { get; set; }
		public string Name { get; set; }
		public string GroupId { get; set; }
		public bool IsGame { get; set; }
		public bool IsHidden { get; set; }
		public int MaxUsers { get; set; }
		public int MaxSpectators { get; set; }
		public List<KeyValuePair<string, object>> Variables { get; set; }
		public List<StandInUser> Users { get; set; }
	}
}

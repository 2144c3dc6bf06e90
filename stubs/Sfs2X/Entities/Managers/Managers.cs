// Replacement for the SmartFox 2X client: the client's user and room registries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sfs2X.Entities.Managers
{
	public interface IUserManager
	{
		SmartFox SmartFoxClient { get; }
		int UserCount { get; }
		bool ContainsUserName(string userName);
		bool ContainsUserId(int userId);
		bool ContainsUser(User user);
		User GetUserByName(string userName);
		User GetUserById(int userId);
		void AddUser(User user);
		void RemoveUser(User user);
		void RemoveUserById(int id);
		List<User> GetUserList();
	}

	public interface IRoomManager
	{
		SmartFox SmartFoxClient { get; }
		string OwnZone { get; }
		int GetRoomCount();
		bool ContainsRoom(object idOrName);
		Room GetRoomById(int id);
		Room GetRoomByName(string name);
		List<Room> GetRoomList();
		List<Room> GetJoinedRooms();
		List<Room> GetUserRooms(User user);
		void AddRoom(Room room);
		void ReplaceRoom(Room room);
		void RemoveRoom(Room room);
		void RemoveUser(User user);
	}

	public class SFSUserManager : IUserManager
	{
		private readonly Dictionary<int, User> _usersById = new Dictionary<int, User>();

		public SFSUserManager(SmartFox sfs)
		{
			SmartFoxClient = sfs;
		}

		public SmartFox SmartFoxClient { get; private set; }

		public int UserCount
		{
			get { return _usersById.Count; }
		}

		public bool ContainsUserName(string userName)
		{
			return _usersById.Values.Any(u => u.Name == userName);
		}

		public bool ContainsUserId(int userId)
		{
			return _usersById.ContainsKey(userId);
		}

		public bool ContainsUser(User user)
		{
			return user != null && _usersById.Values.Contains(user);
		}

		public User GetUserByName(string userName)
		{
			return _usersById.Values.FirstOrDefault(u => u.Name == userName);
		}

		public User GetUserById(int userId)
		{
			User user;
			return _usersById.TryGetValue(userId, out user) ? user : null;
		}

		public void AddUser(User user)
		{
			_usersById[user.Id] = user;
			user.UserManager = this;
		}

		public void RemoveUser(User user)
		{
			if (user != null)
			{
				_usersById.Remove(user.Id);
			}
		}

		public void RemoveUserById(int id)
		{
			_usersById.Remove(id);
		}

		public List<User> GetUserList()
		{
			return new List<User>(_usersById.Values);
		}
	}

	public class SFSRoomManager : IRoomManager
	{
		private readonly List<Room> _rooms = new List<Room>();

		public SFSRoomManager(SmartFox sfs)
		{
			SmartFoxClient = sfs;
		}

		public SmartFox SmartFoxClient { get; private set; }

		public string OwnZone
		{
			get { return SmartFoxClient != null ? SmartFoxClient.CurrentZone : null; }
		}

		public int GetRoomCount()
		{
			return _rooms.Count;
		}

		public bool ContainsRoom(object idOrName)
		{
			if (idOrName is int)
			{
				return GetRoomById((int)idOrName) != null;
			}
			return GetRoomByName(Convert.ToString(idOrName)) != null;
		}

		public Room GetRoomById(int id)
		{
			return _rooms.FirstOrDefault(r => r.Id == id);
		}

		public Room GetRoomByName(string name)
		{
			return _rooms.FirstOrDefault(r => r.Name == name);
		}

		public List<Room> GetRoomList()
		{
			return new List<Room>(_rooms);
		}

		public List<Room> GetJoinedRooms()
		{
			return _rooms.Where(r => r.IsJoined).ToList();
		}

		public List<Room> GetUserRooms(User user)
		{
			return _rooms.Where(r => r.ContainsUser(user)).ToList();
		}

		public void AddRoom(Room room)
		{
			if (GetRoomById(room.Id) == null)
			{
				_rooms.Add(room);
				room.RoomManager = this;
			}
		}

		/// <summary>
		/// A room already known by id is merged with the new data; otherwise the room is added.
		/// </summary>
		public void ReplaceRoom(Room room)
		{
			var old = GetRoomById(room.Id);
			if (old == null)
			{
				AddRoom(room);
			}
			else
			{
				old.Merge(room);
			}
		}

		public void RemoveRoom(Room room)
		{
			_rooms.Remove(room);
		}

		public void RemoveUser(User user)
		{
			foreach (var room in _rooms)
			{
				room.RemoveUser(user);
			}
		}
	}
}

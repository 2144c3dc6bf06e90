// Replacement for the SmartFox 2X client: the client's user and room registries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sfs2X.Entities.Managers
{
	public interface IUserManager
	{
		SmartFox SmartFoxClient { get; }
		bool ContainsUser(User user);
		User GetUserById(int userId);
		void AddUser(User user);
		void RemoveUser(User user);
	}

	public interface IRoomManager
	{
		Room GetRoomById(int id);
		List<Room> GetJoinedRooms();
		List<Room> GetUserRooms(User user);
		void AddRoom(Room room);
		void RemoveRoom(Room room);
	}

	public class SFSUserManager : IUserManager
	{
		private readonly Dictionary<int, User> _usersById = new Dictionary<int, User>();

		public SFSUserManager(SmartFox sfs)
		{
			SmartFoxClient = sfs;
		}

		public SmartFox SmartFoxClient { get; private set; }

		public bool ContainsUser(User user)
		{
			return user != null && _usersById.Values.Contains(user);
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
	}

	public class SFSRoomManager : IRoomManager
	{
		private readonly List<Room> _rooms = new List<Room>();

		public SFSRoomManager(SmartFox sfs)
		{
			SmartFoxClient = sfs;
		}

		public SmartFox SmartFoxClient { get; private set; }

		public Room GetRoomById(int id)
		{
			return _rooms.FirstOrDefault(r => r.Id == id);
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

		public void RemoveRoom(Room room)
		{
			_rooms.Remove(room);
		}
	}
}

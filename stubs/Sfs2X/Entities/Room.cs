// Replacement for the SmartFox 2X client: the room entity (interface and client-side class).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Managers;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
	public interface Room
	{
		int Id { get; }
		string Name { get; set; }
		string GroupId { get; }
		bool IsJoined { get; set; }
		bool IsGame { get; set; }
		bool IsHidden { get; set; }
		bool IsPasswordProtected { get; set; }
		bool IsManaged { get; set; }
		int UserCount { get; set; }
		int MaxUsers { get; set; }
		int SpectatorCount { get; set; }
		int MaxSpectators { get; set; }
		int Capacity { get; }
		List<User> UserList { get; }
		List<User> PlayerList { get; }
		List<User> SpectatorList { get; }
		Hashtable Properties { get; set; }
		IRoomManager RoomManager { get; set; }

		void AddUser(User user);
		void RemoveUser(User user);
		bool ContainsUser(User user);
		User GetUserByName(string name);
		User GetUserById(int id);
		RoomVariable GetVariable(string name);
		List<RoomVariable> GetVariables();
		void SetVariable(RoomVariable roomVariable);
		void SetVariables(ICollection<RoomVariable> roomVariables);
		bool ContainsVariable(string name);
		void Merge(Room anotherRoom);
	}

	public class SFSRoom : Room
	{
		private readonly Dictionary<string, RoomVariable> _variables = new Dictionary<string, RoomVariable>();
		private readonly List<User> _users = new List<User>();

		public SFSRoom(int id, string name, string groupId)
		{
			Id = id;
			Name = name;
			GroupId = groupId;
			Properties = new Hashtable();
		}

		public int Id { get; private set; }
		public string Name { get; set; }
		public string GroupId { get; private set; }
		public bool IsJoined { get; set; }
		public bool IsGame { get; set; }
		public bool IsHidden { get; set; }
		public bool IsPasswordProtected { get; set; }
		public bool IsManaged { get; set; }
		public int MaxUsers { get; set; }
		public int MaxSpectators { get; set; }
		public Hashtable Properties { get; set; }
		public IRoomManager RoomManager { get; set; }

		private int _userCount;
		private int _spectatorCount;

		/// <summary>
		/// For a joined room the count of its known users; otherwise the count the server last
		/// gave.
		/// </summary>
		public int UserCount
		{
			get { return IsJoined ? _users.Count(u => !u.IsSpectatorInRoom(this)) : _userCount; }
			set { _userCount = value; }
		}

		public int SpectatorCount
		{
			get { return IsJoined ? _users.Count(u => u.IsSpectatorInRoom(this)) : _spectatorCount; }
			set { _spectatorCount = value; }
		}

		public int Capacity
		{
			get { return MaxUsers + MaxSpectators; }
		}

		public List<User> UserList
		{
			get { return new List<User>(_users); }
		}

		public List<User> PlayerList
		{
			get { return _users.Where(u => u.IsPlayerInRoom(this)).ToList(); }
		}

		public List<User> SpectatorList
		{
			get { return _users.Where(u => u.IsSpectatorInRoom(this)).ToList(); }
		}

		public void AddUser(User user)
		{
			if (!_users.Contains(user))
			{
				_users.Add(user);
			}
		}

		public void RemoveUser(User user)
		{
			_users.Remove(user);
		}

		public bool ContainsUser(User user)
		{
			return _users.Contains(user);
		}

		public User GetUserByName(string name)
		{
			return _users.FirstOrDefault(u => u.Name == name);
		}

		public User GetUserById(int id)
		{
			return _users.FirstOrDefault(u => u.Id == id);
		}

		public RoomVariable GetVariable(string name)
		{
			RoomVariable variable;
			return _variables.TryGetValue(name, out variable) ? variable : null;
		}

		public List<RoomVariable> GetVariables()
		{
			return new List<RoomVariable>(_variables.Values);
		}

		/// <summary>
		/// A variable with a null value removes the variable.
		/// </summary>
		public void SetVariable(RoomVariable roomVariable)
		{
			if (roomVariable == null)
			{
				return;
			}
			if (roomVariable.IsNull())
			{
				_variables.Remove(roomVariable.Name);
			}
			else
			{
				_variables[roomVariable.Name] = roomVariable;
			}
		}

		public void SetVariables(ICollection<RoomVariable> roomVariables)
		{
			foreach (var variable in roomVariables)
			{
				SetVariable(variable);
			}
		}

		public bool ContainsVariable(string name)
		{
			return _variables.ContainsKey(name);
		}

		/// <summary>
		/// Takes the other room's variables and, for a joined room, its users.
		/// </summary>
		public void Merge(Room anotherRoom)
		{
			foreach (var variable in anotherRoom.GetVariables())
			{
				_variables[variable.Name] = variable;
			}
			if (IsJoined)
			{
				return;
			}
			_users.Clear();
			_users.AddRange(anotherRoom.UserList);
		}

		public override string ToString()
		{
			return "[Room: " + Name + ", Id: " + Id + ", GroupId: " + GroupId + "]";
		}
	}
}

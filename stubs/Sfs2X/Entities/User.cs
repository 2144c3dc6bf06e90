// Replacement for the SmartFox 2X client: the user entity (interface and client-side class).
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Managers;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
	public interface User
	{
		int Id { get; }
		string Name { get; }
		/// <summary>
		/// Player id in the last joined room.
		/// </summary>
		int PlayerId { get; }
		bool IsPlayer { get; }
		bool IsSpectator { get; }
		int PrivilegeId { get; set; }
		IUserManager UserManager { get; set; }
		bool IsItMe { get; }
		Dictionary<string, object> Properties { get; set; }
		Vec3D AOIEntryPoint { get; set; }

		int GetPlayerId(Room room);
		void SetPlayerId(int id, Room room);
		void RemovePlayerId(Room room);
		bool IsGuest();
		bool IsStandardUser();
		bool IsModerator();
		bool IsAdmin();
		bool IsPlayerInRoom(Room room);
		bool IsSpectatorInRoom(Room room);
		bool IsJoinedInRoom(Room room);
		List<UserVariable> GetVariables();
		UserVariable GetVariable(string varName);
		void SetVariable(UserVariable userVariable);
		void SetVariables(ICollection<UserVariable> userVaribles);
		bool ContainsVariable(string name);
	}

	public class SFSUser : User
	{
		private readonly Dictionary<string, UserVariable> _variables = new Dictionary<string, UserVariable>();
		private readonly Dictionary<int, int> _playerIdByRoomId = new Dictionary<int, int>();

		public SFSUser(int id, string name, bool isItMe)
		{
			Id = id;
			Name = name;
			IsItMe = isItMe;
			PrivilegeId = 0;
			Properties = new Dictionary<string, object>();
		}

		public int Id { get; private set; }
		public string Name { get; private set; }
		public bool IsItMe { get; private set; }
		public int PrivilegeId { get; set; }
		public IUserManager UserManager { get; set; }
		public Dictionary<string, object> Properties { get; set; }
		public Vec3D AOIEntryPoint { get; set; }

		public int PlayerId
		{
			get
			{
				var room = UserManager != null && UserManager.SmartFoxClient != null ? UserManager.SmartFoxClient.LastJoinedRoom : null;
				return room != null ? GetPlayerId(room) : 0;
			}
		}

		public bool IsPlayer
		{
			get { return PlayerId > 0; }
		}

		public bool IsSpectator
		{
			get { return !IsPlayer; }
		}

		public int GetPlayerId(Room room)
		{
			int id;
			return room != null && _playerIdByRoomId.TryGetValue(room.Id, out id) ? id : 0;
		}

		public void SetPlayerId(int id, Room room)
		{
			_playerIdByRoomId[room.Id] = id;
		}

		public void RemovePlayerId(Room room)
		{
			_playerIdByRoomId.Remove(room.Id);
		}

		public bool IsGuest() { return PrivilegeId == 0; }
		public bool IsStandardUser() { return PrivilegeId == 1; }
		public bool IsModerator() { return PrivilegeId == 2; }
		public bool IsAdmin() { return PrivilegeId == 3; }

		public bool IsPlayerInRoom(Room room)
		{
			return GetPlayerId(room) > 0;
		}

		public bool IsSpectatorInRoom(Room room)
		{
			return GetPlayerId(room) < 0;
		}

		public bool IsJoinedInRoom(Room room)
		{
			return room != null && room.ContainsUser(this);
		}

		public List<UserVariable> GetVariables()
		{
			return new List<UserVariable>(_variables.Values);
		}

		public UserVariable GetVariable(string varName)
		{
			UserVariable variable;
			return _variables.TryGetValue(varName, out variable) ? variable : null;
		}

		/// <summary>
		/// A variable with a null value removes the variable.
		/// </summary>
		public void SetVariable(UserVariable userVariable)
		{
			if (userVariable == null)
			{
				return;
			}
			if (userVariable.IsNull())
			{
				_variables.Remove(userVariable.Name);
			}
			else
			{
				_variables[userVariable.Name] = userVariable;
			}
		}

		public void SetVariables(ICollection<UserVariable> userVaribles)
		{
			foreach (var variable in userVaribles)
			{
				SetVariable(variable);
			}
		}

		public bool ContainsVariable(string name)
		{
			return _variables.ContainsKey(name);
		}

		public override string ToString()
		{
			return "[User: " + Name + ", Id: " + Id + ", isMe: " + IsItMe + "]";
		}
	}
}

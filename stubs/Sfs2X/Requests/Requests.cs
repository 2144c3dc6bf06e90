// Replacement for the SmartFox 2X client: the requests a client sends.
using System;
using System.Collections.Generic;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Exceptions;

namespace Sfs2X.Requests
{
	public enum RequestType
	{
		Login = 1,
		Logout = 2,
		JoinRoom = 4,
		SetRoomVariables = 11,
		SetUserVariables = 12,
		LeaveRoom = 14,
		CallExtension = 13
	}

	public interface IRequest
	{
		/// <summary>
		/// Throws SFSValidationError when the request can't be sent on this client.
		/// </summary>
		void Validate(SmartFox sfs);
	}

	public abstract class BaseRequest : IRequest
	{
		protected BaseRequest(RequestType type)
		{
			Type = (int)type;
		}

		public int Type { get; private set; }

		public virtual void Validate(SmartFox sfs)
		{
		}

		protected void Check(bool condition, string message)
		{
			if (!condition)
			{
				throw new SFSValidationError(GetType().Name + " request error", new List<string> { message });
			}
		}
	}

	public class LoginRequest : BaseRequest
	{
		public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters) : base(RequestType.Login)
		{
			UserName = userName ?? string.Empty;
			Password = password ?? string.Empty;
			ZoneName = zoneName;
			Parameters = parameters;
		}

		public string UserName { get; private set; }
		public string Password { get; private set; }
		public string ZoneName { get; private set; }
		public ISFSObject Parameters { get; private set; }

		public override void Validate(SmartFox sfs)
		{
			Check(sfs.MySelf == null, "You are already logged in");
			Check(!string.IsNullOrEmpty(ZoneName) || !string.IsNullOrEmpty(sfs.Config != null ? sfs.Config.Zone : null), "Missing Zone name");
		}
	}

	public class LogoutRequest : BaseRequest
	{
		public LogoutRequest() : base(RequestType.Logout)
		{
		}

		public override void Validate(SmartFox sfs)
		{
			Check(sfs.MySelf != null, "You are not logged in");
		}
	}

	public class LeaveRoomRequest : BaseRequest
	{
		public LeaveRoomRequest() : this(null)
		{
		}

		/// <summary>
		/// With no room, the last joined room is left.
		/// </summary>
		public LeaveRoomRequest(Room room) : base(RequestType.LeaveRoom)
		{
			Room = room;
		}

		public Room Room { get; private set; }

		public override void Validate(SmartFox sfs)
		{
			Check(sfs.JoinedRooms.Count > 0, "You are not joined in any rooms");
		}
	}

	public class SetUserVariablesRequest : BaseRequest
	{
		public SetUserVariablesRequest(ICollection<UserVariable> userVariables) : base(RequestType.SetUserVariables)
		{
			UserVariables = userVariables;
		}

		public ICollection<UserVariable> UserVariables { get; private set; }

		public override void Validate(SmartFox sfs)
		{
			Check(UserVariables != null && UserVariables.Count > 0, "No variables were specified");
		}
	}

	public class SetRoomVariablesRequest : BaseRequest
	{
		public SetRoomVariablesRequest(ICollection<RoomVariable> roomVariables) : this(roomVariables, null)
		{
		}

		/// <summary>
		/// With no room, the variables go to the last joined room.
		/// </summary>
		public SetRoomVariablesRequest(ICollection<RoomVariable> roomVariables, Room room) : base(RequestType.SetRoomVariables)
		{
			RoomVariables = roomVariables;
			Room = room;
		}

		public ICollection<RoomVariable> RoomVariables { get; private set; }
		public Room Room { get; private set; }

		public override void Validate(SmartFox sfs)
		{
			Check(RoomVariables != null && RoomVariables.Count > 0, "No variables were specified");
			Check(Room != null || sfs.LastJoinedRoom != null, "You are not joined in any rooms");
		}
	}

	public class ExtensionRequest : BaseRequest
	{
		public ExtensionRequest(string extCmd, ISFSObject parameters, Room room) : this(extCmd, parameters, room, false)
		{
		}

		/// <summary>
		/// room scopes the request to a room extension; null sends it to the zone.
		/// </summary>
		public ExtensionRequest(string extCmd, ISFSObject parameters, Room room, bool useUDP) : base(RequestType.CallExtension)
		{
			ExtCmd = extCmd;
			Parameters = parameters ?? new SFSObject();
			Room = room;
			UseUDP = useUDP;
		}

		public string ExtCmd { get; private set; }
		public ISFSObject Parameters { get; private set; }
		public Room Room { get; private set; }
		public bool UseUDP { get; private set; }

		public override void Validate(SmartFox sfs)
		{
			Check(!string.IsNullOrEmpty(ExtCmd), "Missing extension command");
		}
	}
}

// Replacement for the SmartFox 2X client: events and their names.
using System;
using System.Collections.Generic;

namespace Sfs2X.Core
{
	public delegate void EventListenerDelegate(BaseEvent evt);

	public class BaseEvent
	{
		public BaseEvent(string type, IDictionary<string, object> args)
		{
			Type = type;
			Params = args ?? new Dictionary<string, object>();
		}

		public string Type { get; private set; }

		/// <summary>
		/// The event's arguments by name.
		/// </summary>
		public IDictionary<string, object> Params { get; set; }

		public object Target { get; set; }

		public override string ToString()
		{
			var parts = new List<string>();
			foreach (var pair in Params)
			{
				parts.Add(pair.Key + "=" + pair.Value);
			}
			return Type + " [" + string.Join(", ", parts.ToArray()) + "]";
		}
	}

	/// <summary>
	/// Client events. Arguments (Params): CONNECTION "success" (bool); LOGIN "user" (User), "data"
	/// (ISFSObject); LOGIN_ERROR "errorMessage" (string), "errorCode" (short); ROOM_JOIN "room";
	/// ROOM_JOIN_ERROR "errorMessage", "errorCode", "room" (null unless known); USER_ENTER_ROOM and
	/// USER_EXIT_ROOM "room", "user"; ROOM_VARIABLES_UPDATE "room", "changedVars" (List of
	/// string); USER_VARIABLES_UPDATE "user", "changedVars" (List of string); EXTENSION_RESPONSE
	/// "cmd" (string), "params" (ISFSObject), "room" (the room, or null); PING_PONG "lagValue"
	/// (int); CONNECTION_LOST "reason" (string).
	/// </summary>
	public class SFSEvent : BaseEvent
	{
		public static readonly string CONFIG_LOAD_SUCCESS = "configLoadSuccess";
		public static readonly string CONFIG_LOAD_FAILURE = "configLoadFailure";
		public static readonly string CONNECTION = "connection";
		public static readonly string CONNECTION_LOST = "connectionLost";
		public static readonly string CONNECTION_RETRY = "connectionRetry";
		public static readonly string CONNECTION_RESUME = "connectionResume";
		public static readonly string SOCKET_ERROR = "socketError";
		public static readonly string LOGIN = "login";
		public static readonly string LOGIN_ERROR = "loginError";
		public static readonly string LOGOUT = "logout";
		public static readonly string ROOM_JOIN = "roomJoin";
		public static readonly string ROOM_JOIN_ERROR = "roomJoinError";
		public static readonly string USER_ENTER_ROOM = "userEnterRoom";
		public static readonly string USER_EXIT_ROOM = "userExitRoom";
		public static readonly string ROOM_VARIABLES_UPDATE = "roomVariablesUpdate";
		public static readonly string USER_VARIABLES_UPDATE = "userVariablesUpdate";
		public static readonly string EXTENSION_RESPONSE = "extensionResponse";
		public static readonly string PING_PONG = "pingPong";

		public SFSEvent(string type, IDictionary<string, object> args) : base(type, args)
		{
		}
	}
}

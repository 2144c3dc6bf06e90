// Stand-in for the game server: one SmartFox client's connection, answering its requests from the data folder.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Requests;

namespace LocalServer
{
	/// <summary>
	/// A request the stand-in received. For an extension request Body is the request body
	/// rebuilt as its class (null if the class is unknown here) and BodyClass its short class
	/// name; for other requests BodyClass is the request type name (e.g. "LoginRequest").
	/// </summary>
	public class ReceivedRequest
	{
		public string Cmd { get; set; }
		public string BodyClass { get; set; }
		public object Body { get; set; }
		public string Uuid { get; set; }
		public int ServiceType { get; set; }
		public int Version { get; set; }
		public IRequest Request { get; set; }
		public bool Answered { get; set; }

		public override string ToString()
		{
			return (Cmd ?? "-") + " " + BodyClass + (string.IsNullOrEmpty(Uuid) ? "" : " uuid=" + Uuid);
		}
	}

	/// <summary>
	/// Answers (see GameServerStandIn for the files) are JSON objects whose keys run in the order
	/// written:
	/// "response": the reply body (a class, see SfsJson), sent as EXTENSION_RESPONSE with the
	///   request's cmd (or "cmd" if given first), version, serviceType and uuid;
	/// "userVariables": {name: value} set on this user, or on user "$user" (an id) when given;
	/// "roomVariables": {name: value} set on the last joined room, or on room "$room";
	/// "join": a room this user joins: {"id", "name", "groupId", "isGame", "maxUsers",
	///   "maxSpectators", "playerId" (this user's, default 1), "variables": {}, "users": [user]},
	///   user = {"id", "name", "playerId", "variables": {}};
	/// "enter": {"room" (id, default last joined), "user": user}, a user entering a room;
	/// "exit": {"room", "user" (id)}, a user leaving a room;
	/// "push" / "pushes": {"cmd", "body", "serviceType"} or a list of them, replies with no uuid;
	/// "steps": a list of answers run in turn;
	/// "wait": seconds (engine time) before the client gets what follows, at least a frame, as a
	///   server's later messages (the client handles a variable once per frame);
	/// "lost": true drops the connection;
	/// login only: "userName", "userId", "privilegeId", "zone", "data" (SFSObject) and
	///   "error": {"code", "message"} for a failed login.
	/// </summary>
	public class GameServerSession
	{
		private readonly SmartFox _client;
		private readonly Dictionary<int, StandInRoom> _rooms = new Dictionary<int, StandInRoom>();
		private int _lastRoomId;

		internal GameServerSession(SmartFox client, string host, int port)
		{
			_client = client;
			Host = host;
			Port = port;
		}

		public string Host { get; private set; }
		public int Port { get; private set; }
		public bool IsOpen { get; private set; } = true;
		public string Zone { get; private set; }

		/// <summary>
		/// The logged-in user; null before login.
		/// </summary>
		public StandInUser Me { get; private set; }

		public IEnumerable<StandInRoom> Rooms
		{
			get { return _rooms.Values; }
		}

		internal void Close()
		{
			IsOpen = false;
			GameServerStandIn.Write("SFS connection closed");
		}

		/// <summary>
		/// Drops the connection from the server side (the client gets CONNECTION_LOST).
		/// </summary>
		public void Kill()
		{
			if (!IsOpen)
			{
				return;
			}
			IsOpen = false;
			_client.OnConnectionLost("unknown");
		}

		internal void Handle(IRequest request)
		{
			if (!IsOpen)
			{
				return;
			}
			if (request is ExtensionRequest)
			{
				HandleExtension((ExtensionRequest)request);
			}
			else if (request is LoginRequest)
			{
				HandleLogin((LoginRequest)request);
			}
			else
			{
				HandleOther(request);
			}
		}

		private void HandleLogin(LoginRequest request)
		{
			var received = ReadCommand(request.Parameters, null, request);
			received.BodyClass = "LoginRequest";
			GameServerStandIn.Record(received);

			JsonElement? answer = GameServerStandIn.Answers.Next("LoginRequest");
			if (answer == null)
			{
				GameServerStandIn.Write("SFS login of " + request.UserName + ": no LoginRequest answer kept, logged in with the defaults");
			}

			// Unless the LoginRequest answer gives "userId", every login here gets user id 1. A
			// real SmartFoxServer assigns each session's user id itself.
			var me = new StandInUser { Id = 1, Name = request.UserName, PlayerId = 0 };
			string zone = request.ZoneName;
			ISFSObject data = null;
			if (answer != null)
			{
				var a = answer.Value;
				JsonElement value;
				if (a.TryGetProperty("error", out value))
				{
					short code = value.TryGetProperty("code", out var c) ? c.GetInt16() : (short)0;
					string message = value.TryGetProperty("message", out var m) ? m.GetString() : "Login refused";
					GameServerStandIn.Write("SFS login of " + request.UserName + " refused: " + code + " " + message);
					received.Answered = true;
					_client.OnLoginError(code, message);
					return;
				}
				if (a.TryGetProperty("userName", out value)) me.Name = value.GetString();
				if (a.TryGetProperty("userId", out value)) me.Id = value.GetInt32();
				if (a.TryGetProperty("privilegeId", out value)) me.PrivilegeId = value.GetInt32();
				if (a.TryGetProperty("zone", out value)) zone = value.GetString();
				if (a.TryGetProperty("data", out value)) data = SfsJson.ToSfsValue(value) as ISFSObject;
			}
			Me = me;
			Zone = zone;
			received.Answered = true;
			GameServerStandIn.Write("SFS login: " + me.Name + " (id " + me.Id + ") in zone " + zone);

			// The login answer's variables are set before LOGIN reaches the client.
			if (answer != null && answer.Value.TryGetProperty("userVariables", out var vars))
			{
				SetVariables(me.Variables, vars);
			}
			_client.OnLogin(zone, CloneUser(me), data);
			if (answer != null)
			{
				Run(answer.Value, received, "userVariables");
			}
		}

		private void HandleExtension(ExtensionRequest request)
		{
			var received = ReadCommand(request.Parameters, request.ExtCmd, request);
			GameServerStandIn.Record(received);

			JsonElement? answer = received.BodyClass == null ? null : GameServerStandIn.Answers.Next(received.BodyClass);
			if (answer == null)
			{
				GameServerStandIn.Write("SFS " + received + ": no answer kept, left unanswered");
				return;
			}
			received.Answered = true;
			GameServerStandIn.Write("SFS " + received + ": answered");
			Run(answer.Value, received);
		}

		private void HandleOther(IRequest request)
		{
			string name = request.GetType().Name;
			var received = new ReceivedRequest { BodyClass = name, Request = request };
			GameServerStandIn.Record(received);
			GameServerStandIn.Write("SFS " + name);

			if (request is LogoutRequest)
			{
				Me = null;
				_rooms.Clear();
				_lastRoomId = 0;
				_client.OnLogout();
			}
			else if (request is LeaveRoomRequest)
			{
				var room = ((LeaveRoomRequest)request).Room;
				int roomId = room != null ? room.Id : _lastRoomId;
				StandInRoom left;
				if (Me != null && _rooms.TryGetValue(roomId, out left))
				{
					left.Users.RemoveAll(u => u.Id == Me.Id);
					_rooms.Remove(roomId);
					_lastRoomId = _rooms.Count > 0 ? _rooms.Keys.Last() : 0;
					_client.OnUserExitRoom(roomId, Me.Id);
				}
			}
			else if (request is SetUserVariablesRequest && Me != null)
			{
				var changed = ((SetUserVariablesRequest)request).UserVariables.Where(v => v != null)
					.Select(v => new KeyValuePair<string, object>(v.Name, CloneValue(v.Value))).ToList();
				Merge(Me.Variables, changed);
				foreach (var room in _rooms.Values)
				{
					var inRoom = room.Users.FirstOrDefault(u => u.Id == Me.Id);
					if (inRoom != null)
					{
						Merge(inRoom.Variables, changed);
					}
				}
				_client.OnUserVariablesUpdate(Me.Id, CloneVariables(changed));
			}
			else if (request is SetRoomVariablesRequest)
			{
				var setRequest = (SetRoomVariablesRequest)request;
				int roomId = setRequest.Room != null ? setRequest.Room.Id : _lastRoomId;
				StandInRoom room;
				if (_rooms.TryGetValue(roomId, out room))
				{
					var changed = setRequest.RoomVariables.Where(v => v != null)
						.Select(v => new KeyValuePair<string, object>(v.Name, CloneValue(v.Value))).ToList();
					Merge(room.Variables, changed);
					_client.OnRoomVariablesUpdate(roomId, CloneVariables(changed));
				}
			}

			JsonElement? answer = GameServerStandIn.Answers.Next(name);
			if (answer != null)
			{
				received.Answered = true;
				Run(answer.Value, received);
			}
		}

		/// <summary>
		/// Runs an answer (the JSON of one answer, as in the data files) as if it answered the
		/// given request; with no request, "response" is sent as a push.
		/// </summary>
		public void RunAnswer(string answerJson, ReceivedRequest request = null)
		{
			using (var document = JsonDocument.Parse(answerJson, SfsJson.Options))
			{
				Run(document.RootElement.Clone(), request);
			}
		}

		/// <summary>
		/// Sends a reply with no uuid on cmd (the ServiceType name).
		/// </summary>
		public void Push(string cmd, SerializableSFSType body, int serviceType = 0)
		{
			SendResponse(cmd, serviceType, 1, body, null, null);
		}

		private void Run(JsonElement answer, ReceivedRequest request, params string[] skip)
		{
			if (answer.ValueKind != JsonValueKind.Object)
			{
				GameServerStandIn.Write("data: an answer must be a JSON object: " + answer.GetRawText());
				return;
			}
			string cmd = request != null ? request.Cmd : null;
			foreach (var property in answer.EnumerateObject())
			{
				if (skip.Contains(property.Name))
				{
					continue;
				}
				var value = property.Value;
				switch (property.Name)
				{
					case "cmd":
						cmd = value.GetString();
						break;
					case "response":
						if (cmd == null)
						{
							GameServerStandIn.Write("data: \"response\" with no cmd to answer on; ignored");
							break;
						}
						SendResponse(cmd, request != null ? request.ServiceType : 0, request != null ? request.Version : 1,
							SfsJson.ToClass(value, null), request != null ? request.Uuid : null, request != null ? request.Request : null);
						break;
					case "userVariables":
						ChangeUserVariables(value);
						break;
					case "roomVariables":
						ChangeRoomVariables(value);
						break;
					case "join":
						Join(value);
						break;
					case "enter":
						Enter(value);
						break;
					case "exit":
						Exit(value);
						break;
					case "push":
					case "pushes":
						if (value.ValueKind == JsonValueKind.Array)
						{
							foreach (var push in value.EnumerateArray())
							{
								SendPush(push, request);
							}
						}
						else
						{
							SendPush(value, request);
						}
						break;
					case "steps":
						foreach (var step in value.EnumerateArray())
						{
							Run(step, request);
						}
						break;
					case "wait":
						_client.Pause((float)value.GetDouble());
						break;
					case "lost":
						if (value.ValueKind == JsonValueKind.True)
						{
							Kill();
						}
						break;
					case "error":
					case "userName":
					case "userId":
					case "privilegeId":
					case "zone":
					case "data":
					case "comment":
						break;
					default:
						GameServerStandIn.Write("data: unknown answer key \"" + property.Name + "\"; ignored");
						break;
				}
			}
		}

		private void SendPush(JsonElement push, ReceivedRequest request)
		{
			string cmd = push.TryGetProperty("cmd", out var c) ? c.GetString() : (request != null ? request.Cmd : null);
			int serviceType = push.TryGetProperty("serviceType", out var s) ? s.GetInt32()
				: (request != null && request.Cmd == cmd ? request.ServiceType : 0);
			int version = request != null ? request.Version : 1;
			object body = push.TryGetProperty("body", out var b) ? SfsJson.ToClass(b, null) : null;
			SendResponse(cmd, serviceType, version, body, null, request != null ? request.Request : null);
		}

		private void SendResponse(string cmd, int serviceType, int version, object body, string uuid, IRequest request)
		{
			if (!IsOpen)
			{
				return;
			}
			string commandClass = GameServerStandIn.CommandClassName;
			var fields = new SFSArray();
			AddField(fields, "version", new SFSDataWrapper(SFSDataType.INT, version));
			AddField(fields, "serviceType", new SFSDataWrapper(SFSDataType.INT, serviceType));
			AddField(fields, "body", SFSDataWrapper.Wrap(body));
			AddField(fields, "uuid", uuid == null ? new SFSDataWrapper(SFSDataType.NULL, null) : new SFSDataWrapper(SFSDataType.UTF_STRING, uuid));
			var command = new SFSObject();
			command.PutUtfString(DefaultSFSDataSerializer.CLASS_MARKER_KEY, commandClass);
			command.PutSFSArray(DefaultSFSDataSerializer.CLASS_FIELDS_KEY, fields);
			var parameters = new SFSObject();
			parameters.Put("data", new SFSDataWrapper(SFSDataType.CLASS, command));

			var extension = request as ExtensionRequest;
			int roomId = extension != null && extension.Room != null ? extension.Room.Id : 0;
			_client.OnExtensionResponse(cmd, parameters, roomId);
		}

		private static void AddField(SFSArray fields, string name, SFSDataWrapper value)
		{
			var field = new SFSObject();
			field.PutUtfString(DefaultSFSDataSerializer.FIELD_NAME_KEY, name);
			field.Put(DefaultSFSDataSerializer.FIELD_VALUE_KEY, value);
			fields.AddSFSObject(field);
		}

		/// <summary>
		/// Reads {"data": BaseCommand} of a request: version, serviceType, uuid and the body.
		/// </summary>
		private ReceivedRequest ReadCommand(ISFSObject parameters, string cmd, IRequest request)
		{
			var received = new ReceivedRequest { Cmd = cmd, Request = request, Version = 1 };
			var command = parameters != null ? parameters.GetSFSObject("data") : null;
			if (command == null || !command.ContainsKey(DefaultSFSDataSerializer.CLASS_FIELDS_KEY))
			{
				return received;
			}
			GameServerStandIn.CommandClassName = command.GetUtfString(DefaultSFSDataSerializer.CLASS_MARKER_KEY);
			var fields = command.GetSFSArray(DefaultSFSDataSerializer.CLASS_FIELDS_KEY);
			for (int i = 0; i < fields.Size(); i++)
			{
				var field = fields.GetSFSObject(i);
				var value = field.GetData(DefaultSFSDataSerializer.FIELD_VALUE_KEY);
				switch (field.GetUtfString(DefaultSFSDataSerializer.FIELD_NAME_KEY))
				{
					case "version":
						received.Version = Convert.ToInt32(value.Data);
						break;
					case "serviceType":
						received.ServiceType = Convert.ToInt32(value.Data);
						break;
					case "uuid":
						received.Uuid = value.Data as string;
						break;
					case "body":
						var body = value.Data as ISFSObject;
						if (body != null && body.ContainsKey(DefaultSFSDataSerializer.CLASS_MARKER_KEY))
						{
							string className = body.GetUtfString(DefaultSFSDataSerializer.CLASS_MARKER_KEY);
							received.BodyClass = className.Substring(className.LastIndexOf('.') + 1);
							try
							{
								received.Body = DefaultSFSDataSerializer.Instance.Sfs2Cs(body);
							}
							catch (Exception e)
							{
								GameServerStandIn.Write("SFS request body " + className + " not rebuilt: " + e.Message);
							}
						}
						break;
				}
			}
			return received;
		}

		private void ChangeUserVariables(JsonElement value)
		{
			if (Me == null)
			{
				GameServerStandIn.Write("data: userVariables before login; ignored");
				return;
			}
			int userId = value.TryGetProperty("$user", out var u) ? u.GetInt32() : Me.Id;
			var changed = ReadVariables(value);
			if (userId == Me.Id)
			{
				Merge(Me.Variables, changed);
			}
			foreach (var room in _rooms.Values)
			{
				var inRoom = room.Users.FirstOrDefault(x => x.Id == userId);
				if (inRoom != null)
				{
					Merge(inRoom.Variables, changed);
				}
			}
			_client.OnUserVariablesUpdate(userId, CloneVariables(changed));
		}

		private void ChangeRoomVariables(JsonElement value)
		{
			int roomId = value.TryGetProperty("$room", out var r) ? r.GetInt32() : _lastRoomId;
			StandInRoom room;
			if (!_rooms.TryGetValue(roomId, out room))
			{
				GameServerStandIn.Write("data: roomVariables for room " + roomId + ", which this user is not in; ignored");
				return;
			}
			var changed = ReadVariables(value);
			Merge(room.Variables, changed);
			_client.OnRoomVariablesUpdate(roomId, CloneVariables(changed));
		}

		private void Join(JsonElement value)
		{
			if (Me == null)
			{
				GameServerStandIn.Write("data: join before login; ignored");
				return;
			}
			var room = new StandInRoom
			{
				Id = value.TryGetProperty("id", out var id) ? id.GetInt32() : _rooms.Count + 1,
				Name = value.TryGetProperty("name", out var name) ? name.GetString() : "room",
				IsGame = value.TryGetProperty("isGame", out var isGame) && isGame.GetBoolean(),
				IsHidden = value.TryGetProperty("isHidden", out var isHidden) && isHidden.GetBoolean()
			};
			if (value.TryGetProperty("groupId", out var groupId)) room.GroupId = groupId.GetString();
			if (value.TryGetProperty("maxUsers", out var maxUsers)) room.MaxUsers = maxUsers.GetInt32();
			if (value.TryGetProperty("maxSpectators", out var maxSpectators)) room.MaxSpectators = maxSpectators.GetInt32();
			if (value.TryGetProperty("variables", out var variables)) room.Variables = ReadVariables(variables);
			var me = CloneUser(Me);
			me.PlayerId = value.TryGetProperty("playerId", out var playerId) ? playerId.GetInt32() : 1;
			room.Users.Add(me);
			if (value.TryGetProperty("users", out var users))
			{
				foreach (var user in users.EnumerateArray())
				{
					room.Users.Add(ReadUser(user));
				}
			}
			_rooms[room.Id] = room;
			_lastRoomId = room.Id;
			_client.OnRoomJoin(CloneRoom(room));
		}

		private void Enter(JsonElement value)
		{
			int roomId = value.TryGetProperty("room", out var r) ? r.GetInt32() : _lastRoomId;
			StandInRoom room;
			if (!_rooms.TryGetValue(roomId, out room) || !value.TryGetProperty("user", out var userJson))
			{
				GameServerStandIn.Write("data: enter needs a joined room and a user; ignored");
				return;
			}
			var user = ReadUser(userJson);
			room.Users.RemoveAll(u => u.Id == user.Id);
			room.Users.Add(user);
			_client.OnUserEnterRoom(roomId, CloneUser(user));
		}

		private void Exit(JsonElement value)
		{
			int roomId = value.TryGetProperty("room", out var r) ? r.GetInt32() : _lastRoomId;
			StandInRoom room;
			if (!_rooms.TryGetValue(roomId, out room) || !value.TryGetProperty("user", out var userId))
			{
				GameServerStandIn.Write("data: exit needs a joined room and a user id; ignored");
				return;
			}
			int id = userId.GetInt32();
			room.Users.RemoveAll(u => u.Id == id);
			if (Me != null && id == Me.Id)
			{
				_rooms.Remove(roomId);
				_lastRoomId = _rooms.Count > 0 ? _rooms.Keys.Last() : 0;
			}
			_client.OnUserExitRoom(roomId, id);
		}

		private static StandInUser ReadUser(JsonElement value)
		{
			var user = new StandInUser
			{
				Id = value.GetProperty("id").GetInt32(),
				Name = value.TryGetProperty("name", out var name) ? name.GetString() : "user",
				PlayerId = value.TryGetProperty("playerId", out var playerId) ? playerId.GetInt32() : 0
			};
			if (value.TryGetProperty("privilegeId", out var privilegeId)) user.PrivilegeId = privilegeId.GetInt32();
			if (value.TryGetProperty("variables", out var variables)) user.Variables = ReadVariables(variables);
			return user;
		}

		private static List<KeyValuePair<string, object>> ReadVariables(JsonElement value)
		{
			var list = new List<KeyValuePair<string, object>>();
			foreach (var property in value.EnumerateObject())
			{
				if (property.Name.StartsWith("$"))
				{
					continue;
				}
				list.Add(new KeyValuePair<string, object>(property.Name, SfsJson.ToSfsValue(property.Value)));
			}
			return list;
		}

		private static void SetVariables(List<KeyValuePair<string, object>> target, JsonElement value)
		{
			Merge(target, ReadVariables(value));
		}

		private static void Merge(List<KeyValuePair<string, object>> target, IEnumerable<KeyValuePair<string, object>> changes)
		{
			foreach (var change in changes)
			{
				target.RemoveAll(v => v.Key == change.Key);
				if (change.Value != null)
				{
					target.Add(change);
				}
			}
		}

		private static List<KeyValuePair<string, object>> CloneVariables(IEnumerable<KeyValuePair<string, object>> variables)
		{
			return variables.Select(v => new KeyValuePair<string, object>(v.Key, CloneValue(v.Value))).ToList();
		}

		private static object CloneValue(object value)
		{
			if (value is SFSObject) return ((SFSObject)value).Clone();
			if (value is SFSArray) return ((SFSArray)value).Clone();
			return value;
		}

		private static StandInUser CloneUser(StandInUser user)
		{
			return new StandInUser
			{
				Id = user.Id,
				Name = user.Name,
				PrivilegeId = user.PrivilegeId,
				PlayerId = user.PlayerId,
				Variables = CloneVariables(user.Variables)
			};
		}

		private static StandInRoom CloneRoom(StandInRoom room)
		{
			return new StandInRoom
			{
				Id = room.Id,
				Name = room.Name,
				GroupId = room.GroupId,
				IsGame = room.IsGame,
				IsHidden = room.IsHidden,
				MaxUsers = room.MaxUsers,
				MaxSpectators = room.MaxSpectators,
				Variables = CloneVariables(room.Variables),
				Users = room.Users.Select(CloneUser).ToList()
			};
		}
	}
}

// Replacement for the SmartFox 2X client: the client object. It talks in-process to the game-server stand-in (stubs/Server) when the host is this machine.
using System;
using System.Collections.Generic;
using System.Linq;
using LocalServer;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Managers;
using Sfs2X.Entities.Variables;
using Sfs2X.Exceptions;
using Sfs2X.Logging;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
	/// <summary>
	/// Events from the server are queued and reach the listeners only inside ProcessEvents, on
	/// the thread that calls it (ThreadSafeMode, the default). The client's view of users and
	/// rooms (MySelf, JoinedRooms, variables...) changes when the event that reports the change
	/// is delivered. Connect to a host other than this machine reports a failed CONNECTION.
	/// </summary>
	public class SmartFox
	{
		private static readonly string[] LocalHosts = { "127.0.0.1", "localhost", "::1" };

		private readonly Dictionary<string, EventListenerDelegate> _listeners = new Dictionary<string, EventListenerDelegate>();
		private readonly Queue<Func<BaseEvent>> _queue = new Queue<Func<BaseEvent>>();
		private readonly object _queueLock = new object();
		private GameServerSession _session;
		private bool _connecting;
		private bool _lagMonitorOn;
		private int _lagMonitorInterval = 4;
		private DateTime _nextPing;

		public SmartFox() : this(false)
		{
		}

		public SmartFox(bool debug)
		{
			Debug = debug;
			Log = new Logger(this);
			Log.LoggingLevel = debug ? LogLevel.DEBUG : LogLevel.INFO;
			ThreadSafeMode = true;
			UserManager = new SFSUserManager(this);
			RoomManager = new SFSRoomManager(this);
		}

		public bool Debug { get; set; }
		public Logger Log { get; private set; }
		public ConfigData Config { get; private set; }
		public string CurrentIp { get; private set; }
		public int CurrentPort { get; private set; }
		public string CurrentZone { get; private set; }
		public bool IsConnected { get; private set; }

		/// <summary>
		/// When false, events reach the listeners at once, on the thread that raised them.
		/// </summary>
		public bool ThreadSafeMode { get; set; }

		/// <summary>
		/// The logged-in user; null until LOGIN is delivered.
		/// </summary>
		public User MySelf { get; set; }

		public Room LastJoinedRoom { get; set; }

		public List<Room> JoinedRooms
		{
			get { return RoomManager.GetJoinedRooms(); }
		}

		public IRoomManager RoomManager { get; private set; }
		public IUserManager UserManager { get; private set; }

		public void Connect(ConfigData cfg)
		{
			Config = cfg;
			Connect(cfg.Host, cfg.Port);
		}

		public void Connect(string host, int port)
		{
			if (IsConnected)
			{
				Log.Warn("Already connected");
				return;
			}
			if (_connecting)
			{
				Log.Warn("A connection attempt is already in progress");
				return;
			}
			if (Config == null)
			{
				Config = new ConfigData { Host = host, Port = port };
			}
			CurrentIp = host;
			CurrentPort = port;
			_connecting = true;

			GameServerSession session = null;
			if (host != null && LocalHosts.Contains(host.Trim().ToLowerInvariant()))
			{
				session = GameServerStandIn.Open(this, host, port);
			}
			else
			{
				Log.Warn("Connection to " + host + ":" + port + " refused: only this machine's game-server stand-in can be reached");
			}

			bool success = session != null;
			Enqueue(() =>
			{
				_connecting = false;
				IsConnected = success;
				_session = session;
				return new SFSEvent(SFSEvent.CONNECTION, new Dictionary<string, object> { { "success", success } });
			});
		}

		/// <summary>
		/// Closes the connection; CONNECTION_LOST with reason "manual" follows.
		/// </summary>
		public void Disconnect()
		{
			CloseConnection("manual");
		}

		/// <summary>
		/// Drops the connection abruptly; CONNECTION_LOST with reason "unknown" follows.
		/// </summary>
		public void KillConnection()
		{
			CloseConnection("unknown");
		}

		private void CloseConnection(string reason)
		{
			var session = _session;
			if (session == null)
			{
				return;
			}
			_session = null;
			session.Close();
			OnConnectionLost(reason);
		}

		/// <summary>
		/// A request sent while not connected, or found invalid, is logged and dropped.
		/// </summary>
		public void Send(IRequest request)
		{
			var session = _session;
			if (!IsConnected || session == null)
			{
				Log.Warn("You are not connected. Request cannot be sent: " + request);
				return;
			}
			try
			{
				request.Validate(this);
			}
			catch (SFSValidationError e)
			{
				Log.Warn(e.Message);
				return;
			}
			Log.Debug("Sending " + request.GetType().Name);
			session.Handle(request);
		}

		public void EnableLagMonitor(bool enabled)
		{
			EnableLagMonitor(enabled, 4, 10);
		}

		public void EnableLagMonitor(bool enabled, int interval)
		{
			EnableLagMonitor(enabled, interval, 10);
		}

		/// <summary>
		/// While on, PING_PONG is raised every interval seconds (checked in ProcessEvents) with the
		/// in-process lag, 0 ms.
		/// </summary>
		public void EnableLagMonitor(bool enabled, int interval, int queueSize)
		{
			_lagMonitorOn = enabled && IsConnected && MySelf != null;
			_lagMonitorInterval = Math.Max(1, interval);
			_nextPing = DateTime.UtcNow.AddSeconds(_lagMonitorInterval);
		}

		public void AddEventListener(string eventType, EventListenerDelegate listener)
		{
			EventListenerDelegate existing;
			_listeners.TryGetValue(eventType, out existing);
			_listeners[eventType] = existing + listener;
		}

		public void RemoveEventListener(string eventType, EventListenerDelegate listener)
		{
			EventListenerDelegate existing;
			if (_listeners.TryGetValue(eventType, out existing))
			{
				existing -= listener;
				if (existing == null)
				{
					_listeners.Remove(eventType);
				}
				else
				{
					_listeners[eventType] = existing;
				}
			}
		}

		public void AddLogListener(LogLevel logLevel, EventListenerDelegate eventListener)
		{
			Log.AddEventListener(logLevel, eventListener);
		}

		public void RemoveLogListener(LogLevel logLevel, EventListenerDelegate eventListener)
		{
			Log.RemoveEventListener(logLevel, eventListener);
		}

		/// <summary>
		/// Delivers the events queued so far, in order, to their listeners on the calling thread.
		/// Events raised while delivering wait for the next call. A listener that throws is
		/// logged and the rest go on.
		/// </summary>
		public void ProcessEvents()
		{
			if (_lagMonitorOn && IsConnected && DateTime.UtcNow >= _nextPing)
			{
				_nextPing = DateTime.UtcNow.AddSeconds(_lagMonitorInterval);
				Enqueue(() => new SFSEvent(SFSEvent.PING_PONG, new Dictionary<string, object> { { "lagValue", 0 } }));
			}

			var pending = new List<Func<BaseEvent>>();
			lock (_queueLock)
			{
				while (_queue.Count > 0)
				{
					float seconds;
					if (_pauses.TryGetValue(_queue.Peek(), out seconds))
					{
						// A pause holds the messages behind it at least until the next frame.
						if (_pauseEnd == null)
						{
							_pauseEnd = UnityEngine.Time.time + seconds;
							break;
						}
						if (UnityEngine.Time.time < _pauseEnd)
						{
							break;
						}
						_pauseEnd = null;
						_pauses.Remove(_queue.Dequeue());
						continue;
					}
					pending.Add(_queue.Dequeue());
				}
			}
			foreach (var item in pending)
			{
				Deliver(item);
			}
		}

		private sealed class PauseMarker
		{
			public BaseEvent Event()
			{
				return null;
			}
		}

		private readonly Dictionary<Func<BaseEvent>, float> _pauses = new Dictionary<Func<BaseEvent>, float>();
		private float? _pauseEnd;

		/// <summary>
		/// The server's messages sent after this reach the client the given (engine) seconds later, and at least
		/// one frame later.
		/// </summary>
		internal void Pause(float seconds)
		{
			// Each pause is its own delegate (a lambda without captures would be one shared instance).
			Func<BaseEvent> pause = new PauseMarker().Event;
			lock (_queueLock)
			{
				_pauses[pause] = seconds;
				_queue.Enqueue(pause);
			}
		}

		private void Enqueue(Func<BaseEvent> item)
		{
			if (!ThreadSafeMode)
			{
				Deliver(item);
				return;
			}
			lock (_queueLock)
			{
				_queue.Enqueue(item);
			}
		}

		private void Deliver(Func<BaseEvent> item)
		{
			BaseEvent evt;
			try
			{
				evt = item();
			}
			catch (Exception e)
			{
				Log.Error("Error applying a server message: " + e);
				return;
			}
			if (evt == null)
			{
				return;
			}
			evt.Target = this;
			EventListenerDelegate listener;
			if (!_listeners.TryGetValue(evt.Type, out listener) || listener == null)
			{
				return;
			}
			foreach (EventListenerDelegate single in listener.GetInvocationList())
			{
				try
				{
					single(evt);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("[SFS] listener of " + evt.Type + " threw: " + e);
					Log.Error("Error dispatching event " + evt.Type + ": " + e.Message);
				}
			}
		}

		private void ResetEntities()
		{
			MySelf = null;
			LastJoinedRoom = null;
			CurrentZone = null;
			_lagMonitorOn = false;
			UserManager = new SFSUserManager(this);
			RoomManager = new SFSRoomManager(this);
		}

		// Server messages. The stand-in calls these; each queues the change with its event.

		internal void OnConnectionLost(string reason)
		{
			Enqueue(() =>
			{
				_session = null;
				IsConnected = false;
				ResetEntities();
				return new SFSEvent(SFSEvent.CONNECTION_LOST, new Dictionary<string, object> { { "reason", reason } });
			});
		}

		internal void OnLogin(string zone, StandInUser me, ISFSObject data)
		{
			Enqueue(() =>
			{
				CurrentZone = zone;
				var user = new SFSUser(me.Id, me.Name, true);
				user.PrivilegeId = me.PrivilegeId;
				user.SetVariables(me.Variables.Select(v => (UserVariable)new SFSUserVariable(v.Key, v.Value)).ToList());
				UserManager.AddUser(user);
				MySelf = user;
				return new SFSEvent(SFSEvent.LOGIN, new Dictionary<string, object>
				{
					{ "user", user }, { "data", data ?? new SFSObject() }
				});
			});
		}

		internal void OnLoginError(short errorCode, string errorMessage)
		{
			Enqueue(() => new SFSEvent(SFSEvent.LOGIN_ERROR, new Dictionary<string, object>
			{
				{ "errorCode", errorCode }, { "errorMessage", errorMessage }
			}));
		}

		internal void OnLogout()
		{
			Enqueue(() =>
			{
				ResetEntities();
				return new SFSEvent(SFSEvent.LOGOUT, new Dictionary<string, object>());
			});
		}

		internal void OnRoomJoin(StandInRoom data)
		{
			Enqueue(() =>
			{
				var room = RoomManager.GetRoomById(data.Id);
				if (room == null)
				{
					room = new SFSRoom(data.Id, data.Name, data.GroupId);
					RoomManager.AddRoom(room);
				}
				room.Name = data.Name;
				room.IsGame = data.IsGame;
				room.IsHidden = data.IsHidden;
				room.MaxUsers = data.MaxUsers;
				room.MaxSpectators = data.MaxSpectators;
				room.SetVariables(data.Variables.Select(v => (RoomVariable)new SFSRoomVariable(v.Key, v.Value)).ToList());
				foreach (var userData in data.Users)
				{
					var user = GetOrAddUser(userData);
					user.SetPlayerId(userData.PlayerId, room);
					room.AddUser(user);
				}
				room.IsJoined = true;
				LastJoinedRoom = room;
				return new SFSEvent(SFSEvent.ROOM_JOIN, new Dictionary<string, object> { { "room", room } });
			});
		}

		internal void OnUserEnterRoom(int roomId, StandInUser userData)
		{
			Enqueue(() =>
			{
				var room = RoomManager.GetRoomById(roomId);
				if (room == null)
				{
					return null;
				}
				var user = GetOrAddUser(userData);
				user.SetPlayerId(userData.PlayerId, room);
				room.AddUser(user);
				return new SFSEvent(SFSEvent.USER_ENTER_ROOM, new Dictionary<string, object> { { "room", room }, { "user", user } });
			});
		}

		/// <summary>
		/// When the user is this client, the room is left (no longer joined).
		/// </summary>
		internal void OnUserExitRoom(int roomId, int userId)
		{
			Enqueue(() =>
			{
				var room = RoomManager.GetRoomById(roomId);
				var user = UserManager.GetUserById(userId);
				if (room == null || user == null)
				{
					return null;
				}
				room.RemoveUser(user);
				user.RemovePlayerId(room);
				if (user.IsItMe)
				{
					room.IsJoined = false;
					RoomManager.RemoveRoom(room);
					if (LastJoinedRoom == room)
					{
						var joined = RoomManager.GetJoinedRooms();
						LastJoinedRoom = joined.Count > 0 ? joined[joined.Count - 1] : null;
					}
				}
				else if (RoomManager.GetUserRooms(user).Count == 0)
				{
					UserManager.RemoveUser(user);
				}
				return new SFSEvent(SFSEvent.USER_EXIT_ROOM, new Dictionary<string, object> { { "room", room }, { "user", user } });
			});
		}

		internal void OnUserVariablesUpdate(int userId, IList<KeyValuePair<string, object>> variables)
		{
			Enqueue(() =>
			{
				var user = UserManager.GetUserById(userId);
				if (user == null)
				{
					return null;
				}
				var changed = new List<string>();
				foreach (var pair in variables)
				{
					user.SetVariable(new SFSUserVariable(pair.Key, pair.Value));
					changed.Add(pair.Key);
				}
				return new SFSEvent(SFSEvent.USER_VARIABLES_UPDATE, new Dictionary<string, object> { { "user", user }, { "changedVars", changed } });
			});
		}

		internal void OnRoomVariablesUpdate(int roomId, IList<KeyValuePair<string, object>> variables)
		{
			Enqueue(() =>
			{
				var room = RoomManager.GetRoomById(roomId);
				if (room == null)
				{
					return null;
				}
				var changed = new List<string>();
				foreach (var pair in variables)
				{
					room.SetVariable(new SFSRoomVariable(pair.Key, pair.Value));
					changed.Add(pair.Key);
				}
				return new SFSEvent(SFSEvent.ROOM_VARIABLES_UPDATE, new Dictionary<string, object> { { "room", room }, { "changedVars", changed } });
			});
		}

		internal void OnExtensionResponse(string cmd, ISFSObject parameters, int roomId)
		{
			Enqueue(() => new SFSEvent(SFSEvent.EXTENSION_RESPONSE, new Dictionary<string, object>
			{
				{ "cmd", cmd }, { "params", parameters }, { "room", roomId > 0 ? RoomManager.GetRoomById(roomId) : null }
			}));
		}

		private User GetOrAddUser(StandInUser data)
		{
			var user = UserManager.GetUserById(data.Id);
			if (user == null)
			{
				user = new SFSUser(data.Id, data.Name, MySelf != null && MySelf.Id == data.Id);
				user.PrivilegeId = data.PrivilegeId;
				UserManager.AddUser(user);
			}
			user.SetVariables(data.Variables.Select(v => (UserVariable)new SFSUserVariable(v.Key, v.Value)).ToList());
			return user;
		}
	}
}

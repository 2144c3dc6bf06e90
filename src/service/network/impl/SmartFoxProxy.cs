/*
 * Wraps one SmartFox client connection and turns its callbacks into C# events for the game, and
 * routes typed extension requests and responses through per-service ISfsExtensionProxy objects.
 * Connect builds a fresh client in InitApi, registers all listeners and starts a ProcessEvents
 * coroutine that pumps the client's event queue each frame. Connection loss or a socket error runs
 * DestroyApi, which unhooks the listeners, nulls the client and stops the pump. Requests sent
 * before login are buffered and flushed in OnLogin. Both PostConstruct methods must have run
 * before Connect, since InitApi uses the log proxy and SendRequest uses the protocol fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Logging;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Requests;
using Sfs2X.Util;
using strange.extensions.injector.api;
using com.telrania.dice.legends.model.config;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.util;
using UnityEngine;

namespace com.telrania.dice.legends.service.network.impl
{
	public class SmartFoxProxy : IGameServer, IRemoteService
	{
		public event Action SocketError;
		public event Action ConnectionEstablish;
		public event Action ConnectionError;
		public event Action ConnectionLost;
		public event Action<User, IEnumerable<string>> UserVariableChanged;
		public event Action<int> LoginFail;
		public event Action LogoutSuccess;
		public event Action LoadConfigSuccess;
		public event Action LoadConfigFail;
		public event Action LoginSuccess;
		public event Action<Room> JoinRoomSuccess;
		public event Action<Room> JoinRoomFail;
		public event Action<Room, User> UserEnterRoom;
		public event Action<Room, User> UserExitRoom;
		public event Action ConnectionIssue;
		public event Action<Room, IEnumerable<string>> RoomVariableChanged;

		[Inject]
		public ISfsSerializer<BaseCommand> Serializer { get; set; }
		[Inject]
		public ICoroutineManager CoroutineManager { get; set; }

		private void OnLoadConfigFailure(BaseEvent evt)
		{
			DlLogger.LogInfo(DlLogger.LogCategory.Sfs, "LOAD CONFIG FAIL");
			if (LoadConfigFail != null)
			{
				LoadConfigFail();
			}
		}

		private void OnLoadConfigSuccess(BaseEvent evt)
		{
			DlLogger.LogInfo(DlLogger.LogCategory.Sfs, "LOAD CONFIG SUCCESS");
			if (LoadConfigSuccess != null)
			{
				LoadConfigSuccess();
			}
		}

		/// <summary>
		/// Null-safe, so it reads false both before the first Connect and after DestroyApi has
		/// cleared the client.
		/// </summary>
		public bool IsConnected
		{
			get { return _smartFox != null && _smartFox.IsConnected; }
		}

		public bool IsLoggedIn
		{
			get { return _smartFox != null && _smartFox.MySelf != null; }
		}

		/// <summary>
		/// Unlike IsLoggedIn, this and JoinedRooms read _smartFox without a null check and need a
		/// live client.
		/// </summary>
		public User MySelf
		{
			get { return _smartFox.MySelf; }
		}

		public IList<Room> JoinedRooms
		{
			get { return _smartFox.JoinedRooms; }
		}

		[PostConstruct]
		public void InitLoggerProxy()
		{
			_logListener = new SmartFoxLogProxy();
		}

		/// <summary>
		/// Each call builds a new client and starts another pump coroutine; host and port are kept
		/// so Reconnect can repeat them.
		/// </summary>
		public void Connect(ConfigData config)
		{ 
			_host = config.Host;
			_port = config.Port;
			
			InitApi();

			_processEvents = CoroutineManager.StartCoroutine(ProcessEvents());

			_smartFox.Connect(config);

			DlLogger.LogInfo(DlLogger.LogCategory.Sfs, string.Format("Connecting to server {0}, {1}", config.Host, config.Port));
		}

		public void Connect(string host, int port)
		{ 
			_host = host;
			_port = port;

			InitApi();

			_processEvents = CoroutineManager.StartCoroutine(ProcessEvents());

			_smartFox.Connect(host, port);
		}

		/// <summary>
		/// Reuses the host and port from the last Connect call; the ConfigData overload is not
		/// replayed.
		/// </summary>
		public void Reconnect()
		{
			Connect(_host, _port);
		}

		public void Disconnect()
		{
			_smartFox.Disconnect();
		}

		public void KillConnection()
		{
			_smartFox.KillConnection();
		}

		public ISfsExtensionProxy GetExtensionProxy(ServiceType service)
		{
			return _networkExtensions[service];
		}

		/// <summary>
		/// Login data travels as a serialized BaseCommand in the login parameters, with service 0
		/// and an empty uuid. The zone comes from the server variables in RuntimeConfig, and the
		/// password is null.
		/// </summary>
		public void Login(string userId, LoginCommand loginCommand)
		{
			BaseCommand message = new BaseCommand((int)_protocolVersion, 0, loginCommand, string.Empty);
			var parameters = Serializer.Serialize(message);
			string zone = RuntimeConfig.NetworkConfig.GetServerVariable<string>(ServerVariables.Zone);
			var request = new LoginRequest(userId, null, zone, parameters);
			_smartFox.Send(request);
		}

		public void Logout()
		{
			_smartFox.Send(new LogoutRequest());
		}

		/// <summary>
		/// Sends the variables' current values as held on the local user object, looked up by name.
		/// </summary>
		public void SendUserVariableChanges(IEnumerable<string> variableNames, User user)
		{
			SetUserVariablesRequest request = new SetUserVariablesRequest(
                variableNames.Select(n=>user.GetVariable(n)).ToArray());
			_smartFox.Send(request);
		}

		public void SendRoomVariableChanges(IEnumerable<string> variableNames, Room room)
		{
			SetRoomVariablesRequest request = new SetRoomVariablesRequest(
                variableNames.Select(n => room.GetVariable(n)).ToArray());
			_smartFox.Send(request);
		}

		/// <summary>
		/// When logged in, the request targets the last joined room and goes out at once. Otherwise
		/// it is built with no room and held in _requestBuffer until OnLogin sends it, keeping call
		/// order.
		/// </summary>
		public void SendRequest<T>(ServiceType service, T body, string uuid = null) where T : SerializableSFSType
		{
			var proxy = _networkExtensions[service];
			var parameters = Serializer.Serialize(new BaseCommand(_protocolVersion, service, body, uuid));

			if (IsLoggedIn)
			{
				var request = proxy.CreateRequest<T>(parameters, _smartFox.LastJoinedRoom);
				_smartFox.Send(request);
			}
			else
			{
				var request = proxy.CreateRequest<T>(parameters, null);
				_requestBuffer.Add(request);
			}
		}

		/// <summary>
		/// A fresh GUID ties the handler to this one request: the uuid goes into the BaseCommand,
		/// and OnExtensionResponse later passes the response's uuid to HandleResponse on the same
		/// service proxy.
		/// </summary>
		public void SendRequest<TRequest, TResponse>(ServiceType service, TRequest body,
			Action<TResponse> responseHandler) where TRequest : SerializableSFSType where TResponse : SerializableSFSType
		{
			var uuid = Guid.NewGuid().ToString();
			_networkExtensions[service].AddResponseHandler(responseHandler, uuid, true);

			SendRequest(service, body, uuid);
		}

		public void AddResponseHandler(ServiceType service, Type messageType, Action<SerializableSFSType> handler)
		{
			_networkExtensions[service].AddResponseHandler(messageType, handler, null, false);
		}

		public void RemoveResponseHandler(ServiceType service, Type messageType,
			Action<SerializableSFSType> handler)
		{
			_networkExtensions[service].RemoveResponseHandler(messageType, handler, null);
		}

		public void AddResponseHandler<T>(ServiceType service, Action<T> handler) where T : SerializableSFSType
		{
			_networkExtensions[service].AddResponseHandler(handler, null, false);
		}

		public void RemoveResponseHandler<T>(ServiceType service, Action<T> handler) where T : SerializableSFSType
		{
			_networkExtensions[service].RemoveResponseHandler(handler, null);
		}

		/// <summary>
		/// Only touches the client's user list when the user is present in it.
		/// </summary>
		public void RemoveUser(User user)
		{
			if (_smartFox.UserManager.ContainsUser(user))
			{
				_smartFox.UserManager.RemoveUser(user);
			}
		}

		public void LeaveRoom(int roomId)
		{
			_smartFox.Send(new LeaveRoomRequest());
		}

		private void OnUserEnterRoom(BaseEvent evt)
		{
			if (UserEnterRoom == null)
			{
				return;
			}

			var room = (Room)evt.Params["room"];
			var user = (User)evt.Params["user"];
			UserEnterRoom(room, user);
		}

		private void OnUserExitRoom(BaseEvent evt)
		{
			if (UserExitRoom == null)
			{
				return;
			}

			var room = (Room)evt.Params["room"];
			var user = (User)evt.Params["user"];
			UserExitRoom(room, user);
		}

		/// <summary>
		/// Dispatches only variable names not yet reported for this room during the current
		/// ProcessEvents tick. For example, if one tick brings [a, b] and then [b, c] for the same
		/// room, listeners get [a, b] and then only [c]. The record is reset at the start of each
		/// tick. With no subscribers it returns before anything is recorded.
		/// </summary>
		private void OnRoomVariablesUpdate(BaseEvent evt)
		{
			if (RoomVariableChanged == null)
			{
				return;
			}

			var room = (Room)evt.Params["room"];
			var variables = (IEnumerable) evt.Params["changedVars"];
			
			ICollection<string> handledNames;
			IEnumerable<string> updates;
			
			if (!_handledRoomVariables.TryGetValue(room, out handledNames))
			{
				updates = variables.Cast<string>().ToList();
				handledNames = new HashSet<string>();
			}
			else
			{
				updates = variables.Cast<string>().Except(handledNames).ToList();
			}

			// A throwing listener is logged here rather than propagating out of the client's event
			// dispatch; the names still count as handled afterwards.
			try
			{
				RoomVariableChanged(room, updates);
			}
			catch (Exception ex)
			{
				DlLogger.LogError(DlLogger.LogCategory.Sfs,
					"Unhandled exception catched while handling room variable updates. Variables: " +
					String.Join(", ", updates.ToArray()));
				DlLogger.LogException(ex);
			}

			foreach (var updated in updates)
			{
				handledNames.Add(updated);
			}

			_handledRoomVariables[room] = handledNames;
		}

		/// <summary>
		/// Same per-tick deduplication as the room variant, keyed by user instead of room.
		/// </summary>
		private void OnUserVariablesUpdate(BaseEvent evt)
		{
			if (UserVariableChanged == null)
			{
				return;
			}

			var user = (User)evt.Params["user"];
			var variables = (IList) evt.Params["changedVars"];

			ICollection<string> handledNames;
			IEnumerable<string> updates;

			if (!_handledUserVariables.TryGetValue(user, out handledNames))
			{
				updates = variables.Cast<string>().ToList();
				handledNames = new HashSet<string>();
			}
			else
			{
				updates = variables.Cast<string>().Except(handledNames).ToList();
			}

			try
			{
				UserVariableChanged(user, updates);
			}
			catch (Exception ex)
			{
				DlLogger.LogError(DlLogger.LogCategory.Sfs,
					"Unhandled exception catched while handling user variable updates. Variables: " +
					String.Join(", ", updates.ToArray()));
				DlLogger.LogException(ex);
			}
			
			foreach (var updated in updates)
			{
				handledNames.Add(updated);
			}

			_handledUserVariables[user] = handledNames;
		}

		private void OnJoinFail(BaseEvent evt)
		{
			if (JoinRoomFail != null)
			{
				JoinRoomFail((Room)evt.Params["room"]);
			}
		}

		private void OnJoinRoom(BaseEvent evt)
		{
			if (JoinRoomSuccess != null)
			{
				JoinRoomSuccess((Room)evt.Params["room"]);
			}
		}

		/// <summary>
		/// The order matters: the client must exist before logging and listeners are attached to
		/// it, and Connect starts the pump only after this returns.
		/// </summary>
		private void InitApi()
		{
			_smartFox = new SmartFox(true);

			// Lets the SFS data serializer resolve serializable types from this assembly.
			DefaultSFSDataSerializer.RunningAssembly = Assembly.GetExecutingAssembly();

			// A value of 0 or less turns off the ConnectionIssue checks in OnPingPong and
			// OnConnectionRetry.
			_connectionMaxLatency = RuntimeConfig.NetworkConfig.GetServerVariable<int>(ServerVariables.ConnectionMaxLatency);

			_logListener.EnableLogging(_smartFox, LogLevel.INFO);
			_smartFox.AddEventListener(SFSEvent.ROOM_VARIABLES_UPDATE, OnRoomVariablesUpdate);
			_smartFox.AddEventListener(SFSEvent.USER_VARIABLES_UPDATE, OnUserVariablesUpdate);
			_smartFox.AddEventListener(SFSEvent.CONNECTION, OnConnection);
			_smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
			_smartFox.AddEventListener(SFSEvent.SOCKET_ERROR, OnSocketError);
			_smartFox.AddEventListener(SFSEvent.CONFIG_LOAD_SUCCESS, OnLoadConfigSuccess);
			_smartFox.AddEventListener(SFSEvent.CONFIG_LOAD_FAILURE, OnLoadConfigFailure);
			_smartFox.AddEventListener(SFSEvent.LOGIN, OnLogin);
			_smartFox.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
			_smartFox.AddEventListener(SFSEvent.LOGOUT, OnLogout);
			_smartFox.AddEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
			_smartFox.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnJoinFail);
			_smartFox.AddEventListener(SFSEvent.USER_ENTER_ROOM, OnUserEnterRoom);
			_smartFox.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
			_smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
			_smartFox.AddEventListener(SFSEvent.PING_PONG, OnPingPong);
			_smartFox.AddEventListener(SFSEvent.CONNECTION_RETRY, OnConnectionRetry);
			_smartFox.AddEventListener(SFSEvent.CONNECTION_RESUME, OnConnectionResume);
		}

		/// <summary>
		/// Nulls _smartFox at the end, which also ends the ProcessEvents loop on its next check.
		/// </summary>
		private void DestroyApi()
		{
			_smartFox.RemoveEventListener(SFSEvent.ROOM_VARIABLES_UPDATE, OnRoomVariablesUpdate);
			_smartFox.RemoveEventListener(SFSEvent.USER_VARIABLES_UPDATE, OnUserVariablesUpdate);
			_smartFox.RemoveEventListener(SFSEvent.CONNECTION, OnConnection);
			_smartFox.RemoveEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
			_smartFox.RemoveEventListener(SFSEvent.CONFIG_LOAD_SUCCESS, OnLoadConfigSuccess);
			_smartFox.RemoveEventListener(SFSEvent.CONFIG_LOAD_FAILURE, OnLoadConfigFailure);
			_smartFox.RemoveEventListener(SFSEvent.LOGIN, OnLogin);
			_smartFox.RemoveEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
			_smartFox.RemoveEventListener(SFSEvent.LOGOUT, OnLogout);
			_smartFox.RemoveEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
			_smartFox.RemoveEventListener(SFSEvent.ROOM_JOIN_ERROR, OnJoinFail);
			_smartFox.RemoveEventListener(SFSEvent.USER_ENTER_ROOM, OnUserEnterRoom);
			_smartFox.RemoveEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
			_smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
			_smartFox.RemoveEventListener(SFSEvent.PING_PONG, OnPingPong);
			_smartFox.RemoveEventListener(SFSEvent.CONNECTION_RETRY, OnConnectionRetry);
			_smartFox.RemoveEventListener(SFSEvent.CONNECTION_RESUME, OnConnectionResume);

			_logListener.DisableLogging(_smartFox, LogLevel.INFO);
			_smartFox.EnableLagMonitor(false);
			_smartFox = null;
		}

		/// <summary>
		/// Any retry counts as a connection issue, but only when a positive latency limit is
		/// configured.
		/// </summary>
		private void OnConnectionRetry(BaseEvent evt)
		{
			DlLogger.LogInfo(DlLogger.LogCategory.Sfs, evt);
			if ((_connectionMaxLatency > 0) && (ConnectionIssue != null))
			{ 
				ConnectionIssue();
			}
		}

		private void OnConnectionResume(BaseEvent evt)
		{
			DlLogger.LogInfo(DlLogger.LogCategory.Sfs, evt);
		}

		private void OnLogout(BaseEvent evt)
		{
			if (LogoutSuccess != null)
			{
				LogoutSuccess();
			}
		}

		/// <summary>
		/// If building the protocol config throws, the exception is only logged and both fields
		/// keep their defaults.
		/// </summary>
		[PostConstruct] 
		public void InitializeProtocol()
		{
			try
			{
				GameServerProtocolConfig protocolConfig = new GameServerProtocolConfig();
				_protocolVersion = protocolConfig.ProtocolVersion;
				_networkExtensions = protocolConfig.NetworkExtensions;
			}
			catch (Exception ex)
			{
				DlLogger.LogException(ex);
			}
		}

		/// <summary>
		/// Runs once per frame while the coroutine manager exists and the client is alive. The
		/// handled-variable sets are cleared before pumping, so deduplication covers one batch of
		/// events.
		/// </summary>
		private IEnumerator ProcessEvents()
		{	
			while (CoroutineManager.IsExist && _smartFox != null)
			{
				_handledUserVariables.Clear();
				_handledRoomVariables.Clear();
				_smartFox.ProcessEvents();
				yield return null;
			}
		}
		
		/// <summary>
		/// For example, with a limit of 300 a lag value of 450 raises ConnectionIssue, while 250
		/// does not; a limit of 0 never raises it.
		/// </summary>
		private void OnPingPong(BaseEvent evt)
		{
			var lag = (int)evt.Params["lagValue"];
			DlLogger.LogInfo(DlLogger.LogCategory.Sfs, "PingPong lagValue: " + lag);
			if ((_connectionMaxLatency > 0) && (lag > _connectionMaxLatency) && (ConnectionIssue != null))
			{ 
				ConnectionIssue();
			}
		}

		/// <summary>
		/// The success flag picks which event fires; with no subscriber for that outcome, nothing
		/// happens.
		/// </summary>
		private void OnConnection(BaseEvent evt)
		{
			var success = (bool)evt.Params["success"];

			if (success && ConnectionEstablish != null)
			{
				ConnectionEstablish();
			}
			else if (!success && ConnectionError != null)
			{
				ConnectionError();
			}
		}

		/// <summary>
		/// The listeners are removed and the client dropped before subscribers run, so a handler
		/// that calls Connect or Reconnect starts from a clean client.
		/// </summary>
		private void OnConnectionLost(BaseEvent evt)
		{
			DestroyApi();
			CoroutineManager.StopCoroutine(_processEvents);
			DlLogger.LogWarning(DlLogger.LogCategory.Sfs, "Connection lost");
			if (ConnectionLost != null)
			{
				ConnectionLost();
			}
		}

        private void OnSocketError(BaseEvent evt)
        {
            DestroyApi();
            CoroutineManager.StopCoroutine(_processEvents);
            DlLogger.LogWarning(DlLogger.LogCategory.Sfs, "Socket error");
            if (SocketError != null)
            {
                SocketError();
            }
        }

		/// <summary>
		/// The lag monitor starts here, with an interval argument of 5, and drives OnPingPong.
		/// LoginSuccess fires before buffered requests are flushed, so its handlers see IsLoggedIn
		/// as true, and requests they send go out directly, ahead of the buffered ones.
		/// </summary>
		private void OnLogin(BaseEvent evt)
		{
			_smartFox.EnableLagMonitor(true, 5);
			if (LoginSuccess != null)
			{
				LoginSuccess();
			}

			foreach (var request in _requestBuffer)
			{
				_smartFox.Send(request);
			}

			_requestBuffer.Clear();
		}

		private void OnLoginError(BaseEvent evt)
		{
			// Convert.ToInt32 accepts whatever numeric type the client stores the error code as.
			int errorCode = Convert.ToInt32(evt.Params["errorCode"]);
			if (LoginFail != null)
			{
				LoginFail(errorCode);
			}
		}

		/// <summary>
		/// The "cmd" value must match a ServiceType member name. A payload that fails to
		/// deserialize is logged and dropped, so no handler sees it.
		/// </summary>
		private void OnExtensionResponse(BaseEvent evt)
		{
			var proxyType = (ServiceType)Enum.Parse(typeof(ServiceType), (string)evt.Params["cmd"]);
			var parameters = (ISFSObject)evt.Params["params"];
			BaseCommand message;

			try
			{
				message = Serializer.Deserialize(parameters);
			}
			catch (Exception ex)
			{
				DlLogger.LogException(ex);
				return;
			}
			
			_networkExtensions[proxyType].HandleResponse(message.Body, message.Uuid);
		}

		/// <summary>
		/// Holds requests made before login, in call order; emptied only by OnLogin.
		/// </summary>
		private readonly IList<IRequest> _requestBuffer = new List<IRequest>();
		/// <summary>
		/// Names already dispatched per user and per room within the current tick; ProcessEvents
		/// clears both each frame.
		/// </summary>
		private readonly IDictionary<User, ICollection<string>> _handledUserVariables = new Dictionary<User, ICollection<string>>();
		private readonly IDictionary<Room, ICollection<string>> _handledRoomVariables = new Dictionary<Room, ICollection<string>>();

		/// <summary>
		/// Filled once by InitializeProtocol; every service lookup indexes it directly, so a
		/// missing ServiceType throws KeyNotFoundException.
		/// </summary>
		private IDictionary<ServiceType, ISfsExtensionProxy> _networkExtensions;
		private VersionType _protocolVersion;
		
		private string _host;
		private int _port;
		private SmartFox _smartFox;
		/// <summary>
		/// Handle of the running pump, kept so connection loss or a socket error can stop it.
		/// </summary>
		private Coroutine _processEvents;
		private SmartFoxLogProxy _logListener;
		/// <summary>
		/// Maximum acceptable ping lag, read from server variables on each InitApi.
		/// </summary>
		private int _connectionMaxLatency;
	}
}

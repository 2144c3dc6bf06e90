/*
 * Puts one SmartFox room behind the remote-variable proxy. Reads and writes use room variables
 * under the mapped names, and changes are sent through the game server. The server's room-variable
 * and user enter/exit events are forwarded only when they concern this Room. OnInjectionsDone
 * subscribes after injection and ClearHandlers unsubscribes, so Room must be set before events
 * arrive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using com.telrania.dice.legends.service.network.api;
using strange.extensions.injector.api;

namespace com.telrania.dice.legends.service.network.impl
{
	public class SmartFoxRoomProxy<TVariable> : RemoteVariableProxy<TVariable>, ISfsRoomProxy<TVariable>
	{
		#region ISfsRoomProxy<TVariable> implementation

		public event Action<User> UserEnterRoom;
		public event Action<User> UserExitRoom;

		[Inject]
		public IGameServer GameServer { get; set; }

		public Room Room { get; set; }

		[PostConstruct]
		public void OnInjectionsDone()
		{
			GameServer.RoomVariableChanged += OnVariableChanged;
			GameServer.UserEnterRoom += OnUserEnterRoom;
			GameServer.UserExitRoom += OnUserExitRoom;
		}

		public User GetUser(int playerId)
		{
			// Returns null when no user in the room has that player id.
			return Room.UserList.FirstOrDefault(u => u.PlayerId == playerId);
		}

		#endregion

		#region RemoteVariableProxy<TVariable> implementation

		public override T GetVariable<T>(TVariable variable)
		{
			var sfsVariable = Room.GetVariable(VariableNames[variable]);
			// A missing variable yields default(T); a stored value of another type makes the cast
			// throw InvalidCastException.
			return sfsVariable != null ? (T) sfsVariable.Value : default(T);
		}

		public override void SetVariable<T>(TVariable variable, T value)
		{
			Room.SetVariable(new SFSRoomVariable(VariableNames[variable], value));
		}

		public override void SendVariables(IEnumerable<TVariable> variables)
		{
			// The names sent come from the enum's ToString, not from the VariableNames mapping
			// that Get and Set use.
			GameServer.SendRoomVariableChanges(variables.Select(v => v.ToString()), Room);
		}

		public override void ClearHandlers()
		{
			base.ClearHandlers();

			GameServer.RoomVariableChanged -= OnVariableChanged;
			GameServer.UserEnterRoom -= OnUserEnterRoom;
			GameServer.UserExitRoom -= OnUserExitRoom;
		}

		#endregion

		#region Private methods

		void OnUserExitRoom(Room room, User user)
		{
			// Drops events for other rooms, events with null users, and events that have no
			// subscribers.
			if (UserExitRoom == null || room != Room || user == null)
				return;

			UserExitRoom(user);
		}

		void OnUserEnterRoom(Room room, User user)
		{
			if (UserEnterRoom == null || room != Room || user == null)
				return;

			UserEnterRoom(user);
		}

		void OnVariableChanged(Room room, IEnumerable<string> variableNames)
		{
			if (room != Room)
				return;

			// Names the room no longer holds give null and are filtered out.
			var variables = variableNames.Select(v => room.GetVariable(v)).Where(v => v != null);
			// Cast is lazy: each element is converted only when the handlers enumerate the
			// sequence.
			var userVariables = variables.Cast<UserVariable>() as IEnumerable<UserVariable>;
			InvokeHandlers(userVariables);
		}

		#endregion
	}
}

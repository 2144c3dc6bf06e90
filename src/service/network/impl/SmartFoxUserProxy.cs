/*
 * Exposes one SmartFox user's variables through the remote-variable proxy. Reads and writes go to
 * User under the mapped names, and changes are sent through the game server. The server's
 * user-variable events are forwarded only for this User. PostConstruct subscribes after injection
 * and ClearHandlers unsubscribes, so User must be set before events fire.
 */
using System.Collections.Generic;
using System.Linq;
using strange.extensions.injector.api;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using com.telrania.dice.legends.service.network.api;

namespace com.telrania.dice.legends.service.network.impl
{
	public class SmartFoxUserProxy<TVariable> : RemoteVariableProxy<TVariable>, ISfsUserProxy<TVariable>
	{
		[Inject]
		public IGameServer GameServer { get; set; }

		public User User { get; set; }

		public override T GetVariable<T>(TVariable variable)
		{
			var sfsVariable = User.GetVariable(VariableNames[variable]);
			// An absent variable gives default(T).
			return sfsVariable != null ? (T) sfsVariable.Value : default(T);
		}

		public override void SetVariable<T>(TVariable variable, T value)
		{
			var userVariable = new SFSUserVariable(VariableNames[variable], value);
			User.SetVariable(userVariable);
		}

		public override void SendVariables(IEnumerable<TVariable> variables)
		{
			GameServer.SendUserVariableChanges(variables.Select(v => v.ToString()), User);
		}

		public override void ClearHandlers()
		{
			base.ClearHandlers();

			GameServer.UserVariableChanged -= OnUserVariableChanged;
		}

		[PostConstruct]
		public void PostConstruct()
		{
			GameServer.UserVariableChanged += OnUserVariableChanged;
		}

		void OnUserVariableChanged(User user, IEnumerable<string> variableNames)
		{
			// This is a reference comparison, so events for any other User object are dropped.
			if (user != User)
				return;

			var variables = variableNames.Select(v => user.GetVariable(v)).Where(v => v != null);
			InvokeHandlers(variables);
		}
	}
}

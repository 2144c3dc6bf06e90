using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Variables;
using com.telrania.dice.legends.service.network.api;

namespace com.telrania.dice.legends.service.network.impl
{
	/// <summary>
	/// Base of the user and room variable proxies: maps each TVariable (an enum) to the server
	/// variable of the same name and runs the change handlers added per variable.
	/// </summary>
	public abstract class RemoteVariableProxy<TVariable> : IRemoteVariableProxy<TVariable>
	{
		private readonly IDictionary<TVariable, List<KeyValuePair<Delegate, Action<object>>>> _handlers =
			new Dictionary<TVariable, List<KeyValuePair<Delegate, Action<object>>>>();
		private readonly IDictionary<string, TVariable> _variablesByName = new Dictionary<string, TVariable>();

		/// <summary>
		/// Ready without injection: proxies are also built with new.
		/// </summary>
		protected RemoteVariableProxy()
		{
			VariableNames = new Dictionary<TVariable, string>();
			if (typeof(TVariable).IsEnum)
			{
				foreach (TVariable variable in Enum.GetValues(typeof(TVariable)))
				{
					VariableNames[variable] = variable.ToString();
					_variablesByName[variable.ToString()] = variable;
				}
			}
		}

		/// <summary>
		/// The server variable name of each TVariable: its enum name.
		/// </summary>
		protected IDictionary<TVariable, string> VariableNames { get; private set; }

		public void AddVariableChangedHandler<T>(TVariable variable, Action<T> handler)
		{
			List<KeyValuePair<Delegate, Action<object>>> handlers;
			if (!_handlers.TryGetValue(variable, out handlers))
			{
				handlers = new List<KeyValuePair<Delegate, Action<object>>>();
				_handlers[variable] = handlers;
			}
			handlers.Add(new KeyValuePair<Delegate, Action<object>>(handler, value => handler(value == null ? default(T) : (T)value)));
		}

		public void RemoveVariableChangedHandler<T>(TVariable variable, Action<T> handler)
		{
			List<KeyValuePair<Delegate, Action<object>>> handlers;
			if (!_handlers.TryGetValue(variable, out handlers))
			{
				return;
			}
			int index = handlers.FindIndex(h => Equals(h.Key, handler));
			if (index >= 0)
			{
				handlers.RemoveAt(index);
			}
		}

		public virtual void ClearHandlers()
		{
			_handlers.Clear();
		}

		public abstract T GetVariable<T>(TVariable variable);

		public abstract void SetVariable<T>(TVariable variable, T value);

		public abstract void SendVariables(IEnumerable<TVariable> variables);

		/// <summary>
		/// Runs the handlers of each changed variable with its new value; names with no TVariable
		/// are skipped.
		/// </summary>
		protected void InvokeHandlers(IEnumerable<UserVariable> variables)
		{
			foreach (var variable in variables.ToList())
			{
				TVariable key;
				List<KeyValuePair<Delegate, Action<object>>> handlers;
				if (variable == null || !_variablesByName.TryGetValue(variable.Name, out key) || !_handlers.TryGetValue(key, out handlers))
				{
					continue;
				}
				foreach (var handler in handlers.ToList())
				{
					handler.Value(variable.Value);
				}
			}
		}
	}
}

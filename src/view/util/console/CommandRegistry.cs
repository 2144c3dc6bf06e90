using System;
using System.Collections.Generic;
using com.telrania.dice.legends.view.util.console.api;

namespace com.telrania.dice.legends.view.util.console
{
    /// <summary>
    /// Console commands by name, each with the event it dispatches and the type its arguments are
    /// parsed into (null when it takes none). Registering a name again replaces it.
    /// </summary>
    public class CommandRegistry : ICommandRegistry
    {
        private readonly IDictionary<string, KeyValuePair<object, Type>> _commands =
            new SortedDictionary<string, KeyValuePair<object, Type>>(StringComparer.OrdinalIgnoreCase);

        public IEnumerable<string> RegistredCommands
        {
            get { return _commands.Keys; }
        }

        public void RegisterCommand(string command, object evt, Type parametersType)
        {
            _commands[command] = new KeyValuePair<object, Type>(evt, parametersType);
        }

        /// <summary>
        /// Null for an unknown command.
        /// </summary>
        public object GetEvent(string command)
        {
            KeyValuePair<object, Type> entry;
            return _commands.TryGetValue(command, out entry) ? entry.Key : null;
        }

        public Type GetParametersType(string command)
        {
            KeyValuePair<object, Type> entry;
            return _commands.TryGetValue(command, out entry) ? entry.Value : null;
        }
    }
}

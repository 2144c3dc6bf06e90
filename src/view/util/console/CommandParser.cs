using System;
using System.Globalization;
using System.Linq;
using com.telrania.dice.legends.view.util.console.api;

namespace com.telrania.dice.legends.view.util.console
{
    /// <summary>
    /// Parses "command arg1 arg2 ..." against the command registry. The arguments fill the public
    /// writable properties of the command's parameters type in declaration order, e.g.
    /// "server 127.0.0.1:9933" sets ChangeServerCommand.Args.Endpoint.
    /// </summary>
    public class CommandParser : IParser<ParsedCommand>
    {
        [Inject]
        public ICommandRegistry CommandRegistry { get; set; }

        /// <summary>
        /// Null for an empty line; an unknown command or a wrong argument throws ArgumentException.
        /// </summary>
        public ParsedCommand Parse(string input)
        {
            var words = (input ?? string.Empty).Split(new[] {' ', '\t'}, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return null;
            }

            var name = words[0];
            var evt = CommandRegistry.GetEvent(name);
            if (evt == null)
            {
                throw new ArgumentException("Unknown command: " + name);
            }

            var parametersType = CommandRegistry.GetParametersType(name);
            if (parametersType == null)
            {
                return new ParsedCommand(name, evt, null);
            }

            var properties = parametersType.GetProperties().Where(p => p.CanWrite).ToArray();
            if (words.Length - 1 != properties.Length)
            {
                throw new ArgumentException(string.Format("{0} takes {1} argument(s): {2}", name, properties.Length,
                    string.Join(" ", properties.Select(p => p.Name).ToArray())));
            }

            // A boxed struct keeps the values set through reflection.
            var parameters = Activator.CreateInstance(parametersType);
            for (var i = 0; i < properties.Length; i++)
            {
                var property = properties[i];
                try
                {
                    var value = property.PropertyType.IsEnum
                        ? Enum.Parse(property.PropertyType, words[i + 1], true)
                        : Convert.ChangeType(words[i + 1], property.PropertyType, CultureInfo.InvariantCulture);
                    property.SetValue(parameters, value, null);
                }
                catch (Exception e)
                {
                    throw new ArgumentException(string.Format("Bad value for {0}: {1}", property.Name, words[i + 1]), e);
                }
            }

            return new ParsedCommand(name, evt, parameters);
        }

        /// <summary>
        /// Completes the command name being typed when exactly one registered command starts with
        /// it.
        /// </summary>
        public bool CompleteInput(string input, out string suggestion)
        {
            suggestion = null;
            var typed = (input ?? string.Empty).TrimStart();
            if (typed.Length == 0 || typed.Contains(" "))
            {
                return false;
            }

            var matches = CommandRegistry.RegistredCommands
                .Where(c => c.StartsWith(typed, StringComparison.OrdinalIgnoreCase))
                .ToArray();
            if (matches.Length != 1)
            {
                return false;
            }

            suggestion = matches[0];
            return true;
        }
    }
}

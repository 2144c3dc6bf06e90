/*
 * Connects the console view to the command system, subscribing to the view's submit and Tab events
 * in OnRegister and unsubscribing in OnRemove. The help line is answered from the registry. The
 * parser handles every other line and also performs Tab completion, which rewrites the view's
 * input line.
 */
using System;
using System.Linq;
using com.telrania.dice.legends.view.util.console.api;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.util.console
{
    /// <summary>
    /// Runs the console's lines: "help" lists the commands, any other line is parsed and its event
    /// dispatched on the context dispatcher with the parsed arguments as data.
    /// </summary>
    public class ConsoleMediator : EventMediator
    {
        private const string HelpCommand = "help";

        [Inject]
        public ConsoleView View { get; set; }

        [Inject]
        public ICommandRegistry CommandRegistry { get; set; }

        [Inject]
        public IParser<ParsedCommand> Parser { get; set; }

        public override void OnRegister()
        {
            View.InputSubmitted += OnInputSubmitted;
            View.CompletionRequested += OnCompletionRequested;
            View.AddLine("Type " + HelpCommand + " for the list of commands.");
        }

        public override void OnRemove()
        {
            View.InputSubmitted -= OnInputSubmitted;
            View.CompletionRequested -= OnCompletionRequested;
        }

        private void OnInputSubmitted(string line)
        {
            // Help is checked before parsing, so a command registered under the name help can
            // never be reached from the console.
            if (line.Trim().Equals(HelpCommand, StringComparison.OrdinalIgnoreCase))
            {
                foreach (var command in CommandRegistry.RegistredCommands)
                {
                    var parametersType = CommandRegistry.GetParametersType(command);
                    // The placeholders use the same filter as CommandParser, which is writable
                    // properties in GetProperties order, so the usage line shows the arguments in
                    // the order the parser fills them, e.g. server <Endpoint>.
                    View.AddLine(parametersType == null
                        ? command
                        : command + " " + string.Join(" ", parametersType.GetProperties().Where(p => p.CanWrite).Select(p => "<" + p.Name + ">").ToArray()));
                }
                return;
            }

            ParsedCommand parsed;
            try
            {
                parsed = Parser.Parse(line);
            }
            catch (ArgumentException e)
            {
                // Unknown commands and bad values arrive as ArgumentException and become a console
                // line; any other exception escapes to the view's Update.
                View.AddLine(e.Message);
                return;
            }

            // A blank or whitespace-only line parses to null and dispatches nothing.
            if (parsed == null)
            {
                return;
            }

            if (parsed.Parameters == null)
            {
                dispatcher.Dispatch(parsed.Event);
            }
            else
            {
                dispatcher.Dispatch(parsed.Event, parsed.Parameters);
            }
            View.AddLine("Dispatched: " + parsed.Name);
        }

        private void OnCompletionRequested(string line)
        {
            string suggestion;
            if (Parser.CompleteInput(line, out suggestion))
            {
                // The trailing space lets the first argument follow at once; it also makes another
                // Tab do nothing, because CompleteInput rejects input containing a space.
                View.InputLine = suggestion + " ";
            }
        }
    }
}

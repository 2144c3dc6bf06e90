namespace com.telrania.dice.legends.view.util.console
{
    /// <summary>
    /// One console line parsed: the command name, the event to dispatch and its data.
    /// </summary>
    public class ParsedCommand
    {
        public ParsedCommand(string name, object evt, object parameters)
        {
            Name = name;
            Event = evt;
            Parameters = parameters;
        }

        public string Name { get; private set; }

        public object Event { get; private set; }

        /// <summary>
        /// Null when the command takes no arguments.
        /// </summary>
        public object Parameters { get; private set; }
    }
}

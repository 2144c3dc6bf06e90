namespace com.telrania.dice.legends.view.util.console
{
    /// <summary>
    /// Generic parser
    /// </summary>
    public interface IParser<out TResult>
    {
        /// <summary>
        /// Parses input
        /// </summary>
        TResult Parse(string input);
        
        /// <summary>
        /// Suggests input completion
        /// </summary>
        bool CompleteInput(string input, out string suggestion);
    }
}

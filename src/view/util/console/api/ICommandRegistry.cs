/*
 * Keeps console commands by name, each with an event object and a parameters type that are
 * registered together and looked up by name.
 */
using System;
using System.Collections.Generic;

namespace com.telrania.dice.legends.view.util.console.api
{
    public interface ICommandRegistry
    {
        IEnumerable<string> RegistredCommands { get; }

        void RegisterCommand(string command, object evt, Type parametersType);

        object GetEvent(string command);
        
        Type GetParametersType(string command);
    }
}

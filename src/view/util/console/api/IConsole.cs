/*
 * Contract for a console that appends text lines and processes its input.
 */
using UnityEngine;

namespace com.telrania.dice.legends.view.util.console.api
{
    public interface IConsole
    {
        void AddLine(string line);

        void ProcessInput();
    }
}

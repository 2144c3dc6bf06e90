/*
 * Reads typed characters each frame from Unity's Input.inputString and keeps the input line plus a
 * bounded list of output lines, copying each into its TextMeshPro label when one is assigned. It
 * knows nothing of commands: submitted lines and completion requests leave only through its two
 * events, and answers come back through AddLine and the InputLine setter.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.view.util.console.api;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace com.telrania.dice.legends.view.util.console
{
    /// <summary>
    /// A typed console: keys typed go to the input line, Backspace deletes, Tab asks for completion
    /// and Enter hands the line on. Output keeps the last _maxLines lines.
    /// </summary>
    public class ConsoleView : View, IConsole
    {
        [SerializeField] private TextMeshProUGUI _output;
        [SerializeField] private TextMeshProUGUI _input;
        [SerializeField] private int _maxLines = 50;

        private readonly List<string> _lines = new List<string>();
        private string _inputLine = string.Empty;

        public event Action<string> InputSubmitted;
        public event Action<string> CompletionRequested;

        public string InputLine
        {
            get { return _inputLine; }
            set
            {
                // Null becomes empty, so the Length and Substring calls in Update never meet a
                // null line.
                _inputLine = value ?? string.Empty;
                if (_input != null)
                {
                    _input.text = _inputLine;
                }
            }
        }

        public void AddLine(string line)
        {
            _lines.Add(line);
            if (_lines.Count > _maxLines)
            {
                // Drops the oldest lines first; with _maxLines 50, adding a 51st line removes the
                // first one.
                _lines.RemoveRange(0, _lines.Count - _maxLines);
            }

            if (_output != null)
            {
                _output.text = string.Join("\n", _lines.ToArray());
            }
        }

        public void ProcessInput()
        {
            // The line is taken and cleared, and its echo added, before InputSubmitted runs, so
            // any lines a handler adds appear after the echo.
            var line = _inputLine;
            InputLine = string.Empty;
            AddLine("> " + line);

            if (InputSubmitted != null)
            {
                InputSubmitted(line);
            }
        }

        public void Update()
        {
            var typed = Input.inputString;
            if (string.IsNullOrEmpty(typed))
            {
                return;
            }

            // Characters are handled in order, so in a frame holding "ab\ncd" only "ab" is
            // submitted and "cd" starts the next line. A "\r\n" pair submits twice, the second
            // time an empty line.
            foreach (var c in typed)
            {
                switch (c)
                {
                    case '\b':
                        if (_inputLine.Length > 0)
                        {
                            InputLine = _inputLine.Substring(0, _inputLine.Length - 1);
                        }
                        break;
                    case '\n':
                    case '\r':
                        ProcessInput();
                        break;
                    case '\t':
                        if (CompletionRequested != null)
                        {
                            CompletionRequested(_inputLine);
                        }
                        break;
                    default:
                        InputLine = _inputLine + c;
                        break;
                }
            }
        }
    }
}

using System;
using System.Collections.Generic;

namespace com.telrania.dice.legends.model.ftue
{
    /// <summary>
    /// Passed tutorials and the progress of unfinished ones, kept as one string.
    /// </summary>
    public interface ITutorialState
    {
        IEnumerable<string> PassedTutorials { get; }

        IDictionary<String, int> ActiveTutorialState { get; }

        event Action<string> TutorialPassed;

        void PassTutorial(string tutorialName);

        void Deserialize(string data);

        string Serialize();
    }
}

/*
 * Tutorial progress by name: a passed flag and an integer state. The state is read through a
 * getter that returns a bool and hands the value out through an out parameter, and both are
 * written by name. All state loads at once, with a completion callback and a TutorialStateLoaded
 * event.
 */
using System;

namespace com.telrania.dice.legends.service.ftue
{
    public interface ITutorialService
    {
        event Action TutorialStateLoaded;

        bool IsPassed(string tutorialName);
        void PassTutorial(string tutorialName);

        bool GetTutorialState(string tutorialName, out int tutorialState);
        void SetTutorialState(string tutorialName, int tutorialState);

        void LoadTutorialState(Action onComplete);
    }
}

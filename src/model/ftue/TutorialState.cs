/*
 * Keeps a list of finished tutorials and an integer state for each tutorial still in progress, and
 * converts both to and from one comma-separated string. Deserialize resets both collections before
 * parsing, so each call replaces any earlier state. PassTutorial moves a name from the active map
 * into the passed list and then raises TutorialPassed. Serialize writes passed names first and
 * then "name:value" pairs, which is the shape Deserialize reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.telrania.dice.legends.model.ftue{
    public class TutorialState : ITutorialState
    {
        /// <summary>
        /// Leaves both collections null until Deserialize or the other constructor sets them.
        /// </summary>
        public TutorialState() { }

        /// <summary>
        /// Stores the given collections as they are, so when passedTutorials is an IList,
        /// PassTutorial adds to that same list and removes from that same dictionary.
        /// </summary>
        public TutorialState(IEnumerable<string> passedTutorials, IDictionary<String, int> activeTutorialState)
        {
            PassedTutorials = passedTutorials;
            ActiveTutorialState = activeTutorialState;
        }

        public IEnumerable<string> PassedTutorials { get; private set; }

        public IDictionary<String, int> ActiveTutorialState { get; private set; }

        public event Action<string> TutorialPassed;

        public void PassTutorial(string tutorialName)
        {
            // Reuses the current sequence when it is already an IList; otherwise it copies it into
            // a new List so that Add is possible.
            IList<string> passedTutorials = PassedTutorials as IList<string> ?? PassedTutorials.ToList();
            passedTutorials.Add(tutorialName);
            PassedTutorials = passedTutorials;
            // Removing a name that has no active entry leaves the dictionary unchanged.
            ActiveTutorialState.Remove(tutorialName);

            // Raised only after both collections are updated, so handlers already see the tutorial
            // as passed.
            if (TutorialPassed != null) TutorialPassed(tutorialName);
        }

        public void Deserialize(string data)
        {
            // Fresh collections are made before the empty check, so a null or "" input gives an
            // empty state.
            PassedTutorials = new List<string>();
            ActiveTutorialState = new Dictionary<string, int>();
            if (string.IsNullOrEmpty(data)) return;

            var items = new List<string>();

            // Example: "a,b:2" splits into ["a"] and ["b","2"], so a is passed and b is active
            // with state 2.
            var tutorialsWithState = data.Split(',').Select(t => t.Split(':')).ToList();

            foreach (var item in tutorialsWithState)
            {
                switch (item.Length)
                {
                    case 0:
                        Debug.LogError("Empty tutorial name");
                        break;
                    case 1:
                        items.Add(item[0]);
                        break;

                    case 2:
                        // int.Parse throws on a non-numeric value, and Add throws if a name
                        // appears twice with a value. Items with two or more colons match no case
                        // and are dropped.
                        ActiveTutorialState.Add(item[0], int.Parse(item[1]));
                        break;
                }
            }
          
            // Passed names are only assigned after the loop, so an exception in it leaves
            // PassedTutorials as the empty list.
            PassedTutorials = items;
        }

        public string Serialize()
        {
            // Passed names first, then "name:value" items, e.g. passed {a} with active {b:2} gives
            // "a,b:2", and nothing gives "".
            return String.Join(",", PassedTutorials.Concat(ActiveTutorialState.Select(s => s.Key + ":" + s.Value)).ToArray());
        }
    }
}

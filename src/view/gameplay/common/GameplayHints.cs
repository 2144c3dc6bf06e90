/*
 * Draws highlight markers over table dice. Each die gets one marker, made from
 * _diceHighlightPrefab on first use and kept in a dictionary until ClearHighlights destroys them
 * all. While a die is active, a coroutine moves its marker to the die's parent about twelve times
 * a second. Each marker's animation is set to a phase derived from global time, so markers pulse
 * together. A new delayed request or a clear stops every running coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.telrania.dice.legends.view.gameplay.components;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.common
{
    public class GameplayHints : View
    {
        [SerializeField]
        private GameObject _diceHighlightPrefab;

        /// <summary>
        /// Entries stay until ClearHighlights, so highlighting a die again reuses its marker.
        /// </summary>
        private readonly IDictionary<TableDie, GameObject> _highlights = new Dictionary<TableDie, GameObject>();

        public void HighlightDice(IEnumerable<TableDie> dice, float delay)
        {
            // This cancels any pending delayed request and every follow loop, so only the latest
            // request takes effect.
            StopAllCoroutines();
            StartCoroutine(Invoke(delay, () => HighlightDice(dice)));
        }

        public void UpdateHighlights()
        {
            foreach (var highlightGo in _highlights)
            {
                var highlight = highlightGo.Value;
                var die = highlightGo.Key;

                // Unity's bool conversion is false for a destroyed die, so its marker is hidden
                // rather than moved.
                if (die && die.gameObject.activeSelf)
                {
                    // The animation and position are only resynced when a marker is switched back
                    // on; markers already showing keep their state.
                    if (!highlight.activeSelf)
                    {
                        highlight.SetActive(true);
                        SynchronizeAnimation(highlight.GetComponent<Animator>());
                        SyncDiceHighlightPosition(die, highlight);
                    }
                }
                else
                {
                    if (highlight.activeSelf)
                    {
                        highlight.SetActive(false);
                    }
                }
            }
        }

        public void HighlightDice(IEnumerable<TableDie> dice)
        {
            foreach (var die in dice)
            {
                StartCoroutine(HighlightTableDie(die));
            }
        }

        private IEnumerator HighlightTableDie(TableDie die)
        {
            GameObject highlight;
            // A marker is created only the first time a die is seen.
            if (!_highlights.TryGetValue(die, out highlight))
            {
                highlight = _highlights[die] = Instantiate(_diceHighlightPrefab);
            }

            highlight.SetActive(die.gameObject.activeSelf);
            SynchronizeAnimation(highlight.GetComponent<Animator>());

            // The loop ends once the die is deactivated. Waiting 1/12 of a second, about 0.083 s,
            // gives roughly 12 position updates per second.
            while (die.gameObject.activeSelf)
            {
                SyncDiceHighlightPosition(die, highlight);
                yield return new WaitForSeconds(1.0f / 12);
            }
        }

        private void SyncDiceHighlightPosition(TableDie die, GameObject highlight)
        {
            var dieParent = die.transform.parent;
            var highlightTransform = highlight.transform;

            // Only x and y of the die's parent are copied; z becomes 0.
            highlightTransform.position = new Vector3(dieParent.position.x, dieParent.position.y);
            // The parent's z angle is mirrored. For example, a parent at 30 degrees gives the
            // marker 330 degrees.
            highlightTransform.rotation = Quaternion.Euler(0, 0, 360 - dieParent.rotation.eulerAngles.z);
        }

        public void ClearHighlights()
        {
            StopAllCoroutines();
            foreach (var highlight in _highlights.Values)
            {
                Destroy(highlight);
            }

            _highlights.Clear();
        }

        private static void SynchronizeAnimation(Animator animator)
        {
            var state = animator.GetCurrentAnimatorStateInfo(0);
            // The animation phase comes from global time. For example, at Time.time 7.3 with a
            // 2-second state, each marker is set to 1.3 s, so all of them line up.
            animator.SetTime(Time.time % state.length);
        }

        /// <summary>
        /// This runs the action after the delay as a coroutine on this view, so StopAllCoroutines
        /// cancels it if it has not fired yet.
        /// </summary>
        private static IEnumerator Invoke(float delay, Action method)
        {
            yield return new WaitForSeconds(delay);
            method();
        }
    }
}

/*
 * Setup reads the popup data as Args, writes the three fixed texts and starts a coroutine that
 * rewrites the number once per second. The countdown shows Seconds first and stops after showing
 * 0, so Seconds 3 shows 3, 2, 1, 0 over about four seconds. Nothing here reacts when it ends, and
 * the popup stays open.
 */
using System.Collections;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay.popup;
using TMPro;
using UnityEngine;

namespace com.telrania.dice.legends.view.common.components {
    /// <summary>
    /// Popup shown while a game waits for its other players: a countdown in seconds under its
    /// caption, a message and a note.
    /// </summary>
    public class WaitingForOpponents : AnimatedDialog, IWidget {
        public class Args {
            public Args(int seconds, string countdownCaption, string message, string note) {
                Seconds = seconds;
                CountdownCaption = countdownCaption;
                Message = message;
                Note = note;
            }

            public int Seconds { get; private set; }
            public string CountdownCaption { get; private set; }
            public string Message { get; private set; }
            public string Note { get; private set; }
        }

        [SerializeField]
        private TextMeshProUGUI _countdownCaption;

        [SerializeField]
        private TextMeshProUGUI _countdown;

        [SerializeField]
        private TextMeshProUGUI _message;

        [SerializeField]
        private TextMeshProUGUI _note;

        public void Setup(object data) {
            var args = (Args)data;
            _countdownCaption.text = args.CountdownCaption;
            _message.text = args.Message;
            _note.text = args.Note;
            StartCoroutine(Countdown(args.Seconds));
        }

        private IEnumerator Countdown(int seconds) {
            // A negative Seconds skips the loop and leaves the number as it was; the wait follows
            // each write, so 0 stays on screen.
            for (var left = seconds; left >= 0; --left) {
                _countdown.text = left.ToString();
                // WaitForSeconds runs on scaled time, so a changed Time.timeScale changes the pace
                // of the countdown.
                yield return new WaitForSeconds(1f);
            }
        }
    }
}

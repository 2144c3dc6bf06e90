/*
 * Shows short gameplay popups for a farkle, a bonus score and a score penalty. Each popup runs in
 * its own coroutine: the object is switched on, its Animation is rewound and played, and the
 * object is switched off after _timeToLive seconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using Sfs2X.Entities;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.common
{
    public class GameplayPopupContainer : View
    {
        [SerializeField]
        private GameObject _farkle;

        [SerializeField]
        private GameObject _scoreBonus;

        [SerializeField]
        private GameObject _scorePenalty;

        /// <summary>
        /// Seconds each popup stays visible; defaults to 2.
        /// </summary>
        [SerializeField]
        private float _timeToLive = 2f;

        public void ShowHintBonusScore()
        {
            ShowGameplayHint(_scoreBonus);
        }

        private void ShowGameplayHint(GameObject hint)
        {
            StartCoroutine(ShowHint(hint));
        }

        public void OnHistoryChanged(User user, IEnumerable<ScorePanel> scorePanels)
        {
            // Only the latest score panel is checked; an empty history (an opponent yet to play)
            // shows nothing.
            var lastScorePanel = scorePanels.LastOrDefault();
            if (lastScorePanel == null)
            {
                return;
            }

            if (lastScorePanel.Farkle)
            {
                ShowGameplayHint(_farkle);
            }

            // A negative label shows the penalty popup. This check is independent of the farkle
            // check, so one history change can show both.
            if (lastScorePanel.Label < 0)
            {
                ShowGameplayHint(_scorePenalty);
            }
        }

        private IEnumerator ShowHint(GameObject hint)
        {
            hint.SetActive(true);
            var lifeTime = 0f;
            var anim = hint.GetComponent<Animation>();
            anim.Rewind();
            anim.Play();

            // Time is summed from frame deltas after each frame end. For example, 2 s at 60 frames
            // per second is about 120 frames.
            while (lifeTime < _timeToLive)
            {
                yield return new WaitForEndOfFrame();

                lifeTime += Time.deltaTime;
            }

            hint.SetActive(false);
        }
    }
}

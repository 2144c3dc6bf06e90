/*
 * Renders the jackpot challenge panel: goal text, a progress value and a progress bar driven by
 * two tweens, Animator triggers for progress and completion, the goal item's preview, and the last
 * winner's name, avatar and elapsed time. The mediator calls its setters. ChallengeProgress holds
 * the per-condition baseline that the mediator subtracts from to get animation deltas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

using strange.extensions.mediation.impl;

using com.telrania.dice.legends.model.challenge.condition;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.util;
using com.telrania.dice.legends.view.common.tween;
using com.telrania.dice.legends.view.gameplay.jackpot.components;


namespace com.telrania.dice.legends.view.gameplay.jackpot
{
    [RequireComponent(typeof(Animator))]
    public class JackpotChallengeView : View
    {
        [SerializeField]
        private Transform _previewContainer;

        [SerializeField]
        private TextMeshProUGUI[] _goalTextField;

        [SerializeField]
        private Tween _progressTween;

        [SerializeField]
        private Tween _progressBarTween;

        [SerializeField]
        private FractionSampler _progressValueSampler;

        [SerializeField]
        private GameObject _lastWinnerContainer;

        [SerializeField]
        private TextMeshProUGUI _lastWinnerName;

        [SerializeField]
        private TextMeshProUGUI _lastWinnerTimeSpan;

        [SerializeField]
        private Image _lastWinnerImage;

        [Header("Animator Triggers")]
        [SerializeField]
        private string _triggerIsComplete;

        [SerializeField]
        private string _triggerAnimateProgress;

        public IDictionary<IChallengeCondition, int> ChallengeProgress { get; set; }

        private Animator _animator;

        protected override void Awake()
        {
            base.Awake();
            // RequireComponent guarantees an Animator on this object, so the cached reference is
            // available for every trigger call.
            _animator = gameObject.GetComponent<Animator>();
        }

        public void SetPreview(GameObject prefab)
        {
            // Passing false for worldPositionStays makes the preview take the container's local
            // space.
            Instantiate(prefab, _previewContainer, false);
        }

        public void SetLastWinner(ItemLastWinner lastWinner)
        {
            if (lastWinner == null)
            {
                _lastWinnerContainer.SetActive(false);
            }
            else
            {
                StartCoroutine(SetLastWinnerTimeSpan(lastWinner.GrantDate));
                _lastWinnerName.text = lastWinner.FirstName;
                _lastWinnerContainer.SetActive(true);
            }
        }

        public void SetLastWinnerImage(Texture2D texture)
        {
            _lastWinnerImage.sprite = SpriteUtil.CreateSquareSprite(texture);
        }

        public void SetGoal(int goal)
        {
            foreach (var textField in _goalTextField)
            {
                // Each field's current text serves as the format pattern, so a text like "Reach
                // {0}" becomes "Reach 20" for a goal of 20.
                textField.text = String.Format(textField.text, goal);
            }
        }

        /// <summary>
        /// Example: progress 5, delta 2 and goal 10 give a value tween from 3 to 5 and a bar tween
        /// from 0.3 to 0.5.
        /// </summary>
        public void SetProgress(int progress, int progressDelta, int goal)
        {
            _progressValueSampler.Denominator = goal;
            _progressTween.Reset();
            _progressTween.Setup(progress - progressDelta, progress);

            var from = progress / (float)goal;
            var delta = progressDelta / (float)goal;

            _progressBarTween.Reset();
            _progressBarTween.Setup(from - delta, from);

            // The progress animation fires only for a positive delta. Landing exactly on the goal
            // also fires the completion trigger in the same call.
            if (progressDelta > 0)
            {
                _animator.SetTrigger(_triggerAnimateProgress);
            }
            if (progress == goal)
            {
                _animator.SetTrigger(_triggerIsComplete);
            }
        }

        public void SetIsComplete()
        {
            _animator.SetTrigger(_triggerIsComplete);
        }

        private IEnumerator SetLastWinnerTimeSpan(long date)
        {
            var timeDate = TimeUtil.FromUnixTime(date);
            // Loops while the component exists, since a destroyed Unity object tests false. It
            // recomputes the time elapsed since GrantDate every 30 seconds.
            while (this)
            {
                var timeSpan = DateTime.Now.Subtract(timeDate);
                _lastWinnerTimeSpan.text = JackpotWinnerTimeFormatter.Format(timeSpan);
                yield return new WaitForSeconds(30);
            }
        }
    }
}

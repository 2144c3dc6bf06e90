/*
 * Bonus panel view that shows either an available message or a countdown built from seconds, and
 * exposes the collect button and particle effect.
 */
using System;
using com.telrania.dice.legends.view.common.components;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.lobby.bottompanel
{
    public class LobbyBonusPanelView : View
    {
        [SerializeField] private Button _collectButton;
        [SerializeField] private TextMeshProUGUI _timeText;
        [SerializeField] private ParticleSystemController _particleSystemController;
        [SerializeField] private string _bonusAvailableText;
        [SerializeField] private string _bonusUnavailableText;

        /// <summary>
        /// -1 is never a real waiting time, so the first UpdateWaitingTime call always writes the
        /// text.
        /// </summary>
        private int _previousTime = -1;

        public Button CollectButton { get { return _collectButton; } }

        /// <summary>
        /// Adds the seconds to a zero DateTime and formats them as hours, minutes and seconds into
        /// the unavailable template. For example, 3725 gives "1:02:05". Only the hour of the day is
        /// shown, so 90000 seconds (25 hours) shows "1:00:00". A value equal to the previous one
        /// skips the update.
        /// </summary>
        public void UpdateWaitingTime(int seconds)
        {
            if (seconds == _previousTime)
            {
                return;
            }
            DateTime time = new DateTime();
            time = time.AddSeconds(seconds);
            _timeText.text = string.Format(_bonusUnavailableText, time.ToString("H:mm:ss"));
            _previousTime = seconds;
        }

        /// <summary>
        /// Disabling only turns off the button and leaves the countdown text for UpdateWaitingTime
        /// to set.
        /// </summary>
        public void ToggleButton(bool value)
        {
            CollectButton.interactable = value;
            if (value)
            {
                _timeText.text = _bonusAvailableText;
            }
        }

        public void EmitParticles()
        {
            _particleSystemController.EmitParticles();
        }
    }
}

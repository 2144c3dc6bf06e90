/*
 * Header that shows the game rules and a pot amount that counts toward new values through a tween.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using System;
using com.telrania.dice.legends.view.common.tween;
using TMPro;

namespace com.telrania.dice.legends.view.gameplay.tournament.jackpot.components
{
    public class JackpotHeaderView : View
    {
        [SerializeField]
        private TextMeshProUGUI _currentPot;

        [SerializeField]
        private TextMeshProUGUI _description;

        [SerializeField]
        private Tween _tween;

        [SerializeField]
        private string _rulesText;

        public void UpdateJackpot(double value)
        {
            float fValue = Convert.ToSingle(value);
            
            // In mid-animation, the new tween starts from the current value, L0 + (L1 - L0) *
            // Progress. Going from 100 to 200 at Progress 0.5, it starts at 150 and heads for the
            // new value instead of jumping.
            if (_tween.Progress < 1)
            {
                _tween.Setup(_tween.L0 + (_tween.L1 - _tween.L0) * _tween.Progress, fValue);
            }
            else
            {
                _tween.Setup(_tween.L1, fValue);
            }

            // Reset restarts the tween from its new start point.
            _tween.Reset();
        }

        public void SetJackpot(double value)
        {
            float fValue = Convert.ToSingle(value);
            // Equal start and end values set the amount with no count-up.
            _tween.Setup(fValue, fValue);
        }

        public void SetRules(int points, int turns)
        {
            _description.text = string.Format(_rulesText, points.ToString("N0"), turns);
        }
    }
}

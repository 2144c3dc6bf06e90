/*
 * Shows the jackpot's last winner, or a placeholder until one is set. SetPlayerInfo switches to
 * the user panel, fills in name and score, and starts a coroutine that rewrites the elapsed time
 * at a fixed interval. The winner's image arrives separately through SetImage.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using TMPro;
using System;
using System.Collections;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.util;

namespace com.telrania.dice.legends.view.gameplay.jackpot.components
{
    public class JackpotLastWinner : View
    {
        [SerializeField]
        private GameObject _user;

        [SerializeField]
        private GameObject _none;

        [SerializeField]
        private TextMeshProUGUI _name;

        [SerializeField]
        private TextMeshProUGUI _time;

        [SerializeField]
        private TextMeshProUGUI _score;

        [SerializeField]
        private UserImage _userImage;

        private DateTime _dateTime;
        [SerializeField]
        private float _updateInterval = 5f;

        protected override void Awake()
        {
            base.Awake();

            // The placeholder stays visible until a winner is known.
            _user.SetActive(false);
            _none.SetActive(true);
        }

        public void SetPlayerInfo(string playerName, long timeUtc, int score)
        {
            _user.SetActive(true);
            _none.SetActive(false);
            _name.text = UnicodeName.DecodeName(playerName);
            _score.text = $"Score: {score:N0}";
            // The Unix time in timeUtc becomes the reference point that UpdateTime measures
            // elapsed time from.
            _dateTime = TimeUtil.FromUnixTime(timeUtc);
            StartCoroutine(UpdateTime());
        }

        public void SetImage(Texture2D texture)
        {
            _userImage.SetSprite(SpriteUtil.CreateSquareSprite(texture));
        }

        public IEnumerator UpdateTime()
        {
            // Unity's object check turns false once the component is destroyed, which ends the
            // loop.
            while (this)
            {
                var timeSpan = DateTime.Now.Subtract(_dateTime);
                _time.text = JackpotWinnerTimeFormatter.Format(timeSpan);

                // Refreshes every _updateInterval seconds, 5 by default, since the text shows
                // whole minutes at most.
                yield return new WaitForSeconds(_updateInterval);
            }
        }
    }
}

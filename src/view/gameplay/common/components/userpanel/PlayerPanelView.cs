/*
 * Shows a player's total score and a column of round rows under _roundScoreContainer. Timer and
 * user calls are passed on to the in-game player panel. SetRoundCount must run first, because it
 * builds the _history row list that FillData and the round and bonus setters rely on. FillData
 * writes the newest entries into the fixed rows and reuses the rows in a cycle when there are more
 * rounds than rows. It leaves _currentHistoryItem on the last row it wrote.
 */
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.view.gameplay.userpanel.components;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.common.components.userpanel
{
    public class PlayerPanelView : View
    {
        [SerializeField]
        private IngamePlayerPanel _playerPanel;

        [SerializeField]
        private TextMeshProUGUI _score;

        [SerializeField]
        private RectTransform _roundScoreContainer;

        [SerializeField]
        private GameplayRoundHistoryItem _tableHistoryItemPrefab;

        [SerializeField]
        private GameplayRoundHistoryItem _tableHistoryItemPrefabR;

        [SerializeField]
        private bool _playerIsMe = true;

        private GameplayRoundHistoryItem _currentHistoryItem;
        private readonly IList<GameplayRoundHistoryItem> _history = new List<GameplayRoundHistoryItem>();

        public IngamePlayerPanel PlayerPanel => _playerPanel;
        public bool PlayerIsMe => _playerIsMe;

        protected override void Awake()
        {
            base.Awake();
            _score.text = "0";
        }

        public void SetRoundCount(int rounds)
        {
            // A value of zero or less becomes 10, and any other value is clamped to 1..10. For
            // example, 0 gives 10, 15 gives 10 and 3 stays 3.
            rounds = rounds > 0 ? Mathf.Clamp(rounds, 1, 10) : 10;

            // DestroyImmediate is needed because Destroy only removes the object at the end of the
            // frame, so childCount would not drop and the loop would never end.
            while (rounds < _roundScoreContainer.childCount)
            {
                DestroyImmediate(_roundScoreContainer.GetChild(0).gameObject);
            }

            var createCount = _roundScoreContainer.childCount;
            // Missing rows are appended and numbered on from the existing ones. For example, with
            // 4 children and 6 rounds, rows "5" and "6" are created.
            for (var i = createCount; i < rounds; i++)
            {
                var item = CreateHistoryItem();
                item.Number.text = (i + 1).ToString();
                item.Score.text = string.Empty;
            }

            for (var i = 0; i < rounds; i++)
            {
                var item = _roundScoreContainer.GetChild(i).GetComponent<GameplayRoundHistoryItem>();
                _history.Add(item);
            }
        }

        public void SetTotalScore(int score)
        {
            _score.text = score.ToString("N0");
        }

        public void FillData(IEnumerable<ScorePanel> data)
        {
            var list = data.ToList();
            // The start index is max(0, count − rows), so only the newest entries that fit are
            // written. For example, with 12 entries and 10 rows, i runs from 2 to 11. Entries 2–9
            // go to rows 2–9, and entries 10 and 11 wrap onto rows 0 and 1.
            for (var i = Mathf.Clamp(list.Count - _history.Count, 0, list.Count); i < list.Count; i++)
            {
                _currentHistoryItem = _history[i % _history.Count];
                _currentHistoryItem.Setup(i, list[i].Score, list[i].Label, list[i].Farkle);
                // A wrapped row is moved to the bottom so the newest round shows last. In the
                // example above, rows 0 and 1 end up below row 9.
                if (i > _history.Count - 1)
                {
                    _currentHistoryItem.transform.SetAsLastSibling();
                }
            }
        }

        public void SetRoundScore(int score)
        {
            // FillData must have run first, because _currentHistoryItem is only set there.
            _currentHistoryItem.Score.text = score.ToString("N0");
        }

        public void SetAdditionalScore(int additionalScore)
        {
            _currentHistoryItem.SetAdditionalScore(additionalScore);
        }

        public void StartTimer(double time)
        {
            _playerPanel.StartTimer(time);
        }

        public void ResetTimer()
        {
            _playerPanel.ResetTimer();
        }

        public void SetUser(IUserModel model)
        {
            _playerPanel.SetUser(model);
        }

        private GameplayRoundHistoryItem CreateHistoryItem()
        {
            // The prefab is chosen by side, with one layout for the local player and the other for
            // the opponent.
            var gameObject = Instantiate(_playerIsMe ? _tableHistoryItemPrefab : _tableHistoryItemPrefabR);
            gameObject.transform.SetParent(_roundScoreContainer, false);
            return gameObject.GetComponent<GameplayRoundHistoryItem>();
        }
    }
}

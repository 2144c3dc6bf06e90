/*
 * Tournament round picker. It shows the game title, a one-round or two-round layout built from
 * round templates, and the cost of the selected round, and it raises OnEnterRound with that round
 * when Play is pressed. SetRoundTemplates makes the first template the default selection. In the
 * two-round layout each child RoundComponent is filled, added to one toggle group and given a
 * listener that moves the selection. The combined player and prize totals are shown beside the
 * cards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.tournament.components
{
    public class RoundSelectionBar : View
    {
        [SerializeField] private TMPro.TextMeshProUGUI _labelDescriptionOneRound;
        [SerializeField] private TMPro.TextMeshProUGUI _labelDescriptionTotalRounds;
        [SerializeField] private TMPro.TextMeshProUGUI _labelTitle;
        [SerializeField] private TMPro.TextMeshProUGUI _totalPrize;
        [SerializeField] private GameObject _totalPrizeContainer;
        [SerializeField] private ToggleGroup _roundsToggleGroup;
        [SerializeField] private GameObject _oneRoundLayout;
        [SerializeField] private TMPro.TextMeshProUGUI _oneRoundReward;
        [SerializeField] private GameObject _twoRoundLayout;
        [SerializeField] private RectTransform _roundContainer;
        [SerializeField] private Button _playButton;
        [SerializeField] private TMPro.TextMeshProUGUI _currentRoundCost;
        /// <summary>
        /// This is the round passed to OnEnterRound. It stays null until SetRoundTemplates runs.
        /// </summary>
        private RoundTemplate _selectedRound;

        public event Action<RoundTemplate> OnEnterRound;

        protected override void Awake()
        {
            base.Awake();
            _playButton.onClick.AddListener(() =>
                                            {
                                                if (OnEnterRound != null)
                                                {
                                                    OnEnterRound(_selectedRound);
                                                }
                                            });
        }

        public void SetGameTemplate(GameTemplate template)
        {
            _labelTitle.text = template.Title;
        }

        public void SetRoundTemplates(IEnumerable<RoundTemplate> templates)
        {
            // Materialised once so Count and indexing don't re-enumerate. First throws on an empty
            // sequence before the range check below is reached.
            var list = templates.ToList();
            
            _selectedRound = list.First();
            _currentRoundCost.text = _selectedRound.Cost.ToString("N0");
            
            if (list.Count == 2)
            {
                _twoRoundLayout.SetActive(true);
                _oneRoundLayout.SetActive(false);
                var users = 0;
                var prize = 0;
                // Expects the round container to have at least two children with a RoundComponent
                // each, matched to the templates by index.
                for (var i = 0; i < 2; i++)
                {
                    var round = list[i];
                    var roundContainer = _roundContainer.GetChild(i);
                    var roundComponent = roundContainer.GetComponent<RoundComponent>();
                    roundComponent.SetRoundTemplate(round);
                    _roundsToggleGroup.RegisterToggle(roundComponent.Toggle);
                    roundComponent.Toggle.group = _roundsToggleGroup;

                    // When a card turns on it becomes _selectedRound and its cost is shown. A card
                    // turning off is ignored, because the newly selected card's listener takes
                    // over.
                    roundComponent.Toggle.onValueChanged.AddListener(
                                                                     (b) =>
                                                                     {
                                                                         if (b)
                                                                         {
                                                                             _selectedRound = roundComponent.Template;
                                                                             _currentRoundCost.text = _selectedRound.Cost.ToString("N0");
                                                                         }
                                                                     });
                    users += round.UserSize;
                    // Each prize is converted to int before summing, so prizes of 500 and 1,500
                    // show a total of 2,000. A prize outside int range makes the conversion throw.
                    prize += System.Convert.ToInt32(round.Prize);
                }
                // The player count adds both rounds, so sizes 8 and 4 give "Overcome 12 players in
                // 2 rounds".
                _labelDescriptionTotalRounds.text = string.Format("Overcome {0} players in {1} rounds", users, list.Count);
                _totalPrize.text = prize.ToString("N0");
            }
            else if(list.Count == 1)
            {
                var round = list[0];
                // The single-round layout hides the two-round one and shows only this round's
                // prize and player count, with no toggle group involved.
                _oneRoundLayout.SetActive(true);
                _twoRoundLayout.SetActive(false);
                _oneRoundReward.text = round.Prize.ToString("N0");
                _labelDescriptionOneRound.text = string.Format("Overcome {0} players", round.UserSize);
            }
            else
            {
                // Any count other than 1 or 2 is rejected, but only after the first round and its
                // cost have already been applied.
                throw new ArgumentOutOfRangeException("templates", "Rounds list should have 1 or 2 rounds");
            }
        }
    }
}

/*
 * A player list that fills a PlayerCollection with ranked players and raises Top100Clicked when
 * its button is pressed. SetUsers sizes the collection to the list, then gives each container's
 * JackpotHallOfFameUser its 1-based rank and rating entry.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.view.common.collection;
using com.telrania.dice.legends.view.common.collection.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.gameplay.jackpot.halloffame;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.tournament.components
{
    public class HallOfFameView : PlayerCollection
    {
        [SerializeField] private Button _top100Button;

        public event Action Top100Clicked;

        protected override void Awake()
        {
            base.Awake();
            // The Top 100 button starts hidden, and nothing in this class shows it again.
            _top100Button.gameObject.SetActive(false);
            _top100Button.onClick.AddListener(OnTop100Click);
        }

        private void OnTop100Click()
        {
            if (Top100Clicked != null)
            {
                Top100Clicked();
            }
        }

        public void SetUsers(IList<UserRating> players)
        {
            SetSize(players.Count);
            for (var i = 0; i < players.Count; i++)
            {
                // Relies on SetSize having made at least players.Count containers. Index 0 gets
                // rank 1.
                var container = UserContainers[i];
                var item = container.GameObject.GetComponent<JackpotHallOfFameUser>();
                item.SetPayload(i + 1, players[i]);
            }
        }
    }
}

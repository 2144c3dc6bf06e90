/*
 * Hall-of-fame player list with a top-100 button. The button's click is raised again as the
 * Top100Button event for the mediator. SetData copies models into the existing item slots in
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.view.common.collection;
using com.telrania.dice.legends.view.common.collection.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.gameplay.jackpot.collection;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.gameplay.jackpot.halloffame
{
    public class JackpotHallOfFameView : PlayerCollection
    {
        [SerializeField]
        private Button _top100Button;

        [SerializeField]
        private Widget _top100prefab;

        [SerializeField]
        private int _maxPlayers = 3;


        public event Action Top100Button;

        public int MaxPlayers { get { return _maxPlayers; } }

        public string Top100PrefabName { get { return AssetName.GetAssetName(_top100prefab); } }

        protected override void Awake()
        {
            base.Awake();

            // The click is forwarded only when something has subscribed, so a click before the
            // mediator registers does nothing.
            _top100Button.onClick.AddListener(() => { if (Top100Button != null) { Top100Button(); } });
        }

        public void SetData(IEnumerable<IPlayerListItemModel> data)
        {
            var list = data.ToList();
            // Fills as many items as the smaller of slots and models: 3 slots and 5 models fill 3
            // items, and extra models or slots are left untouched.
            for (var index = 0; index < UserContainers.Count && index < list.Count; index++)             
            {
                var player = UserContainers[index];
                // Each slot's GameObject needs a component implementing IJackpotPlayerItemView.
                player.GameObject.GetComponent<IJackpotPlayerItemView>().SetData(list[index]);
            }
        }

        public void ToggleTopPlayersButton(bool enable)
        {
            _top100Button.gameObject.SetActive(enable);
        }
    }
}

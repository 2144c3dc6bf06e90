using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.view.common.collection;
using com.telrania.dice.legends.view.common.collection.api;
using com.telrania.dice.legends.view.gameplay.jackpot.collection;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.jackpot.livefeed
{
    /// <summary>
    /// List of the latest jackpot wins. It asks for fresh data every refresh interval and keeps
    /// the "time ago" texts of its rows current.
    /// </summary>
    public class JackpotLiveFeedView : PlayerCollection
    {
        [SerializeField]
        private float _refreshInterval = 30f;

        public event Action Refresh;

        public void OnEnable()
        {
            StartCoroutine(RefreshRoutine());
        }

        public void SetData(IEnumerable<IPlayerListItemModel> data)
        {
            var list = data.ToList();
            for (var index = 0; index < UserContainers.Count && index < list.Count; index++)
            {
                UserContainers[index].SetData(list[index]);
            }
        }

        public void UpdateTime()
        {
            foreach (var row in UserContainers.OfType<IJackpotPlayerItemView>())
            {
                row.UpdateTime();
            }
        }

        private IEnumerator RefreshRoutine()
        {
            // Stops once the view is destroyed.
            while (this)
            {
                yield return new WaitForSeconds(_refreshInterval);
                UpdateTime();
                if (Refresh != null)
                {
                    Refresh();
                }
            }
        }
    }
}

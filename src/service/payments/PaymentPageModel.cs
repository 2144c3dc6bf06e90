/*
 * Caches the payment page. SetPaymentPage records the page id and chip options, sorts the chips
 * from highest cost down, marks the first as best value, and raises ChipsChanged. IsNeedUpdate
 * asks for a refresh when nothing is cached or the page is over 300 real-time seconds old, and
 * Clear resets both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.telrania.dice.legends.service.payments.api;
using com.telrania.dice.legends.service.payments.dto;

namespace com.telrania.dice.legends.service.payments
{
    public class PaymentPageModel : IPaymentPageModel
    {
        private const float PaymentPageLifeTime = 300f;

        public event Action<IList<CostItem>> ChipsChanged;

        public long PaymentPageId { get; private set; }

        public bool IsNeedUpdate
        {
            get
            {
                var lastUpdate = Time.realtimeSinceStartup - _lastUpdate;
                // Zero means never set or cleared. For example, a page loaded at 100 s is 301 s
                // old at 401 s, which exceeds 300, so a refresh is due.
                return _lastUpdate <= 0 || lastUpdate > PaymentPageLifeTime;
            }
        }

        public IList<CostItem> Chips
        {
            get { return _chips; }
        }

        private float _lastUpdate;

        private readonly List<CostItem> _chips = new List<CostItem>();

        public void SetPaymentPage(GetPaymentPageResponse ppResponse)
        {
            _lastUpdate = Time.realtimeSinceStartup;

            PaymentPageId = ppResponse.Result.PaymentPage.PageId;
            SetChips(ppResponse.Result.PaymentPage.Options);
        }

        private void SetChips(IEnumerable<CostItem> chips)
        {
            _chips.Clear();
            _chips.AddRange(chips);
            _chips.Sort((lhs, rhs) => rhs.Cost.CompareTo(lhs.Cost));
            // After the descending sort this is the costliest chip; an empty option list makes
            // this index throw.
            _chips[0].BestValue = true;

            if (ChipsChanged != null)
                ChipsChanged(Chips);
        }

        public void Clear()
        {
            _chips.Clear();
            _lastUpdate = 0;
        }
    }
}

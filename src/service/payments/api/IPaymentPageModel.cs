/*
 * Payment page state: a page id, a needs-update flag and a list of chip cost items, filled from a
 * payment page response. It has a chips change event and a Clear call.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.service.payments.dto;

namespace com.telrania.dice.legends.service.payments.api
{
    public interface IPaymentPageModel
    {
        event Action<IList<CostItem>> ChipsChanged;

        long PaymentPageId { get; }
        bool IsNeedUpdate { get; }
        IList<CostItem> Chips { get; }

        void SetPaymentPage(GetPaymentPageResponse response);
        void Clear();
    }
}

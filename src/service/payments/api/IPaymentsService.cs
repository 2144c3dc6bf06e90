/*
 * Payments lifecycle: activation and deactivation with a bool Activated event, purchase recovery
 * with a mode flag and a completion event, and fetching the payment page. Buying a cost item
 * raises success or failure events, and the item being bought is exposed as ProcessingItem.
 */
using System;
using com.telrania.dice.legends.service.payments.dto;
namespace com.telrania.dice.legends.service.payments.api
{
    public interface IPaymentsService
    {
        event Action<bool> Activated;
        event Action RecoveryComplete;
        event Action BuyItemSuccess;
        event Action BuyItemFailed;

        bool IsActive { get; }
        bool IsInRecoveryMode { get; }

        void Activate();
        void Deactivate();
        void RecoveryPurchases();
        void GetPaymentPage();
        void BuyCostItem(CostItem item);

        CostItem ProcessingItem { get; }
    }
}

/*
 * Drives the payment page dialog. On registration it either shows the chips the model already
 * holds or asks the payments service for a fresh page, and it waits until the service is active
 * and out of recovery before doing either. Each ChipsChanged from the model rebuilds the view's
 * list and hides its spinner. Buy clicks from the view become a BuyCostItemCommand sent on the
 * cross-context dispatcher.
 */
using com.telrania.dice.legends.controller.payments;
using com.telrania.dice.legends.service.payments.api;
using com.telrania.dice.legends.service.payments.dto;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using System.Collections.Generic;

namespace com.telrania.dice.legends.view.pp {
    public class PaymentPageMediator : EventMediator {
        [Inject] 
        public PaymentPageView View { get; set; }

        [Inject]
        public IPaymentPageModel Model { get; set; }

        [Inject]
        public IPaymentsService PaymentService { get; set; }

        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }


        public override void OnRegister() {
            base.OnRegister();
            GoogleAnalytics.Client.SendScreenHit("Window_PaymentPage");
            View.BuyItem += OnBuyItem;
            Model.ChipsChanged += UpdateChips;

            // If the service cannot serve the page yet, loading waits for RecoveryComplete
            // instead.
            if (!PaymentService.IsActive || PaymentService.IsInRecoveryMode)
            {
                PaymentService.RecoveryComplete += OnRecoveryComplete;
            } else {
                UpdatePaymentPage();
            }
        }

        private void OnRecoveryComplete() {
            // Unsubscribes before loading, so the handler runs only once per registration.
            PaymentService.RecoveryComplete -= OnRecoveryComplete;
            UpdatePaymentPage();
        }

        private void UpdatePaymentPage() {
            if (!Model.IsNeedUpdate) {
                UpdateChips(Model.Chips);
            } else {
                // The spinner stays on until UpdateChips runs from ChipsChanged.
                View.ShowPreloader(true);
                PaymentService.GetPaymentPage();
            }
        }

        private void OnBuyItem(CostItem item)
        {
            Dispatcher.Dispatch(typeof (BuyCostItemCommand), item);
        }

        public override void OnRemove() {
            base.OnRemove();
            View.BuyItem -= OnBuyItem;
            Model.ChipsChanged -= UpdateChips;
            // Removing a handler that was never added does nothing, so this line matters only when
            // recovery had not finished.
            PaymentService.RecoveryComplete -= OnRecoveryComplete;
        }

        private void UpdateChips(IEnumerable<CostItem> chips) {
            View.Clear();
            foreach (var item in chips)
            {
                View.CreateItem(item);
            }
            View.ShowPreloader(false);
        }
    }

}

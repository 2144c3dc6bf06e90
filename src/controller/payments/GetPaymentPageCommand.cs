/*
 * Loads the payment page when the model says it needs an update, and otherwise ends at once.
 * Completion is signalled by the model's ChipsChanged event, and the chip list it carries is not
 * used here.
 */
using com.telrania.dice.legends.service.payments.api;
using com.telrania.dice.legends.service.payments.dto;
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace com.telrania.dice.legends.controller.payments
{
    public class GetPaymentPageCommand : Command
    {
        [Inject] public IPaymentPageModel Model { get; set; }

        [Inject] public IPaymentsService PaymentService { get; set; }

        public override void Execute()
        {
            if (!Model.IsNeedUpdate)
                return;

            Retain();

            Model.ChipsChanged += OnChipsChanged;
            PaymentService.GetPaymentPage();
        }

        private void OnChipsChanged(IList<CostItem> chips)
        {
            Model.ChipsChanged -= OnChipsChanged;
            Release();
        }
    }
}

/*
 * Activates the payment service unless it is already active, then waits for the Activated event.
 * The handler detaches itself. A false result marks the command failed before releasing, which
 * stops a command sequence, while true just releases.
 */
using com.telrania.dice.legends.service.payments.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.payments
{
    public class ActivatePaymentServiceCommand : Command
    {
        [Inject] public IPaymentsService PaymentService { get; set; }

        public override void Execute()
        {
            if (PaymentService.IsActive)
                return;

            Retain();

            PaymentService.Activated += OnSeviceActivated;
            PaymentService.Activate();
        }

        private void OnSeviceActivated(bool activated)
        {
            PaymentService.Activated -= OnSeviceActivated;

            if (activated)
            {
                Release();
            }
            else
            {
                Fail();
                Release();
            }
        }
    }
}

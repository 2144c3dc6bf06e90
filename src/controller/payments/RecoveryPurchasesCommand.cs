/*
 * Asks the payment service to recover earlier purchases and keeps the command open until the
 * RecoveryComplete event calls Release.
 */
using com.telrania.dice.legends.service.payments.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.payments
{
	public class RecoveryPurchasesCommand : Command
	{
		[Inject] public IPaymentsService PaymentService { get; set; }

		public override void Execute()
		{
			Retain();
			PaymentService.RecoveryComplete += Release;
			PaymentService.RecoveryPurchases();
		}
	}
}

/*
 * Buys the cost item passed as event data through the payment service, showing the preloader while
 * the purchase runs. Success calls Release directly, and failure goes through the overridden Fail,
 * which also ends in Release. Release detaches both handlers, sets the payer field and tag in
 * Appoxee and hides the preloader.
 */
using strange.extensions.command.impl;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.payments.api;
using com.telrania.dice.legends.service.payments.dto;
using com.telrania.dice.legends.view.overlay;

namespace com.telrania.dice.legends.controller.payments
{
	public class BuyCostItemCommand : EventCommand
	{
		[Inject] public IPaymentsService PaymentService { get; set; }
		[Inject] public PopupSignal.ShowPreloader ShowPreloader { get; set; }
		[Inject] public PopupSignal.HidePreloader HidePreloader { get; set; }

		public override void Execute()
		{
			Retain();
			ShowPreloader.Dispatch();
			var costItem = (CostItem)evt.data;
			PaymentService.BuyItemSuccess += Release;
			PaymentService.BuyItemFailed += Fail;

			PaymentService.BuyCostItem(costItem);
		}

		public override void Release()
		{
			base.Release();
			PaymentService.BuyItemSuccess -= Release;
			PaymentService.BuyItemFailed -= Fail;
			AppoxeeBridge.SetStringField("Payer", "Yes");
			AppoxeeBridge.AddTagsToDevice("Payer");
			HidePreloader.Dispatch();
		}

		public override void Fail()
		{
			base.Fail();
			Release();
		}
	}
}

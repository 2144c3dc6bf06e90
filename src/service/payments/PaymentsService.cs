/*
 * Runs in-app purchases through OpenIAB and a payment server. Activate attaches the billing and
 * consume listeners and starts OpenIAB, and the billing support callbacks set IsActive and raise
 * Activated. A purchase passes through four steps. BuyCostItem asks the server for a transaction
 * ticket, PurchaseProduct buys from the store with that ticket as payload, and UpdateTransaction
 * sends the signed receipt to the server. On success the purchase is consumed and a profile push
 * shows the success popup. RecoveryPurchases reads the store inventory and replays
 * UpdateTransaction for each leftover purchase, counting down _pendingTransactionsCount until
 * RecoveryComplete fires.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model;
using com.telrania.dice.legends.model.config;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.network.requsetbuilder;
using com.telrania.dice.legends.service.payments.api;
using com.telrania.dice.legends.service.payments.dto;
using com.telrania.dice.legends.service.restclient;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.analytics;
using com.telrania.dice.legends.view.analytics.analyticsevent;
using com.telrania.dice.legends.view.analytics.api;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay.popup;
using static com.telrania.dice.legends.view.overlay.PopupSignal;
using com.telrania.dice.legends.view.pp;
using Newtonsoft.Json;
using OnePF;
using UnityEngine;

namespace com.telrania.dice.legends.service.payments
{

    public class PaymentsService : IPaymentsService
    {
        /// <summary>
        /// Public key given to OpenIAB for the Google store entry in the init options.
        /// </summary>
        private const string GooglePublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

        [Inject]
        public IPaymentPageModel Model { get; set; }
        [Inject]
        public IRestClient Rest { get; set; }
        [Inject]
        public IUserModel UserModel { get; set; }
        [Inject]
        public IGameServer GameServer { get; set; }
        [Inject]
        public ShowPopupSignal ShowPopupSignal { get; set; }
        [Inject]
        public HidePopup HidePopupSignal { get; set; }
        [Inject]
        public IAssetRegistry PopupAssetRegistry { get; set; }
        [Inject]
        public IAnalyticsTracker AnalyticsTracker { get; set; }

        [Inject]
        public IRequestBuidler<CApiServiceRequestBuilder.RequestType> RequestBuidler { get; set; }

        /// <summary>
        /// Item currently being bought. While it is non-null, BuyCostItem refuses a second
        /// purchase. The success popup and the revenue analytics read it, so it must stay set until
        /// the result popup is closed.
        /// </summary>
        public CostItem ProcessingItem { get; private set; }

        /// <summary>
        /// Set to true only by BillingSupportedEvent, and cleared by Deactivate or
        /// BillingNotSupportedEvent.
        /// </summary>
        public bool IsActive { get; private set; }

        /// <summary>
        /// True while recovered purchases still await server confirmation. It stays false when the
        /// inventory had no purchases.
        /// </summary>
        public bool IsInRecoveryMode
        {
            get { return _pendingTransactionsCount > 0; }
        }

        public event Action<bool> Activated;
        public event Action RecoveryComplete;
        public event Action BuyItemSuccess;
        public event Action BuyItemFailed;

        /// <summary>
        /// Listeners are attached before init so the billing support result reported after init
        /// reaches BillingSupportedEvent or BillingNotSupportedEvent.
        /// </summary>
        public void Activate()
        {
            OpenIABEventManager.billingSupportedEvent += BillingSupportedEvent;
            OpenIABEventManager.billingNotSupportedEvent += BillingNotSupportedEvent;
            OpenIABEventManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;
            OpenIABEventManager.consumePurchaseFailedEvent += ConsumePurchaseFailedEvent;
            // The search strategy tries the store that installed the app first, then the best
            // fitting one. Only the Google store is given a public key.
            var options = new Options()
            {
                storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT,
                storeKeys = new Dictionary<string, string>{{OpenIAB_Android.STORE_GOOGLE, GooglePublicKey}}
            };
            OpenIAB.init(options);
        }

        /// <summary>
        /// Clears IsActive, unbinds, and removes the four handlers Activate added. Purchase and
        /// inventory listeners are not detached here.
        /// </summary>
        public void Deactivate()
        {
            IsActive = false;
            OpenIAB.unbindService();
            OpenIABEventManager.billingSupportedEvent -= BillingSupportedEvent;
            OpenIABEventManager.billingNotSupportedEvent -= BillingNotSupportedEvent;
            OpenIABEventManager.consumePurchaseSucceededEvent -= ConsumePurchaseSucceededEvent;
            OpenIABEventManager.consumePurchaseFailedEvent -= ConsumePurchaseFailedEvent;
        }

        /// <summary>
        /// Inventory listeners live for one query only, and both result handlers detach them before
        /// doing anything else.
        /// </summary>
        public void RecoveryPurchases()
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Payments, "Recovery process started");
            OpenIABEventManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
            OpenIABEventManager.queryInventoryFailedEvent += QueryInventoryFailedEvent;
            OpenIAB.queryInventory();
        }

        /// <summary>
        /// Detaching first keeps a later query from running this handler twice. With an empty
        /// purchase list, RecoveryComplete fires at once and the pending count is not set.
        /// </summary>
        private void QueryInventorySucceededEvent(Inventory inventory)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Payments,string.Format("Query inventory succeeded -> Purchases: {0}; Skus: {1} ",JsonConvert.SerializeObject(inventory.GetAllPurchases()),JsonConvert.SerializeObject(inventory.GetAllAvailableSkus())));
            OpenIABEventManager.queryInventorySucceededEvent -= QueryInventorySucceededEvent;
            OpenIABEventManager.queryInventoryFailedEvent -= QueryInventoryFailedEvent;

            var purchases = inventory.GetAllPurchases();
            
            if (purchases.Count == 0)
            {
                if (RecoveryComplete != null)
                {
                    RecoveryComplete();
                }
                return;
            }
            DlLogger.LogWarning(DlLogger.LogCategory.Payments,string.Format("Uncompleted transactions Count: {0}",purchases.Count));
            
            StartRecovery(purchases);
        }
        
        /// <summary>
        /// Number of recovered purchases whose server update has not yet succeeded. It is
        /// decremented in UpdateTransactionComplete.
        /// </summary>
        private int _pendingTransactionsCount;
        
        /// <summary>
        /// The count is set before any update is posted, so a reply that arrives during the loop
        /// decrements from the full total. Example: three purchases set it to 3, and
        /// RecoveryComplete fires after the third successful update.
        /// </summary>
        private void StartRecovery(List<Purchase> products)
        {
            _pendingTransactionsCount = products.Count;
            foreach (var item in products)
            {
                DlLogger.LogWarning(DlLogger.LogCategory.Payments,string.Format("Recovery product: {0}",item.Sku));
                UpdateTransaction(item,true);
            }
        }

        /// <summary>
        /// RecoveryComplete is not raised on this path, so IsInRecoveryMode keeps its previous
        /// value.
        /// </summary>
        private void QueryInventoryFailedEvent(string error)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Payments,"QueryInventoryFailedEvent: " + error);
            OpenIABEventManager.queryInventorySucceededEvent -= QueryInventorySucceededEvent;
            OpenIABEventManager.queryInventoryFailedEvent -= QueryInventoryFailedEvent;
        }

        /// <summary>
        /// Returns at once when the model reports no update is needed. Otherwise it posts the page
        /// request and stores the reply in Model only when the reply is non-null with ResultCode 0.
        /// Other replies are just logged.
        /// </summary>
        public void GetPaymentPage()
        {
            if (!Model.IsNeedUpdate)
            {
                return;
            }
            
            Action<GetPaymentPageResponse> handler = response =>
            {
                if (response == null)
                {
                    DlLogger.LogError(DlLogger.LogCategory.Payments, "WWW PP response Error:");
                    return;
                }
                if (response.ResultCode != 0)
                {
                    DlLogger.LogError(DlLogger.LogCategory.Payments, "WWW PP response Error:" + response.ResultCode);
                    return;
                }
		        Model.SetPaymentPage(response);
            };

		    Dictionary<string, object> data = new Dictionary<string, object>
            {
                {"paymentPageType", "1"},
                {"apiVersion", "2.0"},
                {"includeUiElements", true},
                {"screenResolutionId", 3 }
            };

            string request = RequestBuidler.CreateRequest(CApiServiceRequestBuilder.RequestType.GetPaymentPage).Build();

		    Rest.Post<GetPaymentPageResponse>(request, data, handler);
        }
        
        /// <summary>
        /// Only one purchase may run at a time. A non-null ProcessingItem sends the call to
        /// PurchaseFailed instead of opening a transaction.
        /// </summary>
        public void BuyCostItem(CostItem item)
        {
            GoogleAnalytics.Client.SendScreenHit("Payments_BuyCostItem");
            if (ProcessingItem != null)
            {
                PurchaseFailed("There is not completed purchase process.");
                return;
            }
            ProcessingItem = item;
            CreateTransaction();
        }
        
        /// <summary>
        /// Asks the server for a ticket for the current page and the option of ProcessingItem. On
        /// ResultCode 0 the numeric ticket, converted to a string, becomes the developer payload of
        /// the store purchase. A null reply or a non-zero code ends in PurchaseFailed.
        /// </summary>
        private void CreateTransaction()
        {
            GoogleAnalytics.Client.SendScreenHit("Payments_CreateTransaction");
            Action<CreateTransactionResponse> handler = r =>
            {
                if (r == null)
                {
                    GoogleAnalytics.Client.SendScreenHit("Payments_CreateTransaction_Null");
                    PurchaseFailed("Payment Server is unavailable");
                    return;
                }
                if (r.ResultCode != 0)
                {
                    GoogleAnalytics.Client.SendScreenHit("Payments_CreateTransaction_Result_" + r.ResultCode);
                    PurchaseFailed(string.Format("Payent server error: {0}, {1}", r.ResultCode, r.Result.Status));
                    return;
                }
                PurchaseProduct(ProcessingItem.Sku,r.Result.TransactionTicket.ToString());
            };
		    Dictionary<string, object> data = new Dictionary<string, object>
            {
				{"paymentPageId", Model.PaymentPageId},
				{"paymentOptionId", ProcessingItem.OptionId},
				{"transactionSourceTypeId", "9"}
			};

            string request = RequestBuidler.CreateRequest(CApiServiceRequestBuilder.RequestType.CreateTransaction).Build();
		    
            Rest.Post<CreateTransactionResponse>(request, data, handler);
        }
        
        /// <summary>
        /// Purchase listeners are attached for each purchase and removed by whichever of the two
        /// result handlers runs.
        /// </summary>
        private void PurchaseProduct(string sku, string payload)
        {
            GoogleAnalytics.Client.SendScreenHit("Payments_PurchaseProductIap");
            OpenIABEventManager.purchaseSucceededEvent += PurchaseSucceededEvent;
            OpenIABEventManager.purchaseFailedEvent += PurchaseFailedEvent;
            OpenIAB.purchaseProduct(sku, payload);
        }
        
        private void PurchaseSucceededEvent(Purchase purchase)
        {
            GoogleAnalytics.Client.SendScreenHit("Payments_PurchaseSucceededIap");
            DlLogger.LogInfo(DlLogger.LogCategory.Payments,"PurchaseSucceededEvent: " + purchase);
            OpenIABEventManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
            OpenIABEventManager.purchaseFailedEvent -= PurchaseFailedEvent;
            UpdateTransaction(purchase);
        }
        
        /// <summary>
        /// Sends the developer payload (the ticket from CreateTransaction), the original purchase
        /// JSON and its signature. recovery is sent as the lowercase string "true" or "false" and
        /// is passed through to UpdateTransactionComplete to choose the completion path.
        /// </summary>
        private void UpdateTransaction(Purchase purchase, bool recovery = false)
        {
            GoogleAnalytics.Client.SendScreenHit("Payments_UpdateTransaction");

            Dictionary<string, object> data = new Dictionary<string, object>
            {
				{"recovery", recovery.ToString().ToLower()},
                {"apiVersion", "2.0"}
            };
            data.Add("paymentMethodId", "8");
            data.Add("transactionTicket", purchase.DeveloperPayload);
            data.Add("signedData", purchase.OriginalJson);
            data.Add("signature", purchase.Signature);
            
            string request = RequestBuidler.CreateRequest(CApiServiceRequestBuilder.RequestType.UpdateTransaction).Build();

            Rest.Post<UpdateTransactionResponse>(request, data, www =>
            {
                UpdateTransactionComplete(www, purchase, recovery);
            });
        }
        
        /// <summary>
        /// An error code of -1005 is passed as userCancelled, which ends the purchase without the
        /// failure popup.
        /// </summary>
        private void PurchaseFailedEvent(int errorCode, string errorMessage)
        {
            GoogleAnalytics.Client.SendScreenHit("Payments_PurchaseFailedIap");
            DlLogger.LogInfo(DlLogger.LogCategory.Payments,string.Format("PurchaseFailedEvent: {0}, {1}",errorCode,errorMessage));
            OpenIABEventManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
            OpenIABEventManager.purchaseFailedEvent -= PurchaseFailedEvent;
            PurchaseFailed(string.Format("PurchaseFailedEvent: {0}, {1}",errorCode,errorMessage), errorCode == -1005);
        }

        /// <summary>
        /// A null reply or a non-zero ResultCode leaves the purchase unconsumed and calls
        /// PurchaseFailed. That path does not decrement the recovery count.
        /// </summary>
        private void UpdateTransactionComplete(UpdateTransactionResponse response, Purchase purchase, bool recovery)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Payments,string.Format("UpdateTransactionComplete:: www:{0}, purchase:{1}, recovery:{2}", 
                    response != null, purchase, recovery));
            if (response == null)
            {
                GoogleAnalytics.Client.SendScreenHit("Payments_UpdateTransaction_Null");
                PurchaseFailed("Payment Server Updating Transaction Error");
                return;
            }
            if (response.ResultCode != 0)
            {
                GoogleAnalytics.Client.SendScreenHit("Payments_UpdateTransaction_Result_" + response.ResultCode);
                PurchaseFailed(string.Format("Update Transaction Error: {0}", response.Result.Status));
                return;
            }
            GoogleAnalytics.Client.SendScreenHit("Payments_UpdateTransactionSuccess");
            DlLogger.LogInfo(DlLogger.LogCategory.Payments, "Update Transaction Ok!");

            // Consumed only after the server accepts the receipt. A purchase left unconsumed is
            // returned again by the inventory query in RecoveryPurchases.
            OpenIAB.consumeProduct(purchase);

            // A recovered purchase normally has no ProcessingItem, so the server-reported cost is
            // used instead. The value is converted to float for the transaction and item hits.
            double cost = ProcessingItem != null ? ProcessingItem.Cost : response.Result.Cost;
            
            GoogleAnalytics.Client.SendTransactionHit(purchase.OrderId, purchase.AppstoreName, "USD", Convert.ToSingle(cost), 0.0f, 0.0f);
            GoogleAnalytics.Client.SendItemHit(string.Empty, purchase.AppstoreName, purchase.Sku, Convert.ToSingle(cost), 1,"Coins", "USD");

            // A recovery decrements the pending count and raises RecoveryComplete when it reaches
            // zero. A normal purchase instead waits for the next PROFILE ProgressDataPush, handled
            // by PurchaseSuccess, before reporting success.
            if (recovery)
            {
                if (--_pendingTransactionsCount == 0)
                {
                    if (RecoveryComplete != null)
                    {
                        RecoveryComplete();
                    }
                }
            }
            else
            {
                GameServer.AddResponseHandler<ProgressDataPush>(ServiceType.PROFILE, PurchaseSuccess);
            }
        }
        
        /// <summary>
        /// Clearing ProcessingItem and raising BuyItemFailed are deferred into callback. A
        /// cancellation runs it at once, and any other failure runs it when the failure popup
        /// closes, so new purchases stay blocked while that popup is shown.
        /// </summary>
        private void PurchaseFailed(string errorMessage="", bool userCancelled = false)
        {
            DlLogger.LogError(DlLogger.LogCategory.Payments, errorMessage);

            Action callback = () =>
            {
                ProcessingItem = null;
                if (BuyItemFailed != null) BuyItemFailed();
            };

		    if (userCancelled)
		    {
                GoogleAnalytics.Client.SendScreenHit("Payments_PurchaseCancelled");
                callback();
		    }
		    else
		    {
                GoogleAnalytics.Client.SendScreenHit("Payments_PurchaseFailed");
                // The failure popup reuses the PurchaseSuccess widget with success set to false
                // and zero coins and cost.
                ShowPopupSignal.Dispatch(new PopupData
                {
                    AssetName = AssetName.GetAssetName(Widget.PurchaseSuccess),
                    AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.PurchaseSuccess)),
                    Payload = new PurchaseSuccessView.Settings(success: false, coins: 0, cost: 0, close: callback),
                    AppearMode = DialogContainer.AppearMode.ShowAbove
                });
		    }
        }
        
        /// <summary>
        /// Unregisters itself so only the first PROFILE push after the update is taken as this
        /// purchase's confirmation. It then hides the payment page and shows the success popup,
        /// whose close callback reports analytics from ProcessingItem, clears it and raises
        /// BuyItemSuccess.
        /// </summary>
        private void PurchaseSuccess(ProgressDataPush response)
        {
            GoogleAnalytics.Client.SendScreenHit("Payments_PurchaseSuccess");
            DlLogger.LogInfo(DlLogger.LogCategory.Payments,string.Format("Have bought item: {0}",response.Amount));
            GameServer.RemoveResponseHandler<ProgressDataPush>(ServiceType.PROFILE, PurchaseSuccess);
            GoogleAnalytics.Client.SendEventHit("Lobby", "PP Payment", string.Empty, -1, false);

            HidePopupSignal.Dispatch(AssetName.GetAssetName(Widget.PaymentPage));
            ShowPopupSignal.Dispatch(new PopupData
            {
                AssetName = AssetName.GetAssetName(Widget.PurchaseSuccess),
                AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.PurchaseSuccess)),
                Payload = new PurchaseSuccessView.Settings(
                    success:true, 
                    coins:ProcessingItem.Amount,
                    cost:ProcessingItem.Cost, 
                    close: () =>
                              {
                                  AnalyticsTracker.HandleTrigger(AnalyticsTriggerType.Purchase, new AnalyticsEventValue
                                  (new Dictionary<AnalyticsEventAttributeType, object>
                                  {  
                                      {AnalyticsEventAttributeType.ItemCost, ProcessingItem.Cost},
                                      {AnalyticsEventAttributeType.Quantity, ProcessingItem.Amount},
                                      {AnalyticsEventAttributeType.Currency, "USD"}
                                  }));
                                  ProcessingItem = null;
                                  if (BuyItemSuccess != null) BuyItemSuccess();
                              }
                    ),
                AppearMode = DialogContainer.AppearMode.ShowAbove
            });
        }
        
        
        private void BillingSupportedEvent()
        {
            IsActive = true;
            DlLogger.LogInfo(DlLogger.LogCategory.Payments,"BillingSupportedEvent");
            if (Activated != null)
            {
                Activated(true);
            }
        }

        /// <summary>
        /// The error text is only logged. Listeners only see Activated(false).
        /// </summary>
        private void BillingNotSupportedEvent(string error)
        {
            IsActive = false;
            DlLogger.LogInfo(DlLogger.LogCategory.Payments,"BillingNotSupportedEvent: " + error);
            if (Activated != null)
            {
                Activated(false);
            }
        }

        /// <summary>
        /// Consume results are only logged, and the purchase flow does not wait for them.
        /// </summary>
        private void ConsumePurchaseSucceededEvent(Purchase purchase)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Payments,"ConsumePurchaseSucceededEvent: " + purchase);
        }

        private void ConsumePurchaseFailedEvent(string error)
        {
            DlLogger.LogError(DlLogger.LogCategory.Payments, "ConsumePurchaseFailedEvent: " + error);
        }
    }
}

// Stand-in for the OpenIAB billing plugin (OnePF): answers unpaid. Billing is reported supported, the inventory is empty and every purchase fails; only a test's own call (OpenIAB.QueueTestPurchase) makes one purchase succeed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace OnePF
{
	public enum SearchStrategy
	{
		INSTALLER,
		BEST_FIT,
		INSTALLER_THEN_BEST_FIT
	}

	public class Options
	{
		public SearchStrategy storeSearchStrategy = SearchStrategy.INSTALLER;

		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public static class OpenIAB_iOS
	{
		public const string STORE = "appstore";
	}

	public class Purchase
	{
		public string ItemType { get; internal set; }

		public string OrderId { get; internal set; }

		public string PackageName { get; internal set; }

		public string Sku { get; internal set; }

		public long PurchaseTime { get; internal set; }

		public int PurchaseState { get; internal set; }

		public string DeveloperPayload { get; internal set; }

		public string Token { get; internal set; }

		public string OriginalJson { get; internal set; }

		public string Signature { get; internal set; }

		public string AppstoreName { get; internal set; }

		public override string ToString()
		{
			return string.Format("SKU:{0};OrderId:{1};DeveloperPayload:{2};AppstoreName:{3}", Sku, OrderId, DeveloperPayload, AppstoreName);
		}
	}

	public class Inventory
	{
		private readonly List<Purchase> _purchases;

		internal Inventory(IEnumerable<Purchase> purchases)
		{
			_purchases = purchases.ToList();
		}

		public List<Purchase> GetAllPurchases()
		{
			return _purchases.ToList();
		}

		/// <summary>
		/// The store's sku details; the stand-in has no store, so none.
		/// </summary>
		public List<string> GetAllAvailableSkus()
		{
			return new List<string>();
		}
	}

	public static class OpenIABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void RaiseBillingSupported()
		{
			if (billingSupportedEvent != null) billingSupportedEvent();
		}

		internal static void RaiseQueryInventorySucceeded(Inventory inventory)
		{
			if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(inventory);
		}

		internal static void RaisePurchaseSucceeded(Purchase purchase)
		{
			if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
		}

		internal static void RaisePurchaseFailed(int errorCode, string message)
		{
			if (purchaseFailedEvent != null) purchaseFailedEvent(errorCode, message);
		}

		internal static void RaiseConsumePurchaseSucceeded(Purchase purchase)
		{
			if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
		}

		internal static void RaiseConsumePurchaseFailed(string error)
		{
			if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
		}
	}

	/// <summary>
	/// Answers each call at once through OpenIABEventManager. No setting, date or data file makes
	/// a purchase succeed: only QueueTestPurchase, called by a test, does, once per call.
	/// </summary>
	public static class OpenIAB
	{
		/// <summary>
		/// The store's "error" answer, given to every purchase that was not queued by a test.
		/// </summary>
		public const int BILLING_RESPONSE_RESULT_ERROR = 6;

		private static readonly List<string> QueuedTestPurchases = new List<string>();
		private static readonly List<Purchase> Owned = new List<Purchase>();
		private static int _lastOrder;

		public static void init(Options options)
		{
			Log("init, store keys for " + string.Join(",", options.storeKeys.Keys) + ", strategy " + options.storeSearchStrategy);
			OpenIABEventManager.RaiseBillingSupported();
		}

		public static void unbindService()
		{
			Log("unbindService");
		}

		public static void mapSku(string sku, string storeName, string storeSku)
		{
			Log("mapSku " + sku + " -> " + storeName + ":" + storeSku);
		}

		/// <summary>
		/// Answers the purchases made and not yet consumed: none, unless a test queued one.
		/// </summary>
		public static void queryInventory()
		{
			Log("queryInventory: " + Owned.Count + " purchase(s)");
			OpenIABEventManager.RaiseQueryInventorySucceeded(new Inventory(Owned));
		}

		public static void purchaseProduct(string sku, string developerPayload = "")
		{
			if (!QueuedTestPurchases.Remove(sku))
			{
				Log("purchaseProduct " + sku + ": no payment can be taken here, purchase failed");
				OpenIABEventManager.RaisePurchaseFailed(BILLING_RESPONSE_RESULT_ERROR, "Purchase failed: no store on this machine");
				return;
			}
			var orderId = "TEST." + (++_lastOrder);
			var purchase = new Purchase
			{
				ItemType = "inapp",
				OrderId = orderId,
				PackageName = string.Empty,
				Sku = sku,
				PurchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
				PurchaseState = 0,
				DeveloperPayload = developerPayload,
				Token = "token." + orderId,
				Signature = string.Empty,
				AppstoreName = OpenIAB_Android.STORE_GOOGLE
			};
			purchase.OriginalJson = System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, object>
			{
				{"orderId", purchase.OrderId},
				{"productId", purchase.Sku},
				{"purchaseTime", purchase.PurchaseTime},
				{"purchaseState", purchase.PurchaseState},
				{"developerPayload", purchase.DeveloperPayload},
				{"purchaseToken", purchase.Token}
			});
			Owned.Add(purchase);
			Log("purchaseProduct " + sku + ": test purchase " + purchase);
			OpenIABEventManager.RaisePurchaseSucceeded(purchase);
		}

		public static void consumeProduct(Purchase purchase)
		{
			if (purchase == null || !Owned.Remove(purchase))
			{
				Log("consumeProduct: not owned " + purchase);
				OpenIABEventManager.RaiseConsumePurchaseFailed("Item not owned: " + (purchase != null ? purchase.Sku : "null"));
				return;
			}
			Log("consumeProduct " + purchase);
			OpenIABEventManager.RaiseConsumePurchaseSucceeded(purchase);
		}

		/// <summary>
		/// For tests only: the next purchaseProduct of this sku succeeds (once), and the purchase
		/// is owned until consumed.
		/// </summary>
		public static void QueueTestPurchase(string sku)
		{
			QueuedTestPurchases.Add(sku);
		}

		/// <summary>
		/// For tests only: forgets queued and owned test purchases.
		/// </summary>
		public static void ResetTestPurchases()
		{
			QueuedTestPurchases.Clear();
			Owned.Clear();
		}

		private static void Log(string message)
		{
			Console.WriteLine("[OpenIAB stand-in] " + message);
		}
	}
}

// Stands in for Prime31's Google Play in-app billing plug-in: there is no store, so no purchase is ever paid.
using System.Collections.Generic;
using JSONUsing;

namespace Prime31
{
	public static class GoogleIAB
	{
		// Google Play's BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE.
		private const int BILLING_UNAVAILABLE = 3;

		private static bool s_bInit;
		private static bool s_bLogging;
		private static bool s_bAutoVerifySignatures;
		// Purchases a test completed that the game has not consumed yet.
		private static List<GooglePurchase> s_listOwned = new List<GooglePurchase>();

		public static void enableLogging(bool shouldEnable)
		{
			s_bLogging = shouldEnable;
		}

		public static void setAutoVerifySignatures(bool shouldVerify)
		{
			s_bAutoVerifySignatures = shouldVerify;
		}

		public static void init(string publicKey)
		{
			Log("init");
			s_bInit = true;
			// Billing is reported as supported at once, inside this call and whatever the key. The
			// plug-in instead binds to the Play billing service and reports later whether billing
			// is supported or not.
			GoogleIABManager.RaiseBillingSupported();
		}

		public static void queryInventory(string[] skus)
		{
			Log("queryInventory");
			if (!s_bInit)
			{
				GoogleIABManager.RaiseQueryInventoryFailed("Billing service is not set up");
				return;
			}
			// The skus are ignored here: the SKU list is always empty, and the purchases are only
			// those TestCompletePurchase made. The plug-in returns Play's details for the
			// requested skus and the account's owned items.
			GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(s_listOwned), new List<GoogleSkuInfo>());
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			Log("purchaseProduct " + sku);
			GoogleIABManager.RaisePurchaseFailed("Purchase of " + sku + " not completed: billing is unavailable", BILLING_UNAVAILABLE);
		}

		public static void consumeProduct(string sku)
		{
			Log("consumeProduct " + sku);
			GooglePurchase purchase = s_listOwned.Find(p => p.productId == sku);
			if (purchase == null)
			{
				GoogleIABManager.RaiseConsumePurchaseFailed("Consume of " + sku + " failed: item not owned");
				return;
			}
			s_listOwned.Remove(purchase);
			GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase);
		}

		/// <summary>
		/// For tests only (the game never calls it): the store completes a purchase of sku, as if
		/// the player had paid. The purchase is owned until the game consumes it.
		/// </summary>
		public static void TestCompletePurchase(string sku, string developerPayload = null)
		{
			JSONClass json = new JSONClass();
			json["productId"] = sku;
			json["developerPayload"] = developerPayload ?? string.Empty;
			GooglePurchase purchase = new GooglePurchase(sku, json.ToString(), "test-signature");
			s_listOwned.Add(purchase);
			if (!s_bAutoVerifySignatures)
				GoogleIABManager.RaisePurchaseCompleteAwaitingVerification(purchase.originalJson, purchase.signature);
			GoogleIABManager.RaisePurchaseSucceeded(purchase);
		}

		private static void Log(string strMsg)
		{
			if (s_bLogging)
				UnityEngine.Debug.Log("GoogleIAB: " + strMsg);
		}
	}

	public static class GoogleIABManager
	{
		public static event System.Action billingSupportedEvent;
#pragma warning disable CS0067 // raised only by a device without billing
		public static event System.Action<string> billingNotSupportedEvent;
#pragma warning restore CS0067
		public static event System.Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event System.Action<string> queryInventoryFailedEvent;
		public static event System.Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event System.Action<GooglePurchase> purchaseSucceededEvent;
		public static event System.Action<string, int> purchaseFailedEvent;
		public static event System.Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event System.Action<string> consumePurchaseFailedEvent;

		internal static void RaiseBillingSupported()
		{
			if (billingSupportedEvent != null) billingSupportedEvent();
		}

		internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
		}

		internal static void RaiseQueryInventoryFailed(string error)
		{
			if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error);
		}

		internal static void RaisePurchaseCompleteAwaitingVerification(string purchaseData, string signature)
		{
			if (purchaseCompleteAwaitingVerificationEvent != null) purchaseCompleteAwaitingVerificationEvent(purchaseData, signature);
		}

		internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
		{
			if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
		}

		internal static void RaisePurchaseFailed(string error, int response)
		{
			if (purchaseFailedEvent != null) purchaseFailedEvent(error, response);
		}

		internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase)
		{
			if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
		}

		internal static void RaiseConsumePurchaseFailed(string error)
		{
			if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
		}
	}

	public class GooglePurchase
	{
		public string productId { get; private set; }
		public string originalJson { get; private set; }
		public string signature { get; private set; }

		internal GooglePurchase(string productId, string originalJson, string signature)
		{
			this.productId = productId;
			this.originalJson = originalJson;
			this.signature = signature;
		}

		public override string ToString()
		{
			return "<GooglePurchase> productId: " + productId + ", originalJson: " + originalJson;
		}
	}

	/// <summary>
	/// Has no members here, unlike the plug-in's class, which carries a product's title, price and
	/// description.
	/// </summary>
	public class GoogleSkuInfo
	{
	}
}

/*
 * Subscribes to Prime31 GoogleIABManager billing events while enabled. It logs results, and when a
 * purchase succeeds it consumes the item and reports the purchase to the game server with its
 * charge code, original JSON and signature. Several handlers are left empty.
 */
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class IAPBillingListener : MonoBehaviour
{
	void OnEnable()
	{
		// Listen to all events for illustration purposes
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	
	/// <summary>
	/// Unsubscribing mirrors OnEnable so the static events hold no handlers of a disabled or
	/// destroyed component.
	/// </summary>
	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	
	
	void billingSupportedEvent()
	{
	}	
	
	
	void billingNotSupportedEvent( string error )
	{
	}
	
	
	/// <summary>
	/// Only logs the purchases and SKU details that were returned.
	/// </summary>
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Utils.logObject( purchases );
		Utils.logObject( skus );
	}
	
	
	void queryInventoryFailedEvent( string error )
	{
	}
	
	
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
	}
	
	
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		int iCharge = 0;
		AndroidManager.GetInstance().CallJavaFunc("LogAndroid","purchaseSucceededEvent : " + purchase);
		// Maps the product id to a charge code from 101 to 107 that is sent to the server.
		switch(purchase.productId)
		{
		case "com.gem.10":
			iCharge = 101;
			break;
		case "com.gem.30":
			iCharge = 102;
			break;
		case "com.gem.100":
			iCharge = 103;
			break;
		case "com.gem.500":
			iCharge = 104;
			break;
			
		case "gem600":
			iCharge = 105;
			break;
		case "gem900s":
			iCharge = 106;
			break;
		case "android.test.purchased":
			iCharge = 107;
			break;
		}
		// Closes the popup, then consumes by charge code minus 101. For example, com.gem.30 gives
		// 102, which is index 1 and SKUS[1].
		MonoSingleton<BM_cAppController>.Instance.SetSysPopup(false, string.Empty);
		// purchase tests have a productId of android.test.purchased
		IAPBilling.Instance.ConsumeItem(iCharge - 101);

		AndroidManager.GetInstance().CallJavaFunc("LogAndroid","ConsumeItem : item_code : "+iCharge); 

		// The server receives the receipt JSON and signature along with the charge code.
		MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eSHOP_BUY_CASH_REQ, iCharge, 0, null, 
		                        purchase.originalJson, purchase.signature, 0, 0, 0, 0, null);
	}
	
	/// <summary>
	/// On failure the event is logged and the popup is closed, so the player is not left waiting.
	/// </summary>
	void purchaseFailedEvent( string error, int response )
	{
		AndroidManager.GetInstance().CallJavaFunc("LogAndroid","purchaseFailedEvent : " + error);
		MonoSingleton<BM_cAppController>.Instance.SetSysPopup(false, string.Empty);
	}
	
	
	/// <summary>
	/// Only logs. None of the switch cases do anything.
	/// </summary>
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		AndroidManager.GetInstance().CallJavaFunc("LogAndroid","consumePurchaseSucceededEvent : " + purchase);
		switch(purchase.productId)
		{
		case "gem10":
			break;
		case "gem30":
			break;
		case "gem100":
			break;
		case "gem300":
			break;
		case "gem600":
			break;		
		case "gem900s":			
			break;
		case "android.test.purchased":
			break;
		}
	}
	
	
	void consumePurchaseFailedEvent( string error )
	{
		AndroidManager.GetInstance().CallJavaFunc("LogAndroid","consumePurchaseFailedEvent : " + error);
	}
}

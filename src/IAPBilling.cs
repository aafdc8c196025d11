/*
 * Sets up Google Play in-app billing through Prime31's GoogleIAB and offers purchase, consume and
 * inventory calls by index into SKUS. Results come back through the IAPBillingListener component
 * added in Awake.
 */
using UnityEngine;
using System.Collections;
using Prime31;

public class IAPBilling : MonoSingleton<IAPBilling> {
	private const string KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
	public string[] SKUS = new string[]
	{
		"com.gem.10",
		"com.gem.30",
		"com.gem.100",
		"com.gem.500"      
	};


	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad(this);
		// Adding the listener here subscribes its handlers to the billing events from the start.
		gameObject.AddComponent<IAPBillingListener>();
		//Google SetUP Code
		GoogleIAB.enableLogging( false );
		// Signature verification is switched on before any purchase is made.
		GoogleIAB.setAutoVerifySignatures( true );
		
		QueryInventory();
	}

	public void InitGoogleIAB()
	{
		// Passes KEY to GoogleIAB.init.
		GoogleIAB.init( KEY );
	}
	
	/// <summary>
	/// Waits one frame, logs, then buys SKUS[iBuyIndex] with strDevCode passed alongside. iBuyIndex
	/// must be 0 to 3.
	/// </summary>
	public IEnumerator PurchaseItem(int iBuyIndex, string strDevCode = null)
	{
		yield return null;
		AndroidManager.GetInstance().CallJavaFunc("LogAndroid","PurchaseItem : " + SKUS[iBuyIndex] + "strDevCode : "+strDevCode);
		GoogleIAB.purchaseProduct( SKUS[iBuyIndex] , strDevCode);
	}
	
	/// <summary>
	/// Uses the same index-to-SKU mapping as PurchaseItem.
	/// </summary>
	public void ConsumeItem(int iBuyIndex)
	{
		GoogleIAB.consumeProduct( SKUS[iBuyIndex] );
	}
	public void QueryInventory()
	{
		GoogleIAB.queryInventory( SKUS );
	}
}

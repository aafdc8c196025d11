// Stands in for the Google AdMob plug-in's singleton: interstitial ads are asked for and never shown.
using UnityEngine;

public class GoogleAdmob : MonoBehaviour
{
	public int iInterstitialRequests;

	public void GoogleAdmob_ShowinterstitialAdv()
	{
		iInterstitialRequests++;
		Debug.Log("GoogleAdmob: interstitial not shown");
	}
}

// Stands in for the Google Play Games sign-in plug-in's `google` component: sign-in goes through the engine's Social, signed in only where the device has an account (StandIn.SignedIn).
#pragma warning disable CS8981 // the plug-in names its class in lower case
using UnityEngine;

public class google : MonoBehaviour
{
	public bool Is_Auth()
	{
		return Social.localUser.authenticated;
	}

	public void LoginGPGS()
	{
		Social.localUser.Authenticate(bSuccess => Debug.Log("google: sign-in " + (bSuccess ? "succeeded" : "failed")));
	}

	// The signed-in account's id; no name or picture is kept for it.
	public string GoogleID()
	{
		return Is_Auth() ? StandIn.AccountId : string.Empty;
	}

	public string GoogleName()
	{
		return string.Empty;
	}

	public string GooglePicUrl()
	{
		return string.Empty;
	}

	// The achievement and leaderboard pages need a signed-in player: sign-in is asked for first.
	public void ShowAchievement()
	{
		if (!Is_Auth())
			LoginGPGS();
	}

	public void ShowLeaderboard()
	{
		if (!Is_Auth())
			LoginGPGS();
	}

	public void GPlusShare()
	{
		Debug.Log("google: nothing shared (no share service)");
	}
}

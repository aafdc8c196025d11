/*
 * Handles the Facebook side of login, logout, account switching and friend avatars, and keeps
 * every result in the shared BM_cAppController singleton (sUserInfo, lFBFriendList) rather than in
 * its own fields. A login shows a system popup, then either flags the logo web view when no access
 * token is stored or takes the token path; failures close the popup through
 * FB_Process_FailLoginFacebook. FriendListDeSerialize rebuilds the friend list. It merges saved
 * account indexes from file cmn9, appends the player's own entry, and starts one SetFriendTexture
 * coroutine per friend so avatars arrive asynchronously.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using JSONUsing;

public class FacebookManager : MonoSingleton<FacebookManager> {
	public delegate void LoginHandler(bool bsuccess);

	public string strResult = null;
	bool bAuthFinished = true;
	
	/// <summary>
	/// Keeps this object across scene loads, so the singleton and any avatar coroutines it is
	/// running survive scene changes.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	/// <summary>
	/// Returns false only when the parsed response carries a non-empty error.message. For example,
	/// {"error":{"message":"x"}} gives false, while a response with no error message gives true.
	/// </summary>
	bool ChkTokenValidateString(string strRes)
	{
		var strJ = JSON.Parse(strRes);
		if (!string.IsNullOrEmpty(strJ["error"]["message"]))
		{
			
			return false;
		}
		return true;
	}

	public void FB_RealLoginTokenFacebook(bool bLogo = false)
	{
		string strQuery = string.Empty;
		strQuery = MonoSingleton<BM_cAppController>.Instance.StrbString("/me?access_token=",
		                                                                MonoSingleton<BM_cAppController>.Instance.sUserInfo.strFaceBookAccessToken,
		                                                                "&fields=id,name,email,gender");
	}
	
	/// <summary>
	/// bToken picks which analytics event names the failure, so token logins and interactive logins
	/// are counted apart. The loading popup is then closed, and on the logo scene the logo's
	/// Facebook-login flag is cleared.
	/// </summary>
	void FB_Process_FailLoginFacebook(bool bToken, string strError = null)
	{
		if(bToken)
			MonoSingleton<BM_cSceneController>.Instance.BM_FlurryLogEventOnce("Check_LoginTokenFacebook_Fail",strError);
		else
			MonoSingleton<BM_cSceneController>.Instance.BM_FlurryLogEventOnce("Check_LoginFacebook_Fail",strError);

		MonoSingleton<BM_cAppController>.Instance.SetSysPopup(false,string.Empty);
		switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
		case "0_Logo":
			GameObject.FindObjectOfType<BM_cLogo>().bTouchLogo_FacebookLogin = false;
			break;
		}
	}

	/// <summary>
	/// Opens the popup using localized entry [10][173] before branching, so both paths start with
	/// it showing and rely on a later success or failure step to close it.
	/// </summary>
	public void FB_Process_LoginFacebook(bool bLogo = false)
	{
		MonoSingleton<BM_cAppController>.Instance.SetSysPopup(true, MonoSingleton<BM_cAppController>
		                                                      .Instance.sLanguage[10][173].strOutString);
		// With no stored token the app is flagged to start the logo web view. Otherwise the stored
		// token is reused.
		if(string.IsNullOrEmpty(MonoSingleton<BM_cAppController>.Instance.sUserInfo.strFaceBookAccessToken))
		{
			string[] perms = new string[] {"public_profile","email","user_friends"}; 
			MonoSingleton<BM_cAppController>.Instance.m_bCheckStartLogoWebView = true;
		}
		else
		{
			FB_RealLoginTokenFacebook(bLogo);
		}
	}

	/// <summary>
	/// Deleting cmn0 and clearing the token means the next FB_Process_LoginFacebook call takes the
	/// no-token branch.
	/// </summary>
	public void LogoutFacebook()
	{
		BM_cFileManager.BM_DeleteFile("cmn0");
		MonoSingleton<BM_cAppController>.Instance.sUserInfo.strFaceBookAccessToken = string.Empty;
		MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin = false;
	}

	public void CheckFbChangeLogin(string strID, bool bLogo = false)
	{
		long checkid = 0;
		// The reset runs only when the stored ID parses as a long and differs from strID. An empty
		// or non-numeric stored ID, as before any first login, skips it entirely.
		if(long.TryParse(MonoSingleton<BM_cAppController>.Instance.sUserInfo.strFaceBookID, out checkid))
		{
			if(!MonoSingleton<BM_cAppController>.Instance.sUserInfo.strFaceBookID.Equals(strID))
			{	//저장된 FacebookID와 리턴된 FacebookID가 다르다면
				
				// Clearing the session ID and the saved cmn files stops the previous account's
				// data from being reloaded for the new one.
				MonoSingleton<BM_cAppController>.Instance.sUserInfo.strSessionID = string.Empty;

				BM_cFileManager.BM_DeleteFile("cmn1");
				BM_cFileManager.BM_DeleteFile("cmn1_2");
				BM_cFileManager.BM_DeleteFile("cmn3");
				BM_cFileManager.BM_DeleteFile("cmn4");
				BM_cFileManager.BM_DeleteFile("cmn5");
				BM_cFileManager.BM_DeleteFile("cmn5_h");
				BM_cFileManager.BM_DeleteFile("cmn6");
				BM_cFileManager.BM_DeleteFile("cmn7");
				BM_cFileManager.BM_DeleteFile("cmn9");
				BM_cFileManager.BM_DeleteFile("cmn10");
				BM_cFileManager.BM_DeleteFile("cmn11");
				BM_cFileManager.BM_DeleteFile("cmn12");
				// The progress stage goes back to -1. The loop assumes both progress arrays hold
				// at least 320 entries.
				MonoSingleton<BM_cAppController>.Instance.iProgressStageNum = -1;
				for(int iInit = 0; iInit < 320; iInit++)
				{
					MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[iInit].iGetStar =0;
					MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsNetStageProgress[iInit].iGetStar =0;
				}
				
				MonoSingleton<BM_cAppController>.Instance.BM_ReleaseFbTexture();
			}
		}
	}
	
	/// <summary>
	/// The friend list is emptied before the query is built. With bLoginAccessToken the token is
	/// added as an access_token=…&amp; prefix; otherwise the prefix is empty.
	/// </summary>
	public  void FbLoadFriends(bool bLoginAccessToken, bool bLogo = false)
	{
		MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Clear();
		string strQuery = string.Empty;
		string strToken = (bLoginAccessToken) ? MonoSingleton<BM_cAppController>.Instance.StrbString("access_token=",
		                                                 MonoSingleton<BM_cAppController>.Instance.sUserInfo.strFaceBookAccessToken,"&") : string.Empty;
		strQuery = MonoSingleton<BM_cAppController>.Instance.StrbString("/me/friends?",
		                                                                strToken,
		                                                			   "fields=id,name,picture.width(128).height(128)");
	}
	
	/// <summary>
	/// Rebuilds lFBFriendList from the JSON array in the response and keeps the server-side
	/// lFbAccountIndex values that were saved earlier in cmn9.
	/// </summary>
	void FriendListDeSerialize(JSONArray jsonArray,bool bLogo = false)
	{
		JSONArray jsonData = jsonArray;
		List<BM_sFriend> lTemp = new List<BM_sFriend>();
		// After BM_cLoadData("cmn9"), the loop copies each loaded entry's account index and player
		// id into lTemp. The list can then be cleared and rebuilt while the old indexes are kept.
		if(BM_cFileManager.BM_ExistFile("cmn9"))
		{
			MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn9");
			for(int i = 0; i < MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count; i++)
			{
				BM_sFriend temp = new BM_sFriend();
				temp.lFbAccountIndex = MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i].lFbAccountIndex;
				temp.strPlayerId = MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i].strPlayerId;
				lTemp.Add(temp);
			}
		}
		MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Clear();
		if(jsonData != null)
		{
			for(int i = 0; i < jsonData.Count; i++)
			{
				BM_sFriend tempFriend = new BM_sFriend();
				tempFriend.strPlayerId = jsonData[i]["id"].Value;
				tempFriend.strFriendName = jsonData[i]["name"].Value;
				
				
				// A silhouette picture leaves strFbTextureUrl empty, so SetFriendTexture gives
				// that friend the base face and downloads nothing.
				JSONClass jsonClassPos = jsonData[i]["picture"]["data"].AsObject;
				if(!jsonClassPos["is_silhouette"].AsBool)
					tempFriend.strFbTextureUrl = jsonClassPos["url"].Value;
				
				tempFriend.bMyAccount = false;
				MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Add(tempFriend);
			}
		}
		
		// Appends the player's own entry with no player id. iFBMaxStageNum is iProgressStageNum +
		// 2, so -1 gives 1 and 4 gives 6.
		MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Add(new BM_sFriend(){strFriendName = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strUserName, bMyAccount = true
			, iFBMaxStageNum = (MonoSingleton<BM_cAppController>.Instance.iProgressStageNum+1)+1, iFbTotalStageStar = MonoSingleton<BM_cAppController>.Instance.sUserInfo.iTotalStageStar});
		// Own-account entries are skipped here because SetFriendTexture with an id only looks for
		// friend entries.
		for(int i = 0; i < MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count; i++)
		{
			if(MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i].bMyAccount)
				continue;
			
			StartCoroutine(SetFriendTexture(MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i].strPlayerId));
		}
		
		// Restores saved account indexes by matching player id. Null or empty ids, such as the
		// player's own entry, are never matched.
		for(int i = 0; i < MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count; i++)
		{
			for(int s = 0; s < lTemp.Count; s++)
			{
				if(MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i].strPlayerId == null
				   || lTemp[s].strPlayerId == null || lTemp[s].strPlayerId.Equals(string.Empty)
				   || MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i].strPlayerId.Equals(string.Empty))
					continue;


				if(MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i].strPlayerId.Equals(lTemp[s].strPlayerId))
				{
					// Only positive saved indexes are copied. Each entry is read, changed and
					// written back so the change reaches the list element.
					if(lTemp[s].lFbAccountIndex > 0)
					{
						BM_sFriend _temp = MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i];
						_temp.lFbAccountIndex = lTemp[s].lFbAccountIndex;
						MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i] = _temp;
					}	
				}				
			}
		}
		
		
		// The merged list is saved back to cmn9 before login continues. On the logo scene (bLogo)
		// BM_ProcessLogin is not called here.
		MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn9", false);
		if(!bLogo)
		{
			MonoSingleton<BM_cAppController>.Instance.BM_ProcessLogin();
		}
	}


	public IEnumerator LoadMyFbAvatarURL()
	{
		
		// Clearing the URL means a later SetFriendTexture(null) falls back to the base face until
		// a new URL is stored.
		MonoSingleton<BM_cAppController>.Instance.sUserInfo.strFbTextureUrl = string.Empty;
		string queryString = string.Empty;
		queryString = 
			MonoSingleton<BM_cAppController>.Instance.StrbString("/me?access_token=",
			                                                     MonoSingleton<BM_cAppController>.Instance.sUserInfo.strFaceBookAccessToken,
			                                                                "&fields=id,name,picture.width(128).height(128)");
		
		
		yield break;
	}


	
	/// <summary>
	/// A null id updates the player's own avatar. Any other id updates the matching friend's avatar
	/// and refreshes the scene UI afterwards.
	/// </summary>
	public IEnumerator SetFriendTexture(string strTempFbid)
	{
		int iFriendIndex = 0;
		if(strTempFbid == null)
		{
			// With no URL the base face is used. A download happens only when no texture is set
			// yet or the current one is still the base face, so a face already downloaded is not
			// fetched again.
			if(string.IsNullOrEmpty(MonoSingleton<BM_cAppController>.Instance.sUserInfo.strFbTextureUrl))
			{
				MonoSingleton<BM_cAppController>.Instance.sUserInfo.texFbUserFace = MonoSingleton<BM_cAppController>.Instance.texUserBaseFace;
				MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.texPvpUserFace = MonoSingleton<BM_cAppController>.Instance.texUserBaseFace;
			}
			else if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.texFbUserFace == null 
			   || MonoSingleton<BM_cAppController>.Instance.sUserInfo.texFbUserFace.name.Equals(MonoSingleton<BM_cAppController>.Instance.texUserBaseFace.name))
			{
				WWW w = new WWW(MonoSingleton<BM_cAppController>.Instance.sUserInfo.strFbTextureUrl);
				while (!w.isDone)
					yield return null;
				// On a download error the existing texture is left unchanged.
				if (w.error == null)
				{
					MonoSingleton<BM_cAppController>.Instance.sUserInfo.texFbUserFace = w.texture;
					MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.texPvpUserFace = w.texture;
				}
			}
			
			// Only the world map shows the own portrait, and index -1 is what RenewUserPortrait
			// receives for it.
			switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
			{
			case "0_World_Map":
				MonoSingleton<BM_cWorldMapController>.Instance.RenewUserPortrait(-1);
				break;
			}
		}
		else
		{
			// Finds the friend by player id and skips own-account entries.
			for(int i = 0; i < MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count; i++)
			{
				if(MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i].bMyAccount)
					continue;

				if(!string.IsNullOrEmpty(MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i].strPlayerId))
				{
					if(MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i].strPlayerId.Equals(strTempFbid))
					{
						iFriendIndex = i;
						break;
					}
				}					
			}
			
			BM_sFriend friend;
			// A friend without a URL gets the base face at once, before the first yield, so this
			// happens inside the StartCoroutine call itself.
			if(string.IsNullOrEmpty(MonoSingleton<BM_cAppController>.Instance.lFBFriendList[iFriendIndex].strFbTextureUrl))
			{
				friend = MonoSingleton<BM_cAppController>.Instance.lFBFriendList[iFriendIndex];
				friend.texFbUserImg = MonoSingleton<BM_cAppController>.Instance.texUserBaseFace;
				MonoSingleton<BM_cAppController>.Instance.lFBFriendList[iFriendIndex] = friend;
			}
			else if(MonoSingleton<BM_cAppController>.Instance.lFBFriendList[iFriendIndex].texFbUserImg == null 
			   || MonoSingleton<BM_cAppController>.Instance.lFBFriendList[iFriendIndex].texFbUserImg.name.Equals(MonoSingleton<BM_cAppController>.Instance.texUserBaseFace.name))
			{
				WWW w = new WWW(MonoSingleton<BM_cAppController>.Instance.lFBFriendList[iFriendIndex].strFbTextureUrl);
				while (!w.isDone)
					yield return null;
				if (w.error == null)
				{
					// The index is looked up again after the download because lFBFriendList may
					// have been cleared or rebuilt while waiting. If the friend is gone, the
					// coroutine ends without writing anything.
					iFriendIndex = -1;
					for(int i = 0; i < MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count; i++)
					{
						if(MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i].bMyAccount)
							continue;

                        if (!string.IsNullOrEmpty(MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i].strPlayerId))
                        {
                            if (MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i].strPlayerId.Equals(strTempFbid))
                            {
                                iFriendIndex = i;
                                break;
                            }
                        }
					}
					
					
					if(iFriendIndex < 0)
						yield break;
					friend = MonoSingleton<BM_cAppController>.Instance.lFBFriendList[iFriendIndex];
					friend.texFbUserImg = w.texture;
					// A download that yields no texture falls back to the base face.
					if(friend.texFbUserImg == null)
					{
						friend.texFbUserImg = MonoSingleton<BM_cAppController>.Instance.texUserBaseFace;
					}
					
					MonoSingleton<BM_cAppController>.Instance.lFBFriendList[iFriendIndex] = friend;
				}
			}
			// Both scenes refresh the friend panel only while it is active and enabled. The world
			// map also renews that friend's portrait by index.
			switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
			{
			case "0_World_Map":
				if(MonoSingleton<BM_cUIController>.Instance.cFriendUI.isActiveAndEnabled)
					MonoSingleton<BM_cUIController>.Instance.cFriendUI.UpdateFriendFace(MonoSingleton<BM_cAppController>.Instance.lFBFriendList[iFriendIndex],2);
					
				MonoSingleton<BM_cWorldMapController>.Instance.RenewUserPortrait(iFriendIndex);
				break;
			case "0_Lobby":
				if(MonoSingleton<BM_cUIController>.Instance.cFriendUI.isActiveAndEnabled)
					MonoSingleton<BM_cUIController>.Instance.cFriendUI.UpdateFriendFace(MonoSingleton<BM_cAppController>.Instance.lFBFriendList[iFriendIndex],2);
				break;
			}
		}
	}


	/// <summary>
	/// Sets the time scale to 0 while the game is hidden and back to 1 when it is shown, which
	/// overwrites any other scale set elsewhere.
	/// </summary>
	void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown)
		{
			// pause the game - we will need to hide
			Time.timeScale = 0;
		}
		else
		{
			// start the game back up - we're getting focus again
			Time.timeScale = 1;
		}
	}
}

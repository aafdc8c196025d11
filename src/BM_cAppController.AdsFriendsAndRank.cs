using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BM_cAppController : MonoSingleton<BM_cAppController>
{
	/// <summary>
	/// The shared default face is skipped, because destroying it would blank every avatar that
	/// falls back to it. It is matched by name.
	/// </summary>
	public void BM_ReleaseFbTexture()
	{
		// 로그인한 본인의 자료 제거.
		if ((sUserInfo.texFbUserFace != null) && (sUserInfo.texFbUserFace.name != texUserBaseFace.name))
		{
			Destroy(sUserInfo.texFbUserFace);
		}

		// 페이스북 친구들 자료 제거.
		for(int i = 0 ; i < lFBFriendList.Count; ++i)
		{
			if( lFBFriendList[i].texFbUserImg != null && lFBFriendList[i].texFbUserImg.name != texUserBaseFace.name )
			{
				Destroy(lFBFriendList[i].texFbUserImg);
			}
		}
	}

	public void BM_ReleasePvpTexture()
	{
		// 대전에서 부른 모든 이미지 삭제
		// 네트웍에서 받은 텍스쳐는... 네트웍 마지막에서만 지우는 걸로.
		for(int i = 1 ; i < 4; ++i)
		{
			if (sPVPUserInfo[i].sPvpData.texPvpUserFace != null && sPVPUserInfo[i].sPvpData.texPvpUserFace.name != texUserBaseFace.name )
			{
				Destroy(sPVPUserInfo[i].sPvpData.texPvpUserFace);
			}
		}
	}

	/// <summary>
	/// Source priority is the Facebook face when logged in, then the PVP face, then the default.
	/// iType 1 writes the ref texture; any other value sets the UITexture.
	/// </summary>
	public void BM_SetMyAvatarImg(int iType, UITexture texFace, ref Texture2D texUserImg)
	{
		if (m_bFacebookLogin && sUserInfo.texFbUserFace != null)
		{
			if (iType == 1)
			{
				texUserImg = sUserInfo.texFbUserFace;
			}
			else
			{
				texFace.mainTexture = sUserInfo.texFbUserFace;
			}
		}
		else if (sUserInfo.sMyPvpData.texPvpUserFace != null)
		{
			if (iType == 1)
			{
				texUserImg = sUserInfo.sMyPvpData.texPvpUserFace;
			}
			else
			{
				texFace.mainTexture = sUserInfo.sMyPvpData.texPvpUserFace;
			}
		}
		else 
		{
			if (iType == 1)
			{
				texUserImg = texUserBaseFace;
			}
			else
			{
				texFace.mainTexture = texUserBaseFace;
			}
		}
	}

	/// <summary>
	/// A new texture, the largest centred square of texSource with the corners outside its circle
	/// made clear, for round portraits. Nothing else holds it, so the caller destroys it.
	/// </summary>
	public Texture2D CircleTexture(Texture2D texSource)
	{
		int iSize = Mathf.Min(texSource.width, texSource.height);
		int iOffX = (texSource.width - iSize) / 2;
		int iOffY = (texSource.height - iSize) / 2;
		float fRadius = iSize * 0.5f;
		Texture2D texCircle = new Texture2D(iSize, iSize);
		for (int y = 0; y < iSize; y++)
		{
			for (int x = 0; x < iSize; x++)
			{
				float fDx = x + 0.5f - fRadius;
				float fDy = y + 0.5f - fRadius;
				if (fDx * fDx + fDy * fDy <= fRadius * fRadius)
					texCircle.SetPixel(x, y, texSource.GetPixel(x + iOffX, y + iOffY));
				else
					texCircle.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0.0f));
			}
		}
		texCircle.Apply();
		return texCircle;
	}

	/// <summary>
	/// Both flags are cleared before each request, so a reply left over from an earlier call cannot
	/// count as this call's answer.
	/// </summary>
	public IEnumerator ChkPVPEnter( int iKind)
	{
		// 서버타임 체크.
		m_bNetCheckServerTime = false;
		BM_cNetwork.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHAR_GET_SERVERTIME_REQ, 0);
		// 대기.
		if (!m_bNetCheckServerTime)
		{
			// 시간 기억.
			DateTime dtWaitTime = DateTime.Now;

			// 해당시간.
			TimeSpan spWaitTime = TimeSpan.Zero;

			// Gives the reply at most 10 seconds and polls once per frame. On timeout the flag
			// stays false and the check after both waits stops entry.
			while(m_bNetCheckServerTime == false)
			{
				// 네트웍 전송 후 지나간 시간과 현재 시간의 차이를 구한다.
				spWaitTime = DateTime.Now - dtWaitTime;

				// 대기 시간이 10초 이상으로 넘어갔을 경우.
				if (spWaitTime.TotalSeconds > 10.0f)	// (Seconds)
				{
					// 웨이팅 탈출.
					break;
				}
				yield return null;
			}
		}

		// pvp 만료 시간 체크.
		m_bNetCheckPvpEndTime = false;
		BM_cNetwork.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_GET_WEEKLY_ENDTIME_REQ, 0);
		// 대기.
		if (!m_bNetCheckPvpEndTime)
		{
			// 시간 기억.
			DateTime dtWaitTime = DateTime.Now;
			
			// 해당시간.
			TimeSpan spWaitTime = TimeSpan.Zero;
			
			while(m_bNetCheckPvpEndTime == false)
			{
				// 네트웍 전송 후 지나간 시간과 현재 시간의 차이를 구한다.
				spWaitTime = DateTime.Now - dtWaitTime;
				
				// 대기 시간이 10초 이상으로 넘어갔을 경우.
				if (spWaitTime.TotalSeconds > 10.0f)	// (Seconds)
				{
					// 웨이팅 탈출.
					break;
				}
				yield return null;
			}
		}

		// If either reply is missing, the player is told and entry stops. For kind 0 in the lobby,
		// bClickBook is reset so the lobby button can be pressed again.
		if (!m_bNetCheckServerTime || !m_bNetCheckPvpEndTime)
		{
			OpenMsgBox(182, 161, null, BM_eMsgboxType.eMSG_OK, null, null, null, false, 1);
			switch (iKind)
			{
				case 0:
					switch(strSceneName)
					{
					case "0_Lobby":
					BM_cSceneController.Instance.bClickBook = false;
					break;
					}
					break;
			}
			yield break;
		}

		// The result comes back through m_iCheckPvpEnter: 1 allows entry and 2 blocks it. 0 means
		// it is still pending, possibly until the status reply arrives.
		StartCoroutine(BM_coCheckEnterPvpLobby());

		// 결과값이 세팅될 때까지 대기시간.
		while(m_iCheckPvpEnter == 0)
		{
			yield return null;
		}
		switch(iKind)
		{
		case 0:
			switch(strSceneName)
			{
			case "0_Lobby":
				GameObject.Find("BookDP_R").GetComponent<BM_cSceneLobby>().BM_CompleteCheckPvp();
				break;
			}
			break;
		case 1:
			switch(strSceneName)
			{
			case "0_World_Map":
				if (FindObjectOfType<BM_cSwitchMode>().isActiveAndEnabled)
				{
					FindObjectOfType<BM_cSwitchMode>().BM_CompleteCheckPvpBackToPvp();
				}
				break;
			}
			break;
		}

		yield break;
	}

	public int BM_CheckAddFriendsStageInfo( int iStageN)
	{
		for(int i = 0 ; i < m_alFriendsStageInfo.Count ; ++i)
		{
			if (m_alFriendsStageInfo[i].iFSICurStageNum == iStageN)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Checks run in order: free play allows entry at once, then a network loss, a stage below 14
	/// or an expired week each block it. Only then is the server asked.
	/// </summary>
	public IEnumerator BM_coCheckEnterPvpLobby()
	{
		// 결과 값.
		m_iCheckPvpEnter = 0;
		
		// 프리 모드
		if (m_bFreePlay)
		{
			m_iCheckPvpEnter = 1;
			yield break;
		}
		
		// 네트웍 체크 후 끊겼으면 무조건
		if (BM_CheckNetworkconnectMsgBox(true))
		{
			m_iCheckPvpEnter = 2;
			yield break;
		}
		
		// 14 스테이지 이상 진행해야 한다.
		if (iProgressStageNum < 14)
		{
			OpenMsgBox(275, 276, null);
			m_iCheckPvpEnter = 2;
			yield break;
		}
		
		if (m_iCheckPvpEnter == 2)
		{
			yield break;
		}
		
		// 네트워크 응답이 없을 경우가 있음.
		// 로컬 차단 추가.
		if (lPvpWeeklyExpiretime < m_lServerTime)
		{
			OpenMsgBox(275, 288, null);
			m_iCheckPvpEnter = 2;
			yield break;
		}
		
		// 여부 체크는 최종 단에 있음.
		BM_cNetwork.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_PVP_STATUS_REQ, 0);
				
		yield break;
	}
	
	/// <summary>
	/// Only these four scenes set a shop. In PVP the dynamic depth is raised so the shop draws on
	/// top.
	/// </summary>
	public void OpenShop(int iIndex)
	{
		BM_cShopUI tmpTgShop = null;
		
		switch(strSceneName)
		{
		case "0_World_Map":
		case "0_Lobby":
			tmpTgShop = BM_cUIController.Instance.cShopUI;
			BM_cUIController.Instance.eCurrentMode = BM_eWindowMode.eSHOP;
			break;
		case "0_PVP":
			// 다이나믹 뎁스는 잠시라도 증가시킨다.
			FindObjectOfType<BM_cUIPVPController>().UIDepth++;
			
			tmpTgShop = FindObjectOfType<BM_cUIPVPController>().cShopUI;
			break;
		case "0_InGame":
			tmpTgShop = BM_cUIController.Instance.cShopUI;
			BM_cUIController.Instance.eCurrentMode = BM_eWindowMode.eSHOP;
			break;
		}
		
		tmpTgShop.iToggledValue = iIndex;
		tmpTgShop.gameObject.SetActive(true);
	}

	/// <summary>
	/// The roulette opens only when uses remain for that ad type and Vungle is enabled. Types other
	/// than 1–3 do nothing.
	/// </summary>
	public void BM_ShowAdv(int iType)
	{
		switch (iType)
		{
			case 1:
				if (sUserInfo.iAdvCount1 < 1)
					return;
				if (m_bEnableVungle)
					cRoulet.gameObject.SetActive(true);
				break;

			case 2:
				if (sUserInfo.iAdvCount2 < 1)
					return;
				if (m_bEnableVungle)
					cRoulet.gameObject.SetActive(true);
				break;

			case 3:
				if (sUserInfo.iAdvCount3 < 1)
					return;
				if (m_bEnableVungle)
					cRoulet.gameObject.SetActive(true);
				break;
		}
	}

	/// <summary>
	/// An ad button was touched (iAdvType 1 to 3 the roulette ads, 4 and 5 the heart ads): once the
	/// pending reply is in, today's ad counts are asked for, and their reply (NetRes_ItemShowAdCnt)
	/// opens the roulette or plays the ad of this type.
	/// </summary>
	public IEnumerator BM_coProcessTouchAdv(int iAdvType)
	{
		while (BM_cNetwork.Instance.bWaitResponse)
			yield return null;
		BM_cNetwork.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eITEM_SHOW_AD_CNT_REQ, iAdvType);
	}

	public IEnumerator BM_coProcessUpdateNetCheck()
	{
		m_bShowUpdateNoti = false;

		// int.Parse throws if m_strVersion is not a whole number. The pop-up appears only when an
		// update is flagged, the server version is higher and the player has not dismissed it.
		if (m_sUpdateNetData.iIsUpdate == 1
			&& int.Parse(m_strVersion) < m_sUpdateNetData.iNetVersion
			)
		{
			if (sUserInfo.sConfigEtc.iCfEtc4 == 0)
			{
				if (!string.IsNullOrEmpty(m_sUpdateNetData.strUpdateUrl))
				{
					if (!m_sUpdateNetData.strUpdateUrl.Equals("0"))
					{
						m_sUpdateNetData.iNotifCurPageStatus = 0;
						m_sUpdateNetData.iNotifActKind = 0;							
						m_bShowUpdateNoti =true;

						m_iWebViewType = 3;
						GameObject webObj = Instantiate( Resources.Load<GameObject>("KakaoPrefabs/WebViewObject_notif")) as GameObject;
						BM_cWebviewObject webview = webObj.GetComponent<BM_cWebviewObject>();

						WWW	w = new WWW ("http://" + m_sUpdateNetData.strUpdateUrl);
						yield return	w;
						if (w.error == null)
						{
							if( webview != null && webview.webviewObject != null )
							{
								webview.WebView_SetNotiImage(w.texture);
							}

						}

						// m_sUpdateNetData.iNotifCurPageStatus is reset to 0 above and set
						// elsewhere when the web view is closed. Without that, this waits forever.
						while(m_sUpdateNetData.iNotifCurPageStatus == 0 )
						{
							yield return null;
						}
											
						// Action kind 1 stores iCfEtc4 = 1, so the update pop-up is not shown
						// again.
						if (m_sUpdateNetData.iNotifActKind == 1)
						{
							sUserInfo.sConfigEtc.iCfEtc4 = 1;
							BM_cSaveData(DAT_SETTINGPREFERENCE2, false);
						}
					}
				}
			}
		}

		BM_cNetwork.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eNOTFI_SELECTNOTIFICATION_REQ, 0, 0,
			() => {
				StartCoroutine(BM_coProcessNotification());
			}
		);
	}

	/// <summary>
	/// Shows up to four notice pages in order, each waiting for the previous one to close. A page
	/// is shown only when the server marks it 2 and it has a URL other than "0".
	/// </summary>
	public IEnumerator BM_coProcessNotification()
	{
		string strUrl = string.Empty;
		int iCheckValue = 0;
		for(int i = 0 ; i < 4 ; ++i)
		{
			switch(i)
			{
				case 0:
					iCheckValue = m_sNotifNetData.iNotifEnablePageNum1;
					break;
				case 1:
					iCheckValue = m_sNotifNetData.iNotifEnablePageNum2;
					break;
				case 2:
					iCheckValue = m_sNotifNetData.iNotifEnablePageNum3;
					break;
				case 3:
					iCheckValue = m_sNotifNetData.iNotifEnablePageNum4;
					break;
			}

			if (iCheckValue == 2)
			{
				switch(i)
				{
					case 0:
						strUrl = m_sNotifNetData.strNotifUrl1;
						break;
					case 1:
						strUrl = m_sNotifNetData.strNotifUrl2;
						break;
					case 2:
						strUrl = m_sNotifNetData.strNotifUrl3;
						break;
					case 3:
						strUrl = m_sNotifNetData.strNotifUrl4;
						break;
				}

				switch(i)
				{
					// Page 1 has no stored dismissal, so it is shown every time it is enabled.
					// Pages 2–4 use iCfEtc1–3.
					case 0:
						iCheckValue = 0;
						break;
					case 1:
						iCheckValue = sUserInfo.sConfigEtc.iCfEtc1;
						break;
					case 2:
						iCheckValue = sUserInfo.sConfigEtc.iCfEtc2;
						break;
					case 3:
						iCheckValue = sUserInfo.sConfigEtc.iCfEtc3;
						break;
				}

				if (iCheckValue == 0)
				{
					if (!string.IsNullOrEmpty(strUrl))
					{
						if(!strUrl.Equals("0"))
						{
							m_sNotifNetData.iNotifCurPageStatus = 0;
							m_sNotifNetData.iNotifActKind = 0;							
								
							// Page 1 uses web view type 1, page 2 type 2, and pages 3–4 type 4.
							if (i == 0)
							{
								m_iWebViewType = 1;
							}
							else
							{
								m_iWebViewType = 2;
							}
							
							if (i >= 2)
							{
								m_iWebViewType = 4;
							}
							
							GameObject webObj = Instantiate( Resources.Load<GameObject>("KakaoPrefabs/WebViewObject_notif")) as GameObject;
							BM_cWebviewObject webview = webObj.GetComponent<BM_cWebviewObject>();
								
							if (i == 0)
							{
								webview.WebView_DisableText();
							}
								
							// Pages 3 and 4 show a local texture instead of downloading an image
							// from their URL.
							if (i >= 2)
							{
								Texture2D texNoti = Resources.Load<Texture2D>("texture/downloadG");
								webview.WebView_SetNotiImage(texNoti);
							}
							else
							{
								
								WWW	w = new WWW ("http://" + strUrl);
								yield return	w;
								if (w.error == null)
								{
									if( webview != null && webview.webviewObject != null )
									{
										webview.WebView_SetNotiImage(w.texture);
									}
								}
							}
							
							// 응답을 기다리기.
							while(m_sNotifNetData.iNotifCurPageStatus == 0 )
							{
								yield return null;
							}
							
							if (m_sNotifNetData.iNotifActKind == 1)
							{
								switch(i)
								{
									case 1:
										sUserInfo.sConfigEtc.iCfEtc1 = 1;
										break;
									case 2:
										sUserInfo.sConfigEtc.iCfEtc2 = 1;
										break;
									case 3:
										sUserInfo.sConfigEtc.iCfEtc3 = 1;
										break;
								}
								BM_cSaveData(DAT_SETTINGPREFERENCE2, false);
							}
								
						}
					}
				}
			}
		}

		// The daily reward request runs only after all pages are handled, and only if it has not
		// already been checked.
		if (!m_bNetCheckDayReward)
		{
			BM_cNetwork.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eMESSAGE_DAY_REQ, 0);
		}
		yield break;
	}
	
	public void BM_CheckNetMsgTakeCnt()
	{
		if (m_bConnectNetwork)
		{
			switch(strSceneName)
			{
			case "0_Lobby":
			case "0_World_Map":
			case "0_PVP":
				BM_cNetwork.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eMESSAGE_SELECT_MESSAGE_CNT_REQ, 0);
				break;
			}
		}
	}


	// 원하는 스트링을 원하는 곳에 포함해서 리턴.
	public string StrbString(params object[] parameters)
	{
		// The one shared builder is cleared and reused, so each call's result must be taken before
		// the next call.
		m_strbString.Remove(0, m_strbString.Length);
		
		for(int i=0, n=parameters.Length; i<n; ++i)
		{
			m_strbString.Append(parameters[i]);
		}
		return m_strbString.ToString();
	}

	public void BM_LinkStoreUrl()
	{
		Application.OpenURL(m_strStoreUrl);
	}


	/// <summary>
	/// When no ad can play, bWaitResponse is cleared so the network does not stay blocked. The
	/// roulette or heart-purchase box is restored before the message is shown.
	/// </summary>
	public void BM_PlayVungleAd()
	{
		if(!VungleAd.Instance.bIsInit || !VungleAd.Instance.bEnableVungleAD)
		{
			BM_cNetwork.Instance.bWaitResponse = false;
			
			switch(VungleAd.Instance.eAdType)
			{
				case VungleAd._eAdType.eROULLET:
					cRoulet.bNotView = true;
					break;
				
				case VungleAd._eAdType.eNORMAL:
					switch(strSceneName)
					{
						case "0_World_Map":
							BM_cUIController.Instance.cHeartBuyBox.bClicked = false;
							StartCoroutine(BM_cUIController.Instance.cHeartBuyBox.WaitAction());
							break;
						case "0_PVP":
							FindObjectOfType<BM_cUIPVPController>().cHeartBuyBoxPVP.bClicked = false;
							StartCoroutine(FindObjectOfType<BM_cUIPVPController>().cHeartBuyBoxPVP.WaitAction());
							break;
					}
					break;
			}
			
			OpenMsgBox(182, 286, null);
		}
		else if( !VungleAd.Instance.IsAdvertAvailable )
		{
			BM_cNetwork.Instance.bWaitResponse = false;
			
			switch(VungleAd.Instance.eAdType)
			{
				case VungleAd._eAdType.eROULLET:
					cRoulet.bNotView = true;
					break;
				
				case VungleAd._eAdType.eNORMAL:
					switch(strSceneName)
					{
						case "0_World_Map":
							BM_cUIController.Instance.cHeartBuyBox.bClicked = false;
							StartCoroutine(BM_cUIController.Instance.cHeartBuyBox.WaitAction());
							break;
						case "0_PVP":
							FindObjectOfType<BM_cUIPVPController>().cHeartBuyBoxPVP.bClicked = false;
							StartCoroutine(FindObjectOfType<BM_cUIPVPController>().cHeartBuyBoxPVP.WaitAction());
							break;
					}
					break;
			}
			
			OpenMsgBox(182, 286, null);
		}
		else
		{
			VungleAd.Instance.PlayAd();
		}
	}



	/// <summary>
	/// The on-screen count is updated only when its scene is loaded and the button is visible. The
	/// value is always saved.
	/// </summary>
	public void BM_SetAdvCount(int iAdvType, int iCount)
	{
		switch(iAdvType)
		{
			case 1:
				sUserInfo.iAdvCount1 = iCount;
				if (m_bEnableVungle)
				{
					switch(strSceneName)
					{
						case "0_Lobby":
							if( BM_cUIController.Instance.goSetOnLobby[1].activeInHierarchy )
							{
								BM_cUIController.Instance.goSetOnLobby[1].transform.GetChild(0).GetChild(1).GetComponent<UILabel>().text = iCount.ToString();
							}
							break;
					}
				}
				break;
			case 2:
				sUserInfo.iAdvCount2 = iCount;
				if (m_bEnableVungle)
				{
					switch(strSceneName)
					{
						case "0_World_Map":
							if( BM_cUIController.Instance.goSetOnWorld[2].activeInHierarchy )
							{
								BM_cUIController.Instance.goSetOnWorld[2].transform.GetChild(0).GetChild(1).GetComponent<UILabel>().text = iCount.ToString();
							}
							break;
					}
				}

				break;
			case 3:
				sUserInfo.iAdvCount3 = iCount;
				if (m_bEnableVungle)
				{
					switch(strSceneName)
					{
						case "0_PVP":
							if( FindObjectOfType<BM_cUIPVPController>().goBtnVungle.activeInHierarchy )
							{
								FindObjectOfType<BM_cUIPVPController>().goBtnVungle.transform.GetChild(0).GetChild(1).GetComponent<UILabel>().text = iCount.ToString();
							}
							break;
					}
				}
				break;
			
			case 4:
				sUserInfo.iAdvCount4 = iCount;
				break;
			case 5:
				sUserInfo.iAdvCount5 = iCount;
				break;
		}
		BM_cSaveData(DAT_USERINFO, false);
	}

	// 현재 설정된 언어에 따른 값 리턴.
	public int BM_GetOsLang()
	{
		// 0 for Korean, 1 for every other language.
		int iReturn = 1;
		switch(Application.systemLanguage)
		{
		 	case SystemLanguage.Korean:
				iReturn = 0;
			 	break;
		 	default:
				 iReturn = 1;
				 break;
		}
		return iReturn;
	}
	
	// 초대 친구 관련 명단.
	// 친구 초대 들어온 사람을 추가한다.
	public void BM_AddRewardInviteFbFriends(string strSendFbFriends)
	{
		if (strSendFbFriends == null)
			return;

		bool bIsNew;
		bool bIsAdd = false;
		// An ID repeated inside the same string is added only once, because the first copy is
		// already in the list when the second is checked. The list is saved only when something
		// new was added.
		string[] strSplitInviteFriends = strSendFbFriends.Split(new char[] { ',' });
		for(int i = 0 ; i < strSplitInviteFriends.Length; ++i)
		{
			bIsNew = true;
			for(int k = 0; k < m_lstrInviteFriends.Count; ++k )
			{
				if (strSplitInviteFriends[i].Equals(m_lstrInviteFriends[k]) )
				{
					bIsNew = false;
					break;
				}
			}

			if (bIsNew)
			{
				m_lstrInviteFriends.Add(strSplitInviteFriends[i]);
				bIsAdd = true;
			}
		}

		if( bIsAdd )
		{
			BM_cSaveData(FB_FRIEND_REWARD_INVITE, false);
		}
	}

	// 현재 로그인한 친구들을 기준으로 초대한 친구의 카운트를 센다.
	// 그 수 만큼 컨트롤을 해준다.
	// 보상 관련
	public void BM_CheckRewardInviteFbFriends()
	{
		// Reloads the saved invite list before counting, so the count reflects stored data.
		m_iCurInviteFriendsCnt = 0;
		BM_cLoadData(FB_FRIEND_REWARD_INVITE);
		
		for(int i = 0; i < lFBFriendList.Count; ++i)
		{
			for(int k = 0; k < m_lstrInviteFriends.Count; ++k )
			{
				if (!string.IsNullOrEmpty(lFBFriendList[i].strPlayerId) )
				{
					// Each friend is counted at most once, because of the break, even if the saved
					// list holds the ID twice.
					if (lFBFriendList[i].strPlayerId.Equals(m_lstrInviteFriends[k]))
					{
						++m_iCurInviteFriendsCnt;
						break;
					}
				}
			}
		}

		// 서버의 저장된 값 가져오기
		BM_cNetwork.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eMESSAGE_REWARD_INVITE_FRIENDS, 0);
	}

	/// <summary>
	/// Maps a reward tier to a slot in m_abInviteFriendsReward and a required number of invited
	/// friends: 5 needs 1, 12 needs 3, 25 needs 8, 40 needs 15. Any other value returns false. True
	/// means that tier has not been claimed and enough friends are counted.
	/// </summary>
	public bool BM_CheckGetRewardInviteFriends(int iType)
	{
		int iBoolCheckId = 0;
		int iNetVal = 0;

		switch(iType)
		{
			case 5:
				iBoolCheckId = 0;
				break;
			case 12:
				iBoolCheckId = 1;
				break;
			case 25:
				iBoolCheckId = 2;
				break;
			case 40:
				iBoolCheckId = 3;
				break;
			default:
				return false;
		}
		
		switch(iType)
		{
			case 5:
				iNetVal = 1;
				break;
			case 12:
				iNetVal = 3;
				break;
			case 25:
				iNetVal = 8;
				break;
			case 40:
				iNetVal = 15;
				break;
			default:
				return false;
		}

		if (!m_abInviteFriendsReward[iBoolCheckId])
		{
			if (m_iCurInviteFriendsCnt >= iNetVal)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Sends friend IDs in batches of at most 10 and resumes from m_iNetMaxAccountIdx on the next
	/// call. -1 means all friends were sent, and the next call saves the result and sets
	/// m_bSetFriendMaxStageNum. For example, with 23 friends and none marked as the player's own
	/// account, calls send indexes 0–9, 10–19 and 20–22. After the third call the index reaches 23
	/// and is set to -1.
	/// </summary>
	public void MB_NetGetFbFriendsStageNum()
	{
		// 1인 기준. 20명이 최대.
		// 계정을 10 개를 넘길 수 있음.
		// -1 은 마지막까지 간 상태.
		if (m_iNetMaxAccountIdx == -1)
		{
			// 보상 여부 체크 저장하기.
			BM_cSaveData(FB_FRIEND_MAX_STAGE, false);

			m_bSetFriendMaxStageNum = true;
			return;
		}

		// 보낼 계정 수 저장하기.
		int tmpCnt = 0;
		int tmpAccoountIdx = m_iNetMaxAccountIdx;
		
		// 10개를 꽉 채우지 못할 경우를 고려.
		for( int i = 0 ; i < 10 ; ++i )
		{
			// Clears all 10 slots so a short last batch does not resend IDs left from the previous
			// one.
			m_alNetAccountIdx[i] = 0;
		}

		for(int i = tmpAccoountIdx; i < lFBFriendList.Count; ++i )
		{
			if( i >= lFBFriendList.Count )
			{
				m_iNetMaxAccountIdx = -1;
				break;
			}
			// 본인은 게임을 안다니까 패스한다.
			if( !lFBFriendList[i].bMyAccount )
			{
				// long.Parse throws if strPlayerId is not numeric.
				m_alNetAccountIdx[tmpCnt++] = long.Parse(lFBFriendList[i].strPlayerId);
			}

			// 다음에 저장될 인덱스를 넣는다.
			m_iNetMaxAccountIdx = (i + 1);
	
			// 열 명이 되면 패킷 보냄.
			if( tmpCnt > 9 )
			{
				break;
			}
		}

		// 다 처리됐을 경우.
		if( m_iNetMaxAccountIdx >= lFBFriendList.Count )
		{
			m_iNetMaxAccountIdx = -1;
		}

		// 네트웍 통신 시작.
		if( tmpCnt > 0 )
		{
			BM_cNetwork.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eACCOUNT_NEW_FBSEARCH_STAGE_REQ, 0);
		}
		else
		{
			// 친구게 없을 경우 바로 true 전환.
			m_bSetFriendMaxStageNum = true;
		}
	}

	/// <summary>
	/// Asks the server for the account indexes of the next ten friends from m_iNetMaxAccountIdx
	/// (the reply, NetRes_FBSearchTen, fills them in place and calls this again). When the list is
	/// done m_bSetFriendAccountidx is set, and on the login path (type 0) the friends' highest
	/// stages are fetched next.
	/// </summary>
	public void BM_NetGetFriendAccountidx()
	{
		int iStart = m_iNetMaxAccountIdx;
		if (iStart < 0 || iStart >= lFBFriendList.Count)
		{
			m_bSetFriendAccountidx = true;
			if (m_iSetFriendAccountidxType == 0)
			{
				m_iNetMaxAccountIdx = 0;
				MB_NetGetFbFriendsStageNum();
			}
			return;
		}

		// Slot i is the friend at iStart + i, the same order the reply is read back in.
		for (int i = 0; i < MAX_NET_ACCOUNTIDX_CNT; i++)
		{
			m_alNetAccountIdx[i] = 0;
			if (iStart + i < lFBFriendList.Count)
				m_alNetAccountIdx[i] = long.Parse(lFBFriendList[iStart + i].strPlayerId);
		}
		BM_cNetwork.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eACCOUNT_FBSEARCH10_REQ, iStart);
	}

	/// <summary>
	/// Fetches the friends' data once the user info is in: their account indexes, then their
	/// highest stages. It runs once until m_bBM_NetSetDataFriend is cleared (scene change,
	/// re-login).
	/// </summary>
	public void BM_NetSetDataFriend()
	{
		if (m_bBM_NetSetDataFriend)
			return;
		m_bBM_NetSetDataFriend = true;

		m_bSetFriendAccountidx = false;
		m_bSetFriendMaxStageNum = false;
		m_iSetFriendAccountidxType = 0;
		m_iNetMaxAccountIdx = 0;
		BM_NetGetFriendAccountidx();
	}


	public int BM_GetRandomCharImgIdx()
	{
		int iReturn = 0;

		// Retries until it gets a value from 0 to 31 that is not MAX_EFF_UI_CNT. If all 998 tries
		// fail, it returns 0.
		for(int iCnt = 1; iCnt < 999; ++iCnt)
		{
			int iRand = UnityEngine.Random.Range(0, 50);
			if (iRand == MAX_EFF_UI_CNT || iRand > 31 )
			{
				continue;
			}
			
			iReturn = iRand;
			break;
		}
		return iReturn;
	}

	/// <summary>
	/// Position in the character bag of the character with this unique id, or -1.
	/// </summary>
	public int BM_GetCharBagIdxFMeruid(long lMeruid)
	{
		for (int i = 0; i < sUserInfo.lCharBag.Count; i++)
		{
			if (sUserInfo.lCharBag[i].lmeruid == lMeruid)
				return i;
		}
		return -1;
	}

	public string BM_GetKakaoNoName()
	{
		// The upper bound is exclusive for ints, so the suffix runs from 11111 to 99998.
		return StrbString("익명", UnityEngine.Random.Range(11111, 99999) );
	}

	public void BM_SetAgreeUserInfo(int iKind)
	{
	}

	/// <summary>
	/// Without a connection, the version check is marked as done at once so the logo step can
	/// continue.
	/// </summary>
	public void BM_NetCheckVersion()
	{
		if (m_bConnectNetwork)
		{
			BM_cNetwork.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHKBIT_NETSTART_REQ, 0);
		}
		else
		{
			m_bLogoCheckVer = true;
		}
	}


	public void BM_GoIngameFPVPLobby(bool bAgain)
	{
		// A replay goes straight to loading without fetching event data again.
		if(bAgain)
		{
			BM_cSceneController.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eINGAME, true);
			return;
		}

		// 일단 이벤트 정보 받아온다.
		BM_cNetwork.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eEVENT_PVP_FREEHEART_REQ, 0, 0, () =>
		{
			// 프리 하트 이벤트 득인경우 빈칸 건 하트
			// 하트 이벤트 체크 값.
			if (BM_cAppController.Instance.m_sEventData.iIsActiveCurEvent == 0)
			{
				BM_SetUserBlueHeart(false, 1, 0);
			}
			
			BM_cSceneController.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eINGAME, true);
		});
	}

	/// <summary>
	/// Index in m_asPVPManager of the map for PVP round iClearCnt: the server's (1-based) map
	/// numbers in m_aiPVPMapIdx, taken in turn.
	/// </summary>
	public int BM_SettingPVPStage(int iClearCnt)
	{
		int iMapIdx = m_aiPVPMapIdx[iClearCnt % PVP_MAPCOUNT] - 1;
		return Mathf.Clamp(iMapIdx, 0, MAX_PVP_STAGE - 1);
	}

	/// <summary>
	/// Test play without a bag: fills the bag up to iCharCnt characters (kinds 0, 1, ... at the
	/// starting rank 3) and puts the first in deck slot 0.
	/// </summary>
	public void BM_TestSettingBagChar(int iCharCnt)
	{
		for (int i = sUserInfo.lCharBag.Count; i < iCharCnt; i++)
		{
			BM_cCharacter.Instance.BM_AddCharacter(i, 3);
		}
		sUserInfo.alCharBagIndex[0] = 0;
	}

	////////////////////////////////////////////////// Rank
	/// <summary>
	/// m_RankExp[i] is the total PVP rank points at which step i + 1 starts (step 1 at 0); each
	/// step costs 10 points more than the one before, 50 for the first.
	/// </summary>
	public void BM_InitRankExp()
	{
		m_RankExp = new int[MAX_RANK_STEP];
		m_RankExp[0] = 0;
		for (int i = 1; i < MAX_RANK_STEP; i++)
		{
			m_RankExp[i] = m_RankExp[i - 1] + 50 + (i - 1) * 10;
		}
	}

	/// <summary>
	/// Rank step (1 to MAX_RANK_STEP) reached with iRankScore points.
	/// </summary>
	public int BM_GetRankStepFRankScore(int iRankScore)
	{
		int iStep = 1;
		while (iStep < MAX_RANK_STEP && iRankScore >= m_RankExp[iStep])
		{
			iStep++;
		}
		return iStep;
	}

	/// <summary>
	/// Points inside the current step (bMax false) or the points the whole step takes (bMax true);
	/// their ratio fills the rank gauge. The top step counts as full.
	/// </summary>
	public int BM_GetRankLvUpExp(int iRankScore, bool bMax)
	{
		int iStep = BM_GetRankStepFRankScore(iRankScore);
		if (iStep >= MAX_RANK_STEP)
			return m_RankExp[MAX_RANK_STEP - 1] - m_RankExp[MAX_RANK_STEP - 2];
		if (bMax)
			return m_RankExp[iStep] - m_RankExp[iStep - 1];
		return iRankScore - m_RankExp[iStep - 1];
	}

	/// <summary>
	/// Shows the medal of rank step iStep on goMedal: one medal per ten steps
	/// ("UI_PVP_Medal_01" for steps 1 to 10), with the step in its label when it has one.
	/// </summary>
	public void BM_SetRankGrade(GameObject goMedal, int iStep)
	{
		UISprite sprMedal = goMedal.GetComponent<UISprite>();
		if (sprMedal != null)
			sprMedal.spriteName = StrbString("UI_PVP_Medal_", ((iStep - 1) / 10 + 1).ToString("D2"));
		UILabel lbStep = goMedal.GetComponentInChildren<UILabel>(true);
		if (lbStep != null)
			lbStep.text = iStep.ToString();
	}

	/// <summary>
	/// The player's medal beside the avatar, from the rank points; the medal and its label are
	/// hidden until this shows them.
	/// </summary>
	public void BM_AvatarRankGrade(GameObject goMedal, int iRankScore)
	{
		BM_SetRankGrade(goMedal, BM_GetRankStepFRankScore(iRankScore));
		UISprite sprMedal = goMedal.GetComponent<UISprite>();
		if (sprMedal != null)
			sprMedal.enabled = true;
		UILabel lbStep = goMedal.GetComponentInChildren<UILabel>(true);
		if (lbStep != null)
			lbStep.enabled = true;
	}
	
	public void CreateGameRankView()
	{
		// A second view is not opened while the open or close animation plays or while removal is
		// pending.
		if (cGameRankview != null)
		{
			if (cGameRankview.cAnimation.isPlaying || IsInvoking("InvoRemoveRankview"))
			{
				return;
			}
		}

		GameObject Obj = (GameObject)Instantiate(Resources.Load<GameObject>("prefab/UI_RankViewObject"));
		cGameRankview = Obj.GetComponent<BM_cGameRankView>();
		
		cGameRankview.cAnimation.Play(cGameRankview.aclWndOpen.name);
		iRankViewType = 1;

		cGameRankview.bTouchMainTab = false;
		cGameRankview.SetMainTab(0);
	}

	public void DestroyGameRankView()
	{
		if (cGameRankview.cAnimation.isPlaying || IsInvoking("InvoRemoveRankview"))
		{
			return;
		}
		
		switch(strSceneName)
		{
		case "0_World_Map":
		case "0_Lobby":
			BM_cUIController.Instance.goModalBG.GetComponent<TweenAlpha>().PlayReverse();
			EventDelegate.Add( BM_cUIController.Instance.goModalBG.GetComponent<TweenAlpha>().onFinished, () =>
			                  {
				                BM_cUIController.Instance.goModalBG.SetActive(false);
			                  }, true );
			break;
		case "0_PVP":
			break;
		}
		
		cGameRankview.cAnimation.Play(cGameRankview.aclWndClose.name);
		// Removal waits for the close clip's length plus 0.1 seconds so the animation can finish
		// first.
		Invoke("InvoRemoveRankview", cGameRankview.aclWndClose.length + 0.1f);
	}
	
	private void InvoRemoveRankview()
	{
		iRankViewType = 0;

		Destroy(cGameRankview.gameObject);
		cGameRankview = null;
	}

	public void BM_StageClearNetErrorPopup()
	{
	}
}

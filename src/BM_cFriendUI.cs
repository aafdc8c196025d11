/*
 * Drives the friend popup, which has a ranked friend list tab and an invite-reward tab that NGUI
 * toggles switch between. Opening the window reads the controller's Facebook login flag to choose
 * which buttons and scrollbar show. CreateItem then rebuilds the reusable grid from the
 * controller's friend list, sorted by stage. The reward tab checks four invite thresholds and
 * keeps one animation flag per reward slot in ar_bPlayRewardAni. It starts a looping sprite effect
 * for each flag that is set, and clearing a flag on tab change, close or claim ends that loop.
 * Heart requests and reward claims go through BM_cNetwork, and their callbacks then update the
 * grid cell or the reward button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BM_cFriendUI : BM_cUIBase
{
	/// <summary>
	/// One flag per entry of ar_goInviteReward; while a flag is true, SetRewardEFf keeps animating
	/// that index. NonSerialized keeps it out of Unity serialization, so it is only built at
	/// runtime.
	/// </summary>
	[NonSerialized]
	public bool[] ar_bPlayRewardAni;
	private GameObject goFacebookLoginBtn;
	private GameObject goInviteBtn;
	private GameObject goAllReqBtn;
	public GameObject[] ar_goInviteReward;
	public Transform trFriendList;
	public Transform trFriendInviteList;
	public Transform trFriendInviteResult;
	public UIReuseGrid cItemGridFriendUI;
	private UILabel lbMyRank;
	private UILabel lbMyStage;
	private UILabel lbFbLoginDesc;
	private UILabel lbMyName;
	private UITexture texMyFace;
	private UIScrollBar cScrollbar;
	public UIToggle cToggleFriendList;
	public UIToggle cToggleFriendInvite;
	public UIToggle cToggleFriendInviteResult;
	/// <summary>
	/// Caches child widgets by fixed hierarchy paths; if one of these children is renamed,
	/// FindChild returns null and the chained GetComponent call throws. The invite-result toggle
	/// takes over the invite toggle's position, and the invite toggle and its list are hidden,
	/// leaving the list and invite-result tabs.
	/// </summary>
	private void Awake()
	{
		this.aclWndOpen = Resources.Load<AnimationClip>("AnimationClip/bottom_open");
		this.aclWndClose = Resources.Load<AnimationClip>("AnimationClip/bottom_closed");
		this.cItemGridFriendUI = this.trFriendList.FindChild("DraggablePanel/ScrollView/Grid").GetComponent<UIReuseGrid>();
		this.lbMyRank = this.trFriendList.FindChild("UserInfo_Slot/lbRank").GetComponent<UILabel>();
		this.lbMyStage = this.trFriendList.FindChild("UserInfo_Slot/lbStage").GetComponent<UILabel>();
		this.lbMyName = this.trFriendList.FindChild("UserInfo_Slot/lbName").GetComponent<UILabel>();
		this.texMyFace = this.trFriendList.FindChild("UserInfo_Slot/User_Portrait_Image").GetComponent<UITexture>();
		this.cScrollbar = this.cItemGridFriendUI.transform.parent.parent.FindChild("ScrollBar").GetComponent<UIScrollBar>();
		this.goFacebookLoginBtn = this.trFriendList.FindChild("FacebookBtnPanel/Button_Facebook").gameObject;
		this.lbFbLoginDesc = base.transform.FindChild("Popup_BG/lbFbLoginDesc").GetComponent<UILabel>();
		this.goInviteBtn = this.trFriendInviteResult.FindChild("Button_InviteFriends").gameObject;
		this.goAllReqBtn = this.trFriendList.FindChild("Button_HeartSendAll").gameObject;
		this.lbFbLoginDesc.text = MonoSingleton<BM_cAppController>.Instance.sLanguage[10][282].strOutString;
		// Sized from the inspector-assigned reward objects, so the index loops below use
		// ar_goInviteReward.Length as their bound.
		this.ar_bPlayRewardAni = new bool[this.ar_goInviteReward.Length];
		this.InitRewardSetting();
		this.cToggleFriendInviteResult.transform.localPosition = this.cToggleFriendInvite.transform.localPosition;
		this.cToggleFriendInviteResult.transform.GetChild(0).GetComponent<UISprite>().spriteName = "Button_InviteFriends_Text_1";
		this.cToggleFriendInviteResult.transform.GetChild(1).GetChild(0).GetComponent<UISprite>().spriteName = "Button_InviteFriends_Text_1";
		this.cToggleFriendInvite.gameObject.SetActive(false);
		this.trFriendInviteList.gameObject.SetActive(false);
	}
	public override void OnEnable()
	{
		base.OnEnable();
	}
	/// <summary>
	/// Clearing the flags makes each running SetRewardEFf loop exit at its next 0.2 s wake-up and
	/// hide its particle sprite.
	/// </summary>
	private void InitRewardSetting()
	{
		for (int i = 0; i < this.ar_goInviteReward.Length; i++)
		{
			this.ar_bPlayRewardAni[i] = false;
		}
	}
	public override System.Collections.IEnumerator BM_OpenWndAction()
	{
		// Selects the list tab, then waits one frame before reading the login flag and laying out
		// the buttons.
		this.cToggleFriendList.value = true;
		yield return null;
		this.goFacebookLoginBtn.SetActive(!MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin);
		this.lbFbLoginDesc.enabled = !MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin;
		this.goInviteBtn.SetActive(MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin);
		this.goAllReqBtn.SetActive(MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin);
		// Not logged in: the Facebook button shows its diamond badge only while bFirstFbLogin is
		// set, and scale zero hides the badge without deactivating it. The scrollbar is detached
		// and its panel disabled.
		if (!MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin)
		{
			if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bFirstFbLogin)
			{
				this.goFacebookLoginBtn.transform.FindChild("UI_Logo_Button_FacebookDiamond").localScale = Vector3.one;
				this.goFacebookLoginBtn.transform.FindChild("UI_Logo_Button_FacebookDiamond/lbDiamond_Count").GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]
				{
					"+",
					10
				});
			}
			else
			{
				this.goFacebookLoginBtn.transform.FindChild("UI_Logo_Button_FacebookDiamond").localScale = Vector3.zero;
			}
			this.cItemGridFriendUI.m_ReuseScrollView.verticalScrollBar = null;
			this.cScrollbar.GetComponent<UIPanel>().enabled = false;
		}
		else if (MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count > 1)
		{
			this.cItemGridFriendUI.m_ReuseScrollView.verticalScrollBar = this.cScrollbar;
			this.cScrollbar.GetComponent<UIPanel>().enabled = true;
		}
		else
		{
			this.cItemGridFriendUI.m_ReuseScrollView.verticalScrollBar = null;
			this.cScrollbar.GetComponent<UIPanel>().enabled = false;
		}
		// The grid is rebuilt before the base open animation runs, so the rows are in place as the
		// window appears.
		this.CreateItem();
		yield return base.StartCoroutine(base.BM_OpenWndAction());
		yield break;
	}
	/// <summary>
	/// Handler for the invite-result toggle, acting only when it turns on. Korean uses different x
	/// positions for the two text pieces, and every other language shares one layout.
	/// </summary>
	public void MoveToggleInviteResult()
	{
		if (!this.cToggleFriendInviteResult.value)
		{
			return;
		}
		BM_eLocalizeType eLanguage = MonoSingleton<BM_cAppController>.Instance.eLanguage;
		if (eLanguage != BM_eLocalizeType.eKOR)
		{
			this.trFriendInviteResult.transform.FindChild("UI_Button_GameStart/UI_InviteFriends_3_Text").localPosition = new Vector3(97f, 4f, 0f);
			this.trFriendInviteResult.transform.FindChild("UI_Button_GameStart/UI_InviteFriends_2_Text").localPosition = new Vector3(-75f, 4f, 0f);
		}
		else
		{
			this.trFriendInviteResult.transform.FindChild("UI_Button_GameStart/UI_InviteFriends_3_Text").localPosition = new Vector3(121f, 4f, 0f);
			this.trFriendInviteResult.transform.FindChild("UI_Button_GameStart/UI_InviteFriends_2_Text").localPosition = new Vector3(-62f, 4f, 0f);
		}
		base.StartCoroutine(this.BM_coRewardSetting());
	}
	/// <summary>
	/// Maps slot indexes 0–3 to thresholds 5, 12, 25 and 40, and sets each slot's flag from
	/// BM_CheckGetRewardInviteFriends for its threshold. For example, if the check passes for 5 and
	/// 12 only, the flags become true, true, false, false, and effects start for slots 0 and 1. A
	/// slot past index 3 reuses the previous threshold because iTemp keeps its last value.
	/// </summary>
	private System.Collections.IEnumerator BM_coRewardSetting()
	{
		this.ar_bPlayRewardAni = new bool[this.ar_goInviteReward.Length];
		int iTemp = 0;
		for (int i = 0; i < this.ar_goInviteReward.Length; i++)
		{
			switch (i)
			{
				case 0:
				{
					iTemp = 5;
					break;
				}
				case 1:
				{
					iTemp = 12;
					break;
				}
				case 2:
				{
					iTemp = 25;
					break;
				}
				case 3:
				{
					iTemp = 40;
					break;
				}
			}
			if (MonoSingleton<BM_cAppController>.Instance.BM_CheckGetRewardInviteFriends(iTemp))
			{
				this.ar_bPlayRewardAni[i] = true;
			}
			else
			{
				this.ar_bPlayRewardAni[i] = false;
			}
		}
		// Shows the controller's current invite count in the result tab.
		UILabel lbCurInviteCnt = this.trFriendInviteResult.FindChild("UI_Button_GameStart/lbCurInvitePeople").GetComponent<UILabel>();
		lbCurInviteCnt.text = MonoSingleton<BM_cAppController>.Instance.m_iCurInviteFriendsCnt.ToString();
		// Starts one coroutine per slot; a coroutine whose flag is false returns at once.
		for (int i = 0; i < this.ar_goInviteReward.Length; i++)
		{
			base.StartCoroutine(this.SetRewardEFf(i));
		}
		yield break;
	}
	/// <summary>
	/// Handler for the list toggle: when it turns on, it stops the reward effects and shows the
	/// send-all button only while logged in.
	/// </summary>
	public void MoveToggleList()
	{
		if (!this.cToggleFriendList.value)
		{
			return;
		}
		this.InitRewardSetting();
		this.goAllReqBtn.SetActive(MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin);
	}
	public System.Collections.IEnumerator BM_NoinstallCheckList()
	{
		yield break;
	}
	/// <summary>
	/// Handler for the invite toggle: when it turns on, it only stops the reward effects.
	/// </summary>
	public void MoveToggleInviteList()
	{
		if (!this.cToggleFriendInvite.value)
		{
			return;
		}
		this.InitRewardSetting();
	}
	/// <summary>
	/// Cycles the slot's RewardParticle sprite through names ending 1, 2, 3, 1, … every 0.2 s. It
	/// reads the flag from the current array on each pass, so any code that clears the flag stops
	/// the loop and hides the sprite.
	/// </summary>
	public System.Collections.IEnumerator SetRewardEFf(int iIndex)
	{
		if (!this.ar_bPlayRewardAni[iIndex])
		{
			yield break;
		}
		UISprite sprite = this.ar_goInviteReward[iIndex].transform.FindChild("RewardParticle").GetComponent<UISprite>();
		sprite.enabled = true;
		int iEffCnt = 1;
		while (this.ar_bPlayRewardAni[iIndex])
		{
			if (iEffCnt > 3)
			{
				iEffCnt = 1;
			}
			sprite.spriteName = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]
			{
				"UI_Collection_Eff_0",
				iEffCnt
			});
			iEffCnt++;
			yield return new WaitForSeconds(0.2f);
		}
		sprite.enabled = false;
		yield break;
	}
	/// <summary>
	/// Sets all four reward buttons to white. Each button is looked up from the UI controller's
	/// root, and its parent inside FriendInviteResult is named after the threshold number.
	/// </summary>
	public void EnableInviteBtn()
	{
		string strCurInviteAC = "5";
		for (int iIndex = 0; iIndex < 4; iIndex++)
		{
			switch (iIndex)
			{
				case 0:
				{
					strCurInviteAC = "5";
					break;
				}
				case 1:
				{
					strCurInviteAC = "12";
					break;
				}
				case 2:
				{
					strCurInviteAC = "25";
					break;
				}
				case 3:
				{
					strCurInviteAC = "40";
					break;
				}
			}
			MonoSingleton<BM_cUIController>.Instance.transform.FindChild(MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]
			{
				"Popup/Popup_Friend/Popup_BG/FriendInviteResult/",
				strCurInviteAC,
				"/UI_Button_Nessage"
			})).GetComponent<UISprite>().color = Color.white;
		}
	}
	/// <summary>
	/// Greys one slot's button and clears its effect flag; indexes outside 0–3 are ignored. For
	/// example, index 2 greys FriendInviteResult/25/UI_Button_Nessage.
	/// </summary>
	public void DisableInviteBtn(int iIndex)
	{
		if (iIndex < 0 || iIndex > 3)
		{
			return;
		}
		this.ar_bPlayRewardAni[iIndex] = false;
		string strCurInviteAC = "5";
		switch (iIndex)
		{
			case 0:
			{
				strCurInviteAC = "5";
				break;
			}
			case 1:
			{
				strCurInviteAC = "12";
				break;
			}
			case 2:
			{
				strCurInviteAC = "25";
				break;
			}
			case 3:
			{
				strCurInviteAC = "40";
				break;
			}
		}
		MonoSingleton<BM_cUIController>.Instance.transform.FindChild(MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]
		{
			"Popup/Popup_Friend/Popup_BG/FriendInviteResult/",
			strCurInviteAC,
			"/UI_Button_Nessage"
		})).GetComponent<UISprite>().color = Color.gray;
	}
	/// <summary>
	/// Click handler for a reward button. The button object's name must parse to 5, 12, 25 or 40,
	/// and any other name does nothing. The claim is sent only when the network check does not stop
	/// it and BM_CheckGetRewardInviteFriends allows that threshold.
	/// </summary>
	public void SendAskInviteReward(GameObject go)
	{
		int iIdx = -1;
		if (int.TryParse(go.name, out iIdx))
		{
			switch (iIdx)
			{
				case 5:
				case 12:
				case 25:
				case 40:
				{
					MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);
					if (MonoSingleton<BM_cAppController>.Instance.BM_CheckNetworkconnectMsgBox(true))
					{
						return;
					}
					if (MonoSingleton<BM_cAppController>.Instance.BM_CheckGetRewardInviteFriends(iIdx))
					{
						MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eMESSAGE_REWARD_INVITE_FRIENDS, iIdx, 0, delegate
						{
							// On the server reply, the threshold is mapped back to its slot (for
							// example 25 becomes 2), so that slot's effect stops and its button
							// greys.
							int iTempIdx = 0;
							switch (iIdx)
							{
								case 5:
								{
									iTempIdx = 0;
									break;
								}
								case 12:
								{
									iTempIdx = 1;
									break;
								}
								case 25:
								{
									iTempIdx = 2;
									break;
								}
								case 40:
								{
									iTempIdx = 3;
									break;
								}
							}
							this.ar_bPlayRewardAni[iTempIdx] = false;
							this.DisableInviteBtn(iTempIdx);
						}, null, null, 0L, 0L, 0, 0L, null);
					}
					break;
				}
			}
		}
	}
	/// <summary>
	/// Finds the first grid item whose name equals the friend's name and copies one field chosen by
	/// iType: 1 is stage, 2 is face texture, 3 is account index. It then redraws that cell, and any
	/// other iType only redraws. If no item matches, the grid is left unchanged.
	/// </summary>
	public void UpdateFriendFace(BM_sFriend friend, int iType)
	{
		if (this.cItemGridFriendUI == null)
		{
			return;
		}
		int iIdx = -1;
		for (int i = 0; i < this.cItemGridFriendUI.m_listData.Count; i++)
		{
			if ((this.cItemGridFriendUI.m_listData[i] as BM_cFriendItem).strFriendUserName.Equals(friend.strFriendName))
			{
				iIdx = i;
				break;
			}
		}
		if (iIdx == -1)
		{
			return;
		}
		BM_cFriendItem findItem = this.cItemGridFriendUI.m_listData[iIdx] as BM_cFriendItem;
		switch (iType)
		{
			case 1:
			{
				findItem.iMaxStageNum = friend.iFBMaxStageNum;
				break;
			}
			case 2:
			{
				findItem.texUserFace = friend.texFbUserImg;
				break;
			}
			case 3:
			{
				findItem.lFriendAccount = friend.lFbAccountIndex;
				break;
			}
		}
		this.cItemGridFriendUI.UpdateCellData(iIdx, findItem);
	}
	/// <summary>
	/// Clears the grid and installs an instantiation factory that returns null when no prefab is
	/// set.
	/// </summary>
	public void CreateItem()
	{
		this.cItemGridFriendUI.ClearItem(true);
		this.cItemGridFriendUI.InitData(delegate
		{
			if (this.cItemGridFriendUI.m_ScrollViewPrefab == null)
			{
				return null;
			}
			GameObject resultObject = UnityEngine.Object.Instantiate<GameObject>(this.cItemGridFriendUI.m_ScrollViewPrefab);
			return resultObject;
		});
		if (MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin)
		{
			// The user's own entry gets stage iProgressStageNum + 2, so progress 7 stores 9. The
			// scan stops at the first friend whose account index is not positive, after requesting
			// account indices from the server once.
			int iIndex = 0;
			for (iIndex = 0; iIndex < MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count; iIndex++)
			{
				if (MonoSingleton<BM_cAppController>.Instance.lFBFriendList[iIndex].bMyAccount)
				{
					BM_sFriend findItem = MonoSingleton<BM_cAppController>.Instance.lFBFriendList[iIndex];
					findItem.iFBMaxStageNum = MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 1 + 1;
					MonoSingleton<BM_cAppController>.Instance.lFBFriendList[iIndex] = findItem;
				}
				else
				{
					if (MonoSingleton<BM_cAppController>.Instance.lFBFriendList[iIndex].lFbAccountIndex <= 0L)
					{
						MonoSingleton<BM_cAppController>.Instance.m_iSetFriendAccountidxType = 1;
						MonoSingleton<BM_cAppController>.Instance.m_iNetMaxAccountIdx = 0;
						MonoSingleton<BM_cAppController>.Instance.BM_NetGetFriendAccountidx();
						break;
					}
				}
			}
			MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn10");
			MonoSingleton<BM_cAppController>.Instance.m_alStageFriends.Clear();
			// Sorts by highest stage first, breaking ties by total stars ascending. Rank is list
			// position plus one. The own entry fills the header labels instead of a grid row, so
			// grid ranks skip it; with the own entry third, the rows are ranked 1, 2, 4, and so
			// on.
			MonoSingleton<BM_cAppController>.Instance.m_alStageFriends = (from friend in MonoSingleton<BM_cAppController>.Instance.lFBFriendList
			orderby friend.iFBMaxStageNum descending, friend.iFbTotalStageStar
			select friend).ToList<BM_sFriend>();
			for (int iCount = 0; iCount < MonoSingleton<BM_cAppController>.Instance.m_alStageFriends.Count; iCount++)
			{
				if (MonoSingleton<BM_cAppController>.Instance.m_alStageFriends[iCount].bMyAccount)
				{
					this.lbMyRank.text = (iCount + 1).ToString();
					this.lbMyStage.text = (MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 1).ToString();
					this.lbMyName.text = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strUserName;
					string strMyName = MonoSingleton<BM_cAppController>.Instance.sLanguage[5][0].strOutString;
					if (strMyName.Contains("#09"))
					{
						strMyName = strMyName.Replace("#09", string.Empty);
					}
					MonoSingleton<BM_cAppController>.Instance.BM_SetMyAvatarImg(0, this.texMyFace, ref MonoSingleton<BM_cAppController>.Instance.Temptex);
				}
				else
				{
					BM_cFriendItem newItem = new BM_cFriendItem();
					newItem.Index = iCount;
					newItem.strFriendUserName = MonoSingleton<BM_cAppController>.Instance.m_alStageFriends[iCount].strFriendName;
					newItem.texUserFace = MonoSingleton<BM_cAppController>.Instance.m_alStageFriends[iCount].texFbUserImg;
					newItem.iMaxStageNum = MonoSingleton<BM_cAppController>.Instance.m_alStageFriends[iCount].iFBMaxStageNum;
					newItem.iFriendRank = iCount + 1;
					newItem.lFriendAccount = MonoSingleton<BM_cAppController>.Instance.m_alStageFriends[iCount].lFbAccountIndex;
					newItem.iSendAskHeart = MonoSingleton<BM_cAppController>.Instance.m_alStageFriends[iCount].iFbSendAskHeart;
					this.cItemGridFriendUI.AddItem(newItem, false);
				}
			}
			this.cItemGridFriendUI.UpdateAllCellData();
		}
		else
		{
			// Not logged in: there is no rank, and the header shows only the local stage, name and
			// avatar.
			this.lbMyRank.text = "-";
			this.lbMyStage.text = (MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 1).ToString();
			this.lbMyName.text = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strUserName;
			MonoSingleton<BM_cAppController>.Instance.BM_SetMyAvatarImg(0, this.texMyFace, ref MonoSingleton<BM_cAppController>.Instance.Temptex);
			string strMyName = MonoSingleton<BM_cAppController>.Instance.sLanguage[5][0].strOutString;
			if (strMyName.Contains("#09"))
			{
				strMyName = strMyName.Replace("#09", string.Empty);
			}
		}
	}
	/// <summary>
	/// Stops the reward effects and marks no window as open before waiting for the base close. The
	/// tabs are reset to the list tab only after that close ends, so the next open starts there.
	/// </summary>
	public override System.Collections.IEnumerator closeWindow()
	{
		this.InitRewardSetting();
		MonoSingleton<BM_cUIController>.Instance.eCurrentMode = BM_eWindowMode.eNOTOPENED;
		yield return base.StartCoroutine(base.closeWindow());
		this.cToggleFriendList.value = true;
		this.cToggleFriendInviteResult.value = false;
		this.cToggleFriendInvite.value = false;
		MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;
		BM_cUIController.setInit(this);
		yield break;
	}
	/// <summary>
	/// The login button, description and invite/send-all buttons follow the controller's flag. The
	/// badge, grid clearing and scrollbar follow the argument, and a false argument empties the
	/// grid.
	/// </summary>
	public void SetFacebookButton(bool bLoginFacebook)
	{
		this.goFacebookLoginBtn.SetActive(!MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin);
		if (!bLoginFacebook)
		{
			if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bFirstFbLogin)
			{
				this.goFacebookLoginBtn.transform.FindChild("UI_Logo_Button_FacebookDiamond").localScale = Vector3.one;
				this.goFacebookLoginBtn.transform.FindChild("UI_Logo_Button_FacebookDiamond/lbDiamond_Count").GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]
				{
					"+",
					10
				});
			}
			else
			{
				this.goFacebookLoginBtn.transform.FindChild("UI_Logo_Button_FacebookDiamond").localScale = Vector3.zero;
			}
			this.goFacebookLoginBtn.transform.localScale = Vector3.one;
			this.cItemGridFriendUI.ClearItem(true);
			this.cItemGridFriendUI.m_ReuseScrollView.verticalScrollBar = null;
			this.cScrollbar.GetComponent<UIPanel>().enabled = false;
		}
		else
		{
			this.cItemGridFriendUI.m_ReuseScrollView.verticalScrollBar = this.cScrollbar;
			this.cScrollbar.GetComponent<UIPanel>().enabled = true;
		}
		this.lbFbLoginDesc.enabled = !MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin;
		this.goInviteBtn.SetActive(MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin);
		this.goAllReqBtn.SetActive(MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin);
	}
	/// <summary>
	/// After the click sound and the network check, only the logged-in state acts, and it logs out
	/// of Facebook.
	/// </summary>
	public void BM_LoginFacebook()
	{
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);
		if (MonoSingleton<BM_cAppController>.Instance.BM_CheckNetworkconnectMsgBox(true))
		{
			return;
		}
		if (MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin)
		{
			MonoSingleton<FacebookManager>.Instance.LogoutFacebook();
		}
		else
		{
		}
	}
	public void BM_RequestMoreFriend()
	{
	}
	/// <summary>
	/// Skips friends whose account index is not positive, and does nothing when not logged in.
	/// </summary>
	public void BM_SedAskHeart(BM_cFriendItem cItem)
	{
		if (cItem.lFriendAccount <= 0L)
		{
			return;
		}
		if (!MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin)
		{
			return;
		}
		this.BM_RealSendAskHeart(cItem);
	}
	/// <summary>
	/// Replaces the #31 placeholder in the message with the user's name. On the server reply, the
	/// callback finds the cell in CellListData with the same account and marks its heart as sent. A
	/// friend without such a cell is left unmarked.
	/// </summary>
	public void BM_RealSendAskHeart(BM_cFriendItem cItem)
	{
		string itemName = MonoSingleton<BM_cAppController>.Instance.sLanguage[10][259].strOutString;
		string strAskHeart = MonoSingleton<BM_cAppController>.Instance.sLanguage[10][263].strOutString;
		if (strAskHeart.Contains("#31"))
		{
			strAskHeart = strAskHeart.Replace("#31", MonoSingleton<BM_cAppController>.Instance.sUserInfo.strUserName);
		}
		MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eMESSAGE_ASK_HEART_REQ, 1, 0, delegate
		{
			for (int iCount = 0; iCount < this.cItemGridFriendUI.CellListData.Length; iCount++)
			{
				BM_cReuseFriendItem cFriendItem = (BM_cReuseFriendItem)this.cItemGridFriendUI.CellListData[iCount];
				if (cItem.lFriendAccount == cFriendItem.cItem.lFriendAccount)
				{
					cFriendItem.BM_cbNetAskHeart();
					break;
				}
			}
		}, itemName, strAskHeart, cItem.lFriendAccount, 0L, 0, 0L, null);
	}
	/// <summary>
	/// Sends hearts to every grid friend whose iSendAskHeart is 0, once a server check request
	/// succeeds. It ignores clicks while a response is pending, when the network check stops it, or
	/// within 2 s of the last accepted click.
	/// </summary>
	public void SendAllFriend()
	{
		if (MonoSingleton<BM_cNetwork>.Instance.bWaitResponse)
		{
			return;
		}
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);
		if (MonoSingleton<BM_cAppController>.Instance.BM_CheckNetworkconnectMsgBox(true))
		{
			return;
		}
		if (base.IsInvoking("CheckTouchNetDelay"))
		{
			return;
		}
		base.Invoke("CheckTouchNetDelay", 2f);
		MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHKBIT2_REQ, 0, 0, delegate
		{
			for (int iIndex = 0; iIndex < this.cItemGridFriendUI.m_listData.Count; iIndex++)
			{
				BM_cFriendItem findItem = this.cItemGridFriendUI.m_listData[iIndex] as BM_cFriendItem;
				if (findItem.iSendAskHeart == 0)
				{
					this.BM_SedAskHeart(findItem);
				}
			}
		}, null, null, 0L, 0L, 0, 0L, null);
	}
	/// <summary>
	/// Its body has no role; only the pending Invoke matters, which IsInvoking checks to block
	/// repeat sends for 2 s.
	/// </summary>
	private void CheckTouchNetDelay()
	{
	}
	/// <summary>
	/// When the network check stops the action, it switches back to the list tab.
	/// </summary>
	public void BM_InviteFriends()
	{
		if (MonoSingleton<BM_cAppController>.Instance.BM_CheckNetworkconnectMsgBox(true))
		{
			this.cToggleFriendList.value = true;
			this.cToggleFriendInviteResult.value = false;
			return;
		}
		if (MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin)
		{
		}
	}
}

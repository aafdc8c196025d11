/*
 * Shows a ranked list of friends' scores for one stage, plus the player's own row, inside an
 * animated popup. OnEnable picks the stage and panel depths from the current scene and sets up the
 * login buttons. Offline or logged-out players get only their own row. Otherwise friend scores
 * come from a per-stage cache on BM_cAppController or from batched network requests.
 * BM_coCheckStageFriendsData then waits on the shared m_iStageFriendsTempCnt counter, builds
 * m_alStageFriends, caches the result and hands it to GetRankScrollItem. Close plays the reverse
 * clip and then disables the component, and OnDisable ends the wait and destroys the icons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BM_cRankViewUI : MonoBehaviour
{
	public AnimationClip animPlay;

	public AnimationClip animReverse;

	public UIScrollView cRankScrollview;

	public UIScrollBar scrollbar;

	public UIGrid scrollGrid;

	public GameObject goFbBtn;

	private GameObject goKakaoBtn;

	private UISprite sprPvpMedal;

	private UILabel lbPvpRank;

	public GameObject goLoadRank;

	public GameObject goMyRankObject;

	public GameObject goStageRankIconPrefab;

	/// <summary>
	/// While true, RotateLoading keeps spinning goLoadRank; GetRankScrollItem clears it.
	/// </summary>
	public bool IsLoadRank;

	/// <summary>
	/// Set when the friend wait starts; clearing it makes that wait loop exit on its next frame.
	/// </summary>
	public bool bNetLoadRank;

	public bool bGoloading;

	/// <summary>
	/// Zero-based index into ArrsStageProgress; the stage number sent to the server and stored in
	/// the cache is this plus one.
	/// </summary>
	private int iRankViewStageIndex;

	private UIPanel panelParent;

	/// <summary>
	/// Rank icons created by GetRankScrollItem, kept so ClearRankIcon can destroy them.
	/// </summary>
	private List<GameObject> lGoRankIcon;

	private void Awake()
	{
		lGoRankIcon = new List<GameObject>();
		// Registered under their own names so PlayQueued can start them by name in OnEnable and
		// Close.
		GetComponent<Animation>().AddClip(animPlay, animPlay.name);
		GetComponent<Animation>().AddClip(animReverse, animReverse.name);
		transform.FindChild("Button_FbLogin/UI_Logo_Button_FacebookDiamond/lbDiamond_Count").GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.StrbString("+", 10);
		sprPvpMedal = transform.FindChild("Popup_BG_Bottom/User_Stage_Rank/Positioner/pvpRankMedal").GetComponent<UISprite>();
		lbPvpRank = sprPvpMedal.GetComponentInChildren<UILabel>(includeInactive: true);
		goKakaoBtn = goFbBtn.transform.parent.FindChild("Button_KakaoLogin").gameObject;
		lbPvpRank.enabled = false;
		sprPvpMedal.enabled = false;
		// Starting x of the grid before any icons are added.
		scrollGrid.transform.localPosition = new Vector3(-130f, 0f, 0f);
		bGoloading = false;
	}

	private void OnEnable()
	{
		// Registers this view on the controller; ReleaseObject clears it again.
		MonoSingleton<BM_cAppController>.Instance.cRankview = this;
		bGoloading = false;
		// Must run before the fetch, because it sets iRankViewStageIndex, which every later step
		// reads.
		PanelControl();
		GetComponent<Animation>().PlayQueued(animPlay.name);
		base.transform.localScale = Vector3.one;
		MonoSingleton<BM_cAppController>.Instance.BM_AvatarRankGrade(sprPvpMedal.gameObject, MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPTotalRP);
		SetRankItemStageInfo();
		AddRankItemStageInfo();
	}

	public void SetRankItemStageInfo()
	{
		if (MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin)
		{
			goFbBtn.SetActive(value: false);
			goKakaoBtn.SetActive(value: false);
		}
		else
		{
			goFbBtn.SetActive(value: true);
			goKakaoBtn.SetActive(value: false);
			// The diamond badge stays visible only while sConfig.bFirstFbLogin is true; otherwise
			// it is hidden by scaling it to zero.
			goFbBtn.transform.FindChild("UI_Logo_Button_FacebookDiamond").localScale = ((!MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bFirstFbLogin) ? Vector3.zero : Vector3.one);
		}
		// Detaches the horizontal scrollbar from the scroll view and hides it.
		cRankScrollview.horizontalScrollBar = null;
		scrollbar.gameObject.SetActive(value: false);
	}

	public void AddRankItemStageInfo()
	{
		if (MonoSingleton<BM_cAppController>.Instance.m_bConnectNetwork && MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin)
		{
			if (iRankViewStageIndex >= 0)
			{
				// With one entry or fewer, the temp count is set to the list size, so the
				// coroutine's wait loop ends at once.
				if (MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count > 1)
				{
					// Returns a cache slot index for this stage number, or -1 on a miss.
					int iCacheIdx = MonoSingleton<BM_cAppController>.Instance.BM_CheckAddFriendsStageInfo(iRankViewStageIndex + 1);
					if (iCacheIdx == -1)
					{
						int iBatchSize = 10;
						MonoSingleton<BM_cAppController>.Instance.m_alistNetIdx.Clear();
						MonoSingleton<BM_cAppController>.Instance.m_iStageFriendsTempCnt = 0;
						for (int i = 0; i < MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count; i++)
						{
							if (!MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i].bMyAccount)
							{
								MonoSingleton<BM_cAppController>.Instance.m_alistNetIdx.Add(long.Parse(MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i].strPlayerId));
							}
						}
						// Pads the id list to a multiple of the batch size with zero ids; for
						// example, 23 friend ids leave a remainder of 3, so 7 zeros are added,
						// giving 30.
						int iPadCount = MonoSingleton<BM_cAppController>.Instance.m_alistNetIdx.Count % iBatchSize;
						if (iPadCount != 0)
						{
							iPadCount = iBatchSize - iPadCount;
						}
						for (int j = 0; j < iPadCount; j++)
						{
							MonoSingleton<BM_cAppController>.Instance.m_alistNetIdx.Add(0L);
						}
						// Rounds up the number of requests; with 24 list entries, 23 / 10 = 2 with
						// remainder 3, so three requests are sent with k = 0, 1 and 2.
						int iBatchCount = (MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count - 1) / iBatchSize;
						if ((MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count - 1) % iBatchSize != 0)
						{
							iBatchCount++;
						}
						for (int k = 0; k < iBatchCount; k++)
						{
							MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eACCOUNT_NEW_FB_GET_STAGE_REQ, iRankViewStageIndex + 1, k, null, null, null, 0L, 0L, 0, 0L, null);
						}
						// The spinner runs until GetRankScrollItem clears IsLoadRank.
						StartCoroutine(RotateLoading());
					}
					else
					{
						// On a cache hit, nothing needs to be fetched, so the count is set high
						// enough to skip the wait loop.
						MonoSingleton<BM_cAppController>.Instance.m_iStageFriendsTempCnt = MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count;
						BM_sFriendStageInfo sFriendStageInfo = MonoSingleton<BM_cAppController>.Instance.m_alFriendsStageInfo[iCacheIdx];
						// Every cached slot is read here; the cache holds up to fifty.
						for (int l = 0; l < sFriendStageInfo.alFSIAccountIndex.Length; l++)
						{
							for (int m = 0; m < MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count; m++)
							{
								if (!MonoSingleton<BM_cAppController>.Instance.lFBFriendList[m].bMyAccount && sFriendStageInfo.alFSIAccountIndex[l] == long.Parse(MonoSingleton<BM_cAppController>.Instance.lFBFriendList[m].strPlayerId))
								{
									BM_sFriend sFriend = MonoSingleton<BM_cAppController>.Instance.lFBFriendList[m];
									sFriend.iCurStageScore = sFriendStageInfo.aiFSICurStageScore[l];
									// BM_sFriend is copied out, changed and written back, because
									// list elements of this type are edited through a copy here.
									MonoSingleton<BM_cAppController>.Instance.lFBFriendList[m] = sFriend;
									break;
								}
							}
						}
					}
				}
				else
				{
					MonoSingleton<BM_cAppController>.Instance.m_iStageFriendsTempCnt = MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count;
				}
			}
			// Runs on both the cache-hit and fetch paths, and also when the stage index is
			// negative.
			StartCoroutine(BM_coCheckStageFriendsData());
		}
		else
		{
			goMyRankObject.SetActive(value: true);
			// An index of -1 makes BM_SetRankViewItem fill the row from the player's own data,
			// with rank 1.
			BM_SetRankViewItem(goMyRankObject, -1);
		}
	}

	private IEnumerator BM_coCheckStageFriendsData()
	{
		// The player's own entry is always added first, before any friends.
		MonoSingleton<BM_cAppController>.Instance.m_alStageFriends.Clear();
		BM_sFriend fr = default(BM_sFriend);
		fr.bMyAccount = true;
		fr.strPlayerId = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strFaceBookID;
		fr.strFriendName = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strUserName;
		fr.strFbTextureUrl = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strFbTextureUrl;
		fr.lFbAccountIndex = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lAccountIndex;
		fr.iFbTotalStageStar = MonoSingleton<BM_cAppController>.Instance.sUserInfo.iTotalStageStar;
		fr.iCurStageScore = MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[iRankViewStageIndex].iGetScore;
		MonoSingleton<BM_cAppController>.Instance.BM_SetMyAvatarImg(1, null, ref fr.texFbUserImg);
		MonoSingleton<BM_cAppController>.Instance.m_alStageFriends.Add(fr);
		GetMyRankByStage();
		// Blanks the own-row rank number until the list is built.
		goMyRankObject.transform.FindChild("Positioner").GetChild(3).FindChild("lbStageRankNum").GetComponent<UILabel>().text = string.Empty;
		// If the player has reached this stage but has no local score, asks the server for it; the
		// callback refreshes the own row.
		if (MonoSingleton<BM_cAppController>.Instance.iProgressStageNum >= iRankViewStageIndex && MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[iRankViewStageIndex].iGetScore == 0)
		{
			MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eACCOUNT_FBSEARCH_STAGE_REQ, iRankViewStageIndex + 1, iRankViewStageIndex, delegate
			{
				GetMyRankByStage();
			}, null, null, long.Parse(MonoSingleton<BM_cAppController>.Instance.sUserInfo.strFaceBookID), 0L, 0, 0L, null);
		}
		bNetLoadRank = true;
		// Waits frame by frame until m_iStageFriendsTempCnt reaches lFBFriendList.Count - 1, or
		// until bNetLoadRank is cleared by OnDisable.
		while (MonoSingleton<BM_cAppController>.Instance.m_iStageFriendsTempCnt + 1 <= MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count - 1)
		{
			if (!bNetLoadRank)
			{
				yield break;
			}
			yield return null;
		}
		// Re-reads the player's score from stage progress after the wait and writes it into the
		// own entry.
		for (int j = 0; j < MonoSingleton<BM_cAppController>.Instance.m_alStageFriends.Count; j++)
		{
			if (MonoSingleton<BM_cAppController>.Instance.m_alStageFriends[j].bMyAccount)
			{
				BM_sFriend sFriend = MonoSingleton<BM_cAppController>.Instance.m_alStageFriends[j];
				sFriend.iCurStageScore = MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[iRankViewStageIndex].iGetScore;
				MonoSingleton<BM_cAppController>.Instance.m_alStageFriends[j] = sFriend;
				break;
			}
		}
		// On a cache miss, stores this stage's friend scores. When ten entries are present, the
		// oldest (index 0) is evicted first, and at most 50 friends with a positive
		// lFbAccountIndex are kept.
		if (MonoSingleton<BM_cAppController>.Instance.BM_CheckAddFriendsStageInfo(iRankViewStageIndex + 1) == -1)
		{
			if (MonoSingleton<BM_cAppController>.Instance.m_alFriendsStageInfo.Count >= 10)
			{
				MonoSingleton<BM_cAppController>.Instance.m_alFriendsStageInfo.RemoveAt(0);
			}
			int iIndex = 0;
			BM_sFriendStageInfo sfristginfo = default(BM_sFriendStageInfo);
			sfristginfo.alFSIAccountIndex = new long[50];
			sfristginfo.aiFSICurStageScore = new int[50];
			sfristginfo.iFSICurStageNum = iRankViewStageIndex + 1;
			for (int j = 0; j < MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count; j++)
			{
				if (!MonoSingleton<BM_cAppController>.Instance.lFBFriendList[j].bMyAccount && MonoSingleton<BM_cAppController>.Instance.lFBFriendList[j].lFbAccountIndex > 0)
				{
					sfristginfo.alFSIAccountIndex[iIndex] = long.Parse(MonoSingleton<BM_cAppController>.Instance.lFBFriendList[j].strPlayerId);
					sfristginfo.aiFSICurStageScore[iIndex] = MonoSingleton<BM_cAppController>.Instance.lFBFriendList[j].iCurStageScore;
					iIndex++;
					if (iIndex >= 50)
					{
						break;
					}
				}
			}
			MonoSingleton<BM_cAppController>.Instance.m_alFriendsStageInfo.Add(sfristginfo);
		}
		// Only friends with a positive score for this stage join the ranking list.
		for (int i = 0; i < MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count; i++)
		{
			fr = default(BM_sFriend);
			BM_sFriend sFriend = MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i];
			if (sFriend.iCurStageScore > 0)
			{
				fr.bMyAccount = sFriend.bMyAccount;
				fr.strPlayerId = sFriend.strPlayerId;
				fr.strFriendName = sFriend.strFriendName;
				fr.strFbTextureUrl = sFriend.strFbTextureUrl;
				fr.lFbAccountIndex = sFriend.lFbAccountIndex;
				fr.iFbTotalStageStar = sFriend.iFbTotalStageStar;
				fr.iCurStageScore = sFriend.iCurStageScore;
				fr.texFbUserImg = sFriend.texFbUserImg;
				MonoSingleton<BM_cAppController>.Instance.m_alStageFriends.Add(fr);
			}
		}
		// Passed by ref so the sorted list replaces m_alStageFriends on the controller, which
		// BM_SetRankViewItem then indexes.
		GetRankScrollItem(ref MonoSingleton<BM_cAppController>.Instance.m_alStageFriends);
	}

	public void Close()
	{
		GetComponent<Animation>().PlayQueued(animReverse.name);
		// Delays release by the reverse clip's length, so the closing animation finishes first.
		Invoke("ReleaseObject", animReverse.length);
	}

	private void ReleaseObject()
	{
		MonoSingleton<BM_cAppController>.Instance.cRankview = null;
		// Disabling the component triggers OnDisable, which clears the icons.
		base.enabled = false;
	}

	private void OnDisable()
	{
		bNetLoadRank = false;
		bGoloading = false;
		ClearRankIcon();
	}

	public void ClearRankIcon()
	{
		for (int i = 0; i < lGoRankIcon.Count; i++)
		{
			// Only icons the grid actually removed are destroyed.
			if (scrollGrid.RemoveChild(lGoRankIcon[i].transform))
			{
				NGUITools.DestroyImmediate(lGoRankIcon[i]);
			}
		}
		lGoRankIcon.Clear();
		scrollGrid.repositionNow = true;
		scrollGrid.Reposition();
		goMyRankObject.SetActive(value: false);
	}

	private void DepthControl(UIPanel panel, int iDepth, int iSortOrder)
	{
		// Both values are offset by one, so a call with (0, 3) gives depth 1 and sorting order 4.
		panel.depth = iDepth + 1;
		panel.sortingOrder = iSortOrder + 1;
		panel.SetDirty();
	}

	private void PanelControl()
	{
		// Scenes not listed here leave the stage index and depths as they were.
		switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
		case "0_World_Map":
			// selectStage is one-based here and converted to zero-based.
			iRankViewStageIndex = MonoSingleton<BM_cUIController>.Instance.cStageInfoUI.selectStage - 1;
			if (panelParent == null)
			{
				// The parent panel is looked up once and reused on later opens.
				panelParent = MonoSingleton<BM_cUIController>.Instance.cStageInfoUI.transform.GetChild(0).GetComponent<UIPanel>();
			}
			DepthControl(panelParent, 0, 3);
			DepthControl(GetComponent<UIPanel>(), 0, 0);
			DepthControl(cRankScrollview.panel, 0, 1);
			DepthControl(scrollbar.GetComponent<UIPanel>(), 0, 2);
			break;
		case "0_InGame":
			iRankViewStageIndex = MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum;
			// Only iGameEnd 1 (goStageSuccess) and 2 (goStageFail) set depths; any other value
			// leaves them unchanged.
			switch (MonoSingleton<BM_cGameController>.Instance.iGameEnd)
			{
			case 1:
				if (panelParent == null)
				{
					panelParent = MonoSingleton<BM_cUI_Ingame>.Instance.goStageSuccess.GetComponent<UIPanel>();
				}
				DepthControl(panelParent, 7, 23);
				DepthControl(GetComponent<UIPanel>(), 7, 20);
				DepthControl(cRankScrollview.panel, 7, 21);
				DepthControl(scrollbar.GetComponent<UIPanel>(), 7, 22);
				break;
			case 2:
				if (panelParent == null)
				{
					panelParent = MonoSingleton<BM_cUI_Ingame>.Instance.goStageFail.GetComponent<UIPanel>();
				}
				DepthControl(panelParent, 7, 23);
				DepthControl(GetComponent<UIPanel>(), 7, 20);
				DepthControl(cRankScrollview.panel, 7, 21);
				DepthControl(scrollbar.GetComponent<UIPanel>(), 7, 22);
				break;
			}
			break;
		}
		base.transform.localPosition = Vector3.zero;
		base.transform.localScale = Vector3.one;
	}

	public void GetRankScrollItem(ref List<BM_sFriend> list)
	{
		// Sorts by score, highest first; the ranks shown come from positions in this order.
		list = list.OrderByDescending((BM_sFriend sel) => sel.iCurStageScore).ToList();
		IsLoadRank = false;
		bool flag = false;
		int count = list.Count;
		// At most the top ten entries are considered.
		if (count > 10)
		{
			count = 10;
		}
		base.transform.FindChild("Popup_BG_Bottom/HorizontalScrollbar").GetComponent<BoxCollider>().enabled = true;
		for (int i = 0; i < count; i++)
		{
			// The player's own entry gets no grid icon; it is shown in goMyRankObject by
			// GetMyRankByStage.
			if (!list[i].bMyAccount)
			{
				Transform trRankIcon = UnityEngine.Object.Instantiate(goStageRankIconPrefab).transform;
				BM_SetRankViewItem(trRankIcon.gameObject, i);
				if (!flag)
				{
					lGoRankIcon.Add(trRankIcon.gameObject);
				}
				scrollGrid.AddChild(trRankIcon);
				scrollGrid.Reposition();
				// Springs the scroll panel toward x = -13 with strength 13 after each icon is
				// added.
				SpringPanel.Begin(scrollGrid.transform.parent.gameObject, new Vector3(-13f, 0f, 0f), 13f);
			}
		}
		// With fewer than three grid children, the scrollbar collider is disabled so it cannot be
		// dragged.
		if (scrollGrid.GetChildList().Count < 3)
		{
			base.transform.FindChild("Popup_BG_Bottom/HorizontalScrollbar").GetComponent<BoxCollider>().enabled = false;
		}
		GetMyRankByStage();
	}

	private void BM_SetRankViewItem(GameObject goTemp, int iIndex)
	{
		string strName = null;
		string strLabel = null;
		int iScore = 0;
		int iRank = 0;
		// Child layout under Positioner: 0 is the background sprite, 1 the name, 2 the score, 3
		// the rank holder and 4 the portrait.
		string spriteName = "UI_CharBook_Slot_Back_Normal";
		// An index of -1 is the own row without friend data: highlighted background, local score,
		// fixed rank 1 and the player's avatar.
		if (iIndex == -1)
		{
			spriteName = "UI_CharBook_Slot_Back_On";
			strName = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strUserName;
			iScore = MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[iRankViewStageIndex].iGetScore;
			iRank = 1;
			MonoSingleton<BM_cAppController>.Instance.BM_SetMyAvatarImg(0, goTemp.transform.FindChild("Positioner").GetChild(4).FindChild("User_Portrait_Image")
				.GetComponent<UITexture>(), ref MonoSingleton<BM_cAppController>.Instance.Temptex);
		}
		else
		{
			if (MonoSingleton<BM_cAppController>.Instance.m_alStageFriends[iIndex].bMyAccount)
			{
				spriteName = "UI_CharBook_Slot_Back_On";
			}
			strName = MonoSingleton<BM_cAppController>.Instance.m_alStageFriends[iIndex].strFriendName;
			iScore = MonoSingleton<BM_cAppController>.Instance.m_alStageFriends[iIndex].iCurStageScore;
			// Rank is the one-based position in the sorted list; for example, index 2 shows rank
			// 3.
			iRank = iIndex + 1;
			goTemp.transform.FindChild("Positioner").GetChild(4).FindChild("User_Portrait_Image")
				.GetComponent<UITexture>().mainTexture = MonoSingleton<BM_cAppController>.Instance.m_alStageFriends[iIndex].texFbUserImg;
		}
		goTemp.transform.FindChild("Positioner").GetChild(0).GetComponent<UISprite>().spriteName = spriteName;
		goTemp.transform.FindChild("Positioner").GetChild(1).GetComponent<UILabel>().text = strName;
		// A score of zero or less leaves both the score label and the rank label empty.
		if (iScore <= 0)
		{
			strLabel = string.Empty;
		}
		else
		{
			strLabel = BM_cScoreFont.BM_FormatString(iScore.ToString(), ",", 3);
		}
		goTemp.transform.FindChild("Positioner").GetChild(2).GetComponent<UILabel>().text = strLabel;
		if (iScore <= 0)
		{
			strLabel = string.Empty;
		}
		else
		{
			strLabel = iRank.ToString();
		}
		goTemp.transform.FindChild("Positioner").GetChild(3).FindChild("lbStageRankNum")
			.GetComponent<UILabel>().text = strLabel;
		goTemp.transform.FindChild("Positioner/pvpRankMedal").gameObject.SetActive(value: false);
	}

	private void GetMyRankByStage()
	{
		if (goMyRankObject == null)
		{
			return;
		}
		// Hides the own row when not logged in or when the list is empty.
		if (!MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin || MonoSingleton<BM_cAppController>.Instance.m_alStageFriends.Count < 1)
		{
			goMyRankObject.SetActive(value: false);
			return;
		}
		for (int i = 0; i < MonoSingleton<BM_cAppController>.Instance.m_alStageFriends.Count; i++)
		{
			// Fills the own row from the own entry's position in the sorted list; if more than one
			// own entry exists, the last one wins.
			if (MonoSingleton<BM_cAppController>.Instance.m_alStageFriends[i].bMyAccount)
			{
				goMyRankObject.SetActive(value: true);
				BM_SetRankViewItem(goMyRankObject, i);
			}
		}
	}

	public void LoginFacebook()
	{
		// Does nothing during the tutorial, while bGoloading is set, or when
		// BM_CheckNetworkconnectMsgBox returns true; otherwise it only logs out, and only when
		// already logged in.
		if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
		{
			return;
		}
		if (bGoloading)
		{
			return;
		}
		if (MonoSingleton<BM_cAppController>.Instance.BM_CheckNetworkconnectMsgBox(connect: true))
		{
			return;
		}
		if (MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin)
		{
			MonoSingleton<FacebookManager>.Instance.LogoutFacebook();
		}
	}

	public void FacebookLoginCallback()
	{
		// Hides the diamond badge and the login button once login completes.
		goFbBtn.transform.FindChild("UI_Logo_Button_FacebookDiamond").localScale = Vector3.zero;
		goFbBtn.SetActive(value: false);
	}

	private IEnumerator RotateLoading()
	{
		IsLoadRank = true;
		goLoadRank.SetActive(value: true);
		Vector3 rot = goLoadRank.transform.localRotation.eulerAngles;
		while (IsLoadRank)
		{
			// Turns the spinner one degree around z each frame.
			rot += Vector3.back;
			goLoadRank.transform.localRotation = Quaternion.Euler(rot);
			yield return null;
		}
		goLoadRank.SetActive(value: false);
	}
}

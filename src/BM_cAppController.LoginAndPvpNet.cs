/*
 * Handles what follows a login or user-data refresh and what follows a failed PVP request. After a
 * refresh, it redraws whichever scene and window is active. It also chooses the account-join
 * request that a login needs and keeps the message and character-reward "new" badges in step with
 * the user data. The PVP half sorts failures by request type. It re-sends a request while that
 * request's retry counter is under its limit, and past that opens one message box that leads back
 * to the lobby or the PVP scene. Both failure handlers share m_bPvpDisConnectNetWorkMsgBox: they
 * set it before a box opens, and the box's OK callback clears it. Both also start BM_coPVPNetSend,
 * which raises m_bPVPNetSendEnd after a short wait or once progress reaches 100.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public partial class BM_cAppController : MonoSingleton<BM_cAppController>
{
	//업데이트시 유저 데이터 로그인 체크
	public void BM_UpdateDataLoginSuc()
	{
		// Closes the system popup that BM_ProcessLogin shows while a join request is in flight,
		// then refreshes only the scene named by strSceneName.
		SetSysPopup(false, string.Empty);

		switch (this.strSceneName)
		{
			//인트로 및 로고씬 일 때, PVP일 때
			case "0_Intro":
			case "0_Logo":
			case "0_PVP":
				// Intro, logo and PVP scenes have nothing to refresh here.
				break;
			//게임 인씬일 때.
			case "0_InGame":

				// The rank view may be missing or hidden in game, so both calls run only while it
				// is shown; the set call comes before the add call.
				if (this.cRankview != null && this.cRankview.isActiveAndEnabled == true)
				{
					this.cRankview.SetRankItemStageInfo();
					this.cRankview.AddRankItemStageInfo();
				}

				break;
			//로비 혹은 월드맵씬 일 때(해당 로직들은 계속 불려질 확률이 높으니 주시할 것)
			case "0_Lobby":
			case "0_World_Map":

				//월드맵 씬인 경우
				if (this.strSceneName.Equals("0_World_Map") == true)
				{
					// 나, 친구의 정보를 갱신
					MonoSingleton<BM_cWorldMapController>.Instance.ClearUserPortrait();
					// Portraits are cleared, then the player's own portrait (true, index 0) is
					// placed before any friend data is looked at, so it appears even without
					// Facebook login.
					MonoSingleton<BM_cWorldMapController>.Instance.BM_SetPortrait(true, 0);

					//페이스북 정보를 가져왔다면(로그인 하였다면)
					if (this.m_bFacebookLogin == true)
					{
						// The loaded theme object must match the scene number for the stage two
						// past iProgressStageNum; with progress 10, stage 12's scene number must
						// equal iThemaObjectNum, otherwise the world map is rebuilt through the
						// lobby.
						if (MonoSingleton<BM_cWorldMapController>.Instance.iThemaObjectNum.Equals(BM_GetSceneNumFStage(this.iProgressStageNum + 2)) == true)
						{
							// Stays true when no world entry has that stage number; otherwise the
							// first matching entry decides, and an iThemaStyle of 0 means main
							// theme.
							bool isStageMainThema = true;
							for (int i = 0; i < MonoSingleton<BM_cWorldMapController>.Instance.m_sWorldInfo.Length; i++)
							{
								if (MonoSingleton<BM_cWorldMapController>.Instance.m_sWorldInfo[i].iStageNum == this.iProgressStageNum + 2)
								{
									isStageMainThema = MonoSingleton<BM_cWorldMapController>.Instance.m_sWorldInfo[i].iThemaStyle == 0 ? true : false;
									break;
								}
							}

							//마지막 테마 맵 스테이지와 서버 통신으로 확인된 메인테마 스테이지가 같으면
							if (MonoSingleton<BM_cWorldMapController>.Instance.bMainThema == isStageMainThema)
							{
								// Friend portraits are placed by list index, skipping the player's
								// own entry, which was placed above.
								for (int i = 0; i < this.lFBFriendList.Count; i++)
								{
									//나라면 패스
									if (this.lFBFriendList[i].bMyAccount == true)
										continue;

									//고유번호를 넣어 친구 정보를 갱신
									MonoSingleton<BM_cWorldMapController>.Instance.BM_SetPortrait(false, i);
								}

								//진행도 초기화
								for (int i = 0; i < MonoSingleton<BM_cWorldMapController>.Instance.ar_cSelector.Length; i++)
								{
									// Stage numbers start at 1 while ArrsStageProgress starts at
									// 0, so selector stage 1 reads index 0; BM_BottleSetting then
									// redraws the selector from that fresh progress.
									MonoSingleton<BM_cWorldMapController>.Instance.ar_cSelector[i].sStageInfo = this.sUserInfo.ArrsStageProgress[MonoSingleton<BM_cWorldMapController>.Instance.ar_cSelector[i].iStageNum - 1];
									MonoSingleton<BM_cWorldMapController>.Instance.ar_cSelector[i].BM_BottleSetting(1);
								}
							}
							//마지막 테마 맵 스테이지와 서버 통신으로 확인된 메인테마 스테이지가 다르면
							else
							{
								//로비 갔다가 월드맵 생성하게 처리함
								MonoSingleton<BM_cSceneController>.Instance.eWorldmapType = BM_cSceneController.eWorldMapSetType.eLOBBY;
								// This break leaves the whole scene switch, so the minimap,
								// setting, friend, stage-view and message refreshes below are
								// skipped while the scene reloads.
								MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eWORLDMAP, true);
								break;
							}
						}
						//마지막 테마 맵 스테이지와 서버 통신으로 확인된 메인테마 스테이지가 다르면
						else
						{
							//로비 갔다가 월드맵 생성하게 처리함
							MonoSingleton<BM_cSceneController>.Instance.eWorldmapType = BM_cSceneController.eWorldMapSetType.eLOBBY;
							// Same reload path when the theme object number does not match; the
							// break again skips every later refresh.
							MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eWORLDMAP, true);
							break;
						}
					}

					//월드맵에 미니맵 있으면 거기에 초상화 정보도 넣어줌.
					if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode.Equals(BM_eWindowMode.eMINIMAP) == true)
					{
						// The minimap places every list entry, passing true only for the player's
						// own entry.
						for (int i = 0; i < this.lFBFriendList.Count; i++)
						{
							if (this.lFBFriendList[i].bMyAccount == true)
							{
								MonoSingleton<BM_cUIController>.Instance.cMinimap.SetPortraitTransform(true, i);
							}
							else
							{
								MonoSingleton<BM_cUIController>.Instance.cMinimap.SetPortraitTransform(false, i);
							}
						}
					}
				}

				//페이스북 로그인 상태에 따른 시나리오
				if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode.Equals(BM_eWindowMode.eSETTING) == true)
				{
					// Each of these refreshes runs for both lobby and world map, and only when its
					// window is the current mode.
					MonoSingleton<BM_cUIController>.Instance.cSettingUI.SetButtonState(this.m_bFacebookLogin, MonoSingleton<BM_cUIController>.Instance.cSettingUI.goBtnFacebookLogin);
				}

				//페이스북 친구 모드 처리
				if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode.Equals(BM_eWindowMode.eFRIEND) == true)
				{
					// The Facebook button state is set from the login flag before the friend items
					// are rebuilt.
					MonoSingleton<BM_cUIController>.Instance.cFriendUI.SetFacebookButton(this.m_bFacebookLogin);
					MonoSingleton<BM_cUIController>.Instance.cFriendUI.CreateItem();
				}

				//스테이지 랭킹에 정보를 투입한다.
				if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode.Equals(BM_eWindowMode.eSTAGEVIEW) == true && this.cRankview != null)
				{
					this.cRankview.SetRankItemStageInfo();
					this.cRankview.AddRankItemStageInfo();
				}

				//메시지 모드일 때.
				if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode.Equals(BM_eWindowMode.eMESSAGE) == true)
				{
					// Rebuilds the message items for the slot type the message window is already
					// showing.
					MonoSingleton<BM_cUIController>.Instance.cMessageUI.MsgUICreateItem(MonoSingleton<BM_cUIController>.Instance.cMessageUI.eSlotType);

				}
				break;
		}
	}

	//로그인 진행 프로세스
	public void BM_ProcessLogin()
	{
		//해당 데이터가 없을 때
		if (string.IsNullOrEmpty(this.sUserInfo.strSessionID) == true)
		{
			// An empty session ID means no account yet: a localized popup is shown while a join
			// request goes out, and BM_UpdateDataLoginSuc closes it later. Facebook login sends
			// the member join request, otherwise a guest join is sent.
			this.SetSysPopup(true, this.sLanguage[10][173].strOutString);

			//페이스북 로그인 중이라면
			if (this.m_bFacebookLogin == true)
			{
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eACCOUNT_MEMBERJOIN_REQ, 0, 0, null, null);
			}
			//해당 데이터를 가져왔는데 플레이어 정보가 없을 경우(게스트 로그인 처리)
			else
			{
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eACCOUNT_GUESTMEMBERJOIN_REQ, 0, 0, null, null);
			}
		}
		//고유 번호는 있으나, 타입이 없다.
		else if (sUserInfo.iLoginType == 0)
		{
			//페이스북 로그인 중이라면, 구글 연동이므로.
			if (this.m_bFacebookLogin == true)
			{
				// With a session but login type 0 and Facebook active, the account is linked
				// through a new-member join request, again behind the system popup.
				this.SetSysPopup(true, this.sLanguage[10][173].strOutString);
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eACCOUNT_NEWMEMBERJOIN_REQ, 0, 0, null, null);
			}
			// 혹시 로그인 중단 및 다른 작업을 스스로 할 수도 있게 하고
			// 그렇지 않다면, 기본 값을 줘서 이루지게 하자.
			else
			{
				// Without Facebook, the logo scene lets BM_cLogo decide whether to show its login
				// button; every other scene refreshes at once.
				switch (this.strSceneName)
				{
					//로고
					case "0_Logo":
						StartCoroutine(GameObject.FindObjectOfType<BM_cLogo>().MB_CheckShowLoginBtn());
						break;
					default:
						BM_UpdateDataLoginSuc();
						break;
				}
			}
		}
		else
		{
			//패킷이 날라가는 상태라고 본다, 그렇니 로딩 씬 해제하지 말자
		}
	}

	//메시지 관련 new 이미지 표현 처리 
	public void BM_SetMessageCntNewImg()
	{
		// The "new" sprite under the message button is on while iTakeMessageCnt is above zero and
		// off otherwise; other scenes are left alone. FindObjectOfType returns the first active
		// open button it finds.
		switch(this.strSceneName)
		{
			//로비 혹은 월드맵씬 일 때(해당 로직들은 계속 불려질 확률이 높으니 주시할 것)
			case "0_Lobby":
			case "0_World_Map":
			case "0_PVP":
				if (this.sUserInfo.iTakeMessageCnt > 0)
				{
					GameObject.FindObjectOfType<BM_cMessageWndOpenButton>().transform.FindChild("Button_message_UISprite/Button_message_UISprite_New").GetComponent<UISprite>().enabled = true;
				}
				else
				{
					GameObject.FindObjectOfType<BM_cMessageWndOpenButton>().transform.FindChild("Button_message_UISprite/Button_message_UISprite_New").GetComponent<UISprite>().enabled = false;
				}
			break;
		}
	}

	//캐릭터 수령 관련 new 이미지 표현 처리
	public void BM_SetCharaterCntNewImg(int iKind)
	{
		bool[] cbCheckItemId;
		int idx;
		int j;

		// Only iKind 1 recounts m_iCollectRewardTakeCnt; any other value keeps the last count and
		// only redraws the badge.
		if (iKind == 1)
		{
			cbCheckItemId = this.m_abCollectCharInfo;
			// Reset before the loop so each call recounts from zero instead of adding to an old
			// total.
			this.m_iCollectRewardTakeCnt = 0;

			// Each collect reward not yet claimed (m_abCollectRewardCheck false) adds one when all
			// three flags in its case are set; reward 0 counts when flags 4, 59 and 19 are all
			// true. Indexes with no case never count.
			for (idx = 0; idx < MAX_COLLECT_REWARD; idx++)
			{
				if (m_abCollectRewardCheck[idx] == false)
				{
					j = idx;
					switch (j)
					{
						case 0:
							if (cbCheckItemId[4] && cbCheckItemId[59] && cbCheckItemId[19])
								m_iCollectRewardTakeCnt++;
							break;
						case 1:
							if (cbCheckItemId[118] && cbCheckItemId[83] && cbCheckItemId[13])
								m_iCollectRewardTakeCnt++;
							break;
						case 2:
							if (cbCheckItemId[53] && cbCheckItemId[93] && cbCheckItemId[128])
								m_iCollectRewardTakeCnt++;
							break;
						case 3:
							if (cbCheckItemId[132] && cbCheckItemId[112] && cbCheckItemId[67])
								m_iCollectRewardTakeCnt++;
							break;
						case 4:
							if (cbCheckItemId[42] && cbCheckItemId[137] && cbCheckItemId[122])
								m_iCollectRewardTakeCnt++;
							break;
						case 5:
							if (cbCheckItemId[22] && cbCheckItemId[77] && cbCheckItemId[107])
								m_iCollectRewardTakeCnt++;
							break;
						case 6:
							if (cbCheckItemId[6] && cbCheckItemId[31] && cbCheckItemId[26])
								m_iCollectRewardTakeCnt++;
							break;
						case 7:
							if (cbCheckItemId[86] && cbCheckItemId[101] && cbCheckItemId[36])
								m_iCollectRewardTakeCnt++;
							break;
						case 8:
							if (cbCheckItemId[71] && cbCheckItemId[46] && cbCheckItemId[61])
								m_iCollectRewardTakeCnt++;
							break;
						case 9:
							if (cbCheckItemId[131] && cbCheckItemId[111] && cbCheckItemId[66])
								m_iCollectRewardTakeCnt++;
							break;
						case 10:
							if (cbCheckItemId[115] && cbCheckItemId[80] && cbCheckItemId[10])
								m_iCollectRewardTakeCnt++;
							break;
						case 11:
							if (cbCheckItemId[50] && cbCheckItemId[90] && cbCheckItemId[125])
								m_iCollectRewardTakeCnt++;
							break;
						case 12:
							if (cbCheckItemId[5] && cbCheckItemId[30] && cbCheckItemId[25])
								m_iCollectRewardTakeCnt++;
							break;
						case 13:
							if (cbCheckItemId[85] && cbCheckItemId[100] && cbCheckItemId[35])
								m_iCollectRewardTakeCnt++;
							break;
						case 14:
							if (cbCheckItemId[70] && cbCheckItemId[45] && cbCheckItemId[60])
								m_iCollectRewardTakeCnt++;
							break;
						case 15:
							if (cbCheckItemId[130] && cbCheckItemId[110] && cbCheckItemId[65])
								m_iCollectRewardTakeCnt++;
							break;
						case 16:
							if (cbCheckItemId[40] && cbCheckItemId[135] && cbCheckItemId[120])
								m_iCollectRewardTakeCnt++;
							break;
						case 17:
							if (cbCheckItemId[20] && cbCheckItemId[75] && cbCheckItemId[105])
								m_iCollectRewardTakeCnt++;
							break;
					}
				}
			}
		}
		//로비 혹은 월드맵씬 일 때(해당 로직들은 계속 불려질 확률이 높으니 주시할 것)
		switch (strSceneName)
		{
			case "0_Lobby":
			case "0_World_Map":
				// The character button's "new" sprite shows while at least one reward can be
				// taken; it is updated only in lobby and world map.
				if (this.m_iCollectRewardTakeCnt > 0)
				{
					MonoSingleton<BM_cUIController>.Instance.transform.FindChild("UI_Bottom/Button_character/Button_character_UISprite/Button_charater_UISprite_New").GetComponent<UISprite>().enabled = true;
				}
				else
				{
					MonoSingleton<BM_cUIController>.Instance.transform.FindChild("UI_Bottom/Button_character/Button_character_UISprite/Button_charater_UISprite_New").GetComponent<UISprite>().enabled = false;
				}
				break;
		}
	}

	//서버 네트워크 전송 문제(서버 접속 문제 인식) icontinue4000
	public IEnumerator BM_PvpBattleDisConnectNetWorkMsgBox(BM_cNetwork._eNET_ProtocolType eNetReqType, int iMsgType = -1)
	{
		// Only one disconnect box is handled at a time: while the flag is set, further failures
		// are ignored until the box's OK callback clears it.
		if (m_bPvpDisConnectNetWorkMsgBox == true)
			yield break;

		bool bShowMsg = false;

		// iMsgType 0 (battle time-up) allows MAX_RANK_STEP attempts, anything else allows 3. With
		// 3 and a pre-increment, failures 1 and 2 retry and the third shows the box.
		int iTryMax = 0;
		if (iMsgType == 0)
			iTryMax = BM_cAppController.MAX_RANK_STEP;     // 배틀 타임업이면 충분히 재시도하게해준다.
		else
			iTryMax = 3;

		switch (eNetReqType)
		{
			case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_CHECKBATTLE_REQ:
				{
					// m_iPvpBattleDisConnectTryCnt is shared by the check, matching, start and
					// reset-room failures and is not reset here, so their retries draw from one
					// count.
					if ((++m_iPvpBattleDisConnectTryCnt) < iTryMax)
					{
						if (iMsgType == 0)
						{
							// For time-up failures, the retry waits one frame before re-sending.
							yield return null;
						}

						// The battle check is re-sent through the PVP UI controller rather than
						// the network singleton.
						BM_cUIPVPController cController = GameObject.FindObjectOfType<BM_cUIPVPController>();
						cController.StartNet_CheckBattle();
					}
					else
					{
						bShowMsg = true;
					}
				}
				break;

			case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_MATCHING_REQ:
			case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_MATCHING2_REQ:
				{
					if ((++m_iPvpBattleDisConnectTryCnt) < iTryMax)
					{
						if (iMsgType == 0)
						{
							yield return null;
						}

						BM_cUIPVPController cController = GameObject.FindObjectOfType<BM_cUIPVPController>();
						cController.FindBattleMatchAgain();
					}
					else
					{
						bShowMsg = true;
					}
				}
				break;

			case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_START_REQ:
			case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_START2_REQ:
				{
					if ((++m_iPvpBattleDisConnectTryCnt) < iTryMax)
					{
						if (iMsgType == 0)
						{
							yield return null;
						}

						// m_iPVPMode picks the variant to re-send: 0 sends the first request, 1
						// the second; any other mode sends nothing but has still used up an
						// attempt.
						int iMasterMode = MonoSingleton<BM_cAppController>.Instance.m_iPVPMode;
						switch (iMasterMode)
						{
							case 0:
								MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_START_REQ, 0, 0, null, null);
								break;
							case 1:
								MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_START2_REQ, 0, 0, null, null);
								break;
							default:
								break;
						}
					}
					else
					{
						bShowMsg = true;
					}
				}
				break;

			case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_WRITE_REQ:
			case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_WRITE2_REQ:

				// Result writes are not limited by iTryMax. Each failure bumps the write counter,
				// stores the message type and starts BM_coPVPNetSend. The box opens only once
				// m_iPVPProgress has reached 100, which counts as the result already sent.
				m_iPvpDisConnectWriteTryCnt++;
				m_iPvpDisconnectWriteShowMsgType = iMsgType;
				StartCoroutine(BM_coPVPNetSend());

				if (m_iPvpDisConnectWriteTryCnt > 0
					&& MonoSingleton<BM_cGameController>.Instance.m_iPVPProgress >= 100)
				{
					// 이미 결과가 날라가 있으면 패스. 이미 보낸것으로 간주.
					bShowMsg = true;
				}
				break;

			case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_RESET_ROOM_REQ:
			case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_RESET_ROOM2_REQ:
				{
					if ((++m_iPvpBattleDisConnectTryCnt) < iTryMax)
					{
						if (iMsgType == 0)
						{
							yield return null;
						}

						int iMasterMode = MonoSingleton<BM_cAppController>.Instance.m_iPVPMode;
						switch (iMasterMode)
						{
							case 0:
								// Room reset passes the stored room number as its last argument.
								MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_RESET_ROOM_REQ, 0, 0, null, MonoSingleton<BM_cAppController>.Instance.m_strBattlePVPRoomNum);
								break;
							case 1:
								MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_RESET_ROOM2_REQ, 0, 0, null, MonoSingleton<BM_cAppController>.Instance.m_strBattlePVPRoomNum);
								break;
							default:
								break;
						}
					}
					else
					{
						bShowMsg = true;
					}
				}
				break;

			case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_TIMEUPDATE_REQ:
			case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_TIMEUPDATE2_REQ:

				// Time updates use their own counter, raise m_bFirstNetSendProgress and start the
				// send coroutine on each failure. The box appears once the count exceeds iTryMax,
				// for example on the fourth failure when iTryMax is 3.
				m_iPvpBattleTimeUpdateCnt++;
				MonoSingleton<BM_cGameController>.Instance.m_bFirstNetSendProgress = true;
				m_iPvpDisconnectWriteShowMsgType = iMsgType;
				StartCoroutine(BM_coPVPNetSend());

				if (m_iPvpBattleTimeUpdateCnt > iTryMax)
				{
					bShowMsg = true;
				}
				break;

			case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_DECK_READ3_REQ:
				// Deck read failures are ignored: no retry and no box.
				break;

			default:
				// Any request type not listed goes straight to the box.
				bShowMsg = true;
				break;
		}

		if (bShowMsg == true)
		{
			// The flag is set before popups close and the box opens, so a failure arriving in
			// between returns early.
			m_bPvpDisConnectNetWorkMsgBox = true;

			switch (strSceneName)
			{
				case "0_PVP":
					// In the PVP scene, the open message and matching popups are closed first; the
					// matching reference is cleared so the popup is not closed twice.
					BM_cUIPVPController cController = GameObject.FindObjectOfType<BM_cUIPVPController>();
					if (cController.goUiPVPMsgBox != null)
					{
						var msgPopup = cController.goUiPVPMsgBox.GetComponent<BM_cMessageBox>();
						msgPopup.ClosePopup();
					}

					if (cController.goUiPVPMatchingBox != null)
					{
						var mathingPopup = cController.goUiPVPMatchingBox.GetComponent<BM_cPvpMatcingBox>();
						mathingPopup.ClosePopup();
						cController.goUiPVPMatchingBox = null;
					}
					break;

				default:
					break;
			}

			// OK releases the PVP textures and loads the lobby for time-up (iMsgType 0) or reloads
			// PVP otherwise, then clears the flag so a later failure can show a box.
			OpenMsgBox(182, 172, null, BM_eMsgboxType.eMSG_OK, null, () =>
			{
				BM_ReleasePvpTexture();

				if (iMsgType == 0)
				{
					MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eLOBBY, true);
				}
				else
				{
					MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.ePVP, true);
				}
				m_bPvpDisConnectNetWorkMsgBox = false;
			});
		}
		else if (string.IsNullOrEmpty(this.sUserInfo.strSessionID) == true)
		{
			// When no box was needed but the session ID is empty, the same popups are closed and a
			// different message leads back to the lobby.
			switch (strSceneName)
			{
				case "0_PVP":
					BM_cUIPVPController cController = GameObject.FindObjectOfType<BM_cUIPVPController>();
					if (cController.goUiPVPMsgBox != null)
					{
						var msgPopup = cController.goUiPVPMsgBox.GetComponent<BM_cMessageBox>();
						msgPopup.ClosePopup();
					}

					if (cController.goUiPVPMatchingBox != null)
					{
						var mathingPopup = cController.goUiPVPMatchingBox.GetComponent<BM_cPvpMatcingBox>();
						mathingPopup.ClosePopup();
						cController.goUiPVPMatchingBox = null;
					}
					break;

				default:
					break;
			}

			m_bPvpDisConnectNetWorkMsgBox = true;
			OpenMsgBox(182, 174, null, BM_eMsgboxType.eMSG_OK, null, () =>
			{
				BM_ReleasePvpTexture();
				MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eLOBBY, true);
				m_bPvpDisConnectNetWorkMsgBox = false;
			});
		}
	}

	/// <summary>
	/// Synchronous handler for the 2- and 4-player, low and ATT battle requests plus a few lobby
	/// requests. It shares the guard flag, popup cleanup and lobby return with the coroutine, and
	/// its OK callbacks always load the lobby.
	/// </summary>
	public void BM_PvpDisConnectNetWorkMsgBox(BM_cNetwork._eNET_ProtocolType eNetReqType, int iMsgType = -1)
	{
		if (m_bPvpDisConnectNetWorkMsgBox == true)
			return;

		bool bShowMsg = false;

		switch (eNetReqType)
		{
			case BM_cNetwork._eNET_ProtocolType.ePVP_4BATTLE_PROGRESS_WRITE_REQ:
			case BM_cNetwork._eNET_ProtocolType.ePVP_4LOWBATTLE_PROGRESS_WRITE_REQ:
			case BM_cNetwork._eNET_ProtocolType.ePVP_2BATTLE_PROGRESS_WRITE_REQ:
			case BM_cNetwork._eNET_ProtocolType.ePVP_2LOWBATTLE_PROGRESS_WRITE_REQ:
			case BM_cNetwork._eNET_ProtocolType.ePVP_ATTBATTLE_PROGRESS_WRITE_REQ:

				// Progress writes follow the same rule as the coroutine: BM_coPVPNetSend handles
				// the resend timing, and the box appears only once progress is 100.
				m_iPvpDisConnectWriteTryCnt++;
				m_iPvpDisconnectWriteShowMsgType = iMsgType;
				StartCoroutine(BM_coPVPNetSend());

				if (m_iPvpDisConnectWriteTryCnt > 0
					&& MonoSingleton<BM_cGameController>.Instance.m_iPVPProgress >= 100)
				{
					// 이미 결과가 날라가 있으면 패스. 이미 보낸것으로 간주.
					bShowMsg = true;
				}
				break;
			case BM_cNetwork._eNET_ProtocolType.ePVP_4BATTLE_START_REQ:
			case BM_cNetwork._eNET_ProtocolType.ePVP_4LOWBATTLE_START_REQ:
			case BM_cNetwork._eNET_ProtocolType.ePVP_2BATTLE_START_REQ:
			case BM_cNetwork._eNET_ProtocolType.ePVP_2LOWBATTLE_START_REQ:
			case BM_cNetwork._eNET_ProtocolType.ePVP_ATTBATTLE_START_REQ:
				switch (strSceneName)
				{
					case "0_PVP":
						BM_cUIPVPController cController = GameObject.FindObjectOfType<BM_cUIPVPController>();
						// Start retries have their own counter with a limit of 10: attempts 1 to 9
						// restart play and the tenth shows the box. In game nothing happens, and
						// any other scene returns before the session check below.
						if ((++m_iPvpDisConnectStartPlayTryCnt) < 10)
							cController.BM_StartNetPvpPlay();
						else
							bShowMsg = true;
                        break;
					case "0_InGame":
						break;
					default:
						return;
				}
				break;
			case BM_cNetwork._eNET_ProtocolType.ePVP_4MACHING_REQ:
			case BM_cNetwork._eNET_ProtocolType.ePVP_4LOWMACHING_REQ:
			case BM_cNetwork._eNET_ProtocolType.ePVP_2MACHING_REQ:
			case BM_cNetwork._eNET_ProtocolType.ePVP_2LOWMACHING_REQ:
			case BM_cNetwork._eNET_ProtocolType.ePVP_AI2LOWMACHING_REQ:
			case BM_cNetwork._eNET_ProtocolType.ePVP_AI2HIHGMACHING_REQ:
			case BM_cNetwork._eNET_ProtocolType.ePVP_ATTMACHING_REQ:
				switch (strSceneName)
				{
					case "0_PVP":
						BM_cUIPVPController cController = GameObject.FindObjectOfType<BM_cUIPVPController>();
						// Matching failures always search again and use no counter, so this branch
						// never shows a box.
						cController.FindMatch();						// 여기서 ShowMsg 하면 무한 루프
						break;
					case "0_InGame":
						break;
					default:
						return;
				}
				break;
			case BM_cNetwork._eNET_ProtocolType.ePVP_4MATCHING_PREROOM_CHECK_REQ:
			case BM_cNetwork._eNET_ProtocolType.ePVP_4MATCHING_PREROOM_GETDATA_REQ:

				// Pre-room check and data failures only close the PVP message box, if one is open.
				if (GameObject.FindObjectOfType<BM_cUIPVPController>().goUiPVPMsgBox != null)
				{
					GameObject.FindObjectOfType<BM_cUIPVPController>().goUiPVPMsgBox.GetComponent<BM_cMessageBox>().ClosePopup();
				}

				break;

			case BM_cNetwork._eNET_ProtocolType.ePVP_DECK_WRITE_REQ:

				// Deck writes are re-sent while the counter stays under 3; after that the failure
				// is dropped with no box.
				if ((++m_iPvpDisConnectTryCnt) < 3)
				{
					MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_DECK_WRITE_REQ, 0, 0, null, null);
				}

				break;

			case BM_cNetwork._eNET_ProtocolType.ePVP_GET_WEEKLY_ENDTIME_REQ:
			case BM_cNetwork._eNET_ProtocolType.eUINFO_LOGIN4_GETUSERINFO_REQ:

				// Weekly end time and user info failures show the maintenance message only when
				// bClickBook is set, and return before the session check. This box has no callback
				// and the flag stays false.
				if (MonoSingleton<BM_cSceneController>.Instance.bClickBook == true)
				{
					m_bPvpDisConnectNetWorkMsgBox = false;
                    OpenMsgBox(182, 161, null, BM_eMsgboxType.eMSG_OK, null, null, null, false, 1);          // 서버 점검
				}
				return;

			case BM_cNetwork._eNET_ProtocolType.eEVENT_PVP_FREEHEART_REQ:    // 신규 프리 하트로 시작되는 패킷이 실패하면 바로 팅기게
				// Free-heart failures skip any retry and go straight to the box.
				bShowMsg = true;
				break;

			default:
				break;
		}

		if (bShowMsg == true)
		{
			// Set before the popups close so another failure in the meantime returns at the top.
			m_bPvpDisConnectNetWorkMsgBox = true;

			switch (strSceneName)
			{
				case "0_PVP":
					BM_cUIPVPController cController = GameObject.FindObjectOfType<BM_cUIPVPController>();
					if (cController.goUiPVPMsgBox != null)
					{
						var msgPopup = cController.goUiPVPMsgBox.GetComponent<BM_cMessageBox>();
						msgPopup.ClosePopup();
					}

					if (cController.goUiPVPMatchingBox != null)
					{
						var mathingPopup = cController.goUiPVPMatchingBox.GetComponent<BM_cPvpMatcingBox>();
						mathingPopup.ClosePopup();
						cController.goUiPVPMatchingBox = null;
					}
					break;

				default:
					break;
			}

			OpenMsgBox(182, 172, null, BM_eMsgboxType.eMSG_OK, null, () =>
			{
				BM_ReleasePvpTexture();
				// Unlike the coroutine, OK here always returns to the lobby, whatever iMsgType
				// was.
				MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eLOBBY, true);
				m_bPvpDisConnectNetWorkMsgBox = false;
			});
		}
		else if (string.IsNullOrEmpty(this.sUserInfo.strSessionID) == true)
		{
			switch (strSceneName)
			{
				case "0_PVP":
					BM_cUIPVPController cController = GameObject.FindObjectOfType<BM_cUIPVPController>();
					if (cController.goUiPVPMsgBox != null)
					{
						var msgPopup = cController.goUiPVPMsgBox.GetComponent<BM_cMessageBox>();
						msgPopup.ClosePopup();
					}

					if (cController.goUiPVPMatchingBox != null)
					{
						var mathingPopup = cController.goUiPVPMatchingBox.GetComponent<BM_cPvpMatcingBox>();
						mathingPopup.ClosePopup();
						cController.goUiPVPMatchingBox = null;
					}
					break;

				default:
					break;
			}
			// The empty-session box takes the same steps as in the coroutine: close the PVP
			// popups, set the flag, then lobby on OK.
			m_bPvpDisConnectNetWorkMsgBox = true;
			OpenMsgBox(182, 174, null, BM_eMsgboxType.eMSG_OK, null, () =>
			{
				BM_ReleasePvpTexture();
				MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eLOBBY, true);
				m_bPvpDisConnectNetWorkMsgBox = false;
			});
		}
	}

	/// <summary>
	/// Waits up to fTime seconds of frame time, or until m_iPVPProgress is exactly 100, then sets
	/// m_bPVPNetSendEnd; it sends nothing itself. Each handler call starts a new instance, so
	/// several can run at once.
	/// </summary>
	public IEnumerator BM_coPVPNetSend()
	{
		float fCheckTime = 0.0f;
		float fTime = 2.0f;
		if (MonoSingleton<BM_cGameController>.Instance.m_bPVPFastSendDelay == true)
		{
			// The fast-send flag cuts the wait from 2 seconds to 1.
			fTime = 1.0f;
		}

		while (true)
		{
			// Time.deltaTime is scaled by timeScale, so at timeScale 0 the loop ends only when
			// progress reaches 100.
			fCheckTime += Time.deltaTime;
			if (fCheckTime > fTime)
			{
				break;
			}

			if (MonoSingleton<BM_cGameController>.Instance.m_iPVPProgress == 100)           // 결과가 왔으면 패스. 잘 됬네
			{
				break;
			}

			yield return null;
		}

		MonoSingleton<BM_cGameController>.Instance.m_bPVPNetSendEnd = true;
	}

	/// <summary>
	/// Removes the first message with the given ID and refreshes the message list in the current
	/// scene. Then it recounts, saves and redraws the badge, and those three steps run even when no
	/// ID matched.
	/// </summary>
	public void BM_MessageBoxRemoveList(long lMsgID)
	{
		for (int i = 0; i < this.sUserInfo.lMessageList.Count; i++)
		{
			if (sUserInfo.lMessageList[i].lMsgBoxID == lMsgID)
			{
				this.sUserInfo.lMessageList.Remove(this.sUserInfo.lMessageList[i]);

				switch (this.strSceneName)
				{
					//로비 혹은 월드맵씬 일 때(해당 로직들은 계속 불려질 확률이 높으니 주시할 것)
					case "0_Lobby":
					case "0_World_Map":
						//로비나 월드맵에서는 메시지 씬이 공용 UI이므로.
						MonoSingleton<BM_cUIController>.Instance.cMessageUI.SetMsgItem();

						break;
					case "0_PVP":
						GameObject.FindObjectOfType<BM_cUIPVPController>().cMsgUI.SetMsgItem();
						break;
					default:
						break;
				}
				// Stops after the first removal, so the shortened list is not indexed further and
				// any later message with the same ID stays.
				break;
			}
		}

		//남아있는 메시지 개수 넣어줌
		this.sUserInfo.iTakeMessageCnt = this.sUserInfo.lMessageList.Count;

		// The count set above is saved under DAT_USERITEM before BM_SetMessageCntNewImg reads it
		// for the badge.
		BM_cSaveData(BM_cAppController.DAT_USERITEM, false);

		BM_SetMessageCntNewImg();
	}

	//Pvp 넷 날리기
	public void BM_GoPvpNet()
	{
		// Invoke calls BM_ReleasePvpTexture by name 1.7 seconds later, so renaming that method
		// would stop the call; the back button is then blocked and the PVP scene starts loading.
		Invoke("BM_ReleasePvpTexture", 1.7f);
		bPushBackButton = false;
		MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.ePVP, true);
	}
}

/*
 * Decides whether a network request may be queued and how a request's failure is handled when the
 * app is offline. StartNetwork checks the request in order: sign-in, enum range, connection,
 * tutorial and session. When every check passes, it appends the result of BM_NetReq to
 * queueNetwork. When the connection flag is off, StartNetwork asks CheckNetworkState, which
 * branches first on the scene name ("0_Logo" or any other scene) and then on the request type.
 * CheckNetworkState's result tells StartNetwork whether to stop. Both methods read and write flags
 * on the BM_cAppController singleton, including sUserInfo.strSessionID, and CheckNetworkState can
 * also clear queueNetwork.
 */
using UnityEngine;
using P31RestKit;

public partial class BM_cNetwork : MonoSingleton<BM_cNetwork>
{
	/// <summary>
	/// Reacts to a request that could not be sent, based on the current scene and the request type.
	/// It returns true when the failure was handled here. It returns false only for unlisted
	/// request types below ePVP_4BATTLE_PROGRESS_WRITE_REQ, and StartNetwork then keeps going with that request.
	/// </summary>
	public bool CheckNetworkState(BM_cNetwork._eNET_ProtocolType eNetReqType, int iType)
	{
		// Starts as true, so every listed case counts as handled, including the cases that only
		// break. For those, StartNetwork returns without queueing the request.
		bool result = true;
		// Runs before every branch, so the system popup is turned off even on the early return for
		// the free-heart request.
		MonoSingleton<BM_cAppController>.Instance.SetSysPopup(false, string.Empty);

		// A failed stage free-heart request is handled silently, with no message and no flag
		// change, before the scene is even checked.
		if (eNetReqType == BM_cNetwork._eNET_ProtocolType.eEVENT_STAGE_FREEHEART_REQ)
		{
			return result;
		}

		// Only two branches exist, "0_Logo" and everything else. A null scene name also goes to
		// the outer default, because a C# string switch sends null to default.
		switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
		case "0_Logo":
            switch (eNetReqType)
            {
                case BM_cNetwork._eNET_ProtocolType.eCHKBIT2_REQ:
                case BM_cNetwork._eNET_ProtocolType.eCHKBITFRIENDS_REQ:
                    // In the logo scene both check requests only reload "cmn9" and "cmn12". In
                    // other scenes eCHKBITFRIENDS_REQ also calls BM_UpdateDataLoginSuc.
                    MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn9");
                    MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn12");
                    break;

                case BM_cNetwork._eNET_ProtocolType.eCHKBIT_NETSTART_REQ:
                    MonoSingleton<BM_cAppController>.Instance.m_bLogoCheckVer = true;
                    break;

                // These two types are listed so that they are handled with no action. Without
                // these cases they would reach the default branch, whose outcome depends on where
                // they sit in the enum.
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_VERSION_UPDATE_CHECK_REQ:
                    break;

                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_MEMBER_SECESSION_REQ:
                    break;

                // 네트워크 로그인 실패
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_NEWLOGIN_REQ:
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_LOGIN1_MAIN_REQ:
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_LOGIN2_ITEM_REQ:
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_LOGIN3_SEVERTIME_REQ:
                case BM_cNetwork._eNET_ProtocolType.eUINFO_LOGIN4_GETUSERINFO_REQ:
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_LOGIN5_COLLECT_REQ:
                case BM_cNetwork._eNET_ProtocolType.eEVENT_LOGIN_FREEHEART_REQ:
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_FBLOGIN_REQ:
                case BM_cNetwork._eNET_ProtocolType.eSHOP_CHARACTERBAG_REQ:
                case BM_cNetwork._eNET_ProtocolType.eUINFO_SETUSERINFO_REQ:
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_MEMBERJOIN_REQ:
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_GUESTMEMBERJOIN_REQ:
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_NEWMEMBERJOIN_REQ:
                case BM_cNetwork._eNET_ProtocolType.eITEM_SELECT_ITEM_INFO_REQ:
                case BM_cNetwork._eNET_ProtocolType.eITEM_SELECT_ITEM_SHUFFLE_REQ:
                    
                    // 세션 풀어지는 경우 플래그 설정
                    if (!string.IsNullOrEmpty(MonoSingleton<BM_cAppController>.Instance.sUserInfo.strSessionID))
                    {
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.strSessionID = "1";
                    }

                    // This needs a BM_cLogo in the loaded scene. The coroutine runs on this
                    // component, so it stops if this object is disabled or destroyed.
                    StartCoroutine(FindObjectOfType<BM_cLogo>().MB_CheckShowLoginBtn());
                    
                    break;

                // Listed so that these failures count as handled without any visible reaction.
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_FBSEARCH_STAGE_REQ:
                case BM_cNetwork._eNET_ProtocolType.eSTAGEINFO_SEND_SCORE_REQ:
                    break;

                case BM_cNetwork._eNET_ProtocolType.eMESSAGE_STAGE_CLEAR_REWARD_REQ:
                case BM_cNetwork._eNET_ProtocolType.eMESSAGE_BOSS_CLEAR_REWARD_REQ:
                    // Stage and boss reward failures get the same popup in both scene branches.
                    MonoSingleton<BM_cAppController>.Instance.BM_StageClearNetErrorPopup();
                    break;

                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_NEW_FBSEARCH_STAGE_REQ:
                    MonoSingleton<BM_cAppController>.Instance.m_bSetFriendMaxStageNum = true;
                    break;

                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_FBSEARCH10_REQ:
                    // Only an index type of 0 reloads "cmn9" and sets the flag. For any other
                    // value nothing happens, but the failure is still reported as handled.
                    if( MonoSingleton<BM_cAppController>.Instance.m_iSetFriendAccountidxType == 0 )
                    {
                        MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn9");
                        MonoSingleton<BM_cAppController>.Instance.m_bSetFriendAccountidx = true;
                    }
                    
                    break;

                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_CHECKBATTLE_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_MATCHING_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_START_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_WRITE_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_RESET_ROOM_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_TIMEUPDATE_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_MATCHING2_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_START2_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_WRITE2_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_RESET_ROOM2_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_TIMEUPDATE2_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_DECK_READ3_REQ:

                    // 서버연결끊어짐
                    StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_PvpBattleDisConnectNetWorkMsgBox(eNetReqType,iType));
                    break;

				default:
					// This depends on the enum order. Every unlisted type declared at or after
					// ePVP_4BATTLE_PROGRESS_WRITE_REQ gets the PvP disconnect box, so moving enum members
					// changes which failures show it.
					if (eNetReqType >= BM_cNetwork._eNET_ProtocolType.ePVP_4BATTLE_PROGRESS_WRITE_REQ)
					{
						// Unlike the battle box above, this disconnect box is a plain call, not a
						// coroutine.
						MonoSingleton<BM_cAppController>.Instance.BM_PvpDisConnectNetWorkMsgBox(eNetReqType, iType);
					}
					else
					{
                        // Unlisted types before ePVP_4BATTLE_PROGRESS_WRITE_REQ are left unhandled here.
                        result = false;
					}
					break;
			}
			break;

		// Covers every scene other than "0_Logo". Login failures are handled differently here, and
		// several request types are handled only in this branch.
		default:
            switch (eNetReqType)
            {
                case BM_cNetwork._eNET_ProtocolType.eCHKBIT2_REQ:
                    // The message box opens only when iType is 2. StartNetwork always passes 0, so
                    // a failure it reports shows no box.
                    if (iType == 2)
                    {
                        MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(182, 163, null, BM_eMsgboxType.eMSG_OK, null, null, null, false, 1,0);
                    }
                    // This runs for any iType. It drops every pending request in queueNetwork and
                    // clears the wait flag, so requests queued earlier are lost.
                    this.queueNetwork.Clear();
                    this.bWaitResponse = false;
                    break;

                case BM_cNetwork._eNET_ProtocolType.eCHKBITFRIENDS_REQ:
                    MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn9");
                    MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn12");
                    MonoSingleton<BM_cAppController>.Instance.BM_UpdateDataLoginSuc();
                    break;

                case BM_cNetwork._eNET_ProtocolType.eCHKBIT_NETSTART_REQ:
                    MonoSingleton<BM_cAppController>.Instance.m_bLogoCheckVer = true;
                    break;

                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_MEMBER_SECESSION_REQ:
                    break;

                // 네트워크 로그인 실패
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_NEWLOGIN_REQ:
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_LOGIN1_MAIN_REQ:
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_LOGIN2_ITEM_REQ:
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_LOGIN3_SEVERTIME_REQ:
                case BM_cNetwork._eNET_ProtocolType.eUINFO_LOGIN4_GETUSERINFO_REQ:
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_LOGIN5_COLLECT_REQ:
                case BM_cNetwork._eNET_ProtocolType.eEVENT_LOGIN_FREEHEART_REQ:
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_FBLOGIN_REQ:
                case BM_cNetwork._eNET_ProtocolType.eSHOP_CHARACTERBAG_REQ:
                case BM_cNetwork._eNET_ProtocolType.eUINFO_SETUSERINFO_REQ:
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_MEMBERJOIN_REQ:
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_GUESTMEMBERJOIN_REQ:
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_NEWMEMBERJOIN_REQ:
                case BM_cNetwork._eNET_ProtocolType.eITEM_SELECT_ITEM_INFO_REQ:
                case BM_cNetwork._eNET_ProtocolType.eITEM_SELECT_ITEM_SHUFFLE_REQ:
                    // 세션 풀어지는 경우 플래그 설정
                    if (!string.IsNullOrEmpty(MonoSingleton<BM_cAppController>.Instance.sUserInfo.strSessionID))
                    {
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.strSessionID = "1";
                    }

                    // 게임내 로그인을 한 후 재접속은 하지 않음
                    MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin = false;
                    break;

                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_FBSEARCH_STAGE_REQ:
                case BM_cNetwork._eNET_ProtocolType.eSTAGEINFO_SEND_SCORE_REQ:
                    break;

                case BM_cNetwork._eNET_ProtocolType.eMESSAGE_STAGE_CLEAR_REWARD_REQ:
                case BM_cNetwork._eNET_ProtocolType.eMESSAGE_BOSS_CLEAR_REWARD_REQ:
                    MonoSingleton<BM_cAppController>.Instance.BM_StageClearNetErrorPopup();
                    break;

                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_NEW_FBSEARCH_STAGE_REQ:
                    MonoSingleton<BM_cAppController>.Instance.m_bSetFriendMaxStageNum = true;
                    break;

                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_FBSEARCH10_REQ:
                    if( MonoSingleton<BM_cAppController>.Instance.m_iSetFriendAccountidxType == 0 )
                    {
                        MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn9");
                        MonoSingleton<BM_cAppController>.Instance.m_bSetFriendAccountidx = true;
                    }
                    
                    break;

                case BM_cNetwork._eNET_ProtocolType.eITEM_USE_INGAME_ITEM_REQ:
                    // Shows a notice whose text ends with iType in brackets, for example "[0]"
                    // when the call comes from StartNetwork.
                    MonoSingleton<BM_cAppController>.Instance.OpenMsgBox("알림", MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]
                    {
                        "인터넷 연결이 원활 하지 않아요! [",
                        iType,
                        "]"
                    }), BM_eMsgboxType.eMSG_OK, null, delegate
                    {
                        // iSearchIDNetKindIndex is read when the OK callback runs, not when the
                        // box opens. Only 20 turns the item timer off. 21, 22 and every other
                        // value do nothing.
                        switch (MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex)
                        {
                            case 20:
                                MonoSingleton<BM_cGameController>.Instance.BM_ActiveItemTime(false);
                                return;

                            case 21:
                                return;

                            case 22:
                                return;

                            default:
                                return;
                        }
                    }, null);
                    break;

                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_KAKAO_BUDDY_COUNT_REQ:
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_KAKAO_BUDDY_CNT_REQ:
                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_KAKAO_NOINSTALL_BUDDY_CHECK_REQ:
                case BM_cNetwork._eNET_ProtocolType.eITEM_REWARD_INSTALLED_KAKAO_TEM_REQ:
                    // Clears the sending flag so that these requests are not left marked as in
                    // progress after a failed send.
                    MonoSingleton<BM_cAppController>.Instance.m_iNetSending = false;
                    break;

                case BM_cNetwork._eNET_ProtocolType.eACCOUNT_NEW_FB_GET_STAGE_REQ:
                    // Checks for null before isActiveAndEnabled. If the rank view is missing or
                    // inactive, IsLoadRank keeps its current value.
                    if (MonoSingleton<BM_cAppController>.Instance.cRankview != null
                     && MonoSingleton<BM_cAppController>.Instance.cRankview.isActiveAndEnabled)
                    {
                        MonoSingleton<BM_cAppController>.Instance.cRankview.IsLoadRank = false;
                    }
                    break;

                // 광고
                case BM_cNetwork._eNET_ProtocolType.eITEM_SHOW_AD_CNT_REQ:
                case BM_cNetwork._eNET_ProtocolType.eITEM_REWARD_ADV_ADDITEM_REQ:
                    // The scene name is read again here, but since this is the non-logo branch
                    // only "0_World_Map" acts. Every other scene leaves the ad flag alone.
                    switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
                    {
                        case "0_World_Map":
                            MonoSingleton<BM_cWorldMapController>.Instance.bAutoAdView = false;
                            break;
                    }
                    break;

                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_CHECKBATTLE_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_MATCHING_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_START_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_WRITE_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_RESET_ROOM_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_TIMEUPDATE_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_MATCHING2_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_START2_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_WRITE2_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_RESET_ROOM2_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_TIMEUPDATE2_REQ:
                case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_DECK_READ3_REQ:
                    
                    // 서버연결끊어짐
                    StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_PvpBattleDisConnectNetWorkMsgBox(eNetReqType,iType));
                    break;

				default:
					// Same enum-order rule as in the logo-scene default: types at or after
					// ePVP_4BATTLE_PROGRESS_WRITE_REQ get the disconnect box, and earlier ones
					// return false.
					if (eNetReqType >= BM_cNetwork._eNET_ProtocolType.ePVP_4BATTLE_PROGRESS_WRITE_REQ)
					{
						MonoSingleton<BM_cAppController>.Instance.BM_PvpDisConnectNetWorkMsgBox(eNetReqType, iType);
					}
					else
					{
                        result = false;
					}
					break;
			}
			break;
		}

		// A true result tells StartNetwork to drop the request. False lets the request go on to
		// the tutorial and session checks.
		return result;
	}

	/// <summary>
	/// Every early return drops the request silently. The arguments, including callback, reach
	/// nothing except BM_NetReq, so a dropped request never touches its callback here.
	/// </summary>
	public void StartNetwork(BM_cNetwork._eNET_ProtocolType eNetReqType, int iValue = 0, int iValue2 = 0, NetworkCallback callback = null, string strValue = null, string strValue2 = null, long lValue = 0L, long lValue2 = 0L, int iValue3 = 0, long lValue3 = 0L, string strValue3 = null)
	{
        // When sign-in is missing, this logs through the Android bridge, starts LoginGPGS and
        // drops the current request. The request is not retried here.
        if (!FindObjectOfType<google>().Is_Auth() )
        {
            AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "Is_Auth() is false !! Again LoginGPGS");
            FindObjectOfType<google>().LoginGPGS();
            return;
        }
        
        // eSHOP_BUY_CASH_REQ is the one type that skips the enum range check.
        if( eNetReqType != _eNET_ProtocolType.eSHOP_BUY_CASH_REQ )
        {
            // This relies on the enum order. Only types from eCHKBIT_REQ through
            // ePVP_BATTLE_DECK_READ3_REQ, inclusive, get past this point.
            if( eNetReqType < _eNET_ProtocolType.eCHKBIT_REQ || eNetReqType > _eNET_ProtocolType.ePVP_BATTLE_DECK_READ3_REQ )
            {
                return;
            }
        }

        // Because of short-circuit evaluation, CheckNetworkState runs only while m_bConnectNetwork
        // is false. For example, an offline eACCOUNT_LOGIN1_MAIN_REQ is handled there and dropped.
        // An unhandled type returns false and continues even while offline.
        if (!MonoSingleton<BM_cAppController>.Instance.m_bConnectNetwork && CheckNetworkState(eNetReqType, 0))
        {
            return;
        }

        // The tutorial check comes after the offline handling, so failure reactions still happen
        // during the tutorial, but no request is queued.
        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
        {
            return;
        }

		switch (eNetReqType)
		{
		// These check, login and join types are queued without a session ID, because a session ID
		// may not exist yet when they are sent.
		case BM_cNetwork._eNET_ProtocolType.eCHKBIT_REQ:
		case BM_cNetwork._eNET_ProtocolType.eCHKBIT_NETSTART_REQ:
		case BM_cNetwork._eNET_ProtocolType.eNEW_LOGIN:
		case BM_cNetwork._eNET_ProtocolType.eNEW_MEMBERJOIN:
		case BM_cNetwork._eNET_ProtocolType.eNEW_SELECTGAMERECORD:
		case BM_cNetwork._eNET_ProtocolType.eNEW_UPDATESINGLERECORD:
		case BM_cNetwork._eNET_ProtocolType.eNEW_UPDATEMULTIRECORD:
		case BM_cNetwork._eNET_ProtocolType.eNEW_UPDATEJEWEL:
		case BM_cNetwork._eNET_ProtocolType.eACCOUNT_NEWLOGIN_REQ:
		case BM_cNetwork._eNET_ProtocolType.eACCOUNT_LOGIN1_MAIN_REQ:
		case BM_cNetwork._eNET_ProtocolType.eACCOUNT_MEMBERJOIN_REQ:
		case BM_cNetwork._eNET_ProtocolType.eACCOUNT_GUESTMEMBERJOIN_REQ:
		case BM_cNetwork._eNET_ProtocolType.eACCOUNT_NEWMEMBERJOIN_REQ:
		case BM_cNetwork._eNET_ProtocolType.eACCOUNT_SEARCH_ID_REQ:
		case BM_cNetwork._eNET_ProtocolType.eCHKBIT2_REQ:
		case BM_cNetwork._eNET_ProtocolType.eCHKBITFRIENDS_REQ:
			break;
		default:
			// Every other type needs a non-empty session ID. With a null or empty ID the request
			// is dropped. The "1" written by CheckNetworkState still passes this check.
			if (string.IsNullOrEmpty(MonoSingleton<BM_cAppController>.Instance.sUserInfo.strSessionID))
			{
				return;
			}
			break;
		}

		// All arguments are passed unchanged to BM_NetReq, and its result is added to
		// queueNetwork. Nothing in this method sends it.
		this.queueNetwork.Enqueue(BM_NetReq(eNetReqType, iValue, iValue2, callback, strValue, strValue2, lValue, lValue2, iValue3, lValue3, strValue3));
	}
}

using UnityEngine;
using System.Collections.Generic;
using System;
using JSONUsing;
using P31RestKit;

public partial class BM_cNetwork : MonoSingleton<BM_cNetwork>
{
	
	/// <summary>
	/// 주간PVP 랭킹
	/// </summary>
	private void NetRes_GetWeeklyData(BM_cNetwork._eNET_ProtocolType etype, JSONNode json, JSONNode jsonArray)
	{
		if(json == null && jsonArray == null) return;
		
		switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
		case "0_PVP":
			
			BM_cUIPVPController _PVPController = FindObjectOfType<BM_cUIPVPController>();
			List<BM_cItemPVPPlayerRank> _beforeData = new List<BM_cItemPVPPlayerRank>();
			List<BM_cItemPVPPlayerRank> _afterData = new List<BM_cItemPVPPlayerRank>();
			List<BM_cItemPVPPlayerRank> _sumData = new List<BM_cItemPVPPlayerRank>();
			
			if(jsonArray != null)
			{
				for(int i =0; i < jsonArray.Count ; i ++)
				{
					JSONClass node = jsonArray[i].AsObject;
					
					switch(node["result"].Value)
					{
					case "1":
						
						if(i == 0)
						{
							for(int beforecount = 0; beforecount < _PVPController.cItemGrid_WeeklyPlayer.m_listData.Count ; beforecount ++)
							{
								_beforeData.Add( _PVPController.cItemGrid_WeeklyPlayer.m_listData[beforecount] as BM_cItemPVPPlayerRank);
							}
						}
						
						BM_cItemPVPPlayerRank _ItemPVPPlayerRank = new BM_cItemPVPPlayerRank();
						_ItemPVPPlayerRank.iUserRank = _PVPController.iStartShowRank + i;
						_ItemPVPPlayerRank.lPvpRankAccountIndex = long.Parse(node["accountindex"].Value);
						_ItemPVPPlayerRank.strPvpUserName = BM_cFileManager.DecryptText(node["charname"].Value);
						_ItemPVPPlayerRank.strPvpItemUrl = node["picurl"].Value;
						_ItemPVPPlayerRank.iWeeklyRankScore = int.Parse(node["Wrp"].Value);
						_ItemPVPPlayerRank.iAccRankListScore = int.Parse(node["Arp"].Value);
						_ItemPVPPlayerRank.iWin = int.Parse(node["win"].Value);
						_ItemPVPPlayerRank.iLose = int.Parse(node["lose"].Value);
						
						if(_beforeData.Count > 99)
						{
							_ItemPVPPlayerRank.Index = _PVPController.cItemGrid_WeeklyPlayer.m_listData.Count;
							_afterData.Add(_ItemPVPPlayerRank);
						}
						else _PVPController.cItemGrid_WeeklyPlayer.AddItem(_ItemPVPPlayerRank ,false);
						
						
						if(MonoSingleton<BM_cAppController>.Instance.m_bRankLoadSuccess == false) MonoSingleton<BM_cAppController>.Instance.m_bRankLoadSuccess = true;
						
						break;
					case "-51": // max count over
					{
						if( _PVPController.iStartShowRank == 1 )
						{
							if( _PVPController.cItemGrid_WeeklyPlayer.transform.childCount > 0 )
							{
								_PVPController.cItemGrid_WeeklyPlayer.ClearItem(true);
								_PVPController.cItemGrid_WeeklyPlayer.RemoveCellAll();
							}
						}
						else
						{
							_PVPController.iStartShowRank -= 10 ;
						}
						
						if(MonoSingleton<BM_cAppController>.Instance.m_bRankLoadSuccess == true) MonoSingleton<BM_cAppController>.Instance.m_bRankLoadSuccess = false;
					}
						break;
					default:
						MonoSingleton<BM_cAppController>.Instance.BM_PvpDisConnectNetWorkMsgBox(etype, -1);
						if(MonoSingleton<BM_cAppController>.Instance.m_bRankLoadSuccess == true) MonoSingleton<BM_cAppController>.Instance.m_bRankLoadSuccess = false;
						break;
						
						
					}
				}
				if(MonoSingleton<BM_cAppController>.Instance.m_bRankLoadSuccess)
				{
					if(_beforeData.Count > 99 )
					{
						
						_PVPController.cItemGrid_WeeklyPlayer.ClearItem(true);
						if(_PVPController.iScrollDirection > 0  )
						{
							for(int j = 0 ; j < _beforeData.Count ; j ++)
							{
								if( j < 10 ) _PVPController.BM_ReleaseOtherUserAvatar(_beforeData[j] );
								else _sumData.Add(_beforeData[j]);
							}
							for(int k = 0 ; k < _afterData.Count ; k ++)
							{
								_afterData[k].Index = _beforeData.Count + k;
								_sumData.Add(_afterData[k]);
							}
						}
						else if(_PVPController.iScrollDirection < 0 )
						{
							for(int k = 0 ; k <  _afterData.Count ; k ++)
							{
								_afterData[k].Index = k;
								_sumData.Add(_afterData[k]);
							}
							int cnt = (_beforeData.Count + 9) / 10 * 10 ;
							for(int j = 0 ; j < _beforeData.Count ; j ++)
							{
								if(j < cnt - 10 )
								{
									_beforeData[j].Index = j + 10;
									_sumData.Add(_beforeData[j]   );
								}
								else
								{
									_PVPController.BM_ReleaseOtherUserAvatar(_beforeData[j]);
								}
							}
						}
						for(int newCreate = 0 ; newCreate < _sumData.Count ; newCreate ++)
						{
							_PVPController.cItemGrid_WeeklyPlayer.AddItem(_sumData[newCreate], false);
						}
						
					}
					
					if(_PVPController.cItemGrid_WeeklyPlayer.m_listData != null && _PVPController.cItemGrid_WeeklyPlayer.m_listData.Count > 0){
						
						for(int k = 0 ; k < _PVPController.cItemGrid_WeeklyPlayer.m_listData.Count ; k ++)
						{
							_PVPController.cItemGrid_WeeklyPlayer.m_listData[k].Index = k;
						}
						_PVPController.cItemGrid_WeeklyPlayer.UpdateAllCellData();
					}
				}
			}
			else
			{
				switch(json["result"].Value)
				{
				case "1":
					
					break;
				case "-51": // max count over
				{
					if( _PVPController.iStartShowRank == 1 )
					{
						if( _PVPController.cItemGrid_WeeklyPlayer.transform.childCount > 0 )
						{
							_PVPController.cItemGrid_WeeklyPlayer.ClearItem(true);
							_PVPController.cItemGrid_WeeklyPlayer.RemoveCellAll();
						}
					}
					else
					{
						_PVPController.iStartShowRank -= 10 ;
					}

					MonoSingleton<BM_cAppController>.Instance.m_bRankLoadSuccess = false;
				}
					break;
				default:
					MonoSingleton<BM_cAppController>.Instance.BM_PvpDisConnectNetWorkMsgBox(etype, -1);
					MonoSingleton<BM_cAppController>.Instance.m_bRankLoadSuccess = false;
					break;
				}
			}
			break;
		default:
			break;
		}
		
	}
	
	/// <summary>
	/// fb 자랑하기 스프링 받기
	/// </summary>
	private void NetRes_MessageFBBoast(BM_cNetwork._eNET_ProtocolType etype, JSONNode json)
	{
		switch(json["result"].Value)
		{
		case "1":
			int i_getsping = int.Parse(json["spring"].Value) - MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSpring;
			MonoSingleton<BM_cAppController>.Instance.BM_SetUserSpring(int.Parse(json["spring"].Value));
			
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.eSOUNDEF_PLAYER_SHOT,0,false);
			
			MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(82, 19, null, BM_eMsgboxType.eMSG_OK,null, delegate {
				if(MonoSingleton<BM_cUI_Ingame>.Instance.m_bNextReset) MonoSingleton<BM_cUI_Ingame>.Instance.BM_IngameGoWorld();
				else MonoSingleton<BM_cUI_Ingame>.Instance.BM_RestartFn();
				
			},null,false,i_getsping);
			
			break;
			
		case "-1": // 24시간 간 충전 불가
			MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(182, 170, null, BM_eMsgboxType.eMSG_OK,null, delegate {
				if(MonoSingleton<BM_cUI_Ingame>.Instance.m_bNextReset) MonoSingleton<BM_cUI_Ingame>.Instance.BM_IngameGoWorld();
				else MonoSingleton<BM_cUI_Ingame>.Instance.BM_RestartFn();
			},null,false);
			
			break;
			
		default:
			MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
			break;
		}
		
		
	}
	
	/// <summary>
	/// 내 PVP 랭킹 정보
	/// </summary>
	private static void NetRes_PVPGetMyRank(BM_cNetwork._eNET_ProtocolType etype, JSONNode json, JSONNode jsonArray)
	{
		if(json == null && jsonArray == null) return;
		
		if(jsonArray != null)
		{
			for(int i =0 ; i < jsonArray.Count ; i ++)
			{
				JSONClass node = jsonArray[i].AsObject;
				switch(node["result"].Value)
				{
				case "1":
					
					if(long.Parse(node["accountindex"].Value) == MonoSingleton<BM_cAppController>.Instance.sUserInfo.lAccountIndex)
					{
						MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPvpWeeklyRP = int.Parse(node["Wrp"].Value);
						MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPRanking = int.Parse(node["myrank"].Value);
						MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPWinCount =  int.Parse(node["win"].Value);
						MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPLoseCount = int.Parse(node["lose"].Value);
					}
					
					break;
				case "-51": // weekly 갱신 후 내 랭킹 리셋
					MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPvpWeeklyRP = 0;
					MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPRanking = 0;
					
					break;
				default:
					MonoSingleton<BM_cAppController>.Instance.BM_PvpDisConnectNetWorkMsgBox(etype, -1);
					break;
					
				}
			}
		}
		else
		{
			switch(json["result"].Value)
			{
			case "1":
				
				if(long.Parse(json["accountindex"].Value) == MonoSingleton<BM_cAppController>.Instance.sUserInfo.lAccountIndex)
				{
					MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPvpWeeklyRP = int.Parse(json["Wrp"].Value);
					MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPRanking = int.Parse(json["myrank"].Value);
					MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPWinCount =  int.Parse(json["win"].Value);
					MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPLoseCount = int.Parse(json["lose"].Value);
				}
				
				break;
			case "-51": // weekly 갱신 후 내 랭킹 리셋
				MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPvpWeeklyRP = 0;
				MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPRanking = 0;
				
				break;
			default:
				MonoSingleton<BM_cAppController>.Instance.BM_PvpDisConnectNetWorkMsgBox(etype, -1);
				break;
				
			}
		}
	}
	
	
	/// <summary>
	/// 다른 유저 덱 정보
	/// </summary>
	private static void NetRes_DeckRead2(BM_cNetwork._eNET_ProtocolType etype, JSONNode json)
	{
		switch(json["result"].Value)
		{
		case "1":
			switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
			{
			case "0_PVP":
				BM_cUIPVPController _PVPController = FindObjectOfType<BM_cUIPVPController>();
				_PVPController.PVPUserDeckView(_PVPController.iPVPDeckSetValue1, _PVPController.lPVPDeckSetValue2, json ) ;
				break;
			default:
				break;
			}
			
			break;
		default:
			MonoSingleton<BM_cAppController>.Instance.BM_PvpDisConnectNetWorkMsgBox(etype, -1);
			break;
		}
	}
	
	/// <summary>
	/// 다른 유저 정보 보기 (로컬 덱빌딩)
	/// </summary>
	private static void NetRes_PVPDeckRead(BM_cNetwork._eNET_ProtocolType etype, JSONNode json)
	{
		switch(json["result"].Value)
		{
		case "1":
			switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
			{
			case "0_PVP":
				BM_cUIPVPController _PVPController = FindObjectOfType<BM_cUIPVPController>();
				_PVPController.PVPUserDeckView(_PVPController.iPVPDeckSetValue1, _PVPController.lPVPDeckSetValue2, json ) ;
				break;
			default:
				break;
			}
			break;
		default:
			MonoSingleton<BM_cAppController>.Instance.BM_PvpDisConnectNetWorkMsgBox(etype, -1);
			break;
		}
	}
	
	/// <summary>
	/// 유저 덱 정보 (로컬 덱빌딩)
	/// </summary>
	private static void NetRes_PVPDeckWrite(BM_cNetwork._eNET_ProtocolType etype, JSONNode json)
	{
		switch(json["result"].Value)
		{
		case "1":
			for(int i = 0 ; i < 3 ; i ++)
			{
				MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharPvpBagIndex[i] = MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[i];
			}
			break;
		default:
			MonoSingleton<BM_cAppController>.Instance.BM_PvpDisConnectNetWorkMsgBox(etype, -1);
			break;
		}
	}
	
	
	
	
	/// <summary>
	/// 대전 시작 (최종 매칭 이후 접속)
	/// </summary>
	private static void NetResPVPBattleStart(BM_cNetwork._eNET_ProtocolType etype, JSONNode json)
	{
		switch(json["result"].Value)
		{
		case "1":
			#if (UNITY_EDITOR || APP_LOG)
			Debug.LogWarning("lobby ==> PVP : success Enter = "+json.ToString());
			#endif
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBoosterItem = int.Parse(json["rpbooster"].Value);
			MonoSingleton<BM_cAppController>.Instance.BM_GoIngameFPVPLobby(false);
			break;
		default:
			MonoSingleton<BM_cAppController>.Instance.BM_PvpDisConnectNetWorkMsgBox(etype, -1);
			break;
		}
	}
	
	
	
	/// <summary>
	/// PVP WEEKLY EXPIRETIME 받기
	/// </summary>
	private static void NetRes_PVPGetWeeklyEndTime(BM_cNetwork._eNET_ProtocolType etype, JSONNode json)
	{
		switch(json["result"].Value)
		{
		case "1":
			MonoSingleton<BM_cAppController>.Instance.m_bNetCheckPvpEndTime= true;
			MonoSingleton<BM_cAppController>.Instance.lPvpWeeklyExpiretime = long.Parse(json["endtme"].Value);
			
			break;
		default:
			MonoSingleton<BM_cAppController>.Instance.BM_PvpDisConnectNetWorkMsgBox(etype, -1);
			break;
		}
	}
	
	
	/// <summary>
	/// PVP 점검중인지 체크
	/// </summary>
	private static void NetRes_CheckPVPStatus(BM_cNetwork._eNET_ProtocolType etype, JSONNode json)
	{
		switch(json["result"].Value)
		{
		case "1":
			///pvp점검 유무 체크
			break;
		default:
			//점검유무 체크중  에러 발생 >> 오류 메세지 출력
			MonoSingleton<BM_cAppController>.Instance.BM_PvpDisConnectNetWorkMsgBox(etype, -1);
			break;
		}
	}
	
	/// <summary>
	/// 서버로 부터 PVP 점검중 매세지
	/// </summary>
	private static void NetRes_PVPStatus(JSONNode json)
	{
		switch(json["status"].Value)
		{
		case "1":
			//점검중이 아님을 플래그로 넣어줌
			MonoSingleton<BM_cAppController>.Instance.m_iCheckPvpEnter = 1;
			break;
		default:
			//점검중 메세지 출력
			MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(275, 277, null , BM_eMsgboxType.eMSG_OK , null, null, null,false);
			MonoSingleton<BM_cAppController>.Instance.m_iCheckPvpEnter = 2;
			break;
		}
	}
	
	
	/// <summary>
	/// PVP 매칭 취소 요청후 매칭해쉬 리셋
	/// </summary>
	private static void NetRes_PVPCancelMatching(BM_cNetwork._eNET_ProtocolType etype, JSONNode json)
	{
		switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
		case "0_PVP":
			if(MonoSingleton<BM_cAppController>.Instance.m_NetPvpCancelMatchingPos )
			{
				if(FindObjectOfType<BM_cUIPVPController>().goUiPVPMsgBox != null) FindObjectOfType<BM_cUIPVPController>().goUiPVPMsgBox.GetComponent<BM_cMessageBox>().ClosePopup();
			}
			break;
		}
		
		switch(json["result"].Value)
		{
		case "1":
			if(MonoSingleton<BM_cAppController>.Instance.m_NetPvpCancelMatchingPos) MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount = 0;
			
			MonoSingleton<BM_cAppController>.Instance.m_NetPvpCancelMatchingPos = false;
			break;
		default:
			MonoSingleton<BM_cAppController>.Instance.BM_PvpDisConnectNetWorkMsgBox(etype, -1);
			break;
		}
		MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;
	}
	
	/// <summary>
	/// UinfoGetUserInfo 유저 플레이정보
	/// </summary>
	private static void NetRes_UinfoGetUserInfo(BM_cNetwork._eNET_ProtocolType etype, JSONNode json)
	{
		switch(json["result"].Value)
		{
		case "1":
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iUserGrade =int.Parse((string)json["level"]);
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.iExp =   int.Parse((string)json["exp"]);
			
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPWinCount = int.Parse((string)json["pvpwin"]);
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPLoseCount = int.Parse((string)json["pvplost"]);
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPTotalRP = int.Parse((string)json["accrank"]);
			
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBoosterItem = int.Parse((string)json["booster"]);
			MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn1_2");
			break;
		case "-4":
		case "-5":
		default:
			MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
			break;
		}
	}
	
	/// <summary>
	/// BM_NET_CHAR_GET_SERVERTIME
	/// </summary>
	private static void NetRes_CharGetServertime(BM_cNetwork._eNET_ProtocolType etype, JSONNode json)
	{
		switch(json["result"].Value)
		{
		case "1":
			MonoSingleton<BM_cAppController>.Instance.m_bNetCheckServerTime = true;
			MonoSingleton<BM_cAppController>.Instance.m_lServerTime = long.Parse((string)json["servertime"]);
			break;
		case "-7":
			break;
		default:
			MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
			break;
		}
	}
	
	private void NetRes_AccountSearchID(BM_cNetwork._eNET_ProtocolType etype, JSONNode json)
	{
		#if (UNITY_EDITOR || APP_LOG)
		Debug.LogError("NetRes_AccountSearchID : "+json.ToString());
		#endif
		
		switch(json["result"].Value)
		{
		case "1":
			
			string strgoogleid = (string)json["googleID"];
			string strcharname = (string)json["Charname"];
			
			switch(MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKind)
			{
			case 0://메시지 리스트 유저 명
				BM_sMailBox sMsg = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList[MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex];
				sMsg.strMsgBoxSendusername = strcharname;
				MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList[MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex] = sMsg;
				switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
				{
				case "0_Lobby":
				case "0_World_Map":
					
					if( MonoSingleton<BM_cUIController>.Instance.cMessageUI.isActiveAndEnabled)
					{
						MonoSingleton<BM_cUIController>.Instance.cMessageUI.BM_UpdateMessageItemText
							(MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex, sMsg);
					}
					break;
					
				case "0_PVP":
					if(FindObjectOfType<BM_cUIPVPController>().cMsgUI.isActiveAndEnabled)
					{
						FindObjectOfType<BM_cUIPVPController>().cMsgUI.BM_UpdateMessageItemText
							(MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex, sMsg);
					}
					break;
				}
				break;
			case 1://구글 프사 로드 - 랭킹, 친구
				switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
				{
					
				case "0_PVP":
					StartCoroutine
						(
							FindObjectOfType<BM_cUIPVPController>().BM_coLoadGGOtherUserAvatar
							(2,strgoogleid, MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex)
						);
					break;
				}
				break;
			}
			break;
		default:
			if(MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKind == 0)
				MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
			break;
		}
	}
	
	private void NetRes_AccountSetPush(BM_cNetwork._eNET_ProtocolType etype, JSONNode json)
	{
		#if (UNITY_EDITOR || APP_LOG)
		Debug.LogError("NetRes_AccountSetPush : "+json.ToString());
		#endif
		
		switch(json["result"].Value)
		{
		case "0":
		case "1":
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsRecievePush = !MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsRecievePush;
			MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn2");
			
			switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
			{
			case "0_Lobby":
				if(MonoSingleton<BM_cUIController>.Instance.cSettingUI.isActiveAndEnabled)
				{
					bool isOn = !MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsRecievePush;
				}
				break;
			}
			break;
		default:
			MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
			break;
		}
	}
	
	
	
	/// <summary>
	/// 카카오 친구 추가
	/// </summary>
	private void NetRes_AccountAddKakaoBuddy(BM_cNetwork._eNET_ProtocolType etype, JSONNode json)
	{
		switch(json["result"].Value)
		{
		case "1":
		case "-3":
			MonoSingleton<BM_cAppController>.Instance.BM_AddRewardInviteFbFriends(MonoSingleton<BM_cAppController>.Instance.m_strSearchIDNetKind);
			
			break;
		default:
			MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
			break;
		}
	}
	
	/// <summary>
	/// 카카오 친구 수
	/// </summary>
	private void NetRes_AccountKakaoCount(BM_cNetwork._eNET_ProtocolType etype, JSONNode json)
	{
		switch(json["result"].Value)
		{
		case "1":
			MonoSingleton<BM_cAppController>.Instance.m_iNetSending = false;
			MonoSingleton<BM_cAppController>.Instance.m_iCurInviteFriendsCnt = int.Parse(json["fcount"].Value);
			MonoSingleton<BM_cAppController>.Instance.m_iNetMaxAccountIdx = MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex + 10;
			break;
		default:
			MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
			break;
		}
	}
	/// <summary>
	/// 카카오 비설치 친구
	/// </summary>
	private void NetRes_AccountNoinstallBuddyCheck(BM_cNetwork._eNET_ProtocolType etype, JSONNode json)
	{
		switch(json["result"].Value)
		{
		case "1": 
			int haveflag;
			int accindex;
			string tmpbutton;
			
			if(MonoSingleton<BM_cUIController>.Instance.cFriendUI.isActiveAndEnabled)
			{
				for(int i = 0; i < 10; i ++)
				{
					tmpbutton = MonoSingleton<BM_cAppController>.Instance.StrbString("button",(i+1).ToString());
					haveflag = int.Parse(json[tmpbutton].Value);
					accindex = MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex + i;
				}
			}
			MonoSingleton<BM_cAppController>.Instance.m_iNetSending = false;
			MonoSingleton<BM_cAppController>.Instance.m_iNetMaxAccountIdx =
				MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex + 10;
			break;
		default:
			MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
			break;
		}
	}
	private void NetRes_AccountKakaoCnt(BM_cNetwork._eNET_ProtocolType etype, JSONNode json)
	{
		MonoSingleton<BM_cAppController>.Instance.m_iNetSending = true;
		
		switch(json["result"].Value)
		{
		case "1":
			MonoSingleton<BM_cAppController>.Instance.m_iCurInviteFriendsCnt = int.Parse(json["fcount"].Value);
			MonoSingleton<BM_cAppController>.Instance.m_iNetMaxAccountIdx =
				MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex + 10;
			break;
		default:
			MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
			break;
		}
	}
	
	private void NetRes_ItemRewardInstalledKakaoTem(BM_cNetwork._eNET_ProtocolType etype, JSONNode json)
	{
		#if (UNITY_EDITOR || APP_LOG)
		Debug.LogError("NetRes_ItemRewardInstalledKakaoTem :" +json.ToString());
		#endif
		MonoSingleton<BM_cAppController>.Instance.m_iNetSending = true;
		
		switch(json["result"].Value)
		{
		case "1":
		case "-1":
			int i;
			int getrewardidx = MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex;
			switch(getrewardidx)
			{
			case 0://카카오 친구들 초대
				
				for(i = 0; i < 4; i ++)
					MonoSingleton<BM_cAppController>.Instance.m_abInviteFriendsReward[i] = false;
				if(int.Parse(json["reward1"].Value) == 1)
					MonoSingleton<BM_cAppController>.Instance.m_abInviteFriendsReward[0] = true;
				if(int.Parse(json["reward2"].Value) == 1)
					MonoSingleton<BM_cAppController>.Instance.m_abInviteFriendsReward[1] = true;
				if(int.Parse(json["reward3"].Value) == 1)
					MonoSingleton<BM_cAppController>.Instance.m_abInviteFriendsReward[2] = true;
				if(int.Parse(json["reward4"].Value) == 1)
					MonoSingleton<BM_cAppController>.Instance.m_abInviteFriendsReward[3] = true;
				
				switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
				{
				case "0_Lobby":
				case "0_World_Map":
					MonoSingleton<BM_cUIController>.Instance.cFriendUI.EnableInviteBtn();
					for(i = 0; i < 4; i ++)
					{
						if(MonoSingleton<BM_cAppController>.Instance.m_abInviteFriendsReward[i])
							MonoSingleton<BM_cUIController>.Instance.cFriendUI.DisableInviteBtn(i);
					}
					break;
				}
				return;
			default:
				break;
			}
			
			if(json["result"].Value.Equals("1"))
				MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(82, 162, null , BM_eMsgboxType.eMSG_OK , null, null, null,false);
			//수령완료
			switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
			{
			case "0_Lobby":
			case "0_World_Map":
				MonoSingleton<BM_cUIController>.Instance.cFriendUI.
					DisableInviteBtn(MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex - 1);
				break;
			}
			break;
		default:
			MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
			break;
		}
	}
	
	private void NetRes_MessageRewardCollection(BM_cNetwork._eNET_ProtocolType etype, JSONNode json)
	{
		switch(json["result"].Value)
		{
		case "1":
			MonoSingleton<BM_cAppController>.Instance.m_abCollectRewardCheck[MonoSingleton<BM_cAppController>.Instance.
					m_iNetTempValue] = true;
			FindObjectOfType<BM_cCharacterCollectUI>().BM_CollectUpdataData(MonoSingleton<BM_cAppController>.Instance.
					m_iNetTempValue);
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.eSOUNDEF_PLAYER_SHOT,0,false);
			MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(82, 162, null , BM_eMsgboxType.eMSG_OK , null, null, null,false);
			MonoSingleton<BM_cAppController>.Instance.m_iCollectRewardTakeCnt --;
			switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
			{
			case "0_Lobby":
			case "0_World_Map":// refresh icon  ( setactive false )
				MonoSingleton<BM_cAppController>.Instance.BM_SetCharaterCntNewImg(0);
				break;
			}
			break;
		case "-7": // 이전에 받은 리워드
			MonoSingleton<BM_cAppController>.Instance.m_abCollectRewardCheck[MonoSingleton<BM_cAppController>.Instance.
					m_iNetTempValue] = true;
			FindObjectOfType<BM_cCharacterCollectUI>().BM_CollectUpdataData(MonoSingleton<BM_cAppController>.Instance.
					m_iNetTempValue);
			MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(182, 170, null , BM_eMsgboxType.eMSG_OK , null, null, null,false);
			MonoSingleton<BM_cAppController>.Instance.m_iCollectRewardTakeCnt --;
			switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
			{
			case "0_Lobby":
			case "0_World_Map":// refresh icon  ( setactive false )
				MonoSingleton<BM_cAppController>.Instance.BM_SetCharaterCntNewImg(0);
				break;
			}
			break;
		default:
			MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
			break;
		}
	}
	
	private void NetRes_MessageDay(BM_cNetwork._eNET_ProtocolType etype, JSONNode json)
	{
		switch(json["result"].Value)
		{
		case "1":
			MonoSingleton<BM_cAppController>.Instance.m_bNetCheckDayReward = true;
			MonoSingleton<BM_cAppController>.Instance.m_iDailyRewardCurDay = int.Parse(json["eventno"].Value);
			StartCoroutine(MonoSingleton<BM_cUIController>.Instance.BM_ShowDailyGift(MonoSingleton<BM_cAppController>.Instance.m_iDailyRewardCurDay));
			break;
		case "-40":
			MonoSingleton<BM_cAppController>.Instance.m_bNetCheckDayReward = true;
			MonoSingleton<BM_cSceneController>.Instance.BM_CheckLobbyTuto(eTUTORIAL.eTUTO_SECTION_8_OKAY);
			break;
		default:
			MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
			break;
		}
	}
	
	private static void NetRes_MessageAddHeart(BM_cNetwork._eNET_ProtocolType etype, JSONNode json)
	{
		switch(json["result"].Value)
		{
		case "1":
			MonoSingleton<BM_cAppController>.Instance.BM_MessageBoxRemoveList(MonoSingleton<BM_cAppController>.Instance.m_lMsgTakeMsguid);
			break;
		default:
			MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
			break;
		}
		MonoSingleton<BM_cAppController>.Instance.m_bMsgTakeSending = false;	// as the take reply does, so receiving all goes on
	}
	
	
	
}

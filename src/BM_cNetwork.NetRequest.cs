/*
 * Builds one server request from a protocol type and a set of general-purpose arguments, then
 * sends it as a Unity coroutine. BM_NetReq first resets the parameter arrays. A first switch
 * decides whether a RotateLoading indicator starts, where it appears and what bWaitResponse holds.
 * A second switch sets the endpoint path in m_strProtocol and fills arStrParams with field names
 * and arObjParamData with values at matching indexes, and many cases also copy arguments onto the
 * BM_cAppController singleton. The PVP matching and cancel requests can end the coroutine without
 * sending anything; every other path waits on BM_SendServer with the filled arrays and the
 * callback.
 */
using System;
using System.Collections;
using UnityEngine;
using P31RestKit;


public partial class BM_cNetwork  : MonoSingleton<BM_cNetwork> {
	
	
/// <summary>
/// The int, long and string arguments are general slots whose meaning depends on etype. For
/// example, iValue is a stage index for eNEW_UPDATESINGLERECORD but an item code for
/// eSHOP_BUY_CASH_REQ. A case reads only the slots it needs and ignores the rest, and wherever a
/// case reads a slot the caller did not pass, the default 0 or null is sent as it is.
/// </summary>
public IEnumerator BM_NetReq(_eNET_ProtocolType etype, int iValue = 0, int iValue2 = 0, NetworkCallback callback = null
		,string strValue = null,string strValue2 = null, long lValue = 0, long lValue2 = 0, int iValue3 = 0
		,long lValue3 = 0,string strValue3 = null)
{
	// Only the eSTAGEINFO_SEND_SCORE_REQ case builds this string; on every other path it stays
	// null and is never placed in the arrays.
	string strTemp = null;
	
	// Read once, before either switch runs; most cases take the session id and other user fields
	// from this local.
	BM_sUserInfo sUser = MonoSingleton<BM_cAppController>.Instance.sUserInfo;
	
	//인자 초기화
	ResetParams();
	
	//로딩 표시 없이 보내는 프로토콜들
	switch(etype)
	{
	case _eNET_ProtocolType.eEVENT_STAGE_FREEHEART_REQ:
	case _eNET_ProtocolType.ePVP_4BATTLE_PROGRESS_WRITE_REQ:
	case _eNET_ProtocolType.ePVP_4LOWBATTLE_PROGRESS_WRITE_REQ:
	case _eNET_ProtocolType.ePVP_2BATTLE_PROGRESS_WRITE_REQ:
	case _eNET_ProtocolType.ePVP_2LOWBATTLE_PROGRESS_WRITE_REQ:
	case _eNET_ProtocolType.ePVP_AI2LOWBATTLE_PROGRESS_WRITE_REQ:
	case _eNET_ProtocolType.ePVP_AI2HIGHBATTLE_PROGRESS_WRITE_REQ:
		case _eNET_ProtocolType.ePVP_CANCEL_ATTMATCHING_REQ:
		case _eNET_ProtocolType.ePVP_ATTBATTLE_PROGRESS_WRITE_REQ:
	case _eNET_ProtocolType.ePVP_GET_WEEKLY_DATA_FBID_REQ:
	case _eNET_ProtocolType.ePVP_DECK_WRITE_REQ:
	case _eNET_ProtocolType.ePVP_CANCEL_MATCHING_REQ:
		case _eNET_ProtocolType.ePVP_BATTLE_WRITE_REQ:
		case _eNET_ProtocolType.ePVP_BATTLE_WRITE2_REQ:
	case _eNET_ProtocolType.eITEM_SHOW_AD_CNT_REQ:
	case _eNET_ProtocolType.eCHAR_GET_SERVERTIME_REQ:
	case _eNET_ProtocolType.eITEM_GET_AD_TABLE_REQ:
	case _eNET_ProtocolType.eMESSAGE_SELECT_MESSAGE_CNT_REQ:
	case _eNET_ProtocolType.eACCOUNT_FBSEARCH_STAGE_REQ:
	case _eNET_ProtocolType.eACCOUNT_NEW_FBSEARCH_STAGE_REQ:
	case _eNET_ProtocolType.eACCOUNT_NEW_FB_GET_STAGE_REQ:
	case _eNET_ProtocolType.eSTAGEINFO_SEND_SCORE_REQ:
	case _eNET_ProtocolType.eMESSAGE_STAGE_CLEAR_REWARD_REQ:
	case _eNET_ProtocolType.eMESSAGE_BOSS_CLEAR_REWARD_REQ:
	case _eNET_ProtocolType.eCHKBIT2_REQ:
	case _eNET_ProtocolType.eCHKBITFRIENDS_REQ:
		break;
		// The collection request clears bWaitResponse but starts no indicator, whereas the ID
		// search just below clears it and still shows one at (-280,500,0).
		case _eNET_ProtocolType.eCHAR_GET_COLLECTION_REQ:
		bWaitResponse = false; 
		break;
		case _eNET_ProtocolType.eACCOUNT_SEARCH_ID_REQ:
		bWaitResponse = false;
		StartCoroutine(RotateLoading(new Vector3(-280,500,0)));
		break;
		// Ranking and weekly data requests wait for the response while the indicator sits at the
		// (-280,500,0) position.
		case _eNET_ProtocolType.eRANK_ACCRANK_REQ:
		case _eNET_ProtocolType.eRANK_MAXSTAGE_REQ:
		case _eNET_ProtocolType.ePVP_GET_MY_RANK_REQ:
		case _eNET_ProtocolType.ePVP_GET_WEEKLY_DATA_REQ:
			bWaitResponse = true;
		StartCoroutine(RotateLoading(new Vector3(-280,500,0)));
		break;
		// Matching requests and the PVP status check show the indicator at (0,0,0) even though
		// bWaitResponse is false.
		case _eNET_ProtocolType.ePVP_4MACHING_REQ:
		case _eNET_ProtocolType.ePVP_4LOWMACHING_REQ:
		case _eNET_ProtocolType.ePVP_2MACHING_REQ:
		case _eNET_ProtocolType.ePVP_2LOWMACHING_REQ:
		case _eNET_ProtocolType.ePVP_AI2LOWMACHING_REQ:
		case _eNET_ProtocolType.ePVP_AI2HIHGMACHING_REQ:
		case _eNET_ProtocolType.ePVP_ATTMACHING_REQ:
		case _eNET_ProtocolType.ePVP_CHECKPVPSTATUS_REQ:
		bWaitResponse = false; 
		StartCoroutine(RotateLoading(new Vector3(0,0,0)));
		break;
		
		case _eNET_ProtocolType.eMESSAGE_DAY_REQ:
		case _eNET_ProtocolType.eNOTFI_SELECTNOTIFICATION_REQ:
		bWaitResponse = true;
		StartCoroutine(RotateLoading(new Vector3(-280,500,0)));
		break;
		
		// The indicator position depends on the current scene name: only "0_Logo" gets (0,0,0),
		// and every other scene gets (-280,500,0).
		case _eNET_ProtocolType.eACCOUNT_VERSION_UPDATE_CHECK_REQ:
		bWaitResponse = true;			
			switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
			{
			case "0_Logo" :
			StartCoroutine(RotateLoading(new Vector3(0,0,0)));
				break;
			default :
			StartCoroutine(RotateLoading(new Vector3(-280,500,0)));
				break;
			}
		break;
		
		default:
		bWaitResponse = true;
		StartCoroutine(RotateLoading(new Vector3(0,0,0)));
		break;
	}
	//===========================================================
	
	//### 타입별 프로토콜 구분
	
	switch(etype)
	{
	// Sends the same path and the single live=1 pair as the eCHKBIT_REQ group further down.
	case _eNET_ProtocolType.eCHKBIT_NETSTART_REQ:
		m_strProtocol = "character/bit";
		arStrParams[0] = "live";
	    arObjParamData[0] = 1;
		break;
	case _eNET_ProtocolType.eACCOUNT_LOGOUT_REQ:
		m_strProtocol = "account/Logout";
		arStrParams[0] = "Sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;
		case _eNET_ProtocolType.eNOTFI_SELECTNOTIFICATION_REQ:
		m_strProtocol = "notification/SelectNotificationInfo";
		arStrParams[0] = "Sessionid";
		arObjParamData[0] = sUser.strSessionID;
		
		break;
	// Besides building the three fields, this case stores iValue in iSearchIDNetKind on the app
	// controller.
	case _eNET_ProtocolType.eACCOUNT_VERSION_UPDATE_CHECK_REQ:
		m_strProtocol = "account/VersionUpdateCheck";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "clientversion";
		arStrParams[2] = "platform";
		arObjParamData[0] = sUser.strSessionID;
		arObjParamData[1] = MonoSingleton<BM_cAppController>.Instance.m_strVersion;
		arObjParamData[2] = 1;//OS
		MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKind = iValue;
		break;

	
	//==============================================================
	//P31 로그인 작업 ==============================================
	case _eNET_ProtocolType.eNEW_LOGIN:
		// Each NGame case first passes a log string to AndroidManager.CallJavaFunc under
		// "LogAndroid" and then builds its fields.
		AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "send_LOGIN");
			m_strProtocol = "NGame/login";
		arStrParams[0] = "id";
		arStrParams[1] = "pw";
		arStrParams[2] = "ostype";
		arStrParams[3] = "clientversion";
		arStrParams[4] = "regid";
		arStrParams[5] = "picurl";
		arStrParams[6] = "googlename";
		// The id, picture URL and display name come from three separate FindObjectOfType<google>()
		// lookups, so a google component has to be present in the loaded scene when this case
		// runs.
		arObjParamData[0] = GameObject.FindObjectOfType<google>().GoogleID();
		arObjParamData[1] = "YOUR_LOGIN_PASSWORD";
		arObjParamData[2] = 1;
		arObjParamData[3] = MonoSingleton<BM_cAppController>.Instance.m_strVersion;
		arObjParamData[4] = MonoSingleton<BM_cAppController>.Instance.m_strRegID;
		arObjParamData[5] = GameObject.FindObjectOfType<google>().GooglePicUrl();
		arObjParamData[6] = GameObject.FindObjectOfType<google>().GoogleName();
		
		break;

	// The member join sends the same first five fields as the NGame login, without picurl and
	// googlename.
	case _eNET_ProtocolType.eNEW_MEMBERJOIN:
			AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "send_MEMBERJOIN");
			m_strProtocol = "NGame/Memberjoin";
		arStrParams[0] = "id";
		arStrParams[1] = "pw";
		arStrParams[2] = "ostype";
		arStrParams[3] = "clientversion";
		arStrParams[4] = "regid";
		arObjParamData[0] = GameObject.FindObjectOfType<google>().GoogleID();
		arObjParamData[1] = "YOUR_LOGIN_PASSWORD";
		arObjParamData[2] = 1;
		arObjParamData[3] = MonoSingleton<BM_cAppController>.Instance.m_strVersion;
		arObjParamData[4] = MonoSingleton<BM_cAppController>.Instance.m_strRegID;

		break;

	case _eNET_ProtocolType.eNEW_SELECTGAMERECORD:
			AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "send_SELECTGAMERECORD");
			m_strProtocol = "NGame/SelectGameRecord";
		arStrParams[0] = "sessionid";
		arStrParams[1] = "start";
		arStrParams[2] = "end";
		// The record range runs from 1 to iProgressStageNum+1; with iProgressStageNum at 9 the
		// request asks for stages 1 through 10.
		arObjParamData[0] = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strSessionID;
		arObjParamData[1] = 1;
		arObjParamData[2] = MonoSingleton<BM_cAppController>.Instance.iProgressStageNum+1;
		
		//최대한 있는 데이터 다받아오게
		
		break;

	case _eNET_ProtocolType.eNEW_UPDATESINGLERECORD:
			AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "send_UPDATESINGLERECORD");
			m_strProtocol = "NGame/UpdateSingleRecord";
		arStrParams[0] = "sessionid";
		arStrParams[1] = "stage";
		arStrParams[2] = "star";
		arStrParams[3] = "points";
		arObjParamData[0] = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strSessionID;
		// iValue indexes ArrsStageProgress and is sent one higher as the stage number: iValue 4
		// reads ArrsStageProgress[4] and sends stage 5.
		arObjParamData[1] = iValue+1;
		arObjParamData[2] = MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[iValue].iGetStar;
		arObjParamData[3] = MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[iValue].iGetScore;
		// The index, score and star are also kept: the index in singlerecordstage and
		// m_lTempNetAccountIdx, the score in m_iNetTempValue and the star in m_iNetTempValue2.
		singlerecordstage = iValue;
		MonoSingleton<BM_cAppController>.Instance.m_lTempNetAccountIdx = iValue;
		MonoSingleton<BM_cAppController>.Instance.m_iNetTempValue = MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[iValue].iGetScore;
		MonoSingleton<BM_cAppController>.Instance.m_iNetTempValue2 = MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[iValue].iGetStar;
		break;

	case _eNET_ProtocolType.eNEW_UPDATEMULTIRECORD:
			AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "send_UPDATEMULTIRECORD");
			m_strProtocol = "NGame/UpdateMultiRecord";
		// j is declared in the switch block's shared scope and reused as the loop counter below.
		int j = 0;
		arStrParams[j] = "sessionid";
		arObjParamData[j] = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strSessionID;
		// After the sessionid pair at index 0, one stage/star/points triple is written for each
		// stage from iValue through iValue2 inclusive, at indexes 1+3j, 2+3j and 3+3j. For iValue
		// 4 and iValue2 6 the loop runs three times, fills indexes 1 to 9, and sends stages 5, 6
		// and 7 from ArrsStageProgress[4] to [6]. If iValue2 is below iValue the loop does not run
		// and only the session id is sent.
		for(j = 0 ; j<iValue2-iValue+1 ; j++)
		{	
			arStrParams[1+j*3] = "stage";
			arStrParams[2+j*3] = "star";
			arStrParams[3+j*3] = "points";
		arObjParamData[1+j*3] = iValue+j+1;
		arObjParamData[2+j*3] = MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[iValue+j].iGetStar;
		arObjParamData[3+j*3] = MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[iValue+j].iGetScore;
		}
		// Both ends of the range are stored in fields after the request is built.
		singlerecordstage = iValue;
		multirecordstage = iValue2;
		break;

	case _eNET_ProtocolType.eNEW_UPDATEJEWEL:
			AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "send_UPDATEJEWEL");
			m_strProtocol = "NGame/UpdateJewel";
		arStrParams[0] = "sessionid";
		arStrParams[1] = "itemcode";
		arObjParamData[0] = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strSessionID;
		// The item code comes from m_iUiBuyIdx on the app controller, not from any argument.
		arObjParamData[1] = MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx;
		break;

	//==============================================================

	case _eNET_ProtocolType.eACCOUNT_NEWLOGIN_REQ:
		m_strProtocol = "account/newlogin";
		arStrParams[0] = "puid";
		arStrParams[1] = "ptype";
		arStrParams[2] = "id";
		arStrParams[3] = "pw";
		arStrParams[4] = "ostype";
		arStrParams[5] = "clientversion";
		arStrParams[6] = "regid";
		// puid and ptype are both sent as 0. The values are written in the order 0, 2, 3, 1, but
		// each lands at the index of its name.
		arObjParamData[0] = 0;
		arObjParamData[2] = sUser.strFaceBookID;
		arObjParamData[3] = MonoSingleton<BM_cAppController>.Instance.m_strpw;
		arObjParamData[1] = 0;
		arObjParamData[4] = 1; //OS
		arObjParamData[5] = MonoSingleton<BM_cAppController>.Instance.m_strVersion;
		arObjParamData[6] = MonoSingleton<BM_cAppController>.Instance.m_strRegID;
		break;
	// Identical to eACCOUNT_NEWLOGIN_REQ except for the path.
	case _eNET_ProtocolType.eACCOUNT_LOGIN1_MAIN_REQ:
		m_strProtocol = "account/login";
		arStrParams[0] = "puid";
		arStrParams[1] = "ptype";
		arStrParams[2] = "id";
		arStrParams[3] = "pw";
		arStrParams[4] = "ostype";
		arStrParams[5] = "clientversion";
		arStrParams[6] = "regid";
		arObjParamData[0] = 0;
		arObjParamData[2] = sUser.strFaceBookID;
		arObjParamData[3] = MonoSingleton<BM_cAppController>.Instance.m_strpw;
		arObjParamData[1] = 0;
		arObjParamData[4] = 1; //OS
		arObjParamData[5] = MonoSingleton<BM_cAppController>.Instance.m_strVersion;
		arObjParamData[6] = MonoSingleton<BM_cAppController>.Instance.m_strRegID;
		break;
	// Login step two sends only the session id to the ad item path, the same path
	// eITEM_SHOW_AD_CNT_REQ uses under a lowercase field name.
	case _eNET_ProtocolType.eACCOUNT_LOGIN2_ITEM_REQ:
		m_strProtocol = "item/SelectADItemReq";
		arStrParams[0] = "Sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;
	case _eNET_ProtocolType.eACCOUNT_LOGIN3_SEVERTIME_REQ:
		m_strProtocol = "character/GetServerTime";
		arStrParams[0] = "Sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;
		
	case _eNET_ProtocolType.eACCOUNT_LOGIN5_COLLECT_REQ:
		m_strProtocol = "Item/CollectionCheck";
		arStrParams[0] = "Sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;
	case _eNET_ProtocolType.eACCOUNT_MEMBERJOIN_REQ:
		m_strProtocol = "account/Memberjoin";
		arStrParams[0] = "id";
		arStrParams[1] = "pw";
		arStrParams[2] = "ostype";
		arStrParams[3] = "clientversion";
		arStrParams[4] = "regid";
		arStrParams[5] = "email";
		arObjParamData[0] = sUser.strFaceBookID;
		arObjParamData[1] = MonoSingleton<BM_cAppController>.Instance.m_strpw;
		// Here the OS value is the string "1", while the login cases send the int 1.
		arObjParamData[2] = "1"; //OS
		arObjParamData[3] = MonoSingleton<BM_cAppController>.Instance.m_strVersion;
		arObjParamData[4] = MonoSingleton<BM_cAppController>.Instance.m_strRegID;
		// A null or empty email is replaced with "None", so the email field is never sent empty.
		if(string.IsNullOrEmpty(sUser.strUserEmail)){
			arObjParamData[5] = "None";
		}else{
			arObjParamData[5] = sUser.strUserEmail;
		}
		break;
	// Guest join sends no id; it sends only the password, OS, client version and registration id.
	case _eNET_ProtocolType.eACCOUNT_GUESTMEMBERJOIN_REQ:
		m_strProtocol = "account/Guestjoin";
		arStrParams[0] = "pw";
		arStrParams[1] = "ostype";
		arStrParams[2] = "clientversion";
		arStrParams[3] = "regid";
		arObjParamData[0] = MonoSingleton<BM_cAppController>.Instance.m_strpw;
		arObjParamData[1] = "1"; //OS
		arObjParamData[2] = MonoSingleton<BM_cAppController>.Instance.m_strVersion;
		arObjParamData[3] = MonoSingleton<BM_cAppController>.Instance.m_strRegID;
		break;
	case _eNET_ProtocolType.eACCOUNT_NEWMEMBERJOIN_REQ:
		m_strProtocol = "account/NewMemberJoin";
		arStrParams[0] = "id";
		arStrParams[1] = "pw";
		arStrParams[2] = "ostype";
		arStrParams[3] = "clientversion";
		arStrParams[4] = "regid";
		arStrParams[5] = "email";
		arStrParams[6] = "sessionid";
		arStrParams[7] = "charname";
		arObjParamData[0] = sUser.strFaceBookID;
		arObjParamData[1] = MonoSingleton<BM_cAppController>.Instance.m_strpw;
		arObjParamData[2] = "1"; //OS
		arObjParamData[3] = MonoSingleton<BM_cAppController>.Instance.m_strVersion;
		arObjParamData[4] = MonoSingleton<BM_cAppController>.Instance.m_strRegID;
		// Follows the same email rule as the member join above and adds the session id and user
		// name as fields 6 and 7.
		if(string.IsNullOrEmpty(sUser.strUserEmail)){
			arObjParamData[5] = "None";
		}else{
			arObjParamData[5] = sUser.strUserEmail;
		}
		arObjParamData[6] = sUser.strSessionID;
		arObjParamData[7] = sUser.strUserName;
		break;
	case _eNET_ProtocolType.eACCOUNT_FBLOGIN_REQ:
		m_strProtocol = "account/fblogin";
		arStrParams[0] = "sessionid";
		arStrParams[1] = "fbid";
		arObjParamData[0] = sUser.strSessionID;
		arObjParamData[1] = sUser.strFaceBookID;
		break;
	case _eNET_ProtocolType.eACCOUNT_FBSEARCH_STAGE_REQ:
		m_strProtocol = "account/fbSearchReq";
		arStrParams[0] = "sessionid";
		arStrParams[1] = "fbid";
		arStrParams[2] = "stage";
		arObjParamData[0] = sUser.strSessionID;
		// fbid comes from lValue and stage from iValue. iValue is also stored in iSearchIDNetKind,
		// and iValue2 in iSearchIDNetKindIndex.
		arObjParamData[1] = lValue;
		arObjParamData[2] = iValue;
		MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKind = iValue;
		MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex = iValue2;
		break;
	case _eNET_ProtocolType.eACCOUNT_FBSEARCH10_REQ:
		m_strProtocol = "account/fbSearch10Req";
		// i is declared inside this case, but C# switch sections share one scope, so the Kakao
		// cases and the fbAccount50 case later assign and reuse it. Moving or renaming this
		// declaration alone breaks them.
		int i =0;
		arStrParams[i++] = "sessionid";
		arStrParams[i++] = "fbid1";
		arStrParams[i++] = "fbid2";
		arStrParams[i++] = "fbid3";
		arStrParams[i++] = "fbid4";
		arStrParams[i++] = "fbid5";
		arStrParams[i++] = "fbid6";
		arStrParams[i++] = "fbid7";
		arStrParams[i++] = "fbid8";
		arStrParams[i++] = "fbid9";
		// The last name is written without incrementing, so i ends at 10 and is then reset to 0
		// for the values.
		arStrParams[i  ] = "fbid10";
		i = 0;
		arObjParamData[i++] = sUser.strSessionID;
		// The ten ids are m_alNetAccountIdx[0] to [9], so that collection must hold at least ten
		// entries when this runs.
		arObjParamData[i++] = MonoSingleton<BM_cAppController>.Instance.m_alNetAccountIdx[0];
		arObjParamData[i++] = MonoSingleton<BM_cAppController>.Instance.m_alNetAccountIdx[1];
		arObjParamData[i++] = MonoSingleton<BM_cAppController>.Instance.m_alNetAccountIdx[2];
		arObjParamData[i++] = MonoSingleton<BM_cAppController>.Instance.m_alNetAccountIdx[3];
		arObjParamData[i++] = MonoSingleton<BM_cAppController>.Instance.m_alNetAccountIdx[4];
		arObjParamData[i++] = MonoSingleton<BM_cAppController>.Instance.m_alNetAccountIdx[5];
		arObjParamData[i++] = MonoSingleton<BM_cAppController>.Instance.m_alNetAccountIdx[6];
		arObjParamData[i++] = MonoSingleton<BM_cAppController>.Instance.m_alNetAccountIdx[7];
		arObjParamData[i++] = MonoSingleton<BM_cAppController>.Instance.m_alNetAccountIdx[8];
		arObjParamData[i++] = MonoSingleton<BM_cAppController>.Instance.m_alNetAccountIdx[9];
		MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKind = iValue;
		break;

	case _eNET_ProtocolType.eACCOUNT_NEW_FBSEARCH_STAGE_REQ: // eACCOUNT_FBSEARCH10_REQ 프로토콜과 동일
		// Unlike eACCOUNT_FBSEARCH10_REQ, this case leaves iSearchIDNetKind untouched.
		m_strProtocol = "account/MfbSearchReq";
		int y =0;
		arStrParams[y++] = "sessionid";
		arStrParams[y++] = "fbid1";
		arStrParams[y++] = "fbid2";
		arStrParams[y++] = "fbid3";
		arStrParams[y++] = "fbid4";
		arStrParams[y++] = "fbid5";
		arStrParams[y++] = "fbid6";
		arStrParams[y++] = "fbid7";
		arStrParams[y++] = "fbid8";
		arStrParams[y++] = "fbid9";
		arStrParams[y  ] = "fbid10";
		y = 0;
		arObjParamData[y++] = sUser.strSessionID;
		arObjParamData[y++] = MonoSingleton<BM_cAppController>.Instance.m_alNetAccountIdx[0];
		arObjParamData[y++] = MonoSingleton<BM_cAppController>.Instance.m_alNetAccountIdx[1];
		arObjParamData[y++] = MonoSingleton<BM_cAppController>.Instance.m_alNetAccountIdx[2];
		arObjParamData[y++] = MonoSingleton<BM_cAppController>.Instance.m_alNetAccountIdx[3];
		arObjParamData[y++] = MonoSingleton<BM_cAppController>.Instance.m_alNetAccountIdx[4];
		arObjParamData[y++] = MonoSingleton<BM_cAppController>.Instance.m_alNetAccountIdx[5];
		arObjParamData[y++] = MonoSingleton<BM_cAppController>.Instance.m_alNetAccountIdx[6];
		arObjParamData[y++] = MonoSingleton<BM_cAppController>.Instance.m_alNetAccountIdx[7];
		arObjParamData[y++] = MonoSingleton<BM_cAppController>.Instance.m_alNetAccountIdx[8];
		arObjParamData[y++] = MonoSingleton<BM_cAppController>.Instance.m_alNetAccountIdx[9];
		break;

	case _eNET_ProtocolType.eACCOUNT_NEW_FB_GET_STAGE_REQ:
		m_strProtocol = "account/fbIDScoreReq";
		int k =0;
		int iTemp = 0;
		arStrParams[k++] = "accountindex";
		arStrParams[k++] = "stage";
		arStrParams[k++] = "fbid1";
		arStrParams[k++] = "fbid2";
		arStrParams[k++] = "fbid3";
		arStrParams[k++] = "fbid4";
		arStrParams[k++] = "fbid5";
		arStrParams[k++] = "fbid6";
		arStrParams[k++] = "fbid7";
		arStrParams[k++] = "fbid8";
		arStrParams[k++] = "fbid9";
		arStrParams[k  ] = "fbid10";
		k = 0;
		// iValue2 selects a page of ten ids: iTemp = iValue2*10, so iValue2 of 2 sends
		// m_alistNetIdx[20] through [29]. The first two values are the account index and the stage
		// in iValue, which is also stored in iSearchIDNetKindIndex.
		iTemp = iValue2*10;
		arObjParamData[k++] = sUser.lAccountIndex;
		arObjParamData[k++] = iValue;
		arObjParamData[k++] = MonoSingleton<BM_cAppController>.Instance.m_alistNetIdx[0+iTemp];
		arObjParamData[k++] = MonoSingleton<BM_cAppController>.Instance.m_alistNetIdx[1+iTemp];
		arObjParamData[k++] = MonoSingleton<BM_cAppController>.Instance.m_alistNetIdx[2+iTemp];
		arObjParamData[k++] = MonoSingleton<BM_cAppController>.Instance.m_alistNetIdx[3+iTemp];
		arObjParamData[k++] = MonoSingleton<BM_cAppController>.Instance.m_alistNetIdx[4+iTemp];
		arObjParamData[k++] = MonoSingleton<BM_cAppController>.Instance.m_alistNetIdx[5+iTemp];
		arObjParamData[k++] = MonoSingleton<BM_cAppController>.Instance.m_alistNetIdx[6+iTemp];
		arObjParamData[k++] = MonoSingleton<BM_cAppController>.Instance.m_alistNetIdx[7+iTemp];
		arObjParamData[k++] = MonoSingleton<BM_cAppController>.Instance.m_alistNetIdx[8+iTemp];
		arObjParamData[k++] = MonoSingleton<BM_cAppController>.Instance.m_alistNetIdx[9+iTemp];
		MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex = iValue;
		break;	

	case _eNET_ProtocolType.eMESSAGE_FBBOAST_REQ:
		m_strProtocol = "message/FbAddSpringReq";
		arStrParams[0] = "sessionid";
		arStrParams[1] = "msg";
		arStrParams[2] = "title";
		arStrParams[3] = "friendaccount";
		arObjParamData[0] = sUser.strSessionID;
		// The message text and title come from strValue and strValue2, and the friend account from
		// lValue.
		arObjParamData[1] = strValue;
		arObjParamData[2] = strValue2;
		arObjParamData[3] = lValue;
		break;
	case _eNET_ProtocolType.eMESSAGE_REWARD_INVITE_FRIENDS:
		m_strProtocol = "message/SendFriendRewardItemReq";
		arStrParams[0] = "type";
		arStrParams[1] = "sessionid";

		// The reward type in iValue is also stored in iSearchIDNetKindIndex.
		arObjParamData[0] =iValue;
		arObjParamData[1] = sUser.strSessionID;
		MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex = iValue;
		break;
	case _eNET_ProtocolType.eSHOP_BUY_CASH_REQ:
			AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "eSHOP_BUY_CASH_REQ : item_code : " + iValue.ToString());
			m_strProtocol = "NCash/CashCheckReq";
		arStrParams[0] = "itemcode";
		arStrParams[1] = "pdata";
		arStrParams[2] = "signature";
		arStrParams[3] = "sessionid";
		arStrParams[4] = "storetype";
		arObjParamData[0] = iValue;
		// pdata and signature are passed through from strValue and strValue2 unchanged, and the
		// store type is always 1 on this path.
		arObjParamData[1] = strValue;
		arObjParamData[2] = strValue2;
		arObjParamData[3] = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strSessionID;
		arObjParamData[4] = 1; //구글마켓활용(1), 원스토어활용(2)
		break;
	case _eNET_ProtocolType.eUINFO_SETUSERINFO_REQ:
		m_strProtocol = "character/CreateCharacter";
		arStrParams[0] = "name";
		arStrParams[1] = "heroid";
		arStrParams[2] = "sessionid";

		arObjParamData[0] = sUser.strUserName;
		// heroid is always sent as 1 when a character is created.
		arObjParamData[1] = 1;
		arObjParamData[2] = sUser.strSessionID;
		break;
	case _eNET_ProtocolType.eFRIENDS_INFO_REQ:
	case _eNET_ProtocolType.ePVP_OTHERUSER_INFO_REQ:
		// Friend info and PVP opponent info share this path and its fields, with the target
		// account taken from lValue.
		m_strProtocol = "Character/SelectOtherCharacterInfo";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "Account";
		
		arObjParamData[0] = sUser.strSessionID;
		arObjParamData[1] = lValue;
		break;
	
	case _eNET_ProtocolType.eCHAR_GET_COLLECTION_REQ:
		m_strProtocol = "character/SelectCollectionInfo";
		arStrParams[0] = "sessionid";
		
		arObjParamData[0] = sUser.strSessionID; 
		// iValue is kept in iSearchIDNetKind, as in the ad count request below.
		MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKind = iValue;
		break;
	
	case _eNET_ProtocolType.eITEM_SHOW_AD_CNT_REQ:
		m_strProtocol = "item/SelectADItemReq";
		arStrParams[0] = "sessionid";
		arObjParamData[0] = sUser.strSessionID;
		MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKind = iValue;
		break;
	case _eNET_ProtocolType.eITEM_REWARD_ADV_ADDITEM_REQ:
		m_strProtocol = "Item/RewardADItemReq";
		arStrParams[0] = "adtype";
		arStrParams[1] = "adsubtype";
		arStrParams[2]="sessionid";
		arObjParamData[0] = iValue;
		arObjParamData[1] = 1;
		arObjParamData[2] = sUser.strSessionID;
		// The system popup is switched off with SetSysPopup(false, string.Empty) before the
		// request is sent.
		MonoSingleton<BM_cAppController>.Instance.SetSysPopup(false, string.Empty);
		MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKind = iValue;
		break;

	case _eNET_ProtocolType.eCHKBIT_REQ:
	case _eNET_ProtocolType.eCHKBIT2_REQ:
	case _eNET_ProtocolType.eCHKBITFRIENDS_REQ:
		// All three bit checks send the same live=1 pair; only the first switch treats them
		// differently, since eCHKBIT_REQ falls to default there.
		m_strProtocol = "character/bit";
		arStrParams[0] = "live";
		arObjParamData[0] = 1;
		break;

	case _eNET_ProtocolType.eSTAGEINFO_SEND_SCORE_REQ:
		strTemp = null;
		// The world comes from BM_GetSceneNumFStage. When iValue lies past that world's
		// iThmEndStageNumDB, the world is looked up again through BM_GetDBSceneNumFStage. The
		// chosen world's start and end stage numbers then bound the loop.
		int iTempNum = MonoSingleton<BM_cAppController>.Instance.BM_GetSceneNumFStage(iValue);
		if(iValue > MonoSingleton<BM_cAppController>.Instance.m_sWorldManager[iTempNum].iThmEndStageNumDB) //보스스테이지
		{
			 iTempNum = MonoSingleton<BM_cAppController>.Instance.BM_GetDBSceneNumFStage(iValue);
		}
		
		int iStart = MonoSingleton<BM_cAppController>.Instance.m_sWorldManager[iTempNum].iTemStartStageNumDB;
		int iEnd = MonoSingleton<BM_cAppController>.Instance.m_sWorldManager[iTempNum].iThmEndStageNumDB;
		// Each stage's star count is appended as text, so stars 3, 2 and 0 across a three-stage
		// world give "320"; appending to the initial null adds nothing. If iStart exceeds iEnd,
		// nothing is appended and stageinfo goes out as null. A count of 10 or more adds two
		// characters for that stage.
		for(int iCount=iStart; iCount<=iEnd; iCount++)
		{
			strTemp += sUser.ArrsStageProgress[iCount].iGetStar.ToString();
		}
		
		m_strProtocol = "Dungeon/UpdateStageInfo";
		arStrParams[0] = "Stage";
		arStrParams[1] = "star";
		arStrParams[2] = "stageinfo";
		arStrParams[3] = "point";
		arStrParams[4] = "sessionid";
		// The stage goes out as iValue+1, and star and point come straight from iValue2 and
		// lValue. The raw index, the score narrowed to int, the star and strValue are copied to
		// the app controller temp fields.
		arObjParamData[0] = iValue+1;
		arObjParamData[1] = iValue2;
		arObjParamData[2] = strTemp;
		arObjParamData[3] = lValue;
		arObjParamData[4] = sUser.strSessionID;
		MonoSingleton<BM_cAppController>.Instance.m_lTempNetAccountIdx = iValue;
		MonoSingleton<BM_cAppController>.Instance.m_iNetTempValue = (int)lValue;
		MonoSingleton<BM_cAppController>.Instance.m_iNetTempValue2 = iValue2;
		MonoSingleton<BM_cAppController>.Instance.m_strNetTemp = strValue;
		break;

	case _eNET_ProtocolType.eSHOP_GACHA_REQ:
		m_strProtocol = "item/GetGachaItemReq";
		arStrParams[0] = "type";
		arStrParams[1] = "theme";
		arStrParams[2] = "messageuid";
		arStrParams[3] = "Sessionid";
		
		arObjParamData[0] = iValue;
		// The theme is derived from iProgressStageNum through BM_GetThemeNumFStage and sent one
		// higher; the gacha type and message uid are stored on the controller.
		arObjParamData[1] = MonoSingleton<BM_cAppController>.Instance.BM_GetThemeNumFStage(MonoSingleton<BM_cAppController>.Instance.iProgressStageNum)+1;
		arObjParamData[2] = lValue;
		arObjParamData[3] = sUser.strSessionID;
		MonoSingleton<BM_cAppController>.Instance.m_iNetGaChaType = iValue;
		MonoSingleton<BM_cAppController>.Instance.m_lMsgTakeMsguid = lValue;
		break;
	
	case _eNET_ProtocolType.eSHOP_CHARACTER_SELL_REQ:
		m_strProtocol = "item/SellMercenary";
		arStrParams[0] = "meruid";
		arStrParams[1] = "sessionid";
		// iValue indexes lCharBag, and the request sends that mercenary's lmeruid rather than the
		// index.
		arObjParamData[0] = sUser.lCharBag[iValue].lmeruid;
		arObjParamData[1] = sUser.strSessionID;
		break;
	
	case _eNET_ProtocolType.eSHOP_CHARACTERBAG_REQ:
		m_strProtocol = "item/Mercenarylist";
		arStrParams[0] = "sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;
	
	case _eNET_ProtocolType.eSHOP_BUYITEM_REQ:
		// The store item index is sent straight from iValue.
		m_strProtocol = "item/BuyStoreItemReq";
		arStrParams[0] = "itemindex";
		arStrParams[1] = "Sessionid";
		arObjParamData[0] = iValue;
		arObjParamData[1] = sUser.strSessionID;
		break;
	
	case _eNET_ProtocolType.eFRIENDS_CHARINFO_REQ:
	case _eNET_ProtocolType.ePVP_OTHERUSER_CHARINFO_REQ:
		m_strProtocol = "item/Othermercenarylist";
		arStrParams[0] = "OtherAccount";
		// The account comes from m_PvpUserDetailInfo on the app controller rather than from an
		// argument, and this path sends no session id.
		arObjParamData[0] = MonoSingleton<BM_cAppController>.Instance.m_PvpUserDetailInfo.iPvpUDIAccountIndex;
		break;
	
	case _eNET_ProtocolType.eSHOP_CHARACTER_UPGRADE_REQ:
		m_strProtocol = "Mercenary/MercenaryPromoteReq";
		arStrParams[0] = "sessionid";
		arStrParams[1] = "preitemindex";
		arStrParams[2] = "meruid";
		arStrParams[3] = "grade";
		
		arObjParamData[0] = sUser.strSessionID;
		// charIndex packs two numbers: charIndex/5 is sent as preitemindex and 1+charIndex%5 as
		// grade, so charIndex 12 gives preitemindex 2 and grade 3.
		arObjParamData[1] = sUser.lCharBag[iValue].charIndex/5;
		arObjParamData[2] = sUser.lCharBag[iValue].lmeruid;
		arObjParamData[3] = 1+sUser.lCharBag[iValue].charIndex%5;
		break;
	
	case _eNET_ProtocolType.eMESSAGE_SELECT_MESSAGE_INFO_REQ:
		m_strProtocol = "Message/SelectMessageInfo";
		arStrParams[0] = "Sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;
	
	case _eNET_ProtocolType.eMESSAGE_TAKE_MESSAGE_ITEM_REQ:
		m_strProtocol = "Message/TakeMessageItem";
		arStrParams[0] = "messageuid";
		arStrParams[1] = "Sessionid";
		arObjParamData[0] = lValue;
		arObjParamData[1] = sUser.strSessionID;
		// The message uid is kept in m_lMsgTakeMsguid, as in the gacha and heart cases.
		MonoSingleton<BM_cAppController>.Instance.m_lMsgTakeMsguid = lValue;
		break;
	case _eNET_ProtocolType.eMESSAGE_STAGE_CLEAR_REWARD_REQ:
		m_strProtocol = "message/SendNormalItemReq";
		arStrParams[0] = "id";
		arStrParams[1] = "sessionid";
		// Stage clear and boss clear rewards both send iValue and copy it to m_iNetTempValue.
		arObjParamData[0] = iValue;
		arObjParamData[1] = sUser.strSessionID;
		MonoSingleton<BM_cAppController>.Instance.m_iNetTempValue = iValue;
		break;
	
	case _eNET_ProtocolType.eMESSAGE_BOSS_CLEAR_REWARD_REQ:
		m_strProtocol = "Message/SendThemeItemReq";
		arStrParams[0] = "themeid";
		arStrParams[1] = "sessionid";
		arObjParamData[0] = iValue;
		arObjParamData[1] = sUser.strSessionID;
		MonoSingleton<BM_cAppController>.Instance.m_iNetTempValue = iValue;
		break;
	
	case _eNET_ProtocolType.eMESSAGE_ASK_HEART_REQ:
		m_strProtocol = "Message/AskHeartReq";
		arStrParams[0] = "type";
		arStrParams[1] = "FriendAccount";
		arStrParams[2] = "title";
		arStrParams[3] = "msg";
		arStrParams[4] = "sessionid";
		
		arObjParamData[0] = iValue;
		arObjParamData[1] = lValue;
		arObjParamData[2] = strValue;
		arObjParamData[3] = strValue2;
		arObjParamData[4] = sUser.strSessionID;
		// The friend account in lValue is copied to m_lTempNetAccountIdx.
		MonoSingleton<BM_cAppController>.Instance.m_lTempNetAccountIdx = lValue;
		break;
	case _eNET_ProtocolType.eMESSAGE_ADD_HEART_REQ:
		m_strProtocol = "Message/AddHeartReq";
		arStrParams[0] = "type";
		arStrParams[1] = "FriendAccount";
		arStrParams[2] = "sessionid";
		arStrParams[3] = "messageuid";
		arObjParamData[0] = iValue;
		arObjParamData[1] = lValue;
		arObjParamData[2] = sUser.strSessionID;
		// The message uid comes from lValue2 and is also stored in m_lMsgTakeMsguid.
		arObjParamData[3] = lValue2;
		MonoSingleton<BM_cAppController>.Instance.m_lMsgTakeMsguid = lValue2;
		break;
	
	case _eNET_ProtocolType.eMESSAGE_DAY_REQ:
		m_strProtocol = "Message/EventCheckReq";
		arStrParams[0] = "sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;
	
	case _eNET_ProtocolType.eMESSAGE_REWARD_COLLECTION_REQ:
		m_strProtocol = "message/CollectRewardReq";
		arStrParams[0] = "sessionid";
		arStrParams[1] = "rewardindex";
		arObjParamData[0] = sUser.strSessionID;
		// The reward index in iValue is also kept in m_iNetTempValue.
		arObjParamData[1] = iValue;
		MonoSingleton<BM_cAppController>.Instance.m_iNetTempValue = iValue;
		break;
	
	case _eNET_ProtocolType.eITEM_SELECT_ITEM_INFO_REQ:
		m_strProtocol = "JewelCheck/SelectItemInfo";
		arStrParams[0] = "sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;
	
	case _eNET_ProtocolType.eMESSAGE_SELECT_MESSAGE_CNT_REQ:
		m_strProtocol = "Message/MessageCountInfo";
		arStrParams[0] = "Sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;
	
	case _eNET_ProtocolType.eACCOUNT_SEARCH_ID_REQ:
		m_strProtocol = "account/SearchID";
		arStrParams[0] = "sessionid";
		arStrParams[1] = "Account";
		arStrParams[2] = "type";
		arObjParamData[0] = sUser.strSessionID;
		// The account comes from lValue and the type from iValue; iValue2 is stored in
		// iSearchIDNetKindIndex.
		arObjParamData[1] = lValue;
		arObjParamData[2] = iValue;
		MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex = iValue2;
		break;

	case _eNET_ProtocolType.eACCOUNT_SET_PUSH_REQ:
		m_strProtocol = "account/setpush";
		arStrParams[0] = "sessionid";
		arStrParams[1] = "isOff";
		arObjParamData[0] = sUser.strSessionID;
		// iValue is sent as the isOff flag without any change.
		arObjParamData[1] = iValue;
		break;
	
	case _eNET_ProtocolType.eACCOUNT_ADD_KAKAO_BUDDY_REQ:
		m_strProtocol = "account/AddKakaoBuddy";
		arStrParams[0] = "sessionid";
		arStrParams[1] = "uuid";
		arObjParamData[0] = sUser.strSessionID;
		arObjParamData[1] = strValue;
		// The uuid in strValue is also kept in m_strSearchIDNetKind.
		MonoSingleton<BM_cAppController>.Instance.m_strSearchIDNetKind = strValue;
		break;
	
	case _eNET_ProtocolType.eACCOUNT_KAKAO_BUDDY_COUNT_REQ:
		m_strProtocol = "account/KakaoBuddyCount";
		arStrParams[0] = "sessionid";
		arStrParams[1] = "uuid1";
		arStrParams[2] = "uuid2";
		arStrParams[3] = "uuid3";
		arStrParams[4] = "uuid4";
		arStrParams[5] = "uuid5";
		arStrParams[6] = "uuid6";
		arStrParams[7] = "uuid7";
		arStrParams[8] = "uuid8";
		arStrParams[9] = "uuid9";
		arStrParams[10] = "uuid10";
		arObjParamData[0] = sUser.strSessionID;
		// i is the variable declared in the eACCOUNT_FBSEARCH10_REQ case, and j2 declared here is
		// reused by the next case. i starts at 1 because index 0 holds the session id, and j2
		// walks m_alstrNetIdx from 0 to 9 so that uuid1 to uuid10 pair with entries 0 to 9.
		i = 1;
		int j2= 0;
		arObjParamData[i++] = (MonoSingleton<BM_cAppController>.Instance.m_alstrNetIdx[j2++]);
		arObjParamData[i++] = (MonoSingleton<BM_cAppController>.Instance.m_alstrNetIdx[j2++]);
		arObjParamData[i++] = (MonoSingleton<BM_cAppController>.Instance.m_alstrNetIdx[j2++]);
		arObjParamData[i++] = (MonoSingleton<BM_cAppController>.Instance.m_alstrNetIdx[j2++]);
		arObjParamData[i++] = (MonoSingleton<BM_cAppController>.Instance.m_alstrNetIdx[j2++]);
		arObjParamData[i++] = (MonoSingleton<BM_cAppController>.Instance.m_alstrNetIdx[j2++]);
		arObjParamData[i++] = (MonoSingleton<BM_cAppController>.Instance.m_alstrNetIdx[j2++]);
		arObjParamData[i++] = (MonoSingleton<BM_cAppController>.Instance.m_alstrNetIdx[j2++]);
		arObjParamData[i++] = (MonoSingleton<BM_cAppController>.Instance.m_alstrNetIdx[j2++]);
		arObjParamData[i++] = (MonoSingleton<BM_cAppController>.Instance.m_alstrNetIdx[j2]);
		MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex = iValue;
		break;
				
	case _eNET_ProtocolType.eACCOUNT_KAKAO_NOINSTALL_BUDDY_CHECK_REQ: // kakao 게임 설치 안 한 사람 버튼상태 확인용 프로토콜
		m_strProtocol = "account/BuddyButtonStatus";
		arStrParams[0] = "sessionid";
		arStrParams[1] = "uuid1";
		arStrParams[2] = "uuid2";
		arStrParams[3] = "uuid3";
		arStrParams[4] = "uuid4";
		arStrParams[5] = "uuid5";
		arStrParams[6] = "uuid6";
		arStrParams[7] = "uuid7";
		arStrParams[8] = "uuid8";
		arStrParams[9] = "uuid9";
		arStrParams[10] = "uuid10";
		arObjParamData[0] = sUser.strSessionID;

		i = 1;
		// Both counters are assigned again because C# requires it in this section before use; the
		// values from the case above are not carried over.
		j2 = 0;
		arObjParamData[i++] = (MonoSingleton<BM_cAppController>.Instance.m_alstrNetIdx[j2++]);
		arObjParamData[i++] = (MonoSingleton<BM_cAppController>.Instance.m_alstrNetIdx[j2++]);
		arObjParamData[i++] = (MonoSingleton<BM_cAppController>.Instance.m_alstrNetIdx[j2++]);
		arObjParamData[i++] = (MonoSingleton<BM_cAppController>.Instance.m_alstrNetIdx[j2++]);
		arObjParamData[i++] = (MonoSingleton<BM_cAppController>.Instance.m_alstrNetIdx[j2++]);
		arObjParamData[i++] = (MonoSingleton<BM_cAppController>.Instance.m_alstrNetIdx[j2++]);
		arObjParamData[i++] = (MonoSingleton<BM_cAppController>.Instance.m_alstrNetIdx[j2++]);
		arObjParamData[i++] = (MonoSingleton<BM_cAppController>.Instance.m_alstrNetIdx[j2++]);
		arObjParamData[i++] = (MonoSingleton<BM_cAppController>.Instance.m_alstrNetIdx[j2++]);
		arObjParamData[i++] = (MonoSingleton<BM_cAppController>.Instance.m_alstrNetIdx[j2]);
		MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex = iValue;
		break;
	
	case _eNET_ProtocolType.eACCOUNT_KAKAO_BUDDY_CNT_REQ:
		m_strProtocol = "Account/kakaobuddycnt";
		arStrParams[0] = "sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;
	
	case _eNET_ProtocolType.eITEM_REWARD_INSTALLED_KAKAO_TEM_REQ:
		m_strProtocol = "item/RewardInstalledKakaotemReq";
		arStrParams[0] = "buttontype";
		arStrParams[1] = "sessionid";
		// The button type in iValue is also stored in iSearchIDNetKindIndex.
		arObjParamData[0] = iValue;
		arObjParamData[1] = sUser.strSessionID;
		MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex = iValue;
		break;
	
	case _eNET_ProtocolType.eACCOUNT_MEMBER_SECESSION_REQ:
		m_strProtocol = "account/MemberSecession";
		arStrParams[0] = "sessionid";
		arStrParams[1] = "type";
		arStrParams[2] = "SecessionHeader";
		arObjParamData[0] = sUser.strSessionID;
		arObjParamData[1] = iValue;
		if(string.IsNullOrEmpty(strValue))
		{
			arObjParamData[2] = "0";	//서버 로그에 넘어오는 사유를 받지 않는 상태이므로 open API인 해약사유를 넣지 않으니 'null(0)'값을 표기한다.
		}
		else{
			arObjParamData[2] = strValue;
		}
		// The secession type is kept in iSearchIDNetKindIndex after the reason is chosen.
		MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex = iValue;
		break;
		

	case _eNET_ProtocolType.eITEM_USE_INGAME_ITEM_REQ:
		m_strProtocol = "JewelCheck/UpdateItems";
		arStrParams[0] = "sessionid";
		arStrParams[1] = "itemindex";
		arStrParams[2] = "itemcnt";

		arObjParamData[0] = sUser.strSessionID;
		arObjParamData[1] = iValue;
		arObjParamData[2] = iValue2;
		MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex = iValue; //대기상태 확인 위해 셋팅
		break;
	
	case _eNET_ProtocolType.eCHARACTER_SELECT_PERSONAL_STATE_REQ:
		m_strProtocol = "character/SelectPersonalState";
		arStrParams[0] = "sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;

	case _eNET_ProtocolType.eCHARACTER_UPDATE_CHARACTER_NICKNAME_REQ:
		m_strProtocol = "character/UpdateCharacterNickName";
		arStrParams[0] = "sessionid";
		arStrParams[1] = "nickname";
		arStrParams[2] = "PicUrl";
		arStrParams[3] = "charname";
		arObjParamData[0] = sUser.strSessionID;
		// The nickname, picture URL and character name each go through
		// BM_cFileManager.EncryptText. The exception is a null or empty picture URL, which becomes
		// "0" and is sent unencrypted, as is a URL passed in as the literal "0".
		arObjParamData[1] = BM_cFileManager.EncryptText(strValue);
		if(string.IsNullOrEmpty(strValue2))
		{
			strValue2 = "0";
		}
		if(strValue2.Equals("0"))
		{
			arObjParamData[2] = strValue2;
		}
		else
		{
			arObjParamData[2] = BM_cFileManager.EncryptText(strValue2);
		}
		arObjParamData[3] = BM_cFileManager.EncryptText(strValue3);
		break;
	
	case _eNET_ProtocolType.eCHAR_GET_SERVERTIME_REQ:
		m_strProtocol = "character/GetServerTime";
		arStrParams[0] = "sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;


	case _eNET_ProtocolType.eUINFO_LOGIN4_GETUSERINFO_REQ:
		m_strProtocol = "character/SelectCharacterInfo";
		arStrParams[0] = "sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;

	case _eNET_ProtocolType.eITEM_GET_AD_TABLE_REQ:
		m_strProtocol = "item/SelectADTableReq";
		arStrParams[0] = "sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;

	case _eNET_ProtocolType.eRANK_ACCRANK_REQ:
		m_strProtocol = "rank/SelectTotalPVPRank";
		arStrParams[0] = "sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;

	case _eNET_ProtocolType.eRANK_MAXSTAGE_REQ:
		m_strProtocol = "rank/SelectTotalStageRankInfo";
		arStrParams[0] = "sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;
	
	case _eNET_ProtocolType.eEVENT_LOGIN_FREEHEART_REQ:
	case _eNET_ProtocolType.eEVENT_STAGE_FREEHEART_REQ:
	case _eNET_ProtocolType.eEVENT_PVP_FREEHEART_REQ:
		// All three free heart requests share this path and send only the session id.
		m_strProtocol = "Event/CheckEventHourHeart";
		arStrParams[0] = "sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;
	
	case _eNET_ProtocolType.eSHOP_BUYITEM_SHUFFLE_REQ:
		m_strProtocol = "JewelCheck/BuyShuffle";
		arStrParams[0] = "sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;
	
	case _eNET_ProtocolType.eITEM_SELECT_ITEM_SHUFFLE_REQ:
		m_strProtocol = "JewelCheck/SelectShuffle";
		arStrParams[0] = "sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;
	
	case _eNET_ProtocolType.eITEM_USE_INGAME_ITEM_SHUFFLE_REQ:
		m_strProtocol = "JewelCheck/UpdateShuffle";
		arStrParams[0] = "sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;
		case _eNET_ProtocolType.ePVP_4BATTLE_PROGRESS_WRITE_REQ:
		// The progress writes for 4-player and 2-player rooms, normal and low, send the user's
		// session id with the progress value from iValue.
		m_strProtocol = "pvp/Pvp4BattleProgressWriteReq";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "progress";
		arObjParamData[0] = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strSessionID;
		arObjParamData[1] = iValue;
		break;
	
		case _eNET_ProtocolType.ePVP_ATTBATTLE_PROGRESS_WRITE_REQ:
		m_strProtocol = "pvp/APvpProgressWriteReq";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "progress";
		arStrParams[2] = "mode";
		arStrParams[3] = "attack";
		arStrParams[4] = "type";
		arStrParams[5] = "DefenseIndex";
		arStrParams[6] = "DefenseType";
		// This case sends strValue as the session id. It takes progress, mode, attack, type and
		// the two defence fields from iValue, iValue2, lValue, lValue2, lValue3 and iValue3, and
		// stores strValue2 in m_strSearchIDNetKind.
		arObjParamData[0] = strValue;
		arObjParamData[1] = iValue;
		arObjParamData[2] = iValue2;
		arObjParamData[3] = lValue;
		arObjParamData[4] = lValue2;
		arObjParamData[5] = lValue3;
		arObjParamData[6] = iValue3;

		MonoSingleton<BM_cAppController>.Instance.m_strSearchIDNetKind = strValue2;
		break;
	
	case _eNET_ProtocolType.ePVP_4LOWBATTLE_PROGRESS_WRITE_REQ:
		m_strProtocol = "pvp/LowPvp4BattleProgressWriteReq";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "progress";
		arObjParamData[0] = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strSessionID;
		arObjParamData[1] = iValue;
		break;
	
	case _eNET_ProtocolType.ePVP_2BATTLE_PROGRESS_WRITE_REQ:
		m_strProtocol = "pvp/Pvp2BattleProgressWriteReq";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "progress";
		arObjParamData[0] = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strSessionID;
		arObjParamData[1] = iValue;
		break;
	
	case _eNET_ProtocolType.ePVP_2LOWBATTLE_PROGRESS_WRITE_REQ:
		m_strProtocol = "pvp/LowPvp2BattleProgressWriteReq";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "progress";
		arObjParamData[0] = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strSessionID;
		arObjParamData[1] = iValue;
		break;
	
	case _eNET_ProtocolType.ePVP_AI2LOWBATTLE_PROGRESS_WRITE_REQ:
		m_strProtocol = "pvp/AILowPvp2BattleProgressWriteReq";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "progress";
		// Both AI progress writes send m_PvpAiSession as the session id instead of the user's
		// session.
		arObjParamData[0] = MonoSingleton<BM_cAppController>.Instance.m_PvpAiSession;
		arObjParamData[1] = iValue;
		break;
		
	case _eNET_ProtocolType.ePVP_AI2HIGHBATTLE_PROGRESS_WRITE_REQ:
		m_strProtocol = "pvp/AIHighPvp2BattleProgressWriteReq";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "progress";
		arObjParamData[0] = MonoSingleton<BM_cAppController>.Instance.m_PvpAiSession;
		arObjParamData[1] = iValue;
		break;
		
	case _eNET_ProtocolType.ePVP_4BATTLE_START_REQ:
		m_strProtocol = "pvp/Pvp4BattleStartReq";
		arStrParams[0] = "Sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;
	
	case _eNET_ProtocolType.ePVP_4LOWBATTLE_START_REQ:
		m_strProtocol = "pvp/LowPvp4BattleStartReq";
		arStrParams[0] = "Sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;
	
    case _eNET_ProtocolType.ePVP_ATTBATTLE_START_REQ:
		m_strProtocol = "pvp/APvpBattleStartReq";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "mode";
		arObjParamData[0] = sUser.strSessionID;	
		// A stored mode of 5 is rewritten to 1 and 6 to 2, and the rewritten value stays in
		// m_iPvpServerAttMode after the call; any other mode is sent unchanged.
		switch(MonoSingleton<BM_cAppController>.Instance.m_iPvpServerAttMode)
		{
		case 5:
		MonoSingleton<BM_cAppController>.Instance.m_iPvpServerAttMode=1;
			break;
		case 6:
		MonoSingleton<BM_cAppController>.Instance.m_iPvpServerAttMode=2;
			break;
		}
		arObjParamData[1] = MonoSingleton<BM_cAppController>.Instance.m_iPvpServerAttMode;
		break;
	
	case _eNET_ProtocolType.ePVP_2BATTLE_START_REQ:
		m_strProtocol = "pvp/Pvp2BattleStartReq";
		arStrParams[0] = "Sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;
	
	case _eNET_ProtocolType.ePVP_2LOWBATTLE_START_REQ:
		m_strProtocol = "pvp/LowPvp2BattleStartReq";
		arStrParams[0] = "Sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;
		
	case _eNET_ProtocolType.ePVP_4MACHING_REQ:
		// When the current scene is "0_PVP" and its BM_cUIPVPController reports bGetAllPvpPlayer,
		// the coroutine ends here and nothing is sent. In any other scene the check is skipped.
		// The matching and cancel cases below repeat the same guard.
		if(MonoSingleton<BM_cAppController>.Instance.strSceneName == "0_PVP")
		{
			BM_cUIPVPController cPVPControl = GameObject.FindObjectOfType<BM_cUIPVPController>();
			
			if(cPVPControl.bGetAllPvpPlayer)
			{
				yield break;
			}
		}
		
		m_strProtocol = "pvp/Pvp4MatchingReq";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "rp";
		arObjParamData[0] = sUser.strSessionID;
		// Matching sends the user's weekly RP from sMyPvpData together with the session id.
		arObjParamData[1] = sUser.sMyPvpData.iPvpWeeklyRP;
		break;
	
	case _eNET_ProtocolType.ePVP_4MATCHING_PREROOM_CHECK_REQ:
		m_strProtocol = "newpvp/PvpModeCheck";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "mode";
		arObjParamData[0] = sUser.strSessionID;
		arObjParamData[1] = iValue;
		MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex = iValue; // 방 번호
		break;
		
	case _eNET_ProtocolType.ePVP_4MATCHING_PREROOM_GETDATA_REQ:
		m_strProtocol = "pvp/TempPvp4GetInfo";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "mode";
		arObjParamData[0] = sUser.strSessionID;
		arObjParamData[1] = MonoSingleton<BM_cAppController>.Instance.m_iPvpServer4plysMode; //방에서의 모드
		break;
		
		case _eNET_ProtocolType.ePVP_ATTMACHING_REQ:
		if(MonoSingleton<BM_cAppController>.Instance.strSceneName == "0_PVP")
		{
			BM_cUIPVPController cPVPControl = GameObject.FindObjectOfType<BM_cUIPVPController>();
			
			if(cPVPControl.bGetAllPvpPlayer)
			{
				yield break;
			}
		}
		
		m_strProtocol = "pvp/APvpMatchingReq";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "rp";
		arStrParams[2] = "mode";
		arObjParamData[0] = sUser.strSessionID;
		arObjParamData[1] = sUser.sMyPvpData.iPvpWeeklyRP;
		
		// The attack matching also sends m_iPvpServerAttMode, which the attack battle start may
		// already have remapped from 5 or 6.
		arObjParamData[2] = MonoSingleton<BM_cAppController>.Instance.m_iPvpServerAttMode;
		break;
	
	case _eNET_ProtocolType.ePVP_4LOWMACHING_REQ:
		if(MonoSingleton<BM_cAppController>.Instance.strSceneName == "0_PVP")
		{
			BM_cUIPVPController cPVPControl = GameObject.FindObjectOfType<BM_cUIPVPController>();
			
			if(cPVPControl.bGetAllPvpPlayer)
			{
				yield break;
			}
		}
		
		m_strProtocol = "pvp/LowPvp4MatchingReq";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "rp";
		arObjParamData[0] = sUser.strSessionID;
		arObjParamData[1] = sUser.sMyPvpData.iPvpWeeklyRP;
		break;
	
	case _eNET_ProtocolType.ePVP_2MACHING_REQ:
		if(MonoSingleton<BM_cAppController>.Instance.strSceneName == "0_PVP")
		{
			BM_cUIPVPController cPVPControl = GameObject.FindObjectOfType<BM_cUIPVPController>();
			
			if(cPVPControl.bGetAllPvpPlayer)
			{
				yield break;
			}
		}
		
		m_strProtocol = "pvp/Pvp2matchingReq";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "rp";
		arObjParamData[0] = sUser.strSessionID;
		arObjParamData[1] = sUser.sMyPvpData.iPvpWeeklyRP;
		break;
		case _eNET_ProtocolType.ePVP_2LOWMACHING_REQ:
		if(MonoSingleton<BM_cAppController>.Instance.strSceneName == "0_PVP")
		{
			BM_cUIPVPController cPVPControl = GameObject.FindObjectOfType<BM_cUIPVPController>();
			
			if(cPVPControl.bGetAllPvpPlayer)
			{
				yield break;
			}
		}
		
		m_strProtocol = "pvp/LowPvp2matchingReq";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "rp";
		arObjParamData[0] = sUser.strSessionID;
		arObjParamData[1] = sUser.sMyPvpData.iPvpWeeklyRP;
		break;
	
	case _eNET_ProtocolType.ePVP_AI2LOWMACHING_REQ:
		if(MonoSingleton<BM_cAppController>.Instance.strSceneName == "0_PVP")
		{
			BM_cUIPVPController cPVPControl = GameObject.FindObjectOfType<BM_cUIPVPController>();
			
			if(cPVPControl.bGetAllPvpPlayer)
			{
				yield break;
			}
		}
		
		m_strProtocol = "pvp/AILowPvp2MatchingReq";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "rp";
		arObjParamData[0] = sUser.strSessionID;
		arObjParamData[1] = sUser.sMyPvpData.iPvpWeeklyRP;
		break;
		
		case _eNET_ProtocolType.ePVP_AI2HIHGMACHING_REQ:
		if(MonoSingleton<BM_cAppController>.Instance.strSceneName == "0_PVP")
		{
			BM_cUIPVPController cPVPControl = GameObject.FindObjectOfType<BM_cUIPVPController>();
			
			if(cPVPControl.bGetAllPvpPlayer)
			{
				yield break;
			}
		}
		
		m_strProtocol = "pvp/AIHighPvp2MatchingReq";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "rp";
		arObjParamData[0] = sUser.strSessionID;
		arObjParamData[1] = sUser.sMyPvpData.iPvpWeeklyRP;
		break;
	
	case _eNET_ProtocolType.ePVP_CANCEL_MATCHING_REQ:
		if(MonoSingleton<BM_cAppController>.Instance.strSceneName == "0_PVP")
		{
			BM_cUIPVPController cPVPControl = GameObject.FindObjectOfType<BM_cUIPVPController>();
			
			if(cPVPControl.bGetAllPvpPlayer)
			{
				yield break;
			}
		}
		
		m_strProtocol = "pvp/PVPReset";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "pvplevel";
		// Both cancel requests take the session from strValue and the level or mode from iValue,
		// not from sUser.
		arObjParamData[0] = strValue;
		arObjParamData[1] = iValue;
		break;
	
	case _eNET_ProtocolType.ePVP_CANCEL_ATTMATCHING_REQ:
		if(MonoSingleton<BM_cAppController>.Instance.strSceneName == "0_PVP")
		{
			BM_cUIPVPController cPVPControl = GameObject.FindObjectOfType<BM_cUIPVPController>();
			
			if(cPVPControl.bGetAllPvpPlayer)
			{
				yield break;
			}
		}
		
		m_strProtocol = "pvp/APVPReset";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "mode";
		arObjParamData[0] = strValue;
		arObjParamData[1] = iValue;
		break;
	
	case _eNET_ProtocolType.ePVP_PVP_STATUS_REQ:
		m_strProtocol = "pvp/PVPStatus";
		arStrParams[0] = "Sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;
		
		case _eNET_ProtocolType.ePVP_CHECKPVPSTATUS_REQ:
		m_strProtocol = "pvp/CheckPVPStatus";
		arStrParams[0] = "type";
		arStrParams[1] = "Sessionid";
		arObjParamData[0] = iValue;
		arObjParamData[1] = sUser.strSessionID;
		break;
		
		case _eNET_ProtocolType.ePVP_GETMAPNO_REQ:
		m_strProtocol = "newpvp/GetMapNo";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "account1";
		arStrParams[2] = "account2";
		arStrParams[3] = "account3";
		arStrParams[4] = "account4";
		arObjParamData[0] = sUser.strSessionID;
		// Four account indexes come from sPVPUserInfo[0] to [3], so that array must have at least
		// four entries.
		arObjParamData[1] = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].lPvpAccountIndex;
		arObjParamData[2] = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].lPvpAccountIndex;
		arObjParamData[3] = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[2].lPvpAccountIndex;
		arObjParamData[4] = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[3].lPvpAccountIndex;
		break;
		
		case _eNET_ProtocolType.ePVP_GETATTMAPNO_REQ:
		m_strProtocol = "newpvp/GetAttackMapNo";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "account1";
		arStrParams[2] = "account2";
		arStrParams[3] = "account3";
		arStrParams[4] = "account4";
		arObjParamData[0] = sUser.strSessionID;
		arObjParamData[1] = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].lPvpAccountIndex;
		arObjParamData[2] = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].lPvpAccountIndex;
		arObjParamData[3] = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[2].lPvpAccountIndex;
		arObjParamData[4] = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[3].lPvpAccountIndex;
		break;

	case _eNET_ProtocolType.ePVP_GET_WEEKLY_ENDTIME_REQ:
		m_strProtocol = "pvp/SelectPvpEndTime";
		arStrParams[0] = "Sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;

	case _eNET_ProtocolType.ePVP_DECK_WRITE_REQ:
		m_strProtocol = "pvp/DeckWriteReq";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "deck1";
		arStrParams[2] = "deck2";
		arStrParams[3] = "deck3";
		arObjParamData[0] = sUser.strSessionID;
		// Each deck slot holds an index into lCharBag or -1. A slot above -1 sends that bag
		// entry's lmeruid, and an empty slot sends -1, so deck1 to deck3 are always written.
		if(sUser.alCharBagIndex[0]>-1)
		{
			arObjParamData[1] = sUser.lCharBag[(int)sUser.alCharBagIndex[0]].lmeruid;
		}
		else
		{
			arObjParamData[1] = -1;
		}
		if(sUser.alCharBagIndex[1]>-1)
		{
			arObjParamData[2] = sUser.lCharBag[(int)sUser.alCharBagIndex[1]].lmeruid;
		}
		else
		{
			arObjParamData[2] = -1;
		}
		if(sUser.alCharBagIndex[2]>-1)
		{
			arObjParamData[3] = sUser.lCharBag[(int)sUser.alCharBagIndex[2]].lmeruid;
		}
		else
		{
			arObjParamData[3] = -1;
		}
		break;

	case _eNET_ProtocolType.ePVP_DECK_READ4_REQ:
		m_strProtocol = "pvp/DeckReadReq";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "account1";
		arStrParams[2] = "account2";
		arStrParams[3] = "account3";
		arObjParamData[0] = sUser.strSessionID;
		// Only sPVPUserInfo[1] to [3] are sent, and a slot whose account index is 0 is filled with
		// sPVPUserInfo[1]'s index. With slots 2 and 3 both at 0, all three fields carry the same
		// account.
		arObjParamData[1] = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].lPvpAccountIndex;
	
		if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[2].lPvpAccountIndex==0)
		{
		arObjParamData[2] = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].lPvpAccountIndex;
		}
		else
		{
	arObjParamData[2] = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[2].lPvpAccountIndex;
		}

		if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[3].lPvpAccountIndex==0)
		{
			arObjParamData[3] = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].lPvpAccountIndex;//더미
		}
		else
		{
			arObjParamData[3] = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[3].lPvpAccountIndex;
		}

		break;
		
		case _eNET_ProtocolType.ePVP_DECK_READ2_REQ:
		m_strProtocol = "pvp/DeckRead2Req";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "account1";
		arObjParamData[0] = sUser.strSessionID;
		// The 2-player deck read sends only the one opponent held in sPVPUserInfo[1].
		arObjParamData[1] = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].lPvpAccountIndex;
		break;

	case _eNET_ProtocolType.ePVP_GET_MY_RANK_REQ:
		m_strProtocol = "pvp/SelectPvpMyRank";
		arStrParams[0] = "Sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;

	case _eNET_ProtocolType.ePVP_GET_WEEKLY_DATA_REQ:
		m_strProtocol = "pvp/SelectPvpRank";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "type";
		arObjParamData[0] = sUser.strSessionID;
		// The ranking type comes from iValue.
		arObjParamData[1] = iValue;
		break;

	case _eNET_ProtocolType.ePVP_GET_WEEKLY_DATA_FBID_REQ:
		m_strProtocol = "account/fbAccount50Req";
		// Fifty names are built by StrbString from "acc" and i+1. The first ten values are
		// m_alPvpRankerAccountIdx[0] to [9], and indexes 10 to 49 get the string "0". i here is
		// the variable declared in the eACCOUNT_FBSEARCH10_REQ case, and it needs no session id
		// for this path.
		for (i = 0; i < 50; i++)
		{
			arStrParams[i] = MonoSingleton<BM_cAppController>.Instance.StrbString("acc", i+1);
			if (i < 10)
			{
				arObjParamData[i] = MonoSingleton<BM_cAppController>.Instance.m_alPvpRankerAccountIdx[i];
			}
			else
			{
				arObjParamData[i] = "0";
			}
		}
		break;

	case _eNET_ProtocolType.ePVP_BATTLE_CHECKBATTLE_REQ:
		// The battle status, matching and start requests, including the second-series versions,
		// send only the session id.
		m_strProtocol = "battle/CheckBattleStatus";
		arStrParams[0] = "Sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;

	case _eNET_ProtocolType.ePVP_BATTLE_MATCHING_REQ:
		m_strProtocol = "battle/BattleMatching";
		arStrParams[0] = "Sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;

	case _eNET_ProtocolType.ePVP_BATTLE_START_REQ:
		m_strProtocol = "battle/BattleStart";
		arStrParams[0] = "Sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;

	case _eNET_ProtocolType.ePVP_BATTLE_WRITE_REQ:
		m_strProtocol = "battle/BattleProgress";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "progress";
		arStrParams[2] = "RoomNo";
		arObjParamData[0] = sUser.strSessionID;
		arObjParamData[1] = iValue;
		// Room-based battle requests take the room number as a string from strValue.
		arObjParamData[2] = strValue;
		break;

	case _eNET_ProtocolType.ePVP_BATTLE_RESET_ROOM_REQ:
		m_strProtocol = "battle/BattleRoomReset";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "RoomNo";
		arObjParamData[0] = sUser.strSessionID;
		arObjParamData[1] = strValue;
		break;

	case _eNET_ProtocolType.ePVP_BATTLE_TIMEUPDATE_REQ:
		m_strProtocol = "battle/BattleTimeUpdate";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "RoomNo";
		arObjParamData[0] = sUser.strSessionID;
		arObjParamData[1] = strValue;
		break;

	case _eNET_ProtocolType.ePVP_BATTLE_MATCHING2_REQ:
		m_strProtocol = "battle/BattleMatching2";
		arStrParams[0] = "Sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;

	case _eNET_ProtocolType.ePVP_BATTLE_START2_REQ:
		m_strProtocol = "battle/BattleStart2";
		arStrParams[0] = "Sessionid";
		arObjParamData[0] = sUser.strSessionID;
		break;

	case _eNET_ProtocolType.ePVP_BATTLE_WRITE2_REQ:
		m_strProtocol = "battle/BattleProgress2";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "progress";
		arStrParams[2] = "RoomNo";
		arStrParams[3] = "attacktype";
		arStrParams[4] = "DefenseType";
		arObjParamData[0] = sUser.strSessionID;
		arObjParamData[1] = iValue;
		arObjParamData[2] = strValue;
		// The second-series progress write adds attacktype and DefenseType from lValue and
		// lValue2.
		arObjParamData[3] = lValue;
		arObjParamData[4] = lValue2;
		break;

	case _eNET_ProtocolType.ePVP_BATTLE_RESET_ROOM2_REQ:
		m_strProtocol = "battle/BattleRoomReset2";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "RoomNo";
		arObjParamData[0] = sUser.strSessionID;
		arObjParamData[1] = strValue;
		break;

	case _eNET_ProtocolType.ePVP_BATTLE_TIMEUPDATE2_REQ:
		m_strProtocol = "battle/BattleTimeUpdate2";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "RoomNo";
		arObjParamData[0] = sUser.strSessionID;
		arObjParamData[1] = strValue;
		break;

	case _eNET_ProtocolType.ePVP_BATTLE_DECK_READ3_REQ:
		m_strProtocol = "Battle/BattleDeckRead";
		arStrParams[0] = "Sessionid";
		arStrParams[1] = "RoomNum";
		arObjParamData[0] = sUser.strSessionID;
		// The deck read sends the room under the name "RoomNum", unlike the "RoomNo" used by the
		// other battle paths.
		arObjParamData[1] = strValue;
		break;
	}
	
	// Because of yield return, this coroutine finishes only when BM_SendServer does, and the
	// callback is passed through unchanged. A type with no case in the second switch still reaches
	// this call, with m_strProtocol and the arrays as they stood after ResetParams.
	yield return StartCoroutine(BM_SendServer(etype, arStrParams, arObjParamData, callback));
}
}

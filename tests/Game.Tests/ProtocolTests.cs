// Each request kind, sent as the game sends it from the lobby, reaches its NetRes_ handler
// with a reply the handler accepts.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using K = BM_cNetwork._eNET_ProtocolType;

public class ProtocolTests
{
	static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }
	static BM_cNetwork Net { get { return MonoSingleton<BM_cNetwork>.Instance; } }

	// One booted lobby is shared by the rows (a Boot of another test gives a new data folder, and
	// then the next row boots again)
	static string s_strBooted;
	// kinds after which the account or its session is gone: the next row boots again
	static readonly K[] s_aeEnds = { K.eACCOUNT_LOGOUT_REQ, K.eACCOUNT_GUESTMEMBERJOIN_REQ };
	static readonly K[] s_aeLogins = { K.eACCOUNT_GUESTMEMBERJOIN_REQ, K.eACCOUNT_NEWLOGIN_REQ, K.eACCOUNT_LOGIN1_MAIN_REQ, K.eUINFO_SETUSERINFO_REQ };

	// The reply is accepted when it came (no send error), the handler ran without an exception,
	// opened no error box (network 163, maintenance 161, PVP disconnect 172), didn't log in again
	// (session kept), started no PVP retry, and the queue drained
	[Theory]
	[InlineData(K.eCHKBIT2_REQ)]
	[InlineData(K.eACCOUNT_LOGOUT_REQ)]
	[InlineData(K.eACCOUNT_GUESTMEMBERJOIN_REQ)]
	[InlineData(K.eCHKBIT_NETSTART_REQ)]
	[InlineData(K.eCHKBITFRIENDS_REQ)]
	[InlineData(K.eNOTFI_SELECTNOTIFICATION_REQ)]
	[InlineData(K.eACCOUNT_VERSION_UPDATE_CHECK_REQ)]
	[InlineData(K.eNEW_UPDATESINGLERECORD)]
	[InlineData(K.eNEW_UPDATEMULTIRECORD)]
	[InlineData(K.eACCOUNT_NEWLOGIN_REQ)]
	[InlineData(K.eACCOUNT_LOGIN1_MAIN_REQ)]
	[InlineData(K.eACCOUNT_LOGIN2_ITEM_REQ)]
	[InlineData(K.eACCOUNT_LOGIN3_SEVERTIME_REQ)]
	[InlineData(K.eUINFO_LOGIN4_GETUSERINFO_REQ)]
	[InlineData(K.eACCOUNT_LOGIN5_COLLECT_REQ)]
	[InlineData(K.eEVENT_LOGIN_FREEHEART_REQ)]
	[InlineData(K.eSHOP_CHARACTERBAG_REQ)]
	[InlineData(K.eUINFO_SETUSERINFO_REQ)]
	[InlineData(K.eACCOUNT_FBSEARCH_STAGE_REQ)]
	[InlineData(K.eACCOUNT_FBSEARCH10_REQ)]
	[InlineData(K.eACCOUNT_NEW_FBSEARCH_STAGE_REQ)]
	[InlineData(K.eACCOUNT_NEW_FB_GET_STAGE_REQ)]
	[InlineData(K.eMESSAGE_FBBOAST_REQ)]
	[InlineData(K.eMESSAGE_REWARD_INVITE_FRIENDS)]
	[InlineData(K.eSTAGEINFO_SEND_SCORE_REQ)]
	[InlineData(K.eMESSAGE_STAGE_CLEAR_REWARD_REQ)]
	[InlineData(K.eMESSAGE_BOSS_CLEAR_REWARD_REQ)]
	[InlineData(K.eMESSAGE_ASK_HEART_REQ)]
	[InlineData(K.eFRIENDS_INFO_REQ)]
	[InlineData(K.eMESSAGE_DAY_REQ)]
	[InlineData(K.eITEM_SHOW_AD_CNT_REQ)]
	[InlineData(K.eCHAR_GET_SERVERTIME_REQ)]
	[InlineData(K.eITEM_GET_AD_TABLE_REQ)]
	[InlineData(K.eCHAR_GET_COLLECTION_REQ)]
	[InlineData(K.eMESSAGE_SELECT_MESSAGE_INFO_REQ)]
	[InlineData(K.eMESSAGE_SELECT_MESSAGE_CNT_REQ)]
	[InlineData(K.eITEM_SELECT_ITEM_SHUFFLE_REQ)]
	[InlineData(K.eACCOUNT_SEARCH_ID_REQ)]
	[InlineData(K.eACCOUNT_SET_PUSH_REQ)]
	[InlineData(K.eACCOUNT_ADD_KAKAO_BUDDY_REQ)]
	[InlineData(K.eACCOUNT_KAKAO_BUDDY_COUNT_REQ)]
	[InlineData(K.eACCOUNT_KAKAO_BUDDY_CNT_REQ)]
	[InlineData(K.eACCOUNT_KAKAO_NOINSTALL_BUDDY_CHECK_REQ)]
	[InlineData(K.eITEM_REWARD_INSTALLED_KAKAO_TEM_REQ)]
	[InlineData(K.eEVENT_STAGE_FREEHEART_REQ)]
	[InlineData(K.ePVP_PVP_STATUS_REQ)]
	[InlineData(K.ePVP_GET_WEEKLY_ENDTIME_REQ)]
	[InlineData(K.ePVP_GET_MY_RANK_REQ)]
	[InlineData(K.ePVP_GET_WEEKLY_DATA_REQ)]
	[InlineData(K.ePVP_GET_WEEKLY_DATA_FBID_REQ)]
	[InlineData(K.ePVP_DECK_WRITE_REQ)]
	[InlineData(K.ePVP_DECK_READ4_REQ)]
	[InlineData(K.ePVP_DECK_READ2_REQ)]
	[InlineData(K.ePVP_OTHERUSER_INFO_REQ)]
	[InlineData(K.ePVP_CHECKPVPSTATUS_REQ)]
	[InlineData(K.eEVENT_PVP_FREEHEART_REQ)]
	public void EachRequestKindIsAcceptedByItsHandler(K eKind)
	{
		if (s_strBooted != StandIn.PersistentDataPath)
		{
			GameFixture.Boot();
			Settle();
		}
		s_strBooted = null;
		string strSession = App.sUserInfo.strSessionID;
		int iErrors = NetErrors();
		int iBoxes = ErrorBoxes();
		TextWriter twOut = Console.Out;
		StringWriter swLog = new StringWriter();
		Console.SetOut(swLog);
		try
		{
			Send(eKind);
			Assert.NotEmpty(Net.queueNetwork);
			Settle();
		}
		finally { Console.SetOut(twOut); twOut.Write(swLog.ToString()); }

		Assert.Equal(iErrors, NetErrors());
		Assert.DoesNotContain("[exception]", swLog.ToString());
		Assert.Equal(iBoxes, ErrorBoxes());
		// the login kinds get a new session; any other kind keeps it (no login again)
		if (Array.IndexOf(s_aeLogins, eKind) < 0) Assert.Equal(strSession, App.sUserInfo.strSessionID);
		else Assert.StartsWith("S0", App.sUserInfo.strSessionID);
		Assert.Equal(0, App.m_iPvpBattleDisConnectTryCnt + App.m_iPvpDisConnectWriteTryCnt + App.m_iPvpDisConnectStartPlayTryCnt + App.m_iPvpDisConnectTryCnt);
		Assert.False(App.m_bPvpDisConnectNetWorkMsgBox);
		if (Array.IndexOf(s_aeEnds, eKind) < 0) s_strBooted = StandIn.PersistentDataPath;
	}

	// The request with the arguments its caller in the game passes
	static void Send(K eKind)
	{
		long lMe = App.sUserInfo.lAccountIndex;
		switch (eKind)
		{
		// their replies' handlers send the character list (eFRIENDS_CHARINFO_REQ,
		// ePVP_OTHERUSER_CHARINFO_REQ) on
		case K.eFRIENDS_INFO_REQ:
		case K.ePVP_OTHERUSER_INFO_REQ:
			Net.StartNetwork(eKind, 0, 0, null, null, null, lMe);
			break;
		// a player with a name, as a social sign-in gives it (a guest has none, which the server
		// refuses silently)
		case K.eUINFO_SETUSERINFO_REQ:
		case K.eACCOUNT_NEWLOGIN_REQ:
		case K.eACCOUNT_LOGIN1_MAIN_REQ:
			App.sUserInfo.strUserName = "Tester";
			Net.StartNetwork(eKind);
			break;
		case K.eMESSAGE_ASK_HEART_REQ:
			Net.StartNetwork(eKind, 1, 0, null, "heart", "ask", lMe);
			break;
		case K.eACCOUNT_SEARCH_ID_REQ:
			if (App.sUserInfo.lMessageList.Count == 0) App.sUserInfo.lMessageList.Add(new BM_sMailBox());
			App.iSearchIDNetKind = 0;
			Net.StartNetwork(eKind, 2, 0, null, null, null, lMe);
			break;
		case K.eACCOUNT_NEW_FB_GET_STAGE_REQ:
			// the rank view pads the friends' ids to ten a request
			App.m_alistNetIdx = new System.Collections.Generic.List<long>(new long[10]);
			Net.StartNetwork(eKind, 1, 0);
			break;
		case K.eMESSAGE_FBBOAST_REQ:
			Net.StartNetwork(eKind, 0, 0, null, "boast", "title", lMe);
			break;
		default:
			Net.StartNetwork(eKind);
			break;
		}
	}

	static int NetErrors()
	{
		return Analytics.MonoSingleton<Analytics.Flurry>.Instance.Events.Count(e => e.Key.StartsWith("Check_NetSendError"));
	}

	static int ErrorBoxes()
	{
		// the network error (163), server maintenance (161) and PVP disconnect (172) boxes
		return App.lMsgBox.Count(go => go != null && Array.IndexOf(new[] { 163, 161, 172 }, go.GetComponent<BM_cMessageBox>().iMsgIndex) >= 0);
	}

	static void Settle()
	{
		Assert.True(GameFixture.RunUntil(() => Net.queueNetwork.Count == 0 && !Net.bWaitResponse, 600));
		GameFixture.Frames(10);
	}
}

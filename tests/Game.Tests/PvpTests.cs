// PVP: the PVP scene, matching against another player waiting on the server, the battle's
// progress posts and result, the weekly rank and reward views.
using System.Collections.Generic;
using System.Net.Http;
using JSONUsing;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PvpTests
{
	static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }

	// Boots to the map and goes to the PVP scene the way the map's PVP button ends (BM_GoPvpNet).
	static BM_cUIPVPController GoPvp()
	{
		GameFixture.Boot();
		App.BM_GoPvpNet();
		Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_PVP" && Object.FindObjectOfType<BM_cUIPVPController>() != null, 600));
		GameFixture.Frames(30);
		return Object.FindObjectOfType<BM_cUIPVPController>();
	}

	// A post from another device to the server stand-in, as the game's client sends it.
	static JSONNode Post(string strPage, params string[] astrKeyValue)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		for (int i = 0; i + 1 < astrKeyValue.Length; i += 2) form[astrKeyValue[i]] = astrKeyValue[i + 1];
		using (HttpClient http = new HttpClient())
		{
			HttpResponseMessage res = http.PostAsync("http://" + StandIn.HostMap["pvp-server.example"] + "/" + strPage, new FormUrlEncodedContent(form)).Result;
			return JSON.Parse(res.Content.ReadAsStringAsync().Result);
		}
	}

	// Another player signed in on the server and named through the nickname request, which
	// carries the name encrypted as the game's client sends it; returns its session.
	static string Rival(string strName)
	{
		JSONNode jsLogin;
		return Rival(strName, out jsLogin);
	}

	static string Rival(string strName, out JSONNode jsLogin)
	{
		string strId = Post("account/guestjoin", "pw", "x")["guestid"].Value;
		string strSession = Post("account/login", "id", strId, "pw", "x")["sessionid"].Value;
		Post("character/createcharacter", "Sessionid", strSession, "name", strName);
		Post("character/UpdateCharacterNickName", "sessionid", strSession, "nickname", BM_cFileManager.EncryptText(strName), "PicUrl", "0", "charname", BM_cFileManager.EncryptText(strName));
		jsLogin = Post("account/login", "id", strId, "pw", "x");
		return jsLogin["sessionid"].Value;
	}

	// A rival waits in the two-player battle zone; the battle button matches us, the ready
	// countdown starts the battle in 0_InGame, whose progress posts reach the rival; finishing
	// the puzzle (progress 100) ends the battle and the result's rank points and spring are applied.
	[Fact]
	public void BattleZoneMatchPlaysTheBattleAndTheResultAddsRankPoints()
	{
		BM_cUIPVPController c = GoPvp();
		JSONNode jsLogin;
		string strRival = Rival("Rival", out jsLogin);
		Assert.Equal("0", Post("battle/battlematching2", "Sessionid", strRival)["status"].Value);
		int iSpring = int.Parse(jsLogin["spring"].Value);     // what a new account starts with, as ours did

		c.BTN_BattleMode(new GameObject("Button_Battle2"));
		Assert.True(GameFixture.RunUntil(() => App.m_iPVPSelStage == 2, 300));
		Assert.Equal("Rival", App.sPVPUserInfo[1].strPvpInfoUserName);
		string strRoom = App.m_strBattlePVPRoomNum;
		Assert.False(string.IsNullOrEmpty(strRoom));

		// The ready countdown runs 5 s of wall time before the battle starts
		Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_InGame", 9000));
		JSONNode jsRival = null;
		Assert.True(GameFixture.RunUntil(() =>
		{
			jsRival = Post("battle/battleprogress2", "Sessionid", strRival, "RoomNo", strRoom, "progress", "5");
			return jsRival["account2"].Value == App.sUserInfo.lAccountIndex.ToString() && int.Parse(jsRival["progress2"].Value) > 0;
		}, 300));
		Assert.Equal("3", jsRival["status"].Value);

		// The rival's attack (type 3) comes back in our next progress reply and is queued on us
		BM_cGameController cGame = MonoSingleton<BM_cGameController>.Instance;
		Post("battle/battleprogress2", "Sessionid", strRival, "RoomNo", strRoom, "progress", "10", "attacktype", "3", "DefenseType", "0");
		Assert.True(GameFixture.RunUntil(() => cGame.m_lsPvpAttInfo.Count > 0, 300));
		Assert.Equal(3, cGame.m_lsPvpAttInfo[0].iPVPAttAttType);
		Assert.Equal(1, cGame.m_lsPvpAttInfo[0].iPvpAttAttAccIdx);

		cGame.m_iPVPProgress = 100;
		Assert.True(GameFixture.RunUntil(() => App.sUserInfo.sMyPvpData.iPVPTotalRP == 10, 600));
		Assert.Equal(iSpring + 2, App.sUserInfo.iSpring);
		Assert.Equal(1, App.sPVPUserInfo[0].iCurPVPRank);
		Assert.Equal(2, App.sPVPUserInfo[1].iCurPVPRank);
	}

	// A versus board plays on (its map, data/map/p1 or p2, has the normal maps' blocked border):
	// swaps clear, the mission's cookies first, until the cleared map moves the progress up.
	[Fact]
	public void VersusSwapsClearUntilTheClearedMapRaisesTheProgress()
	{
		BM_cUIPVPController c = GoPvp();
		Post("battle/battlematching2", "Sessionid", Rival("Rival"));
		c.BTN_BattleMode(new GameObject("Button_Battle2"));
		Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_InGame", 9000));
		BM_cGameController cGame = MonoSingleton<BM_cGameController>.Instance;
		Assert.True(GameFixture.RunUntil(() => cGame.m_iMaxMoveCnt > 0 && !cGame.BM_CheckDontTouch(), 1000));
		int iProgress = cGame.m_iPVPProgress;

		for (int i = 0; i < 20 && cGame.m_iPVPProgress == iProgress; i++)
		{
			int[] aiSwap = PuzzleTests.FindSwap(0, cGame.m_aiCollectCookieKind[0]) ?? PuzzleTests.FindSwap(0);
			PuzzleTests.Swap(aiSwap[0], aiSwap[1], aiSwap[2], aiSwap[3]);
		}
		Assert.True(cGame.m_iPVPProgress > iProgress, "progress " + cGame.m_iPVPProgress + ", left " + cGame.m_aiCurMissionCnt[0]);
	}

	// The map's PVP shortcut: the switch opens the shortcuts and the PVP one, after the entry
	// check, loads 0_PVP as the host's scene table gives it (no lobby UI made there); a rival in
	// the battle zone is matched, we swap once, the rival finishes first: the result reply's rank
	// points are applied, the result's close button goes back to 0_PVP, and its rank tab reads
	// the loss the server counted, in its record's text. The ready window names the rival plainly; the versus board's
	// winner popup and result window stay closed until the result
	[Fact]
	public void FromTheMapsShortcutThroughASwapToTheResult()
	{
		GameFixture.Boot();
		App.iProgressStageNum = 14;
		Assert.True(GameFixture.RunUntil(() => !MonoSingleton<BM_cWorldMapController>.Instance.bStopDrag(), 600));	// the map takes presses once settled
		BM_cSwitchMode cSwitch = Object.FindObjectOfType<BM_cSwitchMode>();
		cSwitch.OnClick();
		Assert.True(GameFixture.RunUntil(() => cSwitch.bIsActivated, 60));
		typeof(BM_cSwitchMode).GetMethod("BM_BacktoPVP", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(cSwitch, null);
		Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_PVP", 600));
		GameFixture.Frames(30);
		Assert.Null(Object.FindObjectOfType<BM_cUIController>());

		string strRival = Rival("Rival");
		Post("battle/battlematching2", "Sessionid", strRival);
		BM_cUIPVPController cPvp = Object.FindObjectOfType<BM_cUIPVPController>();
		cPvp.BTN_BattleMode(new GameObject("Button_Battle2"));
		UILabel lbRival = cPvp.goPlayReady.transform.GetChild(0).FindChild("Player_Info_Back").GetChild(1).FindChild("AlwaysOn/lbUserName").GetComponent<UILabel>();
		Assert.True(GameFixture.RunUntil(() => lbRival.text == "Rival", 600), lbRival.text);
		Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_InGame", 9000));
		BM_cGameController cGame = MonoSingleton<BM_cGameController>.Instance;
		Assert.True(GameFixture.RunUntil(() => cGame.m_iMaxMoveCnt > 0 && !cGame.BM_CheckDontTouch(), 1000));
		BM_cUI_Ingame cUI = MonoSingleton<BM_cUI_Ingame>.Instance;
		Assert.False(cUI.goPVPWinnerPopup.activeSelf || cUI.goPVPResult.activeSelf);
		int[] aiSwap = PuzzleTests.FindSwap(0);
		PuzzleTests.Swap(aiSwap[0], aiSwap[1], aiSwap[2], aiSwap[3]);
		Post("battle/battleprogress2", "Sessionid", strRival, "RoomNo", App.m_strBattlePVPRoomNum, "progress", "100");
		Assert.True(GameFixture.RunUntil(() => App.sPVPUserInfo[1].sPvpData.iPvpOneRP == 10, 600));
		Assert.Equal(2, App.sPVPUserInfo[0].iCurPVPRank);
		Assert.True(GameFixture.RunUntil(() => cUI.goPVPResult.activeSelf, 600));

		cUI.BTN_GoWorldMap(new GameObject("Button_Close"));
		Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_PVP", 600));
		GameFixture.Frames(30);
		GameObject goTab = new GameObject("Tab_Rank");
		goTab.AddComponent<UIToggle>().value = true;
		Object.FindObjectOfType<BM_cUIPVPController>().BTN_Toggle_Rank(goTab);
		Assert.True(GameFixture.RunUntil(() => App.sUserInfo.sMyPvpData.iPVPLoseCount == 1, 300));
		Assert.Equal(0, App.sUserInfo.sMyPvpData.iPVPWinCount);
		// The record's text (table 10 row 31) with the win and loss counts in its places
		UILabel lbWinLose = Object.FindObjectOfType<BM_cUIPVPController>().sMyInfo.lbWinLose;
		Assert.True(GameFixture.RunUntil(() => lbWinLose.text.EndsWith(" 0W 1L"), 300), lbWinLose.text);
	}

	// Normal two-player matching with nobody waiting: the server answers 7 (no opponent yet), the
	// box stays open and the game asks again; when a rival comes to the same page both are matched.
	[Fact]
	public void NoOpponentYetKeepsAskingUntilARivalComes()
	{
		BM_cUIPVPController c = GoPvp();
		c.BTN_PlayMode(new GameObject("Button_2Man"));
		GameFixture.Frames(200);
		Assert.False(c.bGetAllPvpPlayer);
		Assert.NotNull(c.goUiPVPMsgBox);
		Assert.Equal(1, c.iPvpMatchPersonCnt);
		Assert.True(c.IsInvoking("InvFindMatchAgain"));

		JSONNode jsLogin;
		string strRival = Rival("Rival", out jsLogin);
		Assert.Equal("3", Post("pvp/lowpvp2matchingreq", "Sessionid", strRival)["result"].Value);
		Assert.True(GameFixture.RunUntil(() => c.bGetAllPvpPlayer, 300));
		Assert.Equal(1, App.m_iPVPSelStage);
		Assert.Equal(long.Parse(jsLogin["accountindex"].Value), App.sPVPUserInfo[1].lPvpAccountIndex);
	}

	// A two-player match against a named player already waiting: the first request matches, and
	// the rival's name (sent encrypted by its nickname request) reads plainly
	[Fact]
	public void TwoPlayerMatchNamesAWaitingRivalPlainly()
	{
		BM_cUIPVPController c = GoPvp();
		Assert.Equal("7", Post("pvp/lowpvp2matchingreq", "Sessionid", Rival("Mallow"))["result"].Value);
		c.BTN_PlayMode(new GameObject("Button_2Man"));
		Assert.True(GameFixture.RunUntil(() => c.bGetAllPvpPlayer, 300));
		Assert.Equal("Mallow", App.sPVPUserInfo[1].strPvpInfoUserName);
	}

	// Cancelling a normal matching from its box stops the asking and takes us off the server's
	// waiting list: a rival coming afterwards finds no opponent.
	[Fact]
	public void CancelledMatchingStopsAskingAndLeavesTheServerQueue()
	{
		BM_cUIPVPController c = GoPvp();
		c.BTN_PlayMode(new GameObject("Button_2Man"));
		GameFixture.Frames(100);
		Assert.Equal(2, App.iPVPPlayerCount);

		c.goUiPVPMsgBox.GetComponent<BM_cMessageBox>().ClickNo();
		Assert.True(GameFixture.RunUntil(() => App.iPVPPlayerCount == 0, 300));
		Assert.False(c.IsInvoking("InvFindMatchAgain"));
		Assert.Equal("7", Post("pvp/lowpvp2matchingreq", "Sessionid", Rival("Rival"))["result"].Value);
		GameFixture.Frames(200);
		Assert.False(c.bGetAllPvpPlayer);
	}

	// Cancelling a battle-zone matching closes its box and stops the once-a-second retry.
	[Fact]
	public void CancelledBattleMatchingClosesTheBoxAndStopsRetrying()
	{
		BM_cUIPVPController c = GoPvp();
		c.BTN_BattleMode(new GameObject("Button_Battle2"));
		Assert.True(GameFixture.RunUntil(() => c.IsInvoking("InvFindBattleMatchAgainDelay"), 300));
		BM_cPvpMatcingBox cBox = c.goUiPVPMatchingBox.GetComponent<BM_cPvpMatcingBox>();

		cBox.Close();
		GameFixture.Frames(60);
		Assert.Null(c.goUiPVPMatchingBox);
		Assert.Equal(0, App.iPVPPlayerCount);
		Assert.False(c.IsInvoking("InvFindBattleMatchAgainDelay"));
	}

	// A battle-zone matching cancelled while its request is on the way asks no more when the reply
	// comes: once the server has forgotten us (10 s silent), a rival finds no opponent.
	[Fact]
	public void BattleMatchingCancelledWhileAskingStopsAsking()
	{
		BM_cUIPVPController c = GoPvp();
		c.BTN_BattleMode(new GameObject("Button_Battle2"));
		Assert.True(GameFixture.RunUntil(() => c.IsInvoking("InvFindBattleMatchAgainDelay"), 300));
		Assert.True(GameFixture.RunUntil(() => !c.IsInvoking("InvFindBattleMatchAgainDelay"), 60));

		c.goUiPVPMatchingBox.GetComponent<BM_cPvpMatcingBox>().Close();
		System.DateTime dtEnd = System.DateTime.Now.AddSeconds(10.5);
		GameFixture.RunUntil(() => System.DateTime.Now > dtEnd, 1000000);

		Assert.Equal("0", Post("battle/battlematching2", "Sessionid", Rival("Rival"))["status"].Value);
	}

	// The rank tab asks for my weekly rank and the first page of the weekly list; the reward view
	// lists the season's reward bands from data/pvp_season.
	[Fact]
	public void WeeklyRankAndRewardViewsShowTheServerRanksAndTheSeasonBands()
	{
		BM_cUIPVPController c = GoPvp();
		// Two other players fight: the winner gets 10 weekly points and tops the list
		string strWinner = Rival("Winner"), strLoser = Rival("Loser");
		Post("battle/battlematching2", "Sessionid", strWinner);
		string strRoom = Post("battle/battlematching2", "Sessionid", strLoser)["roomNO"].Value;
		Assert.Equal("2", Post("battle/battleprogress2", "Sessionid", strWinner, "RoomNo", strRoom, "progress", "100")["status"].Value);

		GameObject goTab = new GameObject("Tab_Rank");
		goTab.AddComponent<UIToggle>().value = true;
		c.BTN_Toggle_Rank(goTab);
		Assert.True(GameFixture.RunUntil(() => c.cItemGrid_WeeklyPlayer.m_listData.Count == 3, 300));
		BM_cItemPVPPlayerRank cTop = c.cItemGrid_WeeklyPlayer.m_listData[0] as BM_cItemPVPPlayerRank;
		Assert.Equal(10, cTop.iWeeklyRankScore);
		Assert.Equal(1, cTop.iUserRank);
		// Ranks 1 to 3 show as a trophy; the winner is first, so we are second or third
		Assert.InRange(App.sUserInfo.sMyPvpData.iPVPRanking, 2, 3);
		Assert.Equal("UI_PVP_Trophy_0" + App.sUserInfo.sMyPvpData.iPVPRanking, c.sMyInfo.sprRankTropy.spriteName);

		c.BTN_OpenRewardView();
		Assert.True(GameFixture.RunUntil(() => c.cItemGrid_Reward.m_listData.Count > 0, 100));
		BM_cItemPVPRewardInfo cFirst = c.cItemGrid_Reward.m_listData[0] as BM_cItemPVPRewardInfo;
		Assert.Equal(1, cFirst.iRankBand);
		Assert.Equal(100, cFirst.iGetGem);
	}

	// The PVP entry check asks the server time and the week's end, then lets in only players who
	// reached stage 14; below it a message box says so.
	[Theory]
	[InlineData(13, 2)]
	[InlineData(14, 1)]
	public void PvpEntryNeedsStage14(int iStage, int iEnter)
	{
		GameFixture.Boot();
		App.iProgressStageNum = iStage;
		int iBoxes = App.lMsgBox.Count;
		App.StartCoroutine(App.ChkPVPEnter(0));
		Assert.True(GameFixture.RunUntil(() => App.m_iCheckPvpEnter != 0 && App.m_bNetCheckPvpEndTime, 300));
		Assert.Equal(iEnter, App.m_iCheckPvpEnter);
		Assert.Equal(iEnter == 2, App.lMsgBox.Count > iBoxes);
		Assert.True(App.lPvpWeeklyExpiretime > App.m_lServerTime);
	}
}

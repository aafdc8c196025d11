// Rankings and weekly rewards: the ranking window's PVP and stage tabs and the player's own
// rank, the stage window's ranking, and the rows of the PVP weekly ranking and weekly rewards.
using UnityEngine;
using Xunit;

public class RankingTests
{
	static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }

	// Opens the ranking window as its button does (CreateGameRankView, which asks for the PVP tab).
	// The prefab isn't written: its blank is given the tab headers and the list's cell it holds.
	static BM_cGameRankView OpenRanking()
	{
		Resources.Load<GameObject>("prefab/UI_RankViewObject").transform.FindChild("Rank_MainTab").GetChild(2);
		App.CreateGameRankView();
		App.cGameRankview.cReuseGrid.m_ScrollViewPrefab = Resources.Load<cPlayerInfoRank>("prefab/RankCell").gameObject;
		Assert.True(GameFixture.RunUntil(() => !App.cGameRankview.bTouchMainTab, 300));
		return App.cGameRankview;
	}

	static cPlayerInfoRank Cell(BM_cGameRankView v, int i) { return (cPlayerInfoRank)v.cReuseGrid.CellListData[i]; }

	static string MyRankLabel(BM_cGameRankView v) { return v.transform.FindChild("PVP_Player_Info/lbPVPRank_num").GetComponent<UILabel>().text; }

	// The stage tab ranks by highest stage; another player further on is first, the player second
	[Fact]
	public void StageTabRanksPlayersByHighestStage()
	{
		FriendTests.BootLoggedIn();
		FriendTests.OtherPlayer("ahead", "Berry", 1, 3, 2, 3, 3, 2);
		BM_cGameRankView v = OpenRanking();
		v.ToggleMainTab(0);
		Assert.True(GameFixture.RunUntil(() => !v.bTouchMainTab, 300));

		Assert.Equal(1, v.iMainTabIdx);
		Assert.Equal(2, App.sUserInfo.sMyRankData.iPVPRanking);
		Assert.Equal(2, v.cReuseGrid.m_listData.Count);
		Assert.Equal("Berry", Cell(v, 0).lbName.text);
		Assert.Equal("3", Cell(v, 0).lbRankScore.text);
		Assert.Equal("8", Cell(v, 0).lbRankStarsum.text);
		Assert.Equal("UI_PVP_Trophy_01", Cell(v, 0).sprRankTrop.spriteName);
		Assert.Equal(App.sUserInfo.lAccountIndex, Cell(v, 1).lAcctIndex);
		Assert.Equal("UI_PVP_Trophy_02", v.transform.FindChild("PVP_Player_Info/sprTropy").GetComponent<UISprite>().spriteName);
	}

	// The player's own rank: the top three show a trophy and no number, below them the number
	[Theory]
	[InlineData(0, 1, "", true)]
	[InlineData(4, 5, "5", false)]
	public void TheTopThreeShowATrophyInsteadOfTheirRank(int iAhead, int iRank, string strLabel, bool bTrophy)
	{
		FriendTests.BootLoggedIn();
		for (int i = 0; i < iAhead; i++) FriendTests.OtherPlayer("ahead" + i, "Ahead" + i, 1, 1);
		BM_cGameRankView v = OpenRanking();
		v.ToggleMainTab(0);
		Assert.True(GameFixture.RunUntil(() => !v.bTouchMainTab, 300));

		Assert.Equal(iRank, App.sUserInfo.sMyRankData.iPVPRanking);
		Assert.Equal(strLabel, MyRankLabel(v));
		UISprite sprTrophy = v.transform.FindChild("PVP_Player_Info/sprTropy").GetComponent<UISprite>();
		Assert.Equal(bTrophy, sprTrophy.enabled);
		if (bTrophy) Assert.Equal("UI_PVP_Trophy_0" + iRank, sprTrophy.spriteName);
		Assert.Equal(!bTrophy, Cell(v, iRank - 1).lbRankLabel.gameObject.activeSelf);
	}

	// On the same highest stage, more stars rank higher
	[Fact]
	public void OnTheSameStageMoreStarsRankHigher()
	{
		FriendTests.BootLoggedIn();
		FriendTests.OtherPlayer("apple", "Apple", 1, 1, 2, 1);
		FriendTests.OtherPlayer("berry", "Berry", 1, 3, 2, 3);
		BM_cGameRankView v = OpenRanking();
		v.ToggleMainTab(0);
		Assert.True(GameFixture.RunUntil(() => !v.bTouchMainTab, 300));

		Assert.Equal(new[] { "Berry", "Apple" }, new[] { Cell(v, 0).lbName.text, Cell(v, 1).lbName.text });
		Assert.Equal(new[] { "6", "2" }, new[] { Cell(v, 0).lbRankStarsum.text, Cell(v, 1).lbRankStarsum.text });
		Assert.Equal(3, App.sUserInfo.sMyRankData.iPVPRanking);
	}

	// The window opens on the PVP tab: rank points, level and win/loss show, the star sum doesn't;
	// the tab button switches between the two rankings
	[Fact]
	public void TheWindowOpensOnThePvpRankingAndTheTabSwitches()
	{
		FriendTests.BootLoggedIn();
		FriendTests.OtherPlayer("berry", "Berry", 1, 3);
		BM_cGameRankView v = OpenRanking();

		Assert.Equal(0, v.iMainTabIdx);
		Assert.Equal(2, v.cReuseGrid.m_listData.Count);
		Transform tr = v.transform.FindChild("PVP_Player_Info");
		Assert.True(tr.FindChild("lbRankWinLose").gameObject.activeSelf);
		Assert.True(tr.FindChild("lbUserLevel").GetComponent<UILabel>().enabled);
		Assert.False(tr.FindChild("lbRankStarsum").GetComponent<UILabel>().enabled);
		Assert.Equal("UI_PVP_Blueberry", Cell(v, 0).sprRankType.spriteName);
		Assert.StartsWith("LV.", Cell(v, 0).lbUserLevel.text);

		v.ToggleMainTab(1);
		Assert.True(GameFixture.RunUntil(() => !v.bTouchMainTab, 300));
		Assert.Equal(1, v.iMainTabIdx);
		Assert.False(tr.FindChild("lbRankWinLose").gameObject.activeSelf);
		Assert.True(tr.FindChild("lbRankStarsum").GetComponent<UILabel>().enabled);
		Assert.Equal("Stage_Icon", Cell(v, 0).sprRankType.spriteName);
		Assert.Equal("Berry", Cell(v, 0).lbName.text);
	}

	// The stage window's ranking for a guest: only the player's own row, with its best score on that
	// stage and rank 1; no score leaves both blank
	[Theory]
	[InlineData(12345, "12,345", "1")]
	[InlineData(0, "", "")]
	public void AGuestsStageRankingShowsOnlyTheirOwnBest(int iScore, string strScore, string strRank)
	{
		FriendTests.BootLoggedIn();
		BM_cStageViewUI cStage = MonoSingleton<BM_cUIController>.Instance.cStageInfoUI;
		cStage.gameObject.SetActive(false);
		App.iProgressStageNum = 1;
		App.sUserInfo.ArrsStageProgress[0].iGetScore = iScore;
		cStage.selectStage = 1;
		cStage.gameObject.SetActive(true);
		GameFixture.Frames(30);

		BM_cRankViewUI cRank = cStage.transform.GetChild(1).GetComponent<BM_cRankViewUI>();
		Assert.True(cRank.goMyRankObject.activeSelf);
		Assert.True(cRank.goFbBtn.activeSelf);
		Transform tr = cRank.goMyRankObject.transform.FindChild("Positioner");
		Assert.Equal(strScore, tr.GetChild(2).GetComponent<UILabel>().text);
		Assert.Equal(strRank, tr.GetChild(3).FindChild("lbStageRankNum").GetComponent<UILabel>().text);
		Assert.Equal(0, cRank.scrollGrid.GetChildList().Count);
	}

	// Goes to the PVP scene the way the map's PVP button ends (BM_GoPvpNet); its reward window starts closed
	static BM_cUIPVPController GoPvp()
	{
		GameFixture.Boot();
		App.BM_GoPvpNet();
		Assert.True(GameFixture.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "0_PVP" && Object.FindObjectOfType<BM_cUIPVPController>() != null, 600));
		GameFixture.Frames(30);
		BM_cUIPVPController c = Object.FindObjectOfType<BM_cUIPVPController>();
		c.goReward.SetActive(false);
		return c;
	}

	// The weekly reward view's rows: the rank band, the gems with a pile that grows with them, and
	// the draw tickets (data/pvp_season)
	[Fact]
	public void WeeklyRewardRowsShowTheBandsGemPileAndTickets()
	{
		BM_cUIPVPController c = GoPvp();
		c.cItemGrid_Reward.m_ScrollViewPrefab = Resources.Load<cWeeklyReward>("prefab/WeeklyRewardCell").gameObject;
		c.BTN_OpenRewardView();
		Assert.True(GameFixture.RunUntil(() => c.cItemGrid_Reward.CellListData.Length == 3, 100));

		string[] astrRows = new string[3];
		for (int i = 0; i < 3; i++)
		{
			cWeeklyReward w = (cWeeklyReward)c.cItemGrid_Reward.CellListData[i];
			astrRows[i] = string.Join(" ", w.lbRank.text, w.lbRewardValue.text, w.sprRewardSize.spriteName, w.sprRewardItem.spriteName, w.lbRewardGachaValue.text);
		}
		Assert.Equal(new[] {
			"1 100 PVP_Diamond_90up UI_Shoip_Item_Gach_01 5",
			"2 50 PVP_Diamond_30up UI_Shoip_Item_Gach_01 3",
			"3 20 PVP_Diamond_5up UI_Shoip_Item_Gach_01 1" }, astrRows);
	}

	// The weekly ranking's rows: weekly points, the win rate from wins and losses (none played: 0%)
	// and a trophy for the top three
	[Fact]
	public void WeeklyRankRowsShowPointsAndWinRate()
	{
		BM_cUIPVPController c = GoPvp();
		string strWinner = FriendTests.OtherPlayer("winner", "Winner"), strLoser = FriendTests.OtherPlayer("loser", "Loser");
		FriendTests.Post("battle/battlematching2", "Sessionid", strWinner);
		string strRoom = FriendTests.Post("battle/battlematching2", "Sessionid", strLoser)["roomNO"].Value;
		FriendTests.Post("battle/battleprogress2", "Sessionid", strWinner, "RoomNo", strRoom, "progress", "100");

		cPlayerInfoWeek cTop = OpenWeeklyRank(c, 3)[0];
		Assert.Equal("10", cTop.lbRankScore.text);
		Assert.StartsWith("100%", cTop.lbUserWinLoseCount.text);
		Assert.Equal("UI_PVP_Trophy_01", cTop.sprRankTrop.spriteName);
		Assert.False(cTop.lbRankLabel.gameObject.activeSelf);
		for (int i = 1; i < 3; i++)
			Assert.StartsWith("0%", ((cPlayerInfoWeek)c.cItemGrid_WeeklyPlayer.CellListData[i]).lbUserWinLoseCount.text);
	}

	// The rank tab's toggle, switched on, asks for the weekly ranking; its rows once iRows are shown
	static cPlayerInfoWeek[] OpenWeeklyRank(BM_cUIPVPController c, int iRows)
	{
		c.cItemGrid_WeeklyPlayer.m_ScrollViewPrefab = Resources.Load<cPlayerInfoWeek>("prefab/WeeklyPlayerCell").gameObject;
		GameObject goTab = new GameObject("Tab_Rank");
		goTab.AddComponent<UIToggle>().value = true;
		c.BTN_Toggle_Rank(goTab);
		Assert.True(GameFixture.RunUntil(() => c.cItemGrid_WeeklyPlayer.CellListData.Length == iRows, 300));
		return System.Array.ConvertAll(c.cItemGrid_WeeklyPlayer.CellListData, r => (cPlayerInfoWeek)r);
	}

	// The weekly ranking's rows show each player's name as the player gave it
	[Fact]
	public void WeeklyRankRowsShowThePlayersNames()
	{
		BM_cUIPVPController c = GoPvp();
		FriendTests.OtherPlayer("berry", "Berry");

		Assert.Contains("Berry", System.Array.ConvertAll(OpenWeeklyRank(c, 2), r => r.lbName.text));
	}
}

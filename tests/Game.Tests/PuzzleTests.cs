// The puzzle, started from the world map as the stage-info window does, played through the
// cookies' own touch handlers. The test maps are 11x11: spawners on row 0, a fixed 9x9 board on
// rows and columns 1-9, blocked tiles around. Stage 4 (data/map/4.csv, collect 3 red in 2 moves):
// swapping (7,3)-(8,3) lines up three red cookies, (1,8)-(2,8) three yellow.
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PuzzleTests
{
	static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }
	static BM_cGameController Gc { get { return MonoSingleton<BM_cGameController>.Instance; } }

	// Boot with the stage before this one cleared, so that the map opens on this one; press its
	// bottle and the window's start as the player does, and wait until the board takes touches
	// (or its first-play tutorial holds it). A stage played before keeps that tutorial shut
	internal static void StartStage(int iStage, bool bPlayedBefore = false)
	{
		GameFixture.Boot();
		WorldMapTests.Settle();
		if (iStage > 0) App.sUserInfo.ArrsStageProgress[iStage - 1].iGetStar = 1;
		App.iProgressStageNum = iStage - 1;
		if (bPlayedBefore) App.sUserInfo.ArrsStageProgress[iStage].iGetScore = 1;
		WorldMapTests.WriteThemePrefab(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Range(1, 16)), new[] { 17, 18, 19 });
		WorldMapTests.LoadMap();
		GameFixture.Frames(40);
		WorldMapTests.PressStart(WorldMapTests.PressStage(iStage + 1));
		Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_InGame", 500));
		Assert.True(GameFixture.RunUntil(() => Gc.m_iMaxMoveCnt > 0 && (!Gc.BM_CheckDontTouch() || App.m_bTutorial)), "board never took touches, stage " + Gc.m_iIngameStageNum + " sel " + App.iSelStageNum);
	}

	// The engine's mouse messages on a cookie (Unity calls them by name on the touched object)
	static void Mouse(int iRow, int iCol, string strMsg)
	{
		BM_cTouch cTouch = Gc.m_acCookie[iRow, iCol].GetComponent<BM_cTouch>();
		typeof(BM_cTouch).GetMethod(strMsg, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cTouch, null);
	}

	// A drag from one cookie onto its neighbour, then frames until the board settles or the game ends
	internal static void Swap(int iRow1, int iCol1, int iRow2, int iCol2)
	{
		Mouse(iRow1, iCol1, "OnMouseDown");
		Mouse(iRow2, iCol2, "OnMouseEnter");
		Mouse(iRow2, iCol2, "OnMouseUp");
		GameFixture.Frames(5);
		GameFixture.RunUntil(() => !Gc.BM_CheckDontTouch() || Gc.iGameEnd > 0 || Gc.m_bCheckGameEnd, 1500);
	}

	static int Kind(int iRow, int iCol) { return (int)Gc.m_acCookie[iRow, iCol].eMyKind; }

	// A swap of neighbours that lines up three or more plain cookies of one colour other than
	// iNotKind (kinds 1-7; of kind iKind when given), or null
	internal static int[] FindSwap(int iNotKind, int iKind = 0)
	{
		int iH = Gc.m_iMapSizeH, iW = Gc.m_iMapSizeW;
		int[,] aiKind = new int[iH, iW];
		for (int r = 0; r < iH; r++)
			for (int c = 0; c < iW; c++)
				aiKind[r, c] = Gc.m_acCookie[r, c] == null ? 0 : Kind(r, c);
		for (int r = 0; r < iH; r++)
			for (int c = 0; c < iW; c++)
				foreach (int[] d in new[] { new[] { 0, 1 }, new[] { 1, 0 } })
				{
					int r2 = r + d[0], c2 = c + d[1];
					if (r2 >= iH || c2 >= iW || aiKind[r, c] == 0 || aiKind[r2, c2] == 0) continue;
					int t = aiKind[r, c]; aiKind[r, c] = aiKind[r2, c2]; aiKind[r2, c2] = t;
					int iLine = Line(aiKind, r, c) > 0 ? Line(aiKind, r, c) : Line(aiKind, r2, c2);
					aiKind[r2, c2] = aiKind[r, c]; aiKind[r, c] = t;
					if (iLine > 0 && iLine != iNotKind && (iKind == 0 || iLine == iKind)) return new[] { r, c, r2, c2 };
				}
		return null;
	}

	// The kind of a line of three plain cookies through (r, c), or 0
	static int Line(int[,] aiKind, int r, int c)
	{
		int k = aiKind[r, c];
		if (k < 1 || k > 7) return 0;
		int iH = aiKind.GetLength(0), iW = aiKind.GetLength(1);
		int n = 1;
		for (int x = c - 1; x >= 0 && aiKind[r, x] == k; x--) n++;
		for (int x = c + 1; x < iW && aiKind[r, x] == k; x++) n++;
		if (n >= 3) return k;
		n = 1;
		for (int y = r - 1; y >= 0 && aiKind[y, c] == k; y--) n++;
		for (int y = r + 1; y < iH && aiKind[y, c] == k; y++) n++;
		return n >= 3 ? k : 0;
	}

	const int RED = (int)BM_eCookieKind.eRED_NOR, YELLOW = (int)BM_eCookieKind.eYELLOW_NOR;

	// A stage starts from the map with its fixed board; a swap that lines up three clears
	// them, refills from the spawners, scores and spends a move
	[Fact]
	public void SwapThatLinesUpThreeClearsThemScoresAndSpendsAMove()
	{
		StartStage(3);
		Assert.Equal(new[] { YELLOW, YELLOW, 5 }, new[] { Kind(1, 6), Kind(1, 7), Kind(1, 8) });
		Assert.Equal(YELLOW, Kind(2, 8));
		BM_cCookie cStays = Gc.m_acCookie[5, 5];

		Swap(1, 8, 2, 8);

		Assert.Equal(1, Gc.m_iMoveCnt);
		Assert.True(Gc.m_iGameScore >= 3 * BM_cGameController.SCORE_COOKIE_MATCHING, "score " + Gc.m_iGameScore);
		Assert.Equal(0, Gc.m_iGameScore % BM_cGameController.SCORE_COOKIE_MATCHING);
		// The settled board is full again and holds no line of three
		Assert.Same(cStays, Gc.m_acCookie[5, 5]);
		int[,] aiKind = new int[11, 11];
		for (int r = 1; r <= 9; r++)
			for (int c = 1; c <= 9; c++)
				aiKind[r, c] = Kind(r, c);
		for (int r = 1; r <= 9; r++)
			for (int c = 1; c <= 9; c++)
				Assert.Equal(0, Line(aiKind, r, c));
		Assert.Equal(3, Gc.m_aiCurMissionCnt[0]);
		Assert.Equal(0, Gc.iGameEnd);
	}

	// A swap that lines up nothing puts the two cookies back and costs no move
	[Fact]
	public void SwapWithoutALineSwapsBackAndKeepsTheMove()
	{
		StartStage(3);
		int iLeft = Kind(3, 3), iRight = Kind(3, 4);

		Swap(3, 3, 3, 4);

		Assert.Equal(new[] { iLeft, iRight }, new[] { Kind(3, 3), Kind(3, 4) });
		Assert.Equal(2, Gc.m_iMoveCnt);
		Assert.Equal(0, Gc.m_iGameScore);
	}

	// Collecting the three red cookies within the moves clears the stage: the success result
	// shows, the stage keeps its score and a star in the saved record and on the server at once,
	// and closing goes back to the map
	[Fact]
	public void CollectingTheRedCookiesClearsTheStageAndRecordsIt()
	{
		StartStage(3);
		Swap(1, 8, 2, 8);
		Swap(7, 3, 8, 3);

		BM_cUI_Ingame cUi = MonoSingleton<BM_cUI_Ingame>.Instance;
		Assert.True(GameFixture.RunUntil(() => cUi.m_bWinPopEnd, 1500), "no result popup");
		Assert.Equal((int)BM_cGameController.eGameEnd.SUCCESS, Gc.iGameEnd);
		Assert.Equal(0, Gc.m_aiCurMissionCnt[0]);
		Assert.True(cUi.goStageSuccess.activeSelf);
		Assert.False(cUi.goStageFail.activeSelf);
		BM_sStageInfo sRecord = App.sUserInfo.ArrsStageProgress[3];
		Assert.Equal(Gc.m_iGameScore, sRecord.iGetScore);
		Assert.InRange(sRecord.iGetStar, 1, 3);
		Assert.True(GameFixture.RunUntil(() => App.sUserInfo.ArrsNetStageProgress[3].iGetScore == sRecord.iGetScore, 300));
		Assert.Equal(sRecord.iGetScore.ToString(), FriendTests.Post("ngame/selectgamerecord", "sessionid", App.sUserInfo.strSessionID, "start", "4", "end", "4")["allrecords"][0]["spoint"].Value);

		// The saved record reads back the same
		App.sUserInfo.ArrsStageProgress[3].iGetScore = 0;
		App.BM_cLoadData(BM_cAppController.DAT_STAGEINFO);
		Assert.Equal(sRecord.iGetScore, App.sUserInfo.ArrsStageProgress[3].iGetScore);

		cUi.BTN_GoWorldMap(new GameObject("Button_Close"));
		Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_World_Map", 500));
	}

	// Spending the last move with red cookies still to collect fails the mission and leaves the
	// record alone
	[Fact]
	public void RunningOutOfMovesWithTheMissionOpenFails()
	{
		StartStage(3);
		Swap(1, 8, 2, 8);
		int[] aiSwap = FindSwap(RED);
		Assert.NotNull(aiSwap);
		Swap(aiSwap[0], aiSwap[1], aiSwap[2], aiSwap[3]);

		BM_cUI_Ingame cUi = MonoSingleton<BM_cUI_Ingame>.Instance;
		Assert.True(GameFixture.RunUntil(() => Gc.iGameEnd == (int)BM_cGameController.eGameEnd.FAIL, 300), "never failed");
		Assert.Equal(0, Gc.m_iMoveCnt);
		Assert.True(Gc.m_aiCurMissionCnt[0] > 0);
		Assert.True(cUi.goMissionFail.activeSelf);
		Assert.False(cUi.goStageSuccess.activeSelf);
		Assert.Equal(0, App.sUserInfo.ArrsStageProgress[3].iGetScore);
		Assert.Equal(0, App.sUserInfo.ArrsStageProgress[3].iGetStar);
	}


	// Stage 7 (data/map/7.csv, collect 50 red): (9,1) (9,2) _ (9,4) red with a red at (8,3);
	// a rainbow at (1,1) beside a red; a red row cookie at (5,5) beside a yellow column cookie;
	// ten plain reds in all, three of them on row 5 and two on column 6
	static int Count(int iKind)
	{
		int n = 0;
		for (int r = 1; r <= 9; r++)
			for (int c = 1; c <= 9; c++)
				if (Gc.m_acCookie[r, c] != null && Kind(r, c) == iKind) n++;
		return n;
	}

	// Four in a line leave a line cookie of their colour where the swap landed
	[Fact]
	public void FourInALineMakeALineCookie()
	{
		StartStage(6);
		Swap(8, 3, 9, 3);
		GameFixture.RunUntil(() => Gc.m_aiCurMissionCnt[0] <= 47, 300);

		Assert.Contains(Kind(9, 3), new[] { (int)BM_eCookieKind.eRED_ROW, (int)BM_eCookieKind.eRED_COL });
		Assert.Equal(9, Gc.m_iMoveCnt);
		Assert.True(50 - Gc.m_aiCurMissionCnt[0] >= 3);
	}

	// A rainbow swapped with a red cookie takes every red off the board
	[Fact]
	public void RainbowSwappedWithARedClearsEveryRed()
	{
		StartStage(6);
		Assert.Equal((int)BM_eCookieKind.eRAINBOW, Kind(1, 1));
		Swap(1, 1, 1, 2);
		GameFixture.RunUntil(() => Gc.m_iMaxMissionCnt <= 40, 300);

		Assert.Equal(0, Count((int)BM_eCookieKind.eRAINBOW));
		Assert.True(50 - Gc.m_aiCurMissionCnt[0] >= 10, "reds collected " + (50 - Gc.m_aiCurMissionCnt[0]));
		Assert.Equal(9, Gc.m_iMoveCnt);
	}

	// Two line cookies swapped together clear their whole row and column: the five plain reds on
	// row 5 and column 6 are collected, no others
	[Fact]
	public void TwoLineCookiesSwappedClearTheirRowAndColumn()
	{
		StartStage(6);
		Swap(5, 5, 5, 6);
		GameFixture.Frames(100);

		Assert.Equal(0, Count((int)BM_eCookieKind.eRED_ROW));
		Assert.Equal(0, Count((int)BM_eCookieKind.eYELLOW_COL));
		Assert.Equal(45, Gc.m_aiCurMissionCnt[0]);
		Assert.Equal(9, Gc.m_iMoveCnt);
	}

	// Tutorial, in-game side: a new player's first stage opens its tutorial (3) with the board
	// paused; a tap while a line types shows the whole line, a tap on a shown line goes on to the
	// next one, and play resumes after the first
	[Fact]
	public void FirstStageTutorialTalkPausesPlayUntilTapped()
	{
		GameFixture.Boot();
		App.iSelStageNum = 0;
		App.m_iPVPSelStage = 0;
		MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eINGAME, true);
		BM_cTutoTalk cTalk = App.goTutoObject.GetComponent<BM_cTutoTalk>();
		Assert.True(GameFixture.RunUntil(() => App.m_bTutorial && cTalk._sSelectedBody.lbText != null && cTalk._sSelectedBody.lbText.text.Length > 0, 1000), "no tutorial talk");
		Assert.Equal(3, App.m_iTutoIdx);
		Assert.False(Gc.bPlayGame);
		string[] astrLines = cTalk.dictTutoData["3"].ToArray();
		Assert.NotEqual(astrLines[0], cTalk._sSelectedBody.lbText.text);

		cTalk.BtnSkipTutoText();
		GameFixture.Frames(1);
		Assert.Equal(astrLines[0], cTalk._sSelectedBody.lbText.text);
		GameFixture.Frames(30);
		Assert.False(Gc.bPlayGame);

		cTalk.BtnSkipTutoText();
		Assert.True(GameFixture.RunUntil(() => cTalk._sSelectedBody.lbText.text == astrLines[1], 300), "second line never shown");
		Assert.True(Gc.bPlayGame);
		Assert.Equal(2, App.m_iTutoTalkIdx);
	}

	// Stage 8 (data/map/8.csv, clear the cheese in 5 moves): cheese blocks at (8,1) and (8,2), just
	// under the reds that the swap (7,3)-(8,3) lines up. The line takes the cheese beside it away,
	// the cells take cookies again, and with no cheese left the stage is cleared
	[Fact]
	public void LineBesideTheCheeseBreaksItAndClearsTheMission()
	{
		StartStage(7);
		Assert.Equal(2, Gc.m_iMaxCheeseCnt);
		Assert.Null(Gc.m_acCookie[8, 1]);

		Swap(7, 3, 8, 3);
		Assert.True(GameFixture.RunUntil(() => Gc.iGameEnd == (int)BM_cGameController.eGameEnd.SUCCESS, 300), "never cleared");

		Assert.Equal(0, Gc.m_iMaxCheeseCnt);
		Assert.Equal(0, Gc.m_asTile[8, 1].i4B_123);
		Assert.Equal(0, Gc.m_asTile[8, 2].i4B_123);
		Assert.NotNull(Gc.m_acCookie[8, 1]);
		Assert.Equal(4, Gc.m_iMoveCnt);
	}

	// Stage 19 (data/map/19.csv, collect 50 red): a 9x9 board on rows 0-8, columns 0-8. The corner
	// (0,0) holds a red line cookie that sweeps its column, over reds at (1,0) and (2,1); further
	// reds at (4,0), (6,0) and (8,0). Column 0 and the corner take no refill (their flow leads off
	// the board), so the cells stay empty once cleared. Swapping (5,4)-(5,3) lines up four reds in
	// column 3 and three of kind 2 in column 4
	const int EDGE_STAGE = 18;

	// The cookies that a four-line pulls in score with its chain count (1), though the swap's
	// second line (chain 2) is processed before they arrive: four reds at 30 x 1 x 2, three at
	// 30 x 2 x 1 (the seeded refill lines up nothing more)
	[Fact]
	public void CookiesPulledIntoALineScoreWithTheirOwnChainCount()
	{
		StartStage(EDGE_STAGE);
		Swap(5, 4, 5, 3);
		GameFixture.Frames(100);

		Assert.Equal(4 * 60 + 3 * 60, Gc.m_iGameScore);
	}

	// A line cookie in the corner cell, matched with the reds under it, sweeps its column: all
	// five reds of column 0 are collected
	[Fact]
	public void ALineCookieInTheCornerFiresWhenMatched()
	{
		StartStage(EDGE_STAGE);
		Swap(2, 1, 2, 0);
		GameFixture.Frames(100);

		Assert.Equal(45, Gc.m_aiCurMissionCnt[0]);
	}

	// A second tap on the cookie that shows the arrow guide ends that press: a pointer passing
	// over its neighbour afterwards, with nothing pressed, swaps nothing
	[Fact]
	public void HoverAfterASecondTapOnTheGuidedCookieSwapsNothing()
	{
		StartStage(3, true);
		for (int i = 0; i < 2; i++)
		{
			Mouse(1, 8, "OnMouseDown");
			Mouse(1, 8, "OnMouseUp");
		}
		Assert.Equal(1, Gc.m_iTouchTypeCkTch);

		Mouse(2, 8, "OnMouseEnter");
		GameFixture.Frames(100);

		Assert.Equal(2, Gc.m_iMoveCnt);
		Assert.Equal(0, Gc.m_iGameScore);
		Assert.Equal(YELLOW, Kind(2, 8));
	}
}

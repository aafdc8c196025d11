// Boss and characters' skills. Stage 15 (data/map/15.csv, the board of stage 4; a boss
// stage, mission 0, 10 moves): boss_manager sends boss 2 of boss_stat (life 10, hit by cookies of
// colours 1-4, a skill at 70% and 40% of its life, no rage). Each matched cookie of those colours
// flies to the boss for one point; the party's first character (the starting deck) charges from
// red cookies. Swapping (1,8)-(2,8) lines up three yellows, (7,3)-(8,3) three reds.
using System.Threading;
using UnityEngine;
using Xunit;

public class PuzzleBossTests
{
	static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }
	static BM_cGameController Gc { get { return MonoSingleton<BM_cGameController>.Instance; } }

	const int BOSS_STAGE = 14;

	static void SwapAny()
	{
		int[] aiSwap = PuzzleTests.FindSwap(0);
		Assert.NotNull(aiSwap);
		PuzzleTests.Swap(aiSwap[0], aiSwap[1], aiSwap[2], aiSwap[3]);
	}

	// The boss's skill (queued at a page of its life) runs to its end
	static void WaitBossSkill()
	{
		GameFixture.RunUntil(() => Gc.sIngameBossChar.bUsingSkill, 60);
		Assert.True(GameFixture.RunUntil(() => !Gc.sIngameBossChar.bUsingSkill && Gc.m_lUsingCharOrder.Count == 0 && !Gc.BM_CheckDontTouch(), 600), "boss skill never ended");
	}

	// Every three-match of the boss's colours takes three off its gauge; the match that empties
	// it defeats the boss and clears the stage, which is recorded
	[Fact]
	public void MatchesDrainTheBossGaugeAndDefeatingItClearsTheStage()
	{
		PuzzleTests.StartStage(BOSS_STAGE);
		Assert.Equal((int)GAME_MISSION_KIND.BOSS, Gc.m_iMissionKind);
		Assert.Equal(10, Gc.sIngameBossChar.iBossGage);

		PuzzleTests.Swap(1, 8, 2, 8);
		Assert.True(GameFixture.RunUntil(() => Gc.sIngameBossChar.iBossGage == 7, 300), "gauge " + Gc.sIngameBossChar.iBossGage);
		WaitBossSkill();
		PuzzleTests.Swap(7, 3, 8, 3);
		Assert.True(GameFixture.RunUntil(() => Gc.sIngameBossChar.iBossGage == 4, 300), "gauge " + Gc.sIngameBossChar.iBossGage);
		WaitBossSkill();
		Assert.Equal(0, Gc.iGameEnd);
		Assert.False(Gc.m_bBossDie);

		while (Gc.iGameEnd == 0 && Gc.m_iMoveCnt > 0) SwapAny();
		Assert.True(GameFixture.RunUntil(() => Gc.iGameEnd == (int)BM_cGameController.eGameEnd.SUCCESS, 600), "boss never defeated, gauge " + Gc.sIngameBossChar.iBossGage);
		Assert.True(Gc.m_bBossDie);
		Assert.Equal(0, Gc.sIngameBossChar.iBossGage);

		// The success result comes up and the clear is recorded
		BM_cUI_Ingame cUi = MonoSingleton<BM_cUI_Ingame>.Instance;
		Assert.True(GameFixture.RunUntil(() => cUi.m_bWinPopEnd, 2500), "no result popup, showtime " + Gc.iShowtimeCnt);
		Assert.False(Gc.m_bBossWaitStartTalk);
		Assert.True(cUi.goStageSuccess.activeSelf);
		Assert.InRange(App.sUserInfo.ArrsStageProgress[BOSS_STAGE].iGetStar, 1, 3);
		Assert.Equal(Gc.m_iGameScore, App.sUserInfo.ArrsStageProgress[BOSS_STAGE].iGetScore);
	}

	// A boss stage's first play opens the boss's talk once the party is in, with its line
	// from boss_manager's talk columns (right side, character 2, line 3 of table 11); the talk's
	// end lifts the wait and the mission starts
	[Fact]
	public void FirstPlayOpensTheBossTalkBeforeTheMission()
	{
		PuzzleTests.StartStage(BOSS_STAGE);
		BM_cIngameTalk cTalk = MonoSingleton<BM_cUI_Ingame>.Instance.goPopupTalkBoss.GetComponent<BM_cIngameTalk>();
		Assert.True(GameFixture.RunUntil(() => cTalk.lTalkList != null, 300), "no boss talk");
		_sScnarioTalk sLine = Assert.Single(cTalk.lTalkList[0]);
		Assert.Equal(new[] { 1, 0, 2 }, new[] { sLine.iPosition, sLine.iTeam, sLine.iTalkCharIndex });
		Assert.Equal(App.sLanguage[11][3].strOutString, sLine.strTalk);
		Assert.True(GameFixture.RunUntil(() => !Gc.m_bBossWaitStartTalk, 60));
	}

	// A hit that takes the boss across a page of its life (100% -> 70%) queues its skill ahead of
	// the party (-1); it runs, then frees the queue and the board takes touches again
	[Fact]
	public void CrossingALifePageMakesTheBossUseItsSkill()
	{
		PuzzleTests.StartStage(BOSS_STAGE);
		Assert.False(Gc.sIngameBossChar.bReadySkill);

		PuzzleTests.Swap(1, 8, 2, 8);
		Assert.True(GameFixture.RunUntil(() => Gc.sIngameBossChar.bUsingSkill, 300), "boss skill never started");
		Assert.Equal(-1, Gc.m_iCurUsingCharOrder);
		Assert.True(GameFixture.RunUntil(() => !Gc.sIngameBossChar.bUsingSkill && Gc.m_lUsingCharOrder.Count == 0 && !Gc.BM_CheckDontTouch(), 600), "boss skill never ended");
		Assert.Equal(-2, Gc.m_iCurUsingCharOrder);
		Assert.Equal(7, Gc.sIngameBossChar.iBossGage);
	}

	// A boss skill that drops more candy blocks (its stat's low two digits) than the board has free
	// cells places what fits and ends; the frames run aside so that a search that never ends fails
	[Fact]
	public void BossCandySkillAskingForMoreThanTheFreeCellsStillEnds()
	{
		PuzzleTests.StartStage(BOSS_STAGE);
		Gc.sIngameBossChar.aiCharDeck = (int)BM_eCharacterSkill._24;
		Gc.sIngameBossChar.sCharStat.arriSNum = new[] { 99, 99, 99, 99, 99, 99, 99, 99, 99, 99 };

		bool bStarted = false, bEnded = false;
		Thread th = new Thread(() =>
		{
			try
			{
				PuzzleTests.Swap(1, 8, 2, 8);
				bStarted = GameFixture.RunUntil(() => Gc.sIngameBossChar.bUsingSkill, 300);
				bEnded = GameFixture.RunUntil(() => !Gc.sIngameBossChar.bUsingSkill && Gc.m_lUsingCharOrder.Count == 0 && !Gc.BM_CheckDontTouch(), 600);
			}
			catch (System.Exception) { }
		}) { IsBackground = true };
		th.Start();
		Assert.True(th.Join(60000), "boss skill froze the game");
		Assert.True(bStarted, "boss skill never started");
		Assert.True(bEnded, "boss skill never ended");
		Assert.Equal(7, Gc.sIngameBossChar.iBossGage);
	}

	// Talk, in-game side. Stage 18 (the same board): boss 3 is the mob boss (resource 0, life 3,
	// no skill, hit by yellow cookies only). Reds leave it alone; three yellows defeat it, which
	// plays the defeat walk, then the boss talk popup takes its win turn (3), which brings up the
	// success result
	[Fact]
	public void MobBossDefeatWalksOffThenTheTalkBringsUpTheResult()
	{
		PuzzleTests.StartStage(17);
		Assert.Equal(0, Gc.sIngameBossChar.aiCharDeck);
		BM_cUI_Ingame cUi = MonoSingleton<BM_cUI_Ingame>.Instance;

		PuzzleTests.Swap(7, 3, 8, 3);
		GameFixture.Frames(100);
		Assert.Equal(3, Gc.sIngameBossChar.iBossGage);
		Assert.Equal(9, Gc.m_iMoveCnt);

		PuzzleTests.Swap(1, 8, 2, 8);
		Assert.True(GameFixture.RunUntil(() => Gc.iShowtimeType == (int)eSHOWTIME.GAME_OVER_BOSS, 1500), "no defeat walk, gauge " + Gc.sIngameBossChar.iBossGage);
		Assert.True(GameFixture.RunUntil(() => Gc.iShowtimeCnt >= 1000, 1500), "walk never ended");
		Assert.False(cUi.goStageSuccess.activeSelf);
		Assert.True(GameFixture.RunUntil(() => cUi.m_bWinPopEnd, 600), "no result popup, showtime " + Gc.iShowtimeCnt);
		Assert.Equal((int)eSHOWTIME.NONE, Gc.iShowtimeType);
		Assert.False(Gc.bPlayGame);
		Assert.True(cUi.goStageSuccess.activeSelf);
	}

	// A character's gauge fills from matched cookies of its skill colour only; reaching the
	// maximum (three reds short of it: exactly; two short: going past, clamped there) readies the
	// skill
	[Theory]
	[InlineData(300)]
	[InlineData(200)]
	public void MatchesOfItsColourFillTheCharacterGaugeUntilTheSkillIsReady(int iShort)
	{
		PuzzleTests.StartStage(BOSS_STAGE);
		Assert.True(Gc.asIngameChar[0].aiCharDeck > -1);
		int iMax = Gc.asIngameChar[0].iMaxGage;

		PuzzleTests.Swap(1, 8, 2, 8);
		GameFixture.Frames(100);
		Assert.Equal(0, Gc.asIngameChar[0].iGage);

		Gc.asIngameChar[0].iGage = iMax - iShort;
		PuzzleTests.Swap(7, 3, 8, 3);
		Assert.True(GameFixture.RunUntil(() => Gc.asIngameChar[0].bReadySkill, 300), "gauge " + Gc.asIngameChar[0].iGage);
		Assert.Equal(iMax, Gc.asIngameChar[0].iGage);
	}

	// Stage 16 (data/map/16.csv, the board of stage 4 with a level-2 block at (9,9); collect 50
	// red): the first character's skill (type 0) hits such blocks. With its gauge full after a red
	// match, the skill runs once the board is idle, takes a level off the block, empties the gauge
	// and leaves the character not ready
	[Fact]
	public void FullGaugeMakesTheCharacterUseItsSkillOnTheBlocks()
	{
		PuzzleTests.StartStage(15);
		Assert.Equal(0, Gc.asIngameChar[0].aiCharDeck / 5);
		Assert.Equal(2, Gc.m_asTile[9, 9].i4B_123);

		Gc.asIngameChar[0].iGage = Gc.asIngameChar[0].iMaxGage - 200;
		PuzzleTests.Swap(7, 3, 8, 3);
		Assert.True(GameFixture.RunUntil(() => !Gc.asIngameChar[0].bUsingSkill && Gc.m_lUsingCharOrder.Count == 0 && !Gc.BM_CheckDontTouch(), 600), "skill never ended");

		Assert.Equal(1, Gc.m_asTile[9, 9].i4B_123);
		Assert.Equal(0, Gc.asIngameChar[0].iGage);
		Assert.False(Gc.asIngameChar[0].bReadySkill);
		Assert.False(Gc.m_bUsingCharSkill);
	}

	// Stage 17 (data/map/17.csv, the board of stage 4 and a stone puzzle on the bottom row: a
	// one-tile piece (401) at (9,8) on a cell that must be cleared, a free puzzle cell at (9,9)).
	// Sliding the piece left runs it into the puzzle's edge (a cell outside the puzzle): it stays
	// put and the puzzle stays open
	[Fact]
	public void StoneStopsAtTheEdgeOfThePuzzle()
	{
		PuzzleTests.StartStage(16);
		Assert.Equal(1, Gc.BM_CheckTouchStonePuz(9, 8));
		Gc.BM_MovingStonePuzObj(0, -30);
		GameFixture.Frames(30);

		Assert.Equal(401, Gc.m_asTile[9, 8].i4B_123);
		Assert.Equal(0, Gc.m_asTile[9, 7].i4B_123);
		Assert.Equal(0, Gc.m_iStonePuzComplete);
	}

	// The engine's mouse message on a board tile (Unity sends it to the touched collider), with
	// the pointer put at x a frame before
	static void Pointer(BM_cBlockTouch cTile, string strMsg, float fX)
	{
		StandIn.Pointer = new Vector3(fX, 100f, 0f);
		StandIn.Pressed = strMsg != "OnMouseUp";
		GameFixture.Frames(1);
		typeof(BM_cBlockTouch).GetMethod(strMsg, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(cTile, null);
	}

	// Touching the piece and dragging it right past a quarter tile slides it one cell; with the
	// marked cell cleared the puzzle is complete (1500 points), once its flash ends done (2), and
	// no piece takes touches any more
	[Fact]
	public void SlidingTheStoneOffTheMarkedCellCompletesThePuzzle()
	{
		PuzzleTests.StartStage(16);
		Assert.True(Gc.m_bStonePuz);
		int iScore = Gc.m_iGameScore;

		BM_cBlockTouch cTile = Gc.m_asBlockObj[9, 8].goBlock.transform.Find("Layer0").GetComponent<BM_cBlockTouch>();
		Pointer(cTile, "OnMouseDown", 300f);
		Assert.Equal(1, Gc.m_iStoneSelObjIdx);
		Pointer(cTile, "OnMouseDrag", 310f);
		Assert.Equal(0, Gc.m_iStonePuzComplete);
		Pointer(cTile, "OnMouseDrag", 330f);
		Pointer(cTile, "OnMouseUp", 330f);
		Assert.True(GameFixture.RunUntil(() => Gc.m_iStonePuzComplete == 2, 300), "puzzle never done, state " + Gc.m_iStonePuzComplete);

		Assert.Equal(0, Gc.m_asTile[9, 8].i4B_123);
		Assert.Equal(401, Gc.m_asTile[9, 9].i4B_123);
		Assert.Equal(1, Gc.m_asTile[9, 9].iD0_78);
		Assert.Equal(iScore + 1500, Gc.m_iGameScore);
		Assert.Equal(0, Gc.BM_CheckTouchStonePuz(9, 9));
	}

	// A press on the piece released while play is paused (the back key) ends that press: after
	// play resumes, a drag begun on another tile leaves the piece where it is
	[Fact]
	public void StonePressReleasedDuringPauseDoesNotFollowALaterDrag()
	{
		PuzzleTests.StartStage(16);
		BM_cBlockTouch cStone = Gc.m_asBlockObj[9, 8].goBlock.transform.Find("Layer0").GetComponent<BM_cBlockTouch>();
		BM_cBlockTouch cOther = Gc.m_asBlockObj[5, 5].goBlock.transform.Find("Layer0").GetComponent<BM_cBlockTouch>();
		Pointer(cStone, "OnMouseDown", 300f);
		Assert.Equal(1, Gc.m_iStoneSelObjIdx);
		StandIn.KeyReleased = KeyCode.Escape;
		GameFixture.Frames(30);
		Assert.True(MonoSingleton<BM_cUI_Ingame>.Instance.bOpenOption);
		Pointer(cStone, "OnMouseUp", 300f);
		StandIn.KeyReleased = KeyCode.Escape;
		Assert.True(GameFixture.RunUntil(() => Gc.bPlayGame, 120), "play never resumed");

		Pointer(cOther, "OnMouseDown", 300f);
		Pointer(cOther, "OnMouseDrag", 330f);
		Pointer(cOther, "OnMouseUp", 330f);
		GameFixture.Frames(60);

		Assert.Equal(401, Gc.m_asTile[9, 8].i4B_123);
		Assert.Equal(0, Gc.m_iStonePuzComplete);
	}
}

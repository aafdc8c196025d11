// The missions. Stages 9-14 (data/map/9.csv ... 14.csv) keep stage 4's board, where the
// swap (7,3)-(8,3) lines up the reds (7,1) (7,2) (7,3); each puts its mission next to that line:
// 9 milk: milk at (6,1), its target under one-hit ice at (7,1), two-hit ice walling the rest;
// 10 save duck: a duck under one-hit ice at (7,1); 14 the same duck under two-hit ice;
// 11 mix duck: milk at (6,1), one-hit ice at (7,1), a flowerpot at (8,1), walled with two-hit ice;
// 12 escape cage: a one-hit cage at (8,1); 13 match fruits: a prize machine (group 1) on (8,1).
using UnityEngine.SceneManagement;
using Xunit;

public class PuzzleMissionTests
{
	static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }
	static BM_cGameController Gc { get { return MonoSingleton<BM_cGameController>.Instance; } }

	// A stage played before, so its first-play tutorial stays shut
	static void StartStage(int iStage)
	{
		PuzzleTests.StartStage(iStage, true);
	}

	static void LineUpTheReds()
	{
		PuzzleTests.Swap(7, 3, 8, 3);
	}

	static bool Won() { return GameFixture.RunUntil(() => Gc.iGameEnd == (int)BM_cGameController.eGameEnd.SUCCESS, 300); }

	// The board settles and stays open: no end of the stage in the next frames
	static void AssertStillPlaying()
	{
		GameFixture.Frames(60);
		Assert.Equal(0, Gc.iGameEnd);
		Assert.False(Gc.m_bCheckGameEnd);
		Assert.Equal(9, Gc.m_iMoveCnt);
	}

	static int Milk(int iRow, int iCol) { return Gc.m_asTile[iRow, iCol].i3K_1; }

	// Milk: breaking the ice beside the milk lets it spread onto the target tile, which clears
	// the stage; it stops at the ice that still stands
	[Fact]
	public void MilkSpreadsThroughBrokenIceOntoTheTargetAndClearsTheStage()
	{
		StartStage(8);
		Assert.Equal(1, Milk(6, 1));
		Assert.Equal(0, Milk(7, 1));

		LineUpTheReds();
		Assert.True(Won(), "never cleared");

		Assert.Equal(1, Milk(7, 1));
		Assert.Equal(1, Gc.m_asTile[7, 2].i4B_123);
		Assert.Equal(0, Milk(7, 2));
		Assert.Equal(0, Milk(8, 1));
		Assert.Equal(0, Milk(5, 1));
	}

	// A move that leaves the ice whole lets no milk through: the target stays dry, the stage goes on
	[Fact]
	public void MilkStaysBehindIceThatIsNotBroken()
	{
		StartStage(8);
		PuzzleTests.Swap(1, 8, 2, 8);

		AssertStillPlaying();
		Assert.Equal(1, Gc.m_asTile[7, 1].i4B_123);
		Assert.Equal(0, Milk(7, 1));
		Assert.Equal(1, Milk(6, 1));
	}

	// Save duck: the line breaks the ice over the duck; the freed duck flies to its slot, the count
	// drops to 0 and the stage is cleared
	[Fact]
	public void BreakingTheIceOverTheDuckSavesItAndClearsTheStage()
	{
		StartStage(9);
		Assert.Equal(1, Gc.m_iMaxMissionCnt);
		Assert.Equal(new[] { 1, 7, 1 }, new[] { Gc.m_asDuckInfo[0].iDuckSize, Gc.m_asDuckInfo[0].iDuckTileY, Gc.m_asDuckInfo[0].iDuckTileX });

		LineUpTheReds();
		Assert.True(Won(), "never cleared");

		Assert.True(Gc.m_asDuckInfo[0].bSave);
		Assert.Equal(0, Gc.m_iMaxMissionCnt);
		Assert.Equal(0, Gc.m_aiCurMissionCnt[0]);
		Assert.Equal(0, Gc.m_asTile[7, 1].i4B_123);
	}

	// A duck stays buried while a layer of ice is left on its tile
	[Fact]
	public void DuckUnderTwoHitIceStaysBuriedAfterOneHit()
	{
		StartStage(13);
		LineUpTheReds();

		AssertStillPlaying();
		Assert.Equal(1, Gc.m_asTile[7, 1].i4B_123);
		Assert.False(Gc.m_asDuckInfo[0].bSave);
		Assert.Equal(1, Gc.m_iMaxMissionCnt);
		Assert.Equal(1, Gc.m_aiCurMissionCnt[0]);
	}

	// Mix duck: the flowerpot (8,1) is saved when the milk, let through the broken ice, reaches it;
	// the milk stays out of the walled tiles
	[Fact]
	public void MilkReachingTheFlowerpotSavesItAndClearsTheStage()
	{
		StartStage(10);
		Assert.Equal(1, Gc.m_iMaxMissionCnt);
		Assert.Equal(4, Gc.m_asTile[8, 1].i4B_123);

		LineUpTheReds();
		Assert.True(Won(), "never cleared");

		Assert.True(Gc.m_asDuckInfo[0].bSave);
		Assert.Equal(0, Gc.m_aiCurMissionCnt[0]);
		Assert.Equal(1, Milk(8, 1));
		Assert.Equal(0, Gc.m_asTile[8, 1].i4B_123);
		Assert.Equal(0, Milk(9, 1));
		Assert.Equal(0, Milk(8, 2));
	}

	// Escape cage: the line beside the cage breaks it; the friend flies out, the count drops to 0
	// and the stage is cleared
	[Fact]
	public void LineBesideTheCageFreesTheFriendAndClearsTheStage()
	{
		StartStage(11);
		Assert.Equal(1, Gc.m_iMaxMissionCnt);

		LineUpTheReds();
		Assert.True(Won(), "never cleared");

		Assert.Equal(0, Gc.m_asTile[8, 1].i4B_123);
		Assert.Equal(0, Gc.m_iMaxMissionCnt);
		Assert.Equal(0, Gc.m_aiCurMissionCnt[0]);
	}

	// Match fruits: a machine whose group shows one fruit spins by itself; the stage is cleared
	// only once a spin lands on the prize and it flies to the mission slot, not before
	[Fact]
	public void FruitsStageIsClearedOnlyWhenTheMachinePaysOut()
	{
		StartStage(12);
		Assert.Single(Gc.m_lSlotMachineInfo);

		Assert.True(GameFixture.RunUntil(() => Gc.iGameEnd != 0, 1500), "never ended");

		Assert.Equal((int)BM_cGameController.eGameEnd.SUCCESS, Gc.iGameEnd);
		Assert.True(Gc.m_lSlotMachineInfo[0].bComplete);
		Assert.Equal(0, Gc.m_aiCurMissionCnt[0]);
	}
}

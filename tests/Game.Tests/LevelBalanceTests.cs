// Job 17: the level-balance mode (BM_cAppController.m_bTestLvBlc): the puzzle plays itself from
// the hints and appends each cleared run to its report file.
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelBalanceTests
{
	static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }
	static BM_cGameController Gc { get { return MonoSingleton<BM_cGameController>.Instance; } }

	// Boots with the mode on (the app's own build switch, read from its first frame), sets the
	// stage and the number of runs, and starts the stage
	static void StartRuns(int iStage, int iRuns)
	{
		GameFixture.Boot("0_Intro");
		App.m_bTestLvBlc = true;
		Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_Lobby"));
		App.m_iTettLvBlcStartStage = iStage;
		App.m_iTestLvBlcMaxPlayCnt = iRuns;
		App.iSelStageNum = iStage;
		MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eINGAME, true);
		Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_InGame", 500));
	}

	static string Report()
	{
		string strReport;
		BM_cFileManager.BM_LoadFile(out strReport, BM_cAppController.DAT_TESTLVBLC, false);
		return strReport;
	}

	// Stage 4 (collect 3 red): the game swaps by its own hints until the mission is done, with
	// moves unlimited, and reports the run's moves and score
	[Fact]
	public void AutoPlayClearsTheStageAndReportsTheRun()
	{
		StartRuns(3, 1);
		Assert.True(GameFixture.RunUntil(() => App.m_iTestLvBlcClearCnt > 0, 3000), "never cleared");

		Assert.Equal(1000, Gc.m_iMaxMoveCnt);
		int iMoves = App.m_iTestLvBlcClearMvCnt;
		Assert.InRange(iMoves, 1, 999);
		Assert.Equal(1000 - iMoves, Gc.m_iMoveCnt);
		Assert.Equal(Gc.m_iGameScore, App.m_iTestLvBlcClearScore);
		string strReport = Report();
		Assert.Contains("* 스테이지 : 4, 이동수 : 2, 미션 : 쿠키 모으기", strReport);
		Assert.Contains("1 : 이동수 " + iMoves + ", 점수 " + Gc.m_iGameScore, strReport);
		Assert.Contains("* 클리어 1/1", strReport);
	}

	// With more runs asked for, a cleared run reloads the stage and plays it again; the report
	// gains a line per run and the header once
	[Fact]
	public void EachClearedRunStartsTheNextUntilThePlayCount()
	{
		StartRuns(3, 2);
		Assert.True(GameFixture.RunUntil(() => App.m_iTestLvBlcClearCnt >= 2, 6000), "runs cleared " + App.m_iTestLvBlcClearCnt);

		Assert.Equal(2, App.m_iTestLvBlcPlayCnt);
		string strReport = Report();
		Assert.Contains("* 클리어 1/1", strReport);
		Assert.Contains("* 클리어 2/2", strReport);
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(strReport, "스테이지 : 4"));
		GameFixture.Frames(60);
		Assert.Equal(2, App.m_iTestLvBlcPlayCnt);
	}
}

// The level-balance mode (BM_cAppController.m_bTestLvBlc), from the host's option: the
// puzzle plays itself from the hints and appends each cleared run to its report file.
using UnityEngine;
using Xunit;

public class LevelBalanceTests
{
	static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }
	static BM_cGameController Gc { get { return MonoSingleton<BM_cGameController>.Instance; } }

	// The host started as `dotnet run --project host -- --consent --guest --level-balance ...`
	// on a fresh data folder: the mode's settings are on the app's object before it wakes, and
	// the host starts a stage on the world map
	static void RunHost(int iFrames, params string[] astrOptions)
	{
		GameFixture.Fresh();
		string[] astrArgs = { "--consent", "--guest", "--frames", iFrames.ToString(), "--level-balance" };
		Assert.Equal(0, Host.Main(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(astrArgs, astrOptions))));
	}

	static string Report()
	{
		string strReport;
		BM_cFileManager.BM_LoadFile(out strReport, BM_cAppController.DAT_TESTLVBLC, false);
		return strReport;
	}

	// The mode's default start stage (45: in the data, a collect-3-red stage of 2 moves) played
	// once: the game swaps by its own hints until the mission is done, with moves unlimited, and
	// reports the run's moves and score once
	[Fact]
	public void AutoPlayClearsTheStageAndReportsTheRun()
	{
		RunHost(1500, "--play-count", "1");

		Assert.Equal(1, App.m_iTestLvBlcClearCnt);
		Assert.Equal(1000, Gc.m_iMaxMoveCnt);
		// the run as it was at the clear (the leftover moves' showtime plays on)
		int iMoves = App.m_iTestLvBlcBestMvCnt;
		Assert.InRange(iMoves, 1, 999);
		string strReport = Report();
		Assert.Contains("* 스테이지 : 45, 이동수 : 2, 미션 : 쿠키 모으기", strReport);
		Assert.Contains("1 : 이동수 " + iMoves + ", 점수 " + App.m_iTestLvBlcBestScore + " ", strReport);
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(strReport, "클리어"));
		Assert.Contains("* 클리어 1/1", strReport);
	}

	// With a start stage and more runs asked for, a cleared run reloads the stage and plays it
	// again; the report gains a line per run and the header once
	[Fact]
	public void EachClearedRunStartsTheNextUntilThePlayCount()
	{
		RunHost(2500, "--start-stage", "4", "--play-count", "2");

		Assert.Equal(2, App.m_iTestLvBlcPlayCnt);
		Assert.Equal(2, App.m_iTestLvBlcClearCnt);
		string strReport = Report();
		Assert.Contains("* 클리어 1/1", strReport);
		Assert.Contains("* 클리어 2/2", strReport);
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(strReport, "스테이지 : 4,"));
	}
}

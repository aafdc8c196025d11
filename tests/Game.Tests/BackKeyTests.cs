// The device's back key (BM_cAppController's Update, BM_cPushBackButton), released through the
// engine stand-in, and quitting from the box it opens.
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BackKeyTests
{
	static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }

	static void Back()
	{
		StandIn.KeyReleased = KeyCode.Escape;
		GameFixture.Frames(2);
	}

	// The quit box (title 80, text 81) that the key opens with nothing else open, answered with No
	static void AsksToQuit()
	{
		Back();
		Assert.NotNull(ShopTests.MsgBox(81));
		ShopTests.MsgBox(81).ClickNo();
		Assert.True(GameFixture.RunUntil(() => App.lMsgBox.Count == 0, 60));
	}

	// The lobby with nothing open asks to quit; while the box is up a second press is held off;
	// its No closes it and the key is taken again; its Yes saves the player's files and quits
	[Fact]
	public void InTheLobbyTheKeyAsksToQuitAndYesSavesAndQuits()
	{
		GameFixture.Boot("0_Lobby");
		GameFixture.SettleLobby();
		Back();
		Assert.NotNull(ShopTests.MsgBox(81));
		Back();
		Assert.Single(App.lMsgBox);
		ShopTests.MsgBox(81).ClickNo();
		Assert.True(GameFixture.RunUntil(() => App.lMsgBox.Count == 0, 60));

		string strUserInfo = Path.Combine(StandIn.PersistentDataPath, BM_cAppController.DAT_USERINFO);
		File.Delete(strUserInfo);
		Back();
		ShopTests.MsgBox(81).ClickYes();
		Assert.True(File.Exists(strUserInfo));
		Assert.True(StandIn.Quit);
	}

	// The map and 0_PVP with nothing open ask to quit; in a stage the key opens the pause menu,
	// and a second press resumes
	[Fact]
	public void TheMapAndPvpAskToQuitAndAStagePausesThenResumes()
	{
		GameFixture.Boot();
		WorldMapTests.Settle();
		AsksToQuit();
		App.BM_GoPvpNet();
		Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_PVP" && Object.FindObjectOfType<BM_cUIPVPController>() != null, 600));
		GameFixture.Frames(30);
		AsksToQuit();

		PuzzleTests.StartStage(4, true);
		BM_cUI_Ingame cUI = MonoSingleton<BM_cUI_Ingame>.Instance;
		Back();
		Assert.True(cUI.bOpenOption);
		GameFixture.Frames(30);
		Back();
		Assert.False(cUI.bOpenOption);
	}
}

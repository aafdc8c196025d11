using System;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }
	static BM_cSceneController Scenes { get { return MonoSingleton<BM_cSceneController>.Instance; } }
	static BM_cTutoTalk Talk { get { return App.goTutoObject.GetComponent<BM_cTutoTalk>(); } }

	static string Line(int iLine) { return App.sLanguage[9][iLine].strOutString; }

	// The first tutorial as a first start's lobby starts it: its day's gift closed
	static void StartFirstTutorial()
	{
		GameFixture.Boot("0_Lobby");
		Assert.Equal(0, App.sUserInfo.aiTuto[0]);
		GameFixture.CloseTheDaysGift();
	}

	// The talk's lines, each typed out (the tap hint shows under a done line) and moved on by a
	// tap, until the step waits for the player's action
	static void TapThroughLines()
	{
		while (!Scenes.bWaitAct)
		{
			Assert.True(GameFixture.RunUntil(() => Scenes.bWaitAct || Talk._sSelectedBody.sprFingerText.gameObject.activeSelf, 60), "line " + App.m_iTutoTalkIdx);
			if (Scenes.bWaitAct) break;
			Assert.Equal(Line(App.m_iTutoTalkIdx - 1), Talk._sSelectedBody.lbText.text);
			Talk.BtnSkipTutoText();
			GameFixture.Frames(2);
		}
	}

	// The first tutorial from a first start's day's gift: three lines, the finger on the
	// book, the book to the map, stage 1 and its start button, into the first stage, where its own
	// tutorial follows; the first tutorial is saved done
	[Fact]
	public void FirstTutorialRunsFromTheDaysGiftThroughTheBookToTheFirstStage()
	{
		StartFirstTutorial();
		Assert.True(App.goTutoObject.activeInHierarchy);
		TapThroughLines();
		Assert.Equal(3, App.m_iTutoTalkIdx);
		Assert.Equal(0, Scenes.iTutorialResume);

		WorldMapTests.WriteThemePrefab(new[] { 1, 2, 3, 4 });
		GameFixture.Touch(GameObject.Find("BookDP_L"));
		Assert.True(GameFixture.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "0_World_Map"));
		Assert.True(GameFixture.RunUntil(() => Scenes.bWaitAct && Scenes.iTutorialResume == 1, 300), "no map step");
		Assert.True(App.goTutoObject.activeInHierarchy);
		GameFixture.Frames(60);		// the map takes presses once it has settled
		GameObject.Find("Stage_1").GetComponent<BM_cStageSelector>().OnClick();
		Assert.True(GameFixture.RunUntil(() => Scenes.iTutorialResume == 2, 60));
		TapThroughLines();
		Assert.Equal(4, App.m_iTutoTalkIdx);
		MonoSingleton<BM_cUIController>.Instance.cStageInfoUI.transform.Find("Popup_BG/Popup_BG/Button/Popup_Button_StartGame").GetComponent<BM_cStageInfoStart>().OnClick();

		Assert.True(GameFixture.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "0_InGame"));
		Assert.True(GameFixture.RunUntil(() => App.m_bTutorial && App.m_iTutoIdx == 3, 600), "no stage tutorial");
		App.sUserInfo.aiTuto[0] = 0;
		App.BM_cLoadData("cmn8");
		Assert.Equal(1, App.sUserInfo.aiTuto[0]);
	}

	// An in-game tutorial's lines iFrom to iTo - 1, each shown whole, then tapped on
	static void TapLines(int iTuto, int iFrom, int iTo)
	{
		for (int i = iFrom; i < iTo; i++)
		{
			Assert.True(GameFixture.RunUntil(() => Talk._sSelectedBody.sprFingerText.gameObject.activeSelf, 120), "line " + i);
			Assert.Equal(Talk.dictTutoData[iTuto.ToString()][i], Talk._sSelectedBody.lbText.text);
			Talk.BtnSkipTutoText();
			GameFixture.Frames(2);
		}
	}

	// Tutorial, in-game: a first play of stage 5, the first boss, opens its tutorial (8) once the boss
	// has come in; its four lines tapped through, play goes on and the tutorial is saved done
	[Fact]
	public void FirstPlayOfTheFirstBossStageRunsItsTutorialToItsEnd()
	{
		PuzzleTests.StartStage(4);
		Assert.True(GameFixture.RunUntil(() => App.m_bTutorial && App.m_iTutoIdx == 8, 600), "no boss tutorial");
		TapLines(8, 0, 4);
		Assert.True(GameFixture.RunUntil(() => !App.m_bTutorial, 60), "tutorial never ended");
		Assert.True(MonoSingleton<BM_cGameController>.Instance.bPlayGame);
		App.BM_cLoadData("cmn8");
		Assert.Equal(1, App.sUserInfo.aiTuto[8]);
	}

	// Stage 3's first play opens tutorial 5, which waits for the swap it points at, (4,6) to (4,5):
	// on the stage's board that lines up three, and the tutorial goes on to its end
	[Fact]
	public void StageThreesTutorialGoesOnAfterTheSwapItAsksFor()
	{
		PuzzleTests.StartStage(2);
		Assert.True(GameFixture.RunUntil(() => App.m_bTutorial && App.m_iTutoIdx == 5, 600), "no stage tutorial");
		TapLines(5, 0, 1);
		Assert.True(GameFixture.RunUntil(() => App.m_bTutorialTouch && !MonoSingleton<BM_cGameController>.Instance.BM_CheckDontTouch(), 300), "no swap asked");
		PuzzleTests.Swap(4, 6, 4, 5);
		TapLines(5, 1, 3);
		Assert.True(GameFixture.RunUntil(() => !App.m_bTutorial, 60), "tutorial never ended");
	}

	// A tap while a line is being typed shows the whole line at once; only the next tap moves on
	[Fact]
	public void TapWhileTypingCompletesTheLineFirst()
	{
		StartFirstTutorial();
		GameFixture.Frames(2);
		Assert.NotEqual(Line(0), Talk._sSelectedBody.lbText.text);
		Talk.BtnSkipTutoText();
		GameFixture.Frames(2);
		Assert.Equal(Line(0), Talk._sSelectedBody.lbText.text);
		Assert.Equal(1, App.m_iTutoTalkIdx);
		GameFixture.Frames(10);
		Assert.Equal(1, App.m_iTutoTalkIdx);
		Talk.BtnSkipTutoText();
		Assert.True(GameFixture.RunUntil(() => App.m_iTutoTalkIdx == 2, 10));
	}

	// Skipping asks first; yes marks the tutorial done and saved, and hides the talk
	[Fact]
	public void SkipAskedAndConfirmedMarksTheTutorialDone()
	{
		StartFirstTutorial();
		GameFixture.Frames(5);
		Talk.BTN_SkipTutorial();
		Assert.Single(App.lMsgBox);
		App.lMsgBox[0].GetComponent<BM_cMessageBox>().ClickYes();
		GameFixture.Frames(5);
		Assert.False(App.m_bTutorial);
		Assert.False(App.goTutoObject.activeInHierarchy);
		App.sUserInfo.aiTuto[0] = 0;
		App.BM_cLoadData("cmn8");
		Assert.Equal(1, App.sUserInfo.aiTuto[0]);
	}

	// Declining the skip leaves the tutorial running and unsaved
	[Fact]
	public void SkipDeclinedKeepsTheTutorial()
	{
		StartFirstTutorial();
		GameFixture.Frames(5);
		Talk.BTN_SkipTutorial();
		App.lMsgBox[0].GetComponent<BM_cMessageBox>().ClickNo();
		GameFixture.Frames(5);
		Assert.True(App.m_bTutorial);
		Assert.Equal(0, App.sUserInfo.aiTuto[0]);
	}

	// A player who finished the first tutorial gets no talk; the lobby's other first tutorials
	// are marked done with it and saved
	[Fact]
	public void FinishedFirstTutorialMarksTheOthersDoneWithoutTalk()
	{
		GameFixture.Boot();
		App.sUserInfo.aiTuto[0] = 1;
		Scenes.BM_CheckLobbyTuto(0);
		GameFixture.Frames(10);
		Assert.False(App.m_bTutorial);
		Assert.False(App.goTutoObject.activeInHierarchy);
		foreach (int i in new[] { 1, 14, 17 }) App.sUserInfo.aiTuto[i] = 0;
		App.BM_cLoadData("cmn8");
		foreach (int i in new[] { 1, 14, 17 }) Assert.Equal(1, App.sUserInfo.aiTuto[i]);
	}
}

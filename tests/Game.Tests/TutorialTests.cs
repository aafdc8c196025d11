using System;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }
	static BM_cSceneController Scenes { get { return MonoSingleton<BM_cSceneController>.Instance; } }
	static BM_cTutoTalk Talk { get { return App.goTutoObject.GetComponent<BM_cTutoTalk>(); } }

	static string Line(int iLine) { return App.sLanguage[9][iLine].strOutString; }

	// The first tutorial started as the day-reward reply starts it (no reward today)
	static void StartFirstTutorial()
	{
		GameFixture.Boot();
		Assert.Equal(0, App.sUserInfo.aiTuto[0]);
		Scenes.BM_CheckLobbyTuto(eTUTORIAL.eTUTO_SECTION_8_OKAY);
		Assert.True(App.m_bTutorial);
	}

	// Job 15: the first tutorial's three lines are typed out, each moved on by taps, then the
	// finger waits for the player's action
	[Fact]
	public void FirstTutorialTalksLineByLineThenWaitsForTheAction()
	{
		StartFirstTutorial();
		Assert.True(App.goTutoObject.activeInHierarchy);
		for (int iLine = 0; iLine < 3; iLine++)
		{
			// The line is done when the tap hint shows under it
			Assert.True(GameFixture.RunUntil(() => Talk._sSelectedBody.sprFingerText.gameObject.activeSelf, 60), "line " + iLine);
			Assert.Equal(Line(iLine), Talk._sSelectedBody.lbText.text);
			Talk.BtnSkipTutoText();
			GameFixture.Frames(2);
		}
		Assert.True(GameFixture.RunUntil(() => Scenes.bWaitAct, 30));
		Assert.Equal(3, App.m_iTutoTalkIdx);
		Assert.Equal(0, Scenes.iTutorialResume);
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

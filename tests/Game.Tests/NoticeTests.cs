using System;
using System.IO;
using UnityEngine;
using Xunit;

public class NoticeTests
{
	static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }

	// The notices as the server's notice reply leaves them: page 2 (one with "don't show again")
	// on, with its picture's address
	static void NoticeOnPageTwo()
	{
		App.m_sNotifNetData.iNotifEnablePageNum2 = 2;
		App.m_sNotifNetData.strNotifUrl2 = "puzzle-server.example/notice2.png";
		App.StartCoroutine(App.BM_coProcessNotification());
	}

	static BM_cWebviewObject WaitForWebView()
	{
		BM_cWebviewObject cView = null;
		Assert.True(GameFixture.RunUntil(() => (cView = UnityEngine.Object.FindObjectOfType<BM_cWebviewObject>()) != null, 100));
		GameFixture.Frames(10);
		return cView;
	}

	// The lobby's notice check shows the page the server has (page 2, with "don't show
	// again"); the day's gift waits until it is closed
	[Fact]
	public void TheLobbysNoticeCheckShowsTheServersNoticePage()
	{
		GameServer.Server.Notices[1] = "puzzle-server.example/notice2.png";
		try
		{
			GameFixture.Boot("0_Lobby");
			BM_cWebviewObject cView = WaitForWebView();
			Assert.True(App.m_bNetCheckNotif);
			Assert.Equal(2, App.m_iWebViewType);
			Assert.Equal("puzzle-server.example/notice2.png", App.m_sNotifNetData.strNotifUrl2);
			Assert.False(MonoSingleton<BM_cUIController>.Instance.goDailyGift.activeInHierarchy);
			cView.CloseWebviewReShow();
			Assert.True(GameFixture.RunUntil(() => MonoSingleton<BM_cUIController>.Instance.goDailyGift.activeInHierarchy, 300));
		}
		finally { GameServer.Server.Notices[1] = null; }
	}

	// "Don't show again" closes the notice and saves the choice; the page isn't shown again
	[Fact]
	public void DontShowAgainClosesTheNoticeAndSavesTheChoice()
	{
		GameFixture.Boot();
		NoticeOnPageTwo();
		BM_cWebviewObject cView = WaitForWebView();
		Assert.Equal(2, App.m_iWebViewType);
		cView.CloseWebviewReShow();
		Assert.True(GameFixture.RunUntil(() => UnityEngine.Object.FindObjectOfType<BM_cWebviewObject>() == null, 30));
		GameFixture.Frames(5);
		App.sUserInfo.sConfigEtc.iCfEtc1 = 0;
		App.BM_cLoadData("cmn2_e");
		Assert.Equal(1, App.sUserInfo.sConfigEtc.iCfEtc1);

		NoticeOnPageTwo();
		GameFixture.Frames(30);
		Assert.Null(UnityEngine.Object.FindObjectOfType<BM_cWebviewObject>());
	}

	// A plain close shows the page again next time
	[Fact]
	public void PlainCloseShowsTheNoticeAgainNextTime()
	{
		GameFixture.Boot();
		NoticeOnPageTwo();
		WaitForWebView().CloseWebview();
		Assert.True(GameFixture.RunUntil(() => UnityEngine.Object.FindObjectOfType<BM_cWebviewObject>() == null, 30));
		Assert.Equal(0, App.sUserInfo.sConfigEtc.iCfEtc1);

		NoticeOnPageTwo();
		WaitForWebView();
	}

	// Push: the app registers as it starts; with no push service the registration fails and the
	// game marks the id as failed ("1"), which the login sends
	[Fact]
	public void PushRegistrationWithoutServiceMarksTheIdFailed()
	{
		GameFixture.Boot("0_Logo");
		Assert.Equal("1", App.m_strRegID);
	}

	// The share, leaderboard and achievement buttons reach the sign-in plug-in, and a press is
	// refused while a window is open
	[Fact]
	public void ShareLeaderboardAndAchievementButtonsReachThePlugInOnlyFromTheMap()
	{
		GameFixture.Boot();
		StandIn.SignedIn = false;
		TextWriter twOld = Console.Out;
		StringWriter twLog = new StringWriter();
		Console.SetOut(twLog);
		try
		{
			foreach (BM_cButtonBase cButton in new BM_cButtonBase[] {
				new GameObject("Share").AddComponent<BM_cGooglePlusShare>(),
				new GameObject("Leaderboard").AddComponent<BM_cLeaderboard>(),
				new GameObject("Achievement").AddComponent<BM_cAchievement>() })
			{
				GameFixture.Frames(40);
				cButton.OnClick();
				GameFixture.Frames(5);
			}
			MonoSingleton<BM_cUIController>.Instance.eCurrentMode = BM_eWindowMode.eSHOP;
			new GameObject("Leaderboard").AddComponent<BM_cLeaderboard>().OnClick();
			GameFixture.Frames(5);
		}
		finally { Console.SetOut(twOld); StandIn.SignedIn = true; }
		string strLog = twLog.ToString();
		Assert.Contains("google: nothing shared", strLog);
		Assert.Equal(2, strLog.Split("google: sign-in failed").Length - 1);
	}
}

// The server protocol core: requests built, queued and posted by BM_cNetwork, replies applied,
// the login chain, session expiry and network errors.
using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class NetworkTests
{
	static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }
	static BM_cNetwork Net { get { return MonoSingleton<BM_cNetwork>.Instance; } }

	// The title's guest login runs the chain: login (-18), member join, login again, with a session
	[Fact]
	public void GuestLoginChainGivesTheDeviceASession()
	{
		GameFixture.Boot();

		Assert.StartsWith("S", App.sUserInfo.strSessionID);
		Assert.True(App.sUserInfo.lAccountIndex > 0);
		Assert.Equal(30, App.sUserInfo.iGem);
	}

	// A join the server refuses (an account without an id) ends the chain in the network error
	// box, without a session
	[Fact]
	public void RefusedJoinShowsTheNetworkErrorWithoutASession()
	{
		string strId = StandIn.AccountId;
		StandIn.AccountId = string.Empty;
		try
		{
			GameFixture.Boot("0_Logo");
			Assert.True(GameFixture.RunUntil(() => App.lMsgBox.Exists(go => go.GetComponent<BM_cMessageBox>().iMsgIndex == 163), 300));
			Assert.True(string.IsNullOrEmpty(App.sUserInfo.strSessionID));
		}
		finally { StandIn.AccountId = strId; }
	}

	[Fact]
	public void ServerTimeReplyIsApplied()
	{
		GameFixture.Boot();
		Net.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHAR_GET_SERVERTIME_REQ);

		Assert.True(GameFixture.RunUntil(() => App.m_bNetCheckServerTime, 300));
		Assert.True(Math.Abs(App.m_lServerTime - DateTime.Now.Ticks) < TimeSpan.TicksPerMinute);
	}

	// The user info reply replaces the local PVP figures and saves them
	[Fact]
	public void UserInfoReplyIsAppliedAndSaved()
	{
		GameFixture.Boot();
		App.sUserInfo.sMyPvpData.iPVPTotalRP = 999;
		App.sUserInfo.sMyPvpData.iUserGrade = 0;
		Net.StartNetwork(BM_cNetwork._eNET_ProtocolType.eUINFO_LOGIN4_GETUSERINFO_REQ);

		Assert.True(GameFixture.RunUntil(() => App.sUserInfo.sMyPvpData.iUserGrade == 1, 300));
		Assert.Equal(0, App.sUserInfo.sMyPvpData.iPVPTotalRP);
		App.sUserInfo.sMyPvpData.iPVPTotalRP = 999;
		App.BM_cLoadData(BM_cAppController.DAT_USERINFO2);
		Assert.Equal(0, App.sUserInfo.sMyPvpData.iPVPTotalRP);
	}

	// Stages the device has above the server's record go up at login: one stage alone, or a span
	[Theory]
	[InlineData(5, 5)]
	[InlineData(0, 2)]
	public void LocalProgressAheadOfTheServerIsUploadedAtLogin(int iFirst, int iLast)
	{
		BootWithSavedStages(iFirst, iLast);

		for (int i = iFirst; i <= iLast; i++)
		{
			Assert.Equal(App.sUserInfo.ArrsStageProgress[i].iGetScore, App.sUserInfo.ArrsNetStageProgress[i].iGetScore);
			Assert.Equal(App.sUserInfo.ArrsStageProgress[i].iGetStar, App.sUserInfo.ArrsNetStageProgress[i].iGetStar);
		}
		Assert.Equal(0, App.sUserInfo.ArrsNetStageProgress[iLast + 1].iGetScore);
		App.sUserInfo.ArrsNetStageProgress[iLast].iGetScore = 0;
		App.BM_cLoadData(BM_cAppController.DAT_NET_STAGEINFO);
		Assert.Equal(Score(iLast), App.sUserInfo.ArrsNetStageProgress[iLast].iGetScore);
	}

	// A fresh install of the same account gets the records the server holds
	[Fact]
	public void ProgressOnTheServerIsFetchedByAFreshInstall()
	{
		BootWithSavedStages(0, 2);

		Reinstall();

		for (int i = 0; i <= 2; i++)
			App.sUserInfo.ArrsStageProgress[i] = new BM_sStageInfo();
		App.BM_cLoadData(BM_cAppController.DAT_STAGEINFO);
		for (int i = 0; i <= 2; i++)
		{
			Assert.Equal(Score(i), App.sUserInfo.ArrsStageProgress[i].iGetScore);
			Assert.Equal(Star(i), App.sUserInfo.ArrsStageProgress[i].iGetStar);
		}
	}

	// An expired session (-5) drops the request's reply and logs in again for a new session
	[Fact]
	public void ExpiredSessionLogsInAgain()
	{
		GameFixture.Boot();
		App.sUserInfo.strSessionID = "S-expired";
		Net.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHAR_GET_SERVERTIME_REQ);

		Assert.True(GameFixture.RunUntil(() => App.sUserInfo.strSessionID.StartsWith("S0"), 300));
		Assert.False(App.m_bNetCheckServerTime);
		Net.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHAR_GET_SERVERTIME_REQ);
		Assert.True(GameFixture.RunUntil(() => App.m_bNetCheckServerTime, 300));
	}

	// The re-login after an expired session drops the requests that were waiting behind it
	[Fact]
	public void ExpiredSessionDropsTheRequestsQueuedBehindIt()
	{
		GameFixture.Boot();
		Settle();
		App.sUserInfo.strSessionID = "S-expired";
		bool bCalled = false;
		Net.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHAR_GET_SERVERTIME_REQ);
		Net.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHKBIT2_REQ, 0, 0, () => bCalled = true);

		Assert.True(GameFixture.RunUntil(() => App.sUserInfo.strSessionID.StartsWith("S0"), 300));
		GameFixture.Frames(60);
		Assert.False(bCalled);
	}

	// PVP kinds go to the PVP server, the others to the puzzle server
	[Theory]
	[InlineData(BM_cNetwork._eNET_ProtocolType.eEVENT_PVP_FREEHEART_REQ, true)]
	[InlineData(BM_cNetwork._eNET_ProtocolType.eEVENT_LOGIN_FREEHEART_REQ, false)]
	public void RequestsArePostedToTheServerOfTheirKind(BM_cNetwork._eNET_ProtocolType eKind, bool bPvp)
	{
		GameFixture.Boot();
		Settle();
		System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		StandIn.HostMap["puzzle-server.example"] = probe.LocalEndpoint.ToString();
		probe.Stop();
		App.m_sEventData.lServerEventTime = 0;
		Net.StartNetwork(eKind);

		Settle();
		Assert.Equal(bPvp, App.m_sEventData.lServerEventTime > 0);
	}

	// A friend's info asked with an expired session is dropped without logging in again
	[Fact]
	public void ExpiredSessionOnAFriendLookupDoesNotLogInAgain()
	{
		GameFixture.Boot();
		Settle();
		App.sUserInfo.strSessionID = "S-expired";
		Net.StartNetwork(BM_cNetwork._eNET_ProtocolType.eFRIENDS_INFO_REQ, 0, 0, null, null, null, App.sUserInfo.lAccountIndex);

		Settle();
		Assert.Equal("S-expired", App.sUserInfo.strSessionID);
	}

	// The connection check runs its callback when the server answers; with the server down the
	// network error box (163) opens instead
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ConnectionCheckCallsBackOrShowsTheNetworkError(bool bServerUp)
	{
		GameFixture.Boot();
		Settle();
		if (!bServerUp) GameServer.Server.Stop();
		bool bCalled = false;
		Net.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHKBIT2_REQ, 0, 0, () => bCalled = true);

		GameFixture.RunUntil(() => bCalled || App.lMsgBox.Count > 0, 600);
		GameFixture.Frames(5);
		Assert.Equal(bServerUp, bCalled);
		Assert.Equal(bServerUp, !App.lMsgBox.Exists(go => go.GetComponent<BM_cMessageBox>().iMsgIndex == 163));
		Assert.False(Net.bWaitResponse);
	}

	// A reply that doesn't come within the wait (3 s of wall time) drops the request and those
	// queued behind it, without the error box
	[Fact]
	public void ConnectionCheckWithoutAReplyTimesOut()
	{
		GameFixture.Boot();
		Settle();
		System.Net.Sockets.TcpListener silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		silent.Start();
		try
		{
			StandIn.HostMap["puzzle-server.example"] = silent.LocalEndpoint.ToString();
			bool bCalled = false, bNextCalled = false;
			Net.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHKBIT2_REQ, 0, 0, () => bCalled = true);
			Net.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHKBIT2_REQ, 0, 0, () => bNextCalled = true);
			GameFixture.Frames(30);
			Assert.Single(Net.queueNetwork);

			DateTime dtEnd = DateTime.Now.AddSeconds(3.5);
			GameFixture.RunUntil(() => DateTime.Now > dtEnd, 5000);

			Assert.Empty(Net.queueNetwork);
			Assert.False(bCalled || bNextCalled);
			Assert.DoesNotContain(App.lMsgBox, go => go.GetComponent<BM_cMessageBox>().iMsgIndex == 163);
		}
		finally { silent.Stop(); }
	}

	// A login step that can't reach the server marks the session as dropped ("1")
	[Fact]
	public void UnreachableServerDuringALoginStepMarksTheSessionDropped()
	{
		GameFixture.Boot();
		Settle();
		GameServer.Server.Stop();
		Net.StartNetwork(BM_cNetwork._eNET_ProtocolType.eUINFO_LOGIN4_GETUSERINFO_REQ);

		Assert.True(GameFixture.RunUntil(() => App.sUserInfo.strSessionID == "1", 600));
		Assert.False(App.m_bFacebookLogin);
	}

	// StartNetwork's checks drop a request before it is queued
	[Theory]
	[InlineData("signed out")]
	[InlineData("tutorial")]
	[InlineData("no session")]
	public void RequestFailingACheckIsNotQueued(string strCase)
	{
		GameFixture.Boot();
		Settle();
		switch (strCase)
		{
		case "signed out": StandIn.SignedIn = false; break;
		case "tutorial": App.m_bTutorial = true; break;
		case "no session": App.sUserInfo.strSessionID = string.Empty; break;
		}
		try
		{
			Net.StartNetwork(BM_cNetwork._eNET_ProtocolType.eUINFO_LOGIN4_GETUSERINFO_REQ);
			Assert.Empty(Net.queueNetwork);
		}
		finally { StandIn.SignedIn = true; }
	}

	// Runs frames until the requests the map sent on its own are answered
	static void Settle()
	{
		Assert.True(GameFixture.RunUntil(() => Net.queueNetwork.Count == 0 && !Net.bWaitResponse, 600));
		GameFixture.Frames(10);
	}

	static int Score(int iStage) { return 100 * (iStage + 1); }
	static int Star(int iStage) { return 3 - iStage % 3; }

	// A first start on a device that already holds saved stage results (cmn3) for stages
	// iFirst..iLast, read by the intro's loading
	static void BootWithSavedStages(int iFirst, int iLast)
	{
		GameFixture.Boot("0_Intro");
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < 320; i++)
		{
			bool bPlayed = i >= iFirst && i <= iLast;
			sb.Append(bPlayed ? Score(i) : 0).Append(',').Append(bPlayed ? Star(i) : 0);
			if (i < 319) sb.Append(',');
		}
		BM_cFileManager.BM_WriteFile(BM_cAppController.DAT_STAGEINFO, sb.ToString(), true, 2);
		Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_Lobby"));
		GameFixture.Frames(30);
	}

	// The game installed afresh on the device: no saved records, the same platform account; the
	// server keeps running with what it holds
	static void Reinstall()
	{
		StandIn.Reset();
		StandIn.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(StandIn.PersistentDataPath);
		SceneManager.LoadScene("0_CI");
		Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_Lobby"));
		GameFixture.Frames(30);
	}
}

using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }

	// Starts the game as GameFixture.Boot does, with the title's presses given, in a data folder
	static void StartGame(bool bConsent, bool bGuest, string strData)
	{
		StandIn.Reset();
		StandIn.ResourcesPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Here()), "../../src/Resources"));
		StandIn.PersistentDataPath = strData;
		Directory.CreateDirectory(strData);
		Host.Start(bConsent, bGuest);
	}

	static string Here([System.Runtime.CompilerServices.CallerFilePath] string strPath = "") { return strPath; }

	static string NewDataFolder()
	{
		return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	}

	// Splash, intro, title with consent and guest login, loading, the lobby, its book to
	// the map; the guest account is made on the server and logged in
	[Fact]
	public void FirstStartWithConsentAndGuestLoginReachesTheMapLoggedIn()
	{
		GameFixture.Boot();
		Assert.Equal("0_World_Map", SceneManager.GetActiveScene().name);
		Assert.Equal("0_World_Map", App.strSceneName);
		Assert.True(App.sUserInfo.lAccountIndex > 0);
		Assert.False(string.IsNullOrEmpty(App.sUserInfo.strSessionID));
		Assert.True(App.sUserInfo.sConfig.bAgreeTermCond && App.sUserInfo.sConfig.bAgreePersonalInfo);
	}

	// The consent gate: without consent the title stays, even with the guest button asked for,
	// and nothing is logged in
	[Fact]
	public void FirstStartWithoutConsentStaysAtTheTitle()
	{
		StartGame(false, true, NewDataFolder());
		Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_Logo"));
		GameFixture.Frames(600);
		Assert.Equal("0_Logo", SceneManager.GetActiveScene().name);
		Assert.Equal(0L, App.sUserInfo.lAccountIndex);
		Assert.True(string.IsNullOrEmpty(App.sUserInfo.strSessionID));
	}

	// Only one of the two consents leaves the title waiting
	[Fact]
	public void OneConsentAloneDoesNotStartTheLogin()
	{
		StartGame(false, false, NewDataFolder());
		Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_Logo"));
		BM_cLogo cLogo = UnityEngine.Object.FindObjectOfType<BM_cLogo>();
		cLogo.AgreeTermAndCondition(new GameObject("Kakao_Yakgwan"), new GameObject("DisAgree"));
		GameFixture.Frames(600);
		Assert.Equal("0_Logo", SceneManager.GetActiveScene().name);
		Assert.True(App.sUserInfo.sConfig.bAgreeTermCond);
		Assert.False(App.sUserInfo.sConfig.bAgreePersonalInfo);
		Assert.True(string.IsNullOrEmpty(App.sUserInfo.strSessionID));
	}

	// A consent taken back before the login begins keeps the title waiting; given again, the login
	// goes on to the lobby
	[Fact]
	public void ConsentTakenBackBeforeTheLoginBeginsKeepsTheTitleUntilGivenAgain()
	{
		StartGame(false, false, NewDataFolder());
		Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_Logo"));
		BM_cLogo cLogo = UnityEngine.Object.FindObjectOfType<BM_cLogo>();
		cLogo.AgreeTermAndCondition(new GameObject("Kakao_Yakgwan"), new GameObject("DisAgree"));
		cLogo.AgreeTermAndCondition(new GameObject("Kakao_PersonalInfo"), new GameObject("DisAgree"));
		cLogo.AgreeTermAndCondition(new GameObject("Kakao_PersonalInfo"), new GameObject("Agree"));
		GameFixture.Frames(600);
		Assert.Equal("0_Logo", SceneManager.GetActiveScene().name);
		Assert.True(string.IsNullOrEmpty(App.sUserInfo.strSessionID));

		cLogo.AgreeTermAndCondition(new GameObject("Kakao_PersonalInfo"), new GameObject("DisAgree"));
		Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_Lobby"));
	}

	// Consent given once is saved: the next start logs in by itself, with no presses
	[Fact]
	public void SavedConsentLogsInByItselfOnTheNextStart()
	{
		string strData = NewDataFolder();
		StartGame(true, false, strData);
		Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_Lobby"));

		StartGame(false, false, strData);
		Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_Lobby"));
		Assert.False(string.IsNullOrEmpty(App.sUserInfo.strSessionID));
	}

	// Without a signed-in platform account no server login is sent: the game goes on to the lobby
	// on the device's own data
	[Fact]
	public void WithoutASignedInAccountTheLobbyOpensWithoutAServerLogin()
	{
		StartGame(true, true, NewDataFolder());
		StandIn.SignedIn = false;
		try
		{
			Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_Lobby"));
			Assert.Equal(0L, App.sUserInfo.lAccountIndex);
			Assert.True(string.IsNullOrEmpty(App.sUserInfo.strSessionID));
		}
		finally { StandIn.SignedIn = true; }
	}
}

using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests
{
	static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }

	// The map's settings button pressed as a touch does; true when the window came up
	static bool PressSettings(BM_cSettingUI cSetting)
	{
		BM_cOptionButton cButton = new GameObject("Button_Option").AddComponent<BM_cOptionButton>();
		cButton.cConnectedUI = cSetting;
		GameFixture.Frames(60);
		cButton.OnClick();
		bool bOpened = GameFixture.RunUntil(() => cSetting.gameObject.activeInHierarchy && MonoSingleton<BM_cUIController>.Instance.eCurrentMode == BM_eWindowMode.eSETTING, 60);
		GameFixture.Frames(60);
		return bOpened;
	}

	static BM_cSettingUI OpenSettings()
	{
		BM_cSettingUI cSetting = MonoSingleton<BM_cUIController>.Instance.cSettingUI;
		Assert.True(PressSettings(cSetting));
		return cSetting;
	}

	// Reads the saved settings back over what's in memory
	static void ReloadSettings()
	{
		App.sUserInfo.sConfig.bIsPlayMusic = !App.sUserInfo.sConfig.bIsPlayMusic;
		App.sUserInfo.sConfig.bIsPlaySound = !App.sUserInfo.sConfig.bIsPlaySound;
		App.sUserInfo.sConfig.iLanguage = -1;
		App.BM_cLoadData("cmn2");
	}

	// The music switch turns the map's music off and the setting is saved
	[Fact]
	public void MusicSwitchStopsTheMusicAndIsSaved()
	{
		GameFixture.Boot();
		BM_cSettingUI cSetting = OpenSettings();
		Assert.True(App.m_sndsrcBg.isPlaying);
		cSetting.BTN_MUSIC_ON_OFF();
		Assert.False(App.m_sndsrcBg.isPlaying);
		Assert.True(cSetting.goBtnBgm.transform.FindChild("Off").gameObject.activeSelf);
		ReloadSettings();
		Assert.False(App.sUserInfo.sConfig.bIsPlayMusic);

		cSetting.BTN_MUSIC_ON_OFF();
		Assert.True(App.m_sndsrcBg.isPlaying);
	}

	// The sound switch silences the effects, and is saved
	[Fact]
	public void SoundSwitchSilencesEffectsAndIsSaved()
	{
		GameFixture.Boot();
		BM_cSettingUI cSetting = OpenSettings();
		cSetting.BTN_SOUND_ON_OFF();
		GameFixture.Frames(1);
		App.BM_PlaySoundEf(1);
		Assert.False(App.m_abCheckPlaySndEf[1]);
		ReloadSettings();
		Assert.False(App.sUserInfo.sConfig.bIsPlaySound);

		cSetting.BTN_SOUND_ON_OFF();
		GameFixture.Frames(1);
		App.BM_PlaySoundEf(1);
		Assert.True(App.m_abCheckPlaySndEf[1]);
	}

	// The text of a message box as it shows (then closed)
	static string ShownText()
	{
		GameObject goBox;
		App.OpenMsgBox(182, 162, null, BM_eMsgboxType.eMSG_OK, out goBox);
		string strText = goBox.GetComponent<BM_cMessageBox>().lbMsg.text;
		goBox.GetComponent<BM_cMessageBox>().ClickCheck();
		GameFixture.Frames(30);
		return strText;
	}

	// The other language's flag: after the fade the language is in force and saved, on the same
	// map, and a text shown afterwards is that language's
	[Fact]
	public void LanguageFlagSwitchesTheLanguageAndSavesIt()
	{
		GameFixture.Boot();
		string strBefore = ShownText();
		BM_cSettingUI cSetting = OpenSettings();
		BM_eLocalizeType eOther = App.eLanguage == BM_eLocalizeType.eKOR ? BM_eLocalizeType.eENG : BM_eLocalizeType.eKOR;
		cSetting.BTN_SelectLanguage(eOther == BM_eLocalizeType.eENG ? cSetting.goBtnUSA : cSetting.goBtnKor);
		Assert.True(GameFixture.RunUntil(() => App.sUserInfo.sConfig.iLanguage == (int)eOther, 120));
		Assert.Equal("0_World_Map", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.NotEqual(strBefore, ShownText());
		ReloadSettings();
		Assert.Equal(eOther, App.eLanguage);
	}

	// Logout: the Facebook button, when logged in, logs out and forgets the saved token
	[Fact]
	public void FacebookButtonLogsOutAndDeletesTheSavedToken()
	{
		GameFixture.Boot();
		App.m_bFacebookLogin = true;
		App.sUserInfo.strFaceBookAccessToken = "token";
		App.BM_cSaveData("cmn0", false);
		Assert.True(File.Exists(Path.Combine(StandIn.PersistentDataPath, "cmn0")));
		BM_cSettingUI cSetting = OpenSettings();
		cSetting.BTN_FacebookLogin();
		Assert.False(App.m_bFacebookLogin);
		Assert.Equal(string.Empty, App.sUserInfo.strFaceBookAccessToken);
		Assert.False(File.Exists(Path.Combine(StandIn.PersistentDataPath, "cmn0")));
		Assert.True(cSetting.goBtnFacebookLogin.transform.FindChild("Off").gameObject.activeSelf);
	}

	// The settings button does nothing while a message box is open
	[Fact]
	public void SettingsStayClosedWhileAMessageBoxIsOpen()
	{
		GameFixture.Boot();
		App.OpenMsgBox(182, 163, null, BM_eMsgboxType.eMSG_ONLYOK, null, null, null, false, 0, 0);
		Assert.True(App.bOpenMsgBox);
		BM_cSettingUI cSetting = MonoSingleton<BM_cUIController>.Instance.cSettingUI;
		Assert.False(PressSettings(cSetting));
		Assert.False(cSetting.gameObject.activeSelf);
	}
}

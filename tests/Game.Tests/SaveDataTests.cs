// The player's saved records, written by BM_cSaveData and read back by BM_cLoadData.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveDataTests
{
	static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }

	/// <summary>
	/// A record's file is named by its record key inside StandIn.PersistentDataPath, so "cmn5"
	/// becomes that folder's cmn5 file.
	/// </summary>
	static string FilePath(string strRecord) { return Path.Combine(StandIn.PersistentDataPath, strRecord); }

	// Each record, saved, changed in memory, then loaded back, restores what was saved
	[Theory]
	[InlineData("cmn00")]
	[InlineData("cmn0")]
	[InlineData("cmn1")]
	[InlineData("cmn1_2")]
	[InlineData("cmn2")]
	[InlineData("cmn2_e")]
	[InlineData("cmn3")]
	[InlineData("cmn4")]
	[InlineData("cmn5")]
	[InlineData("cmn5_h")]
	[InlineData("cmn6")]
	[InlineData("cmn7")]
	[InlineData("cmn8")]
	[InlineData("cmn9")]
	[InlineData("cmn10")]
	[InlineData("cmn11")]
	[InlineData("cmn12")]
	public void EachRecordIsWrittenAndReadBack(string strRecord)
	{
		// Boot comes first because App, the save path and the record files all depend on the
		// started game.
		GameFixture.Boot();
		// The saved values are set, written, then overwritten in memory, so a load that did
		// nothing would leave the unsaved values for Check to fail on. For example, cmn1 saves
		// iGem 77, memory is set to 0, and the load must bring back 77.
		Set(strRecord, true);
		App.BM_cSaveData(strRecord);
		Set(strRecord, false);

		Assert.True(App.BM_cLoadData(strRecord));
		Check(strRecord);
	}

	// The saved line is not kept as plain text
	[Fact]
	public void RecordsAreStoredEncrypted()
	{
		GameFixture.Boot();
		App.sUserInfo.strUserName = "Plainname";
		App.BM_cSaveData(BM_cAppController.DAT_GUEST);

		// DAT_GUEST is written to the file cmn00, which is read here raw, without decryption.
		string strFile = File.ReadAllText(FilePath("cmn00"));
		Assert.DoesNotContain("Plainname", strFile);
		Assert.Contains("Plainname", BM_cFileManager.DecryptText(strFile));
	}

	// A missing record is first written with its starting values, which are then loaded
	[Fact]
	public void MissingRecordIsCreatedWithDefaults()
	{
		GameFixture.Boot();
		// With the file deleted and non-starting values in memory (gems 50, stars 5), only a
		// rewrite with defaults can give the expected 0 and 3.
		File.Delete(FilePath("cmn1"));
		App.sUserInfo.iGem = 50;
		App.sUserInfo.iChar0Star = 5;

		Assert.True(App.BM_cLoadData(BM_cAppController.DAT_USERINFO));

		Assert.True(File.Exists(FilePath("cmn1")));
		Assert.Equal(0, App.sUserInfo.iGem);
		Assert.Equal(3, App.sUserInfo.iChar0Star);
	}

	// The friends' best stages are the one record not created when missing
	[Fact]
	public void MissingFriendMaxStageRecordIsNotCreated()
	{
		GameFixture.Boot();
		File.Delete(FilePath("cmn12"));

		// The load reports false for this record, and unlike the others no file appears
		// afterwards.
		Assert.False(App.BM_cLoadData(BM_cAppController.FB_FRIEND_MAX_STAGE));
		Assert.False(File.Exists(FilePath("cmn12")));
	}

	// A record that can't be read is rewritten with its starting values
	[Fact]
	public void UnreadableRecordIsRewrittenWithDefaults()
	{
		GameFixture.Boot();
		App.sUserInfo.iSingleItem = 9;
		App.sUserInfo.iRedHeart = 2;
		// Plain text that isn't a saved record makes the load fall back to defaults. It still
		// returns true, and the rewritten line begins 0,0,0,5.
		File.WriteAllText(FilePath("cmn5"), "not a saved record");

		Assert.True(App.BM_cLoadData(BM_cAppController.DAT_USERITEM));

		Assert.Equal(0, App.sUserInfo.iSingleItem);
		Assert.Equal(5, App.sUserInfo.iRedHeart);
		Assert.StartsWith("0,0,0,5,", BM_cFileManager.DecryptText(File.ReadAllText(FilePath("cmn5"))));
	}

	// Heart counts are kept within 0..5 in memory and on disk
	[Fact]
	public void HeartCountsAreClampedWhenSaved()
	{
		GameFixture.Boot();
		// The heart flag is set false before saving so the saved counts are the ones set here.
		App.sUserInfo.bTimeLimitHeart = false;
		// The red count 9 is above the range and the blue count -2 below it, so both ends of the
		// 0..5 clamp are tested. They become 5 and 0 in memory and in fields 0 and 3 of the saved
		// line.
		App.sUserInfo.iRedHeart = 9;
		App.sUserInfo.iBlueHeart = -2;
		App.BM_cSaveData(BM_cAppController.DAT_USERITEM_HEART);

		Assert.Equal(5, App.sUserInfo.iRedHeart);
		Assert.Equal(0, App.sUserInfo.iBlueHeart);
		string[] astrFields = BM_cFileManager.DecryptText(File.ReadAllText(FilePath("cmn5_h"))).Split(',');
		Assert.Equal("5", astrFields[0]);
		Assert.Equal("0", astrFields[3]);
	}

	// The daily counters of the settings record start again on another day; the others stay
	[Fact]
	public void DailyCountersResetWhenTheRecordIsFromAnotherDay()
	{
		GameFixture.Boot();
		App.sUserInfo.sConfigEtc.iCfEtc1 = 3;
		App.sUserInfo.sConfigEtc.iCfEtc4 = 2;
		App.sUserInfo.sConfigEtc.iCfEtc5 = 7;
		App.BM_cSaveData(BM_cAppController.DAT_SETTINGPREFERENCE2);
		// Moving the stored date back one day makes the load treat the record as from another day.
		// Counters 1 and 4 go to 0, counter 5 keeps 7, and the line is saved again under today's
		// date.
		Redate("cmn2_e", DateTime.Now.AddDays(-1));

		App.BM_cLoadData(BM_cAppController.DAT_SETTINGPREFERENCE2);

		Assert.Equal(0, App.sUserInfo.sConfigEtc.iCfEtc1);
		Assert.Equal(0, App.sUserInfo.sConfigEtc.iCfEtc4);
		Assert.Equal(7, App.sUserInfo.sConfigEtc.iCfEtc5);
		// The date part is everything before the first space of DateTime.Now.ToString(), so it
		// follows the current culture's format, as Redate's does.
		Assert.StartsWith(DateTime.Now.ToString().Split(' ')[0], BM_cFileManager.DecryptText(File.ReadAllText(FilePath("cmn2_e"))));
	}

	// Hearts asked of friends count for the day they were asked on, and for the same friend list
	[Theory]
	[InlineData("another day")]
	[InlineData("friend list changed")]
	public void FriendHeartAsksReset(string strCase)
	{
		GameFixture.Boot();
		SetFriends(true);
		App.BM_cSaveData(BM_cAppController.FB_FRIEND_HEART_LIST);
		// Either case alone must reset the ask: a day-old record, or a third friend added to the
		// list before the load.
		if (strCase == "another day") Redate("cmn10", DateTime.Now.AddDays(-1));
		else App.lFBFriendList.Add(new BM_sFriend { strPlayerId = "p3", strFriendName = "Cy" });

		App.BM_cLoadData(BM_cAppController.FB_FRIEND_HEART_LIST);

		// Index 1 is friend p2, saved with one ask. 0 shows the ask was dropped.
		Assert.Equal(0, App.lFBFriendList[1].iFbSendAskHeart);
	}

	// Replaces the date that starts a record's line
	static void Redate(string strRecord, DateTime dt)
	{
		// The decrypted line is taken to start with a date followed by a comma. IndexOf keeps that
		// comma and everything after it, so "<date>,3,0,7" becomes "<new date>,3,0,7". A line with
		// no comma would make Substring throw.
		string strLine = BM_cFileManager.DecryptText(File.ReadAllText(FilePath(strRecord)));
		strLine = dt.ToString() + strLine.Substring(strLine.IndexOf(','));
		// The line is encrypted again so the load reads it as a normal record.
		File.WriteAllText(FilePath(strRecord), BM_cFileManager.EncryptText(strLine));
	}

	/// <summary>
	/// Index 0 is always the player's own account and index 1 friend p2. With bSaved false, p2 gets
	/// name "x", account 0 and zero counters, which a load must replace with "Bo", 1002, 1 and 40.
	/// </summary>
	static void SetFriends(bool bSaved)
	{
		App.lFBFriendList.Clear();
		App.lFBFriendList.Add(new BM_sFriend { bMyAccount = true, strPlayerId = "me", strFriendName = "Me", strFbTextureUrl = "0", lFbAccountIndex = 1001 });
		App.lFBFriendList.Add(new BM_sFriend { strPlayerId = "p2", strFriendName = bSaved ? "Bo" : "x", strFbTextureUrl = "u2", lFbAccountIndex = bSaved ? 1002 : 0,
			iFbSendAskHeart = bSaved ? 1 : 0, iFBMaxStageNum = bSaved ? 40 : 0 });
	}

	// bSaved: the values to save; otherwise other values, that the load must replace
	static void Set(string strRecord, bool bSaved)
	{
		BM_cAppController app = App;
		// v is 1 for the saved phase and 0 otherwise, for fields where those two values are
		// enough.
		int v = bSaved ? 1 : 0;
		switch (strRecord)
		{
		case "cmn00":
			app.sUserInfo.strSessionID = bSaved ? "S42" : "";
			app.sUserInfo.strFaceBookID = bSaved ? "fb7" : "";
			app.sUserInfo.lAccountIndex = bSaved ? 4321 : 0;
			app.sUserInfo.strUserName = bSaved ? "Ann" : "";
			app.sUserInfo.iLoginType = v;
			app.sUserInfo.iFbChangeLogin = v;
			break;
		case "cmn0":
			app.sUserInfo.strFaceBookAccessToken = bSaved ? "tok" : null;
			break;
		case "cmn1":
			app.sUserInfo.iGem = bSaved ? 77 : 0;
			app.sUserInfo.iSpring = bSaved ? 12 : 0;
			// The unsaved star count is 1, not 0, so it differs from both the saved 4 and the
			// default 3.
			app.sUserInfo.iChar0Star = bSaved ? 4 : 1;
			app.sUserInfo.iAdvCount1 = bSaved ? 2 : 0;
			app.sUserInfo.iAdvCount5 = bSaved ? 3 : 0;
			break;
		case "cmn1_2":
			app.sUserInfo.sMyPvpData.iPVPTotalRP = bSaved ? 1234 : 0;
			break;
		case "cmn2":
			app.sUserInfo.sConfig.bIsPlayMusic = !bSaved;
			app.sUserInfo.sConfig.bIsPlaySound = bSaved;
			app.sUserInfo.sConfig.iLanguage = bSaved ? 1 : 0;
			app.sUserInfo.sConfig.bAgreeTermCond = bSaved;
			break;
		case "cmn2_e":
			app.sUserInfo.sConfigEtc.iCfEtc1 = bSaved ? 5 : 0;
			app.sUserInfo.sConfigEtc.iCfEtc20 = bSaved ? 2 : 0;
			break;
		case "cmn3":
			app.sUserInfo.ArrsStageProgress[6].iGetScore = bSaved ? 900 : 0;
			app.sUserInfo.ArrsStageProgress[6].iGetStar = bSaved ? 2 : 0;
			// These totals are 0 in both phases, yet Check expects 2 and 6. The load must
			// therefore work them out from stage 6's saved two stars rather than read them back.
			app.sUserInfo.iTotalStageStar = 0;
			app.iProgressStageNum = 0;
			break;
		case "cmn4":
			app.sUserInfo.ArrsNetStageProgress[3].iGetScore = bSaved ? 500 : 0;
			app.sUserInfo.ArrsNetStageProgress[3].iGetStar = v;
			break;
		case "cmn5":
			app.sUserInfo.iSingleItem = bSaved ? 4 : 0;
			app.sUserInfo.iCrossItem = bSaved ? 2 : 0;
			app.sUserInfo.iTimeItem = v;
			app.sUserInfo.iTakeMessageCnt = bSaved ? 6 : 0;
			break;
		case "cmn5_h":
			app.sUserInfo.bTimeLimitHeart = false;
			// The unsaved hearts are 5, the top of the range, so they differ from the saved 3 and
			// 2.
			app.sUserInfo.iRedHeart = bSaved ? 3 : 5;
			app.sUserInfo.iBlueHeart = bSaved ? 2 : 5;
			app.sUserInfo.iBlueBonusHeart = v;
			// Both schedules are saved as now. The unsaved value is two days back, and Check wants
			// red back within five seconds of now.
			app.dtScheduledOneLifeRed = app.dtScheduledOneLifeBlue = bSaved ? DateTime.Now : DateTime.Now.AddDays(-2);
			break;
		case "cmn6":
			app.sUserInfo.alCharBagIndex[0] = bSaved ? 2 : 0;
			// -1 marks an empty slot in the unsaved phase. The saved order 2, 0, 1 must come back
			// exactly.
			app.sUserInfo.alCharBagIndex[1] = bSaved ? 0 : -1;
			app.sUserInfo.alCharBagIndex[2] = bSaved ? 1 : -1;
			break;
		case "cmn7":
			app.sUserInfo.lCharBag.Clear();
			if (bSaved)
			{
				app.sUserInfo.lCharBag.Add(new BM_sCharacterBag { lBagIndex = 0, charIndex = 0, lmeruid = 11, bSetDeck = true, iDeckNum = 0 });
				app.sUserInfo.lCharBag.Add(new BM_sCharacterBag { lBagIndex = 1, charIndex = 7, lmeruid = 12, bSetDeck = false, iDeckNum = -1 });
			}
			break;
		case "cmn8":
			app.sUserInfo.aiTuto[10] = v;
			app.sUserInfo.aiTuto[63] = v;
			break;
		case "cmn9":
			SetFriends(bSaved);
			// The unsaved list also loses the player's own entry and holds only p2. The load must
			// restore both entries, own account first.
			if (!bSaved) app.lFBFriendList.RemoveAt(0);
			break;
		case "cmn10":
		case "cmn12":
			SetFriends(bSaved);
			break;
		case "cmn11":
			// The Facebook ID is the same in both phases, so only the invite list differs between
			// save and load.
			app.sUserInfo.strFaceBookID = "fb7";
			app.m_lstrInviteFriends.Clear();
			if (bSaved) app.m_lstrInviteFriends.AddRange(new[] { "a1", "b2" });
			break;
		}
	}

	static void Check(string strRecord)
	{
		BM_sUserInfo u = App.sUserInfo;
		switch (strRecord)
		{
		case "cmn00":
			// The account index is compared as 4321L because boxed long and boxed int are never
			// equal.
			Assert.Equal(new object[] { "S42", "fb7", 4321L, "Ann", 1, 1 },
				new object[] { u.strSessionID, u.strFaceBookID, u.lAccountIndex, u.strUserName, u.iLoginType, u.iFbChangeLogin });
			break;
		case "cmn0":
			Assert.Equal("tok", u.strFaceBookAccessToken);
			break;
		case "cmn1":
			Assert.Equal(new[] { 77, 12, 4, 2, 3 }, new[] { u.iGem, u.iSpring, u.iChar0Star, u.iAdvCount1, u.iAdvCount5 });
			break;
		case "cmn1_2":
			Assert.Equal(1234, u.sMyPvpData.iPVPTotalRP);
			break;
		case "cmn2":
			Assert.Equal(new object[] { false, true, 1, true },
				new object[] { u.sConfig.bIsPlayMusic, u.sConfig.bIsPlaySound, u.sConfig.iLanguage, u.sConfig.bAgreeTermCond });
			// Saved language index 1 must also set the app's language to English, not only the
			// stored field.
			Assert.Equal(BM_eLocalizeType.eENG, App.eLanguage);
			break;
		case "cmn2_e":
			Assert.Equal(5, u.sConfigEtc.iCfEtc1);
			Assert.Equal(2, u.sConfigEtc.iCfEtc20);
			break;
		case "cmn3":
			Assert.Equal(900, u.ArrsStageProgress[6].iGetScore);
			Assert.Equal(2, u.ArrsStageProgress[6].iGetStar);
			Assert.Equal(2, u.iTotalStageStar);
			Assert.Equal(6, App.iProgressStageNum);
			break;
		case "cmn4":
			Assert.Equal(500, u.ArrsNetStageProgress[3].iGetScore);
			Assert.Equal(1, u.ArrsNetStageProgress[3].iGetStar);
			break;
		case "cmn5":
			Assert.Equal(new[] { 4, 2, 1, 6 }, new[] { u.iSingleItem, u.iCrossItem, u.iTimeItem, u.iTakeMessageCnt });
			break;
		case "cmn5_h":
			Assert.Equal(new[] { 3, 2, 1 }, new[] { u.iRedHeart, u.iBlueHeart, u.iBlueBonusHeart });
			Assert.True(Math.Abs((App.dtScheduledOneLifeRed - DateTime.Now).TotalSeconds) < 5);
			break;
		case "cmn6":
			// The bag indexes are longs, so the expected array is long[] to compare element types
			// alike.
			Assert.Equal(new long[] { 2, 0, 1 }, new[] { u.alCharBagIndex[0], u.alCharBagIndex[1], u.alCharBagIndex[2] });
			break;
		case "cmn7":
			Assert.Equal(2, u.lCharBag.Count);
			// Only the second bag entry is checked field by field. The first is checked just for
			// its deck flag.
			Assert.Equal(new object[] { 1L, 7, 12L, false, -1 },
				new object[] { u.lCharBag[1].lBagIndex, u.lCharBag[1].charIndex, u.lCharBag[1].lmeruid, u.lCharBag[1].bSetDeck, u.lCharBag[1].iDeckNum });
			Assert.True(u.lCharBag[0].bSetDeck);
			break;
		case "cmn8":
			Assert.Equal(1, u.aiTuto[10]);
			Assert.Equal(1, u.aiTuto[63]);
			break;
		case "cmn9":
			Assert.Equal(2, App.lFBFriendList.Count);
			Assert.True(App.lFBFriendList[0].bMyAccount);
			Assert.Equal(new object[] { "p2", "Bo", "u2", 1002L },
				new object[] { App.lFBFriendList[1].strPlayerId, App.lFBFriendList[1].strFriendName, App.lFBFriendList[1].strFbTextureUrl, App.lFBFriendList[1].lFbAccountIndex });
			break;
		case "cmn10":
			Assert.Equal(1, App.lFBFriendList[1].iFbSendAskHeart);
			break;
		case "cmn11":
			Assert.Equal(new List<string> { "a1", "b2" }, App.m_lstrInviteFriends);
			break;
		case "cmn12":
			Assert.Equal(40, App.lFBFriendList[1].iFBMaxStageNum);
			break;
		}
	}
}

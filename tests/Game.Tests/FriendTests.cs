// Friends: friend list, invite, invite rewards.
using System.Collections.Generic;
using System.Net.Http;
using JSONUsing;
using UnityEngine;
using Xunit;

public class FriendTests
{
	static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }

	// Boots to the map and waits until the login chain has its session and no request is pending
	internal static void BootLoggedIn()
	{
		GameFixture.Boot();
		Assert.True(GameFixture.RunUntil(() => App.sUserInfo.lAccountIndex > 0 && !MonoSingleton<BM_cNetwork>.Instance.bWaitResponse, 600));
		// The map UI's heart box field, empty in the real scene until the box is made, holds a live
		// blank box here: it is shut with its own close button
		BM_cHeartBuyBox cBox = MonoSingleton<BM_cUIController>.Instance.cHeartBuyBox;
		if (cBox != null && App.bOpenHeartBuyBox) cBox.BtnResultAction(new GameObject("Button_Close"));
		GameFixture.Frames(5);
	}

	// The map's friend button, as the scene holds it (pointed at the friend window), is pressed;
	// the window starts closed as the scene holds it
	static BM_cFriendUI OpenFriends()
	{
		BM_cUIController cUI = MonoSingleton<BM_cUIController>.Instance;
		cUI.cFriendUI.gameObject.SetActive(false);
		BM_cFriendWndButton b = new GameObject("Button_Friend").AddComponent<BM_cFriendWndButton>();
		b.cConnectedUI = cUI.cFriendUI;
		b.StartCoroutine(b.clickAction());
		GameFixture.Frames(30);
		return cUI.cFriendUI;
	}

	static string Label(Transform tr, string strPath) { return tr.FindChild(strPath).GetComponent<UILabel>().text; }

	// A guest's friend window (the friend list comes from Facebook, which signs no one in
	// here): no friends or ranking, only the player, the Facebook button and no invite buttons
	[Fact]
	public void AGuestsFriendWindowShowsOnlyThePlayerAndTheFacebookButton()
	{
		BootLoggedIn();
		BM_cFriendUI f = OpenFriends();

		Assert.Equal(BM_eWindowMode.eFRIEND, MonoSingleton<BM_cUIController>.Instance.eCurrentMode);
		Assert.True(f.gameObject.activeInHierarchy);
		Assert.Equal("-", Label(f.trFriendList, "UserInfo_Slot/lbRank"));
		Assert.Equal((App.iProgressStageNum + 1).ToString(), Label(f.trFriendList, "UserInfo_Slot/lbStage"));
		Assert.Equal(0, f.cItemGridFriendUI.m_listData.Count);
		Assert.True(f.trFriendList.FindChild("FacebookBtnPanel/Button_Facebook").gameObject.activeSelf);
		Assert.False(f.trFriendList.FindChild("Button_HeartSendAll").gameObject.activeSelf);
		Assert.False(f.trFriendInviteResult.FindChild("Button_InviteFriends").gameObject.activeSelf);
	}

	// The friend button does nothing while another window (the mailbox) is open
	[Fact]
	public void TheFriendButtonWaitsWhileAnotherWindowIsOpen()
	{
		BootLoggedIn();
		MonoSingleton<BM_cUIController>.Instance.cFriendUI.gameObject.SetActive(false);
		BM_cMessageWndOpenButton b = Object.FindObjectOfType<BM_cMessageWndOpenButton>();
		b.StartCoroutine(b.clickAction());
		Assert.True(GameFixture.RunUntil(() => MonoSingleton<BM_cUIController>.Instance.eCurrentMode == BM_eWindowMode.eMESSAGE, 300));

		BM_cFriendUI f = OpenFriends();
		Assert.False(f.gameObject.activeSelf);
		Assert.Equal(BM_eWindowMode.eMESSAGE, MonoSingleton<BM_cUIController>.Instance.eCurrentMode);
	}

	// Closing the window from the invite tab shuts it, frees the window mode and sets it back to the
	// friend list tab for the next opening
	[Fact]
	public void ClosingTheFriendWindowReturnsItToTheListTab()
	{
		BootLoggedIn();
		BM_cFriendUI f = OpenFriends();
		f.cToggleFriendList.value = false;
		f.cToggleFriendInviteResult.value = true;
		f.MoveToggleInviteResult();
		GameFixture.Frames(5);

		f.StartCoroutine(f.closeWindow());
		Assert.True(GameFixture.RunUntil(() => !f.gameObject.activeSelf, 120));
		Assert.Equal(BM_eWindowMode.eNOTOPENED, MonoSingleton<BM_cUIController>.Instance.eCurrentMode);
		Assert.True(f.cToggleFriendList.value);
		Assert.False(f.cToggleFriendInviteResult.value);
	}

	// An invite milestone's reward is claimed from the invite tab once the invited friends reach it
	// (5 needs 1, 12 needs 3); the server records the claim and the button greys out. Nothing in
	// this build counts invitations (the Facebook invite list and the Kakao count have no callers),
	// so the count is given as they would give it.
	[Theory]
	[InlineData("5", 1, "type1", true)]
	[InlineData("12", 1, "type2", false)]
	public void AnInviteMilestoneIsClaimedOnceTheInvitesReachIt(string strMilestone, int iInvited, string strServerFlag, bool bClaimed)
	{
		BootLoggedIn();
		BM_cFriendUI f = OpenFriends();
		App.m_iCurInviteFriendsCnt = iInvited;
		f.cToggleFriendInviteResult.value = true;
		f.MoveToggleInviteResult();
		GameFixture.Frames(5);
		Assert.Equal(iInvited.ToString(), Label(f.trFriendInviteResult, "UI_Button_GameStart/lbCurInvitePeople"));

		f.SendAskInviteReward(new GameObject(strMilestone));
		Assert.True(GameFixture.RunUntil(() => !MonoSingleton<BM_cNetwork>.Instance.bWaitResponse, 300));
		GameFixture.Frames(10);
		Assert.Equal(bClaimed, App.bOpenMsgBox);
		Assert.Equal(bClaimed ? "1" : "0", Post("message/sendfriendrewarditemreq", "sessionid", App.sUserInfo.strSessionID, "type", "0")[strServerFlag].Value);
		// the claimed step's gems (as many as the step shows) come by mail
		string[] astrGems = System.Array.FindAll(Mail(App.sUserInfo.strSessionID), str => str.StartsWith("9 "));
		Assert.Equal(bClaimed ? new[] { "9 " + strMilestone } : new string[0], astrGems);	// beside the lobby's day's gift
		Color c = MonoSingleton<BM_cUIController>.Instance.transform.FindChild("Popup/Popup_Friend/Popup_BG/FriendInviteResult/" + strMilestone + "/UI_Button_Nessage").GetComponent<UISprite>().color;
		Assert.Equal(bClaimed ? Color.gray : Color.white, c);
	}

	// The friend window's ask for a heart (type 1) reaches the friend as an ask for a red heart,
	// the one the mailbox draws with the ask icon
	[Fact]
	public void TheFriendWindowsAskReachesTheFriendAsAnAskForARedHeart()
	{
		BootLoggedIn();
		BM_cFriendUI f = OpenFriends();
		OtherPlayer("friend", "Berry");
		JSONNode jsFriend = Post("ngame/login", "id", "friend", "pw", "pw");

		f.BM_RealSendAskHeart(new BM_cFriendItem { lFriendAccount = long.Parse(jsFriend["accountindex"].Value) });
		JSONNode jsAsk = null;
		Assert.True(GameFixture.RunUntil(() => (jsAsk = Post("message/selectmessageinfo", "sessionid", jsFriend["sessionid"].Value)[0])["messageuid"].Value != "0", 300));
		Assert.Equal("15 11", jsAsk["ItemIndex"].Value + " " + jsAsk["iconindex"].Value);
	}

	// The items a player's mailbox holds on the server, as "item count"
	internal static string[] Mail(string strSession)
	{
		JSONNode jsMail = Post("message/selectmessageinfo", "sessionid", strSession);
		string[] astrMail = new string[jsMail.Count];
		for (int i = 0; i < astrMail.Length; i++) astrMail[i] = jsMail[i]["ItemIndex"].Value + " " + jsMail[i]["itemcount"].Value;
		return astrMail;
	}

	// Posts to the server stand-in as a game client does (form fields in, JSON out)
	internal static JSONNode Post(string strPage, params string[] astrKV)
	{
		List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>();
		for (int i = 0; i + 1 < astrKV.Length; i += 2) form.Add(new KeyValuePair<string, string>(astrKV[i], astrKV[i + 1]));
		using (HttpClient http = new HttpClient())
		{
			HttpResponseMessage res = http.PostAsync("http://" + StandIn.HostMap["puzzle-server.example"] + "/" + strPage, new FormUrlEncodedContent(form)).Result;
			return JSON.Parse(res.Content.ReadAsStringAsync().Result);
		}
	}

	// Another player: joins, names itself as the game's nickname page does and clears stages (pairs
	// of stage and stars); gives its session
	internal static string OtherPlayer(string strId, string strName, params int[] aiStageStars)
	{
		Post("ngame/memberjoin", "id", strId, "pw", "pw");
		string strSession = Post("ngame/login", "id", strId, "pw", "pw")["sessionid"].Value;
		Post("character/updatecharacternickname", "sessionid", strSession, "nickname", BM_cFileManager.EncryptText(strName), "PicUrl", "0", "charname", BM_cFileManager.EncryptText(strName));
		for (int i = 0; i + 1 < aiStageStars.Length; i += 2)
			Post("ngame/updatesinglerecord", "sessionid", strSession, "stage", aiStageStars[i].ToString(), "star", aiStageStars[i + 1].ToString(), "points", (1000 * aiStageStars[i + 1]).ToString());
		return strSession;
	}
}

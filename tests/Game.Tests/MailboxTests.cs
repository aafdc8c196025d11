// Mailbox: the heart and gift tabs, receiving one message or all of a tab, and what the
// received items add to the player.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MailboxTests
{
	static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }
	static BM_cMessageUI Ui { get { return MonoSingleton<BM_cUIController>.Instance.cMessageUI; } }

	// The map's mailbox button is pressed; the window opens once the server's list is in
	internal static void OpenMailbox()
	{
		BM_cMessageWndOpenButton b = Object.FindObjectOfType<BM_cMessageWndOpenButton>();
		b.StartCoroutine(b.clickAction());
		Assert.True(GameFixture.RunUntil(() => Ui.isActiveAndEnabled && !MonoSingleton<BM_cNetwork>.Instance.bWaitResponse, 300));
		GameFixture.Frames(5);
	}

	// Runs frames until no claim or request has been pending for ten frames in a row
	static void Settle()
	{
		int iIdle = 0;
		Assert.True(GameFixture.RunUntil(() => (iIdle = App.m_bMsgTakeSending || MonoSingleton<BM_cNetwork>.Instance.bWaitResponse ? 0 : iIdle + 1) >= 10, 900));
	}

	static BM_cMessageItem Item(UIReuseGrid grid, int i) { return (BM_cMessageItem)grid.m_listData[i]; }

	// The mailbox prefab's row (the prefab isn't written; a blank with the row script stands in, its
	// button given the three sprites the prefab's has)
	static void GiveRows()
	{
		GameObject goRow = Resources.Load<BM_cReuseMessageItem>("prefab/MessageRow").gameObject;
		goRow.transform.FindChild("Positioner/Button_Message").GetChild(2);
		Ui.cItemGridHeart.m_ScrollViewPrefab = goRow;
		Ui.cItemGridGift.m_ScrollViewPrefab = goRow;
	}

	static BM_cReuseMessageItem Row(UIReuseGrid grid, int i) { return (BM_cReuseMessageItem)grid.CellListData[i]; }

	// A friend's heart to the player, as the friend's mailbox answers an ask (type 3)
	static void SendHeart(string strFriend)
	{
		FriendTests.Post("message/addheartreq", "sessionid", strFriend, "FriendAccount", App.sUserInfo.lAccountIndex.ToString(), "type", "3", "messageuid", "0");
	}

	// The messages a player's mailbox holds on the server, by sender
	static List<string> ServerMailbox(string strSession)
	{
		List<string> l = new List<string>();
		JSONUsing.JSONNode a = FriendTests.Post("message/selectmessageinfo", "sessionid", strSession);
		for (int i = 0; i < a.Count; i++)
			if (a[i]["messageuid"].Value != "0") l.Add(a[i]["sendusername"].Value + ":" + a[i]["ItemIndex"].Value);
		return l;
	}

	// A friend's heart shows in the heart tab; receiving it adds a bonus heart and empties the mailbox
	[Fact]
	public void AFriendsHeartIsReceivedFromTheHeartTab()
	{
		FriendTests.BootLoggedIn();
		string strFriend = FriendTests.OtherPlayer("friend", "Berry");
		SendHeart(strFriend);
		OpenMailbox();

		Assert.Equal(1, Ui.cItemGridHeart.m_listData.Count);
		Assert.Equal("1", Ui.goCountHeart.GetComponentInChildren<UILabel>().text);
		Assert.Equal("1", Ui.goCountGift.GetComponentInChildren<UILabel>().text);	// the lobby's day's gift alone
		Assert.Equal(15, Item(Ui.cItemGridHeart, 0).iItemIndex);

		Ui.BM_NetRecieveMsg(Item(Ui.cItemGridHeart, 0), false);
		Settle();
		Assert.Equal(1, App.sUserInfo.iRedBonusHeart);
		Assert.DoesNotContain(App.sUserInfo.lMessageList, m => m.bMsgBoxHeart);
		Assert.Equal(0, Ui.cItemGridHeart.m_listData.Count);
		Assert.DoesNotContain(ServerMailbox(App.sUserInfo.strSessionID), s => s.EndsWith(":15"));
	}

	// The gift tab lists the daily gift apart from the hearts; receiving all of it sets the spring the server counts
	[Fact]
	public void TheGiftTabReceivesAllItsGifts()
	{
		FriendTests.BootLoggedIn();
		string strFriend = FriendTests.OtherPlayer("friend", "Berry");
		SendHeart(strFriend);
		FriendTests.Post("message/eventcheckreq", "sessionid", App.sUserInfo.strSessionID);
		GiveRows();
		OpenMailbox();
		Ui.BM_ChangeMode(new GameObject("Button_Togle_Gift_Off"));

		Assert.Equal(1, Ui.cItemGridGift.m_listData.Count);
		Assert.Equal(3, Item(Ui.cItemGridGift, 0).iItemIndex);
		Assert.Equal("UI_Lobby_Top_Gold", Row(Ui.cItemGridGift, 0).transform.FindChild("Positioner/ItemImage").GetComponent<UISprite>().spriteName);
		Assert.Equal("50", Row(Ui.cItemGridGift, 0).transform.FindChild("Positioner/lbItemCount").GetComponent<UILabel>().text);
		Ui.RecieveAll();
		Settle();
		Assert.Equal(50, App.sUserInfo.iSpring);
		Assert.Equal(0, App.sUserInfo.iRedBonusHeart);
		Assert.Single(App.sUserInfo.lMessageList);
		Assert.True(App.sUserInfo.lMessageList[0].bMsgBoxHeart);
	}

	// The heart tab's rows tell a friend's request for a heart (its icon and the send-back button)
	// from a heart given
	[Fact]
	public void HeartRowsTellARequestFromAGift()
	{
		FriendTests.BootLoggedIn();
		string strFriend = FriendTests.OtherPlayer("friend", "Berry");
		FriendTests.Post("message/askheartreq", "sessionid", strFriend, "FriendAccount", App.sUserInfo.lAccountIndex.ToString(), "type", "1");
		SendHeart(strFriend);
		GiveRows();
		OpenMailbox();

		Assert.Equal(2, Ui.cItemGridHeart.CellListData.Length);
		for (int i = 0; i < 2; i++)
		{
			BM_cReuseMessageItem r = Row(Ui.cItemGridHeart, i);
			bool bAsk = r.iIconIndex == 11;
			Transform trButton = r.transform.FindChild("Positioner/Button_Message");
			Assert.Equal(bAsk ? "Heart_Ask_Icon" : "UI_Lobby_Top_Heart", r.transform.FindChild("Positioner/ItemImage").GetComponent<UISprite>().spriteName);
			Assert.Equal(bAsk, trButton.GetChild(1).GetComponent<UISprite>().enabled);
			Assert.Equal(!bAsk, trButton.GetChild(0).GetComponent<UISprite>().enabled);
		}
		Assert.NotEqual(Row(Ui.cItemGridHeart, 0).iIconIndex, Row(Ui.cItemGridHeart, 1).iIconIndex);
	}

	// Receiving all hearts answers each friend's request for a heart with one back, not only the first
	[Fact]
	public void ReceivingAllAnswersEveryFriendsRequestForAHeart()
	{
		FriendTests.BootLoggedIn();
		string strBerry = FriendTests.OtherPlayer("berry", "Berry");
		string strCherry = FriendTests.OtherPlayer("cherry", "Cherry");
		foreach (string s in new[] { strBerry, strCherry })
			FriendTests.Post("message/askheartreq", "sessionid", s, "FriendAccount", App.sUserInfo.lAccountIndex.ToString(), "type", "1");
		OpenMailbox();
		Assert.Equal(2, Ui.cItemGridHeart.m_listData.Count);

		Ui.RecieveAll();
		Settle();
		Assert.DoesNotContain(App.sUserInfo.lMessageList, m => m.bMsgBoxHeart);
		string strMe = App.sUserInfo.lAccountIndex + ":15";
		Assert.Equal(new[] { strMe }, ServerMailbox(strBerry));
		Assert.Equal(new[] { strMe }, ServerMailbox(strCherry));
	}

	// Bonus hearts stop at five: receiving all leaves the sixth heart in the mailbox, and receiving it
	// by hand is refused with a message and no request
	[Fact]
	public void HeartsOverTheBonusCapStayInTheMailbox()
	{
		FriendTests.BootLoggedIn();
		string strFriend = FriendTests.OtherPlayer("friend", "Berry");
		for (int i = 0; i < 6; i++) SendHeart(strFriend);
		OpenMailbox();

		Ui.RecieveAll();
		Settle();
		Assert.Equal(5, App.sUserInfo.iRedBonusHeart);
		Assert.Single(App.sUserInfo.lMessageList, m => m.bMsgBoxHeart);
		Assert.False(App.bOpenMsgBox);

		Ui.BM_NetRecieveMsg(Item(Ui.cItemGridHeart, 0), false);
		Settle();
		Assert.True(App.bOpenMsgBox);
		Assert.Single(App.sUserInfo.lMessageList, m => m.bMsgBoxHeart);
		Assert.Single(ServerMailbox(App.sUserInfo.strSessionID), s => s.EndsWith(":15"));
	}

	// A message already taken elsewhere: the server's refusal shows the error and the entry stays listed
	[Fact]
	public void AMessageTakenElsewhereShowsTheErrorAndChangesNothing()
	{
		FriendTests.BootLoggedIn();
		FriendTests.Post("message/eventcheckreq", "sessionid", App.sUserInfo.strSessionID);
		OpenMailbox();
		Ui.BM_ChangeMode(new GameObject("Button_Togle_Gift_Off"));
		BM_cMessageItem cGift = Item(Ui.cItemGridGift, 0);
		FriendTests.Post("message/takemessageitem", "sessionid", App.sUserInfo.strSessionID, "messageuid", cGift.lMsgID.ToString());
		int iSpring = App.sUserInfo.iSpring;

		Ui.BM_NetRecieveMsg(cGift, false);
		Settle();
		Assert.True(App.bOpenMsgBox);
		Assert.Equal(iSpring, App.sUserInfo.iSpring);
		Assert.Single(App.sUserInfo.lMessageList);
	}
}

using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

// Hearts come back on the recovery timer (the game counts it on the device clock), the heart
// box, and hearts bought in the shop.
public class HeartTests
{
	static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }

	// Booted, no free-heart event running (the server's event hours follow the clock), and iSpent
	// red hearts spent as a stage start spends them
	static void BootAndSpend(int iSpent)
	{
		GameFixture.Boot();
		ShopTests.CloseStrayPopups();
		Assert.True(GameFixture.RunUntil(() => App.m_sEventData.lServerEventTime != 0, 1500));
		App.m_sEventData.iIsActiveCurEvent = 0;
		for (int i = 0; i < iSpent; i++) Assert.True(App.BM_SetUserRedHeart(false));
		GameFixture.Frames(1);
	}

	[Fact]
	public void ASpentHeartComesBackAfterThirtyMinutes()
	{
		BootAndSpend(1);
		Assert.Equal(4, App.sUserInfo.iRedHeart);
		// the heart was spent 30 minutes and a second ago
		App.dtScheduledOneLifeRed = App.dtScheduledOneLifeRed.AddSeconds(-1801);
		GameFixture.Frames(1);
		Assert.Equal(5, App.sUserInfo.iRedHeart);
		Assert.Equal(TimeSpan.Zero, App.spLeftRecoverRed);
	}

	// Seconds since the last recovery point, hearts spent -> hearts held and the time to the next one
	[Theory]
	[InlineData(1790, 2, 3, 10)]       // not yet: the timer shows what is left
	[InlineData(1810, 2, 4, 1790)]     // one heart; the 10 s past the point count toward the next
	[InlineData(3700, 3, 4, 1700)]     // two hearts at once, the remainder carried
	[InlineData(9000, 2, 5, 0)]        // five intervals over two spent: capped at five
	public void TheRecoveryTimerGivesOneHeartPerIntervalUpToFive(int iAgo, int iSpent, int iHearts, int iLeft)
	{
		BootAndSpend(iSpent);
		App.dtScheduledOneLifeRed = DateTime.Now.AddSeconds(-iAgo);
		GameFixture.Frames(1);
		Assert.Equal(iHearts, App.sUserInfo.iRedHeart);
		GameFixture.Frames(1);
		Assert.InRange(App.spLeftRecoverRed.TotalSeconds, iLeft - 2, iLeft);
	}

	// The heart box that a stage start with no hearts opens: it counts down to the next heart and
	// sends the player to the shop's heart tab
	[Fact]
	public void TheHeartBoxShowsTheTimerAndLeadsToTheHeartShop()
	{
		BootAndSpend(5);
		App.dtScheduledOneLifeRed = DateTime.Now.AddSeconds(-(1800 - 125));
		MonoSingleton<BM_cUIController>.Instance.OpenBuyHeartPopup();
		BM_cHeartBuyBox cBox = MonoSingleton<BM_cUIController>.Instance.cHeartBuyBox;
		GameFixture.Frames(30);
		Assert.True(App.bOpenHeartBuyBox);
		Assert.Equal("02:04", cBox.lbHeartTimer.text);

		cBox.BtnResultAction(new GameObject("Button_ToShop"));
		GameFixture.Frames(10);
		Assert.False(App.bOpenHeartBuyBox);
		Assert.True(cBox == null);
		Assert.True(App.cShopUIObject.gameObject.activeSelf);
		Assert.Equal(3, App.cShopUIObject.iToggledValue);
	}

	// Five hearts for gems, through the server: the shop price is taken and they come as bonus hearts;
	// with bonus hearts left the shop refuses another pack
	[Fact]
	public void BuyingHeartsTakesTheirPriceAndAddsFiveBonusHearts()
	{
		BootAndSpend(1);
		int iGem = App.sUserInfo.iGem;
		ShopTests.OpenShop(3).BM_BTN_BUY(0, 3);
		ShopTests.Confirm(114);
		Assert.Equal(iGem - App.m_asShopData[14].iGemCount, App.sUserInfo.iGem);
		Assert.Equal(5, App.sUserInfo.iRedBonusHeart);
		Assert.Equal(4, App.sUserInfo.iRedHeart);
		ShopTests.MsgBox(202).ClickCheck();

		GameFixture.Frames(70);
		App.cShopUIObject.BM_BTN_BUY(0, 3);
		GameFixture.Frames(2);
		Assert.NotNull(ShopTests.MsgBox(118));
		Assert.Null(ShopTests.MsgBox(114));
		Assert.Equal(iGem - App.m_asShopData[14].iGemCount, App.sUserInfo.iGem);
	}

	// No heart pack is sold during the free-heart event nor while unlimited hearts last
	[Theory]
	[InlineData(true, false)]
	[InlineData(false, true)]
	public void HeartPacksAreNotSoldWhileHeartsAreFree(bool bEvent, bool bUnlimited)
	{
		BootAndSpend(1);
		// an event hour with an hour to go, as the server's event reply sets it
		App.m_sEventData.iIsActiveCurEvent = bEvent ? 1 : 0;
		App.m_sEventData.dtCurEventDateTime = DateTime.Now;
		App.m_sEventData.dLeftEventSec = 3600;
		App.sUserInfo.bTimeLimitHeart = bUnlimited;
		int iGem = App.sUserInfo.iGem;
		ShopTests.OpenShop(3).BM_BTN_BUY(0, 3);
		GameFixture.Frames(30);
		Assert.Null(ShopTests.MsgBox(114));
		Assert.Equal(bEvent, Object.FindObjectsOfType<BM_cMessageBox>().Any(b => b.lbMsg.text.Contains("이벤트")));
		Assert.Equal(bUnlimited, ShopTests.MsgBox(120) != null);
		Assert.Equal(iGem, App.sUserInfo.iGem);
		Assert.Equal(0, App.sUserInfo.iRedBonusHeart);
	}

	// Unlimited hearts: hearts aren't spent while they last; when the shop table's minutes are over
	// both kinds of hearts are full again
	[Fact]
	public void UnlimitedHeartsLastTheirMinutesThenRefillTheHearts()
	{
		BootAndSpend(2);
		int iGem = App.sUserInfo.iGem;
		ShopTests.OpenShop(3).BM_BTN_BUY(2, 3);
		ShopTests.Confirm(116);
		Assert.Equal(iGem - App.m_asShopData[16].iGemCount, App.sUserInfo.iGem);
		Assert.True(App.sUserInfo.bTimeLimitHeart);
		Assert.True(App.BM_SetUserRedHeart(false));
		Assert.Equal(3, App.sUserInfo.iRedHeart);

		App.dtScheduledOneLifeRed = DateTime.Now.AddMinutes(-App.m_asShopData[BM_cAppController.MAX_THEMA].iItemValue).AddSeconds(5);
		GameFixture.Frames(1);
		Assert.True(App.sUserInfo.bTimeLimitHeart);
		App.dtScheduledOneLifeRed = App.dtScheduledOneLifeRed.AddSeconds(-10);
		GameFixture.Frames(1);
		Assert.False(App.sUserInfo.bTimeLimitHeart);
		Assert.Equal(5, App.sUserInfo.iRedHeart);
		Assert.Equal(5, App.sUserInfo.iBlueHeart);
	}

	// The box's ad refill: with no refill left today the box closes with a message; with one left
	// no ad can be shown, so no heart comes, the player is told, and the box takes another choice
	[Theory]
	[InlineData(0, 285, false)]
	[InlineData(1, 286, true)]
	public void TheHeartBoxAdRefillGivesNoHeartWithoutAnAd(int iAdsLeft, int iMsg, bool bBoxStays)
	{
		BootAndSpend(5);
		App.sUserInfo.iAdvCount4 = iAdsLeft;
		MonoSingleton<BM_cUIController>.Instance.OpenBuyHeartPopup();
		BM_cHeartBuyBox cBox = MonoSingleton<BM_cUIController>.Instance.cHeartBuyBox;
		GameFixture.Frames(2);
		cBox.BtnResultAction(new GameObject("Button_ToHeart"));
		Assert.True(GameFixture.RunUntil(() => ShopTests.MsgBox(iMsg) != null, 1500));
		GameFixture.Frames(30);
		Assert.Equal(0, App.sUserInfo.iRedHeart);
		Assert.Equal(0, App.sUserInfo.iRedBonusHeart);
		Assert.Equal(bBoxStays, cBox != null && !cBox.bClicked);
	}

	// The box's friends button opens the friend list, where hearts are asked for and sent
	[Fact]
	public void TheHeartBoxFriendsButtonOpensTheFriendList()
	{
		BootAndSpend(5);
		MonoSingleton<BM_cUIController>.Instance.OpenBuyHeartPopup();
		BM_cHeartBuyBox cBox = MonoSingleton<BM_cUIController>.Instance.cHeartBuyBox;
		GameFixture.Frames(2);
		cBox.BtnResultAction(new GameObject("Button_ToFriend"));
		GameFixture.Frames(5);
		Assert.True(cBox == null);
		Assert.False(App.bOpenHeartBuyBox);
		Assert.Equal(BM_eWindowMode.eFRIEND, MonoSingleton<BM_cUIController>.Instance.eCurrentMode);
		Assert.True(MonoSingleton<BM_cUIController>.Instance.cFriendUI.gameObject.activeSelf);
	}
}

using System.Linq;
using UnityEngine;
using Xunit;

// The character draw (gacha) in the shop, and the ad roulette.
public class GachaTests
{
	static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }

	// A gem draw: the server takes the shop's price, the drawn character lands in the bag and the draw
	// popup shows it
	[Fact]
	public void AGemDrawTakesThePriceAndPutsTheDrawnCharacterInTheBag()
	{
		GameFixture.Boot();
		int iGem = App.sUserInfo.iGem;
		int iBag = App.sUserInfo.lCharBag.Count;
		BM_cShopUI cShop = ShopTests.OpenShop(0);
		cShop.BM_BTN_BUY(2, 0);
		ShopTests.Confirm(107);
		GameFixture.Frames(30);
		Assert.Equal(iGem - App.m_asShopData[1].iGemCount, App.sUserInfo.iGem);
		Assert.Equal(iBag + 1, App.sUserInfo.lCharBag.Count);
		BM_cGachaPopupBox cPopup = cShop.goGachaObj;
		Assert.NotNull(cPopup);
		Assert.Equal(App.sUserInfo.lCharBag.Last().charIndex, cPopup.m_iGachaIndex);

		// the reel spins, then the result is shown until the popup is closed
		Assert.True(GameFixture.RunUntil(() => cPopup.bEndGachaView, 1500));
		Assert.True(cPopup.goResultView.activeSelf);
		cPopup.BTN_CloseGacha();
		GameFixture.Frames(2);
		Assert.True(cPopup == null);
	}

	// A spring draw, then the popup's draw-again button: each takes the spring price
	[Fact]
	public void ASpringDrawAndItsRedrawEachTakeTheSpringPrice()
	{
		GameFixture.Boot();
		// a new player has no spring: a pack of 330 is bought with the starting gems
		ShopTests.OpenShop(1).BM_BTN_BUY(1, 1);
		ShopTests.Confirm(100);
		ShopTests.MsgBox(202).ClickCheck();
		GameFixture.Frames(70);     // past the shop's two-second tap lock
		int iBag = App.sUserInfo.lCharBag.Count;
		BM_cShopUI cShop = ShopTests.OpenShop(0);
		cShop.BM_BTN_BUY(0, 0);
		ShopTests.Confirm(106);
		Assert.True(cShop.bGachaNormal);
		int iSpring = App.sUserInfo.iSpring;
		BM_cGachaPopupBox cPopup = cShop.goGachaObj;

		cPopup.BTN_GachaRevival();
		Assert.True(GameFixture.RunUntil(() => App.sUserInfo.lCharBag.Count == iBag + 2, 1500));
		Assert.Equal(iSpring - App.m_asShopData[0].iSpringCount, App.sUserInfo.iSpring);
		Assert.Same(cPopup, cShop.goGachaObj);
		Assert.Equal(App.sUserInfo.lCharBag.Last().charIndex, cPopup.m_iGachaIndex);
	}

	// Drawing again with gems when the gems are gone: refused, the shop's gem tab is offered and
	// nothing is taken or given
	[Fact]
	public void AGemRedrawWithoutEnoughGemsIsRefused()
	{
		GameFixture.Boot();
		BM_cShopUI cShop = ShopTests.OpenShop(0);
		cShop.BM_BTN_BUY(2, 0);
		ShopTests.Confirm(107);
		int iGem = App.sUserInfo.iGem, iBag = App.sUserInfo.lCharBag.Count;
		Assert.True(iGem < App.m_asShopData[1].iGemCount);

		cShop.goGachaObj.BTN_GachaRevival();
		Assert.True(GameFixture.RunUntil(() => ShopTests.MsgBox(134) != null, 1500));
		GameFixture.Frames(10);
		Assert.Equal(iGem, App.sUserInfo.iGem);
		Assert.Equal(iBag, App.sUserInfo.lCharBag.Count);
	}

	// The roulette (made at login from the server's table) opens from its button
	static void OpenRoulette()
	{
		GameFixture.Boot();
		ShopTests.CloseStrayPopups();
		MonoSingleton<BM_cUIController>.Instance.ShowVungleAdLobby();
		Assert.True(GameFixture.RunUntil(() => App.sUserInfo.iAdvCount2 > 0 && App.cRoulet != null && App.cRoulet.gameObject.activeSelf, 1500));
	}

	// The roulette's prize is paid by watching an ad; no ad can be shown, so the player is told, no
	// prize is asked for and the wheel can be tried again
	[Fact]
	public void TheRouletteWithoutAnAdGivesNoPrize()
	{
		OpenRoulette();
		int iAds = App.sUserInfo.iAdvCount2, iGem = App.sUserInfo.iGem;

		App.cRoulet.OpenAd();
		Assert.True(GameFixture.RunUntil(() => ShopTests.MsgBox(286) != null, 1500));
		GameFixture.Frames(30);
		Assert.False(App.cRoulet.bRequested);
		Assert.True(App.cRoulet.bEnableAd);
		Assert.Equal(iAds, App.sUserInfo.iAdvCount2);
		Assert.Equal(iGem, App.sUserInfo.iGem);
	}

	// Once an ad is watched the wheel stops on the slot that the server drew, and the prize comes
	// by mail: the mailbox count goes up, the account is untouched and the mailbox holds that slot's prize
	[Fact]
	public void TheRouletteStopsOnTheServersSlotAndMailsItsPrize()
	{
		OpenRoulette();
		int iMail = App.sUserInfo.iTakeMessageCnt, iGem = App.sUserInfo.iGem, iSpring = App.sUserInfo.iSpring;

		// the request that the roulette sends when the ad ends (the stand-in shows none)
		MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eITEM_REWARD_ADV_ADDITEM_REQ, 2);
		Assert.True(GameFixture.RunUntil(() => ShopTests.MsgBox(248) != null && App.sUserInfo.iTakeMessageCnt == iMail + 1, 1500));
		Assert.Equal(new[] { iGem, iSpring }, new[] { App.sUserInfo.iGem, App.sUserInfo.iSpring });
		// slot k (from 0) stops in the 40 degrees from 40 + 60k
		float fAngle = (App.cRoulet.goBoardCenter.transform.localEulerAngles.z + 320f) % 360f;
		int k = (int)fAngle / 60;
		Assert.InRange(fAngle - 60 * k, 0f, 40f);
		ShopTests.MsgBox(248).ClickCheck();
		MailboxTests.OpenMailbox();
		Assert.Equal(App.asAdvDataInfo[k].iAdvItemIndex, App.sUserInfo.lMessageList[0].iMsgBoxItemIndex);
		Assert.Equal(App.asAdvDataInfo[k].iAdvItemCount, App.sUserInfo.lMessageList[0].iMsgBoxItemcount);
	}
}

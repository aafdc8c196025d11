using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

// The shop window's purchases with gems (through the server) and with real money (billing).
public class ShopTests
{
	static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }

	// The shop opened as the lobby's shop button does, on the tab given
	internal static BM_cShopUI OpenShop(int iTab)
	{
		CloseStrayPopups();
		App.OpenShop(iTab);
		GameFixture.Frames(5);
		return App.cShopUIObject;
	}

	// The scene stand-in fills the script fields that the real scene leaves empty until a popup is
	// made (the map UI's heart box, the controller's item box) with live boxes: the heart box is
	// closed with its own close button, the item box removed.
	internal static void CloseStrayPopups()
	{
		BM_cHeartBuyBox cBox = MonoSingleton<BM_cUIController>.Instance.cHeartBuyBox;
		if (App.cItemBuyBox != null) Object.Destroy(App.cItemBuyBox.gameObject);
		if (cBox != null && App.bOpenHeartBuyBox) cBox.BtnResultAction(new GameObject("Button_Close"));
		GameFixture.Frames(2);
	}

	internal static BM_cMessageBox MsgBox(int iMsgIndex)
	{
		return Object.FindObjectsOfType<BM_cMessageBox>().LastOrDefault(b => b.iMsgIndex == iMsgIndex);
	}

	// Answers yes on the confirm box and waits for the server's reply to be applied
	internal static void Confirm(int iMsgIndex)
	{
		BM_cMessageBox cBox = MsgBox(iMsgIndex);
		Assert.NotNull(cBox);
		cBox.ClickYes();
		GameFixture.Frames(2);
		Assert.True(GameFixture.RunUntil(() => !MonoSingleton<BM_cNetwork>.Instance.bWaitResponse && MonoSingleton<BM_cNetwork>.Instance.queueNetwork.Count == 0, 1500));
		GameFixture.Frames(5);
	}

	[Fact]
	public void BuyingASpringPackWithGemsChargesTheShopPriceAndAddsItsSprings()
	{
		GameFixture.Boot();
		BM_sShopData sPack = App.m_asShopData[2];
		int iGem = App.sUserInfo.iGem;
		OpenShop(1).BM_BTN_BUY(0, 1);
		Confirm(99);
		Assert.Equal(iGem - sPack.iGemCount, App.sUserInfo.iGem);
		int iSpring = App.sUserInfo.iSpring;
		MsgBox(202).ClickCheck();

		GameFixture.Frames(70);     // past the shop's two-second tap lock
		App.cShopUIObject.BM_BTN_BUY(0, 1);
		Confirm(99);
		Assert.Equal(iGem - 2 * sPack.iGemCount, App.sUserInfo.iGem);
		Assert.Equal(iSpring + sPack.iTotAmount, App.sUserInfo.iSpring);
	}

	[Fact]
	public void NotEnoughGemsForASpringPackIsRefusedAndNothingChanges()
	{
		GameFixture.Boot();
		int iGem = App.sUserInfo.iGem, iSpring = App.sUserInfo.iSpring;
		Assert.True(App.m_asShopData[7].iGemCount > iGem);
		OpenShop(1).BM_BTN_BUY(5, 1);
		Confirm(104);
		Assert.NotNull(MsgBox(134));
		Assert.Equal(iGem, App.sUserInfo.iGem);
		Assert.Equal(iSpring, App.sUserInfo.iSpring);
	}

	// Billing answers unpaid: the store's failure closes the wait box and no gems come
	[Fact]
	public void BuyingGemsWithMoneyEndsUnpaidAndLeavesTheGems()
	{
		GameFixture.Boot();
		int iGem = App.sUserInfo.iGem;
		OpenShop(2).BM_BTN_BUY(0, 2);
		Assert.True(App.goSysPopup.activeSelf);
		GameFixture.Frames(30);
		Assert.False(App.goSysPopup.activeSelf);
		Assert.Equal(iGem, App.sUserInfo.iGem);
		Assert.Null(MsgBox(202));
	}

	// A paid purchase (the test's own store completion) is checked by the server, which credits the
	// pack's gems once; the same receipt again is refused
	[Fact]
	public void APaidReceiptCreditsThePackOnceAndAReplayIsRefused()
	{
		GameFixture.Boot();
		CloseStrayPopups();
		int iGem = App.sUserInfo.iGem;
		GoogleIAB.TestCompletePurchase(MonoSingleton<IAPBilling>.Instance.SKUS[1], "order-1");
		Assert.True(GameFixture.RunUntil(() => MsgBox(202) != null, 1500));
		Assert.Equal(iGem + App.m_asShopData[9].iTotAmount, App.sUserInfo.iGem);
		MsgBox(202).ClickCheck();

		GoogleIAB.TestCompletePurchase(MonoSingleton<IAPBilling>.Instance.SKUS[1], "order-1");
		Assert.True(GameFixture.RunUntil(() => MsgBox(77) != null, 1500));
		Assert.Equal(iGem + App.m_asShopData[9].iTotAmount, App.sUserInfo.iGem);
	}

	// An item box purchase (the bag's second character slot) is answered by the store item reply:
	// the slot opens, the price is taken and the box closes
	[Fact]
	public void BuyingACharacterSlotInTheItemBoxOpensTheSlotForItsPrice()
	{
		GameFixture.Boot();
		CloseStrayPopups();
		int iGem = App.sUserInfo.iGem;
		MonoSingleton<BM_cCharacter>.Instance.BM_BuyCharSlot(App.sUserInfo.iOpenCharSlotCnt);
		BM_cItemBuyBox cBox = App.cItemBuyBox;
		cBox.BtnBuyItem();
		Assert.True(GameFixture.RunUntil(() => MsgBox(202) != null, 1500));
		Assert.Equal(1, App.sUserInfo.iOpenCharSlotCnt);
		Assert.Equal(iGem - App.m_asShopData[25].iGemCount, App.sUserInfo.iGem);
		Assert.Null(App.cItemBuyBox);
	}
}

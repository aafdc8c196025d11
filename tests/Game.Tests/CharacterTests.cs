// Job 6, characters: the bag and team slots, the info window, evolution through the server,
// collection rewards.
using Prime31;
using UnityEngine;
using Xunit;

public class CharacterTests
{
	// A booted game on the map: a new player's main character (rank 3) and spring (none), as the
	// server's new account holds them
	static BM_cAppController Booted()
	{
		GameFixture.Boot();
		Assert.True(GameFixture.RunUntil(() => !MonoSingleton<BM_cNetwork>.Instance.bWaitResponse, 600));
		BM_cAppController cApp = MonoSingleton<BM_cAppController>.Instance;
		GameFixture.Frames(10);
		return cApp;
	}

	static BM_cEvolutionCharBox OpenEvolution(int iBagIndex)
	{
		MonoSingleton<BM_cCharacter>.Instance.BM_OpenPopupRevolution(iBagIndex);
		GameFixture.Frames(5);
		return Object.FindObjectOfType<BM_cEvolutionCharBox>();
	}

	[Fact]
	public void EvolvingTheMainCharacterRaisesItsRankAndSpendsSpring()
	{
		BM_cAppController cApp = Booted();
		// the spring is bought as a player would: gems paid for in the store, then a pack of 1300 springs
		ShopTests.CloseStrayPopups();
		GoogleIAB.TestCompletePurchase(MonoSingleton<IAPBilling>.Instance.SKUS[2], "order-1");
		Assert.True(GameFixture.RunUntil(() => ShopTests.MsgBox(202) != null, 1500));
		ShopTests.MsgBox(202).ClickCheck();
		ShopTests.OpenShop(1).BM_BTN_BUY(3, 1);
		ShopTests.Confirm(102);
		ShopTests.MsgBox(202).ClickCheck();
		GameFixture.Frames(30);
		Assert.Equal(1300, cApp.sUserInfo.iSpring);
		BM_cEvolutionCharBox cBox = OpenEvolution(0);
		Assert.Equal("3", cBox.lbCurStar.text);
		Assert.Equal("1050", cBox.lbRevolCost.text);

		cBox.BTN_StartRevolution();
		GameFixture.Frames(200);

		Assert.Equal(3, cApp.sUserInfo.lCharBag[0].charIndex);
		Assert.Equal(4, cApp.sUserInfo.iChar0Star);
		Assert.Equal(250, cApp.sUserInfo.iSpring);
	}

	[Fact]
	public void EvolvingWithoutEnoughSpringOffersTheShopAndKeepsTheRank()
	{
		BM_cAppController cApp = Booted();
		cApp.BM_SetUserSpring(139);
		BM_cEvolutionCharBox cBox = OpenEvolution(0);

		cBox.BTN_StartRevolution();
		GameFixture.Frames(100);

		Assert.Equal(2, cApp.sUserInfo.lCharBag[0].charIndex);
		Assert.Equal(3, cApp.sUserInfo.iChar0Star);
		Assert.Equal(139, cApp.sUserInfo.iSpring);
		Assert.Equal(138, LastMessage(cApp));
	}

	static int LastMessage(BM_cAppController cApp)
	{
		return cApp.lMsgBox.Count == 0 ? -1 : cApp.lMsgBox[cApp.lMsgBox.Count - 1].GetComponent<BM_cMessageBox>().iMsgIndex;
	}

	[Fact]
	public void ACollectionRewardIsGivenOnceAndMarkedOnItsRow()
	{
		BM_cAppController cApp = Booted();
		// The bag window's collection button asks for the collection and opens its window
		OpenBag().BM_CharCollect();
		GameFixture.Frames(120);
		BM_cCharacterCollectUI cCollect = Object.FindObjectOfType<BM_cCharacterCollectUI>();
		Assert.True(cCollect.gameObject.activeInHierarchy);
		Assert.False(((BM_cItemCollection)cCollect.cItemGrid.m_listData[1]).bGetReward);

		// The claim that a complete row sends
		MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eMESSAGE_REWARD_COLLECTION_REQ, 1);
		GameFixture.Frames(60);

		Assert.True(cApp.m_abCollectRewardCheck[1]);
		Assert.False(cApp.m_abCollectRewardCheck[0]);
		Assert.True(((BM_cItemCollection)cCollect.cItemGrid.m_listData[1]).bGetReward);
		Assert.Equal(162, LastMessage(cApp));

		// A second claim is refused by the server as already given
		MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eMESSAGE_REWARD_COLLECTION_REQ, 1);
		GameFixture.Frames(60);
		Assert.Equal(170, LastMessage(cApp));
		Assert.True(cApp.m_abCollectRewardCheck[1]);
	}

	// The bag window opened with its button; its list's card prefab is as the scene sets it
	static BM_cCharacterUI OpenBag()
	{
		BM_cUIController cUI = MonoSingleton<BM_cUIController>.Instance;
		GameObject goCard = Resources.Load<GameObject>("Prefab/CharIcon");
		goCard.AddComponent<BM_cReUseCharIcon>();
		cUI.cCharacterUI.cItemGrid.m_ScrollViewPrefab = goCard;
		// The modal background's fade plays out before the press
		cUI.goModalBG.GetComponent<TweenAlpha>();
		GameFixture.Frames(40);
		BM_cCharacterWndOpenButton cButton = new GameObject("Button_Character").AddComponent<BM_cCharacterWndOpenButton>();
		cButton.cConnectedUI = cUI.cCharacterUI;
		cButton.OnClick();
		GameFixture.Frames(60);
		Assert.True(cUI.cCharacterUI.gameObject.activeSelf);
		return cUI.cCharacterUI;
	}

	static BM_cReUseCharIcon Card(BM_cCharacterUI cBag, int iBagIndex)
	{
		foreach (UIReuseScrollViewCell c in cBag.cItemGrid.CellListData)
			if (((BM_cReUseCharIcon)c).lBagIndex == iBagIndex) return (BM_cReUseCharIcon)c;
		return null;
	}

	[Fact]
	public void ACardFromTheBagTakesTheOnlyOpenTeamSlot()
	{
		BM_cAppController cApp = Booted();
		MonoSingleton<BM_cCharacter>.Instance.BM_AddCharacter(4, 1);
		BM_cCharacterUI cBag = OpenBag();
		Assert.Equal(2, cBag.cItemGrid.MaxCellList);

		Card(cBag, 1).SendSetDeckIndex();

		Assert.Equal(new long[] { 1, -1, -1 }, System.Array.ConvertAll(cApp.sUserInfo.alCharBagIndex, v => (long)v));
		Assert.True(cApp.sUserInfo.lCharBag[1].bSetDeck);
		Assert.False(cApp.sUserInfo.lCharBag[0].bSetDeck);
	}

	[Fact]
	public void TwoOfTheSameCharacterCannotShareTheTeam()
	{
		BM_cAppController cApp = Booted();
		cApp.sUserInfo.iOpenCharSlotCnt = 1;
		MonoSingleton<BM_cCharacter>.Instance.BM_AddCharacter(4, 1);
		MonoSingleton<BM_cCharacter>.Instance.BM_AddCharacter(4, 2);
		BM_cCharacterUI cBag = OpenBag();
		Card(cBag, 1).SendSetDeckIndex();
		Assert.Equal(1, cApp.sUserInfo.alCharBagIndex[1]);

		Card(cBag, 2).SendSetDeckIndex();

		Assert.Equal(new long[] { 0, 1, -1 }, System.Array.ConvertAll(cApp.sUserInfo.alCharBagIndex, v => (long)v));
		Assert.False(cApp.sUserInfo.lCharBag[2].bSetDeck);
		Assert.Equal(70, LastMessage(cApp));
	}

	[Fact]
	public void TheMainCharacterCannotBeSold()
	{
		BM_cAppController cApp = Booted();
		BM_cCharacterUI cBag = OpenBag();
		BM_cCharacterInfoUI cInfo = MonoSingleton<BM_cUIController>.Instance.CharacterDetailUI;
		// Its modal layer starts hidden, as the scene holds it
		cInfo.goModal.SetActive(false);
		Card(cBag, 0).BM_OpenCharInfo();
		GameFixture.Frames(30);
		Assert.True(cInfo.gameObject.activeSelf);
		Assert.Equal(0, cInfo.iCharBagIndex);

		cInfo.BM_SellCharacter();
		GameFixture.Frames(30);

		Assert.Equal(75, LastMessage(cApp));
		Assert.Single(cApp.sUserInfo.lCharBag);
	}
}

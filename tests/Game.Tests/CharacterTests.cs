// Characters: the bag and team slots, the info window, evolution through the server,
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

	// 1300 springs bought as a player would: gems paid for in the store, then a pack of springs
	static void BuySpring()
	{
		ShopTests.CloseStrayPopups();
		GoogleIAB.TestCompletePurchase(MonoSingleton<IAPBilling>.Instance.SKUS[2], "order-1");
		Assert.True(GameFixture.RunUntil(() => ShopTests.MsgBox(202) != null, 1500));
		ShopTests.MsgBox(202).ClickCheck();
		ShopTests.OpenShop(1).BM_BTN_BUY(3, 1);
		ShopTests.Confirm(102);
		ShopTests.MsgBox(202).ClickCheck();
		GameFixture.Frames(30);
		Assert.Equal(1300, MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSpring);
	}

	// A spring draw from the shop's draw tab, past the shop's two-second tap lock; its popup
	static BM_cGachaPopupBox DrawWithSpring()
	{
		GameFixture.Frames(70);
		BM_cShopUI cShop = ShopTests.OpenShop(0);
		cShop.BM_BTN_BUY(0, 0);
		ShopTests.Confirm(106);
		return cShop.goGachaObj;
	}

	[Fact]
	public void EvolvingTheMainCharacterRaisesItsRankAndSpendsSpring()
	{
		BM_cAppController cApp = Booted();
		BuySpring();
		BM_cEvolutionCharBox cBox = OpenEvolution(0);
		Assert.Equal("3", cBox.lbCurStar.text);
		Assert.Equal("1050", cBox.lbRevolCost.text);

		cBox.BTN_StartRevolution();
		GameFixture.Frames(200);

		Assert.Equal(3, cApp.sUserInfo.lCharBag[0].charIndex);
		Assert.Equal(4, cApp.sUserInfo.iChar0Star);
		Assert.Equal(250, cApp.sUserInfo.iSpring);
	}

	// A drawn character is one that the character table holds: its evolution opens with its rank
	// and evolves it
	[Fact]
	public void ADrawnCharacterEvolves()
	{
		BM_cAppController cApp = Booted();
		BuySpring();
		BM_cGachaPopupBox cPopup = DrawWithSpring();
		Assert.True(GameFixture.RunUntil(() => cPopup.bEndGachaView, 1500));
		cPopup.BTN_CloseGacha();
		GameFixture.Frames(10);
		int iBag = cApp.sUserInfo.lCharBag.Count - 1, iDrawn = cApp.sUserInfo.lCharBag[iBag].charIndex;
		BM_cEvolutionCharBox cBox = OpenEvolution(iBag);
		Assert.Equal((iDrawn % 5 + 1).ToString(), cBox.lbCurStar.text);

		cBox.BTN_StartRevolution();
		GameFixture.Frames(200);
		Assert.Equal(iDrawn + 1, cApp.sUserInfo.lCharBag[iBag].charIndex);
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

	// The claim that a complete collection row sends (the row's index), and its answer
	static void ClaimCollection(int iRow)
	{
		MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eMESSAGE_REWARD_COLLECTION_REQ, iRow);
		GameFixture.Frames(60);
	}

	// A collection row's reward (data/char_collection row 2: characters 5, 10 and 15; 5 springs) is
	// refused until those characters are held, then mailed once and marked on its row
	[Fact]
	public void ACollectionRowGivesItsOwnRewardOnceItsCharactersAreHeld()
	{
		BM_cAppController cApp = Booted();
		BM_cCharacterCollectUI cCollect = OpenCollection();
		ClaimCollection(2);
		Assert.Equal(163, LastMessage(cApp));
		Assert.False(cApp.m_abCollectRewardCheck[2]);
		ShopTests.MsgBox(163).ClickCheck();

		// spring draws until the row's characters are held (each draw asks the collection again)
		BuySpring();
		BM_cGachaPopupBox cPopup = DrawWithSpring();
		while (!(cApp.m_abCollectCharInfo[5] && cApp.m_abCollectCharInfo[10] && cApp.m_abCollectCharInfo[15]) && cApp.sUserInfo.iSpring >= 100)
		{
			int iBag = cApp.sUserInfo.lCharBag.Count;
			cPopup.BTN_GachaRevival();
			Assert.True(GameFixture.RunUntil(() => cApp.sUserInfo.lCharBag.Count > iBag, 600));
		}
		Assert.False(((BM_cItemCollection)cCollect.cItemGrid.m_listData[2]).bGetReward);

		ClaimCollection(2);
		Assert.Equal(162, LastMessage(cApp));
		Assert.True(cApp.m_abCollectRewardCheck[2]);
		Assert.True(((BM_cItemCollection)cCollect.cItemGrid.m_listData[2]).bGetReward);
		Assert.Contains("3 5", FriendTests.Mail(cApp.sUserInfo.strSessionID));

		// A second claim is refused by the server as already given
		ClaimCollection(2);
		Assert.Equal(170, LastMessage(cApp));
	}

	// The bag window's collection button asks for the collection and opens its window, whose
	// list's row prefab is as the prefab sets it
	static BM_cCharacterCollectUI OpenCollection()
	{
		BM_cCharacterCollectUI cCollect = MonoSingleton<BM_cAppController>.Instance.cCollectionUIObject;
		cCollect.cItemGrid.m_ScrollViewPrefab = Resources.Load<BM_cReuseCharCollectItem>("Prefab/CollectionCell").gameObject;
		OpenBag().BM_CharCollect();
		GameFixture.Frames(120);
		return cCollect;
	}

	// A tap on a collection row whose set isn't complete (none is, for a new player) opens the
	// character info from the first row only
	[Fact]
	public void OnlyTheFirstIncompleteCollectionRowOpensTheCharacterInfo()
	{
		Booted();
		BM_cCharacterInfoUI cInfo = MonoSingleton<BM_cUIController>.Instance.CharacterDetailUI;
		cInfo.goModal.SetActive(false);
		UIReuseScrollViewCell[] acRows = OpenCollection().cItemGrid.CellListData;

		((BM_cReuseCharCollectItem)acRows[1]).SendRecieveCollection();
		GameFixture.Frames(30);
		Assert.False(cInfo.gameObject.activeSelf);

		((BM_cReuseCharCollectItem)acRows[0]).SendRecieveCollection();
		GameFixture.Frames(30);
		Assert.True(cInfo.gameObject.activeSelf);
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

		Assert.Equal(new long[] { 1, -1, -1 }, cApp.sUserInfo.alCharBagIndex);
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

		Assert.Equal(new long[] { 0, 1, -1 }, cApp.sUserInfo.alCharBagIndex);
		Assert.False(cApp.sUserInfo.lCharBag[2].bSetDeck);
		Assert.Equal(70, LastMessage(cApp));
	}

	// A card waiting for a slot, in a list sorted by rank, goes into a team slot opened since
	[Fact]
	public void AWaitingCardInARankSortedListTakesANewlyOpenedSlot()
	{
		BM_cAppController cApp = Booted();
		cApp.sUserInfo.iOpenCharSlotCnt = 1;
		MonoSingleton<BM_cCharacter>.Instance.BM_AddCharacter(4, 1);
		MonoSingleton<BM_cCharacter>.Instance.BM_AddCharacter(6, 1);
		BM_cCharacterUI cBag = OpenBag();
		cBag.CreateByBag(BM_eSortType.eRANKH, true);
		Card(cBag, 1).SendSetDeckIndex();
		Card(cBag, 2).SendSetDeckIndex();
		Assert.Equal(2, cBag.iWaitCharSetIndex);

		// the third slot bought
		cApp.sUserInfo.iOpenCharSlotCnt = 2;
		cBag.BM_ChangeBagChar(2);

		Assert.Equal(new long[] { 0, 1, 2 }, cApp.sUserInfo.alCharBagIndex);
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

	// The bag read from the server marks every team member, so a drawn character in the team's
	// second slot can't be sold
	[Fact]
	public void ATeamMemberPastTheFirstSlotCannotBeSoldAfterTheBagIsRead()
	{
		BM_cAppController cApp = Booted();
		BuySpring();
		BM_cGachaPopupBox cPopup = DrawWithSpring();
		Assert.True(GameFixture.RunUntil(() => cPopup.bEndGachaView, 1500));
		cPopup.BTN_CloseGacha();
		GameFixture.Frames(10);
		cApp.sUserInfo.alCharBagIndex[0] = 0;
		cApp.sUserInfo.alCharBagIndex[1] = 1;

		MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eSHOP_CHARACTERBAG_REQ);
		Assert.True(GameFixture.RunUntil(() => MonoSingleton<BM_cNetwork>.Instance.queueNetwork.Count == 0 && !MonoSingleton<BM_cNetwork>.Instance.bWaitResponse, 600));
		BM_cCharacterInfoUI cInfo = MonoSingleton<BM_cUIController>.Instance.CharacterDetailUI;
		cInfo.iCharBagIndex = 1;
		cInfo.BM_SellCharacter();
		GameFixture.Frames(30);

		Assert.Equal(74, LastMessage(cApp));
	}
}

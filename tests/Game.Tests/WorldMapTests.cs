// The world map: stage buttons by progress, the stage window with its recommended team,
// starting a stage and coming back from one, the gate to the inner area, the minimap and camera.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WorldMapTests
{
	// The first theme's prefab as its scene file holds it: in each area a camera, scenery, the
	// character pack (third child), the area's ends and a bottle per stage with its cover, body,
	// tag and stars; the main area's gate into the inner area and the inner area's way out
	internal static void WriteThemePrefab(int[] aiMain, int[] aiInner = null)
	{
		Transform trThema = Resources.Load<GameObject>("ThemaScene/Thema_0003").transform;
		Transform trMain = trThema.Find("MainThema"), trInner = trThema.Find("InnerThema");
		Area(trMain, "Book_Start", aiMain, "Book_End");
		if (aiInner == null) return;
		Area(trInner, "In_Start", aiInner, "In_End");
		trMain.Find("SwitchThema").gameObject.AddComponent<BM_cInnerThema>();
		trInner.Find("SwitchThemaExit").gameObject.AddComponent<BM_cInnerThema>().eThmType = BM_cInnerThema._eSwitchThemaType.eINNEROUTER;
	}

	static void Area(Transform trArea, string strStart, int[] aiStages, string strEnd)
	{
		foreach (string strName in new[] { "Main Camera", "ThemaObject", "WorldMapCharacter", strStart }) trArea.Find(strName);
		foreach (int i in aiStages)
		{
			Transform trStage = trArea.Find("Stage_" + i);
			trStage.localPosition = new Vector3(i * 300f, 0f, 0f);
			for (int s = 0; s < 3; s++) trStage.Find("StarCounter/Star" + s);
			BM_cStageSelector cSel = trStage.gameObject.AddComponent<BM_cStageSelector>();
			Object.DestroyImmediate(cSel.cConnectedUI.transform.parent.gameObject);	// it finds the scene's stage window itself
			cSel.eActivateState = BM_eWindowMode.eSTAGEVIEW;
			cSel.sprClearCover = Resources.Load<Sprite>("Cover_Clear");
			cSel.sprNonClearCover = Resources.Load<Sprite>("Cover_NonClear");
			cSel.sprCoverBoss = Resources.Load<Sprite>("Cover_Boss");
		}
		trArea.Find(strEnd).localPosition = new Vector3((aiStages[aiStages.Length - 1] + 1) * 300f, 0f, 0f);
	}

	// A booted game with this progress, entering the map again (as from the lobby) so that it is
	// built from the prefab
	static void EnterMap(int iProgress, params int[] aiStars)
	{
		Progress(iProgress, aiStars);
		WriteThemePrefab(new[] { 1, 2, 3, 4 });
		LoadMap();
		GameFixture.Frames(40);
	}

	static BM_cAppController Progress(int iProgress, int[] aiStars)
	{
		GameFixture.Boot();
		Settle();
		BM_cAppController cApp = MonoSingleton<BM_cAppController>.Instance;
		cApp.iProgressStageNum = iProgress;
		for (int i = 0; i < aiStars.Length; i++) cApp.sUserInfo.ArrsStageProgress[i].iGetStar = aiStars[i];
		return cApp;
	}

	internal static void LoadMap()
	{
		BM_cWorldMapController cOld = Object.FindObjectOfType<BM_cWorldMapController>();
		MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eWORLDMAP);
		Assert.True(GameFixture.RunUntil(() => Object.FindObjectOfType<BM_cWorldMapController>() != null && Object.FindObjectOfType<BM_cWorldMapController>() != cOld, 600));
		// The modal background's fade plays out before any press
		MonoSingleton<BM_cUIController>.Instance.goModalBG.GetComponent<TweenAlpha>();
	}

	// Buttons ignore presses while a reply is awaited, as the player's would be
	internal static void Settle()
	{
		Assert.True(GameFixture.RunUntil(() => !MonoSingleton<BM_cNetwork>.Instance.bWaitResponse, 600));
	}

	// The window's start button, outside the server's free-heart hours
	internal static void PressStart(BM_cStageViewUI cView)
	{
		Settle();
		MonoSingleton<BM_cAppController>.Instance.m_sEventData.iIsActiveCurEvent = 0;
		cView.transform.Find("Popup_BG/Popup_BG/Button/Popup_Button_StartGame").GetComponent<BM_cStageInfoStart>().OnClick();
	}

	static BM_cStageSelector Stage(int iStage)
	{
		return GameObject.Find("Stage_" + iStage).GetComponent<BM_cStageSelector>();
	}

	static string Cover(int iStage)
	{
		return Stage(iStage).transform.Find("Cover").GetComponent<SpriteRenderer>().sprite.name;
	}

	static bool Shown(int iStage, string strPath)
	{
		return Stage(iStage).transform.Find(strPath).gameObject.activeSelf;
	}

	// Presses a stage bottle and waits for its window
	internal static BM_cStageViewUI PressStage(int iStage)
	{
		Settle();
		Stage(iStage).OnClick();
		GameFixture.Frames(45);
		return MonoSingleton<BM_cUIController>.Instance.cStageInfoUI;
	}

	[Fact]
	public void StageButtonsFollowTheSavedProgress()
	{
		EnterMap(1, 3, 1);

		Assert.Equal("Cover_Clear", Cover(1));
		Assert.True(Shown(1, "ClearTag"));
		// One star of three on stage 2
		Assert.True(Shown(2, "StarCounter/Star0"));
		Assert.False(Shown(2, "StarCounter/Star1"));
		// Stage 3 is a boss stage (mission 0) not yet beaten: boss cover and its chain, no tag
		Assert.Equal("Cover_Boss", Cover(3));
		Assert.NotNull(Stage(3).transform.Find("Chain"));
		Assert.False(Shown(3, "ClearTag"));
		// The map opens on the newest stage
		Assert.Equal(Stage(3).transform.localPosition.x, MonoSingleton<BM_cWorldMapController>.Instance.cThemaCam.transform.localPosition.x);
	}

	[Fact]
	public void PressingAStageOpensItsWindowWithTheRecommendedTeam()
	{
		EnterMap(1, 3, 1);
		BM_cAppController cApp = MonoSingleton<BM_cAppController>.Instance;
		// Jelly (character 4) matches stage 2's cookies; only the first team slot is open
		MonoSingleton<BM_cCharacter>.Instance.BM_AddCharacter(4, 1);
		int iJelly = cApp.sUserInfo.lCharBag.Count - 1;

		BM_cStageViewUI cView = PressStage(2);

		Assert.True(cView.gameObject.activeSelf);
		Assert.Equal("2", cView.lbStageNum.text);
		Assert.Equal(1, cApp.iSelStageNum);
		Assert.Equal("UI_Icon_Mission_05", cView.cMissionIcon.spriteName);
		Assert.Equal(new long[] { iJelly, -1, -1 }, System.Array.ConvertAll(cApp.sUserInfo.alCharBagIndex, v => (long)v));
		// The team slots: Jelly's rank in the open one, the lock in the closed ones
		Assert.Equal("1", cView.ar_sCharViewUISetting[0].lbCharRank.text);
		Assert.Same(cApp.texSlotLock, cView.ar_sCharViewUISetting[1].texCharacter.mainTexture);
		Assert.Same(cApp.texSlotLock, cView.ar_sCharViewUISetting[2].texCharacter.mainTexture);
	}

	[Fact]
	public void ALockedStageDoesNotOpen()
	{
		// Stage 3 not beaten, so stage 4 stays shut
		EnterMap(1, 3, 1);
		int iSel = MonoSingleton<BM_cAppController>.Instance.iSelStageNum;

		BM_cStageViewUI cView = PressStage(4);

		Assert.False(cView.gameObject.activeSelf);
		Assert.Equal(iSel, MonoSingleton<BM_cAppController>.Instance.iSelStageNum);
	}

	[Fact]
	public void StartingAStageSpendsAHeartAndGoesToThePuzzle()
	{
		EnterMap(1, 3, 1);
		BM_cAppController cApp = MonoSingleton<BM_cAppController>.Instance;
		int iHearts = cApp.sUserInfo.iRedHeart + cApp.sUserInfo.iRedBonusHeart;
		BM_cStageViewUI cView = PressStage(2);

		PressStart(cView);

		Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_InGame", 300));
		Assert.Equal(1, cApp.iSelStageNum);
		Assert.Equal(1, cApp.sUserInfo.ArrsStageProgress[cApp.iSelStageNum].iGetStar);
		Assert.Equal(1, cApp.iSaveBeforePlayStar);
		Assert.Equal(iHearts - 1, cApp.sUserInfo.iRedHeart + cApp.sUserInfo.iRedBonusHeart);
	}

	[Fact]
	public void StartingWithoutHeartsOpensTheHeartBoxAndStays()
	{
		EnterMap(1, 3, 1);
		BM_cAppController cApp = MonoSingleton<BM_cAppController>.Instance;
		BM_cStageViewUI cView = PressStage(2);
		cApp.sUserInfo.iRedHeart = 0;
		cApp.sUserInfo.iRedBonusHeart = 0;

		PressStart(cView);
		GameFixture.Frames(90);

		Assert.Equal("0_World_Map", SceneManager.GetActiveScene().name);
		Assert.True(cApp.bOpenHeartBuyBox);
	}

	// The heart shop looked at over the stage window and closed, a start with no hearts opens the
	// heart box; with a heart back after the box is closed, the same start button starts the stage
	[Fact]
	public void AfterTheHeartBoxTheStartButtonStartsTheStageOnceAHeartIsBack()
	{
		EnterMap(1, 3, 1);
		BM_cAppController cApp = MonoSingleton<BM_cAppController>.Instance;
		BM_cStageViewUI cView = PressStage(2);
		cApp.OpenShop(3);
		GameFixture.Frames(30);
		cApp.cShopUIObject.StartCoroutine(cApp.cShopUIObject.closeWindow());
		GameFixture.Frames(30);
		cApp.sUserInfo.iRedHeart = 0;
		cApp.sUserInfo.iRedBonusHeart = 0;
		PressStart(cView);
		GameFixture.Frames(30);
		MonoSingleton<BM_cUIController>.Instance.cHeartBuyBox.BtnResultAction(new GameObject("Button_Close"));
		GameFixture.Frames(30);
		Assert.False(cApp.bOpenHeartBuyBox);
		Assert.True(cView.gameObject.activeSelf);

		cApp.sUserInfo.iRedHeart = 1;
		PressStart(cView);
		Assert.True(GameFixture.RunUntil(() => SceneManager.GetActiveScene().name == "0_InGame", 300));
	}

	[Fact]
	public void ReturningFromAWonStageShowsItsStarsAndMovesOnToTheNext()
	{
		// Stage 2 just won for the first time with 2 stars: the game's state on its way back
		BM_cAppController cApp = Progress(1, new[] { 3, 2 });
		cApp.iSelStageNum = 1;
		cApp.bClearNewStage = true;
		cApp.bOpenNextStageView = true;
		cApp.iSaveBeforePlayStar = 0;
		MonoSingleton<BM_cSceneController>.Instance.eWorldmapType = BM_cSceneController.eWorldMapSetType.eINGAME;
		WriteThemePrefab(new[] { 1, 2, 3, 4 });
		LoadMap();
		BM_cWorldMapController cMap = MonoSingleton<BM_cWorldMapController>.Instance;
		Assert.Equal(Stage(2).transform.localPosition.x, cMap.cThemaCam.transform.localPosition.x);

		GameFixture.Frames(120);

		Assert.True(Shown(2, "StarCounter/Star0"));
		Assert.True(Shown(2, "StarCounter/Star1"));
		Assert.False(Shown(2, "StarCounter/Star2"));
		Assert.Equal(Stage(3).transform.localPosition.x, cMap.cThemaCam.transform.localPosition.x);
		Assert.False(cApp.bClearNewStage);
		Assert.Equal(BM_cWorldMapController.eCamMoveType.eNO_CAMMOVE, cMap.eCamAutoMoveType);
		// The next stage's window opens by itself
		BM_cStageViewUI cView = MonoSingleton<BM_cUIController>.Instance.cStageInfoUI;
		Assert.True(cView.gameObject.activeSelf);
		Assert.Equal(3, cView.selectStage);
	}

	// Back from stage 2 won again with more stars (1 before, 2 now): the stars' show ends (its
	// wait reads a blank's clip) and the map's camera takes a pointer drag again
	[Fact]
	public void AfterAWonStagesStarsTheMapIsDraggedAgain()
	{
		BM_cAppController cApp = Progress(2, new[] { 3, 2 });
		cApp.iSelStageNum = 1;
		cApp.iSaveBeforePlayStar = 1;
		MonoSingleton<BM_cSceneController>.Instance.eWorldmapType = BM_cSceneController.eWorldMapSetType.eINGAME;
		WriteThemePrefab(new[] { 1, 2, 3, 4 });
		LoadMap();
		GameFixture.Frames(120);
		Assert.True(Shown(2, "StarCounter/Star1"));
		Transform trCam = MonoSingleton<BM_cWorldMapController>.Instance.cThemaCam.transform;
		float fStart = trCam.localPosition.x;
		DragLeft();
		StandIn.Pressed = false;
		Assert.Equal(fStart + 100f, trCam.localPosition.x);
	}

	// Back from the first boss's clear (stage 5), the camera visits the boss's character,
	// then the map's talk (data/worldtalk's row for scene 0 with one boss beaten) shows its two
	// lines, each moved on by a tap, and closes
	[Fact]
	public void ClearingTheFirstBossShowsTheMapsTalk()
	{
		BM_cAppController cApp = Progress(4, new[] { 3, 3, 3, 3, 2 });
		cApp.iSelStageNum = 4;
		cApp.bClearNewStage = true;
		cApp.iSaveBeforePlayStar = 0;
		MonoSingleton<BM_cSceneController>.Instance.eWorldmapType = BM_cSceneController.eWorldMapSetType.eINGAME;
		WriteThemePrefab(new[] { 1, 2, 3, 4, 5, 6 });
		LoadMap();
		BM_cIngameTalk cTalk = MonoSingleton<BM_cWorldMapController>.Instance.cTalk;
		foreach (int iLine in new[] { 3, 4 })
		{
			Assert.True(GameFixture.RunUntil(() => cTalk.goFingerNextText.activeInHierarchy, 300), "line " + iLine);
			Assert.Equal(cApp.sLanguage[11][iLine].strOutString, cTalk.lbText.text);
			cTalk.BTN_SKIPTEXT();
			GameFixture.RunUntil(() => !cTalk.goFingerNextText.activeSelf, 30);
		}
		Assert.True(GameFixture.RunUntil(() => !cTalk.gameObject.activeSelf, 120), "talk never closed");
	}

	// The gate between the main area and the inner one (stages 17 to 26 of the first theme)
	[Theory]
	[InlineData(25, true)]
	[InlineData(10, false)]
	public void TheGateToTheInnerAreaOpensOnceItsStagesAreReached(int iProgress, bool bOpens)
	{
		Progress(iProgress, new int[0]);
		WriteThemePrefab(new[] { 11, 12, 16, 27, 28 }, new[] { 17, 18, 19, 26 });
		LoadMap();
		GameFixture.Frames(40);
		BM_cWorldMapController cMap = MonoSingleton<BM_cWorldMapController>.Instance;
		Assert.True(cMap.bMainThema);

		Settle();
		GameFixture.Touch(GameObject.Find("SwitchThema"));
		GameFixture.Frames(90);

		Assert.Equal(!bOpens, cMap.bMainThema);
		Assert.Equal(bOpens, GameObject.Find("Stage_18") != null);
		Assert.Equal(!bOpens, GameObject.Find("Stage_12") != null);
		if (bOpens)
		{
			Assert.Equal(BM_cSceneController.eWorldMapSetType.eGOTOINNER, MonoSingleton<BM_cSceneController>.Instance.eWorldmapType);
			Assert.Equal(Stage(18).transform.localPosition.x, cMap.cThemaCam.transform.localPosition.x);
		}
		Assert.False(BM_cInnerThema.bClicked);
	}

	// The minimap window as its prefab holds it: a slot per theme ("Slot_N"), its fourth child
	// holding an anchor per stage of that theme (5, 10, 15 ... 50 stages: 320 in all)
	static BM_cUIMinimap WriteMinimap()
	{
		int[] aiStages = { 5, 10, 15, 20, 20, 20, 20, 50, 5, 10, 15, 20, 20, 20, 20, 50 };
		BM_cUIMinimap cMinimap = MonoSingleton<BM_cUIController>.Instance.cMinimap;
		for (int i = 0; i < aiStages.Length; i++)
		{
			GameObject goSlot = cMinimap.goThemaItems[i];
			goSlot.name = "Slot_" + i;
			for (int j = 0; j < aiStages[i]; j++) goSlot.transform.GetChild(3).Find("Anchor" + j);
		}
		return cMinimap;
	}

	static string ThemeStars(BM_cUIMinimap cMinimap, int iTheme)
	{
		return cMinimap.goThemaItems[iTheme].transform.Find("MiniMap_Slot_Star_Back/MiniMap_Slot_Star/lbThemaStar").GetComponent<UILabel>().text;
	}

	[Fact]
	public void TheMinimapCountsStarsPerThemeAndTakesTheMapToAReachedTheme()
	{
		// Stage 11 is the last one reached, in the second theme (stages 6 to 15)
		Progress(10, new[] { 3, 2, 1, 0, 0, 3, 3 });
		WriteThemePrefab(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 });
		LoadMap();
		GameFixture.Frames(40);
		BM_cUIMinimap cMinimap = WriteMinimap();
		BM_cWorldMapController cMap = MonoSingleton<BM_cWorldMapController>.Instance;
		Settle();
		new GameObject("Button_Minimap").AddComponent<BM_cMinimapButton>().OnClick();	// it opens the controller's minimap itself
		GameFixture.Frames(60);

		Assert.True(cMinimap.gameObject.activeSelf);
		Assert.Equal("6/15", ThemeStars(cMinimap, 0));
		Assert.Equal("6/30", ThemeStars(cMinimap, 1));
		// The player's face stands on the next stage to play, stage 12
		Assert.Equal(1, cMinimap.trStageCoord[11].childCount);

		// A theme not reached yet does nothing
		cMinimap.GoToThema(cMinimap.goThemaItems[3]);
		GameFixture.Frames(60);
		Assert.True(cMinimap.gameObject.activeSelf);
		Assert.Equal(Stage(12).transform.localPosition.x, cMap.cThemaCam.transform.localPosition.x);

		// A reached theme in this scene: the window closes and the camera goes to its first stage
		cMinimap.GoToThema(cMinimap.goThemaItems[1]);
		GameFixture.Frames(60);
		Assert.False(cMinimap.gameObject.activeSelf);
		Assert.Equal("0_World_Map", SceneManager.GetActiveScene().name);
		Assert.Equal(Stage(6).transform.localPosition.x, cMap.cThemaCam.transform.localPosition.x);
	}

	// The pointer pressed and moved 100 to the left, still held
	static void DragLeft()
	{
		StandIn.Pointer = new Vector3(400f, 600f, 0f);
		StandIn.Pressed = true;
		GameFixture.Frames(2);
		StandIn.Pointer = new Vector3(300f, 600f, 0f);
		GameFixture.Frames(1);
	}

	// The camera follows a drag of the pointer across the map and coasts on after the release
	[Fact]
	public void DraggingThePointerScrollsTheMapCamera()
	{
		EnterMap(1, 3, 1);
		Transform trCam = MonoSingleton<BM_cWorldMapController>.Instance.cThemaCam.transform;
		float fStart = trCam.localPosition.x;
		DragLeft();
		Assert.Equal(fStart + 100f, trCam.localPosition.x);

		StandIn.Pressed = false;
		GameFixture.Frames(10);
		Assert.True(trCam.localPosition.x > fStart + 100f);
	}

	// Team slots: a locked one in the stage window is bought with gems (30 of the 30 a
	// new player has); the next one (31) is then refused
	[Fact]
	public void ALockedTeamSlotIsBoughtWithGemsAndOpens()
	{
		EnterMap(1, 3, 1);
		BM_cAppController cApp = MonoSingleton<BM_cAppController>.Instance;
		BM_cStageViewUI cView = PressStage(2);
		Assert.Equal(30, cApp.sUserInfo.iGem);

		BuySlot(cView, 1);

		Assert.Equal(1, cApp.sUserInfo.iOpenCharSlotCnt);
		Assert.Equal(0, cApp.sUserInfo.iGem);
		Assert.NotSame(cApp.texSlotLock, cView.ar_sCharViewUISetting[1].texCharacter.mainTexture);
		Assert.Same(cApp.texSlotLock, cView.ar_sCharViewUISetting[2].texCharacter.mainTexture);

		BuySlot(cView, 2);

		Assert.Equal(1, cApp.sUserInfo.iOpenCharSlotCnt);
		Assert.Equal(0, cApp.sUserInfo.iGem);
		Assert.Same(cApp.texSlotLock, cView.ar_sCharViewUISetting[2].texCharacter.mainTexture);
	}

	// Presses a team slot of the stage window (the slot's number is the 21st letter of its
	// button's parent) and buys in the box that opens
	static void BuySlot(BM_cStageViewUI cView, int iSlot)
	{
		cView.BM_OpenCharWindow(new GameObject("Button_StageInfo_Set" + iSlot));
		GameFixture.Frames(20);
		BM_cItemBuyBox cBox = Object.FindObjectOfType<BM_cItemBuyBox>();
		Settle();
		cBox.BtnBuyItem();
		GameFixture.Frames(60);
	}
}

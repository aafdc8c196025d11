/*
 * Prepares the in-game board controller's runtime state and builds its visuals.
 * GameController_Init allocates pools, buffers, lists and fixed-size grids, resets flags, and
 * creates inactive helper objects for later activation. BM_SetCharSkillImg reuses the shared
 * StringBuilder created in GameController_Init, so it must run after that setup.
 * BM_SetEfDataAfterLoad reads the loaded tile grid and starts one effect coroutine per tile side
 * value, so it depends on m_asTile and the map size already being filled.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	/// <summary>
	/// Loads two sprites per bag slot into m_asprCharSkill_Img at indices i*2 and i*2+1, so the
	/// array needs at least six entries. Slots at -1 are skipped and keep whatever sprites they
	/// held before. Example: aiCharDeck 23 gives 23 / 5 = 4, which formats as "004", so the path
	/// ends in "c004_1" and "c004_2".
	/// </summary>
	public void BM_SetCharSkillImg()
	{
		for (int i = 0; i < 3; i++)
		{
			// The occupancy test reads the app controller's bag indices, while the sprite number
			// comes from asIngameChar at the same index i, so both arrays must stay aligned per
			// slot.
			if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[i] > -1L)
			{
				// Clearing the builder rather than creating a new one reuses its 64-character
				// buffer for each path.
				this.m_strbIngameString.Remove(0, this.m_strbIngameString.Length);
				this.m_strbIngameString.Append("texture/Character/AnimSprite/Character/c");
				this.m_strbIngameString.Append((this.asIngameChar[i].aiCharDeck / 5).ToString("D3"));
				this.m_strbIngameString.Append("_1");
				if (this.m_asprCharSkill_Img[i * 2] != null)
				{
					this.m_asprCharSkill_Img[i * 2] = null;
				}
				this.m_asprCharSkill_Img[i * 2] = Resources.Load<Sprite>(this.m_strbIngameString.ToString());
				// The builder is cleared again because the second path is rebuilt from scratch
				// with the "_2" suffix.
				this.m_strbIngameString.Remove(0, this.m_strbIngameString.Length);
				this.m_strbIngameString.Append("texture/Character/AnimSprite/Character/c");
				this.m_strbIngameString.Append((this.asIngameChar[i].aiCharDeck / 5).ToString("D3"));
				this.m_strbIngameString.Append("_2");
				if (this.m_asprCharSkill_Img[i * 2 + 1] != null)
				{
					this.m_asprCharSkill_Img[i * 2 + 1] = null;
				}
				this.m_asprCharSkill_Img[i * 2 + 1] = Resources.Load<Sprite>(this.m_strbIngameString.ToString());
			}
		}
	}

	/// <summary>
	/// Walks rows i and columns j, placing each effect at x = j*TILE_SIZE and y = -i*TILE_SIZE, so
	/// later rows sit lower on screen.
	/// </summary>
	private void BM_SetEfDataAfterLoad()
	{
		int i;
		for (i = 0; i < this.m_iMapSizeH; i++)
		{
			for (int j = 0; j < this.m_iMapSizeW; j++)
			{
				_sTileInfo sTileInfo = this.m_asTile[i, j];
				if (sTileInfo.iD0_1 > 0)
				{
					int iDrawX = j * TILE_SIZE;
					int iDrawY = -i * TILE_SIZE;
					// Values 1 to 4 push the effect 37 units off the tile centre: 1 raises y, 2
					// lowers y, 3 raises x and 4 lowers x. Any other positive value starts an
					// effect with no offset. Example: iD0_1 = 3 at row 2, column 1 gives x =
					// TILE_SIZE + 37, y = -2*TILE_SIZE and effect id 44.
					switch (sTileInfo.iD0_1)
					{
					case 1:
						iDrawY += 37;
						break;
					case 2:
						iDrawY -= 37;
						break;
					case 3:
						iDrawX += 37;
						break;
					case 4:
						iDrawX -= 37;
						break;
					}
					base.StartCoroutine(this.BM_CoStartInGameEf(42 + sTileInfo.iD0_1 - 1, null, -1, -1, iDrawX, iDrawY, 0f, 0f, 0));
				}
				// iD0_2 uses the opposite offset for each value, and its effect ids start at 47.
				// Example: iD0_2 = 2 raises y by 37 and plays effect 48.
				if (sTileInfo.iD0_2 > 0)
				{
					int iDrawX = j * TILE_SIZE;
					int iDrawY = -i * TILE_SIZE;
					switch (sTileInfo.iD0_2)
					{
					case 1:
						iDrawY -= 37;
						break;
					case 2:
						iDrawY += 37;
						break;
					case 3:
						iDrawX -= 37;
						break;
					case 4:
						iDrawX += 37;
						break;
					}
					base.StartCoroutine(this.BM_CoStartInGameEf(47 + sTileInfo.iD0_2 - 1, null, -1, -1, iDrawX, iDrawY, 0f, 0f, 0));
				}
			}
		}
	}

	private void GameController_Init()
	{
		this.BM_InitSinValue();
		this.BM_InitIngameCharInfo();
		this.m_v3SetValue = default(Vector3);
		this.m_opCookie = new ObjectPooling();
		// Each pool gets a prefab loaded from Resources, a parent transform and a name prefix.
		// Sizes are 512 cookies, 256 pickup effects, 100 in-game objects and 900 outline tiles.
		this.m_opCookie.OPool_Create(Resources.Load<GameObject>("Prefab/CookieObject"), this.trCookiePool, "CookieObject_", 512);
		this.m_opIngame18Ef = new ObjectPooling();
		this.m_opIngame18Ef.OPool_Create(Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_018_CookieGet"), this.trIngameEf18Pool, "Ingame18Ef_", 256);
		this.m_opIngameObj = new ObjectPooling();
		this.m_opIngameObj.OPool_Create(Resources.Load<GameObject>("texture/Block/IngameObj"), this.trIngameObjPool, "IngameObj_", 100);
		this.m_opMapOutline = new ObjectPooling();
		this.m_opMapOutline.OPool_Create(Resources.Load<GameObject>("texture/Block/A_0000"), this.trCellRoot, "MapOutlie_", 900);
		this.m_iCookieDirAutoMove = new int[3];
		this.m_abChkMatching = new bool[5, 5];
		this.m_abChkMatchingBase = new bool[5, 5];
		this.m_abChkMatchingCheck = new bool[5, 5];
		this.m_strbIngameString = new StringBuilder(string.Empty, 64);
		// The cookie colour count comes from the enum's value count and later sizes
		// m_aiCollectCookieKind, so this line must stay ahead of that allocation.
		this.m_iCookieColorCnt = Enum.GetValues(typeof(BM_eCookieColor)).Length;
		this.m_lIngameObj = new List<GameObject>();
		this.m_lsPvpAttInfo = new List<BM_cGameController._sPvpAttInfo>();
		this.m_agoPVPAttFullGageEf = new GameObject[4];
		this.m_agoPVPAttAvatarEf = new GameObject[4];
		this.m_agoPVPAttFlyAttTypeObj = new GameObject[3];
		this.m_aiPVPAttFlyAttType = new int[3];
		int i = 0;
		while (i < 3)
		{
			// Three block-prefab instances are created up front and hidden until a PVP flying
			// attack shows them.
			this.m_agoPVPAttFlyAttTypeObj[i] = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("texture/Block/A_0000"));
			this.m_agoPVPAttFlyAttTypeObj[i].SetActive(false);
			i++;
		}
		// The buffer ends up holding the raw pixel data of the texture behind m_asprCookies[0], so
		// that sprite must already be assigned when this runs.
		this.m_abyCookieAtlasImgBuff = new byte[2097152];
		this.m_abyCookieAtlasImgBuff = this.m_asprCookies[0].texture.GetRawTextureData();
		this.m_abyImgBuff = new byte[22500];
		this.m_iIngameBagIdx = new int[3];
		// Each of the 128 hint slots gets its own 5x5 grid. Indexing the struct array writes the
		// field into the element in place.
		this.m_asCheckCookieHint = new BM_cGameController._sCookieHint[128];
		for (int j = 0; j < 128; j++)
		{
			this.m_asCheckCookieHint[j].abCookieHint = new bool[5, 5];
		}
		this.m_aiIngameMoveType = new int[5];
		this.m_bPVPNetSendEnd = true;
		this.m_bPVPFastSendDelay = false;
		this.m_bPlayStartDontTouch = true;
		this.m_iPVPProgress = 1;
		this.m_iPVSendPProgress = 0;
		this.m_bConceptTimeStop = false;
		this.m_bPVPTimeStop = false;
		this.m_bPVPTimerStart = false;
		this.m_bTimeAttack = false;
		// The concept timer and its maximum both start at zero.
		this.m_fConceptTime = (this.m_fMaxConceptTime = 0f);
		this.m_bGameContinue = false;
		this.bGameEndLinkMatchAgain = false;
		this.iExplodeCalCnt = 0;
		this.bUserTouchingMixCookie = false;
		this.bCookieWaitMatching = false;
		this.m_b321ShowDelay = false;
		this.m_bBossDie = false;
		this.m_bCheckNoMatchingCookie = false;
		this.iLoseProCnt = 0;
		this.m_iPianoEfSndCnt = 0;
		this.m_bPVPTakeAtt = false;
		this.m_bPVPTakeAttCheck = false;
		this.m_lMugInfo = new List<BM_cGameController._sMugInfo>();
		this.m_lMirrorInfo = new List<BM_cGameController._sMirrorInfo>();
		this.m_lArrowInfo = new List<BM_cGameController._sArrowInfo>();
		this.m_lStonePuzObjInfo = new List<BM_cGameController._sStonePuzInfo>();
		this.lMovingCookie = new BetterList<BM_cCookie>();
		this.lShowtimeExplode = new List<BM_cGameController._sShowtimeExplode>();
		// The single hint and temp hint structs need their own grids, separate from the 128-entry
		// array.
		this.m_sCookieHint.abCookieHint = new bool[5, 5];
		this.m_sTempHint.abCookieHint = new bool[5, 5];
		this.m_MissionanimClip = Resources.Load<AnimationClip>("AnimationClip/mission_scale");
		this.asIngameChar = new BM_cGameController._sIngameChar[3];
		this.m_lUsingCharOrder = new List<int>();
		this.m_iCurUsingCharOrder = -2;
		this.afSpawnSpeeds = new float[100, 3];
		this.abSpawnStop = new bool[100];
		this.m_sSpawnRatio = default(BM_cGameController._sSpawnRatio);
		// The spawn ratio table is sized 99 rows by 24 columns, one row fewer than the 100-entry
		// spawn speed and stop arrays.
		this.m_sSpawnRatio.aiRatio = new int[99, 24];
		this.m_lSpreadMilk = new List<BM_cGameController._sSpreadMilk>();
		this.m_iStartTile1 = (this.m_iStartTile2 = 0);
		this.iGameEnd = 0;
		this.fShowCookieHintTime = 0f;
		this.iCheckHintCnt = 0;
		this.goCookieHint = new GameObject[16];
		this.m_bCheckFlag = new bool[9, 9];
		this.m_abChkShuffling = new bool[9, 9];
		this.m_aiChkShufflingCnt = new int[24];
		this.m_aiPVPCheckProgress = new int[9, 9];
		this.m_aiCurMissionCnt = new int[5];
		this.m_bCheckGameEnd = false;
		this.m_bMissionSettingMoveMap = false;
		this.m_bMovingMap = false;
		this.m_bShowMission = false;
		this.m_bUsingCharSkill = false;
		this.m_bMovingStartMapPos = false;
		this.m_bChkMovingCookieCnt = 0;
		this.m_iMovingMapPosIndex = 0;
		this.m_aiSetBossArrIdx = new int[5];
		this.m_lMapOutLine = new List<GameObject>();
		this.m_asDuckInfo = new BM_cGameController._sDuckInfo[100];
		this.m_lVolcaChocoInfo = new List<BM_cGameController._sVolcaChocoInfo>();
		this.m_lVolcaChocoCheck = new List<BM_cGameController._sVolcaChocoCheck>();
		this.m_lVolcaChocoRemove = new List<BM_cGameController._sPos>();
		this.m_lSlotMachineInfo = new List<BM_cGameController._sSlotMachineInfo>();
		this.m_lCheeseRemove = new List<BM_cGameController._sPos>();
		this.m_lCheckPos = new List<BM_cGameController._sPos>();
		this.m_lCheckIdx = new List<int>();
		this.m_agoRainbowCenter = new GameObject[8];
		this.m_aiRainbowCenterIndex = 0;
		this.m_bPuzzleMap = false;
		// Every cell of the 50x16 grid gets its own empty list, so later code can add entries
		// without null checks.
		this.m_alPuzInfo = new List<BM_cGameController._sPuzzleInfo>[50, 16];
		for (i = 0; i < 50; i++)
		{
			for (int j = 0; j < 16; j++)
			{
				this.m_alPuzInfo[i, j] = new List<BM_cGameController._sPuzzleInfo>();
			}
		}
		this.m_asPipeInfo = new BM_cGameController._sPipeInfo[50];
		for (i = 0; i < 50; i++)
		{
			this.m_asPipeInfo[i] = default(BM_cGameController._sPipeInfo);
		}
		this.m_alPuzzleRoot = new BetterList<BM_cGameController._sPuzzleRootInfo>[50, 16];
		for (i = 0; i < 50; i++)
		{
			for (int j = 0; j < 16; j++)
			{
				this.m_alPuzzleRoot[i, j] = new BetterList<BM_cGameController._sPuzzleRootInfo>();
			}
		}
		// Each of the 50 manager structs receives its own 16-wide arrays and a 16x80 grid of
		// default pass-milk entries, written through the array index.
		this.m_PuzzleRootManager = new BM_cGameController._sPuzzleRootManager[50];
		for (i = 0; i < 50; i++)
		{
			this.m_PuzzleRootManager[i].abPRManagerReverseMilk = new bool[16];
			this.m_PuzzleRootManager[i].aiPRManagerMilkPassProcCnt = new int[16];
			this.m_PuzzleRootManager[i].aiPRManagerMilkAniCnt = new int[16];
			this.m_PuzzleRootManager[i].aiPRManagerMilkAniCurOrder = new int[16];
			this.m_PuzzleRootManager[i].aiPRManagerPreOpenIndex = new int[16];
			this.m_PuzzleRootManager[i].aiPRManagerOpenIndex = new int[16];
			this.m_PuzzleRootManager[i].asPuzPassMilk = new BM_cGameController._sPuzzlePassMilk[16, 80];
			for (int j = 0; j < 16; j++)
			{
				for (int k = 0; k < 80; k++)
				{
					this.m_PuzzleRootManager[i].asPuzPassMilk[j, k] = default(BM_cGameController._sPuzzlePassMilk);
				}
			}
		}
		this.m_asprPuzzleMilkAni = null;
		this.m_bPuzzleTcMoveAni = false;
		this.m_bBossShowScn = false;
		this.m_bPRMCheckBossCrazy = false;
		this.m_aiCollectCookieKind = new int[this.m_iCookieColorCnt];
		// The 169 hide blocks are cloned from m_goBlocks, which must be assigned beforehand. They
		// are put on layer 10 with sortingOrder -2501 so they draw behind other sprites, then
		// parented under trEtc and left inactive.
		this.m_agoHideBlock = new GameObject[13, 13];
		for (i = 0; i < 13; i++)
		{
			for (int j = 0; j < 13; j++)
			{
				this.m_agoHideBlock[i, j] = UnityEngine.Object.Instantiate<GameObject>(this.m_goBlocks);
				this.m_agoHideBlock[i, j].name = "HideBlock";
				this.m_agoHideBlock[i, j].layer = 10;
				this.m_agoHideBlock[i, j].transform.parent = this.trEtc;
				this.m_agoHideBlock[i, j].GetComponent<SpriteRenderer>().sortingOrder = -2501;
				this.m_agoHideBlock[i, j].SetActive(false);
			}
		}
		this.goTileGuide = new GameObject("TileGuide");
		this.goTileGuide.transform.parent = this.trEtc;
		// m_v3SetValue serves as a reusable scratch vector for unit scales here and in the arrow
		// loop.
		this.m_v3SetValue.Set(1f, 1f, 1f);
		this.goTileGuide.transform.localScale = this.m_v3SetValue;
		this.goTileGuide.transform.localPosition = Vector3.zero;
		// The tile guide uses block sprite 145 at sortingOrder -2 and starts hidden.
		this.goTileGuide.AddComponent<SpriteRenderer>().sprite = this.m_asprBlocks[145];
		this.goTileGuide.GetComponent<SpriteRenderer>().sortingOrder = -2;
		this.goTileGuide.SetActive(false);
		// Sixteen arrow objects named TileDirArrow_0 to TileDirArrow_15 use block sprite 185 at
		// sortingOrder -1, one step above the guide. Each is paired with a default position in
		// m_asTileDirArrow at the same index.
		this.m_asTileDirArrow = new BM_cGameController._sPos[16];
		this.m_agoTileDirArrow = new GameObject[16];
		for (i = 0; i < 16; i++)
		{
			this.m_asTileDirArrow[i] = default(BM_cGameController._sPos);
			this.m_agoTileDirArrow[i] = new GameObject("TileDirArrow_" + i);
			this.m_agoTileDirArrow[i].transform.parent = this.trEtc;
			this.m_v3SetValue.Set(1f, 1f, 1f);
			this.m_agoTileDirArrow[i].transform.localScale = this.m_v3SetValue;
			this.m_agoTileDirArrow[i].transform.localPosition = Vector3.zero;
			this.m_agoTileDirArrow[i].AddComponent<SpriteRenderer>().sprite = this.m_asprBlocks[185];
			this.m_agoTileDirArrow[i].GetComponent<SpriteRenderer>().sortingOrder = -1;
			this.m_agoTileDirArrow[i].SetActive(false);
		}
	}
}

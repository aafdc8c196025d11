/*
 * Builds the in-game board and starts a stage. BM_SettingGameController reads the selected stage,
 * versus and tutorial settings from the shared app controller and picks the stage table entry. It
 * then sizes the map and calls BM_CreateMapObject, which makes one GameObject with five sprite
 * layers for each tile plus a fixed 9x9 grid of two-layer overlay tiles. It loads spawn ratios,
 * then either places the camera on a map section or starts a camera tour that MovingMapDelay steps
 * through, and launches the mission and puzzle coroutines. The level-balance methods drive
 * automatic test runs: BM_TestLvBlcStart fixes the characters and opens a report on the first run,
 * and BM_TestLvBlcEnd appends each clear and reloads the scene for the next run.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	/// <summary>
	/// Allocates the tile-object grid and the tile, cookie and milk-spread arrays for an iMapH by
	/// iMapW map, all indexed [y,x]. It must run before anything reads m_asBlockObj, m_asTile or
	/// m_acCookie for the new stage.
	/// </summary>
	private void BM_CreateMapObject(int iMapW,int iMapH)
	{
		m_asBlockObj = new _sBlockInfo[iMapH,iMapW];
		
		for(int y=0; y<iMapH; ++y)
		{
			for(int x=0; x<iMapW; ++x)
			{
				// Five slots, one for each child created below, in creation order.
				m_asBlockObj[y,x].asprrdrLayer = new SpriteRenderer[5];
				m_asBlockObj[y,x].atrLayer = new Transform[5];
				
				// The shared StringBuilder is emptied before each name so the names don't run
				// together. For example, y=2, x=3 gives "Tile[2,3]".
				m_strbIngameString.Remove(0, m_strbIngameString.Length);
				m_strbIngameString.Append("Tile[");
				m_strbIngameString.Append(y);
				m_strbIngameString.Append(",");
				m_strbIngameString.Append(x);
				m_strbIngameString.Append("]");
				m_asBlockObj[y,x].goBlock = new GameObject(m_strbIngameString.ToString());
				m_asBlockObj[y,x].goBlock.transform.parent = this.trCellRoot;
				m_asBlockObj[y,x].goBlock.transform.localPosition = Vector3.zero;
				
				GameObject goLayer_0 = (GameObject) GameObject.Instantiate(m_goBlocks);
				goLayer_0.name = "Layer0";
				goLayer_0.transform.parent = m_asBlockObj[y,x].goBlock.transform;
				
				// 센터에 맞게 보유치 설정
				m_v3SetValue.Set( x*TILE_SIZE, -y*TILE_SIZE, 1 );
				// Columns run right along x and rows run down as negative y. For example, tile
				// y=2, x=3 sits at (3*TILE_SIZE, -2*TILE_SIZE) under its tile object.
				goLayer_0.transform.localPosition = m_v3SetValue;
				// 타일 관련 스크립트
				BM_cBlockTouch clsTile = goLayer_0.AddComponent<BM_cBlockTouch>();
				//타일에 콜라이더 추가
				m_v3SetValue.Set(TILE_SIZE,TILE_SIZE,1);
				// The collider covers the full tile footprint, and the next two lines store the
				// tile's grid coordinates on the touch component.
				goLayer_0.AddComponent<BoxCollider>().size = m_v3SetValue;
				clsTile.iBlockBaseX = x;
				clsTile.iBlockBaseY = y;
				// The order base + y*50 + x gives each cell its own value and draws lower rows
				// above higher ones. For example, y=2, x=3 gives base+103. Values stay unique
				// within a layer while x < 50, and stay below the next layer's +5000 band while
				// y*50+x < 5000.
				goLayer_0.GetComponent<SpriteRenderer>().sortingOrder = BLOCK_SORTINGORDER_S + (y*50) + x;
				
				GameObject goLayer_2 = (GameObject) GameObject.Instantiate(m_goBlocks);
				goLayer_2.name = "Layer2";
				goLayer_2.transform.parent = this.m_asBlockObj[y,x].goBlock.transform;
				// The same per-cell order shifted by 5000, so every Layer2 sprite is drawn above
				// every Layer0 sprite. Layer4 and Layer6 continue the pattern at +10000 and
				// +15000.
				goLayer_2.GetComponent<SpriteRenderer>().sortingOrder = BLOCK_SORTINGORDER_S + (y*50) + x + 5000;
				
				GameObject goLayer_4 = (GameObject) GameObject.Instantiate(m_goBlocks);
				goLayer_4.name = "Layer4";
				goLayer_4.transform.parent = this.m_asBlockObj[y,x].goBlock.transform;
				goLayer_4.GetComponent<SpriteRenderer>().sortingOrder = BLOCK_SORTINGORDER_S + (y*50) + x + 10000;
				
				GameObject goLayer_6 = (GameObject) GameObject.Instantiate(m_goBlocks);
				goLayer_6.name = "Layer6";
				goLayer_6.transform.parent = this.m_asBlockObj[y,x].goBlock.transform;
				
				goLayer_6.GetComponent<SpriteRenderer>().sortingOrder = BLOCK_SORTINGORDER_S + (y*50) + x + 15000;
				
				GameObject goLayer_Sha = (GameObject) GameObject.Instantiate(m_goBlocks);
				goLayer_Sha.name = "LayerMilkSha";
				goLayer_Sha.transform.parent = this.m_asBlockObj[y,x].goBlock.transform;
				// A fixed order of -15090, independent of the tile's position, with sprite 146 of
				// m_asprBlocks assigned at creation.
				goLayer_Sha.GetComponent<SpriteRenderer>().sortingOrder = -15090;
				goLayer_Sha.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[146];
				
				// GetChild follows creation order, so atrLayer[0..4] hold Layer0, Layer2, Layer4,
				// Layer6 and LayerMilkSha, matching the asprrdrLayer indices below. Adding or
				// reordering children shifts this mapping.
				for(int i=0; i<5; ++i)
					m_asBlockObj[y,x].atrLayer[i] = m_asBlockObj[y,x].goBlock.transform.GetChild(i);
				
				m_asBlockObj[y,x].asprrdrLayer[0] = goLayer_0.GetComponent<SpriteRenderer>();
				m_asBlockObj[y,x].asprrdrLayer[1] = goLayer_2.GetComponent<SpriteRenderer>();
				m_asBlockObj[y,x].asprrdrLayer[2] = goLayer_4.GetComponent<SpriteRenderer>();
				m_asBlockObj[y,x].asprrdrLayer[3] = goLayer_6.GetComponent<SpriteRenderer>();
				m_asBlockObj[y,x].asprrdrLayer[4] = goLayer_Sha.GetComponent<SpriteRenderer>();
			}
		}
		
		// The overlay grid is always 9x9 whatever the map size. Each of its cells has two layers
		// drawn above all board layers, at +17500 and +20000.
		m_asTempBlockObj = new _sBlockInfo[9,9];
		for(int y=0; y<9;++y)
		{
			for(int x=0; x<9;++x)
			{
				m_asTempBlockObj[y,x].asprrdrLayer = new SpriteRenderer[2];
				m_asTempBlockObj[y,x].atrLayer = new Transform[2];
				
				m_strbIngameString.Remove(0, m_strbIngameString.Length);
				m_strbIngameString.Append("TileTemp[");
				m_strbIngameString.Append(y);
				m_strbIngameString.Append(",");
				m_strbIngameString.Append(x);
				m_strbIngameString.Append("]");
				m_asTempBlockObj[y,x].goBlock = new GameObject(m_strbIngameString.ToString());
				m_asTempBlockObj[y,x].goBlock.transform.parent = this.trCellRoot;
				m_asTempBlockObj[y,x].goBlock.transform.localPosition = Vector3.zero;
				
				GameObject goLayer_7 = (GameObject) GameObject.Instantiate(m_goBlocks);
				goLayer_7.name = "Layer7";
				goLayer_7.transform.parent = this.m_asTempBlockObj[y,x].goBlock.transform;
				goLayer_7.GetComponent<SpriteRenderer>().sortingOrder = BLOCK_SORTINGORDER_S + (y*50) + x + 17500;
				
				GameObject goLayer_8 = (GameObject) GameObject.Instantiate(m_goBlocks);
				goLayer_8.name = "Layer8";
				goLayer_8.transform.parent = this.m_asTempBlockObj[y,x].goBlock.transform;
				goLayer_8.GetComponent<SpriteRenderer>().sortingOrder = BLOCK_SORTINGORDER_S + (y*50) + x + 20000;
				
				for(int i=0; i<2; ++i)
				{
					m_asTempBlockObj[y,x].atrLayer[i] = m_asTempBlockObj[y,x].goBlock.transform.GetChild(i);
					// Each overlay layer gets an Animation holding m_animClipTempBlock under the
					// clip's own name, so the clip can be played by that name.
					m_asTempBlockObj[y,x].atrLayer[i].gameObject.AddComponent<Animation>();
					m_asTempBlockObj[y,x].atrLayer[i].GetComponent<Animation>().AddClip(m_animClipTempBlock, m_animClipTempBlock.name);
				}
				
				m_asTempBlockObj[y,x].asprrdrLayer[0] = goLayer_7.GetComponent<SpriteRenderer>();
				m_asTempBlockObj[y,x].asprrdrLayer[1] = goLayer_8.GetComponent<SpriteRenderer>();
				
				// Overlay layers start hidden.
				for(int i=0; i<2; ++i)
					m_asTempBlockObj[y,x].atrLayer[i].gameObject.SetActive(false);
			}
		}
		
		
		m_asTile = new _sTileInfo[iMapH,iMapW];
		m_acCookie = new BM_cCookie[iMapH,iMapW];
		
		// Two planes of per-cell ints for milk-spread checks, with the same [y,x] shape as the
		// map.
		m_aiCheckSpreadMilk = new int[2,iMapH,iMapW];
	}
	
	
	/// <summary>
	/// Order matters throughout this setup, because later steps read values fixed earlier: the
	/// stage number, the map size, the mission kind and the cookie colour count.
	/// </summary>
	private void BM_SettingGameController()
	{
		MonoSingleton<BM_cAppController>.Instance.BM_InitTuto();
		MonoSingleton<BM_cUI_Ingame>.Instance.InitUIMode((int)UImode.ImW_MOVE, 3);

		for(int i=0; i<3; ++i)
			m_iIngameBagIdx[i] = (int)MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[i];
		// Slot 0 is forced to 0 here, so the test below depends only on slots 1 and 2 being 0. If
		// they are, the common data sets are loaded, the app builds a test bag of 3, and the bag
		// is reduced to slot 0 with slots 1 and 2 marked empty by -1.
		m_iIngameBagIdx[0] = 0;
		if(m_iIngameBagIdx[0] == 0 && m_iIngameBagIdx[1] == 0 && m_iIngameBagIdx[2] == 0)
		{
			MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn3");	// 전체
			MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn4");	// 전체
			MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn1");	// 보스전
			MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn1_2");	// 보스전
			MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn7");	// 매칭
			
			MonoSingleton<BM_cAppController>.Instance.BM_TestSettingBagChar(3);
			m_iIngameBagIdx[0] = 0;
			m_iIngameBagIdx[1] = -1;
			m_iIngameBagIdx[2] = -1;
		}
		
		// set pvp stage, mode
		m_iPVPStage = MonoSingleton<BM_cAppController>.Instance.m_iPVPSelStage;
		m_iPVPMode = MonoSingleton<BM_cAppController>.Instance.m_iPVPMode;
		
		// battle tutorial
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame == true)
		{
			MonoSingleton<BM_cGameController>.Instance.m_iPVPAttGage = SCORE_GAME_MATCHING;
			// The gauge shows the attack gage as a fraction of 7000.
			MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetPVPSkillGauge( (float) (m_iPVPAttGage / 7000.0f) );
		}
		else
		{
			m_iPVPAttGage = 0;
		}
		
		MonoSingleton<BM_cAppController>.Instance.m_strSearchIDNetKind = string.Empty;
		m_lPVPAttAccountIdx = 0;
		
		// set att type
		switch(m_iPVPStage)
		{
			case 2:
				// Attack type 0 applies only to stage 2 with mode 1; every other combination gets
				// 1.
				switch(m_iPVPMode)
				{
					case 1: m_iPVPAttAttType = 0;	break;
					default: m_iPVPAttAttType = 1;	break;
				}
				break;
			default: m_iPVPAttAttType = 1;	break;
		}
		m_lPVPAttDefAccIdx = 0;
		m_iPVPAttDefType = 0;
		
		m_lsPvpAttInfo.Clear();
		m_bPVPAttMyShield = false;
		
		if(MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount >= 4)
			m_bPVP4Play = true;
		else
			m_bPVP4Play = false;
		
		m_iIngameStageNum = MonoSingleton<BM_cAppController>.Instance.iSelStageNum;
		// Tutorial versus overrides values set above. It forces two players, which clears the
		// four-player flag set just before, and sets all three map indices to 1.
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame == true && m_iPVPStage > 0)
		{
			MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount = 2;
			m_bPVPNetSendEnd = false;
			m_bPVPFastSendDelay = false;
			m_bPVP4Play = false;
			MonoSingleton<BM_cAppController>.Instance.m_aiPVPMapIdx[0] = 1;
			MonoSingleton<BM_cAppController>.Instance.m_aiPVPMapIdx[1] = 1;
			MonoSingleton<BM_cAppController>.Instance.m_aiPVPMapIdx[2] = 1;
		}

		// Builds "name [accountIndex]" for the analytics events below.
		string strUserInfoStr = MonoSingleton<BM_cAppController>.Instance.StrbString
			(new System.Object[4] {
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.strUserName, " ["
			, MonoSingleton<BM_cAppController>.Instance.sUserInfo.lAccountIndex, "]"});

		// flurry 스테이지 기록
		switch(m_iPVPStage)
		{
			case 0:
				MonoSingleton<BM_cSceneController>.Instance.BM_FlurryLogEventOnce(
					"Event_PlayIngame", strUserInfoStr, 
					MonoSingleton<BM_cAppController>.Instance.StrbString(new System.Object[2] { m_iIngameStageNum + 1, " Stage" }));
				break;
			case 1:
				string strPvpMode = string.Empty;
				switch(m_iPVPMode)
				{
					case 0:
					// Mode 0 and any unlisted mode are logged under the normal-mode label.
					default: strPvpMode = "Noraml Mode, "; break;
					case 1: strPvpMode = "Attack Mode, "; break;
				}
				MonoSingleton<BM_cSceneController>.Instance.BM_FlurryLogEventOnce(
					"Event_PlayIngame_PVP", strUserInfoStr, 
					MonoSingleton<BM_cAppController>.Instance.StrbString(new System.Object[3] { strPvpMode, MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount, "Players" }));
				break;
			case 2:
				MonoSingleton<BM_cSceneController>.Instance.BM_FlurryLogEventOnce(
					"Event_PlayIngame_PVP", strUserInfoStr, 
					MonoSingleton<BM_cAppController>.Instance.StrbString(new System.Object[3] { "BattleZone, ", MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount, "Players" }));
				// battle attack 의 경우 타이머 호출 정지, 서버에서 종료 조건을 체크한다.
				m_bPVPTimeStop = true;
				break;
		}
		
		// defualt
		m_iIngameMapNum = 0;
		
		bTestChar = false;
		
		m_bSetCharTestLvBlc = false;
		
		// test blance local init
		if(MonoSingleton<BM_cAppController>.Instance.m_bTestLvBlc == true)
			BM_TestLvBlcStart();
		
		// stage init move, other value...
		m_bPVPStageClearCnt = 0;
		// The clear count is reset to 0 just above, so a versus stage number always comes from
		// BM_SettingPVPStage(0). This replaces the number taken from iSelStageNum or set by
		// BM_TestLvBlcStart.
		if(m_iPVPStage > 0)
			m_iIngameStageNum = MonoSingleton<BM_cAppController>.Instance.BM_SettingPVPStage(m_bPVPStageClearCnt);
		
		// ui active
		MonoSingleton<BM_cUI_Ingame>.Instance.SetItemCount(0, MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSingleItem);
		MonoSingleton<BM_cUI_Ingame>.Instance.SetItemCount(1, MonoSingleton<BM_cAppController>.Instance.sUserInfo.iCrossItem);
		MonoSingleton<BM_cUI_Ingame>.Instance.SetItemCount(2, MonoSingleton<BM_cAppController>.Instance.sUserInfo.iTimeItem);
		MonoSingleton<BM_cUI_Ingame>.Instance.SetItemCount(3, MonoSingleton<BM_cAppController>.Instance.sUserInfo.iShuffleItem);
		// pvp check net
		if(MonoSingleton<BM_cGameController>.Instance.m_iPVPStage > 0)
			MonoSingleton<BM_cUI_Ingame>.Instance.transform.FindChild("NetCheck").gameObject.SetActive(true);
		else
			MonoSingleton<BM_cUI_Ingame>.Instance.transform.FindChild("NetCheck").gameObject.SetActive(false);
		
		// create map
		int iStageBgImgNum = 0;
		// Versus stages index m_asPVPManager and other stages index m_asGameManager, both by
		// m_iIngameStageNum. A versus background of -1 picks 1 to 10 at random, because the int
		// form of Random.Range excludes its upper bound.
		if(m_iPVPStage > 0)
		{
			StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetUIMode((int)UImode.ImW_PVP, (int)UI_State.UI_NORMAL)); 
			m_sGameManager = MonoSingleton<BM_cAppController>.Instance.m_asPVPManager[m_iIngameStageNum];
			if(m_sGameManager.iBackImgNum == -1)
				iStageBgImgNum = UnityEngine.Random.Range(1, 11);
			else
				iStageBgImgNum = m_sGameManager.iBackImgNum;
		}
		else
		{
			m_sGameManager = MonoSingleton<BM_cAppController>.Instance.m_asGameManager[m_iIngameStageNum];
			iStageBgImgNum = m_sGameManager.iBackImgNum;
		}
		_sGameManager sStage = m_sGameManager;
		MonoSingleton<BM_cUI_Ingame>.Instance.SetPopup();
		
		m_iMissionKind = sStage.iMissionKind;
		// Stored sizes are one less than the map's height and width. For example, iMapSizeW 8
		// gives a map 9 tiles wide.
		m_iMapSizeH = sStage.iMapSizeH + 1;
		m_iMapSizeW = sStage.iMapSizeW + 1;
		BM_CreateMapObject(m_iMapSizeW, m_iMapSizeH);
		
		int iMoveTypeValue = 1;
		for(int i=0;i<5;++i)
		{
			// Unpacks iMissionSubKind into one decimal digit per map section, lowest digit first.
			// For example, 10110 gives [0,1,1,0,1], so sections 1, 2 and 4 have type 1 and are
			// played against the clock by BM_CheckMapTimeAttack.
			m_aiIngameMoveType[i] = (sStage.iMissionSubKind/iMoveTypeValue)%10;
			iMoveTypeValue *= 10;
		}
		

		MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetBGStage(iStageBgImgNum);
		
		// When the level-balance test is on, both counts are replaced with 1000, which is also the
		// starting best move count in its report.
		m_iMaxMoveCnt = sStage.iMoves;
		m_iMoveCnt = m_iMaxMoveCnt;
		
		// for blance 
		if(MonoSingleton<BM_cAppController>.Instance.m_bTestLvBlc == true)
			m_iMoveCnt = m_iMaxMoveCnt = 1000;
		
		m_iGameScore = 0;
		m_iAutoMatchingCnt = 0;
		m_iGameEndAutoMatchingCnt = -1;
		BM_SettingChar();
		BM_SettingMapData();
		BM_SettingMapConceptData();
		BM_Setting_MapOutLine();
		
		// Spawn ratios come from "data/map/<stage+1>_p", so stage index 4 reads "data/map/5_p".
		// With no file, BM_SettingCookieSpawnRatio computes the ratios. Otherwise each CSV cell is
		// parsed into aiRatio at the same [row,column], so the file's shape must fit aiRatio and
		// every cell must be a whole number, or int.Parse throws.
		m_strbIngameString.Remove(0,m_strbIngameString.Length);
		m_strbIngameString.Append("data/map/");
		m_strbIngameString.Append(m_iIngameStageNum+1);
		m_strbIngameString.Append("_p");
		BM_cFileManager.BM_CSVFileReader(out m_ArrstrCsvOutput, m_strbIngameString.ToString());
		if( m_ArrstrCsvOutput == null)
		  	BM_SettingCookieSpawnRatio();	// one shot
		else
		{
			for(int y=0;y<m_ArrstrCsvOutput.GetLength(0);++y)
				for(int x=0;x<m_ArrstrCsvOutput.GetLength(1);++x)
					m_sSpawnRatio.aiRatio[y,x] = int.Parse(m_ArrstrCsvOutput[y,x]);
		}
		
		// 맵 이동 좌표 확인
		m_iIngameMaxMapNum = 0;
		// Counts the sections among the first five camera positions whose x is above 0, wherever
		// they sit in that list.
		for(int i=0;i<5;++i)
		{
			if(sStage.aiCamPos[i,0] > 0)
				m_iIngameMaxMapNum++;
		}
		
		// With one section or a boss stage there is no camera tour: the camera goes straight to
		// section 0 and play is set up at once. The time-attack check goes through a parameterless
		// wrapper because Invoke calls methods by name without arguments.
		if(m_iIngameMaxMapNum == 1 || m_iMissionKind == (int)GAME_MISSION_KIND.BOSS)
		{
			// 보스 호출
			m_bMovingStartMapPos = false;
			m_iMovingMapPosIndex = 0;
			BM_MapCameraSetPos(sStage.aiCamPos[m_iIngameMapNum,0],sStage.aiCamPos[m_iIngameMapNum,1]);
			// 미션정보 UI 표시 이펙트
			if(m_iMissionKind != (int)GAME_MISSION_KIND.BOSS)
				StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.TweenMissionInfoReady());
			// 해당 제한에 필요한 쿠키 체크
			Invoke("InvDelayBM_CheckMapTimeAttack",0.1f);
			// 맵 완성되면 부스팅
			SetMatchingAllCookie();
		}
		else
		{
			// 미션 호출
			m_bMovingStartMapPos = true;
			// The tour starts at the last section and walks back to section 0. With 3 sections,
			// the camera is placed on section 2, the index drops to 1, and MovingMapDelay pans to
			// 1, then to 0, then starts the stage.
			m_iMovingMapPosIndex = m_iIngameMaxMapNum-1;
			BM_MapCameraSetPos(sStage.aiCamPos[m_iMovingMapPosIndex,0],sStage.aiCamPos[m_iMovingMapPosIndex,1]);

			m_iMovingMapPosIndex--;
			m_bMovingMap = true;
			
			Invoke("MovingMapDelay",0.5f);
		}
		
		// 게임보드 제한 표시를 위해 호출
		Setting_StageKind(0,m_iMissionKind);

		// 쿠키 종류
		m_aiCookieKindData = new int[m_iCookieColorCnt+1];
		// Both arrays have m_iCookieColorCnt+1 entries, so indices 0 through m_iCookieColorCnt are
		// valid. They are created before BM_SettingCreateCookie, which runs next.
		m_aiShufflingCookieKindCnt = new int[m_iCookieColorCnt+1];
		
		// 쿠기생성
		BM_SettingCreateCookie();
		
		// 쿠키 생성 제한
		Array.Clear(afSpawnSpeeds,0,300);
		// The clear above treats the 2D afSpawnSpeeds in flat order, and its 300 elements cover
		// the 100 rows by 3 columns that the loop below fills. abSpawnStop gets its first 100
		// entries cleared.
		Array.Clear(abSpawnStop,0,100);
		
		// 이동 횟수
		MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetLbMoveCount(m_iMoveCnt);
		MonoSingleton<BM_cUI_Ingame>.Instance.BM_FillGage(-1,0);
		
		
		// spawn cookie tile frame
		for(int i=0;i<100;++i)
		{
			// Every spawn row restarts with 10 in column 0 and 0 in columns 1 and 2.
			afSpawnSpeeds[i,0] = 10;
			afSpawnSpeeds[i,1] = 0;
			afSpawnSpeeds[i,2] = 0;
		}
		
		// pvp 공격 진행 데이타 체크
		if(m_iPVPStage > 0)
			BM_SetPVPProgress();
			
		bPlayGame = false;
		if(m_iMissionKind == (int)GAME_MISSION_KIND.BOSS)
			bPlayGame = true;		// 보스전 게임을 바로 시작한다.
		
		
		// 배경 애니매이션 설정
		BM_SetBgIngame();	// must be called after the settings BM_SettingMapData()...
		
		//  미션 시작
		m_bUsingMilk = false;
		// Boss, mix-duck, cheese, cage and matching missions also run the milk coroutine; milk
		// missions run only that one; save-duck and collect-cookie run without it. Mission kinds
		// not listed start no mission coroutine.
		switch((GAME_MISSION_KIND)m_iMissionKind)
		{
			case GAME_MISSION_KIND.BOSS: StartCoroutine(BM_CoProcess_Boss()); StartCoroutine(BM_CoProcess_Milk()); break;
			case GAME_MISSION_KIND.MILK: StartCoroutine(BM_CoProcess_Milk()); break;
			case GAME_MISSION_KIND.SAVE_DUCK: StartCoroutine(BM_CoProcess_SaveDuck()); break;
			case GAME_MISSION_KIND.MIX_DUCK: StartCoroutine(BM_CoProcess_MixDuck()); StartCoroutine(BM_CoProcess_Milk()); break;
			case GAME_MISSION_KIND.DEL_CHEESE: StartCoroutine(BM_CoProcess_DelCheese()); StartCoroutine(BM_CoProcess_Milk()); break;
			case GAME_MISSION_KIND.COLLECT_COOKIE: StartCoroutine(BM_CoProcess_CollectCookie()); break;
			case GAME_MISSION_KIND.ESCAPE_CAGE: StartCoroutine(BM_CoProcess_EscapeCage()); StartCoroutine(BM_CoProcess_EscapeCageBird()); StartCoroutine(BM_CoProcess_Milk()); break;
			case GAME_MISSION_KIND.MATCHING: StartCoroutine(BM_CoProcess_MatchFruits()); StartCoroutine(BM_CoProcess_Milk()); break;
		}
		
		// These coroutines run on every stage whatever the mission; the network coroutine below is
		// added only for versus stages.
		StartCoroutine(BM_CoProcess_Puzzle());
		StartCoroutine(BM_CoProcess_CharAutoMove());
		StartCoroutine(BM_CoProcessCharBossSkill());
		StartCoroutine(BM_CoCheckCookieHint());
		StartCoroutine(BM_CoCheckShowTileDir());
		StartCoroutine(BM_CoProcess_ExplodeSpecialCookie());
		StartCoroutine(BM_CoProcessGameEndRemoveSpecialCookie());
		StartCoroutine(BM_CoProcess_DontMoveCookieShow());
		StartCoroutine(BM_CoProcess_PlayTimer());
		
		if(m_iPVPStage > 0)
			StartCoroutine(BM_CoProcess_PVPNet());
		
		BM_GameController_LoadData(1);
	}
	
	
	/// <summary>
	/// A parameterless wrapper so Invoke can reach BM_CheckMapTimeAttack. It checks the section
	/// held in m_iIngameMapNum when the delay ends.
	/// </summary>
	private void InvDelayBM_CheckMapTimeAttack()
	{
		BM_CheckMapTimeAttack(m_iIngameMapNum);
	}
	
	/// <summary>
	/// Called from stage setup before the versus stage selection and before the stage table is
	/// read. The stage it sets is therefore what BM_SettingGameController loads, unless a versus
	/// stage replaces it.
	/// </summary>
	private void BM_TestLvBlcStart()
	{
		m_iIngameBagIdx[0] = 0;
		MonoSingleton<BM_cAppController>.Instance.m_aiTestLvBlcCharIndex[0] = 0;	// 기본블럭제거
		m_iIngameBagIdx[1] = -1;
		MonoSingleton<BM_cAppController>.Instance.m_aiTestLvBlcCharIndex[1] = 19;	// 세로줄제거
		m_iIngameBagIdx[2] = -1;
		MonoSingleton<BM_cAppController>.Instance.m_aiTestLvBlcCharIndex[2] = 24;	// 3x3제거

		for(int i=0; i<5; ++i)
		{
			MonoSingleton<BM_cAppController>.Instance.m_aiTestLvBlcMapMvCnt[i] = 0;
			MonoSingleton<BM_cAppController>.Instance.m_aiTestLvBlcMapScore[i] = 0;
		}
		MonoSingleton<BM_cAppController>.Instance.m_iTestLvBlcClearMvCnt = 0;
		MonoSingleton<BM_cAppController>.Instance.m_iTestLvBlcClearScore = 0;
		
		m_iIngameStageNum = MonoSingleton<BM_cAppController>.Instance.m_iTettLvBlcStartStage;
		
		// test result check
		if(MonoSingleton<BM_cAppController>.Instance.m_iTestLvBlcPlayCnt == 0)
		{
			string strResult = string.Empty;
			int iCharStarLevel = 1;
			
			MonoSingleton<BM_cAppController>.Instance.m_iTestLvBlcBestMvCnt = 1000;
			MonoSingleton<BM_cAppController>.Instance.m_iTestLvBlcBestScore = 0;
			MonoSingleton<BM_cAppController>.Instance.m_iTestLvBlcBestPlayCnt = 0;
			MonoSingleton<BM_cAppController>.Instance.m_iTestLvBlcClearCnt = 0;
			
			MonoSingleton<BM_cAppController>.Instance.m_strTestLvBlcText = "\r\n시작 시간 : " + System.DateTime.Now;
			MonoSingleton<BM_cAppController>.Instance.m_strTestLvBlcText += "\r\n* 스테이지 : " + (m_iIngameStageNum + 1) 
									+", 이동수 : " + MonoSingleton<BM_cAppController>.Instance.m_asGameManager[m_iIngameStageNum].iMoves;
			// Mission kinds without a case here, such as ESCAPE_CAGE and MATCHING, leave strResult
			// empty.
			switch(MonoSingleton<BM_cAppController>.Instance.m_asGameManager[m_iIngameStageNum].iMissionKind)
			{
				case (int)GAME_MISSION_KIND.BOSS: strResult = "보스전"; break;
				case (int)GAME_MISSION_KIND.MILK: strResult = "우유 섞기"; break;
				case (int)GAME_MISSION_KIND.SAVE_DUCK: strResult = "동물 구하기"; break;
				case (int)GAME_MISSION_KIND.MIX_DUCK: strResult = "동물 섞이"; break;
				case (int)GAME_MISSION_KIND.DEL_CHEESE: strResult = "치즈 제거"; break;
				case (int)GAME_MISSION_KIND.COLLECT_COOKIE: strResult = "쿠키 모으기"; break;
			}
			MonoSingleton<BM_cAppController>.Instance.m_strTestLvBlcText += ", 미션 : " + strResult;
			MonoSingleton<BM_cAppController>.Instance.m_strTestLvBlcText += "\r\n* 캐릭터 : ";
			for(int i=0;i<3;++i)
			{
				if(m_iIngameBagIdx[i] == -1)
					continue;

				// A character index packs kind and star level: index/5 is the kind and index%5 + 1
				// is the number of stars. For example, 19 gives kind 3 at 5 stars and 24 gives
				// kind 4 at 5 stars. With the bag set above, only slot 0 is listed (index 0: kind
				// 0, 1 star).
				iCharStarLevel = 1 + MonoSingleton<BM_cAppController>.Instance.m_aiTestLvBlcCharIndex[i] % 5;

				switch(MonoSingleton<BM_cAppController>.Instance.m_aiTestLvBlcCharIndex[i]/5)
				{
					case 0: strResult = "유나(기본블럭제거)[" + iCharStarLevel + "성] "; break;
					case 1: strResult = "사탕유령(퍼즐맵시간증가)[" + iCharStarLevel + "성] "; break;
					case 2: strResult = "핑크피그(가로줄제거)[" + iCharStarLevel + "성] "; break;
					case 3: strResult = "민트양(세로줄제거)[" + iCharStarLevel + "성] "; break;
					case 4: strResult = "퍼랭소(3x3제거)[" + iCharStarLevel + "성] "; break;
					case 5: strResult = "파르페콘(빨간색쿠키생성)[" + iCharStarLevel + "성] "; break;
				}
				MonoSingleton<BM_cAppController>.Instance.m_strTestLvBlcText += strResult;
			}
			MonoSingleton<BM_cAppController>.Instance.m_strTestLvBlcText += "\r\n";
		}
		else
			MonoSingleton<BM_cAppController>.Instance.m_strTestLvBlcText = string.Empty;
		
		// The count rises on every start, so the first run is numbered 1 when BM_TestLvBlcEnd
		// reports it.
		MonoSingleton<BM_cAppController>.Instance.m_iTestLvBlcPlayCnt++;
	}

	/// <summary>
	/// Map sections whose move type is 1 are played against the clock: the concept time restarts
	/// from its maximum (the stage's move count when no maximum was set). Other sections count
	/// moves.
	/// </summary>
	private void BM_CheckMapTimeAttack(int iMapNum)
	{
		// Any index outside m_aiIngameMoveType, including a negative one, leaves m_bTimeAttack as
		// it was.
		if(iMapNum < 0 || iMapNum >= m_aiIngameMoveType.Length)
			return;

		m_bTimeAttack = (m_aiIngameMoveType[iMapNum] == 1);
		if(m_bTimeAttack)
		{
			// A maximum of 0 or less falls back to the stage's move count, so 20 moves give a
			// 20-unit timer. Once set, that maximum is reused for later sections.
			if(m_fMaxConceptTime <= 0f)
				m_fMaxConceptTime = m_iMaxMoveCnt;
			m_fConceptTime = m_fMaxConceptTime;
			m_bConceptTimeCheck = false;
			MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetLbTimer(m_fConceptTime);
			MonoSingleton<BM_cUI_Ingame>.Instance.BM_FillGage(m_fConceptTime, m_fMaxConceptTime);
		}
	}

	/// <summary>
	/// Centres the camera on tile (iCamX, iCamY); the 9x9 play window then starts four tiles up and
	/// left of it.
	/// </summary>
	private void BM_MapCameraSetPos(int iCamX, int iCamY)
	{
		// For example, a camera on tile (6,8) gives start tiles 2 and 4. The start tiles are set
		// even when there is no main camera.
		m_iStartTile1 = iCamX - 4;
		m_iStartTile2 = iCamY - 4;
		if(Camera.main != null)
		{
			Vector3 v3Cam = Camera.main.transform.localPosition;
			// Keeps the camera's z and uses the same x, -y layout as Layer0 in BM_CreateMapObject.
			v3Cam.x = iCamX * TILE_SIZE;
			v3Cam.y = -iCamY * TILE_SIZE;
			Camera.main.transform.localPosition = v3Cam;
		}
	}

	/// <summary>
	/// Invoked after a pause while the camera travels over the map sections: it pans to section
	/// m_iMovingMapPosIndex at MAP_MOVE_SPEED a frame. The opening tour steps back to section 0 and
	/// then starts the stage; a move to a cleared stage's next section then sets up its mission.
	/// </summary>
	private void MovingMapDelay()
	{
		StartCoroutine(coMovingMap());

		System.Collections.IEnumerator coMovingMap()
		{
			// The target is read once, when the pan starts.
			int iCamX = m_sGameManager.aiCamPos[m_iMovingMapPosIndex, 0];
			int iCamY = m_sGameManager.aiCamPos[m_iMovingMapPosIndex, 1];
			if(Camera.main != null)
			{
				Transform trCam = Camera.main.transform;
				Vector3 v3Tar = new Vector3(iCamX * TILE_SIZE, -iCamY * TILE_SIZE, trCam.localPosition.z);
				// The camera moves a fixed MAP_MOVE_SPEED per frame, so pan time depends on frame
				// rate. The loop stops within one step of the target, and BM_MapCameraSetPos then
				// snaps the rest and updates the start tiles.
				while((v3Tar - trCam.localPosition).magnitude > MAP_MOVE_SPEED)
				{
					trCam.localPosition += (v3Tar - trCam.localPosition).normalized * MAP_MOVE_SPEED;
					yield return null;
				}
			}
			BM_MapCameraSetPos(iCamX, iCamY);

			// Each further tour step waits another 0.5 s.
			if(m_bMovingStartMapPos && m_iMovingMapPosIndex > 0)
			{
				m_iMovingMapPosIndex--;
				Invoke("MovingMapDelay", 0.5f);
				yield break;
			}

			m_bMovingMap = false;
			if(m_bMovingStartMapPos)
			{
				m_bMovingStartMapPos = false;
				StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.TweenMissionInfoReady());
				Invoke("InvDelayBM_CheckMapTimeAttack",0.1f);
				SetMatchingAllCookie();
			}
			else if(m_bMissionSettingMoveMap)
			{
				m_bMissionSettingMoveMap = false;
				BM_SetShowtime(18, true);
			}
		}
	}

	/// <summary>
	/// Puts on the in-game background music (boss, versus or normal stage), or stops it when
	/// music is switched off.
	/// </summary>
	public void BM_SetBgIngame()
	{
		int iSndIdx = 1;
		// Versus takes precedence over boss, so a versus boss stage plays sound 3.
		if(m_iPVPStage > 0)
			iSndIdx = 3;
		else if(m_iMissionKind == (int)GAME_MISSION_KIND.BOSS)
			iSndIdx = 2;
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySound(iSndIdx);
	}

	/// <summary>
	/// Versus progress at the start of a stage: each cleared stage is worth 33 of the 100, so the
	/// stage starts from 1 + 33 per clear and reaches the next step when its puzzle is done.
	/// </summary>
	private void BM_SetPVPProgress()
	{
		// Stage setup resets m_bPVPStageClearCnt to 0 before this call, so setup starts at 1. One
		// clear gives 34, two give 67 and three give 100; from four clears, the 133 is capped at
		// 100.
		m_iPVPProgressStartOffset = 1 + m_bPVPStageClearCnt * 33;
		m_iPVPProgress = m_iPVPProgressStartOffset;
		if(m_iPVPProgress > 100)
			m_iPVPProgress = 100;
		m_iPVPCurProgress = 0;
		m_iPVPCheckMaxProgress = 33;
		// Every progress checkpoint is cleared, and each step spans 33.
		Array.Clear(m_aiPVPCheckProgress, 0, m_aiPVPCheckProgress.Length);
		MonoSingleton<BM_cUI_Ingame>.Instance.BM_PVPProgress(0, m_iPVPProgress);
	}

	/// <summary>
	/// Marks every cookie on the map for the match check, so matches already lying on a new board
	/// are played out.
	/// </summary>
	private void SetMatchingAllCookie()
	{
		for(int y=0; y<m_iMapSizeH; ++y)
		{
			for(int x=0; x<m_iMapSizeW; ++x)
			{
				// Empty cells are skipped; every existing cookie gets iMatching 2.
				if(m_acCookie[y,x] != null)
					m_acCookie[y,x].iMatching = 2;
			}
		}
	}

	/// <summary>
	/// Level-balance auto play: whenever the player could touch, the swap of the current hint is
	/// made.
	/// </summary>
	private void BM_TestLvBlcProcessAutoPlay()
	{
		// Nothing happens while touch is blocked, when there is no hint (special type 0), or when
		// the hint coordinates are negative.
		if(BM_CheckDontTouch())
			return;
		if(m_sCookieHint.iCookieHintSpecialType == 0)
			return;
		if(m_sCookieHint.iCookieHintY < 0 || m_sCookieHint.iCookieHintX < 0)
			return;

		// The hint's source and target are copied into locals before Init_CookieHint and the
		// counter reset, and only then passed to BM_Process_MoveCookie as the swap.
		int iSelY = m_sCookieHint.iCookieHintY;
		int iSelX = m_sCookieHint.iCookieHintX;
		int iTarY = m_sCookieHint.iCookieHintMvY;
		int iTarX = m_sCookieHint.iCookieHintMvX;
		Init_CookieHint();
		iCheckHintCnt = 0;
		BM_Process_MoveCookie(iSelY, iSelX, iTarY, iTarX);
	}

	/// <summary>
	/// A level-balance run cleared its stage: the run's moves and score are added to the report,
	/// the best run is kept, the report is appended to its file, and the next run starts until the
	/// play count is reached. The leftover moves' showtime after the clear comes back here each
	/// round; a run already counted is not reported again.
	/// </summary>
	private void BM_TestLvBlcEnd()
	{
		BM_cAppController app = MonoSingleton<BM_cAppController>.Instance;
		// A clear count equal to the play count means this run has already been reported, so
		// repeated calls during the same run add nothing.
		if(app.m_iTestLvBlcClearCnt == app.m_iTestLvBlcPlayCnt)
			return;
		app.m_iTestLvBlcClearCnt++;
		// Only strictly fewer moves replace the best, so on a tie the earlier run stays. For
		// example, if run 1 clears in 40 moves and run 2 in 45, the best remains 40 from run 1.
		if(app.m_iTestLvBlcClearMvCnt < app.m_iTestLvBlcBestMvCnt)
		{
			app.m_iTestLvBlcBestMvCnt = app.m_iTestLvBlcClearMvCnt;
			app.m_iTestLvBlcBestScore = app.m_iTestLvBlcClearScore;
			app.m_iTestLvBlcBestPlayCnt = app.m_iTestLvBlcPlayCnt;
		}

		// Only the first run's text carries the header; later runs start from empty text and add
		// only their own lines.
		StringBuilder strb = new StringBuilder(app.m_strTestLvBlcText ?? string.Empty);
		strb.Append("\r\n").Append(app.m_iTestLvBlcPlayCnt).Append(" : ");
		strb.Append("이동수 ").Append(app.m_iTestLvBlcClearMvCnt).Append(", 점수 ").Append(app.m_iTestLvBlcClearScore);
		// One bracket per map section, numbered from 1, with that section's moves and score.
		for(int i=0; i<m_iIngameMaxMapNum; ++i)
		{
			strb.Append(" [").Append(i + 1).Append(" : ").Append(app.m_aiTestLvBlcMapMvCnt[i]).Append(", ").Append(app.m_aiTestLvBlcMapScore[i]).Append("]");
		}
		strb.Append("\r\n* 클리어 ").Append(app.m_iTestLvBlcClearCnt).Append("/").Append(app.m_iTestLvBlcPlayCnt);
		strb.Append(", 최고 : ").Append(app.m_iTestLvBlcBestPlayCnt).Append("회 이동수 ").Append(app.m_iTestLvBlcBestMvCnt).Append(", 점수 ").Append(app.m_iTestLvBlcBestScore);
		// FileMode 6 appends to the report.
		BM_cFileManager.BM_WriteFile(BM_cAppController.DAT_TESTLVBLC, strb.ToString(), false, 6);

		// Reloads the in-game scene for another run until the play count reaches the maximum;
		// after the last run, nothing further starts here.
		if(app.m_iTestLvBlcPlayCnt < app.m_iTestLvBlcMaxPlayCnt)
			MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eINGAME);
	}
}

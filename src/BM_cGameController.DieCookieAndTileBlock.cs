/*
 * Handles what happens when a cookie on the board dies, changes colour or is scored, and places or
 * clears blocks on board tiles. DieCookie is the central path. It may only peel a covering tile
 * block, or it may queue a special cookie's explosion instead of removing it. Otherwise it strips
 * lower blocks, plays effects, adds score, feeds the collect-cookie mission, gauges and boss
 * damage, and returns the cookie to its pool. BM_CreateTileBlock writes a block value into
 * m_asTile, draws it through m_asBlockObj's layer renderers and, for mirrors, registers a
 * _sMirrorInfo entry that a shared coroutine processes. Score changes funnel through
 * BM_SetPlayScore, which also drives the PVP attack gauge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	/// <summary>
	/// Returns true only for a special cookie on a matching tile whose type and cell are not yet in
	/// lShowtimeExplode. When bReal is false, nothing is queued, so callers can use it as a pure
	/// query; with bReal true the cookie is added to the show list once.
	/// </summary>
	public bool CheckDieCookieSpecialMatching(BM_cCookie cSelCookie, bool bReal)
	{
		if(cSelCookie == null)
		{
			return false;
		}

		if(!BM_IsMatchingCookieTile(cSelCookie.iRow, cSelCookie.iCol))
		{
			return false;
		}

		int iScookieType = GetCookieSpecialType(cSelCookie.eMyKind);
		if(iScookieType != 0)
		{
			bool bNewScookie = true;
			// Entries are matched on type plus cell, with iIdxX compared to the column and iIdxY
			// to the row, so the same cell can hold different special types.
			for(int i=0; i<lShowtimeExplode.Count; i++)
			{
				if(lShowtimeExplode[i].iSCookieType == iScookieType)
				{
					if(lShowtimeExplode[i].iIdxX == cSelCookie.iCol)
					{
						if(lShowtimeExplode[i].iIdxY == cSelCookie.iRow)
						{
							bNewScookie = false;
							break;
						}
					}
				}
			}

			if(bNewScookie)
			{
				if(bReal)
				{
					BM_AddShowList(cSelCookie, -1, -1, iScookieType);
				}
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Does nothing when eChangeCookie is zero. Otherwise it turns the cookie at [iRow, iCol] into
	/// its pending kind; the sprite table is indexed by kind minus one, so kind 1 uses sprite 0.
	/// </summary>
	public void ChangeColorCookie(int iRow, int iCol, int iShowtimeListType)
	{
		BM_cCookie cSelCookie = m_acCookie[iRow, iCol];
		if((int)cSelCookie.eChangeCookie == 0)
		{
			return;
		}

		cSelCookie.eMyKind = cSelCookie.eChangeCookie;
		cSelCookie.eMyShuffleKind = cSelCookie.eChangeCookie;
		cSelCookie.SetSpriteRendererValue();
		cSelCookie.sprrdrCookie.sprite = m_asprCookies[(int)(cSelCookie.eChangeCookie-1)];

		// List type 0 marks the cookie as matched and stops its scale oscillation; any other type
		// only flags it for showtime handling.
		if(iShowtimeListType == 0 )
        {
			cSelCookie.iMatching = 2;
			cSelCookie.BM_OcilScale(false);
		}
		else
		{
			cSelCookie.bShowtime = true;
		}
	}

	/// <summary>
	/// Unlike ChangeColorCookie, this does not check eChangeCookie for zero before indexing the
	/// sprite table with it minus one. A non-negative index also records which rainbow show-list
	/// entry the cookie belongs to.
	/// </summary>
	public void ChangeCookie(BM_cCookie cSelCookie, int iShowtimeListIdx = -1)
    {
		cSelCookie.eMyKind = cSelCookie.eChangeCookie;
		cSelCookie.eMyShuffleKind = cSelCookie.eChangeCookie;
		cSelCookie.SetSpriteRendererValue();
		cSelCookie.sprrdrCookie.sprite = m_asprCookies[(int)(cSelCookie.eChangeCookie-1)];

		if(iShowtimeListIdx > -1)
        {
			cSelCookie.bShowtime = true;
			cSelCookie.iRainbowShowListIdx = iShowtimeListIdx;
		}
    }

	/// <summary>
	/// iType 1, 2 and 3 play the pop effect and fade; 1 and 3 also delay pool removal by 0.1 s, and
	/// only 1 lets a special cookie explode instead of dying.
	/// </summary>
	public void DieCookie(int iType, BM_cCookie cSelCookie, int iEftype = 0, int iDieHow = 0)
    {
		if(cSelCookie == null)
        {
			return ;
        }
		// Colour and special type are read before any block removal so the mission and effect
		// steps below see the cookie's kind as it died.
		BM_eCookieColor iCookieColor = GetCookieColor(cSelCookie.eMyKind);
		int iInGameMisType = 0;


		int iScookieType = GetCookieSpecialType(cSelCookie.eMyKind);

        // If a kind-3 block on this cell is removed, the hit is spent on that block. The cookie
        // survives with its matching state settled and its rainbow effects cleared, and none of
        // the scoring below runs.
        if(BM_RemoveTileBlock(3, cSelCookie.iRow, cSelCookie.iCol, iDieHow) == true)
        {
			cSelCookie.BM_OcilScale(false);
			cSelCookie.iMatching = 2;
			cSelCookie.bShowtime = false;
			if(cSelCookie.goRainbowHit != null)
            {
				Destroy(cSelCookie.goRainbowHit);
			}
			if(cSelCookie.goRainbowEf != null)
            {
				Destroy(cSelCookie.goRainbowEf);
			}

			return ;
		}
		if(iType == 1)
        {
			// A special cookie not yet queued is registered in the show list and gets its
			// explosion effect. It is left alive here for the show-list processing.
			if(CheckDieCookieSpecialMatching(cSelCookie, true) == true)
			{
				StartCoroutine(BM_CoStartInGameEf(eSCOOKIE_3X3_3X3, cSelCookie, -1, -1, 
								0, 0, 0.0f, 0.0f, 0 ));
				return ;
			}
		}

		// Kind 1 is removed before kind 0 on the same cell; both calls run whatever the first
		// returns.
		BM_RemoveTileBlock(1, cSelCookie.iRow, cSelCookie.iCol, iDieHow);
		BM_RemoveTileBlock(0, cSelCookie.iRow, cSelCookie.iCol, iDieHow);

		if(iType == 1 || iType == 2 || iType == 3)
        {
			// Only kinds below 64 get the colour pop effect, whose id is 35 plus the colour value;
			// the fade to fully transparent runs for all of these types.
			if((int)cSelCookie.eMyKind < 64)
            {
				StartCoroutine(BM_CoStartInGameEf(35 + (int)iCookieColor,
                                cSelCookie, -1, -1, 0, 0, 0.0f, 0.0f, 0));
            }
			StartCoroutine(cSelCookie.BM_ChangeColor(new Color(1,1,1,0), 0.001f));
		}

        if( cSelCookie.iScoreBouns > 0 )
        {
            // Bonus score grows with the auto-match count stored on the cookie when it was scored:
            // 30 × 2 × 3 = 180 for a second chain on a cookie with bonus 3.
            BM_SetPlayScore(30 * cSelCookie.iScoreAutoMatchingCnt * cSelCookie.iScoreBouns);
        }

        // Mission kind 5 counts plain cookies only (special type 0). m_aiCollectCookieKind holds
        // colour plus one, so a cookie of colour 2 matches a slot holding 3.
        switch(m_iMissionKind)
        {
            case 5:
            {
				if(iScookieType == 0)
				{
					bool bFindColor = false;
					iInGameMisType = (int)iCookieColor;
					// With stage type -1 only the current map's slot is compared; otherwise every
					// colour slot is searched and the first match wins. In both cases
					// iInGameMisType ends as the matching slot index.
					if(m_iCollectCookieStageType == -1)
					{					
						if(m_aiCollectCookieKind[m_iIngameMapNum] == iInGameMisType + 1)
						{
							iInGameMisType = m_iIngameMapNum;
							bFindColor = true;
						}
					}
					else
					{
						for(int i = 0; i < m_iCookieColorCnt; i++)
						{
							if(m_aiCollectCookieKind[i] == iInGameMisType + 1)
							{
								iInGameMisType = i;
								bFindColor = true;
								break;
							}
						}
					}

					if(bFindColor == true)
					{
						int iElementNum = 0;
						GameObject goFlyObj;
						Vector3 vTargetPos;
						float fPosx = BM_PosCookie2Char(0, cSelCookie.iCol, AdjustCookieCharUIPosGap(4));
						float fPosy = BM_PosCookie2Char(1, cSelCookie.iRow, AdjustCookieCharUIPosGap(5));
						float fSc = 0.7f;
						// Kinds 1 to 7 map to UI elements 0 to 6; any other value leaves element
						// 0.
						switch(m_aiCollectCookieKind[iInGameMisType]) {
                            case 1: iElementNum = 0; break;
                            case 2: iElementNum = 1; break;
                            case 3: iElementNum = 2; break;
                            case 4: iElementNum = 3; break;
                            case 5: iElementNum = 4; break;
                            case 6: iElementNum = 5; break;
                            case 7: iElementNum = 6; break;
                        }
						// The mission icon is created at the cookie's board position at 0.7 scale
						// and flown to the target position reported by the UI.
						goFlyObj = MonoSingleton<BM_cUI_Ingame>.Instance.TransformMissionObject(out vTargetPos, iElementNum, m_iIngameMapNum, true);
						goFlyObj.transform.localScale = new Vector3(fSc, fSc, fSc);
						goFlyObj.transform.localPosition = new Vector3(fPosx, fPosy, 0.0f);
						goFlyObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
						// 플라이 에니메이션 실행 
						StartCoroutine(BM_CoStartFlyObjectEf(goFlyObj, 2, iInGameMisType, -1, 
							vTargetPos.x, vTargetPos.y, 0, fSc, 0.0f));
					}
				}
                break;
            }
        }

		CharGageUp(cSelCookie);
		BM_BossCharGetDamage(cSelCookie);


		// bDying is set before removal so code running during the 0.1 s delay can see the cookie
		// is already on its way out.
		cSelCookie.bDying = true;
		if (iType == 1 || iType == 3)
        {
			StartCoroutine(BM_coDieCookieWaitTime(cSelCookie, 0.1f));
		}
		else
        {
			m_opCookie.OPool_RemoveCookieItem(cSelCookie.gameObject);
		}
	}

	/// <summary>
	/// Destroys the cookie's rainbow effect objects and gives back its show-list slot. The index is
	/// reset to 0 after the decrement, so a second call for the same cookie does not decrement
	/// again.
	/// </summary>
	public void BM_CheckShowtimeIdxCookie(GameObject gameObject)
    {
		BM_cCookie cKookie = gameObject.GetComponent<BM_cCookie>();

		if(cKookie.goRainbowHit != null)
		{
			GameObject.Destroy(cKookie.goRainbowHit);		
		}

		if(cKookie.goRainbowEf != null)
		{
			GameObject.Destroy(cKookie.goRainbowEf);		
		}

		if(cKookie.m_iShowListIdx > 0)
		{
			BM_MinusShowListValue(cKookie.m_iShowListIdx);
			cKookie.m_iShowListIdx = 0;
		}
	}

	/// <summary>
	/// The null check comes after the wait because the cookie can be destroyed during the delay;
	/// Unity's == null is true for destroyed objects.
	/// </summary>
	public IEnumerator BM_coDieCookieWaitTime(BM_cCookie cSelCookie, float fTime)
    {
		if(fTime > 0)
		{
			yield return new WaitForSeconds(fTime);
		}

		if(cSelCookie == null)
		{
			yield break;
		}

		m_opCookie.OPool_RemoveCookieItem(cSelCookie.gameObject);
	}

	/// <summary>
	/// Scans a 9 by 9 window of the grid starting at row m_iStartTile2 and column m_iStartTile1. It
	/// clears the grid slot that holds this object and drops the object from lMovingCookie.
	/// </summary>
	public void BM_CheckDieArrayCookie(GameObject gameObject)
	{
		for(int i = m_iStartTile2; i < m_iStartTile2 + 9; i++)
		{
			for(int j = m_iStartTile1; j < m_iStartTile1 + 9; j++)
			{
				if(m_acCookie[i, j] && m_acCookie[i, j].gameObject == gameObject)
				{
					m_acCookie[i, j] = null;
					for(int k = 0; k < lMovingCookie.size; k++)
					{
						if(lMovingCookie[k] != null)
						{
							if(lMovingCookie[k].gameObject == gameObject)
							{
								lMovingCookie.Remove(lMovingCookie[k]);
								k = 0;
							}
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// Tutorial play adds no score at all. In the level-balance test mode the points are also added
    /// to the current map's total and to the overall clear score.
    /// </summary>
    public void BM_SetPlayScore(int iScore)
    {

        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
        {
            return ;
        }

		if(MonoSingleton<BM_cAppController>.Instance.m_bTestLvBlc) {
			MonoSingleton<BM_cAppController>.Instance.m_aiTestLvBlcMapScore[m_iIngameMapNum] += iScore;
			// The clear score is the sum of the maps' scores.
			MonoSingleton<BM_cAppController>.Instance.m_iTestLvBlcClearScore += iScore;
		}

        m_iGameScore += iScore;

		MonoSingleton<BM_cUI_Ingame>.Instance.BM_FillGage(-1.0f, 0.0f);

		// In PVP mode 1 the attack gauge takes the same points and is clamped at MAX_PVP_ATT_GAGE.
		// The UI bar is shown as gauge/7000 and is only refreshed while the attack is not yet
		// ready.
		if(m_iPVPStage > 0) {
			switch(m_iPVPMode) {
				case 1 : {
					m_iPVPAttGage += iScore;
					if(m_iPVPAttGage >= MAX_PVP_ATT_GAGE) {
						m_iPVPAttGage = MAX_PVP_ATT_GAGE;
					}
					if(m_bPVPAttReady == false) {
						MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetPVPSkillGauge((float)m_iPVPAttGage/7000.0f);
					}
					// Full Gauge
					if(m_iPVPAttGage >= MAX_PVP_ATT_GAGE && m_bPVPAttMyShield == false) {
						m_bPVPAttReady = true;
						MonoSingleton<BM_cUI_Ingame>.Instance.HelpPvpTextFullGauge(true);
						// The flag is cleared before being passed on, so OpenHelpPvpText receives
						// false and this branch runs only while bEnableHelp was still set.
						if(MonoSingleton<BM_cUI_Ingame>.Instance.bEnableHelp == true) {
							MonoSingleton<BM_cUI_Ingame>.Instance.bEnableHelp = false;
							MonoSingleton<BM_cUI_Ingame>.Instance.OpenHelpPvpText(MonoSingleton<BM_cUI_Ingame>.Instance.bEnableHelp);
						}
					}
					break;
				}
			}
		}
    }

	/// <summary>
	/// After the delay, only type 2 acts: it tries to remove a kind-2 block and falls back to kind
	/// 0 only when that returns false, so one call removes at most one of them.
	/// </summary>
	public IEnumerator ShowtimeRemoveBlock(int iType, int iMvIdx2, int iMvIdx1, float fTime)
	{
		if(fTime > 0)
		{
			yield return new WaitForSeconds(fTime);
		}

		if(iType == 2)
		{
			if(BM_RemoveTileBlock(2, iMvIdx2, iMvIdx1, 0) == false)
			{
				BM_RemoveTileBlock(0, iMvIdx2, iMvIdx1, 0);
			}
		}
	}

    /// <summary>
    /// Tells whether a block of iKind may be placed on a cell; unknown kinds return false. Block
    /// tiles are refused first unless the tile's i1W_5 is 1.
    /// </summary>
    private bool BM_CheckCreateTileBlock(int iKind, int nSelIdx2, int nSelIdx1, int iValue = 0)
    {
		_sTileInfo asTileInfo = m_asTile[nSelIdx2, nSelIdx1];

		if(asTileInfo.i1W_5 != 1)
		{
			if(BM_IsBlockTile(nSelIdx2, nSelIdx1 ))
			{
				return false;
			}
		}


        switch (iKind)
        {
            case 0:
            {
				if(asTileInfo.i6B_123 == 0)
                {
					return true;
				}
				break;
            }

            case 1:
            {
				if(m_acCookie[nSelIdx2, nSelIdx1] != null && asTileInfo.i6B_123 == 0)
                {
					return true;
				}
				break;
            }

            // i6B_123 values 11 to 16 reject kind 2 outright; otherwise it is allowed only on a
            // tile that BM_IsBatchCookieTile accepts.
            case 2:  
            {
				if(asTileInfo.i6B_123 >= 11 && asTileInfo.i6B_123 <= 16 )
                {
					return false;
				}
				if(BM_IsBatchCookieTile(nSelIdx2, nSelIdx1) == true)
                {
					return true;
				}
				break;
            }

            case 3:
            {
				if(asTileInfo.i4B_123 < 4 )
				{
					return true;
				}
				break;
			}

            case 4:
            {
				if(asTileInfo.i4B_123 == 0 && asTileInfo.i6B_123 == 0 )
				{
					return true;
				}
				break;
            }

            case 5:
            {
				// Kind 5 needs a cookie and either an empty i6B_123 or one from 11 to 15; 16 is
				// refused.
				if(m_acCookie[nSelIdx2, nSelIdx1] != null
						&& (asTileInfo.i6B_123 == 0 ||(asTileInfo.i6B_123 >= 11 && asTileInfo.i6B_123 < 16)))
				{
					return true;
				}
                break;
            }
            case 6:
                {
                    if (asTileInfo.i6B_123 == 0)
                    {
                        return true;
                    }
                    break;
                }
        }

        return false;
    }

    /// <summary>
    /// Returns true when something was placed. nSelIdx1 is the column and nSelIdx2 the row;
    /// out-of-range cells return false with no change. i6B_123 blocks are drawn on layer 3 and
    /// i4B_123 blocks on layer 2. Each successful kind removes milk from the cell and activates
    /// layer 4.
    /// </summary>
    public bool BM_CreateTileBlock(int iKind, int nSelIdx2, int nSelIdx1, int iValue, bool bSnd = true)
    {
        int i1element = 0;
        int i4element = 0;
        int i6element = 0;
        Transform rstrBaseLayer;

        bool bCreatable = false;
        if (nSelIdx1 < 0 || nSelIdx1 >= m_iMapSizeW)
        {
            return bCreatable;
        }

        if (nSelIdx2 < 0 || nSelIdx2 >= m_iMapSizeH)
        {
            return bCreatable;
        }

        switch (iKind)
        {
            case 0: 
            {
                // Kind 0 only fills an empty i6B_123: iValue 2 stores 3 and draws sprite 28.
                if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 0)
                {
                    bCreatable = true;
                    m_asTile[nSelIdx2, nSelIdx1].i6B_123 = iValue + 1;

                    rstrBaseLayer = m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[3];
                    i1element = 26 + iValue;

                    BM_SetBlockImg(nSelIdx2, nSelIdx1, 3, m_asprBlocks[i1element]);
                    rstrBaseLayer.localScale = new Vector3(1f, 1f, 1f);
                    rstrBaseLayer.localPosition = new Vector3(nSelIdx1 * TILE_SIZE,
                                              -nSelIdx2 * TILE_SIZE, 0.0f);
                    rstrBaseLayer.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                    // Sorting order rises by 50 per row and 1 per column: row 2, column 3 gives
                    // BLOCK_SORTINGORDER_S + 15103, so lower rows draw over higher ones.
                    m_asBlockObj[nSelIdx2, nSelIdx1].asprrdrLayer[3].sortingOrder =
                        BLOCK_SORTINGORDER_S + (nSelIdx2 * 50) + nSelIdx1 + 15000;

                    BM_RemoveMilk(nSelIdx2, nSelIdx1);

                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(83);

                    rstrBaseLayer = m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[4];
                    rstrBaseLayer.gameObject.SetActive(true);
                }
                break;
            }
            case 1: 
            {
                if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 0)
                {
					bCreatable = true;
                    m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 6;

                    rstrBaseLayer = m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[3];
                    BM_SetBlockImg(nSelIdx2, nSelIdx1, 3, m_asprBlocks[31]);

                    rstrBaseLayer.localScale = new Vector3(1f, 1f, 1f);
                    rstrBaseLayer.localPosition = new Vector3(  nSelIdx1 * TILE_SIZE,
                                              -nSelIdx2 * TILE_SIZE, 0.0f);
                    rstrBaseLayer.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                    m_asBlockObj[nSelIdx2, nSelIdx1].asprrdrLayer[3].sortingOrder =
                        BLOCK_SORTINGORDER_S + (nSelIdx2 * 50) + nSelIdx1 + 15000;

                    BM_RemoveMilk(nSelIdx2, nSelIdx1);

                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(84);

                    rstrBaseLayer = m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[4];
                    rstrBaseLayer.gameObject.SetActive(true);
                }
                break;
            }

            case 2:  
            {
                // Kind 2 only acts when the stored value changes, and each time it does,
                // m_iMaxCheeseCnt grows by one.
                if (m_asTile[nSelIdx2, nSelIdx1].i4B_123 != iValue)
                {
					bCreatable = true;
                    m_asTile[nSelIdx2, nSelIdx1].i4B_123 = iValue;

                    rstrBaseLayer = m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[2];
                    BM_SetBlockImg(nSelIdx2, nSelIdx1, 2, m_asprBlocks[8]);

                    rstrBaseLayer.localScale = new Vector3(1f, 1f, 1f);
                    rstrBaseLayer.localPosition = new Vector3(  nSelIdx1 * TILE_SIZE,
                                              -nSelIdx2 * TILE_SIZE,0.0f);
                    rstrBaseLayer.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

                    BM_StartAniCheese(nSelIdx2, nSelIdx1, 2);

                    BM_RemoveMilk(nSelIdx2, nSelIdx1);
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(92);

            		rstrBaseLayer = m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[4];
                    rstrBaseLayer.gameObject.SetActive(true);
                
                    m_iMaxCheeseCnt++;
                }
                break;
            }

            case 3:  
            {
                // Kind 3 stores iValue over any current value below 3. Values 1 to 3 pick sprites
                // 1 to 3 and lift the layer 3 units down; any other value uses sprite 0 with no
                // offset.
                if (m_asTile[nSelIdx2, nSelIdx1].i4B_123 < 3)
                {
					bCreatable = true;
                    m_asTile[nSelIdx2, nSelIdx1].i4B_123 = iValue;

                    rstrBaseLayer = m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[2];
					i4element = 0;
					int iPosy = 0;
                    switch (m_asTile[nSelIdx2, nSelIdx1].i4B_123)
                    {
                        case 1: i4element = 1; iPosy = -3;  break;
                        case 2: i4element = 2;  iPosy = -3; break;
                        case 3: i4element = 3; iPosy = -3; break;
                    }

                    BM_SetBlockImg(nSelIdx2, nSelIdx1, 2, m_asprBlocks[i4element]);
                    rstrBaseLayer.localScale = new Vector3(1f, 1f, 1f);
                    rstrBaseLayer.localPosition = new Vector3(  nSelIdx1 * TILE_SIZE,
                        -nSelIdx2 * TILE_SIZE + iPosy, 0.0f);
                    rstrBaseLayer.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

                    BM_RemoveMilk(nSelIdx2, nSelIdx1);

					if(bSnd) {
						MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(SPAWNRATIO_H);
					}

                    rstrBaseLayer = m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[4];
                    rstrBaseLayer.gameObject.SetActive(true);
                }
                break;
            }
            case 4:  
            {

                if (m_asTile[nSelIdx2, nSelIdx1].i4B_123 == 0)
                {
                    rstrBaseLayer = m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[2];
					bCreatable = true;

					// Kind 4 stores 11 + (iValue-1)*2, plus one when Random.Range(0, 100) returns
					// 51 to 99 (49 of 100 outcomes). iValue 2 thus stores 13 or 14, drawn with
					// sprite 12 or 13.
					i4element = 11 + (iValue-1)*2;
					if(UnityEngine.Random.Range(0, 100) > 50) {
						i4element++;
					}
                    m_asTile[nSelIdx2, nSelIdx1].i4B_123 = i4element;
                    switch (i4element)
                    {
                        case 11: i6element = 10;  break;
                        case 12: i6element = 11; break;
                        case 13: i6element = 12; break;
                        case 14: i6element = 13; break;
                        case 15: i6element = 14; break;
                        case 16: i6element = 15; break;
                    }

                    BM_SetBlockImg(nSelIdx2, nSelIdx1, 2, m_asprBlocks[i6element]);
                    rstrBaseLayer.localScale = new Vector3(1f, 1f, 1f);
                    rstrBaseLayer.localPosition = new Vector3(  nSelIdx1 * TILE_SIZE,
                                                          -nSelIdx2 * TILE_SIZE, 0.0f);
                    rstrBaseLayer.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

                    BM_RemoveMilk(nSelIdx2, nSelIdx1);

					MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(SPAWNRATIO_H);
					// The tile value is written before BM_Add2MirrorInfo reads it to pick the
					// facing. The coroutine is started only when this is the first entry in
					// m_lMirrorInfo, so later mirrors join the running one.
					BM_Add2MirrorInfo(nSelIdx2, nSelIdx1);

					if(m_lMirrorInfo.Count == 1) {
						StartCoroutine(BM_CoProcess_Mirror());
					}
                }
                break;
            }
            case 5:  
            {

                if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 0)
                {
					bCreatable = true;
                    // Kind 5 maps iValue 1 to i6B_123 11 and sprite 186, keeping the 11-and-up
                    // range that BM_CheckCreateTileBlock treats specially. It plays no sound.
                    m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 11 + iValue-1;

                    rstrBaseLayer = m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[3];
					i1element = 186 + iValue-1;

                    BM_SetBlockImg(nSelIdx2, nSelIdx1, 3, m_asprBlocks[i1element]);
                    rstrBaseLayer.localScale = new Vector3(1f, 1f, 1f);
                    rstrBaseLayer.localPosition = new Vector3(  nSelIdx1 * TILE_SIZE,
                                                          -nSelIdx2 * TILE_SIZE, 0.0f);
                    rstrBaseLayer.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                    m_asBlockObj[nSelIdx2, nSelIdx1].asprrdrLayer[3].sortingOrder =
                       BLOCK_SORTINGORDER_S + (nSelIdx2 * 50) + nSelIdx1 + 15000;

                    BM_RemoveMilk(nSelIdx2, nSelIdx1);

                    rstrBaseLayer = m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[4];
                    rstrBaseLayer.gameObject.SetActive(true);
                }
                break;
            }
            case 6:
                {

                    if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 0)
                    {
						bCreatable = true;
                        m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 7;

                        rstrBaseLayer = m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[3];
                        BM_SetBlockImg(nSelIdx2, nSelIdx1, 3, m_asprBlocks[32]);

                        rstrBaseLayer.localScale = new Vector3(1f, 1f, 1f);
                        rstrBaseLayer.localPosition = new Vector3(nSelIdx1 * TILE_SIZE,
                                                  -nSelIdx2 * TILE_SIZE, 0.0f);
                        rstrBaseLayer.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                        m_asBlockObj[nSelIdx2, nSelIdx1].asprrdrLayer[3].sortingOrder =
                            BLOCK_SORTINGORDER_S + (nSelIdx2 * 50) + nSelIdx1 + 15000;

                        BM_RemoveMilk(nSelIdx2, nSelIdx1);

                        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(84);

                        rstrBaseLayer = m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[4];
                        rstrBaseLayer.gameObject.SetActive(true);
                    }
                    break;
                }
            case 7:
            {
                // Kind 7 ignores the current tile state: it returns any cookie to the pool and
                // repeats each removal kind until it reports nothing left before storing iValue.
                if (m_acCookie[nSelIdx2, nSelIdx1] != null)
                {
                    m_opCookie.OPool_RemoveCookieItem(m_acCookie[nSelIdx2, nSelIdx1].gameObject);
                }
                while (BM_RemoveTileBlock(0, nSelIdx2, nSelIdx1, 0)) { }
                while (BM_RemoveTileBlock(2, nSelIdx2, nSelIdx1, 0)) { }
                while (BM_RemoveTileBlock(3, nSelIdx2, nSelIdx1, 0)) { }

				bCreatable = true;
                m_asTile[nSelIdx2, nSelIdx1].i4B_123 = iValue;

                rstrBaseLayer = m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[2];
				i1element = 277;

                BM_SetBlockImg(nSelIdx2, nSelIdx1, 2, m_asprBlocks[i1element]);
                rstrBaseLayer.localScale = new Vector3(1f, 1f, 1f);
                rstrBaseLayer.localPosition = new Vector3(  nSelIdx1 * TILE_SIZE,
                                                      -nSelIdx2 * TILE_SIZE, 0.0f);
                rstrBaseLayer.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

                BM_RemoveMilk(nSelIdx2, nSelIdx1);

                rstrBaseLayer = m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[4];
                rstrBaseLayer.gameObject.SetActive(true);
                break;
            }
            case 8:
            {
				// Kind 8 overwrites i4B_123 unconditionally and, unlike kind 7, leaves cookies and
				// other blocks in place.
				bCreatable = true;
                m_asTile[nSelIdx2, nSelIdx1].i4B_123 = iValue;

                rstrBaseLayer = m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[2];
                BM_SetBlockImg(nSelIdx2, nSelIdx1, 2, m_asprBlocks[278]);

                rstrBaseLayer.localScale = new Vector3(1f, 1f, 1f);
                rstrBaseLayer.localPosition = new Vector3(  nSelIdx1 * TILE_SIZE,
                                                      -nSelIdx2 * TILE_SIZE, 0.0f);
                rstrBaseLayer.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

                BM_RemoveMilk(nSelIdx2, nSelIdx1);

                rstrBaseLayer = m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[4];
                rstrBaseLayer.gameObject.SetActive(true);
                break;
            }
        }
        return bCreatable;
    }

	/// <summary>
	/// Builds a fresh mirror entry for the cell with all counters at zero, the entry live and its
	/// own empty data list, then appends it to m_lMirrorInfo.
	/// </summary>
	private void BM_Add2MirrorInfo(int nSelIdx2, int nSelIdx1)
	{
		_sTileInfo asTileInfo = m_asTile[nSelIdx2, nSelIdx1];
		_sMirrorInfo sMirrorInfo;

		sMirrorInfo.iPosx = nSelIdx1;
		sMirrorInfo.iPosy = nSelIdx2;
		sMirrorInfo.iMirrorAniCnt = 0;
		sMirrorInfo.iMirrorAniType = 0;

		sMirrorInfo.iMirrorProcCnt = 0;
		sMirrorInfo.goMirrorActiveEf = null;
		sMirrorInfo.bMirrorLive = true;
		sMirrorInfo.iMirrorDir = 0;

		// 거울보는방향
		if((asTileInfo.i4B_123 - 11) % 2 == 0)
		{
			sMirrorInfo.iMirrorDir = 0; // 방향 L  +  Pc 상하보기
		}
		else
		{
			sMirrorInfo.iMirrorDir = 1; // 방향 R
		}

		sMirrorInfo.lMirrorData = new List<_sMirrorData>();		
		m_lMirrorInfo.Add(sMirrorInfo);
	}
}

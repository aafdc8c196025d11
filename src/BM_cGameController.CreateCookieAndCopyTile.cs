/*
 * Sets up the cookie board and runs small timed sprite effects for the game controller.
 * BM_SettingCreateCookie decodes the level's allowed cookie colors from the decimal digits of
 * iCookieSpawn. It then fills every cookie tile, rerolling a color or wiping the board and
 * starting over until no placed cookie reports a match; BM_RemoveAllCookie does that wipe through
 * the pool. The coroutines change sprites or alpha on fixed timers: the looping ones walk a 9x9
 * window that starts at m_iStartTile2/m_iStartTile1, and the others reset per-index animation
 * state when they end. Two copy methods move a tile record field by field, one into the board grid
 * and one into a ref struct.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController> {

	/// <summary>
	/// Waits SKILL_EF_BG_BLACK_TIME seconds, then sets iSlotMachineAniCnt to zero on every list
	/// entry whose iSlotMachineIndex equals iIndex, not only the first. If nothing matches, nothing
	/// changes.
	/// </summary>
	private System.Collections.IEnumerator BM_coSlotMachineReset(int iIndex)
	{
		yield return new WaitForSeconds(SKILL_EF_BG_BLACK_TIME);
		for (int index = 0; index < m_lSlotMachineInfo.Count; ++index)
		{
			if (m_lSlotMachineInfo[index].iSlotMachineIndex == iIndex)
			{
				// The entry is read into a local, changed and stored back at the same index, so
				// the new count ends up in the list itself rather than in a temporary copy.
				BM_cGameController._sSlotMachineInfo lSlotMachineInfo = m_lSlotMachineInfo[index];
				lSlotMachineInfo.iSlotMachineAniCnt = 0;
				m_lSlotMachineInfo[index] = lSlotMachineInfo;
			}
		}
	}

    /// <summary>
    /// Fades the volcano chocolate layers for entry iIndex according to its iVolcaChocoStep. Step 0
    /// fades the 3-step layer out and then clears its sprite. Step 1 fades the 2-step layer in.
    /// Step 2 cross-fades, fading the 2-step layer out while the 3-step layer fades in. Alpha moves
    /// by 0.1 every 0.1 seconds, so a full fade takes about ten ticks, roughly one second. At the
    /// end bColorAni is cleared and the local copy is written back to m_lVolcaChocoInfo.
    /// </summary>
    private IEnumerator BM_VolcanoChocoFireAni(int iIndex)
    {
        Color cLayerColor = new Color(1f, 1f, 1f, 1f);     // 현재 단계 Layer의 색
        Color cNextColor  = new Color(1f, 1f, 1f, 1f);     // 다음 단계 Layer의 색
        bool  bDone       = false;

        // Works on a local copy of the entry, and only the write at the very end stores it back
        // into the list.
        BM_cGameController._sVolcaChocoInfo sVolcaInfo = m_lVolcaChocoInfo[iIndex];

        switch (sVolcaInfo.iVolcaChocoStep)
        {
            case 0:
                // Step 0 starts from whatever alpha the 3-step renderer has now, so a layer that
                // is already partly faded finishes sooner.
                cLayerColor = sVolcaInfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>().color;
                break;

            case 1:
                cLayerColor = new Color(1f, 1f, 1f, 0f);
                // For step 1 the index is 286 + 1 - 1 = 286. The sprite is swapped in while
                // cLayerColor starts at alpha 0, so it can appear through the fade-in.
                sVolcaInfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[286 + sVolcaInfo.iVolcaChocoStep - 1];
                break;

            case 2:
                cLayerColor = sVolcaInfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>().color;
                cNextColor  = new Color(1f, 1f, 1f, 0f);
                // For step 2 the index is 286 + 2 - 1 = 287, set on the 3-step layer, which fades
                // in from cNextColor's alpha of 0.
                sVolcaInfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[286 + sVolcaInfo.iVolcaChocoStep - 1];
                break;
        }

        while (!bDone)
        {
            switch (sVolcaInfo.iVolcaChocoStep)
            {
                case 0:
                    // The limit is checked before the decrement, so the tick that reaches 0 is
                    // drawn before the next tick ends the loop.
                    if (cLayerColor.a <= 0f)
                    {
                        bDone = true;
                        break;
                    }
                    cLayerColor.a = Mathf.Max(cLayerColor.a - 0.1f, 0f);
                    sVolcaInfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>().color = cLayerColor;
                    break;

                case 1:
                    if (cLayerColor.a >= 1f)
                    {
                        bDone = true;
                        break;
                    }
                    cLayerColor.a = Mathf.Min(cLayerColor.a + 0.1f, 1f);
                    sVolcaInfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>().color = cLayerColor;
                    break;

                case 2:
                    // In step 2 the outgoing layer is lowered on every tick, including the final
                    // one. Only the incoming alpha reaching 1 decides when the loop ends.
                    cLayerColor.a = Mathf.Max(cLayerColor.a - 0.1f, 0f);
                    sVolcaInfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>().color = cLayerColor;

                    if (cNextColor.a >= 1f)
                    {
                        bDone = true;
                        break;
                    }
                    cNextColor.a = Mathf.Min(cNextColor.a + 0.1f, 1f);
                    sVolcaInfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>().color = cNextColor;
                    break;
            }

            // There is no wait after the finishing tick, so the cleanup below runs on the same
            // frame the fade completes.
            if (!bDone)
                yield return new WaitForSeconds(0.1f);
        }

        // The renderers are put back to opaque white so the next step's fade starts from a known
        // color. Fully faded layers also have their sprite cleared: the 3-step layer in step 0 and
        // the 2-step layer in step 2.
        switch (sVolcaInfo.iVolcaChocoStep)
        {
            case 0:
                sVolcaInfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>().color  = new Color(1f, 1f, 1f, 1f);
                sVolcaInfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>().sprite = null;
                break;

            case 1:
                sVolcaInfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>().color  = new Color(1f, 1f, 1f, 1f);
                break;

            case 2:
                sVolcaInfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>().color  = new Color(1f, 1f, 1f, 1f);
                sVolcaInfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>().sprite = null;
                sVolcaInfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>().color  = new Color(1f, 1f, 1f, 1f);
                break;
        }

        sVolcaInfo.bColorAni = false;
        m_lVolcaChocoInfo[iIndex] = sVolcaInfo;
    }

	/// <summary>
	/// Plays the cheese-creation clip on layer iLayer of the block at [nSelIdx2, nSelIdx1]. The
	/// first call on a layer adds an Animation component and registers m_animClipCreateCheese under
	/// its own name, so Play can find it by that name. Later calls reuse the component that is
	/// already there.
	/// </summary>
	private void BM_StartAniCheese(int nSelIdx2, int nSelIdx1, int iLayer)
	{
		Transform trLayer = this.m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[iLayer];
		if (trLayer.gameObject.GetComponent<Animation>() == null)
		{
			trLayer.gameObject.AddComponent<Animation>();
			trLayer.gameObject.GetComponent<Animation>().AddClip(this.m_animClipCreateCheese, this.m_animClipCreateCheese.name);
		}
		trLayer.gameObject.GetComponent<Animation>().Play(this.m_animClipCreateCheese.name);
	}

	private void BM_SettingCreateCookie()
	{
        _sGameManager sGameManager = m_sGameManager;

        // Zero allows no colors, so the board is left empty. This return comes before
        // m_iMaxCookieKind is reset, so it keeps its earlier value.
        if (sGameManager.iCookieSpawn == 0)
        {
            return;
        }

        bool bTableCheck    = false;
        bool bFind          = false;

        int _iMathCnt = 0;
        int m, n;
        int iTemp = 1;
        int iT;

        BM_eCookieKind eKind = 0;

        m_iMaxCookieKind = 0;

        // Digit m of iCookieSpawn, counting from the units digit, enables color m+1 when it is
        // nonzero. For example, 1011 gives digits 1,1,0,1 and so the list [1,2,4] with
        // m_iMaxCookieKind = 3. Only m_iCookieColorCnt+1 digits are read, so higher digits are
        // ignored.
        for (m = 0; m < m_iCookieColorCnt + 1; m++)
        {
            m_aiCookieKindData[m_iMaxCookieKind] = (sGameManager.iCookieSpawn % (iTemp * 10)) / iTemp;

            if (m_aiCookieKindData[m_iMaxCookieKind] > 0)
            {
                m_aiCookieKindData[m_iMaxCookieKind] = m + 1;
                ++m_iMaxCookieKind;
            }

            iTemp *= 10;
        }

        // Each pass fills the board from (0,0). A pass that hits a match it cannot resolve removes
        // all cookies, and the next pass draws new random colors.
        while (!bTableCheck)
        {
            bTableCheck = true;

            for (int y = 0; y < m_iMapSizeH; y++)
            {
                for (int x = 0; x < m_iMapSizeW; x++)
                {
                    // Block tiles never get a cookie, and neither do tiles that
                    // BM_IsBatchCookieTile rejects.
                    if (BM_IsBlockTile(y, x))  continue;

                    if (BM_IsBatchCookieTile(y, x))
                    {
                        // i5C_123 chooses what goes here. 0 and 995 to 998 mean a random allowed
                        // color, 1 to 64 mean that exact kind, 999 means a rainbow cookie, and
                        // SPAWNRATIO_H leaves the cell empty.
                        iT = m_asTile[y, x].i5C_123;

                        if (iT == 0 || iT == 995 ||
                                       iT == 996 ||
                                       iT == 997 ||
                                       iT == 998 )
                        {
                            // The integer Range excludes its maximum, so the result is a valid
                            // index into the first m_iMaxCookieKind slots of m_aiCookieKindData.
                            _iMathCnt = UnityEngine.Random.Range(0, m_iMaxCookieKind);

                            // Cookie 생성! 단 같은 색이 3줄 겹치지 않게 생성
                            switch (iT)
                            {
                                // Each code maps the chosen color onto its own kind family as
                                // color - 1 + base. For example, with color 2, code 995 gives kind
                                // 9, code 997 gives 23 and code 998 gives 30. Code 996 uses
                                // eSCOOKIE_3X3_RAINBOW as its base, and code 0 uses the color
                                // number directly.
                                case 995: eKind = (BM_eCookieKind)(m_aiCookieKindData[_iMathCnt] - 1 + 8                   ); break;
                                case 996: eKind = (BM_eCookieKind)(m_aiCookieKindData[_iMathCnt] - 1 + eSCOOKIE_3X3_RAINBOW); break;
                                case 997: eKind = (BM_eCookieKind)(m_aiCookieKindData[_iMathCnt] - 1 + 22                  ); break;
                                case 998: eKind = (BM_eCookieKind)(m_aiCookieKindData[_iMathCnt] - 1 + 29                  ); break;
                                default:  eKind = (BM_eCookieKind)(m_aiCookieKindData[_iMathCnt]                           ); break;
                            }

                            BM_CreateCookie(y, x, eKind);

                            // A positive result means the new cookie forms a line with its
                            // neighbours. The other allowed colors are then tried in turn,
                            // wrapping around the list, m_iMaxCookieKind - 1 of them in all, so
                            // each alternative is tried once. For example, with [1,2,4] and a
                            // first pick of index 2 (kind 4), it tries index 0 (kind 1) and then
                            // index 1 (kind 2).
                            if (Check_CookieMathching(y, x, 0, true)  > 0)
                            {
                                bFind = false;
                                for (n = 0; n < m_iMaxCookieKind - 1; n++)
                                {
                                    if (++_iMathCnt >= m_iMaxCookieKind)
                                    {
                                        _iMathCnt = 0;
                                    }

                                    switch (iT)
                                    {
                                        case 995: eKind = (BM_eCookieKind)(m_aiCookieKindData[_iMathCnt] - 1 + 8                   ); break;
                                        case 996: eKind = (BM_eCookieKind)(m_aiCookieKindData[_iMathCnt] - 1 + eSCOOKIE_3X3_RAINBOW); break;
                                        case 997: eKind = (BM_eCookieKind)(m_aiCookieKindData[_iMathCnt] - 1 + 22                  ); break;
                                        case 998: eKind = (BM_eCookieKind)(m_aiCookieKindData[_iMathCnt] - 1 + 29                  ); break;
                                        default:  eKind = (BM_eCookieKind)(m_aiCookieKindData[_iMathCnt]                           ); break;
                                    }

                                    // A retry re-skins the cookie that was already created,
                                    // setting its sprite from m_asprCookies[kind - 1] and updating
                                    // both eMyKind and eMyShuffleKind, instead of creating another
                                    // object.
                                    m_acCookie[y, x].SetSpriteRendererValue();

                                    m_acCookie[y, x].sprrdrCookie.sprite = m_asprCookies[(int)eKind - 1];
                                    m_acCookie[y, x].eMyKind = eKind;
                                    m_acCookie[y, x].eMyShuffleKind = eKind;

                                    if (Check_CookieMathching(y, x, 0, true) == 0)
                                    {
                                        bFind = true;
                                        break;
                                    }
                                }

                                // Every allowed color forms a match here, so the pass is
                                // abandoned. This break leaves only the column loop, and the check
                                // further down also ends the row loop.
                                if (!bFind)
                                {
                                    bTableCheck = false;
                                    break;
                                }
                            }
                        }
                        else if (iT >= 1 && iT <= 64)
                        {
                            // Fixed kinds cannot be recolored, so a match here restarts the whole
                            // board, which lets the random neighbours come out differently.
                            BM_CreateCookie(y, x, (BM_eCookieKind)iT);

                            if (Check_CookieMathching(y, x, 0, true) > 0)
                            {
                                bTableCheck = false;
                                break;
                            }
                        }
                        else if (iT == 999)
                        {
                            // Rainbow cookies are placed without a match check.
                            BM_CreateCookie(y, x, BM_eCookieKind.eRAINBOW);
                        }
                        else if (iT == SPAWNRATIO_H)
                        {
                        }
                    }
                }

                if (!bTableCheck)
                    break;
            }

            // The board is cleared before the next attempt so that match checks never see cookies
            // left over from the failed pass.
            if (!bTableCheck)
                BM_RemoveAllCookie();
        }
    }

    /// <summary>
    /// Returns every cookie on the grid to m_opCookie and then calls OPool_ClearItem on the pool.
    /// After that it removes null or inactive entries from lMovingCookie.
    /// </summary>
    private void BM_RemoveAllCookie()
    {
        for (int y = 0; y < m_iMapSizeH; y++)
        {
            for (int x = 0; x < m_iMapSizeW; x++)
            {
                if (m_acCookie[y, x] != null)
                {
                    m_opCookie.OPool_RemoveCookieItem(m_acCookie[y, x].gameObject);
                }
            }
        }
        m_opCookie.OPool_ClearItem();

        for (int i = 0; i < lMovingCookie.size; i++)
        {
            if (lMovingCookie[i] == null || lMovingCookie[i].gameObject.activeInHierarchy == false)
            {
                lMovingCookie.Remove(lMovingCookie[i]);
                // Setting i to -1 restarts the scan at index 0 after each removal, so entries that
                // shift down after Remove are not skipped.
                i = -1;
            }
        }
    }

    /// <summary>
    /// Runs without end, and each 0.1 second tick animates layer 1 of cells in the 9x9 window whose
    /// i2M_123 is 11. iFrmCnt % 6 picks the frame: 0 gives 269, 2 gives 270, 3 gives 271 and 5
    /// gives 272, while 1 and 4 keep the current sprite. Frames 269 and 271 therefore stay up for
    /// 0.2 seconds, frames 270 and 272 for 0.1 seconds, and one cycle lasts 0.6 seconds.
    /// </summary>
    private IEnumerator BM_CoProcess_EscapeCageBird()
    {
        int iFrmCnt = 0;
        int iLayer  = 1;


        while (true)
        {
            iFrmCnt = iFrmCnt + 1;
            // Wrapping the counter keeps the increment from ever overflowing int.
            if (iFrmCnt > 199999999)
                iFrmCnt = 0;

            for (int o = m_iStartTile2; o < m_iStartTile2 + 9; o++)
            {
                for (int i = m_iStartTile1; i < m_iStartTile1 + 9; i++)
                {
                    if (m_asTile[o, i].i2M_123 == 11)
                    {
                        // Cells whose layer sprite has already been cleared are skipped, so this
                        // coroutine never brings back an image that other code removed.
                        if (m_asBlockObj[o, i].asprrdrLayer[iLayer].sprite != null)
                        {
                            switch (iFrmCnt % 6)
                            {
                                case 0:
                                    BM_SetBlockImg(o, i, iLayer, m_asprBlocks[269]);
                                    break;

                                case 2:
                                    BM_SetBlockImg(o, i, iLayer, m_asprBlocks[270]);
                                    break;

                                case 3:
                                    BM_SetBlockImg(o, i, iLayer, m_asprBlocks[271]);
                                    break;

                                case 5:
                                    BM_SetBlockImg(o, i, iLayer, m_asprBlocks[272]);
                                    break;

                                default: break;
                            }
                        }
                    }
                }
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Runs without end, toggling layer 2 of cells in the 9x9 window whose i4B_123 is 10 every 0.02
    /// seconds. A cell showing m_asprBlocks[9] switches to 104, and any other sprite, null
    /// included, switches to 9, so the blink settles into a two-frame cycle.
    /// </summary>
    private IEnumerator BM_CoBoomAni()
    {
        int iLayer = 2;

        while (true)
        {
            for (int o = m_iStartTile2; o < m_iStartTile2 + 9; o++)
            {
                for (int i = m_iStartTile1; i < m_iStartTile1 + 9; i++)
                {
                    if (m_asTile[o, i].i4B_123 == 10)
                    {
                        if (m_asBlockObj[o, i].asprrdrLayer[iLayer].sprite == m_asprBlocks[9])
                        {
                            BM_SetBlockImg(o, i, iLayer, m_asprBlocks[104]);
                        }
                        else
                        {
                            BM_SetBlockImg(o, i, iLayer, m_asprBlocks[9]);
                        }
                    }
                }
            }

            yield return new WaitForSeconds(0.02f);
        }
    }

    /// <summary>
    /// Copies each field listed below from asSrcTile into the grid cell m_asTile[iOffsetY,
    /// iOffsetX], indexed by row and then column like the rest of the grid code. A tile field that
    /// is not listed here is not copied, so a new field must be added to this method and to
    /// BM_CopyTile2.
    /// </summary>
    private void BM_CopyTile(_sTileInfo asSrcTile, int iOffsetY, int iOffsetX)
    {
        m_asTile[iOffsetY, iOffsetX].i1W_1      = asSrcTile.i1W_1;
        m_asTile[iOffsetY, iOffsetX].i1W_2      = asSrcTile.i1W_2;
        m_asTile[iOffsetY, iOffsetX].i1W_34     = asSrcTile.i1W_34;
        m_asTile[iOffsetY, iOffsetX].i1W_5      = asSrcTile.i1W_5;
        m_asTile[iOffsetY, iOffsetX].i1W_6      = asSrcTile.i1W_6;
        m_asTile[iOffsetY, iOffsetX].i1W_7      = asSrcTile.i1W_7;
        m_asTile[iOffsetY, iOffsetX].i1W_8      = asSrcTile.i1W_8;
        m_asTile[iOffsetY, iOffsetX].i2M_123    = asSrcTile.i2M_123;
        m_asTile[iOffsetY, iOffsetX].i2M_4      = asSrcTile.i2M_4;
        m_asTile[iOffsetY, iOffsetX].i2M_5      = asSrcTile.i2M_5;
        m_asTile[iOffsetY, iOffsetX].i2M_6      = asSrcTile.i2M_6;
        m_asTile[iOffsetY, iOffsetX].i2M_7      = asSrcTile.i2M_7;
        m_asTile[iOffsetY, iOffsetX].i2M_8      = asSrcTile.i2M_8;
        m_asTile[iOffsetY, iOffsetX].i3K_1      = asSrcTile.i3K_1;
        m_asTile[iOffsetY, iOffsetX].i3K_2      = asSrcTile.i3K_2;
        m_asTile[iOffsetY, iOffsetX].i3K_3      = asSrcTile.i3K_3;
        m_asTile[iOffsetY, iOffsetX].i3K_4      = asSrcTile.i3K_4;
        m_asTile[iOffsetY, iOffsetX].i3K_5      = asSrcTile.i3K_5;
        m_asTile[iOffsetY, iOffsetX].i3K_6      = asSrcTile.i3K_6;
        m_asTile[iOffsetY, iOffsetX].i3K_7      = asSrcTile.i3K_7;
        m_asTile[iOffsetY, iOffsetX].i3K_8      = asSrcTile.i3K_8;
        m_asTile[iOffsetY, iOffsetX].i4B_123    = asSrcTile.i4B_123;
        m_asTile[iOffsetY, iOffsetX].i4B_45     = asSrcTile.i4B_45;
        m_asTile[iOffsetY, iOffsetX].i4B_6      = asSrcTile.i4B_6;
        m_asTile[iOffsetY, iOffsetX].i4B_7      = asSrcTile.i4B_7;
        m_asTile[iOffsetY, iOffsetX].i4B_8      = asSrcTile.i4B_8;
        m_asTile[iOffsetY, iOffsetX].i5C_123    = asSrcTile.i5C_123;
        m_asTile[iOffsetY, iOffsetX].i5C_45     = asSrcTile.i5C_45;
        m_asTile[iOffsetY, iOffsetX].i5C_6      = asSrcTile.i5C_6;
        m_asTile[iOffsetY, iOffsetX].i5C_7      = asSrcTile.i5C_7;
        m_asTile[iOffsetY, iOffsetX].i5C_8      = asSrcTile.i5C_8;
        m_asTile[iOffsetY, iOffsetX].i6B_123    = asSrcTile.i6B_123;
        m_asTile[iOffsetY, iOffsetX].i6B_45     = asSrcTile.i6B_45;
        m_asTile[iOffsetY, iOffsetX].i6B_6      = asSrcTile.i6B_6;
        m_asTile[iOffsetY, iOffsetX].i6B_7      = asSrcTile.i6B_7;
        m_asTile[iOffsetY, iOffsetX].i6B_8      = asSrcTile.i6B_8;
        m_asTile[iOffsetY, iOffsetX].i7E_1      = asSrcTile.i7E_1;
        m_asTile[iOffsetY, iOffsetX].i7E_2      = asSrcTile.i7E_2;
        m_asTile[iOffsetY, iOffsetX].i7E_3      = asSrcTile.i7E_3;
        m_asTile[iOffsetY, iOffsetX].i7E_4      = asSrcTile.i7E_4;
        m_asTile[iOffsetY, iOffsetX].i7E_5      = asSrcTile.i7E_5;
        m_asTile[iOffsetY, iOffsetX].i7E_6      = asSrcTile.i7E_6;
        m_asTile[iOffsetY, iOffsetX].i7E_7      = asSrcTile.i7E_7;
        m_asTile[iOffsetY, iOffsetX].i7E_8      = asSrcTile.i7E_8;
        m_asTile[iOffsetY, iOffsetX].iD0_1      = asSrcTile.iD0_1;
        m_asTile[iOffsetY, iOffsetX].iD0_2      = asSrcTile.iD0_2;
        m_asTile[iOffsetY, iOffsetX].iD0_3      = asSrcTile.iD0_3;
        m_asTile[iOffsetY, iOffsetX].iD0_4      = asSrcTile.iD0_4;
        m_asTile[iOffsetY, iOffsetX].iD0_5      = asSrcTile.iD0_5;
        m_asTile[iOffsetY, iOffsetX].iD0_6      = asSrcTile.iD0_6;
        m_asTile[iOffsetY, iOffsetX].iD0_78     = asSrcTile.iD0_78;
        m_asTile[iOffsetY, iOffsetX].iD1_1      = asSrcTile.iD1_1;
        m_asTile[iOffsetY, iOffsetX].iD1_2      = asSrcTile.iD1_2;
        m_asTile[iOffsetY, iOffsetX].iD1_34     = asSrcTile.iD1_34;
        m_asTile[iOffsetY, iOffsetX].iD1_56     = asSrcTile.iD1_56;
        m_asTile[iOffsetY, iOffsetX].iD1_78     = asSrcTile.iD1_78;
        m_asTile[iOffsetY, iOffsetX].iD2_12     = asSrcTile.iD2_12;
        m_asTile[iOffsetY, iOffsetX].iD2_34     = asSrcTile.iD2_34;
        m_asTile[iOffsetY, iOffsetX].iD2_56     = asSrcTile.iD2_56;
        m_asTile[iOffsetY, iOffsetX].iD2_78     = asSrcTile.iD2_78;
        m_asTile[iOffsetY, iOffsetX].iD3_12     = asSrcTile.iD3_12;
        m_asTile[iOffsetY, iOffsetX].iD3_34     = asSrcTile.iD3_34;
        m_asTile[iOffsetY, iOffsetX].iD3_56     = asSrcTile.iD3_56;
        m_asTile[iOffsetY, iOffsetX].iD3_7      = asSrcTile.iD3_7;
        m_asTile[iOffsetY, iOffsetX].iD3_8      = asSrcTile.iD3_8;
        m_asTile[iOffsetY, iOffsetX].iD4_12     = asSrcTile.iD4_12;
        m_asTile[iOffsetY, iOffsetX].iD4_34     = asSrcTile.iD4_34;
        m_asTile[iOffsetY, iOffsetX].iD4_56     = asSrcTile.iD4_56;
        m_asTile[iOffsetY, iOffsetX].iD4_7      = asSrcTile.iD4_7;
        m_asTile[iOffsetY, iOffsetX].iD4_8      = asSrcTile.iD4_8;
        m_asTile[iOffsetY, iOffsetX].iD5_12     = asSrcTile.iD5_12;
        m_asTile[iOffsetY, iOffsetX].iD5_34     = asSrcTile.iD5_34;
        m_asTile[iOffsetY, iOffsetX].iD5_56     = asSrcTile.iD5_56;
        m_asTile[iOffsetY, iOffsetX].iD5_7      = asSrcTile.iD5_7;
        m_asTile[iOffsetY, iOffsetX].iD5_8      = asSrcTile.iD5_8;
    }

    /// <summary>
    /// Copies the same field list the other way round: asSrcTile is the ref target that gets
    /// written, and asDestTile is the value that is read. Because of the ref, the caller's variable
    /// itself receives the values.
    /// </summary>
    private void BM_CopyTile2(ref _sTileInfo asSrcTile, _sTileInfo asDestTile)
    {
        asSrcTile.i1W_1     = asDestTile.i1W_1;
        asSrcTile.i1W_2     = asDestTile.i1W_2;
        asSrcTile.i1W_34    = asDestTile.i1W_34;
        asSrcTile.i1W_5     = asDestTile.i1W_5;
        asSrcTile.i1W_6     = asDestTile.i1W_6;
        asSrcTile.i1W_7     = asDestTile.i1W_7;
        asSrcTile.i1W_8     = asDestTile.i1W_8;
        asSrcTile.i2M_123   = asDestTile.i2M_123;
        asSrcTile.i2M_4     = asDestTile.i2M_4;
        asSrcTile.i2M_5     = asDestTile.i2M_5;
        asSrcTile.i2M_6     = asDestTile.i2M_6;
        asSrcTile.i2M_7     = asDestTile.i2M_7;
        asSrcTile.i2M_8     = asDestTile.i2M_8;
        asSrcTile.i3K_1     = asDestTile.i3K_1;
        asSrcTile.i3K_2     = asDestTile.i3K_2;
        asSrcTile.i3K_3     = asDestTile.i3K_3;
        asSrcTile.i3K_4     = asDestTile.i3K_4;
        asSrcTile.i3K_5     = asDestTile.i3K_5;
        asSrcTile.i3K_6     = asDestTile.i3K_6;
        asSrcTile.i3K_7     = asDestTile.i3K_7;
        asSrcTile.i3K_8     = asDestTile.i3K_8;
        asSrcTile.i4B_123   = asDestTile.i4B_123;
        asSrcTile.i4B_45    = asDestTile.i4B_45;
        asSrcTile.i4B_6     = asDestTile.i4B_6;
        asSrcTile.i4B_7     = asDestTile.i4B_7;
        asSrcTile.i4B_8     = asDestTile.i4B_8;
        asSrcTile.i5C_123   = asDestTile.i5C_123;
        asSrcTile.i5C_45    = asDestTile.i5C_45;
        asSrcTile.i5C_6     = asDestTile.i5C_6;
        asSrcTile.i5C_7     = asDestTile.i5C_7;
        asSrcTile.i5C_8     = asDestTile.i5C_8;
        asSrcTile.i6B_123   = asDestTile.i6B_123;
        asSrcTile.i6B_45    = asDestTile.i6B_45;
        asSrcTile.i6B_6     = asDestTile.i6B_6;
        asSrcTile.i6B_7     = asDestTile.i6B_7;
        asSrcTile.i6B_8     = asDestTile.i6B_8;
        asSrcTile.i7E_1     = asDestTile.i7E_1;
        asSrcTile.i7E_2     = asDestTile.i7E_2;
        asSrcTile.i7E_3     = asDestTile.i7E_3;
        asSrcTile.i7E_4     = asDestTile.i7E_4;
        asSrcTile.i7E_5     = asDestTile.i7E_5;
        asSrcTile.i7E_6     = asDestTile.i7E_6;
        asSrcTile.i7E_7     = asDestTile.i7E_7;
        asSrcTile.i7E_8     = asDestTile.i7E_8;
        asSrcTile.iD0_1     = asDestTile.iD0_1;
        asSrcTile.iD0_2     = asDestTile.iD0_2;
        asSrcTile.iD0_3     = asDestTile.iD0_3;
        asSrcTile.iD0_4     = asDestTile.iD0_4;
        asSrcTile.iD0_5     = asDestTile.iD0_5;
        asSrcTile.iD0_6     = asDestTile.iD0_6;
        asSrcTile.iD0_78    = asDestTile.iD0_78;
        asSrcTile.iD1_1     = asDestTile.iD1_1;
        asSrcTile.iD1_2     = asDestTile.iD1_2;
        asSrcTile.iD1_34    = asDestTile.iD1_34;
        asSrcTile.iD1_56    = asDestTile.iD1_56;
        asSrcTile.iD1_78    = asDestTile.iD1_78;
        asSrcTile.iD2_12    = asDestTile.iD2_12;
        asSrcTile.iD2_34    = asDestTile.iD2_34;
        asSrcTile.iD2_56    = asDestTile.iD2_56;
        asSrcTile.iD2_78    = asDestTile.iD2_78;
        asSrcTile.iD3_12    = asDestTile.iD3_12;
        asSrcTile.iD3_34    = asDestTile.iD3_34;
        asSrcTile.iD3_56    = asDestTile.iD3_56;
        asSrcTile.iD3_7     = asDestTile.iD3_7;
        asSrcTile.iD3_8     = asDestTile.iD3_8;
        asSrcTile.iD4_12    = asDestTile.iD4_12;
        asSrcTile.iD4_34    = asDestTile.iD4_34;
        asSrcTile.iD4_56    = asDestTile.iD4_56;
        asSrcTile.iD4_7     = asDestTile.iD4_7;
        asSrcTile.iD4_8     = asDestTile.iD4_8;
        asSrcTile.iD5_12    = asDestTile.iD5_12;
        asSrcTile.iD5_34    = asDestTile.iD5_34;
        asSrcTile.iD5_56    = asDestTile.iD5_56;
        asSrcTile.iD5_7     = asDestTile.iD5_7;
        asSrcTile.iD5_8     = asDestTile.iD5_8;
    }
}

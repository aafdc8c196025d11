/*
 * Runs one step of a queued special-cookie explosion. It reads the record at iIdx in
 * lShowtimeExplode and picks the cells that the given explosion kind reaches: a row, a column, a
 * rectangle, diagonals, a colour match or an expanding circle. In most kinds each reachable cookie
 * gets score, is tagged with the record's show index, adds one to the record's explode counter and
 * starts a delayed ShowtimeCookie coroutine. Blocked cells go to ShowtimeRemoveBlock instead, and
 * some kinds turn cookies into special kinds rather than only exploding them. Delays grow by
 * fExplodeTimeGap per step, AbleCookieExplode is the shared gate that skips already tagged
 * cookies, and the updated record is stored back into the list at the end.
 */
using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
    /// <summary>
    /// iExplodeKind selects the shape from -1 to 8, and iIdxY/iIdxX is the origin cell in
    /// m_acCookie, row first. iScopeX/iScopeY mean something different per kind: the second cell
    /// for -1, the rectangle size for 2, the eight-versus-four diagonal mode for 3 (1 means eight),
    /// and the kind offset for 7 (5 means a sprite swap only).
    /// </summary>
    void ExplodeSpecialCookie(int iExplodeKind, int iIdx, int iIdxY, int iIdxX, int iScopeX, int iScopeY, float fExplodeTime, float fExplodeTimeGap, int iTempValue = 0)
    {
        _sShowtimeExplode sShowtimeExplode;
        BM_eCookieKind eSpecialCookie = 0;

        BM_cCookie cTmpCookie;
        BM_cCookie cSelCookie;

        BM_eCookieColor eCookieColor, eTCookieColor;
        // Fixed at 2 and passed unchanged to every ShowtimeRemoveBlock call below.
        int iChangeRock = 2;
        int x, y;
        float fTime;
        int iSubScore = 0;

        x = 0;
        y = 0;

        if (lShowtimeExplode.Count < 0)
            return;

        // An out-of-range record index returns before anything is read, so no score, effect or
        // record change happens.
        if (iIdx < 0 || iIdx >= lShowtimeExplode.Count)
            return;

        // All counter increments below go into sShowtimeExplode. The assignment after the switch
        // stores it back into the list, and every case leaves through break so that store always
        // runs.
        sShowtimeExplode = lShowtimeExplode[iIdx];

        // The record's target cell acts as the command cell. Both coordinates being -1 means there
        // is none, which cases 3, 4, 5 and 7 test for.
        int iCommandIdx = sShowtimeExplode.iTarIdxX;
        int iCommandIdxY = sShowtimeExplode.iTarIdxY;
        // Bonus from the record's special cookie type, used as the extra score argument in most
        // calls; the circle kind passes a fixed 3 instead.
        iSubScore = BM_GetScoreBonusSCookieTpye(sShowtimeExplode.iSCookieType);

        switch (iExplodeKind)
        {
            // Explodes the origin and, only when both scope coordinates are non-negative, a second
            // cell, both with mode 5 at the same delay. This kind skips AbleCookieExplode, the
            // counter and the show index tag.
            case -1:
                    // 단일 폭발
                    if (m_acCookie[iIdxY, iIdxX] != null)
                    {
                        BM_SetGameScoreValue(m_acCookie[iIdxY, iIdxX], m_iAutoMatchingCnt, iSubScore);
                        StartCoroutine(m_acCookie[iIdxY, iIdxX].ShowtimeCookie(5, fExplodeTime));
                    }

                    if (iScopeY > -1 && iScopeX > -1)
                        if (m_acCookie[iScopeY, iScopeX] != null)
                        {
                            BM_SetGameScoreValue(m_acCookie[iScopeY, iScopeX], m_iAutoMatchingCnt, iSubScore);
                            StartCoroutine(m_acCookie[iScopeY, iScopeX].ShowtimeCookie(5, fExplodeTime));
                        }
                break;
            case 0:
            {
                // 가로 폭발
                fTime = fExplodeTime;
                // This loop walks right from the origin and the next one walks left, each
                // restarting at fExplodeTime, so cells the same distance either side go off
                // together. For example, with a gap of 0.1, cells two columns away fire at
                // fExplodeTime + 0.2.
                for (int i = 0; i < 9; i++)
                {
                        x = iIdxX + i;
                        y = iIdxY;

                        // Valid columns run from m_iStartTile1 to m_iStartTile1 + 8. The continue
                        // also skips the fTime step at the bottom, so off-board offsets add no
                        // delay.
                        if (x < m_iStartTile1 || x >= m_iStartTile1 + 9)    // Board Out
                            continue;
                        
                        cSelCookie = m_acCookie[y, x];

                        // A claimed cookie is counted, tagged with iShowtimeIndex (which
                        // AbleCookieExplode then treats as taken when non-zero) and scored. Mode 5
                        // is used only for the origin. A rejected cell is passed to
                        // ShowtimeRemoveBlock at the same delay, so blockers on the line are
                        // handled in step.
                        if (AbleCookieExplode(cSelCookie))
                        {
                            sShowtimeExplode.iShowtimeExplodeCnt++;
                            cSelCookie.m_iShowListIdx = sShowtimeExplode.iShowtimeIndex;
                            BM_SetGameScoreValue(cSelCookie, m_iAutoMatchingCnt, iSubScore);

                            // Skill 발동자에서 폭발하면 On !!!
                            if (i == 0)
                                StartCoroutine(cSelCookie.ShowtimeCookie(5, fTime));
                            else
                                StartCoroutine(cSelCookie.ShowtimeCookie(0, fTime));
                        }
                        else
                        {
                            // Normal 블럭이 아닐 떄 Rock만 Check

                            StartCoroutine(ShowtimeRemoveBlock(iChangeRock, y, x, fTime));
                        }

                        fTime += fExplodeTimeGap;
                    }

                    // The origin (i == 0) is visited again here. Whenever iShowtimeIndex is
                    // non-zero, the tag set by the first loop makes AbleCookieExplode refuse it,
                    // so it is not counted twice.
                    fTime = fExplodeTime;
                    for (int i = 0; i < 9; i++)
                    {
                        x = iIdxX - i;
                        y = iIdxY;

                        if (x < m_iStartTile1 || x >= m_iStartTile1 + 9)    // Board Out
                            continue;

                        cSelCookie = m_acCookie[y, x];

                        if (AbleCookieExplode(cSelCookie))
                        {
                            sShowtimeExplode.iShowtimeExplodeCnt++;
                            cSelCookie.m_iShowListIdx = sShowtimeExplode.iShowtimeIndex;
                            BM_SetGameScoreValue(cSelCookie, m_iAutoMatchingCnt, iSubScore);

                            // Skill 발동자에서 폭발하면 On !!!
                            if (i == 0)
                                StartCoroutine(cSelCookie.ShowtimeCookie(5, fTime));
                            else
                                StartCoroutine(cSelCookie.ShowtimeCookie(0, fTime));
                        }
                        else
                        {
                            // Normal 블럭이 아닐 떄 Rock만 Check

                            StartCoroutine(ShowtimeRemoveBlock(iChangeRock, y, x, fTime));
                        }

                        fTime += fExplodeTimeGap;
                    }
            }
                break;
            case 1:
            {
                // 세로 폭발
                fTime = fExplodeTime;
                    // Same pattern as the horizontal case, but along a column: valid rows run from
                    // m_iStartTile2 to m_iStartTile2 + 8, and this pass increases the row index.
                    for (int i = 0; i < 9; i++)
                    {
                        x = iIdxX;
                        y = iIdxY + i;

                        if (y < m_iStartTile2 || y >= m_iStartTile2 + 9)    // Board Out
                            continue;
                        
                        cSelCookie = m_acCookie[y, x];
                        if (AbleCookieExplode(cSelCookie))
                        {
                            sShowtimeExplode.iShowtimeExplodeCnt++;
                            cSelCookie.m_iShowListIdx = sShowtimeExplode.iShowtimeIndex;
                            BM_SetGameScoreValue(cSelCookie, m_iAutoMatchingCnt, iSubScore);

                            // Skill 발동자에서 폭발하면 On !!!
                            if (i == 0)
                                StartCoroutine(cSelCookie.ShowtimeCookie(5, fTime));
                            else
                                StartCoroutine(cSelCookie.ShowtimeCookie(0, fTime));
                        }
                        else
                        {
                            // Normal 블럭이 아닐 떄 Rock만 Check

                            StartCoroutine(ShowtimeRemoveBlock(iChangeRock, y, x, fTime));
                        }

                        fTime += fExplodeTimeGap;
                    }

                    // Second pass toward lower row indices, restarting the delay so both arms move
                    // in step; the origin is visited again, as in the horizontal case.
                    fTime = fExplodeTime;
                    for (int i = 0; i < 9; i++)
                    {
                        x = iIdxX;
                        y = iIdxY - i;

                        if (y < m_iStartTile2 || y >= m_iStartTile2 + 9)    // Board Out
                            continue;

                        cSelCookie = m_acCookie[y, x];

                        if (AbleCookieExplode(cSelCookie))
                        {
                            sShowtimeExplode.iShowtimeExplodeCnt++;
                            cSelCookie.m_iShowListIdx = sShowtimeExplode.iShowtimeIndex;
                            BM_SetGameScoreValue(cSelCookie, m_iAutoMatchingCnt, iSubScore);

                            // Skill 발동자에서 폭발하면 On !!!
                            if (i == 0)
                                StartCoroutine(cSelCookie.ShowtimeCookie(5, fTime));
                            else
                                StartCoroutine(cSelCookie.ShowtimeCookie(0, fTime));
                        }
                        else
                        {
                            // Normal 블럭이 아닐 떄 Rock만 Check

                            StartCoroutine(ShowtimeRemoveBlock(iChangeRock, y, x, fTime));
                        }

                        fTime += fExplodeTimeGap;
                    }
            }
            break;
            case 2:
            {
                // 3x3 폭발
                int iX = -(iScopeX /2);
                // Integer division centres the rectangle on the origin. A scope of 3 gives offsets
                // -1..1 and a scope of 5 gives -2..2. An even scope of 4 gives -2..1, one more
                // cell on the low side.
                int iY = -(iScopeY /2);

                // fTime never advances in this case, so every cell of the rectangle fires at
                // fExplodeTime and all of them use mode 0, including the origin.
                fTime = fExplodeTime;
                for (int i = iY; i < (iY + iScopeY); i++)
                {
                    for (int j = iX; j < (iX + iScopeX); j++)
                    {
                        x = iIdxX + j;
                        y = iIdxY + i;

                        if (x < m_iStartTile1 || x >= m_iStartTile1 + 9)    // Board Out
                            continue;

                        if (y < m_iStartTile2 || y >= m_iStartTile2 + 9)    // Board Out
                            continue;
                        
                        cSelCookie = m_acCookie[y, x];
                        if (AbleCookieExplode(cSelCookie))
                        {
                            sShowtimeExplode.iShowtimeExplodeCnt++;
                            cSelCookie.m_iShowListIdx = sShowtimeExplode.iShowtimeIndex;
                            BM_SetGameScoreValue(cSelCookie, m_iAutoMatchingCnt, iSubScore);

                            StartCoroutine(cSelCookie.ShowtimeCookie(0, fTime));
                        }
                        else
                        {
                            // Normal 블럭이 아닐 떄 Rock만 Check
                            StartCoroutine(ShowtimeRemoveBlock(iChangeRock, y, x, fTime));
                        }
                    } 
                }
            }
                break;
            case 3:
            {
                    // X모양 폭발, SC Spawn 
                    cSelCookie = m_acCookie[iIdxY, iIdxX];

                    // Index into the block sprite rows for the origin's own special type. Types 1,
                    // 7, 8, 11 and 12 map to 0 through 4, and any other type stays 0.
                    int iCookieKindTypeValue = 0;

                    switch (GetCookieSpecialType(cSelCookie.eMyKind))
                    {
                        case 1:
                            iCookieKindTypeValue = 0;
                            break;

                        case 7:
                            iCookieKindTypeValue = 1;
                            break;

                        case 8:
                            iCookieKindTypeValue = 2;
                            break;

                        case 11:
                            iCookieKindTypeValue = 3;
                            break;

                        case 12:
                            iCookieKindTypeValue = 4;
                            break;
                        
                    }

                    eCookieColor = GetCookieColor(cSelCookie.eMyKind);

                    // The sprite is chosen by colour within a row of m_iCookieColorCnt entries.
                    // For example, with 6 colours, colour value 2 and type 8 (row 2), the index is
                    // eRA + 2 + 12.
                    int iSprIndex = (int)BM_eSpriteAtlasType.eRA + (int)eCookieColor + (iCookieKindTypeValue * m_iCookieColorCnt);

                    cSelCookie.SetSpriteRendererValue();
                    cSelCookie.sprrdrCookie.sprite = m_asprBlocks[iSprIndex];
                    cSelCookie.sprrdrCookie.sortingOrder = (int)BM_eSortingOrder.ePLAYCOOKIE_SKILL_MIDDLE;

                    int iRunX;
                    int iRunY;

                    int iCnt = 0;

                    // Both fields are reset right before a loop that calls BM_CheckWhileCnt on
                    // each pass, and a true result from it ends the loop.
                    m_iRunCnt = 0;
                    m_bRunCntCheck = true;

                    while (true)
                    {
                        if (BM_CheckWhileCnt())
                            break;

                        iCnt++;
                        // A scope of 1 yields the four diagonal neighbours, then the four cells
                        // two steps out on the same diagonals, eight in all. Any other scope
                        // yields only the four neighbours. Past the list, the offset becomes 999
                        // and the break runs before it is used.
                        if (iScopeX == 1)       // 5개 짜리
                        {
                            switch (iCnt)
                            {
                                case 1:
                                    iRunX = -1;
                                    iRunY = -1;
                                    break;
                                case 2:
                                    iRunX = 1;
                                    iRunY = -1;
                                    break;
                                case 3:
                                    iRunX = -1;
                                    iRunY = 1;
                                    break;
                                case 4:
                                    iRunX = 1;
                                    iRunY = 1;
                                    break;
                                case 5:
                                    iRunX = -2;
                                    iRunY = -2;
                                    break;
                                case 6:
                                    iRunX = 2;
                                    iRunY = -2;
                                    break;
                                case 7:
                                    iRunX = -2;
                                    iRunY = 2;
                                    break;
                                case 8:
                                    iRunX = 2;
                                    iRunY = 2;
                                    break;
                                default:
                                    iRunX = 999;
                                    iRunY = 999;
                                    break;
                            }

                            if (iCnt > 8)
                                break;
                        }
                        else    // 3개 짜리
                        {
                            switch (iCnt)
                            {
                                case 1:
                                    iRunX = -1;
                                    iRunY = -1;
                                    break;
                                case 2:
                                    iRunX = 1;
                                    iRunY = -1;
                                    break;
                                case 3:
                                    iRunX = -1;
                                    iRunY = 1;
                                    break;
                                case 4:
                                    iRunX = 1;
                                    iRunY = 1;
                                    break;
                                default:
                                    iRunX = 999;
                                    iRunY = 999;
                                    break;
                            }

                            if (iCnt > 4)
                                break;
                        }

                        

                        x = iIdxX + iRunX;
                        y = iIdxY + iRunY;

                        // Off-board offsets are skipped without advancing fExplodeTime, so the
                        // remaining neighbours keep tight spacing.
                        if (x < m_iStartTile1 || x >= m_iStartTile1 + 9)    // Board Out
                            continue;

                        if (y < m_iStartTile2 || y >= m_iStartTile2 + 9)    // Board Out
                            continue;
                        
                        cTmpCookie = m_acCookie[y, x];
                        if (AbleCookieExplode(cTmpCookie))
                        {
                            // Only kinds from eRED_NOR up to, but not including, eRAINBOW are
                            // converted; rainbows and anything above are left alone.
                            if (cTmpCookie.eMyKind >= BM_eCookieKind.eRED_NOR && cTmpCookie.eMyKind < BM_eCookieKind.eRAINBOW)
                            {
                                cTmpCookie.m_iShowListType = 0;

                                // With no command cell, or in the eight-cell mode, each neighbour
                                // keeps its own special type. Otherwise a plain neighbour borrows
                                // the origin's type and gets an extra mode 2 effect one unit
                                // later, marked with m_iShowListType 1.
                                if (iCommandIdxY == -1 && iCommandIdx == -1 || iScopeX == 1)     // 순차폭발 쿠키가 Rainbow 3x3 발동 시
                                {
                                    iCookieKindTypeValue = GetCookieSpecialType(cTmpCookie.eMyKind);
                                }
                                else
                                {
                                    int iTempCookieKindTypeValue = GetCookieSpecialType(cTmpCookie.eMyKind);

                                    if (iTempCookieKindTypeValue == 0)
                                    {
                                        iCookieKindTypeValue = GetCookieSpecialType(cSelCookie.eMyKind);
                                        StartCoroutine(cTmpCookie.ShowtimeCookie(2, fExplodeTime + 1));
                                        cTmpCookie.m_iShowListType = 1; 
                                    }
                                    else
                                    {
                                        iCookieKindTypeValue = GetCookieSpecialType(cTmpCookie.eMyKind);
                                    }
                                }

                                // 쿠키 폭발 연출을 하고 아래 쿠키 생성 처리를 한다.
                                eCookieColor = GetCookieColor(cSelCookie.eMyKind);

                                // Both numbering schemes of special types are folded into values 1
                                // to 4, and anything else becomes 0. For example, a type 7 and a
                                // type 2 both become 1, while type 1 becomes 3.
                                switch (iCookieKindTypeValue)
                                {
                                    case 2:
                                        iCookieKindTypeValue = 1;
                                        break;
                                    case 3:
                                        iCookieKindTypeValue = 2;
                                        break;
                                    case 1:
                                        iCookieKindTypeValue = 3;
                                        break;
                                    case 4:
                                        iCookieKindTypeValue = 4;
                                        break;
                                    case 7:
                                        iCookieKindTypeValue = 1;
                                        break;
                                    case 8:
                                        iCookieKindTypeValue = 2;
                                        break;
                                    case 11:
                                        iCookieKindTypeValue = 3;
                                        break;
                                    case 12:
                                        iCookieKindTypeValue = 4;
                                        break;

                                    default:
                                        iCookieKindTypeValue = 0;
                                        break;
                                }


                                // The colour comes from the origin, so every converted neighbour
                                // takes the origin's colour. For example, colour value 2, mapped
                                // type 3 and 6 colours give kind 3 + 18 = 21.
                                eSpecialCookie = ((BM_eCookieKind)((int)eCookieColor + 1) + (int)(iCookieKindTypeValue * m_iCookieColorCnt));

                                // Only the pending kind is recorded here, together with a scale
                                // wobble. The neighbour keeps its current kind until whatever
                                // reads eChangeCookie applies it.
                                cTmpCookie.eChangeCookie = eSpecialCookie;
                                cTmpCookie.BM_OcilScale(true);

                                StartCoroutine(BM_CoStartInGameEf(eSCOOKIE_3X3_3X3, m_acCookie[y, x], -1, -1, 0, 0, 0, fExplodeTime + 0.5f));

                                // The origin's colour picks one of seven effect ids. An unlisted
                                // colour shares red's entry through the default label.
                                switch (eCookieColor)
                                {
                                    case BM_eCookieColor.eCOOKIE_RED:
                                    default:
                                        StartCoroutine(BM_CoStartInGameEf(29, m_acCookie[iIdxY, iIdxX], y, x, 0, 0, fExplodeTime));
                                        break;
                                    case BM_eCookieColor.eCOOKIE_ORANGE:
                                        StartCoroutine(BM_CoStartInGameEf(33, m_acCookie[iIdxY, iIdxX], y, x, 0, 0, fExplodeTime));
                                        break;
                                    case BM_eCookieColor.eCOOKIE_YELLOW:
                                        StartCoroutine(BM_CoStartInGameEf(31, m_acCookie[iIdxY, iIdxX], y, x, 0, 0, fExplodeTime));
                                        break;
                                    case BM_eCookieColor.eCOOKIE_GREEN:
                                        StartCoroutine(BM_CoStartInGameEf(23, m_acCookie[iIdxY, iIdxX], y, x, 0, 0, fExplodeTime));
                                        break;
                                    case BM_eCookieColor.eCOOKIE_BLUE:
                                        StartCoroutine(BM_CoStartInGameEf(21, m_acCookie[iIdxY, iIdxX], y, x, 0, 0, fExplodeTime));
                                        break;
                                    case BM_eCookieColor.eCOOKIE_DARKBLUE:
                                        StartCoroutine(BM_CoStartInGameEf(27, m_acCookie[iIdxY, iIdxX], y, x, 0, 0, fExplodeTime));
                                        break;
                                    case BM_eCookieColor.eCOOKIE_PINK:
                                        StartCoroutine(BM_CoStartInGameEf(25, m_acCookie[iIdxY, iIdxX], y, x, 0, 0, fExplodeTime));
                                        break;
                                }

                                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.eSND_SWEET_BOMB_HIT_SPAWN, fExplodeTime, false);

                                sShowtimeExplode.iShowtimeExplodeCnt++;
                                cTmpCookie.m_iShowListIdx = sShowtimeExplode.iShowtimeIndex;

                                // Score is added only when iScopeX is positive; counting and
                                // tagging happen either way.
                                if (iScopeX > 0)
                                    BM_SetGameScoreValue(cTmpCookie, m_iAutoMatchingCnt, iSubScore);
                                
                                StartCoroutine(cTmpCookie.ShowtimeCookie(1, fExplodeTime + 0.5f));
                                // The parameter itself grows here, so each converted neighbour,
                                // including its +0.5 and +1 delays, comes one gap after the
                                // previous one.
                                fExplodeTime += fExplodeTimeGap;
                            }
                        }
                    }
            }
                break;
            case 4:
            {
                // Sets the colour to clear. With no command cell, a random entry of
                // m_aiCookieKindData minus one is used, and Random.Range excludes
                // m_iMaxCookieKind. With a rainbow command cell, the origin's colour is used;
                // otherwise the command cell's colour.
                if (iCommandIdxY == -1 && iCommandIdx == -1)
                    eTCookieColor = (BM_eCookieColor)m_aiCookieKindData[Random.Range(0, m_iMaxCookieKind)] - 1;
                else if (m_acCookie[iCommandIdxY, iCommandIdx].eMyKind == BM_eCookieKind.eRAINBOW)     // 순차폭발 쿠키가 Rainbow 매치 발동 시
                    eTCookieColor = GetCookieColor(m_acCookie[iIdxY, iIdxX].eMyKind);
                else
                    eTCookieColor = GetCookieColor(m_acCookie[iCommandIdxY, iCommandIdx].eMyKind);

                // 레인보우 폭발
                fTime = fExplodeTime;

                // Every rainbow effect waits fRainBowStartWaitTime before the first matching cell.
                fTime += fRainBowStartWaitTime;
                // The first pass, row by row from m_iStartTile2, only starts effects and sound for
                // each matching cell other than the origin, staggering them one gap apart.
                for (int i = m_iStartTile2; i < m_iStartTile2 + 9; i++)      // 9x9 - 위에서부터 폭발
                {
                    for (int j = m_iStartTile1; j < m_iStartTile1 + 9; j++)
                    {
                        // 자기 자신
                        if (j == iIdxX && i == iIdxY)
                            continue;

                        cTmpCookie = m_acCookie[i, j];
                        if (cTmpCookie != null)
                        {
                            // Rainbow and later kinds are skipped before the explode check, so
                            // rainbows are never cleared by colour.
                            if (cTmpCookie.eMyKind >= BM_eCookieKind.eRAINBOW)
                                continue;
                            
                            if (AbleCookieExplode(cTmpCookie))
                            {
                                eCookieColor = GetCookieColor(cTmpCookie.eMyKind);

                                if (eTCookieColor == eCookieColor)
                                {
                                    StartCoroutine(BM_CoStartInGameEf(eSCOOKIE_CHGC_RAINBOW, m_acCookie[i, j], -1, -1, 0, 0, fTime, 0));
                                    
                                    StartCoroutine(BM_CoStartInGameEf(11, m_acCookie[iIdxY, iIdxX], i, j, 0, 0, fTime, 0, iTempValue));
                                    
                                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.eSND_SWEET_BOMB_RAINBOW, fTime, false);
                                    fTime += fExplodeTimeGap;
                                }
                            }
                        }
                    }
                }
                // Adds one whole unit after the last staggered effect's delay before the clearing
                // pass.
                fTime++;

                // The second pass repeats the same filter and claims, scores and explodes every
                // matching cookie with mode 6 at one shared delay.
                for (int i = m_iStartTile2; i < m_iStartTile2 + 9; i++)      // 9x9 - 위에서부터 폭발
                {
                    for (int j = m_iStartTile1; j < m_iStartTile1 + 9; j++)
                    {
                        // 자기 자신
                        if (j == iIdxX && i == iIdxY)
                            continue;

                        cTmpCookie = m_acCookie[i, j];
                        if (cTmpCookie != null)
                        {
                            if (cTmpCookie.eMyKind >= BM_eCookieKind.eRAINBOW)
                                continue;
                            
                            if (AbleCookieExplode(cTmpCookie))
                            {
                                eCookieColor = GetCookieColor(cTmpCookie.eMyKind);

                                if (eTCookieColor == eCookieColor)
                                {
                                    sShowtimeExplode.iShowtimeExplodeCnt++;
                                    cTmpCookie.m_iShowListIdx = sShowtimeExplode.iShowtimeIndex;
                                    BM_SetGameScoreValue(cTmpCookie, m_iAutoMatchingCnt, iSubScore);
                                    StartCoroutine(cTmpCookie.ShowtimeCookie(6, fTime));
                                }
                            }
                        }
                    }
                }
            }
                break;
            case 5:
            {
                    // 레인보우와  레인보우 매치
                    fTime = fExplodeTime;

                    fTime += fRainBowStartWaitTime;

                    // Without a command cell, this case leaves the switch with nothing done.
                    if (iCommandIdxY == -1 && iCommandIdx == -1)
                        break;


                    // The command cell's type decides the result kind: 2, 3, 1 and 4 map to 1
                    // through 4, and any other type, including plain 0, stops here.
                    int iSprIndex = GetCookieSpecialType(m_acCookie[iCommandIdxY, iCommandIdx].eMyKind);
                    int iCookieKindTypeValue;

                    eCookieColor = GetCookieColor(m_acCookie[iCommandIdxY, iCommandIdx].eMyKind);
                    switch (iSprIndex)
                    {
                        case 2:
                            iCookieKindTypeValue = 1;
                            break;

                        case 3:
                            iCookieKindTypeValue = 2;
                            break;

                        case 1:
                            iCookieKindTypeValue = 3;
                            break;

                        case 4:
                            iCookieKindTypeValue = 4;
                            break;

                        default:
                            // early out
                            iCookieKindTypeValue = -1;
                            break;
                    }

                    if (iCookieKindTypeValue == -1)
                        break;

                    // Same kind formula as the X case, using the command cell's colour.
                    eSpecialCookie = ((BM_eCookieKind)((int)eCookieColor + 1) + (int)(iCookieKindTypeValue * m_iCookieColorCnt));

                    for (int i = m_iStartTile2; i < m_iStartTile2 + 9; i++)      // 9x9 - 위에서부터 폭발
                    {
                        for (int j = m_iStartTile1; j < m_iStartTile1 + 9; j++)
                        {
                            // 자기 자신
                            if (j == iIdxX && i == iIdxY)
                                continue;

                            cTmpCookie = m_acCookie[i, j];
                            if (cTmpCookie != null)
                            {
                                if (AbleCookieExplode(cTmpCookie))
                                {
                                    // Only plain cookies (special type 0) of the command cell's
                                    // colour are converted; the origin cell itself is skipped.
                                    if (GetCookieSpecialType(cTmpCookie.eMyKind) != 0)
                                        continue;

                                    eTCookieColor = GetCookieColor(cTmpCookie.eMyKind);

                                    if (cTmpCookie.eMyKind >= BM_eCookieKind.eRAINBOW)
                                        continue;

                                    if (eCookieColor == eTCookieColor)
                                    {
                                        StartCoroutine(BM_CoStartInGameEf(eSCOOKIE_CHGC_RAINBOW, m_acCookie[i, j], -1, -1, 0, 0, fTime, 0));

                                        StartCoroutine(BM_CoStartInGameEf(11, m_acCookie[iIdxY, iIdxX], i, j, 0, 0, fTime, 0, iTempValue));
                                        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.eSND_SWEET_BOMB_RAINBOW, fTime, false);

                                        BM_eCookieKind eResultCookie = eSpecialCookie;

                                        // Type 2 maps to value 1, and adding one colour row gives
                                        // the value 2 kind that type 3 maps to. Subtracting for
                                        // type 3 gives type 2's kind. Both types therefore produce
                                        // either kind, with Random.Range(0, 100) < 50 taking 50 of
                                        // its 100 values.
                                        switch (iSprIndex)
                                        {
                                            case 2:
                                                if (Random.Range(0, 100) < 50)
                                                    eResultCookie += m_iCookieColorCnt;
                                                break;
                                            case 3:
                                                // 50% 확률로 변경
                                                if (Random.Range(0, 100) < 50)
                                                    eResultCookie -= m_iCookieColorCnt;
                                                break;
                                        }

                                        // The pending kind is stored, and the cookie is then
                                        // claimed and exploded with mode 4, one gap after the
                                        // previous match.
                                        cTmpCookie.eChangeCookie = (BM_eCookieKind)eResultCookie;



                                        sShowtimeExplode.iShowtimeExplodeCnt++;
                                        cTmpCookie.m_iShowListIdx = sShowtimeExplode.iShowtimeIndex;
                                        BM_SetGameScoreValue(cTmpCookie, m_iAutoMatchingCnt, iSubScore);

                                        StartCoroutine(cTmpCookie.ShowtimeCookie(4, fTime));

                                        fTime += fExplodeTimeGap;
                                    }
                                }
                            }
                        }
                    }
            }
                break;

            case 6:
            {
                // Set at the start of this case; nothing in this method clears it.
                bSpawnStop = true;

                cTmpCookie = m_acCookie[iIdxY, iIdxX];
                cSelCookie = m_acCookie[iCommandIdxY, iCommandIdx];

                // Midpoint of the two cookies in pixels, with y negated. Columns 3 and 4 give a
                // centre x of 3.5 * 74 = 259.
                int centerX = (int)((cTmpCookie.iCol + cSelCookie.iCol) / 2f * TILE_SIZE);
                // The y value is negated to match the -i * TILE_SIZE used for cell positions
                // below, so the centre and the cells share one coordinate frame.
                int centerY = -(int)((cTmpCookie.iRow + cSelCookie.iRow) / 2f * TILE_SIZE);

                // 이중 쿠키 중앙 지점에 폭발 Ef
                StartCoroutine(BM_CoStartInGameEf(6, cTmpCookie, -1, -1, centerX, centerY, fExplodeTime));

                // Rings grow by 37.68 up to 942, which is 25 steps. The first ring has radius 0
                // and catches only a cell exactly at the centre. Float accumulation can let one
                // extra ring pass the comparison.
                float fCircleCheckSize = 37.68f;
                float fCircleMaxSize = 942f;
                float fCircleSize = 0;

                fTime = fExplodeTime;

                // m_bCheckFlag is indexed relative to the board start, 0 to 8 each way. It is
                // cleared so that each cell is handled only at the first ring that reaches it.
                for (int i = 0; i < 9; i++)
                {
                    for (int j = 0; j < 9; j++)
                    {
                        m_bCheckFlag[i, j] = false;
                    }
                }

                // Resets the loop guard fields that BM_CheckWhileCnt reads, as in the X case.
                m_iRunCnt = 0;
                m_bRunCntCheck = true;


                while (fCircleSize < fCircleMaxSize)
                {
                    if (BM_CheckWhileCnt())
                        break;

                    for (int i = m_iStartTile2; i < m_iStartTile2 + 9; i++)      // 9x9 - 위에서부터 폭발
                    {
                        for (int j = m_iStartTile1; j < m_iStartTile1 + 9; j++)
                        {
                            if (m_bCheckFlag[i - m_iStartTile2, j - m_iStartTile1] == false)
                            {
                                int iDistX = j * TILE_SIZE;
                                int iDistY = -i * TILE_SIZE;
                                // Comparing squared distance with the squared radius avoids a
                                // square root. For example, two horizontally adjacent cells are
                                // each TILE_SIZE / 2 from their midpoint, so both are caught on
                                // the same ring.
                                if (BM_DistSquared(iDistX, iDistY, centerX, centerY) <= fCircleSize * fCircleSize)
                                {
                                    m_bCheckFlag[i - m_iStartTile2, j - m_iStartTile1] = true;
                                    cSelCookie = m_acCookie[i, j];
                                    if (AbleCookieExplode(cSelCookie))
                                    {
                                        sShowtimeExplode.iShowtimeExplodeCnt++;
                                        cSelCookie.m_iShowListIdx = sShowtimeExplode.iShowtimeIndex;
                                        // Score uses a fixed extra value of 3 here rather than the
                                        // record's bonus, and every cell uses mode 2.
                                        BM_SetGameScoreValue(cSelCookie, m_iAutoMatchingCnt, 3);
                                        StartCoroutine(cSelCookie.ShowtimeCookie(2, fTime));
                                    }
                                    else
                                    {
                                        StartCoroutine(ShowtimeRemoveBlock(iChangeRock, i, j, fTime));
                                    }
                                }
                            }
                        }
                    }
                    // The delay advances once per ring even when the ring catches nothing, so
                    // timing follows the radius rather than the cell count.
                    fTime += fExplodeTimeGap;
                    fCircleSize += fCircleCheckSize;
                }
            }
                break;
            case 7:
            {
                // 4스파 폭발
                if (iCommandIdxY == -1 && iCommandIdx == -1)
                    break;

                // The colour comes from the command cell. The case stops when either the command
                // cell or the origin is a rainbow or a later kind.
                eCookieColor = GetCookieColor(m_acCookie[iCommandIdxY, iCommandIdx].eMyKind);

                if (m_acCookie[iCommandIdxY, iCommandIdx].eMyKind >= BM_eCookieKind.eRAINBOW)
                    break;

                cTmpCookie = m_acCookie[iIdxY, iIdxX];
                if (cTmpCookie.eMyKind >= BM_eCookieKind.eRAINBOW)
                    break;

                // A scope of 5 only swaps the origin's sprite to the first special row in the
                // origin's own colour; the kind itself is not changed.
                if (iScopeX == 5)   // 5개 매치로 4스파만들 때
                {
                    eCookieColor = GetCookieColor(cTmpCookie.eMyKind);
                    int iSprIndex = (int)BM_eSpriteAtlasType.eRA + (int)eCookieColor + (1 * m_iCookieColorCnt);

                    cTmpCookie.SetSpriteRendererValue();
                    cTmpCookie.sprrdrCookie.sprite = m_asprBlocks[iSprIndex];
                    cTmpCookie.sprrdrCookie.sortingOrder = (int)BM_eSortingOrder.ePLAYCOOKIE_SKILL_MIDDLE;
                }
                else
                {
                    // The kind is the command cell's colour + 1 plus iScopeX colour rows. For
                    // example, colour value 1, scope 2 and 6 colours give 2 + 12 = 14.
                    // ChangeCookie receives the record's show index, and the scale then pulses
                    // from 1 to 1.3.
                    cTmpCookie.eChangeCookie = (BM_eCookieKind)((((int)eCookieColor) + 1) + (iScopeX * m_iCookieColorCnt));

                    ChangeCookie(cTmpCookie, lShowtimeExplode[iIdx].iShowtimeIndex);

                    cTmpCookie.cTweenScale.BM_AddScalePingpong(cTmpCookie.cScale, cTmpCookie.gameObject, 1f, 1f, 1.3f, 1.3f, SKILL_EF_BG_BLACK_TIME, false);
                }
            }
                break;

            case 8:
            {
                // StartButton 폭발
                cSelCookie = m_acCookie[iIdxY, iIdxX];

                // Plays the StartButton_scale clip on the origin's child named Sprite before the
                // diagonal sweep.
                cSelCookie.transform.FindChild("Sprite").GetComponent<Animation>().Play("StartButton_scale");

                fTime = fExplodeTime;
                // Each step i reaches four cells, (±i, ±i) from the origin; i = 2 hits the four
                // cells two steps out diagonally. The delay advances per step, so all four arms
                // move together. At i = 0 the origin is visited four times, and mode 5 is used
                // only there.
                for (int i = 0; i < 9; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        switch (j)
                        {
                            case 0:
                                x = iIdxX + i;
                                y = iIdxY + i;
                                break;
                            case 1:
                                x = iIdxX - i;
                                y = iIdxY + i;
                                break;
                            case 2:
                                x = iIdxX + i;
                                y = iIdxY - i;
                                break;
                            case 3:
                                x = iIdxX - i;
                                y = iIdxY - i;
                                break;
                        }

                        // Both axes are checked, so an arm that leaves the board in either
                        // direction stops contributing from that step on.
                        if (x < m_iStartTile1 || x >= m_iStartTile1 + 9)    // Board Out
                            continue;

                        if (y < m_iStartTile2 || y >= m_iStartTile2 + 9)    // Board Out
                            continue;

                        cSelCookie = m_acCookie[y, x];

                        if (AbleCookieExplode(cSelCookie))
                        {
                            sShowtimeExplode.iShowtimeExplodeCnt++;
                            cSelCookie.m_iShowListIdx = sShowtimeExplode.iShowtimeIndex;
                            BM_SetGameScoreValue(cSelCookie, m_iAutoMatchingCnt, iSubScore);

                            // Skill 발동자에서 폭발하면 On !!!
                            if (i == 0)
                                StartCoroutine(cSelCookie.ShowtimeCookie(5, fTime));
                            else
                                StartCoroutine(cSelCookie.ShowtimeCookie(0, fTime));
                        }
                        else
                        {
                            // Normal 블럭이 아닐 떄 Rock만 Check
                            StartCoroutine(ShowtimeRemoveBlock(iChangeRock, y, x, fTime));
                        }
                    }
                    fTime += fExplodeTimeGap;
                }
            }
                break;
        }


        lShowtimeExplode[iIdx] = sShowtimeExplode;
    }

    /// <summary>
    /// The gate shared by every kind except -1: a cookie may be claimed only if it exists, sits on
    /// no tile in the ice-to-hard-poop range, and is idle and untagged.
    /// </summary>
    bool AbleCookieExplode(BM_cCookie cSelCookie)
    {
        if (cSelCookie != null)
        {
            // The tile is looked up by the cookie's own row and column fields, not by the board
            // indices the caller used.
            _sTileInfo asTile = m_asTile[cSelCookie.iRow, cSelCookie.iCol];
            // 얼음과 똥일때
            if (asTile.i6B_123 >= (int)BM_eIceType.eICE_STAR_ICE_1 && asTile.i6B_123 <= (int)BM_eIceType.eICE_POOPHARD)
            {
                // Any ice type from eICE_STAR_ICE_1 through eICE_POOPHARD blocks the cookie, so
                // callers send such cells to ShowtimeRemoveBlock instead.
                return false;
            }

            // A non-zero m_iShowListIdx means an earlier pass already tagged the cookie, so each
            // cookie is claimed at most once while that tag stays set.
            if (!cSelCookie.bShowtime &&
                !cSelCookie.bDontMove && !cSelCookie.bDying && !cSelCookie.bMoving && cSelCookie.m_iShowListIdx == 0)
                return true;

        }

        // Reached for a null cookie or any busy one; callers treat both as not explodable.
        return false;



    }
}

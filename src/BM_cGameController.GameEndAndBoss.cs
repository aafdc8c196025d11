/*
 * Runs the end of a stage and the boss scenes as showtimes stepped once per call. Each call
 * advances iShowtimeCnt and branches on its value, so the order of steps comes from counter values
 * rather than from separate states. At the end of play, REMOVE_ALL_SPECIAL_CYCLE sets off the
 * specials left in the 9x9 window one type after another. It repeats while any special remains,
 * then hands leftover moves to MAKE_SPECIAL_COOKIE, whose coroutine turns plain cookies into
 * specials and switches back to the cycle. Boss stages walk the party in, play the boss's defeat
 * scene and advance the map index by two per boss. Check_DontMoveCookie reports a settled board so
 * the boss routine can run BM_CheckGameEnd, and hand-offs go through Invoke by method name after
 * 0.5 s.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class BM_cGameController : MonoSingleton< BM_cGameController >
{
    /// <summary>
    /// Advances the end-of-play showtime by one step per call, and does nothing unless play is on
    /// and one of the two end showtimes is active. The counter value picks the action: step 1 sets
    /// off vertical specials, step iGameEndLinkMatchCnt searches for the next special type, and
    /// later steps wait for a settled board before choosing how the stage ends.
    /// </summary>
    private void BM_ProcessGameEndRemoveSpecialCookie()
    {
        if (!bPlayGame)
            return;

        if (!bShowtimePlay)
            return;

        // Only these two showtime types are handled here; any other active showtime returns before
        // iShowtimeCnt is touched, so its own counter is left alone.
        if ((iShowtimeType != (int)eSHOWTIME.REMOVE_ALL_SPECIAL_CYCLE)
                 && (iShowtimeType != (int)eSHOWTIME.MAKE_SPECIAL_COOKIE))
        {
            return;
        }

        BM_cCookie cSelCookie;
        int iSelType;
        int iSelCnt = 0;
        int iCheckCnt = 0;

        // Incremented before the switch, so the first call after BM_SetShowtime sees iShowtimeCnt
        // equal to 1 if that call starts the counter at zero.
        iShowtimeCnt++;

        switch (iShowtimeType)
        {
            case (int)eSHOWTIME.REMOVE_ALL_SPECIAL_CYCLE:
                // First step of the cycle: count the cookies in the 9x9 window that starts at
                // (m_iStartTile1, m_iStartTile2).
                if (iShowtimeCnt == 1)
                {
                    int iExistCnt = 0;
                    for (int iY = m_iStartTile2; iY < (m_iStartTile2 + 9); iY++)
                    {
                        for (int iX = m_iStartTile1; iX < (m_iStartTile1 + 9); iX++)
                        {
                            if (m_acCookie[iY, iX] != null)
                            {
                                iExistCnt++;
                            }
                        }
                    }

                    // An empty window has nothing left to set off, so the stage goes straight to
                    // the no-cookie game over.
                    if (iExistCnt == 0)
                    {
                        BM_SetShowtime((int)eSHOWTIME.GAME_OVER_NO_COOKIE, true);
                        return;
                    }

                    // All vertical specials on movable tiles are queued together at once; the
                    // other special types are found one at a time in the later search.
                    for (int iY = m_iStartTile2; iY < (m_iStartTile2 + 9); iY++)
                    {
                        for (int iX = m_iStartTile1; iX < (m_iStartTile1 + 9); iX++)
                        {
                            if (null != m_acCookie[iY, iX])
                            {
                                // Cookies on tiles that BM_IsMovingCookieTile rejects are skipped
                                // here and in every later scan, so they never count as leftover
                                // specials.
                                if (BM_IsMovingCookieTile(iY, iX))
                                {
                                    cSelCookie = m_acCookie[iY, iX];
                                    iSelType = GetCookieSpecialType(cSelCookie.eMyKind);

                                    if (iSelType == (int)eSCOOKIE_TYPE.eSCOOKIE_VERTICAL)
                                    {
                                        BM_AddShowList(cSelCookie, -1, -1, iSelType);

                                        iSelCnt++;
                                    }
                                }
                            }
                        }
                    }

                    // This picks the step at which the type search runs. A repeated cycle searches
                    // at once on step 2, a board with queued verticals waits until step 45, and
                    // otherwise the value of eSCOOKIE_3X3_RAINBOW is used as the step.
                    if (bGameEndLinkMatchAgain)
                    {
                        iGameEndLinkMatchCnt = 2;
                    }
                    else if (iSelCnt == 0)
                    {
                        iGameEndLinkMatchCnt = eSCOOKIE_3X3_RAINBOW;
                    }
                    else
                    {
                        iGameEndLinkMatchCnt = 45;
                    }

                    // The search always starts from the horizontal type and moves on through the
                    // chain in the switch below.
                    iGameEndLindMatchType = (int)eSCOOKIE_TYPE.eSCOOKIE_HORIZONTAL;
                }
                else if (iShowtimeCnt == iGameEndLinkMatchCnt)
                {
                    // The scan starts at a random tile in the window and walks it in row order,
                    // wrapping at the edges.
                    int iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                    int iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);

                    // The run counter and its flag are reset right before the loop whose first
                    // step asks BM_CheckWhileCnt whether to break out.
                    m_iRunCnt = 0;
                    m_bRunCntCheck = true;

                    while (true)
                    {
                        if (BM_CheckWhileCnt()) break;

                        cSelCookie = m_acCookie[iCheckY, iCheckX];
                        if (cSelCookie != null)
                        {
                            if (BM_IsMovingCookieTile(iCheckY, iCheckX))
                            {
                                // Only an idle cookie qualifies: one already in a showtime,
                                // pinned, dying or moving is passed over.
                                if (!cSelCookie.bShowtime && !cSelCookie.bDontMove && !cSelCookie.bDying && !cSelCookie.bMoving)
                                {
                                    iSelType = GetCookieSpecialType(cSelCookie.eMyKind);
                                    // The first idle cookie of the current target type is queued
                                    // and ends this search. The target becomes CHGC, so the next
                                    // search, ten steps later, looks for CHGC even if more
                                    // horizontals remain; those are caught when the cycle repeats.
                                    if (iSelType == iGameEndLindMatchType)
                                    {
                                        BM_AddShowList(cSelCookie, -1, -1, iSelType);

                                        iGameEndLindMatchType = (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC;
                                        break;
                                    }
                                }
                            }
                        }

                        // Moves one column right, wrapping to the next row and from the bottom row
                        // back to the top, so 81 steps visit each tile once.
                        iCheckX++;
                        if (iCheckX >= (m_iStartTile1 + 9))
                        {
                            iCheckX = m_iStartTile1;
                            iCheckY++;
                            if (iCheckY >= (m_iStartTile2 + 9))
                            {
                                iCheckY = m_iStartTile2;
                            }
                        }

                        // After a full lap of 81 tiles with no match, the target moves along the
                        // chain horizontal, CHGC, 4, rainbow, and finally 0.
                        iCheckCnt++;
                        if (iCheckCnt >= (9 * 9))
                        {
                            iCheckCnt = 0;

                            switch (iGameEndLindMatchType)
                            {
                                case (int)eSCOOKIE_TYPE.eSCOOKIE_HORIZONTAL:
                                    iGameEndLindMatchType = (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC;
                                    break;
                                case (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC:
                                    iGameEndLindMatchType = 4; // eSCOOKIE_CHGC.SPHERE
                                    break;
                                case 4: // eSCOOKIE_CHGC.SPHERE:
                                    iGameEndLindMatchType = (int)eSCOOKIE_TYPE.eSCOOKIE_RAINBOW;
                                    break;
                                case (int)eSCOOKIE_TYPE.eSCOOKIE_RAINBOW:
                                    iGameEndLindMatchType = 0;
                                    break;
                            }
                        }

                        // A target of 0 means every type in the chain has had a full lap with no
                        // match, so the search stops.
                        if (0 == iGameEndLindMatchType)
                        {
                            break;
                        }
                    }

                    // While a target type remains, the next search is set ten steps ahead. When
                    // the chain is used up, the counter runs past iGameEndLinkMatchCnt and the
                    // settle check below takes over.
                    if (0 != iGameEndLindMatchType)
                    {
                        iGameEndLinkMatchCnt = iShowtimeCnt + 10;
                    }
                }
                else if (iShowtimeCnt > iGameEndLinkMatchCnt)
                {
                    // Waits until no auto-move, matching, explosion, moving cookie, spawn pause,
                    // skill, mission popup or map move is in progress.
                    if ((!bChkAutoMoveCookie) && (!bShowtimeMatching) && (lShowtimeExplode.Count == 0) && (lMovingCookie.size == 0)
                        && (!bSpawnStop) && (!m_bUsingCharSkill) && (!m_bShowMission) && (!m_bMovingMap))
                    {
                        // Even with those flags clear, any cookie still pinned, in a showtime,
                        // dying, matching or moving keeps the board unsettled, and the check
                        // retries on the next call.
                        bool bStop = true;
                        for (int iY = m_iStartTile2; iY < (m_iStartTile2 + 9); iY++)
                        {
                            for (int iX = m_iStartTile1; iX < (m_iStartTile1 + 9); iX++)
                            {
                                if (m_acCookie[iY, iX] != null)
                                {
                                    if (m_acCookie[iY, iX].bDontMove || m_acCookie[iY, iX].bShowtime || m_acCookie[iY, iX].bDying ||
                                        (0 < m_acCookie[iY, iX].iMatching) || m_acCookie[iY, iX].bMoving)
                                    {
                                        bStop = false;
                                        break;
                                    }
                                }
                            }

                            if (!bStop)
                            {
                                break;
                            }
                        }

                        // On a settled board, any special still on a movable tile means the cycle
                        // has to run again.
                        if (bStop)
                        {
                            for (int iY = m_iStartTile2; iY < (m_iStartTile2 + 9); iY++)
                            {
                                for (int iX = m_iStartTile1; iX < (m_iStartTile1 + 9); iX++)
                                {
                                    if (m_acCookie[iY, iX] != null)
                                    {
                                        if (BM_IsMovingCookieTile(iY, iX))
                                        {
                                            cSelCookie = m_acCookie[iY, iX];
                                            iSelType = GetCookieSpecialType(cSelCookie.eMyKind);

                                            if (iSelType != (int)eSCOOKIE_TYPE.eSCOOKIE_NONE)
                                            {
                                                bGameEndLinkMatchAgain = true;
                                                // The counter is set to eSHOWTIME.NONE, which also
                                                // serves as the marker checked after the scan.
                                                // bGameEndLinkMatchAgain stays set, so the next pass
                                                // of step 1 searches from step 2.
                                                iShowtimeCnt = (int)eSHOWTIME.NONE;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            if (iShowtimeCnt == (int)eSHOWTIME.NONE)
                            {
                                return;
                            }
                            else
                            {
                                // With no specials left, unused moves are turned into specials by
                                // MAKE_SPECIAL_COOKIE, which later switches back to this cycle.
                                // Only without moves, or in other showtime types, does the stage
                                // end.
                                if (((int)eSHOWTIME.REMOVE_ALL_SPECIAL_CYCLE == iShowtimeType) && (0 < m_iMoveCnt))
                                {
                                    BM_SetShowtime((int)eSHOWTIME.MAKE_SPECIAL_COOKIE, true);
                                    bGameEndLinkMatchAgain = false;

                                    // These two calls draw the score and
                                    // m_iSetCharTestLvBlcMoveCnt on the character camera when the
                                    // level-balance test flag is set.
                                    if (m_bSetCharTestLvBlc)
                                    {
                                        BM_cScoreFont.BM_DrawScoreFont(trCharCam, 13, m_iGameScore, BM_eFontSort.eCENTER,
                                        -1, BM_eNumberStyle.eUSECOMMA, 100, new Vector2(-100f, -500f), new Vector2(0f, 0f), 0f,
                                        new Vector2(2f, 2f), new Vector2(1f, 1f), 0f, new Vector2(1f, 1f), 0f, 1f, 0f);

                                        BM_cScoreFont.BM_DrawScoreFont(trCharCam, 13, m_iSetCharTestLvBlcMoveCnt, BM_eFontSort.eCENTER,
                                        -1, BM_eNumberStyle.eUSECOMMA, 100, new Vector2(-100f, -540f), new Vector2(0f, 0f), 0f,
                                        new Vector2(2f, 2f), new Vector2(1f, 1f), 0f, new Vector2(1f, 1f), 0f, 1f, 0f);
                                    }

                                    if (MonoSingleton<BM_cAppController>.Instance.m_bTestLvBlc)
                                    {
                                        BM_TestLvBlcEnd();
                                    }
                                }
                                else if (m_iMissionKind == (int)GAME_MISSION_KIND.BOSS)
                                {
                                    // On a boss stage, a replay of the boss scene or a slain boss
                                    // ends play. A boss with a zero aiCharDeck goes to the boss
                                    // game-over showtime instead.
                                    if (m_bBossShowScn)
                                    {
                                        bPlayGame = false;
                                        Invoke("Invoke_WaitGameEnd3", 0.5f);
                                    }
                                    else
                                    {
                                        if (0 == sIngameBossChar.aiCharDeck)
                                        {
                                            BM_SetShowtime((int)eSHOWTIME.GAME_OVER_BOSS, true);
                                        }
                                        else
                                        {
                                            bPlayGame = false;
                                            Invoke("Invoke_WaitGameEnd3", 0.5f);
                                        }
                                    }
                                }
                                else
                                {
                                    // bPlayGame is cleared first, so both this method and
                                    // BM_Process_Boss stop at their first check while
                                    // Invoke_WaitGameEnd3 waits its 0.5 s.
                                    bPlayGame = false;
                                    Invoke("Invoke_WaitGameEnd3", 0.5f);
                                }
                            }
                        }
                    }
                }
                break;
            case (int)eSHOWTIME.MAKE_SPECIAL_COOKIE:
	            // Steps 1 to 20 are a pause. Step 21 starts the coroutine exactly once, and calls
	            // after that do nothing, since the coroutine owns the rest of the showtime.
	            if (iShowtimeCnt < 20)
	            {
                    return;
                }

                if (iShowtimeCnt == 21)
                {
                    StartCoroutine(BM_coGameEndMakeSpecialCookie(0));
                }
                break;
        }
    }


    /// <summary>
    /// Plays the leftover-move bonus as a timed loop. Kind 0 turns a plain cookie into a random
    /// special each tick. Any other kind only spends a move and adds score. The wait between ticks
    /// starts at fRainBowStartWaitTime and shrinks by 0.01 s per tick down to 0.1 s.
    /// </summary>
    private IEnumerator BM_coGameEndMakeSpecialCookie(int iKind)
    {
        int iCheckCnt;
        int iSelType;
        BM_cCookie cSelCookie;
        // Resets the sound index so each bonus run starts its note sequence from the first effect.
        m_iPianoEfSndCnt = 0;
        float fTime = fRainBowStartWaitTime;

        while (true)
        {
            if (0 == iKind)
            {
                if (0 >= m_iMoveCnt)    // 레벨 디자인 툴 피아노로 잔여 카운트 다 사용
                {
                    BM_SetShowtime((int)eSHOWTIME.REMOVE_ALL_SPECIAL_CYCLE, true);
                    yield break;
                }

                // Up to 81 random tiles are drawn per tick. Draws may repeat, so a tick can give
                // up while a plain cookie is still on the board.
                iCheckCnt = 0;

                while (true)
                {
                    int iCheckX = UnityEngine.Random.Range(m_iStartTile1, (m_iStartTile1 + 9));
                    int iCheckY = UnityEngine.Random.Range(m_iStartTile2, (m_iStartTile2 + 9));

                    cSelCookie = m_acCookie[iCheckY, iCheckX];
                    if (cSelCookie != null)
                    {
                        if (BM_IsMovingCookieTile(iCheckY, iCheckX))
                        {
                            if (!cSelCookie.bShowtime && !cSelCookie.bDontMove && !cSelCookie.bDying && !cSelCookie.bMoving)
                            {
                                iSelType = GetCookieSpecialType(cSelCookie.eMyKind);

                                // Only a cookie with no special type is changed. Range(0, 100) /
                                // 25 gives 0 to 3, so iSelType is 1 to 4.
                                if (iSelType == (int)eSCOOKIE_TYPE.eSCOOKIE_NONE)
                                {
                                    iSelType = 1 + (UnityEngine.Random.Range(0, 100) / 25);

                                    BM_eCookieColor eCookieColor = GetCookieColor(cSelCookie.eMyKind);
                                    // The new kind is color + 1 + type * m_iCookieColorCnt. For
                                    // example, color 2, type 3 and 6 colors give 3 + 18 = 21.
                                    cSelCookie.eChangeCookie = (BM_eCookieKind)(((int)eCookieColor + 1) + (iSelType * m_iCookieColorCnt));

                                    StartCoroutine(BM_CoStartInGameEf(10, m_acCookie[iCheckY, iCheckX], -1, -1, 0, 0, 0.0f, 0.0f));

                                    ChangeCookie(cSelCookie);

                                    BM_cScoreFont.BM_DrawScoreFont(trCookieRoot, 10, SCORE_GAME_MATCHING, BM_eFontSort.eCENTER,
                                    -1, BM_eNumberStyle.eNONE, 2f, new Vector2(cSelCookie.iCol * TILE_SIZE, -cSelCookie.iRow * TILE_SIZE), new Vector2(0f, TILE_SIZE), 2.0f,
                                    new Vector2(0.5f, 0.5f), new Vector2(2.0f, 2.0f), SKILL_EF_BG_BLACK_TIME, new Vector2(0.5f, 0.5f),
                                    1.8f, 1f, 0f, 1.5f);


                                    // Each conversion plays the effect at index 40 plus the
                                    // running counter, then raises the counter. Once the counter
                                    // reaches the value of eSCOOKIE_3X3_RAINBOW it wraps to 1, so
                                    // the notes cycle without ever replaying the first one.
                                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(40 + m_iPianoEfSndCnt++, 0, false);
                                    if (m_iPianoEfSndCnt >= eSCOOKIE_3X3_RAINBOW)
                                    {
                                        m_iPianoEfSndCnt = 1;
                                    }
                                    BM_SetPlayScore(SCORE_GAME_MATCHING);

                                    BM_SetMoveCnt(1);
                                    break;
                                } // if (iSelType == 0) 
                            } // if (!cSelCookie.bShowtime && ~)
                        } // if (BM_IsMovingCookieTile(iCheckY, iCheckX))
                    } // if (cSelCookie != null)

                    // After 81 draws with no plain idle cookie found, the showtime returns to the
                    // special-removal cycle so the new specials get set off.
                    iCheckCnt++;
                    if (iCheckCnt >= (9 * 9))
                    {
                        BM_SetShowtime((int)eSHOWTIME.REMOVE_ALL_SPECIAL_CYCLE, true);
                        yield break;
                    }
                }    // while (true)       
            }
            else
            {
                // The other kind ends the game itself once moves run out, rather than going back
                // to the cycle.
                if (0 >= m_iMoveCnt)    // 레벨 디자인 툴 피아노로 잔여 카운트 다 사용
                {
                    BM_SetShowtime((int)eSHOWTIME.NONE, false);
                    bPlayGame = false;
                    Invoke("Invoke_WaitGameEnd3", 0.5f);
                    yield break;
                }

                // One move is spent per tick, and the label and gauge are refreshed with it.
                m_iMoveCnt--;
                MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetLbMoveCount(m_iMoveCnt);
                MonoSingleton<BM_cUI_Ingame>.Instance.BM_FillGage(-1f, 0f);

                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(40 + m_iPianoEfSndCnt++, 0, false);
                if (m_iPianoEfSndCnt >= eSCOOKIE_3X3_RAINBOW)
                {
                    m_iPianoEfSndCnt = 1;
                }
                BM_SetPlayScore(SCORE_GAME_MATCHING);
            }

            // The wait shortens each tick, so the bonus speeds up. For example, from 0.3 s it
            // takes 20 ticks to reach the 0.1 s floor.
            fTime -= 0.01f;
            if (fTime < 0.1f)
            {
                fTime = 0.1f;
            }

            yield return new WaitForSeconds(fTime);
        }
    }


    /// <summary>
    /// Invoked by name after a delay. It shows the boss talk popup, set up for the current boss
    /// stage, and runs its talk for section m_iIngameMapNum / 2. Boss sections advance the map
    /// index by two, so map 4 gives talk 2.
    /// </summary>
    private void BM_InvBossTalk()
    {
        MonoSingleton<BM_cUI_Ingame>.Instance.goPopupTalkBoss.SetActive(true);
        MonoSingleton<BM_cUI_Ingame>.Instance.goPopupTalkBoss.GetComponent<BM_cIngameTalk>().InitTalk(m_iBossStageManagerIdx);
        StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.goPopupTalkBoss.GetComponent<BM_cIngameTalk>().StartTalk(m_iIngameMapNum / 2));
    }


    /// <summary>
    /// Runs once per call while play is on. It steps the party entrance and the boss defeat
    /// showtimes, and returns while either is active. Otherwise, once Check_DontMoveCookie reports
    /// a settled board, it advances past a slain boss or runs the normal end check.
    /// </summary>
    private void BM_Process_Boss()
    {
        if (!bPlayGame)
            return;

        // Boss 등장
        if (bShowtimePlay)
        {
            switch (iShowtimeType)
            {
                case (int)eSHOWTIME.INGAME_SHOW_TIME:
                    {
                        // Each character walks in over several steps. Step 1 picks the next one
                        // and sets its target, the following steps move it, and its arrival resets
                        // the counter to 0 so the next step 1 picks the character after it.
                        iShowtimeCnt++;

                        if (1 == iShowtimeCnt)
                        {
                            bool isPVP = false;
                            // Fills each bag slot's deck index from the user's bag, or with 974
                            // when the boss HP test flag is set. The loop stops at the first index
                            // from 230 to 234 (index / 5 == 46), and isPVP is set.
                            for (int i = 0; i < 3; i++)
                            {
                                if (m_iIngameBagIdx[i] > -1)
                                {
                                    if (MonoSingleton<BM_cAppController>.Instance.m_bTestBossHp)
                                    {
                                        asIngameChar[i].aiCharDeck = 974; 
                                    }
                                    else
                                    {
                                        asIngameChar[i].aiCharDeck = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[m_iIngameBagIdx[i]].charIndex;
                                    }

                                    if (asIngameChar[i].aiCharDeck / 5 == 46)
                                    {
                                        isPVP = true;
                                        break;
                                    }
                                }
                                
                            }

                            // Set before the boss appears. In the replay branch it is cleared at
                            // once; otherwise it stays set while the boss talk is pending.
                            m_bBossWaitStartTalk = true;

                            bool bWaitEff = false;
                            // Finds the first slot at or after m_iShowtimeSubIdx that has a
                            // character, and gives it a walking target. Only one character moves
                            // at a time.
                            if (m_iShowtimeSubIdx < 3)
                            {
                                for (int i = 0; i < 3; i++)
                                {
                                    if (asIngameChar[i].aiCharDeck > -1)
                                    {
                                        if (m_iShowtimeSubIdx <= i)
                                        {
                                            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(81, 0f, false);
                                            m_iShowtimeSubIdx = i;
                                            bWaitEff = true;
                                            // In PVP the slots take columns 2, 0, 1 in turn;
                                            // otherwise slot i takes column i. A column c sits at
                                            // x = -260 + 130c and y = POSY_CHAR + 30c, so column 2
                                            // is x = 0, y = POSY_CHAR + 60.
                                            if (isPVP)
                                            {
                                                switch (m_iShowtimeSubIdx)
                                                {
                                                    case 0:
                                                        asIngameChar[i].v3CharMvPos = new Vector3(-260 + 130 * (2), POSY_CHAR + 30 * (2), 0);
                                                        break;
                                                    case 1:
                                                        asIngameChar[i].v3CharMvPos = new Vector3(-260 + 130 * (0), POSY_CHAR + 30 * (0), 0);
                                                        break;
                                                    case 2:
                                                        asIngameChar[i].v3CharMvPos = new Vector3(-260 + 130 * (1), POSY_CHAR + 30 * (1), 0);
                                                        break;
                                                }
                                            }
                                            else
                                            {
                                                asIngameChar[i].v3CharMvPos = new Vector3(-260 + 130 * i, POSY_CHAR + 30 * i, 0);
                                            }
                                            break;
                                        }
                                    }
                                }
                            }

                            // When no character is left to walk in, the boss is placed at x 230
                            // and plays its appear animation. Each present character's gauge-bar
                            // position is copied from its animation object.
                            if (!bWaitEff)
                            {
                                m_iShowtimeSubIdx = 0;
                                sIngameBossChar.goCharacter.transform.localPosition = new Vector3(230f, POSY_CHAR, 0f);			// 위치
                                sIngameBossChar.fCharShadowBaseY = sIngameBossChar.goCharacter.transform.localPosition.y;			// 그림자
                                sIngameBossChar.goCharacter.transform.FindChild("AnimObject").GetComponent<BM_cAnimCharacter>().eCharAnimState = BM_eCharAnimState.eAPPEAR;

                                for (int i = 0; i < 3; i++)
                                {
                                    if (asIngameChar[i].aiCharDeck > -1)
                                    {
                                        asIngameChar[i].v2GaugebarPosition = asIngameChar[i].goCharacter.transform.FindChild("AnimObject").GetComponent<BM_cAnimCharacter>().v2GaugebarPosition;
                                    }
                                }

                                BM_SetShowtime((int)eSHOWTIME.NONE, false);

                                // A replayed boss scene skips the talk and goes straight to the
                                // mission-ready tween and stage setup; a first play opens the talk
                                // after 0.5 s.
                                if (m_bBossShowScn)
                                {
                                    m_bBossWaitStartTalk = false;
                                    StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.TweenMissionInfoReady());
                                    Setting_StageKind(1, 1);
                                }
                                else
                                {
                                    // boss: a first play opens its talk, whose end clears m_bBossWaitStartTalk
                                    Invoke("BM_InvBossTalk", 0.5f);
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                BM_cGameController._sIngameChar a_sIChar = asIngameChar[i];
                                if (a_sIChar.aiCharDeck > -1)
                                {
                                    if (m_iShowtimeSubIdx == i)
                                    {
                                        Transform STrans = a_sIChar.goCharacter.transform;

                                        // The step length scales with frame time, so the walk
                                        // speed does not depend on frame rate.
                                        float fMoveSpeed = CONST_CTOOL.CHAR_MOVE * Time.deltaTime * 1500;

                                        Vector3 stMoveDir = (a_sIChar.v3CharMvPos - STrans.localPosition).normalized;

                                        // 캐릭터 눈 보고 처리하는거임 ㅠㅠ...
                                        if (stMoveDir.x < 0) a_sIChar.goCharacter.transform.FindChild("AnimObject").GetComponent<UITexture>().flip = UIBasicSprite.Flip.Horizontally;
                                        else a_sIChar.goCharacter.transform.FindChild("AnimObject").GetComponent<UITexture>().flip = UIBasicSprite.Flip.Nothing;

                                        // When the target is within one step, the character snaps
                                        // onto it instead of stepping past it.
                                        if ((a_sIChar.v3CharMvPos - STrans.localPosition).magnitude <= fMoveSpeed)
                                        {
                                            STrans.localPosition = a_sIChar.v3CharMvPos;
                                            // Resetting the counter to 0 makes the next call see
                                            // step 1 again and choose the next walker.
                                            iShowtimeCnt = 0;
                                            a_sIChar.iCharProcessCnt = -1;

                                            // The next index skips at most one empty slot. Past
                                            // index 2, the step-1 search finds nobody and the boss
                                            // appears.
                                            m_iShowtimeSubIdx = i + 1;
                                            if (m_iShowtimeSubIdx < 3)
                                            {
                                                // 다음 캐릭터 없으면 다음
                                                if (asIngameChar[m_iShowtimeSubIdx].aiCharDeck == -1)
                                                    m_iShowtimeSubIdx++;
                                            }
                                        }
                                        else
                                            STrans.localPosition += stMoveDir * fMoveSpeed;
                                    }
                                }
                            }
                        }
                    }
                    return;
                case (int)eSHOWTIME.GAME_OVER_BOSS:
                    {
                        // Plays the boss's defeat scene. Step 1 places the boss and starts two
                        // effects, the following steps move it left, step 1001 plays its event
                        // clip, and step 1151 opens the closing talk and ends the showtime.
                        iShowtimeCnt++;

                        if (1 == iShowtimeCnt)
                        {
                            sIngameBossChar.goCharacter.transform.localPosition = new Vector3(300f, -100f, 0f);				// 위치
                            sIngameBossChar.fCharShadowBaseY = CONST_CTOOL.posY_Mid;			// 그림자
                            sIngameBossChar.goCharacter.transform.localScale = new Vector3(1f, 1f, 1f);
                            // The target is far off the left side, and the boss faces left with
                            // its sprite flipped while it travels.
                            sIngameBossChar.v3CharMvPos = new Vector3(-600f, -100f, 0f);
                            sIngameBossChar.goCharacter.transform.FindChild("AnimObject").GetComponent<UITexture>().flip = UIBasicSprite.Flip.Horizontally;

                            StartCoroutine(
                                BM_CoStartCharEf(48, -1, 0, 0, 0, sIngameBossChar.goCharacter.transform.localPosition.x,
                                                                   sIngameBossChar.goCharacter.transform.localPosition.y,
                                                                   0f, 0f, 0f, 0f, 0f));
                            StartCoroutine(
                                BM_CoStartCharEf(82, -1, 0, 0, 0, sIngameBossChar.goCharacter.transform.localPosition.x,
                                                                   sIngameBossChar.goCharacter.transform.localPosition.y,
                                                                   0f, 0f, 0f, 0f, 0f));

                        }
                        else if (iShowtimeCnt < 1000)
                        {
                            Transform STrans = sIngameBossChar.goCharacter.transform;

                            // This speed factor of 150 is a tenth of the walk-in factor, so the
                            // boss drifts slowly across.
                            float fMoveSpeed = CONST_CTOOL.CHAR_MOVE * Time.deltaTime * 150;

                            Vector3 stMoveDir = (sIngameBossChar.v3CharMvPos - STrans.localPosition).normalized;

                            if ((sIngameBossChar.v3CharMvPos - STrans.localPosition).magnitude <= fMoveSpeed)
                            {
                                STrans.localPosition = sIngameBossChar.v3CharMvPos;
                                // On arrival the counter jumps to 1000, so the clip plays on the
                                // very next call. Steps 1002 to 1150 give the clip 149 more calls
                                // before the talk.
                                iShowtimeCnt = 1000;
                            }
                            else
                                STrans.localPosition += stMoveDir * fMoveSpeed;
                        }
                        else if (1001 == iShowtimeCnt)
                        {
                            // A new Animation component is added to the boss at this step, and the
                            // clip loaded from Resources is added to it and played.
                            AnimationClip aniPlayer3 = Resources.Load<AnimationClip>("AnimationClip/Boss_event_1");
                            sIngameBossChar.goCharacter.AddComponent<Animation>();
                            sIngameBossChar.goCharacter.GetComponent<Animation>().AddClip(aniPlayer3, aniPlayer3.name);
                            sIngameBossChar.goCharacter.GetComponent<Animation>().Play(aniPlayer3.name);

                            // 캐릭터 눈 보고 처리하는거임 ㅠㅠ...
                            sIngameBossChar.goCharacter.transform.FindChild("AnimObject").GetComponent<UITexture>().flip = UIBasicSprite.Flip.Nothing;
                        }
                        else if (1151 == iShowtimeCnt)
                        {
                            // The second die effect is destroyed before the closing talk, which
                            // uses talk index 3.
                            if (null != sIngameBossChar.goSkillDieEf2)
                            {
                                Destroy(sIngameBossChar.goSkillDieEf2);
                            }
                            MonoSingleton<BM_cUI_Ingame>.Instance.goPopupTalkBoss.SetActive(true);
                            StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.goPopupTalkBoss.GetComponent<BM_cIngameTalk>().StartTalk(3));

                            BM_SetShowtime((int)eSHOWTIME.NONE, false);
                        }

                        // 폭발음
                        if (1 < iShowtimeCnt)
                        {
                            // An explosion sound plays on every 85th step, for example 85, 170 and
                            // 1020.
                            if ((iShowtimeCnt % 85) == 0)
                            {
                                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(91, 0f, false);
                            }
                        }

                        // Both die effects follow the boss each step at fixed offsets. The null
                        // checks let the scene run with either effect missing or already
                        // destroyed.
                        if (null != sIngameBossChar.goSkillDieEf)
                        {
                            sIngameBossChar.goSkillDieEf.transform.localPosition = (sIngameBossChar.goCharacter.transform.localPosition) + (new Vector3(-10f, 75, -30));
                        }
                        if (null != sIngameBossChar.goSkillDieEf2)
                        {
                            sIngameBossChar.goSkillDieEf2.transform.localPosition = (sIngameBossChar.goCharacter.transform.localPosition) + (new Vector3(0f, 20, 0));
                        }

                    }
                    return;
            }
        }

        // The end check runs only on a settled board, with no characters queued to act and no
        // auto-matching left.
        if (Check_DontMoveCookie((int)eSHOWTIME.GAME_OVER_BOSS))
        {
            if (m_bNoMoveNoShow)
            {
                if (0 == m_lUsingCharOrder.Count)
                {
                    if (0 == m_iAutoMatchingCnt)
                    {
                        if (!m_bCheckGameEnd)
                        {
                            // A slain boss releases all three character states and moves the map
                            // index on by two. For example, with a maximum of 6, map 2 becomes 4
                            // and play goes on, while map 4 becomes 6, is clamped to 5, and the
                            // stage ends.
                            if (m_bBossDie)
                            {
                                for (int i = 0; i < 3; i++)
                                {
                                    BM_ReleaseCharState(i, true);
                                }

                                m_iIngameMapNum += 2;

                                if (m_iIngameMapNum >= m_iIngameMaxMapNum)
                                {
                                    m_iIngameMapNum = m_iIngameMaxMapNum - 1;
                                    m_bCheckGameEnd = true;
                                    Invoke("Invoke_WaitGameEnd1", 0.5f);
                                }
                                else
                                {
                                    // With maps left, the special-removal cycle runs on the
                                    // current board, and the slain-boss flag is cleared so the
                                    // next settled board does not advance again.
                                    BM_SetShowtime((int)eSHOWTIME.REMOVE_ALL_SPECIAL_CYCLE, true);
                                    m_bBossDie = false;
                                }
                            }
                            else
                            {
                                BM_CheckGameEnd();
                            }
                        }

                        if (m_bUsingCheese)
                        {
                            // A cheese check count of exactly 1 is reset to 0 on a settled board;
                            // any other value is left as it is.
                            if (1 == m_iCheckCheeseCnt)
                            {
                                m_iCheckCheeseCnt = 0;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reports whether the board and every actor are idle. It returns false while any character or
    /// boss skill, the boss's crazy mode, a spawn delay, a PVP attack or an active arrow is
    /// running.
    /// </summary>
    public bool Check_DontMoveCookie(int iState = 0)
    {
        for (int i = 0; i < 3; i++)
        {
            if (asIngameChar[i].aiCharDeck > -1)
            {
                if (asIngameChar[i].bUsingSkill)
                {
                    return false;
                }
            }
        }

        if (m_iMissionKind == (int)GAME_MISSION_KIND.BOSS)
        {
            if (sIngameBossChar.bUsingSkill)
            {
                return false;
            }
            if (sIngameBossChar.bUsingCrazyMode)
            {
                return false;
            }
        }

        if (bSpawnStopDelay)
        {
            return false;
        }

        if (m_bPVPTakeAtt)
        {
            return false;
        }

        for (int i = 0; i < m_lArrowInfo.Count; i++)
        {
            if (0 < m_lArrowInfo[i].iArrowActiveCnt)
            {
                return false;
            }
        }

        // Every showtime, matching, spawning, skill, map, touch and waiting flag must be clear,
        // with the showtime counter at 0.
        if ((0 == iShowtimeCnt) && (!bShowtimePlay) && (!bChkAutoMoveCookie) && (!bShowtimeMatching) && (0 == lShowtimeExplode.Count) && (0 == lMovingCookie.size)
                && (!bSpawnStop) && (!m_bUsingCharSkill) && (!m_bShowMission) && (!m_bMovingMap) && (!bUserTouchingMovingCookie) && (!bUserTouchingMixCookie) && (!bCookieWaitMatching))
        {
            // 1 프레임 기다린다....
            if (0 == m_iProcessStopCnt)
            {
                // This method itself only moves m_iProcessStopCnt from 0 to 1, or back to 0 on any
                // busy call. It returns true only while the counter is above 2.
                m_iProcessStopCnt = 1;
            }
            else if (m_iProcessStopCnt > 2)
            {
                return true;
            }
        }
        else
        {
            m_iProcessStopCnt = 0;
        }

        return false;
    }	

    /// <summary>
    /// Invoked by name; spreads milk from m_iCurMilkIndex.
    /// </summary>
    private void BM_InvMilk()
    {
        BM_StartSpreadMilk(m_iCurMilkIndex);
    }

    /// <summary>
    /// Resets the milk-check state and clears the spread milk, then lifts the spawn pause and sets
    /// the stage up for the current mission. After that it starts the time-attack countdown and
    /// queues the tutorial checks.
    /// </summary>
    private void BM_StartWaitMilk()
    {
        m_bCheckMixMilk = false;
        m_iUIMissionChkCnt = 0;

        m_bCheckStartSpreadMilk = false;

        bSpreadMilk = false;

        // Milk spreading is cleared before spawning resumes, so the new stage setup starts with no
        // spread milk.
        BM_AllClearSpreadMilk(1);

        bSpawnStop = false;
        Setting_StageKind(1, m_iMissionKind);

        if (m_bTimeAttack)
        {
            // On the first map of a timed boss stage, the 3-2-1 countdown is held back with
            // m_b321ShowDelay. Other timed stages start a countdown of 3 at once and clear the
            // time-stop flag.
            if ((m_iMissionKind == (int)GAME_MISSION_KIND.BOSS) && (m_iIngameMapNum == 0))
            {
                m_b321ShowDelay = true;
            }
            else
            {
                m_b321ShowDelay = false;
                m_bConceptTimeStop = false;
                StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.TweenMissionTimeReady(3));
            }
        }


        BM_CheckTutoStart(_TUTO_DESCRIBE_ID.MAINGAME_COMBINE);      // 조합 가이드....설명만
        BM_CheckTutoStart(_TUTO_DESCRIBE_ID.MAINGAME_READYBONUS);  // 보너스 가이드(설명)
        BM_CheckTutoStart(_TUTO_DESCRIBE_ID.MAINGAME_READYHP);  // hp점감 가이드(설명)
        BM_CheckTutoStart(_TUTO_DESCRIBE_ID.MAINGAME_OVERLAP);  // 큰거 가이드(설명)
        BM_CheckTutoStart(_TUTO_DESCRIBE_ID.MAINGAME_LASTMISSION);  // 마지막 미션 가이드(설명)
        BM_CheckTutoStart(_TUTO_DESCRIBE_ID.MAINGAME_BOSSDEFAULT);  // 보스 기본
        // The in-game PvP tutorial is checked only after more than one PvP stage clear and with
        // its app flag set.
        if ((m_bPVPStageClearCnt > 1) && MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame)
        {
            BM_CheckTutoStart(_TUTO_DESCRIBE_ID.SKILLUI_PLAYPVP_USE);   // PvP Tutorial Ingame UI
        }

    }

    /// <summary>
    /// Invoked by name; spreads milk from m_iCurSucMilkIndex, the same spread as BM_InvMilk but
    /// from a different index.
    /// </summary>
    private void BM_InvMilk2()
    {
        BM_StartSpreadMilk(m_iCurSucMilkIndex);
    }

    /// <summary>
    /// End check on a settled board. A finished mission ends the stage with success, or moves on
    /// to the next map section when only this section's count is done; spent moves (or time in a
    /// time attack) end it with failure. Boss stages end through the boss instead, so only the
    /// failure applies to them.
    /// </summary>
    void BM_CheckGameEnd()
    {
        // Returns at once after the end has been decided, with play stopped, or while any showtime
        // runs, so a stage ends only once.
        if (m_bCheckGameEnd || !bPlayGame || bShowtimePlay) return;

        bool bClear = false;
        bool bMapClear = false;
        switch (m_iMissionKind)
        {
            case 1:
                // Milk: every target tile (iD0_2) is covered, or with no targets every tile milk
                // can reach in the window.
                BM_CheckDestMilk();
                // bClear starts true and the first uncovered tile clears it. The outer loop
                // condition then stops the scan as well.
                bClear = true;
                for (int y = m_iStartTile2; y < m_iStartTile2 + 9 && bClear; y++)
                {
                    for (int x = m_iStartTile1; x < m_iStartTile1 + 9; x++)
                    {
                        // When m_iDestMilk is 1, only tiles whose iD0_2 is positive must have
                        // i3K_1 set; otherwise every tile that BM_IsMovingMilkTile accepts must.
                        if (m_iDestMilk == 1)
                        {
                            if (m_asTile[y, x].iD0_2 > 0 && m_asTile[y, x].i3K_1 == 0) { bClear = false; break; }
                        }
                        else if (BM_IsMovingMilkTile(y, x) && m_asTile[y, x].i3K_1 == 0)
                        {
                            bClear = false;
                            break;
                        }
                    }
                }
                break;
            case 4:
                bClear = (m_iMaxCheeseCnt <= 0);
                break;
            case 2:
            case 3:
            case 5:
            case 6:
                bClear = (m_iMaxMissionCnt <= 0);
                // A section is cleared when its own count is at or below zero and another section
                // follows. On the last section only the overall total can end the stage.
                bMapClear = (m_aiCurMissionCnt[m_iIngameMapNum] <= 0 && m_iIngameMapNum + 1 < m_iIngameMaxMapNum);
                break;
            case 7:
                // Fruits keep no total: each map has its own machine goal, done on the last map
                bMapClear = (m_aiCurMissionCnt[m_iIngameMapNum] <= 0);
                // For example, with 3 maps, finishing map 1 moves on to map 2, and finishing map 2
                // ends the stage.
                bClear = bMapClear && m_iIngameMapNum + 1 >= m_iIngameMaxMapNum;
                break;
        }

        if (bClear && m_iPVPStage > 0)
        {
            // A versus stage cleared: progress moves up a step and the mission-setting showtime
            // loads the next stage; the result comes from the battle room.
            m_iPVPProgress = Mathf.Min(100, 1 + (m_bPVPStageClearCnt + 1) * 33);
            // Progress rises in steps of 33 from 1: clear counts 0, 1 and 2 give 34, 67 and 100,
            // and the cap keeps it at 100 after that.
            MonoSingleton<BM_cUI_Ingame>.Instance.BM_PVPProgress(0, m_iPVPProgress);
            BM_SetShowtime(18, true);
            return;
        }
        if (bClear)
        {
            m_bCheckGameEnd = true;
            Invoke("Invoke_WaitGameEnd1", 0.5f);
            return;
        }
        if (bMapClear)
        {
            // The camera travels to the next section; on arrival the mission-setting showtime sets
            // up its time limit and mission.
            m_iIngameMapNum++;
            // The move target is the new section index. Setting m_bMovingMap also makes
            // Check_DontMoveCookie and the end cycle treat the board as busy until the move ends.
            m_iMovingMapPosIndex = m_iIngameMapNum;
            m_bMovingStartMapPos = false;
            m_bMovingMap = true;
            m_bMissionSettingMoveMap = true;
            Invoke("MovingMapDelay", 0.5f);
            return;
        }

        // Versus stages have no move limit; they end by their own timer and progress.
        if (m_iPVPStage > 0) return;

        // Failure is checked only after success and section change, so a clear made with the last
        // move still counts as a win.
        bool bOut = m_bTimeAttack ? (m_fConceptTime <= 0f) : (m_iMoveCnt <= 0);
        if (bOut)
        {
            // The loss waits out a second on the settled board, so mission objects still flying
            // to their slot (each at its own speed) are counted first
            if (++iLoseProCnt < 30) return;
            // m_bCheckGameEnd is set before the fail tween starts, so later calls return at the
            // first check.
            m_bCheckGameEnd = true;
            StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.TweenMissionInfoFail());
        }
    }
}

/*
 * Runs the per-tick logic of a cookie board. Process_GameController advances a wrapping tick
 * counter and, while bPlayGame is set, prunes the moving-cookie list, runs the mission and milk
 * setup once per bSettingMission reset, accepts or reverses a pending user swap, looks for empty
 * cells needing cookies, steps the active showtime, and drives auto-move and spawning.
 * Process_ShowTime is a tick-counted state machine keyed by iShowtimeType, with iShowtimeCnt as
 * its clock; most branches finish through BM_SetShowtime(0, false). Most scans cover the 9x9
 * window starting at (m_iStartTile2, m_iStartTile1), while refill scans cover the whole
 * m_iMapSizeH by m_iMapSizeW map. In PVP stages the same pass also updates a network sprite and
 * blinks a disconnect popup.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
    /// <summary>
    /// Maps a milk index to a fixed colour: indices 1 to 6 each have their own RGB value, and any
    /// other index falls through the switch and returns black, with alpha 1 from the three-argument
    /// Color constructor.
    /// </summary>
    private Color BM_GetColorPuzzleMilk(int iMilkIdx)
    {
        Color col = new Color(0f, 0f, 0f);
        switch (iMilkIdx)
        {
            case 1:
                {
                    col.r = 0.98039216f;
                    col.g = 0.8156863f;
                    col.b = 0.90588236f;
                    break;
                }
            case 2:
                {
                    col.r = 1f;
                    col.g = 0.9764706f;
                    col.b = 0.6156863f;
                    break;
                }
            case 3:
                {
                    col.r = 0.8745098f;
                    col.g = 0.7137255f;
                    col.b = 0.6862745f;
                    break;
                }
            case 4:
                {
                    col.r = 0.8666667f;
                    col.g = 0.972549f;
                    col.b = 0.5568628f;
                    break;
                }
            case 5:
                {
                    col.r = 0.8352941f;
                    col.g = 0.7882353f;
                    col.b = 0.9843137f;
                    break;
                }
            case 6:
                {
                    col.r = 0.9882353f;
                    col.g = 0.9372549f;
                    col.b = 0.8980392f;
                    break;
                }
        }
        return col;
    }

    /// <summary>
    /// Sets m_iDestMilk to 1 at the first tile in the 9x9 window whose iD0_2 is positive, and to 0
    /// when there is none. The early return makes it a flag, not a count.
    /// </summary>
    private void BM_CheckDestMilk()
    {
        // The flag is reset first, so a board with no such tile reports 0 even if an earlier call
        // set it to 1.
        this.m_iDestMilk = 0;
        for (int i = this.m_iStartTile2; i < this.m_iStartTile2 + 9; i++)
        {
            for (int j = this.m_iStartTile1; j < this.m_iStartTile1 + 9; j++)
            {
                if (this.m_asTile[i, j].iD0_2 > 0)
                {
                    this.m_iDestMilk = 1;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Advances the current showtime by one tick and does nothing unless bShowtimePlay is set.
    /// iShowtimeCnt counts ticks within the sequence, and several branches jump it to 999 to mark
    /// their end.
    /// </summary>
    private void Process_ShowTime()
    {
        if (this.bShowtimePlay == false) return;
        int Ypos = 0;
        // Delay spaces the steps: case 15 sweeps one row every 4 ticks, and case 16 counts down
        // one time unit every 6 ticks.
        int Delay = 4;
        // timekind picks both the sound (405 + timekind - 1) and the sprite
        // m_asprTextImage[timekind]. Tiers 1 to 5 therefore give sounds 405 to 409.
        int timekind = 0;
        switch (this.iShowtimeType)
        {
            case 0:// 자동매칭 
                #region case 0:
                // The announcement runs only on the first call; later calls just count up.
                if (iShowtimeCnt == 0)
                {
                    // Sorts the auto-match count into tiers: below 9 gives 1, below
                    // eSCOOKIE_CHGC_3X3 gives 2, below eSCOOKIE_3X3_RAINBOW gives 3, below 18
                    // gives 4, and anything else gives 5. For example, a count of 7 gives tier 1
                    // and sound 405.
                    if (iShowtimeValue < 9)
                        timekind = 1;
                    else if (iShowtimeValue < eSCOOKIE_CHGC_3X3)
                        timekind = 2;
                    else if (iShowtimeValue < eSCOOKIE_3X3_RAINBOW)
                        timekind = 3;
                    else if (iShowtimeValue < 18)
                        timekind = 4;
                    else
                        timekind = 5;

                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(405 + timekind - 1, 0, false);

                    float x = -(m_iStartTile2 + 4) * TILE_SIZE;
                    MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetEventTexture(null);
                    MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetEventTexture(m_asprTextImage[timekind]);
                }
                ++iShowtimeCnt;
                // The count reaches 1 on the announcement call, so the banner stays up through
                // count 30 and is removed on the call that makes it 31.
                if (iShowtimeCnt > 30)
                {
                    MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetEventTexture(null);
                    BM_SetShowtime(0, false);
                }
                #endregion
                break;

            // Sweeps the 9x9 window from the top, one row per step, removing block kinds 0, 2 and
            // 3 from every tile in the row.
            case 15: //레인보우 3X3
                #region case 15:
                iShowtimeCnt += 1;
                // Steps fire at counts 1, 5, 9 and so on, and the row offset is the count divided
                // by 4. So count 1 clears offset 0 and count 33 clears offset 8. Count 37 gives
                // offset 9, which is past the window, and jumps the count to 999.
                if (iShowtimeCnt % Delay == 1)
                {
                    Ypos = m_iStartTile2 + (int)(iShowtimeCnt / Delay);
                    if (Ypos >= m_iStartTile2 + 9)
                    {
                        iShowtimeCnt = 999;
                    }
                    else
                    {
                        // Each BM_RemoveTileBlock call repeats while it returns true, so each kind
                        // is removed from the tile until the call reports nothing more to remove.
                        for (int j = m_iStartTile1; j < m_iStartTile1 + 9; j++)
                        {
                            while (BM_RemoveTileBlock(0, Ypos, j, 0)) ;
                            while (BM_RemoveTileBlock(2, Ypos, j, 0)) ;
                            while (BM_RemoveTileBlock(3, Ypos, j, 0)) ;
                        }
                    }
                }

                // Ending the sweep also starts a map move: the target index is set to the current
                // map, m_bMovingStartMapPos is cleared, and MovingMapDelay is invoked half a
                // second later.
                if (iShowtimeCnt >= 999)
                {
                    BM_SetShowtime(0, false);
                    m_iMovingMapPosIndex = m_iIngameMapNum;
                    m_bMovingStartMapPos = false;
                    m_bMovingMap = true;
                    Invoke("MovingMapDelay", 0.5f);
                    m_bMissionSettingMoveMap = true;
                }
                #endregion
                break;


            // Turns the remaining concept time into score. On every sixth tick, one unit comes off
            // m_fConceptTime, the timer label and gauge are refreshed, and BM_SetPlayScore(1500)
            // runs.
            case 16: //컨셉시간
                #region case 16:
                ++iShowtimeCnt;

                if (iShowtimeCnt % (Delay + 2) == 1)
                {

                    // Ends when less than one unit remains. For example, 3.5 steps to 2.5, 1.5 and
                    // then 0.5, giving three score steps, and the fourth step jumps the count to
                    // 999.
                    if (m_fConceptTime < 1)
                    {
                        iShowtimeCnt = 999;
                    }
                    else
                    {
                        m_fConceptTime -= 1;
                        MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetLbTimer(m_fConceptTime);
                        MonoSingleton<BM_cUI_Ingame>.Instance.BM_FillGage(m_fConceptTime, m_fMaxConceptTime);
                        BM_SetPlayScore(1500);

                        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(9, 0, false);
                    }
                }

                // On finishing, the label and gauge are shown at zero before the stored time is
                // replaced.
                if (iShowtimeCnt >= 999)
                {
                    BM_SetShowtime(0, false);
                    m_fConceptTime = 0;
                    MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetLbTimer(m_fConceptTime);
                    MonoSingleton<BM_cUI_Ingame>.Instance.BM_FillGage(m_fConceptTime, m_fMaxConceptTime);
                    // 시간제 타임어택 있는 스테이지에서 시간이 모두 소진되어도 클리어 되지 않게 임시조치
                    m_fConceptTime = 0.001f;

                    // Only in mission kind 0, the boss's aiCharDeck picks a follow-up. Value 18
                    // sets m_bPRMCheckBossCrazy and starts BM_CoProcessCharSkill(-1, 2, 0f), value
                    // 22 sets m_iStonePuzComplete to 2, and any other value does nothing.
                    if (m_iMissionKind == 0)
                    {
                        switch (sIngameBossChar.aiCharDeck)
                        {
                            case 18:
                                m_bPRMCheckBossCrazy = true;
                                StartCoroutine(BM_CoProcessCharSkill(-1, 2, 0f));
                                break;

                            case 22: //보스 하이 파이브
                                m_iStonePuzComplete = 2;
                                break;
                        }
                    }

                }
                #endregion
                break;
            // Starts BM_coGameEndMakeSpecialCookie(1) once, on the first tick. The count keeps
            // rising afterwards, and this branch does not end the showtime itself.
            case 17:
                {
                    iShowtimeCnt += 1;
                    if (iShowtimeCnt == 1)
                    {
                        StartCoroutine(BM_coGameEndMakeSpecialCookie(1));
                    }

                }
                break;

            // Mission setup sequence. Tick 1 plays a sound and in-game effect 111, tick 45 reloads
            // or repositions the map, and from SCORE_BLOCK onward the showtime ends.
            case 18: // 미션설정
                #region case 18:
                iShowtimeCnt += 1;
                if (iShowtimeCnt == 1)
                {
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(24, 0, false);
                    StartCoroutine(BM_CoStartInGameEf(111, null, 0, 0, 0, -114, 0f, 0f, 0));
                }
                else if (iShowtimeCnt == 45)
                {
                    // In PVP, tick 45 loads the next PVP stage in place. It clears spread milk,
                    // layer-4 block objects and tracked in-game objects, advances the stage, then
                    // reloads map, concept, spawn, cookie and effect data.
                    if (m_iPVPStage > 0)
                    {
                        BM_AllClearSpreadMilk(0);

                        int iRemoveLayer = 4;
                        for (int H = 0; H < this.m_iMapSizeH; ++H)
                        {
                            for (int W = 0; W < this.m_iMapSizeW; ++W)
                            {
                                // Layer 4 objects are only deactivated, not destroyed, so the
                                // block objects stay in m_asBlockObj.
                                this.m_asBlockObj[H, W].atrLayer[iRemoveLayer].gameObject.SetActive(false);
                            }
                        }

                        // Null entries are skipped, and the list is cleared afterwards so it keeps
                        // no references to destroyed objects.
                        for (int j = 0; j <  m_lIngameObj.Count; j++)
                        {
                            if(m_lIngameObj[j] != null)
                              Destroy(m_lIngameObj[j]);
                        }
                        m_lIngameObj.Clear();

                        // Because of the pre-increment, the first transition asks
                        // BM_SettingPVPStage for clear count 1. The returned index also selects
                        // the PVP manager data used by the following setup calls.
                        m_iIngameStageNum = MonoSingleton<BM_cAppController>.Instance.BM_SettingPVPStage(++m_bPVPStageClearCnt);
                        m_sGameManager = MonoSingleton<BM_cAppController>.Instance.m_asPVPManager[m_iIngameStageNum];

                        this.BM_RemoveAllCookie();

                        BM_SettingMapData();
                        BM_SettingMapConceptData();

                        // Builds the path data/map/<stage index + 1>_p; for example, stage index 4
                        // reads data/map/5_p.
                        m_strbIngameString.Remove(0, m_strbIngameString.Length);
                        m_strbIngameString.Append("data/map/");
                        m_strbIngameString.Append(m_iIngameStageNum + 1);
                        m_strbIngameString.Append("_p");
                        BM_cFileManager.BM_CSVFileReader(out m_ArrstrCsvOutput, m_strbIngameString.ToString());
                        // With no CSV, the built-in spawn ratios come from
                        // BM_SettingCookieSpawnRatio. Otherwise each CSV cell is parsed into
                        // aiRatio at the same row and column, so aiRatio must be at least as large
                        // as the CSV and each cell must parse as an int.
                        if (m_ArrstrCsvOutput == null) //내장 주기값이 있으면  csv는 따로없으니까 패스 
                        {
                            BM_SettingCookieSpawnRatio();
                        }
                        else
                        {
                            for (int j = 0; j < this.m_ArrstrCsvOutput.GetLength(0); j++)
                            {
                                for (int k = 0; k < this.m_ArrstrCsvOutput.GetLength(1); k++)
                                {
                                    m_sSpawnRatio.aiRatio[j, k] = int.Parse(this.m_ArrstrCsvOutput[j, k]);
                                }
                            }
                        }
                        // Cookies are created only after the spawn ratios are set by either path
                        // above.
                        BM_SettingCreateCookie();

                        //배열크기 15 x 20 이라 고정 300, 100
                        System.Array.Clear(afSpawnSpeeds, 0, 300);
                        System.Array.Clear(abSpawnStop, 0, 100);

                        // The effect data setup comes after both effect map loads, and the
                        // time-attack check uses the current m_iIngameMapNum.
                        this.BM_ReSettingOutLine();
                        this.BM_CheckMapTimeAttack(m_iIngameMapNum);
                        this.BM_SetPVPProgress();
                        this.BM_LoadIngameEFMapData();
                        this.BM_LoadCharEFMapData();
                        this.BM_SetEfDataAfterLoad();

                        // When UI mode 2 is visible, the child at path 1/0/6 is hidden for puzzle
                        // or stone-puzzle maps and shown otherwise. The path must exist in that
                        // hierarchy, or GetChild throws.
                        if (MonoSingleton<BM_cUI_Ingame>.Instance.ar_goUIMode[2].activeInHierarchy)
                        {
                            if (m_bPuzzleMap || m_bStonePuz)
                            {
                                MonoSingleton<BM_cUI_Ingame>.Instance.ar_goUIMode[2].
                                    transform.GetChild(1).GetChild(0).GetChild(6).gameObject.SetActive(false);
                            }
                            else
                            {
                                MonoSingleton<BM_cUI_Ingame>.Instance.ar_goUIMode[2].
                                    transform.GetChild(1).GetChild(0).GetChild(6).gameObject.SetActive(true);
                            }
                        }
                    }
                    else
                    {
                        // Outside PVP, tick 45 only snaps the camera to the stored position for
                        // the current map and rechecks time attack.
                        m_bMovingStartMapPos = false;
                        m_iMovingMapPosIndex = 0;
                        BM_MapCameraSetPos(m_sGameManager.aiCamPos[m_iIngameMapNum, 0], m_sGameManager.aiCamPos[m_iIngameMapNum, 1]);
                        this.BM_CheckMapTimeAttack(m_iIngameMapNum);
                    }
                }
                else if (iShowtimeCnt >= SCORE_BLOCK) 
                {
                    this.BM_SetShowtime(0, false);
                    // Non-PVP stages set their stage kind here. PVP instead clears
                    // bSettingMission, so the next Process_GameController pass reruns its mission
                    // and milk setup for the new stage.
                    if (m_iPVPStage <= 0)
                    {
                        this.Setting_StageKind(1, m_iMissionKind);
                    }
                    else
                    {
                        this.bSettingMission = false;
                    }
                }
                #endregion
                break;
            // Mission clear does no per-tick work here.
            case 19: //미션클리어  
                break;
        }
    }
    /// <summary>
    /// Runs one tick of board logic. Later steps in a pass read flags set earlier in the same pass,
    /// such as bChkAutoMoveCookie, bSpawnStop and m_bCheckNoMatchingCookie, so the order of the
    /// blocks matters.
    /// </summary>
    private void Process_GameController()
    {
        this.m_iProcessCnt++;
        // Wraps the tick counter to 0 long before int overflow. The PVP checks below use it modulo
        // 20 and 60, so a wrap only shifts their phase.
        if (this.m_iProcessCnt > 199999999)
        {
            this.m_iProcessCnt = 0;
        }

        if (bPlayGame)
        {
            // The stop counter advances only after something has set it positive; at zero it stays
            // idle.
            if (this.m_iProcessStopCnt > 0)
            {
                this.m_iProcessStopCnt++;
            }
            // 테스트레벨블럭 체크
            if (MonoSingleton<BM_cAppController>.Instance.m_bTestLvBlc) { this.BM_TestLvBlcProcessAutoPlay(); }

            //게임 프로세스
            //자동 매치완료된 이동 쿠키 리스트에서 삭제한다.
            for (int i = 0; i < this.lMovingCookie.size; ++i)
            {
                // Unity's bool conversion treats destroyed cookies as false, so both destroyed and
                // inactive entries are removed from the list.
                if (!this.lMovingCookie[i] || !this.lMovingCookie[i].gameObject.activeInHierarchy)
                {
                    this.lMovingCookie.Remove(this.lMovingCookie[i]);
                    i = 0;
                    continue;
                }
            }

            bool bCheck;
            // The setup runs once per bSettingMission reset: the flag is set at once, and
            // bSpawnStop halts spawning until the milk effects finish or, without them, until the
            // end of this block.
            if (this.bSettingMission == false)
            {
                bCheck = false;

                bSettingMission = true;
                bSpawnStop = true;

                // The PVP start sound plays only before the first PVP stage clear.
                if (this.m_iPVPStage > 0 && this.m_bPVPStageClearCnt == 0)
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(414, 0, false);

                if (this.m_bUsingMilk)
                {
                    // In PVP, a random milk index from 1 to 6 is chosen, since the int overload of
                    // Random.Range excludes its maximum. It is written into every window tile
                    // whose i3K_1 is positive, and no second milk is used.
                    if (m_iPVPStage > 0)
                    {
                        this.m_iCurMilkIndex = UnityEngine.Random.Range(1, 7);
                        this.m_iCurSucMilkIndex = 0;

                        for (int i = this.m_iStartTile2; i < this.m_iStartTile2 + 9; i++)
                        {
                            for (int j = this.m_iStartTile1; j < this.m_iStartTile1 + 9; j++)
                            {
                                if (this.m_asTile[i, j].i3K_1 > 0)
                                {
                                    this.m_asTile[i, j].i3K_1 = this.m_iCurMilkIndex;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Outside PVP, the milk comes from stage data. An iNum5 of -1 means 6;
                        // otherwise its last decimal digit is used, so 23 gives 3. iType1 gives
                        // the second milk, with -1 meaning none (0).
                        this.m_iCurMilkIndex = this.m_sGameManager.iNum5;
                        if (this.m_iCurMilkIndex == -1)
                        {
                            this.m_iCurMilkIndex = 6;
                        }
                        else
                        {
                            this.m_iCurMilkIndex = this.m_sGameManager.iNum5 % 10;
                        }

                        this.m_iCurSucMilkIndex = this.m_sGameManager.iType1;
                        if (this.m_iCurSucMilkIndex == -1)
                        {
                            this.m_iCurSucMilkIndex = 0;
                        }
                    }

                    this.BM_CheckDestMilk();

                    // Only on map 0, each tile holding the current milk plays effect 56 + milk - 1
                    // at its position, and the Invoke and sound repeat once per matching tile.
                    if (this.m_iIngameMapNum == 0)
                    {
                        for (int H = this.m_iStartTile2; H < this.m_iStartTile2 + 9; H++)
                        {
                            for (int W = this.m_iStartTile1; W < this.m_iStartTile1 + 9; W++)
                            {
                                if (this.m_asTile[H, W].i3K_1 == this.m_iCurMilkIndex)
                                {
                                    bCheck = true;

                                    int X = (int)this.BM_PosCookie2Char(0, W, 10f);
                                    int Y = (int)this.BM_PosCookie2Char(1, H, 60f);
                                    base.StartCoroutine(this.BM_CoStartInGameEf(56 + this.m_asTile[H, W].i3K_1 - 1, null, H, W, X, Y, 0f, 1f, 0));

                                    Invoke("BM_InvMilk", 1f);

                                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(31, 1f, false);

                                }
                            }
                        }
                    }

                    // Only mission kind 1 with a second milk repeats the effect pass for
                    // m_iCurSucMilkIndex, scheduling BM_InvMilk2. This runs only when the first
                    // pass already found a tile.
                    if (bCheck == true)
                    {
                        switch (this.m_iMissionKind)
                        {
                            case 1:
                                {
                                    if (this.m_iCurSucMilkIndex > 0)
                                    {
                                        for (int H = this.m_iStartTile2; H < this.m_iStartTile2 + 9; H++)
                                        {
                                            for (int W = this.m_iStartTile1; W < this.m_iStartTile1 + 9; W++)
                                            {
                                                if (this.m_asTile[H, W].i3K_1 == this.m_iCurSucMilkIndex)
                                                {
                                                    bCheck = true;

                                                    int X = (int)this.BM_PosCookie2Char(0, W, 10f);
                                                    int Y = (int)this.BM_PosCookie2Char(1, H, 60f);
                                                    base.StartCoroutine(this.BM_CoStartInGameEf(56 + this.m_asTile[H, W].i3K_1 - 1, null, H, W, X, Y, 0f, 1f, 0));

                                                    Invoke("BM_InvMilk2", 1f);

                                                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(31, 1f, false);
                                                }
                                            }
                                        }
                                    }
                                    break;
                                }
                        }
                    }
                }

                // When milk effects play, BM_StartWaitMilk is invoked after 0.9 s and the stage
                // kind is not set here. Without them, spawning resumes and Setting_StageKind runs
                // at once.
                if (bCheck == true)
                {
                    Invoke("BM_StartWaitMilk", .9f);
                }
                else
                {
                    this.bSpawnStop = false;
                    this.Setting_StageKind(1, this.m_iMissionKind);
                }
            }

            //이동중인 쿠키가 있으면  대기..
            bool bCanMove = true;
            // bCanMove turns false at the first cookie in the window that is still moving, and
            // both loops stop there.
            for (int H = this.m_iStartTile2; H < this.m_iStartTile2 + 9; H++)
            {
                for (int W = this.m_iStartTile1; W < this.m_iStartTile1 + 9; W++)
                {
                    if (this.m_acCookie[H, W] != null && this.m_acCookie[H, W].bMoving)
                    {
                        bCanMove = false;
                        break;
                    }
                }
                if (!bCanMove) break;
            }

            // Once the board is still, a pending user swap is judged. A settled cookie that is not
            // in showtime, has iMatching 2 and scores in Check_CookieMathching means the swap made
            // a match.
            if (bCanMove == true)
            {
                bCanMove = true;
                for (int H = this.m_iStartTile2; H < this.m_iStartTile2 + 9; H++)
                {
                    for (int W = this.m_iStartTile1; W < this.m_iStartTile1 + 9; W++)
                    {
                        if (this.m_acCookie[H, W] != null && this.m_acCookie[H, W].iMatching == 2 &&
                            !this.m_acCookie[H, W].bMoving && !this.m_acCookie[H, W].bShowtime && 
                            Check_CookieMathching(H, W, 1, false) > 0)
                        {
                            bCanMove = false;
                        }
                    }
                }

                // A match accepts the swap: the move counter is updated, the tutorial finger is
                // hidden, a no-match check is queued and the test move counts rise.
                if (!bCanMove && this.bUserTouchingMovingCookie)
                {
                    this.bUserTouchingMovingCookie = false;
                    this.BM_SetMoveCnt(1, false, true);

                    if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
                    {
                        MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouchCheckTime = true;
                        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouch)
                        {
                            MonoSingleton<BM_cAppController>.Instance.goTutoObject.GetComponent<BM_cTutoTalk>().DisableFinger();
                        }
                    }

                    // Read by the settled-board step below, which runs BM_CheckNoMatchingCookie(0)
                    // once and clears the flag.
                    this.m_bCheckNoMatchingCookie = true;

                    if (m_bSetCharTestLvBlc) ++m_iSetCharTestLvBlcMoveCnt;

                    if (MonoSingleton<BM_cAppController>.Instance.m_bTestLvBlc)
                    {
                        ++MonoSingleton<BM_cAppController>.Instance.m_aiTestLvBlcMapMvCnt[this.m_iIngameMapNum];
                        ++MonoSingleton<BM_cAppController>.Instance.m_iTestLvBlcClearMvCnt;
                    }
                }

                // Without a match, the swap is reversed: both cookies get bIsBack and move back
                // into each other's cells, with a click sound.
                if (bCanMove && this.bUserTouchingMovingCookie)
                {
                    bUserTouchingMovingCookie = false;
                    m_acCookie[this.iMvSelIdx2, this.iMvSelIdx1].bIsBack = true;
                    StartCoroutine(m_acCookie[this.iMvSelIdx2, this.iMvSelIdx1].
                        BM_TouchMoveCookie(this.iMvSelIdx2, this.iMvSelIdx1, this.iMvTarIdx2, this.iMvTarIdx1, false, true));

                    m_acCookie[this.iMvTarIdx2, this.iMvTarIdx1].bIsBack = true;
                    StartCoroutine(m_acCookie[this.iMvTarIdx2, this.iMvTarIdx1].
                        BM_TouchMoveCookie(this.iMvTarIdx2, this.iMvTarIdx1, this.iMvSelIdx2, this.iMvSelIdx1, true, true));

                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(0, 0f, false);
                }
            }

            // 쿠키 오토 무브먼트
            bCheck = false;
            // Looks for any non-block cookie tile that is empty and can receive a cookie. The
            // first one found sets bChkAutoMoveCookie and stops both loops.
            for (int H = 0; H < this.m_iMapSizeH; H++)
            {
                for (int W = 0; W < this.m_iMapSizeW; W++)
                {
                    if (!BM_IsBlockTile(H, W) && BM_IsCookieTile(H, W))
                    {
                        if (this.m_acCookie[H, W] == null && (BM_CanComingCookie(H, W) || IsComingCookie(H, W)))
                        {
                            bChkAutoMoveCookie = true;
                            bCheck = true;
                            break;
                        }
                    }
                }
                if (bCheck == true)
                {
                    break;
                }
            }

            // On stage 0, auto movement is switched off during the tutorial, or outside it while
            // m_iMoveCnt equals m_iMaxMoveCnt.
            if (this.m_iIngameStageNum == 0)
            {
                if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial || (!MonoSingleton<BM_cAppController>.Instance.m_bTutorial &&
                    this.m_iMoveCnt == this.m_iMaxMoveCnt))
                {
                    bChkAutoMoveCookie = false;
                }
            }

            // m_bChkMovingCookieCnt counts quiet ticks. It becomes 1 when no tile needs a cookie
            // and goes back to 0 whenever one does. On the third quiet tick it passes 3, the
            // moving-cookie list is cleared, and it is set to -1, so it stays idle until a refill
            // is needed again.
            if (bCheck == false)
            {
                this.bChkAutoMoveCookie = false;
                if (this.m_bChkMovingCookieCnt == 0)
                {
                    this.m_bChkMovingCookieCnt = 1;
                }
            }
            else
            {
                this.m_bChkMovingCookieCnt = 0;
            }

            if (this.m_bChkMovingCookieCnt > 0)
            {
                ++this.m_bChkMovingCookieCnt;
                if (this.m_bChkMovingCookieCnt > 3)
                {
                    this.lMovingCookie.Clear();
                    this.m_bChkMovingCookieCnt = -1;
                }
            }

            // Showtime runs after the movement checks and before the settled-board check, so a
            // showtime started below first ticks on the next pass.
            this.Process_ShowTime();

            // m_bNoMoveNoShow is true only in a pass where the board is fully settled.
            this.m_bNoMoveNoShow = false;
            // The window counts as settled only if no cookie is marked dont-move, in showtime,
            // dying, matching or moving.
            if (Check_DontMoveCookie(11) == true)
            {
                bCheck = true;
                for (int H = this.m_iStartTile2; H < this.m_iStartTile2 + 9; H++)
                {
                    for (int W = this.m_iStartTile1; W < this.m_iStartTile1 + 9; W++)
                    {
                        if (this.m_acCookie[H, W] != null)
                        {
                            if (this.m_acCookie[H, W].bDontMove || this.m_acCookie[H, W].bShowtime || this.m_acCookie[H, W].bDying || this.m_acCookie[H, W].iMatching > 0 || this.m_acCookie[H, W].bMoving)
                            {
                                bCheck = false;
                                break;
                            }
                        }
                    }
                    if (bCheck == false)
                    {
                        break;
                    }
                }

                if (bCheck == true)
                {
                    if (this.m_bCheckNoMatchingCookie)
                    {
                        this.m_bCheckNoMatchingCookie = false;
                        this.BM_CheckNoMatchingCookie(0);
                    }

                    this.m_bNoMoveNoShow = true;
                    // A settled board after 6 or more auto matches, outside PVP, the tutorial and
                    // test mode, starts showtime type 0 with the match count as its value. The
                    // count is then reset whether or not showtime started.
                    if (this.m_iAutoMatchingCnt >= 6 && this.m_iPVPStage == 0 && !MonoSingleton<BM_cAppController>.Instance.m_bTutorial &&
                        !MonoSingleton<BM_cAppController>.Instance.m_bTestLvBlc)
                    {
                        this.BM_SetShowtime(0, true);
                        this.iShowtimeValue = m_iAutoMatchingCnt;
                    }

                    //튜토리얼 터치 무브 처리를 했는데도 무브먼트가 끝났으면 강제로 하지 않았다고 처리한다.
                    if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial && MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouchCheckTime)
                    {
                        MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouch = false;
                    }

                    this.m_iAutoMatchingCnt = 0;
                    // The hint count starts only from 0, so a hint count already running is not
                    // restarted.
                    if (this.iCheckHintCnt == 0)
                    {
                        this.iCheckHintCnt = 1;
                    }
                }
            }

            //자동 void_trans 대기
            if (bChkAutoMoveCookie)
            {
                bCheck = false;
                // While bSpawnStop is set, nothing moves or spawns, so the idle counter below
                // keeps rising.
                if (!this.bSpawnStop)
                {
                    for (int H = 0; H < this.m_iMapSizeH; H++)
                    {
                        for (int W = 0; W < this.m_iMapSizeW; W++)
                        {
                            if (this.m_acCookie[H, W] != null && BM_IsMovingCookieTile(H, W))
                            {
                                if (!this.m_acCookie[H, W].bDontMove && !this.m_acCookie[H, W].bShowtime)
                                {
                                    bool bCheckAutoMove = true;
                                    // A cookie at either end of a pending showtime explosion is
                                    // left in place.
                                    for (int i = 0; i < this.lShowtimeExplode.Count; ++i)
                                    {
                                        if ((this.lShowtimeExplode[i].iIdxY == H && this.lShowtimeExplode[i].iIdxX == W) ||
                                            (this.lShowtimeExplode[i].iTarIdxY == H && this.lShowtimeExplode[i].iTarIdxX == W))
                                        {
                                            bCheckAutoMove = false;
                                            break;
                                        }
                                    }
                                    if (bCheckAutoMove)
                                    {
                                        if (BM_Process_AutoMove(H, W))
                                        {
                                            bCheck = true;
                                        }
                                    }
                                }
                            }
                            else if (!BM_IsBlockTile(H, W) && BM_IsCookieTile(H, W) && !IsComingCookie(H, W))
                            {
                                if (Process_SpawnBlock(H, W, true))
                                {
                                    bCheck = true;
                                }
                            }
                        }
                    }
                }

                // Counts idle ticks with no move, no spawn and no pending explosion, wrapping to 0
                // after 120; any activity resets it.
                if (!bCheck && this.lShowtimeExplode.Count == 0)
                {
                    this.m_bChkAutoMoveCookieFrmCnt++;
                    if (this.m_bChkAutoMoveCookieFrmCnt > 120)
                    {
                        this.m_bChkAutoMoveCookieFrmCnt = 0;
                    }
                }
                else
                {
                    this.m_bChkAutoMoveCookieFrmCnt = 0;
                }
            }
            else
            {
                this.m_bChkAutoMoveCookieFrmCnt = 0;
            }
        }

        if (m_iPVPStage > 0)
        {
            // Every 20th tick, the network sprite shows the current m_bConnectNetwork state.
            if (this.m_iProcessCnt % 20 == 0 && this.sprNetCheck != null)
            {
                if (MonoSingleton<BM_cAppController>.Instance.m_bConnectNetwork)
                {
                    sprNetCheck.spriteName = "UI_PVP_wifi_on";
                }
                else
                {
                    sprNetCheck.spriteName = "UI_PVP_wifi_off";
                }
            }

            // While the disconnect retry count is positive, the popup blinks on a 60-tick cycle:
            // hidden for ticks 0 to 19 and shown for ticks 20 to 59.
            if (MonoSingleton<BM_cAppController>.Instance.m_iPvpDisConnectWriteTryCnt > 0)
            {
                if (m_iProcessCnt % 60 < 20)
                {
                    if (MonoSingleton<BM_cAppController>.Instance.goSubPopup.activeInHierarchy)
                    {
                        MonoSingleton<BM_cAppController>.Instance.SetSubSysPopup(false, string.Empty, 0, 0);
                    }
                }
                else
                {
                    if (!MonoSingleton<BM_cAppController>.Instance.goSubPopup.activeInHierarchy)
                    {
                        // Message type 4 shows a fixed text; other types show a localized string
                        // with the type number in parentheses.
                        if (MonoSingleton<BM_cAppController>.Instance.m_iPvpDisconnectWriteShowMsgType == 4)
                        {
                            MonoSingleton<BM_cAppController>.Instance.SetSubSysPopup(true, "통신 에러.", 0, 500);
                        }
                        else
                        {
                            MonoSingleton<BM_cAppController>.Instance.SetSubSysPopup(true,
                                MonoSingleton<BM_cAppController>.Instance.StrbString(
                                                        MonoSingleton<BM_cAppController>.Instance.sLanguage[10][47].strOutString,
                                                        "(", MonoSingleton<BM_cAppController>.Instance.m_iPvpDisconnectWriteShowMsgType, ")"
                                                        )
                                ,0,500);
                        }
                    }
                }
            }
            else
            {
                // With no retries pending, the sub popup is closed whenever it is open.
                if (MonoSingleton<BM_cAppController>.Instance.goSubPopup.activeInHierarchy)
                {
                    MonoSingleton<BM_cAppController>.Instance.SetSubSysPopup(false, string.Empty, 0, 0);
                }
            }
        }
    }
}

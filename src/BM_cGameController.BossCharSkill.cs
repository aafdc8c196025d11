/*
 * Runs one boss skill as a coroutine. It returns early if the boss is dead. Otherwise it darkens
 * the background, derives the boss phase from the remaining gauge, and branches on the boss's
 * skill id. Each branch picks board tiles, board columns or allied character slots, then starts
 * effect coroutines whose staggered delays carry all later timing. The shared 9x9 m_bCheckFlag
 * grid is cleared first, and each branch marks its picks in it so the same cell, column or ally is
 * never chosen twice in one cast. Most branches end by starting BM_CoProcessCharSkill with a time
 * computed from the last scheduled effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
    /// <summary>
    /// Only skill _24 contains a yield return. Every other branch runs to its end in the frame the
    /// coroutine starts, and any later timing comes only from the delay values handed to the
    /// coroutines started here.
    /// </summary>
    private IEnumerator BM_coStartBossCharSkill()
    {
        // Used as fDelay in most branches, so their first visible effect starts one second after
        // the cast; _18 halves it on one path.
        float fMotionWaitTime = 1;
        int iCheckCnt = 0;
        int iDir = 0;
        int iMvIdx1 = 0;
        int iMvIdx2 = 0;
        // Read only by skill _3, where it makes fDelay 0.6 + 1 = 1.6 seconds.
        const float FCHAR_DELAY = 1;// 지연시간

        // A dead boss ends the skill state through BM_EndUsingSkill and starts no visuals, so no
        // flags or timers are touched.
        if(m_bBossDie)
        {
            BM_EndUsingSkill();
            yield break;
        }

        // Sign applied to the x part of the v2CharSkill offsets so effect origins mirror with the
        // boss sprite. With the boss at x = 200 and an offset x of 40, a flip value of 0 gives
        // 240; any other flip value gives 160.
        int iPlusMinus = 0;
        if ((int)sIngameBossChar.goCharacter.transform.FindChild("AnimObject").GetComponent<UITexture>().flip == 0)
            iPlusMinus = 1;
        else
            iPlusMinus = -1;


        // The fade is only started when the overlay is hidden, so a second cast while it is still
        // showing does not restart the 0 to 0.8 alpha tween from zero.
        if (!m_goBgBlack.activeInHierarchy)
        {
            m_goBgBlack.SetActive(true);

            m_goBgBlack.GetComponent<TweenAlpha>().duration = SKILL_EF_BG_BLACK_TIME;
            m_goBgBlack.GetComponent<TweenAlpha>().from = 0;
            m_goBgBlack.GetComponent<TweenAlpha>().to = 0.8f;
            m_goBgBlack.GetComponent<TweenAlpha>().PlayForward();
        }

        // Scheduled on every cast, including when the overlay was already active, with the same
        // duration as the fade-in.
        Invoke("BM_InvBossSkillBgBlack", SKILL_EF_BG_BLACK_TIME);



		// The dialog call is made before the phase is recomputed, so it does not depend on this
		// cast's phase.
		sIngameBossChar.goCharacter.transform.GetChild (0).GetComponent<BM_cAnimCharacter>().CreateSkillDialog (1f, false);
        // 남은 HP에 따른 지역변수(페이즈)계산
        float fPer = 100f * sIngameBossChar.iBossGage / sIngameBossChar.iBossMaxGage;

        // fPer is the remaining gauge as a float percentage; 100f makes the division floating
        // point, so 450 of 1000 gives 45.0 rather than a truncated value. The loop takes the first
        // of the 10 thresholds that fPer exceeds. With thresholds 100, 80, 60, 40, the value 45
        // first exceeds 40 at i = 3, which gives phase 2.
        for (int i = 0; i < 10; i++)
        {
            if (fPer > sIngameBossChar.sCharStat.arriPageHealth[i])
            {
                // Phase is one less than the matching index and is clamped at 0. If fPer exceeds
                // none of the 10 thresholds, iPhase keeps the value it had from an earlier cast.
                sIngameBossChar.iPhase = i - 1;
                if (sIngameBossChar.iPhase < 0)
                    sIngameBossChar.iPhase = 0;
                break;
            }
        }

        Init_CookieHint();
        sIngameBossChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().eCharAnimState = BM_eCharAnimState.eSKILL;

        // Set before any effect starts. The dead-boss path above clears the skill state through
        // BM_EndUsingSkill instead.
        sIngameBossChar.bUsingSkill = true;

        // Every branch below assumes all flags start false. Board searches index the grid as [row
        // - m_iStartTile2, column - m_iStartTile1]. Skill _3 uses row 0 as per-column marks, and
        // the ally skills use [0, slot] as per-character marks.
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                m_bCheckFlag[i, j] = false;
            }
        }

        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.CharSkillNomal);

        // Scratch values shared by all cases. fDrawX/fDrawY hold an effect's start position,
        // fTarX/fTarY its target, and fDelay/fTimeGap the timing that later feeds the final
        // BM_CoProcessCharSkill time.
        int iCheckX = 0;
        int iCheckY = 0;
        float fDelay = 0;
        int iCheckValue = 0;
        float fTimeGap = 0;
        float fDrawX = 0;
        float fDrawY = 0;
        float fTarX = 0;
        float fTarY = 0;
        bool bCheck = false;
        // Only the skill ids listed here start effects. Any other id leaves the skill flagged as
        // in use with no BM_CoProcessCharSkill started from this method.
        switch (sIngameBossChar.aiCharDeck)
        {
            case (int)BM_eCharacterSkill._1://쿠키 보드에  랜덤으로 일렬로 블럭 파괴
                {
                    // Skill _1 chooses its image index per stage: 0 for stage 4 and 1 for stages
                    // 89 and 319.
                    sIngameBossChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().iSkill_ImgIndex = 0;
                    // Within skill _1 the pattern depends on the stage number. Stage 4 fires one
                    // line, stages 89 and 319 fire scattered single hits, and 169 falls through to
                    // nothing.
                    switch (m_iIngameStageNum)
                    {
                        case 4:
                            // The integer Random.Range excludes its upper bound, so this yields a
                            // column m_iStartTile1..m_iStartTile1+8 and a row
                            // m_iStartTile2..m_iStartTile2+8.
                            iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1+9);
                            iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2+9);

                            // The counter and flag are reset before each search because
                            // BM_CheckWhileCnt reads them to decide between walking and
                            // re-rolling.
                            m_iRunCnt = 0;
                            m_bRunCntCheck = true;
                            // This search has no step cap of its own. It leaves the loop only once
                            // it lands on a tile BM_IsBlockTile reports as not blocked.
                            while (true)
                            {
                                if (BM_IsBlockTile(iCheckY, iCheckX))// 체크 중(블락)이면 실패
                                {
                                    // While BM_CheckWhileCnt returns true, the position walks in
                                    // row-major order: it steps right, wraps to the next row, and
                                    // wraps from the last row back to the first. When it returns
                                    // false, a fresh random tile is drawn.
                                    if (BM_CheckWhileCnt())
                                    {
                                        iCheckX++;

                                        if (iCheckX >= m_iStartTile1+9)
                                        {
                                            iCheckX = m_iStartTile1;

                                            iCheckY++;

                                            if (iCheckY >= m_iStartTile2+9)
                                            {
                                                iCheckY = m_iStartTile2;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                                        iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }

                            // Starting the best count at -1 means the first direction tried is
                            // always accepted, even when its run length is 0.
                            int iCheckMax = -1;
                            int iRealDir = 0;

                            // iRnd is 1..4. Trying four directions from there, with 5 wrapping
                            // back to 1, visits every direction once. For example, iRnd = 3 gives
                            // the order 3, 4, 1, 2.
                            int iRnd = UnityEngine.Random.Range(1, 5);
                            for (int a = 0; a < 4; a++)
                            {
                                if (iRnd > 4)
                                    iRnd = 1;

                                // The post-increment keeps the current value for this pass and
                                // advances iRnd for the next pass.
                                iDir = iRnd++;

                                iCheckCnt = 0;
                                // Counts the unblocked run from the start tile outward, with
                                // offset 0 being the start tile itself, for at most 9 cells.
                                for (int i = 0; i < 9; i++)
                                {
                                    switch (iDir)
                                    {
                                        // Direction 1 moves down the row index, 2 moves up it, 3
                                        // moves left in columns and 4 moves right.
                                        case 1:
                                            iMvIdx1 = iCheckX;
                                            iMvIdx2 = iCheckY + i;
                                            break;
                                        case 2:
                                            iMvIdx1 = iCheckX;
                                            iMvIdx2 = iCheckY - i;
                                            break;
                                        case 3:
                                            iMvIdx1 = iCheckX- i;
                                            iMvIdx2 = iCheckY;
                                            break;
                                        case 4:
                                            iMvIdx1 = iCheckX + i;
                                            iMvIdx2 = iCheckY;
                                            break;
                                    }
                                    // The run stops at the first index outside the 9x9 window or
                                    // the first blocked tile, whichever comes first.
                                    if (iMvIdx1 >= m_iStartTile1 && iMvIdx1 <m_iStartTile1+9)
                                    {
                                        if (iMvIdx2 >= m_iStartTile2 && iMvIdx2 <m_iStartTile2 + 9)
                                        {
                                            if (!BM_IsBlockTile(iMvIdx2, iMvIdx1))
                                            {
                                                iCheckCnt++;
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                        else
                                            break;
                                    }
                                    else
                                        break;
                                }
                                // The strict comparison keeps the earliest direction on a tie, so
                                // the random starting direction decides ties.
                                if (iCheckCnt > iCheckMax)
                                {
                                    iCheckMax = iCheckCnt;
                                    iRealDir = iDir;
                                }
                            }

                            fDelay = fMotionWaitTime;
                            // The per-phase entry in arriSNum packs several values as decimal
                            // digits; % 100 takes the last two. For 205 this gives 5.
                            iCheckValue = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] % 100;
                            // The line's duration grows by 0.6 seconds per unit. A value of 5 adds
                            // 3.0 seconds to fRainBowStartWaitTime.
                            fTimeGap = fRainBowStartWaitTime + (0.6f * iCheckValue);
                            fDrawX = sIngameBossChar.goCharacter.transform.localPosition.x + (iPlusMinus * sIngameBossChar.v2CharSkill1.x);
                            fDrawY = sIngameBossChar.goCharacter.transform.localPosition.y + sIngameBossChar.v2CharSkill1.y;
                            // Effect 32 starts immediately at the chosen start tile, drawn from
                            // the boss's first skill offset.
                            StartCoroutine(BM_CoStartCharEf(32, -1, 0, iCheckY, iCheckX, fDrawX, fDrawY, 0, 0, 0, 0, 0));
                            // The first processing call comes after the motion wait, before the
                            // line effect has ended.
                            StartCoroutine(BM_CoProcessCharSkill(-1, -1, fMotionWaitTime));
                            fDrawX = sIngameBossChar.goCharacter.transform.localPosition.x + (iPlusMinus * sIngameBossChar.v2CharSkill2.x);
                            fDrawY = sIngameBossChar.goCharacter.transform.localPosition.y + sIngameBossChar.v2CharSkill2.y;
                            // Effect 30 carries the chosen direction and the start tile. It is
                            // delayed by fDelay and given fTimeGap as its span.
                            StartCoroutine(BM_CoStartCharEf(30, -1, iRealDir, iCheckY, iCheckX, fDrawX, fDrawY, 0, 0, fDelay, fTimeGap, 0));
                            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.CookHYesterdayH_1CrushSameColorTrickBlock, fDelay);

                            // The closing process time is the start delay plus the line span, so
                            // it matches the end of effect 30.
                            StartCoroutine(BM_CoProcessCharSkill(-1, 0, fDelay + fTimeGap));
                            break;
                        // Stages 89 and 319 share this branch: iCheckValue separate tiles, each
                        // hit once.
                        case 89:
                        case 319:
                            {
                                sIngameBossChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().iSkill_ImgIndex = 1;
                                fDelay = fMotionWaitTime;
                                // The first hit waits one SKILL_EF_BG_BLACK_TIME, which matches
                                // the background fade-in.
                                fTimeGap = SKILL_EF_BG_BLACK_TIME;
                            iCheckValue = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] % 100;
                            // The search repeats once per requested hit. A hit whose search gives
                            // up is dropped rather than retried.
                            for (int i = 0; i <iCheckValue; i++)
                            {
                                iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1+9);
                                iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2+9);
                                m_iRunCnt = 0;
                                m_bRunCntCheck = true;
                                // iWalkCnt counts only sequential steps. After 82 of them the
                                // search for this hit is abandoned, which bounds the loop when the
                                // board has no free tile left.
                                int iWalkCnt = 0;
                                while (true)
                                {
                                    // A tile already flagged this cast is skipped, so two hits
                                    // never land on the same cell.
                                    if (!m_bCheckFlag[iCheckY-m_iStartTile2, iCheckX-m_iStartTile1])// 체크 중을 확인
                                    {
                                        {
                                            // Only unblocked tiles are accepted. A flagged or
                                            // blocked tile falls through to the stepping code
                                            // below.
                                            if (!BM_IsBlockTile(iCheckY, iCheckX))
                                            {
                                                iCheckCnt++;
                                                m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;

                                                fDrawX = sIngameBossChar.goCharacter.transform.localPosition.x + (iPlusMinus * sIngameBossChar.v2CharSkill2.x);
                                                fDrawY = sIngameBossChar.goCharacter.transform.localPosition.y + sIngameBossChar.v2CharSkill2.y;
                                                // BM_PosCookie2Char converts a board index to a
                                                // coordinate; its first argument picks the axis, 0
                                                // for x and 1 for y.
                                                fTarX = BM_PosCookie2Char(0, iCheckX, 0);
                                                fTarY = BM_PosCookie2Char(1, iCheckY, 0);
                                                StartCoroutine(BM_CoStartCharEf(93, -1, 0, iCheckY, iCheckX, fDrawX, fDrawY, fTarX, fTarY, fTimeGap, 0, 0));
                                                // Each accepted hit pushes the next one back by one
                                                // SKILL_EF_BG_BLACK_TIME. With a step of 0.3 the
                                                // hits land at 0.3, 0.6, 0.9 seconds.
                                                fTimeGap += SKILL_EF_BG_BLACK_TIME;
                                                break;
                                            }
                                        }
                                    }
                                    // Same walk-or-reroll rule as the stage 4 search, plus the
                                    // iWalkCnt limit.
                                    if (BM_CheckWhileCnt())
                                    {
                                        if (++iWalkCnt > 81)
                                            break;
                                        iCheckX++;
                                        if (iCheckX >= m_iStartTile1+9)
                                        {
                                            iCheckX = m_iStartTile1;
                                            iCheckY++;
                                            if (iCheckY >= m_iStartTile2+9)
                                                iCheckY = m_iStartTile2;
                                        }
                                    }
                                    else
                                    {
                                        iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                                        iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);
                                    }
                                }
                            }
                            // fTimeGap is already one step past the last hit, so processing waits
                            // fDelay plus that, plus 2 more seconds.
                            StartCoroutine(BM_CoProcessCharSkill(-1, 0, fDelay+fTimeGap + 2));
                        }
                        break;
                        // Stage 169 starts nothing within skill _1.
                        case 169:
                            break;
                    }
                }
                break;
            case (int)BM_eCharacterSkill._3://쿠키 보드의 특수 쿠키 블럭 파괴
                {
                    // Effects in this branch start 1.6 seconds after the cast, and the visible
                    // strikes start one second later at 2.6.
                    fDelay = 0.6f+FCHAR_DELAY;
                    // Processing is started before any tile is examined, using fDelay and a second
                    // argument of 100.
                    StartCoroutine(BM_CoProcessCharSkill(-1, 100, fDelay));
                    // bSpawnStop is set before the board scan. Only the no-special-cookie path
                    // below sets it back to false in this method.
                    bSpawnStop = true;

                    // 특수쿠키 체크
                    m_lCheckPos.Clear();
                    bool bCheckFlag = false;

                    // Scans the 9x9 window row by row and records every cookie whose
                    // GetCookieSpecialType result is positive.
                    for (int y = m_iStartTile2; y < m_iStartTile2 + 9; y++)
                    {
                        for (int x = m_iStartTile1; x < m_iStartTile1 + 9; x++)
                        {
                            if (m_acCookie[y, x] != null)
                            {
                                int iSelType = GetCookieSpecialType(m_acCookie[y, x].eMyKind);
                                if (iSelType > 0)
                                {
                                    _sPos sPos;
                                    sPos.iPosx = x;
                                    sPos.iPosy = y;
                                    m_lCheckPos.Add(sPos);
                                }
                            }
                        }
                    }

                    // When any special cookie exists, a single effect 76 is fired at the column of
                    // the first one found, which is the lowest row and then the lowest column.
                    if (m_lCheckPos.Count > 0)
                    {
                        fDrawX = BM_PosCookie2Char(0, m_lCheckPos[0].iPosx, 0);
                        // The vertical coordinate comes from index m_iStartTile1 + 11, past the
                        // nine-cell range, while the horizontal one follows the chosen column.
                        fDrawY = BM_PosCookie2Char(1, m_iStartTile1 + 9 + 2, 0);
                        // The strike waits fDelay + 1 and receives 200 where the per-column path
                        // below passes 10.
                        StartCoroutine(BM_CoStartCharEf(76, -1, 0, 0, 0, fDrawX, fDrawY, 0, 0, fDelay + 1, 200, 0));

                        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.CharSkill_Cookie2r_Blue, fDelay + 1);
                    }
                    else
                    {
                        // The low two digits give the number of columns to strike, and the next
                        // two digits are passed on to each strike. For 1203, that is 3 columns
                        // with value 12.
                        int iCheckValue2 = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] % 100;
                        iCheckValue = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] / 100 % 100;
                        fTimeGap = 0.5f;
                        for (int i = 0; i < iCheckValue2; i++)
                        {
                            // iCheckCnt is reused here as a column index in the board's column
                            // range, not as a hit counter.
                            iCheckCnt = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                            bCheckFlag = false;
                            m_iRunCnt = 0;
                            m_bRunCntCheck = true;
                            while (true)
                            {
                                // The condition is the reverse of the board searches. The column
                                // walk continues only while BM_CheckWhileCnt returns false; once
                                // it returns true, this strike is dropped.
                                if (!BM_CheckWhileCnt())
                                {
                                    // Row 0 of the flag grid serves as a per-column mark, so each
                                    // column is struck at most once per cast.
                                    if (!m_bCheckFlag[0, iCheckCnt - m_iStartTile1])// 체크 중을 확인
                                    {
                                        // Scans the column top to bottom. The first unblocked tile
                                        // holding a cookie is enough to accept the whole column.
                                        for (int i2 = m_iStartTile2; i2 < m_iStartTile2 + 9; i2++)
                                        {
                                            if (!m_bCheckFlag[0, iCheckCnt - m_iStartTile1] && !BM_IsBlockTile(i2, iCheckCnt) && m_acCookie[i2, iCheckCnt] != null)
                                            {
                                                bCheckFlag = true;
                                                m_bCheckFlag[0, iCheckCnt - m_iStartTile1] = true;
                                                fDrawX = BM_PosCookie2Char(0, iCheckCnt, 0);
                                                fDrawY = BM_PosCookie2Char(1, m_iStartTile1 + 9 + 2, 0);
                                                // 1 + i numbers the strikes from 1, and iCheckValue
                                                // and the column index travel with the effect.
                                                StartCoroutine(BM_CoStartCharEf(76, -1, 1+i, iCheckValue, iCheckCnt, fDrawX, fDrawY, 0, 0, fDelay + 1, 10, 0));

                                                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.CharSkill_Cookie2r_Blue, fDelay + 1);
                                                break;
                                            }
                                            if (bCheckFlag)
                                                break;
                                        }
                                        if (bCheckFlag)
                                        {
                                            break;
                                        }
                                    }

                                    // Moves to the next column and wraps from the last column back
                                    // to m_iStartTile1.
                                    iCheckCnt++;
                                    if (iCheckCnt >= m_iStartTile1 + 9)
                                        iCheckCnt = m_iStartTile1;
                                }
                                else
                                    break;
                            }
                        }
                        // Processing for the column path is started with MAX_EFF_CHAR_CNT and
                        // fDelay + 3, in addition to the one started at the top of this case.
                        StartCoroutine(BM_CoProcessCharSkill(-1, MAX_EFF_CHAR_CNT, fDelay + 3));
                        bSpawnStop = false;
                    }
                }
                break;
            case (int)BM_eCharacterSkill._6://쿠키 보드에 랜덤한 위치의 빈칸에 트릭 블록 생성
                {
                    // Skill _6 places ChangeColor trick blocks on up to iCheckValue distinct
                    // tiles.
                    fDelay = fMotionWaitTime;
                    iCheckValue = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] % 100;
                    int iCheckValue2 = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] / 100 % 100;

                    // Consecutive placements are staggered by 0.05 seconds each.
                    fTimeGap = 0.05f;
                    iCheckCnt = 0;
                    for (int i = 0; i < iCheckValue; i++)
                    {
                        iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                        iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);
                        m_iRunCnt = 0;
                        m_bRunCntCheck = true;
                        int iWalkCnt = 0;
                        while (true)
                        {
                            // A tile qualifies only if it is not yet flagged this cast and
                            // BM_CheckCreateTileBlock returns true for the ChangeColor type at
                            // that cell.
                            if (!m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] && BM_CheckCreateTileBlock((int)BM_eTrickType.ChangeColor, iCheckY, iCheckX, 0))
                            {
                                fDrawX = sIngameBossChar.goCharacter.transform.localPosition.x + (iPlusMinus * sIngameBossChar.v2CharSkill1.x);
                                fDrawY = sIngameBossChar.goCharacter.transform.localPosition.y + sIngameBossChar.v2CharSkill1.y;

                                fTarX = BM_PosCookie2Char(0, iCheckX - 0, 0);
                                fTarY = BM_PosCookie2Char(1, iCheckY - 0, 0);
                                // Placement number n (counting from 0) is timed at fDelay + 0.05 *
                                // n. The third tile, with n = 2, starts at 1.1 seconds, and its
                                // sound is scheduled for the same moment.
                                StartCoroutine(BM_CoStartCharEf(TILE_SIZE, -1, 7, iCheckY, iCheckX, fDrawX, fDrawY, fTarX, fTarY, fDelay + (fTimeGap * iCheckCnt), fDelay, (fTimeGap * iCheckCnt)));
                                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.CharSkill_Cookie6r, fDelay + (fTimeGap * iCheckCnt));
                                // The flag is set after the effect starts, and before the next
                                // search begins.
                                m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;
                                iCheckCnt++;
                                break;
                            }
                            else
                            {
                                if (BM_CheckWhileCnt())
                                {
                                    // After 82 sequential steps this placement is abandoned, so
                                    // iCheckCnt can end below iCheckValue.
                                    if (++iWalkCnt > 81)
                                        break;
                                    iCheckX++;
                                    if (iCheckX >= m_iStartTile1 + 9)
                                    {
                                        iCheckX = m_iStartTile1;
                                        iCheckY++;

                                        if (iCheckY >= m_iStartTile2 + 9)
                                        {
                                            iCheckY = m_iStartTile2;
                                        }
                                    }
                                }
                                else
                                {
                                    iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                                    iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);
                                }
                            }
                        }
                    }
                    // The end time follows the placements actually made. Four tiles give 0.5 + 1 +
                    // 0.05 * 4 = 1.7 seconds.
                    StartCoroutine(BM_CoProcessCharSkill(-1, 0, 0.5f + fDelay + (fTimeGap * iCheckCnt)));
                }
                break;
            // Skill _9 throws at allied slots when any can be hit, and otherwise at a fixed UI
            // object.
            case (int)BM_eCharacterSkill._9://랜덤으로 아군을 공격
                {
                    fDelay = fMotionWaitTime;
                    // For arriSNum 2315 this yields iCheckValue 15, passed to each hit;
                    // iCheckValue2 3, the number of allies; and iCheckValue3 2, used only by the
                    // UI fallback.
                    iCheckValue = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] % 100;
                    int iCheckValue2 = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] / 100 % 10;
                    int iCheckValue3 = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] / 1000 % 10;
                    fTimeGap = 0.05f;
                    iCheckCnt = 0;

                    bCheck = false;
                    // An ally is hittable when its deck entry is not -1 and iDontMove is 0. One
                    // such slot among the three is enough to take the ally path.
                    for (int i = 0; i < 3; i++)
                    {
                        if (asIngameChar[i].aiCharDeck > -1 && asIngameChar[i].iDontMove == 0)
                        {
                            bCheck = true;
                            break;
                        }
                    }

                    fDrawX = sIngameBossChar.goCharacter.transform.localPosition.x + (iPlusMinus * sIngameBossChar.v2CharSkill1.x);
                    fDrawY = sIngameBossChar.goCharacter.transform.localPosition.y + sIngameBossChar.v2CharSkill1.y;
                    if (bCheck)
                    {
                        for (int i = 0; i < iCheckValue2; i++)
                        {
                            // Slots run 0..2; the integer upper bound 3 is exclusive.
                            iCheckX = UnityEngine.Random.Range(0, 3);
                            int iLoopCnt = 0;
                            m_iRunCnt = 0;
                            m_bRunCntCheck = true;
                            while (true)
                            {
                                if (!BM_CheckWhileCnt())
                                {
                                    // An ally already hit this cast, marked through row 0 of the
                                    // flag grid, is skipped.
                                    if ((!m_bCheckFlag[0, iCheckX] && asIngameChar[iCheckX].aiCharDeck > -1 && asIngameChar[iCheckX].iDontMove == 0))
                                    {
                                        fTarX = asIngameChar[iCheckX].goCharacter.transform.localPosition.x;
                                        // The target is the ally's position raised by its center
                                        // offset, less 10.
                                        fTarY = asIngameChar[iCheckX].goCharacter.transform.localPosition.y + asIngameChar[iCheckX].v2CharCenter.y- 10;
                                        StartCoroutine(BM_CoStartCharEf((int)BM_eCharEffIndex.POTION_SMASH_CHORAR, iCheckX, iCheckValue, 0, -1, fDrawX, fDrawY, fTarX, fTarY, fTimeGap * iCheckCnt, 1 + fDelay + (fTimeGap * iCheckCnt), fDelay));
                                        m_bCheckFlag[0, iCheckX] = true;
                                        iCheckCnt++;
                                        break;
                                    }
                                    // Moves to the next slot with wraparound. The loop breaks
                                    // after four advances, so every slot is checked at least once;
                                    // if none qualifies, the throw is dropped.
                                    iCheckX++;
                                    if (iCheckX >= 3)
                                        iCheckX = 0;

                                    iLoopCnt++;
                                    if (iLoopCnt > 3)
                                        break;

                                }
                                else
                                    break;

                            }
                        }
                        // The end time is 1 + fDelay + 0.05 * hits. Two hits give 2.1 seconds.
                        StartCoroutine(BM_CoProcessCharSkill(-1, 0, 1 + fDelay + (fTimeGap * iCheckCnt)));
                    }
                    else
                    {
                        // With no hittable ally, the single throw targets the screen position of
                        // UI element ING_UI_10 and carries iCheckValue3.
                        UnityEngine.Vector3 v3Temp = MonoSingleton<BM_cUI_Ingame>.Instance.TransformUIObjectPosition((int)UI_INGAME.ING_UI_10);
                        StartCoroutine(BM_CoStartCharEf((int)BM_eCharEffIndex.POTION_SMASH_CHORAR, 0, iCheckValue3, 1,-1, fDrawX, fDrawY, v3Temp.x, v3Temp.y, fTimeGap, 1 + fDelay + fTimeGap, fDelay));

                        // The fallback ends at 1 + 1 + 0.05 = 2.05 seconds.
                        StartCoroutine(BM_CoProcessCharSkill(-1, 0, 1 + fDelay + fTimeGap));
                    }
                }
                break;
            // Skill _16 follows the same search as _6, but places Caramel blocks and forwards the
            // second digit pair to each effect.
            case (int)BM_eCharacterSkill._16://쿠키 보드에 랜덤한 위치의 빈칸에 캬라멜+30% 블록 생성
                {
                    fDelay = fMotionWaitTime;
                    iCheckValue = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] % 100;
                    int iCheckValue2 = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] / 100 % 100;
                    
                    fTimeGap = 0.05f;
                    iCheckCnt = 0;
                    for (int i = 0; i < iCheckValue; i++)
                    {
                        iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1+9);
                        iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2+9);
                        m_iRunCnt = 0;
                        m_bRunCntCheck = true;
                        int iWalkCnt = 0;
                        while (true)
                        {
                            // Beyond the flag and BM_CheckCreateTileBlock checks for the Caramel
                            // type, the tile's i6B_123 field must be 0.
                            if (!m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] && m_asTile[iCheckY, iCheckX].i6B_123 == 0 && BM_CheckCreateTileBlock((int)BM_eTrickType.Caramel, iCheckY, iCheckX, 0))
                            {
                                fDrawX = sIngameBossChar.goCharacter.transform.localPosition.x + (iPlusMinus * sIngameBossChar.v2CharSkill1.x);
                                fDrawY = sIngameBossChar.goCharacter.transform.localPosition.y + sIngameBossChar.v2CharSkill1.y;

                                fTarX = BM_PosCookie2Char(0, iCheckX, 0);
                                fTarY = BM_PosCookie2Char(1, iCheckY, 0);
                                // Unlike _6, no per-tile sound is played here.
                                StartCoroutine(BM_CoStartCharEf(SPAWNRATIO_W, -1, iCheckValue2, iCheckY, iCheckX, fDrawX, fDrawY, fTarX, fTarY, fDelay + (fTimeGap * iCheckCnt), fDelay, (fTimeGap * iCheckCnt)));
                                m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;
                                iCheckCnt++;
                                break;
                            }
                            else
                            {
                                if (BM_CheckWhileCnt())
                                {
                                    if (++iWalkCnt > 81)
                                        break;
                                    iCheckX++;
                                    if (iCheckX >= m_iStartTile1 + 9)
                                    {
                                        iCheckX = m_iStartTile1;
                                        iCheckY++;

                                        if (iCheckY >= m_iStartTile2 + 9)
                                        {
                                            iCheckY = m_iStartTile2;
                                        }
                                    }
                                }
                                else
                                {
                                    iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                                    iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);
                                }
                            }
                        }
                    }

                    fDrawX = sIngameBossChar.goCharacter.transform.localPosition.x + (iPlusMinus * sIngameBossChar.v2CharSkill1.x);
                    fDrawY = sIngameBossChar.goCharacter.transform.localPosition.y + sIngameBossChar.v2CharSkill1.y;
                    // Effect 54 at the boss's skill point is given a span equal to the closing
                    // time below, so it lasts until processing.
                    StartCoroutine(BM_CoStartCharEf(54, -1, -1, -1, -1, fDrawX, fDrawY, 0, 0, 0, 0.5f + fDelay + (fTimeGap * iCheckCnt), 0));

                    StartCoroutine(BM_CoProcessCharSkill(-1, 0, 0.5f + fDelay + (fTimeGap * iCheckCnt)));
                }
                break;
            // Skill _18 hits allies with CharacterSkill18r, or throws blocks when no ally
            // qualifies.
            case (int)BM_eCharacterSkill._18:
                {
                    fDelay = fMotionWaitTime;
                    // The digit roles differ from _9. Here the low two digits are passed to each
                    // hit, the hundreds digit is the number of allies, and the thousands digit is
                    // used only by the block throw.
                    int iCheckValue2 = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] % 100;
                    iCheckValue = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] / 100 % 10;
                    int iCheckValue3 = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] / 1000 % 10;

                    fTimeGap = 0.05f;
                    iCheckCnt = 0;
                    bCheck = false;
                    for (int i = 0; i < 3; i++)
                    {
                        // This eligibility test does not look at bChangeBody, but the per-target
                        // test below does. So the ally path can be taken and still place no hit.
                        if (asIngameChar[i].aiCharDeck > -1 && asIngameChar[i].iDontMove==0)
                        {
                            bCheck = true;
                            break;
                        }
                    }

                    if (bCheck)
                    {
                        for (int i = 0; i < iCheckValue; i++)
                        {
                            iCheckX = UnityEngine.Random.Range(0, 3);
                            int iLoopCnt = 0;
                            m_iRunCnt = 0;
                            m_bRunCntCheck = true;
                            while (true)
                            {
                                if (!BM_CheckWhileCnt())
                                {
                                    // Allies with bChangeBody set are excluded from targeting.
                                    if ((!m_bCheckFlag[0, iCheckX] && asIngameChar[iCheckX].aiCharDeck> -1 && asIngameChar[iCheckX].iDontMove == 0 && !asIngameChar[iCheckX].bChangeBody))
                                    {
                                        fDrawX = sIngameBossChar.goCharacter.transform.localPosition.x + (iPlusMinus * sIngameBossChar.v2CharSkill1.x);
                                        fDrawY = sIngameBossChar.goCharacter.transform.localPosition.y + sIngameBossChar.v2CharSkill1.y;

                                        fTarX = asIngameChar[iCheckX].goCharacter.transform.localPosition.x;
                                        fTarY = asIngameChar[iCheckX].goCharacter.transform.localPosition.y + asIngameChar[iCheckX].v2CharCenter.y - 10;

                                        StartCoroutine(BM_CoStartCharEf((int)BM_eCharEffIndex.CharacterSkill18r, iCheckX, iCheckValue2, -1, -1, fDrawX, fDrawY, fTarX, fTarY, fTimeGap * iCheckCnt, 1 + fDelay + (fTimeGap * iCheckCnt), fDelay));
                                        // The sound is timed only by the stagger, without fDelay,
                                        // so it plays at the start of each throw rather than on
                                        // impact.
                                        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.CharSkill_Cookie18_2, fTimeGap * iCheckCnt);
                                        m_bCheckFlag[0, iCheckX] = true;
                                        iCheckCnt++;
                                        break;
                                    }

                                    iCheckX++;
                                    if (iCheckX >= 3)
                                        iCheckX = 0;

                                    iLoopCnt++;
                                    if (iLoopCnt > 3)
                                        break;
                                }
                                else
                                    break;

                            }
                        }

                        StartCoroutine(BM_CoProcessCharSkill(-1, 0, 1 + fDelay + (fTimeGap * iCheckCnt)));
                    }
                    else
                    {
                        // The fallback halves the motion wait to 0.5 seconds.
                        fDelay /= 2;
                        fDrawX = sIngameBossChar.goCharacter.transform.localPosition.x + (iPlusMinus * sIngameBossChar.v2CharSkill1.x);
                        fDrawY = sIngameBossChar.goCharacter.transform.localPosition.y + sIngameBossChar.v2CharSkill1.y;
                        // BM_SkillThrowBlock receives all three decoded values and the halved
                        // delay.
                        BM_SkillThrowBlock(0, -1, fDrawX, fDrawY, iCheckValue, iCheckValue2, iCheckValue3, fDelay);

                        fDrawX = sIngameBossChar.goCharacter.transform.localPosition.x + (iPlusMinus * sIngameBossChar.v2CharSkill1.x);
                        fDrawY = sIngameBossChar.goCharacter.transform.localPosition.y + sIngameBossChar.v2CharSkill1.y;
                        StartCoroutine(BM_CoStartCharEf((int)BM_eCharEffIndex.CharacterSkill18r, -1, -1, -1, -1, fDrawX, fDrawY, 0, 0, 0, 0.5f + fDelay + (fTimeGap * iCheckCnt), 0));
                        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.CharSkill_Cookie18_2);
                        // iCheckCnt is still 0 on this path, so processing starts at 0.5 + 0.5 =
                        // 1.0 seconds.
                        StartCoroutine(BM_CoProcessCharSkill(-1, 0, 0.5f + fDelay + (fTimeGap * iCheckCnt)));
                    }
                }
                break;
            // Skill _20 places SugarGhost trick blocks after a lightning effect at the boss.
            case (int)BM_eCharacterSkill._20://보드판에 랜덤 트릭블록 생성
                {
                    // fDelay is fixed at 1.5 seconds here rather than the motion wait.
                    fDelay = 1.5f;
                    iCheckValue = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] % 100;
                    int iCheckValue2 = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] / 100 % 100;

                    fDrawX = sIngameBossChar.goCharacter.transform.localPosition.x + (iPlusMinus * sIngameBossChar.v2CharSkill1.x);
                    fDrawY = sIngameBossChar.goCharacter.transform.localPosition.y + sIngameBossChar.v2CharSkill1.y;
                    // The lightning effect plays immediately, with all timing arguments 0.
                    StartCoroutine(BM_CoStartCharEf(((int)BM_eCharEffIndex.LIGHTNING_NOMAL_HIT), -1, 0, 0, 0, fDrawX, fDrawY, 0, 0, 0, 0, 0));

                    // fTimeGap stays 1 and is never increased, so all bomb effects share the same
                    // timing instead of being staggered.
                    fTimeGap = 1;
                    for (int i = 0; i < iCheckValue; i++)
                    {
                        iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1+9);
                        iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2+9);
                        m_iRunCnt = 0;
                        m_bRunCntCheck = true;
                        int iWalkCnt = 0;
                        while (true)
                        {
                            // Requires an unflagged tile where BM_CheckCreateTileBlock accepts the
                            // SugarGhost type.
                            if (!m_bCheckFlag[iCheckY-m_iStartTile2, iCheckX-m_iStartTile1] && BM_CheckCreateTileBlock((int)BM_eTrickType.SugarGhost, iCheckY, iCheckX, 0))
                            {
                                m_bCheckFlag[iCheckY-m_iStartTile2, iCheckX-m_iStartTile1] = true;
                                fDrawX = sIngameBossChar.goCharacter.transform.localPosition.x + (iPlusMinus * sIngameBossChar.v2CharSkill1.x);
                                fDrawY = sIngameBossChar.goCharacter.transform.localPosition.y + sIngameBossChar.v2CharSkill1.y;
                                // The target coordinates are left 0; the board row and column go
                                // in the row and column arguments instead.
                                StartCoroutine(BM_CoStartCharEf(((int)BM_eCharEffIndex.BOMB_CANDY_BOMB_TYPE2_BOSS), -1, iCheckValue2, iCheckY, iCheckX, fDrawX, fDrawY, 0, 0, 1, fTimeGap, 0));
                                break;
                            }
                            else
                            {
                                if (BM_CheckWhileCnt())
                                {
                                    if (++iWalkCnt > 81)
                                        break;
                                    iCheckX++;
                                    if (iCheckX >= m_iStartTile1+9)
                                    {
                                        iCheckX = m_iStartTile1;
                                        iCheckY++;

                                        if (iCheckY >= m_iStartTile2 + 9)
                                        {
                                            iCheckY = m_iStartTile2;
                                        }
                                    }
                                }
                                else
                                {
                                    iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                                    iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);
                                }
                            }
                        }
                    }

                    // Processing starts at 1.5 + 1 = 2.5 seconds, however many blocks were placed.
                    StartCoroutine(BM_CoProcessCharSkill(-1, 0, fDelay + fTimeGap));
                }
                break;
            case (int)BM_eCharacterSkill._22:
                {
                    // Skill _22 only starts the crazy-mode coroutine with argument 1; no
                    // BM_CoProcessCharSkill is started from this branch.
                    StartCoroutine(BM_StartBossCrazyMode(1));
                }
                break;
            // Skill _24 first plays a pulse of two sprites at the local origin of trEtc, waits,
            // then drops effects onto up to iCheckValue tiles.
            case (int)BM_eCharacterSkill._24://쿠키 보드에 랜덤한 위치의 뚫린칸이 아닌 빈칸에 딸기캔디 블럭 생성
                {
                    iCheckValue = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] % 100;

                    fDelay = 0.1f;

                    fTimeGap = SKILL_EF_BG_BLACK_TIME;


                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.CookieFirePowerA_3);
                    // Both sprites are copies of m_goBlocks on layer 5, parented to trEtc and
                    // using m_texSkillChar24_1; the second draws above the first.
                    GameObject goObj = (GameObject)Instantiate(m_goBlocks);
                    goObj.layer = 5;
                    goObj.transform.parent = trEtc;
                    goObj.GetComponent<SpriteRenderer>().sprite = m_texSkillChar24_1;
                    goObj.GetComponent<SpriteRenderer>().sortingOrder = 1;
                    m_v3SetValue.Set(0, 0, 0);
                    goObj.transform.localPosition = m_v3SetValue;
                    // The first sprite grows from zero to full size over one fade duration.
                    TweenScale cTWMove2 = goObj.AddComponent<TweenScale>();
                    cTWMove2.from = new Vector3(0, 0, 0f);
                    cTWMove2.to = new Vector3(1f, 1f, 0);
                    cTWMove2.duration = fTimeGap;
                    cTWMove2.PlayForward();

                    GameObject goObj2 = (GameObject)Instantiate(m_goBlocks);
                    goObj2.layer = 5;
                    goObj2.transform.parent = trEtc;
                    goObj2.GetComponent<SpriteRenderer>().sprite = m_texSkillChar24_1;
                    goObj2.GetComponent<SpriteRenderer>().sortingOrder = 2;
                    m_v3SetValue.Set(0, 0, 0);
                    goObj2.transform.localPosition = m_v3SetValue;
                    // The second sprite starts full size, fading out and growing to four times its
                    // size over five fade durations.
                    TweenAlpha cTWMove3 = goObj2.AddComponent<TweenAlpha>();
                    cTWMove3.from = 1f;
                    cTWMove3.to = 0;
                    cTWMove3.duration = fTimeGap*5;
                    cTWMove3.PlayForward();
                    TweenScale cTWMove = goObj2.AddComponent<TweenScale>();
                    cTWMove.from = new Vector3(1f, 1f, 0);
                    cTWMove.to = new Vector3(4f, 4f, 0f);
                    cTWMove.duration = fTimeGap * 5;
                    cTWMove.PlayForward();
                    // This is the coroutine's only suspension point. It waits 1.1 seconds plus one
                    // fade duration before choosing tiles.
                    yield return new WaitForSeconds(1f+fDelay + fTimeGap);

                    // Both sprites are destroyed after the wait, whatever state their tweens are
                    // in.
                    Destroy(goObj);
                    Destroy(goObj2);
                    // The stagger restarts at 0, so the first tile effect fires right away and
                    // each later one waits one more SKILL_EF_BG_BLACK_TIME.
                    fTimeGap = 0;
                    for (int i = 0; i < iCheckValue; i++)
                    {
                        iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1+9);
                        iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2+9);
                        m_iRunCnt = 0;
                        m_bRunCntCheck = true;
                        int iWalkCnt = 0;
                        while (true)
                        {
                            // A tile must be unflagged, have iD0_1 and iD0_2 both 0, not be a
                            // block tile, and pass both BM_IsMovingCookieTile and BM_IsCookieTile.
                            if (!m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] && m_asTile[iCheckY, iCheckX].iD0_1 == 0 && m_asTile[iCheckY, iCheckX].iD0_2 == 0 && !BM_IsBlockTile(iCheckY, iCheckX) && BM_IsMovingCookieTile(iCheckY, iCheckX) && BM_IsCookieTile(iCheckY, iCheckX))
                            {
                                {
                                    iCheckCnt++;
                                    m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;
                                    fTarX = BM_PosCookie2Char(0, iCheckX, 0);
                                    fTarY = BM_PosCookie2Char(1, iCheckY, 0);
                                    // Here the tile's own coordinates are passed as the draw
                                    // position and the target coordinates are 0.
                                    StartCoroutine(BM_CoStartCharEf(((int)BM_eCharEffIndex.CURRENT_FALL), -1, 0, iCheckY, iCheckX, fTarX, fTarY, 0, 0, fTimeGap, 0, 0));
                                    // With a step T, three tiles fire at 0, T and 2T.
                                    fTimeGap += SKILL_EF_BG_BLACK_TIME;
                                    break;
                                }
                            }
                            else
                            {
                                if (BM_CheckWhileCnt())
                                {
                                    if (++iWalkCnt > 81)
                                        break;
                                    iCheckX++;
                                    if (iCheckX >= m_iStartTile1+9)
                                    {
                                        iCheckX = m_iStartTile1;
                                        iCheckY++;

                                        if (iCheckY >= m_iStartTile2+9)
                                        {
                                            iCheckY = m_iStartTile2;
                                        }
                                    }
                                }
                                else
                                {
                                    iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                                    iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);
                                }
                            }
                        }
                    }
                    // fTimeGap ends at count * T, so three tiles close at 3T + 0.5 seconds,
                    // measured from after the pulse wait.
                    StartCoroutine(BM_CoProcessCharSkill(-1, 0, fTimeGap + 0.5f));
                }
                break;
            // Skill _26 hits allies with CMBALL_HIT when any is hittable, and otherwise places
            // SugarNightmare blocks. For arriSNum 312504, the decoded values are 4 tiles, tile
            // value 5, ally value 12 and 3 allies.
            case (int)BM_eCharacterSkill._26:
                {
                    fDelay = fMotionWaitTime;
                    iCheckValue = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] % 100;
                    int iCheckValue2 = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] / 100 % 10;
                    int iCheckValue3 = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] / 1000 % 100;
                    int iCheckValue4 = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] / 100000 % 10;

                    fTimeGap = 0.05f;
                    iCheckCnt = 0;
                    bCheck = false;
                    for (int i = 0; i < 3; i++)
                    {
                        if (asIngameChar[i].aiCharDeck > -1 && asIngameChar[i].iDontMove == 0)
                        {
                            bCheck = true;
                            break;
                        }
                    }

                    fDrawX = sIngameBossChar.goCharacter.transform.localPosition.x + (iPlusMinus * sIngameBossChar.v2CharSkill1.x);
                    fDrawY = sIngameBossChar.goCharacter.transform.localPosition.y + sIngameBossChar.v2CharSkill1.y;
                    // The branch is decided once, so a cast either hits allies or places board
                    // blocks, never both.
                    if (bCheck)
                    {
                        // iCheckValue4, the digit at 100000, is the number of ally hits.
                        for (int i = 0; i < iCheckValue4; i++)
                        {
                            iCheckX = UnityEngine.Random.Range(0, 3);
                            int iLoopCnt = 0;
                            m_iRunCnt = 0;
                            m_bRunCntCheck = true;
                            while (true)
                            {
                                if (!BM_CheckWhileCnt())
                                {
                                    if ((!m_bCheckFlag[0, iCheckX] && asIngameChar[iCheckX].aiCharDeck > -1 && asIngameChar[iCheckX].iDontMove == 0))
                                    {
                                        fTarX = asIngameChar[iCheckX].goCharacter.transform.localPosition.x;
                                        fTarY = asIngameChar[iCheckX].goCharacter.transform.localPosition.y + asIngameChar[iCheckX].v2CharCenter.y - 10;
                                        // Each ally hit waits 1 + 0.05 * n, one second later than
                                        // the matching staggers in _9 and _18.
                                        StartCoroutine(BM_CoStartCharEf((int)BM_eCharEffIndex.CMBALL_HIT, iCheckX, iCheckValue3, -1, -1, fDrawX, fDrawY, fTarX, fTarY, 1 + (fTimeGap * iCheckCnt), 1 + fDelay + (fTimeGap * iCheckCnt), fDelay));
                                        m_bCheckFlag[0, iCheckX] = true;
                                        iCheckCnt++;

                                        break;
                                    }
                                    iCheckX++;
                                    if (iCheckX >= 3)
                                        iCheckX = 0;

                                    iLoopCnt++;
                                    if (iLoopCnt > 3)
                                        break;

                                }
                                else
                                    break;

                            }
                        }
                    }
                    else
                    {
                        // With no hittable ally, iCheckValue tiles are searched with the same
                        // walk-or-reroll rule and the 82-step limit.
                        for (int i = 0; i < iCheckValue; i++)
                        {
                            iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1+9);
                            iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2+9);
                            m_iRunCnt = 0;
                            m_bRunCntCheck = true;
                            int iWalkCnt = 0;
                            while (true)
                            {
                                // Requires an unflagged tile with i6B_123 equal to 0 that
                                // BM_CheckCreateTileBlock accepts for the SugarNightmare type.
                                if (!m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] && m_asTile[iCheckY, iCheckX].i6B_123 == 0 && BM_CheckCreateTileBlock((int)BM_eTrickType.SugarNightmare, iCheckY, iCheckX, 0))
                                {
                                    fDrawX = sIngameBossChar.goCharacter.transform.localPosition.x + (iPlusMinus * sIngameBossChar.v2CharSkill1.x);
                                    fDrawY = sIngameBossChar.goCharacter.transform.localPosition.y + sIngameBossChar.v2CharSkill1.y;

                                    fTarX = BM_PosCookie2Char(0, iCheckX - 0, 0);
                                    fTarY = BM_PosCookie2Char(1, iCheckY - 0, 0);
                                    // The effect reuses the CMBALL_HIT index and forwards
                                    // iCheckValue2, staggered by 0.05 seconds per placed block.
                                    StartCoroutine(BM_CoStartCharEf((int)BM_eCharEffIndex.CMBALL_HIT, -1, iCheckValue2, iCheckY, iCheckX, fDrawX, fDrawY, fTarX, fTarY, fDelay + (fTimeGap * iCheckCnt), fDelay, (fTimeGap * iCheckCnt)));

                                    m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;
                                    iCheckCnt++;
                                    break;
                                }
                                else
                                {
                                    if (BM_CheckWhileCnt())
                                    {
                                        if (++iWalkCnt > 81)
                                            break;
                                        iCheckX++;
                                        if (iCheckX >= m_iStartTile1 + 9)
                                        {
                                            iCheckX = m_iStartTile1;
                                            iCheckY++;

                                            if (iCheckY >= m_iStartTile2 + 9)
                                            {
                                                iCheckY = m_iStartTile2;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                                        iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);
                                    }
                                }
                            }
                        }

                    }
                    // iCheckCnt counts whichever path ran, ally hits or placed blocks. Three hits
                    // give 1 + 1 + 0.15 = 2.15 seconds.
                    StartCoroutine(BM_CoProcessCharSkill(-1, 0, 1 + fDelay + (fTimeGap * iCheckCnt)));
                }
                break;
        }
    }
}

/*
 * Turns a player's swap of two neighbouring cookies into either a plain swap or a special-cookie
 * combination, and later sets off each queued special cookie. BM_Process_MoveCookie classifies the
 * pair with GetCookieSpecialType and starts the move animations. After a short delay,
 * BM_CoShakeCookie hands one of the two cookies to BM_AddShowList. BM_CalExplodeSpecialCookie runs
 * one entry of lShowtimeExplode, choosing explosion calls, effects, sounds and timings by
 * eSCOOKIE_TYPE, and then marks the entry as started. Process_SpawnBlock refills the board from
 * spawn tiles using the spawn ratio table, unless that spawner's flag in abSpawnStop is set;
 * BM_CoiSpawnStop sets that flag for a while around explosions. New cookies start hidden, and
 * BM_CreateClipCookie shows each one once it has moved half a tile.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
    /// <summary>
    /// Values 1 to 5 are single special cookies and 6 to 16 are the pairs BM_Process_MoveCookie
    /// recognises. The code compares them as plain ints, so BM_CalExplodeSpecialCookie's case
    /// labels and GetCookieSpecialType's results depend on these exact numbers.
    /// </summary>
    public enum eSCOOKIE_TYPE
    {
        eSCOOKIE_NONE = 0,

        eSCOOKIE_CHGC = 1,
        eSCOOKIE_VERTICAL = 2,
        eSCOOKIE_HORIZONTAL = 3,
        eSCOOKIE_3X3 = 4,
        eSCOOKIE_RAINBOW = 5,

        eSCOOKIE_LINE_LINE = 6,
        eSCOOKIE_CHGC_VERTICAL = 7,
        eSCOOKIE_CHGC_HORIZONTAL = 8,
        eSCOOKIE_LINE_3X3 = 9,
        eSCOOKIE_LINE_RAINBOW = 10,
        eSCOOKIE_CHGC_CHGC = 11,
        eSCOOKIE_CHGC_3X3 = 12,
        eSCOOKIE_CHGC_RAINBOW = 13,
        eSCOOKIE_3X3_3X3 = 14,
        eSCOOKIE_3X3_RAINBOW = 15,
        eSCOOKIE_RAINBOW_RAINBOW = 16,

        eSCOOKIE_MAX
    }

    // 쿠키 폭발
    public void BM_CalExplodeSpecialCookie(int iIdx)
    {
        // The board cell comes from the indices stored in the entry. If that cell is empty the
        // method returns at once, so bExplodeStart is not set and the entry is left unchanged.
        _sShowtimeExplode cExplode = lShowtimeExplode[iIdx];
        int iIdxX = cExplode.iIdxX;
        int iIdxY = cExplode.iIdxY;
        BM_cCookie cCookie = m_acCookie[iIdxY, iIdxX];

        if(cCookie == null)
        {
            return;
        }

        int iType = cExplode.iSCookieType;
        int iTarIdxX = cExplode.iTarIdxX;
        int iTarIdxY = cExplode.iTarIdxY;

        // Each case calls ExplodeSpecialCookie with a first argument that selects its handling,
        // followed by delays. The calls with -1 pass the partner cell iTarIdxX/iTarIdxY. Any other
        // type, including 0, falls to default, and only the flags after the switch change.
        switch (iType)
        {
            case 1: // CHGC
                {
                    this.ExplodeSpecialCookie(3, iIdx, iIdxY, iIdxX, 0, 0, 0.3f, SKILL_EF_BG_BLACK_TIME);

                    // This count is read only after the ExplodeSpecialCookie call, so it holds
                    // whatever that call left in the entry. With a count of 4, the cookie's own
                    // ShowtimeCookie waits 0.6 s plus four times SKILL_EF_BG_BLACK_TIME.
                    int iShowtimeCnt = lShowtimeExplode[iIdx].iShowtimeExplodeCnt;

                    if (m_acCookie[iIdxY, iIdxX] != null)
                    {
                        StartCoroutine(m_acCookie[iIdxY, iIdxX].ShowtimeCookie(3, 0.3f + SKILL_EF_BG_BLACK_TIME * iShowtimeCnt + 0.3f));
                    }
                }
                break;
            case 2: // 세로 4줄
                {
                    if (m_acCookie[iIdxY, iIdxX] != null)
                    {
                        // The cookie is killed before ExplodeSpecialCookie runs. The effect calls
                        // below read the same cell again and get whatever it holds by then.
                        DieCookie(3, m_acCookie[iIdxY, iIdxX]);
                    }

                    this.ExplodeSpecialCookie(0, iIdx, iIdxY, iIdxX, 0, 0, 0.0f, 0.03f);
                    StartCoroutine(this.BM_CoStartInGameEf(0, m_acCookie[iIdxY, iIdxX]));
                    StartCoroutine(this.BM_CoStartInGameEf(1, m_acCookie[iIdxY, iIdxX]));

                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(19);   // 기본 쿠키설치 사운드

                    float fSpawnStopTime = 0.83f;
                    // Holds back the spawner that feeds this tile for 0.83 s. Cases 3 and 6 use
                    // the same span.
                    StartCoroutine(this.BM_CoiSpawnStop(iIdxY, iIdxX, fSpawnStopTime));
                }
                break;
            case 3: // 가로 4줄
                {
                    if (m_acCookie[iIdxY, iIdxX] != null)
                    {
                        DieCookie(3, m_acCookie[iIdxY, iIdxX]);
                    }

                    this.ExplodeSpecialCookie(1, iIdx, iIdxY, iIdxX, 0, 0, 0.0f, 0.03f);
                    StartCoroutine(this.BM_CoStartInGameEf((int)DefineDataManager.DEF_ETC_EFFECT.eSC_SPLIT_H2, m_acCookie[iIdxY, iIdxX]));
                    StartCoroutine(this.BM_CoStartInGameEf((int)DefineDataManager.DEF_ETC_EFFECT.eSC_SPLIT_H2_LEFT, m_acCookie[iIdxY, iIdxX]));

                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(19);   // 기본 쿠키설치 사운드

                    float fSpawnStopTime = 0.83f;
                    StartCoroutine(this.BM_CoiSpawnStop(iIdxY, iIdxX, fSpawnStopTime));
                }
                break;
            case 4: // 3x3
                {
                    if (m_acCookie[iIdxY, iIdxX] != null)
                    {
                        DieCookie(3, m_acCookie[iIdxY, iIdxX]);
                    }

                    StartCoroutine(this.BM_CoStartInGameEf((int)DefineDataManager.DEF_ETC_EFFECT.eGET_3X3_ITEM, m_acCookie[iIdxY, iIdxX]));
                    // Unlike the line cases, the explosion call and sound 21 both start after 0.01
                    // s, and the cookie's spawner is not stopped.
                    this.ExplodeSpecialCookie(2, iIdx, iIdxY, iIdxX, 3, 3, 0.01f, 0.0f);

                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(21, 0.01f);   // 기본 쿠키 3x3 설치 사운드
                }
                break;
            case 5: // 레인보우
                {
                    // A shared counter that cycles through 0 to 7: from 7 it reaches 8 and is
                    // reset to 0. Eight rainbow explosions in a row therefore each get a different
                    // value, which goes to both the explosion call and its effect.
                    m_aiRainbowCenterIndex++;
                    if (m_aiRainbowCenterIndex >= 8)
                    {
                        m_aiRainbowCenterIndex = 0;
                    }

                    this.ExplodeSpecialCookie(4, iIdx, iIdxY, iIdxX, iTarIdxX, iTarIdxY, 0.5f, 0.1f, m_aiRainbowCenterIndex);

                    int iShowtimeCnt = lShowtimeExplode[iIdx].iShowtimeExplodeCnt;
                    // Worked value: with iShowtimeExplodeCnt of 10, the total is 0.5 + 1.0 + 1.0 =
                    // 2.5 s plus fRainBowStartWaitTime. The closing -1 call waits this long.
                    float fTime = 0.5f + iShowtimeCnt * 0.1f + fRainBowStartWaitTime + 1.0f;

                    // 이펙트 생성 및 설치 쿠키
                    int Xpos, Ypos;
                    // -1 in both target indices means there is no partner, so the effect sits on
                    // the cookie's own tile; otherwise it sits halfway between the two. Rows grow
                    // downward while world Y grows upward, hence the negation. Example: a cookie
                    // at row 2, column 3 with its partner at row 2, column 4 gives Xpos = 3.5 ×
                    // TILE_SIZE cast to int and Ypos = -2 × TILE_SIZE.
                    if (iTarIdxY == -1 && iTarIdxX == -1)
                    {
                        Xpos = iIdxX * TILE_SIZE;
                        Ypos = -iIdxY * TILE_SIZE;
                    }
                    else
                    {
                        Xpos = (int)((iIdxX + (iTarIdxX - iIdxX) / 2f) * TILE_SIZE);
                        Ypos = (int)(-(iIdxY + (iTarIdxY - iIdxY) / 2f) * TILE_SIZE);
                    }
                    StartCoroutine(this.BM_CoStartInGameEf(eSCOOKIE_CHGC_3X3, null, -1, -1, Xpos, Ypos, fRainBowStartWaitTime, fTime, m_aiRainbowCenterIndex));

                    this.ExplodeSpecialCookie(-1, iIdx, iIdxY, iIdxX, iTarIdxX, iTarIdxY, fTime, 0.0f);
                }
                break;
            case 6: // 줄 + 줄
                {
                    // Line plus line runs the handling of case 2 and the handling of case 3 on the
                    // same cell, then the partner call. It does not first kill the cookie or play
                    // sound 19.
                    this.ExplodeSpecialCookie(0, iIdx, iIdxY, iIdxX, 0, 0, 0.0f, 0.03f);
                    StartCoroutine(this.BM_CoStartInGameEf(0, m_acCookie[iIdxY, iIdxX]));
                    StartCoroutine(this.BM_CoStartInGameEf(1, m_acCookie[iIdxY, iIdxX]));

                    this.ExplodeSpecialCookie(1, iIdx, iIdxY, iIdxX, 0, 0, 0.0f, 0.03f);
                    StartCoroutine(this.BM_CoStartInGameEf((int)DefineDataManager.DEF_ETC_EFFECT.eSC_SPLIT_H2, m_acCookie[iIdxY, iIdxX]));
                    StartCoroutine(this.BM_CoStartInGameEf((int)DefineDataManager.DEF_ETC_EFFECT.eSC_SPLIT_H2_LEFT, m_acCookie[iIdxY, iIdxX]));

                    this.ExplodeSpecialCookie(-1, iIdx, iIdxY, iIdxX, iTarIdxX, iTarIdxY, 0.0f, 0.0f);

                    float fSpawnStopTime = 0.83f;
                    StartCoroutine(this.BM_CoiSpawnStop(iIdxY, iIdxX, fSpawnStopTime));
                }
                break;
            case 7: // 세로 + CHGC
            // Cases 7 and 8 share one body, so for this pair it makes no difference which kind of
            // line cookie took part.
            case 8: // 가로 + CHGC
                {
                    // Both ExplodeSpecialCookie calls come first. The four mix effects start after
                    // 0.5 s, the same delay as the second call and the closing -1 call.
                    this.ExplodeSpecialCookie(7, iIdx, iIdxY, iIdxX, 5, 0, 0.0f, 0.0f);
                    this.ExplodeSpecialCookie(8, iIdx, iIdxY, iIdxX, 0, 0, 0.5f, 0.04f);

                    StartCoroutine(this.BM_CoStartInGameEf((int)DefineDataManager.DEF_ETC_EFFECT.eCOOKIE_MIX_CIRCLE, m_acCookie[iIdxY, iIdxX], -1, -1, 0, 0, 0.5f));
                    StartCoroutine(this.BM_CoStartInGameEf((int)DefineDataManager.DEF_ETC_EFFECT.eCOOKIE_MIX_CIRCLE2, m_acCookie[iIdxY, iIdxX], -1, -1, 0, 0, 0.5f));
                    StartCoroutine(this.BM_CoStartInGameEf((int)DefineDataManager.DEF_ETC_EFFECT.eCOOKIE_MIX_LINE, m_acCookie[iIdxY, iIdxX], -1, -1, 0, 0, 0.5f));
                    StartCoroutine(this.BM_CoStartInGameEf((int)DefineDataManager.DEF_ETC_EFFECT.eCOOKIE_MIX_SPLIT, m_acCookie[iIdxY, iIdxX], -1, -1, 0, 0, 0.5f));

                    this.ExplodeSpecialCookie(-1, iIdx, iIdxY, iIdxX, iTarIdxX, iTarIdxY, 0.5f, 0.0f);
                }
                break;
            case 9: // 줄 + 3x3
                {
                    StartCoroutine(this.BM_CoStartInGameEf(MAX_EFF_CHAR_CNT, m_acCookie[iIdxY, iIdxX]));
                    StartCoroutine(this.BM_CoStartInGameEf((int)DefineDataManager.DEF_ETC_EFFECT.eV3_SKILL_CIRCLE, m_acCookie[iIdxY, iIdxX]));
                    StartCoroutine(this.BM_CoStartInGameEf((int)DefineDataManager.DEF_ETC_EFFECT.eV3_SKILL_LIGHT, m_acCookie[iIdxY, iIdxX]));
                    StartCoroutine(this.BM_CoStartInGameEf((int)DefineDataManager.DEF_ETC_EFFECT.eV3_SKILL_SPLIT, m_acCookie[iIdxY, iIdxX]));

                    // A line plus 3x3 clears three rows at 0.47s and then three columns at 1.14s,
                    // centred on the cookie. Rows or columns past the edge are still passed in as
                    // they are.
                    this.ExplodeSpecialCookie(0, iIdx, iIdxY, iIdxX, 0, 0, 0.47f, 0.03f);
                    this.ExplodeSpecialCookie(0, iIdx, iIdxY + 1, iIdxX, 0, 0, 0.47f, 0.03f);
                    this.ExplodeSpecialCookie(0, iIdx, iIdxY - 1, iIdxX, 0, 0, 0.47f, 0.03f);

                    this.ExplodeSpecialCookie(1, iIdx, iIdxY, iIdxX, 0, 0, 1.14f, 0.03f);
                    this.ExplodeSpecialCookie(1, iIdx, iIdxY, iIdxX + 1, 0, 0, 1.14f, 0.03f);
                    this.ExplodeSpecialCookie(1, iIdx, iIdxY, iIdxX - 1, 0, 0, 1.14f, 0.03f);

                    // Sound 28 waits 0.47 s, matching the start of the first three calls.
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(28, 0.47f);   // 루미엘 특수쿠키

                    this.ExplodeSpecialCookie(-1, iIdx, iIdxY, iIdxX, iTarIdxX, iTarIdxY, 0.0f, 0.0f);

                    // All five cells of the plus shape centred on the cookie get a 1.8 s spawn
                    // stop. For an index off the map, BM_CoiSpawnStop ends its walk at once.
                    float fSpawnStopTime = 1.8f;
                    StartCoroutine(this.BM_CoiSpawnStop(iIdxY, iIdxX, fSpawnStopTime));
                    StartCoroutine(this.BM_CoiSpawnStop(iIdxY, iIdxX + 1, fSpawnStopTime));
                    StartCoroutine(this.BM_CoiSpawnStop(iIdxY, iIdxX - 1, fSpawnStopTime));
                    StartCoroutine(this.BM_CoiSpawnStop(iIdxY + 1, iIdxX, fSpawnStopTime));
                    StartCoroutine(this.BM_CoiSpawnStop(iIdxY - 1, iIdxX, fSpawnStopTime));
                }
                break;
            case 10: // 줄 + 레인보우
            case 13: // CHGC + 레인보우
            case 15: // 3x3 + 레인보우
                {
                    m_aiRainbowCenterIndex++;
                    if (m_aiRainbowCenterIndex >= 8)
                    {
                        m_aiRainbowCenterIndex = 0;
                    }

                    // Timing and effect placement follow case 5, but with first argument 5.
                    // BM_CoRainbowChangeCookie at the end waits fTime and then queues every cookie
                    // whose iRainbowShowListIdx equals this entry's iShowtimeIndex.
                    this.ExplodeSpecialCookie(5, iIdx, iIdxY, iIdxX, iTarIdxX, iTarIdxY, 0.5f, 0.1f, m_aiRainbowCenterIndex);

                    int iShowtimeCnt = lShowtimeExplode[iIdx].iShowtimeExplodeCnt;
                    float fTime = 0.5f + iShowtimeCnt * 0.1f + fRainBowStartWaitTime + 1.0f;

                    // 이펙트 생성 및 설치 쿠키
                    int Xpos, Ypos;
                    if (iTarIdxY == -1 && iTarIdxX == -1)
                    {
                        Xpos = iIdxX * TILE_SIZE;
                        Ypos = -iIdxY * TILE_SIZE;
                    }
                    else
                    {
                        Xpos = (int)((iIdxX + (iTarIdxX - iIdxX) / 2f) * TILE_SIZE);
                        Ypos = (int)(-(iIdxY + (iTarIdxY - iIdxY) / 2f) * TILE_SIZE);
                    }
                    StartCoroutine(this.BM_CoStartInGameEf(eSCOOKIE_CHGC_3X3, null, -1, -1, Xpos, Ypos, fRainBowStartWaitTime, fTime, m_aiRainbowCenterIndex));

                    this.ExplodeSpecialCookie(-1, iIdx, iIdxY, iIdxX, iTarIdxX, iTarIdxY, fTime, 0.0f);

                    StartCoroutine(BM_CoRainbowChangeCookie(iIdx, fTime));
                }
                break;
            case 11: // CHGC + CHGC
                {
                    this.ExplodeSpecialCookie(7, iIdx, iIdxY, iIdxX, 7, 0, 0.0f, 0.0f);
                    this.ExplodeSpecialCookie(3, iIdx, iIdxY, iIdxX, 1, 0, 0.3f, SKILL_EF_BG_BLACK_TIME);

                    int iShowtimeCnt = lShowtimeExplode[iIdx].iShowtimeExplodeCnt;

                    // The final call waits 0.5 s longer than the point where case 1 starts the
                    // cookie's own showtime. With a count of 2, that is 1.1 s plus two
                    // SKILL_EF_BG_BLACK_TIME.
                    this.ExplodeSpecialCookie(-1, iIdx, iIdxY, iIdxX, iTarIdxX, iTarIdxY, 0.3f + SKILL_EF_BG_BLACK_TIME * iShowtimeCnt + 0.3f + 0.5f, 0.0f);
                }
                break;
            case 12: // CHGC + 3x3
                {
                    this.ExplodeSpecialCookie(7, iIdx, iIdxY, iIdxX, 8, 0, 0.0f, 0.0f);
                    this.ExplodeSpecialCookie(3, iIdx, iIdxY, iIdxX, 0, 0, 0.3f, SKILL_EF_BG_BLACK_TIME);

                    // Every later step shares the delay of 0.8 s plus iShowtimeCnt ×
                    // SKILL_EF_BG_BLACK_TIME. The 3x3 effect, both cookies' showtime and the final
                    // call therefore start together.
                    int iShowtimeCnt = lShowtimeExplode[iIdx].iShowtimeExplodeCnt;

                    StartCoroutine(this.BM_CoStartInGameEf((int)DefineDataManager.DEF_ETC_EFFECT.eGET_3X3_ITEM, m_acCookie[iIdxY, iIdxX], -1, -1, 0, 0, 0.3f + SKILL_EF_BG_BLACK_TIME * iShowtimeCnt + 0.5f));

                    if (m_acCookie[iIdxY, iIdxX] != null)
                    {
                        StartCoroutine(m_acCookie[iIdxY, iIdxX].ShowtimeCookie(3, 0.3f + SKILL_EF_BG_BLACK_TIME * iShowtimeCnt + 0.5f));
                    }
                    // The partner is touched only when both target indices are set, since -1 marks
                    // that there is no partner.
                    if (iTarIdxX > -1 && iTarIdxY > -1 && m_acCookie[iTarIdxY, iTarIdxX] != null)
                    {
                        StartCoroutine(m_acCookie[iTarIdxY, iTarIdxX].ShowtimeCookie(3, 0.3f + SKILL_EF_BG_BLACK_TIME * iShowtimeCnt + 0.5f));
                    }

                    this.ExplodeSpecialCookie(2, iIdx, iIdxY, iIdxX, 3, 3, 0.3f + SKILL_EF_BG_BLACK_TIME * iShowtimeCnt + 0.5f, 0.0f);
                }
                break;
            case 14: // 3x3 + 3x3
                {
                    // Both cookies die at once. ExplodeSpecialCookie then gets 7 and 7, where a
                    // single 3x3 in case 4 passes 3 and 3.
                    StartCoroutine(this.BM_CoStartInGameEf((int)DefineDataManager.DEF_ETC_EFFECT.eBOMB_MIXED, m_acCookie[iIdxY, iIdxX], -1, -1, 0, 0, 0.01f));

                    if (m_acCookie[iIdxY, iIdxX] != null)
                    {
                        DieCookie(3, m_acCookie[iIdxY, iIdxX]);
                    }

                    if (iTarIdxX > -1 && iTarIdxY > -1 && m_acCookie[iTarIdxY, iTarIdxX] != null)
                    {
                        DieCookie(3, m_acCookie[iTarIdxY, iTarIdxX]);
                    }

                    this.ExplodeSpecialCookie(2, iIdx, iIdxY, iIdxX, 7, 7, 0.01f, 0.0f);
                }
                break;
            case 16: // 레인보우 + 레인보우
                {
                     this.ExplodeSpecialCookie(-1, iIdx, iIdxY, iIdxX, iTarIdxX, iTarIdxY, 0.0f, 0.0f);
                     // The -1 call goes first with no delay. The call with first argument 6 and
                     // sound 23 both wait SKILL_EF_BG_BLACK_TIME, so they start together.
                     this.ExplodeSpecialCookie(6, iIdx, iIdxY, iIdxX, iTarIdxX, iTarIdxY, SKILL_EF_BG_BLACK_TIME, 0.05f);

                     MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(23, SKILL_EF_BG_BLACK_TIME);

                     float fSpawnStopTime = 1.2f;
                     // Unlike the other cases, this does not use BM_CoiSpawnStop. It only
                     // schedules bSpawnStop to be cleared after 1.2 s and sets nothing itself.
                     BM_Invoke_SpawnStop(fSpawnStopTime);
                }
                break;
            default:
                break;
        }

        // The entry is read again instead of reusing cExplode, so anything ExplodeSpecialCookie
        // stored during the switch, such as iShowtimeExplodeCnt, is kept when it is written back.
        // bExplodeEnd is set straight away only when that count is 0 or less.
        cExplode = lShowtimeExplode[iIdx];
        cExplode.bExplodeStart = true;
        if (cExplode.iShowtimeExplodeCnt <= 0)
        {
            cExplode.bExplodeEnd = true;
        }
        lShowtimeExplode[iIdx] = cExplode;
    }

    public void BM_Invoke_SpawnStop(float fTime)
    {
        // Invoke finds BM_SpawnStop by its name string, so renaming that method breaks this call
        // without a compile error. Each call queues its own invoke, and earlier ones still fire.
        base.Invoke("BM_SpawnStop", fTime);
    }

    /// <summary>
    /// Clears the single bSpawnStop flag. This is separate from the per-spawner abSpawnStop array
    /// that BM_CoiSpawnStop uses.
    /// </summary>
    void BM_SpawnStop()
    {
        this.bSpawnStop = false;
    }

    // 쿠키 움직이기
    public bool BM_Process_MoveCookie(int nSelIdx2, int nSelIdx1, int nTarIdx2, int nTarIdx1)
    {
        // In each index pair, Idx2 is the row and Idx1 the column, as the m_acCookie[row, col]
        // reads show. The method returns true once a swap or combination animation has started,
        // and false when the move is refused. No match check happens here.
        int nEffect = (int)eSCOOKIE_TYPE.eSCOOKIE_NONE;

        if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
        {
            if (this.BM_TutorialCheckTouch(nSelIdx2, nSelIdx1, nTarIdx2, nTarIdx1) == false)
            {
                return false;
            }
        }

        // Running out of moves blocks a swap only when m_iPVPStage is 0; PVP stages do not check
        // the move count.
        if (this.m_iPVPStage == 0 && m_iMoveCnt <= 0)
        {
            return false;
        }

        // These are stored before the remaining checks, so they keep the last attempted pair even
        // when the move is refused.
        iMvSelIdx1 = nSelIdx1;
        iMvSelIdx2 = nSelIdx2;
        iMvTarIdx1 = nTarIdx1;
        iMvTarIdx2 = nTarIdx2;

        Init_CookieHint();
        iCheckHintCnt = 0;

        // 이동하는 타일인지 검사
        if (this.BM_IsMovingCookieTile(nSelIdx2, nSelIdx1)== false)
        {
            return false;
        }

        if (this.BM_IsMovingCookieTile(nTarIdx2, nTarIdx1) == false)
        {
            return false;
        }

        // Manhattan distance: an orthogonal neighbour gives 1, while a diagonal pair gives 2 and
        // falls through to return false.
        if(Mathf.Abs(nTarIdx1 - nSelIdx1) + Mathf.Abs(nTarIdx2 - nSelIdx2) <= 1)
        {
            BM_cCookie cCookieSel = this.m_acCookie[nSelIdx2, nSelIdx1];
            BM_cCookie cCookieTar = this.m_acCookie[nTarIdx2, nTarIdx1];

            // Unity's bool conversion is false for a missing or destroyed cookie.
            if ((bool)cCookieSel == false || (bool)cCookieTar == false)
            {
                return false;
            }

            // 쿠키 이동중인지 검사
            if (cCookieSel.bMoving || cCookieTar.bMoving)
            {
                return false;
            }

            int nCookieBomType1 = GetCookieSpecialType(cCookieSel.eMyKind);
            BM_eCookieColor eCookieColor1 = GetCookieColor(cCookieSel.eMyKind);

            int nCookieBomType2 = GetCookieSpecialType(cCookieTar.eMyKind);
            BM_eCookieColor eCookieColor2 = GetCookieColor(cCookieTar.eMyKind);

            // bTrue marks a combination. bFirstMvCookie decides which cell's cookie
            // BM_CoShakeCookie queues: true queues the cookie on the target cell with the selected
            // cell's position, and false does the reverse.
            bool bTrue = false;
            bool bFirstMvCookie = true; // 선택한 쿠키가 먼저 합쳐지는지의 여부

            // 레인보우 + 일반 쿠키
            if ((nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_RAINBOW && nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_NONE) ||
                (nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_NONE && nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_RAINBOW))
            {
                // For rainbow plus plain, the plain cookie's cell is the one queued, with the
                // rainbow's position. A rainbow on the target cell therefore sets the flag to
                // false.
                if (nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_NONE && nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_RAINBOW)
                {
                    bFirstMvCookie = false;
                }
                nEffect = (int)eSCOOKIE_TYPE.eSCOOKIE_RAINBOW;

                bTrue = true;
            }

            // 세로/가로 + 세로/가로
            if ((nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_VERTICAL || nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_HORIZONTAL) &&
                (nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_VERTICAL || nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_HORIZONTAL))
            {
                nEffect = (int)eSCOOKIE_TYPE.eSCOOKIE_LINE_LINE;

                bTrue = true;
            }

            // 세로 + CHGC
            if ((nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_VERTICAL && nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC) ||
                (nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC && nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_VERTICAL))
            {
                nEffect = (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC_VERTICAL;

                bTrue = true;
            }

            // 가로 + CHGC
            if ((nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_HORIZONTAL && nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC) ||
                (nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC && nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_HORIZONTAL))
            {
                nEffect = (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC_HORIZONTAL;

                bTrue = true;
            }

            // 세로/가로 + 3x3
            if (((nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_VERTICAL || nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_HORIZONTAL) && nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_3X3) ||
                (nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_3X3 && (nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_VERTICAL || nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_HORIZONTAL)))
            {
                nEffect = (int)eSCOOKIE_TYPE.eSCOOKIE_LINE_3X3;

                bTrue = true;
            }

            // 세로/가로 + 레인보우
            if (((nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_VERTICAL || nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_HORIZONTAL) && nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_RAINBOW) ||
                (nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_RAINBOW && (nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_VERTICAL || nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_HORIZONTAL)))
            {
                // Here the rule runs the other way: the rainbow's cell is queued with the line
                // cookie's position, so a rainbow on the selected cell sets the flag to false.
                if (nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_RAINBOW)
                {
                    bFirstMvCookie = false;
                }
                nEffect = (int)eSCOOKIE_TYPE.eSCOOKIE_LINE_RAINBOW;

                bTrue = true;
            }

            // CHGC + CHGC
            if (nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC && nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC)
            {
                nEffect = (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC_CHGC;

                bTrue = true;
            }

            // 3x3 + CHGC
            if ((nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_3X3 && nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC) ||
                (nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC && nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_3X3))
            {
                nEffect = (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC_3X3;

                bTrue = true;
            }

            // 레인보우 + CHGC
            if ((nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_RAINBOW && nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC) ||
                (nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC && nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_RAINBOW))
            {
                // As with a line cookie, the rainbow's cell is queued with the CHGC cookie's
                // position.
                if (nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_RAINBOW && nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC)
                {
                    bFirstMvCookie = false;
                }
                nEffect = (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC_RAINBOW;

                bTrue = true;
            }

            // 3x3 + 3x3
            if (nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_3X3 && nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_3X3)
            {
                nEffect = (int)eSCOOKIE_TYPE.eSCOOKIE_3X3_3X3;

                bTrue = true;
            }

            // 3x3 + 레인보우
            if ((nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_RAINBOW && nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_3X3) ||
                (nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_3X3 && nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_RAINBOW))
            {
                // As above, the rainbow's cell is queued with the 3x3 cookie's position.
                if (nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_RAINBOW && nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_3X3)
                {
                    bFirstMvCookie = false;
                }
                nEffect = (int)eSCOOKIE_TYPE.eSCOOKIE_3X3_RAINBOW;

                bTrue = true;
            }

            // 레인보우 + 레인보우
            if (nCookieBomType1 == (int)eSCOOKIE_TYPE.eSCOOKIE_RAINBOW && nCookieBomType2 == (int)eSCOOKIE_TYPE.eSCOOKIE_RAINBOW)
            {
                nEffect = (int)eSCOOKIE_TYPE.eSCOOKIE_RAINBOW_RAINBOW;

                bTrue = true;
            }

            int iworldX, iworldY;
            float fDestPosX, fDestPosY;
            if (bTrue)
            {
                switch (nEffect)
                {
                    // Line combinations: both cookies slide onto the target tile, and the success
                    // effect is placed there too.
                    case (int)eSCOOKIE_TYPE.eSCOOKIE_LINE_LINE:
                    case (int)eSCOOKIE_TYPE.eSCOOKIE_LINE_3X3:

                        fDestPosX = nTarIdx1 * TILE_SIZE;
                        fDestPosY = -nTarIdx2 * TILE_SIZE;

                        StartCoroutine(cCookieSel.BM_ShowtimeMoveCookie(eCOOKIE_SHOWTIME_STATE.WAIT_SHOWTIME, nSelIdx2, nSelIdx1, fDestPosX, fDestPosY));

                        fDestPosX = nTarIdx1 * TILE_SIZE;
                        fDestPosY = -nTarIdx2 * TILE_SIZE;

                        StartCoroutine(cCookieTar.BM_ShowtimeMoveCookie(eCOOKIE_SHOWTIME_STATE.WAIT_SHOWTIME, nTarIdx2, nTarIdx1, fDestPosX, fDestPosY));

                        iworldX = nTarIdx1 * TILE_SIZE;
                        iworldY = -nTarIdx2 * TILE_SIZE;
                        break;
                    case (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC_VERTICAL:
                    case (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC_HORIZONTAL:
                    case (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC_CHGC:
                    case (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC_3X3:
                        // CHGC combinations: only the selected cookie fades to clear over 0.15 s
                        // and slides onto the target cell. The target cookie stays where it is.
                        fDestPosX = nTarIdx1 * TILE_SIZE;
                        fDestPosY = -nTarIdx2 * TILE_SIZE;

                        StartCoroutine(cCookieSel.BM_ChangeColor(new Color(1f, 1f, 1f, 0f),0.15f));
                        StartCoroutine(cCookieSel.BM_ShowtimeMoveCookie(eCOOKIE_SHOWTIME_STATE.MOVE_SHOWTIME, nSelIdx2, nSelIdx1, fDestPosX, fDestPosY));

                        iworldX = nTarIdx1 * TILE_SIZE;
                        iworldY = -nTarIdx2 * TILE_SIZE;
                        break;
                    default:
                        // Every other combination meets in the middle, and both formulas give the
                        // same point. Selected (row 4, column 2) and target (row 4, column 3) give
                        // X = 2.5 × TILE_SIZE and Y = -4 × TILE_SIZE for each cookie.
                        fDestPosX = (nSelIdx1 + (nTarIdx1 - nSelIdx1) / 2f) * TILE_SIZE;
                        fDestPosY = -(nSelIdx2 + (nTarIdx2 - nSelIdx2) / 2f) * TILE_SIZE;

                        StartCoroutine(cCookieSel.BM_MixMoveCookie(nSelIdx2, nSelIdx1, fDestPosX, fDestPosY));

                        fDestPosX = (nTarIdx1 + (nSelIdx1 - nTarIdx1) / 2f) * TILE_SIZE;
                        fDestPosY = -(nTarIdx2 + (nSelIdx2 - nTarIdx2) / 2f) * TILE_SIZE;

                        StartCoroutine(cCookieTar.BM_MixMoveCookie(nTarIdx2, nTarIdx1, fDestPosX, fDestPosY));

                        iworldX = (int)((nSelIdx1 + (nTarIdx1 - nSelIdx1) / 2f) * TILE_SIZE);
                        iworldY = (int)(-(nSelIdx2 + (nTarIdx2 - nSelIdx2) / 2f) * TILE_SIZE);
                        break;
                }

                // fDelayTime is how long BM_CoShakeCookie waits before queueing, and fEffectTime
                // goes to the success effect. fEffectTime is assigned in every branch, and
                // fShakeTime stays 0 on every path.
                float fDelayTime = 0.5f;
                float fShakeTime = 0.0f;
                float fEffectTime;
                switch (nEffect)
                {
                    case (int)eSCOOKIE_TYPE.eSCOOKIE_LINE_LINE:
                    case (int)eSCOOKIE_TYPE.eSCOOKIE_LINE_3X3:
                        {
                            fDelayTime = 0.05f;

                            fEffectTime = 0.5f;
                        }
                        break;
                    case (int)eSCOOKIE_TYPE.eSCOOKIE_3X3_3X3:
                    case (int)eSCOOKIE_TYPE.eSCOOKIE_RAINBOW_RAINBOW:
                        {
                            fEffectTime = 1.0f;
                        }
                        break;
                    case (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC_VERTICAL:
                    case (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC_HORIZONTAL:
                    case (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC_CHGC:
                    case (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC_3X3:
                        {
                            fDelayTime = 0.05f;
                            fShakeTime = 0.0f;

                            fEffectTime = 0.2f;
                        }
                        break;
                    default:
                        {
                            fEffectTime = 1.0f;
                        }
                        break;
                }

                // Set here and cleared by BM_CoShakeCookie once fDelayTime has passed.
                bUserTouchingMixCookie = true;
                StartCoroutine(this.BM_CoShakeCookie(nSelIdx2, nSelIdx1, nTarIdx2, nTarIdx1, bFirstMvCookie, nEffect, fDelayTime));

                StartCoroutine(this.BM_CoStartInGameEf((int)DefineDataManager.DEF_ETC_EFFECT.eMIX_SUCCESS, null, -1, -1, iworldX, iworldY, fShakeTime, fEffectTime));

                // Only the combination path calls BM_SetMoveCnt in this method; the plain swap
                // path below does not.
                BM_SetMoveCnt(1, false, true);

                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(2);

                m_bCheckNoMatchingCookie = true;

                if (this.m_bSetCharTestLvBlc)
                {
                    this.m_iSetCharTestLvBlcMoveCnt++;
                }

                // Test-level counters: one count per map, indexed by m_iIngameMapNum, plus a
                // running total.
                if (MonoSingleton<BM_cAppController>.Instance.m_bTestLvBlc)
                {
                    MonoSingleton<BM_cAppController>.Instance.m_aiTestLvBlcMapMvCnt[m_iIngameMapNum]++;
                    MonoSingleton<BM_cAppController>.Instance.m_iTestLvBlcClearMvCnt++;
                }

                if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
                {
                    MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouchCheckTime = true;
                    MonoSingleton<BM_cAppController>.Instance.goTutoObject.GetComponent<BM_cTutoTalk>().DisableFinger();
                }
            }
            else
            {
                // Plain swap: each cookie animates toward the other's cell. The fifth argument is
                // true for the selected cookie and false for the target.
                StartCoroutine(cCookieSel.BM_TouchMoveCookie(nSelIdx2, nSelIdx1, nTarIdx2, nTarIdx1, true, true));
                StartCoroutine(cCookieTar.BM_TouchMoveCookie(nTarIdx2, nTarIdx1, nSelIdx2, nSelIdx1, false, true));

                bUserTouchingMovingCookie = true;
            }

            return true;
        }

        return false;
    }

    public IEnumerator BM_CoShakeCookie(int nSelIdx2, int nSelIdx1, int nTarIdx2, int nTarIdx1, bool bFirstMvCookie, int iMixType, float fTime)
    {
        // A zero or negative fTime skips the wait, so the queueing runs in the same frame the
        // coroutine is started.
        if (fTime > 0.0f)
        {
            yield return new WaitForSeconds(fTime);
        }

        BM_cCookie cSelCookie;

        // The cell is read only after the wait, so it holds whatever cookie is there at that
        // moment. If it is null nothing is queued, but bUserTouchingMixCookie is still cleared at
        // the end.
        if (bFirstMvCookie)
        {
            cSelCookie = this.m_acCookie[nTarIdx2, nTarIdx1];
            if (cSelCookie != null)
            {
                // m_iAutoMatchingCnt is reset to 1 every time a combination cookie is queued.
                this.m_iAutoMatchingCnt = 1;

                BM_AddShowList(cSelCookie, nSelIdx2, nSelIdx1, iMixType);
            }
        }
        else
        {
            cSelCookie = this.m_acCookie[nSelIdx2, nSelIdx1];
            if (cSelCookie != null)
            {
                this.m_iAutoMatchingCnt = 1;
                BM_AddShowList(cSelCookie, nTarIdx2, nTarIdx1, iMixType);
            }
        }

        bUserTouchingMixCookie = false;
    }

    public IEnumerator BM_CoRainbowChangeCookie(int iIdx, float fTime)
    {
        // The index is taken before the wait, so changes to the entry during the wait do not
        // change which cookies are picked.
        int iTempIdx = this.lShowtimeExplode[iIdx].iShowtimeIndex;

        BM_cCookie cSelCookie;

        if (fTime > 0.0f)
        {
            yield return new WaitForSeconds(fTime);
        }

        // Scans a 9 × 9 window starting at row m_iStartTile2 and column m_iStartTile1; cookies
        // outside it are not examined.
        for (int y = m_iStartTile2; y < m_iStartTile2 + 9; y++)
        {
            for (int x = m_iStartTile1; x < m_iStartTile1 + 9; x++)
            {
                cSelCookie = this.m_acCookie[y, x];
                if (cSelCookie != null && cSelCookie.bShowtime)
                {
                    if (cSelCookie.iRainbowShowListIdx == iTempIdx)
                    {
                        // Cleared before queueing, so a later pass with the same index does not
                        // queue this cookie again. BM_AddShowList receives -100 and -1 as the
                        // position, along with the cookie's own special type.
                        cSelCookie.iRainbowShowListIdx = 0;

                        int iType = this.GetCookieSpecialType(cSelCookie.eMyKind);

                        BM_AddShowList(cSelCookie, -100, -1, iType);
                    }
                }
            }
        }
    }

    public int GetCookieSpecialType(BM_eCookieKind eCookieKind)
    {
        int iType;

        // Cookie kinds come in groups of m_iCookieColorCnt, one group per special type, starting
        // at kind 1. With 6 colours, kinds 1 to 6 form group 0 (plain), 7 to 12 group 1, and 13 to
        // 18 group 2. Kind 0 gives (-1) / 6 = 0, because C# integer division truncates toward
        // zero, so it also maps to eSCOOKIE_NONE.
        int iKind = ((int)eCookieKind - 1) / m_iCookieColorCnt;

        // Group numbers are not the enum values. Group 1 gives VERTICAL (2) and group 3 gives CHGC
        // (1). Groups 5 to 8 give the combination values 7, 8, 11 and 12, group 9 gives RAINBOW,
        // and any other group gives NONE.
        switch (iKind)
        {
            case 1:
                iType = (int)eSCOOKIE_TYPE.eSCOOKIE_VERTICAL;
                break;
            case 2:
                iType = (int)eSCOOKIE_TYPE.eSCOOKIE_HORIZONTAL;
                break;
            case 3:
                iType = (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC;
                break;
            case 4:
                iType = (int)eSCOOKIE_TYPE.eSCOOKIE_3X3;
                break;
            case 5:
                iType = (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC_VERTICAL;
                break;
            case 6:
                iType = (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC_HORIZONTAL;
                break;
            case 7:
                iType = (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC_CHGC;
                break;
            case 8:
                iType = (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC_3X3;
                break;
            case 9:
                iType = (int)eSCOOKIE_TYPE.eSCOOKIE_RAINBOW;
                break;
            default:
                iType = (int)eSCOOKIE_TYPE.eSCOOKIE_NONE;
                break;
        }

        return iType;
    }

    public BM_eCookieColor GetCookieColor(BM_eCookieKind eCookieKind)
    {
        // The colour is the position within the group: with 6 colours, kind 8 gives 7 % 6 = 1. C#
        // keeps the sign of the dividend, so kind 0 gives -1.
        BM_eCookieColor eCookieColor = (BM_eCookieColor)(((int)eCookieKind - 1) % m_iCookieColorCnt);
        return eCookieColor;
    }

    #region ★ 블럭의 쿠키옮기기 처리 부분
    // 스폰하기 (한 파트)
    private bool Process_SpawnBlock(int y, int x, bool bReal)
    {
        // Tries to feed tile (y, x) from the spawn tile directly behind it. It refuses in several
        // cases: a cookie is already coming from behind or from either diagonal side, that
        // neighbour is off the map, holds a cookie or is not a spawn tile, or its spawner is
        // stopped. With bReal false it only reports whether a spawn could happen. With bReal true
        // it creates the cookie on the spawn tile and sends it onward.
        BM_cCookie cCookie;

        _sTileInfo asTileInfo;
        _sTileInfo sTileInfo;

        int[] iDirSide = new int[3];    // 0이 옳은방향, 1이 왼쪽방향, 2가 오른쪽 방향

        bool bTempTrue;

        int iWorldX = 0;
        int iWorldY = 0;
        int iBlockX = 0;
        int iBlockY = 0;

        // Tutorial gating, skipped while m_bTutorialTouch is set. In stage 0, spawning is refused
        // during the tutorial and, outside it, while m_iMoveCnt still equals m_iMaxMoveCnt. In
        // other tutorial stages only stage 5 may spawn, or any stage at tutorial step 11 with
        // progress of at least 4.
        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouch == false)
        {
            if (m_iIngameStageNum == 0)
            {
                if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial ||
                    (MonoSingleton<BM_cAppController>.Instance.m_bTutorial == false && m_iMoveCnt == m_iMaxMoveCnt))
                {
                    return false;
                }
            }
            else if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
            {
                if (m_iIngameStageNum != 5 &&
                    (MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx != 11 ||
                     MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt < 4))
                {
                    return false;
                }
            }
        }

        asTileInfo = m_asTile[y, x];

        // iDirSide[0] is this tile's back direction, pointing to the tile that feeds it.
        // iDirSide[1] and iDirSide[2] are the two side directions from GetSideDirMoving, which the
        // loop below handles as diagonals.
        iDirSide[0] = BM_GetBlockBackDir(BM_GetBlockDir(y, x), y, x);
        iDirSide[1] = GetSideDirMoving(iDirSide[0], 0);
        iDirSide[2] = GetSideDirMoving(iDirSide[0], 1);

        // 내 양 옆으로 들어오는 쿠키가 있는지 검사 한다.
        bTempTrue = true;
        // Index 0 checks the straight feeder, and indexes 1 and 2 check the diagonal ones. Any of
        // them that lies on the map and has a cookie coming blocks the spawn; off-map neighbours
        // are skipped instead of blocking.
        for (int i = 0; i < 3; i++)
        {
            if (i == 0)
            {
                switch (iDirSide[i])
                {
                    case (int)eDIR.MOVE_UP:
                        iBlockX = x;
                        iBlockY = y + 1;
                        break;

                    case (int)eDIR.MOVE_DOWN:
                        iBlockX = x;
                        iBlockY = y - 1;
                        break;

                    case (int)eDIR.MOVE_LEFT:
                        iBlockX = x - 1;
                        iBlockY = y;
                        break;

                    case (int)eDIR.MOVE_RIGHT:
                        iBlockX = x + 1;
                        iBlockY = y;
                        break;
                }
            }
            else
            {
                switch (iDirSide[i])
                {
                    case (int)eDIR.MOVE_LEFT_UP:
                        iBlockX = x - 1;
                        iBlockY = y + 1;
                        break;

                    case (int)eDIR.MOVE_LEFT_DOWN:
                        iBlockX = x - 1;
                        iBlockY = y - 1;
                        break;

                    case (int)eDIR.MOVE_RIGHT_DOWN:
                        iBlockX = x + 1;
                        iBlockY = y - 1;
                        break;

                    case (int)eDIR.MOVE_RIGHT_UP:
                        iBlockX = x + 1;
                        iBlockY = y + 1;
                        break;
                }
            }

            if (iBlockX < 0 || iBlockX >= this.m_iMapSizeW)
            {
                continue;
            }

            if (iBlockY < 0 || iBlockY >= this.m_iMapSizeH)
            {
                continue;
            }

            if (IsComingCookie(iBlockY, iBlockX))
            {
                bTempTrue = false;
                break;
            }
        }

        if (bTempTrue == false)
        {
            return false;
        }

        bTempTrue = false;

        switch (iDirSide[0])
        {
            case (int)eDIR.MOVE_UP:
                iBlockX = x;
                iBlockY = y + 1;
                break;

            case (int)eDIR.MOVE_DOWN:
                iBlockX = x;
                iBlockY = y - 1;
                break;

            case (int)eDIR.MOVE_LEFT:
                iBlockX = x - 1;
                iBlockY = y;
                break;

            case (int)eDIR.MOVE_RIGHT:
                iBlockX = x + 1;
                iBlockY = y;
                break;
        }

        if (iBlockX < 0 || iBlockX >= this.m_iMapSizeW)
        {
            return false;
        }

        if (iBlockY < 0 || iBlockY >= this.m_iMapSizeH)
        {
            return false;
        }

        // Unity's bool conversion: any live cookie on the spawn tile blocks the spawn.
        if (this.m_acCookie[iBlockY, iBlockX])
        {
            return false;
        }

        sTileInfo = m_asTile[iBlockY, iBlockX];
        if (BM_IsSpawnFromTile(iBlockY, iBlockX))
        {   // 내가 스폰 타일이면
            bTempTrue = true;
        }

        if (bTempTrue)
        {   // 0번째 방향으로 이동 할 수 있는지?
            // abSpawnStop is indexed by the spawn number itself, while the ratio table below uses
            // that number minus one.
            if (abSpawnStop[sTileInfo.i1W_34])
            {
                return false;
            }

            // iDirSide[0] is reused for the spawn tile's own flow direction. iWorldY/iWorldX
            // become the next tile along it, which is where the new cookie moves first.
            iDirSide[0] = BM_GetBlockDir(iBlockY, iBlockX);

            switch (iDirSide[0])
            {
                case (int)eDIR.MOVE_UP:
                    iWorldX = iBlockX;
                    iWorldY = iBlockY + 1;
                    break;

                case (int)eDIR.MOVE_DOWN:
                    iWorldX = iBlockX;
                    iWorldY = iBlockY - 1;
                    break;

                case (int)eDIR.MOVE_LEFT:
                    iWorldX = iBlockX - 1;
                    iWorldY = iBlockY;
                    break;

                case (int)eDIR.MOVE_RIGHT:
                    iWorldX = iBlockX + 1;
                    iWorldY = iBlockY;
                    break;
            }

            // Dry run: every check up to here has been made, but nothing is created and no random
            // numbers are drawn.
            if (bReal == false)
            {
                return true;
            }

            int iN;
            int iM;
            int iRand = 0;

            // Weighted pick over row iN of the ratio table. iM is a roll from 0 to 99, each
            // positive entry takes its share in turn, and zero entries are passed over. With
            // ratios 30, 0, 50, 20 and a roll of 45, the first entry leaves 15, the second is
            // skipped, and 15 < 50 gives kind 3. If the roll passes every positive entry, iRand
            // stays 0.
            iN = sTileInfo.i1W_34 - 1;
            iM = UnityEngine.Random.Range(0, 100);
            for (int i = 0; i < SPAWNRATIO_W; i++)
            {
                if (m_sSpawnRatio.aiRatio[iN, i] > 0)
                {
                    if (iM < m_sSpawnRatio.aiRatio[iN, i])
                    {
                        iRand = i + 1;
                        break;
                    }
                    else
                    {
                        iM -= m_sSpawnRatio.aiRatio[iN, i];
                    }
                }
            }

            // Once m_iGameEndAutoMatchingCnt is above 20, spawns can also draw kinds that this
            // spawner's table sets to 0. The bands 21–29, 30–39, 40–49 and 50–59 allow 1 to 4
            // extra kinds. From 60 on, m_iGameEndAutoMatchingCookieKindCnt is left at whatever it
            // already holds.
            if (m_iGameEndAutoMatchingCnt > 20)
            {
                if (m_iGameEndAutoMatchingCnt < 30)
                {
                    m_iGameEndAutoMatchingCookieKindCnt = 1;
                }
                else if (m_iGameEndAutoMatchingCnt < 40)
                {
                    m_iGameEndAutoMatchingCookieKindCnt = 2;
                }
                else if (m_iGameEndAutoMatchingCnt < 50)
                {
                    m_iGameEndAutoMatchingCookieKindCnt = 3;
                }
                else if (m_iGameEndAutoMatchingCnt < 60)
                {
                    m_iGameEndAutoMatchingCookieKindCnt = 4;
                }

                // The total number of kinds is capped at m_iCookieColorCnt, and the extra count is
                // cut to fit. iTemp2 is then the chance per try in percent. With m_iMaxCookieKind
                // of 4 and a count of 35 (two extra kinds), iTemp is 6 and iTemp2 is 100 / 6 = 16.
                int iTemp = m_iMaxCookieKind + m_iGameEndAutoMatchingCookieKindCnt;
                int iTemp2 = 0;
                if (iTemp > m_iCookieColorCnt)
                {
                    m_iGameEndAutoMatchingCookieKindCnt = m_iCookieColorCnt - m_iMaxCookieKind;
                    iTemp = m_iCookieColorCnt;
                }

                iTemp2 = 100 / iTemp;

                int iRandKind;
                int iRandKind2;
                bool bBreak = false;
                // One try per extra kind. Each try picks a rank (iRandKind) and then rolls. On a
                // hit, the column at that rank among those with ratio 0 becomes the kind, and both
                // loops end. If there are fewer zero columns than the rank, that try yields
                // nothing and the next try runs.
                for (int i = 0; i < m_iGameEndAutoMatchingCookieKindCnt; i++)
                {
                    iRandKind = UnityEngine.Random.Range(0, m_iGameEndAutoMatchingCookieKindCnt);
                    iRandKind2 = 0;

                    iM = UnityEngine.Random.Range(0, 100);
                    if (iM < iTemp2)
                    {
                        for (int j = 0; j < SPAWNRATIO_W; j++)
                        {
                            if (m_sSpawnRatio.aiRatio[iN, j] == 0)
                            {
                                if (iRandKind == iRandKind2)
                                {
                                    iRand = j + 1;

                                    bBreak = true;
                                    break;
                                }
                                else
                                {
                                    iRandKind2++;
                                }
                            }
                        }

                        if (bBreak)
                        {
                            break;
                        }
                    }
                }


                // Within this branch the kind is capped at 7; the normal weighted pick above has
                // no cap.
                if (iRand > 7)
                {
                    iRand = 7;
                }
            }

            // BM_CreateCookie places the cookie in the spawn tile's cell. It is read back, added
            // to lMovingCookie and the cell is cleared. While the cookie is in flight it is
            // tracked in that list, and the spawn tile reads as empty.
            BM_CreateCookie(iBlockY, iBlockX, (BM_eCookieKind)iRand);

            cCookie = this.m_acCookie[iBlockY, iBlockX];
            this.lMovingCookie.Add(cCookie);
            this.m_acCookie[iBlockY, iBlockX] = null;

            // Records which spawn number produced this cookie.
            cCookie.iSpawnIndex = sTileInfo.i1W_34;

            cCookie.BM_AutoMoveCookie(iBlockY, iBlockX, iWorldY, iWorldX);

            BM_CreateClipCookie(0, cCookie, iBlockY, iBlockX, iDirSide[0]);

            return true;
        }

        return false;
    }
    #endregion

    /// <summary>
    /// Holds back the spawner that feeds tile (iIdxY, iIdxX) for fTime seconds: the straight flow
    /// is followed back from the tile to its spawn tile, whose number is stopped in abSpawnStop.
    /// </summary>
    public IEnumerator BM_CoiSpawnStop(int iIdxY, int iIdxX, float fTime)
    {
        int iCurY = iIdxY;
        int iCurX = iIdxX;
        int iSpawnIdx = 0;
        // The walk is limited to MAXSIZE_H steps. It ends early when it leaves the map or meets a
        // direction other than the four straight ones, and then nothing is stopped.
        for (int i = 0; i < MAXSIZE_H; i++)
        {
            if (iCurX < 0 || iCurX >= m_iMapSizeW || iCurY < 0 || iCurY >= m_iMapSizeH)
            {
                yield break;
            }
            if (BM_IsSpawnFromTile(iCurY, iCurX))
            {
                iSpawnIdx = m_asTile[iCurY, iCurX].i1W_34;
                break;
            }
            switch (BM_GetBlockBackDir(BM_GetBlockDir(iCurY, iCurX), iCurY, iCurX))
            {
                case (int)eDIR.MOVE_UP: iCurY++; break;
                case (int)eDIR.MOVE_DOWN: iCurY--; break;
                case (int)eDIR.MOVE_LEFT: iCurX--; break;
                case (int)eDIR.MOVE_RIGHT: iCurX++; break;
                default: yield break;
            }
        }
        // Also reached when no spawn tile was found within MAXSIZE_H steps; spawn numbers of 0 or
        // less are never stopped.
        if (iSpawnIdx <= 0)
        {
            yield break;
        }

        // The flag is a bool, not a count. If two stops overlap on one spawner, the first to
        // finish clears the flag while the other is still waiting.
        abSpawnStop[iSpawnIdx] = true;
        yield return new WaitForSeconds(fTime);
        abSpawnStop[iSpawnIdx] = false;
    }

    /// <summary>
    /// A cookie made on a spawn tile (iKind 0) starts outside the play window: its image stays
    /// hidden until it has come half a tile in from (iTileY, iTileX), so it seems to appear from
    /// the board's edge on the side iDir points to.
    /// </summary>
    void BM_CreateClipCookie(int iKind, BM_cCookie cCookie, int iTileY, int iTileX, int iDir)
    {
        if (iKind != 0 || cCookie == null)
        {
            return;
        }
        // bUsingClipImg stays true and the sprite stays off until the coroutine below finishes.
        cCookie.bUsingClipImg = true;
        cCookie.sprrdrCookie.enabled = false;
        StartCoroutine(coShowClipCookie());

        // Local coroutine that captures the cookie and its tile. The start point uses the same
        // mapping as elsewhere: column × TILE_SIZE for X and -row × TILE_SIZE for Y.
        IEnumerator coShowClipCookie()
        {
            Vector3 v3Start = new Vector3(iTileX * TILE_SIZE, -iTileY * TILE_SIZE, 0f);
            // Checks once per frame. The wait also ends when the cookie stops moving or is
            // destroyed; in Unity a destroyed cookie compares equal to null, so the step below
            // then skips it. With a TILE_SIZE of 100, the sprite returns once the cookie is 50
            // units from its start.
            while (cCookie != null && cCookie.bMoving && (cCookie.trCookie.localPosition - v3Start).magnitude < TILE_SIZE * 0.5f)
            {
                yield return null;
            }
            if (cCookie != null)
            {
                cCookie.sprrdrCookie.enabled = true;
                cCookie.bUsingClipImg = false;
            }
        }
    }
}

/*
 * Builds the three in-game character slots and drives their idle and walk wandering, plays the
 * board reshuffle, checks the board for a dead position and holds the end-of-game steps.
 * BM_SettingChar fills asIngameChar with the deck index, prefab, scale and skill anchor points,
 * and leaves each slot it finishes with iCharProcessCnt -1, which BM_Process_CharAutoMove reads as
 * "start a cycle" on its next call. Process_Shuffling runs in stages chosen by iShowtimeCnt; each
 * stage schedules the next call with Invoke and polls every 0.1 s while cookies are still moving.
 * All board code works on a 9 by 9 window whose top-left is row m_iStartTile2 and column
 * m_iStartTile1, and m_acCookie is indexed [row, column]. BM_CheckNoMatchingCookie runs before the
 * reshuffle to set how strict the retry loop is, and after it to possibly open the surrender
 * message box.
 */
using System.Collections.Generic;

using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController> {
    /// <summary>
    /// Creates the characters from the bag indices in m_iIngameBagIdx; a slot whose index is -1
    /// ends with aiCharDeck -1 and no GameObject. Five deck indices share one character kind (index
    /// / 5). Kind 46 gets a larger base scale and, in boss missions, reverses the stacking order.
    /// </summary>
    void BM_SettingChar() {
        int iCharKind;
        bool bMath = false;
        // This first pass only detects whether any filled slot holds a kind-46 character (deck
        // index 230 to 234) and stops at the first one. It reads the bag and ignores the test
        // overrides below. The aiCharDeck values it writes are rewritten for every filled slot by
        // the second loop.
        for (int j = 0; j < 3; j++) {//자신이 수학 캐릭이 잇는지 확인해보자
            if (m_iIngameBagIdx[j] > -1) {
                asIngameChar[j].aiCharDeck = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[m_iIngameBagIdx[j]].charIndex;
                if (asIngameChar[j].aiCharDeck / 5 == 46) {
                    bMath = true;
                    break;
                }
            }
        }

        for (int i = 0; i < 3; i++) {
            if (m_iIngameBagIdx[i] > -1) {
                asIngameChar[i].aiCharDeck = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[m_iIngameBagIdx[i]].charIndex;
                // With bTestChar set, aiTestCharIndex replaces the bag character. A test entry of
                // -1 skips the rest of this iteration through continue, including the
                // iCharProcessCnt reset at the bottom, so that slot keeps the goCharacter and
                // counters it already had.
                if (bTestChar) {
                    if (aiTestCharIndex[i] > -1) {
                        asIngameChar[i].aiCharDeck = aiTestCharIndex[i];
                    } else {
                        continue;
                    }
                }
                // 레벨 블록 전용 테스트 코드.
                if (MonoSingleton<BM_cAppController>.Instance.m_bTestLvBlc) {
                    if (MonoSingleton<BM_cAppController>.Instance.m_aiTestLvBlcCharIndex[i] > -1)
                        asIngameChar[i].aiCharDeck = MonoSingleton<BM_cAppController>.Instance.m_aiTestLvBlcCharIndex[i];
                    else
                        continue;
                }

                // For example, deck index 37 gives kind 7 and the prefab path
                // "CharAnim/AnimChar/C007", because D3 pads the kind to three digits.
                iCharKind = asIngameChar[i].aiCharDeck / 5;
                asIngameChar[i].sCharStat = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[asIngameChar[i].aiCharDeck];

                // The shared builder is emptied first so the path does not carry text from an
                // earlier slot or call.
                m_strbIngameString.Remove(0, m_strbIngameString.Length);
                m_strbIngameString.Append("CharAnim/AnimChar/C");
                m_strbIngameString.Append(iCharKind.ToString("D3"));
                // The prefab must exist under Resources at this path; Resources.Load returns null
                // for a missing asset, and Instantiate throws when given null.
                asIngameChar[i].goCharacter = Instantiate(Resources.Load(m_strbIngameString.ToString())) as GameObject;
                // The "AnimObject" child carries the BM_cAnimCharacter. It is told the deck index,
                // its slot number (0 to 2) and that it belongs to the player's in-game party.
                asIngameChar[i].goCharacter.transform.FindChild("AnimObject").GetComponent<BM_cAnimCharacter>().iCharIndex = asIngameChar[i].aiCharDeck;          //아이디추가
                asIngameChar[i].goCharacter.transform.FindChild("AnimObject").GetComponent<BM_cAnimCharacter>().iIngameCharArrIdx = i;          //아이디추가
                asIngameChar[i].goCharacter.transform.FindChild("AnimObject").GetComponent<BM_cAnimCharacter>().eCharType = BM_eCharacterType.eMYCHARACTERINGAME;          //아이디추가
                asIngameChar[i].goCharacter.layer = eSCOOKIE_CHGC_RAINBOW;
                // Parenting to the idle panel happens before the position writes below, so those
                // localPosition values are relative to m_cIdlePanel.
                asIngameChar[i].goCharacter.transform.parent = m_cIdlePanel.transform;

                switch ((int)(m_iMissionKind)) {
                    case (int)(GAME_MISSION_KIND.BOSS):
                        // In boss missions the shadow base Y comes from the prefab's own local Y
                        // before the character is moved, so it does not include the stacked Y set
                        // next. The default branch records it after positioning instead.
                        asIngameChar[i].fCharShadowBaseY = asIngameChar[i].goCharacter.transform.localPosition.y;
                        // Characters stand in a column at x -600, 30 units apart in Y and 0.1
                        // smaller per step. Without a kind-46 character, slot 0 is at POSY_CHAR
                        // with scale 0.7 and slot 2 at POSY_CHAR + 60 with scale 0.5. With one,
                        // the order flips and slot 2 sits at POSY_CHAR with scale 0.7. Kind 46
                        // starts from 1.0 instead, so in slot 1 it gets 0.9.
                        if (bMath) {
                            asIngameChar[i].goCharacter.transform.localPosition = new Vector3(-600.0f, (POSY_CHAR + (30 * (2 - i))), 0.0f);
                            if (iCharKind == 46)
                                m_v3SetValue.Set((1.0f - (0.1f * (2 - i))), (1.0f - (0.1f * (2 - i))), 1.0f);
                            else
                                m_v3SetValue.Set((0.7f - (0.1f * (2 - i))), (0.7f - (0.1f * (2 - i))), 1.0f);
                        } else {
                            asIngameChar[i].goCharacter.transform.localPosition = new Vector3(-600.0f, (POSY_CHAR + (30 * i)), 0.0f);
                            if (iCharKind == 46)
                                m_v3SetValue.Set((1.0f - (0.1f * i)), (1.0f - (0.1f * i)), 1.0f);
                            else
                                m_v3SetValue.Set((0.7f - (0.1f * i)), (0.7f - (0.1f * i)), 1.0f);
                        }
                        break;
                    default:
                        // Outside boss missions the three slots stand side by side at x -150, 0
                        // and 150 on the POSY_CHAR line. Their scale is 1.0 for kind 46 and 0.7
                        // otherwise.
                        asIngameChar[i].goCharacter.transform.localPosition = new Vector3(-150 + (150 * i), POSY_CHAR, 0.0f);
                        asIngameChar[i].fCharShadowBaseY = asIngameChar[i].goCharacter.transform.localPosition.y;
                        if (iCharKind == 46)
                            m_v3SetValue.Set((1.0f), (1.0f), 1.0f);
                        else
                            m_v3SetValue.Set((0.7f), (0.7f), 1.0f);
                        break;
                }
                // m_v3SetValue is a shared scratch vector; every branch of the switch above sets
                // it before it is applied here.
                asIngameChar[i].goCharacter.transform.localScale = m_v3SetValue;
                asIngameChar[i].goCharacter.transform.FindChild("AnimObject").GetComponent<BM_cAnimCharacter>().eCharAnimState = BM_eCharAnimState.eIDLE;
                // Starts idle and unflipped, which matches the state BM_Process_CharAutoMove uses
                // while a character walks toward larger X.
                asIngameChar[i].goCharacter.transform.FindChild("AnimObject").GetComponent<UITexture>().flip = UIBasicSprite.Flip.Nothing;

                //인게임 내 캐릭터 스킬위치
                asIngameChar[i].v2CharEye.x = asIngameChar[i].goCharacter.transform.localScale.x * m_asIngameCharPosInfo[iCharKind].v2CharPosEye.x;
                // The skill anchor points, including the eye X above, come from the per-kind
                // offsets in m_asIngameCharPosInfo. 128 is added to Y, then both axes are
                // multiplied by the transform's local scale, so these lines must stay after the
                // scale is set. At scale 0.7, an eye offset of (10, 72) becomes (7, 140).
                asIngameChar[i].v2CharEye.y = asIngameChar[i].goCharacter.transform.localScale.y * (m_asIngameCharPosInfo[iCharKind].v2CharPosEye.y + 128.0f);
                asIngameChar[i].v2CharCenter.x = asIngameChar[i].goCharacter.transform.localScale.x * m_asIngameCharPosInfo[iCharKind].v2CharPosCenter.x;
                asIngameChar[i].v2CharCenter.y = asIngameChar[i].goCharacter.transform.localScale.y * (m_asIngameCharPosInfo[iCharKind].v2CharPosCenter.y + 128.0f);
                asIngameChar[i].v2CharSkill1.x = asIngameChar[i].goCharacter.transform.localScale.x * m_asIngameCharPosInfo[iCharKind].v2CharPosSkill1.x;
                asIngameChar[i].v2CharSkill1.y = asIngameChar[i].goCharacter.transform.localScale.y * (m_asIngameCharPosInfo[iCharKind].v2CharPosSkill1.y + 128.0f);
                asIngameChar[i].v2CharSkill2.x = asIngameChar[i].goCharacter.transform.localScale.x * m_asIngameCharPosInfo[iCharKind].v2CharPosSkill2.x;
                asIngameChar[i].v2CharSkill2.y = asIngameChar[i].goCharacter.transform.localScale.y * (m_asIngameCharPosInfo[iCharKind].v2CharPosSkill2.y + 128.0f);

                // The gauge maximum is iConditionNum times 100, so 5 gives 500; the gauge starts
                // empty every time the slot is set up.
                asIngameChar[i].iMaxGage = asIngameChar[i].sCharStat.iConditionNum * 100;
                asIngameChar[i].iGage = 0;

            } else {
                // aiCharDeck -1 is the marker BM_Process_CharAutoMove checks before it touches
                // goCharacter.
                asIngameChar[i].aiCharDeck = -1;
                asIngameChar[i].goCharacter = null;
            }
            // -1 makes BM_Process_CharAutoMove start this slot's cycle on its next call.
            asIngameChar[i].iCharProcessCnt = -1;
        }//for (int i = 0; i < 3; i++)
    }

    void BM_Process_CharAutoMove() {
        // Advances each character's idle and walk cycle by one step, and does nothing in the
        // tutorial. iCharProcessCnt is the cycle counter: -1 starts a cycle, 0 picks a state, and
        // 1 to 150 carry out iState. Past 150 it wraps back to 0.
        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial) {
            return;
        }

        _sIngameChar t_sIngameChar;
        Transform t_goCharTrans;
        Vector3 v3Dir;
        float fSpeed;
        for (int i = 0; i < 3; i++) {
            // The slot is read into t_sIngameChar and stored back into asIngameChar[i] at the end
            // of each iteration.
            t_sIngameChar = asIngameChar[i];
            // Empty slots and characters that are using a skill or getting ready to use one are
            // left where they are, and their counters do not advance.
            if (t_sIngameChar.aiCharDeck > -1 && !t_sIngameChar.bUsingSkill && !t_sIngameChar.bReadySkill) {
                t_goCharTrans = t_sIngameChar.goCharacter.transform;
                // On start, the first cycle is idle. After the increment below the counter is 1,
                // so the character idles for 150 calls before its first random choice.
                if (t_sIngameChar.iCharProcessCnt == -1) {
                    t_sIngameChar.iState = 0;	//이동 처음엔 랜덤
                    t_sIngameChar.iCharProcessCnt = 0;
                } else if (t_sIngameChar.iCharProcessCnt == 0) {
                    int iRandState = 0;
                    // In boss missions the choice is always idle. Elsewhere, Random.Range(0, 100)
                    // yields 0 to 99, and dividing by 50 gives 0 for 0 to 49 and 1 for 50 to 99,
                    // an even split between idle and walk.
                    if (m_iMissionKind == (int)GAME_MISSION_KIND.BOSS) {
                        if (t_sIngameChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().eCharAnimState != BM_eCharAnimState.eIDLE) {
                            t_sIngameChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().eCharAnimState = BM_eCharAnimState.eIDLE;
                        }
                    } else {
                        iRandState = UnityEngine.Random.Range(0, 100);
                        iRandState /= 50; // 0또는 1.
                        switch (iRandState) {
                            case 0:
                                if (t_sIngameChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().eCharAnimState != BM_eCharAnimState.eIDLE) {
                                    t_sIngameChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().eCharAnimState = BM_eCharAnimState.eIDLE;
                                }
                                break;
                            case 1:
                                if (t_sIngameChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().eCharAnimState != BM_eCharAnimState.eWALK) {
                                    t_sIngameChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().eCharAnimState = BM_eCharAnimState.eWALK;
                                }
                                // The walk target is a random X drawn from MIN_CHAR_MOVEX up to
                                // 200, on the POSY_CHAR line.
                                t_sIngameChar.v3CharMvPos = new Vector3(UnityEngine.Random.Range(MIN_CHAR_MOVEX, 200), POSY_CHAR, 0.0f);
                                break;
                        }
                    }
                    t_sIngameChar.iState = iRandState;
                } else {
                    switch (t_sIngameChar.iState) {
                        // While idle nothing moves; only the counter below advances until it wraps
                        // and a new choice is made.
                        case 0: // IDLE                        
                                //현재 0으로 되어 있을때는 계속 0이니까 넘어가네
                            break;
                        case 1: // WALK     
                            // The step is 40 units per second scaled by frame time, about 0.67
                            // units at 60 frames per second.
                            fSpeed = 2.0f * UnityEngine.Time.deltaTime * 20.0f;
                            v3Dir = (t_sIngameChar.v3CharMvPos - t_goCharTrans.localPosition).normalized;
                            // The sprite is flipped while the target lies to the left, and left
                            // unflipped otherwise.
                            if (v3Dir.x < 0.0f) {
                                t_sIngameChar.goCharacter.transform.FindChild("AnimObject").GetComponent<UITexture>().flip = UIBasicSprite.Flip.Horizontally;
                            } else {
                                t_sIngameChar.goCharacter.transform.FindChild("AnimObject").GetComponent<UITexture>().flip = UIBasicSprite.Flip.Nothing;
                            }
                            // On arrival, once the remaining distance is no more than one step,
                            // the character snaps to the target and the counter is set to -1. The
                            // increment below turns that into 0, so the next call picks a new
                            // state at once.
                            if ((t_sIngameChar.v3CharMvPos - t_goCharTrans.localPosition).magnitude <= fSpeed) {      //거의 0에 가까우면 그냥 도착지로 넣어줌
                                t_goCharTrans.localPosition = t_sIngameChar.v3CharMvPos;
                                t_sIngameChar.iCharProcessCnt = -1;
                            } else {
                                t_goCharTrans.localPosition = t_goCharTrans.localPosition + (v3Dir * fSpeed);
                                if (t_sIngameChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().eCharAnimState != BM_eCharAnimState.eWALK) {
                                    t_sIngameChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().eCharAnimState = BM_eCharAnimState.eWALK;
                                }
                                // While walking, the method returns before the counter increment,
                                // so a walk lasts until arrival instead of 150 calls. The return
                                // also ends this call before any later slot is processed.
                                return;
                            }
                            break;
                        default:
                            break;
                    }
                }
                t_sIngameChar.iCharProcessCnt++;
                // After 150 calls in a state the counter wraps to 0, and the next call chooses
                // again.
                if (t_sIngameChar.iCharProcessCnt > 150) {
                    t_sIngameChar.iCharProcessCnt = 0;
                }
            }//if(t_sIngameChar.aiCharDeck > -1 && !t_sIngameChar.bUsingSkill) 
            asIngameChar[i] = t_sIngameChar;
        }
    }

    /// <summary>
    /// Stage 0 gathers the normal cookies to the centre of the window, stage 1 reassigns their
    /// colours and sends them home, and stage 2 restores their draw order and ends the showtime.
    /// Each stage re-enters through Invoke by method name, so the string must match this method's
    /// name.
    /// </summary>
    void Process_Shuffling() {
        int iSpecialType;
        switch (iShowtimeCnt) {
            case 0:
                float fX;
                float fY;
                // The gather point is the centre tile of the window (offset 4 of 0 to 8), with Y
                // negated because rows run downward. With m_iStartTile1 2, m_iStartTile2 1 and
                // TILE_SIZE 80, the point is (480, -400).
                fX = ((float)(m_iStartTile1 + 4)) * TILE_SIZE;
                fY = (-((float)(m_iStartTile2 + 4))) * TILE_SIZE;
                MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetEventTexture(null, null);
                MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetEventTexture(m_asprTextImage[0]);
                // The banner grows from zero to full size over SKILL_EF_BG_BLACK_TIME and is
                // placed at Y -120 at once (duration 0).
                MonoSingleton<BM_cUI_Ingame>.Instance.BM_EventTextureScale(new Vector3(0.0f, 0.0f, 0.0f), new Vector3(1.0f, 1.0f, 1.0f), SKILL_EF_BG_BLACK_TIME);
                MonoSingleton<BM_cUI_Ingame>.Instance.BM_EventTextureMove(MonoSingleton<BM_cUI_Ingame>.Instance.goEventTexture.transform.localPosition, new Vector3(0.0f, -120.0f, 0.0f), 0.0f);

                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.eSOUND_BONUS);
                // This result sets how strict the retry loop in stage 1 is. It is taken before any
                // colour is reassigned, while eMyKind still holds the board's current kinds.
                m_bCheckShuffling = BM_CheckNoMatchingCookie(1);

                // Only cookies on movable tiles whose current kind is normal take part. They fly
                // to the centre and drop to sorting order 0, which stage 2 undoes.
                for (int j = m_iStartTile2; j < m_iStartTile2 + 9; j++) {
                    for (int i = m_iStartTile1; i < m_iStartTile1 + 9; i++) {
                        if (m_acCookie[j, i] != null && BM_IsMovingCookieTile(j, i)) {
                            iSpecialType = GetCookieSpecialType(m_acCookie[j, i].eMyKind);
                            if (iSpecialType == (int)BM_eCookieSpecial.eNORMAL) {
                                StartCoroutine(m_acCookie[j, i].BM_ShowtimeMoveCookie(2, j, i, fX, fY));
                                m_acCookie[j, i].SetSpriteRendererValue();
                                m_acCookie[j, i].sprrdrCookie.sortingOrder = 0;
                            }
                        }
                    }
                }
                iShowtimeCnt++;
                // Stage 1 first runs 0.5 s after this call.
                Invoke("Process_Shuffling", 0.5f);
                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.eSOUND_COOKIE_CRACK);
                break;
            case 1:
                // Stage 1 waits while any cookie in the window still has bMoving set. It polls
                // again every 0.1 s without advancing; the break leaves the switch, and the Invoke
                // brings it back.
                bool bMoving = false;
                for (int j = m_iStartTile2; j < m_iStartTile2 + 9; j++) {
                    for (int i = m_iStartTile1; i < m_iStartTile1 + 9; i++) {
                        if (m_acCookie[j, i] != null && m_acCookie[j, i].bMoving) {
                            bMoving = true;
                            break;
                        }
                    }
                    if (bMoving) {
                        break;
                    }
                }
                if (bMoving) {
                    Invoke("Process_Shuffling", 0.1f);
                    break;
                }
                //여기까지 쿠키들 이동 여부 검사
                bool bLoopEnd = false;
                int iLoopCnt;
                int iCreateCookieCnt;
                int iRand;
                int iSelectCookieIdx;
                int iMinCookieIdx;
                bool bClockwise;
                // Up to 100 attempts are made to redistribute the same colours. Each attempt
                // starts from eMyShuffleKind, which keeps the pre-shuffle colour until the commit
                // below, so a failed attempt restarts from the same pool.
                for (iLoopCnt = 0; iLoopCnt < 100; iLoopCnt++) {
                    bLoopEnd = false;
                    iRand = 0;
                    iCreateCookieCnt = 0;
                    int iChkCookieKind;
                    BM_eCookieColor t_eCookieColor;
                    // IniCooke관련 함수 - 맨 처음 초기화 해줄 때에는 이동가능한 모든 타일이 NORMAL타입이어야 한다.
                    for (int i = 0; i < 9; i++) {
                        for (int j = 0; j < 9; j++) {
                            // m_abChkShuffling is indexed relative to the window (0 to 8), unlike
                            // m_acCookie. It marks the cells that received a colour in this
                            // attempt.
                            m_abChkShuffling[i, j] = false;
                        }
                    }
                    for (int i = 0; i < SPAWNRATIO_W; i++) {
                        m_aiChkShufflingCnt[i] = 0;
                    }
                    // Each normal cookie on a movable tile is emptied (eMyKind 0) and its colour
                    // counted. Two cookies of colour 0 and three of colour 2 give
                    // m_aiChkShufflingCnt[0] = 2, m_aiChkShufflingCnt[2] = 3 and iCreateCookieCnt
                    // 5.
                    for (int i = m_iStartTile2; i < m_iStartTile2 + 9; i++) {
                        for (int j = m_iStartTile1; j < m_iStartTile1 + 9; j++) {
                            if (m_acCookie[i, j] != null && BM_IsMovingCookieTile(i, j)) {
                                iSpecialType = GetCookieSpecialType(m_acCookie[i, j].eMyShuffleKind);
                                if (iSpecialType == (int)BM_eCookieSpecial.eNORMAL) {
                                    t_eCookieColor = GetCookieColor(m_acCookie[i, j].eMyShuffleKind);
                                    // 쿠키 비어있는 상태(none).
                                    m_acCookie[i, j].eMyKind = 0;
                                    m_aiChkShufflingCnt[(int)(t_eCookieColor)]++;
                                    iCreateCookieCnt++;
                                }
                            }
                        }
                    }
                    // 쿠키 중첩 확인 및 쿠키 중첩되면 다시 섞기.
                    int j2;
                    // One placement is made per emptied cookie. iRand is not reset between
                    // placements, so it moves forward to the first colour with stock left and
                    // colours are placed in ascending order. Once iRand reaches SPAWNRATIO_W, all
                    // stock is used and the loop ends.
                    for (j2 = 0; j2 < iCreateCookieCnt; j2++) {
                        iMinCookieIdx = j2;
                        iChkCookieKind = 0;
                        // m_iRunCnt and m_bRunCntCheck are reset before each loop that
                        // BM_CheckWhileCnt guards; a true result from that check ends the loop
                        // early.
                        m_iRunCnt = 0;
                        m_bRunCntCheck = true;
                        while (true) {
                            if (BM_CheckWhileCnt()) {
                                break;
                            }
                            if (iRand >= SPAWNRATIO_W) {
                                break;
                            }
                            if (m_aiChkShufflingCnt[iRand] > 0) {
                                break;
                            }
                            iRand++;
                        }
                        if (iRand >= SPAWNRATIO_W) {
                            break;
                        }
                        // A value above 50 means 51 to 99, so the clockwise walk is picked for 49
                        // of the 100 possible values.
                        if (50 < UnityEngine.Random.Range(0, 100))
                            bClockwise = true;
                        else
                            bClockwise = false;
                        //행열 설정 
                        iSelectCookieIdx = UnityEngine.Random.Range(m_iStartTile1, (m_iStartTile1 + 9));
                        // The random start cell is column iSelectCookieIdx, drawn above, and this
                        // row; both lie inside the window.
                        iMinCookieIdx = UnityEngine.Random.Range(m_iStartTile2, (m_iStartTile2 + 9));
                        m_iRunCnt = 0;
                        m_bRunCntCheck = true;
                        while (true) {
                            if (BM_CheckWhileCnt()) {
                                break;
                            }
                            // A cell takes the colour only if it was emptied in this attempt (kind
                            // 0) and Check_CookieMathching returns 0 with kind iRand + 1 placed
                            // there. Otherwise the kind goes back to 0 and the walk moves on.
                            // Kinds are colour index plus one, which the sprite lookup in the
                            // commit relies on.
                            if ((m_acCookie[iMinCookieIdx, iSelectCookieIdx] != null) && ((int)(m_acCookie[iMinCookieIdx, iSelectCookieIdx].eMyKind) == 0)) {
                                m_acCookie[iMinCookieIdx, iSelectCookieIdx].eMyKind = (BM_eCookieKind)((int)(iRand + 1));
                                if (Check_CookieMathching(iMinCookieIdx, iSelectCookieIdx, 0, false) == 0) {
                                    // For example, row m_iStartTile2 + 2 and column m_iStartTile1
                                    // + 5 mark m_abChkShuffling[2, 5].
                                    m_abChkShuffling[iMinCookieIdx - m_iStartTile2, iSelectCookieIdx - m_iStartTile1] = true;
                                    m_aiChkShufflingCnt[iRand]--;
                                    break;
                                } else {
                                    m_acCookie[iMinCookieIdx, iSelectCookieIdx].eMyKind = 0;
                                }
                            }
                            iChkCookieKind++;
                            // After 82 checked cells without a fit, which is enough to pass every
                            // cell of the window, the attempt is marked failed through bLoopEnd.
                            // The remaining placements still run, but the attempt is not accepted.
                            if (iChkCookieKind > (9 * 9)) {
                                bLoopEnd = true;
                                break;
                            }
                            // The clockwise walk steps left along the row, wrapping to the last
                            // column of the row above and from the top row to the bottom. The
                            // other walk steps right, wrapping to the first column of the next row
                            // and from the bottom row to the top.
                            if (bClockwise) {//true면 시계방향 false면 반시계
                                             //아랫 열로
                                iSelectCookieIdx--;
                                if (iSelectCookieIdx < m_iStartTile1) {
                                    iSelectCookieIdx = (m_iStartTile1 + 9) - 1;
                                    iMinCookieIdx--;
                                    if ((iMinCookieIdx) < m_iStartTile2) {
                                        iMinCookieIdx = (m_iStartTile2 + 9) - 1;
                                    }
                                }
                            } else {
                                //아래로
                                iSelectCookieIdx++;
                                if (iSelectCookieIdx >= (m_iStartTile1 + 9)) {
                                    iSelectCookieIdx = m_iStartTile1;
                                    iMinCookieIdx++;
                                    if (iMinCookieIdx >= (m_iStartTile2 + 9)) {
                                        iMinCookieIdx = m_iStartTile2;
                                    }
                                }
                            }
                        }
                    }
                    // A complete attempt is accepted at once when the stage-0 check returned true.
                    // Otherwise it is kept only if the hint scan over types 1 to 9 leaves a hint
                    // special type other than eNORMAL. If no attempt is accepted within 100 tries,
                    // the last attempt's marks are the ones committed.
                    if (bLoopEnd == false) {
                        if (m_bCheckShuffling == true) {
                            break;
                        }
                        for (int i = 1; i <= 9; i++) {
                            BM_CheckCookieHint(i);
                        }
                        if (m_sCookieHint.iCookieHintSpecialType != (int)BM_eCookieSpecial.eNORMAL) {
                            break;
                        }
                    }
                } //for(iLoopCnt = 0;iLoopCnt < 100;iLoopCnt++)
                // 쿠키 색상 변경 전, 변경된 색상만 가진 멤버 변수를 쿠키 색상을 가진 내용으로 바꿔주는 작업.
                for (int i = m_iStartTile2; i < m_iStartTile2 + 9; i++) {
                    for (int j = m_iStartTile1; j < m_iStartTile1 + 9; j++) {
                        if (m_abChkShuffling[i - m_iStartTile2, j - m_iStartTile1] == true) {
                            m_acCookie[i, j].SetSpriteRendererValue();			//쿠기 
                            m_acCookie[i, j].sprrdrCookie.sprite = m_asprCookies[(int)(m_acCookie[i, j].eMyKind) - 1];
                            m_acCookie[i, j].eMyShuffleKind = m_acCookie[i, j].eMyKind;
                        }
                    }
                }
                float goalX;
                float goalY;
                for (int i = m_iStartTile2; i < m_iStartTile2 + 9; i++) {
                    for (int j = m_iStartTile1; j < m_iStartTile1 + 9; j++) {
                        if (m_abChkShuffling[i - m_iStartTile2, j - m_iStartTile1] == true) {
                            // The home position is column times TILE_SIZE and minus row times
                            // TILE_SIZE, so row 5, column 3 gives (3 × TILE_SIZE, -5 × TILE_SIZE).
                            // This is the same grid formula the gather point uses.
                            goalX = j * TILE_SIZE;
                            goalY = -i * TILE_SIZE;
                            StartCoroutine(m_acCookie[i, j].BM_ShowtimeMoveCookie(2, i, j, goalX, goalY));
                        }
                    }
                }
                // The banner shrinks away while cookies fly home, and stage 2 first runs 0.5 s
                // later.
                iShowtimeCnt = 2;					//reset는 0으로가고
                MonoSingleton<BM_cUI_Ingame>.Instance.BM_EventTextureScale(new Vector3(1.0f, 1.0f, 1.0f), new Vector3(0.0f, 0.0f, 0.0f), SKILL_EF_BG_BLACK_TIME);
                Invoke("Process_Shuffling", 0.5f);
                break;
            case 2:
                // bMoving is the local declared in stage 1. A switch body is a single scope, and
                // the variable is assigned here before use.
                bMoving = false;
                for (int j = m_iStartTile2; j < m_iStartTile2 + 9; j++) {
                    for (int i = m_iStartTile1; i < m_iStartTile1 + 9; i++) {
                        if (m_acCookie[j, i] != null && m_acCookie[j, i].bMoving) {
                            bMoving = true;
                            break;
                        }
                    }
                    if (bMoving) {
                        break;
                    }
                }
                if (bMoving) {
                    Invoke("Process_Shuffling", 0.1f);
                    break;
                }
                // This restores the COOKIE_SORTINGORDER_S draw order that stage 0 lowered to 0.
                for (int j = m_iStartTile2; j < m_iStartTile2 + 9; j++) {
                    for (int i = m_iStartTile1; i < m_iStartTile1 + 9; i++) {
                        if (m_acCookie[j, i] != null && BM_IsMovingCookieTile(j, i)) {
                            iSpecialType = GetCookieSpecialType(m_acCookie[j, i].eMyKind);
                            if (iSpecialType == (int)BM_eCookieSpecial.eNORMAL) {
                                m_acCookie[j, i].SetSpriteRendererValue();
                                m_acCookie[j, i].sprrdrCookie.sortingOrder = COOKIE_SORTINGORDER_S;
                            }
                        }
                    }
                }
                // Resets the hint counter, clears the banner and ends the showtime. Outside PVP
                // (m_iPVPStage 0) the board is checked once more, and that check may open the
                // surrender message box.
                iCheckHintCnt = 0;
                MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetEventTexture(null, null);
                BM_SetShowtime((int)eSHOWTIME.NONE, false);
                if (m_iPVPStage == 0) {
                    BM_CheckNoMatchingCookie(0);
                }
                break;
        } // switch(iShowtimeCnt) 

    }

    bool BM_CheckNoMatchingCookie(int iType) {
        // Returns false at once in the tutorial. Otherwise it counts, for each colour listed in
        // m_aiCookieKindData, the cookies on movable tiles in the window. If no colour reaches
        // three, the result is true. If one does, every line of three through each movable cell
        // goes to BM_ShufflingCheckPos, and the result is true only when none of them returns
        // true. With iType 1 the result is returned as is.
        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial) {
            return false;
        }

        BM_eCookieColor t_eCookieColor;
        // Entries 0 to m_iCookieColorCnt are read, one more than the count. Each counter is
        // cleared even when its entry is 0 and nothing is counted for it.
        for (int i = 0; i < (m_iCookieColorCnt + 1); i++) { // CC변수의 기본 개수는 4개(M, L, S, 랑하스)
            m_aiShufflingCookieKindCnt[i] = 0;    // 4개를 적어준 것.
            if (m_aiCookieKindData[i] > 0) {
                for (int j = m_iStartTile2; j < m_iStartTile2 + 9; j++) {
                    for (int k = m_iStartTile1; k < m_iStartTile1 + 9; k++) {
                        if (m_acCookie[j, k] != null && BM_IsMovingCookieTile(j, k)) {
                            t_eCookieColor = GetCookieColor(m_acCookie[j, k].eMyKind);
                            // An entry stores colour plus one, so an entry of 3 counts cookies
                            // whose colour index is 2.
                            if ((int)(t_eCookieColor) == (m_aiCookieKindData[i] - 1)) {
                                m_aiShufflingCookieKindCnt[i]++;
                            }
                        }
                    }
                }
            }
        }
        bool bShufflePossible = true;
        for (int i = 0; i < (m_iCookieColorCnt + 1); i++) {
            if (m_aiShufflingCookieKindCnt[i] >= 3) {
                bShufflePossible = false;
                break;
            }
        }
        if (!bShufflePossible) {
            bShufflePossible = true;
            // There are six windows through cell (j, k): three horizontal ones with the cell at
            // the right end, the middle and the left end, and three vertical ones with it at the
            // bottom, the middle and the top. Windows reaching outside the grid are rejected
            // inside BM_ShufflingCheckPos.
            for (int j = m_iStartTile2; j < (m_iStartTile2 + 9); j++) {
                for (int k = m_iStartTile1; k < (m_iStartTile1 + 9); k++) {
                    if (m_acCookie[j, k] != null && BM_IsMovingCookieTile(j, k)) {
                        if (BM_ShufflingCheckPos(j, k - 2, j, k - 1, j, k)) {
                            bShufflePossible = false;
                            // This break leaves only the inner loop; the check after the inner
                            // loop leaves the outer one.
                            break;
                        } else if (BM_ShufflingCheckPos(j, k - 1, j, k, j, k + 1)) {
                            bShufflePossible = false;
                            break;
                        } else if (BM_ShufflingCheckPos(j, k, j, k + 1, j, k + 2)) {
                            bShufflePossible = false;
                            break;
                        } else if (BM_ShufflingCheckPos(j - 2, k, j - 1, k, j, k)) {
                            bShufflePossible = false;
                            break;
                        } else if (BM_ShufflingCheckPos(j - 1, k, j, k, j + 1, k)) {
                            bShufflePossible = false;
                            break;
                        } else if (BM_ShufflingCheckPos(j, k, j + 1, k, j + 2, k)) {
                            bShufflePossible = false;
                            break;
                        }
                    }
                }
                if (!bShufflePossible) {
                    break;
                }
            }
        }

        if (iType == 1) {
            if (bShufflePossible) {
                return true;
            } else {
                return false;
            }
        } else {
            // With any type other than 1, a true result clears bPlayGame and opens an OK box whose
            // callback starts the surrender tween. The method returns true on this path either
            // way.
            if (bShufflePossible) {
                bPlayGame = false;
                BM_cAppController.Instance.OpenMsgBox((int)(TidalTableManager.eTID.STRING__182), (int)(TidalTableManager.eTID.STRING__170), null, BM_eMsgboxType.eMSG_OK, null,
                                                      delegate {
                    StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.TweenMissionInfoSurrenderGame(true));
                });
            }
        }
        return true;
    }

    // BM_CheckNoMatchingCookie에 들어가는 if문.
    bool BM_ShufflingCheckPos(int iChkY1, int iChkX1, int iChkY2, int iChkX2, int iChkY3, int iChkX3) {
        // Takes three cells as (row, column) pairs. It returns false if any of them lies outside
        // the window, is a block tile, is not a batch tile or holds no cookie. Otherwise it
        // returns true as soon as one of eight neighbouring cells is inside the window, is not a
        // block tile, is a batch tile and holds a cookie on a movable tile.
        if (iChkX1 < m_iStartTile1 || iChkX1 >= (m_iStartTile1 + 9)) {
            return false;
        }
        if (iChkY1 < m_iStartTile2 || iChkY1 >= (m_iStartTile2 + 9)) {
            return false;
        }
        if (iChkX2 < m_iStartTile1 || iChkX2 >= (m_iStartTile1 + 9)) {
            return false;
        }
        if (iChkY2 < m_iStartTile2 || iChkY2 >= (m_iStartTile2 + 9)) {
            return false;
        }
        if (iChkX3 < m_iStartTile1 || iChkX3 >= (m_iStartTile1 + 9)) {
            return false;
        }
        if (iChkY3 < m_iStartTile2 || iChkY3 >= (m_iStartTile2 + 9)) {
            return false;
        }
        if (BM_IsBlockTile(iChkY1, iChkX1) == false && BM_IsBatchCookieTile(iChkY1, iChkX1) == true && m_acCookie[iChkY1, iChkX1] != null) {
            if (BM_IsBlockTile(iChkY2, iChkX2) == false && BM_IsBatchCookieTile(iChkY2, iChkX2) == true && m_acCookie[iChkY2, iChkX2] != null) {
                if (BM_IsBlockTile(iChkY3, iChkX3) == false && BM_IsBatchCookieTile(iChkY3, iChkX3) == true && m_acCookie[iChkY3, iChkX3] != null) {
                    int t_iChkX;
                    int t_iChkY;
                    // The eight offsets are laid out for a horizontal triple: left of the first
                    // cell, above and below each cell, and right of the third. For columns 3 to 5
                    // of row 4 they are (4,2), (3,3), (5,3), (3,4), (5,4), (3,5), (5,5) and (4,6).
                    // Vertical triples get the same fixed offsets.
                    for (int i = 0; i < 8; i++) {
                        switch (i) {
                            case 0:
                                t_iChkY = iChkY1;
                                t_iChkX = iChkX1 - 1;
                                break;
                            case 1:
                                t_iChkY = iChkY1 - 1;
                                t_iChkX = iChkX1;
                                break;
                            case 2:
                                t_iChkY = iChkY1 + 1;
                                t_iChkX = iChkX1;
                                break;
                            case 3:
                                t_iChkY = iChkY2 - 1;
                                t_iChkX = iChkX2;
                                break;
                            case 4:
                                t_iChkY = iChkY2 + 1;
                                t_iChkX = iChkX2;
                                break;
                            case 5:
                                t_iChkY = iChkY3 - 1;
                                t_iChkX = iChkX3;
                                break;
                            case 6:
                                t_iChkY = iChkY3 + 1;
                                t_iChkX = iChkX3;
                                break;
                            case 7:
                                t_iChkY = iChkY3;
                                t_iChkX = iChkX3 + 1;
                                break;
                            default:
                                t_iChkY = 0;
                                t_iChkX = 0;
                                break;
                        }
                        // Neighbours outside the window are skipped; they do not make the whole
                        // check fail.
                        if (t_iChkX < m_iStartTile1 || t_iChkX >= (m_iStartTile1 + 9)) {
                            continue;
                        }
                        if (t_iChkY < m_iStartTile2 || t_iChkY >= (m_iStartTile2 + 9)) {
                            continue;
                        }
                        if (BM_IsBlockTile(t_iChkY, t_iChkX) == false && BM_IsBatchCookieTile(t_iChkY, t_iChkX) == true) {
                            if (m_acCookie[t_iChkY, t_iChkX] != null && BM_IsMovingCookieTile(t_iChkY, t_iChkX)) {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }


    /////////////////////////////////////////////////////////////////
    /////////////////////  Game End Action.. /////////////////////////
    /////////////////////////////////////////////////////////////////

    void Invoke_WaitGameEnd1() {
        // Outside the tutorial, this plays the mission-success tween, clears the cookie hint and
        // sets iCheckHintCnt to -1.
        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial) {
            return;
        }

        StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.TweenMissionSuccess());
        Init_CookieHint();
        iCheckHintCnt = -1;
    }

    /// <summary>
    /// Starts the REMOVE_ALL_SPECIAL_CYCLE showtime with bPlayGame set and both end-of-game
    /// auto-matching counters at zero.
    /// </summary>
    public void Invoke_WaitGameEnd2() {
        BM_SetShowtime((int)eSHOWTIME.REMOVE_ALL_SPECIAL_CYCLE, true);
        bPlayGame = true;
        m_iGameEndAutoMatchingCnt = 0;
        m_iGameEndAutoMatchingCookieKindCnt = 0;
    }


    /// <summary>
    /// Plays the result tween, ends any showtime and clears bPlayGame.
    /// </summary>
    public void Invoke_WaitGameEnd3() {
        MonoSingleton<BM_cUI_Ingame>.Instance.TweenMissionSucResult();
        BM_SetShowtime((int)eSHOWTIME.NONE, false);
        bPlayGame = false;
    }
}

/*
 * Runs one party character's special skill from start to gauge refresh as a single coroutine,
 * handing control back to Unity while the effects play. It first handles the deferred help request
 * and the early exits, then prepares how the caster is drawn, clears the shared m_bCheckFlag grid
 * and branches on the deck id divided by five. Most branches pick cells inside the 9×9 window at
 * m_iStartTile1 and m_iStartTile2, mark each pick in m_bCheckFlag, and bound each search with
 * m_iRunCnt, m_bRunCntCheck and BM_CheckWhileCnt. They then launch BM_CoStartCharEf effects whose
 * start times come from fSumTime and fTimeGap. The gameplay result is applied elsewhere: each
 * branch gives BM_CoProcessCharSkill a delay so resolution lands after its visuals, types 2, 3 and
 * 4 schedule it twice in two modes, and BM_SetCharGageValue runs last on every path that gets past
 * the help and negative-index checks.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// ゲーム根幹のコンポーネント
/// IngameScene等、Gameのスタートはこのファイルから始まる
/// </summary>
public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
    /// <summary>
    /// Coroutine that runs one party character's special skill. It removes the waiting markers,
    /// darkens the scene, picks targets on the 9×9 board window that starts at (m_iStartTile1,
    /// m_iStartTile2), launches the matching effects with staggered start times, schedules
    /// BM_CoProcessCharSkill to resolve the skill, and finally updates the skill gauge. The branch
    /// is chosen by aiCharDeck / 5, so deck ids 0–4 share type 0, 5–9 share type 1, and so on.
    /// </summary>
    private IEnumerator BM_coStartCharSkill(int iCharIdx)
    {
        //そもそも、Index以上Decに入っていない奴は、、
        if (iCharIdx < 0)
        {
            // A negative index means no character occupies this slot, so nothing is drawn or
            // resolved and the gauge is left alone.
            yield break;
        }

        // Base delay in seconds that most branches add to their schedule so the board effects
        // start after the character's intro effects. Types 17 and 24 also wait this long before
        // they scan the board.
        float FCHAR_DELAY = 1;

        // Facing sign, +1 or -1, used to mirror the character's eye and skill anchor offsets. It
        // stays 0 when the skill cannot be used, so those offsets then collapse onto the
        // character's position.
        int iPlusMinus = 0;
        // Effect id chosen per type in the shared colour-changing branch, types 5 and 7–11.
        int iEffNum = 0;

        //次のターンスキル、助けて！の場合は（普通だったら通らない・・・）
        if (asIngameChar[iCharIdx].bAfterBossStartSkill)
        {
            // While m_fConceptTime is positive this request is dropped and bAfterBossStartSkill
            // stays set, so a later call can still play the help effect.
            if (m_fConceptTime > 0f)
            {
                // Returning here leaves goDontMoveObj, the ready markers and the gauge exactly as
                // they were, since all of those are handled further down. The caster's texture
                // depth, parent and the dark overlay are also untouched, so nothing needs
                // restoring when this request is dropped.
                yield break;
            }

            // The marker may already be absent, so the destroy is guarded. When it is present, it
            // is removed even though no skill resolves on this path.
            if (asIngameChar[iCharIdx].goDontMoveObj != null)
            {
                // The blocking marker is removed before the help effect plays so the two are never
                // shown together.
                Destroy(asIngameChar[iCharIdx].goDontMoveObj);
            }

            // The help effect is centred on the character: its x position, and its y raised by
            // v2CharCenter.y.
            float fTarX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x;
            // Only the y component of v2CharCenter is applied. The x is the raw character x with
            // no facing mirror, because iPlusMinus is not computed on this path. For example, a
            // character at (120, -40) with v2CharCenter.y 60 gets its help effect at (120, 20).
            float fTarY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].v2CharCenter.y;

            // Only the help effect plays here. The flag is cleared and the method returns, so no
            // skill resolves and the gauge is not updated on this path.
            StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_HELP, iCharIdx, 0, -1, -1, fTarX, fTarY, 0, 0, 0, 1.5f, 0));

            // Cleared so that the next call runs the normal skill path.
            asIngameChar[iCharIdx].bAfterBossStartSkill = false;

            yield break;
        }

        //そうじゃなければ、WaitingSkillオブジェクトを削除して、、
        if (asIngameChar[iCharIdx].goSkillReady2 != null)
        {
            // The ready and full-gauge markers are removed whether or not the skill can fire,
            // because a used gauge no longer shows them.
            Destroy(asIngameChar[iCharIdx].goSkillReady2);
        }

        // The two markers are checked independently, so a character may carry either, both or
        // neither when the skill starts.
        if (asIngameChar[iCharIdx].goFullGage != null)
        {
            Destroy(asIngameChar[iCharIdx].goFullGage);
        }

        // Number of valid targets or uses the skill has, or another positive value. Zero means the
        // skill cannot act. Many branches then still call BM_CoProcessCharSkill with no delay, and
        // branches that scan for targets stop early when this count runs out.
        int iCanUseSkill = BM_CanUseCharSkill(iCharIdx);
        // Start point of the current effect. It is reused across steps and branches, and each step
        // sets it before use.
        float fDrawX;
        // Neither coordinate starts with a value, so C#'s definite-assignment rule makes each
        // branch assign a coordinate before reading it. Branches that need only one axis, such as
        // the row and column blasts, pass a literal 0 for the other.
        float fDrawY;

        //まずCharacterスキルであれば、つまり、使えるものであるならば、、
        if (iCanUseSkill > 0)
        {
            // Raises the character's texture depth so it draws above the dark overlay switched on
            // below.
            asIngameChar[iCharIdx].goCharacter.transform.FindChild("AnimObject").GetComponent<UITexture>().depth = 100;

            // Type 46 alone saves the current flip in iCharTempValue and forces a horizontal flip.
            // Because the facing sign is read only after this, that character always fires its
            // effects as if it faced left.
            if (asIngameChar[iCharIdx].aiCharDeck / 5 == 46)
            {
                // The old flip is cast to int because iCharTempValue is an int field. This
                // assignment is the only place in this method that keeps the facing the character
                // had before the skill, and reading it back needs a cast to UIBasicSprite.Flip.
                asIngameChar[iCharIdx].iCharTempValue = (int)asIngameChar[iCharIdx].goCharacter.transform.FindChild("AnimObject").GetComponent<UITexture>().flip;
                // The forced flip changes how the character itself is drawn during the skill, not
                // only the offsets of its effects, and nothing later in this method sets it back.
                asIngameChar[iCharIdx].goCharacter.transform.FindChild("AnimObject").GetComponent<UITexture>().flip = UIBasicSprite.Flip.Horizontally;
            }

            // The character is moved under the idle panel for the duration of the skill. Its
            // localPosition is read afterwards and so is measured in that parent's space.
            asIngameChar[iCharIdx].goCharacter.transform.parent = m_cIdlePanel.transform;

            // The intro effect's x is the character's own x with no facing offset, so it is
            // centred on the character whichever way it faces.
            fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x;
            // The intro effect is centred halfway up the character's scaled height. For example,
            // localScale.y 1 and iCharHeight 200 give a y 100 units above the character's
            // position.
            fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].goCharacter.transform.localScale.y * asIngameChar[iCharIdx].sCharStat.iCharHeight / 2f;
            // CHAR_00 gets a start time of 0, so it plays the moment the skill begins. Every board
            // effect starts at FCHAR_DELAY or later, so this one always comes first.
            StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_00, iCharIdx, 0, 0, 0, fDrawX, fDrawY, 0, 0, 0, 0, 0));

            // あとで使うのでスキル発動キャラクターの左右方向（Unity上左が-1で右が1）をローカルに格納する
            if ((int)asIngameChar[iCharIdx].goCharacter.transform.FindChild("AnimObject").GetComponent<UITexture>().flip == 0)
            {
                // A flip value of 0 is the unflipped state, so an unflipped character uses +1 and
                // its mirrored offsets extend to the right.
                iPlusMinus = 1;
            }
            else
            {
                // Any non-zero flip value lands here, not only a horizontal flip, so a vertically
                // flipped character also mirrors its offsets to the left.
                iPlusMinus = -1;
            }

            // スキルの光の発射口は目の位置から
            fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x + iPlusMinus * asIngameChar[iCharIdx].v2CharEye.x;
            // Only the x offset is mirrored, and the eye's y offset is added unchanged. For
            // example, v2CharEye (30, 50) on a character at (0, 0) that faces left puts the
            // emitter at (-30, 50).
            fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].v2CharEye.y;
            // CHAR_01 also starts with delay 0, so it overlaps the intro effect instead of
            // following it.
            StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_01, iCharIdx, 0, 0, 0, fDrawX, fDrawY, 0, 0, 0, 0, 0));

            // 背景暗転エフェクトを入れてない場合はここで入れる
            if (!m_goBgBlack.activeInHierarchy)
            {
                // The overlay is only faded in when it is not already active. This avoids
                // restarting the fade when skills chain.
                m_goBgBlack.SetActive(true);
                // It fades from 0 to 0.8 alpha over SKILL_EF_BG_BLACK_TIME.
                m_goBgBlack.GetComponent<TweenAlpha>().duration = SKILL_EF_BG_BLACK_TIME;
                // The from value is reset to 0 on each fade-in, so a tween left at its end value
                // starts again from full transparency and not from 0.8.
                m_goBgBlack.GetComponent<TweenAlpha>().from = 0;
                // The target alpha is 0.8, not 1, so the overlay never becomes fully opaque and
                // the board stays faintly visible beneath it.
                m_goBgBlack.GetComponent<TweenAlpha>().to = 0.8f;
                m_goBgBlack.GetComponent<TweenAlpha>().PlayForward();
            }
            // BM_InvCharSkillBgBlack is scheduled after the fade time each time a skill starts,
            // even when the overlay was already active.
            Invoke("BM_InvCharSkillBgBlack", SKILL_EF_BG_BLACK_TIME);

            // The skill speech bubble is created on the animation child, which is child 0. It
            // relies on that child carrying BM_cAnimCharacter.
            asIngameChar[iCharIdx].goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().CreateSkillDialog(1.0f);

            // キャラスキル間の為に一旦すべてのキャラにくろ～く掛ける処理
            if (m_iMissionKind != 0)
            {
                // Only mission modes other than 0 dim the other party members. There are three
                // slots, and empty slots (aiCharDeck <= -1) and the caster are skipped. The grey
                // level reuses fRainBowStartWaitTime as the RGB value.
                for (int i = 0; i < 3; i++)
                {
                    // Any negative deck id counts as an empty slot, while deck id 0 counts as
                    // occupied. Only the first three entries of asIngameChar are visited here.
                    if ((asIngameChar[i].aiCharDeck > -1) && (i != iCharIdx))
                    {
                        // Only the RGB channels change, and alpha is fixed at 1, so the other
                        // characters are darkened but stay fully opaque. For example,
                        // fRainBowStartWaitTime 0.4 gives Color(0.4, 0.4, 0.4, 1). This method
                        // does not restore their original colour.
                        asIngameChar[i].goCharacter.transform.FindChild("AnimObject").GetComponent<UITexture>().color = new Color(fRainBowStartWaitTime, fRainBowStartWaitTime, fRainBowStartWaitTime, 1);
                    }
                }
            }
        }

        //封印消し用
        for (int i = 0; i < 9; i++)
        {
            // The reset runs on every call that reaches this point, before the type branch and
            // even when the skill cannot act, so marks left by an earlier activation never hide
            // targets from this one.
            for (int j = 0; j < 9; j++)
            {
                // Indices are window-relative: grid [i, j] stands for board row m_iStartTile2 + i
                // and column m_iStartTile1 + j, which is why every later access subtracts the
                // window origin.
                m_bCheckFlag[i, j] = false;
            }
        }

        // The skill sound plays even when the skill cannot act.
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(BM_cAppController.eSOUNDEFFECT.CHAR_SKILL);

        // Five deck ids map to one skill type. For example, deck id 233 gives 233 / 5 = 46.
        int iType = asIngameChar[iCharIdx].aiCharDeck / 5;

        // C# integer division truncates toward zero, so negative deck ids from -4 to -1 also give
        // type 0. Types with no case label, such as 15, 19, 23, 25, 28 to 45 and anything above
        // 46, go to the default branch.
        switch (iType)
        {
            //0 : miki
            case 0:
            {
                // With no usable targets the skill still resolves at once, so the gauge and turn
                // flow move on without effects.
                if (iCanUseSkill == 0)
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, iType, 0));
                else
                {
                    // This is set only on the path that acts. When no target exists, this branch
                    // never raises the flag and only the immediate resolve runs.
                    BM_SetCharSkill(iCharIdx, true);

                    // iSkillValue_1 caps the number of targets. The loop also stops early when
                    // iCanUseSkill reaches 0.
                    int iSkillValue = asIngameChar[iCharIdx].sCharStat.iSkillValue_1;
                    // There is no 0.1 s lead in this type, so the first hit starts exactly at
                    // FCHAR_DELAY, 1 s, while most other target types start at 1.1 s.
                    float fSumTime = 0 + FCHAR_DELAY;
                    float fTimeGap = 0.05f;

                    // iCheckCnt counts placed hits, not search attempts, so a long search never
                    // widens the stagger. It feeds both each hit's start time and the final
                    // resolve delay.
                    int iCheckCnt = 0;

                    for (int i = 0; i < iSkillValue; ++i)
                    {
                        // iCanUseSkill caps the hits at what BM_CanUseCharSkill reported, even
                        // when iSkillValue_1 is larger. For example, iSkillValue_1 5 with 2
                        // available targets gives two hits and then leaves the loop on the third
                        // pass.
                        if (iCanUseSkill <= 0)
                            break;


                        // Each target search starts from a random tile in the window.
                        int iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                        // The int overload of Random.Range excludes its upper bound, so each
                        // coordinate is one of the nine window indices, from the start tile to
                        // start + 8.
                        int iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);

                        // m_iRunCnt and m_bRunCntCheck are reset per search. The branch on
                        // BM_CheckWhileCnt switches the walk between a fresh random retry and a
                        // row-major step that wraps around the 9×9 window. A search loop ends only
                        // by break, so it needs a matching tile to exist or needs BM_CheckWhileCnt
                        // to change the walk.
                        m_iRunCnt = 0;
                        m_bRunCntCheck = true;

                        while (true)
                        {

                            // Subtracting the window origin turns a board index into a grid index
                            // from 0 to 8. That holds because both the random picks and the
                            // stepping stay inside the window.
                            if (!m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1])
                            {
                                // Targets are tiles whose i4B_123 is 1 to 3 and whose i6B_123 is
                                // 0.
                                if (m_asTile[iCheckY, iCheckX].i4B_123 >= 1 && m_asTile[iCheckY, iCheckX].i4B_123 <= 3)
                                {
                                    if (m_asTile[iCheckY, iCheckX].i6B_123 == 0)
                                    {
                                        // The effect starts at the caster's skill anchor, mirrored
                                        // by the facing sign. The value does not change inside the
                                        // loop, but it is recomputed for each hit.
                                        fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x + iPlusMinus * asIngameChar[iCharIdx].v2CharSkill1.x;
                                        fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].v2CharSkill1.y;
                                        // BM_PosCookie2Char turns a board index into a drawing
                                        // coordinate. With 0 first it converts the column to x,
                                        // and with 1 first it converts the row to y. The last
                                        // argument is 0 here.
                                        float fTarX = BM_PosCookie2Char(0, iCheckX, 0);
                                        float fTarY = BM_PosCookie2Char(1, iCheckY, 0);

                                        // Each hit starts fTimeGap (0.05 s) later than the
                                        // previous one. For example, the third hit starts at 1 +
                                        // 0.1 = 1.1 s after this call.
                                        StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_08_1,
                                                                                                        iCharIdx,
                                                                                                        (int)BM_cGameManager.eCEFFECTTYPE.CHAR_08_1,
                                                                                                        iCheckY, iCheckX,
                                                                                                        fDrawX, fDrawY,
                                                                                                        fTarX, fTarY,
                                                                                                        fSumTime + fTimeGap * iCheckCnt,
                                                                                                        10f,
                                                                                                        fTimeGap * iCheckCnt));

                                        // Marking the tile prevents a later pick in this same
                                        // activation from choosing it.
                                        m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;
                                        // Each hit spends one available target, so the check at
                                        // the top of the for loop stops further picks once the
                                        // count reaches zero.
                                        iCanUseSkill--;
                                        iCheckCnt++;
                                        // This break leaves only the inner search, and the for
                                        // loop then begins the next pick from a new random tile.
                                        break;
                                    }
                                }
                            }

                            // The walk mode is decided after each miss, so BM_CheckWhileCnt is
                            // reached only when the current tile did not qualify.
                            if (BM_CheckWhileCnt())
                            {
                                // Sequential step: move right, wrap to the next row at the window
                                // edge, and wrap from the last row back to the first.
                                iCheckX += 1;

                                if (iCheckX >= (m_iStartTile1 + 9))
                                {
                                    iCheckX = m_iStartTile1;
                                    iCheckY += 1;

                                    if (iCheckY >= (m_iStartTile2 + 9))
                                    {
                                        iCheckY = m_iStartTile2;
                                    }
                                }
                            }
                            else
                            {
                                // Retry from a fresh random tile.
                                iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                                iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);
                            }
                        }
                    }
                    // Resolution waits for the last staggered effect plus 1 s. For example, 4 hits
                    // give 1 + 1 + 0.05×4 = 2.2 s.
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, iType, (1f + fSumTime + fTimeGap * iCheckCnt)));
                }
            }
            break;

            // 武器、靴
            case 1:
            {
                // Weapon/shoes type: a single effect flies from the skill anchor to the UI element
                // ING_UI_20, carrying iSkillValue.
                BM_SetCharSkill(iCharIdx, true);

                // ターンを止める
                m_bConceptTimeStop = true;

                // There is no 0.1 s lead here. The effect starts at FCHAR_DELAY, 1 s, and the
                // resolve is scheduled 2 s after that, at 3 s.
                float fSumTime = 0 + FCHAR_DELAY;
                int iSkillValue = asIngameChar[iCharIdx].sCharStat.iSkillValue_1;
                // TransformUIObjectPosition gives the position of the UI element ING_UI_20, and
                // only its x and y are passed on as the effect's destination.
                Vector3 v3Temp = MonoSingleton<BM_cUI_Ingame>.Instance.TransformUIObjectPosition((int)UI_INGAME.ING_UI_20);

                // This type never reads iCanUseSkill, so it launches the effect and schedules
                // resolution whatever that count is.
                fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x + iPlusMinus * asIngameChar[iCharIdx].v2CharSkill1.x;
                fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].v2CharSkill1.y;

                // Character index 0 is passed instead of iCharIdx, and iSkillValue travels as the
                // effect's value argument. fSumTime is given both as the start time and as the
                // next timing argument. The resolve call after it passes mode 0, not the skill
                // type.
                StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_09,
                                                                                0, iSkillValue,
                                                                                -1, -1,
                                                                                fDrawX, fDrawY,
                                                                                v3Temp.x, v3Temp.y,
                                                                                fSumTime,
                                                                                fSumTime,
                                                                                0));

                // スキル発動
                StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, (2f + fSumTime)));
            }
            break;

            // Row blast type: picks up to iSkillValue distinct rows that contain a non-block tile
            // with a piece.
            case 2:
            {
                // The row type does not read iCanUseSkill. It always searches, and a pick that
                // finds no qualifying row launches nothing.
                BM_SetCharSkill(iCharIdx, true);

                int iSkillValue = asIngameChar[iCharIdx].sCharStat.iSkillValue_1;
                // fSumTime is 1.1 s. A first resolve in mode 0 is scheduled at that time, before
                // any row is chosen, and a second in mode 1 follows at 3.2 s, so this type calls
                // BM_CoProcessCharSkill twice.
                float fSumTime = 0.1f + FCHAR_DELAY;

                // ちょっとしたウェイトを持たせてからレインボウバースト
                StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, fSumTime));

                // This gap does not stagger the rows: every row effect starts at the same
                // fSumTime. The gap only lengthens each effect's next timing argument, to 1.1 +
                // 0.5 + 1 = 2.6.
                float fTimeGap = 0.5f;
                // At most one row is claimed per value of iSkillValue_1. A pick ends either with a
                // marked row or when BM_CheckWhileCnt ends the search.
                for (int i = 0; i < iSkillValue; ++i)
                {
                    // Random starting row. When the current row is used or empty, the search moves
                    // to the next row and wraps at the bottom.
                    int iCheckCnt = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);

                    // はなれた虹色ボムを確保するのに使う
                    bool bCheck = false;
                    // The search counters restart for each pick, so the attempt limit applies to
                    // one row search at a time, not to the whole skill.
                    m_iRunCnt = 0;
                    m_bRunCntCheck = true;

                    while (true)
                    {
                        // This search exits when BM_CheckWhileCnt returns true, so it ends even
                        // when no row qualifies, and then no effect is launched for that pick.
                        if (BM_CheckWhileCnt())
                            break;

                        // Used rows are tracked in column 0 of the shared check grid.
                        if (!m_bCheckFlag[iCheckCnt - m_iStartTile2, 0])
                        {
                            // Columns are scanned left to right, and the first non-block tile that
                            // holds a piece qualifies the whole row.
                            for (int iWidth = m_iStartTile1; iWidth < (m_iStartTile1 + 9); ++iWidth)
                            {
                                // The row flag is set only in the step that also exits this loop,
                                // so this repeated test stays true until then.
                                if (!m_bCheckFlag[iCheckCnt - m_iStartTile2, 0])
                                {
                                    if (!BM_IsBlockTile(iCheckCnt, iWidth))
                                    {
                                        // A null entry means the tile has no piece, so a row whose
                                        // open tiles are all empty never qualifies.
                                        if (m_acCookie[iCheckCnt, iWidth] != null)
                                        {
                                            bCheck = true;
                                            m_bCheckFlag[iCheckCnt - m_iStartTile2, 0] = true;
                                            // Only y is derived from the row, with 20 as the last
                                            // argument. The effect's x and its target are passed
                                            // as 0.
                                            fDrawY = BM_PosCookie2Char(1, iCheckCnt, 20);

                                            // Alternates the row effect between CHAR_05_1 and the
                                            // id before it on odd picks (i % 2). This relies on
                                            // the two ids being adjacent in the enum.
                                            StartCoroutine(BM_CoStartCharEf((int)(BM_cGameManager.eCEFFECTTYPE.CHAR_05_1 - (i % 2)),
                                                                                                            iCharIdx,
                                                                                                            0,
                                                                                                            0, iCheckCnt,
                                                                                                            0, fDrawY,
                                                                                                            0, 0,
                                                                                                            fSumTime,
                                                                                                            fSumTime + fTimeGap + 1,
                                                                                                            0));

                                            // The sound is delayed to line up with the effect
                                            // start plus fRainBowStartWaitTime.
                                            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(BM_cAppController.eSOUNDEFFECT.CHAR_SMALL_BOMB, fSumTime + fRainBowStartWaitTime);
                                            // This leaves the column scan. The two bCheck tests
                                            // below then leave the while loop and move on to the
                                            // next pick.
                                            break;
                                        }
                                    }
                                }

                                if (bCheck)
                                    break;
                            }
                            if (bCheck)
                                break;
                        }

                        // This is reached when the current row was already used or held no piece
                        // on an open tile, so the next row is tried.
                        iCheckCnt++;

                        if (iCheckCnt >= m_iStartTile2 + 9)
                        {
                            iCheckCnt = m_iStartTile2;
                        }
                    }
                }

                // Mode 1 resolves after 2×1.1 + 0.5 + 0.5 = 3.2 s.
                StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 1, ((2f * fSumTime) + fTimeGap + 0.5f)));
            }
            break;

            // Column blast type: the same as the row type, but it tracks used columns in row 0 of
            // the check grid and scans each column top to bottom.
            case 3:
            {
                // Like the row type, the column type ignores iCanUseSkill. It schedules a mode-0
                // resolve at 1.1 s before its column picks, then a mode-1 resolve at 3.2 s.
                BM_SetCharSkill(iCharIdx, true);

                int iSkillValue = asIngameChar[iCharIdx].sCharStat.iSkillValue_1;
                float fSumTime = 0.1f + FCHAR_DELAY;

                StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, fSumTime));

                float fTimeGap = 0.5f;
                for (int i = 0; i < iSkillValue; ++i)
                {
                    // The starting column is random. When that column is used or has no piece on
                    // an open tile, the search moves one column right and wraps at the window's
                    // right edge.
                    int iCheckCnt = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);

                    bool bCheck = false;
                    m_iRunCnt = 0;
                    m_bRunCntCheck = true;

                    while (true)
                    {
                        if (BM_CheckWhileCnt())
                            break;

                        // Unlike the row scan, there is no repeated flag test inside the row loop,
                        // since marking and exiting happen in the same step.
                        if (!m_bCheckFlag[0, iCheckCnt - m_iStartTile1])
                        {
                            // Rows are scanned down from the window's first row, and the first
                            // non-block tile with a piece qualifies the column.
                            for (int iHeight = m_iStartTile2; iHeight < (m_iStartTile2 + 9); ++iHeight)
                            {
                                if (!BM_IsBlockTile(iHeight, iCheckCnt))
                                {
                                    if (m_acCookie[iHeight, iCheckCnt] != null)
                                    {
                                        bCheck = true;
                                        m_bCheckFlag[0, iCheckCnt - m_iStartTile1] = true;
                                        // Only x is derived, from the column with a last argument
                                        // of 0. The y and the target are passed as 0.
                                        fDrawX = BM_PosCookie2Char(0, iCheckCnt, 0);

                                        // Alternates between CHAR_07_1 and the next enum id on odd
                                        // picks.
                                        StartCoroutine(BM_CoStartCharEf((int)(BM_cGameManager.eCEFFECTTYPE.CHAR_07_1 + (i % 2)),
                                                                                                        iCharIdx,
                                                                                                        0,
                                                                                                        0, iCheckCnt,
                                                                                                        fDrawX, 0,
                                                                                                        0, 0,
                                                                                                        fSumTime,
                                                                                                        fSumTime + fTimeGap + 1,
                                                                                                        0));

                                        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(BM_cAppController.eSOUNDEFFECT.CHAR_SMALL_BOMB, fSumTime + fRainBowStartWaitTime);
                                        break;
                                    }
                                }

                                if (bCheck)
                                    break;
                            }
                            if (bCheck)
                                break;
                        }

                        // This is reached when the column is used or has no piece on an open tile,
                        // so the next column is tried.
                        iCheckCnt++;

                        if (iCheckCnt >= m_iStartTile1 + 9)
                        {
                            iCheckCnt = m_iStartTile1;
                        }
                    }
                }

                // Mode 1 resolves after 2×1.1 + 0.5 + 0.5 = 3.2 s.
                StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 1, ((2f * fSumTime) + fTimeGap + 0.5f)));
            }
            break;

            // Single drop type: one effect falls onto the first non-block tile found. The check
            // grid is not used, since only one target is picked.
            case 4:
            {
                // This type ignores iCanUseSkill and places exactly one drop. A mode-0 resolve is
                // scheduled at 1.1 s, before the target is even chosen.
                BM_SetCharSkill(iCharIdx, true);

                int iSkillValue = asIngameChar[iCharIdx].sCharStat.iSkillValue_1;
                float fSumTime = 0.1f + FCHAR_DELAY;
                // The gap reuses fRainBowStartWaitTime both as the delay and as the timing
                // argument.
                float fTimeGap = fRainBowStartWaitTime;

                StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, fSumTime));

                int iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                int iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);

                m_iRunCnt = 0;
                m_bRunCntCheck = true;

                // Only the block test applies, so an empty tile or a tile picked earlier still
                // qualifies. This search reads neither m_acCookie nor the check grid.
                while (true)
                {
                    if (!BM_IsBlockTile(iCheckY, iCheckX))
                    {
                        // Starts 9 rows above the target in the same column, so the effect falls
                        // one full board height. The x value uses an offset of 37 at both ends.
                        fDrawX = BM_PosCookie2Char(0, iCheckX, 37);
                        // When the target is inside the window, iCheckY - 9 lies above it, and
                        // BM_PosCookie2Char receives that row index as it is. For example, target
                        // row m_iStartTile2 + 4 starts the drop from row m_iStartTile2 - 5.
                        fDrawY = BM_PosCookie2Char(1, iCheckY - 9, 0);
                        float fTarX = BM_PosCookie2Char(0, iCheckX, 37);
                        float fTarY = BM_PosCookie2Char(1, iCheckY, 0);

                        StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_30,
                                                                                        iCharIdx,
                                                                                        iSkillValue,
                                                                                        iCheckY, iCheckX,
                                                                                        fDrawX, fDrawY,
                                                                                        fTarX, fTarY,
                                                                                        fSumTime + fTimeGap,
                                                                                        10f,
                                                                                        fTimeGap));
                        break;
                    }

                    if (BM_CheckWhileCnt())
                    {
                        iCheckX += 1;

                        if (iCheckX >= (m_iStartTile1 + 9))
                        {
                            iCheckX = m_iStartTile1;
                            iCheckY += 1;

                            if (iCheckY >= (m_iStartTile2 + 9))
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

                // Subtracts SKILL_EF_BG_BLACK_TIME, so mode 1 can resolve sooner than in the other
                // single-target types.
                StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 1, ((2f * fSumTime) + fTimeGap - SKILL_EF_BG_BLACK_TIME)));
            }
            break;

            //日本、韓国、激辛、ちりちり, dino, スライム, 人参
            case 5:
            // Colour-change family: each type hits pieces whose colour index differs from iType -
            // 5. For example, type 7 skips colour 2. This relies on eCOOKIECOLOR order matching
            // these type numbers.
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            {
                if (iCanUseSkill == 0)
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, 0));
                else
                {
                    BM_SetCharSkill(iCharIdx, true);

                    int iSkillValue = asIngameChar[iCharIdx].sCharStat.iSkillValue_1;
                    // The first hit starts at 1.1 s, which is the 0.1 s lead plus FCHAR_DELAY, and
                    // each later hit adds 0.05 s.
                    float fSumTime = 0.1f + FCHAR_DELAY;
                    float fTimeGap = 0.05f;

                    int iCheckCnt = 0;

                    // Only the outer labels 5 and 7 to 11 reach this inner switch, so every value
                    // sets iEffNum, and its starting 0 is never used on this path.
                    switch (iType)
                    {
                        case 5:
                            // Types 5, 7, 8 and 9 pick character effect ids. Types 10 and 11 cast
                            // special-piece enum values to an effect type. In every case iEffNum +
                            // 1 is passed as the follow-up id.
                            iEffNum = (int)BM_cGameManager.eCEFFECTTYPE.CHAR_15;
                            break;
                        case 7:
                            iEffNum = (int)BM_cGameManager.eCEFFECTTYPE.CHAR_10;
                            break;
                        case 8:
                            iEffNum = (int)BM_cGameManager.eCEFFECTTYPE.CHAR_11;
                            break;
                        case 9:
                            iEffNum = (int)BM_cGameManager.eCEFFECTTYPE.CHAR_12;
                            break;
                        case 10:
                            iEffNum = (int)eSCOOKIE_TYPE.eSCOOKIE_CHGC_3X3;
                            break;
                        case 11:
                            iEffNum = (int)eSCOOKIE_TYPE.eSCOOKIE_3X3_3X3;
                            break;
                    }

                    for (int i = 0; i < iSkillValue; ++i)
                    {
                        if (iCanUseSkill <= 0)
                            break;


                        int iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                        int iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);

                        m_iRunCnt = 0;
                        m_bRunCntCheck = true;

                        while (true)
                        {
                            if (!m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1])
                            {
                                // Needs a piece on a tile with i6B_123 == 0 and a kind below
                                // STMYKING_NONE, which is the range GetCookieColor is given.
                                if (m_acCookie[iCheckY, iCheckX] != null && m_asTile[iCheckY, iCheckX].i6B_123 == 0 && (int)m_acCookie[iCheckY, iCheckX].eMyKind < (int)BM_eCookieKind.eRAINBOW)
                                {
                                    BM_eCookieColor eCookieColor = GetCookieColor(m_acCookie[iCheckY, iCheckX].eMyKind);

                                    // A piece that already has the skipped colour index takes the
                                    // miss path, just like a marked tile. For type 11 the skipped
                                    // index is 6.
                                    if ((int)eCookieColor != (iType - 5))
                                    {
                                        fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x + iPlusMinus * asIngameChar[iCharIdx].v2CharSkill1.x;
                                        fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].v2CharSkill1.y;
                                        float fTarX = BM_PosCookie2Char(0, iCheckX, 0);
                                        float fTarY = BM_PosCookie2Char(1, iCheckY, 0);

                                        // The chosen id is the effect type, and iEffNum + 1 is its
                                        // follow-up. The caster's index is passed here, while the
                                        // UI-target types pass 0.
                                        StartCoroutine(BM_CoStartCharEf(iEffNum,
                                                                                                        iCharIdx,
                                                                                                        iEffNum + 1,
                                                                                                        iCheckY, iCheckX,
                                                                                                        fDrawX, fDrawY,
                                                                                                        fTarX, fTarY,
                                                                                                        fSumTime + fTimeGap * iCheckCnt,
                                                                                                        10f,
                                                                                                        fTimeGap * iCheckCnt));

                                        m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;
                                        iCanUseSkill--;
                                        iCheckCnt++;
                                        break;
                                    }
                                }
                            }

                            if (BM_CheckWhileCnt())
                            {
                                iCheckX += 1;

                                if (iCheckX >= (m_iStartTile1 + 9))
                                {
                                    iCheckX = m_iStartTile1;
                                    iCheckY += 1;

                                    if (iCheckY >= (m_iStartTile2 + 9))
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
                    // Resolves after 1.8 s plus the stagger. For example, 3 hits give 1.8 + 1.1 +
                    // 0.15 = 3.05 s.
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, (1.8f + fSumTime + fTimeGap * iCheckCnt)));
                }
            }
            break;

            //オリーブ
            case 6:
            {
                // Targets tiles whose i4B_123 is 7 and whose i6B_123 is 0. Each hit starts a pair
                // of effects: one from the character to the tile and one back, with the endpoints
                // swapped.
                if (iCanUseSkill == 0)
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, 0));
                else
                {
                    BM_SetCharSkill(iCharIdx, true);

                    int iSkillValue = asIngameChar[iCharIdx].sCharStat.iSkillValue_1;
                    // The first pair of effects starts at 1.1 s. Both effects of a pair share one
                    // start time, and each later pair adds 0.05 s.
                    float fSumTime = 0.1f + FCHAR_DELAY;
                    float fTimeGap = 0.05f;

                    int iCheckCnt = 0;

                    for (int i = 0; i < iSkillValue; ++i)
                    {
                        if (iCanUseSkill <= 0)
                            break;


                        int iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                        int iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);

                        m_iRunCnt = 0;
                        m_bRunCntCheck = true;

                        while (true)
                        {
                            if (!m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1])
                            {
                                // Only tiles whose i4B_123 equals 7 are considered, and the same 7
                                // is passed to both effects as their value argument.
                                if (m_asTile[iCheckY, iCheckX].i4B_123 == 7)
                                {
                                    if (m_asTile[iCheckY, iCheckX].i6B_123 == 0)
                                    {
                                        fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x + iPlusMinus * asIngameChar[iCharIdx].v2CharSkill1.x;
                                        fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].v2CharSkill1.y;
                                        float fTarX = BM_PosCookie2Char(0, iCheckX, 0);
                                        float fTarY = BM_PosCookie2Char(1, iCheckY, 0);

                                        // The outgoing effect gets 1 as its next timing argument
                                        // and the return effect gets 2. Both use the same start
                                        // time, so the pair begins together, not one after the
                                        // other.
                                        StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_06_1,
                                                                                                        iCharIdx,
                                                                                                        7,
                                                                                                        iCheckY, iCheckX,
                                                                                                        fDrawX, fDrawY,
                                                                                                        fTarX, fTarY,
                                                                                                        fSumTime + fTimeGap * iCheckCnt,
                                                                                                        1,
                                                                                                        fTimeGap * iCheckCnt));

                                        StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_06_2,
                                                                                                        iCharIdx,
                                                                                                        7,
                                                                                                        iCheckY, iCheckX,
                                                                                                        fTarX, fTarY,
                                                                                                        fDrawX, fDrawY,
                                                                                                        fSumTime + fTimeGap * iCheckCnt,
                                                                                                        2,
                                                                                                        fTimeGap * iCheckCnt));

                                        m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;
                                        iCanUseSkill--;
                                        iCheckCnt++;
                                        break;
                                    }
                                }
                            }

                            if (BM_CheckWhileCnt())
                            {
                                iCheckX += 1;

                                if (iCheckX >= (m_iStartTile1 + 9))
                                {
                                    iCheckX = m_iStartTile1;
                                    iCheckY += 1;

                                    if (iCheckY >= (m_iStartTile2 + 9))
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
                    // Resolves after 0.5 s plus the stagger. The return effect uses timing
                    // argument 2.
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, (0.5f + fSumTime + fTimeGap * iCheckCnt)));
                }
            }
            break;

            //ロボ
            case 12:
            {
                // One effect placed directly on a random non-block tile not already marked, with
                // both its start and end on that tile.
                BM_SetCharSkill(iCharIdx, true);

                // With fTimeGap 0, the single effect starts at 1.1 s, and mode 1 resolves at 2×1.1
                // + 0 + 0.5 = 2.7 s.
                float fSumTime = 0.1f + FCHAR_DELAY;
                float fTimeGap = 0;

                // iSkillValue_1 is passed to the effect as its value, not used as a target count,
                // so this type picks exactly one tile.
                int iSkillValue = asIngameChar[iCharIdx].sCharStat.iSkillValue_1;

                int iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                int iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);

                m_iRunCnt = 0;
                m_bRunCntCheck = true;

                // This search ignores iCanUseSkill. It ends once it finds a tile that is neither
                // marked nor a block tile, whether or not a piece sits on it.
                while (true)
                {
                    if (!m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1])
                    {
                        if (!BM_IsBlockTile(iCheckY, iCheckX))
                        {
                            // Start and target are the same tile centre, so the effect appears on
                            // the tile without travelling.
                            fDrawX = BM_PosCookie2Char(0, iCheckX, 0);
                            fDrawY = BM_PosCookie2Char(1, iCheckY, 0);
                            float fTarX = BM_PosCookie2Char(0, iCheckX, 0);
                            float fTarY = BM_PosCookie2Char(1, iCheckY, 0);

                            StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_04,
                                                                                            iCharIdx,
                                                                                            iSkillValue,
                                                                                            iCheckY, iCheckX,
                                                                                            fDrawX, fDrawY,
                                                                                            fTarX, fTarY,
                                                                                            fSumTime + fTimeGap,
                                                                                            10f,
                                                                                            fTimeGap));


                            m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;

                            break;
                        }
                    }

                    if (BM_CheckWhileCnt())
                    {
                        iCheckX += 1;

                        if (iCheckX >= (m_iStartTile1 + 9))
                        {
                            iCheckX = m_iStartTile1;
                            iCheckY += 1;

                            if (iCheckY >= (m_iStartTile2 + 9))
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

                // Mode 1 resolves after 3.2 s.
                StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 1, ((2f * fSumTime) + fTimeGap + 0.5f)));
            }
            break;

            //カレー
            case 13:
            {
                // Same as the previous type, but the effect travels from the character's skill
                // anchor to the tile.
                BM_SetCharSkill(iCharIdx, true);

                // The timing matches the previous type: the effect starts at 1.1 s, and mode 1
                // resolves at 2×1.1 + 0 + 0.5 = 2.7 s.
                float fSumTime = 0.1f + FCHAR_DELAY;
                float fTimeGap = 0;

                int iSkillValue = asIngameChar[iCharIdx].sCharStat.iSkillValue_1;

                int iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                int iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);

                m_iRunCnt = 0;
                m_bRunCntCheck = true;

                while (true)
                {
                    if (!m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1])
                    {
                        if (!BM_IsBlockTile(iCheckY, iCheckX))
                        {
                            // The start is the caster's mirrored skill anchor and the target is
                            // the tile centre, so this effect flies across to the board.
                            fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x + iPlusMinus * asIngameChar[iCharIdx].v2CharSkill1.x;
                            fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].v2CharSkill1.y;
                            float fTarX = BM_PosCookie2Char(0, iCheckX, 0);
                            float fTarY = BM_PosCookie2Char(1, iCheckY, 0);

                            // iSkillValue_1 again travels as the effect value, and this type also
                            // places one effect whatever iCanUseSkill is.
                            StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_02,
                                                                                            iCharIdx,
                                                                                            iSkillValue,
                                                                                            iCheckY, iCheckX,
                                                                                            fDrawX, fDrawY,
                                                                                            fTarX, fTarY,
                                                                                            fSumTime + fTimeGap,
                                                                                            10f,
                                                                                            fTimeGap));


                            m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;

                            break;
                        }
                    }

                    if (BM_CheckWhileCnt())
                    {
                        iCheckX += 1;

                        if (iCheckX >= (m_iStartTile1 + 9))
                        {
                            iCheckX = m_iStartTile1;
                            iCheckY += 1;

                            if (iCheckY >= (m_iStartTile2 + 9))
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

                StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 1, ((2f * fSumTime) + fTimeGap + 0.5f)));
            }
            break;

            //ロリポップ
            case 14:
            {
                // Plays a thunder effect above the character, then sends a value effect to
                // ING_UI_10. The turn timer is stopped.
                BM_SetCharSkill(iCharIdx, true);
                // ターンを止める
                m_bConceptTimeStop = true;

                // The value effect starts at 1.1 s, and the resolve follows at 1.5 + 1.1 = 2.6 s.
                // This type does not read iCanUseSkill.
                float fSumTime = 0.1f + FCHAR_DELAY;

                fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x;
                // AdjustCookieCharUIPosGap(3) supplies the vertical offset above the character.
                fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + AdjustCookieCharUIPosGap(3);

                // The thunder effect gets start time 0, so it plays at once, well before the value
                // effect. The 3.5 is its next timing argument.
                StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_13,
                                                0, -1, -1, -1,
                                                fDrawX, fDrawY,
                                                0, 0,
                                                0,
                                                3.5f, 0));

                // The sound is played with no delay argument, so it lines up with the thunder
                // effect and not with the later value effect.
                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(BM_cAppController.eSOUNDEFFECT.CHAR_THUNDER);

                int iSkillValue = asIngameChar[iCharIdx].sCharStat.iSkillValue_1;
                // The destination is UI element ING_UI_10, while types 1 and 22 aim at ING_UI_20.
                Vector3 v3Temp = MonoSingleton<BM_cUI_Ingame>.Instance.TransformUIObjectPosition((int)UI_INGAME.ING_UI_10);

                fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x + iPlusMinus * asIngameChar[iCharIdx].v2CharSkill1.x;
                fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].v2CharSkill1.y;

                StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_14,
                                                0, iSkillValue,
                                                -1, -1,
                                                fDrawX, fDrawY,
                                                v3Temp.x, v3Temp.y,
                                                fSumTime,
                                                fSumTime,
                                                0));

                // スキル発動
                StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, (1.5f + fSumTime)));
            }
            break;

            // ビーンズ
            case 16:
            {
                // Targets tiles whose i6B_123 is 1 to 5, whatever their i4B_123 is.
                if (iCanUseSkill == 0)
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, 0));
                else
                {
                    BM_SetCharSkill(iCharIdx, true);

                    int iSkillValue = asIngameChar[iCharIdx].sCharStat.iSkillValue_1;
                    float fSumTime = 0.1f + FCHAR_DELAY;
                    float fTimeGap = 0.05f;

                    int iCheckCnt = 0;

                    for (int i = 0; i < iSkillValue; ++i)
                    {
                        if (iCanUseSkill <= 0)
                            break;


                        int iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                        int iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);

                        m_iRunCnt = 0;
                        m_bRunCntCheck = true;

                        while (true)
                        {
                            if (!m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1])
                            {
                                // The piece is not read either, so a tile qualifies on i6B_123
                                // alone, whether it is empty or holds a piece.
                                if (m_asTile[iCheckY, iCheckX].i6B_123 >= 1 && m_asTile[iCheckY, iCheckX].i6B_123 <= 5)
                                {
                                    fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x + iPlusMinus * asIngameChar[iCharIdx].v2CharSkill1.x;
                                    fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].v2CharSkill1.y;
                                    float fTarX = BM_PosCookie2Char(0, iCheckX, 0);
                                    float fTarY = BM_PosCookie2Char(1, iCheckY, 0);

                                    // The value argument is 0 here, while the colour types pass a
                                    // follow-up effect id.
                                    StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_17,
                                                                                                    iCharIdx,
                                                                                                    0,
                                                                                                    iCheckY, iCheckX,
                                                                                                    fDrawX, fDrawY,
                                                                                                    fTarX, fTarY,
                                                                                                    fSumTime + fTimeGap * iCheckCnt,
                                                                                                    10f,
                                                                                                    fTimeGap * iCheckCnt));

                                    m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;
                                    iCanUseSkill--;
                                    iCheckCnt++;
                                    break;
                                }
                            }

                            if (BM_CheckWhileCnt())
                            {
                                iCheckX += 1;

                                if (iCheckX >= (m_iStartTile1 + 9))
                                {
                                    iCheckX = m_iStartTile1;
                                    iCheckY += 1;

                                    if (iCheckY >= (m_iStartTile2 + 9))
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
                    // This resolves at 1 + 1.1 + 0.05 per hit. For example, three hits give 2.25
                    // s.
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, (1f + fSumTime + fTimeGap * iCheckCnt)));
                }
            }
            break;

            // アルティえもん
            case 17:
            {
                // Duck type: the coroutine itself waits FCHAR_DELAY here, so the gauge update at
                // the end is delayed as well.
                if (iCanUseSkill == 0)
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, 0));
                else
                {
                    BM_SetCharSkill(iCharIdx, true);

                    // The wait comes before the duck scan, so the duck list reflects the board as
                    // it stands one second after the skill began.
                    yield return new WaitForSeconds(FCHAR_DELAY);

                    int iSkillValue = asIngameChar[iCharIdx].sCharStat.iSkillValue_1;
                    // fSumTime still includes FCHAR_DELAY although the coroutine has already
                    // waited that long. The resolve scheduled below therefore lands 3.15 s after
                    // this point, 4.15 s after the skill began.
                    float fSumTime = 0.1f + FCHAR_DELAY;
                    float fTimeGap = 0.05f;

                    // Here iCheckCnt is an index into m_lCheckIdx, not a count of hits.
                    int iCheckCnt = 0;

                    // 存在するあひるを列挙する
                    m_lCheckIdx.Clear();

                    // All 100 entries of m_asDuckInfo are visited. Entries with bSave set or with
                    // a size of 0 or less are skipped.
                    for (int i = 0; i < 100; i++)
                    {
                        if (!m_asDuckInfo[i].bSave && m_asDuckInfo[i].iDuckSize > 0)
                        {
                            // bChk lets the first in-window cell end both nested loops, so each
                            // duck is added once no matter how many of its cells are in the
                            // window.
                            bool bChk = false;
                            for (int x = 0; x < m_asDuckInfo[i].iDuckSize; x++)
                            {
                                for (int y = 0; y < m_asDuckInfo[i].iDuckSize; y++)
                                {
                                    int iTarX = m_asDuckInfo[i].iDuckTileX + x;
                                    int iTarY = m_asDuckInfo[i].iDuckTileY + y;

                                    // A duck is listed when any one of its covered cells lies
                                    // inside the window, even if its top-left lies outside. For
                                    // example, a size-3 duck whose top-left is one column left of
                                    // the window is listed through its second column.
                                    if (iTarX >= m_iStartTile1 && iTarX < m_iStartTile1 + 9 && iTarY >= m_iStartTile2 && iTarY < m_iStartTile2 + 9)
                                    {
                                        m_lCheckIdx.Add(i);
                                        bChk = true;
                                        break;
                                    }
                                }
                                if (bChk)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    // At most iSkillValue_1 ducks are placed, and fewer when iCanUseSkill runs out
                    // first.
                    for (int i = 0; i < iSkillValue; ++i)
                    {
                        if (iCanUseSkill <= 0)
                            break;

                        // Random.Range with an int upper bound excludes that bound. An empty list
                        // would give index 0, and m_lCheckIdx[0] then throws.
                        iCheckCnt = UnityEngine.Random.Range(0, m_lCheckIdx.Count);
                        m_iRunCnt = 0;
                        m_bRunCntCheck = true;

                        while (true)
                        {
                            // A duck's first covered tile inside the window is its key in the
                            // check grid, so ducks whose top-left lies above or left of it still map in range.
                            int iCheckX = m_asDuckInfo[m_lCheckIdx[iCheckCnt]].iDuckTileX;
                            int iCheckY = m_asDuckInfo[m_lCheckIdx[iCheckCnt]].iDuckTileY;
                            // The limit check comes before the selection here, so the search can
                            // end without placing a duck.
                            if (BM_CheckWhileCnt())
                            {
                                break;
                            }

                            // Mathf.Max clamps the key to the window's top-left edge. For example,
                            // a duck at column m_iStartTile1 - 2 and row m_iStartTile2 + 3 is
                            // keyed at grid cell [3, 0], so two ducks that clamp to the same cell
                            // share one mark.
                            if (!m_bCheckFlag[Mathf.Max(iCheckY, m_iStartTile2) - m_iStartTile2, Mathf.Max(iCheckX, m_iStartTile1) - m_iStartTile1])
                            {
                                // AdjustCookieCharUIPosGap(4) and AdjustCookieCharUIPosGap(5) are
                                // passed as the last argument for x and y, so the duck image is
                                // placed relative to the top-left tile of its square.
                                fDrawX = BM_PosCookie2Char(0, iCheckX, AdjustCookieCharUIPosGap(4));
                                fDrawY = BM_PosCookie2Char(1, iCheckY, AdjustCookieCharUIPosGap(5));

                                int iIndex = 0;
                                // iDuckImgN 1–5 selects the duck image. Any other value leaves
                                // iIndex at 0.
                                switch (m_asDuckInfo[m_lCheckIdx[iCheckCnt]].iDuckImgN)
                                {
                                    case 1:
                                        iIndex = (int)BM_cGameManager.eINGAMEMISSIONOBJ.MISOBJ_DUCK_1;
                                        break;
                                    case 2:
                                        iIndex = (int)BM_cGameManager.eINGAMEMISSIONOBJ.MISOBJ_DUCK_2;
                                        break;
                                    case 3:
                                        iIndex = (int)BM_cGameManager.eINGAMEMISSIONOBJ.MISOBJ_DUCK_3;
                                        break;
                                    case 4:
                                        iIndex = (int)BM_cGameManager.eINGAMEMISSIONOBJ.MISOBJ_DUCK_4;
                                        break;
                                    case 5:
                                        iIndex = (int)BM_cGameManager.eINGAMEMISSIONOBJ.MISOBJ_DUCK_5;
                                        break;
                                }

                                Vector3 v3MovePos;
                                // TransformMissionObject receives the image index and
                                // m_iIngameMapNum and returns the object to show. A second call
                                // below creates the animated copy.
                                GameObject goDuck = MonoSingleton<BM_cUI_Ingame>.Instance.TransformMissionObject(out v3MovePos, iIndex, m_iIngameMapNum);
                                // iDuckSize is both the scale numerator and the side of the
                                // covered square in tiles.
                                int iTempValue = m_asDuckInfo[m_lCheckIdx[iCheckCnt]].iDuckSize;

                                // The scale is size / 6, so a size-6 duck is drawn at scale 1.
                                goDuck.transform.localScale = new Vector3((float)iTempValue / 6.0f, (float)iTempValue / 6.0f, 1.0f);
                                // fDrawX and fDrawY, taken from the duck's top-left tile, become
                                // the image's unshifted position.
                                goDuck.transform.localPosition = new Vector3(fDrawX, fDrawY, 0);
                                // The unshifted position is kept so that the size cases below
                                // offset from it and not from a value that was already shifted.
                                Vector3 v3Temp = goDuck.transform.localPosition;

                                // Shifts the image by 37 units per extra cell to the right and
                                // down. For example, size 3 gives +74, -74, which centres it over
                                // its square. Sizes 1 and sizes above 6 are not shifted.
                                switch (iTempValue)
                                {
                                    case 2:
                                        goDuck.transform.localPosition = new Vector3(v3Temp.x + 37.0f, v3Temp.y - 37.0f, v3Temp.z);
                                        break;
                                    case 3:
                                        goDuck.transform.localPosition = new Vector3(v3Temp.x + 74.0f, v3Temp.y - 74.0f, v3Temp.z);
                                        break;
                                    case 4:
                                        goDuck.transform.localPosition = new Vector3(v3Temp.x + 111.0f, v3Temp.y - 111.0f, v3Temp.z);
                                        break;
                                    case 5:
                                        goDuck.transform.localPosition = new Vector3(v3Temp.x + 148.0f, v3Temp.y - 148.0f, v3Temp.z);
                                        break;
                                    case 6:
                                        goDuck.transform.localPosition = new Vector3(v3Temp.x + 185.0f, v3Temp.y - 185.0f, v3Temp.z);
                                        break;
                                }
                                // Rotation is reset to none, which clears any rotation the object
                                // arrived with.
                                goDuck.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));


                                // One CHAR_19 effect is launched per covered cell. x is the row
                                // offset and y the column offset, and the duck's top-left is still
                                // passed as the tile.
                                for (int x = 0; x < iTempValue; x++)
                                {
                                    for (int y = 0; y < iTempValue; y++)
                                    {
                                        float fTarX = BM_PosCookie2Char(0, iCheckX + y, 0);
                                        float fTarY = BM_PosCookie2Char(1, iCheckY + x, 0);

                                        // The cell effects pass character index 0 and start time
                                        // 0, so they begin at once while the duck fades in. Every
                                        // cell receives the same tile indices.
                                        StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_19,
                                                                                                        0, 0,
                                                                                                        iCheckY, iCheckX,
                                                                                                        fTarX, fTarY,
                                                                                                        0, 0,
                                                                                                        0,
                                                                                                        9, 0));
                                    }
                                }

                                // A second copy is parented under the first, placed at its centre,
                                // and plays the Duck_2M_001 clip, while the parent fades in from
                                // transparent over 1 s.
                                GameObject temp1 = MonoSingleton<BM_cUI_Ingame>.Instance.TransformMissionObject(out v3MovePos, iIndex, m_iIngameMapNum);

                                // As a child at the local origin, temp1 follows goDuck's position
                                // and scale, so the animated copy sits exactly over the duck
                                // image.
                                temp1.transform.parent = goDuck.transform;
                                temp1.transform.localPosition = new Vector3(0, 0, 0);

                                // The clip is loaded by path from a Resources folder each time a
                                // duck is placed. An Animation component is then added at runtime
                                // to play it under its own name.
                                AnimationClip animClip = (AnimationClip)Resources.Load("AnimationClip/Duck_2M_001");
                                temp1.AddComponent<Animation>();
                                temp1.GetComponent<Animation>().AddClip(animClip, animClip.name);
                                temp1.GetComponent<Animation>().Play(animClip.name);

                                TweenColor twnColor = goDuck.AddComponent<TweenColor>();
                                twnColor.from = new Color(1.0f, 1.0f, 1.0f, 0);
                                twnColor.to = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                                twnColor.duration = 1.0f;
                                twnColor.PlayForward();

                                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(BM_cAppController.eSOUNDEFFECT.ALL_COUNTDOWN);

                                // BM_CoObjTweenColor runs on goDuck with 3.0, alongside the 1 s
                                // fade-in started just above.
                                StartCoroutine(BM_CoObjTweenColor(goDuck, 3.0f));

                                // The mark uses the same clamped key as the test, so this duck
                                // cannot be placed twice in one activation.
                                m_bCheckFlag[Mathf.Max(iCheckY, m_iStartTile2) - m_iStartTile2, Mathf.Max(iCheckX, m_iStartTile1) - m_iStartTile1] = true;

                                // Only a placed duck spends a use. A duck that is already marked
                                // just advances the list index below.
                                iCanUseSkill--;
                                break;
                            }

                            // When this duck is already marked, the next listed duck is tried,
                            // wrapping around the list.
                            iCheckCnt++;

                            if (iCheckCnt >= m_lCheckIdx.Count)
                            {
                                iCheckCnt = 0;
                            }
                        }
                    }
                    // Resolves after a fixed 2 + 1.1 + 0.05 = 3.15 s, whatever the number of
                    // ducks.
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, (2f + fSumTime + fTimeGap)));
                }
            }
            break;

            // スクラッチくん
            case 18:
            {
                if (iCanUseSkill == 0)
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, 0));
                else
                {
                    BM_SetCharSkill(iCharIdx, true);

                    int iSkillValue = asIngameChar[iCharIdx].sCharStat.iSkillValue_1;
                    float fSumTime = 0.1f + FCHAR_DELAY;
                    float fTimeGap = 0.05f;

                    int iCheckCnt = 0;

                    // The wind-up effect starts at the anchor computed here with start time 0, so
                    // it plays before the first hit at 1.1 s.
                    fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x + iPlusMinus * asIngameChar[iCharIdx].v2CharSkill1.x;
                    fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].v2CharSkill1.y;
                    // One wind-up effect plays at the skill anchor before any targets are picked.
                    StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_11_1, 0,
                                                    -1, -1, -1,
                                                    fDrawX, fDrawY,
                                                    0, 0,
                                                    0, 2.5f, 0));

                    for (int i = 0; i < iSkillValue; ++i)
                    {
                        if (iCanUseSkill <= 0)
                            break;

                        int iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                        int iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);
                        m_iRunCnt = 0;
                        m_bRunCntCheck = true;

                        while (true)
                        {
                            if (!m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1])
                            {
                                // Targets only tiles whose i6B_123 is the SCRATCH mark.
                                if (m_asTile[iCheckY, iCheckX].i6B_123 == (int)BM_cGameManager.eINGAME_TILEMARK.SCRATCH)
                                {
                                    fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x + iPlusMinus * asIngameChar[iCharIdx].v2CharSkill1.x;
                                    fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].v2CharSkill1.y;
                                    float fTarX = BM_PosCookie2Char(0, iCheckX, 0);
                                    float fTarY = BM_PosCookie2Char(1, iCheckY, 0);

                                    // Hits use CHAR_11_2 with a 0.05 s stagger from 1.1 s, and
                                    // each one carries the caster's index.
                                    StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_11_2,
                                                                                                        iCharIdx, 0,
                                                                                                        iCheckY, iCheckX,
                                                                                                        fDrawX, fDrawY,
                                                                                                        fTarX, fTarY,
                                                                                                        fSumTime + fTimeGap * iCheckCnt,
                                                                                                        10f,
                                                                                                        fTimeGap * iCheckCnt));

                                    m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;
                                    iCanUseSkill--;
                                    iCheckCnt++;
                                    break;
                                }
                            }

                            if (BM_CheckWhileCnt())
                            {
                                iCheckX += 1;

                                if (iCheckX >= (m_iStartTile1 + 9))
                                {
                                    iCheckX = m_iStartTile1;
                                    iCheckY += 1;

                                    if (iCheckY >= (m_iStartTile2 + 9))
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
                    // This resolves at 1 + 1.1 + 0.05 per hit. For example, two hits give 2.2 s.
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, (1f + fSumTime + fTimeGap * iCheckCnt)));
                }
            }
            break;

            // パプリカ
            case 20:
            {
                if (iCanUseSkill == 0)
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, 0));
                else
                {
                    BM_SetCharSkill(iCharIdx, true);

                    int iSkillValue = asIngameChar[iCharIdx].sCharStat.iSkillValue_1;
                    fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x + iPlusMinus * asIngameChar[iCharIdx].v2CharSkill1.x;
                    fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].v2CharSkill1.y;
                    // One caster effect with character index -1 plays before the trap search.
                    StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_20,
                                                    -1, 0,
                                                    0, 0,
                                                    fDrawX, fDrawY,
                                                    0, 0,
                                                    0, 0, 0));

                    float fSumTime = 0.1f + FCHAR_DELAY;
                    float fTimeGap = 1;

                    int iCheckCnt = 0;

                    for (int i = 0; i < iSkillValue; ++i)
                    {
                        if (iCanUseSkill <= 0)
                            break;

                        int iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                        int iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);
                        m_iRunCnt = 0;
                        m_bRunCntCheck = true;

                        while (true)
                        {
                            if (!m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1])
                            {
                                // Targets tiles whose i4B_123 lies in the TRAP..FIRMWARE range of
                                // eINGAME_TILEMARK, so the enum order defines this set. Every hit
                                // starts at a fixed delay of 1 with gap 1, and iCheckCnt is never
                                // increased, so resolution is at 1 + 1.1 = 2.1 s.
                                if (m_asTile[iCheckY, iCheckX].i4B_123 >= (int)BM_cGameManager.eINGAME_TILEMARK.TRAP && m_asTile[iCheckY, iCheckX].i4B_123 <= (int)BM_cGameManager.eINGAME_TILEMARK.FIRMWARE)
                                {
                                    fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x + iPlusMinus * asIngameChar[iCharIdx].v2CharSkill1.x;
                                    fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].v2CharSkill1.y;

                                    // No position is passed as the target: the character index and
                                    // value are -1 and the target coordinates are 0, so the hit is
                                    // located only through the tile indices iCheckY and iCheckX.
                                    StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_20_1,
                                                                                                    -1, -1,
                                                                                                    iCheckY, iCheckX,
                                                                                                    fDrawX, fDrawY,
                                                                                                    0, 0,
                                                                                                    1, fTimeGap, 0));

                                    m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;
                                    iCanUseSkill--;
                                    break;
                                }
                            }

                            if (BM_CheckWhileCnt())
                            {
                                iCheckX += 1;

                                if (iCheckX >= (m_iStartTile1 + 9))
                                {
                                    iCheckX = m_iStartTile1;
                                    iCheckY += 1;

                                    if (iCheckY >= (m_iStartTile2 + 9))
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
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, (1f + fSumTime + fTimeGap * iCheckCnt)));
                }
            }
            break;

            case 21:
            {
                if (iCanUseSkill == 0)
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, 0));
                else
                {
                    BM_SetCharSkill(iCharIdx, true);

                    int iSkillValue = asIngameChar[iCharIdx].sCharStat.iSkillValue_1;
                    float fSumTime = 0.1f + FCHAR_DELAY;
                    float fTimeGap = 0.05f;

                    int iCheckCnt = 0;

                    for (int i = 0; i < iSkillValue; ++i)
                    {
                        if (iCanUseSkill <= 0)
                            break;

                        int iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                        int iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);

                        m_iRunCnt = 0;
                        m_bRunCntCheck = true;

                        while (true)
                        {
                            if (!m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1])
                            {
                                // Targets tiles whose i4B_123 is 17 to 20.
                                if (m_asTile[iCheckY, iCheckX].i4B_123 >= 17 && m_asTile[iCheckY, iCheckX].i4B_123 <= 20)
                                {
                                    fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x + iPlusMinus * asIngameChar[iCharIdx].v2CharSkill1.x;
                                    fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].v2CharSkill1.y;
                                    float fTarX = BM_PosCookie2Char(0, iCheckX, 0);
                                    float fTarY = BM_PosCookie2Char(1, iCheckY, 0);

                                    // CHAR_18 uses the usual 0.05 s stagger from 1.1 s and a value
                                    // argument of 0.
                                    StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_18,
                                                                                                    iCharIdx, 0,
                                                                                                    iCheckY, iCheckX,
                                                                                                    fDrawX, fDrawY,
                                                                                                    fTarX, fTarY,
                                                                                                    fSumTime + fTimeGap * iCheckCnt,
                                                                                                    10f,
                                                                                                    fTimeGap * iCheckCnt));

                                    m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;
                                    iCanUseSkill--;
                                    iCheckCnt++;
                                    break;
                                }
                            }

                            if (BM_CheckWhileCnt())
                            {
                                iCheckX += 1;

                                if (iCheckX >= (m_iStartTile1 + 9))
                                {
                                    iCheckX = m_iStartTile1;
                                    iCheckY += 1;

                                    if (iCheckY >= (m_iStartTile2 + 9))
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
                    // For example, two hits resolve at 1 + 1.1 + 0.1 = 2.2 s.
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, (1f + fSumTime + fTimeGap * iCheckCnt)));
                }
            }
            break;

            // タラコ様
            case 22:
            {
                // Same flow as the weapon/shoes type but uses effect CHAR_21, with resolution at
                // 1.2 + 1.1 = 2.3 s.
                BM_SetCharSkill(iCharIdx, true);

                // ターンを止める
                m_bConceptTimeStop = true;

                float fSumTime = 0.1f + FCHAR_DELAY;
                int iSkillValue = asIngameChar[iCharIdx].sCharStat.iSkillValue_1;
                Vector3 v3Temp = MonoSingleton<BM_cUI_Ingame>.Instance.TransformUIObjectPosition((int)UI_INGAME.ING_UI_20);

                fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x + iPlusMinus * asIngameChar[iCharIdx].v2CharSkill1.x;
                fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].v2CharSkill1.y;

                StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_21,
                                                                                0, iSkillValue,
                                                                                -1, -1,
                                                                                fDrawX, fDrawY,
                                                                                v3Temp.x, v3Temp.y,
                                                                                fSumTime,
                                                                                fSumTime,
                                                                                0));

                // スキル発動
                StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, (1.2f + fSumTime)));
            }
            break;

            // プーク
            case 24:
            {
                // Ripple type: after the delay it plays a crash sound and two ripple sprites at
                // the origin of trEtc. One grows to full size in SKILL_EF_BG_BLACK_TIME, and the
                // other expands to 4× while fading over five times that.
                if (iCanUseSkill == 0)
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, 0));
                else
                {
                    BM_SetCharSkill(iCharIdx, true);

                    yield return new WaitForSeconds(FCHAR_DELAY);

                    // 波紋のエフェクト
                    float fSumTime = 0.1f;
                    // fTimeGap reuses SKILL_EF_BG_BLACK_TIME as the ripple duration. fSumTime
                    // leaves out FCHAR_DELAY because the wait above has already passed it.
                    float fTimeGap = SKILL_EF_BG_BLACK_TIME;

                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(BM_cAppController.eSOUNDEFFECT.CHAR_CRASH);
                    {
                        // m_goBlocks is cloned only as a sprite holder. Both clones get the same
                        // sprite and differ only in sort order and tweens.
                        GameObject goObj1 = (GameObject)Instantiate(m_goBlocks);
                        // Layer 5 is Unity's built-in UI layer.
                        goObj1.layer = 5;
                        goObj1.transform.parent = trEtc;
                        goObj1.GetComponent<SpriteRenderer>().sprite = m_texSkillChar24_2;
                        // Sorting order 1 keeps this growing sprite beneath the expanding one,
                        // which uses 2.
                        goObj1.GetComponent<SpriteRenderer>().sortingOrder = 1;
                        // m_v3SetValue is a shared field used as scratch space, so it is set to
                        // the origin right before each use.
                        m_v3SetValue.Set(0, 0, 0);
                        goObj1.transform.localPosition = m_v3SetValue;

                        TweenScale scp = goObj1.AddComponent<TweenScale>();
                        scp.from = new Vector3(0, 0, 0);
                        scp.to = new Vector3(1, 1, 0);
                        scp.duration = fTimeGap;
                        scp.PlayForward();

                        GameObject goObj2 = (GameObject)Instantiate(m_goBlocks);
                        goObj2.layer = 5;
                        goObj2.transform.parent = trEtc;
                        goObj2.GetComponent<SpriteRenderer>().sprite = m_texSkillChar24_2;
                        goObj2.GetComponent<SpriteRenderer>().sortingOrder = 2;
                        m_v3SetValue.Set(0, 0, 0);
                        goObj2.transform.localPosition = m_v3SetValue;

                        TweenAlpha ta = goObj2.AddComponent<TweenAlpha>();
                        ta.from = 1;
                        ta.to = 0;
                        // The fading copy runs five times as long as the growing one. For example,
                        // a fTimeGap of 0.3 s gives a 1.5 s fade, while the sprites are destroyed
                        // after 1 + 0.1 + 0.3 = 1.4 s.
                        ta.duration = fTimeGap * 5;
                        ta.PlayForward();

                        TweenScale scp2 = goObj2.AddComponent<TweenScale>();
                        scp2.from = new Vector3(1, 1, 0);
                        scp2.to = new Vector3(4, 4, 0);
                        scp2.duration = fTimeGap * 5;
                        scp2.PlayForward();

                        // The sprites are removed after 1 + 0.1 + SKILL_EF_BG_BLACK_TIME. Any
                        // tween still running is cut short.
                        yield return new WaitForSeconds(1f + fSumTime + fTimeGap);

                        // Both sprites are destroyed together. The growing one has finished its
                        // tween by then, because 1.1 s + fTimeGap is always longer than its
                        // fTimeGap duration.
                        Destroy(goObj1);
                        Destroy(goObj2);
                    }

                    yield return new WaitForSeconds(0.1f);

                    // Clears every BLOCK tile in the window through BM_RemoveTileBlock with mode
                    // 5. This happens only after the ripple, and the skill resolves 0.1 s later.
                    for (int i = m_iStartTile2; i < m_iStartTile2 + 9; ++i)
                    {
                        for (int j = m_iStartTile1; j < m_iStartTile1 + 9; ++j)
                        {
                            // i is the row and j the column, matching the [row, column] order of
                            // m_asTile. Only tiles whose i4B_123 equals BLOCK are cleared.
                            if (m_asTile[i, j].i4B_123 == (int)BM_cGameManager.eINGAME_TILEMARK.BLOCK)
                            {
                                // Every matching tile is passed with 5 as the first argument,
                                // followed by the row and then the column.
                                BM_RemoveTileBlock(5, i, j);
                            }
                        }
                    }

                    yield return new WaitForSeconds(0.1f);

                    // No extra delay is passed because every wait already happened in this
                    // coroutine. For example, with SKILL_EF_BG_BLACK_TIME 0.3, this call comes 1 +
                    // 1.4 + 0.1 + 0.1 = 2.6 s after the skill started.
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, 0));
                }
            }
            break;

            // ちりちりきと
            case 26:
            {
                if (iCanUseSkill == 0)
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, 0));
                else
                {
                    BM_SetCharSkill(iCharIdx, true);

                    int iSkillValue = asIngameChar[iCharIdx].sCharStat.iSkillValue_1;
                    float fSumTime = 0.1f + FCHAR_DELAY;
                    float fTimeGap = 0.05f;

                    int iCheckCnt = 0;


                    for (int i = 0; i < iSkillValue; ++i)
                    {
                        if (iCanUseSkill <= 0)
                            break;


                        int iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                        int iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);

                        m_iRunCnt = 0;
                        m_bRunCntCheck = true;

                        while (true)
                        {
                            if (!m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1])
                            {
                                // Unlike the paprika type, this tests i6B_123, not i4B_123,
                                // against the TRAP..FIRMWARE range.
                                if (m_asTile[iCheckY, iCheckX].i6B_123 >= (int)BM_cGameManager.eINGAME_TILEMARK.TRAP && m_asTile[iCheckY, iCheckX].i6B_123 <= (int)BM_cGameManager.eINGAME_TILEMARK.FIRMWARE)
                                {
                                    fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x + iPlusMinus * asIngameChar[iCharIdx].v2CharSkill1.x;
                                    fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].v2CharSkill1.y;
                                    float fTarX = BM_PosCookie2Char(0, iCheckX, 0);
                                    float fTarY = BM_PosCookie2Char(1, iCheckY, 0);

                                    // CHAR_22 uses the usual 0.05 s stagger from 1.1 s.
                                    StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_22,
                                                                                                    iCharIdx, 0,
                                                                                                    iCheckY, iCheckX,
                                                                                                    fDrawX, fDrawY,
                                                                                                    fTarX, fTarY,
                                                                                                    fSumTime + fTimeGap * iCheckCnt,
                                                                                                    10f,
                                                                                                    fTimeGap * iCheckCnt));

                                    m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;
                                    iCanUseSkill--;
                                    // For example, four hits resolve at 0.9 + 1.1 + 0.2 = 2.2 s.
                                    iCheckCnt++;
                                    break;
                                }
                            }

                            if (BM_CheckWhileCnt())
                            {
                                iCheckX += 1;

                                if (iCheckX >= (m_iStartTile1 + 9))
                                {
                                    iCheckX = m_iStartTile1;
                                    iCheckY += 1;

                                    if (iCheckY >= (m_iStartTile2 + 9))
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
                    // Resolves after 0.9 s plus the stagger.
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, (0.9f + fSumTime + fTimeGap * iCheckCnt)));
                }
            }
            break;

            // 리캐효과
            case 27:
            {
                // Same colour filter as types 5–11, with iType - 5 = 22. The piece checks are done
                // in the same test as the used-tile check.
                if (iCanUseSkill == 0)
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, 0));
                else
                {
                    BM_SetCharSkill(iCharIdx, true);

                    int iSkillValue = asIngameChar[iCharIdx].sCharStat.iSkillValue_1;
                    float fSumTime = 0.1f + FCHAR_DELAY;
                    float fTimeGap = 0.05f;

                    int iCheckCnt = 0;

                    for (int i = 0; i < iSkillValue; ++i)
                    {
                        if (iCanUseSkill <= 0)
                            break;


                        int iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                        int iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);

                        m_iRunCnt = 0;
                        m_bRunCntCheck = true;

                        while (true)
                        {
                            // Because the piece tests share the marked-tile test, a tile with no
                            // piece, a non-zero i6B_123 or a kind at or above eRAINBOW takes the
                            // same miss path as a marked one.
                            if (!m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] && m_acCookie[iCheckY, iCheckX] != null && m_asTile[iCheckY, iCheckX].i6B_123 == 0 && (int)m_acCookie[iCheckY, iCheckX].eMyKind < (int)BM_eCookieKind.eRAINBOW)
                            {
                                BM_eCookieColor eCookieColor = GetCookieColor(m_acCookie[iCheckY, iCheckX].eMyKind);

                                // Only a piece whose colour index equals 22 is passed over, and
                                // any other colour qualifies.
                                if ((int)eCookieColor != (iType - 5))
                                {
                                    fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x + iPlusMinus * asIngameChar[iCharIdx].v2CharSkill1.x;
                                    fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].v2CharSkill1.y;
                                    float fTarX = BM_PosCookie2Char(0, iCheckX, 0);
                                    float fTarY = BM_PosCookie2Char(1, iCheckY, 0);

                                    // The follow-up id is the enum value right after CHAR_05_3.
                                    StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_05_3,
                                                                                                    iCharIdx,
                                                                                                    (int)BM_cGameManager.eCEFFECTTYPE.CHAR_05_3 + 1,
                                                                                                    iCheckY, iCheckX,
                                                                                                    fDrawX, fDrawY,
                                                                                                    fTarX, fTarY,
                                                                                                    fSumTime + fTimeGap * iCheckCnt,
                                                                                                    10f,
                                                                                                    fTimeGap * iCheckCnt));

                                    m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;
                                    iCanUseSkill--;
                                    iCheckCnt++;
                                    break;
                                }
                            }

                            if (BM_CheckWhileCnt())
                            {
                                iCheckX += 1;

                                if (iCheckX >= (m_iStartTile1 + 9))
                                {
                                    iCheckX = m_iStartTile1;
                                    iCheckY += 1;

                                    if (iCheckY >= (m_iStartTile2 + 9))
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
                    // This resolves at 1 + 1.1 + 0.05 per hit. For example, three hits give 2.25
                    // s.
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, (1f + fSumTime + fTimeGap * iCheckCnt)));
                }
            }
            break;

            // ちりちりくん
            case 46:
            {
                if (iCanUseSkill == 0)
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, 0));
                else
                {
                    BM_SetCharSkill(iCharIdx, true);

                    // Switches the character to its second skill image while the skill plays.
                    asIngameChar[iCharIdx].goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().iSkill_ImgIndex = 1;

                    int iSkillValue = asIngameChar[iCharIdx].sCharStat.iSkillValue_1;
                    // Starts 0.5 s later than the others, giving 1.5 s.
                    float fSumTime = 0 + FCHAR_DELAY + 0.5f;
                    // fTimeGap starts at 0.05 s and becomes the first hit's start time, then grows
                    // after each hit.
                    float fTimeGap = 0.05f;

                    // iCheckCnt still counts hits, but no delay in this type is computed from it.
                    int iCheckCnt = 0;

                    for (int i = 0; i < iSkillValue; ++i)
                    {
                        if (iCanUseSkill <= 0)
                            break;

                        int iCheckX = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                        int iCheckY = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);

                        m_iRunCnt = 0;
                        m_bRunCntCheck = true;

                        while (true)
                        {
                            // Any tile with a piece that is not already marked qualifies, whatever
                            // its colour or mark.
                            if (!m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] && m_acCookie[iCheckY, iCheckX] != null)
                            {
                                fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x + iPlusMinus * asIngameChar[iCharIdx].v2CharSkill1.x;
                                fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].v2CharSkill1.y;
                                float fTarX = BM_PosCookie2Char(0, iCheckX, 0);
                                float fTarY = BM_PosCookie2Char(1, iCheckY, 0);

                                // Here fTimeGap is the effect delay itself and grows by
                                // SKILL_EF_BG_BLACK_TIME per hit, so hits follow one another
                                // instead of overlapping.
                                StartCoroutine(BM_CoStartCharEf((int)BM_cGameManager.eCEFFECTTYPE.CHAR_29,
                                                                                                iCharIdx,
                                                                                                0,
                                                                                                iCheckY, iCheckX,
                                                                                                fDrawX, fDrawY,
                                                                                                fTarX, fTarY,
                                                                                                fTimeGap,
                                                                                                0,
                                                                                                0));

                                // fSumTime is not added to the start time here, so the first hit
                                // starts at 0.05 s, earlier than FCHAR_DELAY. For example, with
                                // SKILL_EF_BG_BLACK_TIME 0.2, hits start at 0.05, 0.25 and 0.45 s.
                                fTimeGap += SKILL_EF_BG_BLACK_TIME;

                                m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;
                                iCanUseSkill--;
                                // After three hits with SKILL_EF_BG_BLACK_TIME 0.2, fTimeGap is
                                // 0.65 and the resolve comes at 1.5 + 1.5 + 0.65 = 3.65 s.
                                iCheckCnt++;
                                break;
                            }

                            if (BM_CheckWhileCnt())
                            {
                                iCheckX += 1;

                                if (iCheckX >= (m_iStartTile1 + 9))
                                {
                                    iCheckX = m_iStartTile1;
                                    iCheckY += 1;

                                    if (iCheckY >= (m_iStartTile2 + 9))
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
                    // fTimeGap has already grown with each hit, so the resolve delay follows
                    // the last effect's start.
                    StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 0, (1.5f + fSumTime + fTimeGap)));
                }
            }
            break;

            //NONE_ATK
            default:
            {
                // Unlisted types play no board effect and resolve in mode 1 after
                // 2×SKILL_EF_BG_BLACK_TIME + 1.1 s.
                BM_SetCharSkill(iCharIdx, true);

                // fSumTime here is SKILL_EF_BG_BLACK_TIME, not a value built from FCHAR_DELAY. For
                // example, 0.5 s gives a mode-1 resolve at 2×0.5 + 0.1 + 1 = 2.1 s.
                float fSumTime = SKILL_EF_BG_BLACK_TIME;

                float fTimeGap = 0.1f;

                StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 1, (2f * fSumTime + fTimeGap + 1)));
            }
            break;
        }

        // Runs at the end of the normal path, including after skills that could not act. Types 17
        // and 24 reach it only after their own waits.
        BM_SetCharGageValue(iCharIdx);
    }
}

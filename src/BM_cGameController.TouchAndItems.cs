/*
 * Runs the per-frame mission steps, the rotating-tile taps and the in-game item buttons for the
 * board controller. Each BM_Co coroutine loops once per frame and calls its matching step. The
 * milk, duck, cheese, cookie, cage and fruit steps call BM_CheckGameEnd only once
 * BM_CheckBoardSettled reports a quiet board. A tile tap goes from BM_PressBlock to
 * BM_CoPuzzleMoveAni, which animates a quarter turn on layer 2 or 3 and only then writes the new
 * tile value and sprite. Items follow m_iItemState: 0 lets a button arm an item, 1 means
 * BM_BtnItem armed one, and 2 is set by BM_ActiveItemBlock while its effect plays, during which
 * BM_CheckDontTouch and BM_BtnItem refuse input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//모든 블럭(마우스 감싼 사각영역)을 조정하는 최상 클래스

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
    /// <summary>
    /// Calls BM_Process_Boss once per frame. The loop has no exit, so it ends only through
    /// StopCoroutine or when the object is disabled or destroyed. Every coroutine down to
    /// BM_CoProcessGameEndRemoveSpecialCookie follows this same pattern with its own step.
    /// </summary>
    IEnumerator BM_CoProcess_Boss()
    {
        while (true)
        {
            BM_Process_Boss();

            yield return null;
        }
    }

    IEnumerator BM_CoProcess_Milk()
    {
        // StartCoroutine runs the body up to the first yield at once, so this flag is set and the
        // first milk step runs inside the starting call.
        m_bUsingMilk = true;

        while (true)
        {
            BM_Process_Milk();

            yield return null;
        }
    }

    IEnumerator BM_CoProcess_SaveDuck()
    {
        while (true)
        {
            BM_Process_SaveDuck();

            yield return null;
        }
    }

    IEnumerator BM_CoProcess_MixDuck()
    {
        while (true)
        {
            BM_Process_MixDuck();

            yield return null;
        }
    }

    IEnumerator BM_CoProcess_DelCheese()
    {
        while (true)
        {
            BM_Process_DelCheese();

            yield return null;
        }
    }

    IEnumerator BM_CoProcess_CollectCookie()
    {
        while (true)
        {
            BM_Process_CollectCookie();

            yield return null;
        }
    }

    IEnumerator BM_CoProcess_EscapeCage()
    {
        while (true)
        {
            BM_Process_EscapeCage();

            yield return null;
        }
    }

    IEnumerator BM_CoProcess_MatchFruits()
    {
        while (true)
        {
            BM_Process_MatchFruits();

            yield return null;
        }
    }

    IEnumerator BM_CoProcess_Puzzle()
    {
        while (true)
        {
            BM_Process_Puzzle();

            yield return null;
        }
    }

    IEnumerator BM_CoProcess_CharAutoMove()
    {
        while (true)
        {
            BM_Process_CharAutoMove();

            yield return null;
        }
    }

    IEnumerator BM_CoProcessCharBossSkill()
    {
        while (true)
        {
            BM_ProcessCharBossSkill();

            yield return null;
        }
    }

    /// <summary>
    /// The two check loops below drive Process_CheckCookieHint and Process_CheckShowTileDir in the
    /// same once-per-frame way as the BM_Process steps.
    /// </summary>
    IEnumerator BM_CoCheckCookieHint()
    {
        while (true)
        {
            Process_CheckCookieHint();

            yield return null;
        }
    }

    IEnumerator BM_CoCheckShowTileDir()
    {
        while (true)
        {
            Process_CheckShowTileDir();

            yield return null;
        }
    }

    IEnumerator BM_CoProcess_ExplodeSpecialCookie()
    {
        while (true)
        {
            BM_Process_ExplodeSpecialCookie();

            yield return null;
        }
    }

    IEnumerator BM_CoProcessGameEndRemoveSpecialCookie()
    {
        while (true)
        {
            BM_ProcessGameEndRemoveSpecialCookie();

            yield return null;
        }
    }
    

    /// <summary>
    /// Returns true when a board touch must be ignored. The tests run in this order: an open
    /// message box, an item effect in state 2 or higher, Check_DontMoveCookie(0) returning false or
    /// m_bNoMoveNoShow unset, a tutorial step not waiting for a touch, and finally
    /// m_bPlayStartDontTouch.
    /// </summary>
    public bool BM_CheckDontTouch()
    {
        if (BM_cAppController.Instance.lMsgBox.Count > 0)
        {
            return true;
        }
        else if (m_iItemState >= 2)
        {
            return true;
        }
        else if (!Check_DontMoveCookie(0) || !m_bNoMoveNoShow)
        {
            return true;
        }
        else if (BM_cAppController.Instance.m_bTutorial && !BM_cAppController.Instance.m_bTutorialTouch)
        {
            return true;
        }
        else if (!bPlayGame || iGameEnd > 0 || m_bUsingCharSkill || m_bMovingMap || bSpawnStop ||
            m_lUsingCharOrder.Count > 0 || bChkAutoMoveCookie || bShowtimeMatching || bShowtimePlay || lMovingCookie.size > 0)
        {
            if (m_bTimeAttack)
            {
                if (m_fConceptTime <= 0)
                {
                    return true;
                }
            }
            else
            {
                if (m_iMoveCnt <= 0)
                {
                    return true;
                }
            }
        }

        if (m_bPlayStartDontTouch)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true when the cell lies outside the 9 by 9 playable window. iMvIdx1 is tested
    /// against m_iStartTile1 and iMvIdx2 against m_iStartTile2, so the parameter order is the
    /// reverse of their numbering. With m_iStartTile1 = 3, values 3 through 11 pass and 12 is
    /// outside.
    /// </summary>
    public bool BM_CheckScopeUserTouch(int iMvIdx2, int iMvIdx1)
    {
        if (iMvIdx1 < m_iStartTile1 || iMvIdx1 >= m_iStartTile1 + 9)
        {
            return true;
        }
        else if (iMvIdx2 < m_iStartTile2 || iMvIdx2 >= m_iStartTile2 + 9)
        {
            return true;
        }
        return false;
    }

    //--------주어진 것으로 이미지 세팅
    void BM_SetBlockImg(int iTileY, int iTileX, int iLayer, Sprite sprBlockImg)
    {
        // A null sprite hides the layer. If the block or the layer is already inactive in the
        // hierarchy nothing is touched; otherwise the sprite is cleared and the layer object is
        // deactivated.
        if (sprBlockImg == null)
        {
            if (!m_asBlockObj[iTileY, iTileX].goBlock.activeInHierarchy)
            {
                return;
            }
            if (!m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].gameObject.activeInHierarchy)
            {
                return;
            }

            m_asBlockObj[iTileY, iTileX].asprrdrLayer[iLayer].sprite = sprBlockImg;
            m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].gameObject.SetActive(false);
        }
        else
        {
            // A real sprite first activates the block and then the layer, so the image also shows
            // on a block that was hidden. The activation checks are needed because a layer is
            // inactive in the hierarchy while its block is off.
            if (!m_asBlockObj[iTileY, iTileX].goBlock.activeInHierarchy)
            {
                m_asBlockObj[iTileY, iTileX].goBlock.SetActive(true);
            }
            if (!m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].gameObject.activeInHierarchy)
            {
                m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].gameObject.SetActive(true);
            }

            m_asBlockObj[iTileY, iTileX].asprrdrLayer[iLayer].sprite = sprBlockImg;
        }
    }

    /// <summary>
    /// Animates one quarter turn of a rotating tile and commits it afterwards. iKind 0 works on
    /// layer value i4B_123 and iKind 2 on i6B_123, each with its own sprite indices. Any other
    /// iKind only plays the sound, waits and runs the tutorial step. iValue is written only after
    /// the wait, so during the turn the tile still holds its old value and m_bPuzzleTcMoveAni stays
    /// true.
    /// </summary>
    public IEnumerator BM_CoPuzzleMoveAni(int iKind, int iTileY, int iTileX, int iLayer, int iValue, Vector3 v3RotFrom, Vector3 v3RotTo)
    {
        float fDurTime = SKILL_EF_BG_BLACK_TIME;
        float fScaleValue = 1.2f;

        if (iKind == 0 || iKind == 2)
        {
            m_bPuzzleTcMoveAni = true;
            // A new TweenRotation and a new TweenScale are added to the layer object on each call.
            // The rotation runs from v3RotFrom to v3RotTo over fDurTime, and BM_AddScalePingpong
            // gets 1 and 1.2 for both axes over the same time.
            TweenRotation ctrot = m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].gameObject.AddComponent<TweenRotation>();
            ctrot.mFactor = 0;
            ctrot.from = v3RotFrom;
            ctrot.to = v3RotTo;
            ctrot.duration = fDurTime;
            ctrot.PlayForward();

            BM_cTweenScale ctscl = new BM_cTweenScale();
            TweenScale cScale = m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].gameObject.AddComponent<TweenScale>();
            ctscl.BM_AddScalePingpong(cScale, m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].gameObject, 1, 1, fScaleValue, fScaleValue, fDurTime, false);
            // This is the sorting order during the turn: -1 + iKind - 5 gives -6 for iKind 0 and
            // -4 for iKind 2.
            m_asBlockObj[iTileY, iTileX].asprrdrLayer[iLayer].sortingOrder = -1 + iKind - 5;
        }

        BM_cAppController.Instance.BM_PlaySoundEf(10, 0);

        // The wait equals the tween time, so the commit below happens when the turn visibly ends.
        // If the time is zero or less, the commit follows at once.
        if (fDurTime > 0)
        {
            yield return new WaitForSeconds(fDurTime);
        }

        int iImgN = 0;
        int iTempIdx;

        if (iKind == 0)
        {
            m_bPuzzleTcMoveAni = false;
            // This restores the per-tile order BLOCK_SORTINGORDER_S + y*50 + x + 7500; tile (2, 3)
            // gets 103 + 7500 above the base. Layer 3 below uses 10000 instead, so its order stays
            // higher than layer 2's.
            m_asBlockObj[iTileY, iTileX].asprrdrLayer[iLayer].sortingOrder = BLOCK_SORTINGORDER_S + (iTileY * 50) + iTileX + 7500;
            m_asTile[iTileY, iTileX].i4B_123 = iValue;

            // Rotation is reset to zero, then the switch sets the fixed resting angle of the new
            // value, replacing whatever pose the tween ended in. For example, 205 shows sprite 22
            // at -180 degrees and 203 shows sprite 22 unrotated.
            m_v3SetValue.Set(0, 0, 0);
            m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);

            switch (m_asTile[iTileY, iTileX].i4B_123)
            {
                case 201:
                    iImgN = 21;
                    break;
                case 202:
                    iImgN = 21;

                    m_v3SetValue.Set(0, 0, -90);
                    m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                    break;
                case 203:
                    iImgN = 22;
                    break;
                case 204:
                    iImgN = 22;

                    m_v3SetValue.Set(0, 0, -90);
                    m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                    break;
                case 205:
                    iImgN = 22;

                    m_v3SetValue.Set(0, 0, -180);
                    m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                    break;
                case 206:
                    iImgN = 22;

                    m_v3SetValue.Set(0, 0, -270);
                    m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                    break;
                case 207:
                    iImgN = 23;
                    break;
                case 208:
                    iImgN = 23;

                    m_v3SetValue.Set(0, 0, -90);
                    m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                    break;
                case 209:
                    iImgN = 23;

                    m_v3SetValue.Set(0, 0, -180);
                    m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                    break;
                case 210:
                    iImgN = 23;

                    m_v3SetValue.Set(0, 0, -270);
                    m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                    break;
                case 211:
                    iImgN = SPAWNRATIO_W;
                    break;
                case 212:
                    iImgN = 25;
                    break;
            }

            BM_SetBlockImg(iTileY, iTileX, iLayer, m_asprBlocks[iImgN]);

            // Scale and position are set exactly, so any offset left by the tweens is overwritten.
            // Position is x*TILE_SIZE across and -y*TILE_SIZE down in board space.
            m_v3SetValue.Set(1, 1, 1);
            m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localScale = m_v3SetValue;

            m_v3SetValue.Set(iTileX * TILE_SIZE, -iTileY * TILE_SIZE, 0);
            m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localPosition = m_v3SetValue;


            // iD4_12 is a 1-based index into m_PuzzleRootManager with 0 meaning none, so iD4_12 =
            // 3 selects entry 2. Only a root whose iPRManagerInMilk is above 0 gets
            // iPRManagerProcCnt set to 1.
            iTempIdx = m_asTile[iTileY, iTileX].iD4_12 - 1;
            if (iTempIdx >= 0 && m_PuzzleRootManager[iTempIdx].iPRManagerInMilk > 0)
            {

                m_PuzzleRootManager[iTempIdx].iPRManagerProcCnt = 1;
            }
        }
        else if (iKind == 2)
        {
            // This mirrors the iKind 0 branch for the second layer. It uses i6B_123, iD5_12 and
            // sprites 33 to 36, and it has no case for 212.
            m_bPuzzleTcMoveAni = false;
            m_asBlockObj[iTileY, iTileX].asprrdrLayer[iLayer].sortingOrder = BLOCK_SORTINGORDER_S + (iTileY * 50) + iTileX + 10000;
            m_asTile[iTileY, iTileX].i6B_123 = iValue;

            m_v3SetValue.Set(0, 0, 0);
            m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);

            switch (m_asTile[iTileY, iTileX].i6B_123)
            {
                case 201:
                    iImgN = 33;
                    break;
                case 202:
                    iImgN = 33;

                    m_v3SetValue.Set(0, 0, -90);
                    m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                    break;
                case 203:
                    iImgN = 34;
                    break;
                case 204:
                    iImgN = 34;

                    m_v3SetValue.Set(0, 0, -90);
                    m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                    break;
                case 205:
                    iImgN = 34;

                    m_v3SetValue.Set(0, 0, -180);
                    m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                    break;
                case 206:
                    iImgN = 34;

                    m_v3SetValue.Set(0, 0, -270);
                    m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                    break;
                case 207:
                    iImgN = 35;
                    break;
                case 208:
                    iImgN = 35;

                    m_v3SetValue.Set(0, 0, -90);
                    m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                    break;
                case 209:
                    iImgN = 35;

                    m_v3SetValue.Set(0, 0, -180);
                    m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                    break;
                case 210:
                    iImgN = 35;

                    m_v3SetValue.Set(0, 0, -270);
                    m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                    break;
                case 211:
                    iImgN = 36;
                    break;
            }

            BM_SetBlockImg(iTileY, iTileX, iLayer, m_asprBlocks[iImgN]);

            m_v3SetValue.Set(1, 1, 1);
            m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localScale = m_v3SetValue;

            m_v3SetValue.Set(iTileX * TILE_SIZE, -iTileY * TILE_SIZE, 0);
            m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localPosition = m_v3SetValue;

            iTempIdx = m_asTile[iTileY, iTileX].iD5_12 - 1;
            if (iTempIdx >= 0 && m_PuzzleRootManager[iTempIdx].iPRManagerInMilk > 0)
            {

                m_PuzzleRootManager[iTempIdx].iPRManagerProcCnt = 1;
            }
        }

        // In the tutorial, each finished turn clears m_bTutorialTouch. BM_CheckDontTouch then
        // rejects touches until that flag is set again.
        if (BM_cAppController.Instance.m_bTutorial)
        {
            BM_cAppController.Instance.m_bTutorialTouch = false;
            BM_cAppController.Instance.goTutoObject.GetComponent<BM_cTutoTalk>().DisableFinger();
        }
    }

    /// <summary>
    /// Handles a tap on a rotating tile. It turns the layer-2 piece (i4B_123) and then the layer-3
    /// piece (i6B_123) of the same cell one step each through BM_CoPuzzleMoveAni. The next value
    /// follows fixed cycles: 201 and 202 swap, 203 to 204 to 205 to 206 to 203, and 207 to 208 to
    /// 209 to 210 to 207.
    /// </summary>
    public void BM_PressBlock(int iTileY, int iTileX)
    {
        if (BM_cAppController.Instance.m_bTutorial )//튜토리얼 일때
        {
            if(!BM_TutorialCheckTouch(iTileY, iTileX, -1, -1))
            {
                return;
            }
        }
        
        m_v3SetValue.Set(0, 0, 0);
        m_v3SetValue.Set(0, 0, 0);
        Vector3 v3CurQua = m_v3SetValue;
        Vector3 v3WantQua = m_v3SetValue;

        // This is the same 9 by 9 window test as BM_CheckScopeUserTouch, done inline; taps outside
        // it are dropped.
        if (iTileX < m_iStartTile1 || iTileX >= m_iStartTile1 + 9)
        {
            return;
        }
        else if (iTileY < m_iStartTile2 || iTileY >= m_iStartTile2 + 9)
        {
            return;
        }

        int iLayer, iValue;
        bool bConflictPuzzleTouchUpSkin = false;

        if (m_asTile[iTileY, iTileX].i4B_123 >= 201 && m_asTile[iTileY, iTileX].i4B_123 <= 212)
        {//순서변경. iD4_12 포함 if문  순서변경url.milk영역 전시 처리.170519begin.57
            bConflictPuzzleTouchUpSkin = false;

            // A layer-2 piece whose root in m_PuzzleRootManager is complete cannot turn, but only
            // when iD4_8 is 0. Returning here also skips layer 3 of the cell.
            if (m_asTile[iTileY, iTileX].iD4_12 > 0)
            {   //*** 2015-05-22 *** TilePuzzleSkin + milk _ 수정[[ 순서변경.영역판별 ]]
                if (m_asTile[iTileY, iTileX].iD4_8 == 0)
                {
                    if (m_PuzzleRootManager[m_asTile[iTileY, iTileX].iD4_12 - 1].bPRManagerComplete)
                    {
                        return;
                    }
                }
            }

            if (!bConflictPuzzleTouchUpSkin)
            {
                iLayer = 2;
                iValue = m_asTile[iTileY, iTileX].i4B_123;
                switch (iValue)
                {
                    case 201:
                        iValue = 202; break;
                    case 202:
                        iValue = 201; break;
                    case 203:
                        iValue = 204; break;
                    case 204:
                        iValue = 205; break;
                    case 205:
                        iValue = 206; break;
                    case 206:
                        iValue = 203; break;
                    case 207:
                        iValue = 208; break;
                    case 208:
                        iValue = 209; break;
                    case 209:
                        iValue = 210; break;
                    case 210:
                        iValue = 207; break;
                    // Values 211 and 212 have no next step. They pass the range test but end the
                    // whole method here, so layer 3 of the cell is not turned either.
                    default: return;
                }

                // The layer is snapped to the resting angle of the value it holds now, so the
                // tween starts from that exact angle.
                m_v3SetValue.Set(0, 0, 0);
                m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);

                switch (m_asTile[iTileY, iTileX].i4B_123)
                {
                    case 201:
                        break;
                    case 202:
                        m_v3SetValue.Set(0, 0, -90);
                        m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                        break;
                    case 203:
                        break;
                    case 204:
                        m_v3SetValue.Set(0, 0, -90);
                        m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                        break;
                    case 205:
                        m_v3SetValue.Set(0, 0, -180);
                        m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                        break;
                    case 206:
                        m_v3SetValue.Set(0, 0, -270);
                        m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                        break;
                    case 207:
                        break;
                    case 208:
                        m_v3SetValue.Set(0, 0, -90);
                        m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                        break;
                    case 209:
                        m_v3SetValue.Set(0, 0, -180);
                        m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                        break;
                    case 210:
                        m_v3SetValue.Set(0, 0, -270);
                        m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                        break;
                    case 211:
                        break;
                    case 212:
                        break;
                }
                // Unity reports eulerAngles in the range 0 to 360, so a resting angle of -90 reads
                // as 270 and the target becomes 180. Either way the tween turns exactly -90
                // degrees on z.
                v3CurQua = m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation.eulerAngles;
                v3WantQua = v3CurQua;
                v3WantQua.z -= 90;

                StartCoroutine(BM_CoPuzzleMoveAni(0, iTileY, iTileX, iLayer, iValue, v3CurQua, v3WantQua));
            }
        }


        bConflictPuzzleTouchUpSkin = false;

        if (m_asTile[iTileY, iTileX].i6B_123 >= 201 && m_asTile[iTileY, iTileX].i6B_123 <= 212) //2015.07.13.순서변경.url 버그
        {//순서변경. iD5_12 포함 if문
            bConflictPuzzleTouchUpSkin = false;

            // Unlike layer 2, a complete root for iD5_12 blocks layer 3 with no iD4_8 test.
            if (m_asTile[iTileY, iTileX].iD5_12 > 0 && m_PuzzleRootManager[m_asTile[iTileY, iTileX].iD5_12 - 1].bPRManagerComplete)
            {
                return;
            }
            
            if (!bConflictPuzzleTouchUpSkin)
            {
                iLayer = 3;
                iValue = m_asTile[iTileY, iTileX].i6B_123;
                switch (iValue)
                {
                    case 201:
                        iValue = 202; break;
                    case 202:
                        iValue = 201; break;
                    case 203:
                        iValue = 204; break;
                    case 204:
                        iValue = 205; break;
                    case 205:
                        iValue = 206; break;
                    case 206:
                        iValue = 203; break;
                    case 207:
                        iValue = 208; break;
                    case 208:
                        iValue = 209; break;
                    case 209:
                        iValue = 210; break;
                    case 210:
                        iValue = 207; break;
                    default: return;
                }

                m_v3SetValue.Set(0, 0, 0);
                m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);

                switch (m_asTile[iTileY, iTileX].i6B_123)
                {
                    case 201:
                        break;
                    case 202:
                        m_v3SetValue.Set(0, 0, -90);
                        m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                        break;
                    case 203:
                        break;
                    case 204:
                        m_v3SetValue.Set(0, 0, -90);
                        m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                        break;
                    case 205:
                        m_v3SetValue.Set(0, 0, -180);
                        m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                        break;
                    case 206:
                        m_v3SetValue.Set(0, 0, -270);
                        m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                        break;
                    case 207:
                        break;
                    case 208:
                        m_v3SetValue.Set(0, 0, -90);
                        m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                        break;
                    case 209:
                        m_v3SetValue.Set(0, 0, -180);
                        m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                        break;
                    case 210:
                        m_v3SetValue.Set(0, 0, -270);
                        m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                        break;
                    case 211:
                        break;
                }

                v3CurQua = m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation.eulerAngles;
                v3WantQua = v3CurQua;
                v3WantQua.z -= 90;
                StartCoroutine(BM_CoPuzzleMoveAni(2, iTileY, iTileX, iLayer, iValue, v3CurQua, v3WantQua));
            }
        }
    }

    //--------------아이템 버튼 누를시 실행되는 코드
    public void BM_BtnItem(int iIndex, Vector3 v3Pos)
    {
        if (m_iItemState == 2)
        {
            return;
        }

        // The tutorial accepts only item 1, at step 11 with progress count 1, and moves the
        // progress to 2. Every tutorial press returns below without sound or further checks.
        if (BM_cAppController.Instance.m_bTutorial)
        {
            if (BM_cAppController.Instance.m_iTutoIdx == 11 && BM_cAppController.Instance.m_iTutoProgressCnt == 1)
            {
                
                if (iIndex == 1)
                {
                    m_iItemState = 1;
                    m_iItemIndex = iIndex;

                    StartCoroutine(BM_CoStartInGameEf(93, null, -1, -1, (int)v3Pos.x, (int)v3Pos.y));//achobj
                    BM_cAppController.Instance.m_iTutoProgressCnt = 2; 
                    BM_cAppController.Instance.m_bTutorialTouch = false;
                    BM_cAppController.Instance.goTutoObject.GetComponent<BM_cTutoTalk>().DisableFinger();
                }
            }

            return;
        }

        // A visible mission-ready or time-ready panel means the stage has not started yet, so the
        // press is dropped.
        if(BM_cUI_Ingame.Instance.goMissionReady.activeInHierarchy)
        {
            return;
        }

        if(BM_cUI_Ingame.Instance.goMissionTimeReady.activeInHierarchy)
        {
            return;
        }

        // Sound and hiding the tile guide happen before the per-item checks, so they also occur
        // for presses that end up doing nothing.
        BM_cAppController.Instance.BM_PlaySoundEf(66, 0);

        this.goTileGuide.SetActive(false);

        switch (iIndex)
        {
            case 0:
                if (m_iItemState == 0)
                {
                    if (!m_bCheckGameEnd && !BM_CheckDontTouch())
                    {
                        // With no items of this kind owned and no buy popup open, the buy popup is
                        // offered instead of arming the item.
                        if (iIndex == 0 && BM_cAppController.Instance.sUserInfo.iSingleItem == 0 && !BM_cUI_Ingame.Instance.bOpenItemPopup)
                        {
                            //#단일 터치시 맵을 깨트리는 기능(Single item) 무료 아이템 1회 제공 추가(앱 최초 실행 시에만)
                            BM_cUI_Ingame.Instance.OpenItemBuyPopup(iIndex);
                        }
                        else
                        {
                            // State 1 arms the item, and m_iItemIndex later selects the effect in
                            // BM_PressItemBlock and BM_ActiveItemBlock. The dark background fades
                            // from 0 to 0.8 alpha over SKILL_EF_BG_BLACK_TIME. The hint text is
                            // entry 280 + iIndex of language table 10, which is 280 for item 0 and
                            // 281 for item 1.
                            m_iItemState = 1;
                            m_iItemIndex = iIndex;

                            StartCoroutine(BM_CoStartInGameEf(93, null, -1, -1, (int)v3Pos.x, (int)v3Pos.y));//achobj

                            if (!m_goBgBlack.activeInHierarchy)
                            {
                                m_goBgBlack.SetActive(true);
                                m_goBgBlack.GetComponent<TweenAlpha>().duration = SKILL_EF_BG_BLACK_TIME;
                                m_goBgBlack.GetComponent<TweenAlpha>().from = 0;
                                m_goBgBlack.GetComponent<TweenAlpha>().to = 0.8f;
                                m_goBgBlack.GetComponent<TweenAlpha>().PlayForward();
                            }

                            if (!m_goItemUseText.activeInHierarchy)
                            {
                                m_goItemUseText.SetActive(true);
                                m_goItemUseText.transform.GetChild(0).GetComponent<UILabel>().text = BM_cAppController.Instance.sLanguage[10][280 + iIndex].strOutString;
                            }
                        }
                    }
                }
                else if (m_iItemState == 1)
                {
                    // Pressing the armed button again cancels it. A press on the other item button
                    // while one is armed does nothing.
                    if (iIndex == 0 && m_iItemIndex == 0)
                    {
                        //아이템 취소
                        BM_ItemShowEfDestory();
                    }
                }
                break;
            case 1:
                if (m_iItemState == 0)
                {
                    if (!m_bCheckGameEnd && !BM_CheckDontTouch())
                    {
                        if (BM_cAppController.Instance.sUserInfo.iCrossItem == 0 && !BM_cUI_Ingame.Instance.bOpenItemPopup)
                        {
                            //#십자 터치시 맵을 깨트리는 기능(Cross Item) 무료 아이템 1회 제공 추가(앱 최초 실행 시에만)
                            BM_cUI_Ingame.Instance.OpenItemBuyPopup(iIndex);
                        }
                        else
                        {
                            m_iItemState = 1;
                            m_iItemIndex = iIndex;

                            StartCoroutine(BM_CoStartInGameEf(93, null, -1, -1, (int)v3Pos.x, (int)v3Pos.y));//achobj

                            if (!m_goBgBlack.activeInHierarchy)
                            {
                                m_goBgBlack.SetActive(true);
                                m_goBgBlack.GetComponent<TweenAlpha>().duration = SKILL_EF_BG_BLACK_TIME;
                                m_goBgBlack.GetComponent<TweenAlpha>().from = 0;
                                m_goBgBlack.GetComponent<TweenAlpha>().to = 0.8f;
                                m_goBgBlack.GetComponent<TweenAlpha>().PlayForward();
                            }

                            if (!m_goItemUseText.activeInHierarchy)
                            {
                                m_goItemUseText.SetActive(true);
                                m_goItemUseText.transform.GetChild(0).GetComponent<UILabel>().text = BM_cAppController.Instance.sLanguage[10][280 + iIndex].strOutString;
                            }
                        }
                    }
                }
                else if (m_iItemState == 1)
                {
                    if (iIndex == 1 && m_iItemIndex == 1)
                    {
                        //아이템 취소
                        BM_ItemShowEfDestory();
                    }
                }
                break;
            case 2:
                // The time item skips the m_iItemState and m_bCheckGameEnd tests that items 0 and
                // 1 use, and it never enters state 1.
                if (!BM_CheckDontTouch())
                {
                    if (BM_cAppController.Instance.sUserInfo.iTimeItem == 0 && !BM_cUI_Ingame.Instance.bOpenItemPopup)
                    {
                        //#Time attack 모드에서 시간을 일정시간 증가 시키는 기능(Plus 10sec) 무료 아이템 1회 제공 추가(앱 최초 실행 시에만)
                        //3항버튼타입:#검정시작버튼강조 유료과금 결재 및 무료 구매 버튼 추가(캐릭터 구매,아이템구매에 공통 제공[화면 밖의 외부 영역 클릭 시 단순한 팝업 종료는 없고 스크립터가 순차적으로 제시되도록])
                        BM_cUI_Ingame.Instance.OpenItemBuyPopup(iIndex);
                    }
                    else
                    {
                        // Time and play are paused while the box is open. Both answers go through
                        // BM_ActiveItemTime, which resumes play; only yes adds time and spends an
                        // item. The shop value is passed to the box as its last argument.
                        m_bConceptTimeStop = true;
                        bPlayGame = false;
                        BM_cAppController.Instance.OpenMsgBox(198, 199, null, BM_eMsgboxType.eMSG_YESNO, null,
                            () =>
                            {
                                BM_ActiveItemTime(true);
                            }
                            ,
                            () =>
                            {
                                BM_ActiveItemTime(false);
                            }
                            , false, BM_cAppController.Instance.m_asShopData[(int)BM_eShopInfoIndex.S19_TimeAttackItem].iItemValue);
                    }
                }
                break;
            case 3:
                break;
        }
    }

    /// <summary>
    /// Uses the armed item on a tapped tile. The tile must pass BM_IsItemTile and fail
    /// BM_IsBlockTile; otherwise the tap is ignored and the item stays armed. Outside the tutorial
    /// one item of the armed kind is spent first. The count is pre-decremented so SetItemCount gets
    /// the new total, so 3 becomes 2.
    /// </summary>
    public void BM_PressItemBlock(int iTileY, int iTileX)
    {
        if (BM_cAppController.Instance.m_bTutorial)
        {
            if (!BM_TutorialCheckTouch(iTileY, iTileX, -1, -1))
            {
                return;
            }

            BM_cAppController.Instance.goTutoObject.GetComponent<BM_cTutoTalk>().DisableFinger();
        }

        if (BM_IsBlockTile(iTileY, iTileX) || !BM_IsItemTile(iTileY, iTileX))
        {
            return;
        }

        switch (m_iItemIndex)
        {
            case 0:
                if (!BM_cAppController.Instance.m_bTutorial)
                {
                    BM_cUI_Ingame.Instance.SetItemCount(0, --BM_cAppController.Instance.sUserInfo.iSingleItem);
                }
                break;
            case 1:
                if (!BM_cAppController.Instance.m_bTutorial)
                {
                    BM_cUI_Ingame.Instance.SetItemCount(1, --BM_cAppController.Instance.sUserInfo.iCrossItem);
                }
                break;
        }
        
        BM_ActiveItemBlock(iTileY, iTileX, false);
    }

    //---------타이머 터지는 아이템을 눌렀을 때 발동하는 비젯코드
    public void BM_ActiveItemTime(bool bSuc)
    {
        bPlayGame = true;
        m_bConceptTimeStop = false;
        m_iItemState = 0;
        m_iItemIndex = 0;

        if (bSuc)
        {
            m_fConceptTime += BM_cAppController.Instance.m_asShopData[(int)BM_eShopInfoIndex.S19_TimeAttackItem].iItemValue;
            m_fMaxConceptTime += BM_cAppController.Instance.m_asShopData[(int)BM_eShopInfoIndex.S19_TimeAttackItem].iItemValue;

            BM_cUI_Ingame.Instance.SetItemCount(2, --BM_cAppController.Instance.sUserInfo.iTimeItem);
        }
    }

    //-----아이템 버튼을 누르고, 특수쿠키 타일을 누르면 발동되는 비젯코드[스킬효과 및 제거]
    public void BM_ActiveItemBlock(int iTileY, int iTileX, bool bTimeItem=false)
    {
        if (bTimeItem)
        {
        }
        else
        {
            goTileGuide.SetActive(false);

            Init_CookieHint();
            iCheckHintCnt = 0;
            m_iItemState = 2;//아이템이벤트 상태 돌입
            switch (m_iItemIndex)
            {
                case 0:                
                    // The effect goes at the tile's board position x*TILE_SIZE, -y*TILE_SIZE. If
                    // TILE_SIZE were 80, tile (2, 3) would give (240, -160).
                    int iPx = iTileX * TILE_SIZE;
                    int iPy = -iTileY * TILE_SIZE;
                    
                    this.StartCoroutine(BM_CoStartInGameEf(91, null, iTileY, iTileX, iPx, iPy, 0, 1.5f));//achobj

                    BM_cAppController.Instance.BM_PlaySoundEf(38, 0.5f);
                    break;
                case 1:
                    iPx = iTileX * TILE_SIZE;
                    iPy = -iTileY * TILE_SIZE;

                    this.StartCoroutine(BM_CoStartInGameEf(92, null, iTileY, iTileX, iPx, iPy, 0, 1));//achobj
                    // The cross item starts a second effect at the same position: its notes,
                    // effect 89 (Eff_089_ItemBell_Note), the value that BIG_BOSS_STAGE_INDEX2 holds.
                    this.StartCoroutine(BM_CoStartInGameEf(BIG_BOSS_STAGE_INDEX2, null, -1, -1, iPx, iPy, 0, 1.5f));
                    BM_cAppController.Instance.BM_PlaySoundEf(39, 0);
                    break;
            }
        }
    }

    /// <summary>
    /// True once the board has settled: nothing moving, matching, spawning or using a skill.
    /// </summary>
    bool BM_CheckBoardSettled()
    {
        return Check_DontMoveCookie(0) && m_bNoMoveNoShow && m_lUsingCharOrder.Count == 0 && m_iAutoMatchingCnt == 0;
    }

    /// <summary>
    /// Milk step: after a block breaks, settled milk spreads into the tiles around it; in the milk
    /// mission the stage end is checked once the board has settled.
    /// </summary>
    void BM_Process_Milk()
    {
        // A spread pass needs m_bCheckStartSpreadMilk raised and no spread running. The flag is
        // cleared before the scan, so one request produces exactly one pass.
        if (!bPlayGame) return;

        if (m_bCheckStartSpreadMilk && !bSpreadMilk)
        {
            m_bCheckStartSpreadMilk = false;
            int iKind;
            // Only the 9 by 9 window is scanned. The direction codes passed below are 1 for y+1, 2
            // for y-1, 3 for x-1 and 4 for x+1, and every call gets 0.5 as its last argument.
            for (int y = m_iStartTile2; y < m_iStartTile2 + 9; y++)
            {
                for (int x = m_iStartTile1; x < m_iStartTile1 + 9; x++)
                {
                    if (m_asTile[y, x].i3K_1 <= 0) continue;
                    // iKind 0 means milk of the current index m_iCurMilkIndex and 1 means any
                    // other milk. It picks the plane of m_aiCheckSpreadMilk and is passed on to
                    // BM_SpreadMilk.
                    iKind = (m_asTile[y, x].i3K_1 == m_iCurMilkIndex) ? 0 : 1;
                    // Only milk that has come to rest spreads again; milk still spreading goes on
                    // by itself.
                    if (m_aiCheckSpreadMilk[iKind, y, x] < 3) continue;
                    // Sides off the map are skipped; BM_SpreadMilk reads the neighbour first.
                    if (y + 1 < m_iMapSizeH) BM_SpreadMilk(y, x, y, x, 1, iKind, 0.5f);
                    if (y - 1 >= 0) BM_SpreadMilk(y, x, y, x, 2, iKind, 0.5f);
                    if (x - 1 >= 0) BM_SpreadMilk(y, x, y, x, 3, iKind, 0.5f);
                    if (x + 1 < m_iMapSizeW) BM_SpreadMilk(y, x, y, x, 4, iKind, 0.5f);
                }
            }
        }

        // The end check runs only in mission kind 1, with no spread running and a settled board.
        // It repeats on every frame while these conditions hold.
        if (m_iMissionKind == 1 && !m_bCheckGameEnd && !bSpreadMilk && BM_CheckBoardSettled())
        {
            BM_CheckGameEnd();
        }
    }

    /// <summary>
    /// A buried duck is saved once every tile of its square is free of blocks; its image then flies
    /// to the mission slot of the current map, which counts it.
    /// </summary>
    void BM_Process_SaveDuck()
    {
        if (!bPlayGame || m_bCheckGameEnd) return;

        for (int i = 0; i < MAX_DUCK_CNT; i++)
        {
            // Slots with size 0, already saved, or not yet placed are skipped. All MAX_DUCK_CNT
            // slots are checked every frame.
            if (m_asDuckInfo[i].iDuckSize <= 0 || m_asDuckInfo[i].bSave || !m_asDuckInfo[i].bSetting) continue;

            int iTempX = m_asDuckInfo[i].iDuckTileX;
            int iTempY = m_asDuckInfo[i].iDuckTileY;
            int iSize = m_asDuckInfo[i].iDuckSize;
            bool bFree = true;
            // The square spans iSize columns from iDuckTileX and iSize rows from iDuckTileY, so
            // size 3 checks 9 tiles. Any i4B_123 above 0 stops the scan early.
            for (int k = 0; k < iSize && bFree; k++)
            {
                for (int l = 0; l < iSize; l++)
                {
                    if (m_asTile[iTempY + l, iTempX + k].i4B_123 > 0)
                    {
                        bFree = false;
                        break;
                    }
                }
            }
            if (!bFree) continue;

            // bSave is set before the effects, so each duck is saved and scored once and later
            // frames skip it.
            m_asDuckInfo[i].bSave = true;
            BM_SetPlayScore(SCORE_MISSION);

            Vector3 v3TempOut;
            GameObject goTempA = BM_CreateDuckMissionImg(i, out v3TempOut);
            // The image starts over the centre of the duck's square.
            float fPosX = BM_PosCookie2Char(0, iTempX, AdjustCookieCharUIPosGap(4)) + (iSize - 1) * TILE_SIZE * 0.5f;
            // Half of (iSize - 1) tiles is added across and down from the anchor, so a 3-tile
            // duck's image moves one full tile each way.
            float fPosY = BM_PosCookie2Char(1, iTempY, AdjustCookieCharUIPosGap(5)) - (iSize - 1) * TILE_SIZE * 0.5f;
            goTempA.transform.localPosition = new Vector3(fPosX, fPosY, 0.0f);
            goTempA.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
            // Scale is iSize / 3, so a 3-tile duck keeps full size and a 2-tile duck shrinks to
            // two thirds.
            goTempA.transform.localScale = new Vector3(iSize / 3.0f, iSize / 3.0f, 1.0f);

            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(3, 0.0f, false);
            StartCoroutine(BM_CoStartFlyObjectEf(goTempA, 0, m_iIngameMapNum, iSize, v3TempOut.x, v3TempOut.y, 1, 1.0f / 3.0f, 0.0f));

            // The duck drawn on the anchor's layer 1 leaves the board.
            BM_SetBlockImg(iTempY, iTempX, 1, null);
        }

        // The end check runs on every settled frame, including frames where no duck was saved.
        if (BM_CheckBoardSettled())
        {
            BM_CheckGameEnd();
        }
    }

    /// <summary>
    /// A flowerpot duck is saved when milk reaches any tile of its square.
    /// </summary>
    void BM_Process_MixDuck()
    {
        if (!bPlayGame || m_bCheckGameEnd) return;

        for (int i = 0; i < MAX_DUCK_CNT; i++)
        {
            if (m_asDuckInfo[i].iDuckSize <= 0 || m_asDuckInfo[i].bSave || !m_asDuckInfo[i].bSetting) continue;

            int iTempX = m_asDuckInfo[i].iDuckTileX;
            int iTempY = m_asDuckInfo[i].iDuckTileY;
            bool bMilk = false;
            // Any tile of the square with i3K_1 above 0 counts as milk. BM_CheckMixDuck gets the
            // anchor tile and is called on every frame this holds while bSave stays false.
            for (int k = 0; k < m_asDuckInfo[i].iDuckSize && !bMilk; k++)
            {
                for (int l = 0; l < m_asDuckInfo[i].iDuckSize; l++)
                {
                    if (m_asTile[iTempY + l, iTempX + k].i3K_1 > 0)
                    {
                        bMilk = true;
                        break;
                    }
                }
            }
            if (bMilk)
            {
                BM_CheckMixDuck(iTempY, iTempX);
            }
        }

        // Unlike the save step, this end check also waits for bSpreadMilk to clear.
        if (!bSpreadMilk && BM_CheckBoardSettled())
        {
            BM_CheckGameEnd();
        }
    }

    /// <summary>
    /// Cheese grows after a move that removed none; once the board settles after a removal the
    /// turn's mark is cleared, and the stage end is checked.
    /// </summary>
    void BM_Process_DelCheese()
    {
        if (!bPlayGame || m_bCheckGameEnd) return;

        if (BM_CheckBoardSettled())
        {
            // Only the value 1 is reset, and only while cheese is in use; other counts are left as
            // they are.
            if (m_bUsingCheese && m_iCheckCheeseCnt == 1)
            {
                m_iCheckCheeseCnt = 0;
            }
            BM_CheckGameEnd();
        }
    }

    /// <summary>
    /// Collected cookies are counted when they reach their slot; only the end check is left here.
    /// </summary>
    void BM_Process_CollectCookie()
    {
        if (!bPlayGame || m_bCheckGameEnd) return;

        if (BM_CheckBoardSettled())
        {
            BM_CheckGameEnd();
        }
    }

    /// <summary>
    /// Cage stages have no per-frame work here beyond the stage-end check on a settled board.
    /// </summary>
    void BM_Process_EscapeCage()
    {
        if (!bPlayGame || m_bCheckGameEnd) return;

        if (BM_CheckBoardSettled())
        {
            BM_CheckGameEnd();
        }
    }

    /// <summary>
    /// Fruit stages share the same stage-end check on a settled board as the cage and collect
    /// steps.
    /// </summary>
    void BM_Process_MatchFruits()
    {
        if (!bPlayGame || m_bCheckGameEnd) return;

        if (BM_CheckBoardSettled())
        {
            BM_CheckGameEnd();
        }
    }
}

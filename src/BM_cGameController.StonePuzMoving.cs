/*
 * Drives three kinds of board objects for this controller: slot-machine tiles, animated "volca
 * choco" objects and sliding stone-puzzle pieces. The two BM_CoProcess coroutines loop forever,
 * one on a 0.05 s tick and one on a 0.1 s tick. Each tick they copy entries out of
 * m_lSlotMachineInfo or m_lVolcaChocoInfo, change them and write them back. For the stone puzzle,
 * BM_MovingStonePuzObj turns accumulated drag deltas into a collision-checked direction and starts
 * BM_CoAutoMoveStonePuzObj. That coroutine slides the piece a full 74 units, commits its new tile
 * and checks the 9x9 window for completion. BM_DoneMoving finalizes any leftover offset when a
 * touch ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
    /// <summary>
    /// Each 0.05 s tick has three phases. First it re-rolls the image of every spinning slot. Then
    /// it clears bMakeCookie for groups whose slot is two draws from stopping. Last it pays out
    /// groups in which a slot completed this tick.
    /// </summary>
    private IEnumerator BM_CoProcess_SlotMachine()
    {
        // Tick counter that drives the 16-step blink of completed slots; it wraps to 0 after
        // 199999999 so it never overflows.
        int iFrmCnt = 0;
        // Group indices (iSlotMachineIndex) of slots that completed on this tick; cleared at the
        // start of each tick.
        List<int> lDoneIdx = new List<int>();
        while (true)
        {
            iFrmCnt++;
            if (iFrmCnt > 199999999)
            {
                iFrmCnt = 0;
            }
            int iRnd = 0;
            bool bCheck = false;
            lDoneIdx.Clear();
            int i = 0;
            while (i < m_lSlotMachineInfo.Count)
            {
                _sSlotMachineInfo sSlotInfo = m_lSlotMachineInfo[i];
                // An iSlotMachineAniCnt of -1 means the slot is idle, and completed slots are
                // skipped, so only slots still counting up get a new image.
                if (!sSlotInfo.bComplete && sSlotInfo.iSlotMachineAniCnt > -1)
                {
                    GameObject goObj = sSlotInfo.goSlotMachineObj;
                    int iValue = sSlotInfo.iSlotMachineCurImgNum;
                    // Redraws until the chosen image number is neither 302 nor 306, so those two
                    // are never shown while spinning.
                    while (true)
                    {
                        iRnd = UnityEngine.Random.Range(0, sSlotInfo.iSlotMachineMaxImgCnt);
                        // A draw that repeats the image already shown is stepped to the next
                        // entry, wrapping to 0. For example, with 6 images, a draw of 5 that
                        // repeats becomes 0, so the picture changes on every tick unless the
                        // stepped entry holds the same number.
                        if (297 + sSlotInfo.aiImgNum[iRnd] == iValue)
                        {
                            iRnd++;
                            if (iRnd >= sSlotInfo.iSlotMachineMaxImgCnt)
                            {
                                iRnd = 0;
                            }
                        }
                        sSlotInfo.iSlotMachineCurImgNum = 297 + sSlotInfo.aiImgNum[iRnd];
                        if (sSlotInfo.iSlotMachineCurImgNum != 302 && sSlotInfo.iSlotMachineCurImgNum != 306)
                        {
                            break;
                        }
                    }

                    // The sprite index is the image number, 297 plus the entry from aiImgNum.
                    goObj.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[sSlotInfo.iSlotMachineCurImgNum];
                    sSlotInfo.iSlotMachineAniCnt++;
                    // After 15 draws the slot stops and is marked idle with -1, so it is skipped
                    // on later ticks.
                    if (sSlotInfo.iSlotMachineAniCnt >= 15)
                    {
                        sSlotInfo.iSlotMachineAniCnt = -1;
                        // Completion depends on the index of the 15th draw being 5, not on which
                        // image was shown. A slot that stops on any other index goes idle without
                        // completing.
                        if (iRnd == 5)
                        {
                            sSlotInfo.bComplete = true;
                            // bCheck records that at least one slot completed this tick. Group
                            // payouts below are only evaluated for the groups of such slots.
                            sSlotInfo.goSlotMachineEfObj.SetActive(value: true);
                            bCheck = true;
                            lDoneIdx.Add(sSlotInfo.iSlotMachineIndex);
                        }
                    }
                }
                // Completed slots blink their effect object over a 16-tick cycle: full alpha on
                // ticks 0 to 9, half on 10, 11, 14 and 15, and invisible on 12 and 13. That is 0.8
                // s per cycle at 0.05 s per tick.
                if (sSlotInfo.bComplete)
                {
                    GameObject goObj = sSlotInfo.goSlotMachineEfObj;
                    switch (iFrmCnt % 16)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                            goObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                            break;
                        case 10:
                        case 11:
                        case 14:
                        case 15:
                            goObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f);
                            break;
                        case 12:
                        case 13:
                            goObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
                            break;
                    }
                }
                // The entry is a copy, so changes only take effect once written back here.
                m_lSlotMachineInfo[i] = sSlotInfo;
                i++;
            }

            // A count of 13 is read after this tick's increment, so it fires two draws before the
            // slot stops. At that point bMakeCookie is cleared on every slot that shares its group
            // index, the slot itself included.
            for (i = 0; i < m_lSlotMachineInfo.Count; i++)
            {
                if (m_lSlotMachineInfo[i].iSlotMachineAniCnt == 13)
                {
                    int iValue = m_lSlotMachineInfo[i].iSlotMachineIndex;
                    int j = 0;
                    while (j < m_lSlotMachineInfo.Count)
                    {
                        if (m_lSlotMachineInfo[j].iSlotMachineIndex == iValue)
                        {
                            _sSlotMachineInfo sSlotInfo2 = m_lSlotMachineInfo[j];
                            sSlotInfo2.bMakeCookie = false;
                            m_lSlotMachineInfo[j] = sSlotInfo2;
                        }
                        j++;
                    }
                }
            }

            if (bCheck)
            {
                // Group indices are expected to run from 1 to m_iSlotMachineMaxIdxCnt. Only groups
                // in lDoneIdx are examined.
                for (int l = 1; l <= m_iSlotMachineMaxIdxCnt; l++)
                {
                    if (!lDoneIdx.Contains(l))
                    {
                        continue;
                    }
                    int iValue = 0;
                    // Decides whether group l pays. It looks only at slots of type 0 to 2 whose
                    // tile lies inside the 9x9 window starting at (m_iStartTile1, m_iStartTile2).
                    // A single incomplete one sets iValue to 1 and stops the scan. iValue ends at
                    // 2 only if at least one such slot exists and all checked ones are complete.
                    for (i = 0; i < m_lSlotMachineInfo.Count; i++)
                    {
                        if (m_lSlotMachineInfo[i].iSlotMachineIndex != l)
                        {
                            continue;
                        }
                        if (m_lSlotMachineInfo[i].iSlotMachineType <= 2)
                        {
                            if (m_lSlotMachineInfo[i].ix < m_iStartTile1 || m_lSlotMachineInfo[i].ix >= m_iStartTile1 + 9)
                            {
                                continue;
                            }
                            if (m_lSlotMachineInfo[i].iy < m_iStartTile2 || m_lSlotMachineInfo[i].iy >= m_iStartTile2 + 9)
                            {
                                continue;
                            }
                            if (!m_lSlotMachineInfo[i].bComplete)
                            {
                                iValue = 1;
                                break;
                            }
                            iValue = 2;
                            // Records the zero-based group number for the mission UI. The last
                            // complete slot scanned sets it.
                            m_iUIMissionChkCnt = m_lSlotMachineInfo[i].iSlotMachineIndex - 1;
                        }
                    }
                    if (iValue != 2)
                    {
                        continue;
                    }
                    // One payout of 1500 points per qualifying group per tick. The loop below then
                    // launches an effect for each completed slot of the group, without the window
                    // test used above.
                    BM_SetPlayScore(1500);
                    for (i = 0; i < m_lSlotMachineInfo.Count; i++)
                    {
                        if (m_lSlotMachineInfo[i].iSlotMachineIndex != l || !m_lSlotMachineInfo[i].bComplete)
                        {
                            continue;
                        }
                        switch (m_lSlotMachineInfo[i].iSlotMachineType)
                        {
                            // Only types 0, 1 and 2 produce effects. Type 0 sends one object to
                            // the mission UI and goes to the next slot; types 1 and 2 fall through
                            // to the board scan.
                            default:
                                continue;
                            case 0:
                                {
                                    // Converts the slot's tile into a UI-space position for the
                                    // flying object, lowered by 37 on the y axis.
                                    float fDrawX = BM_PosCookie2Char(0, m_lSlotMachineInfo[i].ix, AdjustCookieCharUIPosGap(4));
                                    float fDrawY = BM_PosCookie2Char(1, m_lSlotMachineInfo[i].iy, AdjustCookieCharUIPosGap(5) - 37f);
                                    int iUIIndex = m_lSlotMachineInfo[i].iSlotMachineCurImgNum;
                                    Vector3 v3MovePos;
                                    // Gets the mission object for the slot's current image and
                                    // group. v3MovePos comes back as the point the fly effect
                                    // heads to.
                                    GameObject goBird = MonoSingleton<BM_cUI_Ingame>.Instance.TransformMissionObject(out v3MovePos, iUIIndex, m_lSlotMachineInfo[i].iSlotMachineIndex - 1, false);
                                    goBird.layer = 5;
                                    goBird.transform.localPosition = new Vector3(fDrawX, fDrawY, 0f);
                                    goBird.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                                    goBird.transform.localScale = new Vector3(1f, 1f, 1f);
                                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(3, 0f, false);
                                    StartCoroutine(BM_CoStartFlyObjectEf(goBird, 7, m_iIngameMapNum, 2, v3MovePos.x, v3MovePos.y, 1, 1f, 0.5f));
                                    continue;
                                }
                            case 1:
                            case 2:
                                break;
                        }
                        // Type 1 targets tiles whose i6B_123 is 24 and type 2 targets 25. iValue
                        // is reused as this target code.
                        switch (m_lSlotMachineInfo[i].iSlotMachineType)
                        {
                            case 1:
                                iValue = 24;
                                break;
                            case 2:
                                iValue = 25;
                                break;
                        }
                        int iIdx = m_lSlotMachineInfo[i].iSlotMachineCurImgNum;
                        for (int iy = 0; iy < m_iMapSizeH; iy++)
                        {
                            for (int ix = 0; ix < m_iMapSizeW; ix++)
                            {
                                // bCheck is reused per tile here. The group loop has already
                                // tested it, and it is reset at the start of the next tick.
                                bCheck = false;
                                _sTileInfo sTile = m_asTile[iy, ix];
                                if (sTile.i6B_123 == iValue)
                                {
                                    bCheck = true;
                                }
                                // A tile with code 26 also matches. For target 24 its i6B_45 must
                                // have a ones digit of 0, and for target 25 a tens digit of 0. For
                                // example, i6B_45 = 30 matches 24 but not 25, and 7 matches 25 but
                                // not 24.
                                if (sTile.i6B_123 == 26)
                                {
                                    if (iValue == 24 && sTile.i6B_45 % 10 == 0)
                                    {
                                        bCheck = true;
                                    }
                                    else if (iValue == 25 && sTile.i6B_45 / 10 == 0)
                                    {
                                        bCheck = true;
                                    }
                                }
                                if (bCheck)
                                {
                                    // Spawns a copy of the slot's current image on the trEtc layer
                                    // at the slot tile, 37 below its position, for each matching
                                    // board tile.
                                    GameObject goBird = Instantiate(m_goBlocks);
                                    goBird.GetComponent<SpriteRenderer>().sortingOrder = 0;
                                    goBird.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[iIdx];
                                    goBird.layer = 10;
                                    goBird.transform.parent = trEtc;
                                    goBird.transform.localPosition = new Vector3(m_lSlotMachineInfo[i].ix * TILE_SIZE, -m_lSlotMachineInfo[i].iy * TILE_SIZE - 37, 0f);
                                    goBird.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                                    goBird.transform.localScale = new Vector3(1f, 1f, 1f);
                                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(3, 0f, false);
                                    // Flies toward the matching tile at (ix*74, -iy*74), using
                                    // effect type 9 for slot type 1 and 10 for type 2. The id
                                    // packs the tile as iy*100+ix; for example, row 3, column 5
                                    // gives 305 and the target (370, -222).
                                    StartCoroutine(BM_CoStartFlyObjectEf(goBird, 9 + m_lSlotMachineInfo[i].iSlotMachineType - 1, iy * 100 + ix, 2, (float)ix * 74f, (float)(-iy) * 74f, 3, 1f, 0f));
                                }
                            }
                        }
                    }
                }
            }
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Animates every entry of m_lVolcaChocoInfo on a 0.1 s tick. Smoke always runs. The pulse of
    /// the step object runs only while bColorAni is false.
    /// </summary>
    private IEnumerator BM_CoProcess_VolcaChoco()
    {
        int iFrmCnt = 0;
        while (true)
        {
            iFrmCnt++;
            if (iFrmCnt > 199999999)
            {
                iFrmCnt = 0;
            }
            int i = 0;
            while (i < m_lVolcaChocoInfo.Count)
            {

                _sVolcaChocoInfo sVolcaInfo = m_lVolcaChocoInfo[i];

                // The smoke counter cycles 0 to 6, so smoke sprites 279 to 285 repeat every 7
                // ticks.
                sVolcaInfo.iVolcaChocoSmokeCnt++;
                if (sVolcaInfo.iVolcaChocoSmokeCnt > 6)
                {
                    sVolcaInfo.iVolcaChocoSmokeCnt = 0;
                }
                sVolcaInfo.goVolcaChocoSmokeObj.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[279 + sVolcaInfo.iVolcaChocoSmokeCnt];
                if (!sVolcaInfo.bColorAni)
                {
                    GameObject goObj;
                    // Only steps 1 and 2 pulse, each on its own object. A missing object skips the
                    // pulse; other step values do nothing.
                    switch (sVolcaInfo.iVolcaChocoStep)
                    {
                        case 1:
                            {
                                goObj = sVolcaInfo.goVolcaChoco2StepObj;
                                if (goObj == null)
                                {
                                    break;
                                }
                                // The scale is relative to a size of 3. For example, size 3 gives
                                // 1.0 and size 6 gives 2.0.
                                float fScale = (float)sVolcaInfo.iVolcaChocoSize / 3f;
                                // A 6-tick squash-and-fade cycle on the y axis. Ticks 1 and 4 set
                                // nothing, so the previous tick's scale and alpha stay.
                                switch (iFrmCnt % 6)
                                {
                                    case 0:
                                        goObj.transform.localScale = new Vector3(1f * fScale, 1f * fScale, 1f);
                                        goObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                                        break;
                                    case 2:
                                        goObj.transform.localScale = new Vector3(1f * fScale, 0.95f * fScale, 1f);
                                        goObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.85f);
                                        break;
                                    case 3:
                                        goObj.transform.localScale = new Vector3(1f * fScale, 0.9f * fScale, 1f);
                                        goObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.7f);
                                        break;
                                    case 5:
                                        goObj.transform.localScale = new Vector3(1f * fScale, 0.95f * fScale, 1f);
                                        goObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.85f);
                                        break;
                                }
                                break;
                            }
                        case 2:
                            {
                                goObj = sVolcaInfo.goVolcaChoco3StepObj;
                                if (goObj == null)
                                {
                                    break;
                                }
                                float fScale = (float)sVolcaInfo.iVolcaChocoSize / 3f;
                                // Same cycle as step 1, with a shallower squash (0.97 and 0.94)
                                // and a lowest alpha of 0.72.
                                switch (iFrmCnt % 6)
                                {
                                    case 0:
                                        goObj.transform.localScale = new Vector3(1f * fScale, 1f * fScale, 1f);
                                        goObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                                        break;
                                    case 2:
                                        goObj.transform.localScale = new Vector3(1f * fScale, 0.97f * fScale, 1f);
                                        goObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.85f);
                                        break;
                                    case 3:
                                        goObj.transform.localScale = new Vector3(1f * fScale, 0.94f * fScale, 1f);
                                        goObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.72f);
                                        break;
                                    case 5:
                                        goObj.transform.localScale = new Vector3(1f * fScale, 0.97f * fScale, 1f);
                                        goObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.85f);
                                        break;
                                }
                                break;
                            }
                    }
                }
                m_lVolcaChocoInfo[i] = sVolcaInfo;
                i++;
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Note the argument order: y first. Deltas add into m_iStoneTouchMvX/Y and nothing happens
    /// until either total reaches 24 in size. The totals, reduced modulo 74, are then tested
    /// against the board for the selected stone. If some movement survives the collision checks, a
    /// full automatic slide starts in that direction. The stone's transform is never moved here
    /// directly.
    /// </summary>
    public void BM_MovingStonePuzObj(int iGapY, int iGapX)
    {
        if (iGapX == 0 && iGapY == 0)
        {
            return;
        }
        m_iStoneTouchMvX += iGapX;
        m_iStoneTouchMvY += iGapY;
        // Small drags below 24 on both axes are only stored, so touch jitter does not start a
        // move.
        if (Mathf.Abs(m_iStoneTouchMvX) < 24 && Mathf.Abs(m_iStoneTouchMvY) < 24)
        {
            return;
        }
        // From here on the accumulated totals are used, not the latest delta. They are cleared
        // only when BM_CoAutoMoveStonePuzObj ends.
        iGapX = m_iStoneTouchMvX;
        iGapY = m_iStoneTouchMvY;
        // A nonzero exact multiple of 74 is pushed one unit further from zero so the modulo below
        // does not erase it. For example, 148 becomes 149 and then 1, and -74 becomes -75 and then
        // -1.
        if (iGapX != 0 && iGapX % 74 == 0)
        {
            if (iGapX > 0)
            {
                iGapX++;
            }
            else
            {
                iGapX--;
            }
        }
        if (iGapY != 0 && iGapY % 74 == 0)
        {
            if (iGapY > 0)
            {
                iGapY++;
            }
            else
            {
                iGapY--;
            }
        }
        // C# remainder keeps the sign of the dividend, so 100 becomes 26 and -100 becomes -26, and
        // the direction survives.
        iGapX %= 74;
        iGapY %= 74;
        for (int i = 0; i < m_lStonePuzObjInfo.Count; i++)
        {
            // Only the entry matching both selected ids is handled, and the method ends after the
            // first match.
            if (m_lStonePuzObjInfo[i].iStoneObjIdx == m_iStoneSelObjIdx && m_lStonePuzObjInfo[i].iStoneIdx == m_iStoneSelIdx)
            {
                int ix = m_lStonePuzObjInfo[i].ix;
                int iy = m_lStonePuzObjInfo[i].iy;
                int iLayer = 2;
                // Works from the current local position of layer 2 of the block object at the
                // stone's stored tile.
                int iPosX = (int)m_asBlockObj[iy, ix].atrLayer[iLayer].localPosition.x;
                int iPosY = (int)m_asBlockObj[iy, ix].atrLayer[iLayer].localPosition.y;
                // Pieces 402 to 408 have positions offset by 37, half of 74. Adding it back lets
                // the alignment test below use multiples of 74.
                switch (m_lStonePuzObjInfo[i].iStoneBlockNum)
                {
                    case 402:
                    case 403:
                    case 404:
                    case 405:
                    case 406:
                    case 407:
                    case 408:
                        iPosX += 37;
                        iPosY += 37;
                        break;
                }
                // The axis is chosen again only while the piece sits exactly on the 74 grid.
                // Between grid points the previous axis in m_bStonePuzMoveDir stays locked. A tie
                // in size chooses vertical (true).
                if (iPosX % 74 == 0 && iPosY % 74 == 0)
                {
                    if (Mathf.Abs(iGapX) > Mathf.Abs(iGapY))
                    {
                        m_bStonePuzMoveDir = false;
                    }
                    else
                    {
                        m_bStonePuzMoveDir = true;
                    }
                }
                if (m_bStonePuzMoveDir)
                {
                    iGapX = 0;
                }
                else
                {
                    iGapY = 0;
                }
                // iChk codes the direction: 1 is negative y, 2 positive y, 3 negative x, 4
                // positive x. A zero gap on the chosen axis leaves the outer loop without moving
                // anything.
                int iChk;
                if (iGapY == 0)
                {
                    if (iGapX < 0)
                    {
                        iChk = 3;
                    }
                    else
                    {
                        if (iGapX <= 0)
                        {
                            break;
                        }

                        iChk = 4;
                    }
                }
                else
                {
                    if (iGapY < 0)
                    {
                        iChk = 1;
                    }
                    else
                    {
                        if (iGapY <= 0)
                        {
                            break;
                        }

                        iChk = 2;
                    }
                }
                // Pass 0 handles x and pass 1 handles y. Because one axis was zeroed above, only
                // one pass does any work.
                for (int j = 0; j < 2; j++)
                {
                    if (j == 0)
                    {
                        if (iGapX < 0)
                        {
                            iChk = 3;
                        }
                        else
                        {
                            if (iGapX <= 0)
                            {
                                continue;
                            }

                            iChk = 4;
                        }
                    }
                    else if (iGapY < 0)
                    {
                        iChk = 1;
                    }
                    else
                    {
                        if (iGapY <= 0)
                        {
                            continue;
                        }

                        iChk = 2;
                    }
                    // The retry loop is bounded by BM_CheckWhileCnt, and m_iRunCnt and
                    // m_bRunCntCheck are reset before it starts.
                    m_iRunCnt = 0;
                    m_bRunCntCheck = true;
                    while (!BM_CheckWhileCnt())
                    {
                        if (j == 0)
                        {
                            m_v3SetValue.Set(iGapX, 0f, 0f);
                        }
                        else
                        {
                            m_v3SetValue.Set(0f, iGapY, 0f);
                        }
                        // Tests the position the piece would have after the gap, not its current
                        // one.
                        Vector3 localPosition = m_asBlockObj[iy, ix].atrLayer[iLayer].localPosition;
                        localPosition += m_v3SetValue;
                        int iStartX = 0;
                        int iStartY = 0;
                        int iEndSize = 0;
                        int iEndSize2 = 0;
                        // Per piece number, sets the rectangle the piece covers at the test
                        // position. It is a corner offset from the position plus two extents in
                        // multiples of 74, passed in that order to BM_CheckStonePuzMovingScope.
                        switch (m_lStonePuzObjInfo[i].iStoneBlockNum)
                        {
                            case 401:
                                iStartX = (int)localPosition.x;
                                iStartY = (int)localPosition.y;
                                iEndSize = 74;
                                iEndSize2 = 74;
                                break;
                            case 402:
                                iStartX = (int)localPosition.x - 37;
                                iStartY = (int)localPosition.y + 37;
                                iEndSize = 74;
                                iEndSize2 = 148;
                                break;
                            case 403:
                            case 404:
                            case 407:
                                iStartX = (int)localPosition.x - 37;
                                iStartY = (int)localPosition.y + 37;
                                iEndSize = 148;
                                iEndSize2 = 74;
                                break;
                            case 405:
                            case 406:
                                iStartX = (int)localPosition.x - 37;
                                iStartY = (int)localPosition.y - 37;
                                iEndSize = 148;
                                iEndSize2 = 74;
                                break;
                            case 408:
                                iStartX = (int)localPosition.x - 37;
                                iStartY = (int)localPosition.y + 37;
                                iEndSize = 148;
                                iEndSize2 = 148;
                                break;
                            case 409:
                                iStartX = (int)localPosition.x - 74;
                                iStartY = (int)localPosition.y + 74;
                                iEndSize = 148;
                                iEndSize2 = 222;
                                break;
                            case 410:
                                iStartX = (int)localPosition.x - 74;
                                iStartY = (int)localPosition.y + 74;
                                iEndSize = 222;
                                iEndSize2 = 148;
                                break;
                            case 411:
                                iStartX = (int)localPosition.x - 74;
                                iStartY = (int)localPosition.y + 74;
                                iEndSize = 222;
                                iEndSize2 = 222;
                                break;
                            case 412:
                            case 415:
                                iStartX = (int)localPosition.x - 74;
                                iStartY = (int)localPosition.y + 74;
                                iEndSize = 222;
                                iEndSize2 = 74;
                                break;
                            case 413:
                            case 414:
                                iStartX = (int)localPosition.x - 74;
                                iStartY = (int)localPosition.y - 74;
                                iEndSize = 222;
                                iEndSize2 = 74;
                                break;
                        }
                        // Each extent loses one unit, so a span of 74 from an aligned start ends
                        // at 73 and does not reach the next multiple of 74.
                        iEndSize--;
                        iEndSize2--;
                        int iChk2 = BM_CheckStonePuzMovingScope(iStartX, iStartY, iEndSize, iEndSize2, iChk);
                        bool bMulti = false;
                        // Pieces 404 to 407 and 412 to 415 have a second rectangle that is tested
                        // too. For other pieces the values set here are not used, because iChk3
                        // stays -1.
                        switch (m_lStonePuzObjInfo[i].iStoneBlockNum)
                        {
                            case 404:
                            case 405:
                                iStartX = (int)localPosition.x + 37;
                                iStartY = (int)localPosition.y + 37;
                                iEndSize = 74;
                                iEndSize2 = 148;
                                bMulti = true;
                                break;
                            case 406:
                            case 407:
                                iStartX = (int)localPosition.x - 37;
                                iStartY = (int)localPosition.y + 37;
                                iEndSize = 74;
                                iEndSize2 = 148;
                                bMulti = true;
                                break;
                            case 412:
                            case 413:
                                iStartX = (int)localPosition.x + 74;
                                iStartY = (int)localPosition.y + 74;
                                iEndSize = 74;
                                iEndSize2 = 222;
                                bMulti = true;
                                break;
                            case 414:
                            case 415:
                                iStartX = (int)localPosition.x - 74;
                                iStartY = (int)localPosition.y + 74;
                                iEndSize = 74;
                                iEndSize2 = 222;
                                bMulti = true;
                                break;
                        }
                        iEndSize--;
                        iEndSize2--;
                        int iChk3;
                        if (bMulti)
                        {
                            iChk3 = BM_CheckStonePuzMovingScope(iStartX, iStartY, iEndSize, iEndSize2, iChk);
                        }
                        else
                        {
                            iChk3 = -1;
                        }
                        // A result of -1 from every tested rectangle accepts the gap. Otherwise
                        // the gap shrinks by one toward zero and the test repeats. For example, a
                        // blocked gap of 26 tries 25, 24 and so on, and gives up at 0.
                        if (iChk2 == -1 && iChk3 == -1)
                        {
                            break;
                        }
                        if (iChk == 1)
                        {
                            iGapY++;
                            if (iGapY >= 0)
                            {
                                break;
                            }
                        }
                        else if (iChk == 2)
                        {
                            iGapY--;
                            if (iGapY <= 0)
                            {
                                break;
                            }
                        }
                        else if (iChk == 3)
                        {
                            iGapX++;
                            if (iGapX >= 0)
                            {
                                break;
                            }
                        }
                        else
                        {
                            if (iChk != 4)
                            {
                                continue;
                            }

                            iGapX--;
                            if (iGapX <= 0)
                            {
                                break;
                            }
                        }
                    }
                }
                // A move starts only if some gap remains in the direction coded by iChk.
                bool bChk = false;
                switch (iChk)
                {
                    case 1:
                        if (iGapY < 0)
                        {
                            bChk = true;
                        }
                        break;
                    case 2:
                        if (iGapY > 0)
                        {
                            bChk = true;
                        }
                        break;
                    case 3:
                        if (iGapX < 0)
                        {
                            bChk = true;
                        }
                        break;
                    case 4:
                        if (iGapX > 0)
                        {
                            bChk = true;
                        }
                        break;
                }
                if (bChk)
                {
                    StartCoroutine(BM_CoAutoMoveStonePuzObj(i, iChk));
                }
                // Stops after the selected stone, whether or not it moved.
                break;
            }
        }
    }

    /// <summary>
    /// Called when a touch ends. If the selected stone still has a partial iMovingX/Y offset, the
    /// auto-move coroutine finalizes it. Otherwise the selection is cleared at once.
    /// </summary>
    public void BM_DoneMoving()
    {
        bool bCheck = true;
        for (int i = 0; i < m_lStonePuzObjInfo.Count; i++)
        {
            if (m_lStonePuzObjInfo[i].iStoneObjIdx == m_iStoneSelObjIdx && m_lStonePuzObjInfo[i].iStoneIdx == m_iStoneSelIdx && (m_lStonePuzObjInfo[i].iMovingY != 0 || m_lStonePuzObjInfo[i].iMovingX != 0))
            {
                bCheck = false;
                // Direction 0 adds no movement in the coroutine, so it only runs the commit step
                // on the existing offset and then clears the selection.
                StartCoroutine(BM_CoAutoMoveStonePuzObj(i, 0));
                break;
            }
        }
        if (bCheck)
        {
            m_iStoneSelObjIdx = 0;
            m_iStoneSelIdx = 0;
        }
    }

    /// <summary>
    /// Slides one stone entry by exactly 74 units in direction iDir (1 to 4, or 0 for no movement).
    /// It then turns the accumulated offset into a tile change and redraws the piece at its new
    /// tile. Finally it releases the touch lock and clears the selection.
    /// </summary>
    private IEnumerator BM_CoAutoMoveStonePuzObj(int iArrIdx, int iDir)
    {
        int iLayer = 2;
        int iMoveSpeed = 25;
        int iTotMove = 0;

        _sStonePuzInfo sStonePuzInfo = m_lStonePuzObjInfo[iArrIdx];
        // Only one slide runs at a time. While m_bStoneDontTouch is set, or this entry is already
        // sliding, the request is dropped and nothing is reset.
        if (m_bStoneDontTouch || sStonePuzInfo.bAutoMoving)
        {
            yield break;
        }
        m_bStoneDontTouch = true;
        int iTileX = sStonePuzInfo.ix;
        int iTileY = sStonePuzInfo.iy;
        sStonePuzInfo.bAutoMoving = true;
        m_lStonePuzObjInfo[iArrIdx] = sStonePuzInfo;
        int iLoopCnt = 1;
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(58, 0f, false);
        // Moves 25 units per frame, and the last step is clamped so the total is exactly 74: 25,
        // 25, then 24 over three frames. With direction 0 the same three frames pass with no
        // movement.
        while (iTotMove < 74)
        {
            if (iTotMove + iMoveSpeed > 74)
            {
                iMoveSpeed = 74 - iTotMove;
            }
            // Re-reads the entry each frame so the write-back below starts from the list's current
            // copy.
            sStonePuzInfo = m_lStonePuzObjInfo[iArrIdx];
            int iMoveGapX = 0;
            int iMoveGapY = 0;
            switch (iDir)
            {
                case 1:
                    iMoveGapY = -iMoveSpeed;
                    break;
                case 2:
                    iMoveGapY = iMoveSpeed;
                    break;
                case 3:
                    iMoveGapX = -iMoveSpeed;
                    break;
                case 4:
                    iMoveGapX = iMoveSpeed;
                    break;
            }
            iTotMove += Mathf.Abs(iMoveSpeed);
            sStonePuzInfo.iMovingX += iMoveGapX;
            sStonePuzInfo.iMovingY += iMoveGapY;
            m_v3SetValue.Set(iMoveGapX, iMoveGapY, 0f);
            // Moves the layer-2 transform of the original tile. The tile indices stay fixed until
            // the commit below.
            m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localPosition += m_v3SetValue;
            m_lStonePuzObjInfo[iArrIdx] = sStonePuzInfo;
            iLoopCnt++;
            yield return null;
        }
        // bAutoMoving is cleared before the commit, so the entry can be moved again afterwards.
        sStonePuzInfo = m_lStonePuzObjInfo[iArrIdx];
        sStonePuzInfo.bAutoMoving = false;
        m_lStonePuzObjInfo[iArrIdx] = sStonePuzInfo;
        if (sStonePuzInfo.iMovingY != 0 || sStonePuzInfo.iMovingX != 0)
        {
            sStonePuzInfo = m_lStonePuzObjInfo[iArrIdx];
            // Converts the offset to whole tiles. Screen y is negated so rows grow downward:
            // iMovingY = -74 gives a row gap of +1. Integer division truncates, so an offset under
            // 74 in size gives 0, commits nothing and keeps the offset in the entry.
            int iTileGapX = sStonePuzInfo.iMovingX / 74;
            int iTileGapY = -sStonePuzInfo.iMovingY / 74;
            if (iTileGapX != 0 || iTileGapY != 0)
            {
                // Clears the piece's data at the old tile, using object index 0, before writing it
                // at the new one.
                BM_SetStonePuzObjData(0, sStonePuzInfo.iStoneBlockNum, iTileY, iTileX, false);
                sStonePuzInfo.ix = iTileX + iTileGapX;
                sStonePuzInfo.iy = iTileY + iTileGapY;
                sStonePuzInfo.iMovingX = 0;
                sStonePuzInfo.iMovingY = 0;
                // The data is written at an anchor that differs by piece. For 405 and 413 it is
                // one row and column before the tile; for 409 to 412, 414 and 415 it is one after;
                // for all others it is the tile itself.
                switch (sStonePuzInfo.iStoneBlockNum)
                {
                    case 405:
                    case 413:
                        BM_SetStonePuzObjData(sStonePuzInfo.iStoneObjIdx, sStonePuzInfo.iStoneBlockNum, sStonePuzInfo.iy - 1, sStonePuzInfo.ix - 1, true);
                        break;
                    case 409:
                    case 410:
                    case 411:
                    case 412:
                    case 414:
                    case 415:
                        BM_SetStonePuzObjData(sStonePuzInfo.iStoneObjIdx, sStonePuzInfo.iStoneBlockNum, sStonePuzInfo.iy + 1, sStonePuzInfo.ix + 1, true);
                        break;
                    default:
                        BM_SetStonePuzObjData(sStonePuzInfo.iStoneObjIdx, sStonePuzInfo.iStoneBlockNum, sStonePuzInfo.iy, sStonePuzInfo.ix, true);
                        break;
                }
                // Places the piece at its new tile first, then resets the old tile's layer-2 image
                // and transform. The reset returns the transform to (iTileX*TILE_SIZE,
                // -iTileY*TILE_SIZE), undoing the slide offset.
                BM_SetStonePuzObj(sStonePuzInfo.iy, sStonePuzInfo.ix, sStonePuzInfo.iStoneBlockNum, iLayer);
                BM_SetBlockImg(iTileY, iTileX, iLayer, null);
                m_v3SetValue.Set(0f, 0f, 0f);
                m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                m_v3SetValue.Set(iTileX * TILE_SIZE, -iTileY * TILE_SIZE, 0f);
                m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localPosition = m_v3SetValue;
                m_v3SetValue.Set(1f, 1f, 1f);
                m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localScale = m_v3SetValue;
                m_lStonePuzObjInfo[iArrIdx] = sStonePuzInfo;
                bool bCheck = true;
                // The puzzle counts as solved when no tile in the 9x9 window at (m_iStartTile1,
                // m_iStartTile2) still has iD4_8 and iD4_7 both 1 with a piece code from 401 to
                // 415.
                for (int iy = m_iStartTile2; iy < m_iStartTile2 + 9; iy++)
                {
                    for (int ix = m_iStartTile1; ix < m_iStartTile1 + 9; ix++)
                    {
                        _sTileInfo sTile = m_asTile[iy, ix];
                        if (sTile.iD4_8 == 1 && sTile.iD4_7 == 1 && sTile.i4B_123 >= 401 && sTile.i4B_123 <= 415)
                        {
                            bCheck = false;
                            break;
                        }
                    }
                    if (!bCheck)
                    {
                        break;
                    }
                }
                // On a solve the timer is stopped, 1500 points are scored and the show coroutine
                // runs for m_iStoneMovingIdx.
                if (bCheck)
                {
                    m_bConceptTimeStop = true;
                    m_iStonePuzComplete = 1;
                    BM_SetPlayScore(1500);
                    StartCoroutine(BM_CoStonePuzShowObj(m_iStoneMovingIdx));
                }
            }
        }
        // Runs after every slide, even one with no tile change. It drops the drag totals and the
        // selection and releases the touch lock, so the next drag starts from zero.
        m_iStoneTouchMvX = 0;
        m_iStoneTouchMvY = 0;
        m_iStoneSelObjIdx = 0;
        m_iStoneSelIdx = 0;
        m_bStoneDontTouch = false;
    }
}

/*
 * Handles the stone puzzle's multi-cell pieces on the tile grid. BM_SetStonePuzObjData stamps or
 * clears a piece's footprint in m_asTile, using shape codes 401–415. BM_SetStonePuzObj places and
 * skins the piece's layer sprite, using BM_GetStonePuzObjImgNum to turn the shape code into a
 * sprite index. BM_CheckTouchStonePuz selects at most one piece by matching the touched tile's
 * iD0_78 and iD4_12 against m_lStonePuzObjInfo, and BM_CheckStonePuzMovingScope then checks
 * whether the strip of tiles along one edge of a moving box is free, letting the selected piece
 * pass over its own cells. BM_CoStonePuzShowObj copies the sprites of every piece with a given
 * stone index into their display objects and flashes them frame by frame. It then either calls
 * BM_SetShowtime or sets m_iStonePuzComplete to 2, which makes BM_CheckTouchStonePuz refuse
 * further touches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
    /// <summary>
    /// Runs as a Unity coroutine, one step per frame. It first prepares a display object for every
    /// entry whose iStoneIdx equals iIdx, then animates their _FlashAmount up and down. It only
    /// finishes once the flash value reaches -1, so stopping it earlier leaves m_iStonePuzComplete
    /// unchanged.
    /// </summary>
    private IEnumerator BM_CoStonePuzShowObj(int iIdx)
    {
        // Only layer 2 of each block is read here, so the piece image has to sit on that layer of
        // the tile at (iy, ix) for the copy to show it.
        int iLayer = 2;
        for (int i = 0; i < m_lStonePuzObjInfo.Count; i++)
        {
            _sStonePuzInfo sStonePuzInfo = m_lStonePuzObjInfo[i];
            if (sStonePuzInfo.iStoneIdx == iIdx)
            {
                int iTileX = sStonePuzInfo.ix;
                int iTileY = sStonePuzInfo.iy;
                // sprite.rect is the sprite's region, in pixels, inside a texture that may be
                // shared, so rect.min gives the offset to copy from.
                Rect rect = this.m_asBlockObj[iTileY, iTileX].asprrdrLayer[iLayer].sprite.rect;

                // The new texture matches the region's size and the source texture's format, and
                // is created without mipmaps.
                Texture2D sprImage = new Texture2D((int)rect.width, (int)rect.height, this.m_asBlockObj[iTileY, iTileX].asprrdrLayer[iLayer].sprite.texture.format, false);
                int iValueX = (int)rect.min.x;
                int iValueY = (int)rect.min.y;
                // Copies pixel by pixel, which requires the source texture to be readable. The
                // cost grows with width times height, e.g. 5,476 GetPixel/SetPixel pairs for a 74
                // by 74 region.
                for (int j = 0; j < rect.width; j++)
                {
                    for (int k = 0; k < rect.height; k++)
                    {
                        sprImage.SetPixel(j, k, this.m_asBlockObj[iTileY, iTileX].asprrdrLayer[iLayer].sprite.texture.GetPixel(iValueX + j, iValueY + k));
                    }
                }
                // Apply uploads the SetPixel changes; without it the sprite would show the
                // texture's initial contents.
                sprImage.Apply();
                // A pivot of (0.5, 0.5) centres the sprite, and 1 pixel per unit makes one texture
                // pixel one unit.
                sStonePuzInfo.goStoneShowObj.GetComponent<SpriteRenderer>().sprite = Sprite.Create(sprImage, new Rect(0f, 0f, (float)(sprImage.width), (float)(sprImage.height)), new Vector2(0.5f, 0.5f), 1f);

                // Local position, scale and rotation are copied from the layer transform, so the
                // display object lines up with the block only when both share the same parent
                // space.
                sStonePuzInfo.goStoneShowObj.transform.localPosition = this.m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localPosition;
                sStonePuzInfo.goStoneShowObj.transform.localScale = this.m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localScale;
                sStonePuzInfo.goStoneShowObj.transform.localRotation = this.m_asBlockObj[iTileY, iTileX].atrLayer[iLayer].localRotation;
                // Switches to a flash shader fed with the copied texture; _FlashAmount starts at 0
                // before the loop below changes it.
                sStonePuzInfo.goStoneShowObj.transform.GetComponent<Renderer>().material.shader = Shader.Find("Sprites/DefaultColorFlash");
                sStonePuzInfo.goStoneShowObj.transform.GetComponent<Renderer>().material.SetTexture("_MainTex", sprImage);
                sStonePuzInfo.goStoneShowObj.transform.GetComponent<Renderer>().material.SetFloat("_FlashAmount", 0f);
            }
            // Stores the local copy back at index i, the same copy-and-store pattern used wherever
            // this list is touched.
            m_lStonePuzObjInfo[i] = sStonePuzInfo;
        }
        // While bUp is false the flash value rises; once it reaches fRainBowStartWaitTime it turns
        // and falls until -1.
        bool bUp = false;
        float fFlash = 0f;

        // The 0.06 step is applied per frame, so the animation speed follows the frame rate. With
        // a threshold of 1.2, for example, the value climbs for about 20 frames and then falls for
        // about 37 more before passing -1.
        while (true)
        {
            if (bUp)
            {
                fFlash -= 0.06f;
                // The frame that reaches -1 exits before writing to the material, so the last
                // value shown is the previous frame's value, which is still above -1.
                if (fFlash <= -1f)
                {
                    // Only mission kind 0 with boss deck 22 and m_fConceptTime of at least 1 goes
                    // to BM_SetShowtime(16, true); on that path m_iStonePuzComplete is not set
                    // here.
                    if (m_iMissionKind == 0 && this.sIngameBossChar.aiCharDeck == 22 && m_fConceptTime >= 1f)
                    {
                        BM_SetShowtime(16, true);
                    }
                    else
                    {
                        // A value of 2 makes BM_CheckTouchStonePuz reject touches, because it
                        // refuses any value above 0.
                        m_iStonePuzComplete = 2;
                    }
                    yield break;
                }
            }
            else
            {
                fFlash += 0.06f;
                // The threshold is checked after the add, so the value that crosses it is still
                // applied this frame before the fall starts.
                if (fFlash >= fRainBowStartWaitTime)
                {
                    bUp = true;
                }
            }

            // Writes the current flash value to every matching display object each frame.
            for (int i = 0; i < m_lStonePuzObjInfo.Count; i++)
            {
                _sStonePuzInfo sStonePuzInfo = m_lStonePuzObjInfo[i];
                if (sStonePuzInfo.iStoneIdx == iIdx)
                {
                    sStonePuzInfo.goStoneShowObj.transform.GetComponent<Renderer>().material.SetFloat("_FlashAmount", fFlash);
                }
                m_lStonePuzObjInfo[i] = sStonePuzInfo;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Places layer iLayer of block (y, x) for a piece with shape code iValue, picks its sprite and
    /// resets its scale to 1. y is negated because rows grow downward while local y grows upward.
    /// The 37 offsets are half of the 74 used as the tile width in BM_CheckStonePuzMovingScope; the
    /// larger shapes get full TILE_SIZE offsets.
    /// </summary>
    private void BM_SetStonePuzObj(int y, int x, int iValue, int iLayer)
    {
        switch (iValue)
        {
            case 402:
            case 403:
            case 404:
            case 406:
            case 407:
            case 408:
                // Two- and three-cell shapes shift half a tile right and down. If TILE_SIZE is 74,
                // x = 2 and y = 3 give (185, -259).
                this.m_v3SetValue.Set((float)(x * TILE_SIZE + 37), (float)(-(float)y * TILE_SIZE - 37), 0f);
                break;
            // 405, the only L shape with no cell at (y, x) when stamped, shifts the other way,
            // half a tile left and up.
            case 405:
                this.m_v3SetValue.Set((float)(x * TILE_SIZE - 37), (float)(-(float)y * TILE_SIZE + 37), 0f);
                break;
            case 409:
            case 410:
            case 411:
            case 412:
            case 414:
            case 415:
                // The shapes from 409 up, except 413, shift a whole tile right and down.
                this.m_v3SetValue.Set((float)(x * TILE_SIZE + TILE_SIZE), (float)(-(float)y * TILE_SIZE - TILE_SIZE), 0f);
                break;
            // 413 shifts a whole tile left and up instead.
            case 413:
                this.m_v3SetValue.Set((float)(x * TILE_SIZE - TILE_SIZE), (float)(-(float)y * TILE_SIZE + TILE_SIZE), 0f);
                break;
            default:
                // 401 and any code outside 402–415 sit at the tile origin.
                this.m_v3SetValue.Set((float)(x * TILE_SIZE), (float)(-(float)y * TILE_SIZE), 0f);
                break;
        }
        // m_v3SetValue is a shared scratch vector. Vector3 is a struct, so this assignment copies
        // it, and reusing it for the scale below does not move the position.
        this.m_asBlockObj[y, x].atrLayer[iLayer].localPosition = this.m_v3SetValue;
        // An unknown iValue maps to sprite index 0.
        this.BM_SetBlockImg(y, x, iLayer, this.m_asprBlocks[this.BM_GetStonePuzObjImgNum(iValue)]);
        this.m_v3SetValue.Set(1f, 1f, 1f);
        this.m_asBlockObj[y, x].atrLayer[iLayer].localScale = this.m_v3SetValue;
    }

    /// <summary>
    /// Maps shape codes 401–415 to sprite indices 192–206, i.e. iValue − 209 (407 gives 198); any
    /// other code returns 0.
    /// </summary>
    private int BM_GetStonePuzObjImgNum(int iValue)
    {
        int iImgNum = 0;
        switch (iValue)
        {
            case 401:
                iImgNum = 192;
                break;
            case 402:
                iImgNum = 193;
                break;
            case 403:
                iImgNum = 194;
                break;
            case 404:
                iImgNum = 195;
                break;
            case 405:
                iImgNum = 196;
                break;
            case 406:
                iImgNum = 197;
                break;
            case 407:
                iImgNum = 198;
                break;
            case 408:
                iImgNum = 199;
                break;
            case 409:
                iImgNum = 200;
                break;
            case 410:
                iImgNum = 201;
                break;
            case 411:
                iImgNum = 202;
                break;
            case 412:
                iImgNum = 203;
                break;
            case 413:
                iImgNum = 204;
                break;
            case 414:
                iImgNum = 205;
                break;
            case 415:
                iImgNum = 206;
                break;
        }
        return iImgNum;
    }

    /// <summary>
    /// Stamps (bSet true) or clears (bSet false) the grid cells covered by a piece, writing i4B_123
    /// and iD0_78 on each covered tile. Stamping writes iValue and iObjIdx; clearing writes 0 and
    /// iObjIdx. Codes outside 401–415 change nothing. No bounds are checked, so the whole footprint
    /// must lie inside m_asTile or C# throws IndexOutOfRangeException. The coordinate parameters
    /// are reassigned only locally.
    /// </summary>
    public void BM_SetStonePuzObjData(int iObjIdx, int iValue, int iTileY, int iTileX, bool bSet)
    {
        if (bSet)
        {
            switch (iValue)
            {
                case 401:
                    this.m_asTile[iTileY, iTileX].i4B_123 = iValue;
                    this.m_asTile[iTileY, iTileX].iD0_78 = iObjIdx;
                    break;
                // 402 covers (y, x) and the cell below it; 403 covers (y, x) and the cell to its
                // right.
                case 402:
                    this.m_asTile[iTileY, iTileX].i4B_123 = iValue;
                    this.m_asTile[iTileY, iTileX].iD0_78 = iObjIdx;
                    this.m_asTile[iTileY + 1, iTileX].i4B_123 = iValue;
                    this.m_asTile[iTileY + 1, iTileX].iD0_78 = iObjIdx;
                    break;
                case 403:
                    this.m_asTile[iTileY, iTileX].i4B_123 = iValue;
                    this.m_asTile[iTileY, iTileX].iD0_78 = iObjIdx;
                    this.m_asTile[iTileY, iTileX + 1].i4B_123 = iValue;
                    this.m_asTile[iTileY, iTileX + 1].iD0_78 = iObjIdx;
                    break;
                // 404–407 are three-cell L shapes in a 2×2 box, each missing one corner: 404 the
                // bottom-left, 405 the top-left, 406 the top-right and 407 the bottom-right.
                case 404:
                    this.m_asTile[iTileY, iTileX].i4B_123 = iValue;
                    this.m_asTile[iTileY, iTileX].iD0_78 = iObjIdx;
                    this.m_asTile[iTileY, iTileX + 1].i4B_123 = iValue;
                    this.m_asTile[iTileY, iTileX + 1].iD0_78 = iObjIdx;
                    this.m_asTile[iTileY + 1, iTileX + 1].i4B_123 = iValue;
                    this.m_asTile[iTileY + 1, iTileX + 1].iD0_78 = iObjIdx;
                    break;
                case 405:
                    this.m_asTile[iTileY + 1, iTileX].i4B_123 = iValue;
                    this.m_asTile[iTileY + 1, iTileX].iD0_78 = iObjIdx;
                    this.m_asTile[iTileY, iTileX + 1].i4B_123 = iValue;
                    this.m_asTile[iTileY, iTileX + 1].iD0_78 = iObjIdx;
                    this.m_asTile[iTileY + 1, iTileX + 1].i4B_123 = iValue;
                    this.m_asTile[iTileY + 1, iTileX + 1].iD0_78 = iObjIdx;
                    break;
                case 406:
                    this.m_asTile[iTileY, iTileX].i4B_123 = iValue;
                    this.m_asTile[iTileY, iTileX].iD0_78 = iObjIdx;
                    this.m_asTile[iTileY + 1, iTileX].i4B_123 = iValue;
                    this.m_asTile[iTileY + 1, iTileX].iD0_78 = iObjIdx;
                    this.m_asTile[iTileY + 1, iTileX + 1].i4B_123 = iValue;
                    this.m_asTile[iTileY + 1, iTileX + 1].iD0_78 = iObjIdx;
                    break;
                case 407:
                    this.m_asTile[iTileY, iTileX].i4B_123 = iValue;
                    this.m_asTile[iTileY, iTileX].iD0_78 = iObjIdx;
                    this.m_asTile[iTileY, iTileX + 1].i4B_123 = iValue;
                    this.m_asTile[iTileY, iTileX + 1].iD0_78 = iObjIdx;
                    this.m_asTile[iTileY + 1, iTileX].i4B_123 = iValue;
                    this.m_asTile[iTileY + 1, iTileX].iD0_78 = iObjIdx;
                    break;
                // 408 fills a full 2×2 block with (y, x) as its top-left cell.
                case 408:
                    for (int i = 0; i < 2; i++)
                    {
                        for (int j = 0; j < 2; j++)
                        {
                            this.m_asTile[iTileY + i, iTileX + j].i4B_123 = iValue;
                            this.m_asTile[iTileY + i, iTileX + j].iD0_78 = iObjIdx;
                        }
                    }
                    break;
                // From 409 on, the given tile is moved one up and one left first, so it becomes
                // the second row and column of the box. For y = 4 and x = 5, the 3 rows × 2
                // columns run from (3, 4) to (5, 5).
                case 409:
                    iTileX--;
                    iTileY--;
                    for (int k = 0; k < 3; k++)
                    {
                        for (int l = 0; l < 2; l++)
                        {
                            this.m_asTile[iTileY + k, iTileX + l].i4B_123 = iValue;
                            this.m_asTile[iTileY + k, iTileX + l].iD0_78 = iObjIdx;
                        }
                    }
                    break;
                // 410 is 2 rows × 3 columns; 411 is a full 3×3.
                case 410:
                    iTileX--;
                    iTileY--;
                    for (int m = 0; m < 2; m++)
                    {
                        for (int n = 0; n < 3; n++)
                        {
                            this.m_asTile[iTileY + m, iTileX + n].i4B_123 = iValue;
                            this.m_asTile[iTileY + m, iTileX + n].iD0_78 = iObjIdx;
                        }
                    }
                    break;
                case 411:
                    iTileX--;
                    iTileY--;
                    for (int iRow = 0; iRow < 3; iRow++)
                    {
                        for (int iCol = 0; iCol < 3; iCol++)
                        {
                            this.m_asTile[iTileY + iRow, iTileX + iCol].i4B_123 = iValue;
                            this.m_asTile[iTileY + iRow, iTileX + iCol].iD0_78 = iObjIdx;
                        }
                    }
                    break;
                // 412–415 are five-cell 3×3 corner outlines, each a full column plus a full row:
                // 412 is the right column and top row, 413 the right column and bottom row, 414
                // the left column and bottom row, and 415 the left column and top row. The shared
                // corner cell is written twice with the same values.
                case 412:
                    iTileX--;
                    iTileY--;
                    for (int iRow = 0; iRow < 3; iRow++)
                    {
                        this.m_asTile[iTileY + iRow, iTileX + 2].i4B_123 = iValue;
                        this.m_asTile[iTileY + iRow, iTileX + 2].iD0_78 = iObjIdx;
                    }
                    for (int iCol = 0; iCol < 3; iCol++)
                    {
                        this.m_asTile[iTileY, iTileX + iCol].i4B_123 = iValue;
                        this.m_asTile[iTileY, iTileX + iCol].iD0_78 = iObjIdx;
                    }
                    break;
                case 413:
                    iTileX--;
                    iTileY--;
                    for (int iRow = 0; iRow < 3; iRow++)
                    {
                        this.m_asTile[iTileY + iRow, iTileX + 2].i4B_123 = iValue;
                        this.m_asTile[iTileY + iRow, iTileX + 2].iD0_78 = iObjIdx;
                    }
                    for (int iCol = 0; iCol < 3; iCol++)
                    {
                        this.m_asTile[iTileY + 2, iTileX + iCol].i4B_123 = iValue;
                        this.m_asTile[iTileY + 2, iTileX + iCol].iD0_78 = iObjIdx;
                    }
                    break;
                case 414:
                    iTileX--;
                    iTileY--;
                    for (int iRow = 0; iRow < 3; iRow++)
                    {
                        this.m_asTile[iTileY + iRow, iTileX].i4B_123 = iValue;
                        this.m_asTile[iTileY + iRow, iTileX].iD0_78 = iObjIdx;
                    }
                    for (int iCol = 0; iCol < 3; iCol++)
                    {
                        this.m_asTile[iTileY + 2, iTileX + iCol].i4B_123 = iValue;
                        this.m_asTile[iTileY + 2, iTileX + iCol].iD0_78 = iObjIdx;
                    }
                    break;
                case 415:
                    iTileX--;
                    iTileY--;
                    for (int iRow = 0; iRow < 3; iRow++)
                    {
                        this.m_asTile[iTileY + iRow, iTileX].i4B_123 = iValue;
                        this.m_asTile[iTileY + iRow, iTileX].iD0_78 = iObjIdx;
                    }
                    for (int iCol = 0; iCol < 3; iCol++)
                    {
                        this.m_asTile[iTileY, iTileX + iCol].i4B_123 = iValue;
                        this.m_asTile[iTileY, iTileX + iCol].iD0_78 = iObjIdx;
                    }
                    break;
            }
        }
        else
        {
            // Clearing takes its origin from BM_GetCenPosStonePuzObj, using the call with 0 for x
            // and the call with 1 for y. It does not apply the minus-one step used when stamping.
            int iTileCenX = iTileX;
            int iTileCenY = iTileY;
            iTileX = this.BM_GetCenPosStonePuzObj(iValue, iTileCenY, iTileCenX, 0);
            iTileY = this.BM_GetCenPosStonePuzObj(iValue, iTileCenY, iTileCenX, 1);
            switch (iValue)
            {
                // Only i4B_123 is zeroed; iD0_78 still receives iObjIdx as passed.
                case 401:
                    this.m_asTile[iTileY, iTileX].i4B_123 = 0;
                    this.m_asTile[iTileY, iTileX].iD0_78 = iObjIdx;
                    break;
                case 402:
                    this.m_asTile[iTileY, iTileX].i4B_123 = 0;
                    this.m_asTile[iTileY, iTileX].iD0_78 = iObjIdx;
                    this.m_asTile[iTileY + 1, iTileX].i4B_123 = 0;
                    this.m_asTile[iTileY + 1, iTileX].iD0_78 = iObjIdx;
                    break;
                case 403:
                    this.m_asTile[iTileY, iTileX].i4B_123 = 0;
                    this.m_asTile[iTileY, iTileX].iD0_78 = iObjIdx;
                    this.m_asTile[iTileY, iTileX + 1].i4B_123 = 0;
                    this.m_asTile[iTileY, iTileX + 1].iD0_78 = iObjIdx;
                    break;
                case 404:
                    this.m_asTile[iTileY, iTileX].i4B_123 = 0;
                    this.m_asTile[iTileY, iTileX].iD0_78 = iObjIdx;
                    this.m_asTile[iTileY, iTileX + 1].i4B_123 = 0;
                    this.m_asTile[iTileY, iTileX + 1].iD0_78 = iObjIdx;
                    this.m_asTile[iTileY + 1, iTileX + 1].i4B_123 = 0;
                    this.m_asTile[iTileY + 1, iTileX + 1].iD0_78 = iObjIdx;
                    break;
                // 405 walks up and left from the given tile, so that tile is the shape's
                // bottom-right cell. A 405 stamped at (y, x) covers (y+1, x), (y, x+1) and (y+1,
                // x+1), whose bottom-right is (y+1, x+1).
                case 405:
                    this.m_asTile[iTileY, iTileX].i4B_123 = 0;
                    this.m_asTile[iTileY, iTileX].iD0_78 = iObjIdx;
                    this.m_asTile[iTileY - 1, iTileX].i4B_123 = 0;
                    this.m_asTile[iTileY - 1, iTileX].iD0_78 = iObjIdx;
                    this.m_asTile[iTileY, iTileX - 1].i4B_123 = 0;
                    this.m_asTile[iTileY, iTileX - 1].iD0_78 = iObjIdx;
                    break;
                case 406:
                    this.m_asTile[iTileY, iTileX].i4B_123 = 0;
                    this.m_asTile[iTileY, iTileX].iD0_78 = iObjIdx;
                    this.m_asTile[iTileY + 1, iTileX].i4B_123 = 0;
                    this.m_asTile[iTileY + 1, iTileX].iD0_78 = iObjIdx;
                    this.m_asTile[iTileY + 1, iTileX + 1].i4B_123 = 0;
                    this.m_asTile[iTileY + 1, iTileX + 1].iD0_78 = iObjIdx;
                    break;
                case 407:
                    this.m_asTile[iTileY, iTileX].i4B_123 = 0;
                    this.m_asTile[iTileY, iTileX].iD0_78 = iObjIdx;
                    this.m_asTile[iTileY, iTileX + 1].i4B_123 = 0;
                    this.m_asTile[iTileY, iTileX + 1].iD0_78 = iObjIdx;
                    this.m_asTile[iTileY + 1, iTileX].i4B_123 = 0;
                    this.m_asTile[iTileY + 1, iTileX].iD0_78 = iObjIdx;
                    break;
                case 408:
                    for (int i = 0; i < 2; i++)
                    {
                        for (int j = 0; j < 2; j++)
                        {
                            this.m_asTile[iTileY + i, iTileX + j].i4B_123 = 0;
                            this.m_asTile[iTileY + i, iTileX + j].iD0_78 = iObjIdx;
                        }
                    }
                    break;
                // For 409–412, 414 and 415 the tile is the top-left of the box, matching the
                // stamped cells after the minus-one step.
                case 409:
                    for (int k = 0; k < 3; k++)
                    {
                        for (int l = 0; l < 2; l++)
                        {
                            this.m_asTile[iTileY + k, iTileX + l].i4B_123 = 0;
                            this.m_asTile[iTileY + k, iTileX + l].iD0_78 = iObjIdx;
                        }
                    }
                    break;
                case 410:
                    for (int m = 0; m < 2; m++)
                    {
                        for (int n = 0; n < 3; n++)
                        {
                            this.m_asTile[iTileY + m, iTileX + n].i4B_123 = 0;
                            this.m_asTile[iTileY + m, iTileX + n].iD0_78 = iObjIdx;
                        }
                    }
                    break;
                case 411:
                    for (int iRow = 0; iRow < 3; iRow++)
                    {
                        for (int iCol = 0; iCol < 3; iCol++)
                        {
                            this.m_asTile[iTileY + iRow, iTileX + iCol].i4B_123 = 0;
                            this.m_asTile[iTileY + iRow, iTileX + iCol].iD0_78 = iObjIdx;
                        }
                    }
                    break;
                case 412:
                    for (int iRow = 0; iRow < 3; iRow++)
                    {
                        this.m_asTile[iTileY + iRow, iTileX + 2].i4B_123 = 0;
                        this.m_asTile[iTileY + iRow, iTileX + 2].iD0_78 = iObjIdx;
                    }
                    for (int iCol = 0; iCol < 3; iCol++)
                    {
                        this.m_asTile[iTileY, iTileX + iCol].i4B_123 = 0;
                        this.m_asTile[iTileY, iTileX + iCol].iD0_78 = iObjIdx;
                    }
                    break;
                // 413 also walks up and left, treating the tile as the bottom-right corner of its
                // outline.
                case 413:
                    for (int iRow = 0; iRow < 3; iRow++)
                    {
                        this.m_asTile[iTileY - iRow, iTileX].i4B_123 = 0;
                        this.m_asTile[iTileY - iRow, iTileX].iD0_78 = iObjIdx;
                    }
                    for (int iCol = 0; iCol < 3; iCol++)
                    {
                        this.m_asTile[iTileY, iTileX - iCol].i4B_123 = 0;
                        this.m_asTile[iTileY, iTileX - iCol].iD0_78 = iObjIdx;
                    }
                    break;
                case 414:
                    for (int iRow = 0; iRow < 3; iRow++)
                    {
                        this.m_asTile[iTileY + iRow, iTileX].i4B_123 = 0;
                        this.m_asTile[iTileY + iRow, iTileX].iD0_78 = iObjIdx;
                    }
                    for (int iCol = 0; iCol < 3; iCol++)
                    {
                        this.m_asTile[iTileY + 2, iTileX + iCol].i4B_123 = 0;
                        this.m_asTile[iTileY + 2, iTileX + iCol].iD0_78 = iObjIdx;
                    }
                    break;
                case 415:
                    for (int iRow = 0; iRow < 3; iRow++)
                    {
                        this.m_asTile[iTileY + iRow, iTileX].i4B_123 = 0;
                        this.m_asTile[iTileY + iRow, iTileX].iD0_78 = iObjIdx;
                    }
                    for (int iCol = 0; iCol < 3; iCol++)
                    {
                        this.m_asTile[iTileY, iTileX + iCol].i4B_123 = 0;
                        this.m_asTile[iTileY, iTileX + iCol].iD0_78 = iObjIdx;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Checks whether a box moving in direction iDir can enter the strip of tiles under one of its
    /// edges. The box sits at (iX, iY) with size iW × iH, in the units of the 74-wide tiles, and iY
    /// is negated so that downward offsets become positive rows. Returns -1 when every tile on the
    /// strip is free, otherwise the row or column number of that strip.
    /// </summary>
    private int BM_CheckStonePuzMovingScope(int iX, int iY, int iW, int iH, int iDir)
    {
        int iStartX;
        int iStartY;
        int iEndX;
        int iEndY;
        int iFrom = 0;
        int iTo = 0;
        int iMainValue = 0;
        bool bType = false;
        iY *= -1;
        switch (iDir)
        {
            // Direction 1 checks the row under the bottom edge, 2 the row under the top edge, 3
            // the column under the left edge and 4 the column under the right edge; bType true
            // means a column is scanned. For direction 1, iX = 100, iY = -150 and iW = iH = 74
            // give row 224 / 74 = 3 and columns 1 to 2.
            case 1:
                iStartX = iX / 74; // TILE_SIZE
                iStartY = (iY + iH) / 74;
                // Far edges are inclusive: an aligned box at iX = 74 with iW = 74 ends at 148 / 74
                // = 2, so the next column is checked too. Integer division truncates toward zero,
                // so small negative coordinates give 0.
                iEndX = (iX + iW) / 74;
                iEndY = (iY + iH) / 74;
                iFrom = iStartX;
                iTo = iEndX;
                iMainValue = iStartY;
                bType = false;
                break;
            case 2:
                iStartX = iX / 74;
                iStartY = iY / 74;
                iEndX = (iX + iW) / 74;
                iEndY = iY / 74;
                iFrom = iStartX;
                iTo = iEndX;
                iMainValue = iStartY;
                bType = false;
                break;
            case 3:
                iStartX = iX / 74;
                iStartY = iY / 74;
                iEndX = iX / 74;
                iEndY = (iY + iH) / 74;
                iFrom = iStartY;
                iTo = iEndY;
                iMainValue = iStartX;
                bType = true;
                break;
            case 4:
                iStartX = (iX + iW) / 74;
                iStartY = iY / 74;
                iEndX = (iX + iW) / 74;
                iEndY = (iY + iH) / 74;

                iFrom = iStartY;
                iTo = iEndY;
                iMainValue = iStartX;
                bType = true;
                break;
        }
        // Any iDir other than 1–4 keeps the defaults, so only tile (0, 0) is checked.
        for (int i = iFrom; i <= iTo; i++)
        {
            _sTileInfo sTileInfo;
            if (bType)
            {
                // The playable window is 9 tiles wide starting at column m_iStartTile1 and 9 tiles
                // tall starting at row m_iStartTile2; leaving it counts as blocked.
                if (iMainValue < this.m_iStartTile1 || iMainValue >= this.m_iStartTile1 + 9)
                {
                    return iMainValue;
                }
                if (i < this.m_iStartTile2 || i >= this.m_iStartTile2 + 9)
                {
                    return iMainValue;
                }
                sTileInfo = this.m_asTile[i, iMainValue];
            }
            else
            {
                if (i < this.m_iStartTile1 || i >= this.m_iStartTile1 + 9)
                {
                    return iMainValue;
                }
                if (iMainValue < this.m_iStartTile2 || iMainValue >= this.m_iStartTile2 + 9)
                {
                    return iMainValue;
                }
                sTileInfo = this.m_asTile[iMainValue, i];
            }
            // A tile with iD4_12 of 0 blocks.
            if (sTileInfo.iD4_12 == 0)
            {
                return iMainValue;
            }
            // A tile owned by another piece blocks. Cells of the selected piece (iD0_78 equal to
            // m_iStoneSelObjIdx) and cells with iD0_78 of 0 or less let it pass.
            if (sTileInfo.iD0_78 > 0 && sTileInfo.iD0_78 != this.m_iStoneSelObjIdx)
            {
                return iMainValue;
            }
        }
        return -1;
    }

    /// <summary>
    /// Tries to select the piece on the touched tile and returns its object index, or 0 when
    /// nothing is selected.
    /// </summary>
    public int BM_CheckTouchStonePuz(int iTileY, int iTileX)
    {
        // Touches are refused while any piece is auto-moving, touch is locked, the puzzle is
        // complete or a piece is already selected, so this method never replaces an existing
        // selection.
        for (int i = 0; i < this.m_lStonePuzObjInfo.Count; i++)
        {
            if (this.m_lStonePuzObjInfo[i].bAutoMoving)
            {
                return 0;
            }
        }
        if (this.m_bStoneDontTouch)
        {
            return 0;
        }
        if (this.m_iStonePuzComplete > 0)
        {
            return 0;
        }
        if (this.m_iStoneSelObjIdx > 0)
        {
            return 0;
        }
        if (this.m_iStoneSelIdx > 0)
        {
            return 0;
        }
        // Reached only when both fields are 0 or less; this turns any negative leftovers into 0,
        // so a miss returns 0.
        this.m_iStoneSelObjIdx = 0;
        this.m_iStoneSelIdx = 0;
        _sTileInfo sTileInfo = this.m_asTile[iTileY, iTileX];
        // Only shape codes 401–415 can be selected, and the list entry must match both the tile's
        // owner (iD0_78) and its stone index (iD4_12).
        if (sTileInfo.i4B_123 >= 401 && sTileInfo.i4B_123 <= 415)
        {
            for (int i = 0; i < this.m_lStonePuzObjInfo.Count; i++)
            {
                if (this.m_lStonePuzObjInfo[i].iStoneObjIdx == sTileInfo.iD0_78 && this.m_lStonePuzObjInfo[i].iStoneIdx == sTileInfo.iD4_12)
                {
                    this.m_iStoneSelIdx = this.m_lStonePuzObjInfo[i].iStoneIdx;
                    this.m_iStoneSelObjIdx = this.m_lStonePuzObjInfo[i].iStoneObjIdx;
                    // Copy, change and store back, so the reset of iMovingX and iMovingY sticks
                    // when the element is a value type.
                    BM_cGameController._sStonePuzInfo value = this.m_lStonePuzObjInfo[i];
                    value.iMovingX = 0;
                    value.iMovingY = 0;
                    this.m_lStonePuzObjInfo[i] = value;
                    // m_iStoneMovingIdx is set to the new selection's stone index.
                    this.m_iStoneMovingIdx = this.m_iStoneSelIdx;
                    break;
                }
            }
            // The touch deltas are reset whenever the tile holds a stone code, even if no list
            // entry matched.
            this.m_iStoneTouchMvX = 0;
            this.m_iStoneTouchMvY = 0;
        }
        return this.m_iStoneSelObjIdx;
    }
}

/*
 * Builds the stage board: tile records are reset through BM_cAppController, the stage's tile data
 * is loaded, and for PVP stages the grid is turned by a random number of quarter turns, with each
 * direction-coded field remapped to match. Two sweeps then prepare the block objects. The first
 * resets layers 0–3 of every cell to no sprite, the grid position, identity rotation and a layered
 * sorting order. The second reads each tile's codes to pick sprites, rotations, offsets and
 * visibility per layer. Many second-sweep cases set no rotation and rely on the first sweep's
 * reset, so the sweeps must stay in this order.
 */
using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
    /// <summary>
    /// Takes no arguments and returns nothing. Its inputs are m_iMapSizeH, m_iMapSizeW,
    /// m_iPVPStage, m_sGameManager.iStageNum and the existing m_asBlockObj and m_asprBlocks arrays.
    /// Its results are the tile arrays and the transforms, renderers and active flags of the block
    /// objects. m_asTile and m_asBlockObj are indexed [row, column], with rows counted by
    /// m_iMapSizeH and columns by m_iMapSizeW.
    /// </summary>
    private void BM_SettingMapData()
    {
        // Per-cell read of m_asTile used by the second sweep; each cell assigns it before any
        // field is read.
        _sTileInfo tileInfo;
        // Scratch tile for the PVP rotation. BM_CopyTile2 is handed it with each source cell, the
        // switch tables below rewrite its direction codes, and BM_CopyTile receives the result.
        // One variable is reused for all cells.
        _sTileInfo rotTile;
        // Destination coordinates computed per rotation case. Which of the two is passed first
        // depends on the case, so read each case's BM_CopyTile call before changing them.
        int iTargetA;
        int iTargetB;
        // Passes each record of m_asTile by ref to BM_Init_TileData before any loading. This runs
        // on whatever array m_asTile holds on entry; after an earlier PVP call that drew rotation
        // 0, that is the array m_asPvpTile held then.
        for (int i = 0; i < this.m_iMapSizeH; i++)
        {
            for (int j = 0; j < this.m_iMapSizeW; j++)
            {
                // Passed by ref so BM_Init_TileData can write into the array element itself rather
                // than into a copy.
                MonoSingleton<BM_cAppController>.Instance.BM_Init_TileData(ref this.m_asTile[i, j]);
            }
        }
        // PVP stages load into a separate array and may be rotated; other stages load straight
        // into m_asTile in the else branch.
        if (this.m_iPVPStage > 0)
        {
            this.m_asPvpTile = null;
            // A fresh H×W array is allocated on each PVP call as the load target, and the field
            // stops referring to any earlier array.
            this.m_asPvpTile = new _sTileInfo[this.m_iMapSizeH, this.m_iMapSizeW];
            // Starts the scratch tile at its default value; it is passed to BM_CopyTile2 for each
            // cell before any of its fields is read.
            rotTile = default(_sTileInfo);
            // The loader gets iStageNum - 1, so stage number 1 is passed as index 0. Inside this
            // branch m_iPVPStage is above 0, so the ternary always passes true.
            MonoSingleton<BM_cAppController>.Instance.BM_LoadMapData(ref this.m_asPvpTile, this.m_sGameManager.iStageNum - 1, (this.m_iPVPStage <= 0) ? false : true);
            // The integer overload of Random.Range excludes its upper bound, giving 0, 1, 2 or 3.
            // The value is kept in the m_iPVPRandRot field, so it stays available after this
            // method returns.
            this.m_iPVPRandRot = UnityEngine.Random.Range(0, 4);
            // Values 1–3 each rebuild the grid with every cell's direction codes remapped; 0 falls
            // to default and uses the loaded grid as is. The tables agree with one another:
            // applying case 1's table twice gives case 2's, and case 3's undoes case 1's. For
            // i1W_1, case 1 sends 1 to 3, and a second step sends 3 to 2, which is case 2's entry
            // for 1.
            switch (this.m_iPVPRandRot)
            {
                // Case 1: for every source cell (k, l), the remapped tile goes to BM_CopyTile with
                // l as the first coordinate and H-1-k as the second, the reverse argument order
                // from case 2. With H = 9, cell (0, 2) is passed as (2, 8).
                case 1:
                    {
                        for (int k = 0; k < this.m_iMapSizeH; k++)
                        {
                            for (int l = 0; l < this.m_iMapSizeW; l++)
                            {
                                // BM_CopyTile2 takes the scratch tile by ref together with the
                                // source cell; every remap below then writes to rotTile.
                                this.BM_CopyTile2(ref rotTile, this.m_asPvpTile[k, l]);
                                // i1W_1 runs through two four-step cycles, 1→3→2→4→1 and
                                // 5→7→6→8→5. A value of 0, or any other value without a case,
                                // stays unchanged.
                                switch (rotTile.i1W_1)
                                {
                                    case 1:
                                        rotTile.i1W_1 = 3;
                                        break;
                                    case 2:
                                        rotTile.i1W_1 = 4;
                                        break;
                                    case 3:
                                        rotTile.i1W_1 = 2;
                                        break;
                                    case 4:
                                        rotTile.i1W_1 = 1;
                                        break;
                                    case 5:
                                        rotTile.i1W_1 = 7;
                                        break;
                                    case 6:
                                        rotTile.i1W_1 = 8;
                                        break;
                                    case 7:
                                        rotTile.i1W_1 = 6;
                                        break;
                                    case 8:
                                        rotTile.i1W_1 = 5;
                                        break;
                                }
                                // i4B_123 cycles 103→104→105→106→103 and 107→108→109→110→107, and
                                // likewise 203–206 and 207–210, while 201 and 202 swap. Further
                                // down, layer 2 draws 103–106 and 107–110 with one sprite each at
                                // 0°, -90°, -180° and -270° about z, so each step of these cycles
                                // adds -90° to the drawn rotation.
                                switch (rotTile.i4B_123)
                                {
                                    // Codes 11–16 and 102 map through literal values and the named
                                    // constants eSCOOKIE_CHGC_3X3, eSCOOKIE_3X3_3X3,
                                    // eSCOOKIE_CHGC_RAINBOW, eSCOOKIE_3X3_RAINBOW and
                                    // MAX_EFF_CHAR_CNT. Changing any of those constants changes
                                    // the rotation result as well as every other use of them.
                                    case 11:
                                        rotTile.i4B_123 = eSCOOKIE_CHGC_3X3;
                                        break;
                                    case 12:
                                        rotTile.i4B_123 = 11;
                                        break;
                                    case 13:
                                        rotTile.i4B_123 = eSCOOKIE_3X3_3X3;
                                        break;
                                    case 14:
                                        rotTile.i4B_123 = eSCOOKIE_CHGC_RAINBOW;
                                        break;
                                    case 15:
                                        rotTile.i4B_123 = 16;
                                        break;
                                    case 16:
                                        rotTile.i4B_123 = eSCOOKIE_3X3_RAINBOW;
                                        break;
                                    // Layer 2 draws 102 at -90° relative to 101 with the same
                                    // sprite, so moving 101 to 102 adds the same quarter turn as
                                    // the four-step cycles.
                                    case 101:
                                        rotTile.i4B_123 = 102;
                                        break;
                                    case 102:
                                        rotTile.i4B_123 = MAX_EFF_CHAR_CNT;
                                        break;
                                    case 103:
                                        rotTile.i4B_123 = 104;
                                        break;
                                    case 104:
                                        rotTile.i4B_123 = 105;
                                        break;
                                    case 105:
                                        rotTile.i4B_123 = 106;
                                        break;
                                    case 106:
                                        rotTile.i4B_123 = 103;
                                        break;
                                    case 107:
                                        rotTile.i4B_123 = 108;
                                        break;
                                    case 108:
                                        rotTile.i4B_123 = 109;
                                        break;
                                    case 109:
                                        rotTile.i4B_123 = 110;
                                        break;
                                    case 110:
                                        rotTile.i4B_123 = 107;
                                        break;
                                    // 201 and 202 share one sprite on layer 2, drawn at 0° and
                                    // -90°. Here they form a two-way swap rather than a four-step
                                    // cycle.
                                    case 201:
                                        rotTile.i4B_123 = 202;
                                        break;
                                    case 202:
                                        rotTile.i4B_123 = 201;
                                        break;
                                    case 203:
                                        rotTile.i4B_123 = 204;
                                        break;
                                    case 204:
                                        rotTile.i4B_123 = 205;
                                        break;
                                    case 205:
                                        rotTile.i4B_123 = 206;
                                        break;
                                    case 206:
                                        rotTile.i4B_123 = 203;
                                        break;
                                    case 207:
                                        rotTile.i4B_123 = 208;
                                        break;
                                    case 208:
                                        rotTile.i4B_123 = 209;
                                        break;
                                    case 209:
                                        rotTile.i4B_123 = 210;
                                        break;
                                    case 210:
                                        rotTile.i4B_123 = 207;
                                        break;
                                }
                                // i6B_123 uses the same 101–110 and 201–210 entries as i4B_123.
                                // Any other code passes through unchanged because no case matches.
                                switch (rotTile.i6B_123)
                                {
                                    case 101:
                                        rotTile.i6B_123 = 102;
                                        break;
                                    case 102:
                                        rotTile.i6B_123 = MAX_EFF_CHAR_CNT;
                                        break;
                                    case 103:
                                        rotTile.i6B_123 = 104;
                                        break;
                                    case 104:
                                        rotTile.i6B_123 = 105;
                                        break;
                                    case 105:
                                        rotTile.i6B_123 = 106;
                                        break;
                                    case 106:
                                        rotTile.i6B_123 = 103;
                                        break;
                                    case 107:
                                        rotTile.i6B_123 = 108;
                                        break;
                                    case 108:
                                        rotTile.i6B_123 = 109;
                                        break;
                                    case 109:
                                        rotTile.i6B_123 = 110;
                                        break;
                                    case 110:
                                        rotTile.i6B_123 = 107;
                                        break;
                                    case 201:
                                        rotTile.i6B_123 = 202;
                                        break;
                                    case 202:
                                        rotTile.i6B_123 = 201;
                                        break;
                                    case 203:
                                        rotTile.i6B_123 = 204;
                                        break;
                                    case 204:
                                        rotTile.i6B_123 = 205;
                                        break;
                                    case 205:
                                        rotTile.i6B_123 = 206;
                                        break;
                                    case 206:
                                        rotTile.i6B_123 = 203;
                                        break;
                                    case 207:
                                        rotTile.i6B_123 = 208;
                                        break;
                                    case 208:
                                        rotTile.i6B_123 = 209;
                                        break;
                                    case 209:
                                        rotTile.i6B_123 = 210;
                                        break;
                                    case 210:
                                        rotTile.i6B_123 = 207;
                                        break;
                                }
                                // iD0_1, iD0_2, iD1_1 and iD1_2 each use the same 1→3→2→4→1 cycle
                                // as values 1–4 of i1W_1, so all these fields turn in step.
                                switch (rotTile.iD0_1)
                                {
                                    case 1:
                                        rotTile.iD0_1 = 3;
                                        break;
                                    case 2:
                                        rotTile.iD0_1 = 4;
                                        break;
                                    case 3:
                                        rotTile.iD0_1 = 2;
                                        break;
                                    case 4:
                                        rotTile.iD0_1 = 1;
                                        break;
                                }
                                switch (rotTile.iD0_2)
                                {
                                    case 1:
                                        rotTile.iD0_2 = 3;
                                        break;
                                    case 2:
                                        rotTile.iD0_2 = 4;
                                        break;
                                    case 3:
                                        rotTile.iD0_2 = 2;
                                        break;
                                    case 4:
                                        rotTile.iD0_2 = 1;
                                        break;
                                }
                                switch (rotTile.iD1_1)
                                {
                                    case 1:
                                        rotTile.iD1_1 = 3;
                                        break;
                                    case 2:
                                        rotTile.iD1_1 = 4;
                                        break;
                                    case 3:
                                        rotTile.iD1_1 = 2;
                                        break;
                                    case 4:
                                        rotTile.iD1_1 = 1;
                                        break;
                                }
                                switch (rotTile.iD1_2)
                                {
                                    case 1:
                                        rotTile.iD1_2 = 3;
                                        break;
                                    case 2:
                                        rotTile.iD1_2 = 4;
                                        break;
                                    case 3:
                                        rotTile.iD1_2 = 2;
                                        break;
                                    case 4:
                                        rotTile.iD1_2 = 1;
                                        break;
                                }
                                // iD4_56 and iD5_56 swap 1 and 2 and cycle 3→4→5→6→3 and
                                // 7→8→9→10→7, the same shape as i4B_123's 201/202 pair and its two
                                // four-step cycles.
                                switch (rotTile.iD4_56)
                                {
                                    case 1:
                                        rotTile.iD4_56 = 2;
                                        break;
                                    case 2:
                                        rotTile.iD4_56 = 1;
                                        break;
                                    case 3:
                                        rotTile.iD4_56 = 4;
                                        break;
                                    case 4:
                                        rotTile.iD4_56 = 5;
                                        break;
                                    case 5:
                                        rotTile.iD4_56 = 6;
                                        break;
                                    case 6:
                                        rotTile.iD4_56 = 3;
                                        break;
                                    case 7:
                                        rotTile.iD4_56 = 8;
                                        break;
                                    case 8:
                                        rotTile.iD4_56 = 9;
                                        break;
                                    case 9:
                                        rotTile.iD4_56 = 10;
                                        break;
                                    case 10:
                                        rotTile.iD4_56 = 7;
                                        break;
                                }
                                switch (rotTile.iD5_56)
                                {
                                    case 1:
                                        rotTile.iD5_56 = 2;
                                        break;
                                    case 2:
                                        rotTile.iD5_56 = 1;
                                        break;
                                    case 3:
                                        rotTile.iD5_56 = 4;
                                        break;
                                    case 4:
                                        rotTile.iD5_56 = 5;
                                        break;
                                    case 5:
                                        rotTile.iD5_56 = 6;
                                        break;
                                    case 6:
                                        rotTile.iD5_56 = 3;
                                        break;
                                    case 7:
                                        rotTile.iD5_56 = 8;
                                        break;
                                    case 8:
                                        rotTile.iD5_56 = 9;
                                        break;
                                    case 9:
                                        rotTile.iD5_56 = 10;
                                        break;
                                    case 10:
                                        rotTile.iD5_56 = 7;
                                        break;
                                }
                                // With H = 9, source (0, 0) gives iTargetA = 8 and iTargetB = 0,
                                // passed below as (0, 8); source (3, 5) gives iTargetA = 5 and
                                // iTargetB = 5.
                                iTargetA = this.m_iMapSizeH - 1 - k;
                                iTargetB = l;
                                // iTargetB is passed first here, then iTargetA.
                                this.BM_CopyTile(rotTile, iTargetB, iTargetA);
                            }
                        }
                        break;
                    }
                // Case 2: every table is case 1's applied twice. Four-step cycles advance by two,
                // codes 11–16, 101, 102, 201 and 202 have no entry and stay as loaded, and each
                // position is mirrored in both coordinates.
                case 2:
                    {
                        for (int m = 0; m < this.m_iMapSizeH; m++)
                        {
                            for (int n = 0; n < this.m_iMapSizeW; n++)
                            {
                                this.BM_CopyTile2(ref rotTile, this.m_asPvpTile[m, n]);
                                // i1W_1 swaps 1↔2, 3↔4, 5↔6 and 7↔8, which is the case-1 cycle
                                // taken two steps (1→3→2).
                                switch (rotTile.i1W_1)
                                {
                                    case 1:
                                        rotTile.i1W_1 = 2;
                                        break;
                                    case 2:
                                        rotTile.i1W_1 = 1;
                                        break;
                                    case 3:
                                        rotTile.i1W_1 = 4;
                                        break;
                                    case 4:
                                        rotTile.i1W_1 = 3;
                                        break;
                                    case 5:
                                        rotTile.i1W_1 = 6;
                                        break;
                                    case 6:
                                        rotTile.i1W_1 = 5;
                                        break;
                                    case 7:
                                        rotTile.i1W_1 = 8;
                                        break;
                                    case 8:
                                        rotTile.i1W_1 = 7;
                                        break;
                                }
                                // Only the four-step cycles appear here, advanced two steps:
                                // 103↔105, 104↔106, 107↔109, 108↔110, and the same for 203–210. On
                                // layer 2 that amounts to a -180° change for each of them.
                                switch (rotTile.i4B_123)
                                {
                                    case 103:
                                        rotTile.i4B_123 = 105;
                                        break;
                                    case 104:
                                        rotTile.i4B_123 = 106;
                                        break;
                                    case 105:
                                        rotTile.i4B_123 = 103;
                                        break;
                                    case 106:
                                        rotTile.i4B_123 = 104;
                                        break;
                                    case 107:
                                        rotTile.i4B_123 = 109;
                                        break;
                                    case 108:
                                        rotTile.i4B_123 = 110;
                                        break;
                                    case 109:
                                        rotTile.i4B_123 = 107;
                                        break;
                                    case 110:
                                        rotTile.i4B_123 = 108;
                                        break;
                                    case 203:
                                        rotTile.i4B_123 = 205;
                                        break;
                                    case 204:
                                        rotTile.i4B_123 = 206;
                                        break;
                                    case 205:
                                        rotTile.i4B_123 = 203;
                                        break;
                                    case 206:
                                        rotTile.i4B_123 = 204;
                                        break;
                                    case 207:
                                        rotTile.i4B_123 = 209;
                                        break;
                                    case 208:
                                        rotTile.i4B_123 = 210;
                                        break;
                                    case 209:
                                        rotTile.i4B_123 = 207;
                                        break;
                                    case 210:
                                        rotTile.i4B_123 = 208;
                                        break;
                                }
                                // Same two-step entries as i4B_123 above; other codes pass through
                                // unchanged.
                                switch (rotTile.i6B_123)
                                {
                                    case 103:
                                        rotTile.i6B_123 = 105;
                                        break;
                                    case 104:
                                        rotTile.i6B_123 = 106;
                                        break;
                                    case 105:
                                        rotTile.i6B_123 = 103;
                                        break;
                                    case 106:
                                        rotTile.i6B_123 = 104;
                                        break;
                                    case 107:
                                        rotTile.i6B_123 = 109;
                                        break;
                                    case 108:
                                        rotTile.i6B_123 = 110;
                                        break;
                                    case 109:
                                        rotTile.i6B_123 = 107;
                                        break;
                                    case 110:
                                        rotTile.i6B_123 = 108;
                                        break;
                                    case 203:
                                        rotTile.i6B_123 = 205;
                                        break;
                                    case 204:
                                        rotTile.i6B_123 = 206;
                                        break;
                                    case 205:
                                        rotTile.i6B_123 = 203;
                                        break;
                                    case 206:
                                        rotTile.i6B_123 = 204;
                                        break;
                                    case 207:
                                        rotTile.i6B_123 = 209;
                                        break;
                                    case 208:
                                        rotTile.i6B_123 = 210;
                                        break;
                                    case 209:
                                        rotTile.i6B_123 = 207;
                                        break;
                                    case 210:
                                        rotTile.i6B_123 = 208;
                                        break;
                                }
                                // Two steps of the 1→3→2→4 cycle give 1↔2 and 3↔4 for all four iD
                                // fields.
                                switch (rotTile.iD0_1)
                                {
                                    case 1:
                                        rotTile.iD0_1 = 2;
                                        break;
                                    case 2:
                                        rotTile.iD0_1 = 1;
                                        break;
                                    case 3:
                                        rotTile.iD0_1 = 4;
                                        break;
                                    case 4:
                                        rotTile.iD0_1 = 3;
                                        break;
                                }
                                switch (rotTile.iD0_2)
                                {
                                    case 1:
                                        rotTile.iD0_2 = 2;
                                        break;
                                    case 2:
                                        rotTile.iD0_2 = 1;
                                        break;
                                    case 3:
                                        rotTile.iD0_2 = 4;
                                        break;
                                    case 4:
                                        rotTile.iD0_2 = 3;
                                        break;
                                }
                                switch (rotTile.iD1_1)
                                {
                                    case 1:
                                        rotTile.iD1_1 = 2;
                                        break;
                                    case 2:
                                        rotTile.iD1_1 = 1;
                                        break;
                                    case 3:
                                        rotTile.iD1_1 = 4;
                                        break;
                                    case 4:
                                        rotTile.iD1_1 = 3;
                                        break;
                                }
                                switch (rotTile.iD1_2)
                                {
                                    case 1:
                                        rotTile.iD1_2 = 2;
                                        break;
                                    case 2:
                                        rotTile.iD1_2 = 1;
                                        break;
                                    case 3:
                                        rotTile.iD1_2 = 4;
                                        break;
                                    case 4:
                                        rotTile.iD1_2 = 3;
                                        break;
                                }
                                // 1 and 2 are left alone, since two swaps cancel; 3–6 and 7–10
                                // advance two steps.
                                switch (rotTile.iD4_56)
                                {
                                    case 3:
                                        rotTile.iD4_56 = 5;
                                        break;
                                    case 4:
                                        rotTile.iD4_56 = 6;
                                        break;
                                    case 5:
                                        rotTile.iD4_56 = 3;
                                        break;
                                    case 6:
                                        rotTile.iD4_56 = 4;
                                        break;
                                    case 7:
                                        rotTile.iD4_56 = 9;
                                        break;
                                    case 8:
                                        rotTile.iD4_56 = 10;
                                        break;
                                    case 9:
                                        rotTile.iD4_56 = 7;
                                        break;
                                    case 10:
                                        rotTile.iD4_56 = 8;
                                        break;
                                }
                                switch (rotTile.iD5_56)
                                {
                                    case 3:
                                        rotTile.iD5_56 = 5;
                                        break;
                                    case 4:
                                        rotTile.iD5_56 = 6;
                                        break;
                                    case 5:
                                        rotTile.iD5_56 = 3;
                                        break;
                                    case 6:
                                        rotTile.iD5_56 = 4;
                                        break;
                                    case 7:
                                        rotTile.iD5_56 = 9;
                                        break;
                                    case 8:
                                        rotTile.iD5_56 = 10;
                                        break;
                                    case 9:
                                        rotTile.iD5_56 = 7;
                                        break;
                                    case 10:
                                        rotTile.iD5_56 = 8;
                                        break;
                                }
                                // Both coordinates are mirrored: with H = W = 9, source (1, 3)
                                // gives iTargetA = 7 and iTargetB = 5.
                                iTargetB = this.m_iMapSizeW - 1 - n;
                                iTargetA = this.m_iMapSizeH - 1 - m;
                                // Unlike cases 1 and 3, iTargetA is passed first, and here
                                // iTargetA comes from the source row and iTargetB from the source
                                // column.
                                this.BM_CopyTile(rotTile, iTargetA, iTargetB);
                            }
                        }
                        break;
                    }
                // Case 3: each table is the inverse of case 1's, so applying case 1 and then case
                // 3 returns every code to its start. For i1W_1, case 1 sends 1 to 3, and this case
                // sends 3 back to 1.
                case 3:
                    {
                        for (int row = 0; row < this.m_iMapSizeH; row++)
                        {
                            for (int col = 0; col < this.m_iMapSizeW; col++)
                            {
                                this.BM_CopyTile2(ref rotTile, this.m_asPvpTile[row, col]);
                                // Cycles run backwards: 1→4→2→3→1 and 5→8→6→7→5.
                                switch (rotTile.i1W_1)
                                {
                                    case 1:
                                        rotTile.i1W_1 = 4;
                                        break;
                                    case 2:
                                        rotTile.i1W_1 = 3;
                                        break;
                                    case 3:
                                        rotTile.i1W_1 = 1;
                                        break;
                                    case 4:
                                        rotTile.i1W_1 = 2;
                                        break;
                                    case 5:
                                        rotTile.i1W_1 = 8;
                                        break;
                                    case 6:
                                        rotTile.i1W_1 = 7;
                                        break;
                                    case 7:
                                        rotTile.i1W_1 = 5;
                                        break;
                                    case 8:
                                        rotTile.i1W_1 = 6;
                                        break;
                                }
                                // Codes 11–16, 101, 102, 201 and 202 get the same entries as in
                                // case 1. The four-step cycles run backwards: 103→106→105→104→103,
                                // and likewise for 107–110, 203–206 and 207–210.
                                switch (rotTile.i4B_123)
                                {
                                    case 11:
                                        rotTile.i4B_123 = eSCOOKIE_CHGC_3X3;
                                        break;
                                    case 12:
                                        rotTile.i4B_123 = 11;
                                        break;
                                    case 13:
                                        rotTile.i4B_123 = eSCOOKIE_3X3_3X3;
                                        break;
                                    case 14:
                                        rotTile.i4B_123 = eSCOOKIE_CHGC_RAINBOW;
                                        break;
                                    case 15:
                                        rotTile.i4B_123 = 16;
                                        break;
                                    case 16:
                                        rotTile.i4B_123 = eSCOOKIE_3X3_RAINBOW;
                                        break;
                                    case 101:
                                        rotTile.i4B_123 = 102;
                                        break;
                                    case 102:
                                        rotTile.i4B_123 = MAX_EFF_CHAR_CNT;
                                        break;
                                    case 103:
                                        rotTile.i4B_123 = 106;
                                        break;
                                    case 104:
                                        rotTile.i4B_123 = 103;
                                        break;
                                    case 105:
                                        rotTile.i4B_123 = 104;
                                        break;
                                    case 106:
                                        rotTile.i4B_123 = 105;
                                        break;
                                    case 107:
                                        rotTile.i4B_123 = 110;
                                        break;
                                    case 108:
                                        rotTile.i4B_123 = 107;
                                        break;
                                    case 109:
                                        rotTile.i4B_123 = 108;
                                        break;
                                    case 110:
                                        rotTile.i4B_123 = 109;
                                        break;
                                    case 201:
                                        rotTile.i4B_123 = 202;
                                        break;
                                    case 202:
                                        rotTile.i4B_123 = 201;
                                        break;
                                    case 203:
                                        rotTile.i4B_123 = 206;
                                        break;
                                    case 204:
                                        rotTile.i4B_123 = 203;
                                        break;
                                    case 205:
                                        rotTile.i4B_123 = 204;
                                        break;
                                    case 206:
                                        rotTile.i4B_123 = 205;
                                        break;
                                    case 207:
                                        rotTile.i4B_123 = 210;
                                        break;
                                    case 208:
                                        rotTile.i4B_123 = 207;
                                        break;
                                    case 209:
                                        rotTile.i4B_123 = 208;
                                        break;
                                    case 210:
                                        rotTile.i4B_123 = 209;
                                        break;
                                }
                                // Same backward cycles and the same 101/102 and 201/202 entries as
                                // i4B_123 in this case.
                                switch (rotTile.i6B_123)
                                {
                                    case 101:
                                        rotTile.i6B_123 = 102;
                                        break;
                                    case 102:
                                        rotTile.i6B_123 = MAX_EFF_CHAR_CNT;
                                        break;
                                    case 103:
                                        rotTile.i6B_123 = 106;
                                        break;
                                    case 104:
                                        rotTile.i6B_123 = 103;
                                        break;
                                    case 105:
                                        rotTile.i6B_123 = 104;
                                        break;
                                    case 106:
                                        rotTile.i6B_123 = 105;
                                        break;
                                    case 107:
                                        rotTile.i6B_123 = 110;
                                        break;
                                    case 108:
                                        rotTile.i6B_123 = 107;
                                        break;
                                    case 109:
                                        rotTile.i6B_123 = 108;
                                        break;
                                    case 110:
                                        rotTile.i6B_123 = 109;
                                        break;
                                    case 201:
                                        rotTile.i6B_123 = 202;
                                        break;
                                    case 202:
                                        rotTile.i6B_123 = 201;
                                        break;
                                    case 203:
                                        rotTile.i6B_123 = 206;
                                        break;
                                    case 204:
                                        rotTile.i6B_123 = 203;
                                        break;
                                    case 205:
                                        rotTile.i6B_123 = 204;
                                        break;
                                    case 206:
                                        rotTile.i6B_123 = 205;
                                        break;
                                    case 207:
                                        rotTile.i6B_123 = 210;
                                        break;
                                    case 208:
                                        rotTile.i6B_123 = 207;
                                        break;
                                    case 209:
                                        rotTile.i6B_123 = 208;
                                        break;
                                    case 210:
                                        rotTile.i6B_123 = 209;
                                        break;
                                }
                                // Backward version of the case-1 cycle for the four iD fields:
                                // 1→4→2→3→1.
                                switch (rotTile.iD0_1)
                                {
                                    case 1:
                                        rotTile.iD0_1 = 4;
                                        break;
                                    case 2:
                                        rotTile.iD0_1 = 3;
                                        break;
                                    case 3:
                                        rotTile.iD0_1 = 1;
                                        break;
                                    case 4:
                                        rotTile.iD0_1 = 2;
                                        break;
                                }
                                switch (rotTile.iD0_2)
                                {
                                    case 1:
                                        rotTile.iD0_2 = 4;
                                        break;
                                    case 2:
                                        rotTile.iD0_2 = 3;
                                        break;
                                    case 3:
                                        rotTile.iD0_2 = 1;
                                        break;
                                    case 4:
                                        rotTile.iD0_2 = 2;
                                        break;
                                }
                                switch (rotTile.iD1_1)
                                {
                                    case 1:
                                        rotTile.iD1_1 = 4;
                                        break;
                                    case 2:
                                        rotTile.iD1_1 = 3;
                                        break;
                                    case 3:
                                        rotTile.iD1_1 = 1;
                                        break;
                                    case 4:
                                        rotTile.iD1_1 = 2;
                                        break;
                                }
                                switch (rotTile.iD1_2)
                                {
                                    case 1:
                                        rotTile.iD1_2 = 4;
                                        break;
                                    case 2:
                                        rotTile.iD1_2 = 3;
                                        break;
                                    case 3:
                                        rotTile.iD1_2 = 1;
                                        break;
                                    case 4:
                                        rotTile.iD1_2 = 2;
                                        break;
                                }
                                // 1 and 2 still swap, since a swap is its own inverse; 3→6→5→4→3
                                // and 7→10→9→8→7 run backwards.
                                switch (rotTile.iD4_56)
                                {
                                    case 1:
                                        rotTile.iD4_56 = 2;
                                        break;
                                    case 2:
                                        rotTile.iD4_56 = 1;
                                        break;
                                    case 3:
                                        rotTile.iD4_56 = 6;
                                        break;
                                    case 4:
                                        rotTile.iD4_56 = 3;
                                        break;
                                    case 5:
                                        rotTile.iD4_56 = 4;
                                        break;
                                    case 6:
                                        rotTile.iD4_56 = 5;
                                        break;
                                    case 7:
                                        rotTile.iD4_56 = 10;
                                        break;
                                    case 8:
                                        rotTile.iD4_56 = 7;
                                        break;
                                    case 9:
                                        rotTile.iD4_56 = 8;
                                        break;
                                    case 10:
                                        rotTile.iD4_56 = 9;
                                        break;
                                }
                                switch (rotTile.iD5_56)
                                {
                                    case 1:
                                        rotTile.iD5_56 = 2;
                                        break;
                                    case 2:
                                        rotTile.iD5_56 = 1;
                                        break;
                                    case 3:
                                        rotTile.iD5_56 = 6;
                                        break;
                                    case 4:
                                        rotTile.iD5_56 = 3;
                                        break;
                                    case 5:
                                        rotTile.iD5_56 = 4;
                                        break;
                                    case 6:
                                        rotTile.iD5_56 = 5;
                                        break;
                                    case 7:
                                        rotTile.iD5_56 = 10;
                                        break;
                                    case 8:
                                        rotTile.iD5_56 = 7;
                                        break;
                                    case 9:
                                        rotTile.iD5_56 = 8;
                                        break;
                                    case 10:
                                        rotTile.iD5_56 = 9;
                                        break;
                                }
                                // With W = 9, source (0, 2) gives iTargetA = 0 and iTargetB = 6,
                                // passed as (6, 0). The first coordinate comes from the mirrored
                                // column and the second from the source row.
                                iTargetA = row;
                                iTargetB = this.m_iMapSizeW - 1 - col;
                                this.BM_CopyTile(rotTile, iTargetB, iTargetA);
                            }
                        }
                        break;
                    }
                // Reached only for 0, the one value Random.Range can give outside 1–3.
                default:
                    // Assigns the array reference, not a copy. m_asTile and m_asPvpTile now name
                    // the same array, so writes through either field show through the other, and
                    // m_asTile no longer holds the array the first loop initialized. In cases 1–3,
                    // m_asTile keeps that initialized array.
                    this.m_asTile = this.m_asPvpTile;
                    break;
            }
        }
        else
        {
            // Non-PVP load goes straight into m_asTile. Here the ternary always yields false, and
            // the stage index is again one less than iStageNum.
            MonoSingleton<BM_cAppController>.Instance.BM_LoadMapData(ref this.m_asTile, this.m_sGameManager.iStageNum - 1, (this.m_iPVPStage <= 0) ? false : true);
        }
        // Layer offset for the sorting order; the switch below sets it to twice the layer index.
        int iOrderStep = 0;
        // First sweep: gives layers 0–3 of every cell a known state before any tile is read.
        // Without it, a layer left rotated, moved or scaled earlier would keep that transform,
        // because many second-sweep cases set only a sprite.
        for (int iH = 0; iH < this.m_iMapSizeH; iH++)
        {
            for (int iW = 0; iW < this.m_iMapSizeW; iW++)
            {
                // Only layers 0–3 are reset here. Layer 4 gets no sprite or sorting order from
                // this method, only its transform and active state in the second sweep.
                for (int iL = 0; iL < 4; iL++)
                {
                    // Passes null as this layer's sprite, so any layer the second sweep skips is
                    // left with no sprite from this method.
                    this.BM_SetBlockImg(iH, iW, iL, null);
                    // m_v3SetValue is a shared scratch Vector3. Because Vector3 is a struct, each
                    // assignment copies its current value, so setting it again for the next
                    // property does not alter the one just set.
                    this.m_v3SetValue.Set(0f, 0f, 0f);
                    this.m_asBlockObj[iH, iW].atrLayer[iL].localRotation = Quaternion.Euler(this.m_v3SetValue);
                    // Cell origin in the parent's local space: x grows by TILE_SIZE per column and
                    // y falls by TILE_SIZE per row, so row 0 is at the top. Cell (2, 3) sits at
                    // (3·TILE_SIZE, -2·TILE_SIZE).
                    this.m_v3SetValue.Set((float)(iW * BM_cGameController.TILE_SIZE), (float)(-(float)iH * BM_cGameController.TILE_SIZE), 0f);
                    this.m_asBlockObj[iH, iW].atrLayer[iL].localPosition = this.m_v3SetValue;
                    this.m_v3SetValue.Set(1f, 1f, 1f);
                    this.m_asBlockObj[iH, iW].atrLayer[iL].localScale = this.m_v3SetValue;
                    // Maps layers 0, 1, 2 and 3 to steps 0, 2, 4 and 6.
                    switch (iL)
                    {
                        case 0:
                            iOrderStep = 0;
                            break;
                        case 1:
                            iOrderStep = 2;
                            break;
                        case 2:
                            iOrderStep = 4;
                            break;
                        case 3:
                            iOrderStep = 6;
                            break;
                    }
                    // Sorting order is BLOCK_SORTINGORDER_S + row·50 + column + layer·5000 (step ×
                    // 2500). Cell (2, 3) on layer 1 gets S + 100 + 3 + 5000 = S + 5103. Within one
                    // sorting layer higher values draw on top, so lower rows cover higher ones.
                    // Layers stay apart while (H-1)·50 + (W-1) is below 5000, and columns stay
                    // distinct within a row while W is at most 50.
                    this.m_asBlockObj[iH, iW].asprrdrLayer[iL].sortingOrder = BM_cGameController.BLOCK_SORTINGORDER_S + iH * 50 + iW + iOrderStep * 2500;
                }
                // All cells start inactive here. BM_SetBlockImg turns goBlock back on for each
                // layer the second pass gives a sprite.
                this.m_asBlockObj[iH, iW].goBlock.SetActive(false);
            }
        }
        // Declared outside the loops and reused for every cell and layer of the second sweep.
        int iSprIdx = 0;
        int iLayer = 0;
        int iOffsetY = 0;
        // Second sweep: for each cell, decides layer by layer whether to show a sprite and with
        // what transform. Layer 0 depends on the block test, layer 1 on i2M_123, layer 2 on
        // i4B_123, layer 3 on i6B_123, and layer 4 on a set of tile predicates.
        for (int iRow = 0; iRow < this.m_iMapSizeH; iRow++)
        {
            for (int iCol = 0; iCol < this.m_iMapSizeW; iCol++)
            {
                // Reads the tile after loading and after any PVP rotation, so the codes seen here
                // are already remapped.
                tileInfo = this.m_asTile[iRow, iCol];
                // A cell counts as empty only when every field in this list is 0; then all five
                // layers and goBlock are turned off. A single non-zero listed field is enough to
                // reach the else branch.
                if (tileInfo.i1W_1 == 0 && tileInfo.i1W_2 == 0 && tileInfo.i1W_34 == 0 && tileInfo.i1W_5 == 0 && tileInfo.i1W_6 == 0 && tileInfo.i1W_7 == 0 && tileInfo.i1W_8 == 0 && tileInfo.i2M_123 == 0 && tileInfo.i2M_4 == 0 && tileInfo.i2M_5 == 0 && tileInfo.i2M_6 == 0 && tileInfo.i2M_7 == 0 && tileInfo.i2M_8 == 0 && tileInfo.i3K_1 == 0 && tileInfo.i3K_2 == 0 && tileInfo.i3K_3 == 0 && tileInfo.i3K_4 == 0 && tileInfo.i3K_5 == 0 && tileInfo.i3K_6 == 0 && tileInfo.i3K_7 == 0 && tileInfo.i3K_8 == 0 && tileInfo.i4B_123 == 0 && tileInfo.i4B_45 == 0 && tileInfo.i4B_6 == 0 && tileInfo.i4B_7 == 0 && tileInfo.i4B_8 == 0 && tileInfo.i5C_123 == 0 && tileInfo.i5C_45 == 0 && tileInfo.i5C_6 == 0 && tileInfo.i5C_7 == 0 && tileInfo.i5C_8 == 0 && tileInfo.i6B_123 == 0 && tileInfo.i6B_45 == 0 && tileInfo.i6B_6 == 0 && tileInfo.i6B_7 == 0 && tileInfo.i6B_8 == 0 && tileInfo.i7E_1 == 0 && tileInfo.i7E_2 == 0 && tileInfo.i7E_3 == 0 && tileInfo.i7E_4 == 0 && tileInfo.i7E_5 == 0 && tileInfo.i7E_6 == 0 && tileInfo.i7E_7 == 0 && tileInfo.i7E_8 == 0 && tileInfo.iD0_1 == 0 && tileInfo.iD0_2 == 0 && tileInfo.iD0_3 == 0 && tileInfo.iD0_4 == 0 && tileInfo.iD0_5 == 0 && tileInfo.iD0_6 == 0 && tileInfo.iD0_78 == 0 && tileInfo.iD1_1 == 0 && tileInfo.iD1_2 == 0 && tileInfo.iD1_34 == 0 && tileInfo.iD1_56 == 0 && tileInfo.iD1_78 == 0 && tileInfo.iD2_12 == 0 && tileInfo.iD2_34 == 0 && tileInfo.iD2_56 == 0 && tileInfo.iD2_78 == 0 && tileInfo.iD3_12 == 0 && tileInfo.iD3_34 == 0 && tileInfo.iD3_56 == 0 && tileInfo.iD3_7 == 0 && tileInfo.iD3_8 == 0 && tileInfo.iD4_12 == 0 && tileInfo.iD4_34 == 0 && tileInfo.iD4_56 == 0 && tileInfo.iD4_7 == 0 && tileInfo.iD4_8 == 0 && tileInfo.iD5_12 == 0 && tileInfo.iD5_34 == 0 && tileInfo.iD5_56 == 0 && tileInfo.iD5_7 == 0 && tileInfo.iD5_8 == 0)
                {
                    // Five layer objects per cell here, one more than the first sweep resets.
                    for (int iLayerIdx = 0; iLayerIdx < 5; iLayerIdx++)
                    {
                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayerIdx].gameObject.SetActive(false);
                    }
                    this.m_asBlockObj[iRow, iCol].goBlock.SetActive(false);
                }
                else
                {
                    // Layer 0 is drawn when BM_IsBlockTile is false, or when i1W_5 is 1 even if it
                    // is true.
                    iLayer = 0;
                    if (!this.BM_IsBlockTile(iRow, iCol) || tileInfo.i1W_5 == 1)
                    {
                        // Uses 207 when iD4_12 > 0 and iD4_8 == 1. Otherwise it takes a
                        // checkerboard from the parity of row + column: (2, 3) sums to 5 and gets
                        // 42, while (2, 2) sums to 4 and gets 43. Both indices are non-negative,
                        // so % 2 is only 0 or 1.
                        iSprIdx = ((tileInfo.iD4_12 > 0 && tileInfo.iD4_8 == 1) ? 207 : ((iRow + iCol) % 2 > 0 ? 42 : 43));
                        this.BM_SetBlockImg(iRow, iCol, iLayer, this.m_asprBlocks[iSprIdx]);
                        // Re-applies scale 1, the cell origin and zero rotation for layer 0, the
                        // same values the first sweep set.
                        this.m_v3SetValue.Set(1f, 1f, 1f);
                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localScale = this.m_v3SetValue;
                        this.m_v3SetValue.Set((float)(iCol * BM_cGameController.TILE_SIZE), (float)(-(float)iRow * BM_cGameController.TILE_SIZE), 0f);
                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localPosition = this.m_v3SetValue;
                        this.m_v3SetValue.Set(0f, 0f, 0f);
                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(this.m_v3SetValue);
                    }
                    else
                    {
                        // A block tile without i1W_5 == 1 shows no layer 0.
                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].gameObject.SetActive(false);
                    }
                    // Layer 1 is only switched off here when i2M_123 is 0 or negative. Otherwise
                    // this method leaves it with the null sprite and reset transform from the
                    // first sweep.
                    iLayer = 1;
                    if (tileInfo.i2M_123 <= 0)
                    {
                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].gameObject.SetActive(false);
                    }
                    // Layer 2 shows i4B_123 codes.
                    iLayer = 2;
                    if (tileInfo.i4B_123 > 0)
                    {
                        // Codes 4, 5 and 6 fail this test and have no else branch, so layer 2 is
                        // neither drawn nor hidden for them and keeps the first sweep's state.
                        if (tileInfo.i4B_123 < 4 || tileInfo.i4B_123 > 6)
                        {
                            // For codes 401–415, BM_SetStonePuzObj places the layer instead of the
                            // switch. BM_GetCenPosStonePuzObj is asked for a column (last argument
                            // 0) and a row (1), which are compared against this cell.
                            if (tileInfo.i4B_123 >= 401 && tileInfo.i4B_123 <= 415)
                            {
                                int iCenW = this.BM_GetCenPosStonePuzObj(tileInfo.i4B_123, iRow, iCol, 0);
                                int iCenH = this.BM_GetCenPosStonePuzObj(tileInfo.i4B_123, iRow, iCol, 1);
                                // Only a cell whose own column and row equal the returned pair
                                // calls BM_SetStonePuzObj. Other cells with these codes get no
                                // layer-2 sprite from this method.
                                if (iCenW == iCol && iCenH == iRow)
                                {
                                    this.BM_SetStonePuzObj(iRow, iCol, tileInfo.i4B_123, iLayer);
                                }
                            }
                            else
                            {
                                // Reset for each cell; only codes 1–3 change it.
                                iOffsetY = 0;
                                switch (tileInfo.i4B_123)
                                {
                                    // Codes 1–3 use sprites 1–3 and sit 3 units lower than the
                                    // cell origin, since the offset is added to the already
                                    // negative y.
                                    case 1:
                                        iSprIdx = 1;
                                        iOffsetY = -3;
                                        break;
                                    case 2:
                                        iSprIdx = 2;
                                        iOffsetY = -3;
                                        break;
                                    case 3:
                                        iSprIdx = 3;
                                        iOffsetY = -3;
                                        break;
                                    case 7:
                                        iSprIdx = 8;
                                        break;
                                    case 10:
                                        iSprIdx = 9;
                                        break;
                                    case 11:
                                        iSprIdx = 10;
                                        break;
                                    case 12:
                                        iSprIdx = 11;
                                        break;
                                    case 13:
                                        // Codes 13–16 index m_asprBlocks through named constants,
                                        // the same constants that appear in the PVP tables for
                                        // codes 11–16.
                                        iSprIdx = eSCOOKIE_CHGC_3X3;
                                        break;
                                    case 14:
                                        iSprIdx = eSCOOKIE_CHGC_RAINBOW;
                                        break;
                                    case 15:
                                        iSprIdx = eSCOOKIE_3X3_3X3;
                                        break;
                                    case 16:
                                        iSprIdx = eSCOOKIE_3X3_RAINBOW;
                                        break;
                                    // Codes 17–20 all share sprite 16.
                                    case 17:
                                        iSprIdx = 16;
                                        break;
                                    case 18:
                                        iSprIdx = 16;
                                        break;
                                    case 19:
                                        iSprIdx = 16;
                                        break;
                                    case 20:
                                        iSprIdx = 16;
                                        break;
                                    // Codes 21–25 map to sprites 274–278 in order.
                                    case 21:
                                        iSprIdx = 274;
                                        break;
                                    case 22:
                                        iSprIdx = 275;
                                        break;
                                    case 23:
                                        iSprIdx = 276;
                                        break;
                                    case 24:
                                        iSprIdx = 277;
                                        break;
                                    case 25:
                                        iSprIdx = 278;
                                        break;
                                    case 101:
                                        iSprIdx = 17;
                                        break;
                                    // Rotated codes set only the layer's z rotation; 0°, -90°,
                                    // -180° and -270° give the four quarter turns of one sprite.
                                    // Unrotated codes such as 101 and 103 set no rotation here and
                                    // rely on the first sweep's reset to 0°.
                                    case 102:
                                        iSprIdx = 17;
                                        this.m_v3SetValue.Set(0f, 0f, -90f);
                                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(this.m_v3SetValue);
                                        break;
                                    // 103–106 share sprite 18 at 0°, -90°, -180° and -270°. The
                                    // PVP case-1 cycle 103→104→105→106 moves each code one entry
                                    // along this list.
                                    case 103:
                                        iSprIdx = 18;
                                        break;
                                    case 104:
                                        iSprIdx = 18;
                                        this.m_v3SetValue.Set(0f, 0f, -90f);
                                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(this.m_v3SetValue);
                                        break;
                                    case 105:
                                        iSprIdx = 18;
                                        this.m_v3SetValue.Set(0f, 0f, -180f);
                                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(this.m_v3SetValue);
                                        break;
                                    case 106:
                                        iSprIdx = 18;
                                        this.m_v3SetValue.Set(0f, 0f, -270f);
                                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(this.m_v3SetValue);
                                        break;
                                    // 107–110 follow the same pattern with sprite 19.
                                    case 107:
                                        iSprIdx = 19;
                                        break;
                                    case 108:
                                        iSprIdx = 19;
                                        this.m_v3SetValue.Set(0f, 0f, -90f);
                                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(this.m_v3SetValue);
                                        break;
                                    case 109:
                                        iSprIdx = 19;
                                        this.m_v3SetValue.Set(0f, 0f, -180f);
                                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(this.m_v3SetValue);
                                        break;
                                    case 110:
                                        iSprIdx = 19;
                                        this.m_v3SetValue.Set(0f, 0f, -270f);
                                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(this.m_v3SetValue);
                                        break;
                                    // 111 has no entry in any PVP table and sets no rotation, so
                                    // it always draws at the first sweep's 0°.
                                    case 111:
                                        iSprIdx = 20;
                                        break;
                                    // 201–210 repeat the 1xx pattern with sprites 21, 22 and 23.
                                    case 201:
                                        iSprIdx = 21;
                                        break;
                                    case 202:
                                        iSprIdx = 21;
                                        this.m_v3SetValue.Set(0f, 0f, -90f);
                                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(this.m_v3SetValue);
                                        break;
                                    case 203:
                                        iSprIdx = 22;
                                        break;
                                    case 204:
                                        iSprIdx = 22;
                                        this.m_v3SetValue.Set(0f, 0f, -90f);
                                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(this.m_v3SetValue);
                                        break;
                                    case 205:
                                        iSprIdx = 22;
                                        this.m_v3SetValue.Set(0f, 0f, -180f);
                                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(this.m_v3SetValue);
                                        break;
                                    case 206:
                                        iSprIdx = 22;
                                        this.m_v3SetValue.Set(0f, 0f, -270f);
                                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(this.m_v3SetValue);
                                        break;
                                    case 207:
                                        iSprIdx = 23;
                                        break;
                                    case 208:
                                        iSprIdx = 23;
                                        this.m_v3SetValue.Set(0f, 0f, -90f);
                                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(this.m_v3SetValue);
                                        break;
                                    case 209:
                                        iSprIdx = 23;
                                        this.m_v3SetValue.Set(0f, 0f, -180f);
                                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(this.m_v3SetValue);
                                        break;
                                    case 210:
                                        iSprIdx = 23;
                                        this.m_v3SetValue.Set(0f, 0f, -270f);
                                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(this.m_v3SetValue);
                                        break;
                                    case 211:
                                        // 211 indexes m_asprBlocks with the named constant
                                        // SPAWNRATIO_W; 212 uses 25.
                                        iSprIdx = SPAWNRATIO_W;
                                        break;
                                    case 212:
                                        iSprIdx = 25;
                                        break;
                                }
                                // Draws the chosen sprite, then sets scale 1 and places the layer
                                // at the cell origin plus iOffsetY. Rotation is not touched after
                                // the switch, so it is either the case's own value or the first
                                // sweep's 0°.
                                this.BM_SetBlockImg(iRow, iCol, iLayer, this.m_asprBlocks[iSprIdx]);
                                this.m_v3SetValue.Set(1f, 1f, 1f);
                                this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localScale = this.m_v3SetValue;
                                // Only y takes the offset: code 1 at row 2 gets y = -2·TILE_SIZE -
                                // 3.
                                this.m_v3SetValue.Set((float)(iCol * BM_cGameController.TILE_SIZE), (float)(-(float)iRow * BM_cGameController.TILE_SIZE + (float)iOffsetY), 0f);
                                this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localPosition = this.m_v3SetValue;
                            }
                        }
                    }
                    else
                    {
                        // An i4B_123 of 0 or below hides layer 2.
                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].gameObject.SetActive(false);
                    }
                    // Layer 3 shows i6B_123 codes, mostly from sprite ranges separate from layer
                    // 2's.
                    iLayer = 3;
                    if (tileInfo.i6B_123 > 0)
                    {
                        // Codes 1–6 are drawn with a fully reset transform; larger codes go
                        // through the switch.
                        if (tileInfo.i6B_123 <= 6)
                        {
                            // Codes 1–6 map linearly: 1 → 26, 6 → 31.
                            iSprIdx = 26 + tileInfo.i6B_123 - 1;
                            this.BM_SetBlockImg(iRow, iCol, iLayer, this.m_asprBlocks[iSprIdx]);
                            this.m_v3SetValue.Set(1f, 1f, 1f);
                            this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localScale = this.m_v3SetValue;
                            this.m_v3SetValue.Set((float)(iCol * BM_cGameController.TILE_SIZE), (float)(-(float)iRow * BM_cGameController.TILE_SIZE), 0f);
                            this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localPosition = this.m_v3SetValue;
                            this.m_v3SetValue.Set(0f, 0f, 0f);
                            this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(this.m_v3SetValue);
                        }
                        else
                        {
                            // For codes above 6, scale and position are set before the switch, so
                            // cases 20–23 can override them afterwards.
                            this.m_v3SetValue.Set(1f, 1f, 1f);
                            this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localScale = this.m_v3SetValue;
                            this.m_v3SetValue.Set((float)(iCol * BM_cGameController.TILE_SIZE), (float)(-(float)iRow * BM_cGameController.TILE_SIZE), 0f);
                            this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localPosition = this.m_v3SetValue;
                            // Rotated codes again use 0°, -90°, -180° and -270°. 101–111 reuse
                            // layer 2's sprites 17–20, while 201–210 use 33–35 instead of layer
                            // 2's 21–23, and 211 uses 36.
                            switch (tileInfo.i6B_123)
                            {
                                case 101:
                                    iSprIdx = 17;
                                    break;
                                case 102:
                                    iSprIdx = 17;
                                    this.m_v3SetValue.Set(0f, 0f, -90f);
                                    this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
                                    break;
                                case 103:
                                    iSprIdx = 18;
                                    break;
                                case 104:
                                    iSprIdx = 18;
                                    this.m_v3SetValue.Set(0f, 0f, -90f);
                                    this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
                                    break;
                                case 105:
                                    iSprIdx = 18;
                                    this.m_v3SetValue.Set(0f, 0f, -180f);
                                    this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(new Vector3(0f, 0f, -180f));
                                    break;
                                case 106:
                                    iSprIdx = 18;
                                    this.m_v3SetValue.Set(0f, 0f, -270f);
                                    this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(new Vector3(0f, 0f, -270f));
                                    break;
                                case 107:
                                    iSprIdx = 19;
                                    break;
                                case 108:
                                    iSprIdx = 19;
                                    this.m_v3SetValue.Set(0f, 0f, -90f);
                                    this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
                                    break;
                                case 109:
                                    iSprIdx = 19;
                                    this.m_v3SetValue.Set(0f, 0f, -180f);
                                    this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(new Vector3(0f, 0f, -180f));
                                    break;
                                case 110:
                                    iSprIdx = 19;
                                    this.m_v3SetValue.Set(0f, 0f, -270f);
                                    this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(new Vector3(0f, 0f, -270f));
                                    break;
                                case 111:
                                    iSprIdx = 20;
                                    break;
                                case 201:
                                    iSprIdx = 33;
                                    break;
                                case 202:
                                    iSprIdx = 33;
                                    this.m_v3SetValue.Set(0f, 0f, -90f);
                                    this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
                                    break;
                                case 203:
                                    iSprIdx = 34;
                                    break;
                                case 204:
                                    iSprIdx = 34;
                                    this.m_v3SetValue.Set(0f, 0f, -90f);
                                    this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
                                    break;
                                case 205:
                                    iSprIdx = 34;
                                    this.m_v3SetValue.Set(0f, 0f, -180f);
                                    this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(new Vector3(0f, 0f, -180f));
                                    break;
                                case 206:
                                    iSprIdx = 34;
                                    this.m_v3SetValue.Set(0f, 0f, -270f);
                                    this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(new Vector3(0f, 0f, -270f));
                                    break;
                                case 207:
                                    iSprIdx = 35;
                                    break;
                                case 208:
                                    iSprIdx = 35;
                                    this.m_v3SetValue.Set(0f, 0f, -90f);
                                    this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
                                    break;
                                case 209:
                                    iSprIdx = 35;
                                    this.m_v3SetValue.Set(0f, 0f, -180f);
                                    this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(new Vector3(0f, 0f, -180f));
                                    break;
                                case 210:
                                    iSprIdx = 35;
                                    this.m_v3SetValue.Set(0f, 0f, -270f);
                                    this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(new Vector3(0f, 0f, -270f));
                                    break;
                                case 211:
                                    iSprIdx = 36;
                                    break;
                                // Code 7 uses sprite 32, one past the 26–31 range of codes 1–6.
                                case 7:
                                    iSprIdx = 32;
                                    break;
                                // 301–304 turn sprite 37 through four quarter turns, and 305–306
                                // turn sprite 38 by 0° and -90°. 307–309 use sprites 39–41
                                // unrotated.
                                case 301:
                                    iSprIdx = 37;
                                    break;
                                case 302:
                                    iSprIdx = 37;
                                    this.m_v3SetValue.Set(0f, 0f, -90f);
                                    this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
                                    break;
                                case 303:
                                    iSprIdx = 37;
                                    this.m_v3SetValue.Set(0f, 0f, -180f);
                                    this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(new Vector3(0f, 0f, -180f));
                                    break;
                                case 304:
                                    iSprIdx = 37;
                                    this.m_v3SetValue.Set(0f, 0f, -270f);
                                    this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(new Vector3(0f, 0f, -270f));
                                    break;
                                case 305:
                                    iSprIdx = 38;
                                    break;
                                case 306:
                                    iSprIdx = 38;
                                    this.m_v3SetValue.Set(0f, 0f, -90f);
                                    this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
                                    break;
                                case 307:
                                    iSprIdx = 39;
                                    break;
                                case 308:
                                    iSprIdx = 40;
                                    break;
                                case 309:
                                    iSprIdx = 41;
                                    break;
                                // Codes 11–16 map to sprites 186–191 in order.
                                case 11:
                                    iSprIdx = 186;
                                    break;
                                case 12:
                                    iSprIdx = 187;
                                    break;
                                case 13:
                                    iSprIdx = 188;
                                    break;
                                case 14:
                                    iSprIdx = 189;
                                    break;
                                case 15:
                                    iSprIdx = 190;
                                    break;
                                case 16:
                                    iSprIdx = 191;
                                    break;
                                // Codes 20–22 share sprite 273 and differ in size. The step is
                                // code - 19, the scale is step/3, and the layer is pushed 37 units
                                // right and down for each step above 1.
                                case 20:
                                case 21:
                                case 22:
                                    {
                                        iSprIdx = 273;
                                        // Code 20 gives step 1, scale 1/3 and no shift. Code 21
                                        // gives step 2, scale about 0.667 and a shift of (+37,
                                        // -37). Code 22 gives step 3, scale 1 and a shift of (+74,
                                        // -74).
                                        int iScaleStep = tileInfo.i6B_123 - 19;
                                        this.m_v3SetValue.Set(iScaleStep / 3f, iScaleStep / 3f, 1f);
                                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localScale = this.m_v3SetValue;
                                        this.m_v3SetValue.Set((float)(iCol * BM_cGameController.TILE_SIZE), (float)(-(float)iRow * BM_cGameController.TILE_SIZE), 0f);
                                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localPosition = this.m_v3SetValue;
                                        // Reads back the origin just assigned, so the shift below
                                        // is measured from the cell origin.
                                        Vector3 localPosition = this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localPosition;
                                        switch (iScaleStep)
                                        {
                                            case 1:
                                                // Step 1 keeps the origin unchanged.
                                                this.m_v3SetValue.Set(localPosition.x, localPosition.y, localPosition.z);
                                                break;
                                            case 2:
                                                this.m_v3SetValue.Set(localPosition.x + 37f, localPosition.y - 37f, localPosition.z);
                                                break;
                                            case 3:
                                                this.m_v3SetValue.Set(localPosition.x + 74f, localPosition.y - 74f, localPosition.z);
                                                break;
                                        }
                                        // Writes the shifted position. For codes 20–22 the step is
                                        // always 1–3, so one of the three cases above has set
                                        // m_v3SetValue.
                                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localPosition = this.m_v3SetValue;
                                        this.m_v3SetValue.Set(0f, 0f, 0f);
                                        // This case resets rotation itself; other codes above 6
                                        // rely on the first sweep unless their own case sets one.
                                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(this.m_v3SetValue);
                                        break;
                                    }
                                // Code 23 keeps scale 1 and moves 37 units down from the cell
                                // origin.
                                case 23:
                                    iSprIdx = 295;
                                    this.m_v3SetValue.Set((float)(iCol * BM_cGameController.TILE_SIZE), (float)(-(float)iRow * BM_cGameController.TILE_SIZE - 37), 0f);
                                    this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localPosition = this.m_v3SetValue;
                                    break;
                                // Codes 24–28 map to sprites 312–316 in order.
                                case 24:
                                    iSprIdx = 312;
                                    break;
                                case 25:
                                    iSprIdx = 313;
                                    break;
                                case 26:
                                    iSprIdx = 314;
                                    break;
                                case 27:
                                    iSprIdx = 315;
                                    break;
                                case 28:
                                    iSprIdx = 316;
                                    break;
                            }
                            // For 301–309, the per-cell order from the first sweep is replaced by
                            // a fixed -2499, so all such cells share one order regardless of row
                            // and column. The next call's first sweep writes the layered value
                            // back.
                            if (tileInfo.i6B_123 >= 301 && tileInfo.i6B_123 <= 309)
                            {
                                this.m_asBlockObj[iRow, iCol].asprrdrLayer[iLayer].sortingOrder = -2499;
                            }
                            // Draws the chosen sprite for codes above 6 after all transform
                            // changes.
                            this.BM_SetBlockImg(iRow, iCol, iLayer, this.m_asprBlocks[iSprIdx]);
                        }
                    }
                    else
                    {
                        // An i6B_123 of 0 or below hides layer 3.
                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].gameObject.SetActive(false);
                    }
                    // Layer 4 starts hidden for every non-empty cell and can only be turned back
                    // on at the end of this iteration.
                    iLayer = 4;
                    this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].gameObject.SetActive(false);
                    // The same block test as layer 0, inverted: a block tile without i1W_5 == 1
                    // skips the rest and keeps layer 4 hidden. Layer 4 can therefore only show on
                    // cells where layer 0 was drawn.
                    if (this.BM_IsBlockTile(iRow, iCol) && tileInfo.i1W_5 != 1)
                    {
                        continue;
                    }
                    // Layer 4 shows only when BM_IsSpawnFromTile, BM_IsMovingMilkTile and
                    // BM_IsPipeImgTile are all false and both iD4_7 and iD4_8 differ from 1.
                    if (!this.BM_IsSpawnFromTile(iRow, iCol) && !this.BM_IsMovingMilkTile(iRow, iCol) && !this.BM_IsPipeImgTile(iRow, iCol) && tileInfo.iD4_7 != 1 && tileInfo.iD4_8 != 1)
                    {
                        // Layer 4 gets scale 1, the cell origin and 0°, but no sprite from this
                        // method, so it shows whatever sprite it already carries.
                        this.m_v3SetValue.Set(1f, 1f, 1f);
                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localScale = this.m_v3SetValue;
                        this.m_v3SetValue.Set((float)(iCol * BM_cGameController.TILE_SIZE), (float)(-(float)iRow * BM_cGameController.TILE_SIZE), 0f);
                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localPosition = this.m_v3SetValue;
                        this.m_v3SetValue.Set(0f, 0f, 0f);
                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].localRotation = Quaternion.Euler(this.m_v3SetValue);
                        this.m_asBlockObj[iRow, iCol].atrLayer[iLayer].gameObject.SetActive(true);
                    }
                }
            }
        }
    }
}

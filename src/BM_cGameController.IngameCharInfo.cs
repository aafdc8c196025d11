/*
 * Fills a fixed table of two-component positions, one entry per index, that the game controller
 * stores in m_asIngameCharPosInfo. The single method allocates a 53-slot array and then walks a
 * long run of blocks. Each block picks an index and writes the x and y of four fields:
 * v2CharPosEye, v2CharPosCenter, v2CharPosSkill1 and v2CharPosSkill2. Nothing is computed; every
 * value is a literal or a class member. So the method must run before any code reads the table,
 * and every read depends on which indices the blocks below actually fill.
 */
using UnityEngine;

//! Singleton GameController Class
public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
    /// <summary>
    /// Each call allocates a new array and refills it from scratch. A reference to the previous
    /// array keeps its old entries. Indices that no block below writes keep their
    /// default-initialized contents. Examples are literal gaps such as 19, 23 to 25 and 28 to 45,
    /// unless one of the named constants used as an index lands on them.
    /// </summary>
    void BM_InitIngameCharInfo()
    {
        // The size 53 gives valid indices 0 to 52. The highest literal index written below is 52,
        // so the table is exactly full at the top. Adding an entry past 52 needs this size raised
        // first, or the write throws IndexOutOfRangeException.
        m_asIngameCharPosInfo = new _sCharPosInfo[53];

        // ±èÀ¯½Ä
        int nCharPosEye = 0;
        // The index variable is reset at the start of every block, and all writes in that block go
        // to that one entry. For entry 0, after this call v2CharPosEye reads (44.40855, 22.2252)
        // and v2CharPosSkill2 reads (0, 0).
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 44.40855f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = 22.2252f;

        // v2CharPosCenter is written as (0, 0) in every block of this method, so no entry here
        // carries a nonzero centre.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0.0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        // Each axis is set by its own statement. Changing only x, or only y, leaves the other axis
        // as written.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 57.07605f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = -0.3707428f;

        // v2CharPosSkill2 is zero for every entry except 50, 51 and 52, the last three blocks.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;


        // À±ÀÚ´Ï
        nCharPosEye = 1;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 15.9f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = 18.9f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0.0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 83.8f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = -14.3f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // ÀÌ½ÃÇÇ
        nCharPosEye = 2;
        // Entry 2 sets only v2CharPosEye to nonzero values. Its Skill1 and Skill2 pairs are both
        // written as (0, 0), as are those of entries 3 and 4.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 97.33095f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = -2.005417f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = 0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // Å¬·ç
        nCharPosEye = 3;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 60.51134f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = -4.084091f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = 0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // ½½¸®
        nCharPosEye = 4;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = -1.7f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = MAP_MOVE_SPEED;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = 0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // ¿¢Á¦
        nCharPosEye = 5;
        // Negative coordinates are stored as given. No clamping or sign check is applied to any
        // value in this table.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = -18.6f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = -53f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 14.5f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = -72.6f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // ¾²°·
        nCharPosEye = 6;
        // Entry 6 stores v2CharPosEye (28.7, 18.4) and v2CharPosSkill1 (5.7, -35.6). The two pairs
        // are independent fields of the same entry.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 28.7f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = 18.4f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 5.7f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = -35.6f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // º£¸± 
        nCharPosEye = 7;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 36.9f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = 14f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 90.2f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = 23f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // ¹«¹æ
        nCharPosEye = 8;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 60.2f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = -59.7f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 76.3f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = -69f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // ÄÚ³í
        nCharPosEye = 9;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 29.8f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = 27.7f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 107.6f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = 12.8f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // ¾îÅº
        nCharPosEye = 10;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 40.1f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = 17.1f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 93.6f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = 67f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // ¾ÆÀÌ½ºÅ©¸²
        nCharPosEye = 11;
        // Entry 11 is the last literal index in the opening consecutive run 0 to 11. The next four
        // blocks take their index from named constants instead.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 44.5f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = -9f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 14.5f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = 9.2f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // 3x3Ã¤µµÇà ÄíÅ°
        nCharPosEye = eSCOOKIE_CHGC_3X3;
        // This index comes from the constant eSCOOKIE_CHGC_3X3 rather than a literal. Its value
        // must stay within 0 to 52. If it equals an index written by a later block, that later
        // block overwrites these values, because the last write to an entry wins.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = -10.7f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        // Á¾·ù
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 70.1f;
        // This entry's Skill1 pair is (70.1, -106.1), the largest-magnitude y value in the table.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = -106.1f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // Ã¤µµÇÁ
        nCharPosEye = eSCOOKIE_CHGC_RAINBOW;
        // The index is taken from eSCOOKIE_CHGC_RAINBOW. The same range and last-write-wins rules
        // apply as for the previous constant-indexed block.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 45.8f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = -17.5f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        // Á¾·ù
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 47.9f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = 73.5f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // ±âº»Çü Âù 3x3
        nCharPosEye = eSCOOKIE_3X3_3X3;
        // The index is taken from eSCOOKIE_3X3_3X3. Only v2CharPosEye is nonzero here; both skill
        // pairs are written as (0, 0).
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 35.7f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = 28.1f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = 0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // ±âº»Çü Â÷ ·¹ÀÎº¸¿ì
        nCharPosEye = eSCOOKIE_3X3_RAINBOW;
        // The index is taken from eSCOOKIE_3X3_RAINBOW, the last of the four constant-indexed
        // blocks that sit between literal indices 11 and 16.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = -6f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = -31.6f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 36.6f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = -33.9f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // ÇÇ¸® ÄíÅ°
        nCharPosEye = 16;
        // The literal index 16 is written after the four constant-indexed blocks. If any of those
        // constants equals 16, its values are replaced here.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 83.2762f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = -55.55772f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = -2.711372f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = 2.245346f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        //Á¨Ä¿
        nCharPosEye = 17;
        // Entry 17 has a nonzero v2CharPosEye of (37.1, -5.1) and both skill pairs at (0, 0).
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 37.1f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = -5.1f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = 0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        //Ç÷¾Æ°Ý
        nCharPosEye = 18;
        // Entry 18 stores a Skill1 pair of (110.4, 0.5) next to an Eye pair of (-12.1, 12.3).
        // There is no fixed relation between the fields of an entry.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = -12.1f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = 12.3f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 110.4f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = 0.5f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        //º¸¹°»óÀÚ
        nCharPosEye = 20;
        // The literal jumps from 18 to 20, so index 19 is filled only if a named constant used
        // above or below equals 19.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = -8.4f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = 6.5f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 85.7f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = 90f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // ¾È°³
        nCharPosEye = 21;
        // Entry 21 uses the same value, 24.1, for both axes of v2CharPosEye.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 24.1f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = 24.1f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 34.8f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = -31.6f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // º¸¹°»óÀÚ ÃÊÄÝ¸´

        nCharPosEye = 22;
        // Entry 22 stores v2CharPosEye (8.8, -1) and v2CharPosSkill1 (28.7, 50.7).
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 8.8f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = -1f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 28.7f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = 50.7f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // Á¡¼ö¹ÚÁበ
        nCharPosEye = SPAWNRATIO_W;
        // The index is taken from SPAWNRATIO_W. The write only succeeds when its value is between
        // 0 and 52, and it overwrites whatever an earlier block with the same index stored.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = -2.1f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = 12.3f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = 0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // »ýÅÂ½½¶ó
        nCharPosEye = 26;
        // The literal indices resume at 26. Index 25 and lower gaps stay default unless a constant
        // above lands on them.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = -21.6f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = -29.8f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 51.5f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = 60.2f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // 12°³ÄíÅ°²ýº¸³Ê½º
        nCharPosEye = 27;
        // After entry 27 the literal indices jump to 46, leaving 28 to 45 unwritten by any literal
        // block in this method.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 41.4f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = -77.2f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = -23.9f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = 28.7f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // ¿ìÁÖ¼±
        nCharPosEye = 46;
        // Entry 46 stores v2CharPosEye (11.1, 34.6) and v2CharPosSkill1 (65.7, 48.9). Its Skill2
        // pair stays zero.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 11.1f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = 34.6f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 65.7f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = 48.9f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 0f;

        // ¼­´ê»ï½Ç ÄíÅ°
        nCharPosEye = 50;
        // Entry 50 and entry 51 are given the same v2CharPosEye literals, (64.34175, 26.41502).
        // They are separate copies, so editing one block does not change the other.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 64.34175f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = 26.41502f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        // µé¾î°¥¶§(³»¾È½âÁØ)
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 54.88953f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = 30.57969f;

        // ³ª°¥¶§
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 73.90534f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = -60.92618f;

        // ¼­½Ç·Ú½ÃÅ×
        nCharPosEye = 51;
        // These Eye values repeat entry 50's exactly. A change meant for both entries has to be
        // made in both blocks.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 64.34175f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = 26.41502f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        // ¾ÕÀ¸·Î
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 92.3f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = -36.7f;

        // µÚ·Î
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 64f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 45.6f;

        // ¿ùÆ®
        nCharPosEye = 52;
        // Index 52 is the last slot the 53-element array allows. Any new block must use an index
        // at or below 52 unless the allocation size is raised.
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.x = 59.2f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosEye.y = 21.8f;

        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.x = 0f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosCenter.y = 0.0f;

        // ¾ÕÀ¸·Î
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.x = 114.9f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill1.y = -69.2f;

        // µÚ·Î
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.x = 104.9f;
        m_asIngameCharPosInfo[nCharPosEye].v2CharPosSkill2.y = 77.2f;
    }


}

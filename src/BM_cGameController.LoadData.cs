/*
 * Loads the controller's sprites, prefabs, animation clips and effect prefabs from Resources in
 * two phases chosen by iKind: 0 loads the cookie and block art and allocates a fresh in-game
 * effect array, and any other value fills that array and a character effect array for the current
 * stage. The second phase reads state set before the call: PvP stage and mode, mission kind, stage
 * number, the three in-game characters' decks, and the boss tables held by BM_cAppController.
 * Nearly every slot is loaded only while still null, so overlapping branches load each prefab
 * once. Kind 0 must run first, because the other branch indexes m_agoIngameEffect without
 * allocating it.
 */
using UnityEngine;
using System;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
    /// <summary>
    /// iKind acts as a phase switch: 0 is the first phase and any other value, negative included,
    /// runs the stage phase. Calling the stage phase before phase 0 has allocated m_agoIngameEffect
    /// throws a NullReferenceException at the first slot check.
    /// </summary>
    private void BM_GameController_LoadData(int iKind)
    {
        // Phase 0 loads shared art and creates the in-game effect array that the stage phase later
        // fills slot by slot.
        if (iKind == 0)
        {
            // LoadAll returns every sprite sliced from the sheet at this path as an array, so the
            // cookie sprites are reached by index into m_asprCookies rather than by separate
            // loads.
            m_asprCookies = Resources.LoadAll<Sprite>("texture/Cookie/CookieAtlas");
            // A single prefab, kept alongside the sprite array above; Resources.Load returns null
            // when nothing exists at the path, and the field is then left null.
            m_goCookies = Resources.Load<GameObject>("texture/CookieSprite/C001");
            // Block sprites come from one sheet just like the cookies, with the single block
            // prefab loaded on the next line.
            m_asprBlocks = Resources.LoadAll<Sprite>("texture/Blocks/BlocksObject");
            m_goBlocks = Resources.Load<GameObject>("texture/Block/A_0000");
            // All sprites under the text path are gathered into one array; their order is the
            // order LoadAll returns them in.
            m_asprTextImage = Resources.LoadAll<Sprite>("texture/text");
            m_animClipTempBlock = Resources.Load<AnimationClip>("AnimationClip/Cha_select_arrow");
            // A new array replaces any earlier one, so every effect slot loaded by a previous
            // stage phase is dropped and must be loaded again. MAX_EFF_INGAME_CNT must exceed 111,
            // the highest slot index used in the stage phase, or those lines throw
            // IndexOutOfRangeException.
            m_agoIngameEffect = new GameObject[MAX_EFF_INGAME_CNT];
            // The array was created on the line above, so slot 63 is always null here and this
            // load always runs; it is the only effect loaded in phase 0.
            if (m_agoIngameEffect[63] == null) m_agoIngameEffect[63] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_063_Psyche_On");
        }
        else
        {
            // Every call that is not phase 0 lands here. The cheese clip is kept in a field across
            // calls and loaded only the first time it is found null.
            if (null == m_animClipCreateCheese) m_animClipCreateCheese = (AnimationClip)Resources.Load<AnimationClip>("AnimationClip/cheese");
            // Both boss-table scans below share this variable. It starts at -1 and is overwritten
            // only for rush positions 0, 1 and 2. A larger iRushNum therefore re-examines the boss
            // from position 2 for every later position.
            int iTempValue = -1;

            // These slots are loaded for every stage regardless of mission or mode. Because each
            // load is guarded by its null check, a slot already filled since phase 0 keeps its
            // prefab, and a path that returned null is tried again on the next call.
            if (m_agoIngameEffect[0] == null) m_agoIngameEffect[0] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_000_Bullet_Width_Right");
            if (m_agoIngameEffect[1] == null) m_agoIngameEffect[1] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_001_Bullet_Width_Left");
            if (m_agoIngameEffect[4] == null) m_agoIngameEffect[4] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_004_Bomb3x3");
            if (m_agoIngameEffect[6] == null) m_agoIngameEffect[6] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_006_Bomb9x9");
            if (m_agoIngameEffect[7] == null) m_agoIngameEffect[7] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_007_ComboMake");
            if (m_agoIngameEffect[10] == null) m_agoIngameEffect[10] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_010_SpecialCookie_Make_Light");
            if (m_agoIngameEffect[11] == null) m_agoIngameEffect[11] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_011_Lighning_Bar");
            if (m_agoIngameEffect[12] == null) m_agoIngameEffect[12] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_012_Lighning_Body");
            if (m_agoIngameEffect[13] == null) m_agoIngameEffect[13] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_013_Lighning_Hit");
            if (m_agoIngameEffect[14] == null) m_agoIngameEffect[14] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_014_ReayToBomb_Light");
            if (m_agoIngameEffect[15] == null) m_agoIngameEffect[15] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_015_Hint");
            if (m_agoIngameEffect[17] == null) m_agoIngameEffect[17] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_017_Bomb7x7");
            if (m_agoIngameEffect[18] == null) m_agoIngameEffect[18] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_018_CookieGet");
            if (m_agoIngameEffect[21] == null) m_agoIngameEffect[21] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_021_ColorChange_Bullet_Blue");
            if (m_agoIngameEffect[22] == null) m_agoIngameEffect[22] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_022_ColorChange_Hit_Blue");
            if (m_agoIngameEffect[23] == null) m_agoIngameEffect[23] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_023_ColorChange_Bullet_Green");
            if (m_agoIngameEffect[24] == null) m_agoIngameEffect[24] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_024_ColorChange_Hit_Green");
            if (m_agoIngameEffect[25] == null) m_agoIngameEffect[25] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_025_ColorChange_Bullet_Pink");
            if (m_agoIngameEffect[26] == null) m_agoIngameEffect[26] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_026_ColorChange_Hit_Pink");
            if (m_agoIngameEffect[27] == null) m_agoIngameEffect[27] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_027_ColorChange_Bullet_Purple");
            if (m_agoIngameEffect[28] == null) m_agoIngameEffect[28] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_028_ColorChange_Hit_Purple");
            if (m_agoIngameEffect[29] == null) m_agoIngameEffect[29] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_029_ColorChange_Bullet_Red");
            if (m_agoIngameEffect[30] == null) m_agoIngameEffect[30] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_030_ColorChange_Hit_Red");
            if (m_agoIngameEffect[31] == null) m_agoIngameEffect[31] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_031_ColorChange_Bullet_Yellow");
            if (m_agoIngameEffect[32] == null) m_agoIngameEffect[32] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_032_ColorChange_Hit_Yellow");
            if (m_agoIngameEffect[33] == null) m_agoIngameEffect[33] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_033_ColorChange_Bullet_Orange");
            if (m_agoIngameEffect[34] == null) m_agoIngameEffect[34] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_034_ColorChange_Hit_Orange");
            if (m_agoIngameEffect[35] == null) m_agoIngameEffect[35] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_035_Crumbs_Red");
            if (m_agoIngameEffect[36] == null) m_agoIngameEffect[36] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_036_Crumbs_Orange");
            if (m_agoIngameEffect[37] == null) m_agoIngameEffect[37] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_037_Crumbs_Yellow");
            if (m_agoIngameEffect[38] == null) m_agoIngameEffect[38] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_038_Crumbs_Green");
            if (m_agoIngameEffect[39] == null) m_agoIngameEffect[39] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_039_Crumbs_Blue");
            if (m_agoIngameEffect[40] == null) m_agoIngameEffect[40] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_040_Crumbs_Purple");
            if (m_agoIngameEffect[41] == null) m_agoIngameEffect[41] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_041_Crumbs_Pink");
            if (m_agoIngameEffect[70] == null) m_agoIngameEffect[70] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_070_FindDuck_ScoreHit");
            if (m_agoIngameEffect[88] == null) m_agoIngameEffect[88] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_088_ItemFork_Bomb");
            if (m_agoIngameEffect[89] == null) m_agoIngameEffect[89] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_089_ItemBell_Note");
            if (m_agoIngameEffect[90] == null) m_agoIngameEffect[90] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_090_ItemBell_Bullet");
            if (m_agoIngameEffect[91] == null) m_agoIngameEffect[91] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_091_ItemFork_Ani");
            if (m_agoIngameEffect[92] == null) m_agoIngameEffect[92] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_092_ItemBell_Ani");
            if (m_agoIngameEffect[93] == null) m_agoIngameEffect[93] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_093_ItemActivate");
            if (m_agoIngameEffect[95] == null) m_agoIngameEffect[95] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_095_XBullet_Right_Up");
            if (m_agoIngameEffect[96] == null) m_agoIngameEffect[96] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_096_XBullet_Right_Down");
            if (m_agoIngameEffect[97] == null) m_agoIngameEffect[97] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_097_XBullet_Left_Down");
            if (m_agoIngameEffect[98] == null) m_agoIngameEffect[98] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_098_XBullet_Left_Up");
            if (m_agoIngameEffect[99] == null) m_agoIngameEffect[99] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_099_Bullet_Height_Up");
            if (m_agoIngameEffect[100] == null) m_agoIngameEffect[100] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_100_Bullet_Height_Down");
            if (m_agoIngameEffect[101] == null) m_agoIngameEffect[101] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_101_Bullet_3x3_Right");
            if (m_agoIngameEffect[102] == null) m_agoIngameEffect[102] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_102_Bullet_3x3_Left");
            if (m_agoIngameEffect[103] == null) m_agoIngameEffect[103] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_103_Bullet_3x3_Up");
            if (m_agoIngameEffect[104] == null) m_agoIngameEffect[104] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_104_Bullet_3x3_Down");

            //PVP용
            if (0 < m_iPVPStage && 1 == m_iPVPMode)
            {
                // The PvP loads run only when both conditions hold. For example, stage 3 with mode
                // 1 enters, while stage 3 with mode 2 or stage 0 with mode 1 skips the block.
                if (m_agoIngameEffect[2] == null) m_agoIngameEffect[2] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_002_Mirror_Crack");
                if (m_agoIngameEffect[3] == null) m_agoIngameEffect[3] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_003_Mirror_Break");
                if (m_agoIngameEffect[19] == null) m_agoIngameEffect[19] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_019_Mirror_Hole");
                if (m_agoIngameEffect[94] == null) m_agoIngameEffect[94] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_094_Mirrorzone");

                // Several of these slots, such as 5, 52 to 55, 64 to 68 and the mirror slots, are
                // also loaded by the boss and mission branches below; the null checks make
                // whichever branch runs first do the load.
                if (m_agoIngameEffect[5] == null) m_agoIngameEffect[5] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_005_CheeseBreak");
                if (m_agoIngameEffect[8] == null) m_agoIngameEffect[8] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_008_PvP_Act");
                if (m_agoIngameEffect[20] == null) m_agoIngameEffect[20] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_020_PvP_Ginger");
                if (m_agoIngameEffect[52] == null) m_agoIngameEffect[52] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_052_BlockBreak_01");
                if (m_agoIngameEffect[53] == null) m_agoIngameEffect[53] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_053_BlockBreak_02");
                if (m_agoIngameEffect[54] == null) m_agoIngameEffect[54] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_054_BlockBreak_03");
                if (m_agoIngameEffect[55] == null) m_agoIngameEffect[55] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_055_BlockBreak_04");
                if (m_agoIngameEffect[64] == null) m_agoIngameEffect[64] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_064_TieRelease");
                if (m_agoIngameEffect[65] == null) m_agoIngameEffect[65] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_065_BlockBreak_Step_01");
                if (m_agoIngameEffect[66] == null) m_agoIngameEffect[66] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_066_BlockBreak_Step_02");
                if (m_agoIngameEffect[67] == null) m_agoIngameEffect[67] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_067_BlockBreak_Step_03");
                if (m_agoIngameEffect[68] == null) m_agoIngameEffect[68] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_068_BlockBreak_Step_04");

                // The two ice particle slots are shared with boss resource 26 further down.
                if (m_agoIngameEffect[108] == null) m_agoIngameEffect[108] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_108_ice_Particle_01");
                if (m_agoIngameEffect[109] == null) m_agoIngameEffect[109] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_109_ice_Particle_02");
            }


            // This call sits between the fixed loads above and the mission-specific loads below,
            // and those later loads skip any slot it has already filled.
            BM_LoadIngameEFMapData();

            //스테이지에 나오는 이펙트들을 로드
            switch (m_iMissionKind)
            {
                // Boss stages load two fixed effects and then scan the boss table for the bosses
                // of this stage.
                case (int)GAME_MISSION_KIND.BOSS:
                    if (m_agoIngameEffect[111] == null) m_agoIngameEffect[111] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_111_Blind");
                    if (m_agoIngameEffect[110] == null) m_agoIngameEffect[110] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_110_StageChange");

                    //보스 이펙트 로딩
                    for (int k = 0; k < 50; k++)
                    {
                        // The scan covers the first 50 entries of sBossStage, which must hold at
                        // least that many. Table stage numbers run one higher than
                        // m_iIngameStageNum, so stage number 4 matches the entry whose iStageNum
                        // is 5.
                        if (MonoSingleton<BM_cAppController>.Instance.sBossStage[k].iStageNum == m_iIngameStageNum + 1)
                        {
                            // iRushNum is the count of bosses in the entry; positions 0, 1 and 2
                            // map to iBossIndex1, iBossIndex2 and iBossIndex3 in the switch below.
                            // A value of 0 or less skips the loop entirely.
                            for (int j = 0; j < MonoSingleton<BM_cAppController>.Instance.sBossStage[k].iRushNum; j++)
                            {
                                switch (j)
                                {
                                    case 0:
                                        iTempValue = MonoSingleton<BM_cAppController>.Instance.sBossStage[k].iBossIndex1; break;
                                    case 1:
                                        iTempValue = MonoSingleton<BM_cAppController>.Instance.sBossStage[k].iBossIndex2; break;
                                    case 2:
                                        iTempValue = MonoSingleton<BM_cAppController>.Instance.sBossStage[k].iBossIndex3; break;
                                }

                                // A negative index marks an empty boss position; any other value
                                // indexes sBossStatus, whose iResIndex then selects which block
                                // effects the boss needs.
                                if (iTempValue > -1)
                                {
                                    // Resource indices not listed here, like 0, 9 and 22 whose
                                    // cases are empty, load no in-game effects; their character
                                    // effects are handled in the second boss scan.
                                    switch (MonoSingleton<BM_cAppController>.Instance.sBossStatus[iTempValue].iResIndex)
                                    {
                                        // Resource 0 branches on stage number here, but every
                                        // stage case is empty, so nothing loads for it in this
                                        // pass.
                                        case 0://다크사탕이동
                                            switch (m_iIngameStageNum)
                                            {
                                                case 4://잇그리디언
                                                    break;
                                                case 89://블루로보트
                                                case 319:
                                                    break;
                                                case 169://고새
                                                    break;
                                            }

                                            break;
                                        // Resource 3 needs the four block-break stages, the same
                                        // slots the PvP block loads.
                                        case 3://철봉
                                            if (m_agoIngameEffect[52] == null) m_agoIngameEffect[52] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_052_BlockBreak_01");
                                            if (m_agoIngameEffect[53] == null) m_agoIngameEffect[53] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_053_BlockBreak_02");
                                            if (m_agoIngameEffect[54] == null) m_agoIngameEffect[54] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_054_BlockBreak_03");
                                            if (m_agoIngameEffect[55] == null) m_agoIngameEffect[55] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_055_BlockBreak_04");
                                            break;
                                        // Resource 6 shares the cheese-break slot with the
                                        // DEL_CHEESE mission and PvP.
                                        case 6://치즈
                                            if (m_agoIngameEffect[5] == null) m_agoIngameEffect[5] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_005_CheeseBreak");
                                            break;
                                        case 9://분해
                                            break;
                                        // Resource 16 loads the four step-wise break slots, so a
                                        // stage with both this boss and PvP loads them only once.
                                        case 16://두부
                                            if (m_agoIngameEffect[65] == null) m_agoIngameEffect[65] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_065_BlockBreak_Step_01");
                                            if (m_agoIngameEffect[66] == null) m_agoIngameEffect[66] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_066_BlockBreak_Step_02");
                                            if (m_agoIngameEffect[67] == null) m_agoIngameEffect[67] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_067_BlockBreak_Step_03");
                                            if (m_agoIngameEffect[68] == null) m_agoIngameEffect[68] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_068_BlockBreak_Step_04");
                                            break;
                                        // Resource 18 loads only the tie-release slot.
                                        case 18://나비 묶임
                                            if (m_agoIngameEffect[64] == null) m_agoIngameEffect[64] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_064_TieRelease");
                                            break;
                                        // Resource 20 needs the same four mirror slots the PvP
                                        // block loads.
                                        case 20://거울
                                            if (m_agoIngameEffect[2] == null) m_agoIngameEffect[2] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_002_Mirror_Crack");
                                            if (m_agoIngameEffect[3] == null) m_agoIngameEffect[3] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_003_Mirror_Break");
                                            if (m_agoIngameEffect[19] == null) m_agoIngameEffect[19] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_019_Mirror_Hole");
                                            if (m_agoIngameEffect[94] == null) m_agoIngameEffect[94] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_094_Mirrorzone");
                                            break;
                                        case 22://해바라기
                                            break;
                                        // Resource 26 loads the two ice particle slots.
                                        case 26://토토 얼음
                                            if (m_agoIngameEffect[108] == null) m_agoIngameEffect[108] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_108_ice_Particle_01");
                                            if (m_agoIngameEffect[109] == null) m_agoIngameEffect[109] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_109_ice_Particle_02");
                                            break;
                                    }
                                }
                            }

                            // The scan stops at the first matching table entry, so a later entry
                            // with the same stage number is never read.
                            break;
                        }
                    }

                    break;
                // MILK, MIX_DUCK and COLLECT_COOKIE load no extra in-game effects; any mission
                // kind not listed falls through the switch with nothing loaded.
                case (int)GAME_MISSION_KIND.MILK:
                    break;
                case (int)GAME_MISSION_KIND.SAVE_DUCK:
                    // SAVE_DUCK adds the spark effect that goes with the score-hit slot 70 already
                    // loaded for every stage.
                    if (m_agoIngameEffect[69] == null) m_agoIngameEffect[69] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_069_FindDuck_Spark");
                    break;
                case (int)GAME_MISSION_KIND.MIX_DUCK:
                    break;
                case (int)GAME_MISSION_KIND.DEL_CHEESE:
                    // DEL_CHEESE uses the same cheese-break slot as boss resource 6 and PvP.
                    if (m_agoIngameEffect[5] == null) m_agoIngameEffect[5] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_005_CheeseBreak");
                    break;
                case (int)GAME_MISSION_KIND.COLLECT_COOKIE:
                    break;
                case (int)GAME_MISSION_KIND.ESCAPE_CAGE:
                    // ESCAPE_CAGE needs both the cage and broken-cage prefabs.
                    if (m_agoIngameEffect[74] == null) m_agoIngameEffect[74] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_074_birdcage");
                    if (m_agoIngameEffect[75] == null) m_agoIngameEffect[75] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_075_birdcage_broken");
                    break;
            }

            // 케릭터들 적용 이펙트 로드
            for (int i = 0; i < 3; i++)
            {
                // Integer division groups deck values in fives, so deck values 120 to 124 all
                // select case 24, and 230 to 234 select case 46. asIngameChar must hold at least
                // three entries. Most cases are empty here because their effects go into the
                // character array loaded later.
                switch (asIngameChar[i].aiCharDeck / 5)
                {
                    case 0://만능캐릭
                        break;
                    case 1://블루로보트
                        break;
                    case 2://잇그리디언
                        break;
                    case 3://민트
                        break;
                    case 4://소가
                        break;
                    case 5://오렌지
                        break;
                    case 6://핼로윈
                        break;
                    case 7://그리니 마이스
                        break;
                    case 8://별사탕사냥꾼
                        break;
                    case 9://하트 캐릭
                        break;
                    case 10://마티
                        break;
                    case 11://셰리프
                        break;
                    case 12://시럽
                        break;
                    case 13://얼음사탕 캐릭
                        break;
                    case 14://푸딩 캐릭
                        break;
                    case 15://문어
                        break;
                    case 16://몬스터 캐릭
                        break;
                    case 17://레벨5 캐릭터
                        break;
                    case 18://폭탄 캐릭
                        break;
                    case 20://레벨10 캐릭//병아리
                        break;
                    case 21://Level12 Ice Prince
                        break;
                    case 22://time up
                        break;
                    case 24:
                        // Despite the tex prefix, this field holds a Sprite, loaded once and kept
                        // across calls.
                        if (null == m_texSkillChar24_2) m_texSkillChar24_2 = Resources.Load<Sprite>("texture/Character/SkillSprite/c024_2_0");
                        break;
                    case 26:
                        break;
                    case 27:
                        break;
                    // Slot 6 is already loaded for every stage above, so this load runs only when
                    // that earlier load returned null.
                    case 46:
                        //dark sugar
                        if (m_agoIngameEffect[6] == null) m_agoIngameEffect[6] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_006_Bomb9x9");
                        break;
                }
            }



            //캐릭터 이펙트를 로딩
            m_agoCharEffect = new GameObject[MAX_EFF_CHAR_CNT];

            // m_agoCharEffect was replaced by a new all-null array just before this call on every
            // pass through this branch, so character effects from an earlier call are dropped and
            // reloaded. MAX_EFF_CHAR_CNT must exceed 100, the highest character slot used below.
            BM_LoadCharEFMapData();

            // The charge, focus-line, gauge-hit and gauge-full effects are loaded for every stage,
            // before any mode, mission or character check.
            if (m_agoCharEffect[37] == null) m_agoCharEffect[37] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_037_Char_Charge");
            if (m_agoCharEffect[39] == null) m_agoCharEffect[39] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_039_Char_Skill_focus_line");
            if (m_agoCharEffect[40] == null) m_agoCharEffect[40] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_040_Char_Charge_Spark");
            if (m_agoCharEffect[43] == null) m_agoCharEffect[43] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_043_Char_ChargeFull");
            if (m_agoCharEffect[44] == null) m_agoCharEffect[44] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_044_Char_GageHit");
            if (m_agoCharEffect[49] == null) m_agoCharEffect[49] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_049_SkillGageFull");

            //pvp용
            if (0 < m_iPVPStage && 1 == m_iPVPMode)
            {
                // Each PvP pair below is a bullet and its hit, and several pairs are the same
                // slots a boss resource or character loads later, for example 20 and 21 with boss
                // resource 26, or 62 and 63 with character case 20.
                if (m_agoCharEffect[20] == null) m_agoCharEffect[20] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_020_C026_1_Toto_IceBullet");
                if (m_agoCharEffect[21] == null) m_agoCharEffect[21] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_021_C026_1_Toto_IceHit");

                if (m_agoCharEffect[24] == null) m_agoCharEffect[24] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_024_C016_1_CookieMake_Bullet");
                if (m_agoCharEffect[25] == null) m_agoCharEffect[25] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_025_C016_1_CookieMake_Hit");

                if (m_agoCharEffect[28] == null) m_agoCharEffect[28] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_028_C010_1_Ribbon_Bullet");
                if (m_agoCharEffect[29] == null) m_agoCharEffect[29] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_029_C010_1_Ribbon_HitTie");

                if (m_agoCharEffect[34] == null) m_agoCharEffect[34] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_034_PvP_attack");
                if (m_agoCharEffect[35] == null) m_agoCharEffect[35] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_035_PvP_attack_hit");

                // Slot 45 is also loaded in the boss block below, and whichever block runs first
                // does the load.
                if (m_agoCharEffect[45] == null) m_agoCharEffect[45] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_045_Boss_Hit");
                if (m_agoCharEffect[52] == null) m_agoCharEffect[52] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_052_PvP_shield_on");

                if (m_agoCharEffect[61] == null) m_agoCharEffect[61] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_061_PvP_shield_on_Act");
                if (m_agoCharEffect[62] == null) m_agoCharEffect[62] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_062_C020_2_Beam_Bar");
                if (m_agoCharEffect[63] == null) m_agoCharEffect[63] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_063_C020_2_Beam_Body");

                if (m_agoCharEffect[74] == null) m_agoCharEffect[74] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_074_C006_1_CheeseBatFly");

                if (m_agoCharEffect[77] == null) m_agoCharEffect[77] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_077_PvP_Ginger_shield");
            }



            // This compares the mission kind with the raw value 0, while the switch above uses the
            // named constants. The boss-table scan inside repeats the first one with the same
            // matching rule, this time loading character-side boss effects.
            if (0 == m_iMissionKind)
            {
                if (m_agoCharEffect[36] == null) m_agoCharEffect[36] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_036_Boss_Landing");
                if (m_agoCharEffect[41] == null) m_agoCharEffect[41] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_041_Boss_Fever_focus_line");
                if (m_agoCharEffect[42] == null) m_agoCharEffect[42] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_042_Boss_Skill_focus_line");
                if (m_agoCharEffect[45] == null) m_agoCharEffect[45] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_045_Boss_Hit");
                if (m_agoCharEffect[46] == null) m_agoCharEffect[46] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_046_Bomb_Spark");
                if (m_agoCharEffect[47] == null) m_agoCharEffect[47] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_047_Boss_Hit_Explore");
                if (m_agoCharEffect[55] == null) m_agoCharEffect[55] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_055_Boss_Charge");

                // Same first-50-entries scan as above, again matching iStageNum against the stage
                // number plus one and stopping at the first match.
                for (int k = 0; k < 50; k++)
                {
                    if (MonoSingleton<BM_cAppController>.Instance.sBossStage[k].iStageNum == m_iIngameStageNum + 1)
                    {
                        for (int j = 0; j < MonoSingleton<BM_cAppController>.Instance.sBossStage[k].iRushNum; j++)
                        {
                            // Positions 0 to 2 overwrite iTempValue, so the value left over from
                            // the first scan has no effect at those positions.
                            switch (j)
                            {
                                case 0:
                                    iTempValue = MonoSingleton<BM_cAppController>.Instance.sBossStage[k].iBossIndex1; break;
                                case 1:
                                    iTempValue = MonoSingleton<BM_cAppController>.Instance.sBossStage[k].iBossIndex2; break;
                                case 2:
                                    iTempValue = MonoSingleton<BM_cAppController>.Instance.sBossStage[k].iBossIndex3; break;
                            }

                            if (iTempValue > -1)
                            {
                                // Resources 7, 8 and 22 load nothing, and unlisted resource
                                // indices do the same.
                                switch (MonoSingleton<BM_cAppController>.Instance.sBossStatus[iTempValue].iResIndex)
                                {
                                    case 7://레모네이드
                                        break;
                                    case 8://스틱보스
                                        break;
                                    // Resource 0 always loads the smoke and defeat-smog slots,
                                    // then adds more by stage number. For example, stage number
                                    // 319 loads slots 48, 82, 93, 94 and 95, and stage number 169
                                    // loads only the first two.
                                    case 0://다크사탕이동
                                        if (m_agoCharEffect[48] == null) m_agoCharEffect[48] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_048_C000_Boss_Smoke");
                                        if (m_agoCharEffect[82] == null) m_agoCharEffect[82] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_082_C000_Boss_defeat_Smog");

                                        switch (m_iIngameStageNum)
                                        {
                                            case 4://잇그리디언
                                                if (m_agoCharEffect[30] == null) m_agoCharEffect[30] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_030_C000_1_BlackLightning_Bar");
                                                if (m_agoCharEffect[31] == null) m_agoCharEffect[31] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_031_C000_1_BlackLightning_Hit");
                                                if (m_agoCharEffect[32] == null) m_agoCharEffect[32] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_032_C000_1_BlackLightning_Body");
                                                if (m_agoCharEffect[33] == null) m_agoCharEffect[33] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_033_C000_1_BlackLightning_SpaceDell");
                                                break;
                                            case 89://블루로보트
                                            // Stage numbers 89 and 319 share one case and load the
                                            // three slots that character case 46 also loads.
                                            case 319:
                                                if (m_agoCharEffect[93] == null) m_agoCharEffect[93] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_093_C000_1_Shot");
                                                if (m_agoCharEffect[94] == null) m_agoCharEffect[94] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_094_C000_1_Drop");
                                                if (m_agoCharEffect[95] == null) m_agoCharEffect[95] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_095_C000_1_Hit");
                                                break;
                                            case 169://고새
                                                break;
                                        }
                                        break;
                                    // Slots 38 and 36 are also loaded by character cases 2, 3 and
                                    // 4, so one load serves both the boss and those characters.
                                    case 3://민트
                                        if (null == m_agoCharEffect[38]) m_agoCharEffect[38] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_038_Char_Jump");
                                        if (null == m_agoCharEffect[76]) m_agoCharEffect[76] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_076_C003_1_Mint_RunUp");
                                        break;
                                    // Slot 74 is also one of the PvP loads above.
                                    case 6://치즈
                                        if (null == m_agoCharEffect[74]) m_agoCharEffect[74] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_074_C006_1_CheeseBatFly");
                                        break;
                                    case 9://하트
                                        if (m_agoCharEffect[79] == null) m_agoCharEffect[79] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_079_C009_1_HeartBullet");
                                        if (m_agoCharEffect[80] == null) m_agoCharEffect[80] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_080_C009_1_HeartHit");
                                        if (m_agoCharEffect[81] == null) m_agoCharEffect[81] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_081_C009_1_HeartOn");
                                        break;
                                    // Slots 24 and 25 match the PvP pair; slot 54 is loaded only
                                    // here.
                                    case 16://셰리프
                                        if (m_agoCharEffect[24] == null) m_agoCharEffect[24] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_024_C016_1_CookieMake_Bullet");
                                        if (m_agoCharEffect[25] == null) m_agoCharEffect[25] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_025_C016_1_CookieMake_Hit");
                                        if (m_agoCharEffect[54] == null) m_agoCharEffect[54] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_054_C016_1_Anger");
                                        break;
                                    // Slots 28 and 29 also come in with PvP, while the four other
                                    // slots are unique to this resource.
                                    case 18://시럽
                                        if (m_agoCharEffect[28] == null) m_agoCharEffect[28] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_028_C010_1_Ribbon_Bullet");
                                        if (m_agoCharEffect[29] == null) m_agoCharEffect[29] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_029_C010_1_Ribbon_HitTie");
                                        if (m_agoCharEffect[50] == null) m_agoCharEffect[50] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_050_C018_1_Pigeon_red");
                                        if (m_agoCharEffect[51] == null) m_agoCharEffect[51] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_051_C018_1_ChangeChar");
                                        if (m_agoCharEffect[53] == null) m_agoCharEffect[53] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_053_C018_1_Bullet");
                                        if (m_agoCharEffect[56] == null) m_agoCharEffect[56] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_056_C018_1_Pigeon_red_skill");
                                        break;
                                    // These two beam slots are shared with PvP and with character
                                    // case 20 below.
                                    case 20://얼음사탕(무지개 빔)
                                        if (null == m_agoCharEffect[62]) m_agoCharEffect[62] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_062_C020_2_Beam_Bar");
                                        if (null == m_agoCharEffect[63]) m_agoCharEffect[63] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_063_C020_2_Beam_Body");
                                        break;
                                    case 22://푸딩
                                        break;
                                    // Besides the drop effect, this resource loads the first of
                                    // the two case-24 skill sprites; the second one comes from
                                    // character case 24 in the first character loop.
                                    case 24://핼로윈
                                        if (m_agoCharEffect[64] == null) m_agoCharEffect[64] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_064_C024_1_Drop");
                                        if (null == m_texSkillChar24_1) m_texSkillChar24_1 = Resources.Load<Sprite>("texture/Character/SkillSprite/c024_1_0");
                                        break;
                                    // Slots 20 and 21 overlap PvP; slots 83 and 84 are loaded only
                                    // for this resource.
                                    case 26://토토 사탕
                                        if (m_agoCharEffect[20] == null) m_agoCharEffect[20] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_020_C026_1_Toto_IceBullet");
                                        if (m_agoCharEffect[21] == null) m_agoCharEffect[21] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_021_C026_1_Toto_IceHit");
                                        if (m_agoCharEffect[83] == null) m_agoCharEffect[83] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_083_C026_1_Coco_Frozen");
                                        if (m_agoCharEffect[84] == null) m_agoCharEffect[84] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_084_C026_1_Coco_FrozenBreak");
                                        break;
                                }
                            }
                        }
                        // As in the first scan, only the first matching entry is read.
                        break;
                    }
                }
            }

            // 케릭터별 스킬이펙트
            for (int i = 0; i < 3; i++)
            {
                // The second pass over the three characters uses the same deck-divided-by-five
                // grouping to load each character's skill effects. For example, deck value 17
                // gives case 3 and loads slots 22, 23, 36 and 38. Two characters in one group load
                // their slots only once.
                switch (asIngameChar[i].aiCharDeck / 5)
                {
                    // Case 0 loads the block-breaker bullet and hit pair.
                    case 0://만능캐릭
                        if (m_agoCharEffect[0] == null) m_agoCharEffect[0] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_000_BlockBreaker_Bullet");
                        if (m_agoCharEffect[1] == null) m_agoCharEffect[1] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_001_BlockBreaker_Hit");
                        break;
                    case 1://블루로보트
                        if (m_agoCharEffect[68] == null) m_agoCharEffect[68] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_068_C001_2_Hammer_Bullet");
                        if (m_agoCharEffect[69] == null) m_agoCharEffect[69] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_069_C001_2_Hammer_Hit");
                        break;
                    // Cases 2, 3 and 4 all load slots 36 and 38, which the boss block can also
                    // have filled.
                    case 2://잇그리디언
                        if (m_agoCharEffect[16] == null) m_agoCharEffect[16] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_016_C002_2_Bullet_Pinki_Left");
                        if (m_agoCharEffect[17] == null) m_agoCharEffect[17] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_017_C002_2_Bullet_Pinki_Right");
                        if (null == m_agoCharEffect[36]) m_agoCharEffect[36] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_036_Boss_Landing");
                        if (null == m_agoCharEffect[38]) m_agoCharEffect[38] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_038_Char_Jump");
                        break;
                    case 3://민트
                        if (m_agoCharEffect[22] == null) m_agoCharEffect[22] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_022_C003_2_Bullet_MintLamb_Up");
                        if (m_agoCharEffect[23] == null) m_agoCharEffect[23] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_023_C003_2_Bullet_MintLamb_Down");
                        if (null == m_agoCharEffect[36]) m_agoCharEffect[36] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_036_Boss_Landing");
                        if (null == m_agoCharEffect[38]) m_agoCharEffect[38] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_038_Char_Jump");
                        break;
                    case 4://소가
                        if (null == m_agoCharEffect[36]) m_agoCharEffect[36] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_036_Boss_Landing");
                        if (null == m_agoCharEffect[38]) m_agoCharEffect[38] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_038_Char_Jump");
                        if (m_agoCharEffect[96] == null) m_agoCharEffect[96] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_096_C004_2_CowJumpBullet");
                        if (m_agoCharEffect[97] == null) m_agoCharEffect[97] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_097_C004_2_CowJumpHit3x3");
                        if (m_agoCharEffect[98] == null) m_agoCharEffect[98] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_098_C004_2_CowJumpHit5x5");
                        break;
                    // Cases 5, 7, 8, 9, 10, 11 and 27 each load one colour's bullet and hit pair
                    // from slots 2 to 15.
                    case 5://오렌지
                        if (m_agoCharEffect[2] == null) m_agoCharEffect[2] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_002_CookieChanger_Bullet_Red");
                        if (m_agoCharEffect[3] == null) m_agoCharEffect[3] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_003_CookieChanger_Hit_Red");
                        break;
                    case 6://핼로윈
                        if (m_agoCharEffect[85] == null) m_agoCharEffect[85] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_085_C006_2_Pumkin_Inhale");
                        if (m_agoCharEffect[86] == null) m_agoCharEffect[86] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_086_C006_2_Pumkin_Move");
                        break;
                    case 7://그리니 마이스
                        if (m_agoCharEffect[6] == null) m_agoCharEffect[6] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_006_CookieChanger_Bullet_Yellow");
                        if (m_agoCharEffect[7] == null) m_agoCharEffect[7] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_007_CookieChanger_Hit_Yellow");
                        break;
                    case 8://별사탕사냥꾼
                        if (m_agoCharEffect[8] == null) m_agoCharEffect[8] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_008_CookieChanger_Bullet_Green");
                        if (m_agoCharEffect[9] == null) m_agoCharEffect[9] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_009_CookieChanger_Hit_Green");
                        break;
                    case 9://하트
                        if (m_agoCharEffect[10] == null) m_agoCharEffect[10] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_010_CookieChanger_Bullet_Blue");
                        if (m_agoCharEffect[11] == null) m_agoCharEffect[11] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_011_CookieChanger_Hit_Blue");
                        break;
                    case 10://마티
                        if (m_agoCharEffect[12] == null) m_agoCharEffect[12] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_012_CookieChanger_Bullet_Purple");
                        if (m_agoCharEffect[13] == null) m_agoCharEffect[13] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_013_CookieChanger_Hit_Purple");
                        break;
                    case 11://셰리프
                        if (m_agoCharEffect[14] == null) m_agoCharEffect[14] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_014_CookieChanger_Bullet_Pink");
                        if (m_agoCharEffect[15] == null) m_agoCharEffect[15] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_015_CookieChanger_Hit_Pink");
                        break;
                    // The remaining cases each load their own bullet, hit or charge slots, and no
                    // two of them share one.
                    case 12://시럽
                        if (m_agoCharEffect[26] == null) m_agoCharEffect[26] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_026_C012_2_Captine_Hit");
                        if (m_agoCharEffect[27] == null) m_agoCharEffect[27] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_027_C012_2_Captine_Explore");
                        break;
                    case 13://얼음사탕 캐릭
                        if (m_agoCharEffect[18] == null) m_agoCharEffect[18] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_018_C013_2_IceKing_Bullet");
                        if (m_agoCharEffect[19] == null) m_agoCharEffect[19] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_019_C013_2_IceKing_Hit");
                        break;
                    case 14://푸딩 캐릭
                        if (m_agoCharEffect[65] == null) m_agoCharEffect[65] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_065_C014_2_MoveUp_Spin");
                        if (m_agoCharEffect[66] == null) m_agoCharEffect[66] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_066_C014_2_MoveUp_Bullet");
                        if (m_agoCharEffect[67] == null) m_agoCharEffect[67] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_067_C014_2_MoveUp_Hit");
                        break;
                    case 15://문어
                        // Case 15 writes into BM_cAppController's goUIEffect array, not this
                        // controller's arrays. That array is not reallocated here, so these two
                        // prefabs stay loaded across calls.
                        if (MonoSingleton<BM_cAppController>.Instance.goUIEffect[15] == null) MonoSingleton<BM_cAppController>.Instance.goUIEffect[15] = Resources.Load<GameObject>("Eff_Prepebs/UI/Eff_015_Octo_Bullet");
                        if (MonoSingleton<BM_cAppController>.Instance.goUIEffect[16] == null) MonoSingleton<BM_cAppController>.Instance.goUIEffect[16] = Resources.Load<GameObject>("Eff_Prepebs/UI/Eff_016_Octo_Hit");
                        break;
                    case 16://몬스터 캐릭
                        if (m_agoCharEffect[57] == null) m_agoCharEffect[57] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_057_C016_2_Charge");
                        if (m_agoCharEffect[58] == null) m_agoCharEffect[58] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_058_C016_2_Bullet");
                        break;
                    // A character in group 17 adds a find-duck effect whether or not the mission
                    // is SAVE_DUCK.
                    case 17://레벨5 캐릭터
                        if (null == m_agoCharEffect[72]) m_agoCharEffect[72] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_072_C017_2_FindDuck");
                        break;
                    case 18://폭탄 캐릭
                        if (m_agoCharEffect[59] == null) m_agoCharEffect[59] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_059_C018_2_Charge");
                        if (m_agoCharEffect[60] == null) m_agoCharEffect[60] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_060_C018_2_Bullet");
                        break;
                    // Slots 62 and 63 are the same beam slots used by PvP and boss resource 20.
                    case 20://레벨10 캐릭//병아리
                        if (null == m_agoCharEffect[62]) m_agoCharEffect[62] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_062_C020_2_Beam_Bar");
                        if (null == m_agoCharEffect[63]) m_agoCharEffect[63] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_063_C020_2_Beam_Body");
                        break;
                    case 21://Level12 Ice Prince
                        if (m_agoCharEffect[70] == null) m_agoCharEffect[70] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_070_C021_2_Port_Bullet");
                        if (m_agoCharEffect[71] == null) m_agoCharEffect[71] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_071_C021_2_Port_Hit");
                        break;
                    case 22://time up
                        if (m_agoCharEffect[73] == null) m_agoCharEffect[73] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_073_C022_2_TimeUp_Bullet");
                        if (m_agoCharEffect[75] == null) m_agoCharEffect[75] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_075_C022_2_TimeUp_Hit");
                        break;
                    // Case 26 loads the ice-break pair in slots 99 and 100, the highest character
                    // slots used in this method.
                    case 26:
                        if (m_agoCharEffect[99] == null) m_agoCharEffect[99] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_099_026_2_Coco_IceBreak_Bullet");
                        if (m_agoCharEffect[100] == null) m_agoCharEffect[100] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_100_026_2_Coco_IceBreak_Hit");
                        break;
                    case 27:
                        if (m_agoCharEffect[4] == null) m_agoCharEffect[4] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_004_CookieChanger_Bullet_Orange");
                        if (m_agoCharEffect[5] == null) m_agoCharEffect[5] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_005_CookieChanger_Hit_Orange");
                        break;
                    // Slots 93 to 95 are the same ones boss resource 0 loads on stage numbers 89
                    // and 319.
                    case 46:
                        //darksugar
                        if (m_agoCharEffect[93] == null) m_agoCharEffect[93] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_093_C000_1_Shot");
                        if (m_agoCharEffect[94] == null) m_agoCharEffect[94] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_094_C000_1_Drop");
                        if (m_agoCharEffect[95] == null) m_agoCharEffect[95] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_095_C000_1_Hit");
                        break;
                }
            }


            //캐릭터 아이콘 이미지 로딩
            m_asprCharSkill_Img = new Sprite[(int)BM_eSKILL_IMG.eSI_MAXCNT];
            // The skill-image array was allocated just above with eSI_MAXCNT entries and is all
            // null when this call runs.
            BM_SetCharSkillImg();


            // 움직이는 puzzle에서 사용될 baseobject 및 필요 객체들 가져와서 설정    
            if (m_bUsingMilk || m_bPuzzleMap || 0 < m_iPVPStage)
            {
                // The base object is loaded only for milk, puzzle-map or PvP stages. On other
                // stages m_goBaseObj keeps whatever it held before, which is null if it was never
                // set.
                m_goBaseObj = Resources.Load<GameObject>("texture/IngameBaseObj");
            }
            // This runs after all loads, so assets still referenced from these fields are kept.
            // Assets held only by arrays replaced earlier in this call, such as the previous
            // character effects, may be freed if nothing else refers to them. The call starts an
            // asynchronous operation that is not waited on.
            Resources.UnloadUnusedAssets();



            // 우유관련 배열 변수 생성하고 gameobject 생성
            if (m_bUsingMilk)
            {
                // One milk effect is instantiated for every cell of an 11 by 11 grid and every
                // crush direction, giving 121 times eCD_MAX objects. Each is assigned through the
                // array element in place.
                m_asMilkEf = new _sSpreadMilkEf[11, 11, (int)BM_eCRUSH_DIRECTION.eCD_MAX];

                for (int i = 0; i < 11; i++)
                {
                    for (int j = 0; j < 11; j++)
                    {
                        for (int k = 0; k < (int)BM_eCRUSH_DIRECTION.eCD_MAX; k++)
                        {
                            // This clones slot 9 of the in-game effect array, which none of the
                            // path loads in this method fill. Instantiate throws if that slot is
                            // still null when milk is used.
                            m_asMilkEf[i, j, k].goMilkEf = (GameObject)Instantiate(m_agoIngameEffect[9]);
                            // The shared m_v3SetValue field is reset to zero. Assigning it to
                            // localPosition copies the Vector3 value, so later reuse of the field
                            // does not move this object.
                            m_v3SetValue.Set(0.0f, 0.0f, 0.0f);
                            // Setting the position happens before the object is given a parent, so
                            // zero here is a world position. The parent setter below keeps world
                            // position, which leaves the local position under trEtc equal to
                            // wherever world zero lies relative to trEtc.
                            m_asMilkEf[i, j, k].goMilkEf.transform.localPosition = m_v3SetValue;

                            // Layer 10 is applied before reparenting; changing the parent does not
                            // change the layer.
                            m_asMilkEf[i, j, k].goMilkEf.layer = 10;
                            m_asMilkEf[i, j, k].goMilkEf.transform.parent = trEtc;
                            // The particle system is looked up first, so this line throws if the
                            // prefab has none. The renderer on the same GameObject then gets the
                            // fixed sorting order.
                            m_asMilkEf[i, j, k].goMilkEf.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = -15097;

                            // Each instance starts inactive and stays hidden until other code
                            // activates it; its transform is cached in trMilkEf on the next line.
                            m_asMilkEf[i, j, k].goMilkEf.gameObject.SetActive(false);
                            m_asMilkEf[i, j, k].trMilkEf = m_asMilkEf[i, j, k].goMilkEf.transform;

                            // Every cell and direction gets its own flag array, one flag per milk
                            // kind, all false, and the next line adds ten zeroed floats.
                            m_asMilkEf[i, j, k].abChkSpreadMilkLine = new bool[(int)BM_eMILK_KIND.eMK_MAX];
                            m_asMilkEf[i, j, k].afSpreadEfDegree = new float[10];
                        }
                    }
                }
            }


            // This runs last, after both effect arrays, the skill images and the milk grid exist,
            // so it sees every load made in this call.
            BM_SetEfDataAfterLoad();
        }
    }

}

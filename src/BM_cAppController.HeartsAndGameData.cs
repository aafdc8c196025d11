/*
 * Keeps the controller's shared game state in step. It fills the per-scene stage table in
 * m_sWorldManager, and the stage, scene, table-entry and theme lookups all read the arrays stored
 * there. It grants, spends and refills red and blue hearts on timers kept in dtScheduledOneLifeRed
 * and dtScheduledOneLifeBlue; BM_CountHeart, BM_AutoHeartAdd and BM_SetHeartFree change counts
 * only through BM_SetUserRedHeart and BM_SetUserBlueHeart, which save the heart data. It sets gold
 * and gem amounts and refreshes the label of the open scene, switches language assets, and plays
 * background and effect sounds. It also parses CSV tables into shop, collection, stage, PVP and
 * boss data; BM_CountHeart reads the shop rows that BM_LoadShopData fills.
 */
using UnityEngine;

public partial class BM_cAppController : MonoSingleton<BM_cAppController>
{
    /// <summary>
    /// Fills entries 0 to 5 of m_sWorldManager with fixed stage numbers. Each entry gets the
    /// scene's first and last stage (iThmStartStageNum, iThmEndStageNum) and the range used by
    /// BM_GetDBSceneNumFStage (iTemStartStageNumDB to iThmEndStageNumDB). It also gets three boss
    /// stages that split the scene into themes, and the enter, start, end and resume stage numbers.
    /// Entries past index 5 fall to the default case and keep whatever they held.
    /// </summary>
    public void SetWorldManager()
    {
        int[] iBossStageNum;
        int[] iThemaCharCnt;
        for (int i = 0; i < m_sWorldManager.Length; i++)
        {
            // New arrays are made on each pass so every entry owns its own pair; one pair shared
            // by all entries would leave each of them holding the values written last.
            iBossStageNum = new int[3];
            iThemaCharCnt = new int[3];
            // 테마 구성
            switch (i)
            {
                case 0:
                    m_sWorldManager[i].iThmStartStageNum = 0;
                    iBossStageNum[0] = 4;
                    iBossStageNum[1] = 14;
                    iBossStageNum[2] = 29;
                    // Boss stages 4, 14 and 29 all lie above the start stage 0, so
                    // BM_GetThemeCntFScene counts three themes here: stages 0-4, 5-14 and 15-29.
                    m_sWorldManager[i].arriThemaBossStage = iBossStageNum;
                    iThemaCharCnt[0] = 1;
                    iThemaCharCnt[1] = 2;
                    iThemaCharCnt[2] = 4;
                    m_sWorldManager[i].arriThemaCharCnt = iThemaCharCnt;
                    m_sWorldManager[i].iEnterInStageNum = MAX_THEMA;
                    m_sWorldManager[i].iStartInStageNum = 17;
                    m_sWorldManager[i].iEndInStageNum = 26;
                    m_sWorldManager[i].iResumeMainStageNum = 27;
                    m_sWorldManager[i].iThmEndStageNum = 29;
                    m_sWorldManager[i].iTemStartStageNumDB = 0;
                    m_sWorldManager[i].iThmEndStageNumDB = 29;
                    break;
                case 1:
                    m_sWorldManager[i].iThmStartStageNum = 30;
                    iBossStageNum[0] = 49;
                    iBossStageNum[1] = 69;
                    iBossStageNum[2] = 89;
                    // Scene 1 starts at 30 with bosses at 49, 69 and 89, which gives the themes
                    // 30-49, 50-69 and 70-89.
                    m_sWorldManager[i].arriThemaBossStage = iBossStageNum;
                    iThemaCharCnt[0] = 0;
                    iThemaCharCnt[1] = 2;
                    iThemaCharCnt[2] = 3;
                    m_sWorldManager[i].arriThemaCharCnt = iThemaCharCnt;
                    m_sWorldManager[i].iEnterInStageNum = 51;
                    m_sWorldManager[i].iStartInStageNum = 52;
                    m_sWorldManager[i].iEndInStageNum = 66;
                    m_sWorldManager[i].iResumeMainStageNum = 67;
                    m_sWorldManager[i].iThmEndStageNum = 89;
                    m_sWorldManager[i].iTemStartStageNumDB = 30;
                    m_sWorldManager[i].iThmEndStageNumDB = 89;
                    break;
                case 2:
                    m_sWorldManager[i].iThmStartStageNum = MAX_RANK_STEP;
                    iBossStageNum[0] = MAX_RANK_STEP + 19;
                    iBossStageNum[2] = 159;
                    m_sWorldManager[i].arriThemaBossStage = iBossStageNum;
                    iThemaCharCnt[0] = 0;
                    iThemaCharCnt[1] = 2;
                    iThemaCharCnt[2] = 2;
                    m_sWorldManager[i].arriThemaCharCnt = iThemaCharCnt;
                    m_sWorldManager[i].iEnterInStageNum = PLUS_STAGE;
                    m_sWorldManager[i].iStartInStageNum = PLUS_STAGE;
                    m_sWorldManager[i].iEndInStageNum = PLUS_STAGE;
                    m_sWorldManager[i].iResumeMainStageNum = MAX_RANK_STEP + 38;
                    m_sWorldManager[i].iThmEndStageNum = 159;
                    m_sWorldManager[i].iTemStartStageNumDB = MAX_RANK_STEP;
                    m_sWorldManager[i].iThmEndStageNumDB = 149;
                    break;
                case 3:
                    // PLUS_STAGE + 4 and PLUS_STAGE + 14 place the first two boss stages at the
                    // same offsets from this scene's start as 4 and 14 have in scene 0.
                    iBossStageNum[0] = PLUS_STAGE + 4;
                    iBossStageNum[1] = PLUS_STAGE + 14;
                    iBossStageNum[2] = 189;
                    iThemaCharCnt[0] = 161;
                    iThemaCharCnt[1] = 162;
                    iThemaCharCnt[2] = 164;
                    m_sWorldManager[i].iThmStartStageNum = PLUS_STAGE;
                    m_sWorldManager[i].arriThemaBossStage = iBossStageNum;
                    m_sWorldManager[i].arriThemaCharCnt = iThemaCharCnt;
                    m_sWorldManager[i].iEnterInStageNum = PLUS_STAGE + 16;
                    m_sWorldManager[i].iStartInStageNum = PLUS_STAGE + 17;
                    m_sWorldManager[i].iEndInStageNum = PLUS_STAGE + 26;
                    m_sWorldManager[i].iResumeMainStageNum = PLUS_STAGE + 27;
                    m_sWorldManager[i].iThmEndStageNum = 189;
                    m_sWorldManager[i].iTemStartStageNumDB = PLUS_STAGE;
                    m_sWorldManager[i].iThmEndStageNumDB = 189;
                    break;
                case 4:
                    // 190 + 19 is 209; together with 229 and 249 this splits the scene into the
                    // themes 190-209, 210-229 and 230-249.
                    iBossStageNum[0] = (190 + 19);
                    iBossStageNum[1] = 229;
                    iBossStageNum[2] = 249;
                    iThemaCharCnt[0] = PLUS_STAGE;
                    iThemaCharCnt[1] = 162;
                    iThemaCharCnt[2] = 163;
                    m_sWorldManager[i].iThmStartStageNum = 190;
                    m_sWorldManager[i].arriThemaBossStage = iBossStageNum;
                    m_sWorldManager[i].arriThemaCharCnt = iThemaCharCnt;
                    m_sWorldManager[i].iEnterInStageNum = 211;
                    m_sWorldManager[i].iStartInStageNum = 212;
                    m_sWorldManager[i].iEndInStageNum = 226;
                    m_sWorldManager[i].iResumeMainStageNum = 227;
                    m_sWorldManager[i].iThmEndStageNum = 249;
                    m_sWorldManager[i].iTemStartStageNumDB = 190;
                    m_sWorldManager[i].iThmEndStageNumDB = 249;
                    break;
                case 5:
                    m_sWorldManager[i].iThmStartStageNum = 250;
                    iBossStageNum[0] = 269;
                    // Slot 1 is never written and stays 0, below the start stage 250, so the theme
                    // lookups skip it and this scene has two themes: 250-269 and 270-319.
                    iBossStageNum[2] = 319;
                    m_sWorldManager[i].arriThemaBossStage = iBossStageNum;
                    iThemaCharCnt[0] = PLUS_STAGE;
                    iThemaCharCnt[1] = 162;
                    iThemaCharCnt[2] = 162;
                    m_sWorldManager[i].arriThemaCharCnt = iThemaCharCnt;
                    m_sWorldManager[i].iEnterInStageNum = 320;
                    m_sWorldManager[i].iStartInStageNum = 320;
                    m_sWorldManager[i].iEndInStageNum = 320;
                    m_sWorldManager[i].iResumeMainStageNum = 288;
                    m_sWorldManager[i].iThmEndStageNum = 319;
                    m_sWorldManager[i].iTemStartStageNumDB = 250;
                    // The table range ends at 309 while the scene runs to 319;
                    // BM_GetDBSceneNumFStage still gives stages 310 to 319 to this entry unless a
                    // later entry starts at or before them.
                    m_sWorldManager[i].iThmEndStageNumDB = 309;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// World map scene (0 to OPEN_SCENE_CNT - 1) that holds the stage. From PLUS_STAGE on the
    /// stages lie in the same scenes again, one book further: stage 170 is in scene 0 like 10.
    /// </summary>
    public int BM_GetSceneNumFStage(int iStageNum)
    {
        int iLocalStage = iStageNum % PLUS_STAGE;
        // Scenes are tried in order and the first whose end stage is at or above the folded stage
        // wins. For example, stage 40 (below PLUS_STAGE) fails 40 <= 29 for scene 0 and gives
        // scene 1 by 40 <= 89.
        for (int i = 0; i < OPEN_SCENE_CNT - 1; i++)
        {
            if (iLocalStage <= m_sWorldManager[i].iThmEndStageNum)
                return i;
        }
        // The last scene is returned without checking its end, so every folded stage past the
        // earlier scenes lands there.
        return OPEN_SCENE_CNT - 1;
    }

    /// <summary>
    /// Entry of m_sWorldManager whose stage-table range holds the stage. A stage past every range
    /// it starts in (a boss stage) goes to the last entry that starts at or before it.
    /// </summary>
    public int BM_GetDBSceneNumFStage(int iStageNum)
    {
        // Stays 0 when every entry starts after the stage.
        int iScene = 0;
        for (int i = 0; i < m_sWorldManager.Length; i++)
        {
            // Trace for stage 40: entry 0 starts at 0, so iScene becomes 0, but 40 > 29. Entry 1
            // starts at 30, so iScene becomes 1, and 40 <= 89 stops the loop with 1.
            if (m_sWorldManager[i].iTemStartStageNumDB > iStageNum)
                continue;
            iScene = i;
            if (iStageNum <= m_sWorldManager[i].iThmEndStageNumDB)
                break;
        }
        return iScene;
    }

    /// <summary>
    /// Theme of the stage. A scene has one theme up to each of its boss stages, and the second
    /// book's themes follow the first's: stage 0 is theme 0, 15 theme 2, 30 theme 3, 160 theme 8.
    /// </summary>
    public int BM_GetThemeNumFStage(int iStageNum)
    {
        int iLocalStage = iStageNum % PLUS_STAGE;
        int iScene = BM_GetSceneNumFStage(iStageNum);
        int iTheme = 0;
        int iBookThemeCnt = 0;
        // One pass sums two totals. The theme counts of the scenes before this one give the
        // scene's first theme number, and the counts of all scenes give the themes per book.
        for (int i = 0; i < OPEN_SCENE_CNT; i++)
        {
            if (i < iScene)
                iTheme += BM_GetThemeCntFScene(i);
            iBookThemeCnt += BM_GetThemeCntFScene(i);
        }
        for (int i = 0; i < THEMA_DEVIDE_COUNT; i++)
        {
            int iBossStage = m_sWorldManager[iScene].arriThemaBossStage[i];
            // Slots at or below the scene's start stage, such as a slot left at 0, mark no boss
            // and add no theme.
            if (iBossStage <= m_sWorldManager[iScene].iThmStartStageNum)
                continue;
            // A stage equal to a boss stage still belongs to the theme that boss closes; each boss
            // stage already passed moves the stage one theme on.
            if (iLocalStage <= iBossStage)
                break;
            iTheme++;
        }
        // Every earlier book adds a full book of themes. For example, a second-book stage gets the
        // first book's theme for the same folded stage plus iBookThemeCnt.
        return (iStageNum / PLUS_STAGE) * iBookThemeCnt + iTheme;
    }

    /// <summary>
    /// World map scene that holds the theme; themes of the second book use the same scenes.
    /// </summary>
    public int BM_GetSceneNumFThemeNum(int iThemeNum)
    {
        int iBookThemeCnt = 0;
        for (int i = 0; i < OPEN_SCENE_CNT; i++)
            iBookThemeCnt += BM_GetThemeCntFScene(i);

        // Folding by the themes per book maps a second-book theme onto the first book, undoing the
        // offset BM_GetThemeNumFStage adds.
        int iLocalTheme = iThemeNum % iBookThemeCnt;
        for (int i = 0; i < OPEN_SCENE_CNT; i++)
        {
            // Each scene's count is subtracted until the remainder goes negative. Theme 4 leaves 1
            // after scene 0's three themes and -2 after scene 1's three, so the result is scene 1.
            iLocalTheme -= BM_GetThemeCntFScene(i);
            if (iLocalTheme < 0)
                return i;
        }
        return OPEN_SCENE_CNT - 1;
    }

    // Themes in a scene: one per boss stage set for it (an entry left at 0 is none).
    private int BM_GetThemeCntFScene(int iScene)
    {
        int iCnt = 0;
        for (int i = 0; i < THEMA_DEVIDE_COUNT; i++)
        {
            if (m_sWorldManager[iScene].arriThemaBossStage[i] > m_sWorldManager[iScene].iThmStartStageNum)
                iCnt++;
        }
        return iCnt;
    }

    /// <summary>
    /// Updates the event and heart timers on each call. It switches the current event off once its
    /// time is up. It then either watches the free-heart period, or grants every red heart due each
    /// 1800 s and every blue heart due each 1200 s since the two schedules. spLeftRecoverRed and
    /// spLeftRecoverBlue are left holding the time until the next heart.
    /// </summary>
    public void BM_CountHeart()
    {
        // No event or heart timers run in the intro and logo scenes.
        switch (strSceneName)
        {
            case "0_Intro":
            case "0_Logo":
                return;
            default:
                break;
        }

        if (m_sEventData.iIsActiveCurEvent > 0)
        {
            // Time left is the stored event time minus now, plus dLeftEventSec. For example, a
            // stored time 100 s ago with dLeftEventSec 300 leaves 200 s; below zero the event
            // ends.
            m_sEventData.spLeftEventTime = m_sEventData.dtCurEventDateTime - System.DateTime.Now;
            m_sEventData.spLeftEventTime += System.TimeSpan.FromSeconds((double)m_sEventData.dLeftEventSec);
            if (m_sEventData.spLeftEventTime.TotalSeconds < 0)
            {
                m_sEventData.iIsActiveCurEvent = 0;
            }
        }
        if (sUserInfo.bTimeLimitHeart == true)
        {
            // While hearts are free, dtScheduledOneLifeRed marks the start of the free period
            // (BM_SetHeartFree sets it). The period lasts iItemValue of shop row MAX_THEMA times
            // 60 seconds. When it runs out, BM_SetHeartFree(false) ends it and refills both
            // colours.
            spLeftRecoverRed = dtScheduledOneLifeRed - System.DateTime.Now;
            spLeftRecoverRed += System.TimeSpan.FromSeconds((double)(m_asShopData[MAX_THEMA].iItemValue * 60));

            if (spLeftRecoverRed.TotalSeconds < 0)
            {
                BM_SetHeartFree(false);
            }
        }
        else
        {
            if (BM_IsFullRedHeart == true)
            {
                // While the pool is full the schedule is pinned to now. Spending does not move it,
                // so the first heart after a spend comes 1800 s after the last call that saw the
                // pool full.
                dtScheduledOneLifeRed = System.DateTime.Now;
                spLeftRecoverRed = System.TimeSpan.Zero;
            }
            else
            {
                // Remaining time is the schedule plus 1800 s minus now; a negative value means at
                // least one heart is due.
                spLeftRecoverRed = dtScheduledOneLifeRed - System.DateTime.Now;
                spLeftRecoverRed += System.TimeSpan.FromSeconds(1800d);

                if (spLeftRecoverRed.TotalSeconds < 0)
                {
                    // One heart comes for the first overdue interval, plus one for each further
                    // full 1800 s, with at most MAX_THEMA / 3 extra. For example, an overdue of
                    // 4000 s passes the loop twice (2200, then 400), granting 3 hearts with 400 s
                    // left over.
                    double dDiffTime = -spLeftRecoverRed.TotalSeconds;
                    int iLifeCount = 1;

                    // 30분단위 체크
                    for (int i = 0; i < (MAX_THEMA / 3); i++)
                    {
                        if (dDiffTime > 1800d)
                        {
                            dDiffTime -= 1800d;
                            iLifeCount++;
                        }
                        else
                        {
                            break;
                        }
                    }
                    spLeftRecoverRed = System.TimeSpan.Zero;
                    // Kind 0 adds regular hearts, caps them at 5 and sets the schedule to now;
                    // hearts beyond the cap are dropped.
                    BM_SetUserRedHeart(true, iLifeCount, 0);

                    // The schedule is moved back by the leftover so the part interval counts
                    // toward the next heart. With 400 s left, the next heart comes 1400 s later.
                    if (dDiffTime > 0)
                    {
                        dtScheduledOneLifeRed = System.DateTime.Now.AddSeconds(-dDiffTime);
                    }
                }
            }

            if (BM_IsFullBlueHeart == true)
            {
                dtScheduledOneLifeBlue = System.DateTime.Now;
                spLeftRecoverBlue = System.TimeSpan.Zero;
            }
            else
            {
                // Same steps as the red branch with 1200 s per heart. For example, an overdue of
                // 1500 s grants 2 hearts and keeps 300 s toward the next.
                spLeftRecoverBlue = dtScheduledOneLifeBlue - System.DateTime.Now;
                spLeftRecoverBlue += System.TimeSpan.FromSeconds(1200d);

                if (spLeftRecoverBlue.TotalSeconds < 0)
                {
                    double dDiffTime = -spLeftRecoverBlue.TotalSeconds;
                    int iLifeCount = 1;

                    // 20분단위 체크
                    for (int i = 0; i < (MAX_THEMA/3); i++)
                    {
                        if (dDiffTime > 1200d)
                        {
                            dDiffTime -= 1200d;
                            iLifeCount++;
                        }
                        else
                        {
                            break;
                        }
                    }
                    spLeftRecoverBlue = System.TimeSpan.Zero;
                    BM_SetUserBlueHeart(true, iLifeCount, 0);
                    if (dDiffTime > 0)
                    {
                        dtScheduledOneLifeBlue = System.DateTime.Now.AddSeconds(-dDiffTime);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds or spends red hearts and saves the heart data. Regular hearts (iRedHeart) and bonus
    /// hearts (iRedBonusHeart) are each capped at 5, and spending takes regular hearts first, then
    /// the rest from bonus hearts. iKind picks where added hearts go: 0 regular, 1 bonus, 2 back to
    /// the pool the last spend drew from, as recorded in iRedHeartMinusType. Returns false for a
    /// count of 0 or less, or for a spend with both pools empty.
    /// </summary>
    public bool BM_SetUserRedHeart(bool bPlus, int iCount = 1, int iKind = 0)
    {
        if (iCount <= 0)
        {
            return false;
        }

        if (sUserInfo.bTimeLimitHeart == true)
        {
            // While hearts are free the counts are left alone, but true is returned as for a done
            // change, and nothing is saved.
            return true;
        }

        int iRedReverse;
        if (bPlus == true)
        {
            switch (iKind)
            {
                case 0:
                    {
                        sUserInfo.iRedHeart += iCount;
                        
                        if (sUserInfo.iRedHeart > 5)
                        {
                            sUserInfo.iRedHeart = 5;
                        }
                        // A regular heart gain restarts the 1800 s recovery interval from now.
                        dtScheduledOneLifeRed = System.DateTime.Now;
                    }
                    break;
                case 1:
                    {
                        // Bonus hearts leave the recovery schedule untouched.
                        sUserInfo.iRedBonusHeart += iCount;
                        if (sUserInfo.iRedBonusHeart > 5)
                        {
                            sUserInfo.iRedBonusHeart = 5;
                        }
                    }
                    break;
                case 2:
                    {
                        // Type 0 means the last spend came from regular hearts alone, so the
                        // refund goes there and anything above 5 spills into bonus hearts. For
                        // example, regular 4 plus 3 gives regular 5 and 2 more bonus hearts, bonus
                        // still capped at 5.
                        if (iRedHeartMinusType == 0)
                        {
                            sUserInfo.iRedHeart += iCount;
                            if (sUserInfo.iRedHeart > 5)
                            {
                                dtScheduledOneLifeRed = System.DateTime.Now;
                                iRedReverse = sUserInfo.iRedHeart - 5;
                                sUserInfo.iRedHeart = 5;
                                sUserInfo.iRedBonusHeart += iRedReverse;

                                if (sUserInfo.iRedBonusHeart > 5)
                                {
                                    sUserInfo.iRedBonusHeart = 5;
                                }
                            }
                        }
                        else
                        {
                            // Type 1 means the last spend reached into bonus hearts, so the refund
                            // fills bonus first. The excess spills into regular hearts, and the
                            // schedule restarts only if regular would pass 5.
                            sUserInfo.iRedBonusHeart += iCount;
                            if (sUserInfo.iRedBonusHeart > 5)
                            {
                                iRedReverse = sUserInfo.iRedBonusHeart - 5;
                                sUserInfo.iRedBonusHeart = 5;
                                sUserInfo.iRedHeart += iRedReverse;
                                if (sUserInfo.iRedHeart > 5)
                                {
                                    sUserInfo.iRedHeart = 5;
                                    dtScheduledOneLifeRed = System.DateTime.Now;
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Nothing to spend: no change, no save, false.
            if ((sUserInfo.iRedHeart == 0) && (sUserInfo.iRedBonusHeart == 0))
            {
                return false;
            }
            // Reset on every spend so that a later kind 2 refund follows this spend only.
            iRedHeartMinusType = 0;
            // The shortfall is taken before subtracting. For example, regular 1, bonus 3, spend 2
            // gives shortfall 1; regular -1 is clamped to 0, type becomes 1 and bonus becomes 2. A
            // spend above both pools empties them and still returns true.
            iRedReverse = iCount - sUserInfo.iRedHeart;
            sUserInfo.iRedHeart -= iCount;

            if (sUserInfo.iRedHeart < 0)
            {
                sUserInfo.iRedHeart = 0;
                iRedHeartMinusType = 1;

                sUserInfo.iRedBonusHeart -= iRedReverse;
                if (sUserInfo.iRedBonusHeart < 0)
                {
                    sUserInfo.iRedBonusHeart = 0;
                }
            }
        }
        // Every change that reaches here is saved at once; the early returns save nothing.
        BM_cSaveData(BM_cAppController.DAT_USERITEM_HEART, false);
        return true;

    }

    /// <summary>
    /// Blue twin of BM_SetUserRedHeart, with the same caps, kinds and spend order. It uses
    /// iBlueHeart, iBlueBonusHeart, iBlueHeartMinusType and dtScheduledOneLifeBlue. It has no
    /// result value, so callers learn nothing of a rejected call.
    /// </summary>
    public void BM_SetUserBlueHeart(bool bPlus, int iCount, int iKind)
    {
        if (iCount <= 0)
        {
            return;
        }

        if (sUserInfo.bTimeLimitHeart == true)
        {
            return;
        }

        int iBlueReverse;
        if (bPlus == true)
        {
            switch (iKind)
            {
                case 0:
                    {
                        sUserInfo.iBlueHeart += iCount;
                        if (sUserInfo.iBlueHeart > 5)
                        {
                            sUserInfo.iBlueHeart = 5;
                        }
                        dtScheduledOneLifeBlue = System.DateTime.Now;
                    }
                    break;
                case 1:
                    {
                        sUserInfo.iBlueBonusHeart += iCount;
                        if (sUserInfo.iBlueBonusHeart > 5)
                        {
                            sUserInfo.iBlueBonusHeart = 5;
                        }
                    }
                    break;
                case 2:
                    {
                        // As on the red side, the refund follows iBlueHeartMinusType from the last
                        // spend, spilling any excess over 5 into the other pool.
                        if (iBlueHeartMinusType == 0)
                        {
                            sUserInfo.iBlueHeart += iCount;
                            if (sUserInfo.iBlueHeart > 5)
                            {
                                dtScheduledOneLifeBlue = System.DateTime.Now;
                                iBlueReverse = sUserInfo.iBlueHeart - 5;
                                sUserInfo.iBlueHeart = 5;
                                sUserInfo.iBlueBonusHeart += iBlueReverse;
                                if (sUserInfo.iBlueBonusHeart > 5)
                                {
                                    sUserInfo.iBlueBonusHeart = 5;
                                }
                            }
                        }
                        else
                        {
                            sUserInfo.iBlueBonusHeart += iCount;
                            if (sUserInfo.iBlueBonusHeart > 5)
                            {
                                iBlueReverse = sUserInfo.iBlueBonusHeart - 5;
                                sUserInfo.iBlueBonusHeart = 5;
                                sUserInfo.iBlueHeart += iBlueReverse;

                                if (sUserInfo.iBlueHeart > 5)
                                {
                                    sUserInfo.iBlueHeart = 5;
                                    dtScheduledOneLifeBlue = System.DateTime.Now;
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            
        }
        else
        {
            if ((sUserInfo.iBlueHeart == 0) && (sUserInfo.iBlueBonusHeart == 0))
            {
                return;
            }

            // Shortfall is taken before subtracting, as on the red side. For example, blue 0,
            // bonus 2, spend 1 leaves bonus 1 and type 1.
            iBlueReverse = iCount - sUserInfo.iBlueHeart;
            iBlueHeartMinusType = 0;
            sUserInfo.iBlueHeart -= iCount;

            if (sUserInfo.iBlueHeart < 0)
            {
                sUserInfo.iBlueHeart = 0;
                iBlueHeartMinusType = 1;
                sUserInfo.iBlueBonusHeart -= iBlueReverse;
                if (sUserInfo.iBlueBonusHeart < 0)
                {
                    sUserInfo.iBlueBonusHeart = 0;
                }
            }
        }
        BM_cSaveData(BM_cAppController.DAT_USERITEM_HEART, false);
    }

    /// <summary>
    /// Grants the whole recovery intervals passed since each schedule, while regular hearts are
    /// below 5 and hearts are not free. For example, 4000 s since the red schedule gives 4000 /
    /// 1800 = 2 hearts after truncation. The kind 0 call then sets the schedule to now, so the 400
    /// s remainder is dropped, unlike in BM_CountHeart. Less than one interval gives 0, and the
    /// call changes nothing.
    /// </summary>
    public void BM_AutoHeartAdd()
    {
        if (sUserInfo.bTimeLimitHeart == true)
        {
            return;
        }

        if (sUserInfo.iRedHeart < 5)
        {
            System.TimeSpan sp = System.DateTime.Now - dtScheduledOneLifeRed;
            int iGetHeart = (int)(sp.TotalSeconds / 1800d);
            BM_SetUserRedHeart(true, iGetHeart, 0);
        }
        if (sUserInfo.iBlueHeart < 5)
        {
            System.TimeSpan sp = System.DateTime.Now - dtScheduledOneLifeBlue;
            int iGetHeart = (int)(sp.TotalSeconds / 1200d);
            BM_SetUserBlueHeart(true, iGetHeart, 0);
        }
    }

    /// <summary>
    /// Turns free hearts on or off and saves. Turning them off clears the flag first, because
    /// BM_SetUserRedHeart and BM_SetUserBlueHeart do nothing while it is set; the two calls with 5
    /// then fill regular hearts to the cap. Both schedules are set to now either way. When turning
    /// on, this marks the start of the free period BM_CountHeart measures; when turning off, it
    /// starts fresh recovery intervals.
    /// </summary>
    public void BM_SetHeartFree(bool bSet)
    {
        sUserInfo.bTimeLimitHeart = bSet;
        if (bSet == false)
        {
            BM_SetUserRedHeart(true, 5, 0);
            BM_SetUserBlueHeart(true, 5, 0);
        }
        dtScheduledOneLifeRed = System.DateTime.Now;
        dtScheduledOneLifeBlue = System.DateTime.Now;
        BM_cSaveData(BM_cAppController.DAT_USERITEM_HEART, false);
    }

    /// <summary>
    /// Sets iSpring to iAmount rather than adding it, shows it in the open scene's lbGold label,
    /// and saves the user info. World map and lobby use the shared UI controller, and PVP finds its
    /// controller in the scene. In game, the label is found by child path under UI mode 3, and only
    /// while that panel is active. Other scenes only save.
    /// </summary>
    public void BM_SetUserSpring(int iAmount)
    {
        sUserInfo.iSpring = iAmount;

        // 월드맵 씬, 로비 씬에는 하트, 골드, 젬 처리 이곳에서 수행함.
        switch (strSceneName)
        {
            case "0_World_Map":
            case "0_Lobby":
				BM_cUIController.Instance.lbGold.text = sUserInfo.iSpring.ToString();
                break;
            case "0_PVP":
                BM_cUIPVPController PVP_UIController;
                PVP_UIController = FindObjectOfType(typeof(BM_cUIPVPController)) as BM_cUIPVPController;
                PVP_UIController.lbGold.text = sUserInfo.iSpring.ToString();
                break;
            case "0_InGame":
                // Child 1 of the panel's first child holds this label; BM_SetUserGem uses child 2.
                if (BM_cUI_Ingame.Instance.ar_goUIMode[3].activeInHierarchy)
                {
					(BM_cUI_Ingame.Instance.ar_goUIMode[3].transform.GetChild(0).GetChild(1).FindChild("Label").GetComponent("UILabel") as UILabel).text = iAmount.ToString();
                }
                break;
            default:
                break;
        }
        BM_cSaveData(BM_cAppController.DAT_USERINFO, false);      
    }

    /// <summary>
    /// Gem counterpart of BM_SetUserSpring: sets iGem to iAmount, refreshes lbGem or the in-game
    /// child 2 label, and saves the user info.
    /// </summary>
    public void BM_SetUserGem(int iAmount)
    {
        sUserInfo.iGem = iAmount;
        // 월드맵 씬, 로비 씬에는 하트, 골드, 젬 처리 이곳에서 수행함.
        switch (strSceneName)
        {
            case "0_World_Map":
            case "0_Lobby":
				BM_cUIController.Instance.lbGem.text = sUserInfo.iGem.ToString();
                break;
            case "0_PVP":
                BM_cUIPVPController PVP_UIController;
                PVP_UIController = FindObjectOfType(typeof(BM_cUIPVPController)) as BM_cUIPVPController;
                PVP_UIController.lbGem.text = sUserInfo.iGem.ToString();
                break;
            case "0_InGame":
                if (BM_cUI_Ingame.Instance.ar_goUIMode[3].activeInHierarchy)
                {
                    (BM_cUI_Ingame.Instance.ar_goUIMode[3].transform.GetChild(0).GetChild(2).FindChild("Label").GetComponent("UILabel") as UILabel).text = iAmount.ToString();
                }
                break;
            default:
                break;
        }
        BM_cSaveData(BM_cAppController.DAT_USERINFO, false);      
    }

    /// <summary>
    /// Refreshes the booster count label of the PVP ready panel with StrbString built from "*" and
    /// sUserInfo.iBoosterItem. It does nothing outside the PVP scene or while the panel or label is
    /// inactive, and it saves nothing.
    /// </summary>
    public void BM_SetUserPVPBooster()
    {
        switch (strSceneName)
        {
            case "0_PVP":
                BM_cUIPVPController PVP_UIController = FindObjectOfType(typeof(BM_cUIPVPController)) as BM_cUIPVPController;
                if (PVP_UIController.goBeforeReady.activeInHierarchy)
                {
                    if ((PVP_UIController.goBeforeReady.transform.FindChild("BoosterCount_Back/lbBoosterPotionCount").GetComponent("UILabel") as UILabel).isActiveAndEnabled)
                    {
                        (PVP_UIController.goBeforeReady.transform.FindChild("BoosterCount_Back/lbBoosterPotionCount").GetComponent("UILabel") as UILabel).text = StrbString(new object[] { "*", sUserInfo.iBoosterItem });
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Switches the UI language. It stores the language in eLanguage and the saved config, then
    /// loads that language's text atlas, so language 2 loads "texture/TextAtlas/Prefab/2_UI_Text".
    /// It then refreshes every registered atlas and font selector, and reloads the language data
    /// and the tutorial lines.
    /// </summary>
    public void BM_SetLanguage(BM_eLocalizeType eLang)
    {
        eLanguage = eLang;
        sUserInfo.sConfig.iLanguage = (int)eLang;
        textAtlas = Resources.Load("texture/TextAtlas/Prefab/" + (int)eLang + "_UI_Text", typeof(UIAtlas)) as UIAtlas;

        for (int i = 0; i < BM_cAtlasSelector.lAtlasSelect.Count; ++i)
        {
            BM_cAtlasSelector.lAtlasSelect[i].SetSpriteByLang();
        }

        // The font path always uses index 0, so every language gets the same font atlas.
        fontAtlas = Resources.Load("texture/TextAtlas/Prefab/" + 0 + "_UI_Font", typeof(UIFont)) as UIFont;

        for (int i = 0; i < BM_cFontSelector.lFontSelect.Count; ++i)
        {
            BM_cFontSelector.lFontSelect[i].SetFontByLang();
        }

        BM_LoadLanguageData();
        // 튜토리얼 시 대사 바꿔주기
        goTutoObject.GetComponent<BM_cTutoTalk>().InitTutoTalkData();
    }

    /// <summary>
    /// Loads every clip under "sound/eflan_" plus the language index, such as "sound/eflan_1", into
    /// m_asndEfLang, which BM_PlaySoundEf indexes from START_SND_EF_LAN. BM_SetLanguage does not
    /// call it, so the voices follow a language change only after this runs again.
    /// </summary>
    public void BM_LoadSndEfLang() // 언어별 사운드를 로딩
    {
        m_asndEfLang = Resources.LoadAll<AudioClip>("sound/eflan_" + sUserInfo.sConfig.iLanguage);

    }

    /// <summary>
    /// Plays background track iSndIdx ("sound/bg/NNN_sndbg"), loading it only when the track
    /// changes. With music switched off the track is stopped instead, so calling this again after
    /// switching it on plays the track from the start.
    /// </summary>
    public void BM_PlaySound(int iSndIdx)
    {
        if (m_sndBgIndex != iSndIdx)
        {
            // The index is padded to three digits: 7 loads "sound/bg/007_sndbg".
            m_sndBg = Resources.Load<AudioClip>("sound/bg/" + iSndIdx.ToString("D3") + "_sndbg");
            m_sndBgIndex = iSndIdx;
        }
        m_sndsrcBg.clip = m_sndBg;
        // Full volume is set on every play; BM_coFadeOutSound watches for this to end a fade still
        // running.
        m_sndsrcBg.volume = 1.0f;
        if (sUserInfo.sConfig.bIsPlayMusic)
            m_sndsrcBg.Play();
        else
            m_sndsrcBg.Stop();
    }

    /// <summary>
    /// Stops the background track, at once or, with bFadeOut, after lowering it over one second.
    /// </summary>
    public void BM_StopSound(bool bFadeOut)
    {
        if (bFadeOut)
            StartCoroutine(BM_coFadeOutSound());
        else
            m_sndsrcBg.Stop();
    }

    /// <summary>
    /// Lowers the volume by the frame time each frame, so a fade from 1.0 takes about one second
    /// and from 0.5 about half. At 0 it stops the track and sets volume 1 again for the next play.
    /// </summary>
    private System.Collections.IEnumerator BM_coFadeOutSound()
    {
        float fVolume = m_sndsrcBg.volume;
        while (fVolume > 0.0f)
        {
            yield return null;
            // A track started meanwhile (BM_PlaySound) sets the volume back; the fade then ends.
            if (m_sndsrcBg.volume != fVolume)
                yield break;
            fVolume = Mathf.Max(0.0f, fVolume - Time.deltaTime);
            m_sndsrcBg.volume = fVolume;
        }
        m_sndsrcBg.Stop();
        m_sndsrcBg.volume = 1.0f;
    }

    /// <summary>
    /// Plays effect iSndIdx after fDelay seconds, if sound is on: below START_SND_EF_LAN a clip of
    /// m_asndEf, from it on a voice of the chosen language (e.g. 415 is m_asndEfLang[15]). One
    /// effect sounds at most once a frame (Update clears m_abCheckPlaySndEf) unless bOverlap.
    /// </summary>
    public void BM_PlaySoundEf(int iSndIdx, float fDelay = 0.0f, bool bOverlap = false)
    {
        if (!sUserInfo.sConfig.bIsPlaySound)
            return;
        // The sound setting is checked now and again when the delayed call returns here with no
        // delay, so switching sound off during the wait keeps the effect silent.
        if (fDelay > 0.0f)
        {
            StartCoroutine(BM_coPlaySoundEf(iSndIdx, fDelay, bOverlap));
            return;
        }

        AudioClip sndClip = null;
        if (iSndIdx >= START_SND_EF_LAN)
        {
            // An index past either array, or an array not loaded, leaves the clip null; then
            // nothing plays and nothing is marked.
            if (m_asndEfLang != null && iSndIdx - START_SND_EF_LAN < m_asndEfLang.Length)
                sndClip = m_asndEfLang[iSndIdx - START_SND_EF_LAN];
        }
        else if (m_asndEf != null && iSndIdx >= 0 && iSndIdx < m_asndEf.Length)
        {
            sndClip = m_asndEf[iSndIdx];
        }
        if (sndClip == null)
            return;

        // m_abCheckPlaySndEf is indexed by the raw effect number, language voices included, so it
        // must be long enough for the largest index played.
        if (m_abCheckPlaySndEf[iSndIdx] && !bOverlap)
            return;
        m_abCheckPlaySndEf[iSndIdx] = true;
        m_sndsrcEf.PlayOneShot(sndClip);
    }

    /// <summary>
    /// Waits fDelay seconds of scaled game time, then plays through BM_PlaySoundEf with no delay.
    /// </summary>
    private System.Collections.IEnumerator BM_coPlaySoundEf(int iSndIdx, float fDelay, bool bOverlap)
    {
        yield return new WaitForSeconds(fDelay);
        BM_PlaySoundEf(iSndIdx, 0.0f, bOverlap);
    }

    /// <summary>
    /// Reads "data/char_collection" into sCollections, one entry per row of five integer columns.
    /// The columns are the left, centre and right character index, the reward item index and the
    /// reward count. sCollections is sized MAX_COLLECT_REWARD, so the file may hold at most that
    /// many rows, and int.Parse throws on a cell that is not a whole number.
    /// </summary>
    public void BM_LoadCollectionData()
    {
        sCollections = new BM_sCharacterCollection[MAX_COLLECT_REWARD];
        // The reader assigns this variable through its out parameter, so the loops run over the
        // rows and columns actually read.
        string[,] csvOutput = new string[MAX_COLLECT_REWARD, 5];

        BM_sCharacterCollection collection;
        collection = new BM_sCharacterCollection();

        BM_cFileManager.BM_CSVFileReader(out csvOutput, "data/char_collection");
        for (int i = 0; i < csvOutput.GetLength(0); i++)
        {
            for (int j = 0; j < csvOutput.GetLength(1); j++)
            {
                switch (j)
                {
                    case 0: collection.iLeftCharIdx = int.Parse(csvOutput[i, j]); break;
                    case 1: collection.iCenterCharIdx = int.Parse(csvOutput[i, j]); break;
                    case 2: collection.iRightCharIdx = int.Parse(csvOutput[i, j]); break;
                    case 3: collection.iRewardItemIdx = int.Parse(csvOutput[i, j]); break;
                    case 4: collection.iRewardCnt = int.Parse(csvOutput[i, j]); break;
                }
            }
            sCollections[i] = collection;
        }
    }

    /// <summary>
    /// Reads "data/shop" into 31 m_asShopData rows of nine integer columns, in the order of the
    /// switch below. BM_CountHeart reads iItemValue of row MAX_THEMA as the free-heart period in
    /// minutes.
    /// </summary>
    public void BM_LoadShopData()
    {
        string[,] csvOutput = new string[31, 9];
        m_asShopData = new BM_sShopData[31];

        BM_cFileManager.BM_CSVFileReader(out csvOutput, "data/shop");
        BM_sShopData shopData;
        shopData = new BM_sShopData();
        for (int i = 0; i < csvOutput.GetLength(0); i++)
        {
            for (int j = 0; j < csvOutput.GetLength(1); j++)
            {
                switch (j)
                {
                    case 0: shopData.iAmount = int.Parse(csvOutput[i, j]); break;
                    case 1: shopData.iBonusCount = int.Parse(csvOutput[i, j]); break;
                    case 2: shopData.iTotAmount = int.Parse(csvOutput[i, j]); break;
                    case 3: shopData.iDisCount = int.Parse(csvOutput[i, j]); break;
                    case 4: shopData.iGemCount = int.Parse(csvOutput[i, j]); break;
                    case 5: shopData.iSpringCount = int.Parse(csvOutput[i, j]); break;
                    case 6: shopData.iMoneyWon = int.Parse(csvOutput[i, j]); break;
                    case 7: shopData.iMoneyDollar = int.Parse(csvOutput[i, j]); break;
                    case 8: shopData.iItemValue = int.Parse(csvOutput[i, j]); break;
                }
            }
            m_asShopData[i] = shopData;
        }
    }

    /// <summary>
    /// Fills m_sCharGachaInfo in grade order, indices 0 to 4, refilling one local value before each
    /// store. Sell gold rises from grade to grade, and the last grade's evolve gold is 0.
    /// </summary>
    public void BM_LoadCharPrice()
    {
        m_sCharGachaInfo = new BM_sChaGachaInfo[5];
        BM_sChaGachaInfo charInfo;
        charInfo = new BM_sChaGachaInfo();
        int i = 0;
        // 플레이어 등급
        charInfo.iSellGold = 3;
        charInfo.iEvolGold = 140;
        m_sCharGachaInfo[i++] = charInfo;
        // 스펙셜 등급
        charInfo.iSellGold = 10;
        charInfo.iEvolGold = 350;
        m_sCharGachaInfo[i++] = charInfo;    
        // 프리미엄 등급
        charInfo.iSellGold = 30;
        charInfo.iEvolGold = 1050;
        m_sCharGachaInfo[i++] = charInfo;
        // 레전드 등급
        charInfo.iSellGold = 90;
        charInfo.iEvolGold = 9000;
        m_sCharGachaInfo[i++] = charInfo;
        // 레전더리 등급
        charInfo.iSellGold = 210;
        charInfo.iEvolGold = 0;
        m_sCharGachaInfo[i++] = charInfo;
    }

    /// <summary>
    /// Reads the stage table "data/map/0_manager" into m_asGameManager (321 entries) and the PVP
    /// table "data/map/0_manager_p" into m_asPVPManager (60 entries), both with one column layout.
    /// Columns 0 to 20 and 31 and 32 fill named fields, and columns 21 to 30 fill five camera
    /// position pairs. The shared buffer m_ArrstrCsvOutput holds the PVP table once this returns.
    /// </summary>
    public void BM_LoadGameManagerData()
    {
        BM_cFileManager.BM_CSVFileReader(out m_ArrstrCsvOutput, "data/map/0_manager");
        m_asGameManager = new _sGameManager[321];
        for (int i = 0; i < 321; i++)
        {
            // Every entry gets its camera array before parsing, so entries with no row in the file
            // still have one.
            m_asGameManager[i].aiCamPos = new int[5, 2];
        }

        int iCamSet = 0;
        for (int i = 0; i < m_ArrstrCsvOutput.GetLength(0); i++)
        {
            // Camera pairs restart at slot 0 on each row.
            iCamSet = 0;
            for (int j = 0; j < m_ArrstrCsvOutput.GetLength(1); j++)
            {
                // int.Parse throws on a cell that is not a whole number, stopping the load at that
                // cell.
                int iOut = int.Parse(m_ArrstrCsvOutput[i, j]);

                switch (j)
                {
                    case 0: m_asGameManager[i].iStageNum = iOut; break;
                    case 1: m_asGameManager[i].iMissionKind = iOut; break;
                    case 2: m_asGameManager[i].iMissionSubKind = iOut; break;
                    case 3: m_asGameManager[i].iType1 = iOut; break;
                    case 4: m_asGameManager[i].iType2 = iOut; break;
                    case 5: m_asGameManager[i].iType3 = iOut; break;
                    case 6: m_asGameManager[i].iType4 = iOut; break;
                    case 7: m_asGameManager[i].iType5 = iOut; break;
                    case 8: m_asGameManager[i].iNum4 = iOut; break;
                    case 9: m_asGameManager[i].iNum5 = iOut; break;
                    case 10: m_asGameManager[i].iMoves = iOut; break;
                    case 11: m_asGameManager[i].iTime1 = iOut; break;
                    case 12: m_asGameManager[i].iTime2 = iOut; break;
                    case 13: m_asGameManager[i].iRand1 = iOut; break;
                    case 14: m_asGameManager[i].iRand2 = iOut; break;
                    case 15: m_asGameManager[i].iRank1 = iOut; break;
                    case 16: m_asGameManager[i].iRank2 = iOut; break;
                    case 17: m_asGameManager[i].iRank3 = iOut; break;
                    case 18: m_asGameManager[i].iMaxScore = iOut; break;
                    case 19: m_asGameManager[i].iMapSizeH = iOut; break;
                    case 20: m_asGameManager[i].iMapSizeW = iOut; break;
                    case 31: m_asGameManager[i].iBackImgNum = iOut; break;
                    case 32: m_asGameManager[i].iCookieSpawn = iOut; break;
                    default:
                        // Odd columns start a pair and even columns finish it. For example, 21
                        // goes to [0,0] and 22 to [0,1] before moving on, up to 29 and 30 in [4,0]
                        // and [4,1].
                        if ((j % 2) == 1)
                        {
                            m_asGameManager[i].aiCamPos[iCamSet, 0] = iOut;
                        }
                        else
                        {
                            m_asGameManager[i].aiCamPos[iCamSet, 1] = iOut;
                            iCamSet++;
                        }
                        break;
                }
            }
        }

        // Same layout and parsing as the stage table, reusing m_ArrstrCsvOutput and the camera
        // pair rule.
        BM_cFileManager.BM_CSVFileReader(out m_ArrstrCsvOutput, "data/map/0_manager_p");
        m_asPVPManager = new _sGameManager[60];
        for (int i = 0; i < 60; i++)
        {
            m_asPVPManager[i].aiCamPos = new int[5, 2];
        }
        iCamSet = 0;
        for (int i = 0; i < m_ArrstrCsvOutput.GetLength(0); i++)
        {
            iCamSet = 0;
            for (int j = 0; j < m_ArrstrCsvOutput.GetLength(1); j++)
            {
                int iOut = int.Parse(m_ArrstrCsvOutput[i, j]);

                switch (j)
                {
                    case 0: m_asPVPManager[i].iStageNum = iOut; break;
                    case 1: m_asPVPManager[i].iMissionKind = iOut; break;
                    case 2: m_asPVPManager[i].iMissionSubKind = iOut; break;
                    case 3: m_asPVPManager[i].iType1 = iOut; break;
                    case 4: m_asPVPManager[i].iType2 = iOut; break;
                    case 5: m_asPVPManager[i].iType3 = iOut; break;
                    case 6: m_asPVPManager[i].iType4 = iOut; break;
                    case 7: m_asPVPManager[i].iType5 = iOut; break;
                    case 8: m_asPVPManager[i].iNum4 = iOut; break;
                    case 9: m_asPVPManager[i].iNum5 = iOut; break;
                    case 10: m_asPVPManager[i].iMoves = iOut; break;
                    case 11: m_asPVPManager[i].iTime1 = iOut; break;
                    case 12: m_asPVPManager[i].iTime2 = iOut; break;
                    case 13: m_asPVPManager[i].iRand1 = iOut; break;
                    case 14: m_asPVPManager[i].iRand2 = iOut; break;
                    case 15: m_asPVPManager[i].iRank1 = iOut; break;
                    case 16: m_asPVPManager[i].iRank2 = iOut; break;
                    case 17: m_asPVPManager[i].iRank3 = iOut; break;
                    case 18: m_asPVPManager[i].iMaxScore = iOut; break;
                    case 19: m_asPVPManager[i].iMapSizeH = iOut; break;
                    case 20: m_asPVPManager[i].iMapSizeW = iOut; break;
                    case 31: m_asPVPManager[i].iBackImgNum = iOut; break;
                    case 32: m_asPVPManager[i].iCookieSpawn = iOut; break;
                    default:
                        if ((j % 2) == 1)
                        {
                            m_asPVPManager[i].aiCamPos[iCamSet, 0] = iOut;
                        }
                        else
                        {
                            m_asPVPManager[i].aiCamPos[iCamSet, 1] = iOut;
                            iCamSet++;
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Reads "data/boss_stat" into sBossStatus, then measures each boss sprite's texture to set
    /// iBossCharHeight. Column 0 is the resource index and columns 1 to 10 are single values.
    /// Columns 11 to 20 are the ten page health values, 21 to 30 fill arriSNum, and 31 to 33 are
    /// iTalk1 to iTalk3.
    /// </summary>
    public void BM_LoadBossData()
    {
        // The reader replaces this array through its out parameter, and the parse loops follow the
        // dimensions it returns.
        string[,] csvOutput = new string[60, 32];
        BM_cFileManager.BM_CSVFileReader(out csvOutput, "data/boss_stat");
        // The ten-slot arrays of the first 60 entries are made before parsing, so sBossStatus must
        // already hold at least 60 entries.
        for (int i = 0; i < 60; i++)
        {
            sBossStatus[i].arriPageHealth = new int[10];
            sBossStatus[i].arriSNum = new int[10];
        }

        for (int i = 0; i < csvOutput.GetLength(0); i++)
        {
            for (int j = 0; j < csvOutput.GetLength(1); j++)
            {
                switch (j)
                {
                    // sprCharBoss is indexed by this column's value when the height is measured
                    // below.
                    case 0: sBossStatus[i].iResIndex = int.Parse(csvOutput[i, j]);   break;
                    case 1:   sBossStatus[i].iLife = int.Parse(csvOutput[i, j]); break;
                    case 2: sBossStatus[i].iSkillNum = int.Parse(csvOutput[i, j]); break;
                    case 3:    sBossStatus[i].iBlockLayer = int.Parse(csvOutput[i, j]); break;
                    case 4: sBossStatus[i].iBlockStyle = int.Parse(csvOutput[i, j]); break;
                    case 5: sBossStatus[i].iAttCookieNum_01 = int.Parse(csvOutput[i, j]); break;
                    case 6: sBossStatus[i].iAttCookieNum_02 = int.Parse(csvOutput[i, j]); break;
                    case 7: sBossStatus[i].iAttCookieNum_03 = int.Parse(csvOutput[i, j]); break;
                    case 8: sBossStatus[i].iAttCookieNum_04 = int.Parse(csvOutput[i, j]); break;
                    case 9: sBossStatus[i].iChangeMap = int.Parse(csvOutput[i, j]); break;
                    case 10: sBossStatus[i].iCrazyPercent = int.Parse(csvOutput[i, j]); break;
                    case 11: sBossStatus[i].arriPageHealth[0] = int.Parse(csvOutput[i, j]); break;
                    case 12: sBossStatus[i].arriPageHealth[1] = int.Parse(csvOutput[i, j]); break;
                    case 13: sBossStatus[i].arriPageHealth[2] = int.Parse(csvOutput[i, j]); break;
                    case 14: sBossStatus[i].arriPageHealth[3] = int.Parse(csvOutput[i, j]); break;
                    case 15: sBossStatus[i].arriPageHealth[4] = int.Parse(csvOutput[i, j]); break;
                    case 16: sBossStatus[i].arriPageHealth[5] = int.Parse(csvOutput[i, j]); break;
                    case 17: sBossStatus[i].arriPageHealth[6] = int.Parse(csvOutput[i, j]); break;
                    case 18: sBossStatus[i].arriPageHealth[7] = int.Parse(csvOutput[i, j]); break;
                    case 19: sBossStatus[i].arriPageHealth[8] = int.Parse(csvOutput[i, j]); break;
                    case 20: sBossStatus[i].arriPageHealth[9] = int.Parse(csvOutput[i, j]); break;
                    case 21: sBossStatus[i].arriSNum[0] = int.Parse(csvOutput[i, j]); break;
                    case 22: sBossStatus[i].arriSNum[1] = int.Parse(csvOutput[i, j]); break;
                    case 23: sBossStatus[i].arriSNum[2] = int.Parse(csvOutput[i, j]); break;
                    case 24: sBossStatus[i].arriSNum[3] = int.Parse(csvOutput[i, j]); break;
                    case 25: sBossStatus[i].arriSNum[4] = int.Parse(csvOutput[i, j]); break;
                    case 26: sBossStatus[i].arriSNum[5] = int.Parse(csvOutput[i, j]); break;
                    case 27: sBossStatus[i].arriSNum[6] = int.Parse(csvOutput[i, j]); break;
                    case 28: sBossStatus[i].arriSNum[7] = int.Parse(csvOutput[i, j]); break;
                    case 29: sBossStatus[i].arriSNum[8] = int.Parse(csvOutput[i, j]); break;
                    case 30: sBossStatus[i].arriSNum[9] = int.Parse(csvOutput[i, j]); break;
                    case 31: sBossStatus[i].iTalk1 = int.Parse(csvOutput[i, j]); break;
                    case 32: sBossStatus[i].iTalk2 = int.Parse(csvOutput[i, j]); break;
                    case 33: sBossStatus[i].iTalk3 = int.Parse(csvOutput[i, j]); break;
                }
            }
            // 보스 캐릭터 Height 셋팅 (로딩시킨다음 계산이 끝나면 Height를 세팅해야함.)
            Texture2D CharTexture = sprCharBoss[sBossStatus[i].iResIndex].texture;
            bool cont = false;
            // Scans rows from k = height downward, each row left to right. The first pixel with
            // alpha above 0 sets the height to its row, the top edge of the visible image counted
            // from the bottom in Unity's pixel coordinates. A texture with no such pixel leaves
            // the height unchanged, and GetPixel needs the texture to be readable.
            for (int k = CharTexture.height; k > 0; k--)
			{
                for (int m = 0 ; m < CharTexture.width; m++)
                {
                    if(CharTexture.GetPixel(m,k).a > 0)
                    {
                        sBossStatus[i].iBossCharHeight = k;
                        // cont carries the find out of the inner loop so that the outer loop stops
                        // as well.
                        cont = true;
                        break;
                    }
                }
                if(cont == true)
                {
                    break;
                }
			}
            CharTexture = null;
        }
    }
}

/*
 * Reusable scroll-view row that shows one rank list entry. UpdateData takes the cell's
 * BM_cItemPVPPlayerRank and sets face, name and score, then chooses visible widgets by the rank
 * view's iMainTabIdx: tab 0 shows level, medal and win/lose text, tab 1 shows a star sum, and tab
 * 2 leaves them as they were. Ranks 1 to 3 show a trophy sprite in place of the number label.
 */
using UnityEngine;
using System;

public class cPlayerInfoRank : UIReuseScrollViewCell
{
    /// <summary>
    /// Last data bound by UpdateData; Index reports 0 until data is bound.
    /// </summary>
    public BM_cItemPVPPlayerRank cRankItem = null;

    public UITexture userFace;
    public UILabel lbName;

    public UILabel lbRankLabel;
    public UISprite sprRankTrop;

    public UISprite sprMedal;    // 메달값에 따른 문장 ( 메달아이콘, 문자 )

    public UILabel lbUserLevel; 
    public UISprite sprRankType;
    public UILabel lbRankScore;

    public UISprite sprRankStarsum;
    public UILabel lbRankStarsum;

    public UILabel lbUserWinLoseCount;


    public string strUserID;
    public long lAcctIndex;

    public UISprite sprBGSprite;



    public override int Index
    {
        get
        {
            if (cRankItem == null)
            {
                return 0;
            }
            
            return cRankItem.Index;
        }
    }

    public void OpenUserInfo()
    {
    }

    public override void UpdateData(IReuseCellData CellData)
    {
        // Without an active game rank view nothing is updated, so a reused cell keeps its previous
        // contents.
        if (MonoSingleton<BM_cAppController>.Instance.cGameRankview == null)
        {
            return;
        }
        
        // Data of any other type leaves cRankItem null, so Index falls back to 0 and the row's
        // widgets are not touched.
        cRankItem = CellData as BM_cItemPVPPlayerRank;

        if (cRankItem == null)
        {
            return;
        }

        strUserID = cRankItem.strUserGGID;
        lAcctIndex = cRankItem.lPvpRankAccountIndex;

        userFace.mainTexture = cRankItem.PvpUserTexture;
        lbName.text = cRankItem.strPvpUserName;
		
		lbRankScore.text = cRankItem.iAccRankListScore.ToString();
		
		switch (MonoSingleton<BM_cAppController>.Instance.cGameRankview.iMainTabIdx)
        {
            case 0:
                sprRankType.spriteName = "UI_PVP_Blueberry";

                sprRankStarsum.enabled = false;
                lbRankStarsum.enabled = false;
                
                lbUserLevel.enabled = true;
                // The level shown is the rank step derived from the score, the same step that
                // BM_SetRankGrade uses for the medal.
                lbUserLevel.text = MonoSingleton<BM_cAppController>.Instance.StrbString("LV.",MonoSingleton<BM_cAppController>.Instance.BM_GetRankStepFRankScore( cRankItem.iAccRankListScore ));

                sprMedal.gameObject.SetActive(true);
                MonoSingleton<BM_cAppController>.Instance.BM_SetRankGrade(sprMedal.gameObject, MonoSingleton<BM_cAppController>.Instance.BM_GetRankStepFRankScore(cRankItem.iAccRankListScore));
                
                lbUserWinLoseCount.enabled = true;

                // Entry 31 of language table 10 has #16 replaced by the win count and #17 by the
                // loss count.
                string strWin = MonoSingleton<BM_cAppController>.Instance.sLanguage[10][31].strOutString;

                if (strWin.Contains("#16"))
                {
                    strWin = strWin.Replace("#16", cRankItem.iWin.ToString());
                }

                if (strWin.Contains("#17"))
                {
                    strWin = strWin.Replace("#17", cRankItem.iLose.ToString());
                }

                lbUserWinLoseCount.text = strWin;

                break;
            case 1:
				sprRankType.spriteName = "Stage_Icon";
                
                sprRankStarsum.enabled = true;
                lbRankStarsum.enabled = true;

                lbUserLevel.enabled = false;
                sprMedal.gameObject.SetActive(false);
                lbUserWinLoseCount.enabled = false;

                // On this tab the star sum is read from iWin.
                lbRankStarsum.text = cRankItem.iWin.ToString();
                
                break;            
            case 2:
                // Tab 2 changes no widgets, so whatever an earlier bind left visible stays that
                // way.
                break;
        }

        // Ranks 1, 2 and 3 swap the number label for trophies 01 to 03; any other rank, including
        // 0 or a negative one, shows the number.
        switch (cRankItem.iUserRank)
        {
            case 1:
                sprRankTrop.gameObject.SetActive(true);
                lbRankLabel.gameObject.SetActive(false);
                sprRankTrop.spriteName = "UI_PVP_Trophy_01";
                break;
            case 2:
                sprRankTrop.gameObject.SetActive(true);
                lbRankLabel.gameObject.SetActive(false);
                sprRankTrop.spriteName = "UI_PVP_Trophy_02";
                break;
            case 3:
                sprRankTrop.gameObject.SetActive(true);
                lbRankLabel.gameObject.SetActive(false);
                sprRankTrop.spriteName = "UI_PVP_Trophy_03";
                break;                           
            default:
                sprRankTrop.gameObject.SetActive(false);
                lbRankLabel.gameObject.SetActive(true);
                lbRankLabel.text = cRankItem.iUserRank.ToString();
                break;
        }
    }
}

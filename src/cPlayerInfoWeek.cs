/*
 * Scroll view cell for one row of the weekly PVP ranking, filled from a BM_cItemPVPPlayerRank.
 * UpdateData derives a level, a win rate and a medal from the item, and OpenUserInfo requests that
 * player's details from the server.
 */
using System;
using UnityEngine;

public class cPlayerInfoWeek : UIReuseScrollViewCell
{
    public BM_cItemPVPPlayerRank cRankItem;

    public UITexture userFace;
    public UISprite sprMedal;
    public UILabel lbMedalRank;
    public UISprite sprRankTrop;
    public UILabel lbRankLabel;
    public UILabel lbName;
    public UILabel lbRankScore;
    public UILabel lbUserWinLoseCount;
    public UILabel lbUserLevel;

    public string strUserID;
    public Int64 lAcctIndex;
    public UISprite sprBGSprite;

    public override int Index
    {
        get
        {
            if (cRankItem == null) return 0;

            return cRankItem.Index;
        }
    }
    public void OpenUserInfo()
    {
        // The row's item is stored on the shared user-info object before the request is sent, with
        // the account index as its last argument.
        MonoSingleton<BM_cAppController>.Instance.cPVPUserInfo.cRankItem = this.cRankItem;

        MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_OTHERUSER_INFO_REQ, 0, 0, null, null, null, this.lAcctIndex);
    }

    public override void UpdateData(IReuseCellData CellData)
    {
        cRankItem = CellData as BM_cItemPVPPlayerRank;
        // Data of any other type leaves the cell unchanged.
        if (cRankItem == null) return;

        strUserID = cRankItem.strUserGGID;
        lAcctIndex = cRankItem.lPvpRankAccountIndex;
        userFace.mainTexture = cRankItem.PvpUserTexture;
        lbName.text = cRankItem.strPvpUserName;
        lbRankScore.text = cRankItem.iWeeklyRankScore.ToString();

        // The level and the medal both come from the accumulated score, not from the weekly score
        // shown in lbRankScore.
        int iStep = MonoSingleton<BM_cAppController>.Instance.BM_GetRankStepFRankScore(cRankItem.iAccRankListScore); 
        lbUserLevel.text = "LV."+iStep.ToString();

        string strWinLoseTxt = MonoSingleton<BM_cAppController>.Instance.sLanguage[10][31].strOutString;
        // Placeholders #16 and #17 in language entry 10/31 are replaced by the win and loss
        // counts.
        if(strWinLoseTxt.Contains("#16")) strWinLoseTxt = strWinLoseTxt.Replace("#16", cRankItem.iWin.ToString());
        if(strWinLoseTxt.Contains("#17")) strWinLoseTxt = strWinLoseTxt.Replace("#17", cRankItem.iLose.ToString());

        int iWinRate = 0;

        // The win rate is an integer percentage rounded down: 7 wins and 3 losses give 70, and 2
        // wins and 1 loss give 66. With no games it stays 0, which avoids dividing by zero.
        if((cRankItem.iWin + cRankItem.iLose) > 0)
        {
            iWinRate = (100 * cRankItem.iWin) / (cRankItem.iWin + cRankItem.iLose);
        }

        lbUserWinLoseCount.text = MonoSingleton<BM_cAppController>.Instance.StrbString(iWinRate, "%",strWinLoseTxt);
        MonoSingleton<BM_cAppController>.Instance.BM_SetRankGrade(this.sprMedal.gameObject, iStep);


        // Ranks 1 to 3 show a trophy sprite instead of a number; every other rank, including 0 or
        // negative values, shows the number label.
        switch(cRankItem.iUserRank)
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

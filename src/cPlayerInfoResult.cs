/*
 * Scroll view cell that shows one player's PVP match result from a BM_cItemPVPResult: score, gold,
 * name, rank, medal, win or loss stamp, and highlight objects.
 */
using System;
using UnityEngine;

public class cPlayerInfoResult : UIReuseScrollViewCell
{
    public BM_cItemPVPResult cItem;

    public UILabel lbGetScore;
    public UILabel lbGetGold;
    public UILabel lbUserName;
    public UILabel lbPVPRank;
    public UISprite sprMedal;
    public UILabel lbMedalNum;
    public GameObject goFlyBooster;
    public GameObject goBlueHeart;
    public UITexture userTexture;
    public UISprite sprWinLose;

    public string strUserID;

        public override int Index
        {
            get
            {
                // Reports 0 until data is assigned.
                if (cItem == null)  return 0;

                return cItem.Index;
            }
        }

        public override void UpdateData(IReuseCellData CellData)
        {
            cItem = CellData as BM_cItemPVPResult;
            // Data of any other type is ignored, and the cell keeps its previous content.
            if (cItem == null) return;

            strUserID = cItem.strUserID;
            // A bonus is wrapped in NGUI green colour tags; for example, score 120 with bonus 30
            // passes 120, "[00ff00]+", 30 and "[-]" to StrbString.
            if(cItem.iPvpGetScoreBonus > 0)
            {
                lbGetScore.text = MonoSingleton<BM_cAppController>.Instance.StrbString(cItem.iPvpGetScore,"[00ff00]+",cItem.iPvpGetScoreBonus,"[-]");
            }
            else
            {
                lbGetScore.text = cItem.iPvpGetScore.ToString();
            }
            lbGetGold.text = cItem.iPvpGetSpring.ToString();
            userTexture.mainTexture = cItem.userTexture;
            lbUserName.text = cItem.strResultUserName;
            lbPVPRank.text = cItem.iPvpRank.ToString();
            // Each flag sets both states, so a reused cell drops the last player's highlights.
            if(cItem.bMyResultItem) goFlyBooster.SetActive(true);
            else goFlyBooster.SetActive(false);

            if(cItem.bBackBlueHeart) goBlueHeart.SetActive(true);
            else goBlueHeart.SetActive(false);

            if(cItem.bWin) sprWinLose.spriteName = "stamp_W";
            else sprWinLose.spriteName = "stamp_l";

            MonoSingleton<BM_cAppController>.Instance.BM_SetRankGrade(this.sprMedal.gameObject, cItem.iPvpMedalNum);
        }
}

/*
 * Data for one weekly PVP reward row, shown by cWeeklyReward.
 */
using System;
using UnityEngine;

public class BM_cItemPVPRewardInfo : IReuseCellData 
{
    public int iGetGem;
    public int iGettemsCount;
    public int iGetItemIndex;
    public int iRankBand;
    
    public int Index{ get; set; }
}

/*
 * Data for one collection row: three character slots, a reward and a claimed flag.
 */
using System;

public class BM_cItemCollection : IReuseCellData
{
	public int Index { get; set; }

	public int iLeftIdx;

	public int iRightIdx;

	public int iCenterIdx;

	public int iRewardIndex;

	public int iRewardCount;

	public bool bGetReward;
}

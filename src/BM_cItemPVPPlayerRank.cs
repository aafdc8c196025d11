/*
 * Row data for one player in the PVP ranking list, read by the ranking cell and kept by its Index.
 */
using System;
using UnityEngine;

[Serializable]
public class BM_cItemPVPPlayerRank : IReuseCellData 
{
	public string strUserGGID;
	public Int64 lPvpRankAccountIndex;
	public int iUserRank;
	public string strPvpUserName;
	public int iWeeklyRankScore;
	public int iAccRankListScore;
	public int iWin;
	public int iLose;
	public Texture2D PvpUserTexture;
	public string strPvpItemUrl;

	public int Index{ get; set; }
}

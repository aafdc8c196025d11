/*
 * Plain data for one message row in a reusable grid; its only behavior is the Index property that
 * IReuseCellData requires.
 */
using System;

public class BM_cMessageItem : IReuseCellData
{
	public long lMsgID;
	public bool bMsgBoxHeart;
	public long lMsgType;
	public int iItemType;
	public int iItemIndex;
	public int iIconIndex;
	public int iItemGrade;
	public string strMesText;
	public string strSendUserName;
	public int iGetItemCount;
	public int iGachaIndex;
	public long dtExpiredDate;
	public int Index
	{
		get;
		set;
	}
}

/*
 * Turns server replies into client state and UI updates for the message box, the unread message
 * count, another player's character bag, character evolution, the roulette item table, account and
 * stage rankings, and PVP matching. Each handler switches on a "result" code and copies parsed
 * fields into the BM_cAppController singleton on success. It then refreshes a scene object it
 * looks up or holds, while most other codes go to the common error box. Two handlers chain further
 * requests through StartNetwork: evolution asks for the collection again, and matching sends one
 * account search per filled rival slot. Matching relies on BM_InitPvpData wiping the four
 * sPVPUserInfo slots first; slot 0 holds the player and slots 1 to 3 hold rivals.
 */
using System;
using System.Linq;
using UnityEngine;
using JSONUsing;


public partial class BM_cNetwork : MonoSingleton<BM_cNetwork>
{
	/// <summary>
	/// Rebuilds the message list from an array of rows. A null array counts as success with nothing
	/// in it, so the window opens empty. Otherwise the window opens only if at least one row
	/// reports "1", and each failing row shows the common error on its own.
	/// </summary>
	void NetRes_MessageSelectMessageInfo(_eNET_ProtocolType etype, JSONNode jsonArray)
	{
		bool bCheckMessageList = false;

		// Cleared before anything is read, so a failed or empty reply never leaves old messages
		// behind.
		MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList.Clear();

		if(jsonArray == null)
		{
			bCheckMessageList = true;
		}
		else
		{
			for(int i = 0; i < jsonArray.Count; i++) {
				JSONClass objectdata1	= jsonArray[i].AsObject;
				long lCheckMsgType;
				BM_sMailBox sMsgBox;

				switch(objectdata1["result"].Value)
				{
				case "1"://ok
					
					bCheckMessageList = true;

					// These skipped rows still set the flag above, so a reply made only of such
					// rows opens an empty window.
					if(int.Parse(objectdata1["messageuid"].Value) == 0)			break;
					// The sender field holds a numeric type here; a row whose value isn't a whole
					// number is dropped before long.Parse below could throw.
					if(long.TryParse(objectdata1["sendusername"].Value, out lCheckMsgType) == false)	break;

					lCheckMsgType = long.Parse(objectdata1["sendusername"].Value);

					sMsgBox = new BM_sMailBox();
					// int.Parse and long.Parse throw on a missing or non-numeric field, which ends
					// the loop and leaves the rows after it unread.
					sMsgBox.lMsgBoxID				= long.Parse(objectdata1["messageuid"].Value);
					sMsgBox.lMsgBoxType				= lCheckMsgType;
					sMsgBox.lMsgBoxExpiretime		= long.Parse(objectdata1["expiretime"].Value);
					sMsgBox.iMsgBoxItemType			= int.Parse (objectdata1["itemtype"].Value);
					sMsgBox.iMsgBoxItemIndex		= int.Parse (objectdata1["ItemIndex"].Value);
					sMsgBox.iMsgBoxItemgrade		= int.Parse (objectdata1["itemgrade"].Value);
					sMsgBox.iMsgBoxItemcount		= int.Parse (objectdata1["itemcount"].Value);
					sMsgBox.iMsgBoxIconindex		= int.Parse (objectdata1["iconindex"].Value);
					// A message is marked as a heart by its type or by its item index. For
					// example, type 100 with item 3 gives true, type 5 with item 16 gives true,
					// and type 5 with item 3 gives false.
					if(sMsgBox.lMsgBoxType >= 100)
						sMsgBox.bMsgBoxHeart 		= true;
					else
					{
						switch(sMsgBox.iMsgBoxItemIndex)
						{
						case 15											:
						case 16											:
							
							sMsgBox.bMsgBoxHeart                = true;
							
							break;
							
						default                                         :
							
							sMsgBox.bMsgBoxHeart                = false;
							
							break;
						}
					}
					// The sender value was used as the type, so no sender name is kept.
					sMsgBox.strMsgBoxSendusername	= null;
					MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList.Add(sMsgBox);
					break;

				// "-11" falls through to the same error box as any unknown code.
				case "-11":		//SRV_NO_MSG
				default:
					//SRV_FAIL
					MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
					break;
				}
			}
		}
		
		if(bCheckMessageList)
		{
			if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList.Count > 0)
			{
				// Hearts sort ahead of the rest, and each group puts later expiry first: (heart,
				// 200), (other, 900), (heart, 500) becomes (heart, 500), (heart, 200), (other,
				// 900). ToList replaces the list object on sUserInfo.
				MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList =
					MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList
						.OrderByDescending(sel => sel.bMsgBoxHeart)
						.ThenByDescending(sel => sel.lMsgBoxExpiretime)
						.ToList();
			}
			
			// FindObjectOfType returns null when no active BM_cMessageWndOpenButton exists, and
			// the call on it then throws.
			UnityEngine.Object.FindObjectOfType<BM_cMessageWndOpenButton>().OpenMessegeUI();

		}

	}


	/// <summary>
	/// Only "1" is handled; any other result is ignored with no message. The count is stored before
	/// the new-message image refresh and the save are called.
	/// </summary>
	void NetRes_MessageSelectMessageCnt(JSONNode json)
	{
		switch(json["result"].Value)
		{
		case "1":	//ok
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.iTakeMessageCnt = int.Parse(json["mcount"].Value);
			MonoSingleton<BM_cAppController>.Instance.BM_SetMessageCntNewImg();
			MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn5", false);
			break;
		}
	}


	/// <summary>
	/// Builds the viewed player's character bag in m_PvpUserDetailInfo and shows the PVP user
	/// panel. Success means json is present with an empty "result", with the rows in jsonArray. Any
	/// other result picks an error box by request type.
	/// </summary>
	void NetRes_OtherUserCharinfo(_eNET_ProtocolType etype, JSONNode json, JSONNode jsonArray)
	{
		// The first entry, bag index 0, comes from the stored grade and is added before the reply
		// is checked, so it is in the list even when the reply fails.
		BM_sCharacterBag sCharBag = new BM_sCharacterBag();
		
		sCharBag.lBagIndex 		= 0;
		// Grade minus one, so grade 1 gives index 0.
		sCharBag.charIndex 		= MonoSingleton<BM_cAppController>.Instance.m_PvpUserDetailInfo.iPvpUDIYunaGrade - 1;
		sCharBag.bSetDeck 		= false;
		sCharBag.iDeckNum 		= 0;
		sCharBag.lmeruid 		= 0;
		sCharBag.bRecommend 	= false;

		MonoSingleton<BM_cAppController>.Instance.m_PvpUserDetailInfo.lPvpUDICharBag.Add(sCharBag);

		if(json != null && string.IsNullOrEmpty(json["result"].Value))
		{
			int iGrade;

			for(int i = 0; i < jsonArray.Count; i++) {
				JSONClass objectdata1	= jsonArray[i].AsObject;

				iGrade = int.Parse((string)objectdata1["grade"]);
				// Rows below grade 1 are skipped, which leaves a gap in lBagIndex because it
				// follows the row position; grades above 5 are cut to 5.
				if(iGrade < 1)		continue;
				if(iGrade > 5)
					iGrade = 5;

				sCharBag.lBagIndex 		= i + 1;
				// Five slots per base item: preitemindex 3 with grade 7, cut to 5, gives 3*5 + 4 =
				// 19.
				sCharBag.charIndex 		= int.Parse((string)objectdata1["preitemindex"])*5 + (iGrade-1);
				sCharBag.bSetDeck 		= false;
				sCharBag.iDeckNum 		= 0;
				sCharBag.bRecommend 	= false;
				sCharBag.lmeruid 		= long.Parse((string)objectdata1["meruid"]);

				MonoSingleton<BM_cAppController>.Instance.m_PvpUserDetailInfo.lPvpUDICharBag.Add(sCharBag);
			}

						
			// SetData receives the rank, record and grade stored on m_PvpUserDetailInfo together
			// with the bag just built.
			MonoSingleton<BM_cAppController>.Instance.cPVPUserInfo.gameObject.SetActive(true);
			_sPvpUserDetailInfo sCheckPUDInfo = MonoSingleton<BM_cAppController>.Instance.m_PvpUserDetailInfo;
			MonoSingleton<BM_cAppController>.Instance.cPVPUserInfo.SetData(sCheckPUDInfo.iPVPUDIPVPRank, sCheckPUDInfo.iPvpUDIAccountIndex, sCheckPUDInfo.iPvpUDITotalRP, sCheckPUDInfo.iPvpUDIWinCount, sCheckPUDInfo.iPvpUDILoseCount, sCheckPUDInfo.iPvpUDIYunaGrade, sCheckPUDInfo.lPvpUDICharBag);
			
			return;
		}

		// "-16" is dropped silently. Every other code shows the common error for a friends request
		// and the PVP disconnect box for any other request type.
		switch(json["result"].Value)
		{
		case "-16":
			break;
		case "-4":
		case "-11":
		default:
			//SRV_FAIL
			if(etype == _eNET_ProtocolType.eFRIENDS_CHARINFO_REQ)
				MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
			else
				MonoSingleton<BM_cAppController>.Instance.BM_PvpDisConnectNetWorkMsgBox(etype, -1);
			break;
		}
	}


	/// <summary>
	/// Applies an evolution reply. On "1" it sets the spring count, updates the base character's
	/// stars when meruid is 0, tells the evolution box the outcome and asks for the collection
	/// again; any other code shows the common error. The box is looked up before the result is
	/// read, and the success path needs it to be present.
	/// </summary>
	void NetRes_ShopCharUpgrade(_eNET_ProtocolType etype, JSONNode json)
	{
		BM_cEvolutionCharBox cEvolCharBox	= UnityEngine.GameObject.FindObjectOfType<BM_cEvolutionCharBox>();
		int					iSpring			= 0;
		long				lMeruid			= 0;

		switch(json["result"].Value)
		{
		case "1":	//우나 진화
		   	iSpring 						= int.Parse(json["spring"].Value);
			MonoSingleton<BM_cAppController>.Instance.BM_SetUserSpring(iSpring);
		   	lMeruid 						= long.Parse(json["meruid"].Value);
			if(lMeruid == 0)
			{
				// The base character's stars are clamped to 1..5, so grade 0 is stored as 1 and
				// grade 9 as 5.
				MonoSingleton<BM_cAppController>.Instance.sUserInfo.iChar0Star	= int.Parse(json["grade"].Value);
				if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iChar0Star < 1)
					MonoSingleton<BM_cAppController>.Instance.sUserInfo.iChar0Star = 1;
				if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iChar0Star > 5)
					MonoSingleton<BM_cAppController>.Instance.sUserInfo.iChar0Star = 5;
			}
			int iCharBagIdx = MonoSingleton<BM_cAppController>.Instance.BM_GetCharBagIdxFMeruid(iSpring);
		   	// Passes the box's own bRevival flag back to it.
		   	cEvolCharBox.ReqResponse(cEvolCharBox.bRevival);
			// Requests the character collection again once the reply has been applied.
			StartNetwork(_eNET_ProtocolType.eCHAR_GET_COLLECTION_REQ, 1, 0, null, null, null, (long)0, (long)0, 0, (long)0, null);

		   	break;

		case "-9":
		case "-5":
		case "-4":
		case "-11":
		default:
			//SRV_FAIL
			MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);

			break;
		}
	}


	/// <summary>
	/// Fills the roulette slots in asAdvDataInfo from an array reply. A null array shows the common
	/// error, and rows other than "1" each show it too. One good row is enough to mark the table
	/// loaded and build the popup.
	/// </summary>
	void NetRes_ItemGetID(_eNET_ProtocolType etype, JSONNode jsonArray)
	{
		bool bCheck 		= false;
		int iADVItemCnt 	= 0;

		if(jsonArray == null)
		{
			MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
		}
		else
		{
			bCheck 		= false;

			for(int i = 0; i < jsonArray.Count; i++) {
				JSONClass objectdata1	= jsonArray[i].AsObject;

				switch(objectdata1["result"].Value)
				{
				case "1":	//ok
					bCheck				= true;
					// "number" is one-based, so number 1 fills slot 0. It must be between 1 and
					// the array length, or the indexing throws.
					iADVItemCnt			= int.Parse(objectdata1["number"].Value) - 1;
					MonoSingleton<BM_cAppController>.Instance.asAdvDataInfo[iADVItemCnt].iAdvItemIndex 	= int.Parse(objectdata1["itemindex"].Value);
					MonoSingleton<BM_cAppController>.Instance.asAdvDataInfo[iADVItemCnt].iAdvItemCount 	= int.Parse(objectdata1["itemcount"].Value);
					break;
					
				case "-4":		//SRV_API_FAIL
				case "-11":		//not have ItemTable
				default:
					//SRV_FAIL
					MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
					break;
				}
			}
			
			if(bCheck)
			{
				// The popup is created once and reused; later replies only refresh the slot data.
				MonoSingleton<BM_cAppController>.Instance.m_bNetCheckAdvTableCnt = true;
				if(MonoSingleton<BM_cAppController>.Instance.cRoulet == null)
				{
					MonoSingleton<BM_cAppController>.Instance.cRoulet = Instantiate(Resources.Load<GameObject>("Prefab/Popup_Roulette")).GetComponent<BM_cUIRoulet>();
					// Setting transform.parent keeps the world transform, so local position and
					// scale are reset afterwards to sit at the controller's origin at unit scale;
					// the popup starts hidden.
					MonoSingleton<BM_cAppController>.Instance.cRoulet.transform.parent	= MonoSingleton<BM_cAppController>.Instance.transform;
					MonoSingleton<BM_cAppController>.Instance.cRoulet.transform.localPosition	= Vector3.zero;
					MonoSingleton<BM_cAppController>.Instance.cRoulet.transform.localScale	= Vector3.one;
					MonoSingleton<BM_cAppController>.Instance.cRoulet.gameObject.SetActive(false);
				}
			}
		}
	}


	/// <summary>
	/// Loads the account ranking, handling only "1". The player's own rank, points and record are
	/// stored and shown first. Each row of "pvprank" is then added to the rank grid in server
	/// order, and avatar loading starts for every grid cell.
	/// </summary>
	void NetRes_RankAccRank(_eNET_ProtocolType etype, JSONNode json)
	{
		switch(json["result"].Value)
		{
		case "1":			//ok
			
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyRankData.iPVPRanking 	= int.Parse(json["myrank"].Value);
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyRankData.iPVPTotalRP 	= int.Parse(json["myacc"].Value);
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyRankData.iPVPWinCount 	= int.Parse(json["mywin"].Value);
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyRankData.iPVPLoseCount 	= int.Parse(json["mylose"].Value);
			MonoSingleton<BM_cAppController>.Instance.cGameRankview.SetMyRank();
			
			
			// AsArray yields null when "pvprank" isn't an array; the error then shows after the
			// player's own rank has already been updated.
			JSONNode jsonArray	= json["pvprank"].AsArray;
			BM_cItemPVPPlayerRank cRanker = null;
			if(jsonArray == null)
			{
				MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
			}
			else
			{
				for(int i = 0; i < jsonArray.Count; i++) {
					JSONClass objectdata1	= jsonArray[i].AsObject;
					
					cRanker = new BM_cItemPVPPlayerRank();
					// Rank comes from row position, so the server must send rows already in rank
					// order.
					cRanker.iUserRank			= i + 1;
					cRanker.lPvpRankAccountIndex	= long.Parse(objectdata1["accountindex"].Value);
					// Both score fields receive accrank.
					cRanker.iAccRankListScore 	= cRanker.iWeeklyRankScore	= int.Parse(objectdata1["accrank"].Value);
					cRanker.iWin				= int.Parse(objectdata1["pvpwin"].Value);
					cRanker.iLose				= int.Parse(objectdata1["pvplose"].Value);
					cRanker.strPvpUserName		= BM_cFileManager.DecryptText(objectdata1["charname"].Value);
					
					string strPicURL			= objectdata1["picurl"].Value;
					// An empty or "0" picture value is kept as is; anything else is decrypted.
					if(string.IsNullOrEmpty(strPicURL) || strPicURL.Equals("0"))
					{
						cRanker.strPvpItemUrl	= strPicURL;
					}
					else
					{
						cRanker.strPvpItemUrl 	= BM_cFileManager.DecryptText(strPicURL);
					}
					
					MonoSingleton<BM_cAppController>.Instance.cGameRankview.cReuseGrid.AddItem(cRanker, false);
					
				}
				
				// The grid is refreshed and avatar loading started only when it holds rows.
				if(MonoSingleton<BM_cAppController>.Instance.cGameRankview.cReuseGrid.m_listData != null && MonoSingleton<BM_cAppController>.Instance.cGameRankview.cReuseGrid.m_listData.Count > 0)
				{
					MonoSingleton<BM_cAppController>.Instance.cGameRankview.cReuseGrid.UpdateAllCellData();
					MonoSingleton<BM_cAppController>.Instance.cGameRankview.BM_NetcbRankerLoadAvatar();
					// One coroutine is started per row in the grid's data, each given the row
					// index and the current main tab.
					for(int s = 0; s < MonoSingleton<BM_cAppController>.Instance.cGameRankview.cReuseGrid.m_listData.Count; s++) {
						StartCoroutine(MonoSingleton<BM_cAppController>.Instance.cGameRankview.BM_coRankLoadGGOtherUserAvatar(s, MonoSingleton<BM_cAppController>.Instance.cGameRankview.iMainTabIdx));
					}
				}
			}

			break;
		}
	}


	/// <summary>
	/// Loads the stage ranking into the same grid and fields as the PVP ranking: stage ranking goes
	/// into iPVPRanking, last stage into iPVPTotalRP and total stars into iPVPWinCount. Unlike the
	/// account ranking, rows are sorted on the client and ranks are assigned after sorting.
	/// </summary>
	void NetRes_RankMaxStage(_eNET_ProtocolType etype, JSONNode json)
	{
		switch(json["result"].Value)
		{
		case "1":			//ok
			
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyRankData.iPVPRanking 		= int.Parse(json["mystageranking"].Value);
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyRankData.iPVPTotalRP 		= int.Parse(json["laststage"].Value);
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyRankData.iPVPWinCount 		= int.Parse(json["totalmystar"].Value);
			MonoSingleton<BM_cAppController>.Instance.cGameRankview.SetMyRank();
			
			
			JSONNode jsonArray	= json["starsum"].AsArray;
			BM_cItemPVPPlayerRank cRanker = null;
			if(jsonArray == null)
			{
				MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
			}
			else
			{
				// Cleared first so the sort only sees this reply's rows.
				MonoSingleton<BM_cAppController>.Instance.m_lSortRank.Clear();
				
				for(int i = 0; i < jsonArray.Count; i++) {
					JSONClass objectdata1	= jsonArray[i].AsObject;
					
					cRanker = new BM_cItemPVPPlayerRank();
					cRanker.lPvpRankAccountIndex	= long.Parse(objectdata1["accountindex"].Value);
					// Stage goes into both score fields and the star sum into iWin; these are the
					// two sort keys below.
					cRanker.iAccRankListScore 	= cRanker.iWeeklyRankScore	= int.Parse(objectdata1["stageinfo"].Value);
					cRanker.iWin				= int.Parse(objectdata1["starsum"].Value);
					cRanker.strPvpUserName		= BM_cFileManager.DecryptText(objectdata1["charname"].Value);
					
					string strPicURL			= objectdata1["picurl"].Value;
					if(string.IsNullOrEmpty(strPicURL) || strPicURL.Equals("0"))
					{
						cRanker.strPvpItemUrl	= strPicURL;
					}
					else
					{
						cRanker.strPvpItemUrl 	= BM_cFileManager.DecryptText(strPicURL);
					}
					
					MonoSingleton<BM_cAppController>.Instance.m_lSortRank.Add(cRanker);
				}
				
				// Nothing is added to the grid when its data list is null or the reply had no
				// rows.
				if(MonoSingleton<BM_cAppController>.Instance.cGameRankview.cReuseGrid.m_listData != null && MonoSingleton<BM_cAppController>.Instance.m_lSortRank.Count > 0)
				{
					// Highest stage comes first, then most stars: A (30, 80), B (30, 90) and C
					// (25, 99) become B rank 1, A rank 2 and C rank 3.
					MonoSingleton<BM_cAppController>.Instance.m_lSortRank	= MonoSingleton<BM_cAppController>.Instance.m_lSortRank
						.OrderByDescending(select => select.iWeeklyRankScore)
						.ThenByDescending(select => select.iWin)
						.ToList();
					for(int i = 0; i < MonoSingleton<BM_cAppController>.Instance.m_lSortRank.Count; i++) {
						// A fresh object per sorted entry carries the rank i + 1 into the grid.
						cRanker = new BM_cItemPVPPlayerRank();
						cRanker.iUserRank				= i + 1;
						cRanker.lPvpRankAccountIndex		= MonoSingleton<BM_cAppController>.Instance.m_lSortRank[i].lPvpRankAccountIndex;
						cRanker.iAccRankListScore 		= cRanker.iWeeklyRankScore	= MonoSingleton<BM_cAppController>.Instance.m_lSortRank[i].iAccRankListScore;
						cRanker.iWin					= MonoSingleton<BM_cAppController>.Instance.m_lSortRank[i].iWin;
						cRanker.strPvpUserName			= MonoSingleton<BM_cAppController>.Instance.m_lSortRank[i].strPvpUserName;
						cRanker.strPvpItemUrl			= MonoSingleton<BM_cAppController>.Instance.m_lSortRank[i].strPvpItemUrl;
						
						MonoSingleton<BM_cAppController>.Instance.cGameRankview.cReuseGrid.AddItem(cRanker, false);
						
						// When the player's own account appears, its ranking is replaced by the
						// sorted position, overriding the mystageranking value stored above.
						if(cRanker.lPvpRankAccountIndex == MonoSingleton<BM_cAppController>.Instance.sUserInfo.lAccountIndex)
							MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyRankData.iPVPRanking	= cRanker.iUserRank;
					}
					
					MonoSingleton<BM_cAppController>.Instance.cGameRankview.cReuseGrid.UpdateAllCellData();
					MonoSingleton<BM_cAppController>.Instance.cGameRankview.BM_NetcbRankerLoadAvatar();
					for(int s = 0; s < MonoSingleton<BM_cAppController>.Instance.cGameRankview.cReuseGrid.m_listData.Count; s++) {
						StartCoroutine(MonoSingleton<BM_cAppController>.Instance.cGameRankview.BM_coRankLoadGGOtherUserAvatar(s, MonoSingleton<BM_cAppController>.Instance.cGameRankview.iMainTabIdx));
					}
				}
			}
			
			break;
		}
	}


	/// <summary>
	/// Resets the four sPVPUserInfo slots to empty values before a match is read. An account index
	/// of 0 marks a slot as empty, which the search loop in NetRes_PVPMatching uses to skip it.
	/// Fields the match reply never sets, such as progress, booster and spring, also stay at these
	/// values.
	/// </summary>
	void BM_InitPvpData()
	{
		for(int i=0; i<4; i++)
		{
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex	= 0;
			
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].strPvpInfoUserName		= string.Empty;
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].iProgress				= 0;
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].bUseBooster			= false;
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].iCurPVPRank			= 0;
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].strPvpURL				= string.Empty;
			
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].sPvpData.texPvpUserFace	= null;
			
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].sPvpData.iPVPTotalRP			= 0;
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].sPvpData.iPVPWinCount		= 0;
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].sPvpData.iPVPLoseCount		= 0;
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].sPvpData.iPvpWeeklyRP		= 0;
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].sPvpData.iPvpOneRP			= 0;
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].sPvpData.iPvpBonusRP			= 0;
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].sPvpData.iPVPRanking			= 0;
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].sPvpData.iUserGrade			= 0;
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].sPvpData.iPvpSpring			= 0;
		}
	}
	
	
	// A PVP rival's name from its encrypted form, or the no-name text where it doesn't decrypt
	string BM_DecryptPvpUserName(string strEncName)
	{
		string strName = BM_cFileManager.DecryptText(strEncName);
		return string.IsNullOrEmpty(strName) ? BM_cAppController.Instance.BM_GetKakaoNoName() : strName;
	}
	
	/// <summary>
	/// Reads a matching reply: jsonArray for a match with other players, or json for a single rival
	/// that carries an opponent session. It returns false only for "-11", after the disconnect box.
	/// Every other path returns true, errors included, and on an error it only updates the cancel
	/// state.
	/// </summary>
	bool NetRes_PVPMatching(_eNET_ProtocolType etype, JSONNode json, JSONNode jsonArray)
	{
		// Looked up before anything else; both the "7" case and the ending need it in the scene.
		BM_cUIPVPController cUIPvpCtrl	= UnityEngine.GameObject.FindObjectOfType<BM_cUIPVPController>();

		// Both are reset so values from an earlier match don't carry over when this reply fails.
		MonoSingleton<BM_cAppController>.Instance.m_PvpAiSession		= string.Empty;
		MonoSingleton<BM_cAppController>.Instance.m_bNetPlayAgain		= false;
		int iIsError					= 0;

		// Both null counts as a general failure.
		if(json == null && jsonArray == null)
		{
			iIsError = 1;
		}
		else
		{
			BM_InitPvpData();	//배열 초기화

			if(jsonArray != null)
			{
				// Row i fills rival slot i + 1, so at most three rows fit. The first failing row
				// stops the loop, and rows read before it stay filled.
				for(int i = 0; i < jsonArray.Count; i++) {
					JSONClass objectdata1	= jsonArray[i].AsObject;

					switch(objectdata1["result"].Value)
					{
					case "3":			//ok

						if(int.Parse(objectdata1["status"].Value) == 1)

							MonoSingleton<BM_cAppController>.Instance.m_bNetPlayAgain = true;


						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i+1].lPvpAccountIndex 			= int.Parse(objectdata1["accountindex"].Value);
						
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i+1].strPvpInfoUserName 			= objectdata1["charname"].Value;
						// Names are decrypted only for account indexes above 100; others keep the
						// raw charname.
						if (MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i+1].lPvpAccountIndex > 100L) MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i+1].strPvpInfoUserName = BM_DecryptPvpUserName(objectdata1["charname"].Value);
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i+1].strPvpURL 					= objectdata1["url"].Value;

						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i+1].sPvpData.iUserGrade			= int.Parse(objectdata1["level"].Value);
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i+1].sPvpData.iPVPWinCount		= int.Parse(objectdata1["pvpwin"].Value);
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i+1].sPvpData.iPVPLoseCount		= int.Parse(objectdata1["pvplose"].Value);
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i+1].sPvpData.iPVPTotalRP		= int.Parse(objectdata1["accrank"].Value);
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i+1].sPvpData.iPvpWeeklyRP		= int.Parse(objectdata1["rankpoint"].Value);
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i+1].sPvpData.texPvpUserFace		= null;

						// Every good row writes the same three map slots, so the last good row's
						// maps remain.
						MonoSingleton<BM_cAppController>.Instance.m_aiPVPMapIdx[0]	= int.Parse(objectdata1["map1"].Value);
						MonoSingleton<BM_cAppController>.Instance.m_aiPVPMapIdx[1]	= int.Parse(objectdata1["map2"].Value);
						MonoSingleton<BM_cAppController>.Instance.m_aiPVPMapIdx[2]	= int.Parse(objectdata1["map3"].Value);

						break;
						
					case "7":					//상대 찾지 못한 경우
						
						iIsError = 1;

						break;

					case "-9":
					case "-10":
						iIsError	= 1;
						break;

					case "-11":		//player close
						iIsError	= 2;
						MonoSingleton<BM_cAppController>.Instance.BM_PvpDisConnectNetWorkMsgBox(etype, -1);
						// Returning here skips the cancel-state update below.
						return false;
						
					default:
						iIsError = 1;			break;
					}
					
					if(iIsError > 0)	break;
				}
			}
			else
			{
				switch(json["result"].Value)
				{
				case "3":		//ok
					
					if(int.Parse(json["status"].Value) == 1)
						MonoSingleton<BM_cAppController>.Instance.m_bNetPlayAgain = true;

					// Only the single-rival reply carries a session; the array path leaves it
					// empty.
					MonoSingleton<BM_cAppController>.Instance.m_PvpAiSession = json["OppSession"].Value;
					
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].lPvpAccountIndex 			= int.Parse(json["accountindex"].Value);
					
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].strPvpInfoUserName 			= json["charname"].Value;
					if (MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].lPvpAccountIndex > 100L) MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].strPvpInfoUserName = BM_DecryptPvpUserName(json["charname"].Value);
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].strPvpURL 					= json["url"].Value;
					
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].sPvpData.iUserGrade			= int.Parse(json["level"].Value);
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].sPvpData.iPVPWinCount		= int.Parse(json["pvpwin"].Value);
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].sPvpData.iPVPLoseCount		= int.Parse(json["pvplose"].Value);
					// This path reads total points from "frankpoint", where the array path reads
					// "accrank".
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].sPvpData.iPVPTotalRP		= int.Parse(json["frankpoint"].Value);
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].sPvpData.iPvpWeeklyRP		= int.Parse(json["rankpoint"].Value);
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].sPvpData.texPvpUserFace		= null;

					MonoSingleton<BM_cAppController>.Instance.m_aiPVPMapIdx[0]	= int.Parse((string)json["map1"].Value);
					MonoSingleton<BM_cAppController>.Instance.m_aiPVPMapIdx[1]	= int.Parse((string)json["map2"].Value);
					MonoSingleton<BM_cAppController>.Instance.m_aiPVPMapIdx[2]	= int.Parse((string)json["map3"].Value);

					// Slots 2 and 3 are cleared again so only slot 1 is searched.
					for(int i=2; i<4; i++)
					{
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex	= 0;
					}
					
					break;

				case "7":
					
					// Counts how many players were waiting from the highest filled index:
					// accountindex2 = 55 with accountindex3 = 0 gives 2.
					if(int.Parse(json["accountindex3"].Value) > 0)	cUIPvpCtrl.iPvpMatchPersonCnt = 3;
					else if(int.Parse(json["accountindex2"].Value) > 0)	cUIPvpCtrl.iPvpMatchPersonCnt = 2;
					else cUIPvpCtrl.iPvpMatchPersonCnt = 1;

					iIsError = 1;						break;

				case "-11":		//player close
					iIsError	= 2;
					MonoSingleton<BM_cAppController>.Instance.BM_PvpDisConnectNetWorkMsgBox(etype, -1);
					return false;
					
				default:
					iIsError = 1;							break;
				}
				
			}
		}
		
		if(iIsError > 0)
		{
			// A positive cancel state becomes 2 on failure and 3 on success; zero is left alone.
			if(cUIPvpCtrl.m_iPvpCancelMatching > 0)	cUIPvpCtrl.m_iPvpCancelMatching	= 2;
		}
		else
		{
			if(cUIPvpCtrl.m_iPvpCancelMatching > 0)	cUIPvpCtrl.m_iPvpCancelMatching	= 3;
			
			//input active my data
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].lPvpAccountIndex	= MonoSingleton<BM_cAppController>.Instance.sUserInfo.lAccountIndex;
			string strTempUserName = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strUserName;
			
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].strPvpInfoUserName 							= strTempUserName;
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iUserGrade						= MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iUserGrade;
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPVPWinCount						= MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPWinCount;
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPVPLoseCount					= MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPLoseCount;
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPVPTotalRP						= MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPTotalRP;
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPvpWeeklyRP						= MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPvpWeeklyRP;
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.texPvpUserFace					= MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.texPvpUserFace;
			
			
			//user search
			for(int i = 0; i < 3; i++) {
				// Empty rival slots are skipped. Each filled one sends an account search with its
				// slot number, after iSearchIDNetKind is set to 1.
				if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i+1].lPvpAccountIndex == 0)	continue;
				MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKind	= 1;
				StartNetwork(_eNET_ProtocolType.eACCOUNT_SEARCH_ID_REQ, 1, i+1, null, null, null, MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i+1].lPvpAccountIndex, (long)0, 0, (long)0, null);
			}
			
			// Both are set once the searches are sent, without waiting for their answers.
			cUIPvpCtrl.bGetAllPvpPlayer = true;
			MonoSingleton<BM_cAppController>.Instance.m_iPVPSelStage	= 1;
		}
		
		return true;
	}

}

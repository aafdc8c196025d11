/*
 * Applies one server reply to client state, choosing what to do by the protocol type of the
 * request that produced it. The reply is trimmed and parsed as JSON only when it contains a brace.
 * An invalid-session result is then checked first for every type, and it ends the call early.
 * Otherwise one large switch updates fields on the BM_cAppController singleton, saves or loads
 * local data, opens message boxes, starts follow-up requests through StartNetwork, or hands
 * jsonNode and ja to NetRes_ helpers of this class. On the normal path the optional callback runs
 * only if no branch cleared bSuccessProc, and bWaitResponse is cleared on both the normal path and
 * the early-return path.
 */
using System;
using UnityEngine;
using JSONUsing;
using System.Collections.Generic;

using P31RestKit;
using System.Linq;

public partial class BM_cNetwork : MonoSingleton<BM_cNetwork>
{
	/// <summary>
	/// etype must be the type of the request this reply answers, because it alone selects the
	/// handling branch. callback is run at the end only when the chosen branch leaves bSuccessProc
	/// true, so a caller cannot rely on it to learn that a reply arrived. Types with no case in the
	/// switch do nothing except that final callback check and the wait-flag reset.
	/// </summary>
	public void BM_NetRes(_eNET_ProtocolType etype, string strResponse, NetworkCallback callback = null)
	{
		// Writes the protocol type to the Android log bridge before any parsing, so each reply is
		// logged even when a later step throws.
		AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "BM_NETRES " + etype);

		// Cleared only by branches that treat the reply as a failure: free-heart event errors, a
		// failed NetRes_PVPMatching or NetRes_PVPAttMatching, and the battle-matching status 1 or
		// 9 path. It gates the callback at the end.
		bool bSuccessProc = true;
		// Trimming removes surrounding whitespace before the brace test and before parsing.
		strResponse = strResponse.Trim();

		JSONNode jsonNode = null;
		JSONNode ja = null;

		// A reply with no opening brace is not parsed, so jsonNode and ja both stay null and the
		// session check below is skipped.
		if (strResponse.Contains("{"))
		{
			jsonNode = JSON.Parse(strResponse);
			// ja keeps the parsed root only in its array form. Handlers that read a top-level
			// array receive ja, and the others receive jsonNode.
			ja = jsonNode.AsArray;
		}
		// Exception List
		if (jsonNode != null && string.IsNullOrEmpty(jsonNode["result"].Value) == false)
		{
			// Only "-5" has a case in this switch. Any other non-empty result falls out of it and
			// reaches the per-type switch.
			switch (jsonNode["result"].Value)
			{
				case "-5":		// invalid session
				AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "세션아이디만료");
				// strSceneName decides how strict the expiry handling is: the in-game and PVP
				// scenes always log in again, and other scenes skip five listed types.
				string sceneName = BM_cAppController.Instance.strSceneName;
				switch (sceneName)
				{
				case "0_InGame":
				case "0_PVP":
					BM_cAppController.Instance.sUserInfo.strSessionID = string.Empty;
					// The steps run in this order: the session ID is emptied, CheckNetworkState is
					// told with 1, queueNetwork is cleared, and then a new login is started. For a
					// jewel update, the purchase is started again right after the login with the
					// same m_iUiBuyIdx, so a buy is not dropped by the expiry.
					CheckNetworkState(etype, 1);
					queueNetwork.Clear();
					this.StartNetwork(BM_cNetwork._eNET_ProtocolType.eNEW_LOGIN, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
					if (etype == BM_cNetwork._eNET_ProtocolType.eNEW_UPDATEJEWEL)
					{
						this.StartNetwork(etype, BM_cAppController.Instance.m_iUiBuyIdx, 0, null, null, null, 0L, 0L, 0, 0L, null);
					}
					break;

				default:
					// Outside the in-game and PVP scenes, an expired session on either AI battle
					// progress write, other-user info, friends info or logout is ignored. The
					// session is kept and nothing is restarted, but the call still returns early
					// without running the callback.
					if ((((etype != BM_cNetwork._eNET_ProtocolType.ePVP_AI2LOWBATTLE_PROGRESS_WRITE_REQ) && (etype != BM_cNetwork._eNET_ProtocolType.ePVP_AI2HIGHBATTLE_PROGRESS_WRITE_REQ)) && ((etype != BM_cNetwork._eNET_ProtocolType.ePVP_OTHERUSER_INFO_REQ) && (etype != BM_cNetwork._eNET_ProtocolType.eFRIENDS_INFO_REQ))) && (etype != BM_cNetwork._eNET_ProtocolType.eACCOUNT_LOGOUT_REQ))
					{
						BM_cAppController.Instance.sUserInfo.strSessionID = string.Empty;
						CheckNetworkState(etype, 1);
						queueNetwork.Clear();
						// Unlike the in-game branch, this branch also resets
						// m_bBM_NetSetDataFriend to false before starting the new login.
						BM_cAppController.Instance.m_bBM_NetSetDataFriend = false;
						this.StartNetwork(BM_cNetwork._eNET_ProtocolType.eNEW_LOGIN, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
						if (etype == BM_cNetwork._eNET_ProtocolType.eNEW_UPDATEJEWEL)
						{
							this.StartNetwork(etype, BM_cAppController.Instance.m_iUiBuyIdx, 0, null, null, null, 0L, 0L, 0, 0L, null);
						}
					}
					break;
				}
				// Every "-5" reply ends here. The wait flag is cleared and the method returns
				// before the callback check, so callback is never run for an expired session.
				bWaitResponse = false;
				return;
			}
		}

		// Dispatches on the request type. Most cases then switch again on the "result" string,
		// where "1" is the success code used throughout.
		switch (etype)
		{
		case BM_cNetwork._eNET_ProtocolType.eNEW_LOGIN:
			AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "get_eNEW_LOGIN : " + jsonNode["result"].Value);

			switch (jsonNode["result"].Value)
			{
				case "1":
					// The account index is parsed with int.Parse and widened into the long
					// lAccountIndex, so a value outside the int range throws here.
					BM_cAppController.Instance.sUserInfo.lAccountIndex = int.Parse(jsonNode["accountindex"].Value);
					BM_cAppController.Instance.BM_SetUserGem(int.Parse(jsonNode["jewel"].Value));
					BM_cAppController.Instance.sUserInfo.strSessionID = jsonNode["sessionid"].Value;

					AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "iProgressStageNum : " + BM_cAppController.Instance.iProgressStageNum);
					AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "iSelStageNum : " + BM_cAppController.Instance.iSelStageNum);
					AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "json[Lstage].Value : " + int.Parse(jsonNode["Lstage"].Value));

					// Stage progress goes the way of the larger number. For example, server Lstage
					// 12 against a local iSelStageNum of 10 sets iSelStageNum to 12 and
					// iProgressStageNum to 11, saves "cmn3" and asks the server for per-stage
					// records. With an Lstage of 10 or less, the local stage info is uploaded
					// instead.
					if (BM_cAppController.Instance.iSelStageNum < int.Parse(jsonNode["Lstage"].Value))
					{
						AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "서버로부터 스테이지정보를 받는다");
						// 기기의 스테이지 정보보다 서버의 스테이지정보가 더 높을경우에.
						BM_cAppController.Instance.iSelStageNum = int.Parse(jsonNode["Lstage"].Value);
						BM_cAppController.Instance.iProgressStageNum = BM_cAppController.Instance.iSelStageNum - 1;
						BM_cAppController.Instance.BM_cSaveData("cmn3", false);

						// Requested only after the raised stage numbers are saved, so the record
						// reply fills stars and scores over the updated local data.
						this.StartNetwork(BM_cNetwork._eNET_ProtocolType.eNEW_SELECTGAMERECORD, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
					}
					else
					{
						AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "서버로 스테이지정보를 보낸다");
						this.UploadAllStageInfo();
					}
					// The roulette's table, which the older login's reply carried; its reply makes
					// the roulette.
					this.StartNetwork(BM_cNetwork._eNET_ProtocolType.eITEM_GET_AD_TABLE_REQ, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
					break;

				case "-18":
					// "-18" starts a member join. A successful join ("1" or "-3" below) starts
					// eNEW_LOGIN again, which closes the loop.
					this.StartNetwork(BM_cNetwork._eNET_ProtocolType.eNEW_MEMBERJOIN, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
					break;
					
				case "-50":
					// "-50" shows an update notice. Only its OK callback acts: it first uploads
					// all stage info and then opens the store link, so progress is sent before
					// leaving the app.
					string updateString = BM_cAppController.Instance.StrbString(new object[]
					{
						"최신 버전이 업데이트 되었어요.\n스토어로 이동 합니다.\n\n[-][1e641e]*마켓에 따라 업데이트가 늦어 질수 있어요~"
					});
					BM_cAppController.Instance.OpenMsgBox("안내", updateString, BM_eMsgboxType.eMSG_OK, delegate
					{
						AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "서버로 스테이지정보를 보낸다");
						// 서버로 스테이지 정보를 보내기.
						this.UploadAllStageInfo();

						AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "스토어로 이동한다.");
						// 스토어로 이동.
						BM_cAppController.Instance.BM_LinkStoreUrl();
					}, null);
					break;

				default:
					// Any other login result goes to the shared network error message for this
					// type.
					BM_cAppController.Instance.BM_CmnNetErrorMsg(etype);
					break;
			}
			break;

		case BM_cNetwork._eNET_ProtocolType.eNEW_MEMBERJOIN:
			AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "get_memberjoin" + jsonNode["result"].Value);
			switch (jsonNode["result"].Value)
			{
				case "1":
					// A join result of "1" and a result of "-3" both lead straight to a new login
					// attempt.
					this.StartNetwork(BM_cNetwork._eNET_ProtocolType.eNEW_LOGIN, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
					break;

				case "-3":
					this.StartNetwork(BM_cNetwork._eNET_ProtocolType.eNEW_LOGIN, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
					break;

				case "-11":
					// "-11" repeats the same join request. No retry counter is kept here, so the
					// retries continue as long as the server keeps answering "-11".
					this.StartNetwork(BM_cNetwork._eNET_ProtocolType.eNEW_MEMBERJOIN, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
					break;

				default:
					BM_cAppController.Instance.BM_CmnNetErrorMsg(etype);
					break;
			}
			break;

		case BM_cNetwork._eNET_ProtocolType.eNEW_SELECTGAMERECORD:
			AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "get_SELECTGAMERECORD" + jsonNode["result"].Value);
			switch (jsonNode["result"].Value)
			{
				case "1":
					{
						int i;
						// "allrecords" must be an array. If it is missing or not an array, the
						// error message is shown, but the save and the logo flag below still run.
						JSONNode jsonArray = jsonNode["allrecords"].AsArray;
						if (jsonArray == null)
						{
							AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "jsonArray is null");
							BM_cAppController.Instance.BM_CmnNetErrorMsg(etype);
						}
						else
						{
							AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "jsonArray count : " + jsonArray.Count);

							for (i = 0; i < jsonArray.Count; i++)
							{
								JSONClass jsonRecord = jsonArray[i].AsObject;
								// Stage numbers in the reply count from 1 and the progress array
								// counts from 0. For example, snumber 5 writes to
								// ArrsStageProgress[4], and snumber 0 would give index -1.
								int stagenumber = int.Parse(jsonRecord["snumber"].Value) - 1;
								AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "stage  " + i + "Star :" + jsonRecord["sgrade"].Value + "Score :" + jsonRecord["spoint"].Value);
								BM_cAppController.Instance.sUserInfo.ArrsStageProgress[stagenumber].iGetStar = int.Parse(jsonRecord["sgrade"].Value);
								BM_cAppController.Instance.sUserInfo.ArrsStageProgress[stagenumber].iGetScore = int.Parse(jsonRecord["spoint"].Value);
							}

						}
						// Saves "cmn3" whether or not the array was valid, so stars and scores
						// written so far are kept.
						BM_cAppController.Instance.BM_cSaveData("cmn3", false);

						AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "bCheckWaitCo = true");
						// Requires an active BM_cLogo in the scene. Setting its bCheckWaitCo is
						// the only signal this reply sends to that object.
						GameObject.FindObjectOfType<BM_cLogo>().bCheckWaitCo = true;
					}
					break;
				case "-5":
					this.StartNetwork(BM_cNetwork._eNET_ProtocolType.eNEW_LOGIN, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
					break;

				case "-11":
					// "-11" repeats the same record request without a limit.
					this.StartNetwork(BM_cNetwork._eNET_ProtocolType.eNEW_SELECTGAMERECORD, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
					break;

				default:
					AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "SELECTGAMERECORD_BM_CmnNetErrorMsg");
					// Failure sets the same logo flag as success before the error message is
					// shown.
					GameObject.FindObjectOfType<BM_cLogo>().bCheckWaitCo = true;
					BM_cAppController.Instance.BM_CmnNetErrorMsg(etype);
					break;
			}
			break;

		case BM_cNetwork._eNET_ProtocolType.eNEW_UPDATESINGLERECORD:
			AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "get_UPDATESINGLERECORD" + jsonNode["result"].Value);
			switch (jsonNode["result"].Value)
			{
				case "1":
				case "2":
					// Commits the values held in m_iNetTempValue (score) and m_iNetTempValue2
					// (star) into the server-side mirror at index m_lTempNetAccountIdx. Results
					// "1" and "2" both count as stored, and the mirror is then saved as "cmn4".
					BM_cAppController.Instance.sUserInfo.ArrsNetStageProgress[BM_cAppController.Instance.m_lTempNetAccountIdx].iGetScore = BM_cAppController.Instance.m_iNetTempValue;
					BM_cAppController.Instance.sUserInfo.ArrsNetStageProgress[BM_cAppController.Instance.m_lTempNetAccountIdx].iGetStar = BM_cAppController.Instance.m_iNetTempValue2;
					BM_cAppController.Instance.BM_cSaveData("cmn4", false);
					break;
				case "-5":
					this.StartNetwork(BM_cNetwork._eNET_ProtocolType.eNEW_LOGIN, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
					break;
				case "-11":
					// The retry resends with the current singlerecordstage field, which must still
					// hold the stage of the failed upload.
					this.StartNetwork(BM_cNetwork._eNET_ProtocolType.eNEW_UPDATESINGLERECORD, singlerecordstage, 0, null, null, null, 0L, 0L, 0, 0L, null);
					break;
				default:
					BM_cAppController.Instance.BM_CmnNetErrorMsg(etype);
					break;
			}
			break;

		case BM_cNetwork._eNET_ProtocolType.eNEW_UPDATEMULTIRECORD:
			AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "get_eNEW_UPDATEMULTIRECORD" + jsonNode["result"].Value);
			switch (jsonNode["result"].Value)
			{
				case "1":
				case "2":
					{
						int i;
						// Copies the inclusive range from singlerecordstage to multirecordstage
						// from the local progress into the server mirror. For example, 3 and 7
						// give 5 iterations covering indexes 3 to 7; if multirecordstage is below
						// singlerecordstage, nothing is copied.
						for (i = 0; i < multirecordstage - singlerecordstage + 1; i++)
						{
							BM_cAppController.Instance.sUserInfo.ArrsNetStageProgress[singlerecordstage + i].iGetScore = BM_cAppController.Instance.sUserInfo.ArrsStageProgress[singlerecordstage + i].iGetScore;
							BM_cAppController.Instance.sUserInfo.ArrsNetStageProgress[singlerecordstage + i].iGetStar = BM_cAppController.Instance.sUserInfo.ArrsStageProgress[singlerecordstage + i].iGetStar;
						}
						BM_cAppController.Instance.BM_cSaveData("cmn4", false);
					}
					break;
				case "-5":
					this.StartNetwork(BM_cNetwork._eNET_ProtocolType.eNEW_LOGIN, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
					break;
				case "-11":
					// Retries with both range bounds, so those fields must be unchanged since the
					// original request.
					this.StartNetwork(BM_cNetwork._eNET_ProtocolType.eNEW_UPDATEMULTIRECORD, singlerecordstage, multirecordstage, null, null, null, 0L, 0L, 0, 0L, null);
					break;
				default:
					BM_cAppController.Instance.BM_CmnNetErrorMsg(etype);
					break;
			}
			break;

		case BM_cNetwork._eNET_ProtocolType.eNEW_UPDATEJEWEL:
			AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "get_eNEW_UPDATEJEWEL" + jsonNode["result"].Value);
			// The jewel purchase reply is fully handled by NetRes_ShopBuyItem_New, which receives
			// etype as well.
			this.NetRes_ShopBuyItem_New(etype, jsonNode);
			break;
		case _eNET_ProtocolType.eCHKBIT_NETSTART_REQ:
			this.NetRes_Account_CheckVer(jsonNode);
			break;

		case _eNET_ProtocolType.eACCOUNT_LOGOUT_REQ:
			// A logout reply is ignored apart from the callback check and the wait-flag reset at
			// the end.
			break;

		case _eNET_ProtocolType.eNOTFI_SELECTNOTIFICATION_REQ:
			{
				int i;
				switch (jsonNode["result"].Value)
				{

				case "1":
					BM_cAppController.Instance.m_bNetCheckNotif = true;
					// PageOn packs the page switches as decimal digits. For example, PageOn 1011
					// gives iNotifEnablePageNum2 = (1011/100)%10 = 0, Num3 = (1011/10)%10 = 1 and
					// Num4 = 1011%10 = 1.
					i = int.Parse(jsonNode["PageOn"].Value);
					BM_cAppController.Instance.m_sNotifNetData.iNotifEnablePageNum1 = (i / PARAM_CNT) % 10;
					BM_cAppController.Instance.m_sNotifNetData.iNotifEnablePageNum2 = (i / 100) % 10;
					BM_cAppController.Instance.m_sNotifNetData.iNotifEnablePageNum3 = (i / 10) % 10;
					BM_cAppController.Instance.m_sNotifNetData.iNotifEnablePageNum4 = (i / 1) % 10;
					// The four URLs are stored exactly as sent, with no check for empty values.
					BM_cAppController.Instance.m_sNotifNetData.strNotifUrl1 = jsonNode["Url1"].Value;
					BM_cAppController.Instance.m_sNotifNetData.strNotifUrl2 = jsonNode["Url2"].Value;
					BM_cAppController.Instance.m_sNotifNetData.strNotifUrl3 = jsonNode["Url3"].Value;
					BM_cAppController.Instance.m_sNotifNetData.strNotifUrl4 = jsonNode["Url4"].Value;
					break;

				// "-11" has no handling of its own and shares the default error message.
				case "-11":
				default:
					BM_cAppController.Instance.BM_CmnNetErrorMsg(etype);
					break;
				}
			}
			break;
		case BM_cNetwork._eNET_ProtocolType.eACCOUNT_VERSION_UPDATE_CHECK_REQ:
			{
				int i;
				switch (jsonNode["result"].Value)
				{
				case "1":
					i = int.Parse(jsonNode["ostype"].Value);
					// Each numeric field is read with int.Parse, so a missing or non-numeric field
					// throws before the later fields are stored.
					BM_cAppController.Instance.m_sUpdateNetData.iNetVersion = int.Parse(jsonNode["clientversion"].Value);
					BM_cAppController.Instance.m_sUpdateNetData.iIsUpdate = int.Parse(jsonNode["isupdated"].Value);
					BM_cAppController.Instance.m_sUpdateNetData.iIsForced = int.Parse(jsonNode["isforced"].Value);
					BM_cAppController.Instance.m_strStoreUrl = jsonNode["market"].Value;
					BM_cAppController.Instance.m_sUpdateNetData.iIsMaintenance = int.Parse(jsonNode["ismaintenance"].Value);
					BM_cAppController.Instance.m_sUpdateNetData.strUpdateUrl = jsonNode["updateurl"].Value;

					// iSearchIDNetKind picks the reaction: 0 checks only for maintenance, and 1
					// compares versions and always answers the user. Any other value stores the
					// update data and shows nothing. The battle matching code also sets this field
					// to 1 before its ID searches.
					int icheckmode = BM_cAppController.Instance.iSearchIDNetKind;
					switch (icheckmode)
					{
					case 0:
						{
							if(BM_cAppController.Instance.m_sUpdateNetData.iIsMaintenance == 1)
							{
								// 점검창
								BM_cAppController.Instance.bPushBackButton = true;
								// bPushBackButton is set before the maintenance box opens. One
								// callback of the box quits the app; the other opens a web page
								// and reloads the logo scene.
								BM_cAppController.Instance.OpenMsgBox(182, 40, null, BM_eMsgboxType.eMSG_SERVERCLOSE, null, delegate
								{
									BM_cAppController.Instance.BM_cAppQuit();
								}, delegate
								{
									Application.OpenURL("http://community.example/cafe");
									BM_cSceneController.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eLOGO, true);
								}, false, 0, 0);
							}
						}
						break;
										
					case 1:
						{
							// Compares m_strVersion as an integer, so it must be a plain digit
							// string or int.Parse throws. For example, local "105", server 106
							// with isupdated 1 prompts for an update: with isforced 0 the user may
							// decline (yes/no box), and any other isforced value leaves only the
							// OK button.
							if ((BM_cAppController.Instance.m_sUpdateNetData.iIsUpdate == 1) && (int.Parse(BM_cAppController.Instance.m_strVersion) < BM_cAppController.Instance.m_sUpdateNetData.iNetVersion))
							{
								if (BM_cAppController.Instance.m_sUpdateNetData.iIsForced == 0)
								{
									string msgString = BM_cAppController.Instance.StrbString(new object[]
		                            {
			                            "최신 버전(", BM_cAppController.Instance.m_sUpdateNetData.iNetVersion, ")이\n업데이트 되었어요.\n스토어로 이동 할래요?\n\n[-][1e641e]*마켓에 따라 업데이트가 늦어 질수 있어요~"
		                            });
									BM_cAppController.Instance.OpenMsgBox("안내", msgString, BM_eMsgboxType.eMSG_YESNO, delegate
									{
										BM_cAppController.Instance.BM_LinkStoreUrl();
									}, null);
								}
								else
								{
									// 점검창
									BM_cAppController.Instance.bPushBackButton = true;
									string msgString = BM_cAppController.Instance.StrbString(new object[]
		                            {
			                            "최신 버전(", BM_cAppController.Instance.m_sUpdateNetData.iNetVersion, ")이\n업데이트 되었어요.\n스토어로 이동 해요.\n\n[-][1e641e]*마켓에 따라 업데이트가 늦어 질수 있어요~"
		                            });
									BM_cAppController.Instance.OpenMsgBox("안내", msgString, BM_eMsgboxType.eMSG_ONLYOK, delegate
									{
										BM_cAppController.Instance.BM_LinkStoreUrl();
									}, null);
								}
							}
							else
							{
								// Reached when isupdated is not 1 or the local version is not
								// older, for example local 106 against server 106.
								BM_cAppController.Instance.OpenMsgBox("안내", "현재 버전이 최신 버전이에요.\n다음 업데이트를 기다려주세요~*", BM_eMsgboxType.eMSG_OK, null, null);
							}
						}
						break;
					}
					break;
				case "-11":
				default:
					BM_cAppController.Instance.BM_CmnNetErrorMsg(etype);
					break;
				}
			}
			break;
		
		case BM_cNetwork._eNET_ProtocolType.eACCOUNT_NEWLOGIN_REQ:
			this.NetRes_AccountNewLogin(jsonNode);
			break;

		case _eNET_ProtocolType.eACCOUNT_LOGIN1_MAIN_REQ:
			switch (jsonNode["result"].Value)
			{

				case "1":
					// The session ID from the main login reply replaces any previous one before
					// the rest of the profile is read.
					BM_cAppController.Instance.sUserInfo.strSessionID = jsonNode["sessionid"].Value;
					BM_cAppController.Instance.sUserInfo.lAccountIndex = (long)int.Parse(jsonNode["accountindex"].Value);
					// The email is set to a fixed placeholder string, not to a value from the
					// reply.
					BM_cAppController.Instance.sUserInfo.strUserEmail = "kakao@kakao.com";
					// Marked before the name is decrypted and the numbers are parsed, so it is
					// already true if a later parse throws.
					bFinishGetUserInfo = true;
					// The character name arrives encrypted. If it decrypts to an empty string, a
					// default name from the controller is used instead.
					BM_cAppController.Instance.sUserInfo.strUserName = BM_cFileManager.DecryptText(jsonNode["charname"].Value);
					// !! 이름이 없다면 기본네임으로 변경해줌.
					if (string.IsNullOrEmpty(BM_cAppController.Instance.sUserInfo.strUserName) == true)
					{
						// 기본이름을 불러옮.
						BM_cAppController.Instance.sUserInfo.strUserName = BM_cAppController.Instance.BM_GetKakaoNoName();
					}
					BM_cAppController.Instance.sUserInfo.sMyPvpData.iUserGrade = int.Parse(jsonNode["level"].Value);

					BM_cAppController.Instance.sUserInfo.iExp = int.Parse(jsonNode["exp"].Value);
					BM_cAppController.Instance.BM_SetUserGem(int.Parse(jsonNode["jewel"].Value));
					BM_cAppController.Instance.BM_SetUserSpring(int.Parse(jsonNode["spring"].Value));
					// The number of open character slots is capped at 2. For example, a server
					// value of 3 is stored as 2, while values below 2 pass through unchanged.
					BM_cAppController.Instance.sUserInfo.iOpenCharSlotCnt = int.Parse(jsonNode["charlock"].Value);
					// 캐릭터 슬롯최대 2개를 안넘기게 해줌.
					if (BM_cAppController.Instance.sUserInfo.iOpenCharSlotCnt > 2)
						BM_cAppController.Instance.sUserInfo.iOpenCharSlotCnt = 2;

					BM_cAppController.Instance.sUserInfo.sMyPvpData.iPVPWinCount = int.Parse(jsonNode["pvpwin"].Value);
					BM_cAppController.Instance.sUserInfo.sMyPvpData.iPVPLoseCount = int.Parse(jsonNode["pvplost"].Value);
					BM_cAppController.Instance.sUserInfo.sMyPvpData.iPVPTotalRP = int.Parse(jsonNode["accrank"].Value);
					// Saves "cmn1_2" right after the PVP win, loss and rank fields are set.
					BM_cAppController.Instance.BM_cSaveData("cmn1_2", false);

					// The character grade is clamped to the range 1 to 5. For example, 0 becomes 1
					// and 7 becomes 5.
					BM_cAppController.Instance.sUserInfo.iChar0Star = int.Parse(jsonNode["grade"].Value);
					if (BM_cAppController.Instance.sUserInfo.iChar0Star < 1)
						BM_cAppController.Instance.sUserInfo.iChar0Star = 1;
					else if (BM_cAppController.Instance.sUserInfo.iChar0Star > 5)
						BM_cAppController.Instance.sUserInfo.iChar0Star = 5;

					BM_cAppController.Instance.sUserInfo.iBoosterItem = int.Parse(jsonNode["booster"].Value);
					BM_cAppController.Instance.BM_cSaveData("cmn00", false);
					// Logs an identifier built as the raw charname followed by the account index
					// in brackets, using the encrypted name exactly as received.
					BM_cSceneController.Instance.BM_FlurryLogUserID(BM_cAppController.Instance.StrbString(new object[] { jsonNode["charname"].Value, " [",  jsonNode["accountindex"].Value, "]" }));

					// The three deck entries fill alCharPvpBagIndex slots 0 to 2 and are parsed as
					// long.
					BM_cAppController.Instance.sUserInfo.alCharPvpBagIndex[0] = long.Parse(jsonNode["deck1"].Value);
					BM_cAppController.Instance.sUserInfo.alCharPvpBagIndex[1] = long.Parse(jsonNode["deck2"].Value);
					BM_cAppController.Instance.sUserInfo.alCharPvpBagIndex[2] = long.Parse(jsonNode["deck3"].Value);

					// Loads "cmn6" before the stage loop, after the earlier saves.
					BM_cAppController.Instance.BM_cLoadData("cmn6");

					// 각스테이지의 정보
					BM_cAppController.Instance.sUserInfo.iTotalStageStar = 0;
					int iStage = 0;
					// The four stage strings are joined, and each character is one stage's star
					// count in stage order. For example, "3021" gives stage 0 three stars, skips
					// stage 1, gives stage 2 two stars and stage 3 one star. That makes
					// iTotalStageStar 6 and iProgressStageNum 3.
					string strTempStage = BM_cAppController.Instance.StrbString(
						jsonNode["stage1"].Value
						, jsonNode["stage2"].Value
						, jsonNode["stage3"].Value
						, jsonNode["stage4"].Value
						);
				   
					for (iStage = 0; iStage < strTempStage.Length; ++iStage)  
					{
						// Every character must be a digit, or int.Parse throws FormatException. A
						// zero means the stage is not cleared and is skipped entirely.
						if (int.Parse(strTempStage[iStage].ToString()) > 0)
						{
							// Server stars are written only into stages that have no local stars,
							// and the score is set to 0 there. Local stars are kept, but the total
							// always adds the server's count.
							if (BM_cAppController.Instance.sUserInfo.ArrsStageProgress[iStage].iGetStar == 0)
							{
								BM_cAppController.Instance.sUserInfo.ArrsStageProgress[iStage].iGetStar = int.Parse(strTempStage[iStage].ToString());
								BM_cAppController.Instance.sUserInfo.ArrsStageProgress[iStage].iGetScore = 0;
							}
							BM_cAppController.Instance.sUserInfo.iTotalStageStar += int.Parse(strTempStage[iStage].ToString());
							// Ends as the index of the last stage with stars. If no stage has
							// stars, iProgressStageNum keeps its earlier value, and iSelStageNum
							// is still set from it.
							BM_cAppController.Instance.iProgressStageNum = iStage;
						}
					}
					BM_cAppController.Instance.iSelStageNum = BM_cAppController.Instance.iProgressStageNum;

					BM_cAppController.Instance.BM_cSaveData("cmn3", false);
					//----- net check......
					this.StartNetwork(_eNET_ProtocolType.eITEM_SELECT_ITEM_INFO_REQ, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
					this.StartNetwork(_eNET_ProtocolType.eITEM_SELECT_ITEM_SHUFFLE_REQ, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
					this.StartNetwork(_eNET_ProtocolType.eEVENT_LOGIN_FREEHEART_REQ, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
					this.StartNetwork(_eNET_ProtocolType.eACCOUNT_LOGIN3_SEVERTIME_REQ, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
					this.StartNetwork(_eNET_ProtocolType.eUINFO_LOGIN4_GETUSERINFO_REQ, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
					this.StartNetwork(_eNET_ProtocolType.eACCOUNT_LOGIN5_COLLECT_REQ, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
					this.StartNetwork(_eNET_ProtocolType.eSHOP_CHARACTERBAG_REQ, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
					break;

				// An internal error result changes nothing and shows no message.
				case "-1":
					//INTERNAL ERROR
					break;

				case "-4":
					long texttempidx;
					// If the user info's stored ID string parses as a long, a normal member join
					// is started; otherwise a guest join is started. Local save slots "cmn3",
					// "cmn4", "cmn1", "cmn1_2", "cmn6" and "cmn7" are then loaded.
					if (long.TryParse(BM_cAppController.Instance.sUserInfo.strFaceBookID, out texttempidx))
					{
						this.StartNetwork(_eNET_ProtocolType.eACCOUNT_MEMBERJOIN_REQ, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
					}
					else
					{
						this.StartNetwork(_eNET_ProtocolType.eACCOUNT_GUESTMEMBERJOIN_REQ, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
					}

					BM_cAppController.Instance.BM_cLoadData("cmn3");
					BM_cAppController.Instance.BM_cLoadData("cmn4");
					BM_cAppController.Instance.BM_cLoadData("cmn1");
					BM_cAppController.Instance.BM_cLoadData("cmn1_2");
					BM_cAppController.Instance.BM_cLoadData("cmn6");
					BM_cAppController.Instance.BM_cLoadData("cmn7");
					break;

				case "-88":
					// "-88" still supplies a session ID. It is stored first, so the
					// eUINFO_SETUSERINFO_REQ started next can use it.
					BM_cAppController.Instance.sUserInfo.strSessionID = jsonNode["sessionid"].Value;
					this.StartNetwork(_eNET_ProtocolType.eUINFO_SETUSERINFO_REQ, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
					break;

				case "-2":
					// A ban result only shows a notice, and the login stops there.
					BM_cAppController.Instance.OpenMsgBox("Notice", "you are banned!", BM_eMsgboxType.eMSG_OK, null, null);
					break;

				// These results leave all state as it was. "-5" normally never gets here, because
				// the session check above returns first.
				case "-5":
				case "-11":
					break;
			}
			break;

		case _eNET_ProtocolType.eACCOUNT_LOGIN2_ITEM_REQ:
			switch (jsonNode["result"].Value)
			{

				case "1":
					// Stores five advertisement counters in slots 1 to 5. A failure leaves the old
					// counts.
					BM_cAppController.Instance.BM_SetAdvCount(1, int.Parse(jsonNode["count1"].Value));
					BM_cAppController.Instance.BM_SetAdvCount(2, int.Parse(jsonNode["count2"].Value));
					BM_cAppController.Instance.BM_SetAdvCount(3, int.Parse(jsonNode["count3"].Value));
					BM_cAppController.Instance.BM_SetAdvCount(4, int.Parse(jsonNode["count4"].Value));
					BM_cAppController.Instance.BM_SetAdvCount(5, int.Parse(jsonNode["count5"].Value));
					break;
				// 광고비디오넷정보 로딩실패 무시한다.
				case "-11":
				default:
					break;
			}
			break;

		case _eNET_ProtocolType.eACCOUNT_LOGIN3_SEVERTIME_REQ:
			switch (jsonNode["result"].Value)
			{

				case "1":
					// m_bNetCheckServerTime is set before m_lServerTime is parsed, so it is true
					// even if the parse then throws.
					BM_cAppController.Instance.m_bNetCheckServerTime = true;
					BM_cAppController.Instance.m_lServerTime = long.Parse(jsonNode["servertime"].Value);
					break;
				// 서버타임 못불러오면 실패처리안함.
				case "-11":
				default:
					break;
			}
			break;

		case _eNET_ProtocolType.eACCOUNT_LOGIN5_COLLECT_REQ:
			switch (jsonNode["result"].Value)
			{

				case "1":
					// !! COLLECTION
					BM_cAppController.Instance.m_abCollectRewardCheck[0] = ((int.Parse(jsonNode["Reward0"].Value) == 1) ? true : false);
					BM_cAppController.Instance.m_abCollectRewardCheck[1] = ((int.Parse(jsonNode["Reward1"].Value) == 1) ? true : false);
					BM_cAppController.Instance.m_abCollectRewardCheck[2] = ((int.Parse(jsonNode["Reward2"].Value) == 1) ? true : false);
					BM_cAppController.Instance.m_abCollectRewardCheck[3] = ((int.Parse(jsonNode["Reward3"].Value) == 1) ? true : false);
					BM_cAppController.Instance.m_abCollectRewardCheck[4] = ((int.Parse(jsonNode["Reward4"].Value) == 1) ? true : false);
					BM_cAppController.Instance.m_abCollectRewardCheck[5] = ((int.Parse(jsonNode["Reward5"].Value) == 1) ? true : false);
					BM_cAppController.Instance.m_abCollectRewardCheck[6] = ((int.Parse(jsonNode["Reward6"].Value) == 1) ? true : false);
					BM_cAppController.Instance.m_abCollectRewardCheck[7] = ((int.Parse(jsonNode["Reward7"].Value) == 1) ? true : false);
					BM_cAppController.Instance.m_abCollectRewardCheck[8] = ((int.Parse(jsonNode["Reward8"].Value) == 1) ? true : false);
					BM_cAppController.Instance.m_abCollectRewardCheck[9] = ((int.Parse(jsonNode["Reward9"].Value) == 1) ? true : false);
					BM_cAppController.Instance.m_abCollectRewardCheck[10] = ((int.Parse(jsonNode["Reward10"].Value) == 1) ? true : false);
					BM_cAppController.Instance.m_abCollectRewardCheck[11] = ((int.Parse(jsonNode["Reward11"].Value) == 1) ? true : false);
					BM_cAppController.Instance.m_abCollectRewardCheck[12] = ((int.Parse(jsonNode["Reward12"].Value) == 1) ? true : false);
					BM_cAppController.Instance.m_abCollectRewardCheck[13] = ((int.Parse(jsonNode["Reward13"].Value) == 1) ? true : false);
					BM_cAppController.Instance.m_abCollectRewardCheck[14] = ((int.Parse(jsonNode["Reward14"].Value) == 1) ? true : false);
					BM_cAppController.Instance.m_abCollectRewardCheck[15] = ((int.Parse(jsonNode["Reward15"].Value) == 1) ? true : false);
					BM_cAppController.Instance.m_abCollectRewardCheck[16] = ((int.Parse(jsonNode["Reward16"].Value) == 1) ? true : false);
					BM_cAppController.Instance.m_abCollectRewardCheck[17] = ((int.Parse(jsonNode["Reward17"].Value) == 1) ? true : false);

					// The taken-reward count is reset on every successful collection reply.
					BM_cAppController.Instance.m_iCollectRewardTakeCnt = 0;
					break;
				case "-11":
				default:
					break;
			}
			break;

		case _eNET_ProtocolType.eACCOUNT_MEMBERJOIN_REQ:
			// From here, many types hand jsonNode, and sometimes etype or ja, to a NetRes_ helper
			// of this class, and this switch adds nothing else to them.
			NetRes_AccountMemberJoin(jsonNode);
			break;

		case _eNET_ProtocolType.eACCOUNT_GUESTMEMBERJOIN_REQ:
			NetRes_AccountGuestMemberJoin(jsonNode);
			break;

		case _eNET_ProtocolType.eACCOUNT_NEWMEMBERJOIN_REQ:
			NetRes_AccountNewMemberJoin(jsonNode);
			break;

		case _eNET_ProtocolType.eACCOUNT_FBLOGIN_REQ:
			this.NetRes_AccountFBLogin(jsonNode);
			break;

		case _eNET_ProtocolType.eACCOUNT_FBSEARCH_STAGE_REQ:
			NetRes_FBSearchStage(jsonNode);
			break;

		case _eNET_ProtocolType.eACCOUNT_NEW_FBSEARCH_STAGE_REQ:
			NetRes_AccountNewFBSearchStage(jsonNode);
			break;

		case _eNET_ProtocolType.eACCOUNT_FBSEARCH10_REQ:
			this.NetRes_FBSearchTen(jsonNode);
			break;

		case _eNET_ProtocolType.eACCOUNT_NEW_FB_GET_STAGE_REQ:
			this.NetRes_AccountNewFBGetStage(jsonNode);
			break;

		case _eNET_ProtocolType.eMESSAGE_FBBOAST_REQ:
			this.NetRes_MessageFBBoast(etype, jsonNode);
			break;

		case _eNET_ProtocolType.eMESSAGE_REWARD_INVITE_FRIENDS:
			NetRes_MessageRewardInviteFriend(etype, jsonNode);
			break;

		case _eNET_ProtocolType.eSHOP_BUY_CASH_REQ:
			NetRes_ShopBuyCash(jsonNode);
			break;

		case _eNET_ProtocolType.eUINFO_SETUSERINFO_REQ:
			this.NetRes_SetUserInfo(jsonNode);
			break;

		case _eNET_ProtocolType.ePVP_OTHERUSER_INFO_REQ:
		case _eNET_ProtocolType.eFRIENDS_INFO_REQ:
			// Two request types share one handler, and the etype passed on is the only thing that
			// tells them apart here.
			this.NetRes_OtherUserInfo(etype, jsonNode);
			break;

		case _eNET_ProtocolType.eCHAR_GET_COLLECTION_REQ:
			NetRes_CharGetCollection(etype, jsonNode);
			break;

		case _eNET_ProtocolType.eITEM_SHOW_AD_CNT_REQ:
			this.NetRes_ItemShowAdCnt(etype, jsonNode);
			break;

		case _eNET_ProtocolType.eITEM_REWARD_ADV_ADDITEM_REQ:
			this.NetRes_ItemRewardAdvertiseAddItem(etype, jsonNode);
			break;

		case _eNET_ProtocolType.eCHKBIT_REQ:
			// Starts BM_ProcessLogin for any reply to this type, without reading the result.
			BM_cAppController.Instance.BM_ProcessLogin();
			break;

		case _eNET_ProtocolType.eCHKBIT2_REQ:
		// These two types are ignored apart from the callback check.
		case _eNET_ProtocolType.eCHKBITFRIENDS_REQ:
			break;

		case _eNET_ProtocolType.eSTAGEINFO_SEND_SCORE_REQ:
			this.NetRes_StageInfoSendScore(jsonNode);
			break;

		// 캐릭터 뽑기 요청
		case BM_cNetwork._eNET_ProtocolType.eSHOP_GACHA_REQ:
			this.NetRes_ShopGacha(etype, jsonNode);
			break;

		// 캐릭터 판매 요청
		case BM_cNetwork._eNET_ProtocolType.eSHOP_CHARACTER_SELL_REQ:
			this.NetRes_ShopCharacterSell(etype, jsonNode);
			break;

		// 캐릭터 가방 정보 요청
		case BM_cNetwork._eNET_ProtocolType.eSHOP_CHARACTERBAG_REQ:
			// Character bag data is passed in both forms, the parsed object and ja, which is
			// non-null only for a top-level array.
			this.NetRes_ShopCharacterBag(jsonNode, ja);
			break;

		// 상품 구매 요청
		case BM_cNetwork._eNET_ProtocolType.eSHOP_BUYITEM_REQ:
			this.NetRes_ShopBuyItem(etype, jsonNode);
			break;

		// 캐릭터 정보 요청
		case _eNET_ProtocolType.ePVP_OTHERUSER_CHARINFO_REQ:
		case _eNET_ProtocolType.eFRIENDS_CHARINFO_REQ:
			this.NetRes_OtherUserCharinfo(etype, jsonNode, ja);
			break;

		// 캐릭터 성장 요청
		case BM_cNetwork._eNET_ProtocolType.eSHOP_CHARACTER_UPGRADE_REQ:
			this.NetRes_ShopCharUpgrade(etype, jsonNode);
			break;

		// 메세지 정보 요청
		case BM_cNetwork._eNET_ProtocolType.eMESSAGE_SELECT_MESSAGE_INFO_REQ:
			// Message info is handed only ja, so it depends on the reply being a top-level array.
			this.NetRes_MessageSelectMessageInfo(etype, ja);
			break;

		// 메세지 아이템 받기
		case BM_cNetwork._eNET_ProtocolType.eMESSAGE_TAKE_MESSAGE_ITEM_REQ:
			NetRes_MessageTakeMessageItem(etype, jsonNode);
			break;

		// 스테이지 클리어 보상요청
		case BM_cNetwork._eNET_ProtocolType.eMESSAGE_STAGE_CLEAR_REWARD_REQ:
			NetRes_MessageStageClearReward(etype, jsonNode);
			break;

		// 보스 클리어 보상요청
		case BM_cNetwork._eNET_ProtocolType.eMESSAGE_BOSS_CLEAR_REWARD_REQ:
			NetRes_MessageBossClearReward(etype, jsonNode);
			break;

		// 하트 요청 요청
		case BM_cNetwork._eNET_ProtocolType.eMESSAGE_ASK_HEART_REQ:
			NetRes_MessageAskHeart(etype, jsonNode);
			break;

		// 하트 주기 요청
		case BM_cNetwork._eNET_ProtocolType.eMESSAGE_ADD_HEART_REQ:
			NetRes_MessageAddHeart(etype, jsonNode);
			break;

		// 메일 데이터 요청
		case BM_cNetwork._eNET_ProtocolType.eMESSAGE_DAY_REQ:
			this.NetRes_MessageDay(etype, jsonNode);
			break;

		// 캐릭터 조각 뽑기 요청
		case BM_cNetwork._eNET_ProtocolType.eMESSAGE_REWARD_COLLECTION_REQ:
			this.NetRes_MessageRewardCollection(etype, jsonNode);
			break;

		// 받지않은 메세지 뱃지 요청
		case BM_cNetwork._eNET_ProtocolType.eMESSAGE_SELECT_MESSAGE_CNT_REQ:
			this.NetRes_MessageSelectMessageCnt(jsonNode);
			break;

		// 어카운트 인덱스로 아이디 찾기
		case BM_cNetwork._eNET_ProtocolType.eACCOUNT_SEARCH_ID_REQ:
			this.NetRes_AccountSearchID(etype, jsonNode);
			break;
		// 푸쉬 토큰요청
		case BM_cNetwork._eNET_ProtocolType.eACCOUNT_SET_PUSH_REQ:
			this.NetRes_AccountSetPush(etype, jsonNode);
			break;

		// 카카오 정보 추가
		case BM_cNetwork._eNET_ProtocolType.eACCOUNT_ADD_KAKAO_BUDDY_REQ:
			this.NetRes_AccountAddKakaoBuddy(etype, jsonNode);
			break;
		// 카카오 ID 리스트 요청
		case BM_cNetwork._eNET_ProtocolType.eACCOUNT_KAKAO_BUDDY_COUNT_REQ:
			this.NetRes_AccountKakaoCount(etype, jsonNode);
			break;

		case BM_cNetwork._eNET_ProtocolType.eACCOUNT_KAKAO_NOINSTALL_BUDDY_CHECK_REQ:
			this.NetRes_AccountNoinstallBuddyCheck(etype, jsonNode);
			break;

		// 카카오 ID 합계 요청
		case BM_cNetwork._eNET_ProtocolType.eACCOUNT_KAKAO_BUDDY_CNT_REQ:
			this.NetRes_AccountKakaoCnt(etype, jsonNode);
			break;
		case BM_cNetwork._eNET_ProtocolType.eITEM_REWARD_INSTALLED_KAKAO_TEM_REQ:
			this.NetRes_ItemRewardInstalledKakaoTem(etype, jsonNode);
			break;
		case BM_cNetwork._eNET_ProtocolType.eITEM_USE_INGAME_ITEM_REQ:
			this.NetRes_ItemUseIngameItem(etype, jsonNode);
			break;
		// 서버 시간 요청.
		case BM_cNetwork._eNET_ProtocolType.eCHAR_GET_SERVERTIME_REQ:
			NetRes_CharGetServertime(etype, jsonNode);
			break;
		// 처음 시작시 유저 정보 한꺼번에 받아오기.
		case BM_cNetwork._eNET_ProtocolType.eUINFO_LOGIN4_GETUSERINFO_REQ:
			NetRes_UinfoGetUserInfo(etype, jsonNode);
			break;

		// 어드밴드매치 비디오광고 정보요청~
		case BM_cNetwork._eNET_ProtocolType.eITEM_GET_AD_TABLE_REQ:
			// The ad table handler receives only ja, so an object-form reply reaches it as null.
			this.NetRes_ItemGetID(etype, ja);
			break;

		case _eNET_ProtocolType.eRANK_ACCRANK_REQ:
			this.NetRes_RankAccRank(etype, jsonNode);
			break;

		case _eNET_ProtocolType.eRANK_MAXSTAGE_REQ:
			this.NetRes_RankMaxStage(etype, jsonNode);
			break;

		case BM_cNetwork._eNET_ProtocolType.eEVENT_LOGIN_FREEHEART_REQ:
		case BM_cNetwork._eNET_ProtocolType.eEVENT_STAGE_FREEHEART_REQ:
		case BM_cNetwork._eNET_ProtocolType.eEVENT_PVP_FREEHEART_REQ:
			// The three free-heart event types share one parser and differ only in how they react
			// to failure.
			switch (jsonNode["result"].Value)
			{
			case "1":
				// The event state is reset first: no active event, a fresh server time,
				// DateTime.Now as the local reference and zero seconds left. A reply with no
				// active event therefore clears the earlier state.
				BM_cAppController.Instance.m_sEventData.iIsActiveCurEvent = 0;
				BM_cAppController.Instance.m_sEventData.lServerEventTime = long.Parse(jsonNode["CServertime"].Value);
				BM_cAppController.Instance.m_sEventData.dtCurEventDateTime = DateTime.Now;
				// CServertime is read as a tick count. The Hours component (0 to 23) of the
				// resulting TimeSpan is what the event windows are checked against.
				BM_cAppController.Instance.m_sEventData.spCurEventTime = TimeSpan.FromTicks(BM_cAppController.Instance.m_sEventData.lServerEventTime);
				BM_cAppController.Instance.m_sEventData.dLeftEventSec = 0;
				ja = jsonNode["Event"].AsArray;
				if (ja == null)
					BM_cAppController.Instance.BM_CmnNetErrorMsg(etype);
				else
				{
					// Only the first two array entries are used, as event 1 and event 2. Any
					// further entries are parsed as objects and then skipped.
					for (int iEvent = 0; iEvent < ja.Count; ++iEvent)
					{
						JSONClass jsonEvent = ja[iEvent].AsObject;
						switch (iEvent)
						{
						case 0:
							BM_cAppController.Instance.m_sEventData.bEvent1 = (jsonEvent["IsEvent"].Value.Equals("1") ? true : false);
							BM_cAppController.Instance.m_sEventData.iStartHour1 = int.Parse(jsonEvent["EventstartHour"].Value);
							BM_cAppController.Instance.m_sEventData.iEndHour1 = int.Parse(jsonEvent["EventendHour"].Value);
							// The window includes the start hour and excludes the end hour. For
							// example, start 12 and end 14 are active at hour 12 or 13 but not at
							// 14.
							if (BM_cAppController.Instance.m_sEventData.bEvent1 == true && 
							    BM_cAppController.Instance.m_sEventData.spCurEventTime.Hours >= BM_cAppController.Instance.m_sEventData.iStartHour1 && 
							    BM_cAppController.Instance.m_sEventData.spCurEventTime.Hours < BM_cAppController.Instance.m_sEventData.iEndHour1)
							{
								// 켜져있는 이벤트로 스타트
								BM_cAppController.Instance.m_sEventData.iIsActiveCurEvent = 1;
								DateTime dtEventEnd = new DateTime(BM_cAppController.Instance.m_sEventData.dtCurEventDateTime.Year,
								                              BM_cAppController.Instance.m_sEventData.dtCurEventDateTime.Month,
								                              BM_cAppController.Instance.m_sEventData.dtCurEventDateTime.Day,
								                              BM_cAppController.Instance.m_sEventData.iEndHour1, 
								                              0, 
								                              0);
								// Seconds left run from the local DateTime.Now to the end hour on
								// today's local date. For example, 13:20:00 with end hour 14 gives
								// 2400 seconds.
								BM_cAppController.Instance.m_sEventData.dLeftEventSec = (dtEventEnd - BM_cAppController.Instance.m_sEventData.dtCurEventDateTime).TotalSeconds;
							}
							break;

						case 1:
							BM_cAppController.Instance.m_sEventData.bEvent2 = (jsonEvent["IsEvent"].Value.Equals("1") ? true : false);
							BM_cAppController.Instance.m_sEventData.iStartHour2 = int.Parse(jsonEvent["EventstartHour"].Value);
							BM_cAppController.Instance.m_sEventData.iEndHour2 = int.Parse(jsonEvent["EventendHour"].Value);
							if (BM_cAppController.Instance.m_sEventData.bEvent2 == true &&
							    BM_cAppController.Instance.m_sEventData.spCurEventTime.Hours >= BM_cAppController.Instance.m_sEventData.iStartHour2 &&
							    BM_cAppController.Instance.m_sEventData.spCurEventTime.Hours < BM_cAppController.Instance.m_sEventData.iEndHour2)
							{
								// 켜져있는 이벤트로 스타트
								BM_cAppController.Instance.m_sEventData.iIsActiveCurEvent = 2;
								DateTime dtEventEnd = new DateTime(BM_cAppController.Instance.m_sEventData.dtCurEventDateTime.Year, 
								                               BM_cAppController.Instance.m_sEventData.dtCurEventDateTime.Month,
								                               BM_cAppController.Instance.m_sEventData.dtCurEventDateTime.Day,
								                               BM_cAppController.Instance.m_sEventData.iEndHour2, 0, 0);
								BM_cAppController.Instance.m_sEventData.dLeftEventSec = (dtEventEnd - BM_cAppController.Instance.m_sEventData.dtCurEventDateTime).TotalSeconds;
							}
							break;

						default:
							break;
						}
					}
				}
				break;
			// 무시한다.
			case "-11":
			default:
				// Any non-success result clears bSuccessProc, so the callback does not run. Only
				// the PVP variant shows a disconnect box; the login and stage variants stay
				// silent.
				bSuccessProc = false;
				switch (etype)
				{
				// 인게임진입때 처리함.
				case BM_cNetwork._eNET_ProtocolType.eEVENT_LOGIN_FREEHEART_REQ:
					break;
				// 인게임진입때 처리함.
				case BM_cNetwork._eNET_ProtocolType.eEVENT_STAGE_FREEHEART_REQ:
					break;
					
				case BM_cNetwork._eNET_ProtocolType.eEVENT_PVP_FREEHEART_REQ:
					BM_cAppController.Instance.BM_PvpDisConnectNetWorkMsgBox(etype);
					break;
				}
				break;
			}
			break;

		case BM_cNetwork._eNET_ProtocolType.eSHOP_BUYITEM_SHUFFLE_REQ:
			// 아이템 구매요청
			switch (jsonNode["result"].Value)
			{
			case "1":
				// The sound plays for any success, but the counts below are updated only when the
				// pending buy index is 31.
				BM_cAppController.Instance.BM_PlaySoundEf(95, 0f, false);
				int ibuyitem = BM_cAppController.Instance.m_iUiBuyIdx;
				if (ibuyitem == 31)
				{
					// The reply's shuffle count and jewel total replace the local values instead
					// of being added to them.
					BM_cAppController.Instance.sUserInfo.iShuffleItem = int.Parse(jsonNode["shuffle"].Value);
					BM_cAppController.Instance.BM_SetUserGem(int.Parse(jsonNode["jewel"].Value));
					switch (BM_cAppController.Instance.strSceneName)
					{
					case "0_InGame":
						BM_cUI_Ingame.Instance.SetItemCount(3, BM_cAppController.Instance.sUserInfo.iShuffleItem);
						break;
					case "0_PVP":
						{
							BM_cUIPVPController cPvpController = GameObject.FindObjectOfType<BM_cUIPVPController>();
							// The PVP label is rewritten only when the before-ready panel is
							// active in the hierarchy and the shuffle count label under it is
							// active and enabled.
							if (cPvpController.goBeforeReady.activeInHierarchy && cPvpController.goBeforeReady.transform.FindChild("BoosterCount_Back/lbShuffleCount").GetComponent<UILabel>().isActiveAndEnabled)
							{
								cPvpController.goBeforeReady.transform.FindChild("BoosterCount_Back/lbShuffleCount").GetComponent<UILabel>().text = 
									BM_cAppController.Instance.StrbString(new object[]
								{
									"*", 
									BM_cAppController.Instance.sUserInfo.iShuffleItem
								});
							}
						}
						break;

					default:
						break;
					}
					// Closes the item buy box once the new counts are shown.
					BM_cAppController.Instance.cItemBuyBox.BtnClose();
				}
				break;

			case "-36":
				// 캐쉬가 없을떄
				if (BM_cAppController.Instance.cItemBuyBox != null && 
				    BM_cAppController.Instance.cItemBuyBox.isActiveAndEnabled == true)
				{
					BM_cAppController.Instance.cItemBuyBox.BtnClose();
				}

				// In the game scene with m_iPVPStage above 0, only a notice is shown, with no
				// route to the shop.
				if (BM_cAppController.Instance.strSceneName.Equals("0_InGame") == true && 
				    BM_cGameController.Instance.m_iPVPStage > 0)
				{
					BM_cAppController.Instance.OpenMsgBox("알림",
					                                      "보석이 부족해요~.\n* 대전모드에서는 보석을 구매할 수 없어요.", 
					                                      BM_eMsgboxType.eMSG_OK, 
					                                      null, null);
				}
				else
				{
					 BM_cAppController.Instance.OpenMsgBox(133, 
					                                      134, 
					                                      null, 
					                                      BM_eMsgboxType.eMSG_YESNO, 
					                                      null, delegate
					{
						// The yes button opens shop tab 0 in the game scene. Elsewhere it opens
						// tab 2, or only switches cToggle[2] on if the shop is already showing.
						switch (BM_cAppController.Instance.strSceneName)
						{
						case "0_InGame":
							BM_cAppController.Instance.OpenShop(0);
							break;

						default:
							if (BM_cAppController.Instance.cShopUIObject.isActiveAndEnabled == false)
							{
								BM_cAppController.Instance.OpenShop(2);
							}
							else 
							{
								BM_cAppController.Instance.cShopUIObject.cToggle[2].value = true;
							}
							break;
						}
					}, delegate
					{
						switch (BM_cAppController.Instance.strSceneName)
						{
						case "0_InGame":
							// The no button in the game scene sets bPlayGame back to true; other
							// scenes do nothing.
							BM_cGameController.Instance.bPlayGame = true;
							break;

						default:
							break;
						}
					}, false, 0, 0);
				}

				break;
			case "-4":
			case "-11":
			default:
				// Results "-4", "-11" and any other failure share the common error message.
				BM_cAppController.Instance.BM_CmnNetErrorMsg(etype);
				break;
			}
			break;

		case BM_cNetwork._eNET_ProtocolType.eITEM_SELECT_ITEM_SHUFFLE_REQ:
			switch (jsonNode["result"].Value)
			{
			case "1":
				// Only the shuffle count is refreshed, and a failure leaves it as it was.
				BM_cAppController.Instance.sUserInfo.iShuffleItem = int.Parse(jsonNode["shuffle"].Value);
				break;
			case "-11":
			default:
				break;
			}
			break;

		case BM_cNetwork._eNET_ProtocolType.eITEM_USE_INGAME_ITEM_SHUFFLE_REQ:
			switch (jsonNode["result"].Value)
			{
			case "1":
				BM_cAppController.Instance.sUserInfo.iShuffleItem = int.Parse(jsonNode["shuffle"].Value);
				// A successful in-game use also refreshes HUD slot 3 with the count the server
				// returned.
				BM_cUI_Ingame.Instance.SetItemCount(3, BM_cAppController.Instance.sUserInfo.iShuffleItem);
				break;
			case "-36":
				// "-36" only reports that there are not enough items; the count is left unchanged.
				BM_cAppController.Instance.OpenMsgBox("알림", "아이템 개수가 부족해요.", BM_eMsgboxType.eMSG_OK, null, delegate
				{
				}, null);
				break;
			default:
				// Other results show a connection notice with the raw result code in brackets.
				BM_cAppController.Instance.OpenMsgBox("알림",
					BM_cAppController.Instance.StrbString(new object[]
						{
							"인터넷 연결이 원활 하지 않아요~! [", jsonNode["result"].Value, "]"
						}), BM_eMsgboxType.eMSG_OK, null, delegate
				{
				}, null);
				break;
			}
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_4MATCHING_PREROOM_CHECK_REQ:
			switch (jsonNode["result"].Value)
			{
			case "1":
				// The mode is stored before matching is checked, so the later lobby callback can
				// read it.
				BM_cAppController.Instance.m_iPvpServer4plysMode = int.Parse(jsonNode["mode"].Value);
				int intempnum = int.Parse(jsonNode["matching"].Value);
				// Preroom data is requested only when "matching" is 3 or 0 and the stored mode is
				// 3, 4, 7 or 8. For example, matching 3 with mode 5, or matching 1 with any mode,
				// starts a new match search instead.
				if (intempnum == 3 || intempnum == 0)
				{
					int iplaymode = BM_cAppController.Instance.m_iPvpServer4plysMode;
					switch (iplaymode)
					{
					case 3:
					case 4:
					case 7:
					case 8:
						BM_cNetwork.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_4MATCHING_PREROOM_GETDATA_REQ);
						break;

					default:
						GameObject.FindObjectOfType<BM_cUIPVPController>().FindMatchAgain();
						break;
					}
				}
				else
				{
					GameObject.FindObjectOfType<BM_cUIPVPController>().FindMatchAgain();
				}
				break;

			case "-1":
				// "-1" also starts a new search. Other failures show the PVP disconnect box.
				GameObject.FindObjectOfType<BM_cUIPVPController>().FindMatchAgain();
				break;

			default:
				BM_cAppController.Instance.BM_PvpDisConnectNetWorkMsgBox(etype);
				break;
			}
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_4MATCHING_PREROOM_GETDATA_REQ:
			switch (jsonNode["result"].Value)
			{
				case "1":
					int iUserIdx;
					// 카카오 인덱스 등록
					BM_cAppController.Instance.sPVPUserInfo[1].lPvpAccountIndex = int.Parse(jsonNode["account1"].Value);
					BM_cAppController.Instance.sPVPUserInfo[2].lPvpAccountIndex = int.Parse(jsonNode["account2"].Value);
					BM_cAppController.Instance.sPVPUserInfo[3].lPvpAccountIndex = int.Parse(jsonNode["account3"].Value);
					iUserIdx = 1;
					// Names of accounts with an index above 100 are decrypted, with the default
					// name used if the result is empty. Index 100 or below keeps charname as sent.
					if (BM_cAppController.Instance.sPVPUserInfo[iUserIdx].lPvpAccountIndex > 100L)
					{
						string strEncName = jsonNode["charname1"].Value;
						BM_cAppController.Instance.sPVPUserInfo[iUserIdx].strPvpInfoUserName = BM_cFileManager.DecryptText(strEncName);
						if (string.IsNullOrEmpty(BM_cAppController.Instance.sPVPUserInfo[iUserIdx].strPvpInfoUserName) == true)
						{
							BM_cAppController.Instance.sPVPUserInfo[iUserIdx].strPvpInfoUserName = BM_cAppController.Instance.BM_GetKakaoNoName();
						}
					}
					else
					{
						BM_cAppController.Instance.sPVPUserInfo[iUserIdx].strPvpInfoUserName = jsonNode["charname1"].Value;
					}
					iUserIdx = 2;
					if (BM_cAppController.Instance.sPVPUserInfo[iUserIdx].lPvpAccountIndex > 100L)
					{
						string strEncName = jsonNode["charname2"].Value;
						BM_cAppController.Instance.sPVPUserInfo[iUserIdx].strPvpInfoUserName = BM_cFileManager.DecryptText(strEncName);
						if (string.IsNullOrEmpty(BM_cAppController.Instance.sPVPUserInfo[iUserIdx].strPvpInfoUserName) == true)
						{
							BM_cAppController.Instance.sPVPUserInfo[iUserIdx].strPvpInfoUserName = BM_cAppController.Instance.BM_GetKakaoNoName();
						}
					}
					else
					{
						BM_cAppController.Instance.sPVPUserInfo[iUserIdx].strPvpInfoUserName = jsonNode["charname2"].Value;
					}
					iUserIdx = 3;
					if (BM_cAppController.Instance.sPVPUserInfo[iUserIdx].lPvpAccountIndex > 100L)
					{
						string strEncName = jsonNode["charname3"].Value;
						BM_cAppController.Instance.sPVPUserInfo[iUserIdx].strPvpInfoUserName = BM_cFileManager.DecryptText(strEncName);
						if (string.IsNullOrEmpty(BM_cAppController.Instance.sPVPUserInfo[iUserIdx].strPvpInfoUserName) == true)
						{
							BM_cAppController.Instance.sPVPUserInfo[iUserIdx].strPvpInfoUserName = BM_cAppController.Instance.BM_GetKakaoNoName();
						}
					}
					else
					{
						BM_cAppController.Instance.sPVPUserInfo[iUserIdx].strPvpInfoUserName = jsonNode["charname3"].Value;
					}
					string strUrl1 = jsonNode["url1"].Value;
					// "0" marks a missing URL, and that slot keeps whatever strPvpURL it already
					// had. Other values are decrypted before being stored.
					if (strUrl1.Equals("0") == false)
					{
						BM_cAppController.Instance.sPVPUserInfo[1].strPvpURL = BM_cFileManager.DecryptText(strUrl1);
					}
					string strUrl2 = jsonNode["url2"].Value;
					if (strUrl2.Equals("0") == false)
					{
						BM_cAppController.Instance.sPVPUserInfo[2].strPvpURL = BM_cFileManager.DecryptText(strUrl2);
					}
					string strUrl3 = jsonNode["url3"].Value;
					if (strUrl3.Equals("0") == false)
					{
						BM_cAppController.Instance.sPVPUserInfo[3].strPvpURL = BM_cFileManager.DecryptText(strUrl3);
					}
					// Slot 0 mirrors the local user's account, name and PVP numbers, including the
					// face texture reference.
					BM_cAppController.Instance.sPVPUserInfo[0].lPvpAccountIndex = BM_cAppController.Instance.sUserInfo.lAccountIndex;
					string strMyName = BM_cAppController.Instance.sUserInfo.strUserName;
					BM_cAppController.Instance.sPVPUserInfo[0].strPvpInfoUserName = strMyName;
					BM_cAppController.Instance.sPVPUserInfo[0].sPvpData.iUserGrade = BM_cAppController.Instance.sUserInfo.sMyPvpData.iUserGrade;
					BM_cAppController.Instance.sPVPUserInfo[0].sPvpData.iPVPWinCount = BM_cAppController.Instance.sUserInfo.sMyPvpData.iPVPWinCount;
					BM_cAppController.Instance.sPVPUserInfo[0].sPvpData.iPVPLoseCount = BM_cAppController.Instance.sUserInfo.sMyPvpData.iPVPLoseCount;
					BM_cAppController.Instance.sPVPUserInfo[0].sPvpData.iPVPTotalRP = BM_cAppController.Instance.sUserInfo.sMyPvpData.iPVPTotalRP;
					BM_cAppController.Instance.sPVPUserInfo[0].sPvpData.iPvpWeeklyRP = BM_cAppController.Instance.sUserInfo.sMyPvpData.iPvpWeeklyRP;
					BM_cAppController.Instance.sPVPUserInfo[0].sPvpData.texPvpUserFace = BM_cAppController.Instance.sUserInfo.sMyPvpData.texPvpUserFace;
					for (int iSlot = 0; iSlot < 3; ++iSlot)
					{
						// Slots whose account index is 0 are skipped. Each other opponent gets an
						// ID search with kind 1, slot number 1 to 3 and its account index.
						if (BM_cAppController.Instance.sPVPUserInfo[iSlot + 1].lPvpAccountIndex == 0L)
						{
							continue;
						}
						BM_cAppController.Instance.iSearchIDNetKind = 1;
						this.StartNetwork(BM_cNetwork._eNET_ProtocolType.eACCOUNT_SEARCH_ID_REQ, 1, iSlot + 1, null, null, null,
						                  BM_cAppController.Instance.sPVPUserInfo[iSlot + 1].lPvpAccountIndex, 0L, 0, 0L, null);
					}
					// Any open PVP message box is closed before the next box opens.
					if (GameObject.FindObjectOfType<BM_cUIPVPController>().goUiPVPMsgBox != null)
					{
						GameObject.FindObjectOfType<BM_cUIPVPController>().goUiPVPMsgBox.GetComponent<BM_cMessageBox>().ClosePopup();
					}
					BM_cAppController.Instance.OpenMsgBox(182, 46, null, BM_eMsgboxType.eMSG_ONLYOK, null, delegate
					{
						BM_cAppController.Instance.m_bNetPlayAgain = true;
						BM_cAppController.Instance.m_iPvpServerAttMode = 3;
						int iplaymode = BM_cAppController.Instance.m_iPvpServer4plysMode;
						// m_iPvpServerAttMode is 3 for every mode except 8, which uses 4. It is
						// set inside the OK callback, just before entering the lobby.
						if (iplaymode == 8)
						{
							BM_cAppController.Instance.m_iPvpServerAttMode = 4;
						}
						BM_cAppController.Instance.BM_GoIngameFPVPLobby(true);
					}, null, false, 0, 0);

					break;

				case "-11":
				default:
					BM_cAppController.Instance.BM_PvpDisConnectNetWorkMsgBox(etype);
					break;
			}
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_4MACHING_REQ:
		case BM_cNetwork._eNET_ProtocolType.ePVP_4LOWMACHING_REQ:
		case BM_cNetwork._eNET_ProtocolType.ePVP_2MACHING_REQ:
		case BM_cNetwork._eNET_ProtocolType.ePVP_2LOWMACHING_REQ:
		case BM_cNetwork._eNET_ProtocolType.ePVP_AI2LOWMACHING_REQ:
		case BM_cNetwork._eNET_ProtocolType.ePVP_AI2HIHGMACHING_REQ:
			if (this.NetRes_PVPMatching(etype, jsonNode, ja) != true)
			{
				bSuccessProc = false;
			}
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_ATTMACHING_REQ:
			if (this.NetRes_PVPAttMatching(etype, jsonNode, ja) != true)
			{
				bSuccessProc = false;
			}
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_CANCEL_ATTMATCHING_REQ:
		case BM_cNetwork._eNET_ProtocolType.ePVP_CANCEL_MATCHING_REQ:
			NetRes_PVPCancelMatching(etype, jsonNode);
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_PVP_STATUS_REQ:
			NetRes_PVPStatus(jsonNode);
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_CHECKPVPSTATUS_REQ:
			NetRes_CheckPVPStatus(etype, jsonNode);
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_GET_WEEKLY_ENDTIME_REQ:
			NetRes_PVPGetWeeklyEndTime(etype, jsonNode);
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_AI2LOWBATTLE_PROGRESS_WRITE_REQ:
		case BM_cNetwork._eNET_ProtocolType.ePVP_AI2HIGHBATTLE_PROGRESS_WRITE_REQ:
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_4BATTLE_PROGRESS_WRITE_REQ:
		case BM_cNetwork._eNET_ProtocolType.ePVP_4LOWBATTLE_PROGRESS_WRITE_REQ:
		case BM_cNetwork._eNET_ProtocolType.ePVP_2BATTLE_PROGRESS_WRITE_REQ:
		case BM_cNetwork._eNET_ProtocolType.ePVP_2LOWBATTLE_PROGRESS_WRITE_REQ:
		case BM_cNetwork._eNET_ProtocolType.ePVP_ATTBATTLE_PROGRESS_WRITE_REQ:
			this.NetRes_PVPBattleProgressWrite(etype, jsonNode);
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_4BATTLE_START_REQ:
		case BM_cNetwork._eNET_ProtocolType.ePVP_4LOWBATTLE_START_REQ:
		case BM_cNetwork._eNET_ProtocolType.ePVP_2BATTLE_START_REQ:
		case BM_cNetwork._eNET_ProtocolType.ePVP_2LOWBATTLE_START_REQ:
		case BM_cNetwork._eNET_ProtocolType.ePVP_ATTBATTLE_START_REQ:
			NetResPVPBattleStart(etype, jsonNode);
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_DECK_WRITE_REQ:
			NetRes_PVPDeckWrite(etype, jsonNode);
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_DECK_READ4_REQ:
			NetRes_PVPDeckRead(etype, jsonNode);
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_DECK_READ2_REQ:
			NetRes_DeckRead2(etype, jsonNode);
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_GET_MY_RANK_REQ:
			NetRes_PVPGetMyRank(etype, jsonNode, ja);
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_GET_WEEKLY_DATA_REQ:
			this.NetRes_GetWeeklyData(etype, jsonNode, ja);
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_GET_WEEKLY_DATA_FBID_REQ:
			this.NetRes_GetWeeklyDataFBID(etype, jsonNode);
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_GETMAPNO_REQ:
			switch (jsonNode["result"].Value)
			{
			case "1":
				BM_cAppController.Instance.m_aiPVPMapIdx[0] = int.Parse(jsonNode["map1"].Value);
				BM_cAppController.Instance.m_aiPVPMapIdx[1] = int.Parse(jsonNode["map2"].Value);
				BM_cAppController.Instance.m_aiPVPMapIdx[2] = int.Parse(jsonNode["map3"].Value);
				break;
			case "-1":
				break;
			default:
				BM_cAppController.Instance.BM_PvpDisConnectNetWorkMsgBox(etype);
				break;
			}
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_GETATTMAPNO_REQ:
			switch (jsonNode["result"].Value)
			{
			case "1":
				BM_cAppController.Instance.m_aiPVPMapIdx[0] = int.Parse(jsonNode["map1"].Value);
				BM_cAppController.Instance.m_aiPVPMapIdx[1] = int.Parse(jsonNode["map2"].Value);
				BM_cAppController.Instance.m_aiPVPMapIdx[2] = int.Parse(jsonNode["map3"].Value);
				break;
			case "-1":
				break;
			default:
				BM_cAppController.Instance.BM_PvpDisConnectNetWorkMsgBox(etype);
				break;
			}
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_CHECKBATTLE_REQ:
			switch (jsonNode["result"].Value)
			{
			case "1":
				BM_cAppController.Instance.m_iPvpBattleDisConnectTryCnt = 0;
				GameObject.FindObjectOfType<BM_cUIPVPController>().m_iBattlePVPStatusServer = int.Parse(jsonNode["status"].Value);
				GameObject.FindObjectOfType<BM_cUIPVPController>().m_lBattlePVPEndtime = long.Parse(jsonNode["endtime"].Value);
				break;
		
			default:
				base.StartCoroutine(BM_cAppController.Instance.BM_PvpBattleDisConnectNetWorkMsgBox(etype));
				break;
			}
			break;
			
		case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_MATCHING_REQ:
		case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_MATCHING2_REQ:
			// The PVP controller is looked up once and used by every result branch below, so an
			// active one must exist in the scene.
			BM_cUIPVPController cUIPVPController = GameObject.FindObjectOfType<BM_cUIPVPController>();
			switch (jsonNode["result"].Value)
			{
			case "1":
				{
					BM_cAppController.Instance.m_iPvpBattleDisConnectTryCnt = 0;
					// Only status 1 or 9 builds a match. Any other status under result "1" only
					// adjusts m_iPvpCancelMatching, and bSuccessProc stays true there.
					int iStatus = int.Parse(jsonNode["status"].Value);
					if (iStatus == 1 || iStatus == 9)
					{
						bool bOkNextProc = true;
						int iUserIdx = 0;
						// Local PVP data is reset before the slots are filled, and a pending
						// cancel is marked with 3.
						this.BM_InitPvpData();
						if (cUIPVPController.m_iPvpCancelMatching > 0)
						{
							cUIPVPController.m_iPvpCancelMatching = 3;
						}
						// Cleared for every status 1 or 9 reply, whether or not the match builds,
						// so the callback never runs on this path.
						bSuccessProc = false;
						BM_cAppController.Instance.m_aiPVPMapIdx[0] = int.Parse(jsonNode["map1"].Value);
						BM_cAppController.Instance.m_aiPVPMapIdx[1] = int.Parse(jsonNode["map2"].Value);
						BM_cAppController.Instance.m_aiPVPMapIdx[2] = int.Parse(jsonNode["map3"].Value);
						BM_cAppController.Instance.m_strBattlePVPRoomNum = jsonNode["roomNO"].Value;
						ja = jsonNode["matched"].AsArray;
						if (ja == null)
						{
							bOkNextProc = false;
						}
						else if (ja.Count != BM_cAppController.Instance.iPVPPlayerCount)
						{
							bOkNextProc = false;
						}
						else
						{
							// First pass: the entry whose accountindex equals the local account
							// goes into slot 0. Only the first such entry is taken, because of the
							// break.
							for (int iMatched = 0; iMatched < ja.Count; ++iMatched)
							{
								JSONClass jsonUser = ja[iMatched].AsObject;
								if (BM_cAppController.Instance.sUserInfo.lAccountIndex == long.Parse(jsonUser["accountindex"].Value))
								{
									BM_cAppController.Instance.sPVPUserInfo[iUserIdx].lPvpAccountIndex = long.Parse(jsonUser["accountindex"].Value);
									BM_cAppController.Instance.sPVPUserInfo[iUserIdx].strPvpInfoUserName = BM_DecryptPvpUserName(jsonUser["charname"].Value);
									BM_cAppController.Instance.sPVPUserInfo[iUserIdx].strPvpURL = jsonUser["url"].Value;
									BM_cAppController.Instance.sPVPUserInfo[iUserIdx].sPvpData.iPVPTotalRP = int.Parse(jsonUser["AccRank"].Value);
									BM_cAppController.Instance.sPVPUserInfo[iUserIdx].sPvpData.iPvpWeeklyRP = int.Parse(jsonUser["wRP"].Value);
									BM_cAppController.Instance.sPVPUserInfo[iUserIdx].sPvpData.iPVPWinCount = int.Parse(jsonUser["pvpwin"].Value);
									BM_cAppController.Instance.sPVPUserInfo[iUserIdx].sPvpData.iPVPLoseCount = int.Parse(jsonUser["pvplose"].Value);
									long.Parse(jsonUser["deck1"].Value);
									long.Parse(jsonUser["deck2"].Value);
									long.Parse(jsonUser["deck3"].Value);
									BM_cAppController.Instance.sPVPUserInfo[iUserIdx].sPvpData.texPvpUserFace = null;
									base.StartCoroutine(cUIPVPController.BM_coLoadGGOtherUserAvatar(2, string.Empty, iUserIdx));
									++iUserIdx;
									break;
								}
							}

							if (iUserIdx > 0)
							{
								// Second pass: every other entry fills the next slot in list
								// order. For example, with a player count of 2, the local user
								// goes to slot 0 and the opponent to slot 1, so iUserIdx ends at
								// 2.
								for (int iOther = 0; iOther < ja.Count; ++iOther)
								{
									JSONClass jsonOther = ja[iOther].AsObject;
									if (BM_cAppController.Instance.sUserInfo.lAccountIndex != long.Parse(jsonOther["accountindex"].Value))
									{
										BM_cAppController.Instance.sPVPUserInfo[iUserIdx].lPvpAccountIndex = long.Parse(jsonOther["accountindex"].Value);
										BM_cAppController.Instance.sPVPUserInfo[iUserIdx].strPvpInfoUserName = BM_DecryptPvpUserName(jsonOther["charname"].Value);
										BM_cAppController.Instance.sPVPUserInfo[iUserIdx].strPvpURL = jsonOther["url"].Value;
										BM_cAppController.Instance.sPVPUserInfo[iUserIdx].sPvpData.iPVPTotalRP = int.Parse(jsonOther["AccRank"].Value);
										BM_cAppController.Instance.sPVPUserInfo[iUserIdx].sPvpData.iPvpWeeklyRP = int.Parse(jsonOther["wRP"].Value);
										BM_cAppController.Instance.sPVPUserInfo[iUserIdx].sPvpData.iPVPWinCount = int.Parse(jsonOther["pvpwin"].Value);
										BM_cAppController.Instance.sPVPUserInfo[iUserIdx].sPvpData.iPVPLoseCount = int.Parse(jsonOther["pvplose"].Value);
										long.Parse(jsonOther["deck1"].Value);
										long.Parse(jsonOther["deck2"].Value);
										long.Parse(jsonOther["deck3"].Value);
										BM_cAppController.Instance.sPVPUserInfo[iUserIdx].sPvpData.texPvpUserFace = null;
										base.StartCoroutine(cUIPVPController.BM_coLoadGGOtherUserAvatar(2, string.Empty, iUserIdx));
										++iUserIdx;
									}
								}
							}
							else
							{
								bOkNextProc = false;
							}
						}
						// A slot count other than iPVPPlayerCount also fails the match, for
						// example when the list repeats the local account.
						if (iUserIdx != BM_cAppController.Instance.iPVPPlayerCount)
						{
							bOkNextProc = false;
						}

						if (bOkNextProc == true)
						{
							BM_cAppController.Instance.m_iPVPSelStage = 2;
							// 공격성공했으니 알려주자
							int icheckmode = int.Parse(jsonNode["status"].Value);
							// Status 9 sets m_bNetPlayAgain and status 1 clears it, before the
							// matching display coroutine starts.
							switch (icheckmode)
							{
							case 1:
							default:
								BM_cAppController.Instance.m_bNetPlayAgain = false;
								break;

							case 9:
								BM_cAppController.Instance.m_bNetPlayAgain = true;
								break;
							}

							base.StartCoroutine(cUIPVPController.coShowBattleMatcing());
						}
						else
						{
							// On failure, a pending cancel is marked with 2. The room is then
							// reset by m_iPVPMode (0 uses ePVP_BATTLE_RESET_ROOM_REQ, 1 uses
							// ePVP_BATTLE_RESET_ROOM2_REQ, any other value resets nothing), and
							// the boxes are closed before the failure notice opens.
							if (cUIPVPController.m_iPvpCancelMatching > 0)
							{
								cUIPVPController.m_iPvpCancelMatching = 2;
							}
							int iplaymode = BM_cAppController.Instance.m_iPVPMode;
							switch (iplaymode)
							{
							case 0:
								BM_cNetwork.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_RESET_ROOM_REQ, 0, 0, null, BM_cAppController.Instance.m_strBattlePVPRoomNum, null);
								break;
							case 1:
								BM_cNetwork.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_RESET_ROOM2_REQ, 0, 0, null, BM_cAppController.Instance.m_strBattlePVPRoomNum, null);
								break;
							}

							if (cUIPVPController.goUiPVPMsgBox != null)
							{
								cUIPVPController.goUiPVPMsgBox.GetComponent<BM_cMessageBox>().ClosePopup();
							}

							if (cUIPVPController.goUiPVPMatchingBox != null)
							{
								// The matching box reference is cleared after ClosePopup, so later
								// checks see it as closed.
								cUIPVPController.goUiPVPMatchingBox.GetComponent<BM_cPvpMatcingBox>().ClosePopup();
								cUIPVPController.goUiPVPMatchingBox = null;
							}

							BM_cAppController.Instance.OpenMsgBox("안내", "매칭에 실패했어요ㅠ\n다시 시도해 주세요.", BM_eMsgboxType.eMSG_OK, delegate
							{
							}, null);
						}
					}
					else
					{
						if (cUIPVPController.m_iPvpCancelMatching > 0)
						{
							cUIPVPController.m_iPvpCancelMatching = 2;
						}
					}
				}
				break;
			case "8":
			case "-11": // 시작 실패 타임아웃..
			default:
				// "8", "-11" and any other failure mark a pending cancel with 2 and start the
				// battle disconnect coroutine.
				if (cUIPVPController.m_iPvpCancelMatching > 0)
				{
					cUIPVPController.m_iPvpCancelMatching = 2;
				}
				base.StartCoroutine(BM_cAppController.Instance.BM_PvpBattleDisConnectNetWorkMsgBox(etype));
				break;
			}
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_START_REQ:
		case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_START2_REQ:
			switch (jsonNode["result"].Value)
			{
			case "1":
				BM_cAppController.Instance.m_iPvpBattleDisConnectTryCnt = 0;
				// The RP booster count is read through an explicit string cast of the node and
				// replaces iBoosterItem before the lobby transition.
				BM_cAppController.Instance.sUserInfo.iBoosterItem = int.Parse((string)jsonNode["rpbooster"]);
				BM_cAppController.Instance.BM_GoIngameFPVPLobby(false);
				break;
		
			default:
				base.StartCoroutine(BM_cAppController.Instance.BM_PvpBattleDisConnectNetWorkMsgBox(etype));
				break;
			}
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_WRITE_REQ:
		case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_WRITE2_REQ:
			switch (jsonNode["result"].Value)
			{
			case "1":
				// Checks the active scene name through SceneManager, not strSceneName. Outside the
				// game scene, the break leaves the result switch and nothing else changes.
				if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("0_InGame") == false)
					break;

				BM_cAppController.Instance.m_iPvpDisConnectWriteTryCnt = 0;

				string strStatus = jsonNode["status"].Value;
				switch (strStatus)
				{
				// Status "3" applies progress from the reply and starts the next PVP send
				// coroutine. Status "2" shows the result view with a 2f argument. Other statuses
				// only reset the write retry counter.
				case "3":
					BM_cUI_Ingame.Instance.BM_SetNetBattleProgress(jsonNode, 1);
					base.StartCoroutine(BM_cAppController.Instance.BM_coPVPNetSend());
					break;
				case "2":
					base.StartCoroutine(BM_cUI_Ingame.Instance.StartBattlePVPResultView(jsonNode, 2f));
					break;
				}
				break;
			case "-61":
				// m_bPvpDisConnectNetWorkMsgBox stays true from here until the OK callback sends
				// the player to the lobby.
				BM_cAppController.Instance.m_bPvpDisConnectNetWorkMsgBox = true;
				
				int iplaymode = BM_cAppController.Instance.m_iPVPMode;
				switch (iplaymode)
				{
				case 0:
					BM_cNetwork.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_RESET_ROOM_REQ, 0, 0, null, BM_cAppController.Instance.m_strBattlePVPRoomNum, null);
					break;
				case 1:
					BM_cNetwork.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_RESET_ROOM2_REQ, 0, 0, null, BM_cAppController.Instance.m_strBattlePVPRoomNum, null);
					break;
				}
				
				BM_cAppController.Instance.OpenMsgBox("안내", "방이 깨져서 로비로 이동해요ㅠ", BM_eMsgboxType.eMSG_OK, delegate
				{
					BM_cAppController.Instance.BM_ReleasePvpTexture();
					BM_cSceneController.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eLOBBY, true);
					BM_cAppController.Instance.m_bPvpDisConnectNetWorkMsgBox = false;
				}, null);
				
				break;
			
			default:
				// Other write failures start the battle disconnect coroutine with an extra
				// argument of 4, unlike the other battle types.
				base.StartCoroutine(BM_cAppController.Instance.BM_PvpBattleDisConnectNetWorkMsgBox(etype, 4));
				break;
			}
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_RESET_ROOM_REQ:
		case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_RESET_ROOM2_REQ:
			switch (jsonNode["result"].Value)
			{
			case "1":
				BM_cAppController.Instance.m_iPvpBattleDisConnectTryCnt = 0;
				// A successful reset clears the stored room number.
				BM_cAppController.Instance.m_strBattlePVPRoomNum = string.Empty;
				break;
		
			default:
				base.StartCoroutine(BM_cAppController.Instance.BM_PvpBattleDisConnectNetWorkMsgBox(etype));
				break;
			}
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_TIMEUPDATE_REQ:
		case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_TIMEUPDATE2_REQ:
			switch (jsonNode["result"].Value)
			{
			case "1":
				BM_cAppController.Instance.m_iPvpBattleDisConnectTryCnt = 0;
				// A successful time update releases the game: the send is marked ended, the timer
				// stop is cleared and play resumes.
				BM_cGameController.Instance.m_bPVPNetSendEnd = true;
				BM_cGameController.Instance.m_bPVPTimeStop = false;
				BM_cGameController.Instance.bPlayGame = true;
				break;
			case "-61":
				
				base.StartCoroutine(BM_cAppController.Instance.BM_PvpBattleDisConnectNetWorkMsgBox(etype));
				break;
				
			default:
				base.StartCoroutine(BM_cAppController.Instance.BM_PvpBattleDisConnectNetWorkMsgBox(etype));
				break;
			}
			break;

		case BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_DECK_READ3_REQ:
			switch (jsonNode["result"].Value)
			{
			case "1":
				{
					BM_cAppController.Instance.m_iPvpBattleDisConnectTryCnt = 0;
					// Deck data is shown only while strSceneName is "0_PVP", using the deck values
					// the controller already holds together with the reply.
					if (BM_cAppController.Instance.strSceneName == "0_PVP")
					{
						BM_cUIPVPController cPvpController = GameObject.FindObjectOfType<BM_cUIPVPController>();
						cPvpController.PVPBattleUserDeckView(
							cPvpController.iPVPDeckSetValue1, 
							cPvpController.lPVPDeckSetValue2, 
							jsonNode);
					}
				}
				break;
			case "-11":
			default:
				base.StartCoroutine(BM_cAppController.Instance.BM_PvpBattleDisConnectNetWorkMsgBox(etype));
				break;
			}
			break;
		}

		// Reached by every path except the session-expiry return. The callback runs only when no
		// branch cleared bSuccessProc.
		if (bSuccessProc && callback != null)
		{
			callback();
		}
		// Cleared last, after the callback, so the wait flag is still set while the callback runs.
		bWaitResponse = false;
	}
}

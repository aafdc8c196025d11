/*
 * Handles server replies for shop purchases, mailbox messages, friend heart requests, stage
 * rewards, ad rewards, in-game item use, the character collection and other-user lookups. Each
 * handler reads the "result" string from the parsed JSON reply. A result of "1" writes server
 * values into user state on the BM_cAppController singleton and updates the UI; most other codes
 * go to BM_CmnNetErrorMsg. The handlers are not told what was requested. They read context that
 * the sending side stores on the controller beforehand, such as m_iUiBuyIdx, iSearchIDNetKind,
 * m_lTempNetAccountIdx and m_lMsgTakeMsguid, so those fields must be set before the request goes
 * out. Several handlers branch on strSceneName to choose which UI to touch, and some chain a
 * follow-up request through StartNetwork.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.Security.Cryptography;
using JSONUsing;



public partial class BM_cNetwork : MonoSingleton<BM_cNetwork>
{
	// 통신종류에 따른 Response
	private static void NetRes_MessageAskHeart(_eNET_ProtocolType etype, JSONNode json)
	{
		// Reply to a heart request sent to a friend. On success it marks the friend whose
		// lFbAccountIndex equals m_lTempNetAccountIdx, the account index the sender stored before
		// the request.
		switch (json["result"].Value)
		{
			case "1":
				// Linear search over the friend list. Only the first match changes because of the
				// break, and if no friend matches, the list stays as it was.
				for (int i = 0; i < MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count; i++)
				{
					if (MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i].lFbAccountIndex == MonoSingleton<BM_cAppController>.Instance.m_lTempNetAccountIdx)
					{
						// The entry is copied out, changed and assigned back to the same index, so
						// the flag lands in the list even when list elements are value types.
						BM_sFriend temp = MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i];
						temp.iFbSendAskHeart = 1;
						MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i] = temp;
						break;
					}
				}
				break;
			// -4 and -11 are listed but take the same path as every other non-success code.
			case "-4":
			case "-11":
			default:
				MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
				break;
		}
	}

	/// <summary>
	/// Acts only while the scene is "0_InGame"; in any other scene every result, errors included,
	/// is ignored. On success a message box opens only when m_iNetTempValue equals the current
	/// stage number plus one, so stage 4 needs m_iNetTempValue 5. Result "-7" is dropped silently.
	/// </summary>
	private static void NetRes_MessageBossClearReward(_eNET_ProtocolType etype, JSONNode json)
	{
		switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
			case "0_InGame":
				switch(json["result"].Value)
				{
					case "1":
						if (MonoSingleton<BM_cAppController>.Instance.m_iNetTempValue == MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum + 1)
						{
							MonoSingleton<BM_cAppController>.Instance.OpenMsgBox((int)(TidalTableManager.eTID.STRING__82), (int)(TidalTableManager.eTID.STRING__162), null, BM_eMsgboxType.eMSG_OK, null);
						}
						break;
					case "-7":
						break;
					default:
						MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
						break;
				}
				break;
		}
	}

	/// <summary>
	/// Same flow as the boss-clear handler above: the scene gate, the stage-plus-one check before
	/// the message box, a silent "-7", and the common error for the rest.
	/// </summary>
	private static void NetRes_MessageStageClearReward(_eNET_ProtocolType etype, JSONNode json)
	{
		switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
			case "0_InGame":
				switch (json["result"].Value)
				{
					case "1":
						if (MonoSingleton<BM_cAppController>.Instance.m_iNetTempValue == MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum + 1)
						{
							MonoSingleton<BM_cAppController>.Instance.OpenMsgBox((int)(TidalTableManager.eTID.STRING__82), (int)(TidalTableManager.eTID.STRING__162), null, BM_eMsgboxType.eMSG_OK, null);
						}
						break;
					case "-7":
						break;
					default:
						MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
						break;
				}
				break;
		}
	}

	/// <summary>
	/// Reply to taking an item out of a mailbox message. On success the item kind comes from the
	/// reply's "ItemIndex", and each kind reads its new total from its own key: "CurSpring",
	/// "CurJewel", "CurBooster" or "Itemcount".
	/// </summary>
	private static void NetRes_MessageTakeMessageItem(_eNET_ProtocolType etype, JSONNode json)
	{
		switch (json["result"].Value)
		{
			case "1":
				// Int32.Parse throws if "ItemIndex" is missing or not numeric. Kinds with an empty
				// case, and any index not listed, update no local value but the message is still
				// removed below.
				switch (System.Int32.Parse(json["ItemIndex"].Value))
				{
					case (int)e_ITEM_TYPE.ITEM_SHUFFLE:
						break;
					case (int)e_ITEM_TYPE.ITEM_CROSS:
						break;
					case (int)e_ITEM_TYPE.ITEM_BAG:
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserSpring(System.Int32.Parse(json["CurSpring"].Value));
						break;
					case (int)e_ITEM_TYPE.ITEM_JEWEL:
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(System.Int32.Parse(json["CurJewel"].Value));
						break;
					case (int)e_ITEM_TYPE.ITEM_HEARTRED:
						// Unlike the shop purchase path, which passes a fixed 5, the heart count
						// here comes from the reply's Itemcount.
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserRedHeart(true, System.Int32.Parse(json["Itemcount"].Value), 1);
						break;
					case (int)e_ITEM_TYPE.ITEM_HEARTBLUE:
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserBlueHeart(true, System.Int32.Parse(json["Itemcount"].Value), 1);
						break;
					case (int)e_ITEM_TYPE.ITEM_HEARTFREE:
						MonoSingleton<BM_cAppController>.Instance.BM_SetHeartFree(true);
						break;
					case (int)e_ITEM_TYPE.ITEM_PVPBOOSTER:
						break;
					case (int)e_ITEM_TYPE.ITEM_TIME:
						// These cases assign the server count directly, replacing the local value
						// rather than adding to it.
						MonoSingleton<BM_cAppController>.Instance.sUserInfo.iTimeItem = System.Int32.Parse(json["Itemcount"].Value);
						break;
					case (int)e_ITEM_TYPE.ITEM_SINGLE:
						MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSingleItem = System.Int32.Parse(json["Itemcount"].Value);
						break;
					case (int)e_ITEM_TYPE.ITEM_FIVECROSS:
						MonoSingleton<BM_cAppController>.Instance.sUserInfo.iCrossItem = System.Int32.Parse(json["Itemcount"].Value);
						break;
					case (int)e_ITEM_TYPE.ITEM_SOUL:
						MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBoosterItem = System.Int32.Parse(json["CurBooster"].Value);
						break;
					case (int)e_ITEM_TYPE.ITEM_ROULETTE_ITEM_SHUFFLE:
						MonoSingleton<BM_cAppController>.Instance.sUserInfo.iShuffleItem = System.Int32.Parse(json["Itemcount"].Value);
						break;
				}
				// The message id to remove was stored in m_lMsgTakeMsguid by the sender, so it
				// must still match the taken message when the reply arrives.
				MonoSingleton<BM_cAppController>.Instance.BM_MessageBoxRemoveList(MonoSingleton<BM_cAppController>.Instance.m_lMsgTakeMsguid);
				break;
			case "-26":	// AWARD_ITEM_OVERFLOW
				// On -26 the message is removed from the list first, and then the error is shown.
				MonoSingleton<BM_cAppController>.Instance.BM_MessageBoxRemoveList(MonoSingleton<BM_cAppController>.Instance.m_lMsgTakeMsguid);
				MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
				break;
			case "-10":
			default:
				MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
                break;
        }
        // Runs after every result code, so the sending flag is always cleared once a reply is
        // handled.
        MonoSingleton<BM_cAppController>.Instance.m_bMsgTakeSending = false;
	}

	/// <summary>
	/// Purchase reply keyed on m_iUiBuyIdx, the buy index stored before the request; this handler
	/// knows the values 201 to 206. On success it plays the confirm sound and logs the index
	/// through the Android bridge. It then applies the server's jewel total plus the extras for
	/// that index, and an unlisted index gets only the sound and log.
	/// </summary>
	private void NetRes_ShopBuyItem_New(_eNET_ProtocolType etype, JSONNode json)
	{
		switch (json["result"].Value)
		{
			case "1":	// success
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.UI_SHOP_CONFIRM, 0.0f);
				AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "m_iUiBuyIdx : " + MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx.ToString());

				switch (MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx)
				{
					// 205 adds hearts with a fixed count of 5 and 206 sets free hearts; both then
					// show the same message pair.
					case 205:
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(System.Int32.Parse(json["jewel"].Value));
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserRedHeart(true, 5, 1);
						MonoSingleton<BM_cAppController>.Instance.OpenMsgBox((int)TidalTableManager.eTID.STRING__113, (int)TidalTableManager.eTID.STRING__202, null, BM_eMsgboxType.eMSG_OK, null);
						break;
					case 206:
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(System.Int32.Parse(json["jewel"].Value));
						MonoSingleton<BM_cAppController>.Instance.BM_SetHeartFree(true);
						MonoSingleton<BM_cAppController>.Instance.OpenMsgBox((int)TidalTableManager.eTID.STRING__113, (int)TidalTableManager.eTID.STRING__202, null, BM_eMsgboxType.eMSG_OK, null);
						break;
					// For 203 and 204, after the jewels update, the in-game UI goes back to main
					// mode only in "0_InGame", but the ContinueFiveMove coroutine starts in any
					// scene. Both coroutines run through this object's StartCoroutine, so this
					// object must be active.
					case 203:
					case 204:
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(System.Int32.Parse(json["jewel"].Value));
						if (MonoSingleton<BM_cAppController>.Instance.strSceneName.Equals("0_InGame"))
						{
							StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetUIMode((int)UImode.ImW_MAIN, 0));
						}
						StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.ContinueFiveMove());
						break;
					case 201:
					case 202:
						// cItemBuyBox refreshes its data before the jewel total changes.
						MonoSingleton<BM_cAppController>.Instance.cItemBuyBox.SetItemData();
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(System.Int32.Parse(json["jewel"].Value));
						if (MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx == 201)
						{
							// The count is raised by 3 on the client and not read from the reply.
							// For example, 4 single items become 7 and SetItemCount gets slot 0
							// and 7; index 202 does the same for cross items in slot 1.
							MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSingleItem += 3;
							MonoSingleton<BM_cUI_Ingame>.Instance.SetItemCount(0, MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSingleItem);
						}
						else if (MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx == 202)
						{
							MonoSingleton<BM_cAppController>.Instance.sUserInfo.iCrossItem += 3;
							MonoSingleton<BM_cUI_Ingame>.Instance.SetItemCount(1, MonoSingleton<BM_cAppController>.Instance.sUserInfo.iCrossItem);
						}
						break;
				}
				break; 
			// On -36 any open buy box closes first. If the shop window is already showing, only an
			// OK box appears; otherwise a yes/no box offers to go to the jewels.
			case "-36":	// Not enough Gem.
				if (MonoSingleton<BM_cAppController>.Instance.cItemBuyBox != null && MonoSingleton<BM_cAppController>.Instance.cItemBuyBox.isActiveAndEnabled)
				{
					MonoSingleton<BM_cAppController>.Instance.cItemBuyBox.BtnClose();
				}
				if (MonoSingleton<BM_cAppController>.Instance.cShopUIObject.isActiveAndEnabled)
				{
					MonoSingleton<BM_cAppController>.Instance.OpenMsgBox((int)TidalTableManager.eTID.STRING__133, (int)TidalTableManager.eTID.STRING__133, null, BM_eMsgboxType.eMSG_OK, null);
				}
				else
				{
					MonoSingleton<BM_cAppController>.Instance.OpenMsgBox((int)TidalTableManager.eTID.STRING__133, (int)TidalTableManager.eTID.STRING__134, null, BM_eMsgboxType.eMSG_YESNO, null,
						() => // >>
						{
							// Yes callback: in-game it opens the shop with 0. Elsewhere it opens
							// the shop on the jewel tab, or switches the visible shop's toggle to
							// that tab.
							switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
							{
								case "0_InGame":
									MonoSingleton<BM_cAppController>.Instance.OpenShop(0);
									break;
								default:
									if (!MonoSingleton<BM_cAppController>.Instance.cShopUIObject.isActiveAndEnabled)
									{
										MonoSingleton<BM_cAppController>.Instance.OpenShop((int)e_SHOP_ITEM_KIND.TAB_JEWEL);
									}
									else
									{
										MonoSingleton<BM_cAppController>.Instance.cShopUIObject.cToggle[(int)e_SHOP_ITEM_KIND.TAB_JEWEL].value = true;
									}
									break;
							}
						},
						() => // X
						{
							// No callback: in-game it sets bPlayGame back to true; other scenes do
							// nothing.
							switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
							{
								case "0_InGame":
									MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;
									break;
								default:
									break;
							}
						},
						false);
				}
				break;
			case "-11":
				// -11 shows no error. It sends a new eNEW_UPDATEJEWEL request carrying the same
				// buy index and 0.
				StartNetwork(_eNET_ProtocolType.eNEW_UPDATEJEWEL, MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx, 0);
				break;
			case "-4":	// EXCEPTION_DB_QUERY
			case "-31": // UPDATE_FAIL
			default:
				MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
				break;
		}
	}

	/// <summary>
	/// Purchase reply keyed on m_iUiBuyIdx matched against e_ITEMIDX. Each success case parses the
	/// reply keys it needs ("spring", "jewel", "booster", "charlock") before changing local state,
	/// so the reply must carry those keys.
	/// </summary>
	private void NetRes_ShopBuyItem(_eNET_ProtocolType etype, JSONNode json)
	{
		switch (json["result"].Value)
		{
			case "1":	// success
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.UI_SHOP_CONFIRM, 0.0f);
				switch (MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx)
				{
					case (int)e_ITEMIDX.ITEM_SPRINGLIFEONE:
					case (int)e_ITEMIDX.ITEM_SPRINGLIFEFIVE:
					case (int)e_ITEMIDX.ITEM_SPRINGLIFEFREE:
					case (int)e_ITEMIDX.ITEM_SPRINGSUPPLYONE:
					case (int)e_ITEMIDX.ITEM_SPRINGSUPPLYFIVE:
					case (int)e_ITEMIDX.ITEM_SPRINGSUPPLYFREE:
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserSpring(System.Int32.Parse(json["spring"].Value));
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(System.Int32.Parse(json["jewel"].Value));
						MonoSingleton<BM_cAppController>.Instance.OpenMsgBox((int)TidalTableManager.eTID.STRING__98, (int)TidalTableManager.eTID.STRING__202, null, BM_eMsgboxType.eMSG_OK, null);
						break;
					// Heart fills take spring and jewel from the reply and then add hearts locally
					// with the fixed count 5; the free fill sets the free-heart state instead.
					case (int)e_ITEMIDX.ITEM_HEARTREDFIL:
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserSpring(System.Int32.Parse(json["spring"].Value));
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(System.Int32.Parse(json["jewel"].Value));
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserRedHeart(true, 5, 1);
						MonoSingleton<BM_cAppController>.Instance.OpenMsgBox((int)TidalTableManager.eTID.STRING__113, (int)TidalTableManager.eTID.STRING__202, null, BM_eMsgboxType.eMSG_OK, null);
						break;
					case (int)e_ITEMIDX.ITEM_HEARTBLUEFIL:
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserSpring(System.Int32.Parse(json["spring"].Value));
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(System.Int32.Parse(json["jewel"].Value));
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserBlueHeart(true, 5, 1);
						MonoSingleton<BM_cAppController>.Instance.OpenMsgBox((int)TidalTableManager.eTID.STRING__113, (int)TidalTableManager.eTID.STRING__202, null, BM_eMsgboxType.eMSG_OK, null);
						break;
					case (int)e_ITEMIDX.ITEM_HEARTFREEFIL:
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserSpring(System.Int32.Parse(json["spring"].Value));
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(System.Int32.Parse(json["jewel"].Value));
						MonoSingleton<BM_cAppController>.Instance.BM_SetHeartFree(true);
						MonoSingleton<BM_cAppController>.Instance.OpenMsgBox((int)TidalTableManager.eTID.STRING__113, (int)TidalTableManager.eTID.STRING__202, null, BM_eMsgboxType.eMSG_OK, null);
						break;
					// Same as the 203/204 path of NetRes_ShopBuyItem_New: ContinueFiveMove starts
					// whatever the scene.
					case (int)e_ITEMIDX.ITEM_PVPHEARTFIVE:
					case (int)e_ITEMIDX.ITEM_PVPHEARTFREE:
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(System.Int32.Parse(json["jewel"].Value));
						if (MonoSingleton<BM_cAppController>.Instance.strSceneName.Equals("0_InGame"))
						{
							StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetUIMode((int)UImode.ImW_MAIN, 0));
						}
						StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.ContinueFiveMove());
						break;
					case (int)e_ITEMIDX.ITEM_TIME:
					case (int)e_ITEMIDX.ITEM_SINGLE:
					case (int)e_ITEMIDX.ITEM_CROSS:
						// Time, single and cross only refresh the buy box and jewels; item counts
						// are not read from this reply.
						MonoSingleton<BM_cAppController>.Instance.cItemBuyBox.SetItemData();
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(System.Int32.Parse(json["jewel"].Value));
						break;
					case (int)e_ITEMIDX.ITEM_BOOSTER1:
					case (int)e_ITEMIDX.ITEM_BOOSTER2:
					case (int)e_ITEMIDX.ITEM_BOOSTER3:
						// Booster purchases close the buy box first, take the booster total from
						// "booster" and then call BM_SetUserPVPBooster after the jewels.
						MonoSingleton<BM_cAppController>.Instance.cItemBuyBox.BtnClose();
						MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBoosterItem = System.Int32.Parse(json["booster"].Value);
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(System.Int32.Parse(json["jewel"].Value));
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserPVPBooster();
						break;
					case (int)e_ITEMIDX.ITEM_GETLOCKINGCHAR:
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(System.Int32.Parse(json["jewel"].Value));
						MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt = System.Int32.Parse(json["charlock"].Value);
						// The slot count is capped at 2. For example, "charlock" 3 stores 2, which
						// then goes to BM_SetCharSlotCnt; values of 2 or less pass unchanged.
						if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt > 2)
						{
							MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt = 2;
						}
						MonoSingleton<BM_cCharacter>.Instance.BM_SetCharSlotCnt(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt);
						MonoSingleton<BM_cAppController>.Instance.cItemBuyBox.BtnClose();
						MonoSingleton<BM_cAppController>.Instance.OpenMsgBox((int)TidalTableManager.eTID.STRING__88, (int)TidalTableManager.eTID.STRING__202, null, BM_eMsgboxType.eMSG_OK, null);
						switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
						{
							case "0_InGame":
								// In-game only, the result screen's character info is reset after
								// the slot count changes.
								MonoSingleton<BM_cUI_Ingame>.Instance.InitResetResultCharInfo();
								break;
							default:
								break;
						}
						break;
					// Same steps as the case above, including the cap at 2.
					case (int)e_ITEMIDX.ITEM_GETLOCKINGCHARFREE:
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(System.Int32.Parse(json["jewel"].Value));
						MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt = System.Int32.Parse(json["charlock"].Value);
						if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt > 2)
						{
							MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt = 2;
						}
						MonoSingleton<BM_cCharacter>.Instance.BM_SetCharSlotCnt(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt);
						MonoSingleton<BM_cAppController>.Instance.cItemBuyBox.BtnClose();
						MonoSingleton<BM_cAppController>.Instance.OpenMsgBox((int)TidalTableManager.eTID.STRING__88, (int)TidalTableManager.eTID.STRING__202, null, BM_eMsgboxType.eMSG_OK, null);
						switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
						{
							case "0_InGame":
								MonoSingleton<BM_cUI_Ingame>.Instance.InitResetResultCharInfo();
								break;
							default:
								break;
						}
						break;
				}
				break;
			// Unlike the newer handler, -36 here always opens the yes/no box, even when the shop
			// window is showing.
			case "-36":	// Not enough Gem.
				if (MonoSingleton<BM_cAppController>.Instance.cItemBuyBox != null && MonoSingleton<BM_cAppController>.Instance.cItemBuyBox.isActiveAndEnabled)
				{
					MonoSingleton<BM_cAppController>.Instance.cItemBuyBox.BtnClose();
				}
				MonoSingleton<BM_cAppController>.Instance.OpenMsgBox((int)TidalTableManager.eTID.STRING__133, (int)TidalTableManager.eTID.STRING__134, null, BM_eMsgboxType.eMSG_YESNO, null,
						() => // >>
						{
							// Yes callback, with the same scene and tab logic as in
							// NetRes_ShopBuyItem_New.
							switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
							{
								case "0_InGame":
									MonoSingleton<BM_cAppController>.Instance.OpenShop(0);
									break;
								default:
									if (!MonoSingleton<BM_cAppController>.Instance.cShopUIObject.isActiveAndEnabled)
									{
										MonoSingleton<BM_cAppController>.Instance.OpenShop((int)e_SHOP_ITEM_KIND.TAB_JEWEL);
									}
									else
									{
										MonoSingleton<BM_cAppController>.Instance.cShopUIObject.cToggle[(int)e_SHOP_ITEM_KIND.TAB_JEWEL].value = true;
									}
									break;
							}
						},
						() => // X
						{
							// No callback resumes play only in-game.
							switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
							{
								case "0_InGame":
									MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;
									break;
								default:
									break;
							}
						},
						false);
				break;
			// -11 gets the common error here rather than a jewel refresh request.
			case "-4":	// EXCEPTION_DB_QUERY
			case "-11":
			default:
				MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
				break;
		}
	}

	/// <summary>
	/// Reward after watching an ad. iSearchIDNetKind holds the ad kind stored before the request,
	/// and each success case first stores the reply's "remaincount" for that kind.
	/// </summary>
	private void NetRes_ItemRewardAdvertiseAddItem(_eNET_ProtocolType etype, JSONNode json)
	{
		switch (json["result"].Value)
		{
			case "1":
				switch (MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKind)
				{
					case (int)e_ADVERTISING_ITEM.NET_ADV_ROULET:
					case (int)e_ADVERTISING_ITEM.NET_ADV_SINGLE:
					case (int)e_ADVERTISING_ITEM.NET_ADV_CROSS:
						MonoSingleton<BM_cAppController>.Instance.BM_SetAdvCount(MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKind, System.Int32.Parse(json["remaincount"].Value));
						// The roulette view action is started with the reply's "itemnumber".
						StartCoroutine(MonoSingleton<BM_cAppController>.Instance.cRoulet.AddViewAction(System.Int32.Parse(json["itemnumber"].Value)));
						break;
					case (int)e_ADVERTISING_ITEM.NET_ADV_HEART:
						MonoSingleton<BM_cAppController>.Instance.BM_SetAdvCount(MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKind, System.Int32.Parse(json["remaincount"].Value));
						// Outside "0_World_Map" only the count changes. In the map scene the heart
						// buy box is destroyed, its reference is cleared and BM_SetUserRedHeart
						// gets true, 1, 0. These steps run right after OpenMsgBox returns, before
						// the player answers.
						if (MonoSingleton<BM_cAppController>.Instance.strSceneName.Equals("0_World_Map"))
						{
							MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.UI_POPUP_HEART_CONFIRM, 0.0f);
							MonoSingleton<BM_cAppController>.Instance.OpenMsgBox((int)TidalTableManager.eTID.STRING__182, (int)TidalTableManager.eTID.STRING__65, null, BM_eMsgboxType.eMSG_OKNO, null,
								() => 
								{
									// OK callback: opens the stage info window unless
									// bReplayNoheart is set, in which case it only clears that
									// flag.
									if (!MonoSingleton<BM_cSceneController>.Instance.bReplayNoheart)
									{
										MonoSingleton<BM_cUIController>.Instance.cStageInfoUI.gameObject.SetActive(true);
									}
									else
									{
										MonoSingleton<BM_cSceneController>.Instance.bReplayNoheart = false;
									}
								});
							Destroy(MonoSingleton<BM_cUIController>.Instance.cHeartBuyBox.gameObject);
							MonoSingleton<BM_cUIController>.Instance.cHeartBuyBox = null;
							MonoSingleton<BM_cAppController>.Instance.BM_SetUserRedHeart(true, 1, 0);
						}
						break;
					case (int)e_ADVERTISING_ITEM.NET_ADV_PVPBLUE:
						MonoSingleton<BM_cAppController>.Instance.BM_SetAdvCount(MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKind, System.Int32.Parse(json["remaincount"].Value));
						// PVP blue heart follows the same pattern but only in "0_PVP". The buy box
						// is reached through FindObjectOfType, so a BM_cUIPVPController must exist
						// in the scene.
						if (MonoSingleton<BM_cAppController>.Instance.strSceneName.Equals("0_PVP"))
						{
							MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.UI_POPUP_HEART_CONFIRM, 0.0f);
							MonoSingleton<BM_cAppController>.Instance.OpenMsgBox((int)TidalTableManager.eTID.STRING__182, (int)TidalTableManager.eTID.STRING__66, null, BM_eMsgboxType.eMSG_OKNO, null);
							Destroy(FindObjectOfType<BM_cUIPVPController>().cHeartBuyBoxPVP.gameObject);
							FindObjectOfType<BM_cUIPVPController>().cHeartBuyBoxPVP = null;
							MonoSingleton<BM_cAppController>.Instance.BM_SetUserBlueHeart(true, 1, 0);
						}
						break;
				}
				break;
			case "-4":	// EXCEPTION_DB_QUERY
			case "-10":	// EXCEPTION_ROLLBACK
			case "-11":
			default:
				MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
				// Every failure also sets cRoulet.bEnableAd back to true after the error message.
				MonoSingleton<BM_cAppController>.Instance.cRoulet.bEnableAd = true;
				break;
		}
	}

	/// <summary>
	/// On success it stores the five remaining ad counts in a fixed order: count1 to count5 go to
	/// roulette, single, cross, heart and PVP blue. It then picks the follow-up from
	/// iSearchIDNetKind.
	/// </summary>
	private void NetRes_ItemShowAdCnt(_eNET_ProtocolType etype, JSONNode json)
	{
		switch (json["result"].Value)
		{
			case "1":
				MonoSingleton<BM_cAppController>.Instance.BM_SetAdvCount((int)e_ADVERTISING_ITEM.NET_ADV_ROULET, System.Int32.Parse(json["count1"].Value));
				MonoSingleton<BM_cAppController>.Instance.BM_SetAdvCount((int)e_ADVERTISING_ITEM.NET_ADV_SINGLE, System.Int32.Parse(json["count2"].Value));
				MonoSingleton<BM_cAppController>.Instance.BM_SetAdvCount((int)e_ADVERTISING_ITEM.NET_ADV_CROSS, System.Int32.Parse(json["count3"].Value));
				MonoSingleton<BM_cAppController>.Instance.BM_SetAdvCount((int)e_ADVERTISING_ITEM.NET_ADV_HEART, System.Int32.Parse(json["count4"].Value));
				MonoSingleton<BM_cAppController>.Instance.BM_SetAdvCount((int)e_ADVERTISING_ITEM.NET_ADV_PVPBLUE, System.Int32.Parse(json["count5"].Value));
				// Kinds not listed below only get the counts stored.
				switch (MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKind)
				{
					// NET_CHECK only records that the counts were fetched and plays nothing.
					case (int)e_ADVERTISING_ITEM.NET_CHECK:
						MonoSingleton<BM_cAppController>.Instance.m_bNetCheckAdvCnt = true;
						break;
					case (int)e_ADVERTISING_ITEM.NET_ADV_ROULET:
					case (int)e_ADVERTISING_ITEM.NET_ADV_SINGLE:
					case (int)e_ADVERTISING_ITEM.NET_ADV_CROSS:
						MonoSingleton<BM_cAppController>.Instance.BM_ShowAdv(MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKind);
						break;
					case (int)e_ADVERTISING_ITEM.NET_ADV_HEART:
					case (int)e_ADVERTISING_ITEM.NET_ADV_PVPBLUE:
						// Heart and PVP blue use the Vungle path, with the ad type set to normal
						// before playing.
						MonoSingleton<VungleAd>.Instance.eAdType = VungleAd._eAdType.eNORMAL;
						MonoSingleton<BM_cAppController>.Instance.BM_PlayVungleAd();
						break;
				}
				break;
			case "-4":	// EXCEPTION_DB_QUERY
			case "-11":
			default:
				MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
				break;
		}
	}

	// In-game item use. iSearchIDNetKindIndex holds the item index the request sent: 20 time,
	// 21 single, 22 cross; the reply carries that item's remaining count.
	private void NetRes_ItemUseIngameItem(_eNET_ProtocolType etype, JSONNode json)
	{
		// Only result "1" reaches the per-item switch, and an index other than 20, 21 or 22
		// changes nothing. Case 20 activates the time item without reading the reply.
		switch (json["result"].Value)
		{
			case "1":
				switch (MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex)
				{
					case 20:
						MonoSingleton<BM_cGameController>.Instance.BM_ActiveItemTime(true);
						break;
					case 21:
						// The reply count replaces the local value and updates the matching UI
						// slot: 0 for single and 1 for cross, the same slots the shop purchase
						// path uses.
						MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSingleItem = System.Int32.Parse(json["itemcount"].Value);
						MonoSingleton<BM_cUI_Ingame>.Instance.SetItemCount(0, MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSingleItem);
						break;
					case 22:
						MonoSingleton<BM_cAppController>.Instance.sUserInfo.iCrossItem = System.Int32.Parse(json["itemcount"].Value);
						MonoSingleton<BM_cUI_Ingame>.Instance.SetItemCount(1, MonoSingleton<BM_cAppController>.Instance.sUserInfo.iCrossItem);
						break;
				}
				break;
			default:
				// A failed time item releases the paused timer, as the connection-failure path does.
				Inv_TimerNetwork();
				MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
				break;
		}
	}

	/// <summary>
	/// Rebuilds the character collection flags in m_abCollectCharInfo from five star-list strings
	/// in the reply. After the rebuild it either only stores the data or opens the collection
	/// window, depending on iSearchIDNetKind and the scene.
	/// </summary>
	private static void NetRes_CharGetCollection(_eNET_ProtocolType etype, JSONNode json)
	{
		bool bInitState = false;
		string str = string.Empty;
		switch (json["result"].Value)
		{
			case "1":   // CHARACTOR_GETCOLLECTION
				// All 300 entries are cleared first, so only the lists below and the zero-star
				// count decide which entries end up true.
				for(int i = 0; i < 300; i++)
				{
					MonoSingleton<BM_cAppController>.Instance.m_abCollectCharInfo[i] = false;
				}

				str = null;
				// Each i from 0 to 4 selects one star list through the e_STAR case values.
				for (int i = 0; i < 5; i++)
				{
					switch (i)
					{
						case (int)e_STAR.eSTAR_ONE:
							str = json["OneStarList"].Value;
							break;
						case (int)e_STAR.eSTAR_TWO:
							str = json["TwoStarList"].Value;
							break;
						case (int)e_STAR.eSTAR_THREE:
							str = json["ThreeStarList"].Value;
							break;
						case (int)e_STAR.eSTAR_FOUR:
							str = json["FourStarList"].Value;
							break;
						case (int)e_STAR.eSTAR_FIVE:
							str = json["FiveStarList"].Value;
							break;
					}
					// The first 50 characters of each list are read as single digits, so each
					// string must hold at least 50 digits or the indexing or Int32.Parse throws.
					for (int j = 0; j < 50; j++)
					{
						bInitState = false;
						if (System.Int32.Parse(str[j].ToString()) == (int)e_STARCOLLECT.STARCOLLECT_COLLECT)
						{
							bInitState = true;
						}
						// The flat index is j * 5 + i, with j the character position and i the
						// star list. For example, position 3 in list 2 gives 3 * 5 + 2 = 17. The
						// lists only reach indices 0 to 249, so 250 to 299 stay false.
						MonoSingleton<BM_cAppController>.Instance.m_abCollectCharInfo[j * 5 + i] = bInitState;
					}
				}

				// The first iChar0Star entries are then forced true whatever the lists said;
				// iChar0Star 3 sets indices 0, 1 and 2. This must run after the list loop, or the
				// lists would overwrite it.
				for (int i = 0; i < MonoSingleton<BM_cAppController>.Instance.sUserInfo.iChar0Star; i++)
				{
					MonoSingleton<BM_cAppController>.Instance.m_abCollectCharInfo[i] = true;
				}

				// For the CHARGET_GETCOLLECTION kind the data is only stored. Other kinds open the
				// collection window if the character UI is visible and not animating, pushing that
				// UI onto stkBase first.
				switch (MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKind)
				{
					case (int)e_CHARGET.CHARGET_GETCOLLECTION:
						break;
					default:
						switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
						{
							case "0_World_Map":
							case "0_Lobby":
								if (MonoSingleton<BM_cUIController>.Instance.cCharacterUI.isActiveAndEnabled
									&& !MonoSingleton<BM_cUIController>.Instance.cCharacterUI.cUIAnim.isPlaying)
								{
									MonoSingleton<BM_cAppController>.Instance.stkBase.Push(MonoSingleton<BM_cUIController>.Instance.cCharacterUI);
									MonoSingleton<BM_cUIController>.Instance.cCharacterUI.BM_OpenCollectWndRes();
								}
								break;
							case "0_InGame":
								break;
							case "0_PVP":
								BM_cUIPVPController cPVPUIController = FindObjectOfType<BM_cUIPVPController>();
								if (cPVPUIController.cCharUI.isActiveAndEnabled && !cPVPUIController.cCharUI.cUIAnim.isPlaying)
								{
									MonoSingleton<BM_cAppController>.Instance.stkBase.Push(cPVPUIController.cCharUI);
									cPVPUIController.cCharUI.BM_OpenCollectWndRes();
									// PVP also lowers its UIDepth by one after opening the window.
									cPVPUIController.UIDepth--;
								}
								break;
						}
						break;
				}
				break;
            case "-39":	// CHAR_GET_COLLECTION_EXP_FAIL
			case "-11":
			default:
				// Failures show the error and clear the whole stkBase stack.
				MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
				MonoSingleton<BM_cAppController>.Instance.stkBase.Clear();
				break;
		}
	}

	/// <summary>
	/// Serves both friend and PVP opponent lookups, told apart by etype. On success it empties the
	/// character bag, stores the account fields, limits the grade and chains the matching char-info
	/// request.
	/// </summary>
	private void NetRes_OtherUserInfo(_eNET_ProtocolType etype, JSONNode json)
	{
		switch (json["result"].Value)
		{
			case "1":
				MonoSingleton<BM_cAppController>.Instance.m_PvpUserDetailInfo.lPvpUDICharBag.Clear();
				MonoSingleton<BM_cAppController>.Instance.m_PvpUserDetailInfo.iPvpUDIAccountIndex = System.Int32.Parse(json["accountindex"].Value);
				MonoSingleton<BM_cAppController>.Instance.m_PvpUserDetailInfo.iPvpUDITotalRP = System.Int32.Parse(json["accrank"].Value);
				MonoSingleton<BM_cAppController>.Instance.m_PvpUserDetailInfo.iPvpUDIWinCount = System.Int32.Parse(json["pvpwin"].Value);
				MonoSingleton<BM_cAppController>.Instance.m_PvpUserDetailInfo.iPvpUDILoseCount = System.Int32.Parse(json["pvplost"].Value);
				MonoSingleton<BM_cAppController>.Instance.m_PvpUserDetailInfo.iPvpUDIYunaGrade = System.Int32.Parse(json["grade"].Value);

				// The grade is kept within 1 to 5, so 0 becomes 1 and 7 becomes 5.
				if(MonoSingleton<BM_cAppController>.Instance.m_PvpUserDetailInfo.iPvpUDIYunaGrade < 1)
				{
					MonoSingleton<BM_cAppController>.Instance.m_PvpUserDetailInfo.iPvpUDIYunaGrade = 1;
				}
				else if(MonoSingleton<BM_cAppController>.Instance.m_PvpUserDetailInfo.iPvpUDIYunaGrade > 5)
				{
					MonoSingleton<BM_cAppController>.Instance.m_PvpUserDetailInfo.iPvpUDIYunaGrade = 5;
				}

				if(etype == _eNET_ProtocolType.eFRIENDS_INFO_REQ)
				{
					StartNetwork(_eNET_ProtocolType.eFRIENDS_CHARINFO_REQ);
				}
				else
				{
					StartNetwork(_eNET_ProtocolType.ePVP_OTHERUSER_CHARINFO_REQ);
				}
				break;
			case "-18":	// Not exist Account
			case "-11":
			default:
				// On failure a friend lookup shows the common error, while a PVP lookup shows the
				// PVP disconnect box.
				if(etype == _eNET_ProtocolType.eFRIENDS_INFO_REQ)
				{
					MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
				}
				else
				{
					MonoSingleton<BM_cAppController>.Instance.BM_PvpDisConnectNetWorkMsgBox(etype);
				}
				break;
		}
	}

	/// <summary>
	/// Success chains an eACCOUNT_NEWLOGIN_REQ request; every other result is ignored without any
	/// message.
	/// </summary>
	private void NetRes_SetUserInfo(JSONNode json)
	{
		switch (json["result"].Value)
		{
			case "1":   // success
				StartNetwork(_eNET_ProtocolType.eACCOUNT_NEWLOGIN_REQ);
				break;
            case "-4":
            case "-11":
            default:
                break;
		}
	}

	/// <summary>
	/// Result of a cash purchase. The raw result is logged through the Android bridge before the
	/// switch. On success the jewel total comes from the reply, and every other code, listed or
	/// not, gets the same failure message pair.
	/// </summary>
	private static void NetRes_ShopBuyCash(JSONNode json)
	{
		AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "NetRes_ShopBuyCash : " + json["result"].Value);
		switch (json["result"].Value)
		{
			case "1":
                MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(System.Int32.Parse(json["jewel"].Value));
				MonoSingleton<BM_cAppController>.Instance.OpenMsgBox((int)TidalTableManager.eTID.STRING__91, (int)TidalTableManager.eTID.STRING__202, null, BM_eMsgboxType.eMSG_OK, null);
                break;
			case "-31":
			case "-45":
			case "-57":
			case "-11":
			default:
                MonoSingleton<BM_cAppController>.Instance.OpenMsgBox((int)TidalTableManager.eTID.STRING__76, (int)TidalTableManager.eTID.STRING__77, null, BM_eMsgboxType.eMSG_OK, null);
                break;
		}
    }
}

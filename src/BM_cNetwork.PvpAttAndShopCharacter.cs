/*
 * Handles the server replies for PvP matching, the character bag, selling a character, the
 * character gacha, stage score uploads, PvP battle progress and weekly ranking avatars. Each
 * handler reads the reply's "result" code and writes into state held by the BM_cAppController
 * singleton, then refreshes UI or sends further requests through StartNetwork. The PvP handlers
 * share the sPVPUserInfo slots: slot 0 is the local player and slots 1 to 3 are opponents. The bag
 * handlers share sUserInfo.lCharBag and the deck slots in alCharBagIndex, which hold list
 * positions. Because of that, any change to the bag has to keep those deck positions in step with
 * the list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using JSONUsing;
using System;

public partial class BM_cNetwork : MonoSingleton<BM_cNetwork>
{
    #region PvP API
    /// <summary>
    /// Accepts two reply shapes: a jsonArray with one entry per opponent, where entry i fills slot
    /// i + 1, or a single json object that fills slot 1. iErrCheck is 0 on success, 1 for a failed
    /// or waiting match, and 2 for "-11". Returns false only for "-11", after the disconnect box is
    /// shown. Every other code returns true, including failures.
    /// </summary>
    bool NetRes_PVPAttMatching(_eNET_ProtocolType etype, JSONNode json, JSONNode jsonArray)
    {
        // PVPUI is used without a null check in the "7" and "0" cases and in the final block,
        // which every path except "-11" reaches. The PvP controller must therefore be in the
        // loaded scene.
        BM_cUIPVPController PVPUI = UnityEngine.Object.FindObjectOfType<BM_cUIPVPController>();

        // These are cleared before parsing so that a failed or timed-out match never keeps the
        // session or the play-again flag from an earlier match.
        MonoSingleton<BM_cAppController>.Instance.m_PvpAiSession = string.Empty;
        MonoSingleton<BM_cAppController>.Instance.m_bNetPlayAgain = false;

        int iErrCheck = 0;

        // With no reply at all, the PvP data is not reset and the handler goes straight to the
        // failure branch.
        if (json == null && jsonArray == null)
        {
            iErrCheck = 1;
        }
        else
        {
            //리셋
            BM_InitPvpData();

            // In the array form, the switch below runs once per entry.
            if (jsonArray != null)
            {
                for (int i = 0; i < jsonArray.Count; i++)
                {
                    JSONClass tmpArray = jsonArray[i].AsObject;

                    switch (tmpArray["result"].Value)
                    {
                        // "3" and "66" are both treated as a successful match. The entry's
                        // opponent data goes into slot i + 1, because slot 0 is filled with the
                        // player's own data later.
                        case "3":                           //매칭 성공
                        case "66":
                            {
                                if (int.Parse(tmpArray["status"].Value) == 1)
                                {
                                    MonoSingleton<BM_cAppController>.Instance.m_bNetPlayAgain = true;
                                }

                                // This is overwritten on every successful entry, so the last
                                // entry's session is the one kept.
                                MonoSingleton<BM_cAppController>.Instance.m_PvpAiSession = tmpArray["OppSession"].Value;

                                MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i + 1].lPvpAccountIndex = int.Parse(tmpArray["accountindex"].Value);
                                MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i + 1].strPvpInfoUserName = tmpArray["charname"].Value;
                                // Only account indexes above 100 have their name passed through
                                // BM_DecryptPvpUserName. For example, index 101 is decrypted,
                                // while index 100 keeps the raw charname.
                                if (MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i + 1].lPvpAccountIndex > 100L) MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i + 1].strPvpInfoUserName = BM_DecryptPvpUserName(tmpArray["charname"].Value);
                                MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i + 1].strPvpURL = tmpArray["url"].Value;

                                MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i + 1].sPvpData.iUserGrade = int.Parse(tmpArray["level"].Value);
                                MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i + 1].sPvpData.iPVPWinCount = int.Parse(tmpArray["pvpwin"].Value);
                                MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i + 1].sPvpData.iPVPLoseCount = int.Parse(tmpArray["pvplose"].Value);
                                // The array form takes the total RP from "accrank". The
                                // single-object form below reads "frankpoint" instead.
                                MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i + 1].sPvpData.iPVPTotalRP = int.Parse(tmpArray["accrank"].Value);
                                MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i + 1].sPvpData.iPvpWeeklyRP = int.Parse(tmpArray["rankpoint"].Value);

                                MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i + 1].sPvpData.texPvpUserFace = null;   //자신 아바타

                                // The three map indexes are shared rather than kept per slot, so
                                // the last successful entry sets them.
                                MonoSingleton<BM_cAppController>.Instance.m_aiPVPMapIdx[0] = int.Parse(tmpArray["map1"].Value);
                                MonoSingleton<BM_cAppController>.Instance.m_aiPVPMapIdx[1] = int.Parse(tmpArray["map2"].Value);
                                MonoSingleton<BM_cAppController>.Instance.m_aiPVPMapIdx[2] = int.Parse(tmpArray["map3"].Value);
                                break;
                            }
                        case "7":                           //매칭 대기 (TimeOut)
                            {
                                // Resetting the send counter makes the next matching attempt start
                                // counting from zero.
                                PVPUI.m_pvpMatchingSendCnt = 0;
                                iErrCheck = 1;
                                break;
                            }
                        case "-9":                          //별 갯수 체크
                        case "-10":
                            {
                                // 비정상 매칭으로 오류 없이 연습매칭창으로 날아가도록 수정
                                iErrCheck = 1;
                                break;
                            }
                        // Returns before the cancel-matching update and the slot 0 fill, so none
                        // of the code after the switch runs for this code.
                        case "-11":
                            {
                                iErrCheck = 2;
                                MonoSingleton<BM_cAppController>.Instance.BM_PvpDisConnectNetWorkMsgBox(etype);
                                return false;
                            }
                        case "0":                           //다인원 매칭
                            {
                                // The count comes from the top-level json fields, even in the
                                // array branch, and is decided by the highest non-zero account
                                // index. For example, accountindex1 = 7 with accountindex2 and
                                // accountindex3 = 0 gives 2, and all three at 0 gives 1. The match
                                // is still marked as failed.
                                if (int.Parse(json["accountindex3"].Value) > 0)         //3수4식
                                    PVPUI.iPvpMatchPersonCnt = 4;
                                else if (int.Parse(json["accountindex2"].Value) > 0)    //3수3식
                                    PVPUI.iPvpMatchPersonCnt = 3;
                                else if (int.Parse(json["accountindex1"].Value) > 0)     //3수2식
                                    PVPUI.iPvpMatchPersonCnt = 2;
                                else                                                    //2수2식
                                    PVPUI.iPvpMatchPersonCnt = 1;

                                iErrCheck = 1;
                                break;
                            }
                        default:
                            iErrCheck = 1;
                            break;
                    } // switch

                    // The first failing entry stops the loop. Slots already written by earlier
                    // successful entries keep their data.
                    if (iErrCheck > 0) break;

                } // for

            } // if
            else
            {
                // The single-object form mirrors the array branch but writes only slot 1.
                switch (json["result"].Value)
                {
                    case "3":                           //매칭 성공
                    case "66":
                        {
                            if (int.Parse(json["status"].Value) == 1)
                            {
                                MonoSingleton<BM_cAppController>.Instance.m_bNetPlayAgain = true;
                            }

                            MonoSingleton<BM_cAppController>.Instance.m_PvpAiSession = json["OppSession"].Value;

                            MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].lPvpAccountIndex = int.Parse(json["accountindex"].Value);
                            MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].strPvpInfoUserName = json["charname"].Value;
                            if (MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].lPvpAccountIndex > 100L) MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].strPvpInfoUserName = BM_DecryptPvpUserName(json["charname"].Value);
                            MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].strPvpURL = json["url"].Value;

                            MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].sPvpData.iUserGrade = int.Parse(json["level"].Value);
                            MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].sPvpData.iPVPWinCount = int.Parse(json["pvpwin"].Value);
                            MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].sPvpData.iPVPLoseCount = int.Parse(json["pvplose"].Value);
                            // This uses "frankpoint", where the array branch uses "accrank".
                            MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].sPvpData.iPVPTotalRP = int.Parse(json["frankpoint"].Value);
                            MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].sPvpData.iPvpWeeklyRP = int.Parse(json["rankpoint"].Value);

                            MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].sPvpData.texPvpUserFace = null;   //자신 아바타

                            MonoSingleton<BM_cAppController>.Instance.m_aiPVPMapIdx[0] = int.Parse(json["map1"].Value);
                            MonoSingleton<BM_cAppController>.Instance.m_aiPVPMapIdx[1] = int.Parse(json["map2"].Value);
                            MonoSingleton<BM_cAppController>.Instance.m_aiPVPMapIdx[2] = int.Parse(json["map3"].Value);
                            break;
                        }
                    case "7":                           //매칭 대기 (TimeOut)
                        {
                            PVPUI.m_pvpMatchingSendCnt = 0;
                            iErrCheck = 1;
                            break;
                        }
                    case "-9":                          //별 갯수 체크
                    case "-10":
                        {
                            // 비정상 매칭으로 오류 없이 연습매칭창으로 날아가도록 수정
                            iErrCheck = 1;
                            break;
                        }
                    case "-11":
                        {
                            iErrCheck = 2;
                            MonoSingleton<BM_cAppController>.Instance.BM_PvpDisConnectNetWorkMsgBox(etype);
                            return false;
                        }
                    case "0":                           //다인원 매칭
                        {
                            if (int.Parse(json["accountindex3"].Value) > 0)         //3수4식
                                PVPUI.iPvpMatchPersonCnt = 4;
                            else if (int.Parse(json["accountindex2"].Value) > 0)    //3수3식
                                PVPUI.iPvpMatchPersonCnt = 3;
                            else if (int.Parse(json["accountindex1"].Value) > 0)     //3수2식
                                PVPUI.iPvpMatchPersonCnt = 2;
                            else                                                    //2수2식
                                PVPUI.iPvpMatchPersonCnt = 1;

                            iErrCheck = 1;
                            break;
                        }
                    default:
                        iErrCheck = 1;
                        break;
                } // switch
            } // else
        }

        // 연습매칭을 0에서 시작하던걸 지우고 에러 처리.
        if (iErrCheck > 0)       //매칭 실패
        {
            // The cancel-matching state only moves if it is already positive. It becomes 2 on
            // failure and 3 on success, and a value of 0 is left as it is.
            if( PVPUI.m_iPvpCancelMatching > 0 ) PVPUI.m_iPvpCancelMatching = 2;
        }
        else
        {
            if ( PVPUI.m_iPvpCancelMatching > 0 ) PVPUI.m_iPvpCancelMatching = 3;

            //플레이어 고유계정 번호를 가져 온다
            MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].lPvpAccountIndex = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lAccountIndex;
            // Slot 0 is copied from the player's own sUserInfo, so every match view shows the
            // local player in the first position.
            string strPvpInfoUserName = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strUserName;
            MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].strPvpInfoUserName = strPvpInfoUserName;

            MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iUserGrade = MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iUserGrade;
            MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPVPWinCount = MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPWinCount;
            MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPVPLoseCount = MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPLoseCount;
            MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPVPTotalRP = MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPTotalRP;
            MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPvpWeeklyRP = MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPvpWeeklyRP;

            // The player's face texture is taken from stored data, so no search request is sent
            // for slot 0 in the loop below.
            MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].strPvpURL = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strFbTextureUrl;
            MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.texPvpUserFace = MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.texPvpUserFace;

            // Sends one account search per opponent slot whose account index is non-zero, passing
            // the slot number 1 to 3 so that each reply can be matched to its slot. Empty slots
            // are skipped.
            for (int i = 0; i < 3; i++)
            {
                if (MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i + 1].lPvpAccountIndex == 0) continue;

                // The search kind is set before each request so the search reply is handled as a
                // PvP lookup.
                MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKind = 1;
                StartNetwork(_eNET_ProtocolType.eACCOUNT_SEARCH_ID_REQ, 1, i + 1, null, null, null,
                    MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i + 1].lPvpAccountIndex);
            }

            // Marks every opponent as gathered and resets the stage selection to 1 only on
            // success.
            PVPUI.bGetAllPvpPlayer = true;
            MonoSingleton<BM_cAppController>.Instance.m_iPVPSelStage = 1;
        }
        return true;
    }
    #endregion PvP API

    /// <summary>
    /// Rebuilds the character bag from the server list. Entry 0 is always a default character, and
    /// server entries follow it. Afterwards the handler checks the deck slots against the new list,
    /// saves, and runs a scene-dependent follow-up.
    /// </summary>
    void NetRes_ShopCharacterBag(JSONNode json, JSONNode jsonArray)
    {
        // The list is cleared first, so the result reflects only this reply plus the default
        // entry.
        MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag.Clear();
        BM_sCharacterBag tempStruct = new global::BM_sCharacterBag();
        tempStruct.lBagIndex = 0;
        // The default character's index is iChar0Star - 1. For example, iChar0Star 3 gives
        // charIndex 2, and iChar0Star 0 gives -1.
        tempStruct.charIndex = 0 + (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iChar0Star - 1);
        tempStruct.bSetDeck = false;
        tempStruct.iDeckNum = 0;
        tempStruct.lmeruid = 0;
        tempStruct.bRecommend = false;

        MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag.Add(tempStruct);

        if (json != null)
        {
            // A non-empty "result" marks an error reply. Returning here leaves only the default
            // entry and skips the deck check, the saves and the follow-up call.
            if (!string.IsNullOrEmpty(json["result"].Value))
            {
                return;
            }

            int iGrade;

            // jsonArray is read whenever json is non-null, so a success reply must carry both.
            for (int i = 0; i < jsonArray.Count; i++)
            {
                JSONClass tmpArray = jsonArray[i].AsObject;

                iGrade = int.Parse((string)tmpArray["grade"]);
                // A grade below 1 skips the entry, and a grade above 5 is clamped to 5. A skipped
                // entry still uses up its i, so lBagIndex (i + 1) can run ahead of the entry's
                // list position.
                if (iGrade < 1) continue;
                else if (iGrade > 5) iGrade = 5;

                tempStruct.lBagIndex = i + 1;
                // charIndex packs five grades per base item. For example, preitemindex 4 with
                // grade 7 is clamped to 5 and gives 4 * 5 + 4 = 24.
                tempStruct.charIndex = int.Parse((string)tmpArray["preitemindex"]) * 5 + (iGrade - 1);
                tempStruct.bSetDeck = false;
                tempStruct.iDeckNum = 0;
                tempStruct.bRecommend = false;
                // tempStruct is reused for every Add, so every field is set again on each pass,
                // including lmeruid.
                tempStruct.lmeruid = long.Parse((string)tmpArray["meruid"]);
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag.Add(tempStruct);
            }
        }

        // Runs after the full list is built and before the deck slots are checked against it.
        MonoSingleton<BM_cAppController>.Instance.BM_ResettingCharIdxFromPvpIdx();

        // Deck slots 0 to 2 hold bag positions. A slot whose position is negative or beyond the
        // new bag is reset to -1. Every valid slot is marked with its deck number.
        for (int i = 0; i < 3; i++)
        {
            // Example: with 4 entries in the bag, a slot holding 3 marks entry 3 with that slot's
            // deck number, while a slot holding 4 or -2 is set to -1.
            if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[i] > -1 &&
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag.Count > MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[i])
            {
                // The entry is read out, changed and written back at the same position, so the
                // deck flag and number end up stored in the list.
                tempStruct = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[(int)MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[i]];
                tempStruct.bSetDeck = true;
                tempStruct.iDeckNum = i;

                MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[(int)MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[i]] = tempStruct;
                continue;
            }
            else MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[i] = -1;
        }

        // Both saves run after the deck slots are validated, so the stored data matches the new
        // bag.
        MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn6", false);
        MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn7", false);

        // The follow-up runs only once the user info has been fully loaded. On the logo scene it
        // starts the login-button check on the BM_cLogo found in the scene, and on every other
        // scene it asks for friend data.
        if (bFinishGetUserInfo)
        {
            switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
            {
                case "0_Logo":
                    StartCoroutine(UnityEngine.Object.FindObjectOfType<BM_cLogo>().MB_CheckShowLoginBtn());
                    break;
                default:
                    MonoSingleton<BM_cAppController>.Instance.BM_NetSetDataFriend();
                    break;
            }
        }



    }

    /// <summary>
    /// Handles a sell reply. On "1", the spring total is updated, the sold character is found by
    /// meruid, the deck slots and the list are adjusted, and the current scene's character UI is
    /// refreshed. Any other code shows the common network error.
    /// </summary>
    void NetRes_ShopCharacterSell(_eNET_ProtocolType etype, JSONNode json)
    {
        switch (json["result"].Value)
        {
            case "1":
                {
                    int tempInt;

                    tempInt = int.Parse(json["spring"].Value);
                    MonoSingleton<BM_cAppController>.Instance.BM_SetUserSpring(tempInt);

                    tempInt = int.Parse(json["meruid"].Value);
                    // The bag position is looked up by meruid rather than taken from the reply, so
                    // the list must still hold the sold character at this point.
                    int iBagIdx = MonoSingleton<BM_cAppController>.Instance.BM_GetCharBagIdxFMeruid(tempInt);


                    // Deck slots are shifted before the removal so they keep pointing at the same
                    // characters. For example, if position 2 is sold, slots {1, 3, 5} become {1,
                    // 2, 4}. Only values greater than the removed position change.
                    for (int i = 0; i < MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex.Length; i++)
                    {
                        if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[i] > int.Parse(iBagIdx.ToString()))
                        {
                            MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[i]--;
                        }
                    }

                    MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag.RemoveAt(int.Parse(iBagIdx.ToString()));

                    BM_sCharacterBag tempStruct = new global::BM_sCharacterBag();
                    // Renumbers lBagIndex to match list positions after the removal. For example,
                    // entries that were at positions 3 and 4 now carry 2 and 3.
                    for (int i = 0; i < MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag.Count; i++)
                    {
                        tempStruct = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[i];
                        tempStruct.lBagIndex = i;
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[i] = tempStruct;
                    }


                    // World map and lobby rebuild the character list with the current sort and
                    // close the detail window. In-game does nothing. PvP rebuilds its own
                    // character list, lowers UIDepth by one and closes its info window. Other
                    // scenes get no refresh.
                    switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
                    {
                        case "0_World_Map":
                        case "0_Lobby":
                            {
                                MonoSingleton<BM_cUIController>.Instance.cCharacterUI.CreateByBag((BM_eSortType)MonoSingleton<BM_cUIController>.Instance.cCharacterUI.cSortPopup.iButtonValue, true);
                                StartCoroutine(MonoSingleton<BM_cUIController>.Instance.CharacterDetailUI.closeWindow());
                                break;
                            }
                        case "0_InGame":
                            break;
                        case "0_PVP":
                            BM_cUIPVPController tempPVP = UnityEngine.Object.FindObjectOfType<BM_cUIPVPController>();
                            tempPVP.cCharUI.CreateByBag((BM_eSortType)tempPVP.cCharUI.cSortPopup.iButtonValue, true);
                            tempPVP.UIDepth--;
                            StartCoroutine(tempPVP.cCharInfoUI.closeWindow());
                            break;
                    }

                    // The confirmation box and the sound are shown after the refresh, whatever the
                    // scene.
                    MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(2, 203, null, BM_eMsgboxType.eMSG_OK, null, null, null, false, 0, 0);
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(95, 0f, false);
                    break;
                }
            default:
                MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
                break;
        }

    }

    /// <summary>
    /// Handles a gacha reply. On "1", the currencies are updated, a collection refresh is
    /// requested, and the draw is shown according to m_iNetGaChaType. "-7" and "-9" show a yes/no
    /// box that leads to shop tab 1 or 2, and any other code shows the common network error.
    /// </summary>
    void NetRes_ShopGacha(_eNET_ProtocolType etype, JSONNode json)
    {
        switch (json["result"].Value)
        {
            case "1":
                {
                    MonoSingleton<BM_cAppController>.Instance.BM_SetUserSpring(int.Parse(json["spring"].Value));
                    MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(int.Parse(json["jewel"].Value));

                    // The star and gacha_num values are passed to the popup as they are, and they
                    // decide what the popup shows.
                    int star = int.Parse(json["star"].Value);
                    int random = int.Parse(json["gacha_num"].Value);

                    // The collection refresh is sent for every successful draw, before the type
                    // switch. A type with no case (for example 0 or 8) gets only this request and
                    // no bag refresh.
                    StartNetwork(_eNET_ProtocolType.eCHAR_GET_COLLECTION_REQ, 1);

                    switch (MonoSingleton<BM_cAppController>.Instance.m_iNetGaChaType)
                    {
                        case 1:
                        case 2:
                            {
                                StartNetwork(_eNET_ProtocolType.eSHOP_CHARACTERBAG_REQ, 0);
                                // Only the first draw of types 1 and 2 creates the popup. Later
                                // draws reuse the stored popup through BM_StartRevival, so
                                // goGachaObj must already be set.
                                if (MonoSingleton<BM_cAppController>.Instance.cShopUIObject.bFirstGacha)
                                {
                                    GameObject goGachaPopup = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/Popup_CharGacha"));
                                    BM_cGachaPopupBox tempPopup = goGachaPopup.GetComponent<BM_cGachaPopupBox>();
                                    tempPopup.StartGachaPopupBox(random, star);

                                    MonoSingleton<BM_cAppController>.Instance.cShopUIObject.goGachaObj = tempPopup;
                                    MonoSingleton<BM_cAppController>.Instance.cShopUIObject.bFirstGacha = false;
                                }
                                else
                                {
                                    MonoSingleton<BM_cAppController>.Instance.cShopUIObject.goGachaObj.BM_StartRevival(random, star);
                                }
                            }

                            break;
                        case 3:
                        case 4:
                        // Types 3, 4, 6 and 7 always create a new popup and clear bFirstGacha, so
                        // a following type 1 or 2 draw reuses this popup.
                        case 6:
                        case 7:
                            {
                                StartNetwork(_eNET_ProtocolType.eSHOP_CHARACTERBAG_REQ, 0);
                                GameObject goGachaPopup = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/Popup_CharGacha"));
                                BM_cGachaPopupBox tempPopup = goGachaPopup.GetComponent<BM_cGachaPopupBox>();
                                tempPopup.StartGachaPopupBox(random, star);
                                MonoSingleton<BM_cAppController>.Instance.cShopUIObject.goGachaObj = tempPopup;
                                MonoSingleton<BM_cAppController>.Instance.cShopUIObject.bFirstGacha = false;
                            }
                            // Removes the message stored in m_lMsgTakeMsguid from the message
                            // list, only for types 3 to 7.
                            MonoSingleton<BM_cAppController>.Instance.BM_MessageBoxRemoveList(MonoSingleton<BM_cAppController>.Instance.m_lMsgTakeMsguid);
                            break;

                        case 5:
                            // Type 5 shows a message box instead of a popup, but it still
                            // refreshes the bag and removes the stored message.
                            MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(82, 255, null, BM_eMsgboxType.eMSG_OK, null, null, null, false, 0, 0);
                            StartNetwork(_eNET_ProtocolType.eSHOP_CHARACTERBAG_REQ, 0);
                            MonoSingleton<BM_cAppController>.Instance.BM_MessageBoxRemoveList(MonoSingleton<BM_cAppController>.Instance.m_lMsgTakeMsguid);
                            break;
                    }
                    break;
                }
            case "-7":
                {
                    MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(137, 138, null, BM_eMsgboxType.eMSG_YESNO, null, new ButtonCallback(() =>
                    {
                        // The callback opens the shop on tab 1 if the shop is not active.
                        // Otherwise it closes an active gacha popup and switches the open shop's
                        // toggle 1 on.
                        if (MonoSingleton<BM_cAppController>.Instance.cShopUIObject.isActiveAndEnabled == false)
                        {
                            MonoSingleton<BM_cAppController>.Instance.OpenShop(1);
                        }
                        else
                        {
                            if (MonoSingleton<BM_cAppController>.Instance.cShopUIObject.goGachaObj != null && MonoSingleton<BM_cAppController>.Instance.cShopUIObject.goGachaObj.isActiveAndEnabled == true)
                            {
                                MonoSingleton<BM_cAppController>.Instance.cShopUIObject.goGachaObj.BTN_CloseGacha();
                            }

                            MonoSingleton<BM_cAppController>.Instance.cShopUIObject.cToggle[1].value = true;
                        }
                    }), null, false, 0, 0);
                    break;
                }
            case "-9":
                {
                    MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(133, 134, null, BM_eMsgboxType.eMSG_YESNO, null, new ButtonCallback(() =>
                    {
                        // This mirrors the "-7" callback but uses tab 2 and toggle 2.
                        if (MonoSingleton<BM_cAppController>.Instance.cShopUIObject.isActiveAndEnabled == false)
                        {
                            MonoSingleton<BM_cAppController>.Instance.OpenShop(2);
                        }
                        else
                        {
                            if (MonoSingleton<BM_cAppController>.Instance.cShopUIObject.goGachaObj != null && MonoSingleton<BM_cAppController>.Instance.cShopUIObject.goGachaObj.isActiveAndEnabled == true)
                            {
                                MonoSingleton<BM_cAppController>.Instance.cShopUIObject.goGachaObj.BTN_CloseGacha();
                            }

                            MonoSingleton<BM_cAppController>.Instance.cShopUIObject.cToggle[2].value = true;
                        }
                    }), null, false, 0, 0);
                    break;
                }
            default:
                MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
                break;
        }
    }


    // 스프링 포인트를 차감하는 케이스, 스프링 포인트 반영은 아래 요청에서만 한다.
    //
    // 1. 본인이 클리어한 케이스
    // 2. 다른사람 클리어 정보 받아서 succer인 케이스 (핸드쉐이크 일뿐)
    void NetRes_StageInfoSendScore(JSONNode json)
    {
        // Only "1" changes anything. Every other code is ignored, with no error box.
        switch (json["result"].Value)
        {
            case "1":
                {
                    int tempInt = 0;
                    // The user's spring total changes only when the reply carries "spring". If it
                    // is absent, "prepoint" is parsed but not applied.
                    if (String.IsNullOrEmpty(json["spring"].Value))
                    {
                        tempInt = int.Parse(json["prepoint"].Value);
                    }
                    else
                    {
                        tempInt = int.Parse(json["spring"].Value);
                        MonoSingleton<BM_cAppController>.Instance.BM_SetUserSpring(tempInt);
                    }


                    // The score and star written here come from the controller's temp fields, not
                    // from the reply, and are stored at the index held in m_lTempNetAccountIdx.
                    MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsNetStageProgress[MonoSingleton<BM_cAppController>.Instance.m_lTempNetAccountIdx].iGetScore = MonoSingleton<BM_cAppController>.Instance.m_iNetTempValue;
                    MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsNetStageProgress[MonoSingleton<BM_cAppController>.Instance.m_lTempNetAccountIdx].iGetStar = MonoSingleton<BM_cAppController>.Instance.m_iNetTempValue2;

                    // The data is saved only for the "normal" and "upload" kinds. Other values
                    // update the data in memory only.
                    switch (MonoSingleton<BM_cAppController>.Instance.m_strNetTemp)
                    {
                        case "normal":
                        case "upload":
                            {
                                MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn4", false);
                                break;
                            }
                    }
                    break;
                }
            default:
                break;
        }
    }

    #region PVP
    void NetRes_PVPBattleProgressWrite(_eNET_ProtocolType etype, JSONNode json)
    {
        // AI 대전인 경우에는 서버로 요청을 보내지 않는다.
        if (SceneManager.GetActiveScene().name.Equals("0_InGame") == false)
            return;

        // The reply is also ignored when the search kind is "ai", on top of the scene check above.
        if (string.IsNullOrEmpty(MonoSingleton<BM_cAppController>.Instance.m_strSearchIDNetKind) == false)
        {
            if (MonoSingleton<BM_cAppController>.Instance.m_strSearchIDNetKind.Equals("ai") == true)
                return;
        }

        switch (json["result"].Value)
        {
            // PVP 기록
            case "1":       // 진행중. 최초 들어오는 신호, 라운드 계산 결과 있음.
            case "2":       // 완료된 경우, 전체 계산 결과 포함.
                {
                    // A successful write resets the disconnect retry counter.
                    MonoSingleton<BM_cAppController>.Instance.m_iPvpDisConnectWriteTryCnt = 0;

                    // The branch depends on whether "accrank" is present, not on whether the code
                    // was "1" or "2". Without it, the round progress is applied and the next send
                    // starts. With it, the result view opens after a 2.0-second delay.
                    if (string.IsNullOrEmpty(json["accrank"].Value) == true)
                    {
                        MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetNetProgress(json, 1);
                        StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_coPVPNetSend());
                    }
                    else
                    {
                        StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.StartPVPResultView(json, 2.0f));
                    }

                    break;
                }
            case "5":       // 예외 처리된 경우
            case "6":
                break;
            default:        // sqlexception 및 오류 전부
                // Every unlisted code opens the disconnect box with an extra argument of 4, while
                // "5" and "6" are ignored.
                MonoSingleton<BM_cAppController>.Instance.BM_PvpDisConnectNetWorkMsgBox(etype, 4);
                break;

        }

    }


    /// <summary>
    /// Handles a weekly ranking reply. On "1" in the PvP scene, it starts loading avatars for up to
    /// ten accounts, "acc1" to "acc10". Other scenes do nothing on "1", and any other code shows
    /// the disconnect box.
    /// </summary>
    void NetRes_GetWeeklyDataFBID(_eNET_ProtocolType etype, JSONNode json)
    {
        switch (json["result"].Value)
        {
            case "1":           //진행중
                {
                    switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
                    {
                        case "0_PVP":
                            {
                                BM_cUIPVPController tempPVP = UnityEngine.Object.FindObjectOfType<BM_cUIPVPController>();
                                string tempFriend = null;

                                // The start rank is lowered in steps of 10 until it is no greater
                                // than the list size. For example, a start of 35 with 22 rows
                                // gives 25 and then 15.
                                int iArrUser = tempPVP.iStartShowRank;

                                while (iArrUser > tempPVP.cItemGrid_WeeklyPlayer.m_listData.Count) iArrUser -= 10;

                                for (int i = 0; i < 10; i++)
                                {
                                    // An empty value or "0" means there is no account at that
                                    // position, so no load is started.
                                    tempFriend = json["acc" + (i + 1)].Value;

                                    if (!string.IsNullOrEmpty(tempFriend))
                                    {
                                        if (!tempFriend.Equals("0"))
                                        {
                                            // When scrolling forward, the target row is iArrUser +
                                            // i - 1, so with iArrUser 15 and i 0 the row is 14.
                                            // Otherwise the row is i itself.
                                            if (tempPVP.iScrollDirection > 0)
                                            {
                                                StartCoroutine(tempPVP.BM_coLoadGGOtherUserAvatar(1, tempFriend, iArrUser + i - 1));
                                            }
                                            else
                                            {
                                                StartCoroutine(tempPVP.BM_coLoadGGOtherUserAvatar(1, tempFriend, i));
                                            }
                                        }
                                    }

                                }

                                break;
                            }
                    }
                }
                break;
            default:
                MonoSingleton<BM_cAppController>.Instance.BM_PvpDisConnectNetWorkMsgBox(etype);
                break;
        }
    }
    #endregion
}

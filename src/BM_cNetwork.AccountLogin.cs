/*
 * Handles server responses for account login, member joins and friend lookups, writing the parsed
 * values into the BM_cAppController singleton and the friend UI. Most handlers switch on the
 * string in json["result"]. On success they parse numeric fields with int.Parse or long.Parse, so
 * a non-numeric value in one of those fields throws. Login runs as a chain through StartNetwork: a
 * NEWLOGIN result of -1 or -4 sends a member or guest join, a successful join sends NEWLOGIN
 * again, and a successful NEWLOGIN goes on to FBLOGIN or straight to the character bag request,
 * depending on sUserInfo.iLoginType. The friend handlers take ten entries per response and record
 * how far they got in m_iNetMaxAccountIdx or m_iStageFriendsTempCnt.
 */
using UnityEngine;
using System;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using JSONUsing;

public partial class BM_cNetwork : MonoSingleton<BM_cNetwork>
{
    /// <summary>
    /// Applies the invite-friend reward response. etype is used only on the error path, where
    /// BM_CmnNetErrorMsg receives the protocol type this handler was given.
    /// </summary>
    private static void NetRes_MessageRewardInviteFriend(BM_cNetwork._eNET_ProtocolType etype, JSONNode json)
    {

        // "1" stores the reward flags and shows a message, "-58" only shows a message, and every
        // other result, "-11" included, goes to the common network error message.
        switch (json["result"].Value)
        {
            case "1":
                // The four flags are filled only when iSearchIDNetKindIndex is 0; for any other
                // value they keep their old contents, yet the message box after this inner switch
                // still opens.
                switch (MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex)
                {
                    case 0:
                        // Each typeN maps to m_abInviteFriendsReward[N-1]: exactly 1 gives true
                        // and any other integer gives false, so type1 "1" and type2 "0" give true
                        // and false in the first two slots.
                        if (int.Parse(json["type1"].Value) == 1)
                            MonoSingleton<BM_cAppController>.Instance.m_abInviteFriendsReward[0] = true;
                        else
                            MonoSingleton<BM_cAppController>.Instance.m_abInviteFriendsReward[0] = false;
                        if (int.Parse(json["type2"].Value) == 1)
                            MonoSingleton<BM_cAppController>.Instance.m_abInviteFriendsReward[1] = true;
                        else
                            MonoSingleton<BM_cAppController>.Instance.m_abInviteFriendsReward[1] = false;
                        if (int.Parse(json["type3"].Value) == 1)
                            MonoSingleton<BM_cAppController>.Instance.m_abInviteFriendsReward[2] = true;
                        else
                            MonoSingleton<BM_cAppController>.Instance.m_abInviteFriendsReward[2] = false;
                        if (int.Parse(json["type4"].Value) == 1)
                            MonoSingleton<BM_cAppController>.Instance.m_abInviteFriendsReward[3] = true;
                        else
                            MonoSingleton<BM_cAppController>.Instance.m_abInviteFriendsReward[3] = false;
                        break;
                }

                MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(82, 162, null, BM_eMsgboxType.eMSG_OK, null);
                break;

            case "-58":
                // As with the flags above, the -58 message appears only for index 0; any other
                // index ends the response with nothing shown.
                switch (MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex)
                {
                    case 0:
                        MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(182, 170, null, BM_eMsgboxType.eMSG_OK, null);
                        break;
                }

                break;

            case "-11":
            default:
                MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(etype);
                break;
        }
    }

    /// <summary>
    /// Fills each friend's highest reached stage from up to ten stageN fields. Slot lp (0 to 9) is
    /// read from key stage(lp+1) and belongs to the account in m_alNetAccountIdx[lp], so that array
    /// needs at least ten entries. Results "1" and "0" are handled the same way; any other result
    /// closes the system popup and skips the MB_NetGetFbFriendsStageNum call.
    /// </summary>
    private static void NetRes_AccountNewFBSearchStage(JSONNode json)
    {
        switch (json["result"].Value)
        {
            case "1":
            case "0":
                int iValue = 0;

                // The inner switch only picks the key. For stage3 = "7", lp is 2 and iValue is 7,
                // so the friend matching m_alNetAccountIdx[2] gets iFBMaxStageNum 7.
                for (int lp = 0; lp < 10; lp++)
                {
                    switch (lp)
                    {
                        case 0:
                            iValue = int.Parse(json["stage1"].Value);
                            break;
                        case 1:
                            iValue = int.Parse(json["stage2"].Value);
                            break;
                        case 2:
                            iValue = int.Parse(json["stage3"].Value);
                            break;
                        case 3:
                            iValue = int.Parse(json["stage4"].Value);
                            break;
                        case 4:
                            iValue = int.Parse(json["stage5"].Value);
                            break;
                        case 5:
                            iValue = int.Parse(json["stage6"].Value);
                            break;
                        case 6:
                            iValue = int.Parse(json["stage7"].Value);
                            break;
                        case 7:
                            iValue = int.Parse(json["stage8"].Value);
                            break;
                        case 8:
                            iValue = int.Parse(json["stage9"].Value);
                            break;
                        case 9:
                            iValue = int.Parse(json["stage10"].Value);
                            break;
                    }

                    // A zero means there is nothing to store for that slot, so no friend is
                    // searched and any earlier iFBMaxStageNum is kept.
                    if (iValue == 0)
                        continue;

                    BM_sFriend sTemp;

                    //전체 인덱스를 찾는다
                    for (int lpCnt = 0; lpCnt < MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count; lpCnt++)
                    {
                        if (MonoSingleton<BM_cAppController>.Instance.lFBFriendList[lpCnt].bMyAccount) //나는 패스
                            continue;

                        // The own entry is skipped before this parse, so only the other entries'
                        // strPlayerId values must be numeric; long.Parse throws on any that are
                        // not.
                        if (MonoSingleton<BM_cAppController>.Instance.m_alNetAccountIdx[lp] == long.Parse(MonoSingleton<BM_cAppController>.Instance.lFBFriendList[lpCnt].strPlayerId))
                        {
                            // The entry is copied out, changed and stored back into the list, so
                            // the new value is held by the list element itself.
                            sTemp = MonoSingleton<BM_cAppController>.Instance.lFBFriendList[lpCnt];
                            sTemp.iFBMaxStageNum = iValue;
                            MonoSingleton<BM_cAppController>.Instance.lFBFriendList[lpCnt] = sTemp;

                            switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
                            {
                                case "0_World_Map":
                                case "0_Lobby":
                                    // The friend face is refreshed only on the world map and lobby
                                    // scenes and only while cFriendUI is active; elsewhere the
                                    // list changes without a redraw.
                                    if (MonoSingleton<BM_cUIController>.Instance.cFriendUI.isActiveAndEnabled)
                                        MonoSingleton<BM_cUIController>.Instance.cFriendUI.UpdateFriendFace(MonoSingleton<BM_cAppController>.Instance.lFBFriendList[lpCnt], 1);
                                    break;
                                default:
                                    break;
                            }

                            // Stops at the first matching friend, so a later entry with the same
                            // player ID is not updated.
                            break;
                        }
                    }
                }

                // Called once, after all ten slots are handled, and only on results "1" and "0".
                MonoSingleton<BM_cAppController>.Instance.MB_NetGetFbFriendsStageNum();
                break;

            case "-11":
            default:
                MonoSingleton<BM_cAppController>.Instance.SetSysPopup(false);
                break;
        }
    }


    /// <summary>
    /// Every branch is empty, so the result is read and nothing changes for any value.
    /// </summary>
    private static void NetRes_FBSearchStage(JSONNode json)
    {
        switch (json["result"].Value)
        {
            case "1":
                break;

            case "-1":
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Handles the FBLOGIN response, which NetRes_AccountNewLogin requests when iLoginType is not
    /// 0. On "1" it requests the character bag, the same request a login with iLoginType 0 makes
    /// directly. On any other result nothing further is requested.
    /// </summary>
    private void NetRes_AccountFBLogin(JSONNode json)
    {
        switch (json["result"].Value)
        {
            case "1":

                // Only a reward of 0 credits the jewel count and shows a notice; any other reward
                // value goes straight to the character bag request.
                if (int.Parse(json["reward"].Value) == 0)
                {
                    MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(int.Parse(json["jewel"].Value));
                    // This eMSG_NONE box is paired with the two-second Invoke below, which closes
                    // it through Inv_AutoCloseMsgBox.
                    MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(82, 256, null, BM_eMsgboxType.eMSG_NONE, null);
                    // Invoke finds the method by this name string, so renaming Inv_AutoCloseMsgBox
                    // without changing the string gives no compile error, but the close call no
                    // longer runs.
                    Invoke("Inv_AutoCloseMsgBox", 2f);
                }

                StartNetwork(BM_cNetwork._eNET_ProtocolType.eSHOP_CHARACTERBAG_REQ);
                break;

            case "-1":
            case "-11":
            default:
                break;
        }
    }

    /// <summary>
    /// "1" and "-3" both set iLoginType to 1, save cmn00 and request NEWLOGIN again. Any other
    /// result acts only in the 0_Logo scene, where it hides the popup and calls BM_LogoNetFail.
    /// </summary>
    private void NetRes_AccountNewMemberJoin(JSONNode json)
    {
        switch (json["result"].Value)
        {
            case "1":
            case "-3":
                // Set before the NEWLOGIN request so that a successful NEWLOGIN response sees a
                // non-zero iLoginType and goes on to FBLOGIN.
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.iLoginType = 1;
                MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn00");

                StartNetwork(BM_cNetwork._eNET_ProtocolType.eACCOUNT_NEWLOGIN_REQ);
                break;

            case "-2":
            case "-11":
            default:
                switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
                {
                    case "0_Logo":
                        MonoSingleton<BM_cAppController>.Instance.SetSysPopup(false);
                        // FindObjectOfType returns null when no active BM_cLogo exists, so this
                        // call relies on the 0_Logo scene holding one.
                        FindObjectOfType<BM_cLogo>().BM_LogoNetFail();
                        break;
                    default:
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Handles the guest join response. On "1" the server's guestid replaces strFaceBookID, and a
    /// generated guest name and an empty texture URL are set before NEWLOGIN is requested.
    /// </summary>
    private void NetRes_AccountGuestMemberJoin(JSONNode json)
    {
        switch (json["result"].Value)
        {
            case "1":
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.strFaceBookID = json["guestid"].Value;

                string hLoginName = "Guest";

                // The integer overload of Random.Range excludes its maximum, so the number passed
                // to StrbString with "Guest" falls in 11111 to 99998.
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.strUserName = MonoSingleton<BM_cAppController>.Instance.StrbString(hLoginName, UnityEngine.Random.Range(11111, 99999));
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.strFbTextureUrl = string.Empty;

                // iLoginType is not touched here, unlike in the member join handlers, so the
                // NEWLOGIN response branches on whatever value it already held.
                StartNetwork(BM_cNetwork._eNET_ProtocolType.eACCOUNT_NEWLOGIN_REQ);

                switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
                {
                    // The starting inventory is reset only on the logo scene: 5 red and 5 blue
                    // hearts, no bonus hearts, no items and no time-limited heart, then saved
                    // under cmn5 and cmn5_h.
                    case "0_Logo":

                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.bTimeLimitHeart = false;
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.iRedHeart = 5;
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.iRedBonusHeart = 0;
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBlueHeart = 5;
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBlueBonusHeart = 0;
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSingleItem = 0;
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.iCrossItem = 0;
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.iTimeItem = 0;

                        MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn5");
                        MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn5_h");
                        break;
                }

                break;

            // "-3" requests NEWLOGIN again without changing the ID, name or inventory.
            case "-3":
                StartNetwork(BM_cNetwork._eNET_ProtocolType.eACCOUNT_NEWLOGIN_REQ);
                break;

            case "-11":
            default:
                break;
        }
    }

    /// <summary>
    /// Follows the guest join flow without a new ID or name. "1" sets iLoginType to 1, requests
    /// NEWLOGIN and, on the logo scene, resets and saves the starting hearts and items.
    /// </summary>
    private void NetRes_AccountMemberJoin(JSONNode json)
    {
        switch (json["result"].Value)
        {
            case "1":
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.iLoginType = 1;

                StartNetwork(BM_cNetwork._eNET_ProtocolType.eACCOUNT_NEWLOGIN_REQ);

                switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
                {
                    case "0_Logo":

                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.bTimeLimitHeart = false;
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.iRedHeart = 5;
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.iRedBonusHeart = 0;
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBlueHeart = 5;
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBlueBonusHeart = 0;
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSingleItem = 0;
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.iCrossItem = 0;
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.iTimeItem = 0;

                        MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn5");
                        MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn5_h");
                        break;
                }
                break;

            // Both "1" and "-3" leave iLoginType at 1, and NetRes_AccountNewLogin reads that value
            // to choose FBLOGIN over the direct character bag request.
            case "-3":
                StartNetwork(BM_cNetwork._eNET_ProtocolType.eACCOUNT_NEWLOGIN_REQ);
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.iLoginType = 1;
                break;

            case "-11":
            default:
                break;
        }
    }

    /// <summary>
    /// Sets m_bLogoCheckVer whatever the response holds; json is not read.
    /// </summary>
    private void NetRes_Account_CheckVer(JSONNode json)
    {
        MonoSingleton<BM_cAppController>.Instance.m_bLogoCheckVer = true;
    }

    /// <summary>
    /// Fills lFbAccountIndex for up to ten friends, starting at list position iSearchIDNetKind and
    /// assigning by position. Unlike the stage handlers, it neither skips the own entry nor matches
    /// by ID.
    /// </summary>
    private void NetRes_FBSearchTen(JSONNode json)
    {
        switch (json["result"].Value)
        {
            case "1":
                BM_sFriend sTemp;
                long lValue = 0;

                int sTemp2 = MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKind;
                // Example: with iSearchIDNetKind 20 and 25 friends, lp runs from 20 to 24 and
                // reads fbid1 to fbid5; the loop breaks at the end of the list.
                for (int lp = sTemp2; lp < sTemp2 + 10; lp++)
                {
                    if (MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count <= lp)
                        break;

                    sTemp = MonoSingleton<BM_cAppController>.Instance.lFBFriendList[lp];

                    // The key number is the offset within the batch plus one, so an lp - sTemp2 of
                    // 0 reads fbid1.
                    switch (lp - sTemp2)
                    {
                        case 0:
                            lValue = long.Parse(json["fbid1"].Value);
                            break;
                        case 1:
                            lValue = long.Parse(json["fbid2"].Value);
                            break;
                        case 2:
                            lValue = long.Parse(json["fbid3"].Value);
                            break;
                        case 3:
                            lValue = long.Parse(json["fbid4"].Value);
                            break;
                        case 4:
                            lValue = long.Parse(json["fbid5"].Value);
                            break;
                        case 5:
                            lValue = long.Parse(json["fbid6"].Value);
                            break;
                        case 6:
                            lValue = long.Parse(json["fbid7"].Value);
                            break;
                        case 7:
                            lValue = long.Parse(json["fbid8"].Value);
                            break;
                        case 8:
                            lValue = long.Parse(json["fbid9"].Value);
                            break;
                        case 9:
                            lValue = long.Parse(json["fbid10"].Value);
                            break;
                    }

                    sTemp.lFbAccountIndex = lValue;
                    MonoSingleton<BM_cAppController>.Instance.lFBFriendList[lp] = sTemp;

                    switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
                    {
                        case "0_World_Map":
                        case "0_Lobby":
                            // This refresh passes mode 3, and it runs only on the world map or
                            // lobby while cFriendUI is active.
                            if (MonoSingleton<BM_cUIController>.Instance.cFriendUI.isActiveAndEnabled)
                                MonoSingleton<BM_cUIController>.Instance.cFriendUI.UpdateFriendFace(MonoSingleton<BM_cAppController>.Instance.lFBFriendList[lp], 3);
                            break;
                        default:
                            break;
                    }
                }

                // After the loop the list is saved under cmn9, and the cursor is set to the start
                // plus ten even if the list ended early; in the example above, m_iNetMaxAccountIdx
                // becomes 30.
                MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn9");
                MonoSingleton<BM_cAppController>.Instance.m_iNetMaxAccountIdx = sTemp2 + 10;
                MonoSingleton<BM_cAppController>.Instance.BM_NetGetFriendAccountidx();
                break;

            case "-11":
            default:
                // Any other result hides the system popup and neither saves nor calls
                // BM_NetGetFriendAccountidx.
                MonoSingleton<BM_cAppController>.Instance.SetSysPopup(false);
                break;
        }
    }

    /// <summary>
    /// Handles stage scores for a batch of ten friends. score0 is the player's own score, and
    /// score1 to score10 belong to the accounts from m_alistNetIdx[m_iStageFriendsTempCnt] onward.
    /// The cursor moves by ten after "1" and after any unlisted result, but "-1" leaves it
    /// unchanged.
    /// </summary>
    private void NetRes_AccountNewFBGetStage(JSONNode json)
    {
        switch (json["result"].Value)
        {
            case "1":
                BM_sFriend sTemp;

                // The own score goes to stage iSearchIDNetKindIndex minus one, so
                // iSearchIDNetKindIndex must be at least 1 here.
                int sTemp2 = int.Parse(json["score0"].Value);

                // A server score replaces the local one only when it is higher: a local 1200 with
                // score0 3000 becomes 3000, and with score0 800 it stays 1200.
                if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex - 1].iGetScore < sTemp2)
                    MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex - 1].iGetScore = int.Parse(json["score0"].Value);

                int iScore = 0;
                for (int lp = 0; lp < 10; lp++)
                {
                    switch (lp)
                    {
                        case 0:
                            iScore = int.Parse(json["score1"].Value);
                            break;
                        case 1:
                            iScore = int.Parse(json["score2"].Value);
                            break;
                        case 2:
                            iScore = int.Parse(json["score3"].Value);
                            break;
                        case 3:
                            iScore = int.Parse(json["score4"].Value);
                            break;
                        case 4:
                            iScore = int.Parse(json["score5"].Value);
                            break;
                        case 5:
                            iScore = int.Parse(json["score6"].Value);
                            break;
                        case 6:
                            iScore = int.Parse(json["score7"].Value);
                            break;
                        case 7:
                            iScore = int.Parse(json["score8"].Value);
                            break;
                        case 8:
                            iScore = int.Parse(json["score9"].Value);
                            break;
                        case 9:
                            iScore = int.Parse(json["score10"].Value);
                            break;
                    }

                    // Zero scores are stored too, unlike in NetRes_AccountNewFBSearchStage, which
                    // skips zero stages.
                    for (int lpCnt = 0; lpCnt < MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count; lpCnt++)
                    {
                        if (MonoSingleton<BM_cAppController>.Instance.lFBFriendList[lpCnt].bMyAccount) //나는 패스
                            continue;

                        // Example: with the cursor at 10, lp 3 reads score4 for m_alistNetIdx[13].
                        // Once the cursor plus lp passes the end of m_alistNetIdx, no friend
                        // receives that score.
                        if (MonoSingleton<BM_cAppController>.Instance.m_iStageFriendsTempCnt + lp >= MonoSingleton<BM_cAppController>.Instance.m_alistNetIdx.Count)
                            continue;

                        // Same ID match as the stage handler: the own entry is skipped, the other
                        // strPlayerId values are parsed with long.Parse, and the first match wins.
                        if (MonoSingleton<BM_cAppController>.Instance.m_alistNetIdx[MonoSingleton<BM_cAppController>.Instance.m_iStageFriendsTempCnt + lp] == long.Parse(MonoSingleton<BM_cAppController>.Instance.lFBFriendList[lpCnt].strPlayerId))
                        {
                            sTemp = MonoSingleton<BM_cAppController>.Instance.lFBFriendList[lpCnt];
                            sTemp.iCurStageScore = iScore;
                            MonoSingleton<BM_cAppController>.Instance.lFBFriendList[lpCnt] = sTemp;
                            break;
                        }
                    }
                }

                // Advanced by a fixed ten even when fewer entries remained in m_alistNetIdx.
                MonoSingleton<BM_cAppController>.Instance.m_iStageFriendsTempCnt += 10;
                break;

            case "-1":
                break;

            default:
                // Any result other than "1" and "-1" still advances the cursor, so this batch's
                // scores are dropped.
                MonoSingleton<BM_cAppController>.Instance.m_iStageFriendsTempCnt += 10;
                break;
        }
    }

    /// <summary>
    /// Handles the main login response. On "1" it copies the account, currency, PvP, deck, stage,
    /// reward and draw data into BM_cAppController and saves groups along the way, then requests
    /// FBLOGIN or the character bag. On "-1" or "-4" it sends a member or guest join and reloads
    /// local data. On "-88" it keeps the new session and requests a user info update.
    /// </summary>
    private void NetRes_AccountNewLogin(JSONNode json)
    {
        switch (json["result"].Value)
        {
            case "1": //로그인 성공
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.strSessionID = json["sessionid"].Value;
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.lAccountIndex = int.Parse(json["accountindex"].Value);
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.strUserEmail = json["email"].Value;
                bFinishGetUserInfo = true;

                MonoSingleton<BM_cAppController>.Instance.sUserInfo.strUserName = json["charname"].Value; //캐릭명
                
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iUserGrade = int.Parse(json["level"].Value); //사용자 계급
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.iExp = int.Parse(json["exp"].Value);
                
                MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(int.Parse(json["jewel"].Value));
                MonoSingleton<BM_cAppController>.Instance.BM_SetUserSpring(int.Parse(json["spring"].Value));
                
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt = int.Parse(json["charlock"].Value); //생성 가능한 슬롯
                // Clamped from above only: a charlock of 4 is stored as 2, while 0 or a negative
                // value is kept.
                if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt > 2)
                    MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt = 2;

                MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPWinCount = int.Parse(json["pvpwin"].Value); //승리수
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPLoseCount = int.Parse(json["pvplost"].Value); //패배수
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPTotalRP = int.Parse(json["accrank"].Value); // 대전 포인트
                MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn1_2");

                MonoSingleton<BM_cAppController>.Instance.sUserInfo.iChar0Star = int.Parse(json["grade"].Value); // 주인공 캐릭터 레어 등급

                // Clamped to the range 1 to 5: a grade of 0 becomes 1 and a grade of 7 becomes 5.
                if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iChar0Star < 1)
                {
                    MonoSingleton<BM_cAppController>.Instance.sUserInfo.iChar0Star = 1;
                }
                else if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iChar0Star > 5)
                {
                    MonoSingleton<BM_cAppController>.Instance.sUserInfo.iChar0Star = 5;
                }

                MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBoosterItem = int.Parse(json["booster"].Value);

                MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn00");

                // StrbString receives charname, " [", accountindex and "]" in that order to build
                // the logged user ID.
                MonoSingleton<BM_cSceneController>.Instance.BM_FlurryLogUserID(MonoSingleton<BM_cAppController>.Instance.StrbString(json["charname"].Value, " [", json["accountindex"].Value, "]"));

                MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharPvpBagIndex[0] = long.Parse(json["deck1"].Value);
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharPvpBagIndex[1] = long.Parse(json["deck2"].Value);
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharPvpBagIndex[2] = long.Parse(json["deck3"].Value);

                // cmn6 is loaded before the stage star loop below reads local stage progress.
                MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn6");

                MonoSingleton<BM_cAppController>.Instance.sUserInfo.iTotalStageStar = 0;

                int sTemp2 = 0;
                int sTemp3 = 0;

                string strTemp = string.Empty;

                // StrbString yields one string whose characters are read one per stage, with each
                // character's position used as the stage index, so ArrsStageProgress needs at
                // least as many entries as the string has characters.
                strTemp = MonoSingleton<BM_cAppController>.Instance.StrbString(json["stage1"].Value, json["stage2"].Value,
                    json["stage3"].Value, json["stage4"].Value);

                for (int lp2 = 0; lp2 < strTemp.Length; lp2++)
                {
                    // int.Parse of a single character throws unless it is a digit, so each stage
                    // is worth 0 to 9 stars.
                    sTemp2 = int.Parse(strTemp[lp2].ToString());

                    // Example: "3021" gives stage 0 three stars, skips stage 1, and gives stages 2
                    // and 3 two stars and one star; iTotalStageStar becomes 6 and
                    // iProgressStageNum 3, the last stage with stars. If no character is above 0,
                    // iProgressStageNum keeps its previous value.
                    if (sTemp2 > 0)
                    {
                        // A stage that already has local stars keeps them and its score. The
                        // server count is copied only into a stage with no stars, whose score then
                        // starts at 0, but the total below always adds the server value.
                        if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[lp2].iGetStar == 0)
                        {
                            MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[lp2].iGetStar = sTemp2;
                            MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[lp2].iGetScore = 0;
                        }

                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.iTotalStageStar += sTemp2;
                        MonoSingleton<BM_cAppController>.Instance.iProgressStageNum = lp2;
                    }
                }

                // The selected stage is moved to the progress stage before cmn3 is saved.
                MonoSingleton<BM_cAppController>.Instance.iSelStageNum = MonoSingleton<BM_cAppController>.Instance.iProgressStageNum;
                MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn3");

                MonoSingleton<BM_cAppController>.Instance.m_bNetCheckPvpEndTime = true;
                MonoSingleton<BM_cAppController>.Instance.lPvpWeeklyExpiretime = long.Parse(json["pvpendtime"].Value);

                //달성 보상
                sTemp2 = 0;
                // sTemp2 is reused as a running index: these eighteen lines fill
                // m_abCollectRewardCheck[0] to [17] from Reward0 to Reward17, with only 1 counting
                // as true, so the array needs at least 18 entries.
                MonoSingleton<BM_cAppController>.Instance.m_abCollectRewardCheck[sTemp2++] = int.Parse(json["Reward0"].Value) == 1 ? true : false;
                MonoSingleton<BM_cAppController>.Instance.m_abCollectRewardCheck[sTemp2++] = int.Parse(json["Reward1"].Value) == 1 ? true : false;
                MonoSingleton<BM_cAppController>.Instance.m_abCollectRewardCheck[sTemp2++] = int.Parse(json["Reward2"].Value) == 1 ? true : false;
                MonoSingleton<BM_cAppController>.Instance.m_abCollectRewardCheck[sTemp2++] = int.Parse(json["Reward3"].Value) == 1 ? true : false;
                MonoSingleton<BM_cAppController>.Instance.m_abCollectRewardCheck[sTemp2++] = int.Parse(json["Reward4"].Value) == 1 ? true : false;
                MonoSingleton<BM_cAppController>.Instance.m_abCollectRewardCheck[sTemp2++] = int.Parse(json["Reward5"].Value) == 1 ? true : false;
                MonoSingleton<BM_cAppController>.Instance.m_abCollectRewardCheck[sTemp2++] = int.Parse(json["Reward6"].Value) == 1 ? true : false;
                MonoSingleton<BM_cAppController>.Instance.m_abCollectRewardCheck[sTemp2++] = int.Parse(json["Reward7"].Value) == 1 ? true : false;
                MonoSingleton<BM_cAppController>.Instance.m_abCollectRewardCheck[sTemp2++] = int.Parse(json["Reward8"].Value) == 1 ? true : false;
                MonoSingleton<BM_cAppController>.Instance.m_abCollectRewardCheck[sTemp2++] = int.Parse(json["Reward9"].Value) == 1 ? true : false;
                MonoSingleton<BM_cAppController>.Instance.m_abCollectRewardCheck[sTemp2++] = int.Parse(json["Reward10"].Value) == 1 ? true : false;
                MonoSingleton<BM_cAppController>.Instance.m_abCollectRewardCheck[sTemp2++] = int.Parse(json["Reward11"].Value) == 1 ? true : false;
                MonoSingleton<BM_cAppController>.Instance.m_abCollectRewardCheck[sTemp2++] = int.Parse(json["Reward12"].Value) == 1 ? true : false;
                MonoSingleton<BM_cAppController>.Instance.m_abCollectRewardCheck[sTemp2++] = int.Parse(json["Reward13"].Value) == 1 ? true : false;
                MonoSingleton<BM_cAppController>.Instance.m_abCollectRewardCheck[sTemp2++] = int.Parse(json["Reward14"].Value) == 1 ? true : false;
                MonoSingleton<BM_cAppController>.Instance.m_abCollectRewardCheck[sTemp2++] = int.Parse(json["Reward15"].Value) == 1 ? true : false;
                MonoSingleton<BM_cAppController>.Instance.m_abCollectRewardCheck[sTemp2++] = int.Parse(json["Reward16"].Value) == 1 ? true : false;
                MonoSingleton<BM_cAppController>.Instance.m_abCollectRewardCheck[sTemp2++] = int.Parse(json["Reward17"].Value) == 1 ? true : false;

                // The take counter restarts at 0 on each successful login.
                MonoSingleton<BM_cAppController>.Instance.m_iCollectRewardTakeCnt = 0;

                sTemp3 = 0;
                // sTemp3 is incremented only on the count lines, so itemindexN and itemcountN land
                // in the same slot, asAdvDataInfo[N-1], across six slots.
                MonoSingleton<BM_cAppController>.Instance.asAdvDataInfo[sTemp3].iAdvItemIndex = int.Parse(json["itemindex1"].Value);
                MonoSingleton<BM_cAppController>.Instance.asAdvDataInfo[sTemp3++].iAdvItemCount = int.Parse(json["itemcount1"].Value);

                MonoSingleton<BM_cAppController>.Instance.asAdvDataInfo[sTemp3].iAdvItemIndex = int.Parse(json["itemindex2"].Value);
                MonoSingleton<BM_cAppController>.Instance.asAdvDataInfo[sTemp3++].iAdvItemCount = int.Parse(json["itemcount2"].Value);

                MonoSingleton<BM_cAppController>.Instance.asAdvDataInfo[sTemp3].iAdvItemIndex = int.Parse(json["itemindex3"].Value);
                MonoSingleton<BM_cAppController>.Instance.asAdvDataInfo[sTemp3++].iAdvItemCount = int.Parse(json["itemcount3"].Value);

                MonoSingleton<BM_cAppController>.Instance.asAdvDataInfo[sTemp3].iAdvItemIndex = int.Parse(json["itemindex4"].Value);
                MonoSingleton<BM_cAppController>.Instance.asAdvDataInfo[sTemp3++].iAdvItemCount = int.Parse(json["itemcount4"].Value);

                MonoSingleton<BM_cAppController>.Instance.asAdvDataInfo[sTemp3].iAdvItemIndex = int.Parse(json["itemindex5"].Value);
                MonoSingleton<BM_cAppController>.Instance.asAdvDataInfo[sTemp3++].iAdvItemCount = int.Parse(json["itemcount5"].Value);

                MonoSingleton<BM_cAppController>.Instance.asAdvDataInfo[sTemp3].iAdvItemIndex = int.Parse(json["itemindex6"].Value);
                MonoSingleton<BM_cAppController>.Instance.asAdvDataInfo[sTemp3++].iAdvItemCount = int.Parse(json["itemcount6"].Value);
                
                // The roulette popup is created from the prefab only when cRoulet is null, so a
                // later login reuses the existing one. It is parented to the BM_cAppController
                // object and left inactive.
                if (MonoSingleton<BM_cAppController>.Instance.cRoulet == null)
                {
                    MonoSingleton<BM_cAppController>.Instance.cRoulet = ((GameObject)Instantiate(Resources.Load("Prefab/Popup_Roulette"))).GetComponent<BM_cUIRoulet>();
                    MonoSingleton<BM_cAppController>.Instance.cRoulet.transform.parent = MonoSingleton<BM_cAppController>.Instance.transform;
                    // Setting transform.parent keeps the world position and scale, so the local
                    // values are reset afterwards to place the popup at the parent's origin at
                    // unit scale.
                    MonoSingleton<BM_cAppController>.Instance.cRoulet.transform.localPosition = Vector3.zero;
                    MonoSingleton<BM_cAppController>.Instance.cRoulet.transform.localScale = Vector3.one;
                    MonoSingleton<BM_cAppController>.Instance.cRoulet.gameObject.SetActive(false);
                }

                //시간제한 뽑기 카운트 셋팅
                MonoSingleton<BM_cAppController>.Instance.BM_SetAdvCount(1, int.Parse(json["count1"].Value));
                // BM_SetAdvCount fills slots 1 to 5 from count1 to count5, numbered from 1, unlike
                // the zero-based asAdvDataInfo above.
                MonoSingleton<BM_cAppController>.Instance.BM_SetAdvCount(2, int.Parse(json["count2"].Value));
                MonoSingleton<BM_cAppController>.Instance.BM_SetAdvCount(3, int.Parse(json["count3"].Value));
                MonoSingleton<BM_cAppController>.Instance.BM_SetAdvCount(4, int.Parse(json["count4"].Value));
                MonoSingleton<BM_cAppController>.Instance.BM_SetAdvCount(5, int.Parse(json["count5"].Value));

                // m_bNetCheckServerTime is raised together with m_lServerTime, in the same way
                // m_bNetCheckPvpEndTime is raised with the PvP end time above.
                MonoSingleton<BM_cAppController>.Instance.m_bNetCheckServerTime = true;
                MonoSingleton<BM_cAppController>.Instance.m_lServerTime = long.Parse(json["servertime"].Value);

                // iLoginType 0 goes straight to the character bag request; any other value goes
                // through FBLOGIN, whose "1" result then requests the character bag, so both paths
                // end at the same request.
                if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iLoginType == 0)
                    StartNetwork(BM_cNetwork._eNET_ProtocolType.eSHOP_CHARACTERBAG_REQ);
                else
                    StartNetwork(BM_cNetwork._eNET_ProtocolType.eACCOUNT_FBLOGIN_REQ);
                break;

            case "-4":
            case "-1":
                long sTemp = 0;
                // A strFaceBookID that parses as a long leads to member join, and a non-numeric
                // one leads to guest join, so "12345" goes to member join and "g12" to guest join.
                // Both join handlers request NEWLOGIN again on "1" or "-3".
                if (long.TryParse(MonoSingleton<BM_cAppController>.Instance.sUserInfo.strFaceBookID, out sTemp))
                    StartNetwork(BM_cNetwork._eNET_ProtocolType.eACCOUNT_MEMBERJOIN_REQ);
                else
                    StartNetwork(BM_cNetwork._eNET_ProtocolType.eACCOUNT_GUESTMEMBERJOIN_REQ);

                // Six locally saved groups are loaded in this order, right after the join request
                // is started.
                MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn3");
                MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn4");
                MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn1");
                MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn1_2");
                MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn6");
                MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn7");
                break;

            case "-88":
                // A "-88" result still carries a session ID, which is stored before the user info
                // update request is sent.
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.strSessionID = json["sessionid"].Value;
                StartNetwork(BM_cNetwork._eNET_ProtocolType.eUINFO_SETUSERINFO_REQ);
                break;

            case "-2":    // 제재유저
                MonoSingleton<BM_cAppController>.Instance.OpenMsgBox("Notice", "you are banned!", BM_eMsgboxType.eMSG_OK);
                break;

            // "-5", "-11" and any unlisted result end the chain here, with no request and no
            // message.
            case "-5":
            case "-11":
            default:
                break;
        }
    }
}

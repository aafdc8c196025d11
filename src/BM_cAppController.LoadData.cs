/*
 * Part of the app-wide controller that turns comma-separated save files into in-memory user,
 * friend, stage, item, heart and settings state, writes them back when the app loses focus or
 * quits, and spreads start-up loading over frames. BM_cLoadData is the single reader: it makes
 * sure the file exists and is not empty, splits it on commas and parses the fields by position
 * according to the file name passed in. BM_coAppController_LoadData calls it during the intro pass
 * (iKind 0) in a fixed order, one step per frame, alongside audio setup and popup creation. Any
 * other iKind runs a second pass that loads effects, sprites, game tables and sound clips while
 * advancing the logo loading bar. The focus and quit handlers share m_bSaveLocalData to decide
 * whether BM_SaveAllFile runs, and Flurry session calls bracket each focus change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

/**
*  @brief: 스타트 앱 이후로부터 종료까지 유지되는 앱 컨트롤러입니다.
*/
public partial class BM_cAppController : MonoSingleton<BM_cAppController>
{
    /**
    * @brief : 파일읽기
    */
    public bool BM_cLoadData(string filename)
    {

        // Returns false only when FB_FRIEND_MAX_STAGE is missing on disk; every other path returns
        // true after parsing, including a file name no case below matches. Bad content is not
        // caught here: int.Parse, long.Parse and DateTime.Parse throw on text they cannot read,
        // and cases that index fixed positions throw IndexOutOfRangeException when the file has
        // too few fields.
        string strBuffer = string.Empty;

        // A missing file is first written through BM_cSaveData(filename, true), so the load below
        // always has a file to read; the friend max-stage file is the one exception and reports
        // false instead of being created.
        if (!BM_cFileManager.BM_ExistFile(filename))
        {
            switch (filename)
            {
                case FB_FRIEND_MAX_STAGE:
                    return false;
            }
            BM_cSaveData(filename, true);
        }

        bool bIsCrypto = true;
        // Every file handled by this method is read with the crypto flag set to true.
        BM_cFileManager.BM_LoadFile(out strBuffer, filename, bIsCrypto);



        // An existing but empty file is rewritten through BM_cSaveData(filename, true) and read
        // again, so parsing never starts from an empty buffer produced by an empty file.
        if (string.IsNullOrEmpty(strBuffer))
        {
            BM_cSaveData(filename, true);
            BM_cFileManager.BM_LoadFile(out strBuffer, filename, bIsCrypto);
        }
        string[] stringBuffer = strBuffer.Split(','); // 해당 파일 리드한걸 세퍼레이트함.
        string strValue = string.Empty; // 문자열 분활한 파일을 하나씩 읽어와서 여기 담음.
        int index = 0; // 파일 읽을 순서 담당.
        bool bValue = false; // 스트링 비교해서 변환할거
        // Scratch copies of friend entries; list items are read out, changed and written back by
        // index (lFBFriendList[j] = friendBuffer) rather than edited in place.
        BM_sFriend friendBuffer;
        BM_sFriend friendBuffer_temp;

        // Each case parses fields by position, so the field order here has to stay matched with
        // the order in which the same file is written.
        switch (filename)
        {
            // Guest account record of six fixed fields: session ID, Facebook ID, account index,
            // user name, login type and the Facebook change value; fields 2, 4 and 5 must be
            // integers.
            case DAT_GUEST:

                sUserInfo.strSessionID = stringBuffer[0];
                sUserInfo.strFaceBookID = stringBuffer[1];
                sUserInfo.lAccountIndex = int.Parse(stringBuffer[2]);
                sUserInfo.strUserName = stringBuffer[3];
                sUserInfo.iLoginType = int.Parse(stringBuffer[4]);
                sUserInfo.iFbChangeLogin = int.Parse(stringBuffer[5]);
                break;

            case FB_TOKEN:

                // The literal "NONE" in the first field is stored as a null token; any other text
                // is kept as the token itself.
                strValue = stringBuffer[0];
                if (strValue.Equals("NONE")) strValue = null;
                sUserInfo.strFaceBookAccessToken = strValue;
                break;

            case FB_FRIEND_LIST:
                // A first field of "NONE" leaves lFBFriendList untouched; otherwise the list is
                // cleared and rebuilt from the file.
                strValue = stringBuffer[0];
                if (strValue.Equals("NONE"))
                {
                    break;
                }
                lFBFriendList.Clear();

                friendBuffer = new BM_sFriend();

                // Five fields per friend: own-account flag (only 1 is true), player ID, name,
                // texture URL and account index. A friend is added only when its fifth field is
                // reached, so 12 fields add two friends and the last two fields are dropped. The
                // same friendBuffer variable is reused for every record.
                for (int i = 0; i < stringBuffer.Length; i++)
                {
                    switch (i % 5)
                    {
                        case 0:
                            bValue = int.Parse(stringBuffer[i]) == 1 ? true : false;
                            friendBuffer.bMyAccount = bValue;
                            break;
                        case 1:
                            friendBuffer.strPlayerId = stringBuffer[i];
                            break;
                        case 2:
                            friendBuffer.strFriendName = stringBuffer[i];
                            break;
                        case 3:
                            friendBuffer.strFbTextureUrl = stringBuffer[i];
                            break;
                        case 4:
                            friendBuffer.lFbAccountIndex = int.Parse(stringBuffer[i]);
                            lFBFriendList.Add(friendBuffer);
                            break;
                    }
                }
                // Every entry that is not the player's own account gets texUserBaseFace as its
                // image; own-account entries are skipped.
                for (int i = 0; i < lFBFriendList.Count; i++)
                {
                    if (lFBFriendList[i].bMyAccount) continue;

                    friendBuffer_temp = lFBFriendList[i];
                    friendBuffer_temp.texFbUserImg = texUserBaseFace;
                    lFBFriendList[i] = friendBuffer_temp;
                }

                break;

            case FB_FRIEND_HEART_LIST:

                // Layout is a date in field 0 followed by one (player ID, value) pair per friend,
                // so n friends give 2n+1 fields and Length / 2 equals n; 3 friends pass with 6 or
                // 7 fields, since 6/2 and 7/2 both give 3. On a mismatch the file is rewritten
                // through BM_cSaveData and re-read before parsing.
                if (lFBFriendList.Count != (stringBuffer.Length / 2))
                {
                    //  파일을 초기화 해준다.
                    BM_cSaveData(filename, true);
                    BM_cFileManager.BM_LoadFile(out strBuffer, filename, bIsCrypto);
                    stringBuffer = strBuffer.Split(',');
                }

                // Only the Day property (day of month) of the stored date is compared with
                // today's; when they differ the file is rewritten and re-read. This check runs
                // after the count check, so a file rewritten there is checked again here.
                DateTime dtHeart = System.DateTime.Parse(stringBuffer[0]);
				if (dtHeart.Day != System.DateTime.Now.Day)
                {
                    BM_cSaveData(filename, true);
                    BM_cFileManager.BM_LoadFile(out strBuffer, filename, bIsCrypto);
                    stringBuffer = strBuffer.Split(',');
                }

                // Starts at 1 to skip the date: odd positions hold a player ID, kept in strValue,
                // and the next even position holds its value. With "date,A,1,B,0" friend A gets
                // iFbSendAskHeart 1 and B gets 0; an ID not found in lFBFriendList is ignored.
                for (int i = 1; i < stringBuffer.Length; i++)
                {
                    switch (i % 2)
                    {
                        case 1:
                            strValue = stringBuffer[i];
                            break;

                        case 0:
                            for (int j = 0; j < lFBFriendList.Count; j++)
                            {
                                if (strValue.Equals(lFBFriendList[j].strPlayerId))
                                {
                                    friendBuffer = lFBFriendList[j];
                                    friendBuffer.iFbSendAskHeart = int.Parse(stringBuffer[i]);
                                    lFBFriendList[j] = friendBuffer;
                                    break;
                                }
                            }
                            break;
                    }
                }

                break;

            case FB_FRIEND_REWARD_INVITE:
                // The list is cleared, field 0 is skipped and every remaining field is added to
                // m_lstrInviteFriends as plain text.
                m_lstrInviteFriends.Clear();

                for (int i = 1; i < stringBuffer.Length; i++)
                {
                    m_lstrInviteFriends.Add(stringBuffer[i]);
                }
                break;

            case FB_FRIEND_MAX_STAGE:

                // Same "NONE" check as the friend list. Otherwise pairs start at field 0 with no
                // date header: even positions hold a player ID and odd positions the max stage
                // stored on the matching friend, so "A,12,B,30" sets 12 on A and 30 on B.
                strValue = stringBuffer[0];
                if (strValue.Equals("NONE"))
                {
                    break;
                }

                for (int i = 0; i < stringBuffer.Length; i++)
                {
                    switch (i % 2)
                    {
                        case 0:
                            strValue = stringBuffer[i];
                            break;

                        case 1:
                            for (int j = 0; j < lFBFriendList.Count; j++)
                            {
                                if (strValue.Equals(lFBFriendList[j].strPlayerId))
                                {
                                    friendBuffer = lFBFriendList[j];
                                    int iInt = int.Parse(stringBuffer[i]);
                                    friendBuffer.iFBMaxStageNum = iInt;
                                    lFBFriendList[j] = friendBuffer;
                                    break;
                                }
                            }
                            break;
                    }
                }

                break;

            case DAT_STAGEINFO:

                AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "load DAT_STAGEINFO");

                // The total is reset before summing, so loading the file again does not add onto
                // the previous total.
                sUserInfo.iTotalStageStar = 0;
                // Two fields per stage, score then stars, written to ArrsStageProgress[index];
                // index advances only after the star field, so an odd trailing score is stored
                // into the next slot without a star. The array needs (Length + 1) / 2 slots.
                for (int i = 0; i < stringBuffer.Length; i++)
                {
                    switch (i % 2)
                    {
                        case 0:
                            sUserInfo.ArrsStageProgress[index].iGetScore = int.Parse(stringBuffer[i]);
                            break;
                        case 1:
                            sUserInfo.ArrsStageProgress[index].iGetStar = int.Parse(stringBuffer[i]);
                            sUserInfo.iTotalStageStar += sUserInfo.ArrsStageProgress[index].iGetStar; // 누적 별 체크

                            // Both stage numbers end at the highest stage index with at least one
                            // star: stars 3, 2, 0 leave them at 1. When no stage has a star they
                            // keep their previous values.
                            if (sUserInfo.ArrsStageProgress[index].iGetStar > 0)
                            {
                                iSelStageNum = index;
                                iProgressStageNum = index;
                            }
                            index++;

                            break;
                    }
                }

                break;

            case DAT_NET_STAGEINFO:

                // Same score/star pair layout as DAT_STAGEINFO, filling ArrsNetStageProgress
                // without a star total or stage selection.
                for (int i = 0; i < stringBuffer.Length; i++)
                {
                    switch (i % 2)
                    {
                        case 0:
                            sUserInfo.ArrsNetStageProgress[index].iGetScore = int.Parse(stringBuffer[i]);
                            break;
                        case 1:
                            sUserInfo.ArrsNetStageProgress[index].iGetStar = int.Parse(stringBuffer[i]);
                            index++;
                            break;
                    }
                }

                break;

            case DAT_USERINFO:

                // Fields are matched by absolute position, so a shorter file leaves the later
                // fields at their previous values and fields past position 9 are ignored.
                for (int i = 0; i < stringBuffer.Length; i++)
                {
                    switch (i)
                    {
                        case 0:
                            sUserInfo.iGem = int.Parse(stringBuffer[i]);
                            break;
                        case 1:
                            sUserInfo.iSpring = int.Parse(stringBuffer[i]);
                            break;
                        case 2:
                            sUserInfo.iOpenCharSlotCnt = int.Parse(stringBuffer[i]);
                            break;
                        case 3:
                            sUserInfo.iReviewLink = int.Parse(stringBuffer[i]);
                            break;
                        case 4:
                            sUserInfo.iChar0Star = int.Parse(stringBuffer[i]);
                            // The star value is clamped to 1..5: 0 or a negative number becomes 1
                            // and 7 becomes 5.
                            if (sUserInfo.iChar0Star < 1)
                                sUserInfo.iChar0Star = 1;
                            else if (sUserInfo.iChar0Star > 5)
                                sUserInfo.iChar0Star = 5;
                            break;
                        case 5:
                            sUserInfo.iAdvCount1 = int.Parse(stringBuffer[i]);
                            break;
                        case 6:
                            sUserInfo.iAdvCount2 = int.Parse(stringBuffer[i]);
                            break;
                        case 7:
                            sUserInfo.iAdvCount3 = int.Parse(stringBuffer[i]);
                            break;
                        case 8:
                            sUserInfo.iAdvCount4 = int.Parse(stringBuffer[i]);
                            break;
                        case 9:
                            sUserInfo.iAdvCount5 = int.Parse(stringBuffer[i]);
                            break;
                    }
                }

                break;

            case DAT_USERINFO2:

                // Only field 0 is read, as the PVP total RP; any further fields are ignored.
                for (int i = 0; i < stringBuffer.Length; i++)
                {
                    switch (i)
                    {
                        case 0:
                            sUserInfo.sMyPvpData.iPVPTotalRP = int.Parse(stringBuffer[i]);
                            break;

                    }
                }

                break;

            case DAT_USERITEM:

                // Only positions 0, 1, 2 and 8 are parsed; the others are skipped without parsing,
                // so their text need not be numeric.
                for (int i = 0; i < stringBuffer.Length; i++)
                {
                    switch (i)
                    {
                        case 0:
                            sUserInfo.iSingleItem = int.Parse(stringBuffer[i]);
                            break;
                        case 1:
                            sUserInfo.iCrossItem = int.Parse(stringBuffer[i]);
                            break;
                        case 2:
                            sUserInfo.iTimeItem = int.Parse(stringBuffer[i]);
                            break;

                        case 3:
                            break;
                        case 4:
                            break;
                        case 5:
                            break;
                        case 6:
                            break;
                        case 7:
                            break;
                        case 8:
                            sUserInfo.iTakeMessageCnt = int.Parse(stringBuffer[i]);
                            break;
                        case 9:
                            break;
                    }
                }

                break;

            case DAT_USERITEM_HEART:

                // Seven positional fields: red count, red bonus, dtScheduledOneLifeRed, blue
                // count, dtScheduledOneLifeBlue, time-limit flag (only 1 is true) and blue bonus;
                // positions 2 and 4 must be DateTime text.
                for (int i = 0; i < stringBuffer.Length; i++)
                {
                    switch (i)
                    {
                        case 0:
                            sUserInfo.iRedHeart = int.Parse(stringBuffer[i]);
                            break;
                        case 1:
                            sUserInfo.iRedBonusHeart = int.Parse(stringBuffer[i]);
                            break;
                        case 2:
                            dtScheduledOneLifeRed = System.DateTime.Parse(stringBuffer[i]);
                            break;
                        case 3:
                            sUserInfo.iBlueHeart = int.Parse(stringBuffer[i]);
                            break;
                        case 4:
                            dtScheduledOneLifeBlue = System.DateTime.Parse(stringBuffer[i]);
                            break;
                        case 5:
                            bValue = int.Parse(stringBuffer[i]) == 1 ? true : false;
                            sUserInfo.bTimeLimitHeart = bValue;
                            break;
                        case 6:
                            sUserInfo.iBlueBonusHeart = int.Parse(stringBuffer[i]);
                            break;
                    }
                }
                // Called only after every heart field has been read, so BM_AutoHeartAdd works from
                // the counts and times just loaded from this file.
                BM_AutoHeartAdd();
                break;

            case DAT_SETTINGPREFERENCE:

                for (int i = 0; i < stringBuffer.Length; i++)
                {
                    // Every field is parsed as an integer before the switch, including positions
                    // the switch ignores, so each field must be numeric; a flag is true only when
                    // its value equals 1.
                    bValue = int.Parse(stringBuffer[i]) == 1 ? true : false;

                    switch (i)
                    {
                        case 0:
                            sUserInfo.sConfig.bIsPlaySound = bValue;
                            break;
                        case 1:
                            sUserInfo.sConfig.bIsPlayMusic = bValue;
                            break;
                        case 2:
                            sUserInfo.sConfig.bIsRecievePush = bValue;
                            break;
                        case 3:
                            sUserInfo.sConfig.bIsRecievePlatformMsg = bValue;
                            break;
                        case 4:
                            sUserInfo.sConfig.bInitPlay = bValue;
                            break;
                        case 5:
                            // Field 5 is the one non-boolean setting: its integer is kept as
                            // iLanguage and also cast to BM_eLocalizeType for eLanguage.
                            sUserInfo.sConfig.iLanguage = int.Parse(stringBuffer[i]);
                            eLanguage = (BM_eLocalizeType)sUserInfo.sConfig.iLanguage;
                            break;
                        case 6:
                            sUserInfo.sConfig.bFirstFbLogin = bValue;
                            break;
                        case 7:
                            sUserInfo.sConfig.bAgreeTermCond = bValue;
                            break;
                        case 8:
                            sUserInfo.sConfig.bAgreePersonalInfo = bValue;
                            break;
                        default:
                            break;
                    }
                }
                break;

            case DAT_SETTINGPREFERENCE2:
                // Field 0 holds a date and is skipped by this loop; fields 1 to 20 fill iCfEtc1 to
                // iCfEtc20, so field k sets iCfEtck.
                for (int i = 1; i < stringBuffer.Length; i++)
                {
                    switch (i)
                    {
                        case 1:
                            sUserInfo.sConfigEtc.iCfEtc1 = int.Parse(stringBuffer[i]);
                            break;
                        case 2:
                            sUserInfo.sConfigEtc.iCfEtc2 = int.Parse(stringBuffer[i]);
                            break;
                        case 3:
                            sUserInfo.sConfigEtc.iCfEtc3 = int.Parse(stringBuffer[i]);
                            break;
                        case 4:
                            sUserInfo.sConfigEtc.iCfEtc4 = int.Parse(stringBuffer[i]);
                            break;
                        case 5:
                            sUserInfo.sConfigEtc.iCfEtc5 = int.Parse(stringBuffer[i]);
                            break;
                        case 6:
                            sUserInfo.sConfigEtc.iCfEtc6 = int.Parse(stringBuffer[i]);
                            break;
                        case 7:
                            sUserInfo.sConfigEtc.iCfEtc7 = int.Parse(stringBuffer[i]);
                            break;
                        case 8:
                            sUserInfo.sConfigEtc.iCfEtc8 = int.Parse(stringBuffer[i]);
                            break;
                        case 9:
                            sUserInfo.sConfigEtc.iCfEtc9 = int.Parse(stringBuffer[i]);
                            break;
                        case 10:
                            sUserInfo.sConfigEtc.iCfEtc10 = int.Parse(stringBuffer[i]);
                            break;
                        case 11:
                            sUserInfo.sConfigEtc.iCfEtc11 = int.Parse(stringBuffer[i]);
                            break;
                        case 12:
                            sUserInfo.sConfigEtc.iCfEtc12 = int.Parse(stringBuffer[i]);
                            break;
                        case 13:
                            sUserInfo.sConfigEtc.iCfEtc13 = int.Parse(stringBuffer[i]);
                            break;
                        case 14:
                            sUserInfo.sConfigEtc.iCfEtc14 = int.Parse(stringBuffer[i]);
                            break;
                        case 15:
                            sUserInfo.sConfigEtc.iCfEtc15 = int.Parse(stringBuffer[i]);
                            break;
                        case 16:
                            sUserInfo.sConfigEtc.iCfEtc16 = int.Parse(stringBuffer[i]);
                            break;
                        case 17:
                            sUserInfo.sConfigEtc.iCfEtc17 = int.Parse(stringBuffer[i]);
                            break;
                        case 18:
                            sUserInfo.sConfigEtc.iCfEtc18 = int.Parse(stringBuffer[i]);
                            break;
                        case 19:
                            sUserInfo.sConfigEtc.iCfEtc19 = int.Parse(stringBuffer[i]);
                            break;
                        case 20:
                            sUserInfo.sConfigEtc.iCfEtc20 = int.Parse(stringBuffer[i]);
                            break;
                    }
                }
                // The date is checked only after every counter is loaded; when its day of month
                // differs from today's, the first four counters are zeroed and the file is written
                // back, while counters 5 to 20 keep their loaded values.
                DateTime dtDayData = System.DateTime.Parse(stringBuffer[0]);
                if (dtDayData.Day != System.DateTime.Now.Day)
                {
                    sUserInfo.sConfigEtc.iCfEtc1 = 0;
                    sUserInfo.sConfigEtc.iCfEtc2 = 0;
                    sUserInfo.sConfigEtc.iCfEtc3 = 0;
                    sUserInfo.sConfigEtc.iCfEtc4 = 0;
                    BM_cSaveData(filename, true);
                }
                break;

            case DAT_SETDECK:

                // One long per deck slot; a file with more fields than alCharBagIndex has slots
                // throws IndexOutOfRangeException.
                for (int i = 0; i < stringBuffer.Length; i++)
                {
                    sUserInfo.alCharBagIndex[i] = long.Parse(stringBuffer[i]);
                }

                break;

            case DAT_SETCHARACTER:
                {
                    // Five fields per character. Field 0 is not parsed; the bag index comes from a
                    // running counter instead. Then come character index, lmeruid, deck flag
                    // (above 0 is true) and deck number. Ten fields add two bag entries with
                    // lBagIndex 0 and 1, and tempBag is reused for each record.
                    BM_sCharacterBag tempBag = new BM_sCharacterBag();
                    int iTempBagIdx = 0;

                    sUserInfo.lCharBag.Clear();
                    for (int i = 0; i < stringBuffer.Length; i++)
                    {
                        switch (i % 5)
                        {
                            case 0:
                                tempBag.lBagIndex = iTempBagIdx;
                                break;

                            case 1:
                                tempBag.charIndex = int.Parse(stringBuffer[i]);
                                break;

                            case 2:
                                tempBag.lmeruid = long.Parse(stringBuffer[i]);
                                break;

                            case 3:
                                tempBag.bSetDeck = int.Parse(stringBuffer[i]) > 0 ? true : false;
                                break;

                            case 4:
                                tempBag.iDeckNum = int.Parse(stringBuffer[i]);
                                sUserInfo.lCharBag.Add(tempBag);
                                iTempBagIdx++;
                                break;
                        }

                    }
                }
                break;

            case DAT_TUTORIAL:

                // Reads exactly MAX_TUTORIAL fields whatever the file length, so a shorter file
                // throws IndexOutOfRangeException and extra fields are ignored.
                for (int i = 0; i < MAX_TUTORIAL; i++)
                {
                    sUserInfo.aiTuto[i] = int.Parse(stringBuffer[i]);
                }

                break;
        }

        return true;
    }

    /**
    * @brief: 종료되었을 때 (무조건)
    */
    void OnDestroy()
    {

        // Assets are released through RemoveAsset whenever this object is destroyed.
        RemoveAsset();
    }

    /**
    * @brief : 종료할 때 호출됨
    */
    void OnApplicationQuit()
    {

        // The Flurry session is ended before the save, and the save runs only while
        // m_bSaveLocalData is true.
        Analytics.FlurryAndroid.OnEndSession();

        if (m_bSaveLocalData) BM_SaveAllFile();
    }


    /**
    * @brief :  모든 파일 한번에 저장
    */
    private void BM_SaveAllFile()
    {
        // Writes eight files with the one-argument BM_cSaveData overload. The guest, token,
        // friend, network stage, tutorial and DAT_SETTINGPREFERENCE2 files are not written here.
        BM_cSaveData(DAT_USERINFO);        //  유저 정보
        BM_cSaveData(DAT_USERINFO2);        //  유저 정보
        BM_cSaveData(DAT_SETTINGPREFERENCE);   //  유저 세팅 정보
        BM_cSaveData(DAT_STAGEINFO);        //  스테이지 정보
        BM_cSaveData(DAT_USERITEM);        //  유저 아이템
        BM_cSaveData(DAT_USERITEM_HEART);  //  유저 하트

        BM_cSaveData(DAT_SETDECK);        //  가방
        BM_cSaveData(DAT_SETCHARACTER);    //  가방안 캐릭터 정보
    }

    /// <summary>
    /// @brief : 게스트로그인 <-> 페이스북로그인 붼환시 주어지는 캐릭터 고유번호가 달라진다.
    ///     즉, 세팅 정보도  당연히 변환환 후에는 읽을수가 없게 된다.
    ///     DAT_SETPVPCHARACTER를 로드할때 덱의 정보를 다시 셋 해주는 함수가 필요하다.
    /// </summary>
    public void BM_ResettingCharIdxFromPvpIdx()
    {
        // alCharPvpBagIndex starts out holding lmeruid values, and each of its three slots is
        // replaced by the lCharBag position of the character with that lmeruid. bDecktempCheck
        // marks slots already converted, so a slot whose new position happens to equal a later
        // character's lmeruid is not matched again. Slots [900, 700, 5] with bag lmeruid values
        // [700, 900] become [1, 0, 5]; a slot with no match keeps its old value.
        bool[] bDecktempCheck = new bool[3];

        for (int i = 0; i < sUserInfo.lCharBag.Count; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (!bDecktempCheck[j])
                {
                    // The break stops at the first matching slot, so one bag entry fills at most
                    // one slot.
                    if (sUserInfo.lCharBag[i].lmeruid == sUserInfo.alCharPvpBagIndex[j])
                    {
                        sUserInfo.alCharPvpBagIndex[j] = i;
                        bDecktempCheck[j] = true;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// @brief : 앱이 일시 정지되었을 때 호출 (홈버튼 누름 멀티 등)
    /// </summary>
    /// <param name="bPause"></param>
    void OnApplicationFocus(bool bPause)
    {
        // The branches below treat bPause as true when focus is gained, so audio is paused while
        // focus is lost and resumed when it returns.
        AudioListener.pause = !bPause;

        if (bPause) // 포커스를 얻었을 때.
        {
            // The first focus gain only sets m_bCheckApplicationFocus; each later gain starts a
            // new Flurry session, pairing with the OnEndSession call made on focus loss.
            if (!m_bCheckApplicationFocus)  // Application Focus 체크
            {
                m_bCheckApplicationFocus = true;
            }
            else
            {
                Analytics.MonoSingleton<Analytics.Flurry>.Instance.StartSession("FLURRY_API_KEY_1", "FLURRY_API_KEY_2");
            }
        }
        else // 포커스를 잃었을 때..
        {
            // Losing focus saves the same files as quitting when m_bSaveLocalData is set, then
            // ends the session.
            if (m_bSaveLocalData) BM_SaveAllFile();
            Analytics.FlurryAndroid.OnEndSession();
        }
    }

    /// <summary>
    /// @brief 0:고수,1:초보,2:지인
    /// </summary>
    public int BM_GetPvpType()
    {
        // Returns only 0 or 2: 0 when iPVPPlayerCount is 4 or more, 2 otherwise; this method never
        // returns 1.
        int iPvpType = 0;
        if (iPVPPlayerCount >= 4)
        {
            iPvpType = 0;
        }
        else
        {
            iPvpType = 2;
        }
        return iPvpType;
    }

    /**
    * @brief : LoadData 코루틴 함수
    *        캐릭터가 만들어질시점에서 캐릭터 속성 셋하는 함수 필요함.
    *
    *   |f|f|f|f|f|f|f|f|f|f| // 시작지점.
    *         Time*2
    *   |f|f|f|f|f|f|f|f|f|f|
    *              Time
    *   |f|f|f|f|f|f|f|f|f|f|
    *                   Time
    *   |f|f|f|f|f|f|f|f|f|f|
    *                        Time
    *   |f|f|f|f|f|f|f|f|f|f|  // 끝나는 지점.
    *
    *
    * @brief : 각각의 함수마다 LoadComplete 전 후 처리를 다르게 해주었음.
    */
    public IEnumerator BM_coAppController_LoadData(int iKind)
    {
        // bMainLoadComplete is set at the start, before any step runs, for both kinds.
        bMainLoadComplete = true;


        // iKind 0 is the intro pass and runs only in the "0_Intro" scene; in any other scene it
        // does nothing and goes straight to UnloadUnusedAssets.
        if (iKind == 0)
        {

            if (SceneManager.GetActiveScene().name.Equals("0_Intro"))
            {

                m_bMainLoadAllRes = false;

                // m_iStarLoadPro is a field, not a local, so the count survives between calls.
                // Steps 0 to 6 run one per frame, and step 6 has no case and only yields. Once the
                // counter passes 6, a later call skips the loop unless the counter has been set
                // back.
                while (m_iStarLoadPro <= 6)
                {
                    switch (m_iStarLoadPro)
                    {
                        case 0:
                            // bInitPlay is set true before the settings file is read, so it stays
                            // true only when that file has fewer than five fields; otherwise field
                            // 4 overwrites it.
                            sUserInfo.sConfig.bInitPlay = true;
                            BM_cLoadData(BM_cAppController.DAT_SETTINGPREFERENCE);
                            BM_cLoadData(BM_cAppController.DAT_SETTINGPREFERENCE2);

                            BM_cLoadData(DAT_USERITEM_HEART);

                            goTutoObject = Instantiate(Resources.Load<GameObject>("Prefab/CamTutoMask"));
                            ReturnTutoObject();

                            m_abCheckSndEf = new bool[MAX_SND_EF, 3];
                            m_abCheckPlaySndEf = new bool[MAX_SND_EF];
                            m_sndsrcBg = gameObject.AddComponent<AudioSource>();
                            m_sndsrcBg.loop = true;
                            m_sndsrcEf = gameObject.AddComponent<AudioSource>();
                            m_sndsrcEf.loop = false;

                            m_sndBg = new AudioClip();

                            // The second pass reads goUIEffect by index, so it relies on the array
                            // created in this step.
                            goUIEffect = new GameObject[MAX_EFF_UI_CNT];
                            break;
                        case 1:
                            // Runs one frame after the settings load, so ReloadLanguage sees any
                            // eLanguage value that load has set.
                            MonoSingleton<BM_cSceneController>.Instance.ReloadLanguage();
                            break;
                        case 2:
                            //! 무조건 쎄이브 파일 데이터 보다 앞에와야할 데이터를 로드하는 곳.
                            //! 캐릭터별 스탯 셋팅.
                            BM_LoadGameManagerData();
                            BM_LoadSndEfLang();
                            Init_UserInfoStruct();

                            break;
                        case 3:
                            //! 스테이지 정보 불러오기.
                            //! 샵에서 파는 아이템들 정보 로드.
                            BM_LoadShopData();

                            BM_cLoadData(BM_cAppController.DAT_STAGEINFO);
                            BM_cLoadData(BM_cAppController.DAT_NET_STAGEINFO);

                            BM_cLoadData(BM_cAppController.DAT_USERITEM);
                            BM_cLoadData(BM_cAppController.DAT_TUTORIAL);
                            // 수집 캐릭터 로드.
                            m_abCollectCharInfo = new bool[MAX_CHARACTER_COUNT];
                            m_abCollectRewardCheck = new bool[MAX_COLLECT_REWARD];
                            asAdvDataInfo = new _sAdvDataInfo[6];
                            m_alStageFriends = new List<BM_sFriend>();
                            m_lSortRank = new List<BM_cItemPVPPlayerRank>();

                            m_iStageFriendsTempCnt = 0;
                            m_alFriendsStageInfo = new List<BM_sFriendStageInfo>();
                            m_alNetAccountIdx = new long[10];
                            m_alistNetIdx = new List<long>();
                            m_alstrNetIdx = new string[10];
                            sPVPUserInfo = new _sPvpUserInfo[4];
                            break;
                        case 4:
                            // Each popup prefab is instantiated once and handed straight to its
                            // matching BM_Return call.
                            cShopUIObject = Instantiate(Resources.Load<GameObject>("Prefab/Popup_Shop_New")).GetComponent<BM_cShopUI>();
                            BM_ReturnShopObject();

                            cMessageUIObject = Instantiate(Resources.Load<GameObject>("Prefab/Popup_Message")).GetComponent<BM_cMessageUI>();
                            BM_ReturnMessageObject();
                            break;
                        case 5:
                            cCollectionUIObject = Instantiate(Resources.Load<GameObject>("Prefab/Popup_Collection")).GetComponent<BM_cCharacterCollectUI>();
                            BM_ReturnCollectObject();
                            SetWorldManager();
                            goDialogBox_Common = Resources.Load<GameObject>("Prefab/Popup_DialogBox_Common");
                            goPVPMatchingBox = Resources.Load<GameObject>("Prefab/Popup_PvpMatcingBox");
                            m_PvpUserDetailInfo = new _sPvpUserDetailInfo();
                            m_PvpUserDetailInfo.lPvpUDICharBag = new List<BM_sCharacterBag>();

                            // With m_bTestLvBlc set, the target frame rate goes to 120 and the
                            // test arrays are allocated with 5, 5 and 3 entries.
                            if (m_bTestLvBlc)
                            {
                                Application.targetFrameRate = 120;

                                m_aiTestLvBlcMapMvCnt = new int[5];
                                m_aiTestLvBlcMapScore = new int[5];

                                m_aiTestLvBlcCharIndex = new int[3];
                            }
                            break;
                    }

                    // yield return null resumes on the next frame, so the intro work is spread
                    // over seven frames.
                    m_iStarLoadPro++;
                    yield return null;
                }
            }

        }
        else // 사실상 메인 로드임.
        {
            // The second pass exits at once while m_bMainLoadAllRes is true; this yield break also
            // skips the UnloadUnusedAssets call at the end.
            if (m_bMainLoadAllRes) yield break;

            // Unlike the intro pass, this counter is a local, so every call of the second pass
            // restarts at step 0.
            int iStarLoadPro = 0;

            bMainLoad2Start = true;

            // The loading bar is given STARTAPP_SECOND_LOAD_DELAY_FRM as its length and advanced
            // once per step below, so the bar moves in line with the steps.
            FindObjectOfType<BM_cLogo>().BM_LogoLoadingBarActive(true, 0, STARTAPP_SECOND_LOAD_DELAY_FRM);

            while (iStarLoadPro < STARTAPP_SECOND_LOAD_DELAY_FRM)
            {


                switch (iStarLoadPro)
                {
                    case 0:

                        // Effect prefabs are loaded only into slots that are still null, so
                        // running the pass again keeps prefabs already loaded.
                        if (goUIEffect[3] == null)
                        {
                            goUIEffect[3] = Resources.Load<GameObject>("Eff_Prepebs/UI/Eff_003_Stageinfo_HeartUse");
                        }
                        break;

                    case 1:
                        if (goUIEffect[4] == null)
                        {
                            goUIEffect[4] = Resources.Load<GameObject>("Eff_Prepebs/UI/Eff_004_Evolve_Success");
                        }
                        if (goUIEffect[5] == null)
                        {
                            goUIEffect[5] = Resources.Load<GameObject>("Eff_Prepebs/UI/Eff_005_Gacha_Success_Grade1");
                        }
                        break;

                    case 2:
                        if (goUIEffect[6] == null)
                        {
                            goUIEffect[6] = Resources.Load<GameObject>("Eff_Prepebs/UI/Eff_006_Gacha_Success_Grade2");
                        }
                        if (goUIEffect[7] == null)
                        {
                            goUIEffect[7] = Resources.Load<GameObject>("Eff_Prepebs/UI/Eff_007_Gacha_Process");
                        }
                        break;

                    case 3:
                        if (goUIEffect[8] == null)
                        {
                            goUIEffect[8] = Resources.Load<GameObject>("Eff_Prepebs/UI/Eff_008_Evolve_Process");
                        }
                        if (goUIEffect[9] == null)
                        {
                            goUIEffect[9] = Resources.Load<GameObject>("Eff_Prepebs/UI/Eff_009_GameResult_StarParticle");
                        }
                        // These slots are indexed by the LANG_BOSSBATTLE_TALK, LANG_BOSS_SKILLTALK
                        // and LANG_PVPTEXT constants rather than literal numbers, so those
                        // constants must stay below MAX_EFF_UI_CNT.
                        if (goUIEffect[BM_cAppController.LANG_BOSSBATTLE_TALK] == null)
                        {
                            goUIEffect[BM_cAppController.LANG_BOSSBATTLE_TALK] = Resources.Load<GameObject>("Eff_Prepebs/UI/Eff_011_Gacha_Process_WhiteOut");
                        }
                        break;
                    case 4:
                        if (goUIEffect[BM_cAppController.LANG_BOSS_SKILLTALK] == null)
                        {
                            goUIEffect[BM_cAppController.LANG_BOSS_SKILLTALK] = Resources.Load<GameObject>("Eff_Prepebs/UI/Eff_012_Evolve_Fail");
                        }
                        if (goUIEffect[BM_cAppController.LANG_PVPTEXT] == null)
                        {
                            goUIEffect[BM_cAppController.LANG_PVPTEXT] = Resources.Load<GameObject>("Eff_Prepebs/UI/Eff_013_Evolve_Finish");
                        }
                        break;
                    case 5:
                        // Steps 5 to 10 each load one whole sprite folder, one folder per frame.
                        sprCharBoss = Resources.LoadAll<Sprite>("texture/Character/Boss");
                        break;
                    case 6:
                        sprCharImage = Resources.LoadAll<Sprite>("texture/Character/Character");
                        break;
                    case 7:
                        sprScoreFont = Resources.LoadAll<Sprite>("texture/Font/Score");
                        break;
                    case 8:
                        sprStageClearNum = Resources.LoadAll<Sprite>("texture/Font/ClearNum");
                        break;
                    case 9:
                        sprStageNonClearNum = Resources.LoadAll<Sprite>("texture/Font/NonClearNum");
                        break;
                    case 10:
                        sprStageBossNum = Resources.LoadAll<Sprite>("texture/Font/BossNum");
                        break;
                    case 11:
                        // Steps 11 to 14 run the table setup methods in this order, one group per
                        // frame.
                        BM_SetCharStatus();
                        break;
                    case 12:
                        BM_LoadBossData();
                        break;
                    case 13:
                        BM_LoadBossStageData();
                        break;
                    case 14:
                        BM_LoadCharPrice();
                        BM_LoadCollectionData();
                        BM_InitRankExp();
                        break;
                    case 15:
                        texSlotLock = Resources.Load<Texture2D>("texture/Character/Lock/UI_Button_CharSlot_Close");
                        texSlotLockLobby = Resources.Load<Texture2D>("texture/Character/Lock/UI_Lobby_CharSlot_Open");
                        goPopup_ItemBuy = Resources.Load<GameObject>("Prefab/Popup_ItemBuy");
                        break;

                    default:
                        // Steps from MAX_THEMA onward load sound effects; the clip array is
                        // created on the step equal to MAX_THEMA, and iIdx counts from that step.
                        if (iStarLoadPro == MAX_THEMA)
                        {
                            m_asndEf = new AudioClip[MAX_LOAD_REALSND_EF];
                        }
                        // Two clips per frame: iIdx = (step - MAX_THEMA) * 2, so step MAX_THEMA +
                        // 3 loads "sound/ef/006_sndef" and "sound/ef/007_sndef"; the names use
                        // three-digit zero padding.
                        int iIdx = ((iStarLoadPro - MAX_THEMA) * 2);
                        for (int i = 0; i < 2; i++)
                        {
                            // Once MAX_LOAD_REALSND_EF clips are reached, the remaining steps load
                            // nothing and only advance the bar.
                            if ((iIdx + i) >= MAX_LOAD_REALSND_EF) break;

                            m_asndEf[iIdx + i] = Resources.Load<AudioClip>("sound/ef/" + (iIdx + i).ToString("D3") + "_sndef");
                        }
                        break;
                }
                // FindObjectOfType runs on every step, so a BM_cLogo has to stay in the scene for
                // the whole pass.
                FindObjectOfType<BM_cLogo>().BM_LogoLoadingBarProgress();
                iStarLoadPro++;
                yield return null;
            }
        }
        // 데이터 로드 관련 작업을 종료합니다. ---------------------------------------------------

        Resources.UnloadUnusedAssets();
    }

    #region PVP 하트 체크
    /// <summary>
    /// @brief : 레드하트가 총 담을 수 있는 양의 기본 5개를 넘었는가.
    /// </summary>
    public bool BM_IsFullRedHeart {
        get
        {
            // Only iRedHeart is compared; iRedBonusHeart is not counted, so 5 or more base red
            // hearts means full.
            if (sUserInfo.iRedHeart >= 5)
                return true;
            else
                return false;
        }
    }

    /// <summary>
    /// @brief : 블루하트가 총 담을 수 있는 양의 기본 5개를 넘었는가.
    /// </summary>
    public bool BM_IsFullBlueHeart {
        get
        {
            // Only iBlueHeart is compared; iBlueBonusHeart is not counted, so 5 or more base blue
            // hearts means full.
            if (sUserInfo.iBlueHeart >= 5)
                return true;
            else
                return false;
        }
    }
    #endregion

    /**
    * @brief : Ad 작업용 분기문
    */
    public void PlayAdEff()
    {
        switch (strSceneName)
        {
            case "0_Lobby":
                break;
            case "0_World_Map":
                break;
            case "0_PVP":
                break;
        }
    }
}

/*
 * Loads the game's CSV tables for boss stages, language text, character stats and tile maps into
 * the controller's shared arrays, and builds the message boxes, system popups, UI particles and
 * scene-shared popups that read from them. Each loader gets a string grid from
 * BM_cFileManager.BM_CSVFileReader and parses cells by column index with int.Parse, so a
 * non-numeric cell in a numeric column throws. BM_LoadLanguageData must run before any OpenMsgBox
 * or BM_GetCharName call, because titles, messages and character names come from sLanguage tables
 * 10 and 0. BM_SetCharStatus needs sprCharImage filled, because it measures each character's
 * sprite. OpenMsgBox fills numbered placeholders in the message text and refuses to open while
 * message 161 or 163 is listed in lMsgBox. The collection, message and shop popups are created
 * once from Resources, parked under this controller and reattached to the current scene's Popup
 * node by scene name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


using System.Linq;

public partial class BM_cAppController : MonoSingleton<BM_cAppController>
{
    /// <summary>
    /// Fills sBossStage from the boss_manager table, one row per stage entry. Columns 0 to 12 are
    /// fixed numeric fields, and every later non-empty column past index LANG_BOSS_SKILLTALK is
    /// appended to lBossTalk as a talk id. Every cell in columns 0 to 12 must hold an integer,
    /// since int.Parse throws on empty or non-numeric text.
    /// </summary>
    public void BM_LoadBossStageData()
    {
        string[,] arrstrCsvOutput = new string[50, LANG_PVPTEXT];
        // The reader assigns the out array, so the row and column counts the loops use below come
        // from the array it returns, not from the size allocated above.
        BM_cFileManager.BM_CSVFileReader(out arrstrCsvOutput, "data/boss_manager");

        // The five random-boss slots must exist before parsing, because columns 8 to 12 write into
        // arriRndBossIndex by index; only entries 0 to 49 get them here.
        for (int i = 0; i < 50; i++)
        {
            sBossStage[i].arriRndBossIndex = new int[5];
        }

        for (int i = 0; i < arrstrCsvOutput.GetLength(0); i++)
        {
            // Each row starts a fresh talk list, so talk ids never carry over from one stage to
            // the next.
            sBossStage[i].lBossTalk = new List<int>();
            for (int j = 0; j < arrstrCsvOutput.GetLength(1); j++)
            {
                switch (j)
                {
                    case 0: // iStageNum
                        sBossStage[i].iStageNum = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 1: // iRushNum
                        sBossStage[i].iRushNum = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 2: // iTime1
                        sBossStage[i].iTime1 = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 3: // iTime2
                        sBossStage[i].iTime2 = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 4: // iTime3
                        sBossStage[i].iTime3 = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 5: // iBossIndex1
                        sBossStage[i].iBossIndex1 = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 6: // iBossIndex2
                        sBossStage[i].iBossIndex2 = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 7: // iBossIndex3
                        sBossStage[i].iBossIndex3 = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 8: // arriRndBossIndex - 0
                        sBossStage[i].arriRndBossIndex[0] = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 9: // arriRndBossIndex - 1
                        sBossStage[i].arriRndBossIndex[1] = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 10: // arriRndBossIndex - 2
                        sBossStage[i].arriRndBossIndex[2] = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 11: // arriRndBossIndex - 3
                        sBossStage[i].arriRndBossIndex[3] = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 12: // arriRndBossIndex - 4
                        sBossStage[i].arriRndBossIndex[4] = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    default:
                        // From column 13 on, only columns with an index greater than
                        // LANG_BOSS_SKILLTALK count, and blank cells are skipped. A row can
                        // therefore hold any number of talk ids, and they keep their column order.
                        if (j > LANG_BOSS_SKILLTALK && !string.IsNullOrEmpty(arrstrCsvOutput[i, j]))
                            sBossStage[i].lBossTalk.Add(int.Parse(arrstrCsvOutput[i, j]));
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Loads one language table for each entry of LANG_DATA_COUNT, from the files
    /// data/language/language0, language1 and so on. Each row is one text entry, with the Korean
    /// string in column 0 and the USA string in column 1; other columns are ignored.
    /// </summary>
    public void BM_LoadLanguageData()
    {
        for (int i = 0; i < LANG_DATA_COUNT.Length; i++)
        {
            string[,] arrstrCsvOutput = new string[LANG_DATA_COUNT[i], System.Enum.GetValues(typeof(BM_eLocalizeType)).Length];

            BM_cFileManager.BM_CSVFileReader(out arrstrCsvOutput, "data/language/language" + i);
            // The inner array is sized by LANG_DATA_COUNT[i], so the file for table i must not
            // return more rows than that count, or the store below goes out of range.
            sLanguage[i] = new BM_sLanguage[LANG_DATA_COUNT[i]];

            BM_sLanguage tempStruct = new BM_sLanguage();
            for (int j = 0; j < arrstrCsvOutput.GetLength(0); j++)
            {
                Init_LanguageStruct(tempStruct);
                for (int k = 0; k < arrstrCsvOutput.GetLength(1); k++)
                {
                    switch (k)
                    {
                        case 0:
                            tempStruct.strKOR = arrstrCsvOutput[j, k];
                            break;
                        case 1:
                            tempStruct.strUSA = arrstrCsvOutput[j, k];
                            break;
                    }
                }
                // BM_SetOutputString is called with the current eLanguage before the row is
                // stored; OpenMsgBox and BM_GetCharName read strOutString from the stored rows.
                tempStruct.BM_SetOutputString(eLanguage);
                sLanguage[i][j] = tempStruct;
            }
        }
    }

    /// <summary>
    /// Marks every listed boss status field as -1, the unset value. The struct is passed by ref, so
    /// the caller's own struct is changed.
    /// </summary>
    void Init_BossStatusStruct(ref BM_sBossStatus sStruct)
    {
        sStruct.iAttCookieNum_01 = -1;
        sStruct.iAttCookieNum_02 = -1;
        sStruct.iAttCookieNum_03 = -1;
        sStruct.iAttCookieNum_04 = -1;
        sStruct.iBlockLayer = -1;
        sStruct.iBlockStyle = -1;
        sStruct.iChangeMap = -1;
        sStruct.iCrazyPercent = -1;
        sStruct.iLife = -1;
        sStruct.iSkillNum = -1;
        sStruct.iTalk1 = -1;
        sStruct.iTalk2 = -1;
        sStruct.iTalk3 = -1;
    }

    void Init_LanguageStruct(BM_sLanguage sLangStruct)
    {
        sLangStruct.strKOR = string.Empty;
        sLangStruct.strUSA = string.Empty;
    }

    /// <summary>
    /// Allocates the user-info containers: 320 stage slots each for local and network progress,
    /// three bag indices each for normal and PvP, MAX_TUTORIAL tutorial entries, and empty bag and
    /// mail lists. Only the local stage progress is then filled, with zero stars and zero score in
    /// every slot.
    /// </summary>
    public void Init_UserInfoStruct()
    {
        sUserInfo.ArrsStageProgress = new BM_sStageInfo[320];
        sUserInfo.ArrsNetStageProgress = new BM_sStageInfo[320];

        sUserInfo.alCharBagIndex = new long[3];
        sUserInfo.alCharPvpBagIndex = new long[3];
        sUserInfo.aiTuto = new int[MAX_TUTORIAL];
        sUserInfo.lCharBag = new List<BM_sCharacterBag>();
        sUserInfo.lMessageList = new List<BM_sMailBox>();

        BM_sStageInfo tempStruct = new BM_sStageInfo();
        for (int i = 0; i < 320; i++)
        {
            tempStruct.iGetStar = 0;
            tempStruct.iGetScore = 0;

            sUserInfo.ArrsStageProgress[i] = tempStruct;
        }
    }

    /// <summary>
    /// Reads data/char_stat into sCharacterStatus, one row per character. Columns 0 to 18 are
    /// integer fields, and the sprite shared by each group of five characters is scanned to measure
    /// the drawn height and width.
    /// </summary>
    public void BM_SetCharStatus()
    {
        string[,] arrstrCsvOutput = new string[MAX_CHARACTER_COUNT, MAX_COLLECT_REWARD];
        BM_cFileManager.BM_CSVFileReader(out arrstrCsvOutput, "data/char_stat");

        BM_sCharacterStatus tempSt = new BM_sCharacterStatus();
        for (int i = 0; i < arrstrCsvOutput.GetLength(0); i++)
        {
            BM_InitCharacterStruct(tempSt);

            for (int j = 0; j < arrstrCsvOutput.GetLength(1); j++)
            {
                // Any blank cell in any column stops the load with an exception naming the row and
                // column, so this table cannot leave cells empty. Non-numeric text still fails
                // later, in int.Parse.
                if (string.IsNullOrEmpty(arrstrCsvOutput[i, j]))
                    throw new NullReferenceException("캐릭터 데이터 파싱 에러 : " + i + "열 " + j + "행");

                switch (j)
                {
                    case 0:
                        tempSt.iRank = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 1:
                        tempSt.iIndexOfSkill = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 2:
                        tempSt.iFirstSkillCondition = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 3:
                        tempSt.iSecondSkillCondition = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 4:
                        tempSt.iConditionNum = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 5:
                        tempSt.iSkillValue_1 = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 6:
                        tempSt.iSkillValue_2 = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 7:
                        tempSt.iSkillValue_3 = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 8:
                        tempSt.iSkillTalk1 = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 9:
                        tempSt.iSkillTalk2 = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 10:
                        tempSt.iSkillTalk3 = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 11:
                        tempSt.iTouchTalk1_Boss = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 12:
                        tempSt.iTouchTalk2_Boss = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 13:
                        tempSt.iTouchTalk1 = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 14:
                        tempSt.iTouchTalk2 = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 15:
                        tempSt.iThemaStartTalk = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 16:
                        tempSt.iThemaEndTalk = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 17:
                        tempSt.iRevolSkill_Info = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                    case 18:
                        tempSt.iRevolCookie_Info = int.Parse(arrstrCsvOutput[i, j]);
                        break;
                }
            }

            // Characters share sprites in groups of five: rows 0 to 4 use sprCharImage[0], and row
            // 7 uses sprCharImage[1]. GetPixel reads the texture behind the sprite, which Unity
            // allows only for readable textures.
            Texture2D tempTex = sprCharImage[i / 5].texture;

            // Scans rows from y = height downward, that is from the top, and stops at the first
            // row holding any pixel with alpha above zero. That row's y becomes iCharHeight, so
            // transparent padding above the character is not counted.
            bool bChk = false;
            for (int j = tempTex.height; j > 0; j--)
            {
                for (int k = 0; k < tempTex.width; k++)
                {
                    if (tempTex.GetPixel(k, j).a > 0.0f)
                    {
                        tempSt.iCharHeight = j;
                        bChk = true;

                        break;
                    }
                }

                if (bChk) break;
            }

            // Runs the same scan over columns, from the right edge leftward; the first column with
            // a visible pixel gives iCharWidth. For a fully transparent texture, neither scan
            // writes its field.
            bChk = false;
            for (int j = tempTex.width; j > 0; j--)
            {
                for (int k = tempTex.height; k > 0; k--)
                {
                    if (tempTex.GetPixel(j, k).a > 0.0f)
                    {
                        tempSt.iCharWidth = j;
                        bChk = true;

                        break;
                    }
                }

                if (bChk) break;
            }

            // The row is stored only after both the table fields and the measured size are set.
            sCharacterStatus[i] = tempSt;
            tempTex = null;
        }
    }
    //************************************************************************************************ End Of BM_SetCharStatus

    void BM_InitCharacterStruct(BM_sCharacterStatus sStruct)
    {
        // Sets each field from iRank to iThemaEndTalk to -1. iRevolSkill_Info, iRevolCookie_Info,
        // iCharHeight and iCharWidth are not touched here.
        sStruct.iRank = -1;
        sStruct.iIndexOfSkill = -1;
        sStruct.iFirstSkillCondition = -1;
        sStruct.iSecondSkillCondition = -1;
        sStruct.iConditionNum = -1;
        sStruct.iSkillValue_1 = -1;
        sStruct.iSkillValue_2 = -1;
        sStruct.iSkillValue_3 = -1;
        sStruct.iSkillTalk1 = -1;
        sStruct.iSkillTalk2 = -1;
        sStruct.iSkillTalk3 = -1;
        sStruct.iTouchTalk1_Boss = -1;
        sStruct.iTouchTalk2_Boss = -1;
        sStruct.iTouchTalk1 = -1;
        sStruct.iTouchTalk2 = -1;
        sStruct.iThemaStartTalk = -1;
        sStruct.iThemaEndTalk = -1;
    }

    /// <summary>
    /// AUTO
    /// </summary>
    public void OpenMsgBox(int iTitleIndex, int iIndex, object oRefValue, BM_eMsgboxType eBtnType = BM_eMsgboxType.eMSG_OK, GameObject goMsgBoxObject = null, ButtonCallback param1 = null, ButtonCallback param2 = null,

                            bool bWaitPopup = false,
                                    int iValue = 0, int iValue2 = 0)
    {
        // The box handle made by the out overload is written to this method's own goMsgBoxObject
        // parameter, so a caller of this form receives none. Use the out overload when the box
        // object is needed.
        OpenMsgBox(iTitleIndex, iIndex, oRefValue, eBtnType, out goMsgBoxObject, param1, param2, bWaitPopup, iValue, iValue2);
    }

    public string BM_GetCharName(int iCharIdx)
    {
        // Character names are rows of language table 0, one row for each group of five character
        // indices: index 12 reads row 2.
        return sLanguage[0][iCharIdx / 5].strOutString;
    }

    /// <summary>
    /// Builds a message box from language table 10, where iTitleIndex picks the title row and
    /// iIndex the message row. The message's placeholders are filled from oRefValue, iValue and
    /// iValue2 before the box opens. goMsgBoxObject is the new box's thisObject, or null when the
    /// open is refused.
    /// </summary>
    public void OpenMsgBox(int iTitleIndex, int iIndex, object oRefValue, BM_eMsgboxType eBtnType,
                            out GameObject goMsgBoxObject, ButtonCallback param1 = null, ButtonCallback param2 = null,

                            bool bWaitPopup = false,
                                    int iValue = 0, int iValue2 = 0)
    {
        string strTemp = sLanguage[10][iIndex].strOutString;
        string strTemp2 = string.Empty;

        // While a box with message 161 or 163 is in lMsgBox, every request is dropped, including
        // another copy of those two. Those are the messages opened by BM_CheckNetworkconnectMsgBox
        // and BM_CmnNetErrorMsg.
        for (int i = 0; i < lMsgBox.Count; i++)
        {
            if (lMsgBox[i].GetComponent<BM_cMessageBox>().iMsgIndex == 161 ||
               lMsgBox[i].GetComponent<BM_cMessageBox>().iMsgIndex == 163)
            {
                goMsgBoxObject = null;
                return;
            }
        }

        // #11 expects oRefValue to be a character index whose ToString parses as an int; the name
        // comes from BM_GetCharName.
        if (strTemp.Contains("#11"))
        {
            strTemp2 = BM_GetCharName(int.Parse(oRefValue.ToString()));
            strTemp = strTemp.Replace("#11", strTemp2);
        }

        if (strTemp.Contains("#12"))
        {
            // #12 shows the sell gold for the character's rank, read through the same oRefValue
            // index as #11: a character with iRank 3 reads m_sCharGachaInfo[2].
            strTemp2 = m_sCharGachaInfo[sCharacterStatus[int.Parse(oRefValue.ToString())].iRank - 1].iSellGold.ToString();
            strTemp = strTemp.Replace("#12", strTemp2);
        }

        if (strTemp.Contains("#15"))
        {
            // #15 and #28 use oRefValue only when it is a string. For any other type the as-cast
            // gives null, and Replace with null removes the placeholder.
            strTemp2 = oRefValue as string;
            strTemp = strTemp.Replace("#15", strTemp2);
        }

        if (strTemp.Contains("#28"))
        {
            strTemp2 = oRefValue as string;
            strTemp = strTemp.Replace("#28", strTemp2);
        }

        // #44, #80, #81 and #82 all show iValue as plain digits. #83 shows iValue and #79 shows
        // iValue2, each passed through BM_FormatString with "," and 3.
        if (strTemp.Contains("#44"))
        {
            strTemp = strTemp.Replace("#44", iValue.ToString());
        }

        if (strTemp.Contains("#79"))
        {
            strTemp = strTemp.Replace("#79", BM_cScoreFont.BM_FormatString(iValue2.ToString(), ",", 3));
        }

        if (strTemp.Contains("#80"))
        {
            strTemp = strTemp.Replace("#80", iValue.ToString());
        }

        if (strTemp.Contains("#81"))
        {
            strTemp = strTemp.Replace("#81", iValue.ToString());
        }

        if (strTemp.Contains("#82"))
        {
            strTemp = strTemp.Replace("#82", iValue.ToString());
        }

        if (strTemp.Contains("#83"))
        {
            strTemp = strTemp.Replace("#83", BM_cScoreFont.BM_FormatString(iValue.ToString(), ",", 3));
        }

        // The box is cloned from goDialogBox_Common, which RemoveAsset sets to null, so this must
        // not run after RemoveAsset.
        BM_cMessageBox msgBox = GameObject.Instantiate(goDialogBox_Common).GetComponent<BM_cMessageBox>();

        bool bShake = false;

        // 오프라인 인터넷 연결 에러 시 쉐이크가 필요함.
        switch(iTitleIndex)
        {
            // Title 158, the one the offline check uses, turns shaking on. Title 272 puts the box
            // under the tutorial image of goTutoObject, resets its local position and scale after
            // reparenting, and moves the box and all its children to layer 18.
            case 158:
                bShake = true;
                break;

            case 272:
                msgBox.transform.parent = goTutoObject.transform.FindChild("Tutorial_YunaImg");
                msgBox.transform.localPosition = Vector3.zero;
                msgBox.transform.localScale = Vector3.one;

                SetLayerRecursive(msgBox.gameObject, 18);
                break;
        }
        switch (iIndex)
        {
            case 161:
                // For message 161 with iValue 1, the text is passed through StrbString with ".".
                if (iValue == 1)
                    strTemp = StrbString(strTemp, ".");
                break;
            case 255:
                // Message 255 gets a 150 by 150 image from the first boss sprite's texture, placed
                // at the left inside Popup_BG at depth 4. The message label is moved right and
                // resized to 330 by 170 to make room for it.
                UITexture ut = new GameObject().AddComponent<UITexture>();
                ut.mainTexture = sprCharBoss[0].texture;
                ut.depth = 4;
                ut.width = 150; ut.height = 150;
                ut.transform.parent = msgBox.transform.FindChild("Popup_BG");
                ut.transform.localScale = Vector3.one;
                ut.transform.localPosition = new Vector3(-174, -17, 0);

                msgBox.lbMsg.transform.localPosition = new Vector3(53, -20, 0);
                msgBox.lbMsg.width = 330;
                msgBox.lbMsg.height = 170;
                break;
        }
        // iMsgIndex is set after the box opens; it is the value the refusal check at the top reads
        // from boxes in lMsgBox.
        msgBox.BM_OpenMsgBox(sLanguage[10][iTitleIndex].strOutString, strTemp, eBtnType, param1, param2, bShake, bWaitPopup);

        msgBox.iMsgIndex = iIndex;
        goMsgBoxObject = msgBox.thisObject;
    }

    /// <summary>
    /// 사용자 지정
    /// </summary>
    /// <param name="strMsg"></param>
    /// <param name="eBtnType"></param>
    public void OpenMsgBox(string strTitle, string strMsg, BM_eMsgboxType eBtnType, ButtonCallback param1 = null, ButtonCallback param2 = null)
    {
        // Opens a box with the caller's own title and text. There is no table lookup, no
        // placeholder filling, no shake, no wait flag and no 161/163 check.
        BM_cMessageBox msgBox = GameObject.Instantiate(goDialogBox_Common).GetComponent<BM_cMessageBox>();
        msgBox.BM_OpenMsgBox(strTitle, strMsg, eBtnType, param1, param2, false, false);
    }

    public void OpenMsgBox(string strTitle, string strMsg, BM_eMsgboxType eBtnType, Transform parent, ButtonCallback param1 = null, ButtonCallback param2 = null)
    {
        BM_cMessageBox msgBox = GameObject.Instantiate(goDialogBox_Common).GetComponent<BM_cMessageBox>();

        // Changing the parent keeps world scale, so the local scale is reset to one; otherwise the
        // parent's scale would shrink or grow the popup.
        msgBox.gameObject.transform.parent = parent;
        msgBox.gameObject.transform.localScale = Vector3.one;
        msgBox.BM_OpenMsgBox(strTitle, strMsg, eBtnType, param1, param2, false, false);
    }

    /// <summary>
    /// Shows or hides the system box that covers the screen while a request or purchase runs;
    /// strMsg is its text.
    /// </summary>
    public void SetSysPopup(bool bShow, string strMsg = "")
    {
        goSysPopup.SetActive(bShow);
        if (bShow)
        {
            // The text is written only on show; on hide the label keeps its last text. A box with
            // no UILabel child only has its visibility toggled.
            UILabel lbMsg = goSysPopup.GetComponentInChildren<UILabel>();
            if (lbMsg != null)
                lbMsg.text = strMsg;
        }
    }

    /// <summary>
    /// Shows or hides the first sub box with strMsg at (fX, fY).
    /// </summary>
    public void SetSubSysPopup(bool bShow, string strMsg, float fX, float fY)
    {
        goSubPopup.SetActive(bShow);
        if (bShow)
        {
            // (fX, fY) is a local position in the sub box's parent space; z is always 0.
            goSubPopup.transform.localPosition = new Vector3(fX, fY, 0.0f);
            UILabel lbMsg = goSubPopup.GetComponentInChildren<UILabel>();
            if (lbMsg != null)
                lbMsg.text = strMsg;
        }
    }

    /// <summary>
    /// Same as SetSubSysPopup for the second sub box.
    /// </summary>
    public void SetSubSysPopup2(bool bShow, string strMsg, float fX, float fY)
    {
        goSubPopup2.SetActive(bShow);
        if (bShow)
        {
            goSubPopup2.transform.localPosition = new Vector3(fX, fY, 0.0f);
            UILabel lbMsg = goSubPopup2.GetComponentInChildren<UILabel>();
            if (lbMsg != null)
                lbMsg.text = strMsg;
        }
    }

    /// <summary>
    /// True when there is no network. With connect set the player is also told so (title 158,
    /// the shaking offline box), and the caller just stops.
    /// </summary>
    public bool BM_CheckNetworkconnectMsgBox(bool connect)
    {
        if (m_bConnectNetwork)
            return false;
        // Message 161 blocks every further OpenMsgBox call from the message tables while it is
        // shown, so repeated checks do not stack offline boxes.
        if (connect)
            OpenMsgBox(158, 161, null, BM_eMsgboxType.eMSG_ONLYOK, null);
        return true;
    }

    /// <summary>
    /// Common answer to a failed reply: the wait box closes and the error box names the request
    /// (its number goes into the message's #44).
    /// </summary>
    public void BM_CmnNetErrorMsg(BM_cNetwork._eNET_ProtocolType eNetType)
    {
        // The system popup is hidden first so that it does not stay over the error box. The
        // protocol type's integer value goes in as iValue.
        SetSysPopup(false, string.Empty);
        OpenMsgBox(182, 163, null, BM_eMsgboxType.eMSG_OK, null, null, null, false, (int)eNetType, 0);
    }

    /// <summary>
    /// Drops this controller's references to shared UI assets and prefabs without destroying them.
    /// Afterwards OpenMsgBox, ParticleObject and the character loaders find null where they expect
    /// these assets.
    /// </summary>
    void RemoveAsset()
    {
        goTutoObject = null;
        goUIEffect = null;
        sprCharBoss = null;
        sprCharImage = null;
        sprScoreFont = null;
        sprStageClearNum = null;
        sprStageNonClearNum = null;
        sprStageBossNum = null;

        textAtlas = null;
        fontAtlas = null;

        goDialogBox_Common = null;
        goPopup_ItemBuy = null;
    }

    /// <summary>
    /// Zeroes every layer field of a tile, so a reused struct starts each map cell clean.
    /// </summary>
    public void BM_Init_TileData(ref _sTileInfo sTile)
    {
        sTile.i1W_1 = 0;
        sTile.i1W_2 = 0;
        sTile.i1W_34 = 0;
        sTile.i1W_5 = 0;
        sTile.i1W_6 = 0;
        sTile.i1W_7 = 0;
        sTile.i1W_8 = 0;
        #region 2M
        sTile.i2M_123 = 0;
        sTile.i2M_4 = 0;
        sTile.i2M_5 = 0;
        sTile.i2M_6 = 0;
        sTile.i2M_7 = 0;
        sTile.i2M_8 = 0;
        #endregion
        #region 3K
        sTile.i3K_1 = 0;
        sTile.i3K_2 = 0;
        sTile.i3K_3 = 0;
        sTile.i3K_4 = 0;
        sTile.i3K_5 = 0;
        sTile.i3K_6 = 0;
        sTile.i3K_7 = 0;
        sTile.i3K_8 = 0;
        #endregion
        #region 4B
        sTile.i4B_123 = 0;
        sTile.i4B_45 = 0;
        sTile.i4B_6 = 0;
        sTile.i4B_7 = 0;
        sTile.i4B_8 = 0;
        #endregion
        #region 5C
        sTile.i5C_123 = 0;
        sTile.i5C_45 = 0;
        sTile.i5C_6 = 0;
        sTile.i5C_7 = 0;
        sTile.i5C_8 = 0;
        #endregion
        #region 6B
        sTile.i6B_123 = 0;
        sTile.i6B_45 = 0;
        sTile.i6B_6 = 0;
        sTile.i6B_7 = 0;
        sTile.i6B_8 = 0;
        #endregion
        #region 7E
        sTile.i7E_1 = 0;
        sTile.i7E_2 = 0;
        sTile.i7E_3 = 0;
        sTile.i7E_4 = 0;
        sTile.i7E_5 = 0;
        sTile.i7E_6 = 0;
        sTile.i7E_7 = 0;
        sTile.i7E_8 = 0;
        #endregion
        #region D0
        sTile.iD0_1 = 0;
        sTile.iD0_2 = 0;
        sTile.iD0_3 = 0;
        sTile.iD0_4 = 0;
        sTile.iD0_5 = 0;
        sTile.iD0_6 = 0;
        sTile.iD0_78 = 0;
        #endregion
        #region D1
        sTile.iD1_1 = 0;
        sTile.iD1_2 = 0;
        sTile.iD1_34 = 0;
        sTile.iD1_56 = 0;
        sTile.iD1_78 = 0;
        #endregion
        #region D2
        sTile.iD2_12 = 0;
        sTile.iD2_34 = 0;
        sTile.iD2_56 = 0;
        sTile.iD2_78 = 0;
        #endregion
        #region D3
        sTile.iD3_12 = 0;
        sTile.iD3_34 = 0;
        sTile.iD3_56 = 0;
        sTile.iD3_7 = 0;
        sTile.iD3_8 = 0;
        #endregion 
        #region D4
        sTile.iD4_12 = 0;
        sTile.iD4_34 = 0;
        sTile.iD4_56 = 0;
        sTile.iD4_7 = 0;
        sTile.iD4_8 = 0;
        #endregion 
        #region D5
        sTile.iD5_12 = 0;
        sTile.iD5_34 = 0;
        sTile.iD5_56 = 0;
        sTile.iD5_7 = 0;
        sTile.iD5_8 = 0;
        #endregion 
    }

    /// <summary>
    /// Reads one map table, from the "p" file set when bPVP is true, and writes one decoded tile
    /// per row into asTileInfo at that row's x and y. Each row holds x, y and the base tile number,
    /// then pairs of layer number and packed value.
    /// </summary>
    public void BM_LoadMapData(ref _sTileInfo[,] asTileInfo, int iLoadMapNum, bool bPVP)
    {
        if (bPVP)
        {
            // The file name is built by StrbString from the prefix and iLoadMapNum + 1, so map
            // index 0 asks for file number 1.
            BM_cFileManager.BM_CSVFileReader(out m_ArrstrCsvOutput, StrbString("data/map/p", iLoadMapNum + 1));
        }
        else
        {
            BM_cFileManager.BM_CSVFileReader(out m_ArrstrCsvOutput, StrbString("data/map/", iLoadMapNum + 1));
        }

        int iX, iY; _sTileInfo tempInfo = new _sTileInfo();

        for (int i = 0; i < m_ArrstrCsvOutput.GetLength(0); i++)
        {
            // tempInfo is reused for every row. Clearing it first keeps layers set for the
            // previous cell from leaking into a cell whose row lacks them.
            BM_Init_TileData(ref tempInfo);

            iX = int.Parse(m_ArrstrCsvOutput[i, 0]);    iY = int.Parse(m_ArrstrCsvOutput[i, 1]);
            int tile = int.Parse(m_ArrstrCsvOutput[i, 2]);

            // Packed values are split into decimal digits counted from the right. For 87654321:
            // i1W_1 = 1, i1W_2 = 2, i1W_34 = 43, i1W_5 = 5, i1W_6 = 6, i1W_7 = 7, i1W_8 = 8. A
            // field named with two or three digits takes that many digits together. Every split in
            // this method ignores digits above the eighth.
            tempInfo.i1W_1 = (tile / 1) % 10;
            tempInfo.i1W_2 = (tile / 10) % 10;
            tempInfo.i1W_34 = (tile / 100) % 100;
            tempInfo.i1W_5 = (tile / 10000) % 10;
            tempInfo.i1W_6 = (tile / 100000) % 10;
            tempInfo.i1W_7 = (tile / 1000000) % 10;
            tempInfo.i1W_8 = (tile / 10000000) % 10;

            // Pairs start at column 3. With 9 columns there are (9 - 3) / 2 = 3 pairs, at columns
            // 3-4, 5-6 and 7-8; an odd trailing column is dropped by the integer division.
            int iYamlIndex = (m_ArrstrCsvOutput.GetLength(1) - 3) / 2; int iYamlNum;
            for (int j = 0; j < iYamlIndex; j++)
            {
                // A pair with either cell blank is skipped, so that layer keeps the zero from the
                // reset.
                if (string.IsNullOrEmpty(m_ArrstrCsvOutput[i, 3 + j * 2]) || string.IsNullOrEmpty(m_ArrstrCsvOutput[i, 4 + j * 2]))
                    continue;
                iYamlNum = int.Parse(m_ArrstrCsvOutput[i, 3 + j * 2]);
                tile = int.Parse(m_ArrstrCsvOutput[i, 4 + j * 2]);
                // Layer numbers 1 to 12 choose which group of fields the packed value fills, each
                // group with its own digit split; any other number is ignored. If one row names
                // the same layer twice, the later pair wins.
                switch (iYamlNum)
                {
                    case 1:
                        // Layer 1 with 12345678 gives i2M_123 = 678, i2M_4 = 5, i2M_5 = 4, i2M_6 =
                        // 3, i2M_7 = 2, i2M_8 = 1.
                        tempInfo.i2M_123 = (tile / 1) % 1000;
                        tempInfo.i2M_4 = (tile / 1000) % 10;
                        tempInfo.i2M_5 = (tile / 10000) % 10;
                        tempInfo.i2M_6 = (tile / 100000) % 10;
                        tempInfo.i2M_7 = (tile / 1000000) % 10;
                        tempInfo.i2M_8 = (tile / 10000000) % 10;
                        break;
                    case 2:
                        tempInfo.i3K_1 = (tile / 1) % 10;
                        tempInfo.i3K_2 = (tile / 10) % 10;
                        tempInfo.i3K_3 = (tile / 100) % 10;
                        tempInfo.i3K_4 = (tile / 1000) % 10;
                        tempInfo.i3K_5 = (tile / 10000) % 10;
                        tempInfo.i3K_6 = (tile / 100000) % 10;
                        tempInfo.i3K_7 = (tile / 1000000) % 10;
                        tempInfo.i3K_8 = (tile / 10000000) % 10;
                        break;
                    case 3:
                        // Layers 3, 4 and 5 split three digits, then two, then single digits:
                        // 12345678 gives 678, 45, 3, 2, 1.
                        tempInfo.i4B_123 = (tile / 1) % 1000;
                        tempInfo.i4B_45 = (tile / 1000) % 100;
                        tempInfo.i4B_6 = (tile / 100000) % 10;
                        tempInfo.i4B_7 = (tile / 1000000) % 10;
                        tempInfo.i4B_8 = (tile / 10000000) % 10;
                        break;
                    case 4:
                        tempInfo.i5C_123 = (tile / 1) % 1000;
                        tempInfo.i5C_45 = (tile / 1000) % 100;
                        tempInfo.i5C_6 = (tile / 100000) % 10;
                        tempInfo.i5C_7 = (tile / 1000000) % 10;
                        tempInfo.i5C_8 = (tile / 10000000) % 10;
                        break;
                    case 5:
                        tempInfo.i6B_123 = (tile / 1) % 1000;
                        tempInfo.i6B_45 = (tile / 1000) % 100;
                        tempInfo.i6B_6 = (tile / 100000) % 10;
                        tempInfo.i6B_7 = (tile / 1000000) % 10;
                        tempInfo.i6B_8 = (tile / 10000000) % 10;
                        break;
                    case 6:
                        tempInfo.i7E_1 = (tile / 1) % 10;
                        tempInfo.i7E_2 = (tile / 10) % 10;
                        tempInfo.i7E_3 = (tile / 100) % 10;
                        tempInfo.i7E_4 = (tile / 1000) % 10;
                        tempInfo.i7E_5 = (tile / 10000) % 10;
                        tempInfo.i7E_6 = (tile / 100000) % 10;
                        tempInfo.i7E_7 = (tile / 1000000) % 10;
                        tempInfo.i7E_8 = (tile / 10000000) % 10;
                        break;
                    case 7:
                        tempInfo.iD0_1 = (tile / 1) % 10;
                        tempInfo.iD0_2 = (tile / 10) % 10;
                        tempInfo.iD0_3 = (tile / 100) % 10;
                        tempInfo.iD0_4 = (tile / 1000) % 10;
                        tempInfo.iD0_5 = (tile / 10000) % 10;
                        tempInfo.iD0_6 = (tile / 100000) % 10;
                        tempInfo.iD0_78 = (tile / 1000000) % 100;
                        break;
                    case 8:
                        tempInfo.iD1_1 = (tile / 1) % 10;
                        tempInfo.iD1_2 = (tile / 10) % 10;
                        tempInfo.iD1_34 = (tile / 100) % 100;
                        tempInfo.iD1_56 = (tile / 10000) % 100;
                        tempInfo.iD1_78 = (tile / 1000000) % 100;
                        break;
                    case 9:
                        // Layer 9 splits into two-digit pairs from the right: 12345678 gives
                        // iD2_12 = 78, iD2_34 = 56, iD2_56 = 34, iD2_78 = 12. Layers 10 to 12 pair
                        // the first six digits the same way and keep the last two single.
                        tempInfo.iD2_12 = (tile / 1) % 100;
                        tempInfo.iD2_34 = (tile / 100) % 100;
                        tempInfo.iD2_56 = (tile / 10000) % 100;
                        tempInfo.iD2_78 = (tile / 1000000) % 100;
                        break;
                    case 10:
                        tempInfo.iD3_12 = (tile / 1) % 100;
                        tempInfo.iD3_34 = (tile / 100) % 100;
                        tempInfo.iD3_56 = (tile / 10000) % 100;
                        tempInfo.iD3_7 = (tile / 1000000) % 10;
                        tempInfo.iD3_8 = (tile / 10000000) % 10;
                        break;
                    case 11:
                        tempInfo.iD4_12 = (tile / 1) % 100;
                        tempInfo.iD4_34 = (tile / 100) % 100;
                        tempInfo.iD4_56 = (tile / 10000) % 100;
                        tempInfo.iD4_7 = (tile / 1000000) % 10;
                        tempInfo.iD4_8 = (tile / 10000000) % 10;
                        break;
                    case 12:
                        tempInfo.iD5_12 = (tile / 1) % 100;
                        tempInfo.iD5_34 = (tile / 100) % 100;
                        tempInfo.iD5_56 = (tile / 10000) % 100;
                        tempInfo.iD5_7 = (tile / 1000000) % 10;
                        tempInfo.iD5_8 = (tile / 10000000) % 10;
                        break;
                }
            }

            // Rows are written by coordinates, so row order in the file does not matter. A
            // repeated x, y keeps the last row, and a cell with no row keeps whatever asTileInfo
            // held. Coordinates outside the array throw.
            asTileInfo[iX, iY] = tempInfo;
        }
    }

    /// <summary>
    /// Returns the effect template itself from goUIEffect after setting sorting orders on it, so
    /// the change stays on the template and is copied by every later Instantiate. Each renderer
    /// under it, inactive ones included, gets iSortOrder plus its position in
    /// GetComponentsInChildren order, with the root at position 0. With iSortOrder 10, a rendered
    /// root and two rendered children get 10, 11 and 12.
    /// </summary>
    public GameObject ParticleObject(int iEffIdx, int iSortOrder)
    {
        GameObject tempObj = goUIEffect[iEffIdx];

        // An empty slot in goUIEffect yields null, which BM_CreateUIParticle treats as nothing to
        // show.
        if (tempObj == null) return null;

        if (tempObj.GetComponent<Renderer>() != null)
        {
            tempObj.GetComponent<Renderer>().sortingOrder = iSortOrder;
        }

        Transform[] tempTF = tempObj.GetComponentsInChildren<Transform>(true);
        for (int m = 0; m < tempTF.Length; m++)
        {
            if (tempTF[m].GetComponent<Renderer>() != null)
            {
                tempTF[m].GetComponent<Renderer>().sortingOrder = iSortOrder + m;
            }
        }

        return tempObj;
    }

    /// <summary>
    /// Coroutine, run through StartCoroutine, that spawns a copy of UI effect iEffIdx at local (x,
    /// y, z) under parent, on layer iLayer (5 by default). Effect 15 is moved by a tween until the
    /// tween finishes and is then destroyed. Other effects are destroyed after destTime when it is
    /// above zero; a destTime of zero leaves the copy alive.
    /// </summary>
    public IEnumerator BM_CreateUIParticle

        (int iEffIdx, Transform parent, float x, float y, float z, int sortOrder, float destTime = 0.0f, int iLayer = 5)
    {
        GameObject tempGo2 = ParticleObject(iEffIdx, sortOrder);
        if (tempGo2 == null)
            yield break;

        GameObject tempGo = GameObject.Instantiate(tempGo2);
        int iCurLayer = tempGo.layer;
        // The copy and all its children are relayered only when the root's layer differs from
        // iLayer.
        if (!iCurLayer.Equals(iLayer))
            SetLayerRecursive(tempGo, iLayer);

        if (parent != null)
            tempGo.transform.parent = parent;

        // Set after parenting, so the coordinates are relative to parent; with a null parent they
        // are world coordinates.
        tempGo.transform.localPosition = new Vector3(x, y, z);

        switch(iEffIdx)
        {
            case 13:
                // Only effect 13 has its scale reset; reparenting keeps world scale, so the other
                // effects keep whatever local scale that produces.
                tempGo.transform.localScale = Vector3.one;
                break;
        }

        BM_cTweener tween = null;
        switch(iEffIdx)
        {
            #region EloadingRunningTween
            case 15:
                tween = new BM_cTweener(tempGo.transform, new Vector3(171.5f, -76, 0), 15.0f);
                // The tween gets one Update per frame, and the coroutine yields each frame until
                // BM_Finished.
                while (!tween.BM_Finished)
                {
                    tween.Update();
                    yield return null;
                }

                tween = null;

                GameObject.Destroy(tempGo);

                break;
            #endregion

            default:
                if (destTime > 0.0f)
                    GameObject.Destroy(tempGo, destTime);
                break;
        }

        // The coroutine then waits destTime seconds before it ends; for effect 15 this wait starts
        // after the tween and the destroy.
        yield return new WaitForSeconds(destTime);

    }

    /// <summary>
    /// Puts go and everything under it on layer iLayer.
    /// </summary>
    public static void SetLayerRecursive(GameObject go, int iLayer)
    {
        // The array includes go itself and inactive children.
        Transform[] trChildren = go.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < trChildren.Length; i++)
        {
            trChildren[i].gameObject.layer = iLayer;
        }
    }

    /// <summary>
    /// Sizes the panel's clip (the see-through hole of a texture mask) to v2Size around v2Center.
    /// </summary>
    public void TextureMaskPanelControl(UIPanel clipPanel, Vector2 v2Center, Vector2 v2Size)
    {
        // baseClipRegion holds the centre x and y, then the width and height.
        clipPanel.baseClipRegion = new Vector4(v2Center.x, v2Center.y, v2Size.x, v2Size.y);
    }

    /// <summary>
    /// Moves the panel's clip so its centre is at v2Pos; the size stays.
    /// </summary>
    public void TextureMaskPanelOffset(UIPanel clipPanel, Vector2 v2Pos)
    {
        Vector4 v4Clip = clipPanel.baseClipRegion;
        clipPanel.baseClipRegion = new Vector4(v2Pos.x, v2Pos.y, v4Clip.z, v4Clip.w);
    }

    /// <summary>
    /// Creates the collection popup once from Resources/Prefab/Popup_Collection and parks it. It is
    /// then attached to the Popup node of the scene's UI controller: BM_cUIController for the world
    /// map and lobby, BM_cUIPVPController for PvP. In 0_InGame and unlisted scenes it stays parked
    /// under this controller, and in every case it ends hidden.
    /// </summary>
    public void BM_SetCollectionObject()
    {
        if (cCollectionUIObject == null)
        {
            cCollectionUIObject = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Popup_Collection")).GetComponent<BM_cCharacterCollectUI>();
            BM_ReturnCollectObject();
        }

        switch (strSceneName)
        {
            case "0_World_Map":
            case "0_Lobby":
                BM_cUIController.Instance.cCollectionUI = cCollectionUIObject;
                cCollectionUIObject.transform.parent = BM_cUIController.Instance.transform.FindChild("Popup");
                break;

            case "0_InGame":
                break;

            case "0_PVP":
                GameObject.FindObjectOfType<BM_cUIPVPController>().cCollectionUI = cCollectionUIObject;
                cCollectionUIObject.transform.parent = GameObject.FindObjectOfType<BM_cUIPVPController>().transform.FindChild("Popup");
                break;
        }

        cCollectionUIObject.gameObject.SetActive(false);
    }

    public void BM_ReturnCollectObject()
    {
        // The popup is put under this controller's transform instead of a scene's UI, with
        // position and scale reset and the popup hidden.
        cCollectionUIObject.transform.parent = base.transform;
        cCollectionUIObject.transform.localPosition = Vector3.zero;
        cCollectionUIObject.transform.localScale = Vector3.one;
        cCollectionUIObject.gameObject.SetActive(false);
    }

    /// <summary>
    /// Creates and parks the message popup the same way, then attaches it to the lobby and world
    /// map's BM_cUIController or to PvP's BM_cUIPVPController. In PvP it also hides a button found
    /// by a fixed scene path, so that object must exist there. Unlike the other two setters, this
    /// one does not hide the popup at the end; it is hidden only when first created.
    /// </summary>
    public void BM_SetMessageObject()
    {
        if (cMessageUIObject == null)
        {
            cMessageUIObject = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Popup_Message")).GetComponent<BM_cMessageUI>();
            BM_ReturnMessageObject();
        }

        switch (strSceneName)
        {
            case "0_Lobby":
            case "0_World_Map":
                cMessageUIObject.transform.parent = BM_cUIController.Instance.transform.FindChild("Popup");
                BM_cUIController.Instance.cMessageUI = cMessageUIObject;
                break;

            case "0_PVP":
                cMessageUIObject.transform.parent = GameObject.FindObjectOfType<BM_cUIPVPController>().transform.FindChild("Popup");
                GameObject.FindObjectOfType<BM_cUIPVPController>().cMsgUI = cMessageUIObject;
                GameObject.Find("UI_PVP/UI_Buttons/BotObject/Button_VungleAd").SetActive(false);
                break;

        }
    }

    /// <summary>
    /// Same pattern for the shop popup. 0_InGame also attaches it to BM_cUIController's Popup node,
    /// so that scene needs that controller.
    /// </summary>
    public void BM_SetShopObject()
    {
        if (cShopUIObject == null)
        {
            cShopUIObject = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Popup_Shop_New")).GetComponent<BM_cShopUI>();
            BM_ReturnShopObject();
        }

        switch (strSceneName)
        {
            case "0_World_Map":
            case "0_Lobby":
                cShopUIObject.transform.parent = BM_cUIController.Instance.transform.FindChild("Popup");
                BM_cUIController.Instance.cShopUI = cShopUIObject;
                break;

            case "0_InGame":
                cShopUIObject.transform.parent = BM_cUIController.Instance.transform.FindChild("Popup");
                BM_cUIController.Instance.cShopUI = cShopUIObject;
                break;

            case "0_PVP":
                cShopUIObject.transform.parent = GameObject.FindObjectOfType<BM_cUIPVPController>().transform.FindChild("Popup");
                GameObject.FindObjectOfType<BM_cUIPVPController>().cShopUI = cShopUIObject;
                break;
        }

        cShopUIObject.gameObject.SetActive(false);
    }

    /// <summary>
    /// Parks cPVPUserInfo under this controller with position and scale reset, and hides it.
    /// </summary>
    public void BM_ReturnPVPUserInfo()
    {
        cPVPUserInfo.transform.parent = base.transform;
        cPVPUserInfo.transform.localPosition = Vector3.zero;
        cPVPUserInfo.transform.localScale = Vector3.one;
        cPVPUserInfo.gameObject.SetActive(false);
    }

    public void BM_ReturnShopObject()
    {
        cShopUIObject.transform.parent = base.transform;
        cShopUIObject.transform.localPosition = Vector3.zero;
        cShopUIObject.transform.localScale = Vector3.one;
        cShopUIObject.gameObject.SetActive(false);
    }

    /// <summary>
    /// Parks the message popup under this controller and hides it, so it outlives the scene.
    /// </summary>
    public void BM_ReturnMessageObject()
    {
        cMessageUIObject.transform.parent = base.transform;
        cMessageUIObject.transform.localPosition = Vector3.zero;
        cMessageUIObject.transform.localScale = Vector3.one;
        cMessageUIObject.gameObject.SetActive(false);
    }
}

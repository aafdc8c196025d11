/*
 * Drives the in-game HUD: it animates the PVP result rank gauge, spawns floating number labels,
 * formats the move and timer labels, slides the mode panels in and out, refreshes the main panel's
 * event and heart timers, caches the result popup character slots and shows or hides a black
 * backdrop. iUIModeIdx is shared state that selects which panel in ar_goUIMode is current and
 * which labels BM_SetLbMoveCount and BM_SetLbTimer write to. bChangeUIMode blocks a second panel
 * switch while one is still running. m_ieCountTime holds the countdown loop. Opening the main
 * panel starts that loop and closing it stops it. The IEnumerator methods do nothing unless passed
 * to StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;

public partial class BM_cUI_Ingame : MonoSingleton<BM_cUI_Ingame>
{
    #region PVP Result RankUp Info
    /// <summary>
    /// PVP 결과창 랭크업 EVENT 표현
    /// </summary>
    private IEnumerator SetPVPResultRankupData(int iBeforeScore, int iGetScore, float fDelay = 0.0f)
    {
        // Holds off the whole gauge animation for fDelay seconds before any UI object is read or
        // changed.
        yield return new WaitForSeconds(fDelay);

        // Rank step for the score before the match. This is the medal shown first, and it is
        // raised one step at a time as the score counts up.
        int iCurUserLevel = MonoSingleton<BM_cAppController>.Instance.BM_GetRankStepFRankScore(iBeforeScore);

        // The same score is passed twice: the false/true pair gives the gauge fill ratio, and true
        // minus false fills the "#38" token of the rank-up text.
        int iStartCurLevelPoint = MonoSingleton<BM_cAppController>.Instance.BM_GetRankLvUpExp(iBeforeScore, false); //  레벨에 필요한 경험치범위
        int iMaxCurLevelPoint = MonoSingleton<BM_cAppController>.Instance.BM_GetRankLvUpExp(iBeforeScore, true);

        // Set only on a step where the rank step rises, and cleared again at the end of that
        // step's handling, so medal and grid updates run once per level gained.
        bool bLevelUp = false;
        //  Object
        UISlider cSlider = goPVPResult.transform.GetChild(1).FindChild("RankGauge").GetComponent<UISlider>();
        // Children 2, 3 and 5 of the popup's second child are fixed layout positions. Reordering
        // the prefab children breaks these lookups.
        GameObject goCurMedal = goPVPResult.transform.GetChild(1).GetChild(2).gameObject;
        GameObject goNextMedal = goPVPResult.transform.GetChild(1).GetChild(3).gameObject;
        UILabel cRankupLabel = goPVPResult.transform.GetChild(1).GetChild(5).GetComponent<UILabel>();
        GameObject goLevelupGem = goPVPResult.transform.GetChild(1).FindChild("UI_Logo_Button_Diamond").gameObject;        
        //  Init Info
        MonoSingleton<BM_cAppController>.Instance.BM_SetRankGrade(goCurMedal, iCurUserLevel);
        // Level 90 is handled as the top: no next medal and no gem reward are shown. Otherwise the
        // next medal and gem label show level + 1.
        if (iCurUserLevel == 90)
        {
            goNextMedal.SetActive(false);
            goLevelupGem.SetActive(false);
        }
        else
        {
            MonoSingleton<BM_cAppController>.Instance.BM_SetRankGrade(goNextMedal, (iCurUserLevel + 1));
            // Passes "+" and the next level to StrbString. For example, current level 12 gives "+"
            // and 13.
            goLevelupGem.transform.FindChild("lbDiamond_Count").GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.StrbString("+", iCurUserLevel + 1);
        }
        
        // Score after the match. The loop below walks from iBeforeScore up to this value one point
        // per frame, so before 120 and gain 15 take 15 frames. A gain of zero or less skips the
        // loop and leaves the starting ratio.
        int iTargetScore = iBeforeScore + iGetScore;
        // The float casts keep the division from truncating. For example, 30 and 120 give 0.25
        // instead of integer 0.
        float fGaugeRatio = (float)iStartCurLevelPoint / (float)iMaxCurLevelPoint;
        cSlider.value = fGaugeRatio;

        string strTempText = string.Empty;
        string strRankUpText = string.Empty;

        // Entry 245 of language table 10 is used as a template. It is searched for "#38" but never
        // changed, so each step can build fresh text from it.
        strRankUpText = ar_sLanguage[10][245].strOutString;
        if (strRankUpText.Contains("#38"))
        {
            strTempText = strRankUpText.Replace("#38", (MonoSingleton<BM_cAppController>.Instance.BM_GetRankLvUpExp(iBeforeScore, true) - MonoSingleton<BM_cAppController>.Instance.BM_GetRankLvUpExp(iBeforeScore, false)).ToString());
        }

        cRankupLabel.text = strTempText;

        // Each pass adds exactly one point, refreshes label, gauge and medals, then yields a frame
        // at the bottom, so the animation length grows with the points gained.
        while (iBeforeScore < iTargetScore)
        {
            iBeforeScore++;

            // Rebuilt from the unchanged template on every point, so the number always matches the
            // current iBeforeScore.
            if( strRankUpText.Contains( "#38" ) )
            {
                strTempText = strRankUpText.Replace("#38", (MonoSingleton<BM_cAppController>.Instance.BM_GetRankLvUpExp(iBeforeScore, true) - MonoSingleton<BM_cAppController>.Instance.BM_GetRankLvUpExp(iBeforeScore, false)).ToString());
            }
            cRankupLabel.text = strTempText;

            // The gauge ratio is recomputed from the new score on each point, using the same
            // false/true pair as the initial ratio.
            fGaugeRatio = (float)MonoSingleton<BM_cAppController>.Instance.BM_GetRankLvUpExp(iBeforeScore, false) / (float)MonoSingleton<BM_cAppController>.Instance.BM_GetRankLvUpExp(iBeforeScore, true);
            cSlider.value = fGaugeRatio;
            
            // Compares the rank step of the new score with the tracked level. Because the score
            // moves one point at a time, the level is raised by at most one per pass.
            if (MonoSingleton<BM_cAppController>.Instance.BM_GetRankStepFRankScore(iBeforeScore) > iCurUserLevel)
            {
                bLevelUp = true;
                iCurUserLevel++;
            }

            if (bLevelUp)
            {
                // Moves the current medal to the new level and advances the next medal. At 90 the
                // next medal is hidden instead.
                MonoSingleton<BM_cAppController>.Instance.BM_SetRankGrade(goCurMedal, iCurUserLevel);
                
                if (iCurUserLevel == 90)
                {
                    goNextMedal.SetActive(false);
                }
                else
                {
                    MonoSingleton<BM_cAppController>.Instance.BM_SetRankGrade(goNextMedal, (iCurUserLevel + 1));
                }

                // Empties the bar at the level change. The next pass overwrites it with the ratio
                // for the new score.
                cSlider.value = 0.0f;
                
                // Looks for the result grid row whose name matches the first PVP user entry,
                // stores the new medal level there and refreshes only that cell. break stops at
                // the first match.
                for (int i = 0; i < cItemGrid_Result.m_listData.Count; ++i)
                {
                    if (((BM_cItemPVPResult)cItemGrid_Result.GetCellData(i)).strResultUserName.Equals(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].strPvpInfoUserName))
                    {
                        ((BM_cItemPVPResult)cItemGrid_Result.GetCellData(i)).iPvpMedalNum = iCurUserLevel;
                        cItemGrid_Result.UpdateCellData(i);
                        break;
                    }
                }
                // Clearing here means a later point only triggers the medal refresh if the rank
                // step rises again.
                bLevelUp = false;
            }
            
            yield return null;
        }

        // Short pause after the count finishes, before the level-up message can appear.
        yield return new WaitForSeconds(0.2f);

        // Shown only when m_iLvUpCheckGem is positive. Entry 246 is the body, with "#34" replaced
        // by the final level, and entry 82 is the title.
        if (m_iLvUpCheckGem > 0)
        {
            string strMsgText = ar_sLanguage[10][246].strOutString;
            if (strMsgText.Contains("#34"))
            {
                strMsgText = strMsgText.Replace("#34", iCurUserLevel.ToString());
            }

            MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(ar_sLanguage[10][82].strOutString, strMsgText, BM_eMsgboxType.eMSG_OK, null, null);

            // Uses the final level after counting. At 90 the next medal and gem are hidden;
            // otherwise the gem label moves to the level after the final one.
            if (iCurUserLevel == 90)
            {
                goNextMedal.SetActive(false);
                goLevelupGem.SetActive(false);
            }
            else
            {
                goLevelupGem.transform.FindChild("lbDiamond_Count").GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.StrbString("+", iCurUserLevel + 1);
            }
        }
    }

	/// <summary>
	/// Builds a floating number as a new "NumEff" object with its own UIPanel at sorting order 1,
	/// parented under the "Ingame_UI" child. iKind 0 to 3 picks the font type, and any other value
	/// keeps the _eMOVE default. Nothing here destroys or animates the object; it is handed back to
	/// the caller.
	/// </summary>
	public GameObject GoEffectNum(int iKind, int iValue, Color color, Vector3 v3StartPos, Vector3 v3Scale)
	{
		BM_cUILabel._eNumFontType eFontType = BM_cUILabel._eNumFontType._eMOVE;
		switch (iKind)
		{
			case 0: eFontType = BM_cUILabel._eNumFontType._eMOVE; 	break;
			case 1: eFontType = BM_cUILabel._eNumFontType._eSCORE; 	break;
			case 2: eFontType = BM_cUILabel._eNumFontType.eNORMALNUM; break;
			case 3: eFontType = BM_cUILabel._eNumFontType.eCONTNUM; 	break;
		}
		
		GameObject goTemp = new GameObject("NumEff");
		UIPanel cPanel = goTemp.AddComponent<UIPanel>();
		cPanel.sortingOrder = 1;
		// Layer 5 is Unity's built-in UI layer.
		goTemp.layer = 5;
		goTemp.transform.parent = this.gameObject.transform.FindChild("Ingame_UI");
		goTemp.transform.localScale = v3Scale;
		goTemp.transform.localPosition = v3StartPos;
		
		BM_cUILabel cLabelNum = goTemp.AddComponent<BM_cUILabel>();		
		cLabelNum.eFontType = eFontType;
		cLabelNum.iFontSize = 30;
		// Borrows the atlas of the move-count label so the number uses the same font sprites.
		cLabelNum.cAtlas = lbCurMove.cAtlas;
		cLabelNum.eAlign  = BM_cUILabel._eAlignMode._eCENTER;		

		// Gives every child sprite present at this point the shared atlas and the requested
		// colour.
		for (int i = 0; i < goTemp.transform.childCount; i++)
		{
			goTemp.transform.GetChild(i).GetComponent<UISprite>().atlas = cLabelNum.cAtlas;
			goTemp.transform.GetChild(i).GetComponent<UISprite>().color = color;
		}

		StringBuilder builder = new StringBuilder();
		
		// Only positive values get "+". Zero and negative values get "-", followed by the
		// magnitude from Math.Abs, so -5 gives "-5" and 0 gives "-0".
		if (iValue > 0)
		{
			builder.Append("+");
		}
		else
		{
			builder.Append("-");
		}
		
		builder.Append(System.Math.Abs(iValue));
		cLabelNum.strText = builder.ToString();	

		return goTemp;
	}
	
	/// <summary>
	/// Negative counts are ignored, and only mode 0 writes the move label. Counts of 100 or more
	/// are drawn at 0.5 scale instead of 0.7, for example 99 at 0.7 and 100 at 0.5.
	/// </summary>
	public void BM_SetLbMoveCount(int iMoveCount)
	{
		if (iMoveCount < 0)	return;
		
		switch(iUIModeIdx)
		{
		case 0:
			if (iMoveCount < 100)
			{
				lbCurMove.transform.localScale = new Vector3(0.7f, 0.7f, 1);
			}
			else
			{
				lbCurMove.transform.localScale = new Vector3(0.5f, 0.5f, 1);
			}
			
			lbCurMove.strText = iMoveCount.ToString();
			break;
		}
	}

	public void BM_SetLbTimer(float fTime)
	{
		if (fTime < 0) return;
		
		// Splits seconds into whole minutes, seconds within the minute and hundredths. For
		// example, 75.437 gives minute 1, seconds 15 and fraction 43.
		float time = fTime/60;
		var minute = (int)time;
		var seconds = (int)fTime % 60;
		var fraction = (int)(fTime * 100) % 100;
		
        string time_txt = string.Empty;

        // Mode 1: under a minute the label shows "SS", and the hundredths label moves to x 115
        // when it sits right of 150. From one minute on it shows "MM:SS", and the hundredths label
        // moves to x 250. The 150 test moves the label only when it is on the wrong side.
        if (iUIModeIdx == 1)
        {
		    if (minute < 1)
		    {
			    time_txt = seconds.ToString("D2");
                Vector3 v3MilisecPos = lbMilisecLabel.transform.localPosition;
                if (v3MilisecPos.x > 150.0f)
                {
                    lbMilisecLabel.transform.localPosition = new Vector3(115.0f, -20.0f, 0);
                }
		    }
		    else
		    {
			    time_txt = MonoSingleton<BM_cAppController>.Instance.StrbString(minute.ToString("D2"), ":", seconds.ToString("D2"));
                Vector3 v3MilisecPos = lbMilisecLabel.transform.localPosition;
                if (v3MilisecPos.x < 150.0f)
                {
                    lbMilisecLabel.transform.localPosition = new Vector3(250.0f, -20.0f, 0);
                }
		    }

		    lbTimeLabel.text = time_txt;
		    lbMilisecLabel.text = MonoSingleton<BM_cAppController>.Instance.StrbString(".", fraction.ToString("D2"));
        }
        else if (iUIModeIdx == 2)
        {            
            // Mode 2 writes one combined label. seconds/10 is zero only below 10 s, so 7.25 shows
            // "7.25", 15.43 shows "15.43" and 75.43 shows "1:15.43" with an unpadded minute. Any
            // other mode changes nothing.
            int iNum = 0;
            if ((minute < 1))
            {
                iNum = seconds/10;
                if( iNum == 0 )
                {
                   lbPVPTimer.text = MonoSingleton<BM_cAppController>.Instance.StrbString(seconds, ".", fraction.ToString("D2")); 
                }else
                {
                    lbPVPTimer.text = MonoSingleton<BM_cAppController>.Instance.StrbString(seconds.ToString("D2"), ".", fraction.ToString("D2"));
                }                                
            }
            else
            {
                lbPVPTimer.text =  MonoSingleton<BM_cAppController>.Instance.StrbString(minute, ":", seconds.ToString("D2"), ".", fraction.ToString("D2"));
            }
            // The first child sprite of the PVP timer is turned on at every mode 2 update.
            lbPVPTimer.transform.GetChild(0).GetComponent<UISprite>().enabled = true;            
        }        
	}
    #endregion PVP Result RankUp Info

  #region UI Mode
    #region BM_SetUIMode - Coroutine Function
    /// <summary>
    /// Switches the visible HUD panel. Every panel has a top child at index 0, and some have a
    /// bottom child at index 1. A panel is parked off screen by moving its top 300 up and its
    /// bottom 300 down, and it is shown by playing the open clips and then snapping both children
    /// to zero. iSetMode picks the target panel and iState picks how the switch is animated.
    /// </summary>
    public IEnumerator BM_SetUIMode(int iSetMode, int iState)
	{
		// Returns at once while another switch is running or when no current mode is set.
		if (bChangeUIMode)
			yield break;

        if (iUIModeIdx < 0)
            yield break;

        switch (iSetMode)
        {
        // The main panel is opened and closed in place and never changes iUIModeIdx or
        // bChangeUIMode.
        case (int)UImode.ImW_MAIN:
        {
            switch (iState)
            {
            case 0:
            {
                this.ar_goUIMode[iSetMode].transform.GetChild(0).GetComponent<Animation>().PlayQueued("UI_Top_Closed");
                // Waits the full close clip plus 0.1 s, so the panel is deactivated only after the
                // clip ends. The countdown stops with it.
                yield return new WaitForSeconds(this.ar_goUIMode[iSetMode].transform.GetChild(0).GetComponent<Animation>()["UI_Top_Closed"].length + 0.1f);
                if (m_ieCountTime != null)
                    StopCoroutine(m_ieCountTime);
                ar_goUIMode[iSetMode].SetActive(false);
            }
                break;			
            case 3:
            {
                if (!this.ar_goUIMode[iSetMode].activeInHierarchy)
                    this.ar_goUIMode[iSetMode].SetActive(true);
                    
                Vector3 vTempPos = this.ar_goUIMode[iSetMode].transform.GetChild(0).localPosition;
                // A top below y 100 means the panel is already in place, so nothing is replayed.
                // Only a parked top, at 300, goes on to the open path.
                if (vTempPos.y < 100.0f)
                    yield break;

                this.ar_goUIMode[iSetMode].transform.GetChild(0).GetComponent<Animation>().PlayQueued("UI_Top_Open");
                if (m_ieCountTime != null)
                    StopCoroutine(m_ieCountTime);
                // Any running countdown is stopped before a new one starts, so only one loop
                // writes the timer labels.
                m_ieCountTime = BM_CountTime();
                StartCoroutine(m_ieCountTime);
                // Refreshes the gem and spring values from the stored user info as the panel
                // opens.
                MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem);
                MonoSingleton<BM_cAppController>.Instance.BM_SetUserSpring(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSpring);

                yield return new WaitForSeconds(0.2f);
                // After 0.2 s, snaps the top and bottom of the panel at iUIModeIdx to their
                // resting place.
                this.ar_goUIMode[iUIModeIdx].transform.GetChild(0).localPosition = Vector3.zero;
                this.ar_goUIMode[iUIModeIdx].transform.GetChild(1).localPosition = Vector3.zero;
            }
                break;
            }
        }
            yield break;
        default:
        {
		    // Asking for the mode that is already current only replays its open clips. The bottom
		    // clip plays only if the panel has a second child.
		    if (iSetMode == iUIModeIdx)
            {
		        this.ar_goUIMode[iUIModeIdx].transform.GetChild(0).GetComponent<Animation>().PlayQueued("UI_Top_Open");
                if (this.ar_goUIMode[iUIModeIdx].transform.childCount > 1)
                {
                    this.ar_goUIMode[iUIModeIdx].transform.GetChild(1).GetComponent<Animation>().PlayQueued("UI_Bottom_Open");
                }                
                yield break;
            }

            // Set before the first wait and cleared after the state switch, so calls arriving
            // mid-transition exit at the guard.
            this.bChangeUIMode = true;

		    int iSaveMode = -1;
		    switch (iState)
		    {
		        // Closes the old panel, then switches iUIModeIdx before waiting, so other methods
		        // see the new mode during the transition. After 0.2 s it parks the old panel,
		        // opens the new one, and after another 0.2 s snaps the new panel to zero.
		        case 0: //  Normal
		            {
		                this.ar_goUIMode[iUIModeIdx].transform.GetChild(0).GetComponent<Animation>().PlayQueued("UI_Top_Closed");
                        if (ar_goUIMode[iUIModeIdx].transform.childCount > 1)
                        {
                            this.ar_goUIMode[iUIModeIdx].transform.GetChild(1).GetComponent<Animation>().PlayQueued("UI_Bottom_Closed");
                        }
                        
                        iSaveMode = iUIModeIdx;
                        iUIModeIdx = iSetMode;
                        yield return new WaitForSeconds(0.2f);

                        this.ar_goUIMode[iSaveMode].transform.GetChild(0).localPosition = Vector3.up * 300;
                        if (ar_goUIMode[iSaveMode].transform.childCount > 1)
                        {
                            this.ar_goUIMode[iSaveMode].transform.GetChild(1).localPosition = Vector3.down * 300;
                        }
                        this.ar_goUIMode[iUIModeIdx].transform.GetChild(0).GetComponent<Animation>().PlayQueued("UI_Top_Open");
                        if (ar_goUIMode[iUIModeIdx].transform.childCount > 1)
                        {
                            this.ar_goUIMode[iUIModeIdx].transform.GetChild(1).GetComponent<Animation>().PlayQueued("UI_Bottom_Open");
                        }                        
                    
                        yield return new WaitForSeconds(0.2f);
                        this.ar_goUIMode[iUIModeIdx].transform.GetChild(0).localPosition = Vector3.zero;
                        if (ar_goUIMode[iUIModeIdx].transform.childCount > 1)
                        {
                            this.ar_goUIMode[iUIModeIdx].transform.GetChild(1).localPosition = Vector3.zero;
                        }                        
		            }
		            break;
		        // Same as state 0 except that no open clips play. The new panel is snapped to zero
		        // as soon as the old one is parked.
		        case 1: //  fisrt Top
		            {
		                this.ar_goUIMode[iUIModeIdx].transform.GetChild(0).GetComponent<Animation>().PlayQueued("UI_Top_Closed");

                        if (ar_goUIMode[iUIModeIdx].transform.childCount > 1)
                        {
                            this.ar_goUIMode[iUIModeIdx].transform.GetChild(1).GetComponent<Animation>().PlayQueued("UI_Bottom_Closed");
                        }
                        
                        iSaveMode = iUIModeIdx;
                        iUIModeIdx = iSetMode;
                        yield return new WaitForSeconds(0.2f);

                        this.ar_goUIMode[iSaveMode].transform.GetChild(0).localPosition = Vector3.up * 300;
                        if (ar_goUIMode[iSaveMode].transform.childCount > 1)
                        {
                            this.ar_goUIMode[iSaveMode].transform.GetChild(1).localPosition = Vector3.down * 300;
                        }
                        this.ar_goUIMode[iUIModeIdx].transform.GetChild(0).localPosition = Vector3.zero;
                        if (ar_goUIMode[iUIModeIdx].transform.childCount > 1)
                        {
                            this.ar_goUIMode[iUIModeIdx].transform.GetChild(1).localPosition = Vector3.zero;
                        }                        
		            }
		            break;
		        // After parking the old panel, plays the close clips on the new panel as well and
		        // leaves its position as it is. The new panel's bottom child is accessed without
		        // the child-count check used elsewhere.
		        case 2: //  first Bottom
		        {
		            this.ar_goUIMode[iUIModeIdx].transform.GetChild(0).GetComponent<Animation>().PlayQueued("UI_Top_Closed");
                    if (ar_goUIMode[iUIModeIdx].transform.childCount > 1)
                    {
                        this.ar_goUIMode[iUIModeIdx].transform.GetChild(1).GetComponent<Animation>().PlayQueued("UI_Bottom_Closed");
                    }
                    
                    iSaveMode = iUIModeIdx;
                    iUIModeIdx = iSetMode;
                    
		            yield return new WaitForSeconds(0.2f);

                    this.ar_goUIMode[iSaveMode].transform.GetChild(0).localPosition = Vector3.up * 300;
                    if (ar_goUIMode[iSaveMode].transform.childCount > 1)
                    {
                        this.ar_goUIMode[iSaveMode].transform.GetChild(1).localPosition = Vector3.down * 300;
                    }

		            this.ar_goUIMode[iUIModeIdx].transform.GetChild(0).GetComponent<Animation>().PlayQueued("UI_Top_Closed");
                    this.ar_goUIMode[iUIModeIdx].transform.GetChild(1).GetComponent<Animation>().PlayQueued("UI_Bottom_Closed");
                }
		            break;
		        // Switches the index at once without closing clips on the old panel. It resets PVP
		        // state if needed, parks the old panel, then plays the open clips on the new one.
		        case 3: //  first Normal
		            //  UI의 위치를 먼저 바꿔주고 들어오도록 애니메이션을 조정해준다.
		        {
		            iSaveMode = iUIModeIdx;
		            iUIModeIdx = iSetMode;
		            //  PVP 모드시 병아리 위치값 초기화
                    if (iUIModeIdx == (int)UImode.ImW_PVP && MonoSingleton<BM_cGameController>.Instance.m_iPVPStage > 0)
		            {
                        // Hides all four portraits, resets cMyProgressGauge to 0, and starts one
                        // icon-moving coroutine for each PVP player. Only index 0 is flagged as
                        // the user's own character.
                        for (int i = 0; i < 4; i++)
                        {
                            arGoPortrait[i].SetActive(false);
                        }

                        bool bMyChar = false;
                        for (int i = 0; i < MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; i++)
                        {
                            if (i == 0)
                                bMyChar = true;
                            else
                                bMyChar = false;
                            //  set start position
                            cMyProgressGauge.value = 0;
                            StartCoroutine(BM_AutoMovePVPIcon(i, bMyChar));

                        }
		                //  PVP 모드시 순위위치 초기화
                        switch (MonoSingleton<BM_cGameController>.Instance.m_iPVPMode)
		                {
                            // Only the 3vs3 mode resets rankings, each to index + 1, so player 0
                            // starts at rank 1.
                            case (int)BM_cGameController.ePVPMode.BASIC_3VS3:
                                BM_SetPvpIconActive();
                                for (int i = 0; i < MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; i++)
		                        {
                                    BM_SetPvpIconRanking(i, i + 1);
                                }
                                break;
		                }
		            }

                    this.ar_goUIMode[iSaveMode].transform.GetChild(0).localPosition = Vector3.up * 300;
                    if (ar_goUIMode[iSaveMode].transform.childCount > 1)
                    {
		                switch (iUIModeIdx)
		                {
		                    case (int)UImode.ImW_PVP:
		                        {
                                    this.ar_goUIMode[iSaveMode].transform.GetChild(1).localPosition = Vector3.down * 300;

                                    // This mode check reads m_iPVPMode from BM_cAppController. In
                                    // time attack, the first five children under the PVP bottom
                                    // panel's first child are hidden.
                                    if (MonoSingleton<BM_cAppController>.Instance.m_iPVPMode == (int)BM_cGameController.ePVPMode.TIME_ATTACK)
                                    {
	                                    for (int i = 0; i < 5; i++)
	                                    {
		                                    this.ar_goUIMode[iUIModeIdx].transform.GetChild(1).GetChild(0).GetChild(i).gameObject.SetActive(false);
                                        }
                                    }
                                }
		                        break;
		                    default:
                                this.ar_goUIMode[iSaveMode].transform.GetChild(1).localPosition = Vector3.down * 300;
                                break;
		                }
		            }

                    this.ar_goUIMode[iUIModeIdx].transform.GetChild(0).GetComponent<Animation>().PlayQueued("UI_Top_Open");
                    this.ar_goUIMode[iUIModeIdx].transform.GetChild(1).GetComponent<Animation>().PlayQueued("UI_Bottom_Open");
                    yield return new WaitForSeconds(0.2f);

                    this.ar_goUIMode[iUIModeIdx].transform.GetChild(0).localPosition = Vector3.zero;
                    this.ar_goUIMode[iUIModeIdx].transform.GetChild(1).localPosition = Vector3.zero;
                }
                    break;
                }
                this.bChangeUIMode = false;
            }
            break;
        }		
	}

	#region Countdown
	/// <summary>
	/// Keeps the running countdown enumerator so BM_SetUIMode can stop that exact coroutine before
	/// starting another.
	/// </summary>
	private IEnumerator m_ieCountTime;
	
    /// <summary>
    /// Endless loop that refreshes the main panel's top bar every 0.2 s. With an active event it
    /// shows the event timer (child 3) and hides the heart block (child 0), and the reverse without
    /// one. It never ends by itself and stops only through StopCoroutine.
    /// </summary>
    private IEnumerator BM_CountTime()
	{
		while (true)
		{
			if (MonoSingleton<BM_cAppController>.Instance.m_sEventData.iIsActiveCurEvent == 0)
			{
				// The activeInHierarchy checks call SetActive only when the state actually
				// differs.
				if (ar_goUIMode[(int)UImode.ImW_MAIN].transform.GetChild(0).GetChild(3).gameObject.activeInHierarchy)
					ar_goUIMode[(int)UImode.ImW_MAIN].transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
					
				if (!ar_goUIMode[(int)UImode.ImW_MAIN].transform.GetChild(0).GetChild(0).gameObject.activeInHierarchy)
					ar_goUIMode[(int)UImode.ImW_MAIN].transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
			}
			else
			{
				if (!ar_goUIMode[(int)UImode.ImW_MAIN].transform.GetChild(0).GetChild(3).gameObject.activeInHierarchy)
					ar_goUIMode[(int)UImode.ImW_MAIN].transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
					
				if (ar_goUIMode[(int)UImode.ImW_MAIN].transform.GetChild(0).GetChild(0).gameObject.activeInHierarchy)
					ar_goUIMode[(int)UImode.ImW_MAIN].transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
			}
		
			//Special Bonus
			if (MonoSingleton<BM_cAppController>.Instance.m_sEventData.iIsActiveCurEvent > 0)
			{
				var sEventData = MonoSingleton<BM_cAppController>.Instance.m_sEventData;
				
				// From one hour on the text is "H:MM:SS", for example 1 h 5 min 9 s gives
				// "1:05:09". Otherwise it is "MM:SS", giving "05:09". TimeSpan.Hours excludes
				// whole days.
				if (sEventData.spLeftEventTime.Hours > 0)
				{
					ar_goUIMode[(int)UImode.ImW_MAIN].transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.StrbString(
						sEventData.spLeftEventTime.Hours.ToString("D1"), ":", 
						sEventData.spLeftEventTime.Minutes.ToString("D2"), ":", 
						sEventData.spLeftEventTime.Seconds.ToString("D2"));
				}
				else
				{
					ar_goUIMode[(int)UImode.ImW_MAIN].transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.StrbString(
						sEventData.spLeftEventTime.Minutes.ToString("D2"), ":",
						sEventData.spLeftEventTime.Seconds.ToString("D2"));
				}
			}	
			else
			{
				//릴라이프 시간 제한이 없을 시
                if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.bTimeLimitHeart)
                {
                    // In this state the count reads "--" and the recovery timer is always visible.
                    ar_goUIMode[(int)UImode.ImW_MAIN].transform.GetChild(0).GetChild(0).FindChild("Count").GetComponent<UILabel>().text = "--";
                    
                    if (!ar_goUIMode[(int)UImode.ImW_MAIN].transform.GetChild(0).GetChild(0).FindChild("CountDown_Back").gameObject.activeInHierarchy)
                        ar_goUIMode[(int)UImode.ImW_MAIN].transform.GetChild(0).GetChild(0).FindChild("CountDown_Back").gameObject.SetActive(true);
                    
                    ar_goUIMode[(int)UImode.ImW_MAIN].transform.GetChild(0).GetChild(0).FindChild("CountDown_Back/Timer").GetComponent<UILabel>().text = 
                        MonoSingleton<BM_cAppController>.Instance.StrbString(
                                MonoSingleton<BM_cAppController>.Instance.spLeftRecoverRed.Minutes.ToString("D2") , ":", 
                                MonoSingleton<BM_cAppController>.Instance.spLeftRecoverRed.Seconds.ToString("D2"));
                }
                else
                {
                    // The bonus is appended after a "+" only when nonzero, so 5 red hearts with 2
                    // bonus give "5+2", and with no bonus just "5".
                    if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iRedBonusHeart == 0)
                    {
                        ar_goUIMode[(int)UImode.ImW_MAIN].transform.GetChild(0).GetChild(0).FindChild("Count").GetComponent<UILabel>().text =
                            MonoSingleton<BM_cAppController>.Instance.sUserInfo.iRedHeart.ToString();
                    }   else
                    {
                        ar_goUIMode[(int)UImode.ImW_MAIN].transform.GetChild(0).GetChild(0).FindChild("Count").GetComponent<UILabel>().text = 
                            MonoSingleton<BM_cAppController>.Instance.StrbString(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iRedHeart, "+", MonoSingleton<BM_cAppController>.Instance.sUserInfo.iRedBonusHeart);
                    }

                    // With hearts full, the timer text is cleared and its background hidden.
                    // Otherwise the background is kept visible and shows the recovery time as
                    // "MM:SS".
                    if (MonoSingleton<BM_cAppController>.Instance.BM_IsFullRedHeart)
                    {
                        ar_goUIMode[(int)UImode.ImW_MAIN].transform.GetChild(0).GetChild(0).FindChild("CountDown_Back/Timer").GetComponent<UILabel>().text = string.Empty;
                        ar_goUIMode[(int)UImode.ImW_MAIN].transform.GetChild(0).GetChild(0).FindChild("CountDown_Back").gameObject.SetActive(false);
                    }
                    else
                    {
                        if (!ar_goUIMode[(int)UImode.ImW_MAIN].transform.GetChild(0).GetChild(0).FindChild("CountDown_Back").gameObject.activeInHierarchy)
                            ar_goUIMode[(int)UImode.ImW_MAIN].transform.GetChild(0).GetChild(0).FindChild("CountDown_Back").gameObject.SetActive(true);

                        ar_goUIMode[(int)UImode.ImW_MAIN].transform.GetChild(0).GetChild(0).FindChild("CountDown_Back/Timer").GetComponent<UILabel>().text =
                            MonoSingleton<BM_cAppController>.Instance.StrbString(
                            MonoSingleton<BM_cAppController>.Instance.spLeftRecoverRed.Minutes.ToString("D2"), ":",
                            MonoSingleton<BM_cAppController>.Instance.spLeftRecoverRed.Seconds.ToString("D2"));
                    }
                }
			}			

			// The 0.2 s period sets how often the timer texts refresh.
			yield return new WaitForSeconds(0.2f);
		}
	}

    #endregion
    #endregion
    #endregion    
    #region UI Result Set Values

    /// <summary>
    /// True only during the frame in which the primary mouse button goes down.
    /// </summary>
    private bool bUIingameStartSkip
    {
        get
        {
            return Input.GetMouseButtonDown(0);
        }
    }

	/// <summary>
	/// Caches the three character slots of the success popup (row 0) and the fail popup (row 1),
	/// then blanks each slot's texture, star background and grade text. The third fail slot also
	/// supplies m_goFailFinger. Must run before code that reads ar_sResUICharset.
	/// </summary>
	public void SetResultUICharset()
	{
		Transform tranObj = null;
		for(int iWin = 0; iWin < ar_sResUICharset.GetLength(0); iWin ++)
		{
			switch(iWin)
			{
			case 0: tranObj = this.goStageSuccess.transform.FindChild("Popup_BG/StageInfo_TeamInfo_Back"); break;
			case 1: tranObj = this.goStageFail.transform.FindChild("Popup_BG/StageInfo_TeamInfo_Back"); break;
			}
			
			// The three slots are the first three children of the team info back. Fewer children
			// would make GetChild throw.
			for(int iPos = 0; iPos < 3; iPos++)
			{
				ar_sResUICharset[iWin, iPos].trTeamParent = tranObj.GetChild(iPos);
				ar_sResUICharset[iWin, iPos].texCharacter = tranObj.GetChild(iPos).FindChild("StageInfo_Char_Icon").GetComponent<UITexture>();
				ar_sResUICharset[iWin, iPos].sprCharRankBG = tranObj.GetChild(iPos).FindChild("StageInfo_LevelStar").GetComponent<UISprite>();
				ar_sResUICharset[iWin, iPos].lbCharRank = tranObj.GetChild(iPos).FindChild("StageInfo_LevelStar/lbGrade").GetComponent<UILabel>();
				
				ar_sResUICharset[iWin, iPos].texCharacter.mainTexture = null;
				ar_sResUICharset[iWin, iPos].sprCharRankBG.enabled = false;
				ar_sResUICharset[iWin, iPos].lbCharRank.text = string.Empty;
				
				if( iWin == 1 && iPos == 2 )
				{
					m_goFailFinger = tranObj.GetChild(iPos).FindChild("StageGreenBackFinger").gameObject;
				}
			}
		}
	}
    #endregion    

    /// <summary>
    /// Starts the mission info tween and calls Setting_StageKind(1, 1) on the game controller.
    /// </summary>
    public void EndTalkEvent()
    {
        StartCoroutine(TweenMissionInfoReady());
        MonoSingleton<BM_cGameController>.Instance.Setting_StageKind(1, 1);
    }
	 
    #region Popup Ingame Functions	
	/// <summary>
	/// Showing activates the backdrop and fades it in; the result type also raises it to depth 9
	/// and sorting order 25. Hiding with the result type restores depth 6 and sorting order 10
	/// without a fade, and after a successful game returns to the main panel in normal state.
	/// Hiding with type 0 fades out and deactivates when the fade ends.
	/// </summary>
	public void OpenBgBlack(bool bplay, int iType = 0)
	{
		if (bplay)
		{
			goBgBlack.SetActive(true);
			switch(iType)
			{
				case (int)BM_cUIBase.eResultType.eResultType_Bg:
				{
					goBgBlack.GetComponent<UIPanel>().depth = 9;
					goBgBlack.GetComponent<UIPanel>().sortingOrder = 25;
				}
				break;
			}
			// The fade in plays for every type, including types with no matching case.
			goBgBlack.transform.GetChild(0).GetComponent<TweenAlpha>().PlayForward();
		}
		else
		{
			switch(iType)
			{
				case (int)BM_cUIBase.eResultType.eResultType_Bg:
				{
					goBgBlack.GetComponent<UIPanel>().depth = 6;
					goBgBlack.GetComponent<UIPanel>().sortingOrder = 10;
                    if (MonoSingleton<BM_cGameController>.Instance.iGameEnd == (int)BM_cGameController.eGameEnd.SUCCESS)
                        StartCoroutine(BM_SetUIMode((int)UImode.ImW_MAIN, (int)UI_State.UI_NORMAL));
				}
				break;
		
				case 0:
					// Deactivation waits for the reverse fade to finish instead of cutting the
					// backdrop off at once.
					goBgBlack.transform.GetChild(0).GetComponent<TweenAlpha>().PlayReverse();
					// The finish handler is added only once, so repeated closes do not stack
					// copies of it. It runs after every later play and acts only after a reverse one.
					if (goBgBlack.transform.GetChild(0).GetComponent<TweenAlpha>().onFinished.Count < 1)
			        {
				        EventDelegate.Add(goBgBlack.transform.GetChild(0).GetComponent<TweenAlpha>().onFinished, () =>
				        {
					        if (goBgBlack.transform.GetChild(0).GetComponent<TweenAlpha>().direction != AnimationOrTween.Direction.Reverse)
						        return;
					        // Restores depth 6 and sorting order 10, which the result type
					        // changes, then deactivates the backdrop once the fade-out has
					        // finished.
					        goBgBlack.GetComponent<UIPanel>().depth = 6;
					        goBgBlack.GetComponent<UIPanel>().sortingOrder = 10;
					        goBgBlack.SetActive(false);
				        }
				        );
			        }
					break;
			}
		}
	}
    #endregion Popup Ingame Functions    
}

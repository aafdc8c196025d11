/*
 * Runs the in-game popups: the stage result popup, the rank-up display and its share message, the
 * settings panel, the floating event texture and small button animations. A finished stage enters
 * through CallPopup, which records a clear and opens the success or fail popup. The result buttons
 * then go through BM_coRestart or BM_coBtnIngameResult to a replay, the world map or the PVP
 * screen, or first to the rank-up animation when bRankupScore is set. Shared flags order these
 * steps: m_bWinPopEnd marks that the popup's open animation has finished, and bUiIngameResetClick,
 * bUiIngameDropClick and bClickGoWldMap stop a repeated press from starting the same work again.
 * Most game state is read and written directly on the BM_cAppController and BM_cGameController
 * singletons.
 */
using UnityEngine;
using System.Collections;
public partial class BM_cUI_Ingame : MonoSingleton<BM_cUI_Ingame>
{
	/// <summary>
	/// Builds a localized title and message for the rank-up boast and sends it as a network request
	/// aimed at the friend at m_iRankUpLoseIdx, the one the player just passed.
	/// </summary>
	public void BM_RealSendShare()
	{
		string strTitle = ar_sLanguage[10][259].strOutString;
		string strMessage = ar_sLanguage[10][260].strOutString;
		// Each placeholder is filled only if the localized text contains it, so a translation may
		// leave any of them out.
		if( strMessage.Contains("#41"))
		{
			strMessage = strMessage.Replace("#41", MonoSingleton<BM_cAppController>.Instance.sUserInfo.strUserName);
		}
		if( strMessage.Contains("#42"))
		{
			// m_iIngameStageNum is zero-based, so stage index 4 shows as "5".
			strMessage = strMessage.Replace("#42", (MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum+1).ToString());
		}
		if( strMessage.Contains("#43"))
		{
			strMessage = strMessage.Replace("#43", BM_cScoreFont.BM_FormatString(MonoSingleton<BM_cGameController>.Instance.m_iGameScore.ToString(), ",", 3));
		}
		// The callback passed here returns at once, so nothing runs when the request completes.
		MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eMESSAGE_FBBOAST_REQ, 0, 0, delegate ()
		{
			return;
		}, strMessage, strTitle, MonoSingleton<BM_cAppController>.Instance.m_alStageFriends[m_iRankUpLoseIdx].lFbAccountIndex, 0, 0, 0, null);
	}
	
	/// <summary>
	/// Shows the player moving one place above a friend on the stage ranking, then plays a particle
	/// burst on the player's row after the animations have had time to run.
	/// </summary>
	public IEnumerator BM_PlayStageRankup()
	{
		goRankup.SetActive(true);
		goRankup.transform.FindChild("Button_Share/UI_Logo_Button_Share_Gold/lbDiamond_Count").GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.StrbString("+", 3);
		string strTemp = ar_sLanguage[10][51].strOutString;
		if( strTemp.Contains("#26"))
		{
			// #26 becomes the name of the friend who lost the place.
			strTemp = strTemp.Replace("#26", MonoSingleton<BM_cAppController>.Instance.m_alStageFriends[m_iRankUpLoseIdx].strFriendName);
		}
		goRankup.transform.FindChild("lb_Boast").GetComponent<UILabel>().text = strTemp;
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(93);
		// The first four children of each rank row are used by position: avatar texture (nested
		// one level deeper), rank number, name and score, so the prefab's child order must match.
		GameObject goUserRank = goRankup.transform.FindChild("RankUp_Me").gameObject; 
		MonoSingleton<BM_cAppController>.Instance.BM_SetMyAvatarImg(0, goUserRank.transform.GetChild(0).GetChild(0).GetComponent<UITexture>(), ref MonoSingleton<BM_cAppController>.Instance.Temptex);
		// With m_iRankUpIdx 0 the player's row reads "1" and the friend's row below reads "2"; the
		// player's own name is taken from the friend list at m_iRankUpIdx.
		goUserRank.transform.GetChild(1).GetComponent<UILabel>().text = (m_iRankUpIdx+1).ToString();
		goUserRank.transform.GetChild(2).GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.m_alStageFriends[m_iRankUpIdx].strFriendName;
		// The player's row shows the score just reached, while the friend's row shows that
		// friend's stored iCurStageScore.
		goUserRank.transform.GetChild(3).GetComponent<UILabel>().text = BM_cScoreFont.BM_FormatString(MonoSingleton<BM_cGameController>.Instance.m_iGameScore.ToString(), ",", 3);
		GameObject goFriendRank = goRankup.transform.FindChild("RankDown_Friend").gameObject;
		goFriendRank.transform.GetChild(0).GetChild(0).GetComponent<UITexture>().mainTexture = MonoSingleton<BM_cAppController>.Instance.m_alStageFriends[m_iRankUpLoseIdx].texFbUserImg;
		goFriendRank.transform.GetChild(1).GetComponent<UILabel>().text = (m_iRankUpIdx+2).ToString();
		goFriendRank.transform.GetChild(2).GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.m_alStageFriends[m_iRankUpLoseIdx].strFriendName;
		goFriendRank.transform.GetChild(3).GetComponent<UILabel>().text = BM_cScoreFont.BM_FormatString(MonoSingleton<BM_cAppController>.Instance.m_alStageFriends[m_iRankUpLoseIdx].iCurStageScore.ToString(), ",", 3);
		// All six animations start in the same frame so the swap plays as one motion.
		goRankup.transform.FindChild("RankUp_Toster").GetComponent<Animation>().Play();
		goRankup.transform.FindChild("RankDown_Friend").GetComponent<Animation>().Play();
		goRankup.transform.FindChild("RankUp_Me").GetComponent<Animation>().Play();
		goRankup.transform.FindChild("RankUp_Arrow_Down").GetComponent<Animation>().Play();
		goRankup.transform.FindChild("RankUp_Arrow_Up").GetComponent<Animation>().Play();
		goRankup.transform.FindChild("Rankup_Title").GetComponent<Animation>().Play();
		// The second sound and the particle wait 2.2 seconds so they fall after the swap
		// animations.
		yield return new WaitForSeconds(2.2f);
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(94);
		// The particle is placed at the player's row using its local position under goRankup, with
		// goRankup as parent.
		Vector3 effPos = goRankup.transform.FindChild("RankUp_Me").localPosition;
		StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_CreateUIParticle(14, goRankup.transform, effPos.x,  effPos.y, 0,  29));
	}
	
	/// <summary>
	/// Public entry that starts the open coroutine for a result popup; CallPopup picks which popup.
	/// </summary>
	public void CallPopupGo(GameObject goPopupObj)
	{
		StartCoroutine(Winpopup(goPopupObj));
	}

	/// <summary>
	/// Opens a stage result popup (success or fail) with its team slots and rank view; the close
	/// buttons act once m_bWinPopEnd is set after the open animation.
	/// </summary>
	private IEnumerator Winpopup(GameObject goPopupObj)
	{
		m_bWinPopEnd = false;
		// The black background is opened only if it is not already active, so a popup opened over
		// an existing dim does not restart it.
		if(!goBgBlack.activeInHierarchy)
			OpenBgBlack(true, 0);
		goPopupObj.SetActive(true);
		goPopupObj.GetComponent<Animation>().Play(clBottomOpen.name);
		goPopupObj.transform.FindChild("Popup_BG_Bottom").GetComponent<Animation>().Play(clBottomAddOpen.name);
		// The popup's second child must carry a BM_cRankViewUI; enabling it starts the rank view
		// with the popup.
		goPopupObj.transform.GetChild(1).GetComponent<BM_cRankViewUI>().enabled = true;
		InitResetResultCharInfo();
		// The star particle and m_bWinPopEnd wait for the bottom panel's open clip, so the close
		// buttons stay inactive until the full open animation has played.
		yield return new WaitForSeconds(clBottomAddOpen.length);
		StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_CreateUIParticle(1, goPopupObj.transform.FindChild("Popup_BG/StageInfo_Star"), 200.0f, 0.0f, 0.0f, 25, 0.0f, 5));
		m_bWinPopEnd = true;
	}
	
	/// <summary>
	/// Restart button on the result popup.
	/// </summary>
	private void UI_BTN_RESTART(GameObject goPopupObj)
	{
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);
		// bUiIngameResetClick is shared with BTN_ClosePopup and BTN_ReplayGame, so after any of
		// them has run, the other two return here as well.
		if( bUiIngameResetClick)
		{
			return;
		}
		bUiIngameResetClick = true;
		// Setting m_bWinPopEnd before the coroutine makes BM_coRestart always take its closing
		// branch from this button, even if the open animation was still playing.
		m_bWinPopEnd = true;
		StartCoroutine(BM_coRestart(goPopupObj));
	}
	
	/// <summary>
	/// Closes a result popup and then either plays the rank-up animation or restarts the stage; it
	/// does nothing to the popup if it has not finished opening.
	/// </summary>
	private IEnumerator BM_coRestart(GameObject goPoppupObj)
	{
		if( m_bWinPopEnd)
		{
			goPoppupObj.GetComponent<Animation>().Play(clBottomOff.name);
			goPoppupObj.transform.FindChild("Popup_BG_Bottom").GetComponent<Animation>().Play(clBottomAddOff.name);
            yield return new WaitForSeconds(clBottomAddOff.length);
			// On the rank-up path the coroutine ends when the animation ends and does not call
			// BM_RestartFn.
			if(bRankupScore)
			{
				yield return StartCoroutine(BM_PlayStageRankup());
			}
			else
			{
				BM_RestartFn();
			}
		}
		else
		{
			// Pressed before the popup finished opening: only bScoreShowSkip is cleared.
			bScoreShowSkip = false;
		}
	}
	/// <summary>
	/// iGameEnd selects the popup: 1 records the clear and opens goStageSuccess, 2 opens
	/// goStageFail, and any other value opens nothing.
	/// </summary>
	public void CallPopup()
	{
		// Friend stage data is refreshed before either popup is built.
		BM_UpdateFriMaxStage();
		switch(MonoSingleton<BM_cGameController>.Instance.iGameEnd)
		{
		case 1:
			BM_SetStageRecord();
			CallPopupGo(goStageSuccess);
			break;
		case 2:
			CallPopupGo(goStageFail);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// A cleared stage keeps its best score and star count (the stars lit on the score gauge, one
	/// at least for the clear) in the saved stage record, and sends that record to the server.
	/// </summary>
	private void BM_SetStageRecord()
	{
		BM_cAppController cApp = MonoSingleton<BM_cAppController>.Instance;
		BM_cGameController cGame = MonoSingleton<BM_cGameController>.Instance;
		// PVP stages and the level-test mode leave the saved stage record and server untouched.
		if(cGame.m_iPVPStage > 0 || cApp.m_bTestLvBlc)
			return;
		int iStage = cGame.m_iIngameStageNum;
		// A clear with no gauge stars still counts as one star: iGetStarCount 0 gives 1.
		int iStar = Mathf.Max(1, iGetStarCount);
		if(cApp.sUserInfo.ArrsStageProgress[iStage].iGetScore < cGame.m_iGameScore)
			cApp.sUserInfo.ArrsStageProgress[iStage].iGetScore = cGame.m_iGameScore;
		if(cApp.sUserInfo.ArrsStageProgress[iStage].iGetStar < iStar)
		{
			// The total grows only by the gain: a stage stored at 1 star and cleared now with 3
			// adds 2 to iTotalStageStar, and a replay with fewer stars changes nothing.
			cApp.sUserInfo.iTotalStageStar += iStar - cApp.sUserInfo.ArrsStageProgress[iStage].iGetStar;
			cApp.sUserInfo.ArrsStageProgress[iStage].iGetStar = iStar;
		}
		// iProgressStageNum only moves forward, so replaying an earlier stage does not lower it.
		if(cApp.iProgressStageNum < iStage)
			cApp.iProgressStageNum = iStage;
		// Saved locally before the send, so the record is kept regardless of the request.
		cApp.BM_cSaveData(BM_cAppController.DAT_STAGEINFO, false);
		MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eSTAGEINFO_SEND_SCORE_REQ, iStage, cApp.sUserInfo.ArrsStageProgress[iStage].iGetStar, null, "normal", null, cApp.sUserInfo.ArrsStageProgress[iStage].iGetScore);
	}

	/// <summary>
	/// Close button on a result popup: plays a particle on the pressed object, then closes half a
	/// second later through InvoWaitHeartParticle.
	/// </summary>
	public void BTN_ClosePopup(GameObject go = null)
	{
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);
		if( bUiIngameResetClick)
		{
			return;
		}
		bUiIngameResetClick = true;
		// Unlike the world-map buttons, this path clears m_bNextReset.
		m_bNextReset = false;
		StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_CreateUIParticle(3, go.transform, 100, 0,  0, 30, 1));
		// The 0.5 second delay lets the particle show before the popup starts closing.
		Invoke("InvoWaitHeartParticle", 0.5f);
	}
	
	/// <summary>
	/// Runs BM_coRestart on the popup that matches iGameEnd, the same mapping as CallPopup.
	/// </summary>
	void InvoWaitHeartParticle()
	{
		switch(MonoSingleton<BM_cGameController>.Instance.iGameEnd)
		{
		case 1:
			StartCoroutine(BM_coRestart(goStageSuccess));
			break;
		case 2:
			StartCoroutine(BM_coRestart(goStageFail));
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Only plays the button sound.
	/// </summary>
	public void BTN_Revolution()
	{
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);
	}
	
	/// <summary>
	/// bClickGoWldMap is set inside BM_coBtnIngameResult, so presses that arrive after it is set
	/// are ignored here.
	/// </summary>
	public void BTN_GoWorldMap(GameObject goTouch)
	{
		if( bClickGoWldMap)
		{
			return;
		}
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);
		StartCoroutine(BM_coBtnIngameResult(goTouch));
	}
	/// <summary>
	/// Routes a result-popup button by the pressed object's name: Popup_Button_NextStage,
	/// Button_Close and Button_PVPReStart each have their own branch, and any other name only
	/// clears bPushBackButton.
	/// </summary>
	public IEnumerator BM_coBtnIngameResult(GameObject goTouch)
	{
		if (goTouch != null)
        {
            string str = goTouch.name;
            if (str != null)
            {
                if (str == "Popup_Button_NextStage")
                {
                    // NextStage sets bOpenNextStageView to true, while Close on a normal stage
                    // sets it to false; the rest of the flow is the same.
                    m_bNextReset = true;
                    bClickGoWldMap = true;
                    MonoSingleton<BM_cAppController>.Instance.bOpenNextStageView = true;
                    if (m_bWinPopEnd)
                    {
                        if (bRankupScore)
                        {
                            yield return StartCoroutine(BM_PlayStageRankup());
                        }
                        else
                        {
                            BM_IngameGoWorld();
                        }
                    }
                    else
                    {
                        // Before the popup has finished opening, the click flag is released so the
                        // button can be pressed again.
                        bClickGoWldMap = false;
                        bScoreShowSkip = false;
                    }
                }
                else if (str == "Button_Close")
                {
                    bClickGoWldMap = true;
                    if (MonoSingleton<BM_cGameController>.Instance.m_iPVPStage > 0)
                    {
                        // In the PVP tutorial the press only arms the tutorial touch flags;
                        // outside it, PVP matching is cancelled with bPlayNewPVPStage false, so no
                        // new match follows. Both cases then go to BM_GoPvpNet.
                        if ((MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame && MonoSingleton<BM_cGameController>.Instance.m_iPVPStage > 0) && MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
                        {
                            MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouchCheckTime = true;
                            MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouch = false;
                        }
                        else
                        {
                            MonoSingleton<BM_cAppController>.Instance.bPlayNewPVPStage = false;
                            StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_DelayPvpCancelMatching(MonoSingleton<BM_cAppController>.Instance.BM_GetPvpType(), MonoSingleton<BM_cAppController>.Instance.m_iPvpServerAttMode));
                        }
                        MonoSingleton<BM_cAppController>.Instance.BM_GoPvpNet();
                    }
                    else
                    {
                        // Normal stage: close the popup and the rank view, wait for the close
                        // clip, then show the rank-up or go to the world map.
                        m_bNextReset = true;
                        MonoSingleton<BM_cAppController>.Instance.bOpenNextStageView = false;
                        if (m_bWinPopEnd)
                        {
                            if (MonoSingleton<BM_cAppController>.Instance.cRankview != null)
                            {
                                switch (MonoSingleton<BM_cGameController>.Instance.iGameEnd)
                                {
                                    case 1:
                                        // If the popup or the rank view is still animating, this
                                        // leaves after clearing bClickGoWldMap. bPushBackButton
                                        // is not reset on this path.
                                        if (goStageSuccess.GetComponent<Animation>().isPlaying || MonoSingleton<BM_cAppController>.Instance.cRankview.GetComponent<Animation>().isPlaying)
                                        {
                                            bClickGoWldMap = false;
                                            yield break;
                                        }
                                        goStageSuccess.GetComponent<Animation>().Play(clBottomOff.name);
                                        break;

                                    case 2:
                                        if (goStageFail.GetComponent<Animation>().isPlaying || MonoSingleton<BM_cAppController>.Instance.cRankview.GetComponent<Animation>().isPlaying)
                                        {
                                            bClickGoWldMap = false;
                                            yield break;
                                        }
                                        goStageFail.GetComponent<Animation>().Play(clBottomOff.name);
                                        break;
                                }
                            }
                            if (MonoSingleton<BM_cAppController>.Instance.cRankview != null)
                            {
                                // bGoloading is set before Close on the rank view, the same order
                                // ResetGame uses.
                                MonoSingleton<BM_cAppController>.Instance.cRankview.bGoloading = true;
                                MonoSingleton<BM_cAppController>.Instance.cRankview.Close();
                            }
                            // Waits for clBottomAddOff, the bottom panel's close clip, before
                            // leaving the popup.
                            yield return new WaitForSeconds(clBottomAddOff.length);
                            if (bRankupScore)
                            {
                                yield return StartCoroutine(BM_PlayStageRankup());
                            }
                            else
                            {
                                BM_IngameGoWorld();
                            }
                        }
                        else
                        {
                            bClickGoWldMap = false;
                            bScoreShowSkip = false;
                        }
                    }
                }
                else if (str == "Button_PVPReStart")
                {
                    // Restart is ignored during the PVP tutorial; this yield break skips the
                    // bPushBackButton reset at the end.
                    if (MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame && (MonoSingleton<BM_cGameController>.Instance.m_iPVPStage > 0))
                    {
                        yield break;
                    }
                    bClickGoWldMap = true;
                    // Same cancel-and-leave sequence as Close in PVP, but with bPlayNewPVPStage
                    // true so a new match is requested.
                    MonoSingleton<BM_cAppController>.Instance.bPlayNewPVPStage = true;
                    StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_DelayPvpCancelMatching(MonoSingleton<BM_cAppController>.Instance.BM_GetPvpType(), MonoSingleton<BM_cAppController>.Instance.m_iPvpServerAttMode));
                    MonoSingleton<BM_cAppController>.Instance.BM_GoPvpNet();
                    // The click flag is released only when the popup had not finished opening.
                    if (!m_bWinPopEnd)
                    {
                        bClickGoWldMap = false;
                    }
                }
            }
        }
        // Reached by every branch that does not yield break, including a null goTouch or an
        // unmatched name.
        MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;
	}
	
	/// <summary>
	/// Plays a press animation on a button unless it is already playing, so rapid taps do not
	/// restart it; the four item buttons use "Button_item" and all others "Button_Ani". Objects
	/// without an Animation are skipped.
	/// </summary>
	public void UIButtonAni(GameObject go)
	{
		if (go.GetComponent<Animation>() == null)
        {
            return;
        }
        switch (go.name)
        {
            case "One":
            case "Cross":
            case "Time":
            case "Shuffle":
                if (!go.GetComponent<Animation>().IsPlaying("Button_item"))
                {
                    go.GetComponent<Animation>().Play("Button_item");
                    return;
                }
				break;
            default:
			if( !go.GetComponent<Animation>().IsPlaying("Button_Ani"))
			{
				go.GetComponent<Animation>().Play("Button_Ani");
				return;
			}
             break;            
        }
        
	}

    /// <summary>
    /// Plays "Button_Ani" and queues "Button_Ani_nomal" to follow; if "Button_Ani" is already
    /// playing, nothing is queued.
    /// </summary>
    public void UIButtonAniQueue(GameObject go)
    {
        if (go.GetComponent<Animation>() == null)
        {
            return;
        }
        if (!go.GetComponent<Animation>().IsPlaying("Button_Ani"))
        {
            go.GetComponent<Animation>().Play("Button_Ani");
            go.GetComponent<Animation>().PlayQueued("Button_Ani_nomal");
        }
    }
	
	/// <summary>
	/// Creates the stage background as a new sprite object under camBG, scaled so the texture spans
	/// 1024 units of width.
	/// </summary>
	public void BM_SetBGStage(int iStageBGNum)
	{
		GameObject goTemp = new GameObject();
		goTemp.layer = 9;
		// The number is padded to two digits: 3 loads "texture/IngameBG/03_InGame_BG" from
		// Resources.
		goTemp.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(MonoSingleton<BM_cAppController>.Instance.StrbString( "texture/IngameBG/", iStageBGNum.ToString("D2"), "_InGame_BG"));
		goTemp.transform.parent = camBG.transform;
		float fScale = 1.0f;
		// A 2048-pixel-wide texture gives a scale of 0.5 and a 512-wide one gives 2.0; a missing
		// sprite makes this line throw.
		fScale = (float)1024 / goTemp.GetComponent<SpriteRenderer>().sprite.texture.width;
		goTemp.transform.localScale = new Vector3(fScale, fScale, 1.0f);
	}
	
	/// <summary>
	/// Fills the three team slots on the active result popup: locked slots get the lock image and a
	/// buy click, open slots show the equipped character's rank or an empty slot.
	/// </summary>
	public void InitResetResultCharInfo()
	{
		BM_sUserInfo cInfo = MonoSingleton<BM_cAppController>.Instance.sUserInfo;
		// Row index from iGameEnd: 1 gives row 0 (success popup) and 2 gives row 1 (fail popup).
		int i = MonoSingleton<BM_cGameController>.Instance.iGameEnd - 1;
		for(int j = 0; j < 3; j++)
		{
			// A locked slot's collider is enabled so its click can reach Btn_BuySlot.
			if(!MonoSingleton<BM_cCharacter>.Instance.IsOpenCharSlot[j])
			{
				ar_sResUICharset[i, j].texCharacter.mainTexture = MonoSingleton<BM_cAppController>.Instance.texSlotLock;
				EventDelegate.Add(ar_sResUICharset[i, j].texCharacter.GetComponent<UIEventTrigger>().onClick, new EventDelegate.Callback(Btn_BuySlot));
				ar_sResUICharset[i, j].texCharacter.GetComponent<BoxCollider>().enabled = true;
				ar_sResUICharset[i, j].texCharacter.MakePixelPerfect();
			}
			else
			{
				ar_sResUICharset[i, j].texCharacter.mainTexture = null;
				// alCharBagIndex holds an index into lCharBag for each slot; a negative value
				// means no character is equipped there.
				if(cInfo.alCharBagIndex[j] >= 0)
				{
					EventDelegate.Remove(ar_sResUICharset[i, j].texCharacter.GetComponent<UIEventTrigger>().onClick, new EventDelegate.Callback(Btn_BuySlot));
					ar_sResUICharset[i, j].texCharacter.GetComponent<BoxCollider>().enabled = false;
					ar_sResUICharset[i, j].sprCharRankBG.enabled = true;
					// The rank comes from sCharacterStatus, looked up by the bag entry's
					// charIndex.
					ar_sResUICharset[i, j].lbCharRank.text = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[cInfo.lCharBag[(int)cInfo.alCharBagIndex[j]].charIndex].iRank.ToString();
				}
				else
				{
					ar_sResUICharset[i, j].lbCharRank.text = string.Empty;
					ar_sResUICharset[i, j].sprCharRankBG.enabled = false;
					EventDelegate.Remove(ar_sResUICharset[i, j].texCharacter.GetComponent<UIEventTrigger>().onClick, new EventDelegate.Callback(Btn_BuySlot));
					ar_sResUICharset[i, j].texCharacter.GetComponent<BoxCollider>().enabled = false;
				}
				// Open slots, filled or empty, are passed on to SetCharResultPopup with the slot's
				// team parent; locked slots are not.
				SetCharResultPopup(i, j, ar_sResUICharset[i, j].trTeamParent);
			}
		}
		// The panel of the popup matching the row is marked dirty so the updated widgets are
		// redrawn.
		switch(i)
		{
		case 0:
			goStageSuccess.GetComponent<UIPanel>().SetDirty();
			break;
		case 1:
			goStageFail.GetComponent<UIPanel>().SetDirty();
			break;
		}
	}
	
	/// <summary>
	/// A null sprite hides the event texture and resets its four tweens, position, scale, colour
	/// and rotation to rest; a sprite shows it, optionally at a given position.
	/// </summary>
	public void BM_SetEventTexture(Sprite sprite, Vector3? v3Position = null)
	{
		if(goEventTexture == null)
		{
			return;
		}
		if(sprite == null)
		{
			goEventTexture.sprite = null;
			TweenPosition tpos = goEventTexture.gameObject.GetComponent<TweenPosition>();
			TweenScale tscl = goEventTexture.gameObject.GetComponent<TweenScale>();
			TweenAlpha tapl = goEventTexture.gameObject.GetComponent<TweenAlpha>();
			TweenRotation trot = goEventTexture.gameObject.GetComponent<TweenRotation>();
			tpos.enabled = false;
			tscl.enabled = false;
			tapl.enabled = false;
			trot. enabled = false;
			// mFactor 0 puts each tween back at its start, so the next move, scale, alpha or
			// rotate call begins from its from value.
			tpos.mFactor = 0;
			tscl.mFactor = 0;
			tapl.mFactor = 0;
			trot.mFactor = 0;
			goEventTexture.transform.localPosition = Vector3. zero;
			goEventTexture.transform.localScale = new Vector3(1, 1, 1);
			goEventTexture.color = Color. white;
			goEventTexture.transform.localRotation = Quaternion. Euler(Vector3. zero);
		}
		else if(sprite != null)
		{
			// The renderer is looked up again by the object name "EventTexture" each time a sprite
			// is shown.
			goEventTexture = GameObject.Find("EventTexture").GetComponent<SpriteRenderer>();
			goEventTexture.sprite = sprite;
			if(v3Position != null)
			{
				goEventTexture.transform.localPosition = v3Position.Value;
			}
			// Only sprites at indexes 1 to 5 of m_asprTextImage queue the "Combo" animation; index
			// 0 and sprites not in the array (IndexOf gives -1) do not.
			int iTextImageIdx = System.Array.IndexOf(MonoSingleton<BM_cGameController>.Instance.m_asprTextImage, sprite);
			switch(iTextImageIdx)
			{
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
				goEventTexture.GetComponent<Animation>().PlayQueued("Combo");
				break;
			default:
				break;
			}
		}
	}
	
	/// <summary>
	/// Starts a position tween on the event texture from v3From to v3To over fTime; the scale,
	/// alpha and rotate methods below follow the same pattern.
	/// </summary>
	public void BM_EventTextureMove(Vector3 v3From, Vector3 v3To, float fTime)
	{
		TweenPosition tpos = goEventTexture.gameObject.GetComponent<TweenPosition>();
		// Resetting mFactor before PlayForward makes the tween restart from its from value instead
		// of resuming partway.
		tpos.mFactor = 0;
		tpos.from = v3From;
		tpos.to = v3To;
		tpos.duration = fTime;
		tpos.PlayForward();
	}
	
	public void BM_EventTextureScale(Vector3 v3From, Vector3 v3To, float fTime)
	{
		TweenScale tscl = goEventTexture.gameObject.GetComponent<TweenScale>();
		tscl.mFactor = 0;
		tscl.from = v3From;
		tscl.to = v3To;
		tscl.duration = fTime;
		tscl.PlayForward();
	}
	
	public void BM_EventTextureAlpha(float fFrom, float fTo, float fTime)
	{
		TweenAlpha tapl = goEventTexture.gameObject.GetComponent<TweenAlpha>();
		tapl.mFactor = 0;
		tapl.from = fFrom;
		tapl.to = fTo;
		tapl.duration = fTime;
		tapl.PlayForward();
	}
	
	public void BM_EventTextureRotate(Vector3 v3From, Vector3 v3To, float fTime)
	{
		TweenRotation trot = goEventTexture.gameObject.GetComponent<TweenRotation>();
		trot.mFactor = 0;
		trot.from = v3From;
		trot.to = v3To;
		trot.duration = fTime;
		trot.PlayForward();
	}
	
	/// <summary>
	/// Plays the press animation on the settings button's "Off" child, found by path each call.
	/// </summary>
	public void PressAnimSettingButton()
	{
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);
		GameObject goOptionButton = GameObject.Find("Button_Setting/Off");
		goOptionButton.GetComponent<Animation>().Play("Button_Ani");
	}
	/// <summary>
	/// The "On" child is shown when bSetting is true and "Off" when it is false.
	/// </summary>
	private void SetOptionButtonState(bool bSetting, ref GameObject goBtn)
	{
		goBtn.transform.FindChild("On").gameObject.SetActive(bSetting);
		goBtn.transform.FindChild("Off").gameObject.SetActive(!bSetting);
	}
	
	/// <summary>
	/// Opens the settings panel and pauses play; it does nothing in the tutorial, while buttons are
	/// disabled, while touches are blocked or while the settings animation is flagged.
	/// </summary>
	public void BM_SettingButton()
	{
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
		{
			return;
		}
		if(!bButtonPlay || MonoSingleton<BM_cGameController>.Instance.BM_CheckDontTouch()|| bPlaySettingAnim)
		{
			return;
		}
		goSetting.SetActive(true);
		// The panel's first label shows the stage number, one more than the zero-based index.
		goSetting.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = (MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum+1).ToString();
		goSetting.GetComponent<Animation>().PlayQueued(clBottomOpen.name);
		OpenBgBlack(true);
		// bPlayGame false pauses the game until BTN_Resume sets it back.
		MonoSingleton<BM_cGameController>.Instance.bPlayGame = false;
		MonoSingleton<BM_cGameController>.Instance.goTileGuide.SetActive(false);
		bOpenOption = true;
		MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;
	}
	
	/// <summary>
	/// bOpenOption is cleared at once, while the panel closes over the coroutine's wait.
	/// </summary>
	public void BTN_Resume()
	{
		StartCoroutine(Btn_SettingResume());
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);
		bOpenOption = false;
	}
	
	/// <summary>
	/// Restores this panel's depth and sorting order, plays the close clip, then hides the panel
	/// and resumes play once the clip has run.
	/// </summary>
	private IEnumerator Btn_SettingResume()
	{
		GetComponent<UIPanel>().depth = 6;
		GetComponent<UIPanel>().sortingOrder = 10;
		OpenBgBlack(false);
		goSetting.GetComponent<Animation>().PlayQueued(clBottomOff.name);
		yield return new WaitForSeconds(clBottomOff.length);
		goSetting.SetActive(false);
		MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;
		// If the modal dim's alpha tween is still above 0.01 it is forced to 0.
		if(goBgBlack.transform.FindChild("ModalStack").GetComponent<TweenAlpha>().tweenFactor > 0.01f)
		{
			goBgBlack.transform.FindChild("ModalStack").GetComponent<TweenAlpha>().tweenFactor = 0.0f;
		}
		MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;
	}
	
	/// <summary>
	/// bUiIngameDropClick stops a second surrender press from starting the routine again.
	/// </summary>
	public void BTN_DropGame()
	{
		if(bUiIngameDropClick)
		{
			return;
		}
		bUiIngameDropClick = true;
		StartCoroutine(Btn_DropGameRoutine());
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);
	}
	
	private IEnumerator Btn_DropGameRoutine()
	{
		goSetting.GetComponent<Animation>().PlayQueued(clBottomOff.name);
		yield return new WaitForSeconds(clBottomOff.length);
		// Surrender continues only after the settings close clip, and bPushBackButton is cleared
		// after the surrender tween coroutine completes.
		yield return StartCoroutine(TweenMissionInfoSurrenderGame( MonoSingleton<BM_cGameController>.Instance.m_bGameContinue));
		MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;
	}
	
	/// <summary>
	/// Replay button: shares the bUiIngameResetClick guard with the result popup buttons, then
	/// restarts.
	/// </summary>
	public void BTN_ReplayGame(GameObject go)
	{
		if(bUiIngameResetClick)
		{
			return;
		}
		bUiIngameResetClick = true;
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);
		BM_RestartFn();
	}
	
	/// <summary>
	/// Restarts the stage if a heart can be paid or an event is active; otherwise goes to the world
	/// map.
	/// </summary>
	public void BM_RestartFn()
	{
		// A pending ResetGame means a restart is already scheduled, so a second call is ignored.
		if(IsInvoking("ResetGame"))
		{
			return;
		}
		bool bIsUseHeart = false;
		// When an event is active the heart call is skipped by the short-circuit, so no heart is
		// taken.
		if(MonoSingleton<BM_cAppController>.Instance.m_sEventData.iIsActiveCurEvent > 0  || MonoSingleton<BM_cAppController>.Instance.BM_SetUserRedHeart(false, 1, 0))
		{
			bIsUseHeart = true;
		}
		// bReplayNoheart tells the scene controller whether the replay failed for lack of a heart.
		MonoSingleton<BM_cSceneController>.Instance.bReplayNoheart = !bIsUseHeart;
		if(bIsUseHeart)
		{
			base.Invoke("ResetGame", 0.5f);
		}
		else
		{
			BM_IngameGoWorld();
		}
	}
	
	/// <summary>
	/// Closes an active rank view first, then reloads the in-game scene.
	/// </summary>
	private void ResetGame()
	{
		if((MonoSingleton<BM_cAppController>.Instance.cRankview != null) && MonoSingleton<BM_cAppController>.Instance.cRankview.isActiveAndEnabled)
		{
			MonoSingleton<BM_cAppController>.Instance.cRankview.bGoloading = true;
			MonoSingleton<BM_cAppController>.Instance.cRankview.Close();
		}
		MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eINGAME);
	}
	
	/// <summary>
	/// Flips the sound setting, saves it under "cmn2" and updates the toggle's On and Off children
	/// to match.
	/// </summary>
	public void BTN_SetSound()
	{
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(69);
		MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsPlaySound = !MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsPlaySound;
		MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn2", false);
		GameObject go = goSetting.transform.FindChild("Togle_Sound").gameObject;
		SetOptionButtonState(MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsPlaySound, ref go);
	}
	
	/// <summary>
	/// Same as BTN_SetSound for music, then calls BM_SetBgIngame so the new setting takes effect.
	/// </summary>
	public void BTN_SetMusic()
	{
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(69);
		MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsPlayMusic = !MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsPlayMusic;
		MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn2", false);
		GameObject go = goSetting.transform.FindChild("Togle_Music").gameObject;
		SetOptionButtonState(MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsPlayMusic, ref go);
		MonoSingleton<BM_cGameController>.Instance.BM_SetBgIngame();
	}
	
	/// <summary>
	/// Reads the slot index from the ninth character of the parent's name, so it must be a single
	/// digit; a locked slot starts a slot purchase and an open one does nothing.
	/// </summary>
	public void BM_OpenCharWnd(GameObject goParent)
	{
		int iSlotIdx = int.Parse(goParent.name.Substring(8, 1));
		if(!MonoSingleton<BM_cCharacter>.Instance.IsOpenCharSlot[iSlotIdx])
		{
			MonoSingleton<BM_cCharacter>.Instance.BM_BuyCharSlot(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt);
		}
	}
	
	/// <summary>
	/// Equips recommended characters for this stage, taking PVP into account, then refreshes skill
	/// images and result slots and saves under "cmn6".
	/// </summary>
	public void BM_OpenCharWndRecom()
	{
		MonoSingleton<BM_cCharacter>.Instance.BM_SetRecommCharacter(MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum, MonoSingleton<BM_cGameController>.Instance.m_iPVPStage > 0);
		// When no character is recommended a message box is shown and the team stays unchanged.
		if(MonoSingleton<BM_cCharacter>.Instance.m_lRecommCharBagIdx.Count < 1)
		{
			MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(200, 201, null);
			return;
		}
		MonoSingleton<BM_cCharacter>.Instance.BM_AutoRecomSetting();
		MonoSingleton<BM_cGameController>.Instance.BM_SetCharSkillImg();
		InitResetResultCharInfo();
		MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn6", false);
	}
	
	/// <summary>
	/// Instantiates a new item purchase popup from the prefab each call and sets bOpenItemPopup
	/// before initialising it with the item index.
	/// </summary>
	public void OpenItemBuyPopup(int iItemIndex)
	{
		BM_cItemBuyBox cPopup = Object.Instantiate(MonoSingleton<BM_cAppController>.Instance.goPopup_ItemBuy).GetComponent<BM_cItemBuyBox>();
		bOpenItemPopup = true;
		cPopup.Init(iItemIndex);
	}
}

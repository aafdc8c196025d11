/*
 * Runs the in-game popup sequences: the mission-ready intro, the countdown warning, the
 * mission-fail offer to continue, the stage-fail result, the mission-success banner and the
 * digit-by-digit score reveal. SetPopupText fills the localized texts and hides every popup at the
 * origin, so each coroutine starts from a hidden popup. Most sequences play a character open clip,
 * wait its length, show the balloon, then play the off clips in reverse order. They share the game
 * controller's bPlayGame and iGameEnd (1 success, 2 fail, 0 playing again), and iUIModeIdx decides
 * whether a continue buys moves or time.
 */
using System.Collections;
using UnityEngine;

public partial class BM_cUI_Ingame : MonoSingleton<BM_cUI_Ingame> {
	/// <summary>
	/// Reads sGameManager.iMissionKind, so sGameManager must already hold the current stage's
	/// entry; InitStarScore assigns it. PVP stages use language row 5 entry 3 for both stage and
	/// title, other stages use entries 0 and 1.
	/// </summary>
	private void SetPopupText() {
		LoadAnimationClips();
		string strStage;
		string strTitle;
		if(MonoSingleton<BM_cGameController>.Instance.m_iPVPStage > 0) {
			strStage = ar_sLanguage[5][3].strOutString;
			strTitle = ar_sLanguage[5][3].strOutString;
		}
		else {
			strStage = ar_sLanguage[5][0].strOutString;
			strTitle = ar_sLanguage[5][1].strOutString;
		}
		// "#09" becomes the 1-based stage number, so an m_iIngameStageNum of 0 shows as 1.
		if(strTitle.Contains("#09")) {
			strTitle = strTitle.Replace("#09",(MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum + 1).ToString());
		}
		if(strStage.Contains("#09")) {
			strStage = strStage.Replace("#09",(MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum + 1).ToString());
		}
		// PVP uses mission text 80, other stages use the mission kind times ten; kind 3 gives 30,
		// and the fail popup reads index 32 below.
		int iMissionTextIdx;
		if(MonoSingleton<BM_cGameController>.Instance.m_iPVPStage > 0) {
			iMissionTextIdx = 80;
		}
		else {
			iMissionTextIdx = sGameManager.iMissionKind * 10;
		}
		string strMission = ar_sLanguage[6][iMissionTextIdx].strOutString;
		// Boss stage numbers are 1-based while m_iIngameStageNum is 0-based, hence the minus one;
		// with no matching boss entry the rush count stays 0.
		int iRushNum = 0;
		foreach(BM_sBossStage sBoss in MonoSingleton<BM_cAppController>.Instance.sBossStage) {
			if(sBoss.iStageNum - 1 == MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum) {
				iRushNum = sBoss.iRushNum;
				break;
			}
		}
		if(strMission.Contains("#07")) {
			strMission = strMission.Replace("#07",iRushNum.ToString());
		}
		goMissionReady.transform.FindChild("Mission_Pop_Baloon_01/LB_Stage_Number").GetComponent<UILabel>().text = strStage;
		goMissionReady.transform.FindChild("Mission_Pop_Baloon_01/LB_Mission_Discription").GetComponent<UILabel>().text = strMission;
		Transform trMissionIcon = goStageFail.transform.FindChild("Popup_BG/StageInfo_MissionTarget_Back/MissionIcon");
		// The sprite name is built from the prefix and the mission kind padded to two digits, so
		// kind 3 gives the suffix "03".
		trMissionIcon.GetComponent<UISprite>().spriteName = MonoSingleton<BM_cAppController>.Instance.StrbString("UI_Icon_Mission_",sGameManager.iMissionKind.ToString("D2"));
		trMissionIcon.FindChild("UI_StageInfo_MissionText").GetComponent<UILabel>().text = ar_sLanguage[6][iMissionTextIdx + 2].strOutString;
		goStageFail.transform.FindChild("Popup_BG/StageInfo_Title_Back/LB_Title_Stage_Number").GetComponent<UILabel>().text = strTitle;
		goStageSuccess.transform.FindChild("Popup_BG/StageInfo_Title_Back/LB_Title_Stage_Number").GetComponent<UILabel>().text = strTitle;
		// Resets the star flags and, at the end, iGetStarCount for the new attempt.
		arbOnStar[0] = false;
		arbOnStar[1] = false;
		arbOnStar[2] = false;
		GameObject goMusic = goSetting.transform.FindChild("Togle_Music").gameObject;
		GameObject goSound = goSetting.transform.FindChild("Togle_Sound").gameObject;
		SetOptionButtonState(MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsPlayMusic,ref goMusic);
		SetOptionButtonState(MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsPlaySound,ref goSound);
		// Moves every popup back to its local origin and deactivates it, so later Tween coroutines
		// can show them fresh.
		goMissionFail.transform.localPosition = Vector3.zero;
		goMissionReady.transform.localPosition = Vector3.zero;
		goMissionSuccess.transform.localPosition = Vector3.zero;
		goStageSuccess.transform.localPosition = Vector3.zero;
		goStageFail.transform.localPosition = Vector3.zero;
		goSetting.transform.localPosition = Vector3.zero;
		goMissionFail.SetActive(false);
		goMissionReady.SetActive(false);
		goMissionSuccess.SetActive(false);
		goStageSuccess.SetActive(false);
		goStageFail.SetActive(false);
		goSetting.SetActive(false);
		iGetStarCount = 0;
	}

	public void BM_CallCountdownPopup() {
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(420,0f,false);
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(68,0f,false);
		// Two effect sounds play immediately, then the countdown popup runs on its own coroutine.
		StartCoroutine(CallCountdownPopup());
	}

	public IEnumerator CallCountdownPopup() {
		goFiveLeftPopup.SetActive(true);
		var trAnimObject = goFiveLeftPopup.transform.FindChild("Anchor/AnimObject");
		var animObj = trAnimObject.GetComponent<Animation>();
		animObj.Play("InGame_count_open");
		// The popup stays open for one second longer than its open clip before the close clip
		// plays.
		yield return new WaitForSeconds(animObj["InGame_count_open"].clip.length + 1.0f);
		animObj.Play("InGame_count_closed");
		yield return new WaitForSeconds(animObj["InGame_count_closed"].clip.length);
		goFiveLeftPopup.SetActive(false);
	}

	/// <summary>
	/// Blocks the play button and gameplay, places the stars at radius 73, then shows the character
	/// with the balloon hidden until the open clip ends. The ready sound 401 plays only outside
	/// PVP.
	/// </summary>
	public IEnumerator TweenMissionInfoReady() {
		bButtonPlay = false;
		goMissionReady.SetActive(true);
		GameObject baloon = goMissionReady.transform.FindChild("Mission_Pop_Baloon_01").gameObject;
		baloon.SetActive(false);
		InitStarScore(73.0f);
		MonoSingleton<BM_cGameController>.Instance.bPlayGame = false;
		MonoSingleton<BM_cGameController>.Instance.goTileGuide.SetActive(false);
		goMissionReady.GetComponent<Animation>().Play(clCharPopupOpen.name);
		yield return new WaitForSeconds(clCharPopupOpen.length);
		baloon.SetActive(true);
		if(MonoSingleton<BM_cGameController>.Instance.m_iPVPStage == 0) {
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(401,0f,false);
		}
		Animation animBaloon = baloon.GetComponent<Animation>();
		animBaloon.Play(clBaloonOpen.name);
		float fTime = 0f;
		// Waits up to the balloon open length plus 1.5 s. When bUIingameStartSkip is set, it
		// leaves as soon as the balloon open clip stops playing. Either way BM_MissionReady starts
		// only once, because the early branch ends the coroutine.
		while(fTime < clBaloonOpen.length + 1.5f) {
			if(bUIingameStartSkip && !animBaloon.IsPlaying(clBaloonOpen.name)) {
				StartCoroutine(BM_MissionReady(baloon));
				yield break;
			}
			fTime = fTime + Time.deltaTime;
			yield return null;
		}
		StartCoroutine(BM_MissionReady(baloon));
	}

	/// <summary>
	/// Closes the balloon, then the character, then hands control to the game controller and
	/// re-enables the play button. SetMissionImage is invoked after two frames' worth of delta
	/// time.
	/// </summary>
	private IEnumerator BM_MissionReady(GameObject baloon) {
		Animation animBaloon = baloon.GetComponent<Animation>();
		animBaloon.Play(clBaloonOff.name);
		yield return new WaitForSeconds(clBaloonOff.length);
		baloon.SetActive(false);
		goMissionReady.GetComponent<Animation>().Play(clCharPopupOff.name);
		yield return new WaitForSeconds(clCharPopupOpen.length);
		MonoSingleton<BM_cGameController>.Instance.m_bPlayStartDontTouch = false;
		MonoSingleton<BM_cGameController>.Instance.BM_StartGameFReadyPopup();
		goMissionReady.SetActive(false);
		bButtonPlay = true;
		Invoke("SetMissionImage",Time.deltaTime * 2.0f);
		yield return new WaitForSeconds(Time.deltaTime * 2.0f);
	}

	/// <summary>
	/// Assigns sGameManager for the current stage, then places the first three stars of each array
	/// on a circle of radius fDistance. The angle in degrees is 210 + 1.2 × rank, and 0.0174532924
	/// converts degrees to radians. For example, rank 50 gives 270°, which is (0, −73) at radius
	/// 73. Elements past index 2 are activated but keep their positions.
	/// </summary>
	private void InitStarScore(float fDistance) {
		sGameManager = MonoSingleton<BM_cAppController>.Instance.m_asGameManager[MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum];
		for(int i = 0; i < arGoTimeScoreStar.Length; i++) {
			arGoTimeScoreStar[i].SetActive(true);
			switch(i) {
				case 0:
					arGoTimeScoreStar[i].transform.localPosition = Vector3.right * Mathf.Cos((210.0f + 1.2f * sGameManager.iRank1) * 0.0174532924f) * fDistance + Vector3.up * Mathf.Sin((210.0f + 1.2f * sGameManager.iRank1) * 0.0174532924f) * fDistance;
					break;
				case 1:
					arGoTimeScoreStar[i].transform.localPosition = Vector3.right * Mathf.Cos((210.0f + 1.2f * sGameManager.iRank2) * 0.0174532924f) * fDistance + Vector3.up * Mathf.Sin((210.0f + 1.2f * sGameManager.iRank2) * 0.0174532924f) * fDistance;
					break;
				case 2:
					arGoTimeScoreStar[i].transform.localPosition = Vector3.right * Mathf.Cos((210.0f + 1.2f * sGameManager.iRank3) * 0.0174532924f) * fDistance + Vector3.up * Mathf.Sin((210.0f + 1.2f * sGameManager.iRank3) * 0.0174532924f) * fDistance;
					break;
			}
		}
		// The score stars get the same positions as the time stars, so both sets line up.
		for(int j = 0; j < arGoScoreStar.Length; j++) {
			arGoScoreStar[j].SetActive(true);
			switch(j) {
				case 0:
					arGoScoreStar[j].transform.localPosition = Vector3.right * Mathf.Cos((210.0f + 1.2f * sGameManager.iRank1) * 0.0174532924f) * fDistance + Vector3.up * Mathf.Sin((210.0f + 1.2f * sGameManager.iRank1) * 0.0174532924f) * fDistance;
					break;
				case 1:
					arGoScoreStar[j].transform.localPosition = Vector3.right * Mathf.Cos((210.0f + 1.2f * sGameManager.iRank2) * 0.0174532924f) * fDistance + Vector3.up * Mathf.Sin((210.0f + 1.2f * sGameManager.iRank2) * 0.0174532924f) * fDistance;
					break;
				case 2:
					arGoScoreStar[j].transform.localPosition = Vector3.right * Mathf.Cos((210.0f + 1.2f * sGameManager.iRank3) * 0.0174532924f) * fDistance + Vector3.up * Mathf.Sin((210.0f + 1.2f * sGameManager.iRank3) * 0.0174532924f) * fDistance;
					break;
			}
		}
	}

	/// <summary>
	/// Marks the game as failed (iGameEnd 2), stops play and runs the UI mode change alongside. The
	/// balloon appears only after the character open clip.
	/// </summary>
	public IEnumerator TweenMissionInfoFail() {
		OpenBgBlack(true,0);
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66,0f,false);
		MonoSingleton<BM_cGameController>.Instance.iGameEnd = 2;
		MonoSingleton<BM_cGameController>.Instance.bPlayGame = false;
		MonoSingleton<BM_cGameController>.Instance.goTileGuide.SetActive(false);
		goMissionFail.SetActive(true);
		StartCoroutine(BM_SetUIMode(3,3));
		goMissionFail.GetComponent<Animation>().Play(clSucFailCharPopupOpen.name);
		goMissionFail.transform.FindChild("Mission_Pop_Baloon_01").gameObject.SetActive(false);
		yield return new WaitForSeconds(clSucFailCharPopupOpen.length);
		goMissionFail.transform.FindChild("Mission_Pop_Baloon_01").gameObject.SetActive(true);
		goMissionFail.transform.FindChild("Mission_Pop_Baloon_01").GetComponent<Animation>().Play(clBaloonOpen.name);
		UISprite sprContinueImg = goMissionFail.transform.FindChild("Mission_Pop_Baloon_01/Popup_Button_Continue/Popup_Button_Continue_Count").GetComponent<UISprite>();
		string strGemCount = string.Empty;
		// Mode 0 offers extra moves priced from shop entry 27, and mode 1 offers extra time priced
		// from entry 18. Any other mode leaves the sprite as it is and the gem label empty.
		switch(iUIModeIdx) {
			case 0:
				sprContinueImg.spriteName = "UI_Mission_5More";
				strGemCount = MonoSingleton<BM_cAppController>.Instance.m_asShopData[27].iGemCount.ToString();
				break;
			case 1:
				sprContinueImg.spriteName = "UI_Mission_20SecMore";
				strGemCount = MonoSingleton<BM_cAppController>.Instance.m_asShopData[18].iGemCount.ToString();
				break;
		}
		goMissionFail.transform.FindChild("Mission_Pop_Baloon_01/Popup_Button_Continue/Popup_Button_Continue_DimondSlot/lbGemMoney").GetComponent<UILabel>().text = strGemCount;
	}

	/// <summary>
	/// Returns early when the network check returns true. The pending CheckTouchNetDelay invoke
	/// acts as a two-second lock, so repeat taps inside that window send nothing.
	/// </summary>
	public void BTN_Continue_PlusFive() {
		if(MonoSingleton<BM_cAppController>.Instance.BM_CheckNetworkconnectMsgBox(true)) {
			return;
		}
		if(IsInvoking("CheckTouchNetDelay")) {
			return;
		}
		Invoke("CheckTouchNetDelay",2.0f);
		// The purchase index depends on the mode: mode 0 sends 204 and mode 1 sends 203.
		MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx = 204 - iUIModeIdx;
		MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eNEW_UPDATEJEWEL,MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx);
	}

	/// <summary>
	/// Empty on purpose; only its pending Invoke is tested, as the cooldown timer above.
	/// </summary>
	private void CheckTouchNetDelay() {
	}

	/// <summary>
	/// Closes the fail popup, then resumes the game with the end state and the lose counter
	/// cleared.
	/// </summary>
	public IEnumerator ContinueFiveMove() {
		goMissionFail.transform.FindChild("Mission_Pop_Baloon_01").GetComponent<Animation>().Play(clBaloonOff.name);
		yield return new WaitForSeconds(clBaloonOff.length);
		goMissionFail.GetComponent<Animation>().Play(clSucFailCharPopupOff.name);
		yield return new WaitForSeconds(clSucFailCharPopupOff.length);
		MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;
		MonoSingleton<BM_cGameController>.Instance.iGameEnd = 0;
		MonoSingleton<BM_cGameController>.Instance.iLoseProCnt = 0;
		switch(iUIModeIdx) {
			case 0:
				// Mode 0 adds the shop item value to the remaining moves and refreshes the move
				// label.
				MonoSingleton<BM_cGameController>.Instance.m_iMoveCnt += MonoSingleton<BM_cAppController>.Instance.m_asShopData[27].iItemValue;
				lbCurMove.strText = MonoSingleton<BM_cGameController>.Instance.m_iMoveCnt.ToString();
				break;
			case 1:
				// Mode 1 replaces both the current and the maximum time with the item value rather
				// than adding to them.
				MonoSingleton<BM_cGameController>.Instance.m_fConceptTime = MonoSingleton<BM_cAppController>.Instance.m_asShopData[18].iItemValue;
				MonoSingleton<BM_cGameController>.Instance.m_fMaxConceptTime = MonoSingleton<BM_cAppController>.Instance.m_asShopData[18].iItemValue;
				BM_SetLbTimer(MonoSingleton<BM_cGameController>.Instance.m_fConceptTime);
				break;
		}
		// Restores the black background panel's depth and sorting before fading it out.
		goBgBlack.GetComponent<UIPanel>().depth = 6;
		goBgBlack.GetComponent<UIPanel>().sortingOrder = 10;
		OpenBgBlack(false,0);
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66,0f,false);
	}

	public void Btn_RecommendResultWnd(GameObject goRecomBtn) {
		// Ignores taps while the press animation plays. Otherwise it stops the arrow loop, queues
		// the press, then queues the arrow again so it resumes after the press.
		if(goRecomBtn.GetComponent<Animation>().IsPlaying("Button_Ani")) {
			return;
		}
		goRecomBtn.GetComponent<Animation>().Stop("Cha_select_arrow");
		goRecomBtn.GetComponent<Animation>().PlayQueued("Button_Ani");
		goRecomBtn.GetComponent<Animation>().PlayQueued("Cha_select_arrow");
	}

	private void Btn_BuySlot() {
		// Passes the current count of open character slots to the slot purchase.
		MonoSingleton<BM_cCharacter>.Instance.BM_BuyCharSlot(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt);
	}

	public void BTN_SurrenderGame() {
		// The mode change, the fail result and the sound all start in the same frame.
		StartCoroutine(BM_SetUIMode(3,0));
		StartCoroutine(TweenMissionInfoSurrenderGame());
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66,0f,false);
	}

	private IEnumerator CloseMissionInfoFail() {
		goMissionFail.transform.FindChild("Mission_Pop_Baloon_01").GetComponent<Animation>().Play(clBaloonOff.name);
		yield return new WaitForSeconds(clBaloonOff.length);
		goMissionFail.GetComponent<Animation>().Play(clSucFailCharPopupOff.name);
		yield return new WaitForSeconds(clSucFailCharPopupOff.length);
		goMissionFail.SetActive(false);
	}

	/// <summary>
	/// Runs only for a failed game outside the tutorial while the finger is shown. It swaps the
	/// finger sprite every 20 frames (frame 20 shows image 1, frame 40 image 0) until the finger is
	/// deactivated.
	/// </summary>
	private IEnumerator BM_coMissionFailCharFinger() {
		if(MonoSingleton<BM_cGameController>.Instance.iGameEnd != 2) {
			yield break;
		}
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial) {
			yield break;
		}
		if(!m_goFailFinger.activeInHierarchy) {
			yield break;
		}
		UISprite sprFinger = m_goFailFinger.GetComponent<UISprite>();
		int iCount = 0;
		int iImg = 0;
		while(m_goFailFinger.activeInHierarchy) {
			iCount++;
			if(iCount % 20 == 0) {
				if(iImg == 0) {
					iImg = 1;
				}
				else {
					iImg = 0;
				}
				if(iImg == 1) {
					sprFinger.spriteName = "UI_Ingame_Finger_1";
				}
				else {
					sprFinger.spriteName = "UI_Ingame_Finger_0";
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Shows the stage-fail result. m_bWinPopEnd stays false until the particles have been started
	/// at the end. With bContinue false it first waits for the mission-fail popup to close. The
	/// black background opens only if it is not already active.
	/// </summary>
	public IEnumerator TweenMissionInfoSurrenderGame(bool bContinue = false) {
		m_bWinPopEnd = false;
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(59,0.3f,false);
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(81,0.85f,false);
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(418,1.4f,false);
		if(!bContinue) {
			yield return StartCoroutine(CloseMissionInfoFail());
		}
		if(!goBgBlack.activeInHierarchy) {
			OpenBgBlack(true,0);
		}
		goStageFail.SetActive(true);
		goStageFail.GetComponent<Animation>().Play(clBottomOpen.name);
		MonoSingleton<BM_cGameController>.Instance.iGameEnd = 2;
		goStageFail.transform.GetChild(1).GetComponent<BM_cRankViewUI>().enabled = true;
		BM_sUserInfo sUserInfo = MonoSingleton<BM_cAppController>.Instance.sUserInfo;
		bool bNoChar = false;
		// bNoChar is set only when all three bag indices are 0; in that case every unlocked slot
		// gets the empty-slot branch.
		if(sUserInfo.alCharBagIndex[0] == 0 && sUserInfo.alCharBagIndex[1] == 0 && sUserInfo.alCharBagIndex[2] == 0) {
			bNoChar = true;
		}
		// The finger is hidden first so that the first locked slot found turns it on and starts
		// its animation. Later locked slots see it active and skip that step.
		m_goFailFinger.SetActive(false);
		for(int i = 0; i < 3; i++) {
			// A locked slot shows the lock texture and becomes clickable for buying. It skips
			// SetCharResultPopup through the continue statements.
			if(!MonoSingleton<BM_cCharacter>.Instance.IsOpenCharSlot[i]) {
				ar_sResUICharset[1,i].texCharacter.mainTexture = MonoSingleton<BM_cAppController>.Instance.texSlotLock;
				ar_sResUICharset[1,i].texCharacter.GetComponent<BoxCollider>().enabled = true;
				EventDelegate.Add(ar_sResUICharset[1,i].texCharacter.GetComponent<UIEventTrigger>().onClick,Btn_BuySlot);
				ar_sResUICharset[1,i].texCharacter.MakePixelPerfect();
				if(m_goFailFinger.activeInHierarchy) {
					continue;
				}
				m_goFailFinger.SetActive(true);
				StartCoroutine(BM_coMissionFailCharFinger());
				continue;
			}
			// The rank comes from the bag index, then the lCharBag entry, then its charIndex, then
			// sCharacterStatus.
			if(sUserInfo.alCharBagIndex[i] >= 0 && !bNoChar) {
				ar_sResUICharset[1,i].texCharacter.GetComponent<BoxCollider>().enabled = false;
				EventDelegate.Remove(ar_sResUICharset[1,i].texCharacter.GetComponent<UIEventTrigger>().onClick,Btn_BuySlot);
				ar_sResUICharset[1,i].sprCharRankBG.enabled = true;
				ar_sResUICharset[1,i].lbCharRank.text = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[sUserInfo.lCharBag[(int)sUserInfo.alCharBagIndex[i]].charIndex].iRank.ToString();
			}
			else {
				// Slots with a negative bag index, or any slot when no character is equipped, lose
				// the click handler and show no rank.
				ar_sResUICharset[1,i].texCharacter.GetComponent<BoxCollider>().enabled = false;
				EventDelegate.Remove(ar_sResUICharset[1,i].texCharacter.GetComponent<UIEventTrigger>().onClick,Btn_BuySlot);
				ar_sResUICharset[1,i].lbCharRank.text = string.Empty;
				ar_sResUICharset[1,i].sprCharRankBG.enabled = false;
			}
			SetCharResultPopup(1,i,ar_sResUICharset[1,i].trTeamParent);
		}
		goStageFail.GetComponent<UIPanel>().SetDirty();
		yield return new WaitForSeconds(clBottomAddOpen.length);
		StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_CreateUIParticle(1,goStageFail.transform.FindChild("Popup_BG/StageInfo_Star"),200.0f,0.0f,0.0f,25,0.0f,5));
		m_bWinPopEnd = true;
	}

	/// <summary>
	/// Marks the game as won (iGameEnd 1) and shows the success character. The paper effect and its
	/// direct children get sorting order 11; grandchildren are left as they are.
	/// </summary>
	public IEnumerator TweenMissionSuccess() {
		OpenBgBlack(true,0);
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(402,0f,false);
		MonoSingleton<BM_cGameController>.Instance.iGameEnd = 1;
		MonoSingleton<BM_cGameController>.Instance.bPlayGame = false;
		MonoSingleton<BM_cGameController>.Instance.goTileGuide.SetActive(false);
		goMissionSuccess.SetActive(true);
		goMissionSuccess.transform.FindChild("Mission_Pop_Baloon_01").gameObject.SetActive(false);
		goMissionSuccess.transform.FindChild("Eff_004_StageInfo_Success_Paper").GetComponent<Renderer>().sortingOrder = 11;
		for(int i = 0; i < goMissionSuccess.transform.FindChild("Eff_004_StageInfo_Success_Paper").childCount; i++) {
			goMissionSuccess.transform.FindChild("Eff_004_StageInfo_Success_Paper").GetChild(i).GetComponent<Renderer>().sortingOrder = 11;
		}
		Animation animSuccess = goMissionSuccess.GetComponent<Animation>();
		animSuccess.Play(clSucFailCharPopupOpen.name);
		yield return new WaitForSeconds(clSucFailCharPopupOpen.length);
		goMissionSuccess.transform.FindChild("Mission_Pop_Baloon_01").gameObject.SetActive(true);
		Animation animSuccessBaloon = goMissionSuccess.transform.FindChild("Mission_Pop_Baloon_01").GetComponent<Animation>();
		animSuccessBaloon.Play(clBaloonOpen.name);
		float fTime = 0f;
		// Waits up to the balloon open length plus 0.75 s. With the skip flag set and the open
		// clip finished, it closes at once. That path waits for the longer of the off clip and the
		// background fade, where the normal path waits for each in turn.
		while(fTime < clBaloonOpen.length + 0.75f) {
			fTime = fTime + Time.deltaTime;
			if(bUIingameStartSkip && !animSuccessBaloon.IsPlaying(clBaloonOpen.name)) {
				animSuccessBaloon.Play(clBaloonOff.name);
				yield return new WaitForSeconds(clBaloonOff.length);
				animSuccess.Play(clSucFailCharPopupOff.name);
				// Adjusts the panel on this object itself, not on goBgBlack, before fading the
				// background out.
				GetComponent<UIPanel>().depth = 6;
				GetComponent<UIPanel>().sortingOrder = 10;
				OpenBgBlack(false,0);
				yield return new WaitForSeconds(Mathf.Max(clSucFailCharPopupOff.length,goBgBlack.transform.GetChild(0).GetComponent<TweenAlpha>().duration));
				goMissionSuccess.SetActive(false);
				SetStartCombo();
				yield break;
			}
			yield return null;
		}
		// The normal path holds the finished balloon 0.75 s longer before closing it.
		yield return new WaitForSeconds(0.75f);
		animSuccessBaloon.Play(clBaloonOff.name);
		yield return new WaitForSeconds(clBaloonOff.length);
		animSuccess.Play(clSucFailCharPopupOff.name);
		yield return new WaitForSeconds(clSucFailCharPopupOff.length);
		goMissionSuccess.SetActive(false);
		GetComponent<UIPanel>().depth = 6;
		GetComponent<UIPanel>().sortingOrder = 10;
		OpenBgBlack(false,0);
		yield return new WaitForSeconds(goBgBlack.transform.GetChild(0).GetComponent<TweenAlpha>().duration);
		SetStartCombo();
	}

	/// <summary>
	/// bStartCombo is set at once; the game controller's Invoke_WaitGameEnd2 runs half a second
	/// later.
	/// </summary>
	private void SetStartCombo() {
		bStartCombo = true;
		Invoke("Invoke_WaitGameEnd",0.5f);
	}

	private void Invoke_WaitGameEnd() {
		MonoSingleton<BM_cGameController>.Instance.Invoke_WaitGameEnd2();
	}

	/// <summary>
	/// Three sounds are queued with delays of 0.3, 0.5 and 1.7 s, then the result popup is called.
	/// </summary>
	public void TweenMissionSucResult() {
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(59,0.3f,false);
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(67,0.5f,false);
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(417,1.7f,false);
		CallPopup();
	}

	/// <summary>
	/// A target of 0 shows "0" at once. A negative target fails the loop test (below 1) and leaves
	/// the label untouched.
	/// </summary>
	private IEnumerator TweenNumber(UILabel label,int iTarget,float fWaitTime) {
		int iCurNum = 0;
		string strOutput = string.Empty;
		if(iTarget == 0) {
			label.text = iTarget.ToString();
			yield break;
		}
		int iDenominator = 10;
		int iSaveNum = 0;
		// Reveals the number one decimal digit at a time, lowest digit first. iDenominator goes
		// 10, 100, 1000, and the loop stops once iDenominator / 10 exceeds iTarget. For 305 the
		// shown values are 0 to 5 on the ones pass, then 05 with no steps on the tens pass, then
		// 005, 105, 205, 305 on the hundreds pass.
		while(iTarget >= iDenominator / 10) {
			// The digit reveal runs only while bScoreShowSkip is true; otherwise the full number
			// is shown with comma grouping and the coroutine ends.
			if(!bScoreShowSkip) {
				strOutput = BM_cScoreFont.BM_FormatString(iTarget.ToString(),",",3);
				label.text = strOutput;
				yield break;
			}
			int iUnit = iDenominator / 10;
			// Takes the current digit; for 305 on the hundreds pass, 305 % 1000 / 100 gives 3.
			int iDigit = iTarget % iDenominator / iUnit;
			for(int i = 0; i < iDigit + 1; i++) {
				iCurNum = i * iUnit + iSaveNum;
				// Units above 1000000 match no case, so strOutput keeps its last value before
				// formatting.
				switch(iUnit) {
					case 1:
						strOutput = iCurNum.ToString();
						break;
					case 10:
						strOutput = iCurNum.ToString("D2");
						break;
					case 100:
						strOutput = iCurNum.ToString("D3");
						break;
					case 1000:
						strOutput = iCurNum.ToString("D4");
						break;
					case 10000:
						strOutput = iCurNum.ToString("D5");
						break;
					case 100000:
						strOutput = iCurNum.ToString("D6");
						break;
					case 1000000:
						strOutput = iCurNum.ToString("D7");
						break;
				}
				strOutput = BM_cScoreFont.BM_FormatString(strOutput,",",3);
				label.text = strOutput;
				yield return new WaitForSeconds(fWaitTime);
			}
			// Carries the last shown value forward so the next pass adds the higher digit on top
			// of it.
			iSaveNum = iCurNum;
			iDenominator *= 10;
			yield return null;
		}
	}

	public void BM_IngameGoWorld() {
		// An open rank view is flagged as going to loading before it is closed. The world map then
		// loads in its in-game mode.
		if(MonoSingleton<BM_cAppController>.Instance.cRankview != null && MonoSingleton<BM_cAppController>.Instance.cRankview.isActiveAndEnabled) {
			MonoSingleton<BM_cAppController>.Instance.cRankview.bGoloading = true;
			MonoSingleton<BM_cAppController>.Instance.cRankview.Close();
		}
		MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;
		MonoSingleton<BM_cSceneController>.Instance.eWorldmapType = BM_cSceneController.eWorldMapSetType.eINGAME;
		MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eWORLDMAP,true);
	}

	/// <summary>
	/// Runs only when online with a Facebook login. If any friend other than the player has a
	/// positive score and a max stage no higher than the current stage index, the friend max-stage
	/// data is reset and requested again once.
	/// </summary>
	private void BM_UpdateFriMaxStage() {
		if(MonoSingleton<BM_cAppController>.Instance.m_bConnectNetwork && MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin) {
			int iStageNum = MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum;
			for(int i = 0; i < MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count; i++) {
				BM_sFriend sFriend = MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i];
				if(!sFriend.bMyAccount && sFriend.iCurStageScore > 0 && sFriend.iFBMaxStageNum <= iStageNum) {
					MonoSingleton<BM_cAppController>.Instance.m_bSetFriendMaxStageNum = false;
					MonoSingleton<BM_cAppController>.Instance.m_iNetMaxAccountIdx = 0;
					MonoSingleton<BM_cAppController>.Instance.MB_NetGetFbFriendsStageNum();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Check goes to the world map when m_bNextReset is set and restarts the stage otherwise. Share
	/// sends the post and hides its button so it cannot be sent twice. Other button names only play
	/// the sound.
	/// </summary>
	public void BTN_GoWorldMapRankup(GameObject goTouch) {
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66,0f,false);
		var strName = goTouch.name;
		switch(strName) {
			case "Button_Check":
				if(m_bNextReset) {
					BM_IngameGoWorld();
					break;
				}
				BM_RestartFn();
				break;
			case "Button_Share":
				BM_RealSendShare();
				goTouch.SetActive(false);
				break;
		}
	}
}

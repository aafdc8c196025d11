/*
 * Drives a PVP matchmaking wait box with four player slots. Awake hides the close button, shows
 * slot 0 and fills it with the local user's face, grade, name, record and weekly RP. Other slots
 * are filled from the app controller's PVP user table when BM_SetPvpMatchingPlayerData is called
 * with their index. BM_OpenMsgBox plays the opening effects and sets the title. ClosePopup plays
 * them in reverse and destroys the object after the longer of the two effects.
 */
using UnityEngine;

public class BM_cPvpMatcingBox : MonoBehaviour 
{
	public GameObject goBtnClose;
	/// <summary>
	/// Refers to this object while the box is open and is cleared in ClosePopup.
	/// </summary>
	public GameObject thisObject;
	
	public UILabel lbTitle;
	public UILabel lbMsg;
	
	/// <summary>
	/// Each slot's children are read by position: 1/1 is the face texture, 2 the grade, 3 the name,
	/// 4 the record, and 6/0 the weekly RP.
	/// </summary>
	public GameObject[] goPlayers = new GameObject[4];

	/***************************************************************************************************************    
	 * @function   Awake
	 * @brief      대전 플레이어 대기박스 초기화 부분에서 닫기 버튼을 숨기도록 한다.
	 ***************************************************************************************************************/
	protected virtual void Awake()
	{
		goBtnClose.SetActive(false);
		// Only slot 0 is activated here. The method that fills the other slots does not activate
		// them. An override of Awake must call this base version to keep slot 0 filled.
		for (int i = 0; i < 4; ++i)
		{
			if (i == 0)
			{
				goPlayers[i].SetActive(true);
				BM_SetPvpMatchingPlayerData(i);
			}
			else
			{
				goPlayers[i].SetActive(false);
			}
		}
	}

	/***************************************************************************************************************    
	 * @function   BM_SetPvpMatchingPlayerData
	 * @brief      대전 중 플레이어가 매칭이 될 때 해당 플레이어의 data값을 만들Idx에 column에 넣어준다.
	 ***************************************************************************************************************/
	public void BM_SetPvpMatchingPlayerData(int PvpPosIdx)
	{
		if (PvpPosIdx == 0)
		{
			// The local user's data comes from sUserInfo instead of the PVP user table.
			goPlayers[PvpPosIdx].transform.GetChild(1).GetChild(1).GetComponent<UITexture>().mainTexture	= 
				MonoSingleton<BM_cAppController>.Instance.sUserInfo.texFbUserFace;
			int iYunaGrade = MonoSingleton<BM_cAppController>.Instance.BM_GetRankStepFRankScore(MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPTotalRP);
			MonoSingleton<BM_cAppController>.Instance.BM_SetRankGrade(goPlayers[PvpPosIdx].transform.GetChild(2).gameObject, iYunaGrade);
			goPlayers[PvpPosIdx].transform.GetChild(3).GetComponent<UILabel>().text				= MonoSingleton<BM_cAppController>.Instance.sUserInfo.strUserName;
			// The record template has "#16" replaced by wins and "#17" by losses. A missing
			// placeholder is simply skipped.
			string strCntTxt	= MonoSingleton<BM_cAppController>.Instance.sLanguage[10][31].strOutString;
			if(strCntTxt.Contains("#16"))
				strCntTxt	= strCntTxt.Replace("#16",MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPWinCount.ToString());
			if(strCntTxt.Contains("#17"))
				strCntTxt	= strCntTxt.Replace("#17",MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPLoseCount.ToString());

			int iWinningRate	= 0;
			    // The rate is an integer percentage rounded down: 3 wins and 1 loss give 300 / 4 =
			    // 75. With no games played it stays 0, which avoids dividing by zero.
			    if( (MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPWinCount + MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPLoseCount) > 0)
			{
				iWinningRate	= 100 * MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPWinCount / 
					(MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPWinCount + MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPLoseCount);
			}

			goPlayers[PvpPosIdx].transform.GetChild(4).GetComponent<UILabel>().text				= MonoSingleton<BM_cAppController>.Instance.StrbString(strCntTxt, "승률 ", iWinningRate, "%");
			goPlayers[PvpPosIdx].transform.GetChild(6).GetChild(0).GetComponent<UILabel>().text	= MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPvpWeeklyRP.ToString();
		}else
		{
			// An account index of 0 or less is taken as an empty slot, and the slot's display is
			// left as it was.
			_sPvpUserInfo	sPvpUserTemp	= MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[PvpPosIdx];
			if(sPvpUserTemp.lPvpAccountIndex <= 0)
				return;
			// Without a downloaded face the slot keeps whatever texture it already showed.
			if(sPvpUserTemp.sPvpData.texPvpUserFace != null)
			goPlayers[PvpPosIdx].transform.GetChild(1).GetChild(1).GetComponent<UITexture>().mainTexture	= sPvpUserTemp.sPvpData.texPvpUserFace;
			int iYunaGrade = MonoSingleton<BM_cAppController>.Instance.BM_GetRankStepFRankScore(sPvpUserTemp.sPvpData.iPVPTotalRP);
			MonoSingleton<BM_cAppController>.Instance.BM_SetRankGrade(goPlayers[PvpPosIdx].transform.GetChild(2).gameObject, iYunaGrade);
			goPlayers[PvpPosIdx].transform.GetChild(3).GetComponent<UILabel>().text				= sPvpUserTemp.strPvpInfoUserName;

			string strCntTxt	= MonoSingleton<BM_cAppController>.Instance.sLanguage[10][31].strOutString;
			if(strCntTxt.Contains("#16"))
				strCntTxt	= strCntTxt.Replace("#16",sPvpUserTemp.sPvpData.iPVPWinCount.ToString());
			if(strCntTxt.Contains("#17"))
				strCntTxt	= strCntTxt.Replace("#17",sPvpUserTemp.sPvpData.iPVPLoseCount.ToString());

			int iWinningRate	= 0;
			if((sPvpUserTemp.sPvpData.iPVPWinCount + sPvpUserTemp.sPvpData.iPVPLoseCount) > 0)
			{
				iWinningRate	= 100 * sPvpUserTemp.sPvpData.iPVPWinCount / 
					(sPvpUserTemp.sPvpData.iPVPWinCount + sPvpUserTemp.sPvpData.iPVPLoseCount);
			}

			goPlayers[PvpPosIdx].transform.GetChild(4).GetComponent<UILabel>().text				= MonoSingleton<BM_cAppController>.Instance.StrbString(strCntTxt, "승률 ", iWinningRate, "%");
			goPlayers[PvpPosIdx].transform.GetChild(6).GetChild(0).GetComponent<UILabel>().text	= sPvpUserTemp.sPvpData.iPvpWeeklyRP.ToString();
		}
	}
	
	/***************************************************************************************************************    
	 * @function   BM_OpenMsgBox
	 * @brief      대전 플레이어 모으는 팝업 띄우기
	 ***************************************************************************************************************/
	public void BM_OpenMsgBox(int iPlysCnt)
	{
		// The modal fade and popup animation run in parallel. ClosePopup reverses both.
		transform.FindChild("Modal").GetComponent<TweenAlpha>().PlayForward();
		transform.FindChild("Popup_BG").GetComponent<Animation>().Play("Popup_open");
		
		// The title is the player count followed by a fixed suffix.
		lbTitle.text		= MonoSingleton<BM_cAppController>.Instance.StrbString(iPlysCnt, "인 대전 매칭");
		lbMsg.text			= MonoSingleton<BM_cAppController>.Instance.sLanguage[10][63].strOutString;
		
		thisObject	= this.gameObject;		
	}
	
	//팝업을 닫고 닫힘 연출이 끝나면 오브젝트를 제거한다
	public void ClosePopup()
	{
		transform.FindChild("Popup_BG").GetComponent<Animation>().Play("Popup_closed");		
		transform.FindChild("Modal").GetComponent<TweenAlpha>().PlayReverse();
		
		// The destroy delay is the longer of the two closing effects. For example, a 0.5 s
		// animation and a 0.3 s fade give 0.5 s, so neither effect is cut off.
		float	fPopupEndTime	= 
			transform.FindChild("Popup_BG").GetComponent<Animation>()["Popup_closed"].length > 
				transform.FindChild("Modal").GetComponent<TweenAlpha>().duration?
				transform.FindChild("Popup_BG").GetComponent<Animation>()["Popup_closed"].length:
					transform.FindChild("Modal").GetComponent<TweenAlpha>().duration;
		
		thisObject	= null;
		MonoSingleton<BM_cAppController>.Instance.bPushBackButton	= false;

		// The delayed Destroy lets the closing effects finish on screen first.
		Destroy(this.gameObject, fPopupEndTime);		
	}
	
	public void ButtonAni(GameObject goBtn)
	{
		goBtn.GetComponent<Animation>().Play("Button_Ani");
	}
	
	public void Close()
	{
		// The coroutine runs on this component, so it stops if this object is destroyed or
		// disabled before it ends.
		StartCoroutine(FindObjectOfType<BM_cUIPVPController>().coCancelFindPVPBattle());
	}
}

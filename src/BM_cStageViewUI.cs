/*
 * Stage information popup: opening it fills in the stage number, mission icon and text, earned
 * stars and three team character slots for selectStage. Awake finds the slot widgets under a fixed
 * child path and caches them in ar_sCharViewUISetting, and BM_ViewUseChar then refreshes them from
 * the user's character bag. When the stage differs from the one recommendation last ran for, it
 * runs character recommendation again and saves. Slot buttons open the character manager, buy a
 * slot, apply recommendations or open the evolution popup, and do nothing during the tutorial.
 * Closing resets the window mode, closes the rank view and clears the slot textures.
 */
using UnityEngine;
using System.Collections;

public class BM_cStageViewUI : BM_cUIBase
{
	/// <summary>
	/// One-based stage number; BM_ViewStageInfo sets iSelStageNum to selectStage - 1, and the game
	/// data arrays use that zero-based value, so stage 5 reads index 4.
	/// </summary>
	public int selectStage;
	public GameObject goRecomBtn;
	public UISprite cMissionIcon;
	public UILabel cMissionText;
	public UILabel lbStageNum;
	public GameObject[] myStar;
	
	public sResUICharSetting[] ar_sCharViewUISetting;
	
	/// <summary>
	/// Zero-based stage index that auto recommendation last ran for; it starts at 0, so opening
	/// stage 1 (index 0) first skips the recommendation.
	/// </summary>
	private int m_iRunRecommAutoStageN;
	
	void Awake()
	{
		aclWndOpen = (AnimationClip)Resources.Load("AnimationClip/stage_open");
		aclWndClose = (AnimationClip)Resources.Load("AnimationClip/stage_closed");
		
		// Sized to exactly three, matching the three child slots that SetCharViewSetting reads.
		ar_sCharViewUISetting = new sResUICharSetting[3];
		SetCharViewSetting();
	}
	
	private void SetCharViewSetting()
	{
		// Each of the first three children of this path must contain CharSet, StageInfo_LevelStar,
		// lbRank and UI_Button_Evolve, or the lookups below throw.
		Transform objchartmp = transform.FindChild("Popup_BG/Popup_BG/StageInfo_TeamInfo_Back");
		
		for (int i = 0; i < 3; i++)
		{
			this.ar_sCharViewUISetting[i].texCharacter = objchartmp.GetChild(i).FindChild("CharSet").GetComponent<UITexture>();
			this.ar_sCharViewUISetting[i].sprCharRankBG = objchartmp.GetChild(i).FindChild("StageInfo_LevelStar").GetComponent<UISprite>();
			this.ar_sCharViewUISetting[i].lbCharRank = objchartmp.GetChild(i).FindChild("lbRank").GetComponent<UILabel>();
			this.ar_sCharViewUISetting[i].goBtnEvolution = objchartmp.GetChild(i).FindChild("UI_Button_Evolve").gameObject;
			
			this.ar_sCharViewUISetting[i].texCharacter.mainTexture = null;
			this.ar_sCharViewUISetting[i].sprCharRankBG.enabled = false;
			this.ar_sCharViewUISetting[i].lbCharRank.text = string.Empty;
			this.ar_sCharViewUISetting[i].goBtnEvolution.SetActive(false);
		}
	}

    public override void OnOpenAction()
    {
        base.OnOpenAction();
    }
	public override IEnumerator BM_OpenWndAction()
	{
		// Filling the panel waits one frame and is skipped while bOpenNextStageView is set.
		yield return null;
		
		if ( MonoSingleton<BM_cAppController>.Instance.bOpenNextStageView == false )
			BM_ViewStageInfo( selectStage );
	}
	
	public override void OnEnable()
	{
		base.OnEnable();
		goRecomBtn.GetComponent<Animation>().Play("Cha_select_arrow");
	}
	
	public void PlayAnimRecomBtn()
	{
		// Returns while Button_Ani is playing so repeated taps don't stack queued clips; otherwise
		// the arrow loop stops, Button_Ani is queued, and the arrow loop is queued to resume after
		// it.
		if(goRecomBtn.GetComponent<Animation>().IsPlaying("Button_Ani"))
			return;

		goRecomBtn.GetComponent<Animation>().Stop("Cha_select_arrow");
		goRecomBtn.GetComponent<Animation>().PlayQueued("Button_Ani");
		goRecomBtn.GetComponent<Animation>().PlayQueued("Cha_select_arrow");
	}
	
	public override IEnumerator closeWindow()
	{
		MonoSingleton<BM_cUIController>.Instance.eCurrentMode = BM_eWindowMode.eNOTOPENED;

        if (MonoSingleton<BM_cAppController>.Instance.cRankview != null)
        {
            MonoSingleton<BM_cAppController>.Instance.cRankview.Close();
        }

		// The cleanup below runs only after the base close coroutine has finished.
		yield return StartCoroutine(base.closeWindow());
		
		for(int i=0; i<ar_sCharViewUISetting.Length; i++)
		{
			ar_sCharViewUISetting[i].texCharacter.mainTexture = null;
		}
		
		goRecomBtn.GetComponent<Animation>().Stop("Cha_select_arrow");
		goRecomBtn.transform.localScale = Vector3.one;
		
		MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;
		
		BM_cUIController.setInit(this);
	}
	
	void InitPanel()
	{
		lbStageNum.text = string.Empty;
		cMissionText.text = string.Empty;
	}

	public void BM_ViewStageInfo(int iStageNum)
	{
		InitPanel();
		
		selectStage = iStageNum;
		
		MonoSingleton<BM_cAppController>.Instance.iSelStageNum = selectStage - 1;
		
		BM_ViewUseChar();

		lbStageNum.text = selectStage.ToString();

		cMissionIcon.spriteName = "UI_Icon_Mission";
		// Replaces the placeholder from the line above with a name that StrbString builds from the
		// prefix and the mission kind formatted D2, so kind 3 supplies 03.
		cMissionIcon.spriteName = MonoSingleton<BM_cAppController>.Instance.StrbString("UI_Icon_Mission_",MonoSingleton<BM_cAppController>.Instance.m_asGameManager[iStageNum - 1].iMissionKind.ToString("D2"));
		
		int iChallangemore = 0;
		// iChallangemore stays 0 when no boss stage entry matches iStageNum; the first match found
		// is used.
		for (int i = 0; i < MonoSingleton<BM_cAppController>.Instance.sBossStage.Length; i++)
		{
			if(MonoSingleton<BM_cAppController>.Instance.sBossStage[i].iStageNum.Equals(iStageNum))
			{
				iChallangemore = MonoSingleton<BM_cAppController>.Instance.sBossStage[i].iRushNum;
				break;
			}
		}
		
		// Mission text comes from language table 6 at mission kind times 10, so kind 3 reads entry
		// 30; any #07 is then replaced by the boss rush count.
		string strMissionText = MonoSingleton<BM_cAppController>.Instance.sLanguage[6][MonoSingleton<BM_cAppController>.Instance.m_asGameManager[iStageNum-1].iMissionKind*10].strOutString;
		if(strMissionText.Contains("#07")){
			strMissionText = strMissionText.Replace("#07", iChallangemore.ToString());
		}
		
		cMissionText.text = strMissionText;
		
		// Expects child 1 of this popup to carry a BM_cRankViewUI.
		transform.GetChild(1).GetComponent<BM_cRankViewUI>().enabled = true;

		if (m_iRunRecommAutoStageN != MonoSingleton<BM_cAppController>.Instance.iSelStageNum)
		{
			m_iRunRecommAutoStageN = MonoSingleton<BM_cAppController>.Instance.iSelStageNum;
			MonoSingleton<BM_cCharacter>.Instance.BM_SetRecommCharacter(MonoSingleton<BM_cAppController>.Instance.iSelStageNum, false);
			MonoSingleton<BM_cCharacter>.Instance.BM_AutoRecomSetting();
			// The slots are redrawn through the controller's cStageInfoUI after recommendation has
			// changed the bag assignments.
			MonoSingleton<BM_cUIController>.Instance.cStageInfoUI.BM_ViewUseChar();
			MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn6", false);
		}
		
		// A star lights for each index below iGetStar; with 2 stars, indices 0 and 1 light and
		// index 2 shows off.
		for (int i = 0; i < 3; i++)
		{
			
			if( i < MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[MonoSingleton<BM_cAppController>.Instance.iSelStageNum].iGetStar)
			{
				myStar[i].GetComponent<UISprite>().spriteName = "UI_StageInfo_LevelStar_02";
			}
			else
			{
				myStar[i].GetComponent<UISprite>().spriteName =	"UI_StageInfo_Star_Off";
			}
		}
		
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(BM_cAppController.BM_SOUNDLIST_SE.OPENWINDOW, 0, false);
	}
	
	public void BM_OpenCharWindow(GameObject goBtnParent)
	{
		if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true)
			return;
		
		// The slot index is the single character at position 20 of the parent button's name, so
		// that name must be at least 21 characters long with a digit there, or Substring or
		// int.Parse throws.
		int charSlotIdx = int.Parse( goBtnParent.name.Substring(20,1) );
		
		if(MonoSingleton<BM_cCharacter>.Instance.IsOpenCharSlot[charSlotIdx])
		{
			// This window is pushed on stkBase and reset before the character window is shown.
			MonoSingleton<BM_cAppController>.Instance.stkBase.Push(this);
			BM_cUIController.setInit(this);
			
			MonoSingleton<BM_cUIController>.Instance.eCurrentMode = BM_eWindowMode.eCHARMANAGER;
			
			MonoSingleton<BM_cUIController>.Instance.cCharacterUI.cSortPopup.iButtonValue = 0;
		
			MonoSingleton<BM_cUIController>.Instance.cCharacterUI.gameObject.SetActive(true);
		}
		else
		{
			// A locked slot starts a slot purchase instead, passing the user's current count of
			// open slots.
			MonoSingleton<BM_cCharacter>.Instance.BM_BuyCharSlot(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt);
		}

		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(BM_cAppController.BM_SOUNDLIST_SE.TOUCH, 0, false);
	}
	
	public void BM_OpenCharWindowRecom()
	{
		if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true)
			return;
		
		MonoSingleton<BM_cCharacter>.Instance.BM_SetRecommCharacter(selectStage - 1, false);

		// When nothing is recommended, message 200/201 is shown and the slots stay as they are.
		if (MonoSingleton<BM_cCharacter>.Instance.m_lRecommCharBagIdx.Count < 1)
		{
			MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(200, 201, null, BM_eMsgboxType.eMSG_OK, null, null, null);
			return;
		}
		
		MonoSingleton<BM_cCharacter>.Instance.BM_AutoRecomSetting();
		
		BM_ViewUseChar();

		MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn6", false);		
	}
	
	public void BM_ViewUseChar()
	{
		BM_sUserInfo sUserTmp = MonoSingleton<BM_cAppController>.Instance.sUserInfo;
		
		// Each closed slot shows the lock texture at pixel-perfect size; an open slot with a
		// negative bag index is empty and hides its rank and evolve button.
		for(int i=0; i<3; i++)
		{
			if(!MonoSingleton<BM_cCharacter>.Instance.IsOpenCharSlot[i])
			{
				ar_sCharViewUISetting[i].texCharacter.mainTexture = MonoSingleton<BM_cAppController>.Instance.texSlotLock;
				ar_sCharViewUISetting[i].texCharacter.MakePixelPerfect();
			}
			else
			{
				ar_sCharViewUISetting[i].texCharacter.mainTexture = null;

				if(sUserTmp.alCharBagIndex[i] >= 0)
				{
					ar_sCharViewUISetting[i].goBtnEvolution.SetActive(true);
					ar_sCharViewUISetting[i].iCharbagIndex = (int)sUserTmp.alCharBagIndex[i];
					ar_sCharViewUISetting[i].sprCharRankBG.enabled = true;
					ar_sCharViewUISetting[i].lbCharRank.enabled = true;
					// The rank comes from sCharacterStatus at the character's charIndex, while the
					// portrait uses charIndex / 5, so five consecutive indices share one image;
					// charIndex 12 uses image 2.
					ar_sCharViewUISetting[i].lbCharRank.text = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[(int)sUserTmp.lCharBag[(int)sUserTmp.alCharBagIndex[i]].charIndex].iRank.ToString();
					
					ar_sCharViewUISetting[i].texCharacter.mainTexture = (Texture)MonoSingleton<BM_cAppController>.Instance.sprCharImage[(int)sUserTmp.lCharBag[(int)sUserTmp.alCharBagIndex[i]].charIndex/5].texture;
					// Portraits get a fixed 128 by 128 size, while the lock texture uses its
					// pixel-perfect size.
					ar_sCharViewUISetting[i].texCharacter.width = 128;
					ar_sCharViewUISetting[i].texCharacter.height = 128;
				}
				else
				{
					ar_sCharViewUISetting[i].goBtnEvolution.SetActive(false);
					ar_sCharViewUISetting[i].sprCharRankBG.enabled = false;
					ar_sCharViewUISetting[i].lbCharRank.enabled = false;
				}
					
			}
		}
	}

	public void StageViewEvolChar(GameObject goIndexObj)
	{
		if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true)
			return;
		
		// The slot is the last character of the object name, which must parse as an integer;
		// values above 2 are ignored.
		int iIndex = int.Parse(goIndexObj.name.Substring(goIndexObj.name.Length - 1));
		if(iIndex < 0)	return;
		if(iIndex > 2)	return;

		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(BM_cAppController.BM_SOUNDLIST_SE.TOUCH, 0, false);
		MonoSingleton<BM_cCharacter>.Instance.BM_OpenPopupRevolution(ar_sCharViewUISetting[iIndex].iCharbagIndex);
	}
}

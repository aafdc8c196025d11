/*
 * Drives a popup that raises an owned character by one rank. OpenRevoPopup records the bag slot,
 * fills the info page from the character status table (current entry and the entry after it as the
 * next rank) and plays the open animation. The evolve buttons go through SendRevolution, which
 * checks the rank cap and gold and then sends a two-step network request. ReqResponse, called with
 * the revival flag, starts BM_StartRevolution, which advances the bag's charIndex by one, runs the
 * particle stages and ends in CharEvolShow on the result page. Close reverses the fade, refreshes
 * other open windows and destroys the box after the fade duration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BM_cEvolutionCharBox : MonoBehaviour 
{
	public const float WAIT_OPEN_TIME = 2f;

	public GameObject 	goInfoView;
	public GameObject	goCharView;
	public GameObject	goResultSucView;
	public GameObject	goModal;
	public GameObject	goBtnEvolution;
	public GameObject	goBtnContineSuccess;
	public GameObject	goBtnCheckSuccess;
	/// <summary>
	/// Stored by SendRevolution before the request: false from the first evolve button, true from
	/// the continue button on the result page.
	/// </summary>
	public bool 		bRevival = false;
	/// <summary>
	/// Blocks a second evolve request while one is running; set in SendRevolution before the
	/// network call and cleared at the end of CharEvolShow.
	/// </summary>
	private bool 		bEvolShow = false;

	/// <summary>
	/// Index into sUserInfo.lCharBag of the character being evolved; read by Close, SendRevolution
	/// and the evolution coroutine.
	/// </summary>
	public int 			iTargetBagIndex;

	/// <summary>
	/// Slot 0 shows the primary condition icon and slot 1 the secondary one; any further slots are
	/// only reactivated with an empty sprite.
	/// </summary>
	public UISprite[]	cGetCookie;

	/// <summary>
	/// Entry 0 holds the heading text, entry 1 the current rank's condition number and entry 2 the
	/// next rank's.
	/// </summary>
	public UILabel[]	lbCookieCntDesc = new UILabel[3];
	public UISprite		cSkill_Icon;
	public UITexture	cCharTexture;

	public UILabel 		lbCurStar;
	public UILabel		lbNextStar;
	public UILabel		lbSkillDesc;
	public UILabel		lbSkillDesc2;
	public UILabel		lbSkillDesc3;
	public UILabel		lbRevolCost;
	public UILabel		lbProbSuccess;
	public UILabel		lbContinueCostSuc;

	private BM_sCharacterStatus[] ar_sCharStat = null;
	private BM_sLanguage[][] _sLanguage;

	public Animation	aPopupAnim;	

	private GameObject 	goEvoProcessParticle;
	private GameObject	goEvoSuccessParticle;
	private GameObject	goEvoFinishParticle;
	private GameObject	goEvoSuccessMark;

	public BM_cSpriteAnimation cSucStarAnim;

	private TweenAlpha	cTa;

	/// <summary>
	/// Instantiates the process, success and finish particle effects from the app controller above
	/// the character panel's sorting order, parents them to this box and hides them.
	/// DeactiveParticles and the coroutine use these objects without null checks, so they must
	/// exist before any other method runs.
	/// </summary>
	void Awake()
	{
		_sLanguage = MonoSingleton<BM_cAppController>.Instance.sLanguage;

		UIPanel cPanel = goCharView.GetComponent<UIPanel>();
		goEvoProcessParticle = Object.Instantiate(MonoSingleton<BM_cAppController>.Instance.ParticleObject(8, cPanel.sortingOrder + 1)) as GameObject;
		goEvoProcessParticle.transform.parent = transform;
		goEvoProcessParticle.transform.localPosition = Vector3.zero;
		goEvoProcessParticle.SetActive(false);

		goEvoSuccessParticle = Object.Instantiate(MonoSingleton<BM_cAppController>.Instance.ParticleObject(4, cPanel.sortingOrder + 1)) as GameObject;
		goEvoSuccessParticle.transform.parent = transform;
		// The success effect sits 80 units above the centre; the other two are centred.
		goEvoSuccessParticle.transform.localPosition = Vector3.up * 80f;
		goEvoSuccessParticle.SetActive(false);

		goEvoFinishParticle = Object.Instantiate(MonoSingleton<BM_cAppController>.Instance.ParticleObject(13, cPanel.sortingOrder + 100)) as GameObject;
		goEvoFinishParticle.transform.parent = transform;
		goEvoFinishParticle.transform.localPosition = Vector3.zero;
		goEvoFinishParticle.SetActive(false);

		goEvoSuccessMark = transform.FindChild("Parent/Popup_Char/Flower_Success").gameObject;
		goEvoSuccessMark.SetActive(false);

		ar_sCharStat = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus;
		cTa = goModal.GetComponent<TweenAlpha>();
	}

	/// <summary>
	/// Toggles both the sprite animation and its renderer, so the star is hidden rather than only
	/// frozen.
	/// </summary>
	void StarAnimControl(bool bPlay)
	{
		cSucStarAnim.enabled = bPlay;
		cSucStarAnim.GetComponent<SpriteRenderer>().enabled = bPlay;
	}

	/// <summary>
	/// Page 1 shows the info view and hides the result view, page 2 hides both while the effects
	/// play, page 3 shows the result view and leaves the info view as it is. Any other value does
	/// nothing.
	/// </summary>
	private void OpenPopupView(int iPage)
	{
		switch(iPage)
		{
		case 1:
			if(goInfoView.activeInHierarchy == false)
				goInfoView.SetActive(true);
			if(goResultSucView.activeInHierarchy)
				goResultSucView.SetActive(false);
			break;
		case 2:
			if(goInfoView.activeInHierarchy)
				goInfoView.SetActive(false);
			if(goResultSucView.activeInHierarchy)
				goResultSucView.SetActive(false);
			break;
		case 3:
			if(goResultSucView.activeInHierarchy == false)
			{
				goResultSucView.SetActive(true);
			}
			break;

		}

	}
	/// <summary>
	/// Raises the shared message-box flag so other UI treats a popup as open; DestroyEvoBox clears
	/// it. The modal fade starts 0.1 s later through InvoWaitTwAlpha.
	/// </summary>
	public void OpenRevoPopup(int lBagIndex) 
	{
		if(!MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox)
			MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox = true;
		
		Invoke("InvoWaitTwAlpha", 0.1f);

		iTargetBagIndex = lBagIndex;

		OpenPopupView(1);
		InitRevolPopup( MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[ lBagIndex ].charIndex );
		aPopupAnim.Play("Popup_open");
	}
	void InvoWaitTwAlpha()
	{
		cTa.PlayForward();
	}

	/// <summary>
	/// Each group of five consecutive status entries shares one character image (index 7 uses image
	/// 1), and the next rank is read from iCharIndex+1, so that entry must exist. Cost comes from
	/// the gacha table at rank-1, so rank 1 reads entry 0.
	/// </summary>
	private void InitRevolPopup(int iCharIndex)
	{
		cCharTexture.mainTexture = 	MonoSingleton<BM_cAppController>.Instance.sprCharImage[(iCharIndex / 5)].texture;
		lbCurStar.text = ar_sCharStat[ iCharIndex ].iRank.ToString();
		// The next star count is the current label parsed back and plus one, so rank 3 shows 4.
		lbNextStar.text = (int.Parse(lbCurStar.text) +1).ToString();
		// Skill sprite name built by StrbString from "si" and the skill index padded to three
		// digits, so skill 5 gives "005".
		cSkill_Icon.spriteName = MonoSingleton<BM_cAppController>.Instance.StrbString("si", ar_sCharStat[iCharIndex].iIndexOfSkill.ToString("D3"));

		lbRevolCost.text = MonoSingleton<BM_cAppController>.Instance.m_sCharGachaInfo[ ar_sCharStat[iCharIndex].iRank-1 ].iEvolGold.ToString();
		lbProbSuccess.text = string.Empty;

		string strName = _sLanguage[3][ar_sCharStat[iCharIndex].iIndexOfSkill ].strOutString;
		
		//스킬 DESC인덱스
		int iDescIndex = 0;
		// Maps the skill index to a description row 50 to 57 in language section 3; any skill
		// index not listed keeps 0 and uses row 0.
		switch(ar_sCharStat[iCharIndex].iIndexOfSkill)
		{
		case 0:
		case 	1:
			iDescIndex= 50;
			break;
		case 23:
		case 24:
		case 	2:
			iDescIndex = 51;
			break;
		case 18:
		case 16:
		case 14:
		case 13:
		case 12:
		case 11:
		case 10:
		case 9:
		case 8:
		case 7:
		case 6:
		case 5:
		case 4:
		case 3:
		case 22:
			iDescIndex= 52;
			break;
		case 15:
			iDescIndex = 53;
			break;
		case 17:
			iDescIndex = 54;
			break;
		case 19:
		case 26:
			iDescIndex = 55;
			break;
		case 27:
		case 21:
		case 20:
			iDescIndex = 56;
			break;
		case 25:
			iDescIndex = 57;
			break;
		}

		// The "#01" placeholder takes the current entry's first skill value; the template is read
		// again below so the next entry's value can be put into a fresh copy.
		string strDesc = _sLanguage[3][ iDescIndex ].strOutString;
		if(strDesc.Contains("#01"))
		{
			
			strDesc = strDesc.Replace("#01", ar_sCharStat[iCharIndex].iSkillValue_1.ToString() );
		}

		lbSkillDesc.text = strName;
		lbSkillDesc2.text = strDesc;

		strDesc = _sLanguage[3][ iDescIndex ].strOutString;
		if(strDesc.Contains("#01"))
		{
			
			strDesc = strDesc.Replace("#01", ar_sCharStat[iCharIndex+1].iSkillValue_1.ToString() );
		}
		
		lbSkillDesc3.text = strDesc;

		lbCookieCntDesc[0].text = _sLanguage[4][7].strOutString;
		lbCookieCntDesc[1].text = MonoSingleton<BM_cAppController>.Instance.StrbString("[fff8d9]", ar_sCharStat[iCharIndex].iConditionNum, "[-]");
		lbCookieCntDesc[2].text = MonoSingleton<BM_cAppController>.Instance.StrbString("[fff8d9]", ar_sCharStat[iCharIndex+1].iConditionNum, "[-]");
		SetNextRankCookieType(iCharIndex);
	}
	/// <summary>
	/// Uses the next entry's two conditions. Every slot is reactivated first so a slot hidden on an
	/// earlier call comes back. A primary value of 0 or less shows "equip_skill_icon"; a secondary
	/// value of 0 or less hides slot 1.
	/// </summary>
	void SetNextRankCookieType(int iCharIndex)
	{
		int iPrimaryValue = ar_sCharStat[iCharIndex+1].iFirstSkillCondition;
		int iSecondaryValue = ar_sCharStat[(iCharIndex+1)].iSecondSkillCondition;

		for(int i=0; i<cGetCookie.Length; i++)
		{
			cGetCookie[i].spriteName = string.Empty;
			cGetCookie[i].gameObject.SetActive(true);
			switch(i)
			{
			case 0:
				if(iPrimaryValue > 0)
				{
					cGetCookie[i].spriteName = MonoSingleton<BM_cAppController>.Instance.StrbString("C", iPrimaryValue.ToString("D3") );
				}
				else
				{
					cGetCookie[i].spriteName = "equip_skill_icon";
				}
				break;
			case 1:
				if(iSecondaryValue > 0)
				{
					cGetCookie[i].spriteName  = MonoSingleton<BM_cAppController>.Instance.StrbString("C", iSecondaryValue.ToString("D3"));
				}
				else
				{
					cGetCookie[i].gameObject.SetActive(false);
				}
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Refreshes the detail window with the bag's current charIndex, which the coroutine may have
	/// raised, then the character scroll view and stage info if open. The box is destroyed once the
	/// reverse fade has had its duration.
	/// </summary>
	public void Close()
	{
		aPopupAnim.Play("Popup_closed");
		cTa.PlayReverse();

		DeactiveParticles();

		if(MonoSingleton<BM_cUIController>.Instance.CharacterDetailUI.gameObject.activeInHierarchy)
		{
			MonoSingleton<BM_cUIController>.Instance.CharacterDetailUI.BM_SetCharInfoData(MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[ iTargetBagIndex ].charIndex,
			                                                                              MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[ iTargetBagIndex ].bSetDeck, false);

		}
		if(MonoSingleton<BM_cUIController>.Instance.cCharacterUI.gameObject.activeInHierarchy)
		{
			MonoSingleton<BM_cUIController>.Instance.cCharacterUI.ResetCharScrollview();
		}
		
		if(MonoSingleton<BM_cUIController>.Instance.cStageInfoUI.gameObject.activeInHierarchy)
			MonoSingleton<BM_cUIController>.Instance.cStageInfoUI.BM_ViewUseChar();
		
		Invoke("DestroyEvoBox", cTa.duration);
	}

	/// <summary>
	/// Clears the message-box and back-button flags before removing the box.
	/// </summary>
	void DestroyEvoBox()
	{
		MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox = false;
		MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Returns early if the network check reports a problem. Rank 5 is the cap and only shows a
	/// message. Too little iSpring for the cost opens a yes/no box whose yes path goes to
	/// OpenShopWnd. Otherwise the check request is sent first and the upgrade request for this bag
	/// slot is sent from its callback.
	/// </summary>
	void SendRevolution(bool bRevival)
	{
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66,0,false);
		if(MonoSingleton<BM_cAppController>.Instance.BM_CheckNetworkconnectMsgBox(true))
			return;
		
		BM_sCharacterBag sCurBag = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[iTargetBagIndex];

		if( ar_sCharStat[sCurBag.charIndex].iRank.Equals(5) )
		{
			MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(6 /*상한*/, 7 /*상한 문구*/, null, BM_eMsgboxType.eMSG_OK);
		}
		else
		{
			if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSpring < MonoSingleton<BM_cAppController>.Instance.m_sCharGachaInfo[ ar_sCharStat[sCurBag.charIndex].iRank -1 ].iEvolGold)
			{
				MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(137, 138, null, BM_eMsgboxType.eMSG_YESNO, null, OpenShopWnd);
				return;
			}

			// 진화하기
			if(bEvolShow)
				return;
			// Set before the request so further taps are ignored until CharEvolShow finishes.
			bEvolShow = true;
			
			this.bRevival = bRevival;
			
			MonoSingleton<BM_cNetwork>.Instance.StartNetwork( BM_cNetwork._eNET_ProtocolType.eCHKBIT2_REQ,  0, 0,
			                                                 () => 
			{ 
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork( BM_cNetwork._eNET_ProtocolType.eSHOP_CHARACTER_UPGRADE_REQ, iTargetBagIndex );
			});
		}
	}

	public void BTN_StartRevolution()
	{
		SendRevolution(false);
	}

	public void BTN_ContinueEvolution()
	{
		SendRevolution(true);
	}
	
	/// <summary>
	/// Schedules the shop to open after the fade duration, then closes this box.
	/// </summary>
	private void OpenShopWnd()
	{
		Invoke("InvoOpenShopWnd", cTa.duration);
		Close();
	}
	private void InvoOpenShopWnd()
	{
		MonoSingleton<BM_cAppController>.Instance.OpenShop(1);
	}

	/// <summary>
	/// Both paths start the same animation; the revival path also hides the result page at once
	/// instead of after the coroutine's first frame.
	/// </summary>
	public void ReqResponse(bool bRevival)
	{
		if(!bRevival)
			StartRevolution();
		else
		{
			OpenPopupView(2);
			StartRevolution();
		}
	}

	public void BTN_Animation(GameObject go)
	{
		go.GetComponent<Animation>().Play("Button_Ani");
	}

	private void StartRevolution()
	{
		DeactiveParticles();

		StartCoroutine( BM_StartRevolution() );
	}
	/// <summary>
	/// The star animation is only switched off while the result view is active.
	/// </summary>
	private void DeactiveParticles()
	{
		if(goEvoProcessParticle.activeSelf)
			goEvoProcessParticle.SetActive(false);
		if(goEvoSuccessParticle.activeSelf)
			goEvoSuccessParticle.SetActive(false);
		if(goEvoFinishParticle.activeSelf)
			goEvoFinishParticle.SetActive(false);
		if(goEvoSuccessMark.activeSelf)
			goEvoSuccessMark.SetActive(false);
		if(goResultSucView.activeSelf)
			StarAnimControl(false);
	}

	/// <summary>
	/// The bag's charIndex is raised and stored back before any effect plays. The sequence is one
	/// frame, 2 s of process effect, 2 s of finish effect, UI particle 11, then 0.3 s before the
	/// result page, about 4.3 s in all.
	/// </summary>
	public IEnumerator BM_StartRevolution()
	{
		BM_sCharacterBag sBag = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[iTargetBagIndex];
		sBag.charIndex += 1;
		MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[iTargetBagIndex] = sBag;

		yield return null;
		
		OpenPopupView(2);

		goEvoProcessParticle.SetActive(true);
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(79,0,false);
		yield return new WaitForSeconds(2f);
		goEvoProcessParticle.SetActive(false);
		
		goEvoFinishParticle.SetActive(true);
		yield return new WaitForSeconds(2f);
		goEvoFinishParticle.SetActive(false);

		StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_CreateUIParticle(11, transform, 0, 0 ,0,510, 0.5f, 5));
		yield return new WaitForSeconds(0.3f);
		
		
		CharEvolShow();
	}

	/// <summary>
	/// Shows the result for the new charIndex: "#14" takes the new rank. At rank 5 or above the
	/// continue button is hidden; below it shows the cost for the new rank and that rank's next
	/// condition icons. Clearing bEvolShow at the end allows the continue request.
	/// </summary>
	void CharEvolShow()
	{
		OpenPopupView(3);
		goBtnContineSuccess.transform.localScale = Vector3.one;
		goBtnCheckSuccess.transform.localScale = Vector3.one;
		
		string strDesc = _sLanguage[10][10].strOutString;
		StarAnimControl(true);
		BM_sCharacterBag sCurBag = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[iTargetBagIndex];
		if(strDesc.Contains("#14"))
		{
			strDesc = strDesc.Replace("#14", ar_sCharStat[sCurBag.charIndex].iRank.ToString() );
		}
		
		goEvoSuccessParticle.SetActive(true);
		goEvoSuccessMark.SetActive(true);
		
		if(ar_sCharStat[sCurBag.charIndex].iRank > 4)
		{
			goBtnContineSuccess.SetActive(false);
		}
		else
		{
			lbContinueCostSuc.text = MonoSingleton<BM_cAppController>.Instance.m_sCharGachaInfo[  ar_sCharStat[sCurBag.charIndex].iRank -1 ].iEvolGold.ToString();
		}

		cSucStarAnim.transform.GetChild(0).GetComponent<UILabel>().text = ar_sCharStat[ sCurBag.charIndex ].iRank.ToString();
		if(ar_sCharStat[sCurBag.charIndex].iRank <= 4)
			SetNextRankCookieType(sCurBag.charIndex);

		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(76,0,false);
		
		goResultSucView.transform.FindChild("lbEvolveMent").GetComponent<UILabel>().text = strDesc;

		bEvolShow = false;
	}
}

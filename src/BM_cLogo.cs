/*
 * Drives the title screen from launch to the lobby. Awake loads common data, picks the language
 * panel and button textures, and either starts LoginGame at once when both agreements are stored
 * as accepted, or shows the agreement toggles and waits. Login goes LoginGame → BM_LogoLocalLogin
 * → BM_LoginLocal → MB_CheckShowLoginBtn → GoToLobby, which fills the loading bar and then loads
 * the lobby scene. The bTouchLogo_* flags and m_bLogoShowProgressBar are shared guards that keep
 * taps and re-entry from starting a second login.
 */
using System.Collections;
using UnityEngine;

public class BM_cLogo : MonoBehaviour
{
    /// <summary>
    /// Set true once login data is ready, and cleared only when the network is connected and the
    /// social user is authenticated, just before the new-login request is sent.
    /// </summary>
    public bool bCheckWaitCo = false;

    public bool bTouchLogo_LocalLogin = false;
    public bool bTouchLogo_FacebookLogin = false;

    /// <summary>
    /// Loading bar fill: m_fLogoLoadingBarTot is the running width in pixels, grown by
    /// m_fLogoLoadingBarStep up to a full width of 380.
    /// </summary>
    private float m_fLogoLoadingBarTot;
    private float m_fLogoLoadingBarStep;
    private int m_iLogoLoadingBarKind;
    
    public Animation animStand;    
    public Transform panelLocalizeLogo;
    public GameObject goTitleLogo;
    public GameObject m_goLogoLoadingBar;
    public GameObject goGuest_btn;
    public GameObject goFacebook_btn;
    public GameObject goGuest_btn_Kakao;
    public GameObject goKakao_btn;
    public GameObject goKakao_Agreement;
    public GameObject goKakaoObject;
    public GameObject goKakaoTermPage;
    private TextAsset textAgreement;
    private TextAsset textPersonalInfo;
    
    public Texture2D[] texEnglish;
    public Texture2D[] texKorean;
    public bool m_bLogoShowProgressBar = false;


    /// <summary>
    /// Calling with false schedules both login buttons to hide 0.1 s later, so they stay hidden
    /// until Logo_DefaultButtonSetting(true) runs.
    /// </summary>
    void Awake()
    {
        Logo_DefaultButtonSetting(false);
        bTouchLogo_LocalLogin = false;
        bTouchLogo_FacebookLogin = false;
        MonoSingleton<BM_cAppController>.Instance.strSceneName = "0_Logo";
        MonoSingleton<BM_cAppController>.Instance.bClearNewStage = false;
        MonoSingleton<BM_cSceneController>.Instance.ReverseFade();

        textAgreement = Resources.Load<TextAsset>("data/TermAndCondition");
        textPersonalInfo = Resources.Load<TextAsset>("data/PersonalInformation");
        
        // Only Korean and English are matched here; for any other language, panelLocalizeLogo and
        // animStand keep their Inspector values.
        switch (MonoSingleton<BM_cAppController>.Instance.eLanguage)
        {
            case BM_eLocalizeType.eKOR:
                panelLocalizeLogo = transform.FindChild("0_Panel_KOR");            	
				animStand = transform.FindChild("0_Panel_KOR/TextAnim/UI_Logo_Title_milk_1").GetComponent<Animation>();
                break;

            case BM_eLocalizeType.eENG:
                panelLocalizeLogo = transform.FindChild("1_Panel_ENG");
                animStand = transform.FindChild("1_Panel_ENG/TextAnim/UI_Logo_Title_milk_1").GetComponent<Animation>();
                break;
        }        
        
        MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn00");
        MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn0");
        
        // Whether a Facebook access token is stored decides which Facebook button texture is
        // shown.
        bool bFBLogin = true;
        if (string.IsNullOrEmpty(MonoSingleton<BM_cAppController>.Instance.sUserInfo.strFaceBookAccessToken))
        {
            bFBLogin = false;
        }
        LogoTextSetting(MonoSingleton<BM_cAppController>.Instance.eLanguage, bFBLogin);

        // Both consents must be stored as true to skip the agreement screen. Invoke with zero
        // delay starts the login on a later frame, after Awake has returned.
        if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bAgreePersonalInfo && MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bAgreeTermCond)
        {
            Invoke("BM_InvLoginGameDelay", 0f);
        }
        else
        {
            BM_sConfiguration sSyncConfig = MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig;
			// Making goKakaoObject active also blocks Logo_DefaultButtonSetting(true) from showing
			// the buttons while agreement is pending.
			goKakaoObject.SetActive(true);
            SetActiveAgreement(sSyncConfig.bAgreeTermCond, sSyncConfig.bAgreePersonalInfo);
        }
        Resources.UnloadUnusedAssets();
    }

    void BM_InvLoginGameDelay()
    {
        StartCoroutine(LoginGame());
    }

    /// <summary>
    /// The texture arrays need at least three entries each: index 0 is the guest caption, 1 the
    /// Facebook caption when a token is stored, 2 when none is. Every language except Korean uses
    /// the English set.
    /// </summary>
    public void LogoTextSetting(BM_eLocalizeType eLangType, bool bFBLogin)
    {
        UITexture texGuest = goGuest_btn.transform.FindChild("GameStart_Text").GetComponent<UITexture>();
        UITexture texFB = goFacebook_btn.transform.FindChild("FbConnect_Text").GetComponent<UITexture>();

        BM_eLocalizeType availLangType = eLangType;
        switch (availLangType)
        {
            case BM_eLocalizeType.eKOR:                
                texGuest.mainTexture = texKorean[0];

                if (bFBLogin)
                {
                    texFB.mainTexture = texKorean[1];
                }
                else
                {
                    texFB.mainTexture = texKorean[2];
                }
                break;

            default:
                texGuest.mainTexture = texEnglish[0];
                if (bFBLogin)
                {
                    texFB.mainTexture = texEnglish[1];
                }
                else
                {
                    texFB.mainTexture = texEnglish[2];
                }
                break;
        }
        
        // MakePixelPerfect resizes each widget to its new texture, since the three captions can
        // differ in size.
        texGuest.MakePixelPerfect();
        texFB.MakePixelPerfect();

        goFacebook_btn.transform.GetChild(0).gameObject.SetActive(MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bFirstFbLogin);
    }
    
    /// <summary>
    /// Resets the bar to its first step. With the default iMaxCnt of 1 the step is 380 / 151 ≈ 2.52
    /// pixels, so the bar starts about 2 pixels wide and needs about 150 more progress calls to
    /// reach 380. The bar always includes 150 extra steps beyond iMaxCnt.
    /// </summary>
    public void BM_LogoLoadingBarActive(bool bActive, int iKind = 0, int iMaxCnt = 1)
    {
        m_goLogoLoadingBar.SetActive(bActive);
        m_iLogoLoadingBarKind = iKind;
        m_fLogoLoadingBarTot = 0f;
        if (bActive)
        {
            int iIndex = 0;
            // Kind 1 with a zero count keeps the step from the previous call rather than computing
            // a new one.
            if (iMaxCnt == 0 && m_iLogoLoadingBarKind == 1)
            {
                m_fLogoLoadingBarTot += m_fLogoLoadingBarStep;
                m_goLogoLoadingBar.transform.GetChild(1).GetComponent<UITexture>().width = (int)m_fLogoLoadingBarTot;
            }
            else
            {
                m_fLogoLoadingBarStep = (380f / (iMaxCnt + 150));
                m_fLogoLoadingBarTot = m_fLogoLoadingBarStep;
                m_goLogoLoadingBar.transform.GetChild(1).GetComponent<UITexture>().width = (int)m_fLogoLoadingBarTot;
            }
            // The label text comes from string table 10: entry 13 for kind 0, entry 4 for any
            // other kind.
            if (m_iLogoLoadingBarKind == 0)
            {
                iIndex = 13;
            }
            else
            {
                iIndex = 4;
            }
            m_goLogoLoadingBar.transform.GetChild(2).GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.sLanguage[10][iIndex].strOutString;
        }
    }

    /// <summary>
    /// Adds one step. Only the drawn width is capped at 380; the running total keeps growing, which
    /// is why GoToLobby tests for width &gt;= 380.
    /// </summary>
    public void BM_LogoLoadingBarProgress()
    {
        m_fLogoLoadingBarTot += m_fLogoLoadingBarStep;
        m_goLogoLoadingBar.transform.GetChild(1).GetComponent<UITexture>().width = (int)m_fLogoLoadingBarTot;
        if (m_goLogoLoadingBar.transform.GetChild(1).GetComponent<UITexture>().width > 380)
        {
            m_goLogoLoadingBar.transform.GetChild(1).GetComponent<UITexture>().width = 380;
        }
    }

    /// <summary>
    /// Sets m_bLogoCheckVer to true, then waits for the title animation to stop. The second wait
    /// only holds if something else clears the flag in the meantime. Consent is checked again after
    /// the waits, because a toggle may have withdrawn it.
    /// </summary>
    public IEnumerator LoginGame()
    {
        MonoSingleton<BM_cAppController>.Instance.m_bLogoCheckVer = true;
        while (animStand.isPlaying)
        {
            yield return null;
        }       
        while (!MonoSingleton<BM_cAppController>.Instance.m_bLogoCheckVer)
        {
            yield return null;
        }
        if (!(MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bAgreePersonalInfo && MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bAgreeTermCond))
        {
            yield break;
        }
		BM_LogoLocalLogin();
		yield break;
    }

    /// <summary>
    /// Unity passes true here when the app gains focus. Two seconds later LogoLostWebView restores
    /// the buttons if a web view left them hidden.
    /// </summary>
    void OnApplicationFocus(bool bPause)
    {
        if (bPause)
        {
            Invoke("LogoLostWebView", 2f);
        }
    }

    void LogoLostWebView()
    {
        // Acts only when m_bCheckStartLogoWebView is set and at least one login button is hidden.
        // It closes any open system popup first, so the buttons are not shown behind it.
        if (MonoSingleton<BM_cAppController>.Instance.m_bCheckStartLogoWebView)
        {
            if (!goFacebook_btn.activeInHierarchy || !goGuest_btn.activeInHierarchy)
            {
                if (MonoSingleton<BM_cAppController>.Instance.goSysPopup.activeInHierarchy)
                {
                    MonoSingleton<BM_cAppController>.Instance.SetSysPopup(false, string.Empty);
                }
                Logo_DefaultButtonSetting(true);
            }
        }
    }

    /// <summary>
    /// Clears the Facebook tap guard and shows the buttons again so the user can retry. The
    /// local-login guard is also cleared inside Logo_DefaultButtonSetting(true).
    /// </summary>
    public void BM_LogoNetFail()
    {
        MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(182, 163, null, BM_eMsgboxType.eMSG_ONLYOK, null, null, null, false, 0, 0);
        bTouchLogo_FacebookLogin = false;
        Logo_DefaultButtonSetting(true);
        MonoSingleton<BM_cAppController>.Instance.SetSysPopup(false, string.Empty);
    }

    public void BM_LoginLocal()
    {
        Logo_DefaultButtonSetting(false);
        StartCoroutine(MB_CheckShowLoginBtn());
    }

    /// <summary>
    /// m_bLogoShowProgressBar is set here and never cleared in this class, so this login path runs
    /// at most once per instance.
    /// </summary>
    public IEnumerator MB_CheckShowLoginBtn()
    {
        if (this.m_bLogoShowProgressBar)
        {
            yield break;
        }
        this.m_bLogoShowProgressBar = true;
        MonoSingleton<BM_cAppController>.Instance.SetSysPopup(false, string.Empty);
        // When offline, two more common data sets are loaded locally.
        if (!MonoSingleton<BM_cAppController>.Instance.m_bConnectNetwork)
        {
            MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn9");
            MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn12");
        }	
        
        // If the main data load has not started, this waits for BM_coAppController_LoadData(1) to
        // finish before going on.
        if (!MonoSingleton<BM_cAppController>.Instance.bMainLoad2Start)
        {
            yield return StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_coAppController_LoadData(1));
        }

        string strAT = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strFaceBookAccessToken;
        if (!string.IsNullOrEmpty(strAT))
        {
            MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin = true;
        }
        
        bCheckWaitCo = true;

		AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "bCheckWaitCo _ 1");
		
		// The new-login request is sent only when online and signed in with the social platform;
		// otherwise the game goes on with local data. GoToLobby is started in both cases.
		if (MonoSingleton<BM_cAppController>.Instance.m_bConnectNetwork && Social.localUser.authenticated)
        {
			AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "bCheckWaitCo = false");
			bCheckWaitCo = false;
			MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eNEW_LOGIN, 0, 0, null, null, null, 0L, 0L, 0, 0L, null);
        }

		AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "bCheckWaitCo _ 2");

		StartCoroutine(GoToLobby());
        yield break;
    }

	/// <summary>
	/// Advances the bar every 0.01 s, at most once per frame, until it is 380 wide. It then hides
	/// the bar and loads the lobby scene. The step comes from the last
	/// BM_LogoLoadingBarActive(true, …) call.
	/// </summary>
	IEnumerator GoToLobby()
	{
		AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "GoToLobby_Delay_Start");

		while( true )
		{
			yield return new WaitForSeconds( 0.01f );
			FindObjectOfType<BM_cLogo>().BM_LogoLoadingBarProgress();
			if (this.m_goLogoLoadingBar.transform.GetChild(1).GetComponent<UITexture>().width >= 380)
			{
				FindObjectOfType<BM_cLogo>().BM_LogoLoadingBarActive(false, 0);
				AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "GoToLobby_Delay_Finish");
				AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "go_lobby");
				MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eLOBBY, true);	
				yield break;
			}
		}
	}

    /// <summary>
    /// Showing the buttons is skipped while the agreement object is active. Showing also resets
    /// both tap guards. Hiding is deferred 0.1 s through Logo_CloseBtn.
    /// </summary>
    public void Logo_DefaultButtonSetting(bool bEnable)
    {
        if (bEnable)
        {
            if (goKakaoObject.activeInHierarchy)
            {
                return;
            }
            bTouchLogo_LocalLogin = false;
            bTouchLogo_FacebookLogin = false;  
            goFacebook_btn.SetActive(false);
            goGuest_btn.SetActive(true);
            goFacebook_btn.transform.GetChild(0).gameObject.SetActive(MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bFirstFbLogin);
			// PlayQueued runs the open animation and then the idle loop after whatever is playing
			// now, instead of cutting it off.
			goFacebook_btn.GetComponent<Animation>().PlayQueued("InGame_Baloon_Open");
			goFacebook_btn.GetComponent<Animation>().PlayQueued("Button_Ani_nomal");
			goGuest_btn.GetComponent<Animation>().PlayQueued("InGame_Baloon_Open");
			goGuest_btn.GetComponent<Animation>().PlayQueued("Button_Ani_nomal");
        }
        else
        {
            Invoke("Logo_CloseBtn", 0.1f);
        }
    }
    
    void Logo_CloseBtn()
    {
        goFacebook_btn.SetActive(false);
        goGuest_btn.SetActive(false);
    }

    public void Logo_LocalLogin()
    {
        // The flag is set in BM_LogoLocalLogin and cleared only by
        // Logo_DefaultButtonSetting(true), so repeated taps start one login.
        if (bTouchLogo_LocalLogin)
        {
            return;
        }
        BM_LogoLocalLogin();
    }

    /// <summary>
    /// Sets the local-login guard first, so button taps and the agreement toggles are ignored while
    /// loading runs. m_bSaveLocalData is set before BM_LoginLocal starts the login coroutine.
    /// </summary>
    public void BM_LogoLocalLogin()
    {
        bTouchLogo_LocalLogin = true;
        Logo_DefaultButtonSetting(false);
        MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn1");
        MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn1_2");
        MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn6");
        MonoSingleton<BM_cAppController>.Instance.BM_cLoadData("cmn7");
        MonoSingleton<BM_cAppController>.Instance.m_bSaveLocalData = true;
        BM_LoginLocal();
    }
    
    /// <summary>
    /// Online, a tap logs in when no token is stored, or logs out when one is. After a logout the
    /// guard is cleared at once and the caption switches to the no-token texture. Offline, it only
    /// shows a message box, and closing it also closes the system popup.
    /// </summary>
    public void Logo_FacebookLogin()
    {
		if (MonoSingleton<BM_cAppController>.Instance.m_bConnectNetwork)
		{
			if (bTouchLogo_FacebookLogin) {
				return;
			}
			this.bTouchLogo_FacebookLogin = true;
			string strAT = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strFaceBookAccessToken;	
			if (string.IsNullOrEmpty(strAT))
			{
				MonoSingleton<FacebookManager>.Instance.FB_Process_LoginFacebook(true);
			}
			else
			{
				MonoSingleton<FacebookManager>.Instance.LogoutFacebook();
				this.bTouchLogo_FacebookLogin = false;
				LogoTextSetting(MonoSingleton<BM_cAppController>.Instance.eLanguage, false);
			}
		}
		else
		{
			MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(182, 161, null, BM_eMsgboxType.eMSG_ONLYOK, null, delegate {
				MonoSingleton<BM_cAppController>.Instance.SetSysPopup(false, string.Empty);
			}, null, false, 0, 0);
		}
    }

    /// <summary>
    /// Does nothing for objects without an Animation. It does not restart while "Button_Ani" is
    /// playing, so fast repeated taps do not stack, and it goes back to the idle loop after the
    /// press animation.
    /// </summary>
    public void ButtonTouchAnim(GameObject go)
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
    /// Child 0 of the agreement object holds the terms toggle and child 1 the personal-info toggle.
    /// In each toggle, sub-child 0 is shown when consent is given and sub-child 1 when it is not.
    /// </summary>
    public void SetActiveAgreement(bool agreeTerm, bool agreePersonalInfo)
    {
        goKakao_Agreement.transform.GetChild(0).GetChild(0).gameObject.SetActive(agreeTerm);
        goKakao_Agreement.transform.GetChild(0).GetChild(1).gameObject.SetActive (!agreeTerm);
        goKakao_Agreement.transform.GetChild(1).GetChild(0).gameObject.SetActive(agreePersonalInfo);
        goKakao_Agreement.transform.GetChild(1).GetChild(1).gameObject.SetActive(!agreePersonalInfo);
    }


    /// <summary>
    /// goType names the tapped control and goMsgType the agreement row. Each row is a toggle:
    /// tapping the visible "Agree" marker withdraws consent and tapping "DisAgree" grants it, and
    /// each change is saved under "cmn2". Nothing changes once local login has started.
    /// </summary>
    public void AgreeTermAndCondition(GameObject goMsgType, GameObject goType)
    {
        if (bTouchLogo_LocalLogin)
        {
            return;
        }

		UILabel lbTerms = null;
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);
        switch (goType.name)
        {
            case "Agree":
                switch (goMsgType.name)
                {
                    case "Kakao_Yakgwan":
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bAgreeTermCond = false;
                        MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn2", false);
			            goKakao_Agreement.transform.FindChild("Kakao_Yakgwan/DisAgree").gameObject.SetActive(true);
                        goKakao_Agreement.transform.FindChild("Kakao_Yakgwan/Agree").gameObject.SetActive(false);
                        break;
                    
					case "Kakao_PersonalInfo":
						MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bAgreePersonalInfo = false;
                        MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn2", false);
                        goKakao_Agreement.transform.FindChild("Kakao_PersonalInfo/DisAgree").gameObject.SetActive(true);
                        goKakao_Agreement.transform.FindChild("Kakao_PersonalInfo/Agree").gameObject.SetActive(false);
                        break;
                }
                // Hiding goKakao_btn after any withdrawal needs no check of the other consent.
                goKakao_btn.SetActive(false);
                break;
                
            case "DisAgree":
                switch (goMsgType.name)
                {
                    case "Kakao_Yakgwan":
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bAgreeTermCond = true;
                        MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn2", false);
                        goKakao_Agreement.transform.FindChild("Kakao_Yakgwan/Agree").gameObject.SetActive(true);
                        goKakao_Agreement.transform.FindChild("Kakao_Yakgwan/DisAgree").gameObject.SetActive(false);
                        break;
                    
					case "Kakao_PersonalInfo":
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bAgreePersonalInfo = true;
                        MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn2", false);
                        goKakao_Agreement.transform.FindChild("Kakao_PersonalInfo/Agree").gameObject.SetActive(true);
                        goKakao_Agreement.transform.FindChild("Kakao_PersonalInfo/DisAgree").gameObject.SetActive(false);
                        break;
                }
                // Login starts as soon as both consents are held, whichever row was toggled last.
                if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bAgreePersonalInfo && MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bAgreeTermCond)
                {
                    Invoke("BM_InvLoginGameDelay", 0f);
                }
                break;
                
            case "View":
                goKakaoTermPage.SetActive(true);
				// The scrollbar is detached while the label text changes, then reattached and set
				// to 0, so the page opens at the top of the new text.
				UIScrollView scrlTerms = goKakaoTermPage.transform.FindChild("TextDraggable/Scrollview").GetComponent<UIScrollView>();
				scrlTerms.verticalScrollBar = null;
			
                lbTerms = goKakaoTermPage.transform.FindChild("TextDraggable/Scrollview/lbTextTerm").GetComponent<UILabel>();
				UILabel lbTitleTerms = goKakaoTermPage.transform.FindChild("Title").GetComponent<UILabel>();
                switch (goMsgType.name)
                {
                    case "Kakao_Yakgwan":
						// The leading newline leaves a blank line above the text.
						lbTerms.text = "\n" + textAgreement.text;
						lbTitleTerms.text = "이용 약관";
                        break;
                    
					case "Kakao_PersonalInfo":
						lbTerms.text = "\n" + textPersonalInfo.text;
						lbTitleTerms.text = "개인정보 수집, 이용 동의";
                        break;
                }
			
				scrlTerms.verticalScrollBar = scrlTerms.transform.parent.GetChild(1).GetComponent<UIScrollBar>();
				scrlTerms.UpdatePosition();
                scrlTerms.verticalScrollBar.value = 0f;
				scrlTerms.UpdateScrollbars();				
                break;
			
            case "CloseTermPage":
                // Clearing the label frees the long text while the page is hidden. The next "View"
                // sets the text again.
                lbTerms = goKakaoTermPage.transform.FindChild("TextDraggable/Scrollview/lbTextTerm").GetComponent<UILabel>();
                lbTerms.text = string.Empty;
                goKakaoTermPage.SetActive(false);
                break;
        }
    }
}

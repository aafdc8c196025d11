/*
 * Drives the settings popup, keeping its toggle buttons in step with the user's config and the app
 * controller's state. Each opening of the window runs BM_OpenWndAction, which waits for the base
 * open animation and then repaints every button through SetButtonState. The toggle handlers flip a
 * config field in place through a ref parameter, repaint the button and save. Choosing a language
 * reloads the lobby. Closing resets the UI mode and the back-button flag around the base close
 * animation.
 */
using System;
using System.Collections;
using UnityEngine;

public class BM_cSettingUI : BM_cUIBase
{
    public GameObject goBtnSound;

    public GameObject goBtnBgm;

    public GameObject goBtnKor;

    public GameObject goBtnUSA;

    public GameObject goBtnGoogleLogin;

    public GameObject goBtnFacebookLogin;

    public GameObject goTextVer;

    private void Awake()
    {
        // The base class plays these clips when it opens and closes the window.
        this.aclWndOpen = Resources.Load<AnimationClip>("AnimationClip/bottom_open");
        this.aclWndClose = Resources.Load<AnimationClip>("AnimationClip/bottom_closed");
        // Writes the Facebook reward badge text, built by StrbString from "+" and 10;
        // SetButtonState rewrites the same label whenever the user is logged out.
        base.transform.FindChild("Popup_BG/Button_Facebook/UI_Logo_Button_FacebookDiamond/lbDiamond_Count").GetComponent<UILabel>().text = BM_cAppController.Instance.StrbString(new object[]
        {
            "+",
            10
        });
    }

    public override IEnumerator BM_OpenWndAction()
    {
        // Buttons are synced only after the base open coroutine completes; SetButtonState leaves
        // any button that is still inactive in the hierarchy unchanged.
        yield return base.StartCoroutine(base.BM_OpenWndAction());
        this.SetButtonState(BM_cAppController.Instance.sUserInfo.sConfig.bIsPlaySound, this.goBtnSound);
        this.SetButtonState(BM_cAppController.Instance.sUserInfo.sConfig.bIsPlayMusic, this.goBtnBgm);
        this.SetButtonState(BM_cAppController.Instance.eLanguage.Equals(BM_eLocalizeType.eENG), this.goBtnUSA);
        this.SetButtonState(BM_cAppController.Instance.eLanguage.Equals(BM_eLocalizeType.eKOR), this.goBtnKor);
        // The Google button skips SetButtonState and is always shown in its On state with the
        // "UI_exit" sprite, so it acts as the quit button that BTN_LOGIN serves.
        this.goBtnGoogleLogin.SetActive(true);
        this.goBtnGoogleLogin.transform.FindChild("On").gameObject.SetActive(true);
        this.goBtnGoogleLogin.transform.FindChild("Off").gameObject.SetActive(false);
        this.goBtnGoogleLogin.transform.FindChild("On").GetComponent<UISprite>().spriteName = "UI_exit";
        this.SetButtonState(BM_cAppController.Instance.m_bFacebookLogin, this.goBtnFacebookLogin);
        this.goTextVer.GetComponent<UILabel>().text = BM_cAppController.Instance.StrbString(new object[]
        {
            "Ver.",
            BM_cAppController.Instance.m_strVersion
        });
        yield break;
    }

    /// <summary>
    /// Shows the On child when bSetting is true and the Off child otherwise. Buttons other than the
    /// two flags also snap the first two children of the visible state to pixel size, so they need
    /// at least two children there. A null button, or one inactive in the hierarchy, is ignored.
    /// </summary>
    public void SetButtonState(bool bSetting, GameObject goBtn)
    {
        if (goBtn == null)
        {
            return;
        }
        if (!goBtn.activeInHierarchy)
        {
            return;
        }
        if (goBtn != this.goBtnFacebookLogin)
        {
            goBtn.transform.FindChild("On").gameObject.SetActive(bSetting);
            goBtn.transform.FindChild("Off").gameObject.SetActive(!bSetting);
            if (goBtn.name != "Flag_Kor" && goBtn.name != "Flag_Eng")
            {
                if (bSetting)
                {
                    goBtn.transform.FindChild("On").GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
                    goBtn.transform.FindChild("On").GetChild(1).GetComponent<UISprite>().MakePixelPerfect();
                }
                else
                {
                    goBtn.transform.FindChild("Off").GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
                    goBtn.transform.FindChild("Off").GetChild(1).GetComponent<UISprite>().MakePixelPerfect();
                }
            }
        }
        else
        {
            // A logged-in user never sees the reward badge. A logged-out user sees it only while
            // bFirstFbLogin is true: for example, false gives scale zero, which hides it.
            if (bSetting)
            {
                goBtn.transform.FindChild("UI_Logo_Button_FacebookDiamond").localScale = Vector3.zero;
            }
            else
            {
                goBtn.transform.FindChild("UI_Logo_Button_FacebookDiamond").localScale = ((!BM_cAppController.Instance.sUserInfo.sConfig.bFirstFbLogin) ? Vector3.zero : Vector3.one);
                goBtn.transform.FindChild("UI_Logo_Button_FacebookDiamond/lbDiamond_Count").GetComponent<UILabel>().text = BM_cAppController.Instance.StrbString(new object[]
                {
                    "+",
                    10
                });
            }
            goBtn.transform.FindChild("On").gameObject.SetActive(bSetting);
            goBtn.transform.FindChild("Off").gameObject.SetActive(!bSetting);
        }
    }

    public void BTN_FacebookLogin()
    {
        BM_cAppController.Instance.BM_PlaySoundEf(66, 0f, false);
        // If the network check returns true, the handler stops here and nothing else changes.
        if (BM_cAppController.Instance.BM_CheckNetworkconnectMsgBox(true))
        {
            return;
        }
        // The button acts only while logged in. The refresh reads m_bFacebookLogin as it stands
        // after LogoutFacebook returns.
        if (BM_cAppController.Instance.m_bFacebookLogin)
        {
            FacebookManager.Instance.LogoutFacebook();
            this.SetButtonState(BM_cAppController.Instance.m_bFacebookLogin, this.goBtnFacebookLogin);
        }
    }

    public void BTN_LOGIN()
    {
        BM_cAppController.Instance.BM_PlaySoundEf(66, 0f, false);
        // The delegate given to OpenMsgBox quits the app through BM_cAppQuit.
        BM_cAppController.Instance.OpenMsgBox(80, 81, null, BM_eMsgboxType.eMSG_YESNO, null, delegate
        {
            BM_cAppController.Instance.BM_cAppQuit();
        }, null, false, 0, 0);
    }

    /// <summary>
    /// bSetValue is a ref to the config field itself, so the toggle writes straight into the user's
    /// saved settings before BM_cSaveData runs.
    /// </summary>
    public void OnChangeSettingButton(ref bool bSetValue, GameObject goBtn)
    {
        bSetValue = !bSetValue;
        this.SetButtonState(bSetValue, goBtn);
        BM_cAppController.Instance.BM_cSaveData("cmn2", false);
        // Only the music toggle calls BM_PlaySound(0), so the music follows the new setting at
        // once.
        if (goBtn == this.goBtnBgm)
        {
            BM_cAppController.Instance.BM_PlaySound(0);
        }
        BM_cAppController.Instance.BM_PlaySoundEf(66, 0f, false);
    }

    public void BTN_SOUND_ON_OFF()
    {
        this.OnChangeSettingButton(ref BM_cAppController.Instance.sUserInfo.sConfig.bIsPlaySound, this.goBtnSound);
    }

    public void BTN_MUSIC_ON_OFF()
    {
        this.OnChangeSettingButton(ref BM_cAppController.Instance.sUserInfo.sConfig.bIsPlayMusic, this.goBtnBgm);
    }

    public void BTN_PUSH_ON_OFF()
    {
    }

    public void BTN_KAKAO_MSG_ON_OFF()
    {
    }

    public void BTN_SelectLanguage(GameObject go)
    {
        // Both flags are repainted so that only the chosen language shows On.
        if (go == this.goBtnKor)
        {
            BM_cAppController.Instance.eLanguage = BM_eLocalizeType.eKOR;
            this.SetButtonState(BM_cAppController.Instance.eLanguage.Equals(BM_eLocalizeType.eENG), this.goBtnUSA);
            this.SetButtonState(BM_cAppController.Instance.eLanguage.Equals(BM_eLocalizeType.eKOR), this.goBtnKor);
        }
        else if (go == this.goBtnUSA)
        {
            BM_cAppController.Instance.eLanguage = BM_eLocalizeType.eENG;
            this.SetButtonState(BM_cAppController.Instance.eLanguage.Equals(BM_eLocalizeType.eENG), this.goBtnUSA);
            this.SetButtonState(BM_cAppController.Instance.eLanguage.Equals(BM_eLocalizeType.eKOR), this.goBtnKor);
        }
        // The lobby reloads after any call, even when go matches neither flag and the language
        // stays the same.
        BM_cSceneController.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eLOBBY, false);
    }

    public void BTN_MAILTO()
    {
        Application.OpenURL(BM_cAppController.Instance.StrbString(new object[]
        {
            "mailto:",
            BM_cAppController.Instance.m_strMngMailAddr,
            "?subject:",
            "Title",
            "&body:",
            "Text"
        }));
    }

    public void BTN_KakaoSetting(GameObject go)
    {
    }

    public override IEnumerator closeWindow()
    {
        // The mode is set to eNOTOPENED before the close animation starts. bPushBackButton is
        // cleared only after the animation finishes.
        BM_cUIController.Instance.eCurrentMode = BM_eWindowMode.eNOTOPENED;
        yield return base.StartCoroutine(base.closeWindow());
        BM_cAppController.Instance.bPushBackButton = false;
        BM_cUIController.setInit(this);
        yield break;
    }
}

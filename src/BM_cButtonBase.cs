/*
 * Base class for the game's UI buttons. OnClick filters clicks by scene, pending network response,
 * scene loading and a still-animating connected window, then starts the virtual clickAction
 * coroutine that subclasses override. In the lobby and world map, the default clickAction records
 * eActivateState as the UI controller's current mode, waits one frame and activates cConnectedUI.
 * In the PVP and in-game scenes it does nothing. OnPress routes touch down and up to pressButton
 * and leaveButton. pressButton plays the press animation either on this object or on goButtonImg.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class BM_cButtonBase : MonoBehaviour {
    
    /// <summary>
    /// Window mode written into the UI controller when this button opens its window. Several
    /// subclasses set it in Awake.
    /// </summary>
    public BM_eWindowMode eActivateState;
    /// <summary>
    /// Window activated by the default clickAction. OnClick also refuses clicks while this window
    /// is active and its Animation is playing.
    /// </summary>
    public BM_cUIBase cConnectedUI = null;

	public GameObject goButtonImg = null;
	/// <summary>
	/// Clip name that PlayIdleAnim plays on goButtonImg.
	/// </summary>
	string strIdleAnim = "Button_Ani_nomal";
	
	void OnEnable()
	{
		// Resets the scale on every enable, so a scale left by a press animation that was cut
		// short does not persist.
		transform.localScale = Vector3.one;
	}
   
    public void OnClick()
    {
        string activeScene = MonoSingleton<BM_cAppController>.Instance.strSceneName;
        // Only the world map and lobby get extra checks here. Any other scene name goes straight
        // to the common checks below.
        switch (activeScene)
        {
            // In the world map, a click is dropped while bStopDrag reports true. The exceptions
            // are the shop button at tutorial step 2 with resume 0 and the close button at step 2
            // with resume 1. A click is also dropped while the modal background's TweenAlpha is
            // running.
            case "0_World_Map":
                {
                    // 상점 optout시 Display Object바로 튀는거 방지
                    bool bTutorialShop = MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true
                        && MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx == 2
                        && MonoSingleton<BM_cSceneController>.Instance.iTutorialResume == 0
                        && name.Equals("Button_Top_Shop");

                    // 상점 닫을시 Display Object바로 튀는거 방지
                    bool bTutorialClose = MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true
                        && MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx == 2
                        && MonoSingleton<BM_cSceneController>.Instance.iTutorialResume == 1
                        && name.Equals("Button_Close");

                    // 드래그 중일때 버튼 클릭 방지 (빨리 상단 버튼 누르면, 월드가 튀는 거 방지 )
                    if (bTutorialShop == false && bTutorialClose == false
                        && MonoSingleton<BM_cWorldMapController>.Instance.bStopDrag() == true)
                        return;

                    // 모달 배경 열기닫기 애니메이션중 버튼 클릭 방지
                    if (MonoSingleton<BM_cUIController>.Instance.goModalBG.GetComponent<TweenAlpha>().isActiveAndEnabled == true)
                        return;
                }
                break;
            // In the lobby, clicks are dropped while bClickBook is set or while the modal
            // background fade is running.
            case "0_Lobby":
                {
                    if (MonoSingleton<BM_cSceneController>.Instance.bClickBook == true)
                        return;

                    // 모달 배경 열기닫기 애니메이션중 버튼 클릭 방지
                    if (MonoSingleton<BM_cUIController>.Instance.goModalBG.GetComponent<TweenAlpha>().isActiveAndEnabled == true)
                        return;
                }
                break;
        }

        // 패킷을 보낸후 응답을 받을때까지 버튼 누를수 없다.
        if (MonoSingleton<BM_cNetwork>.Instance.bWaitResponse)
            return;

        // Clicks are ignored while a scene is loading.
        if (MonoSingleton<BM_cAppController>.Instance.bLoadingScene == true)
            return;

        // A connected window that is active and still animating blocks new clicks. An inactive
        // window does not, and its Animation is only looked up when the window is active.
        if (cConnectedUI != null)
        {
            if (cConnectedUI.isActiveAndEnabled == true)
            {
                if (cConnectedUI.GetComponent<Animation>().isPlaying == true)
                    return;
            }
        }

        // clickAction runs as a coroutine so overrides can wait frames before opening windows.
        StartCoroutine(clickAction());
    }

    public virtual IEnumerator clickAction()
    {
        // 튜토리얼 default return문
        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true)
            yield break;

        // 알림창 default return문
        if (MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox == true)
            yield break;

        // 하트구매창 default return문
        if (MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox == true)
            yield break;

        // The mode is set before the one-frame wait, so subclass buttons that require eNOTOPENED
        // reject clicks during that frame. 0_CharInfo and any unlisted scene name skip straight to
        // activating cConnectedUI.
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_PVP":
            case "0_InGame":
                yield break;
            case "0_World_Map":
            case "0_Lobby":
                MonoSingleton<BM_cUIController>.Instance.eCurrentMode = eActivateState;
                yield return null;
                break;
            case "0_CharInfo":
                break;
        }

        if (cConnectedUI != null)
            cConnectedUI.gameObject.SetActive(true);

        yield break;
    }

    public virtual void OnPress(bool bPress)
    {
        // Press feedback is suppressed while a network response is pending, as in OnClick.
        if (MonoSingleton<BM_cNetwork>.Instance.bWaitResponse)
            return;

        if (bPress == true)
             pressButton();
        else
            leaveButton();
    }

    /// <summary>
    /// With no children, this object carries the Animation and Button_Ani is played on it directly.
    /// With children, the animation runs on goButtonImg through ResetButton. In both cases a press
    /// while Button_Ani is already playing is ignored.
    /// </summary>
    protected virtual void pressButton()
    {
        // 겹쳐둔 버튼일때
        if (transform.childCount < 1)
        {
            if (GetComponent<Animation>().IsPlaying("Button_Ani"))
                return;

            GetComponent<Animation>().Play("Button_Ani");
        }
        // 버튼 이미지가 있을때
        else
        {
            if (goButtonImg == null || goButtonImg.GetComponent<Animation>() == null)
                return;

            if (goButtonImg.GetComponent<Animation>().IsPlaying("Button_Ani"))
                return;

            StartCoroutine(ResetButton(goButtonImg));
        }
	}

	/// <summary>
	/// Plays Button_Ani on childObject, waits for the clip length plus 0.1 s, then restores the
	/// scale captured before playing. For example, a 0.3 s clip has its starting scale restored
	/// after 0.4 s.
	/// </summary>
	IEnumerator ResetButton(GameObject childObject)
	{
        if (childObject == null)
            yield break;

		Vector3 v3InitScale = childObject.transform.localScale;

        if (childObject.GetComponent<Animation>() != null)
        {
            childObject.GetComponent<Animation>().Play("Button_Ani");
            yield return new WaitForSeconds(childObject.GetComponent<Animation>()["Button_Ani"].clip.length + 0.1f);
        }

		childObject.transform.localScale = v3InitScale;

		yield break;
	}

	/// <summary>
	/// Empty release hook. The overrides in these files call through to it.
	/// </summary>
	protected virtual void leaveButton()
	{
	}

    /// <summary>
    /// Requires goButtonImg to have an Animation that holds the idle clip.
    /// </summary>
    public void PlayIdleAnim()
    {
        goButtonImg.GetComponent<Animation>().Play(strIdleAnim);
    }
}

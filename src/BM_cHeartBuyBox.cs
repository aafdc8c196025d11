/*
 * Shows the popup offered when hearts run out and carries out the player's choice. Awake caches
 * child widgets, adapts the layout to the current scene and starts two coroutines side by side.
 * CountTimer keeps a recovery countdown label current, while WaitAction waits for BtnResultAction
 * to set bClicked and iActNum, then closes, opens the shop, charges by ad or moves to the friend
 * list. The global flags bOpenHeartBuyBox and bPushBackButton are cleared once a choice is made.
 */
using UnityEngine;
using System.Collections;

public class BM_cHeartBuyBox : MonoBehaviour {

    public bool bOpen;
    public bool bClicked;
    public int iPanelDepth;
    public int iPanelSortOrder;

    /// <summary>
    /// Chosen action, written by BtnResultAction: 0 close, 1 shop, 2 charge by ad, 3 friends;
    /// WaitAction reads it once.
    /// </summary>
    int iActNum;

    Animation animPopup;
    UIPanel panel;

    UILabel lbChargeCount;
    public UILabel lbHeartTimer;
    public UILabel lbCountDownTimeTxt;
    UISprite sprChargeHeart;

    TweenAlpha taModal;

    BM_cUIBase cTargetUI;

	// Use this for initialization
	void Awake ()
    {
        bOpen = true;

        // Raises the global open flag, which WaitAction clears again once any button is clicked.
        MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox = true;
        panel = GetComponent<UIPanel>();
        lbCountDownTimeTxt.text = string.Empty;
        lbHeartTimer.text = string.Empty;
        // Child 0 must be the popup body with its Animation and child 1 the modal with a
        // TweenAlpha; these lookups depend on that order.
        taModal = transform.GetChild(1).GetComponent<TweenAlpha>();
        animPopup = transform.GetChild(0).GetComponent<Animation>();
        sprChargeHeart = transform.GetChild(0).FindChild("Buttons/Button_ToHeart").GetComponent<UISprite>();
        lbChargeCount = sprChargeHeart.GetComponentInChildren<UILabel>();

        // World map closes an open stage info window and shows iAdvCount4 as the charges left; PVP
        // hides the heart and friend buttons, narrows the back panel to 450, recentres the shop
        // button and shows iAdvCount5.
        switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
        case "0_World_Map":
            if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode.Equals(BM_eWindowMode.eSTAGEVIEW))
                StartCoroutine(MonoSingleton<BM_cUIController>.Instance.cStageInfoUI.closeWindow());

            sprChargeHeart.spriteName = "UI_Icon_AddHeart";
            lbChargeCount.text = MonoSingleton<BM_cAppController>.Instance.sUserInfo.iAdvCount4.ToString();
            break;
        case "0_PVP":
            sprChargeHeart.spriteName = "UI_Icon_AddBlueHeart";
            transform.FindChild("UIObject/Buttons/Info_Back").GetComponent<UISprite>().width = 450;
            transform.FindChild("UIObject/Buttons/Button_ToHeart").gameObject.SetActive(false);
            transform.FindChild("UIObject/Buttons/Button_ToFriends_Text").gameObject.SetActive(false);
            transform.FindChild("UIObject/Buttons/Button_ToShop").localPosition = new Vector3(0, 40, 0);
            transform.FindChild("UIObject/Buttons/Button_ToShop_Text").localPosition = new Vector3(0, -35, 0);
            lbChargeCount.text = MonoSingleton<BM_cAppController>.Instance.sUserInfo.iAdvCount5.ToString();
            break;
        }

        StartCoroutine(CountTimer());
        StartCoroutine(WaitAction());
	}

    /// <summary>
    /// Stores the panel depth and sort order and marks the panel dirty so it is rebuilt.
    /// </summary>
    void InitHeartBox(int iDepth, int iSortOrder)
    {
        iPanelDepth = iDepth;
        iPanelSortOrder = iSortOrder;

        panel.SetDirty();
    }

    IEnumerator CountTimer()
    {
        lbCountDownTimeTxt.text = MonoSingleton<BM_cAppController>.Instance.sLanguage[10][68].strOutString;

        animPopup.PlayQueued("Popup_open");
        taModal.PlayForward();

        // Ticking starts only after the open animation has played through.
        yield return new WaitForSeconds(animPopup["Popup_open"].length);

        while(true)
        {
            switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
            {
            case "0_World_Map":
            case "0_Lobby":
                // D2 pads each part to two digits, so 4 minutes 7 seconds shows as 04:07; lobby
                // and world map use the red recovery span, PVP the blue one, and other scenes
                // leave the label untouched.
                lbHeartTimer.text = MonoSingleton<BM_cAppController>.Instance.StrbString( new object[] {
                     MonoSingleton<BM_cAppController>.Instance.spLeftRecoverRed.Minutes.ToString("D2"),
                      ":", MonoSingleton<BM_cAppController>.Instance.spLeftRecoverRed.Seconds.ToString("D2") });

                break;
            case "0_PVP":
                lbHeartTimer.text = MonoSingleton<BM_cAppController>.Instance.StrbString( new object[] {
                    MonoSingleton<BM_cAppController>.Instance.spLeftRecoverBlue.Minutes.ToString("D2"),
                     ":", MonoSingleton<BM_cAppController>.Instance.spLeftRecoverBlue.Seconds.ToString("D2") });

                break;
            }

            // Refreshes five times a second; the loop only stops when the object is destroyed and
            // its coroutines end with it.
            yield return new WaitForSeconds(0.2f);
        }
    }
    public IEnumerator WaitAction()
    {
        // Polls every frame until BtnResultAction sets bClicked.
        while(!bClicked)
        {
            yield return null;
        }

        // Both global flags are cleared before acting, whichever choice was made.
        MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;
        MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox = false;

        switch (iActNum)
        {
        case 0: // Close
            MonoSingleton<BM_cSceneController>.Instance.bReplayNoheart = false;
            Destroy(gameObject);
            yield break;
        case 1: // 상점
            {
                MonoSingleton<BM_cAppController>.Instance.OpenShop(3);

                 MonoSingleton<BM_cSceneController>.Instance.bReplayNoheart = false;
                Destroy(gameObject);
            }
            yield break;
        case 2: // 하트충전
            {
                // Charging needs at least one remaining ad count for the current scene; with none,
                // a message box opens and the popup closes.
                bool bChkAdCount = true;

                switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
                {
                case "0_Lobby":
                case "0_World_Map":
                    if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iAdvCount4 < 1)
                        bChkAdCount = false;

                    break;
                case "0_PVP":
                    if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iAdvCount5 < 1)
                        bChkAdCount = false;

                    break;
                }

                if (!bChkAdCount)
                {
                    MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(182, 285, null, BM_eMsgboxType.eMSG_OK);

                    Destroy(gameObject);
                }

                else
                {
                    // The request is sent only when the connection check returns false; otherwise
                    // the popup is simply destroyed.
                    if (!MonoSingleton<BM_cAppController>.Instance.BM_CheckNetworkconnectMsgBox(true))
                    {
                        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
                        {
                        case "0_Lobby":
                        case "0_World_Map":

                            // A pending Invoke of CheckTouchNetDelay marks a request sent within
                            // the last 2 seconds; while it is pending the coroutine ends without
                            // sending another. On the sending path the popup stays open and
                            // bClicked stays true.
                            if (IsInvoking("CheckTouchNetDelay"))
                            {
                                yield break;
                            }

                            Invoke("CheckTouchNetDelay", 2.0f);
                            MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHKBIT2_REQ,
                                0, 0, new NetworkCallback(() =>
                            {
                                // After the check reply the ad process runs with 4 here, and with
                                // 5 in the PVP branch below.
                                StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_coProcessTouchAdv(4));
                            }));
                            break;
                        case "0_PVP":

                            if (IsInvoking("CheckTouchNetDelay"))
                            {
                                yield break;
                            }

                            Invoke("CheckTouchNetDelay", 2.0f);
                            MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHKBIT2_REQ,
                                0, 0, new NetworkCallback(() =>
                            {
                                StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_coProcessTouchAdv(5));
                            }));
                            break;
                        }
                    }
                    else
                    {
                        Destroy(gameObject);
                    }
                }
            }
            yield break;
        case 3: // 친구들로 받기
            {
                // Only the world map handles the friends choice: it switches the UI mode, waits to
                // the end of the frame, then shows the friend UI and closes. In other scenes the
                // popup stays open.
                switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
                {
                case "0_World_Map":
                    MonoSingleton<BM_cUIController>.Instance.eCurrentMode = BM_eWindowMode.eFRIEND;
                    yield return new WaitForEndOfFrame();
                    MonoSingleton<BM_cUIController>.Instance.cFriendUI.gameObject.SetActive(true);
                    MonoSingleton<BM_cSceneController>.Instance.bReplayNoheart = false;
                    Destroy(gameObject);
                    break;
                }
            }
            yield break;
        }
    }

    /// <summary>
    /// Has no body; WaitAction only checks whether an Invoke of it is pending, as a two-second
    /// guard.
    /// </summary>
    void CheckTouchNetDelay()
    {
    }

    #region Button 모음
    /// <summary>
    /// Plays the press animation through the world-map or PVP controller; other scenes do nothing.
    /// </summary>
    public void UIButtonAni(GameObject go)
    {
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
        case "0_World_Map":
            MonoSingleton<BM_cUIController>.Instance.UIButtonAni(go);
            break;
        case "0_PVP":
            FindObjectOfType<BM_cUIPVPController>().UIButtonAni(go);
            break;
        }
    }
    /// <summary>
    /// Only the first click counts. The button's name maps to iActNum, and an unknown name keeps
    /// the current value, which is 0 (close) unless set earlier. bClicked is set last, and that
    /// releases WaitAction.
    /// </summary>
    public void BtnResultAction(GameObject goBtnName)
    {
        if (bClicked)
            return;

        switch (goBtnName.name)
        {
        case "Button_Close":
            iActNum = 0;
            break;
        case "Button_ToShop":
            iActNum = 1;
            break;
        case "Button_ToHeart":
            iActNum = 2;
            break;
        case "Button_ToFriend":
            iActNum = 3;
            break;
        }

        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);
        bClicked = true;
    }
    #endregion
}

/*
 * Runs the shop window. Awake records the panel's depth and sorting order, and OnEnable picks
 * currency icons for the language and locks the tab toggles during the tutorial. The open
 * coroutine fills the item slots from the app controller's shop data and sets the panel's layering
 * for the scene. Purchase buttons call BM_BTN_BUY, which filters taps and then confirms through a
 * message box before starting a network request or a billing coroutine. closeWindow remembers the
 * selected tab, clears scene flags, waits for the base close and then deactivates the window.
 */
using UnityEngine;
using System.Collections;

public class BM_cShopUI : BM_cUIBase
{
    public UIToggle[]   cToggle;
    public int          iToggledValue;
    /// <summary>
    /// OnEnable treats entries 0 to 3 as cash icons and later entries as diamond icons, so every
    /// entry must be assigned.
    /// </summary>
    public UISprite[]   sprCashImg = new UISprite[6];
    public bool         bGachaNormal;
    public bool         bFirstGacha = false;
    /// <summary>
    /// Slot i is filled from shop data entry i, so whenever a slot has labels, m_asShopData must
    /// hold an entry at that index.
    /// </summary>
    public _sShopUIItemSlot[]   ar_sSlot = new _sShopUIItemSlot[17];
    public BM_cGachaPopupBox    goGachaObj;
    private int         iIngameDepth;
    private int         iIngameSortOrder;
    /// <summary>
    /// Read in Awake, before BM_OpenWndAction changes the panel, so these keep the panel's starting
    /// layering.
    /// </summary>
    public int          iDepth;
    public int          iSortingOrder;
    UIEventTrigger[]    cToggleTrigger;
    BM_sLanguage[][]    _sLanguage;

    void Awake()
    {
        goGachaObj  = null;
        bGachaNormal = false;

        // These are the open and close clips used by the base window class; if a path is missing,
        // Resources.Load and the as cast leave null.
        aclWndOpen = Resources.Load("AnimationClip/MiniMap_open")   as AnimationClip;
        aclWndClose = Resources.Load("AnimationClip/MiniMap_closed") as AnimationClip;

        iDepth = this.GetComponent<UIPanel>().depth;
        iSortingOrder = this.GetComponent<UIPanel>().sortingOrder;
    }


    public override void OnEnable()
    {
        for (int i = 0; i < sprCashImg.Length; i++)
        {
            switch (MonoSingleton<BM_cAppController>.Instance.eLanguage)
            {
                case BM_eLocalizeType.eKOR:
                    // In Korean, slots 0 to 3 use the cash sprite, and in other languages they use
                    // the English-suffixed variant; the diamond sprite is used for the rest in
                    // both cases.
                    if (i < 4)
                    {
                        sprCashImg[i].spriteName = "UI_Shop_Cash";
                    }
                    else
                    {
                        sprCashImg[i].spriteName = "UI_Lobby_Top_Diamond";
                    }
                    break;
                default:
                    if (i < 4)
                    {
                        sprCashImg[i].spriteName = "UI_Shop_Cash_E";
                    }
                    else
                    {
                        sprCashImg[i].spriteName = "UI_Lobby_Top_Diamond";
                    }
                    break;
            }
            // The sprite is resized to the native size of the sprite just assigned.
            sprCashImg[i].MakePixelPerfect();
        }

        base.OnEnable();

        _sLanguage = MonoSingleton<BM_cAppController>.Instance.sLanguage;

        // Colliders are set on every enable, so a change in tutorial state between openings is
        // picked up.
        for (int i = 0; i < cToggle.Length; i++)
        {
            if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
            {
                cToggle[i].GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                cToggle[i].GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    /// <summary>
    /// Only plays the tab sound; the toggles handle the switch itself.
    /// </summary>
    public void ChangeShopTab()
    {
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);
    }

    public override IEnumerator BM_OpenWndAction()
    {
        yield return new WaitForEndOfFrame();

        // The background is reset to unit scale before the slots are filled.
        transform.FindChild("Shop_BG").localScale = Vector3.one;

		BM_SetShopInfo();

        UIPanel panel = this.GetComponent<UIPanel>();

        // In-game keeps the inspector layering, PVP raises the panel to 100 and lobby or world map
        // to 80. SetDirty then makes the panel rebuild with the new values.
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_InGame":
                break;

            case "0_PVP":
                panel.depth = 100;
                panel.sortingOrder = 100;
                break;

            case "0_World_Map":
            case "0_Lobby":

                panel.depth = 80;
                panel.sortingOrder = 80;
                break;
        }

        panel.SetDirty ();
    }

    public override IEnumerator closeWindow()
    {
        // If several toggles are on, the last one wins; if none is on, iToggledValue keeps its
        // previous value.
        for (int i = 0; i < cToggle.Length; i++)
        {
            if (cToggle[i].value)
                iToggledValue = i;
        }

        // Each scene yields one frame. Lobby and world map also return the UI controller to
        // character-info mode when the detail panel is still active, and to no window otherwise.
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_PVP":       FindObjectOfType<BM_cUIPVPController>().cCharUI.bOpenGachaShop       = false;    yield return null;  break;
            case "0_InGame":    yield return null;                                                                                      break;
            case "0_World_Map":
            case "0_Lobby":
                {
                    yield return null;

                    if (MonoSingleton<BM_cUIController>.Instance.CharacterDetailUI.isActiveAndEnabled)
                        MonoSingleton<BM_cUIController>.Instance.eCurrentMode           = BM_eWindowMode.eCHARINFO;
                    else
                        MonoSingleton<BM_cUIController>.Instance.eCurrentMode           = BM_eWindowMode.eNOTOPENED;

                    MonoSingleton<BM_cUIController>.Instance.cCharacterUI.bOpenGachaShop      = false;    break;
                }
        }

        // The window finishes the base close coroutine before it clears the back-button flag and
        // deactivates itself.
        yield return StartCoroutine(base.closeWindow());

        MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;

        gameObject.SetActive(false);
    }

    public void BM_SetShopInfo()
    {
        BM_eLocalizeType eTextType          = MonoSingleton<BM_cAppController>.Instance.eLanguage;
        BM_sShopData[] asShopData           = MonoSingleton<BM_cAppController>.Instance.m_asShopData;
        
        // Each slot fills only the labels it has, so slots can expose different subsets.
        for (int i = 0; i < ar_sSlot.Length; ++i)
        {
            if (ar_sSlot[i].lbValue != null)
            {
                switch (i)
                {
                    //돈 버는 것
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 12:
                    case 13:
                        // Korean shows iMoneyWon with thousands separators; languages other than
                        // Korean and English leave these price labels as they are.
                        switch (eTextType)
                        {
                            case BM_eLocalizeType.eKOR:
                                ar_sSlot[i].lbValue.text        = BM_cScoreFont.BM_FormatString(asShopData[i].iMoneyWon.ToString(), ",", 3);
                                break;

                            case BM_eLocalizeType.eENG:
                                // Under English, slots 12 and 13 skip the rest of the loop body,
                                // so their bonus, tag and description labels are not updated
                                // either.
                                if (i >= 12)
                                    continue;

                                // Division and remainder by 100 split the value into a whole part
                                // and hundredths, and a remainder below 10 gets a zero pad. For
                                // example, 1005 passes 10, ".0" and 5.
                                if (asShopData[i].iMoneyDollar % 100 < 10)
                                {
                                    ar_sSlot[i].lbValue.text = MonoSingleton<BM_cAppController>.Instance.StrbString(asShopData[i].iMoneyDollar / 100, ".0", asShopData[i].iMoneyDollar % 100);
                                }
                                else
                                {
                                    ar_sSlot[i].lbValue.text = MonoSingleton<BM_cAppController>.Instance.StrbString(asShopData[i].iMoneyDollar / 100, ".", asShopData[i].iMoneyDollar % 100);
                                }
                                break;
                        }
                        break;

                    //스프링
                    case 0:
                        ar_sSlot[i].lbValue.text            = BM_cScoreFont.BM_FormatString(asShopData[i].iSpringCount.ToString(), ",", 3);
                        break;

                    //다이아
                    default:
                        // Reached by every slot not listed, which is 1 to 7 and 14 to 16.
                        ar_sSlot[i].lbValue.text            = BM_cScoreFont.BM_FormatString(asShopData[i].iGemCount.ToString(), ",", 3);
                        break;
                }
            }

            if (ar_sSlot[i].lbBonusValue != null)
            {
                // The bonus shows "+" and the count only when it is positive; zero or negative
                // clears the label.
                if (asShopData[i].iBonusCount > 0)
                {
                    ar_sSlot[i].lbBonusValue.text = MonoSingleton<BM_cAppController>.Instance.StrbString("+", asShopData[i].iBonusCount);
                }
                else
                {
                    ar_sSlot[i].lbBonusValue.text = string.Empty;
                }
            }

            if (ar_sSlot[i].lbTagValue != null)
            {
                ar_sSlot[i].lbTagValue.text = asShopData[i].iAmount.ToString();
            }

            if (ar_sSlot[i].lbDescription != null)
            {
                // Only slots 0, 1 and 14 to 16 take text from language group 10; other slots keep
                // the text set in the editor.
                switch (i)
                {
                    case 0: ar_sSlot[i].lbDescription.text = _sLanguage[10][60].strOutString;   break;
                    case 1: ar_sSlot[i].lbDescription.text = _sLanguage[10][61].strOutString;   break;
                    case 14:    ar_sSlot[i].lbDescription.text = _sLanguage[10][55].strOutString;   break;
                    case 15:    ar_sSlot[i].lbDescription.text = _sLanguage[10][56].strOutString;   break;
                    case 16:    ar_sSlot[i].lbDescription.text = _sLanguage[10][57].strOutString;   break;
                }
            }
        }
    }

    /// <summary>
    /// Serializable so the labels can be assigned in the inspector; BM_SetShopInfo skips any label
    /// left empty.
    /// </summary>
    [System.Serializable]
    public struct _sShopUIItemSlot
    {
        public UILabel lbValue;
        public UILabel lbDescription;
        public UILabel lbTagValue;
        public UILabel lbBonusValue;
    }

    /// <summary>
    /// Empty on purpose: it is only scheduled with Invoke, and while it is pending BM_BTN_BUY
    /// treats a tap as a repeat.
    /// </summary>
    void CheckTouchNetDelay() { }

    public void BM_BTN_BUY(int iBuyIdx, int iStoreType)
    {
        // Taps are dropped while a message box or the heart-buy box is open, before any sound
        // plays.
        if (MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox)
            return;

        if(MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox)
            return;

        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);

        // A true result here stops the purchase after the sound has played.
        if(MonoSingleton<BM_cAppController>.Instance.BM_CheckNetworkconnectMsgBox(true))
            return;

        // Debounce: the first accepted tap schedules this method two seconds ahead, and taps
        // return until it has run. Note that the network check comes first.
        if(IsInvoking("CheckTouchNetDelay"))
            return;

        Invoke("CheckTouchNetDelay", 2);

        switch (iStoreType)
        {
            case 0:
                switch (iBuyIdx)
                {
                    // Buy index 0 sends gacha request 1 with bGachaNormal set to true, and index 2
                    // sends request 2 with it false; any other index does nothing. The request is
                    // sent only from the Yes callback.
                    case 0:
                        MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(105, 106, null, BM_eMsgboxType.eMSG_YESNO, null,
                        () =>
                        {
                            MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eSHOP_GACHA_REQ, 1);
                            bGachaNormal = true;
                            bFirstGacha = true;

                        },
                        () => { }, false, 0, MonoSingleton<BM_cAppController>.Instance.m_asShopData[0].iSpringCount);
                        break;

                    case 2:
                        MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(105, 107, null, BM_eMsgboxType.eMSG_YESNO, null,
                        () =>
                        {
                            MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eSHOP_GACHA_REQ, 2);
                            bGachaNormal = false;
                            bFirstGacha = true;

                        },
                        () => { }, false, 0, MonoSingleton<BM_cAppController>.Instance.m_asShopData[1].iGemCount);
                        break;
                }
                break;

            case 1:
                // Buy index n shows message 99+n and reads price and amount from shop entry 2+n;
                // on Yes it stores n+3 and sends it. For example, index 1 uses entry 3 and sends
                // 4.
                MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(98, 99 + iBuyIdx, null, BM_eMsgboxType.eMSG_YESNO, null,
                () =>
                {
                    MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx = iBuyIdx + 3;
                    MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eSHOP_BUYITEM_REQ, MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx);

                },
                () => { }, false, MonoSingleton<BM_cAppController>.Instance.m_asShopData[2 + iBuyIdx].iTotAmount, MonoSingleton<BM_cAppController>.Instance.m_asShopData[2 + iBuyIdx].iGemCount);
                break;

            case 2:
                // No confirmation box here; the system-popup flag is raised and the index goes
                // straight to the billing coroutine.
                MonoSingleton<BM_cAppController>.Instance.SetSysPopup(true);
                StartCoroutine(MonoSingleton<IAPBilling>.Instance.PurchaseItem(iBuyIdx));
                break;

            case 3:
                // An active event blocks heart purchases before any other check.
                if (MonoSingleton<BM_cAppController>.Instance.m_sEventData.iIsActiveCurEvent > 0)
                {
                    MonoSingleton<BM_cAppController>.Instance.OpenMsgBox("알림", "하트 무료 이벤트 중에는 구매 할 수 없어요.",
                    BM_eMsgboxType.eMSG_OK, null, null);
                    return;
                }

                int iHeartCost = 0;

                if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.bTimeLimitHeart == true)
                {
                    MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(119, 120, null, BM_eMsgboxType.eMSG_OK, null, null, null, false, 0);
                    return;
                }

                // Index 0 is refused while iRedBonusHeart is positive and index 1 while
                // iBlueBonusHeart is; index 2 has neither check.
                if (iBuyIdx == 0)
                {
                    if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iRedBonusHeart > 0)
                    {
                        MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(143, 118, null, BM_eMsgboxType.eMSG_OK, null, null, null, false, 0);
                        return;
                    }
                }
                else if (iBuyIdx == 1)
                {
                    if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBlueBonusHeart > 0)
                    {
                        MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(147, 118, null, BM_eMsgboxType.eMSG_OK, null, null, null, false, 0);
                        return;
                    }
                }

                // The displayed cost comes from shop entry 14+iBuyIdx. Indexes 0 and 1 use
                // iTotAmount, and index 2 uses iItemValue divided by 60 with integer division, so
                // 150 gives 2. Any other index leaves it at 0.
                switch(114+iBuyIdx)
                {
                    case 114: iHeartCost = MonoSingleton<BM_cAppController>.Instance.m_asShopData[14 + iBuyIdx].iTotAmount; break;
                    case 115: iHeartCost = MonoSingleton<BM_cAppController>.Instance.m_asShopData[14 + iBuyIdx].iTotAmount; break;
                    case 116: iHeartCost = MonoSingleton<BM_cAppController>.Instance.m_asShopData[14 + iBuyIdx].iItemValue / 60; break;
                }

                // The message text is 114+iBuyIdx. On Yes, index 2 sends request value 206 and
                // other indexes send 205.
                MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(113, 114+ iBuyIdx, null, BM_eMsgboxType.eMSG_YESNO, null,
                () =>
                {
                    //if unlimited heart = 206
                    if (iBuyIdx == 2)
                        MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx = 206;
                    else
                    MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx = 205;

                    MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eNEW_UPDATEJEWEL, MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx);
                }, () => { }, false, iHeartCost, MonoSingleton<BM_cAppController>.Instance.m_asShopData[14+iBuyIdx].iGemCount);
                break;
            
            default:
                break;
        }

    }
}

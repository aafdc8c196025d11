/*
 * Runs the purchase popup for in-game items and PVP boosters. Awake reads the language table and
 * each item's bundle size from the app controller's shop data, then adapts the popup to the
 * current scene. Init(index) fills in the picture, gem price, localized text and bundle count, and
 * registers the box on the app controller. BtnBuyItem turns the index into a purchase code in
 * m_iUiBuyIdx and starts a network request. SetItemData adds the matching bundle to the user's
 * inventory and then calls BtnClose, which restores scene state, clears the registration and
 * destroys the object after the fade-out.
 */
using UnityEngine;

public class BM_cItemBuyBox : MonoBehaviour
{
    public UILabel lbText;
    public UILabel lbValue;
    public UILabel lbItemCount;
    public UISprite sprItemImg;

    /// <summary>
    /// New inventory total for the bought item, computed in SetItemData and passed to the in-game
    /// item counter.
    /// </summary>
    int iCount;

    /// <summary>
    /// Bundle sizes (iTotAmount) read once in Awake from shop data entries: time 19, single 20,
    /// cross 21, PVP S/M/L 22 to 24, shuffle 30. Init shows them and SetItemData adds them to the
    /// inventory.
    /// </summary>
    int iBuySingleItem;
    int iBuyCrossItem;
    int iBuyTimeItem;
    int iBuyShuffleItem;
    int iBuyPVPBooster_S;
    int iBuyPVPBooster_M;
    int iBuyPVPBooster_L;

    /// <summary>
    /// 0 : 포크
    /// 1 : 휘슬
    /// 2 : 시계
    /// 3 ~ 5 : PVP 부스터
    /// 8 : 셔플 부스터
    /// </summary>
    public int iItemIdx = 0;

    TweenAlpha cTa;

    /// <summary>
    /// Indexed directly by iItemIdx, so it holds nine entries for indices 0 to 8; any other index
    /// throws IndexOutOfRangeException in Init before the switch is reached.
    /// </summary>
    readonly string[] ITEM_SPRITE_NAMES = new string[]
    {
       "UI_Ingame_Item_Buy_Fork", "UI_Ingame_Item_Buy_Whistle", "UI_Ingame_Item_Buy_Watch", string.Empty, string.Empty, "UI_PVP_Shop_Item_05",
       "UI_Ingame_Item_Buy_Key", "UI_Ingame_Item_Buy_Key", "UI_Ingame_Item_Buy_Shuffle"
    };

    /// <summary>
    /// Localized strings indexed as [category][entry]; Init reads only category 10.
    /// </summary>
    BM_sLanguage[][] _sLanguage;

    /// <summary>
    /// Runs before Init, which relies on _sLanguage and cTa being set here.
    /// </summary>
    void Awake()
    {
        _sLanguage = MonoSingleton<BM_cAppController>.Instance.sLanguage;

        iBuyTimeItem = MonoSingleton<BM_cAppController>.Instance.m_asShopData[19].iTotAmount;
        iBuySingleItem = MonoSingleton<BM_cAppController>.Instance.m_asShopData[20].iTotAmount;
        iBuyCrossItem = MonoSingleton<BM_cAppController>.Instance.m_asShopData[21].iTotAmount;
        iBuyShuffleItem = MonoSingleton<BM_cAppController>.Instance.m_asShopData[30].iTotAmount;
        iBuyPVPBooster_S = MonoSingleton<BM_cAppController>.Instance.m_asShopData[22].iTotAmount;
        iBuyPVPBooster_M = MonoSingleton<BM_cAppController>.Instance.m_asShopData[23].iTotAmount;
        iBuyPVPBooster_L = MonoSingleton<BM_cAppController>.Instance.m_asShopData[24].iTotAmount;

        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_PVP":
                // A higher NGUI panel depth draws on top, so the box appears over PVP panels with
                // a lower depth.
                GetComponent<UIPanel>().depth = 100;
                break;
            case "0_InGame":
                // Changes the in-game UI mode while the box is open; BtnClose switches it back
                // with BM_SetUIMode(3, 0).
                StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetUIMode(3, 3));
                break;
            default:
                break;
        }

        // Throws if no child named "Modal" exists, because FindChild then returns null.
        cTa = transform.FindChild("Modal").GetComponent<TweenAlpha>();
    }

    public void Init(int iItemIdx)
    {
        // Fades the modal backdrop in; BtnClose plays the same tween in reverse.
        cTa.PlayForward();

        int iBuyCount = 0;
        string strTextStr = string.Empty;

        // Lets other code reach the open box; BtnClose sets this back to null.
        MonoSingleton<BM_cAppController>.Instance.cItemBuyBox = this;

        sprItemImg.spriteName = ITEM_SPRITE_NAMES[iItemIdx];

        // Indices 0 to 2 pause in-game play through bPlayGame; the PVP indices 3 to 8 leave it
        // alone.
        switch (iItemIdx)
        {
            case 0:
            default:
                MonoSingleton<BM_cGameController>.Instance.bPlayGame = false;
                lbValue.text = MonoSingleton<BM_cAppController>.Instance.m_asShopData[20].iGemCount.ToString();
                strTextStr = _sLanguage[10][124].strOutString;
                iBuyCount = iBuySingleItem;
                break;

            case 1:
                MonoSingleton<BM_cGameController>.Instance.bPlayGame = false;
                lbValue.text = MonoSingleton<BM_cAppController>.Instance.m_asShopData[21].iGemCount.ToString();
                strTextStr = _sLanguage[10][125].strOutString;
                iBuyCount = iBuyCrossItem;
                break;

            case 2:
                MonoSingleton<BM_cGameController>.Instance.bPlayGame = false;
                lbValue.text = MonoSingleton<BM_cAppController>.Instance.m_asShopData[19].iGemCount.ToString();
                strTextStr = _sLanguage[10][126].strOutString;
                iBuyCount = iBuyTimeItem;
                // Replaces the "#80" token in the localized text with the time item's iItemValue
                // from shop entry 19.
                if (strTextStr.Contains("#80"))
                {
                    strTextStr = strTextStr.Replace("#80", MonoSingleton<BM_cAppController>.Instance.m_asShopData[19].iItemValue.ToString()); ;
                }
                break;

            case 3:
                lbValue.text = MonoSingleton<BM_cAppController>.Instance.m_asShopData[22].iGemCount.ToString();
                strTextStr = _sLanguage[10][127].strOutString;
                if (strTextStr.Contains("#84"))
                {
                    // Replaces the "#84" token with the booster's iItemValue after passing it
                    // through BM_FormatString with "," and 3.
                    strTextStr = strTextStr.Replace("#84", BM_cScoreFont.BM_FormatString(MonoSingleton<BM_cAppController>.Instance.m_asShopData[22].iItemValue.ToString(), ",", 3));
                }
                iBuyCount = iBuyPVPBooster_S;
                break;

            case 4:
                lbValue.text = MonoSingleton<BM_cAppController>.Instance.m_asShopData[23].iGemCount.ToString();
                strTextStr = _sLanguage[10][128].strOutString;

                if (strTextStr.Contains("#84"))
                {
                    strTextStr = strTextStr.Replace("#84", BM_cScoreFont.BM_FormatString(MonoSingleton<BM_cAppController>.Instance.m_asShopData[23].iItemValue.ToString(), ",", 3));
                }
                iBuyCount = iBuyPVPBooster_M;
                break;

            case 5:
                lbValue.text = MonoSingleton<BM_cAppController>.Instance.m_asShopData[24].iGemCount.ToString();
                strTextStr = _sLanguage[10][129].strOutString;
                if (strTextStr.Contains("#84"))
                {
                    strTextStr = strTextStr.Replace("#84", BM_cScoreFont.BM_FormatString(MonoSingleton<BM_cAppController>.Instance.m_asShopData[24].iItemValue.ToString(), ",", 3));
                }
                iBuyCount = iBuyPVPBooster_L;
                break;

            case 6:
                lbValue.text = MonoSingleton<BM_cAppController>.Instance.m_asShopData[25].iGemCount.ToString();
                strTextStr = _sLanguage[10][89].strOutString;
                iBuyCount = MonoSingleton<BM_cAppController>.Instance.m_asShopData[25].iTotAmount;
                break;

            case 7:
                lbValue.text = MonoSingleton<BM_cAppController>.Instance.m_asShopData[26].iGemCount.ToString();
                strTextStr = _sLanguage[10][90].strOutString;
                iBuyCount = MonoSingleton<BM_cAppController>.Instance.m_asShopData[26].iTotAmount;
                break;

            case 8:
                lbValue.text = MonoSingleton<BM_cAppController>.Instance.m_asShopData[30].iGemCount.ToString();
                strTextStr = _sLanguage[10][303].strOutString;
                iBuyCount = iBuyShuffleItem;
                break;
        }

        // Runs after the switch for every item, so any text containing "#83" gets the bundle
        // count.
        if (strTextStr.Contains("#83"))
        {
            strTextStr = strTextStr.Replace("#83", BM_cScoreFont.BM_FormatString(iBuyCount.ToString(), ",", 3));
        }

        // The count label appears only for bundles of more than one: a count of 5 gives
        // StrbString("*", 5), while 1 or 0 hides the label.
        if (iBuyCount > 1)
        {
            lbItemCount.enabled = true;
            lbItemCount.text = MonoSingleton<BM_cAppController>.Instance.StrbString("*", iBuyCount);

        }
        else
        {
            lbItemCount.enabled = false;
        }

        lbText.text = strTextStr;

        // Saved so BtnBuyItem knows which purchase code to send.
        this.iItemIdx = iItemIdx;

        sprItemImg.spriteName = ITEM_SPRITE_NAMES[iItemIdx];
    }

    public void BtnBuyItem()
    {
        // Three guards: a network reply is still pending, the connection check returns true, or a
        // tap already happened in the last 2 seconds.
        if (MonoSingleton<BM_cNetwork>.Instance.bWaitResponse) { return; }
        if (MonoSingleton<BM_cAppController>.Instance.BM_CheckNetworkconnectMsgBox(true)) { return; }
        if (IsInvoking("CheckTouchNetDelay")) { return; }

        // Only the pending Invoke matters here, since CheckTouchNetDelay does nothing. It blocks
        // repeat taps for 2 seconds through the IsInvoking check above.
        Invoke("CheckTouchNetDelay", 2.0f);


        // Maps the popup index to the purchase code that the network request and SetItemData read
        // from m_iUiBuyIdx.
        switch (iItemIdx)
        {
            case 0:
                MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx = 201;
                break;
            case 1:
                MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx = 202;
                break;
            case 2:
                MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx = 203;
                break;
            case 3:
                MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx = 23;
                break;
            case 4:
                MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx = 24;
                break;
            case 5:
                MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx = 25;
                break;
            case 6:
                MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx = 26;
                break;
            case 7:
                MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx = 27;
                break;

        }

        // Boosters and slots (23 to 27) are answered by the store item reply, the 200 codes by the gem update.
        MonoSingleton<BM_cNetwork>.Instance.StartNetwork(MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx < (int)e_ITEMIDX.ITEM_SINGLE ? BM_cNetwork._eNET_ProtocolType.eSHOP_BUYITEM_REQ : BM_cNetwork._eNET_ProtocolType.eNEW_UPDATEJEWEL, MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx);
    }

    /// <summary>
    /// Empty on purpose: it exists only so Invoke and IsInvoking have a target for the 2-second tap
    /// lock.
    /// </summary>
    void CheckTouchNetDelay()
    {

    }

    /// <summary>
    /// Adds the cached bundle size to the user's stock for purchase codes 21, 22 and 20, updates
    /// item slots 0, 1 and 2 and resumes play. For example, 3 single items plus a bundle of 5 gives
    /// SetItemCount(0, 8). Any other code goes straight to BtnClose.
    /// </summary>
    public void SetItemData()
    {
        switch (MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx)
        {
            case 21:
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSingleItem += iBuySingleItem;
                iCount = MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSingleItem;
                MonoSingleton<BM_cUI_Ingame>.Instance.SetItemCount(0, iCount);
                MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;
                break;
            case 22:
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.iCrossItem += iBuyCrossItem;
                iCount = MonoSingleton<BM_cAppController>.Instance.sUserInfo.iCrossItem;
                MonoSingleton<BM_cUI_Ingame>.Instance.SetItemCount(1, iCount);
                MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;

                break;
            case 20:
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.iTimeItem += iBuyTimeItem;
                iCount = MonoSingleton<BM_cAppController>.Instance.sUserInfo.iTimeItem;
                MonoSingleton<BM_cUI_Ingame>.Instance.SetItemCount(2, iCount);
                MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;
                break;
        }

        BtnClose();
    }

    /// <summary>
    /// 아이템 구입 창 닫기
    /// </summary>
    public void BtnClose()
    {
        // In PVP, the scene controller's item counters are refreshed with the current booster and
        // shuffle counts. In-game, the UI mode is restored, play resumes and the item-popup flag
        // is cleared.
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_PVP":
                {
                    BM_cUIPVPController cPvp = FindObjectOfType<BM_cUIPVPController>();
                    cPvp.SetPVPItemCount(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBoosterItem, MonoSingleton<BM_cAppController>.Instance.sUserInfo.iShuffleItem);
                    break;
                }
            case "0_InGame":
                StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetUIMode(3, 0));
                MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;
                MonoSingleton<BM_cUI_Ingame>.Instance.bOpenItemPopup = false;
                break;
            default:
                break;
        }


        // Clears the back-button flag and the box registration at once, even though the object
        // lives on until the fade ends.
        MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;
        MonoSingleton<BM_cAppController>.Instance.cItemBuyBox = null;
        cTa.PlayReverse();
        // Delayed by the tween's duration so the reverse fade can finish before the object is
        // removed.
        Destroy(gameObject, cTa.duration);
    }

    /// <summary>
    /// Sends the button animation to the current scene's UI controller; in any other scene nothing
    /// happens.
    /// </summary>
    public void PlayBtnAnim(GameObject go)
    {
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_InGame":
                MonoSingleton<BM_cUI_Ingame>.Instance.UIButtonAni(go);
                break;
            case "0_PVP":
                FindObjectOfType<BM_cUIPVPController>().UIButtonAni(go);
                break;
        }
    }
}

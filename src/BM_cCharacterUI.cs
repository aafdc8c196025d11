/*
 * Runs the character window. It lists the player's owned characters in a reusable scroll grid and
 * lets them place characters into, or take them out of, the slots shown by three slot objects.
 * Opening builds the grid through CreateByBag, which turns the user bag into lCharItems and then
 * calls ViewMount to draw the slot icons. sUserInfo.alCharBagIndex maps each slot to a lCharBag
 * position, or to -1 when the slot is empty; BM_ChangeBagChar and BM_OutBagChar write it. Closing
 * saves or sends the deck according to the current scene, and two flags can then open the gacha
 * shop or the collection window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BM_cCharacterUI : BM_cUIBase
{
    /// <summary>
    /// Not read or written in this file; the parameter of the same name in CreateByBag hides it.
    /// </summary>
    public BM_eSortType eSortType;
    /// <summary>
    /// GachaBtnAct sets this before closing, and closeWindow clears it after scheduling
    /// InvokeOpenShop, so one request opens the shop once.
    /// </summary>
    public bool bOpenGachaShop;
    /// <summary>
    /// CollectBtnAct sets this before closing, and closeWindow clears it after scheduling
    /// InvokeOpenCollection.
    /// </summary>
    public bool bOpenCharCollect;

    /// <summary>
    /// Badge for collection rewards, shown only in the lobby and world map; its child label shows
    /// the count.
    /// </summary>
    public GameObject goNewCollectionCnt;
    /// <summary>
    /// Items behind the grid cells. In the rank, recommend and default sorts an item's Index equals
    /// its position here. In the book sort each position is a character index.
    /// </summary>
    public List<BM_cCharacterItems> lCharItems = new List<BM_cCharacterItems>();

    public UIReuseScrollView cScrollView;
    public UIReuseGrid cItemGrid;
    public BM_ImagePopup cSortPopup;

    /// <summary>
    /// Bag index waiting to be written into a slot by BM_ChangeBagChar, or -1.
    /// </summary>
    public int iWaitCharSetIndex = -1;
    /// <summary>
    /// Position in lCharItems of the picked item, or -1 when nothing is picked; BM_SetDuplChar
    /// returns false while it is -1.
    /// </summary>
    public int iItemIndex = -1;
    /// <summary>
    /// Item index last pushed in SetButtonAnimControl; a second push on the same index deselects.
    /// </summary>
    public int iCharsetButtonIndex =-1;

    /// <summary>
    /// Slot objects. SetCharview reads child 0 as the icon texture and child 3 as the indicator
    /// sprite. Their BM_cCharacterSet holds the texture that the slot methods swap.
    /// </summary>
    public GameObject[] ArrgoJoinCharacter = new GameObject[3];
    public _sCharsetView[] ar_sCharViewSet;

    void Awake()
    {
        aclWndOpen = Resources.Load<AnimationClip>("AnimationClip/bottom_open");
        aclWndClose = Resources.Load<AnimationClip>("AnimationClip/bottom_closed");

        // The view set is created here, so the three slot objects must be assigned before Awake
        // runs SetCharview.
        ar_sCharViewSet = new _sCharsetView[3];

        SetCharview();
    }

    /// <summary>
    /// Binds each slot view to its child components by child order and starts it blank, with the
    /// indicator hidden. A changed child order in the slot objects breaks these lookups.
    /// </summary>
    void SetCharview()
    {
        for (int i = 0; i < 3; i++)
        {
            ar_sCharViewSet[i].texCharIcon = ArrgoJoinCharacter[i].transform.GetChild(0).GetComponent<UITexture>();
            ar_sCharViewSet[i].texCharIcon.depth = 6;
            ar_sCharViewSet[i].sprSettingIndicator = ArrgoJoinCharacter[i].transform.GetChild(3).GetComponent<UISprite>();
            ar_sCharViewSet[i].texCharIcon.mainTexture = null;
            ar_sCharViewSet[i].sprSettingIndicator.enabled = false;
        }
    }

    /// <summary>
    /// The grid is set up and filled only when the bag holds characters, so an empty bag leaves it
    /// untouched.
    /// </summary>
    public override IEnumerator BM_OpenWndAction()
    {
        if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag.Count > 0)
        {
            // Cell factory for the reuse grid. It returns null when no prefab is set, so
            // Instantiate is not called.
            cItemGrid.InitData(() =>
            {
                if (cItemGrid.m_ScrollViewPrefab == null)
                {
                    return null;
                }
                var pObj = Instantiate(cItemGrid.m_ScrollViewPrefab);
                return pObj;
            });

            yield return new WaitForEndOfFrame();

            // The first view sorts by rank, highest first.
            CreateByBag(BM_eSortType.eRANKH, true);
        }

        // ResetCharScrollview later casts this button value to the sort type.
        cSortPopup.iButtonValue = 2;
        cSortPopup.enabled = true;
        // Scrolling is off during the tutorial.
        cScrollView.bEnableScroll = !MonoSingleton<BM_cAppController>.Instance.m_bTutorial;

        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_Lobby":
            case "0_World_Map":

                // The badge shows only when the reward count is above zero.
                goNewCollectionCnt.SetActive(MonoSingleton<BM_cAppController>.Instance.m_iCollectRewardTakeCnt > 0);
                if (goNewCollectionCnt.activeInHierarchy)
                {
                    goNewCollectionCnt.GetComponentInChildren<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.m_iCollectRewardTakeCnt.ToString();
                }

                break;
        }

        yield return null;
    }

    /// <summary>
    /// Closes in stages. A first scene switch runs the base close for lobby, world map and PVP. A
    /// shared reset clears the selection and the grid, and the deck is then saved or sent. A second
    /// switch finishes each scene. In the in-game scene the base close runs only in that second
    /// switch, after the result info has been reset.
    /// </summary>
    public override IEnumerator closeWindow()
    {
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_World_Map":
            case "0_Lobby":
            {
                MonoSingleton<BM_cUIController>.Instance.eCurrentMode = BM_eWindowMode.eNOTOPENED;

                yield return StartCoroutine(base.closeWindow());

                break;
            }
            case "0_InGame":
            {
                MonoSingleton<BM_cUI_Ingame>.Instance.InitResetResultCharInfo();
                break;
            }
            case "0_PVP":
            {
                yield return StartCoroutine(base.closeWindow());
                break;
            }
        }

        // Hides the slot indicators; null ones are skipped.
        for (int i = 0; i < 3; i++)
        {
            if (ar_sCharViewSet[i].sprSettingIndicator == null)
            {
                continue;
            }

            ar_sCharViewSet[i].sprSettingIndicator.enabled = false;
        }

        iWaitCharSetIndex = -1;
        iItemIndex = -1;

        // Cells and items are dropped, so the next open rebuilds them from the bag.
        cItemGrid.RemoveCellAll();

        lCharItems.Clear();

        cSortPopup.enabled = false;

        // The deck is stored only outside the tutorial and when the bag is not empty. PVP resets
        // the disconnect retry count and sends a deck write request; every other scene calls
        // BM_cSaveData with cmn6.
        if ((!MonoSingleton<BM_cAppController>.Instance.m_bTutorial) &&
            (MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag.Count > 0))
        {
            switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
            {
                case "0_PVP":
                    {
                        MonoSingleton<BM_cAppController>.Instance.m_iPvpDisConnectTryCnt = 0;
                        MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_DECK_WRITE_REQ);
                        break;
                    }
                default:
                    {
                        MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn6", false);
                        break;
                    }
            }
        }

        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_World_Map":
            case "0_Lobby":
                {
                    // Lobby and world map hand the window back to the UI controller, while in-game
                    // and PVP deactivate this object instead.
                    BM_cUIController.setInit(this);
                    break;
                }
            case "0_InGame":
            {
                yield return StartCoroutine(base.closeWindow());

                // Puts the in-game black background panel at sorting order 10 and depth 6.
                MonoSingleton<BM_cUI_Ingame>.Instance.goBgBlack.GetComponent<UIPanel>().sortingOrder = 10;
                MonoSingleton<BM_cUI_Ingame>.Instance.goBgBlack.GetComponent<UIPanel>().depth = 6;

                gameObject.SetActive(false);
                break;
            }
            case "0_PVP":
            {
                FindObjectOfType<BM_cUIPVPController>().BM_SetPVPDeck();
                gameObject.SetActive(false);
                break;
            }
        }

        MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;

        // Follow-up windows open through Invoke 0.01 seconds later, after this close has run. Each
        // flag is cleared once its call is scheduled.
        if (bOpenGachaShop == true)
        {
            Invoke("InvokeOpenShop", 0.01f);
            bOpenGachaShop = false;
        }

        if (bOpenCharCollect == true)
        {
            Invoke("InvokeOpenCollection", 0.01f);
            bOpenCharCollect = false;
        }
    }

    void InvokeOpenShop()
    {
        MonoSingleton<BM_cAppController>.Instance.OpenShop(0);
    }

    /// <summary>
    /// Opens the collection only in the lobby and world map; the in-game and PVP cases do nothing.
    /// </summary>
    void InvokeOpenCollection()
    {
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_World_Map":
            case "0_Lobby":
            {
                MonoSingleton<BM_cUIController>.Instance.eCurrentMode = BM_eWindowMode.eCHARCOLLECT;
                MonoSingleton<BM_cUIController>.Instance.cCollectionUI.gameObject.SetActive(true);
                break;
            }
            case "0_InGame":
            {
                break;
            }
            case "0_PVP":
            {
                break;
            }
        }
    }

    /// <summary>
    /// Tells whether the picked item's character shares a group with the character in any filled
    /// slot. The group is charIndex / 5, the same value that picks the sprite. For example,
    /// charIndex 12 and 14 both give group 2 and count as duplicates, while 12 and 15 give groups 2
    /// and 3 and do not. BM_ChangeBagChar asks before it overwrites the slot, so the target slot's
    /// current character is included.
    /// </summary>
    public bool BM_SetDuplChar
    {
        get
        {
            if (iItemIndex < 0)
            {
                return false;
            }

            int iIngChar = lCharItems[iItemIndex].iCharIndex / 5;
            int iCmpChar = -1;
            for (int i = 0; i < MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex.Length; i++)
            {
                iCmpChar = -1;
                if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[i] > -1)
                {
                    iCmpChar = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[(int)MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[i]].charIndex / 5;
                }
                if (iIngChar.Equals(iCmpChar))
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Empties a deck slot. Tutorial, an open message box or heart box, or an open sort popup
    /// (which also stops scrolling) end the call. A locked slot starts a slot purchase instead. A
    /// filled slot is cleared only when at least two slots are filled, so this method never empties
    /// the last filled slot; otherwise it shows message 71/72.
    /// </summary>
    public void BM_OutBagChar(int iSlotIndex)
    {
        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
        {
            return;
        }

        if (MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox)
        {
            return;
        }

        if (MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox)
        {
            return;
        }

        if (cSortPopup.bOpenPopup)
        {
            cScrollView.bEnableScroll = false;
            return;
        }

        if (!MonoSingleton<BM_cCharacter>.Instance.IsOpenCharSlot[iSlotIndex])
        {
            // The purchase is given the current open slot count.
            MonoSingleton<BM_cCharacter>.Instance.BM_BuyCharSlot(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt);
            return;
        }

        if (iSlotIndex > 3 || iSlotIndex < 0)
        {
            return;
        }

        // Counts filled slots, meaning entries of 0 or more.
        int iCharSetCnt = 0;

        var InBag = MonoSingleton<BM_cAppController>.Instance.sUserInfo;
        for (int i = 0; i < InBag.alCharBagIndex.Length; i++)
        {
            if (InBag.alCharBagIndex[i] > -1)
            {
                iCharSetCnt++;
            }
        }

        if (InBag.alCharBagIndex[iSlotIndex] >= 0)
        {
            if (iCharSetCnt < 2)
            {
                MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(71, 72, null, BM_eMsgboxType.eMSG_OK);
                return;
            }

            // Finds the item for the slot's bag entry; iItemIndex takes that item's Index, which
            // is its list position in the non-book sorts.
            for (int i = 0; i < lCharItems.Count; i++)
            {
                if (lCharItems[i].lBagIndex.Equals((int)InBag.alCharBagIndex[iSlotIndex]))
                {
                    iItemIndex = lCharItems[i].Index;
                    break;
                }
            }

            lCharItems[iItemIndex].bSetDeck = false;

            // The bag entry is read, changed and stored back, so the list keeps the cleared
            // bSetDeck flag.
            BM_sCharacterBag temp = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[lCharItems[iItemIndex].lBagIndex];
            temp.bSetDeck = false;

            MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[lCharItems[iItemIndex].lBagIndex] = temp;

            // Resets the slot picture: no texture, animation stopped, scale one, size 128 by 128.
            BM_cCharacterSet cCharTexture = ArrgoJoinCharacter[iSlotIndex].GetComponent<BM_cCharacterSet>();
            cCharTexture.cCharTexture.mainTexture = null;
            cCharTexture.cCharTexture.GetComponent<Animation>().Stop();
            cCharTexture.cCharTexture.transform.localScale = Vector3.one;
            cCharTexture.cCharTexture.width = 128;
            cCharTexture.cCharTexture.height = 128;

            // Frees the slot with -1, then the cells redraw from their items and the selection is
            // cleared.
            MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[iSlotIndex] = -1;

            cItemGrid.UpdateAllCellData();

            iItemIndex = -1;
            iWaitCharSetIndex = -1;
        }
    }

    /// <summary>
    /// Puts the picked item into a slot. It has the same guards as BM_OutBagChar and expects
    /// iItemIndex to name the picked item and iWaitCharSetIndex its bag index. The deck marks are
    /// swapped first so BM_SetDuplChar can be asked. On a duplicate the marks are swapped back, all
    /// selection is cleared, message 69/70 is shown and the slot stays as it was.
    /// </summary>
    public void BM_ChangeBagChar(int iSlotIndex)
    {
        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
        {
            return;
        }

        if (MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox)
        {
            return;
        }

        if (MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox)
        {
            return;
        }

        if (cSortPopup.bOpenPopup)
        {
            cScrollView.bEnableScroll = false;
            return;
        }

        if (!MonoSingleton<BM_cCharacter>.Instance.IsOpenCharSlot[iSlotIndex])
        {
            MonoSingleton<BM_cCharacter>.Instance.BM_BuyCharSlot(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt);
            return;
        }

        if (iSlotIndex > 3 || iSlotIndex < 0)
        {
            return;
        }

        var InBag = MonoSingleton<BM_cAppController>.Instance.sUserInfo;
        int index = -1;

        // Finds the item now in the slot. For an empty slot, index stays -1 and the unmark and
        // restore steps for it are skipped.
        for (int i = 0; i < lCharItems.Count; i++)
        {
            if (lCharItems[i].lBagIndex.Equals((int)InBag.alCharBagIndex[iSlotIndex]))
            {
                index = i;
                break;
            }
        }

        if (index >= 0)
        {
            lCharItems[index].bSetDeck = false;
        }
        lCharItems[iItemIndex].bSetDeck = true;

        if (BM_SetDuplChar)
        {
            lCharItems[iItemIndex].bSetDeck = false;
            if (index >= 0)
            {
                lCharItems[index].bSetDeck = true;
            }

            for (int i = 0; i < ar_sCharViewSet.Length; i++)
            {
                ar_sCharViewSet[i].sprSettingIndicator.GetComponent<Animation>().Stop("Cha_select");
                ar_sCharViewSet[i].sprSettingIndicator.enabled = false;
            }

            iCharsetButtonIndex = -1;
            iWaitCharSetIndex = -1;
            iItemIndex = -1;

            for (int i = 0; i < lCharItems.Count; i++)
            {
                lCharItems[i].bSetClick = false;
            }

            cItemGrid.UpdateAllCellData();

            MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(69, 70, null, BM_eMsgboxType.eMSG_OK);

            return;
        }

        for (int i = 0; i < lCharItems.Count; i++)
        {
            lCharItems[i].bSetClick = false;
        }

        // The slot now holds the waiting bag index, and the picture below is read back through it.
        MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[iSlotIndex] = iWaitCharSetIndex;

        {
            BM_cCharacterSet cCharTexture = ArrgoJoinCharacter[iSlotIndex].GetComponent<BM_cCharacterSet>();
            // The sprite is chosen by charIndex / 5; for example, charIndex 12 uses
            // sprCharImage[2].
            cCharTexture.cCharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[InBag.lCharBag[(int)InBag.alCharBagIndex[iSlotIndex]].charIndex / 5].texture;
            cCharTexture.cCharTexture.width = 128;
            cCharTexture.cCharTexture.height = 128;

            // The idle clip is added only when the texture has no Animation yet, so later sets
            // reuse it.
            if (cCharTexture.cCharTexture.GetComponent<Animation>() == null)
            {
                cCharTexture.cCharTexture.gameObject.AddComponent<Animation>();
                cCharTexture.cCharTexture.GetComponent<Animation>().AddClip(Resources.Load<AnimationClip>("AnimationClip/Character/Ani/idle_01"), "idle_01");
            }

            cCharTexture.cCharTexture.GetComponent<Animation>().Play("idle_01");
        }

        iItemIndex = -1;
        iWaitCharSetIndex = -1;

        for (int i = 0; i < 3; i++)
        {
            ar_sCharViewSet[i].sprSettingIndicator.enabled = false;
        }

        cItemGrid.UpdateAllCellData();
    }

    public void SortToggleColliderReset()
    {
        cSortPopup.GetComponent<UISprite>().ResizeCollider();
    }

    /// <summary>
    /// Marks item iPushIndex as clicked, or deselects when the same index is pushed twice. All
    /// bSetClick flags are cleared first, so the toggle at the end always sets the pushed item to
    /// true. bStart is not read, and only the pushed cell is redrawn.
    /// </summary>
    public void SetButtonAnimControl(int iPushIndex, bool bStart = true)
    {
        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
        {
            return;
        }

        if (MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox)
        {
            return;
        }

        if (MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox)
        {
            return;
        }

        for (int i = 0; i < lCharItems.Count; i++)
        {
            lCharItems[i].bSetClick = false;
        }

        // A second push on the same item clears the whole selection and stops the indicator
        // animation on every slot.
        if (iCharsetButtonIndex == iPushIndex)
        {
            iCharsetButtonIndex = -1;
            iWaitCharSetIndex = -1;
            iItemIndex = -1;

            for (int i = 0; i < ar_sCharViewSet.Length; i++)
            {
                ar_sCharViewSet[i].sprSettingIndicator.GetComponent<Animation>().Stop("Cha_select");
                ar_sCharViewSet[i].sprSettingIndicator.enabled = false;
            }

            cItemGrid.UpdateCellData(iPushIndex);
            return;
        }

        iCharsetButtonIndex = iPushIndex;
        lCharItems[iPushIndex].bSetClick = !lCharItems[iPushIndex].bSetClick;

        cItemGrid.UpdateCellData(iPushIndex);
    }

    /// <summary>
    /// Draws the slot icons from alCharBagIndex. Locked slots show the lock texture at pixel size,
    /// filled slots show the character sprite at 128 by 128 with its idle loop, and empty slots
    /// show nothing. When slots 0, 1 and 2 all hold bag index 0, every open slot is drawn empty.
    /// For example, {0,0,0} gives three blanks, while {0,3,-1} shows bag entries 0 and 3 and then a
    /// blank.
    /// </summary>
    public void ViewMount()
    {
        var InBag = MonoSingleton<BM_cAppController>.Instance.sUserInfo;

        bool bIsFactoryReset = false;

        if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[0] == 0 &&
            MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[1] == 0 &&
            MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[2] == 0)
        {
            bIsFactoryReset = true;
        }

        for (int i = 0; i < 3; i++)
        {
            if (!MonoSingleton<BM_cCharacter>.Instance.IsOpenCharSlot[i])
            {
                ar_sCharViewSet[i].texCharIcon.mainTexture = MonoSingleton<BM_cAppController>.Instance.texSlotLock;
                ar_sCharViewSet[i].texCharIcon.MakePixelPerfect();
            }
            else if (InBag.alCharBagIndex[i] >= 0 && !bIsFactoryReset)
            {
                ar_sCharViewSet[i].texCharIcon.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[InBag.lCharBag[(int)InBag.alCharBagIndex[i]].charIndex / 5].texture;

                ar_sCharViewSet[i].texCharIcon.width = 128;
                ar_sCharViewSet[i].texCharIcon.height = 128;

                if (!ar_sCharViewSet[i].texCharIcon.GetComponent<Animation>().IsPlaying("idle_01"))
                {
                    ar_sCharViewSet[i].texCharIcon.GetComponent<Animation>().Play("idle_01");
                    // The speed is random between 0.8 and 1.2, set only when the loop starts, so
                    // the slots play out of step.
                    ar_sCharViewSet[i].texCharIcon.GetComponent<Animation>()["idle_01"].speed = Random.Range(0.8f, 1.2f);
                }
            }
            else
            {
                ar_sCharViewSet[i].texCharIcon.mainTexture = null;
                if (ar_sCharViewSet[i].texCharIcon.GetComponent<Animation>().IsPlaying("idle_01"))
                {
                    ar_sCharViewSet[i].texCharIcon.GetComponent<Animation>().Stop("idle_01");
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the grid with the popup's button value cast to the sort enum, resetting the grid.
    /// </summary>
    public void ResetCharScrollview()
    {
        CreateByBag((BM_eSortType)cSortPopup.iButtonValue);
    }

    /// <summary>
    /// Rebuilds lCharItems and the grid cells for one sort. The book sort makes one item per
    /// character status entry, owned or not. The other sorts first order the bag into oBagList, and
    /// the loop after the switch builds the items from it. The method ends by redrawing the slots
    /// and all cells.
    /// </summary>
    public void CreateByBag(BM_eSortType eSortType, bool bReset = true)
    {
        if (lCharItems.Count > 0)
        {
            lCharItems.Clear();
        }
        cItemGrid.ClearItem(bReset);

        var userinfo = MonoSingleton<BM_cAppController>.Instance.sUserInfo;
        BM_sCharacterStatus[] charStat = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus;
        BM_cCharacterItems item;
        List<BM_sCharacterBag> oBagList = new List<BM_sCharacterBag>();

        switch (eSortType)
        {
            case BM_eSortType.eBOOK:
            {
                // One list entry per status entry keeps list position equal to character index.
                // Ranks below 1 get a blank item, which stays in the list but is not added to the
                // grid.
                for (var i = 0; i < charStat.Length; i++)
                {
                    if (charStat[i].iRank < 1)
                    {
                        item = new BM_cCharacterItems();
                        lCharItems.Add(item);
                    }
                    else
                    {
                        item = new BM_cCharacterItems();
                        item.Index = i;
                        item.iCharIndex = i;
                        item.cCharTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[i / 5].texture;
                        item.iRankCount = charStat[i].iRank;
                        item.strCharName = MonoSingleton<BM_cAppController>.Instance.BM_GetCharName(i);
                        item.bSetClick = false;
                        item.bRecommend = false;

                        if (charStat[i].iFirstSkillCondition > 0)
                        {
                            // The number part is padded to three digits, so 7 becomes 007. A
                            // primary condition of 0 or less uses the equip icon. A secondary
                            // condition below 0 gives an empty name, while 0 still builds one.
                            item.strPrimaryCookie = MonoSingleton<BM_cAppController>.Instance.StrbString("C", charStat[i].iFirstSkillCondition.ToString("D3"));
                        }
                        else
                        {
                            item.strPrimaryCookie = "equip_skill_icon";
                        }

                        if (charStat[i].iSecondSkillCondition < 0)
                        {
                            item.strSecondaryCookie = string.Empty;
                        }
                        else
                        {
                            item.strSecondaryCookie = MonoSingleton<BM_cAppController>.Instance.StrbString("C", charStat[i].iSecondSkillCondition.ToString("D3"));
                        }

                        item.cSkill_IconName = MonoSingleton<BM_cAppController>.Instance.StrbString("si", charStat[i].iIndexOfSkill.ToString("D3"));

                        cItemGrid.AddItem(item, false);
                        lCharItems.Add(item);
                    }
                }

                // Second pass for ownership. An item is owned when a bag entry's charIndex equals
                // its Index, and lBagIndex keeps the first such entry.
                for (var i = 0; i < lCharItems.Count; i++)
                {
                    lCharItems[i].bHaveCharacter = false;
                    lCharItems[i].bSetDeck = false;
                    lCharItems[i].lBagIndex = -1;

                    for (var j = 0; j < userinfo.lCharBag.Count; j++)
                    {
                        int iIdx = lCharItems[i].Index;

                        if (iIdx.Equals(userinfo.lCharBag[j].charIndex))
                        {
                            lCharItems[i].bHaveCharacter = true;
                            lCharItems[i].lBagIndex = j;

                            for (var k = 0; k < userinfo.alCharBagIndex.Length; k++)
                            {
                                if (userinfo.alCharBagIndex[k] < 0)
                                {
                                    continue;
                                }

                                // Marks the character in every filled slot, using its charIndex as
                                // the list position. This runs for each owned item, so a deck item
                                // whose flag was cleared at the start of its own turn is marked
                                // again in that same turn.
                                lCharItems[userinfo.lCharBag[(int)userinfo.alCharBagIndex[k]].charIndex].bSetDeck = true;
                            }

                            break;
                        }
                    }
                }
                break;
            }
            case BM_eSortType.eRANKH:
            {
                // LINQ ordering is stable, so equal ranks keep their bag order.
                oBagList = userinfo.lCharBag.OrderByDescending(sel => charStat[sel.charIndex].iRank).ToList();
                break;
            }
            case BM_eSortType.eRANKL:
            {
                oBagList = userinfo.lCharBag.OrderBy(sel => charStat[sel.charIndex].iRank).ToList();
                break;
            }
            case BM_eSortType.eRECOM:
            {
                // Refreshes the recommendation list for the selected stage before the bag is
                // ordered.
                MonoSingleton<BM_cCharacter>.Instance.BM_SetRecommCharacter(MonoSingleton<BM_cAppController>.Instance.iSelStageNum, false);

                BM_sCharacterBag charbag = new BM_sCharacterBag();

                // Clears the recommend data on every bag entry, reading, changing and writing back
                // each one.
                for (var i = 0; i < MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag.Count; i++)
                {
                    charbag = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[i];
                    charbag.bRecommend = false;
                    charbag.iRecommIdx = 0;
                    MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[i] = charbag;
                }

                if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
                {
                    // The tutorial ignores recommendations and orders by character index.
                    oBagList = userinfo.lCharBag.OrderBy(sel => sel.charIndex).ToList();
                }
                else
                {
                    // Here oBagList is the same list object as the bag, so the marks below are
                    // also written into the user's bag.
                    oBagList = userinfo.lCharBag;
                    List<int> lRecommCharBagIndex = MonoSingleton<BM_cCharacter>.Instance.m_lRecommCharBagIdx;

                    // Each recommended bag index gets its rank i. For recommendations [7, 2], bag
                    // entry 7 gets 0 and entry 2 gets 1. The sort then gives 7, 2 and then the
                    // rest in bag order, since all the others share false and 0.
                    for (var i = 0; i < lRecommCharBagIndex.Count; i++)
                    {
                        for (var j = 0; j < oBagList.Count; j++)
                        {
                            if (lRecommCharBagIndex[i] == (int)oBagList[j].lBagIndex)
                            {
                                charbag = oBagList[j];
                                charbag.bRecommend = true;
                                charbag.iRecommIdx = i;
                                oBagList[j] = charbag;
                                break;
                            }
                        }
                    }

                    oBagList = oBagList.OrderByDescending(sel => sel.bRecommend).ThenBy(sel => sel.iRecommIdx).ToList();
                }
                break;
            }
            default:
            {
                // Sort values with no case here keep bag order.
                oBagList = userinfo.lCharBag;
                break;
            }
        }

        // The non-default sorts build one item per bag entry with a charIndex of 0 or more; Index
        // is the item's place in lCharItems.
        if (eSortType != BM_eSortType.eBOOK)
        {
            for (int i = 0; i < oBagList.Count; i++)
            {
                // Entries with a negative charIndex get no item.
                if (oBagList[i].charIndex < 0)
                {
                    continue;
                }

                item = new BM_cCharacterItems();
                item.Index = lCharItems.Count;
                item.lBagIndex = (int)oBagList[i].lBagIndex;
                item.iCharIndex = oBagList[i].charIndex;
                item.bSetClick = false;
                item.cCharTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[oBagList[i].charIndex / 5].texture;
                item.iRankCount = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[oBagList[i].charIndex].iRank;
                item.strCharName = MonoSingleton<BM_cAppController>.Instance.BM_GetCharName(oBagList[i].charIndex);
                item.bHaveCharacter = true;
                item.bRecommend = oBagList[i].bRecommend;

                if (charStat[oBagList[i].charIndex].iFirstSkillCondition > 0)
                {
                    item.strPrimaryCookie = MonoSingleton<BM_cAppController>.Instance.StrbString("C", charStat[oBagList[i].charIndex].iFirstSkillCondition.ToString("D3"));
                }
                else
                {
                    item.strPrimaryCookie = "equip_skill_icon";
                }

                if (charStat[oBagList[i].charIndex].iSecondSkillCondition < 0)
                {
                    item.strSecondaryCookie = string.Empty;
                }
                else
                {
                    item.strSecondaryCookie = MonoSingleton<BM_cAppController>.Instance.StrbString("C", charStat[oBagList[i].charIndex].iSecondSkillCondition.ToString("D3"));
                }

                // A negative skill index ends the whole loop, so this entry and every later one in
                // the sorted order get no item.
                if (oBagList[i].charIndex < 0 ||
                    charStat[oBagList[i].charIndex].iIndexOfSkill < 0)
                {
                    break;
                }
                item.cSkill_IconName = MonoSingleton<BM_cAppController>.Instance.StrbString("si", charStat[oBagList[i].charIndex].iIndexOfSkill.ToString("D3"));

                // Each pass resets the back sprite and the deck flag, then turns them on and stops
                // once a slot holds this bag entry. The result therefore depends only on whether
                // any slot matches.
                for (var j = 0; j < userinfo.alCharBagIndex.Length; j++)
                {
                    item.strBackSpriteName = "UI_CharBook_Slot_Back_Normal";
                    item.bSetDeck = false;

                    if (userinfo.alCharBagIndex[j].Equals(oBagList[i].lBagIndex))
                    {
                        item.strBackSpriteName = "UI_CharBook_Slot_Back_On";
                        item.bSetDeck = true;
                        break;
                    }
                }

                cItemGrid.AddItem(item, false);
                lCharItems.Add(item);
            }
        }

        // The slot icons are redrawn before the cells.
        ViewMount();

        cItemGrid.UpdateAllCellData();
    }

    /// <summary>
    /// Gacha button. With the sort popup closed and outside the tutorial, it plays sound 66, pushes
    /// this window onto stkBase and closes through GachaBtnAct.
    /// </summary>
    public void BM_CharGacha()
    {
        if (cSortPopup.bOpenPopup)
        {
            cScrollView.bEnableScroll = false;
            return;
        }

        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
        {
            return;
        }

        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0.0f, false);

        MonoSingleton<BM_cAppController>.Instance.stkBase.Push(this);

        StartCoroutine(GachaBtnAct());
    }

    /// <summary>
    /// Collection button. It also needs no pending network reply and a working connection. It sends
    /// the CHKBIT2 request, and its callback sends the collection request.
    /// </summary>
    public void BM_CharCollect()
    {
        if (cSortPopup.bOpenPopup)
        {
            cScrollView.bEnableScroll = false;
            return;
        }

        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
        {
            return;
        }

        if (MonoSingleton<BM_cNetwork>.Instance.bWaitResponse)
        {
            return;
        }

        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0.0f, false);

        if (MonoSingleton<BM_cAppController>.Instance.BM_CheckNetworkconnectMsgBox(true))
        {
            return;
        }

        MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHKBIT2_REQ, 0, 0,
            new NetworkCallback(() => MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHAR_GET_COLLECTION_REQ)));
    }

    /// <summary>
    /// Starts the close that ends by opening the collection.
    /// </summary>
    public void BM_OpenCollectWndRes()
    {
        StartCoroutine(CollectBtnAct());
    }

    /// <summary>
    /// Sets the collection flag before closeWindow, so the close ends by scheduling
    /// InvokeOpenCollection. In PVP, the PVP controller's UIDepth first drops by one.
    /// </summary>
    IEnumerator CollectBtnAct()
    {
        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
        {
            yield break;
        }

        bOpenCharCollect = true;

        if (MonoSingleton<BM_cAppController>.Instance.strSceneName.Equals("0_PVP"))
        {
            FindObjectOfType<BM_cUIPVPController>().UIDepth--;
        }

        yield return StartCoroutine(closeWindow());
    }

    /// <summary>
    /// Sets the shop flag before closeWindow, so the close ends by scheduling InvokeOpenShop. In
    /// PVP, UIDepth first drops by one.
    /// </summary>
    IEnumerator GachaBtnAct()
    {
        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
        {
            yield break;
        }

        bOpenGachaShop = true;

        if (MonoSingleton<BM_cAppController>.Instance.strSceneName.Equals("0_PVP"))
        {
            FindObjectOfType<BM_cUIPVPController>().UIDepth--;
        }

        yield return StartCoroutine(closeWindow());
    }
}

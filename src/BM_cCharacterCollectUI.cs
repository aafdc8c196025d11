/*
 * Shows the character collection list. On open it sets panel layering for the current scene, fills
 * the description label from the language table and builds one grid entry per configured
 * collection, reading the app controller's collection array and reward-claimed flags. Closing runs
 * the scene's base close and clears bOpenCharCollect on that scene's character UI. The window is
 * then parked, inactive, under the app controller. BM_CollectUpdataData marks one entry as claimed
 * and redraws only that cell.
 */
using System;
using System.Collections;
using UnityEngine;

public class BM_cCharacterCollectUI : BM_cUIBase
{
    public UIReuseGrid cItemGrid;

    public UILabel lbDescText;

    public BM_cCharacterCollectUI()
    {
    }

    private void Awake()
    {
        this.aclWndOpen = Resources.Load<AnimationClip>("AnimationClip/bottom_open");
        this.aclWndClose = Resources.Load<AnimationClip>("AnimationClip/bottom_closed");
    }

    public override IEnumerator BM_OpenWndAction()
    {
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_InGame":
                break;
            default:
                // Outside the in-game scene the window panel gets depth 1 and order 21, and the
                // scroll view gets 2 and 22, so the list draws above its own frame. The in-game
                // scene keeps the prefab's values.
                base.GetComponent<UIPanel>().depth = 1;
                base.GetComponent<UIPanel>().sortingOrder = 21;
                this.cItemGrid.m_ReuseScrollView.GetComponent<UIPanel>().depth = 2;
                this.cItemGrid.m_ReuseScrollView.GetComponent<UIPanel>().sortingOrder = 22;
                break;
        }
        this.lbDescText.text =
            MonoSingleton<BM_cAppController>.Instance.sLanguage[10][27].strOutString;
        this.CreateItem();
        yield return null;
    }

    public override IEnumerator closeWindow()
    {
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_PVP":
                // Each listed scene plays the base close animation before its character UI flag is
                // cleared. Unlisted scenes skip the base close and go straight to the teardown
                // below.
                yield return base.StartCoroutine(base.closeWindow());
                UnityEngine.Object.FindObjectOfType<BM_cUIPVPController>().cCharUI.bOpenCharCollect = false;
                break;
            case "0_InGame":
                yield return base.StartCoroutine(base.closeWindow());
                break;
            case "0_Lobby":
            case "0_World_Map":
                MonoSingleton<BM_cUIController>.Instance.eCurrentMode = BM_eWindowMode.eNOTOPENED;
                yield return base.StartCoroutine(base.closeWindow());
                MonoSingleton<BM_cUIController>.Instance.cCharacterUI.bOpenCharCollect = false;
                break;
        }
        // Reparenting, clearing the back-button flag and deactivating happen in every scene,
        // including unlisted ones.
        this.transform.parent = MonoSingleton<BM_cAppController>.Instance.transform;
        MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;
        this.gameObject.SetActive(false);
    }

    public void CreateItem()
    {
        // The factory returns null when no cell prefab is set, instead of calling Instantiate with
        // nothing.
        this.cItemGrid.InitData(delegate ()
        {
            if (this.cItemGrid.m_ScrollViewPrefab == null)
            {
                return null;
            }
            var goCell = Instantiate<GameObject>(this.cItemGrid.m_ScrollViewPrefab);
            return goCell;
        });
        this.cItemGrid.ClearItem(true);
        // Entries follow sCollections order and Index equals the array position, which lets
        // BM_CollectUpdataData address m_listData by that index. m_abCollectRewardCheck must be at
        // least as long as sCollections.
        for (var i = 0; i < MonoSingleton<BM_cAppController>.Instance.sCollections.Length; i++)
        {
            var cItemCollection = new BM_cItemCollection();
            cItemCollection.Index = i;
            cItemCollection.iLeftIdx = MonoSingleton<BM_cAppController>.Instance.sCollections[i].iLeftCharIdx;
            cItemCollection.iCenterIdx = MonoSingleton<BM_cAppController>.Instance.sCollections[i].iCenterCharIdx;
            cItemCollection.iRightIdx = MonoSingleton<BM_cAppController>.Instance.sCollections[i].iRightCharIdx;
            cItemCollection.iRewardIndex = MonoSingleton<BM_cAppController>.Instance.sCollections[i].iRewardItemIdx;
            cItemCollection.iRewardCount = MonoSingleton<BM_cAppController>.Instance.sCollections[i].iRewardCnt;
            cItemCollection.bGetReward = MonoSingleton<BM_cAppController>.Instance.m_abCollectRewardCheck[i];
            this.cItemGrid.AddItem(cItemCollection, false);
        }
        this.cItemGrid.UpdateAllCellData();
    }

    /// <summary>
    /// Only the data's bGetReward flag changes here; UpdateCellData then refreshes that one cell
    /// from the changed data.
    /// </summary>
    public void BM_CollectUpdataData(int iIndex)
    {
        (this.cItemGrid.m_listData[iIndex] as BM_cItemCollection).bGetReward = true;
        this.cItemGrid.UpdateCellData(iIndex);
    }
}

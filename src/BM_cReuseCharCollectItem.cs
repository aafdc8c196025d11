/*
 * Draws one row of the character collection list and handles taps on it. UpdateData binds a
 * BM_cItemCollection and fills the three character slots from the app controller's status, image
 * and owned arrays. It then picks one of three reward states: incomplete (cap shown, no effect),
 * claimed (cap and effect hidden) or ready (cap plus a three-frame effect loop driven by Invoke).
 * SendRecieveCollection reads the same owned flags through IsComplete, so UpdateData must have run
 * before a tap is handled.
 */
using System;
using UnityEngine;

public class BM_cReuseCharCollectItem : UIReuseScrollViewCell
{
    public BM_cItemCollection cItem;

    /// <summary>
    /// sprCap and sprCapEff are found by name beside sprRewardView in Awake, so both children must
    /// exist under its parent.
    /// </summary>
    private UISprite sprCap;

    private UISprite sprCapEff;

    /// <summary>
    /// Effect frame counter, cycling through 1, 2 and 3.
    /// </summary>
    private int iAnimCnt = 1;

    private BM_sCharacterStatus[] sStatus;

    public UILabel[] lbRank = new UILabel[3];

    public UISprite sprRewardView;

    public UITexture[] texCharImg = new UITexture[3];

    public UILabel lbRewardCnt;

    /// <summary>
    /// Owned flag per slot (left, center, right), rewritten on every UpdateData.
    /// </summary>
    private bool[] ar_bGetInmyBag = new bool[3];

    public override int Index
    {
        get
        {
            // A cell with no data bound reports index 0.
            if (this.cItem == null)
            {
                return 0;
            }
            return this.cItem.Index;
        }
    }

    public bool IsComplete
    {
        get
        {
            // True only when all three slots are owned. Before any UpdateData every flag is false,
            // so a fresh cell reads as incomplete.
            for (var i = 0; i < this.ar_bGetInmyBag.Length; i++)
            {
                if (!this.ar_bGetInmyBag[i])
                {
                    return false;
                }
            }
            return true;
        }
    }

    private void Awake()
    {
        this.sStatus = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus;
        this.sprCap = this.sprRewardView.transform.parent.FindChild("Reward_Slot_Cap").GetComponent<UISprite>();
        this.sprCapEff = this.sprRewardView.transform.parent.FindChild("RewardParticle").GetComponent<UISprite>();
    }

    private void OnDisable()
    {
        // InvoSpriteAnim reschedules itself, so the chain has to be cancelled when the cell is
        // hidden.
        this.CancelInvoke("InvoSpriteAnim");
    }

    public void SendRecieveCollection()
    {
        if (!this.IsComplete)
        {
            // An incomplete row reacts to a tap only when it is collection 0; other incomplete
            // rows ignore it.
            if (this.cItem.Index == 0)
            {
                BM_cCharacterInfoUI cCharacterInfoUI = null;
                string builtInScene = MonoSingleton<BM_cAppController>.Instance.strSceneName;
                if (builtInScene == "0_World_Map" || builtInScene == "0_Lobby")
                {
                    cCharacterInfoUI = MonoSingleton<BM_cUIController>.Instance.CharacterDetailUI;
                }
                switch (builtInScene)
                {
                    case "0_World_Map":
                    case "0_Lobby":
                        // A visible modal on the info window blocks reopening it.
                        if (cCharacterInfoUI.goModal != null && cCharacterInfoUI.goModal.activeSelf)
                        {
                            return;
                        }
                        MonoSingleton<BM_cUIController>.Instance.eCurrentMode = BM_eWindowMode.eCHARINFO;
                        cCharacterInfoUI.gameObject.SetActive(true);
                        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);
                        // StartCoroutine runs openWindow up to its first yield at once, so that
                        // part runs before the assignments below are made.
                        base.StartCoroutine(cCharacterInfoUI.openWindow());
                        break;
                    case "0_InGame":
                        break;
                }
                // In the in-game scene, and in any unlisted scene, no info window was fetched, so
                // nothing more happens.
                if (cCharacterInfoUI == null)
                {
                    return;
                }
                cCharacterInfoUI.bHaveCharacter = true;
                cCharacterInfoUI.bOpenAtCollection = true;
                cCharacterInfoUI.BM_SetCharInfoData(230, false, false);
                cCharacterInfoUI.iCharBagIndex = -1;
                cCharacterInfoUI.iReuseScrollItemIndex = -1;
            }
        }
        else if (this.cItem.bGetReward)
        {
            MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(182, 170, null, BM_eMsgboxType.eMSG_OK, null, null, null, false, 0, 0);
        }
        else if (!MonoSingleton<BM_cAppController>.Instance.BM_CheckNetworkconnectMsgBox(true))
        {
            // The request is sent only when the network check returns false. Its success callback
            // changes only the visuals; cItem.bGetReward is not touched here.
            MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eMESSAGE_REWARD_COLLECTION_REQ, this.cItem.Index, 0, delegate
            {
                this.BM_SetCollectingItemGetReward();
                MonoSingleton<BM_cAppController>.Instance.BM_CheckNetMsgTakeCnt();
            }, null, null, 0L, 0L, 0, 0L, null);
        }
    }

    /// <summary>
    /// Plays Button_Ani unless it is already playing; objects without an Animation are ignored.
    /// </summary>
    public void PlayUIAnim(GameObject go)
    {
        if (go.GetComponent<Animation>() == null)
        {
            return;
        }
        if (!go.GetComponent<Animation>().IsPlaying("Button_Ani"))
        {
            go.GetComponent<Animation>().Play("Button_Ani");
        }
    }

    /// <summary>
    /// Claimed look: cap and effect hidden and the effect loop stopped.
    /// </summary>
    private void BM_SetCollectingItemGetReward()
    {
        this.sprCap.enabled = false;
        if (this.IsInvoking("InvoSpriteAnim"))
        {
            this.CancelInvoke("InvoSpriteAnim");
        }
        this.sprCapEff.enabled = false;
    }

    public override void UpdateData(IReuseCellData CellData)
    {
        this.cItem = (CellData as BM_cItemCollection);
        if (this.cItem == null)
        {
            return;
        }
        // Slot 0 uses the left index, slot 1 the center and slot 2 the right. Each index is used
        // in the status, owned and image arrays.
        for (var i = 0; i < 3; i++)
        {
            switch (i)
            {
                case 0:
                    this.lbRank[i].text = this.sStatus[this.cItem.iLeftIdx].iRank.ToString();
                    // Five consecutive character indices share one image: index 7 gives 7/5 = 1,
                    // the same image as indices 5 to 9.
                    this.texCharImg[i].mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[this.cItem.iLeftIdx/5]
                        .texture;
                    this.ar_bGetInmyBag[i] = MonoSingleton<BM_cAppController>.Instance.m_abCollectCharInfo[this.cItem.iLeftIdx];
                    break;
                case 1:
                    this.lbRank[i].text = this.sStatus[this.cItem.iCenterIdx].iRank.ToString();
                    this.texCharImg[i].mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[this.cItem.iCenterIdx/5]
                        .texture;
                    this.ar_bGetInmyBag[i] = MonoSingleton<BM_cAppController>.Instance.m_abCollectCharInfo[this.cItem.iCenterIdx];
                    break;
                case 2:
                    this.lbRank[i].text = this.sStatus[this.cItem.iRightIdx].iRank.ToString();
                    this.texCharImg[i].mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[this.cItem.iRightIdx/5]
                        .texture;
                    this.ar_bGetInmyBag[i] = MonoSingleton<BM_cAppController>.Instance.m_abCollectCharInfo[this.cItem.iRightIdx];
                    break;
            }
            // Unowned characters are tinted grey; owned ones are drawn in white.
            if (!this.ar_bGetInmyBag[i])
            {
                this.texCharImg[i].color = Color.grey;
            }
            else
            {
                this.texCharImg[i].color = Color.white;
            }
        }
        this.lbRewardCnt.text = this.cItem.iRewardCount.ToString();
        // Incomplete: any running loop is stopped, because a reused cell may still be animating
        // from its previous data.
        if (!this.IsComplete)
        {
            this.sprCap.enabled = true;
            if (this.IsInvoking("InvoSpriteAnim"))
            {
                this.CancelInvoke("InvoSpriteAnim");
            }
            this.sprCapEff.enabled = false;
        }
        else if (this.cItem.bGetReward)
        {
            this.BM_SetCollectingItemGetReward();
        }
        else
        {
            // Complete but unclaimed: cancelling first stops repeated updates from starting a
            // second Invoke chain. The first frame appears after 0.1 s.
            this.sprCap.enabled = true;
            this.sprCapEff.enabled = true;
            this.CancelInvoke("InvoSpriteAnim");
            this.Invoke("InvoSpriteAnim", 0.1f);
        }
        // Reward type to icon, the same table as BM_cUIRoulet.SetRoulletItem. Types not listed
        // keep whatever sprite the cell showed before.
        switch (this.cItem.iRewardIndex)
        {
            case 1:
                this.sprRewardView.spriteName = "UI_Item_Gacha01";
                break;
            case 2:
                this.sprRewardView.spriteName = "UI_Item_Gacha02";
                break;
            case 3:
                this.sprRewardView.spriteName = "UI_Lobby_Top_Gold";
                break;
            case 9:
                this.sprRewardView.spriteName = "UI_Lobby_Top_Diamond";
                break;
            case 15:
                this.sprRewardView.spriteName = "UI_Lobby_Top_Heart";
                break;
            case 16:
                this.sprRewardView.spriteName = "UI_PVP_BlueHeart";
                break;
            case 18:
                this.sprRewardView.spriteName = "UI_Item_Boss01";
                break;
            case 20:
                this.sprRewardView.spriteName = "UI_Item_PVPTime";
                break;
            case 21:
                this.sprRewardView.spriteName = "UI_Item_Fork";
                break;
            case 22:
                this.sprRewardView.spriteName = "UI_Item_Whistle";
                break;
            case 23:
                this.sprRewardView.spriteName = "UI_PVP_BoosterPotion";
                break;
        }
    }

    /// <summary>
    /// Steps the effect through frames 1, 2, 3 and back to 1 every 0.1 s, until OnDisable, the
    /// claimed state or a later update cancels it.
    /// </summary>
    private void InvoSpriteAnim()
    {
        if (this.iAnimCnt > 3)
        {
            this.iAnimCnt = 1;
        }
        this.sprCapEff.spriteName = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]
        {
            "UI_Collection_Eff_0",
            this.iAnimCnt
        });
        this.iAnimCnt++;
        this.Invoke("InvoSpriteAnim", 0.1f);
    }
}

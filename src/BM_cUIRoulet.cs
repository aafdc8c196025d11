/*
 * Runs the ad-reward roulette popup: six prize slots filled from the app controller's ad data,
 * blinking lights, a fade tween and a spin coroutine. An ad starts through OpenAd, which checks
 * the scene's ad counter, then OpenAdAuto, which applies the guards, then waitAd. On mobile waitAd
 * plays an ad; elsewhere it sends the reward request directly. AddViewAction spins the wheel to a
 * result index, then shows a message box. bRotateWheel, bRequested and bEnableAd act as latches
 * that block closing and new requests while a spin or request is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BM_cUIRoulet : MonoBehaviour
{
    /// <summary>
    /// Keeps the SpriteAnim light loop running; cleared on disable.
    /// </summary>
    private bool bPlaySpriteAnim;

    /// <summary>
    /// True while BM_AdvRouletSpin turns the wheel; blocks AutoClose and OpenAdAuto.
    /// </summary>
    private bool bRotateWheel;

    /// <summary>
    /// Set while an ad request is pending. waitAd polls it; OnDisable and the AddViewAction message
    /// box clear it.
    /// </summary>
    public bool bRequested;

    /// <summary>
    /// If set while waitAd is polling, the attempt is dropped without sending a request.
    /// </summary>
    public bool bNotView;

    public bool bChk;

    /// <summary>
    /// Ad slot 1, 2 or 3, chosen by scene in OpenAd (or 2 for world-map auto view) and sent with
    /// the reward request.
    /// </summary>
    public int iAdNum;

    private Transform[] ar_trItem;

    public GameObject goBoardCenter;

    private TweenAlpha cTa;

    /// <summary>
    /// One-shot latch for OpenAdAuto, set back to true whenever an ad attempt finishes or is
    /// dropped.
    /// </summary>
    public bool bEnableAd = true;

    public BM_cUIRoulet()
    {
    }

    private void Awake()
    {
        // The fade tween must sit at child 1, then child 0. The six prize slots are children 0 to
        // 5 of goBoardCenter's child 0 and match asAdvDataInfo entries 0 to 5.
        this.cTa = base.transform.GetChild(1).GetChild(0).GetComponent<TweenAlpha>();
        this.ar_trItem = new Transform[6];
        this.bEnableAd = true;
        for (int i = 0; i < 6; i++)
        {
            this.ar_trItem[i] = this.goBoardCenter.transform.GetChild(0).GetChild(i);
            this.SetRoulletItem(i, MonoSingleton<BM_cAppController>.Instance.asAdvDataInfo[i].iAdvItemIndex, MonoSingleton<BM_cAppController>.Instance.asAdvDataInfo[i].iAdvItemCount);
        }
    }

    public void SetRoulletItem(int iIndex, int iType, int iCount)
    {
        // The sprite is cleared first so an unlisted type shows no icon instead of a stale one.
        // The label is built from "*" and the count.
        this.ar_trItem[iIndex].GetComponent<UISprite>().spriteName = string.Empty;
        this.ar_trItem[iIndex].GetChild(0).GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]
        {
            "*",
            iCount
        });
        switch (iType)
        {
            case 1:
                this.ar_trItem[iIndex].GetComponent<UISprite>().spriteName = "UI_Item_Gacha01";
                break;
            case 2:
                this.ar_trItem[iIndex].GetComponent<UISprite>().spriteName = "UI_Item_Gacha02";
                break;
            case 3:
                this.ar_trItem[iIndex].GetComponent<UISprite>().spriteName = "UI_Lobby_Top_Gold";
                break;
            case 9:
                this.ar_trItem[iIndex].GetComponent<UISprite>().spriteName = "UI_Lobby_Top_Diamond";
                break;
            case 15:
                this.ar_trItem[iIndex].GetComponent<UISprite>().spriteName = "UI_Lobby_Top_Heart";
                break;
            case 16:
                this.ar_trItem[iIndex].GetComponent<UISprite>().spriteName = "UI_PVP_BlueHeart";
                break;
            case 18:
                this.ar_trItem[iIndex].GetComponent<UISprite>().spriteName = "UI_Item_Boss01";
                break;
            case 20:
                this.ar_trItem[iIndex].GetComponent<UISprite>().spriteName = "UI_Item_PVPTime";
                break;
            case 21:
                this.ar_trItem[iIndex].GetComponent<UISprite>().spriteName = "UI_Item_Fork";
                break;
            case 22:
                this.ar_trItem[iIndex].GetComponent<UISprite>().spriteName = "UI_Item_Whistle";
                break;
            case 23:
                this.ar_trItem[iIndex].GetComponent<UISprite>().spriteName = "UI_PVP_BoosterPotion";
                break;
        }
    }

    private void OnEnable()
    {
        string builtInScene = MonoSingleton<BM_cAppController>.Instance.strSceneName;
        switch (builtInScene)
        {
            case "0_Lobby":
            case "0_World_Map":
                // The popup moves under the scene's Popup node; other scenes keep its parent.
                // Position, scale and wheel angle are then reset so each open starts from a level
                // wheel.
                this.transform.parent = MonoSingleton<BM_cUIController>.Instance.transform.FindChild("Popup");
                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);
                break;
            case "0_PVP":
                this.transform.parent = UnityEngine.Object.FindObjectOfType<BM_cUIPVPController>().transform.FindChild("Popup");
                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);
                break;
        }
        this.transform.localPosition = Vector3.zero;
        this.transform.localScale = Vector3.one;
        this.goBoardCenter.transform.localEulerAngles = Vector3.zero;
        this.cTa.from = 0f;
        this.cTa.to = 0.9f;
        builtInScene = MonoSingleton<BM_cAppController>.Instance.strSceneName;
        if (builtInScene == "0_World_Map")
        {
            // World-map auto view starts slot 2 once the fade-in duration has passed. It calls
            // OpenAdAuto directly, so the ad-count check in OpenAd is skipped.
            if (MonoSingleton<BM_cWorldMapController>.Instance.bAutoAdView)
            {
                this.iAdNum = 2;
                base.Invoke("OpenAdAuto", this.cTa.duration);
            }
        }
        this.cTa.PlayForward();
        this.bPlaySpriteAnim = true;
        base.StartCoroutine(this.SpriteAnim());
    }

    private void OnDisable()
    {
        this.bRequested = false;
        // Rewinding the tween makes the next OnEnable fade in from 0. Clearing bPlaySpriteAnim
        // ends the SpriteAnim loop on its next pass.
        this.cTa.ResetToBeginning();
        this.cTa.tweenFactor = 0f;
        this.bPlaySpriteAnim = false;
        if (this.bRotateWheel)
        {
            this.bRotateWheel = false;
        }
    }

    public void AutoClose()
    {
        // Closing is refused while the wheel spins or an ad request is pending.
        if (this.bRotateWheel)
        {
            return;
        }
        if (this.bRequested)
        {
            return;
        }
        // InvoClose deactivates the popup halfway through the reverse fade, not at its end.
        this.cTa.PlayReverse();
        base.Invoke("InvoClose", this.cTa.duration / 2f);
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);
        MonoSingleton<BM_cAppController>.Instance.SetSysPopup(false, string.Empty);
    }

    public void Close()
    {
        string builtInScene = MonoSingleton<BM_cAppController>.Instance.strSceneName;
        // During world-map auto view the user cannot close the popup; AddViewAction's message box
        // closes it through AutoClose.
        if (builtInScene == "0_World_Map" && MonoSingleton<BM_cWorldMapController>.Instance.bAutoAdView)
        {
            return;
        }
        this.AutoClose();
    }

    private void InvoClose()
    {
        this.transform.parent = MonoSingleton<BM_cAppController>.Instance.transform;
        MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;
        string strSceneName = MonoSingleton<BM_cAppController>.Instance.strSceneName;
        // Auto view is cleared so the next world-map open waits for the user again.
        if (strSceneName == "0_World_Map" && MonoSingleton<BM_cWorldMapController>.Instance.bAutoAdView)
        {
            MonoSingleton<BM_cWorldMapController>.Instance.bAutoAdView = false;
        }
        base.gameObject.SetActive(false);
    }

    private IEnumerator SpriteAnim()
    {
        var iCnt = 0;
        while (this.bPlaySpriteAnim)
        {
            for (var i = 0; i < this.goBoardCenter.transform.GetChild(1).childCount; i++)
            {
                // Neighbouring lights show opposite frames and swap every 0.1 s. With iCnt 0,
                // light 0 gets (0+0)%2+1 = 1 and light 1 gets 2; with iCnt 1 they flip.
                this.goBoardCenter.transform.GetChild(1).GetChild(i).GetComponent<UISprite>().spriteName =
                    MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]
                    {
                        "UI_Roulette_Light0",
                        (i + iCnt) % 2 + 1
                    });
            }

            iCnt++;
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator BM_AdvRouletSpin(int iResult, NetworkCallback callback = null)
    {
        this.bRotateWheel = true;
        var fCountTime = 0f;
        var fMaxSpeed = 24f;
        var fSpeed = 12f;
        var fRotTime = 1f;
        var fCheck1 = 0f;
        var fCheck2 = 0f;
        var iSlow = 0;
        var bSet = false;
        // The stop window for result n starts at 40 + 60·(n−1) degrees and is 40 degrees wide.
        // Results outside 1 to 6 leave fCheck1 at 0, which gives the window 0 to 40.
        switch (iResult)
        {
            case 1:
                fCheck1 = 40f;
                break;
            case 2:
                fCheck1 = 100f;
                break;
            case 3:
                fCheck1 = 160f;
                break;
            case 4:
                fCheck1 = 220f;
                break;
            case 5:
                fCheck1 = 280f;
                break;
            case 6:
                fCheck1 = 340f;
                break;
        }
        fCheck2 = fCheck1 + 40f;
        // Result 6 wraps: 340 + 40 = 380 becomes 20, so its window is z > 340 or z < 20. That is
        // why result 6 uses an OR test below.
        if (fCheck2 > 360f)
        {
            fCheck2 -= 360f;
        }
        while (fSpeed > 0.01f)
        {
            fCountTime += Time.smoothDeltaTime;
            // The wheel turns fSpeed degrees per frame in the negative z direction. The first
            // frame moves 12; after that phase 0 sets the speed to 24.
            this.goBoardCenter.transform.localEulerAngles -= Vector3.forward*fSpeed;
            // Phase 0 spins at full speed for about 1 second of smoothed frame time.
            if (iSlow == 0)
            {
                fSpeed = fMaxSpeed;
                if (fCountTime > fRotTime)
                {
                    iSlow = 1;
                }
            }
            else if (iSlow == 1)
            {
                // Phase 1 keeps full speed until the angle falls inside the result's window. A
                // 24-degree step cannot jump over a 40-degree window, so some frame always lands
                // in it.
                fSpeed = fMaxSpeed;
                if (iResult == 6)
                {
                    if (this.goBoardCenter.transform.localEulerAngles.z > fCheck1 ||
                        this.goBoardCenter.transform.localEulerAngles.z < fCheck2)
                    {
                        bSet = true;
                    }
                }
                else if (this.goBoardCenter.transform.localEulerAngles.z > fCheck1)
                {
                    if (this.goBoardCenter.transform.localEulerAngles.z < fCheck2)
                    {
                        bSet = true;
                    }
                }

                if (bSet)
                {
                    fCountTime = 0f;
                    fRotTime = 2f;
                    iSlow = 2;
                }
            }
            else
            {
                // Phase 2 eases from 24 to 0 over 2 seconds: at 1 s the speed is Lerp(24, 0, 0.5)
                // = 12. The loop ends when the time runs out or the speed drops to 0.01.
                if (fCountTime > fRotTime)
                {
                    break;
                }
                fSpeed = Mathf.Lerp(fMaxSpeed, 0f, fCountTime/fRotTime);
            }

            yield return null;
        }
        fSpeed = 0f;
        // The latches are released before the callback runs.
        this.bChk = false;
        this.bRotateWheel = false;
        if (callback != null)
        {
            callback();
        }
    }

    public void OpenAdAuto()
    {
        // Ignored while spinning, while a request is pending, or once bEnableAd has been used up.
        if (this.bRotateWheel)
        {
            return;
        }
        if (this.bRequested)
        {
            return;
        }
        if (!this.bEnableAd)
        {
            return;
        }
        this.bEnableAd = false;
        this.bRequested = true;
        base.StartCoroutine(this.waitAd());
    }

    public void OpenAd()
    {
        string builtInScene = MonoSingleton<BM_cAppController>.Instance.strSceneName;
        if (builtInScene == "0_World_Map" && MonoSingleton<BM_cWorldMapController>.Instance.bAutoAdView)
        {
            return;
        }
        // The lobby uses slot 1, the world map 2 and PVP 3, each checked against its own remaining
        // ad count. Other scenes keep the previous iAdNum and pass the check.
        bool bHasAdCount = true;
        builtInScene = MonoSingleton<BM_cAppController>.Instance.strSceneName;
        if (builtInScene != null)
        {
            if (builtInScene != "0_Lobby")
            {
                if (builtInScene != "0_World_Map")
                {
                    if (builtInScene == "0_PVP")
                    {
                        this.iAdNum = 3;
                        if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iAdvCount3 < 1)
                        {
                            bHasAdCount = false;
                        }
                    }
                }
                else
                {
                    this.iAdNum = 2;
                    if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iAdvCount2 < 1)
                    {
                        bHasAdCount = false;
                    }
                }
            }
            else
            {
                this.iAdNum = 1;
                if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iAdvCount1 < 1)
                {
                    bHasAdCount = false;
                }
            }
        }
        if (!bHasAdCount)
        {
            MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(182, 285, null, BM_eMsgboxType.eMSG_OK, null, null, null,
                false, 0, 0);
            return;
        }
        this.OpenAdAuto();
    }

    private IEnumerator waitAd()
    {
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);
        // Off mobile no ad is shown, and the reward request goes out at once.
        if (!Application.isMobilePlatform)
        {
            MonoSingleton<BM_cNetwork>.Instance.StartNetwork(
                BM_cNetwork._eNET_ProtocolType.eITEM_REWARD_ADV_ADDITEM_REQ, this.iAdNum, 0, null, null, null, 0L, 0L,
                0, 0L, null);
            yield break;
        }

        // On mobile the network layer is told to wait and a loading spinner starts before the ad
        // plays.
        MonoSingleton<BM_cNetwork>.Instance.bWaitResponse = true;
        base.StartCoroutine(MonoSingleton<BM_cNetwork>.Instance.RotateLoading(new Vector3(0f, 0f, 0f)));
        switch (this.iAdNum)
        {
            case 1:
            case 2:
            case 3:
                MonoSingleton<VungleAd>.Instance.eAdType = VungleAd._eAdType.eROULLET;
                MonoSingleton<BM_cAppController>.Instance.BM_PlayVungleAd();
                break;
        }

        // Polled every frame. bNotView abandons the attempt and re-enables ads without a request.
        // Otherwise, once bRequested turns false, the reward request is sent for iAdNum.
        while (this.bRequested)
        {
            if (this.bNotView)
            {
                MonoSingleton<BM_cNetwork>.Instance.bWaitResponse = false;
                this.bEnableAd = true;
                this.bNotView = false;
                this.bRequested = false;
                MonoSingleton<BM_cAppController>.Instance.SetSysPopup(false, string.Empty);
                yield break;
            }

            yield return null;
        }
        this.bEnableAd = true;
        this.bNotView = false;
        MonoSingleton<BM_cNetwork>.Instance.StartNetwork(
            BM_cNetwork._eNET_ProtocolType.eITEM_REWARD_ADV_ADDITEM_REQ, this.iAdNum, 0, null, null, null, 0L, 0L, 0,
            0L, null);
    }

    public IEnumerator AddViewAction(int iRewardIdx)
    {
        // The spin completes before the prize sound and the message box. Acknowledging the box
        // clears the latches and, in world-map auto view, closes the popup.
        yield return base.StartCoroutine(BM_AdvRouletSpin(iRewardIdx, null));
        this.bEnableAd = true;
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(96, 0f, false);
        MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(82, 248, null, BM_eMsgboxType.eMSG_OK,
            null, () =>
            {
                this.bRotateWheel = false;
                this.bRequested = false;
                string strSceneName = MonoSingleton<BM_cAppController>.Instance.strSceneName;
                if (strSceneName == "0_World_Map" && MonoSingleton<BM_cWorldMapController>.Instance.bAutoAdView)
                    this.AutoClose();
            }, null, false, 0, 0);
        MonoSingleton<BM_cAppController>.Instance.BM_CheckNetMsgTakeCnt();
    }

    /// <summary>
    /// Plays Button_Ani unless it is already playing; objects without an Animation are ignored.
    /// </summary>
    public void ButtonAni(GameObject go)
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
    /// Like ButtonAni, but also queues Cha_select_arrow to play after Button_Ani.
    /// </summary>
    public void UIButtonAniQueue(GameObject go)
    {
        if (go.GetComponent<Animation>() == null)
        {
            return;
        }
        if (!go.GetComponent<Animation>().IsPlaying("Button_Ani"))
        {
            go.GetComponent<Animation>().Play("Button_Ani");
            go.GetComponent<Animation>().PlayQueued("Cha_select_arrow");
        }
    }
}

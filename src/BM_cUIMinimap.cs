/*
 * Builds a world minimap of 16 theme slots, each holding stage anchor transforms under its child
 * at index 3. Awake lays those anchors out along a diagonal whose direction alternates from slot
 * to slot. On opening, SetMinimapStagePos flattens the anchors in theme order into trStageCoord,
 * so that a global stage index maps to an anchor. It also tallies stars for each theme. Portraits
 * for the user and for Facebook friends are then parented to anchors, stacked and given draw
 * depths, and themes past the player's progress are tinted. dictMinimapFace tracks every portrait
 * made, so closeWindow can destroy them all. GoToThema jumps to a theme's first stage, either
 * within the current world map or through a loading scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BM_cUIMinimap : BM_cUIBase
{
    private const int MAX_THEMAOBJ_CNT = 7;

    /// <summary>
    /// Number of stage anchors in each theme slot, filled in by SetMinimapStagePos.
    /// </summary>
    private int[] ar_iStageCountPerThema;

    private int[] ar_iGetStarPerThema;

    public int iTargetStageNum;

    private GameObject goUserFace;

    private UILabel[] ar_lbGetStars;

    /// <summary>
    /// Maps each portrait object to the index of its friend in lFBFriendList. The user's own
    /// portrait is stored here as well.
    /// </summary>
    public Dictionary<GameObject, int> dictMinimapFace;

    /// <summary>
    /// Global stage index to anchor transform, filled in by SetMinimapStagePos in theme order. All
    /// themes together must supply at most 320 anchors.
    /// </summary>
    public Transform[] trStageCoord = new Transform[320];

    /// <summary>
    /// Expected to hold 16 slot objects assigned in the editor, because Awake reads 16 entries from
    /// it.
    /// </summary>
    public GameObject[] goThemaItems = new GameObject[16];

    private void Awake()
    {
        this.aclWndOpen = Resources.Load<AnimationClip>("AnimationClip/MiniMap_open");
        this.aclWndClose = Resources.Load<AnimationClip>("AnimationClip/MiniMap_closed");
        this.ar_lbGetStars = new UILabel[16];
        this.ar_iStageCountPerThema = new int[16];
        this.ar_iGetStarPerThema = new int[16];
        this.dictMinimapFace = new Dictionary<GameObject, int>();
        // Caches each slot's star label. SetMinimapStagePos fills the labels and OnDisable empties
        // them.
        for (int i = 0; i < this.ar_lbGetStars.Length; i++)
        {
            this.ar_lbGetStars[i] = this.goThemaItems[i].transform.FindChild("MiniMap_Slot_Star_Back/MiniMap_Slot_Star/lbThemaStar").GetComponent<UILabel>();
        }
        int childCount;
        float fPosX = 0f;
        float fPosY = 0f;
        for (int j = 0; j < this.goThemaItems.Length; j++)
        {
            Transform child = this.goThemaItems[j].transform.GetChild(3);
            childCount = child.childCount;
            for (int k = 0; k < childCount; k++)
            {
                // Even array indices use one line and odd indices a mirrored one. The anchors are
                // spread evenly from end to end: even slots run x from 111 to -106 and y from
                // -17.5 to 19.5, and odd slots run x from -123.7 to 108.6 and y from -25.8 to
                // 18.2. For example, with 5 anchors, k=2 in an even slot gives x = 111 - 2*217/4 =
                // 2.5 and y = -17.5 + 2*37/4 = 1.
                if ((j + 1) % 2 == 1)
                {
                    fPosX = 111f - (float)k * 217f / (float)(childCount - 1);
                    fPosY = -17.5f + (float)k * 37f / (float)(childCount - 1);
                }
                else
                {
                    fPosX = -123.7f + (float)k * 232.3f / (float)(childCount - 1);
                    fPosY = -25.8f + (float)k * 44f / (float)(childCount - 1);
                }
                child.GetChild(k).transform.localPosition = new Vector3(fPosX, fPosY, 0f);
            }
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
        for (int i = 0; i < this.ar_lbGetStars.Length; i++)
        {
            // Labels are cleared on disable and rebuilt by SetMinimapStagePos the next time the
            // window opens.
            this.ar_lbGetStars[i].text = string.Empty;
        }
    }

    /// <summary>
    /// Walks the slots in order with a running stage index, so that stage n of the player's
    /// progress (ArrsStageProgress[n]) lines up with trStageCoord[n]. It writes each theme's star
    /// total as "got/max", where max is three stars per stage.
    /// </summary>
    private void SetMinimapStagePos()
    {
        int iStageIdx = 0;
        int iThemaStars = 0;
        for (int i = 0; i < this.goThemaItems.Length; i++)
        {
            Transform child = this.goThemaItems[i].transform.GetChild(3);
            this.ar_iStageCountPerThema[i] = child.childCount;
            for (int j = 0; j < this.ar_iStageCountPerThema[i]; j++)
            {
                this.trStageCoord[iStageIdx] = child.GetChild(j);
                iThemaStars += BM_cAppController.Instance.sUserInfo.ArrsStageProgress[iStageIdx].iGetStar;
                iStageIdx++;
            }
            // iThemaStars holds this theme's stars only; it is reset at the end of each pass.
            this.ar_iGetStarPerThema[i] = iThemaStars;
            this.ar_lbGetStars[i].text = BM_cAppController.Instance.StrbString(new object[]
            {
                iThemaStars,
                "/",
                this.ar_iStageCountPerThema[i] * 3
            });
            // The font shrinks once the maximum goes over 100. For example, 40 stages give "x/120"
            // at size 13, and 20 stages give "x/60" at size 18.
            if (this.ar_iStageCountPerThema[i] * 3 > 100)
            {
                this.ar_lbGetStars[i].fontSize = 13;
            }
            else
            {
                this.ar_lbGetStars[i].fontSize = 18;
            }
            iThemaStars = 0;
        }
    }

    public override IEnumerator closeWindow()
    {
        BM_cUIController.Instance.eCurrentMode = BM_eWindowMode.eNOTOPENED;
        // Starts from the scroll view's current position and adjusts it by the theme that holds
        // the user's portrait. goUserFace must therefore exist, as it does after BM_OpenWndAction.
        Vector3 targetPos = base.transform.FindChild("Popup_BG/MiniMap_Draggable/MinimapScroll").localPosition;
        // The theme number is the second "_"-separated token in the name of the anchor's
        // grandparent's parent, which is the slot object.
        int iSceneIndex = int.Parse(this.goUserFace.transform.parent.parent.parent.name.Split(new char[]
        {
            '_'
        })[1]);
        // Themes 0 to 3 leave y unchanged, theme 4 adds 235, and later themes add 313. The result
        // is then kept no lower than minus the scroll bounds' y extent.
        if (iSceneIndex <= 4)
        {
            if (iSceneIndex > 3)
            {
                targetPos.y += (float)((iSceneIndex - 3) * 235f);
            }
        }
        else
        {
            targetPos.y += 313f;
        }
        if (targetPos.y < -base.transform.FindChild("Popup_BG/MiniMap_Draggable/MinimapScroll").GetComponent<UIScrollView>().bounds.extents.y)
        {
            targetPos.y = -base.transform.FindChild("Popup_BG/MiniMap_Draggable/MinimapScroll").GetComponent<UIScrollView>().bounds.extents.y;
        }
        // Springs the scroll view toward the target while the base close animation runs.
        SpringPanel.Begin(base.transform.FindChild("Popup_BG/MiniMap_Draggable/MinimapScroll").gameObject, targetPos, 100f);
        yield return base.StartCoroutine(base.closeWindow());
        // Portraits are destroyed only after the close animation, so they stay visible while the
        // window closes.
        this.ClearMinimapUserPortrait();
        BM_cAppController.Instance.bPushBackButton = false;
        base.gameObject.SetActive(false);
        yield break;
    }

    public override IEnumerator BM_OpenWndAction()
    {
        yield return base.StartCoroutine(base.BM_OpenWndAction());
        // Anchors must be cached before any portrait is parented to trStageCoord.
        this.SetMinimapStagePos();
        int iMaxDraw = 0;
        int iSNum = 0;
        if (BM_cAppController.Instance.m_bFacebookLogin)
        {
            if (BM_cAppController.Instance.lFBFriendList != null)
            {
                // Passes every friend entry to SetPortraitTransform. The entry flagged bMyAccount
                // reuses goUserFace, and every other entry gets a new portrait, but only when its
                // iFBMaxStageNum is above 0.
                for (int i = 0; i < BM_cAppController.Instance.lFBFriendList.Count; i++)
                {
                    BM_sFriend sFriend = BM_cAppController.Instance.lFBFriendList[i];
                    if (sFriend.bMyAccount)
                    {
                        this.SetPortraitTransform(true, i);
                    }
                    else
                    {
                        this.SetPortraitTransform(false, i);
                    }
                }
                List<KeyValuePair<GameObject, int>> lFriendFace = this.dictMinimapFace.ToList<KeyValuePair<GameObject, int>>();
                // Each entry's value is the friend-list index recorded when its portrait was made.
                for (int i = 0; i < lFriendFace.Count; i++)
                {
                    BM_sFriend sFriend = BM_cAppController.Instance.lFBFriendList[lFriendFace[i].Value];
                    if (sFriend.bMyAccount)
                    {
                        continue;
                    }
                    KeyValuePair<GameObject, int> kvpFace = lFriendFace[i];
                    if (kvpFace.Key != null)
                    {
                        List<BM_sFriend> lFBFriendList = BM_cAppController.Instance.lFBFriendList;
                        kvpFace = lFriendFace[i];
                        BM_sFriend sFaceFriend = lFBFriendList[kvpFace.Value];
                        // Clamps the friend's furthest stage to 1..trStageCoord.Length and uses it
                        // as a 1-based anchor. For example, stage 25 goes under trStageCoord[24].
                        iSNum = sFaceFriend.iFBMaxStageNum;
                        if (iSNum > 320)
                        {
                            iSNum--;
                        }
                        if (iSNum < 1)
                        {
                            iSNum = 1;
                        }
                        if (iSNum > this.trStageCoord.Length)
                        {
                            iSNum = this.trStageCoord.Length;
                        }
                        kvpFace = lFriendFace[i];
                        kvpFace.Key.transform.parent = this.trStageCoord[iSNum - 1];
                        kvpFace = lFriendFace[i];
                        // Portraits are made at scale zero, so they stay hidden until they are
                        // placed here.
                        kvpFace.Key.transform.localScale = Vector3.one;
                    }
                }
            }
        }
        else
        {
            this.SetPortraitTransform(true, 0);
        }
        // Walks every anchor's children from last to first and gives each widget a base depth of
        // 19, plus a running counter that grows by one per widget. Widgets visited later therefore
        // draw on top. For example, the first portrait without a medal gets 19 and 20, and the
        // next one gets 21 and 22.
        for (int i = 0; i < this.trStageCoord.Length; i++)
        {
            for (int j = this.trStageCoord[i].childCount - 1; j >= 0; j--)
            {
                this.trStageCoord[i].GetChild(j).FindChild("Portrait/UserFace").GetComponent<UIWidget>().depth = 19;
                this.trStageCoord[i].GetChild(j).FindChild("Portrait").GetComponent<UIWidget>().depth = 19;
                if (this.trStageCoord[i].GetChild(j).FindChild("Medal(Clone)") != null)
                {
                    this.trStageCoord[i].GetChild(j).FindChild("Medal(Clone)").GetComponent<UIWidget>().depth = 19;
                    this.trStageCoord[i].GetChild(j).FindChild("Medal(Clone)/lbRank").GetComponent<UIWidget>().depth = 19;
                }
                UIWidget wgUserFace = this.trStageCoord[i].GetChild(j).FindChild("Portrait/UserFace").GetComponent<UIWidget>();
                int depth = wgUserFace.depth;
                int iDrawOrder = iMaxDraw;
                iMaxDraw = iDrawOrder + 1;
                wgUserFace.depth = depth + iDrawOrder;
                UIWidget wgPortrait = this.trStageCoord[i].GetChild(j).FindChild("Portrait").GetComponent<UIWidget>();
                int depth2 = wgPortrait.depth;
                iDrawOrder = iMaxDraw;
                iMaxDraw = iDrawOrder + 1;
                wgPortrait.depth = depth2 + iDrawOrder;
                if (this.trStageCoord[i].GetChild(j).FindChild("Medal(Clone)") != null)
                {
                    UIWidget wgMedal = this.trStageCoord[i].GetChild(j).FindChild("Medal(Clone)").GetComponent<UIWidget>();
                    int depth3 = wgMedal.depth;
                    iDrawOrder = iMaxDraw;
                    iMaxDraw = iDrawOrder + 1;
                    wgMedal.depth = depth3 + iDrawOrder;
                    UIWidget wgRankLabel = this.trStageCoord[i].GetChild(j).FindChild("Medal(Clone)/lbRank").GetComponent<UIWidget>();
                    int depth4 = wgRankLabel.depth;
                    iDrawOrder = iMaxDraw;
                    iMaxDraw = iDrawOrder + 1;
                    wgRankLabel.depth = depth4 + iDrawOrder;
                }
                if (this.trStageCoord[i].GetChild(j).gameObject == this.goUserFace)
                {
                    // Each portrait uses at most four widgets, so adding friend count × 4 lifts
                    // the user's widgets above every friend's.
                    this.trStageCoord[i].GetChild(j).FindChild("Portrait/UserFace").GetComponent<UIWidget>().depth += BM_cAppController.Instance.lFBFriendList.Count * 4;
                    this.trStageCoord[i].GetChild(j).FindChild("Portrait").GetComponent<UIWidget>().depth += BM_cAppController.Instance.lFBFriendList.Count * 4;
                    if (this.trStageCoord[i].GetChild(j).FindChild("Medal(Clone)") != null)
                    {
                        this.trStageCoord[i].GetChild(j).FindChild("Medal(Clone)").GetComponent<UIWidget>().depth += BM_cAppController.Instance.lFBFriendList.Count * 4;
                        this.trStageCoord[i].GetChild(j).FindChild("Medal(Clone)/lbRank").GetComponent<UIWidget>().depth += BM_cAppController.Instance.lFBFriendList.Count * 4;
                    }
                }
                // Fans out portraits that share an anchor: child j sits 40 + 15j up and 8j to the
                // right. For example, j=2 lands at (16, 70).
                this.trStageCoord[i].GetChild(j).transform.localPosition = Vector3.up * (40f + (float)j * 15f) + Vector3.right * ((float)j * 8f);
            }
        }
        // Theme holding the next stage to play. Slots after it are tinted.
        int iMyProgressScene = BM_cAppController.Instance.BM_GetThemeNumFStage(BM_cAppController.Instance.iProgressStageNum + 1);
        for (int i = 0; i < this.goThemaItems.Length; i++)
        {
            // Every slot is reset to white first, because the same slots are reused each time the
            // window opens.
            this.goThemaItems[i].transform.FindChild("MiniMap_Slot_Back").GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
            this.goThemaItems[i].transform.FindChild("MiniMap_Road").GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
            if (i > iMyProgressScene)
            {
                this.goThemaItems[i].transform.FindChild("MiniMap_Slot_Back").GetComponent<UISprite>().color = new Color(0.98f, 0.76f, 0.62f);
                this.goThemaItems[i].transform.FindChild("MiniMap_Road").GetComponent<UISprite>().color = new Color(0.98f, 0.76f, 0.62f);
            }
        }
        yield break;
    }

    public void ClearMinimapUserPortrait()
    {
        // Destroys every portrait in the map, the user's own included. A destroyed goUserFace
        // compares equal to null in Unity, so SetPortraitTransform builds a new one on the next
        // open. DestroyImmediate removes the portraits from their anchors right away.
        for (int i = this.dictMinimapFace.ToList<KeyValuePair<GameObject, int>>().Count - 1; i >= 0; i--)
        {
            UnityEngine.Object.DestroyImmediate(this.dictMinimapFace.ToList<KeyValuePair<GameObject, int>>()[i].Key);
        }
        this.dictMinimapFace.Clear();
    }

    public void SetPortraitTransform(bool bMyAccount, int iIndex)
    {
        if (bMyAccount)
        {
            if (this.goUserFace == null)
            {
                this.CreateUserPortrait();
            }
            this.goUserFace.SetActive(true);
            if (!this.dictMinimapFace.ContainsKey(this.goUserFace))
            {
                this.dictMinimapFace.Add(this.goUserFace, iIndex);
            }
            // The user goes on the last anchor once the final stage (index 319) has stars, or once
            // the next stage's index reaches past the anchors.
            if (BM_cAppController.Instance.sUserInfo.ArrsStageProgress[319].iGetStar > 0 || this.trStageCoord.Length <= BM_cAppController.Instance.iProgressStageNum + 1)
            {
                this.goUserFace.transform.parent = this.trStageCoord[this.trStageCoord.Length - 1];
            }
            else
            {
                // iProgressStageNum is the last cleared stage's index, so index + 1 is the anchor
                // of the next stage to play.
                this.goUserFace.transform.parent = this.trStageCoord[BM_cAppController.Instance.iProgressStageNum + 1];
            }
            this.goUserFace.transform.localScale = Vector3.one;
            this.goUserFace.transform.localPosition = Vector3.up * 40f;
            int iThemaNum = int.Parse(this.goUserFace.transform.parent.parent.parent.name.Split(new char[]
            {
                '_'
            })[1]);
            // Themes 0 to 2 leave the scroll alone, theme 3 subtracts 0, theme 4 subtracts 235,
            // and later themes subtract 313. The result is kept no lower than minus the bounds' y
            // extent.
            if (iThemaNum > 2)
            {
                Vector3 localPosition = base.transform.FindChild("Popup_BG/MiniMap_Draggable/MinimapScroll").localPosition;
                if (iThemaNum <= 4)
                {
                    localPosition.y -= (float)((iThemaNum - 3) * 235);
                }
                else
                {
                    localPosition.y -= 313f;
                }
                if (localPosition.y < -base.transform.FindChild("Popup_BG/MiniMap_Draggable/MinimapScroll").GetComponent<UIScrollView>().bounds.extents.y)
                {
                    localPosition.y = -base.transform.FindChild("Popup_BG/MiniMap_Draggable/MinimapScroll").GetComponent<UIScrollView>().bounds.extents.y;
                }
                SpringPanel.Begin(base.transform.FindChild("Popup_BG/MiniMap_Draggable/MinimapScroll").gameObject, localPosition, 100f);
            }
        }
        else if (BM_cAppController.Instance.lFBFriendList[iIndex].iFBMaxStageNum > 0)
        {
            // Copies the portrait prefab and removes its own UIPanel, so the copy is drawn under
            // the minimap's panels. Sprite index 0 marks friends and index 1 marks the user.
            GameObject goFriendFace = UnityEngine.Object.Instantiate<GameObject>(BM_cWorldMapController.Instance.goUserPortraitPrefab);
            UnityEngine.Object.Destroy(goFriendFace.GetComponent<UIPanel>());
            goFriendFace.transform.parent = base.transform;
            goFriendFace.transform.localScale = Vector3.zero;
            goFriendFace.layer = 5;
            UISprite sprPortrait = goFriendFace.transform.GetChild(0).GetComponent<UISprite>();
            UITexture texUserFace = sprPortrait.transform.GetChild(0).GetComponent<UITexture>();
            sprPortrait.depth = 20;
            sprPortrait.spriteName = BM_cWorldMapController.Instance.ar_strPortraitSprName[0];
            texUserFace.mainTexture = BM_cAppController.Instance.lFBFriendList[iIndex].texFbUserImg;
            texUserFace.depth = 19;
            sprPortrait.width = 80;
            sprPortrait.height = 90;
            texUserFace.width = 68;
            texUserFace.height = 66;
            if (!this.dictMinimapFace.ContainsKey(goFriendFace))
            {
                this.dictMinimapFace.Add(goFriendFace, iIndex);
            }
        }
    }

    public void GoToThema(GameObject goTouch)
    {
        base.StartCoroutine(this.MinimapThemaMove(goTouch));
    }

    private IEnumerator MinimapThemaMove(GameObject goTouch)
    {
        char[] trmTouchChar = "Slot_".ToCharArray();
        // Trim takes the characters of "Slot_" off both ends of the name, so "Slot_12" gives 12.
        // Any other leftover text makes int.Parse throw.
        int trmTouchObj = int.Parse(goTouch.name.Trim(trmTouchChar));
        // Only themes up to the one holding the next stage to play can be entered.
        if (trmTouchObj <= BM_cAppController.Instance.BM_GetThemeNumFStage(BM_cAppController.Instance.iProgressStageNum + 1))
        {
            bool bSceneChange = true;
            int iTempScene = BM_cAppController.Instance.BM_GetSceneNumFThemeNum(trmTouchObj);
            if (iTempScene == BM_cAppController.Instance.iWldSceneNum)
            {
                // A scene load is skipped only when the target is in the current scene and both
                // the old and new theme indices are on the same side of 8. For example, going from
                // theme 3 to 5 in one scene stays in place, while going from 3 to 9 loads.
                if ((trmTouchObj >= 8 || BM_cSceneController.Instance.iThemaIdx < 8) && (trmTouchObj < 8 || BM_cSceneController.Instance.iThemaIdx >= 8))
                {
                    bSceneChange = false;
                }
            }
            BM_cAppController.Instance.iWldSceneNum = iTempScene;
            // Maps the theme to its first stage number, with 16 mapping to 321. Any other value
            // keeps the previous iTargetStageNum.
            switch (trmTouchObj)
            {
            case 0:
                this.iTargetStageNum = 1;
                break;
            case 1:
                this.iTargetStageNum = 6;
                break;
            case 2:
                this.iTargetStageNum = 16;
                break;
            case 3:
                this.iTargetStageNum = 31;
                break;
            case 4:
                this.iTargetStageNum = 51;
                break;
            case 5:
                this.iTargetStageNum = 71;
                break;
            case 6:
                this.iTargetStageNum = 91;
                break;
            case 7:
                this.iTargetStageNum = 111;
                break;
            case 8:
                this.iTargetStageNum = 161;
                break;
            case 9:
                this.iTargetStageNum = 166;
                break;
            case 10:
                this.iTargetStageNum = 176;
                break;
            case 11:
                this.iTargetStageNum = 191;
                break;
            case 12:
                this.iTargetStageNum = 211;
                break;
            case 13:
                this.iTargetStageNum = 231;
                break;
            case 14:
                this.iTargetStageNum = 251;
                break;
            case 15:
                this.iTargetStageNum = 271;
                break;
            case 16:
                this.iTargetStageNum = 321;
                break;
            }
            // These are stored before either path runs, so the world map can read the target stage
            // and theme.
            BM_cSceneController.Instance.iRememberMinimapStage = this.iTargetStageNum;
            BM_cSceneController.Instance.iThemaIdx = trmTouchObj;
            if (!bSceneChange)
            {
                // When bMainThema is false, SwitchThema runs first and calls InnerThemaMinimapMove
                // when it is done.
                if (!BM_cWorldMapController.Instance.bMainThema)
                {
                    BM_cWorldMapController.Instance.SwitchThema(new EventDelegate(new EventDelegate.Callback(this.InnerThemaMinimapMove)));
                }
                else
                {
                    this.InnerThemaMinimapMove();
                }
                yield return new WaitForEndOfFrame();
            }
            else
            {
                BM_cSceneController.Instance.eWorldmapType = BM_cSceneController.eWorldMapSetType.eMINIMAPMOVE;
                BM_cSceneController.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eWORLDMAP, true);
            }
        }
        yield break;
    }

    public void InnerThemaMinimapMove()
    {
        // The close coroutine is started but not awaited, so the camera move begins while the
        // window is still closing.
        base.StartCoroutine(this.closeWindow());
        BM_cWorldMapController.Instance.MinimapCamWork();
    }

    /// <summary>
    /// Builds the user's portrait at scale zero and inactive. SetPortraitTransform later activates
    /// it, parents it to an anchor and sets its scale to one.
    /// </summary>
    private void CreateUserPortrait()
    {
        if (this.goUserFace == null)
        {
            this.goUserFace = UnityEngine.Object.Instantiate<GameObject>(BM_cWorldMapController.Instance.goUserPortraitPrefab);
            UnityEngine.Object.Destroy(this.goUserFace.GetComponent<UIPanel>());
            this.goUserFace.transform.parent = base.transform;
            this.goUserFace.transform.localScale = Vector3.zero;
            this.goUserFace.layer = 5;
        }
        UISprite sprPortrait = this.goUserFace.transform.GetChild(0).GetComponent<UISprite>();
        UITexture texUserFace = sprPortrait.transform.GetChild(0).GetComponent<UITexture>();
        sprPortrait.width = 80;
        sprPortrait.height = 90;
        sprPortrait.spriteName = BM_cWorldMapController.Instance.ar_strPortraitSprName[1];
        texUserFace.width = 68;
        texUserFace.height = 66;
        // Fills the face texture with the user's avatar and passes Temptex by ref.
        BM_cAppController.Instance.BM_SetMyAvatarImg(0, texUserFace, ref BM_cAppController.Instance.Temptex);
        sprPortrait.depth = 20;
        texUserFace.depth = 19;
        this.goUserFace.SetActive(false);
    }
}

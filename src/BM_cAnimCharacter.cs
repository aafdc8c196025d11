/*
 * Shows one game character or boss as an NGUI UITexture, plays its Animation clips by state, and
 * builds its in-game gauge, ground shadow and speech balloon. Setting eCharType runs InitGaugeBar,
 * which creates or reuses the gauge and then calls SetCharType to choose the picture and place the
 * gauge. Setting eCharAnimState hides the in-game gauge and then calls one Play method. Pictures
 * come from BM_cAppController sprite tables, indexed by iCharIndex directly on the world map and
 * for bosses, and by iCharIndex / 5 for in-game, shelf and UI pictures. Skill frames are swapped
 * by coroutines that run only while the state stays eSKILL.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

[Serializable]
public partial class BM_cAnimCharacter : MonoBehaviour
{
    /// <summary>
    /// Filled from the same GameObject by GetComponent in Awake, and again in OnEnable, SetCharType
    /// and PlayChangeShow whenever it is still null.
    /// </summary>
    public UITexture CharTexture;

    /// <summary>
    /// Compared in InitWldCharState with the progress stage plus one to choose between the player
    /// picture and the boss picture on the world map.
    /// </summary>
    public int iClearedStageNum;
    /// <summary>
    /// Used as given for sCharacterStatus rows, sprCharBoss and world-map sprCharImage, and divided
    /// by 5 for in-game pictures, so 237 selects sprCharImage[47] in game.
    /// </summary>
    public int iCharIndex;
    /// <summary>
    /// Deck slot passed to SetSkillAnimSprite, so slot 2 reads skill sprites 4 and 5.
    /// </summary>
    public int iIngameCharArrIdx;

    #region [Character Animation]
    /// <summary>
    /// Clip names handed to animCharacter.Play and Stop, so each must match a clip on the Animation
    /// component.
    /// </summary>
    public String strIdleAnimName = "idle_01";
    public String strWalkAnimName = "walk_01";
    public String strAppearAnimName = "appear_01";
    public String strHitAnimName = "hit_01";
    public String strDieAnimName = "die_01";

    /// <summary>
    /// Holds the last value passed to StopIdleAnimation.
    /// </summary>
    public bool bIdleStop;
    #endregion

    #region [Skill]
    /// <summary>
    /// Frame shown by the skill coroutines and SwitchImageSkill; a null slot at this index shows
    /// frame 0, and the index must stay below the array length, which is 2 for spranimSkill.
    /// </summary>
    public int iSkill_ImgIndex;
    protected bool bFinishSkill;
    #endregion

    /// <summary>
    /// While true, CreateSkillDialog returns at once, so only one balloon opens at a time;
    /// InvokeDestroyDlg clears it when the balloon's lifetime ends.
    /// </summary>
    public bool bTalkStart;
    /// <summary>
    /// Shadow made by CreateShadow as a sibling under the same parent; PlayDieAnimation hides it.
    /// </summary>
    public GameObject goShadow;

    /// <summary>
    /// Serialized backing field; assigning it directly skips the property's gauge hiding and
    /// animation dispatch.
    /// </summary>
    [SerializeField]
    protected BM_eCharAnimState _eCharAnim;
    /// <summary>
    /// Assigning this directly skips InitGaugeBar and SetCharType, which run only through the
    /// eCharType setter.
    /// </summary>
    [SerializeField]
    protected BM_eCharacterType _eCharType;

    /// <summary>
    /// For a boss, a UISlider; for a player character, a filled "Foreground" sprite. It stays null
    /// for the world-map, shelf and UI types.
    /// </summary>
    public GameObject goGaugeBar; //buffGauge

    /// <summary>
    /// Two frames per player character, filled by SetSkillAnimSprite. Start replaces the boss array
    /// with whatever Resources.LoadAll finds, so its length is not fixed.
    /// </summary>
    public Texture2D[] spranimSkill;
    public Texture2D[] spranimBossSkill;
    /// <summary>
    /// Cached in Awake; every Play and Stop method below needs it.
    /// </summary>
    private Animation animCharacter;

    /// <summary>
    /// The setter runs InitGaugeBar on every assignment, even when the value does not change, so
    /// the gauge and picture are set up again each time.
    /// </summary>
    public BM_eCharacterType eCharType
    {
        get { return _eCharType; }

        set
        {
            _eCharType = value;
            InitGaugeBar();
        }
    }

    public BM_eCharAnimState eCharAnimState
    {
        get { return _eCharAnim; }
        set
        {
            // Any state change in the in-game scene hides a visible gauge. In this class only
            // PlayIdleAnimation shows it again, and only for a boss entering eIDLE.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("0_InGame") && goGaugeBar != null && goGaugeBar.activeInHierarchy)
            {
                goGaugeBar.SetActive(false);
            }

            // The value is stored before the dispatch so the Play methods read the new state, and
            // the skill coroutines that loop while the state is eSKILL stop on their next frame
            // once it changes.
            _eCharAnim = value;
            if (bFinishSkill)
            {
                bFinishSkill = true;
            }

            // With no default branch, any other state value is only stored. eAFTERDIE reuses
            // PlayIdleAnimation, which moves the parent off screen for that state.
            switch (_eCharAnim)
            {
                case BM_eCharAnimState.eIDLE:
                    PlayIdleAnimation();
                    break;
                case BM_eCharAnimState.eWALK:
                    PlayWalkAnimation();
                    break;
                case BM_eCharAnimState.eSKILL:
                    PlaySkillAnimation();
                    break;
                case BM_eCharAnimState.eTOUCH:
                    PlayTouchAnimation();
                    break;
                case BM_eCharAnimState.eHIT:
                    PlayHitAnimation();
                    break;
                case BM_eCharAnimState.eDIE:
                    PlayDieAnimation();
                    break;
                case BM_eCharAnimState.eAPPEAR:
                    PlayAppearAnimation();
                    break;
                case BM_eCharAnimState.eAFTERDIE:
                    PlayIdleAnimation();
                    break;
            }
        }
    }

    #region [Initailization]
    /// <summary>
    /// Runs before Start, so the two-slot skill arrays and the cached Animation are ready before
    /// Start and the skill setup use them.
    /// </summary>
    public virtual void Awake()
    {
        CharTexture = GetComponent<UITexture>();

        spranimSkill = new Texture2D[2];
        spranimBossSkill = new Texture2D[2];


        animCharacter = GetComponent<Animation>();

        // The collider is fetched again after the optional add, so boxCollider refers to the one
        // that now exists.
        BoxCollider boxCollider = null;
        if (GetComponent<BoxCollider>() == null)
        {
            boxCollider = gameObject.AddComponent<BoxCollider>();
        }
        boxCollider = GetComponent<BoxCollider>();
        // A 256 by 256 box centred 128 up has its lower edge at the object's origin, which matches
        // the bottom pivot that Start sets on the texture. NGUI sends OnClick to objects with this
        // collider.
        boxCollider.size = new Vector3(256.0f, 256.0f, 1.0f);
        boxCollider.center = Vector3.up * 128.0f;
    }

    public virtual void Start()
    {
        // This lookup runs for every type, so iCharIndex / 5 must be a valid sprCharImage index
        // even for bosses.
        Sprite tempSprite = MonoSingleton<BM_cAppController>.Instance.sprCharImage[iCharIndex / 5];

        if (eCharType == BM_eCharacterType.eMYCHARACTERINGAME)
        {
            CharTexture.mainTexture = tempSprite.texture;
        }
        else if (eCharType == BM_eCharacterType.eBOSSINGAME)
        {
            CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharBoss[iCharIndex].texture;
        }

        // A bottom pivot with MakePixelPerfect sizes the widget to the texture's own pixels,
        // standing on its origin.
        CharTexture.pivot = UIWidget.Pivot.Bottom;
        CharTexture.MakePixelPerfect();

        // CreateShadow reads the alpha of the texture just assigned, so the shadow must be built
        // after the picture is set.
        goShadow = CreateShadow();

        if (!(this is BM_cAnimCharacter_C000_1))
        {
            if (eCharType == BM_eCharacterType.eBOSSINGAME)
            {
                // The folder name uses iCharIndex padded to three digits, so 7 gives "007".
                // LoadAll replaces the two-slot array with every texture found there.
                spranimBossSkill = Resources.LoadAll<Texture2D>(MonoSingleton<BM_cAppController>.Instance.StrbString("texture/Character/AnimSprite/Boss/C", iCharIndex.ToString("D3"), "/Skill"));
            }

            // Frames narrower than 10 pixels become null, so StartBossSkillAnim shows frame 0 in
            // their place.
            for (int i = 0; i < spranimBossSkill.Length; i++)
            {
                if (spranimBossSkill[i] != null && spranimBossSkill[i].width < 10)
                {
                    spranimBossSkill[i] = null;
                }
            }
        }



        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_InGame":

                if (eCharType == BM_eCharacterType.eMYCHARACTERINGAME || eCharType == BM_eCharacterType.eSETUI)
                {
                    // Characters where bOriginMyType is true use StartBossSkillAnim in
                    // PlaySkillAnimation, so they load no per-slot skill frames.
                    if (!bOriginMyType)
                    {
                        SetSkillAnimSprite(iIngameCharArrIdx);
                    }

                    // Mission kind 0 replaces the picture just chosen with a fixed texture, then
                    // resizes it to that texture's pixels.
                    if (MonoSingleton<BM_cGameController>.Instance.m_iMissionKind == 0)
                    {
                        CharTexture.mainTexture = Resources.Load<Texture2D>("texture/new/c000_sad_1");
                        CharTexture.MakePixelPerfect();
                    }
                }
                break;
        }

        if (eCharType == BM_eCharacterType.eSETLOBBYSHELF)
        {
            // The whole parent tree, not only this object, is moved to layer 9.
            BM_cAppController.SetLayerRecursive(transform.parent.gameObject, 9);
        }
    }
    #endregion


    public void InitWldCharState()
    {
        // Any index below 1 always uses the player picture and skips the stage checks.
        if (iCharIndex < 1)
        {
            eCharType = BM_eCharacterType.eMYCHARACTERWORLDMAP;
            return;
        }

        // The type changes only when no new stage was just cleared, or the progress stage is past
        // 150. Otherwise the current type is kept.
        if (!MonoSingleton<BM_cAppController>.Instance.bClearNewStage ||
                MonoSingleton<BM_cAppController>.Instance.iProgressStageNum > 150)
        {
            // With progress 20: iClearedStageNum 20 gives 21 > 20 and the player picture, while 21
            // or 25 gives the boss picture.
            if ((MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 1) > iClearedStageNum)
            {
                eCharType = BM_eCharacterType.eMYCHARACTERWORLDMAP;
            }
            else
            {
                eCharType = BM_eCharacterType.eBOSSWORLDMAP;
            }
        }
    }

    public virtual void OnEnable()
    {
        if (CharTexture == null)
        {
            CharTexture = GetComponent<UITexture>();
        }

        // Only the world-map, shelf and UI types restart idle each time they are enabled. In-game
        // types keep their state.
        if (eCharType == BM_eCharacterType.eMYCHARACTERWORLDMAP ||
                eCharType == BM_eCharacterType.eBOSSWORLDMAP ||
                eCharType == BM_eCharacterType.eSETLOBBYSHELF ||
                eCharType == BM_eCharacterType.eSETUI)
        {
            eCharAnimState = BM_eCharAnimState.eIDLE;
        }
    }

    /// <summary>
    /// Called through NGUI when the Awake collider is clicked. Clicks are ignored during the
    /// tutorial.
    /// </summary>
    void OnClick()
    {
        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
        {
            return;
        }

        if (eCharType == BM_eCharacterType.eBOSSWORLDMAP || eCharType == BM_eCharacterType.eMYCHARACTERWORLDMAP)
        {
            switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
            {
                case "0_World_Map":
                    // On the world map, a click that bStopDrag reports as part of a drag opens no
                    // balloon.
                    if (MonoSingleton<BM_cWorldMapController>.Instance.bStopDrag())
                        return;
                    break;
            }

            // World-map balloons last 3 seconds.
            CreateSkillDialog(3f);
        }
        else if (eCharType == BM_eCharacterType.eSETUI)
        {
            switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
            {
                case "0_InGame":
                    {
                    }
                    break;
            }
        }
    }

    public Vector2 v2GaugebarPosition
    {
        get
        {
			// Returns zero when there is no gauge or when the scene is not the in-game scene.
			if (goGaugeBar == null) {
				return Vector2.zero;
			}

			switch (MonoSingleton<BM_cAppController>.Instance.strSceneName) {
			case "0_InGame":
				// Maps the camera's local position through the gauge transform into world space.
				// The Vector3 result becomes a Vector2, which drops z.
				return goGaugeBar.transform.TransformPoint (MonoSingleton<BM_cGameController>.Instance.trCharCam.localPosition);
			}
			return Vector2.zero;
        }
    }

    public bool bOriginMyType
    {
        get
        {
            // True only when iCharIndex / 5 is 46, that is, for iCharIndex 230 to 234.
            return (iCharIndex / 5).Equals(46);
        }
    }

    public virtual void CreateSkillDialog(float fDestTime, bool bBossCrazyTalk = false)
    {
        // bTalkStart is set here and cleared only by InvokeDestroyDlg.
        if (bTalkStart)
        {
            return;
        }
        bTalkStart = true;

        GameObject goDlgBox = Instantiate(Resources.Load<GameObject>("Prefab/CharDlgBox")) as GameObject;
        // Sorting order 1100 puts the balloon panel's contents in front of panels with lower
        // orders.
        goDlgBox.GetComponent<UIPanel>().sortingOrder = 1100;
        goDlgBox.transform.parent = transform.parent;
        goDlgBox.transform.localScale = Vector3.one;

        UISprite uiDlgBox = goDlgBox.transform.FindChild("CharDlgBox").GetComponent<UISprite>();
        if (eCharType == BM_eCharacterType.eBOSSINGAME)
        {
            uiDlgBox.spriteName = "UI_Text_Boss_Baloon";
        }
        else
        {
            uiDlgBox.spriteName = "UI_Text_Baloon";
        }

        UILabel uiDlg = uiDlgBox.transform.FindChild("lbDlg").gameObject.GetComponent<UILabel>();

        uiDlg.text = string.Empty;

        int iLineCnt = 0;
        int iLangIndex = 0;
        int iScriptIndex = 0;
        float fDistRate = 1.0f;

        // Each type reads a different talk table: player in-game uses sLanguage[8], boss in-game
        // uses [12], and world map uses [7]. A negative talk index means no line, so the empty
        // balloon is scheduled for destruction and the method returns. Shelf and UI types match no
        // case, so iLangIndex stays 0 and an empty balloon is laid out.
        switch (eCharType)
        {
            case BM_eCharacterType.eMYCHARACTERINGAME:
                // Random.Range with int bounds excludes the upper bound, so this picks 0, 1 or 2.
                int iRandSkill = Random.Range(0, 3);
                switch (iRandSkill)
                {
                    case 0:
                        iLangIndex = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iSkillTalk1;
                        break;
                    case 1:
                        iLangIndex = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iSkillTalk2;
                        // A missing second talk falls back to talk 1 if the third is also missing,
                        // or otherwise to a coin flip between talk 1 and talk 3. The case 2 branch
                        // mirrors this with talks 2 and 3 swapped.
                        if (iLangIndex < 0)
                        {
                            if (MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iSkillTalk3 < 0)//p1_151
                            {
                                iLangIndex = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iSkillTalk1;
                            }
                            else
                            {
                                int iRandComp = Random.Range(0, 2);
                                switch (iRandComp)
                                {
                                    case 0:
                                        iLangIndex = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iSkillTalk1;
                                        break;
                                    case 1:
                                        iLangIndex = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iSkillTalk3;
                                        break;
                                }
                            }
                        }
                        break;
                    case 2:
                        iLangIndex = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iSkillTalk3;
                        if (iLangIndex < 0)
                        {
                            if (MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iSkillTalk2 < 0)//p1_151
                            {
                                iLangIndex = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iSkillTalk1;
                            }
                            else
                            {
                                int iRandComp = Random.Range(0, 2);
                                switch (iRandComp)
                                {
                                    case 0:
                                        iLangIndex = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iSkillTalk1;
                                        break;
                                    case 1:
                                        iLangIndex = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iSkillTalk2;
                                        break;
                                }
                            }
                        }
                        break;
                }
                if (iLangIndex < 0)
                {
                    Destroy(goDlgBox, fDestTime);
                    return;
                }

                uiDlg.text = MonoSingleton<BM_cAppController>.Instance.sLanguage[8][iLangIndex].strOutString;
                break;
            case BM_eCharacterType.eBOSSINGAME:
                switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
                {
                    case "0_InGame":
                        {
                            // Boss balloons in game are drawn 1.2 times wider, as used in the
                            // width step below.
                            fDistRate = 1.2f;
                            // The boss row comes from the entry for half the map number, so map 5
                            // reads m_aiSetBossArrIdx[2].
                            int iBossArrIndex = MonoSingleton<BM_cGameController>.Instance.m_aiSetBossArrIdx[MonoSingleton<BM_cGameController>.Instance.m_iIngameMapNum / 2];
                            // A crazy talk uses only iTalkCrazy; if that is negative, no line is
                            // shown.
                            if (bBossCrazyTalk)
                            {
                                iLangIndex = MonoSingleton<BM_cAppController>.Instance.sBossStatus[iBossArrIndex].iTalkCrazy;
                            }
                            else
                            {
                                int iRandTalk = Random.Range(0, 3);
                                switch (iRandTalk)
                                {
                                    case 0:
                                        iLangIndex = MonoSingleton<BM_cAppController>.Instance.sBossStatus[iBossArrIndex].iTalk1;
                                        break;
                                    case 1:
                                        iLangIndex = MonoSingleton<BM_cAppController>.Instance.sBossStatus[iBossArrIndex].iTalk2;
                                        if (iLangIndex < 0)
                                        {
                                            if (MonoSingleton<BM_cAppController>.Instance.sBossStatus[iBossArrIndex].iTalk3 < 0)//p1_151
                                            {
                                                iLangIndex = MonoSingleton<BM_cAppController>.Instance.sBossStatus[iBossArrIndex].iTalk1;
                                            }
                                            else
                                            {
                                                int iRandComp = Random.Range(0, 2);
                                                switch (iRandComp)
                                                {
                                                    case 0:
                                                        iLangIndex = MonoSingleton<BM_cAppController>.Instance.sBossStatus[iBossArrIndex].iTalk1;
                                                        break;
                                                    case 1:
                                                        iLangIndex = MonoSingleton<BM_cAppController>.Instance.sBossStatus[iBossArrIndex].iTalk3;
                                                        break;
                                                }
                                            }
                                        }
                                        break;
                                    case 2:
                                        iLangIndex = MonoSingleton<BM_cAppController>.Instance.sBossStatus[iBossArrIndex].iTalk3;
                                        if (iLangIndex < 0)
                                        {
                                            if (MonoSingleton<BM_cAppController>.Instance.sBossStatus[iBossArrIndex].iTalk2 < 0)//p1_151
                                            {
                                                iLangIndex = MonoSingleton<BM_cAppController>.Instance.sBossStatus[iBossArrIndex].iTalk1;
                                            }
                                            else
                                            {
                                                int iRandComp = Random.Range(0, 2);
                                                switch (iRandComp)
                                                {
                                                    case 0:
                                                        iLangIndex = MonoSingleton<BM_cAppController>.Instance.sBossStatus[iBossArrIndex].iTalk1;
                                                        break;
                                                    case 1:
                                                        iLangIndex = MonoSingleton<BM_cAppController>.Instance.sBossStatus[iBossArrIndex].iTalk2;
                                                        break;
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                            if (iLangIndex < 0)
                            {
                                Destroy(goDlgBox, fDestTime);
                                return;
                            }

                            uiDlg.text = MonoSingleton<BM_cAppController>.Instance.sLanguage[12][iLangIndex].strOutString;
                        }
                        break;
                }
                break;
            case BM_eCharacterType.eBOSSWORLDMAP:
                // World-map talk rows are found at iCharIndex * 5, so index 3 reads
                // sCharacterStatus row 15.
                iScriptIndex = iCharIndex * 5;
                int iRandTalk1 = Random.Range(0, 2);
                switch (iRandTalk1)
                {
                    case 0:
                        iLangIndex = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iScriptIndex].iTouchTalk1_Boss;
                        break;
                    case 1:
                        iLangIndex = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iScriptIndex].iTouchTalk2_Boss;
                        if (iLangIndex < 0)//p1_151
                        {
                            iLangIndex = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iScriptIndex].iTouchTalk1_Boss;
                        }
                        break;
                }

                if (iLangIndex < 0)
                {
                    Destroy(goDlgBox, fDestTime);
                    return;
                }

                uiDlg.text = MonoSingleton<BM_cAppController>.Instance.sLanguage[7][iLangIndex].strOutString;
                break;
            case BM_eCharacterType.eMYCHARACTERWORLDMAP:
                iScriptIndex = iCharIndex * 5;
                int iRandTalk2 = Random.Range(0, 2);
                switch (iRandTalk2)
                {
                    case 0:
                        iLangIndex = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iScriptIndex].iTouchTalk1;
                        break;
                    case 1:
                        iLangIndex = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iScriptIndex].iTouchTalk2;
                        // A negative second touch talk falls back to the first; the first can
                        // still be negative, which the check below handles.
                        if (iLangIndex < 0 && MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iScriptIndex].iTouchTalk2 < 0)//p1_151
                        {
                            iLangIndex = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iScriptIndex].iTouchTalk1;
                        }
                        break;
                }
                if (iLangIndex < 0)
                {
                    Destroy(goDlgBox, fDestTime);
                    return;
                }

                uiDlg.text = MonoSingleton<BM_cAppController>.Instance.sLanguage[7][iLangIndex].strOutString;
                break;
        }

        if (iLangIndex < 0)
        {
            Destroy(goDlgBox, fDestTime);
            return;
        }

        // The line count comes from the printed height divided by the font size. With font size 20
        // and a printed height of 60, there are 3 lines, spacingY becomes 10, and the box height
        // adds 10 times 3.
        iLineCnt = (int)(uiDlg.printedSize.y / uiDlg.fontSize);
        if (iLineCnt > 1)//p1_151
        {
            uiDlg.spacingY = (int)(uiDlg.fontSize * 0.5f);
        }

        uiDlgBox.height = (int)(uiDlg.printedSize.y + uiDlg.spacingY * iLineCnt);
        // The box is 1.2 times the label width, times fDistRate. A 200-wide label gives 240, or
        // 288 for an in-game boss.
        uiDlgBox.width = (int)(uiDlg.width * 1.2f * fDistRate);

        // Position uses the sCharacterStatus row at iCharIndex, even for bosses.
        float fHeight = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iCharHeight;
        float fWidth = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iCharWidth;

        fWidth *= 0.5f;
        fHeight -= 40f;
        // With iCharWidth 200 and iCharHeight 300, the balloon sits at (70, 260), right of centre
        // and 40 below the stored height.
        goDlgBox.transform.localPosition = new Vector3(fWidth * 0.7f, fHeight, 0);
        uiDlg.transform.localPosition = new Vector3(uiDlgBox.width / 2, uiDlgBox.height / 2, 0);

        // A flipped character gets a mirrored balloon anchored bottom-right, placed left of centre
        // at -(half width + box width) * 0.9.
        if (CharTexture.flip != UIBasicSprite.Flip.Nothing)
        {
            uiDlgBox.flip = CharTexture.flip;
            uiDlgBox.pivot = UIWidget.Pivot.BottomRight;

            goDlgBox.transform.localPosition = new Vector3(-(fWidth + uiDlgBox.width) * 0.9f, fHeight, 0);
            // 말풍선 텍스트 위치 변경 p1_151
            uiDlg.transform.localPosition = new Vector3(-uiDlgBox.width / 2, uiDlgBox.height / 2, 0);
        }
        Destroy(goDlgBox, fDestTime);
        // The string must match the method name InvokeDestroyDlg, and the delay matches the
        // Destroy above, so bTalkStart clears when the balloon goes.
        Invoke("InvokeDestroyDlg", fDestTime);
    }

    protected virtual IEnumerator StartBossSkillAnim(bool bBoss)
    {
        // Starts at -1 so the first loop pass always applies the current frame.
        int iCurImgIndex = -1;
        if (spranimBossSkill[iSkill_ImgIndex] == null)
        {
            CharTexture.mainTexture = spranimBossSkill[0];
        }
        else
        {
            CharTexture.mainTexture = spranimBossSkill[iSkill_ImgIndex];
        }

		// Re-checks every frame and changes the texture only when iSkill_ImgIndex changes. The
		// loop ends when any state change moves the state off eSKILL.
		while (eCharAnimState == BM_eCharAnimState.eSKILL)
        {
            if (iSkill_ImgIndex != iCurImgIndex)
            {
                if (spranimBossSkill[iSkill_ImgIndex] == null)
                {
                    CharTexture.mainTexture = spranimBossSkill[0];
                }
                else
                {
                    CharTexture.mainTexture = spranimBossSkill[iSkill_ImgIndex];
                }
                iCurImgIndex = iSkill_ImgIndex;
            }
            yield return null;
        }

        if (bBoss)
        {
			CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharBoss[iCharIndex].texture;
        }
        else
        {
			// This restore uses iCharIndex / 5, like the other in-game character pictures.
			CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[iCharIndex / 5].texture;
        }
        yield break;
    }

    /// <summary>
    /// Called only by name through Invoke, so renaming it breaks that call.
    /// </summary>
    void InvokeDestroyDlg()
    {
        bTalkStart = false;
    }

    virtual public GameObject CreateShadow()
    {
        // The shadow is parented beside the character, not under it, so it does not follow the
        // character's own local moves.
        GameObject goInstance = Instantiate(Resources.Load<GameObject>("texture/Character/Ch_Shadow/CharShadow")) as GameObject;
        goInstance.transform.parent = transform.parent;

        Texture2D texture2D = (Texture2D)CharTexture.mainTexture;
        // GetPixel below needs a readable Texture2D, and the cast fails if mainTexture is another
        // Texture type.
        texture2D.Apply();
        bool bContinue = false;

        int iHeight = 0;
        int iWidth = 0;

        // GetPixel row 0 is the bottom of the texture, so iHeight is the lowest row holding any
        // non-transparent pixel.
        for (int y = 0; y < texture2D.height; y++)
        {
            for (int x = 0; x < texture2D.width; x++)
            {
                if (texture2D.GetPixel(x, y).a > 0)
                {
                    iHeight = y;
                    bContinue = true;
                    break;
                }
            }
            if (bContinue)
            {
                break;
            }
        }
        bContinue = false;

        for (int x = 0; x < texture2D.width; x++)
        {
            // Only rows below height minus 100 are searched, so iWidth is the leftmost visible
            // column within that lower part.
            for (int y = 0; y < texture2D.height - 100; y++)
            {
                if (texture2D.GetPixel(x, y).a > 0)
                {
                    iWidth = x;
                    bContinue = true;
                    break;
                }
            }
            if (bContinue)
            {
                break;
            }
        }

        // The shadow width is twice the gap from that column to column 128. A first visible column
        // of 40 gives 176. A fully transparent texture leaves both values 0, giving width 256 at
        // height 10.
        int iReShaveWidth = (128 - iWidth) * 2;
        goInstance.transform.localPosition = Vector3.up * (iHeight + 10);
        // This subclass puts its shadow at the parent origin and ignores the scanned height.
        if (this is BM_cAnimCharacter_C000_1)
        {
            goInstance.transform.localPosition = Vector3.zero;
        }

        UISprite uiSpriteShadow = goInstance.GetComponent<UISprite>();
        goInstance.transform.localScale = new Vector3(1, 1, 1);
        uiSpriteShadow.width = iReShaveWidth;
        uiSpriteShadow.height = 50;
        uiSpriteShadow.depth = -1;

        return goInstance;
    }
    #region [Care Character]
    /// <summary>
    /// Does work only in the in-game scene. It replays the mission clip that InitGaugeBar added
    /// under its own name.
    /// </summary>
    public void SetGaugeBar(int iValue, int iMaxValue)//p1_151
    {
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_InGame":
                string animName = MonoSingleton<BM_cGameController>.Instance.m_MissionanimClip.name;
                if (eCharType == BM_eCharacterType.eMYCHARACTERINGAME)
                {
                    goGaugeBar.GetComponent<Animation>().Play(animName);
                    // Player gauges fill in proportion, so 3 of 4 gives 0.75. Float division by a
                    // zero maximum yields infinity or NaN and throws no exception.
                    goGaugeBar.transform.FindChild("Foreground").GetComponent<UISprite>().fillAmount = (float)iValue / (float)iMaxValue;//p1_151
                }
                else if (eCharType == BM_eCharacterType.eBOSSINGAME)
                {
                    goGaugeBar.GetComponent<Animation>().Play(animName);
                    // Boss sliders never drop below 0.15. Half of the maximum, 2 of 4, gives 0.15
                    // + 0.425 = 0.575, and the full value gives 1.
                    goGaugeBar.GetComponent<UISlider>().value = 0.15f + 0.85f * (float)iValue / (float)iMaxValue;//p1_151
                }
                break;
        }
    }

    public void InitGaugeBar()
    {
        // A gauge is created only once and only for the two in-game types; an existing gauge is
        // reused.
        if (goGaugeBar == null)
        {
            switch (eCharType)
            {
                case BM_eCharacterType.eBOSSINGAME:
                    goGaugeBar = Instantiate(Resources.Load<GameObject>("CharAnim/CharObject/BossGauge")) as GameObject;
                    break;
                case BM_eCharacterType.eMYCHARACTERINGAME:
                    goGaugeBar = Instantiate(Resources.Load<GameObject>("CharAnim/CharObject/CharacterGauge")) as GameObject;
                    break;
            }
        }

        if (eCharType == BM_eCharacterType.eBOSSINGAME || eCharType == BM_eCharacterType.eMYCHARACTERINGAME)
        {
            switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
            {
                case "0_InGame":
                    goGaugeBar.transform.parent = transform.parent;
                    goGaugeBar.transform.localScale = Vector3.one;
                    // The clip is added under its own name so SetGaugeBar can play it by that
                    // name. With playAutomatically off, it runs only when played.
                    goGaugeBar.AddComponent<Animation>().AddClip(MonoSingleton<BM_cGameController>.Instance.m_MissionanimClip, MonoSingleton<BM_cGameController>.Instance.m_MissionanimClip.name);
                    goGaugeBar.GetComponent<Animation>().playAutomatically = false;
                    goGaugeBar.layer = 13;
                    break;
            }
        }

        // Starting values: the player gauge starts empty and the boss slider starts full.
        switch (eCharType)//p1_151, add skill count on gauge
        {
            case BM_eCharacterType.eMYCHARACTERINGAME:
                goGaugeBar.transform.FindChild("Foreground").GetComponent<UISprite>().fillAmount = 0f;
                break;
            case BM_eCharacterType.eBOSSINGAME:
                goGaugeBar.GetComponent<UISlider>().value = 1f;
                break;
        }
        SetCharType();
    }

    virtual protected void SetCharType()
    {
        if (CharTexture == null)
        {
            CharTexture = GetComponent<UITexture>();
        }

        switch (eCharType)
        {
            case BM_eCharacterType.eMYCHARACTERINGAME:
                CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[iCharIndex / 5].texture;
                Texture2D texture2d = (Texture2D)CharTexture.mainTexture;
                int iHeight = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iCharHeight;
                var goGauge = goGaugeBar.transform;
                // With iCharHeight 300 and a 256-high texture, the gauge sits at 300 - 128 + 175 =
                // 347.
                goGauge.localPosition = Vector3.up * (iHeight - texture2d.height * 0.5f + 175);

                UISprite uiSprGaugeBack = goGauge.FindChild("Background").GetComponent<UISprite>();
                UISprite uiSprEquip2 = goGauge.FindChild("Collect2").GetComponent<UISprite>();
                // Ranks above 4 show a second icon whose name is built by StrbString from "C" and
                // the three-digit second condition. Lower ranks hide that icon.
                if (MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iRank > 4)
                {
                    uiSprGaugeBack.spriteName = "UI_Ingame_Char_SkillSlot_Back_02";

                    int iEquip2Ind = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iSecondSkillCondition;
                    uiSprEquip2.transform.localPosition = new Vector3(-21, 23, 0);
                    uiSprEquip2.depth = 4;
                    uiSprEquip2.width = 40;
                    uiSprEquip2.height = 40;
                    uiSprEquip2.spriteName = MonoSingleton<BM_cAppController>.Instance.StrbString("C", iEquip2Ind.ToString("D3"));
                }
                else
                {
                    uiSprGaugeBack.spriteName = "UI_Ingame_Char_SkillSlot_Back_01";
                    uiSprEquip2.gameObject.SetActive(false);
                }

                goGauge.FindChild("Collect1").localPosition = new Vector3(-30, -25, 0);
                UISprite uiSprEquip1 = goGauge.FindChild("Collect1").GetComponent<UISprite>();
                // A first condition of 0 or below shows the default icon.
                if (MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iFirstSkillCondition > 0)
                {
                    uiSprEquip1.spriteName = MonoSingleton<BM_cAppController>.Instance.StrbString("C", MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iFirstSkillCondition.ToString("D3"));
                }
                else
                {
                    uiSprEquip1.spriteName = "equip_skill_icon";
                }

                //Gauge Bar name
                string szEquip1 = string.Empty;
                int iProfileNum = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iFirstSkillCondition;
                // Conditions 2 to 7 pick their own fill sprite. Condition 1 and any other value,
                // including 0, negatives and values above 7, use sprite 01.
                switch (iProfileNum)
                {
                    case 1:
                    default:
                        szEquip1 = "UI_Ingame_Char_SkillSlot_Gage_01";
                        break;
                    case 2:
                        szEquip1 = "UI_Ingame_Char_SkillSlot_Gage_02";
                        break;
                    case 3:
                        szEquip1 = "UI_Ingame_Char_SkillSlot_Gage_03";
                        break;
                    case 4:
                        szEquip1 = "UI_Ingame_Char_SkillSlot_Gage_04";
                        break;
                    case 5:
                        szEquip1 = "UI_Ingame_Char_SkillSlot_Gage_05";
                        break;
                    case 6:
                        szEquip1 = "UI_Ingame_Char_SkillSlot_Gage_06";
                        break;
                    case 7:
                        szEquip1 = "UI_Ingame_Char_SkillSlot_Gage_07";
                        break;
                }
                goGauge.FindChild("Foreground").GetComponent<UISprite>().spriteName = szEquip1;
                goGauge.FindChild("SkillIcon").localPosition = new Vector3(16, -9, 0);
                // The skill icon name comes from "si" and iIndexOfSkill in three digits.
                goGauge.FindChild("SkillIcon").GetComponent<UISprite>().spriteName = MonoSingleton<BM_cAppController>.Instance.StrbString("si", MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iIndexOfSkill.ToString("D3"));
                break;
            case BM_eCharacterType.eBOSSINGAME:
                switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
                {
                    case "0_InGame":
                        CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharBoss[iCharIndex].texture;
                        goGaugeBar.layer = 13;
                        Texture2D texture2d2 = (Texture2D)CharTexture.mainTexture;
                        int iHeight2 = MonoSingleton<BM_cAppController>.Instance.sBossStatus[MonoSingleton<BM_cGameController>.Instance.m_aiSetBossArrIdx[MonoSingleton<BM_cGameController>.Instance.m_iIngameMapNum / 2]].iBossCharHeight;

                        Transform goBossGauge = goGaugeBar.transform;
                        // The boss gauge rises by the table height minus half the texture plus
                        // 133, and shifts left by 0.4 of the texture width, so a 256-wide boss
                        // moves 102.4 left.
                        goBossGauge.localPosition = Vector3.up * (iHeight2 - texture2d2.height * 0.5f + 175 - 42) +
                                                                Vector3.left * texture2d2.width * 0.4f;

                        goBossGauge.FindChild("Background").localPosition = Vector3.zero;
                        goBossGauge.FindChild("Foreground").localPosition = new Vector3(20f, 0, 0);
                        goBossGauge.FindChild("Foreground").GetComponent<UISprite>().depth = 2;
                        goBossGauge.FindChild("Foreground").GetComponent<UISprite>().width = 157;

                        // A new face copy is made and parented to the gauge on each boss run of
                        // this method.
                        GameObject goBossFace = Instantiate(MonoSingleton<BM_cUI_Ingame>.Instance.goBossFace);
                        goBossFace.transform.parent = goBossGauge;
                        goBossFace.transform.localPosition = new Vector3(4.7f, 0, 0);
                        break;
                }
                break;
            case BM_eCharacterType.eMYCHARACTERWORLDMAP:
                if (CharTexture == null)
                {
                    CharTexture = GetComponent<UITexture>();
                }
                // The world-map picture uses iCharIndex directly, not iCharIndex / 5 as in game.
                CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[iCharIndex].texture;
                break;
            case BM_eCharacterType.eBOSSWORLDMAP:
                if (CharTexture == null)
                {
                    CharTexture = GetComponent<UITexture>();
                }
                CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharBoss[iCharIndex].texture;
                break;
            // Shelf pictures are set in PlayIdleAnimation, not here.
            case BM_eCharacterType.eSETLOBBYSHELF:
                break;
            case BM_eCharacterType.eSETUI:
                switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
                {
                    case "0_InGame":
                        CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[iCharIndex / 5].texture;
                        CharTexture.depth = 8;
                        CharTexture.width = 128;
                        CharTexture.height = 128;
                        break;
                }
                break;
        }
    }
    #endregion

    #region [Idle Method]

    virtual public void StopIdleAnimation(bool bStop)
    {
        bIdleStop = bStop;
        // Stopping is done only when idle is playing; releasing always calls Play on the idle
        // clip.
        if (bStop)
        {
            if (animCharacter.IsPlaying(strIdleAnimName))
            {
                animCharacter.Stop(strIdleAnimName);
            }
        }
        else
        {
            animCharacter.Play(strIdleAnimName);
        }
    }

    virtual public void PlayIdleAnimation()
    {
        // eAFTERDIE hides the gauge and moves the parent to (1000, 1000), then still plays idle.
        // The picture branch below runs only for eIDLE.
        if (eCharAnimState == BM_eCharAnimState.eAFTERDIE)
        {
            if (goGaugeBar != null && goGaugeBar.activeInHierarchy)
            {
                goGaugeBar.SetActive(false);
            }

            transform.parent.localPosition = new Vector3(1000.0f, 1000.0f, 0.0f);//p1_151, Addition when monster dies, removed from scene
        }

        animCharacter.Play(strIdleAnimName);

        // Entering eIDLE sets each type's still picture again, which replaces any skill frame left
        // by the coroutines.
        if (eCharAnimState == BM_eCharAnimState.eIDLE)
        {
            if (eCharType == BM_eCharacterType.eMYCHARACTERINGAME)
            {
                CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[iCharIndex / 5].texture;
            }
            else if (eCharType == BM_eCharacterType.eBOSSINGAME)
            {
                if (!(this is BM_cAnimCharacter_C000_1))
                {
                    CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharBoss[iCharIndex].texture;
                }

                // A boss's gauge, hidden by the state setter or PlayAppearAnimation, is shown
                // again here.
                if (goGaugeBar != null && !goGaugeBar.activeInHierarchy)
                {
                    goGaugeBar.SetActive(true);
                }
            }
            else if (eCharType == BM_eCharacterType.eMYCHARACTERWORLDMAP)
            {
                CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[iCharIndex].texture;
            }
            else if (eCharType == BM_eCharacterType.eBOSSWORLDMAP)
            {
                CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharBoss[iCharIndex].texture;
            }
            else if (eCharType == BM_eCharacterType.eSETLOBBYSHELF)
            {
                CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[iCharIndex / 5].texture;
                BM_cAppController.SetLayerRecursive(gameObject, 9);
            }
            else if (eCharType == BM_eCharacterType.eSETUI)
            {
                CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[iCharIndex / 5].texture;
                CharTexture.width = 128;
                CharTexture.height = 128;
            }
        }
    }

    virtual public void PlayWalkAnimation()
    {
        animCharacter.Play(strWalkAnimName);
    }

    virtual public void PlayTouchAnimation() { }

    virtual public void PlaySkillAnimation()
    {
        // bBoss is always true, so the second branch below runs exactly when bOriginType is true.
        bool bBoss = true;
        if (animCharacter.IsPlaying(strIdleAnimName))
        {
            animCharacter.Stop(strIdleAnimName);
        }

        if (animCharacter.IsPlaying(strWalkAnimName))
        {
            animCharacter.Stop(strWalkAnimName);
        }
        // Position and scale are reset to origin and unit size before any skill frame is shown.
        transform.localPosition = Vector3.zero;
        transform.localScale = new Vector3(1, 1, 1);

        switch (eCharType)
        {
            case BM_eCharacterType.eBOSSINGAME:
                StartCoroutine(StartBossSkillAnim(bBoss));
                break;
            case BM_eCharacterType.eMYCHARACTERINGAME:
            case BM_eCharacterType.eSETUI:
                bool bOriginType = bOriginMyType;
                if (!bOriginType)
                {
                    SwitchImageSkill(iSkill_ImgIndex);
                }
                else if (bOriginType == bBoss)
                {
                    // These characters reuse the boss frame loop, which restores the player
                    // picture at iCharIndex / 5 when it ends.
                    StartCoroutine(StartBossSkillAnim(false));
                }
                break;
        }
    }

    virtual public void PlayHitAnimation()
    {
        animCharacter.Play(strHitAnimName);
    }

    virtual public void PlayDieAnimation()
    {
        // Assumes both goGaugeBar and goShadow exist; types without a gauge would fail here.
        goGaugeBar.SetActive(false);
        animCharacter.Play(strDieAnimName);
        goShadow.SetActive(false);//p1_151, hide something on death
    }

    virtual public void PlayAppearAnimation()
    {
        animCharacter.Play(strAppearAnimName);
        // The boss gauge stays hidden during the appear clip until PlayIdleAnimation shows it
        // again.
        if (eCharType == BM_eCharacterType.eBOSSINGAME)
        {
            goGaugeBar.SetActive(false);
        }
    }
    #endregion

    public void PlayChangeShow()
    {
        if (CharTexture == null)
        {
            CharTexture = GetComponent<UITexture>();
        }

        // A world boss becomes the world-map player type through the setter, which runs
        // InitGaugeBar and SetCharType again.
        if (eCharType == BM_eCharacterType.eBOSSWORLDMAP)
        {
            eCharType = BM_eCharacterType.eMYCHARACTERWORLDMAP;
        }

        // On the world map the sprite index is iCharIndex, and otherwise iCharIndex / 5, so 12
        // picks sprite 12 or sprite 2.
        CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[eCharType == BM_eCharacterType.eMYCHARACTERWORLDMAP ? iCharIndex : iCharIndex / 5].texture;
    }

    public void BM_BossAppear()
    {
        // Forwards to BM_SetBossLanding on the game controller.
        MonoSingleton<BM_cGameController>.Instance.BM_SetBossLanding();
    }

    public void ResetToIdle()
    {
        // Goes through the setter, so the gauge is hidden in game and the full idle dispatch runs.
        eCharAnimState = BM_eCharAnimState.eIDLE;
    }
    //p1_151
    void SwitchImageSkill(int iImgIndex)
    {
        Texture2D[] spranimArray = null;
        spranimArray = spranimSkill;

        // Group 14, which is iCharIndex 70 to 74, cycles its two frames in a coroutine instead of
        // showing one frame.
        if ((iCharIndex / 5) == 14)
        {
            StartCoroutine(SkillImgSwitch());
            return;
        }

        // iImgIndex must be 0 or 1 because the array has two slots. A null slot shows frame 0.
        if (spranimArray[iImgIndex] == null)
        {
            CharTexture.mainTexture = spranimArray[0];
        }
        else
        {
            CharTexture.mainTexture = spranimArray[iImgIndex];
        }
    }

    // The two skill frames of deck slot iSlot are the sprites BM_SetCharSkillImg loaded into
    // m_asprCharSkill_Img: slot i uses i*2 ("_1") and i*2+1 ("_2").
    void SetSkillAnimSprite(int iSlot)
    {
        // asprSkill needs at least iSlot * 2 + 2 entries. Null sprites leave null slots, which
        // SwitchImageSkill replaces with frame 0.
        Sprite[] asprSkill = MonoSingleton<BM_cGameController>.Instance.m_asprCharSkill_Img;
        for (int i = 0; i < 2; i++)
        {
            Sprite sprSkill = asprSkill[iSlot * 2 + i];
            spranimSkill[i] = (sprSkill != null) ? sprSkill.texture : null;
        }
    }

    /// <summary>
    /// Alternates frames 0 and 1 every 0.1 seconds while the state is eSKILL, so 0.35 seconds shows
    /// 0, 1, 0, 1. It leaves the last frame on screen, and a later eIDLE state sets the still
    /// picture again.
    /// </summary>
    IEnumerator SkillImgSwitch()
    {
        int iIndex = 0;
        while (eCharAnimState == BM_eCharAnimState.eSKILL)
        {
            CharTexture.mainTexture = spranimSkill[iIndex % 2];
            iIndex++;
            yield return new WaitForSeconds(0.1f);
        }
    }
}

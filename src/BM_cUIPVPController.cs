/*
 * Runs the PVP lobby scene. Awake fills the player's profile panel, starts a loop that refreshes
 * hearts and timers, and wires the weekly ranking scroll view; after that, button events drive
 * everything. Matching is a request-and-callback loop through BM_cNetwork: FindMatchAgain and
 * FindBattleMatchAgain send a request, and its callback schedules the next attempt until a match,
 * a cancel (m_iPvpCancelMatching reaching 2) or the end of the weekly season stops it. A match
 * leads to BM_GoReadyPlay, which builds deck recommendations from the three stage maps and opens
 * the ready window; that window's countdown ends by sending the start request. Nested popups are
 * tracked by UIDepth, whose setter fades three modal backdrops in or out, and most shared state
 * lives in the BM_cAppController singleton.
 */
using UnityEngine;
using JSONUsing;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// PVP의 전체를 제어하는 메인컨트롤러
/// </summary>
public class BM_cUIPVPController : MonoBehaviour
{

    /// <summary>
    /// PVP대결 대기 시간.
    /// </summary>
    public const int PVPWAIT_TIME = 10;            // PVP대기시간 초   
    /// <summary>
    /// Countdown used instead of PVPWAIT_TIME when m_iPVPSelStage is 2. PVPWAIT_TIME (10) also
    /// serves as the ranking page size in LoadNewRank, as the frame interval of the network icon
    /// check in Update and as the first index into sLanguage, so changing it changes all of these.
    /// </summary>
    public const int BATTLEPVPWAIT_TIME = 5;            // PVP대기시간 초 배틀존용

    public const int PVPMAP_STYLE_COUNT = 2;            // 추천필요한 맵종류

    /// <summary>
    /// Used only as the second sLanguage index for the reward window title in OpenWndSetting.
    /// </summary>
    public const int USERCOUNT = 25;

    public const int MAXSIZE_W = 50;
    public const int MAXSIZE_H = 50;

    public const float PVP_MATHING_DELAY_TIME = 3f;
    /// <summary>
    /// Fixed pause in coShowBattleMatcing after the last player appears and before BM_GoReadyPlay.
    /// </summary>
    public const float PVP_BATTLE_MATHING_DELAY_TIME = 1f;
    public const float PVP_NEWLIST_GAP_RATIO = 0.1f;


    #region EditorField
    /// <summary>
    /// 버그호출용 PVPWAIT10초안 비정상적 대기시간이 되면 호출되는 변수 
    /// </summary>
    public int m_pvpMatchingSendCnt;

    /// <summary>
    /// Room status read by the StartNet_CheckBattle callback. Start_BattleMode sets it to -1 first,
    /// and any value below 1 makes that callback treat the battle zone as closed.
    /// </summary>
    public int m_iBattlePVPStatusServer;
    /// <summary>
    /// The same callback compares this with the app's server time; an end time already passed also
    /// closes the matching box.
    /// </summary>
    public long m_lBattlePVPEndtime;
    /// <summary>
    /// Gate for FindMatch. While false, FindMatch schedules FindMatchAgain again after 3 s; once
    /// true, it requests the map number and continues with BM_GoReadyPlay.
    /// </summary>
    public bool bGetAllPvpPlayer;
    /// <summary>
    /// Cancel state shared by the matching loops. 0 after a new start, 1 while coCancelFindPVP
    /// runs, and 2 or more stops FindMatch, FindMatchAgain and FindBattleMatchAgain;
    /// coCancelFindPVP ends early at 3 or more.
    /// </summary>
    public int m_iPvpCancelMatching;        //배틀존시 빠른게 체크되는것을 한타이밍 늦추는 변수

    /// <summary>
    /// Refreshed from the app's sUserInfo in Awake and in BTN_ViewMyPVPInfo before its values are
    /// shown.
    /// </summary>
    private BM_sUserInfo sTempPVPUserInfo;

    private DateTime dtFullRecoverTime;
    
    /// <summary>
    /// Weekly rank points shown on the profile panel. Set in the BTN_Toggle_Rank callback and
    /// passed to the user-info popup, so it is 0 until that callback has run.
    /// </summary>
    private int iRankPoint;

    /// <summary>
    /// Player's PVP ranking from the same callback; values below 4 switch the panel to a trophy
    /// sprite.
    /// </summary>
    private int iPVPRanking;

    public GameObject goBlueHeartFree, goBlueHeart;
    public UILabel lbBlueHeartFree, lbBlueHeart, lbGem, lbGold, lbTimer, lbPVPResetNotice;
    private UILabel lbHaveBooster, lbHaveShuffle;

    /// <summary>
    /// Four player panels of the ready window, found in OpenWndSetting. It stays null until then,
    /// and BM_coLoadGGOtherUserAvatar waits on that.
    /// </summary>
    private GameObject[] goUserView;                    //유저 정보
    /// <summary>
    /// Three deck slot objects of the ready window. The deck methods use child 0 (sprite), child 1
    /// (texture) and child 3 (label) of each slot.
    /// </summary>
    private GameObject[] goCharSlot;                    //유저가 등록한 덱
    /// <summary>
    /// 3×2 grid of map obstacle icons, one row per recommended stage, filled from
    /// m_strPvpCtrlTexName.
    /// </summary>
    private UISprite[,]  arSprMapObject;                //맵의 아이콘

    /// <summary>
    /// Set on the first BTN_Toggle_Rank call and cleared nowhere in this class, so rank data loads
    /// once per scene instance.
    /// </summary>
    private bool         bFinishLoadRank;

    /// <summary>
    /// Found-player count shown as n in the "(n/m)" matching text; reset to 1 when a search starts.
    /// </summary>
    public  int          iPvpMatchPersonCnt;
    /// <summary>
    /// Counts text refreshes; its value mod 3 picks one, two or three dots.
    /// </summary>
    private int          iPvpMatchingCnt;

    /// <summary>
    /// Depth of the popups stacked on top of one another. The setter compares the new value with
    /// the stored one to decide between opening and closing, then drives three TweenAlpha
    /// backdrops. Opening to depth n activates and fades in backdrop n and hides deeper ones;
    /// closing to depth n fades out backdrop n+1 and deactivates it when the tween ends, through a
    /// CloseDelegateDepth handler. Values outside 0–3 only change the stored number.
    /// </summary>
    public int UIDepth
    {
        get
        {
            return iUIDepth;     //전달값.
        }
        set
        {
            
            bool bOpenFlag = false;

            // Equal values count as closing. For example, setting 0 while already at 0, as Awake
            // does, runs the depth-0 close path.
            if (iUIDepth < value) bOpenFlag = true;
            else bOpenFlag = false;

            iUIDepth = value;

            //TWEEN 까지 할거 없는거같지만 대충 해본다...
            switch (iUIDepth)
            {
                case 0://닫기
                    if (bOpenFlag == false)
                    {
                        // Only the first backdrop fades out; deeper backdrops are hidden at once.
                        taModal_depth1.PlayReverse();
                        if (taModal_depth2.gameObject.activeInHierarchy)
                        {
                            taModal_depth2.gameObject.SetActive(false);
                        }

                        if (taModal_depth3.gameObject.activeInHierarchy)
                        {
                            taModal_depth3.gameObject.SetActive(false);
                        }

                        // The handler deactivates the backdrop when the fade ends and clears
                        // onFinished, so handlers do not pile up over repeated closes.
                        EventDelegate.Add(taModal_depth1.onFinished, CloseDelegateDepth1);
                    }
                    break;

                case 1:
                    if (bOpenFlag == true)
                    {
                        // The backdrop is activated before PlayForward so the fade-in can be seen.
                        taModal_depth1.gameObject.SetActive(true);

                        if (taModal_depth2.gameObject.activeInHierarchy)
                        {
                            taModal_depth2.gameObject.SetActive(false);
                        }

                        if (taModal_depth3.gameObject.activeInHierarchy)
                        {
                            taModal_depth3.gameObject.SetActive(false);
                        }

                        taModal_depth1.PlayForward();
                    }
                    else
                    {
                        // Going from depth 2 back to 1 fades out the second backdrop and hides the
                        // third at once.
                        taModal_depth2.PlayReverse();
                        if (taModal_depth3.gameObject.activeInHierarchy)
                        {
                            taModal_depth3.gameObject.SetActive(false);
                        }

                        EventDelegate.Add(taModal_depth2.onFinished, CloseDelegateDepth2);
                    }
                    break;

                case 2:
                    if (bOpenFlag == true)
                    {
                        if (taModal_depth3.gameObject.activeInHierarchy)
                        {
                            taModal_depth3.gameObject.SetActive(false);
                        }

                        taModal_depth2.gameObject.SetActive(true);
                        taModal_depth2.PlayForward();
                    }
                    else
                    {
                        // Closing from depth 3 to 2 fades out only the third backdrop.
                        taModal_depth3.PlayReverse();
                        EventDelegate.Add(taModal_depth3.onFinished, CloseDelegateDepth3);
                    }
                    break;

                case 3:
                    if (bOpenFlag == true)
                    {
                        taModal_depth3.gameObject.SetActive(true);
                        taModal_depth3.PlayForward();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// UI객체 뎁스.
    ///</summary>
    public int iUIDepth;

    public GameObject goBtnEnterGameWait;        //배틀존 또는 대결입장 버튼
    public GameObject goBtnVungle;        //볼스타

    public GameObject goUiPVPMsgBox;            //메세지박스 UI - 매칭되기까지 취소버튼이 있는 메세지 박스.
    public GameObject goUiPVPMatchingBox;       //UI PVP 매칭창  
    /// <summary>
    /// BTN_PlayMode sets this to goBeforeReady. BTN_Close reopens it when a different window
    /// closes, then clears it.
    /// </summary>
    public GameObject goMemUIObject;            //열었던 UI를 표시 - BTN_Close에서 다시 OpenWindow() 로 해당 오브젝트의 UI를 열게됨..


    ///<summary>
    /// PVP Main UI
    ///</summary>
    public GameObject goDefaultUI;
    ///<summary>
    /// PVP Reward View
    ///</summary>
    public GameObject goReward;
    ///<summary>
    /// PVP Main View. Click Button 
    ///</summary>
    public GameObject goBeforeReady;
    ///<summary>
    /// PlayReady Window Obj
    ///</summary>
    public GameObject goPlayReady;
    /// <summary>
    /// 블루베리 게이지 FG
    /// </summary>
    public GameObject goBlueHeartTimerBG;

    private UISprite sprNetCheck;

    private GameObject goChkBattleZone;
    private GameObject goChkNormal;
    private GameObject goChkAttack;

    private UILabel lbWaitTimer;
    private UILabel lbRankPoint;

    public BM_cHeartBuyBox cHeartBuyBoxPVP;      //블루베리 충전 팝업

	public UIReuseGrid cItemGrid_Reward;    //보상 스크롤뷰
	public UIReuseGrid  cItemGrid_WeeklyPlayer;	//WeeklyRank에서 로드한 유저 스크롤뷰

    public _sMyInformationSet sMyInfo;

    public BM_cSwitchMode   cSceneSwitchBtn;
    public BM_cShopUI       cShopUI;            //PVP내 상점UI.
    public BM_cMessageUI    cMsgUI;             //PVP내 메세지.
    public BM_cCharacterUI  cCharUI;
    public BM_cCharacterInfoUI cCharInfoUI;
    public BM_cCharacterCollectUI cCollectionUI;

    /// <summary>
    /// True while a ranking page request is in flight. LoadNewRank ignores pulls until
    /// cbLoadNextRank_UserFace or the avatar callback clears it.
    /// </summary>
    private bool bLoadNewRank;

    /// <summary>
    /// In the tutorial, ReadyTimer waits while this is true; outside the tutorial, ReadyTimer sets
    /// it to false.
    /// </summary>
    public bool bWaitTimeStop;      //대기시간 함수.
    /// <summary>
    /// UI변경을 알리는 Bool값
    /// </summary>
    public bool bUIChange;          

    public bool bOpenReady;

    /// <summary>
    /// PVP에 참여하는 유저수
    /// </summary>
    public int iPlayersInGame;  


    public TweenAlpha taModal_depth1, taModal_depth2, taModal_depth3;    //모달UI 오브젝트

    /// <summary>
    /// Direction of the last ranking page load: -1 after pulling at the top, 1 after pulling at the
    /// bottom, 0 when none. It decides where the list is repositioned and which entries get avatar
    /// slots.
    /// </summary>
    public int iScrollDirection;
    /// <summary>
    /// First rank of the page to request. The page number sent is iStartShowRank / 10 + 1, so 1
    /// gives page 1 and 41 gives page 5.
    /// </summary>
    public int iStartShowRank = 1;
    public int iStartDownloadPictureIndex;

    /// <summary>
    /// Index of the player panel being viewed. It is -1 until BTN_TouchUserFace runs, and
    /// BM_cOpenCharUI refuses to open while it is above 0.
    /// </summary>
    public int iViewIndex = -1;

    /// <summary>
    /// [stage, rank] table of recommended bag indices, -1 where empty, built by BM_SetPvpRecomm.
    /// </summary>
    private int[,] m_aiPvpCheckRecommChar;
    /// <summary>
    /// Six sprite names, two per stage, for the map obstacle icons; a null entry hides its icon.
    /// </summary>
    private string[] m_strPvpCtrlTexName;
    /// <summary>
    /// 50×50 scratch tile grid that BM_CheckPvpRecommBlk reloads for each stage.
    /// </summary>
    private _sTileInfo[,] m_sPvpRecommTileInfo;

    /// <summary>
    /// Frame counter for the network icon refresh in Update.
    /// </summary>
    private int iNetCheckCnt;

	/// <summary>
	/// Set by BTN_TouchUserFace together with lPVPDeckSetValue2, right before a remote deck read
	/// request.
	/// </summary>
	public int	iPVPDeckSetValue1;      //값 넘겨줌

	public long lPVPDeckSetValue2;	//값 넘겨줌
	#endregion

	/// <summary>
	/// 유저의 캐릭터 정보.
	/// </summary>
	public struct _sMyInformationSet
	{
		/// <summary>
		/// Root of the profile panel. Awake looks up the other fields under its third child.
		/// </summary>
		public Transform trTargetObject;
		public UITexture myPortrait;
		public UILabel   lbRankScore;
		public UILabel   lbUserName;
		public UILabel   lbRankOrder;
		public UISprite  sprRankMedal;
		public UILabel   lbMedalOrder;
		public UISprite  sprRankTropy;

		public UILabel lbWinLose;
		public UILabel lbMyLevel;
	}

    #region GameFlow

	/// <summary>
	/// Sets the UIRoot scaling to ConstrainedOnMobiles each time the object is enabled; a UIRoot
	/// must be on this object.
	/// </summary>
	void OnEnable()
	{
		UIRoot mRoot = GetComponent<UIRoot>();
		mRoot.scalingStyle = UIRoot.Scaling.ConstrainedOnMobiles;
	}

	/// <summary>
	/// Sets up the scene. It registers the scene name, creates the shared user-info popup once,
	/// allocates the recommendation buffers, fills the profile panel, starts the BM_CountTime and
	/// SetAdEff loops and prepares the weekly ranking grid. Rank, score and win/loss are left empty
	/// here and filled later by BTN_Toggle_Rank.
	/// </summary>
	private void Awake()
    {
        MonoSingleton<BM_cAppController>.Instance.strSceneName = "0_PVP";
        MonoSingleton<BM_cAppController>.Instance.SetSubSysPopup(false, "", 0, 0);
        MonoSingleton<BM_cAppController>.Instance.SetSubSysPopup2(false, "", 0, 0);
        MonoSingleton<BM_cAppController>.Instance.bClearNewStage = false;
        // The popup is created only when the app controller holds none yet, so later loads of this
        // scene reuse the same instance.
        if (MonoSingleton<BM_cAppController>.Instance.cPVPUserInfo == null) MonoSingleton<BM_cAppController>.Instance.cPVPUserInfo = (Instantiate(Resources.Load<GameObject>("Prefab/Popup_PVP_UserInfo")) as GameObject).GetComponent<BM_cPVPUserInfo>();
        MonoSingleton<BM_cAppController>.Instance.BM_ReturnPVPUserInfo();

        bLoadNewRank = false;
        // Buffer sizes match the loops that use them: 50×50 tiles, 6 icon names (3 stages × 2) and
        // 3×3 recommendations.
        m_sPvpRecommTileInfo = new _sTileInfo[50, 50];
        m_strPvpCtrlTexName = new string[6];
        m_aiPvpCheckRecommChar = new int[3, 3];

		MonoSingleton<BM_cAppController>.Instance.BM_PlaySound(0);
		MonoSingleton<BM_cAppController>.Instance.bLoadingScene				= false;

		MonoSingleton<BM_cAppController>.Instance.BM_ResettingCharIdxFromPvpIdx();

		MonoSingleton<BM_cSceneController>.Instance.ReverseFade();

		if (MonoSingleton<BM_cSceneController>.Instance.iTutorialResume == 2)
			MonoSingleton<BM_cSceneController>.Instance.BM_CheckLobbyTuto(15);		//PVP 입문 튜토리얼

		//PVP 준비화면 추천덱 설명 튜토리얼
		MonoSingleton<BM_cSceneController>.Instance.BM_CheckLobbyTuto(18);

		// The network indicator is the first child of NetCheck; Update swaps its sprite.
		sprNetCheck = transform.FindChild("NetCheck").GetChild(0).GetComponent<UISprite>();

		// Unless iUIDepth starts negative, this takes the depth-0 close path and fades out the
		// first backdrop.
		UIDepth = 0;

        sTempPVPUserInfo = MonoSingleton<BM_cAppController>.Instance.sUserInfo;

        lbBlueHeart.text = sTempPVPUserInfo.iBlueHeart.ToString();
        lbGem.text = sTempPVPUserInfo.iGem.ToString();
        lbGold.text = sTempPVPUserInfo.iSpring.ToString();
        
        sMyInfo                 = new _sMyInformationSet();

        sMyInfo.trTargetObject  = goDefaultUI.transform;
        // The profile widgets sit under the third child of goDefaultUI; the paths below must match
        // the prefab.
        Transform trUserBG      = sMyInfo.trTargetObject.GetChild(2);
        
        sMyInfo.myPortrait      = trUserBG.FindChild("User_Portrate/User_Portrate_UserFace").GetComponent<UITexture>();
        sMyInfo.lbRankScore     = trUserBG.FindChild("lbRankScore").GetComponent<UILabel>();
        sMyInfo.lbUserName      = trUserBG.FindChild("lbUserName").GetComponent<UILabel>();
        sMyInfo.lbRankOrder     = trUserBG.FindChild("lbPVPRank_num").GetComponent<UILabel>();
        sMyInfo.sprRankTropy    = trUserBG.FindChild("sprTropy").GetComponent<UISprite>();
        sMyInfo.sprRankMedal    = trUserBG.FindChild("Icon_RankMedal").GetComponent<UISprite>();
        sMyInfo.lbMedalOrder    = sMyInfo.sprRankMedal.transform.FindChild("lbMedalRank").GetComponent<UILabel>();
        sMyInfo.lbWinLose       = trUserBG.FindChild("lbRankWinLose").GetComponent<UILabel>();
        sMyInfo.lbMyLevel       = trUserBG.FindChild("lbUserLevel").GetComponent<UILabel>();

        string strTempNickName  = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strUserName;        
        
        sMyInfo.lbUserName.text    = strTempNickName;
        // Rank fields stay blank until the BTN_Toggle_Rank callback fills them; the tutorial shows
        // 0 points instead.
        sMyInfo.lbMedalOrder.text   = "";
        sMyInfo.lbRankOrder.text    = "";
        sMyInfo.sprRankTropy.enabled    = false;
        sMyInfo.lbRankScore.text    = "";
        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true)
        {
            sMyInfo.lbRankScore.text = "0";
        }

        MonoSingleton<BM_cAppController>.Instance.BM_SetMyAvatarImg(0, sMyInfo.myPortrait, ref MonoSingleton<BM_cAppController>.Instance.Temptex);

        sMyInfo.lbWinLose.text       = "";
        sMyInfo.lbMyLevel.text       = "";
        // The tutorial shows the medal for 0 points; otherwise the medal for total RP is shown.
        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true)
        {
            MonoSingleton<BM_cAppController>.Instance.BM_SetRankGrade(sMyInfo.sprRankMedal.gameObject, MonoSingleton<BM_cAppController>.Instance.BM_GetRankStepFRankScore(0));
        }
        else
        {
            MonoSingleton<BM_cAppController>.Instance.BM_SetRankGrade(sMyInfo.sprRankMedal.gameObject, MonoSingleton<BM_cAppController>.Instance.BM_GetRankStepFRankScore
            (MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPTotalRP));
        }

        // Returning from a new PVP stage reopens the mode window directly, and the flag is cleared
        // so this happens once.
        if (MonoSingleton<BM_cAppController>.Instance.bPlayNewPVPStage)
        {
            OpenWindow(ref goBeforeReady);
            MonoSingleton<BM_cAppController>.Instance.bPlayNewPVPStage = false;
        }

        MonoSingleton<BM_cAppController>.Instance.BM_CheckNetMsgTakeCnt();
        MonoSingleton<BM_cAppController>.Instance.BM_SetShopObject();
        MonoSingleton<BM_cAppController>.Instance.BM_SetCollectionObject();
        MonoSingleton<BM_cAppController>.Instance.BM_SetMessageObject();
        MonoSingleton<BM_cAppController>.Instance.BM_SetMessageCntNewImg();
        MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem);
        MonoSingleton<BM_cAppController>.Instance.BM_SetUserSpring(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSpring);

        iStartShowRank = 1;

        // Runs for the life of this object and refreshes heart counts and timers every 0.2 s.
        StartCoroutine(BM_CountTime());

        goBtnVungle.SetActive(MonoSingleton<BM_cAppController>.Instance.m_bEnableVungle);
        if(MonoSingleton<BM_cAppController>.Instance.m_bEnableVungle)
            MonoSingleton<BM_cAppController>.Instance.BM_SetAdvCount(3, MonoSingleton<BM_cAppController>.Instance.sUserInfo.iAdvCount3);  

		// The SpringPanel is enabled just long enough to attach LoadNewRank to its onFinished,
		// then disabled until the scroll view uses it.
		cItemGrid_WeeklyPlayer.m_ReuseScrollView.GetComponent<SpringPanel>().enabled = true;

		cItemGrid_WeeklyPlayer.m_ReuseScrollView.GetComponent<SpringPanel>().onFinished += LoadNewRank;

		//사용할때 on/off 해줌.
		cItemGrid_WeeklyPlayer.m_ReuseScrollView.GetComponent<SpringPanel>().enabled = false;

		// The grid builds its cells from its prefab; a null prefab makes the factory return null.
		cItemGrid_WeeklyPlayer.InitData(
			delegate() 
		{
			if( cItemGrid_WeeklyPlayer.m_ScrollViewPrefab == null )	return null;
			
			GameObject goObj= (GameObject)Instantiate(cItemGrid_WeeklyPlayer.m_ScrollViewPrefab);
			return goObj;  
		}
		);

		// PVP 인원수(2,3,4) 초기화
		MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount = 0;

		StartCoroutine(SetAdEff());
		
		MonoSingleton<BM_cAppController>.Instance.BM_SetUIResolution();

		// Unloads assets that are no longer referenced, such as leftovers from the previous scene.
		Resources.UnloadUnusedAssets();
	}


    //PVP는 페이드 인,아웃중 바로 PvpBattleScene에 진입하므로, 카메라가 변경됐을때 UI가 제대로 제위치하여 MyCharacter에 걸린 메모리를 해제하지 못하였으므로
    //이부분 메모리 해제 추가		
	void OnDestroy()
	{
		// Destroys downloaded ranking avatars when this object goes away; textures named Portrait
		// are kept.
		BM_ReleaseOtherUserAvatar();
	}
	
	void Start()
    {
       
	}
    
    void Update()
    {
	
		// Counts frames; the wrap below keeps the counter from overflowing int.
		iNetCheckCnt ++;
		if( iNetCheckCnt > 199999999)	iNetCheckCnt = 0;

		// Every 10th frame (PVPWAIT_TIME reused as the interval), the wifi sprite is set to match
		// m_bConnectNetwork.
		if( iNetCheckCnt%(PVPWAIT_TIME) == 0 )
		{
			if( MonoSingleton<BM_cAppController>.Instance.m_bConnectNetwork == true )
				sprNetCheck.spriteName = "UI_PVP_wifi_on";
			else
				sprNetCheck.spriteName = "UI_PVP_wifi_off";
		}
    }

    /// <summary>
    /// Called when the ranking SpringPanel finishes. A pull past 10% of the panel's clip height
    /// loads a new page: a positive offset loads the ranks before the first shown one, a negative
    /// offset loads those after the last. It chooses iStartShowRank from that first or last rank
    /// and requests the page with cbLoadNextRank_UserFace as callback.
    /// </summary>
    public void LoadNewRank()
    {
        // Only one page request runs at a time.
        if (bLoadNewRank) return;

		// There is nothing to page from when the grid is empty.
		if(cItemGrid_WeeklyPlayer.MaxCellData < 1) return;

		BM_cItemPVPPlayerRank cItem = null;

		// baseClipRegion.w is the clip height, so with a 500-unit panel the pull must exceed 50
		// units.
		if(cItemGrid_WeeklyPlayer.m_ReuseScrollView.GetComponent<SpringPanel>().v3Diff.y > (cItemGrid_WeeklyPlayer.m_ReuseScrollView.panel.baseClipRegion.w *  0.1f))
		{
			//10등 이상일때만 표시함.
			if(cItemGrid_WeeklyPlayer.m_listData.Count > 99 && 
			   (cItemGrid_WeeklyPlayer.m_listData[0] as BM_cItemPVPPlayerRank).iUserRank > 1)       //스크롤 위로 땡김
			{
				cItem           = cItemGrid_WeeklyPlayer.m_listData[0] as BM_cItemPVPPlayerRank;
                // Start of the page before the first shown rank, in steps of 10. First rank 31
                // gives (21/10*10) - 10 + 1 = 11, which is page 2. First rank 11 gives -9, which
                // the clamp below turns into 1.
                iStartShowRank  = ((cItem.iUserRank - PVPWAIT_TIME) / PVPWAIT_TIME * PVPWAIT_TIME) - PVPWAIT_TIME + 1;
                
                if (iStartShowRank < 1) iStartShowRank = 1;

                iScrollDirection    = -1;
                bLoadNewRank        = true;
			}
			else if((cItemGrid_WeeklyPlayer.m_listData[0] as BM_cItemPVPPlayerRank).iUserRank > 1) //스크롤뷰에 순위가 이미 10위안쪽이면 처리.
			{
				cItem           = cItemGrid_WeeklyPlayer.m_listData[0] as BM_cItemPVPPlayerRank;
                iStartShowRank  = ((cItem.iUserRank - PVPWAIT_TIME) / PVPWAIT_TIME * PVPWAIT_TIME) - PVPWAIT_TIME + 1;
                
                if (iStartShowRank < 1) iStartShowRank = 1;

				iScrollDirection    = -1;
                bLoadNewRank        = true;
			}
            else
            {
                // The list already starts at rank 1, so there is nothing earlier to load.
                iScrollDirection    = 0;
                return;
            }

		}
		else if(cItemGrid_WeeklyPlayer.m_ReuseScrollView.GetComponent<SpringPanel>().v3Diff.y < -(cItemGrid_WeeklyPlayer.m_ReuseScrollView.panel.baseClipRegion.w * 0.1f))
		{
			cItem           = cItemGrid_WeeklyPlayer.m_listData[cItemGrid_WeeklyPlayer.m_listData.Count-1] as BM_cItemPVPPlayerRank;
            // Start of the page after the last shown rank. Last rank 40 gives 40 + 1 + 0 = 41
            // (page 5); last rank 45 gives 40 + 1 + 10 = 51 (page 6).
            iStartShowRank  = ((cItem.iUserRank / PVPWAIT_TIME) * PVPWAIT_TIME) + 1 + ((cItem.iUserRank % PVPWAIT_TIME != 0) ? PVPWAIT_TIME : 0);
            
            iScrollDirection    = 1;
            bLoadNewRank        = true;     
		}

        if (bLoadNewRank)
        {
            // Pages are numbered from 1, as iStartShowRank / 10 + 1.
            MonoSingleton<BM_cNetwork>.Instance.StartNetwork(
            BM_cNetwork._eNET_ProtocolType.ePVP_GET_WEEKLY_DATA_REQ,
            iStartShowRank / PVPWAIT_TIME + 1,
            0,
            cbLoadNextRank_UserFace,                                        //callback이 필요함.
            null,
            null);
        }
    }
    
    /// <summary>
    /// 다음 This Weekly 로드
    /// </summary>
    public void cbLoadNextRank_UserFace()
    {
        // On success, loads avatars for the new entries in paging mode (type 1) and scrolls to
        // them: to the last 10 cells after paging down, to the top after paging up. bLoadNewRank
        // is cleared either way, so a failed load can be retried by pulling again.
        if (MonoSingleton<BM_cAppController>.Instance.m_bRankLoadSuccess == true)
        {
            BM_NetcbPVPRankerLoadAvatar(1);

            if (iScrollDirection > 0)
            {
                cItemGrid_WeeklyPlayer.SetPostion(cItemGrid_WeeklyPlayer.m_listData.Count - PVPWAIT_TIME);
            }
            else if (iScrollDirection < 0)
            {
                cItemGrid_WeeklyPlayer.SetPostion(0);
                
            }
        }

        bLoadNewRank = false;
    }

	// ContinuateMode 에서도 사용함
	public void UIButtonAni( GameObject goBtn )
	{
		// Plays Button_Ani unless it is already running, so repeated taps do not restart it.
		// Objects without an Animation are ignored.
		if( goBtn.GetComponent<Animation>() == null )	return;
		
		if (goBtn.GetComponent<Animation>().IsPlaying("Button_Ani") == false)
		{
			goBtn.GetComponent<Animation>().Play("Button_Ani");
		}
	}
	
	/// <summary>
	/// Same as UIButtonAni, but queues Button_Ani_nomal to play after Button_Ani finishes.
	/// </summary>
	public void UIButtonAniQueue( GameObject goBtn )
	{
		if( goBtn.GetComponent<Animation>() == null )	return;

		if (goBtn.GetComponent<Animation>().IsPlaying("Button_Ani") == false)
		{
			goBtn.GetComponent<Animation>().Play("Button_Ani");
			goBtn.GetComponent<Animation>().PlayQueued("Button_Ani_nomal");
		}
	}

	#region Event

	/// <summary>
	/// Opens the shared user-info popup with the player's own data. iPVPRanking and iRankPoint stay
	/// 0 until the BTN_Toggle_Rank callback has run.
	/// </summary>
	public void BTN_ViewMyPVPInfo()
	{
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true) return;

		MonoSingleton<BM_cAppController>.Instance.cPVPUserInfo.gameObject.SetActive (true);

		sTempPVPUserInfo = MonoSingleton<BM_cAppController>.Instance.sUserInfo;
		MonoSingleton<BM_cAppController>.Instance.cPVPUserInfo.SetData(
            iPVPRanking,
            sTempPVPUserInfo.lAccountIndex,
            sTempPVPUserInfo.sMyPvpData.iPVPTotalRP,
            sTempPVPUserInfo.sMyPvpData.iPVPWinCount,
            sTempPVPUserInfo.sMyPvpData.iPVPLoseCount,
            sTempPVPUserInfo.iChar0Star,
            sTempPVPUserInfo.lCharBag
            );
		
		string strTempNickName	= MonoSingleton<BM_cAppController>.Instance.sUserInfo.strUserName;
		MonoSingleton<BM_cAppController>.Instance.cPVPUserInfo.GetButtonData( strTempNickName, iRankPoint, (Texture2D)sMyInfo.myPortrait.mainTexture);
	}

	/// <summary>
	/// Applies the recommended cards as the deck and saves it to the server. With no
	/// recommendations, a message box is shown instead.
	/// </summary>
	public void BTN_RecomPVPCharacter()
    {
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true) return;

		if(MonoSingleton<BM_cCharacter>.Instance.m_lRecommCharBagIdx.Count < 1)
		{
			MonoSingleton<BM_cAppController>.Instance.OpenMsgBox( 200, 201, null,
			                                                      BM_eMsgboxType.eMSG_OK, null, null, null, false );
			                                                      
			return;
		}

        MonoSingleton<BM_cCharacter>.Instance.BM_AutoRecomSetting();
        BM_SetPVPDeck();
		
		// The disconnect retry counter is reset before each deck write.
		MonoSingleton<BM_cAppController>.Instance.m_iPvpDisConnectTryCnt = 0;
		MonoSingleton<BM_cNetwork>.Instance.StartNetwork( BM_cNetwork._eNET_ProtocolType.ePVP_DECK_WRITE_REQ, 0, 0, null, null, null );  
    }

    /// <summary>
    /// In the tutorial, only step 15 allows touching player faces.
    /// </summary>
    public void BTN_UserFaceToggle( GameObject goObject )
    {
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true) 
		{
			if(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx != 15)
				return;
		}

		BTN_TouchUserFace(ref goObject);
    }

    /// <summary>
    /// Opens the mode selection window. In the tutorial this happens only at step 15 with resume
    /// state 2, and then bWaitAct is also cleared.
    /// </summary>
    public void BTN_StartPVP()
    {
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true) 
		{
			if(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx == 15 && MonoSingleton<BM_cSceneController>.Instance.iTutorialResume == 2)
			{
				OpenWindow(ref goBeforeReady); //시작이랑 battleZone 모두 일단은 이걸 누르게 되므로 여기 표시 무방할듯.
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);
				MonoSingleton<BM_cSceneController>.Instance.bWaitAct = false;
			}
		}
		else
		{
			// 새로 추가된 ready 창
			OpenWindow(ref goBeforeReady); //시작이랑 battleZone 모두 일단은 이걸 누르게 되므로 여기 표시 무방할듯.
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);
		}
    }

	/// <summary>
	/// The button name picks the shop code passed to the buy popup: PVP_Item_05 gives 5 and
	/// PVP_Item_06 gives 8; any other name passes 0.
	/// </summary>
	public void BTN_BuyItem( GameObject goBtn )
	{
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true) return;

		// Ignored while a network reply is pending.
		if(MonoSingleton<BM_cNetwork>.Instance.bWaitResponse == true) return;	//구입은 네트워크 통신에 따른 차감.

		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);

		BM_cItemBuyBox cBuyBox = (Instantiate(MonoSingleton<BM_cAppController>.Instance.goPopup_ItemBuy) as GameObject).GetComponent<BM_cItemBuyBox>();

		int iBuyCode = 0;
		switch(goBtn.name)
		{
		case "PVP_Item_05":			//부스터
			iBuyCode = 5;
			break;
		
		case "PVP_Item_06":			//섞기
			iBuyCode = 8;
			break;
		}

		cBuyBox.Init(iBuyCode);
	}

	#region Matching
	/// <summary>
	/// Creates the matching popup for the current player count and keeps its root in
	/// goUiPVPMatchingBox. Other methods test that field for null to see whether matching is still
	/// shown.
	/// </summary>
	public void OpenMachingBox()
	{
		BM_cPvpMatcingBox cPvpMatchingBox  = (Instantiate(MonoSingleton<BM_cAppController>.Instance.goPVPMatchingBox) as GameObject).GetComponent<BM_cPvpMatcingBox>();
        cPvpMatchingBox.BM_OpenMsgBox(MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount);
        
		goUiPVPMatchingBox = cPvpMatchingBox.thisObject;
	}

	/// <summary>
	/// Shows the battle zone match filling up. After a random wait of 0.2–2 s the second player
	/// appears; in 3-player games a third appears after another random wait. After
	/// PVP_BATTLE_MATHING_DELAY_TIME it calls BM_GoReadyPlay. Each wait checks goUiPVPMatchingBox
	/// every frame and stops if the box was closed.
	/// </summary>
	public IEnumerator coShowBattleMatcing()
	{
		// With m_bNetPlayAgain set, the animation is skipped and BM_GoReadyPlay shows its own
		// message.
		if(MonoSingleton<BM_cAppController>.Instance.m_bNetPlayAgain)	//구글지갑 정보의 연결된 정보가 틀리게 될 경우 매칭 성사가 온다.
		{
			BM_GoReadyPlay();
			yield break;
		}

		#region NonContinuateMode

        BM_cPvpMatcingBox cMatchingBox = goUiPVPMatchingBox.GetComponent<BM_cPvpMatcingBox>();
        // Cancelling is allowed while the box is still filling; the close button is hidden once
        // the last player appears.
        cMatchingBox.goBtnClose.SetActive(true);
		cMatchingBox.lbMsg.text = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]{MonoSingleton<BM_cAppController>.Instance.sLanguage[PVPWAIT_TIME][63].strOutString,".","(",1,"/",MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount,")"});

		float fRand	= UnityEngine.Random.Range(0.2f, 2.0f);

		float fTime	= 0;
		while(fRand > fTime)
		{
			fTime	+= Time.deltaTime;

			if(goUiPVPMatchingBox == null) yield break;

			yield return null;
		}

		if(goUiPVPMatchingBox == null) yield break;

		cMatchingBox = goUiPVPMatchingBox.GetComponent<BM_cPvpMatcingBox>();
		cMatchingBox.goPlayers[1].SetActive(true);
		cMatchingBox.BM_SetPvpMatchingPlayerData(1); 
		cMatchingBox.lbMsg.text = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]{MonoSingleton<BM_cAppController>.Instance.sLanguage[PVPWAIT_TIME][63].strOutString,".","(",2,"/",MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount,")"});

		// iPVPPlayerCount is 3 for Button_Battle and 2 for Button_Battle2.
		if(MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount > 2)
		{
			fRand	= UnityEngine.Random.Range(0.2f, 2.0f);
			
			fTime	= 0;
			while(fRand > fTime)
			{
				fTime	+= Time.deltaTime;
				if(goUiPVPMatchingBox == null) yield break;
				yield return null;
			}
			if(goUiPVPMatchingBox == null) yield break;
			
			cMatchingBox = goUiPVPMatchingBox.GetComponent<BM_cPvpMatcingBox>();
            cMatchingBox.goBtnClose.SetActive(false);
			cMatchingBox.goPlayers[2].SetActive(true);          
			cMatchingBox.BM_SetPvpMatchingPlayerData(2); 

			cMatchingBox.lbMsg.text = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]{MonoSingleton<BM_cAppController>.Instance.sLanguage[PVPWAIT_TIME][63].strOutString,".","(",3,"/",MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount,")"});
		}
        else
        {
            cMatchingBox.goBtnClose.SetActive(false);
        }

		// Fixed final delay, with the same check that stops if the box was closed.
		fTime = 0;
		while(PVP_BATTLE_MATHING_DELAY_TIME > fTime)
		{
			fTime	+= Time.deltaTime;
			if(goUiPVPMatchingBox == null) yield break;
			yield return null;
		}
		if(goUiPVPMatchingBox == null) yield break;

		BM_GoReadyPlay();

		#endregion
	}

	/// <summary>
	/// Cancels battle zone matching. It clears the pending-response flag, closes the box and, when
	/// a room number is held, asks the server to reset the room for the current mode. Setting the
	/// cancel state to 2 stops FindBattleMatchAgain, and the retry already queued is cancelled.
	/// </summary>
	public IEnumerator coCancelFindPVPBattle()
	{
		MonoSingleton<BM_cNetwork>.Instance.bWaitResponse	=	false;
		
		if(goUiPVPMatchingBox != null)
		{
			goUiPVPMatchingBox.GetComponent<BM_cPvpMatcingBox>().ClosePopup();
			goUiPVPMatchingBox = null;
		}
		
		if(string.IsNullOrEmpty(MonoSingleton<BM_cAppController>.Instance.m_strBattlePVPRoomNum) == false)
		{
			switch(MonoSingleton<BM_cAppController>.Instance.m_iPVPMode)
			{
			case 0:
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_RESET_ROOM_REQ, 0, 0, null, MonoSingleton<BM_cAppController>.Instance.m_strBattlePVPRoomNum, null);
				break;
			case 1:
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_RESET_ROOM2_REQ, 0, 0, null, MonoSingleton<BM_cAppController>.Instance.m_strBattlePVPRoomNum, null);
				break;
			}
		}

		MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount	= 0;
		m_iPvpCancelMatching	= 2;
		CancelInvoke("InvFindBattleMatchAgainDelay");
		yield break;
	}

	/// <summary>
	/// Ignored while a matching box is open, so a double tap cannot start two searches.
	/// </summary>
	public void BTN_BattleMode(GameObject goBtn)
	{
		if(goUiPVPMatchingBox != null) return;

		switch(goBtn.name)
		{
		case "Button_Battle":
			MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount      = 3;
			MonoSingleton<BM_cAppController>.Instance.m_iPVPMode			= 0;
			break;
		case "Button_Battle2":
			MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount       = 2;
			MonoSingleton<BM_cAppController>.Instance.m_iPVPMode			= 1;
			break;
		}

		Start_BattleMode();
	}

	/// <summary>
	/// With no time-limited heart, no active event and no blue or bonus hearts, only the charge
	/// popup opens. Otherwise it resets the cancel state, opens the matching box, sets the room
	/// status to -1 and the found count to 1, then checks the battle zone.
	/// </summary>
	public void Start_BattleMode()
	{
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);
		if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.bTimeLimitHeart == false 
			&& MonoSingleton<BM_cAppController>.Instance.m_sEventData.iIsActiveCurEvent == 0 
			&& MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBlueHeart <= 0
			&& MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBlueBonusHeart <= 0)
		{
			cHeartBuyBoxPVP = ((Instantiate(Resources.Load("Prefab/Popup_HeartChargePVP")) as GameObject).GetComponent<BM_cHeartBuyBox>());
			cHeartBuyBoxPVP.transform.position = new Vector3(0, 0, 0);
			return;
		}
		
		// 0 lets the matching loops run again after an earlier cancel.
		m_iPvpCancelMatching = 0;
		
		OpenMachingBox();

		m_iBattlePVPStatusServer		= -1;
		iPvpMatchPersonCnt			=  1;
		
		StartNet_CheckBattle();
	}

	/// <summary>
	/// The callback treats the battle zone as closed when its end time is before server time or its
	/// status is below 1. In that case it closes the matching box and shows a message if none is
	/// open; otherwise matching begins.
	/// </summary>
	public void StartNet_CheckBattle()
	{
		MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_CHECKBATTLE_REQ , 0,0, delegate() 
		{
			//대결 완료됨.
			if(m_lBattlePVPEndtime < MonoSingleton<BM_cAppController>.Instance.m_lServerTime ||
			   m_iBattlePVPStatusServer < 1)	//대결완료됨 메세지박스
			{
				// 매칭창을 닫는다(끈다.)
				if(goUiPVPMatchingBox != null)
				{
					goUiPVPMatchingBox.GetComponent<BM_cPvpMatcingBox>().ClosePopup();
					goUiPVPMatchingBox = null;
				}
				
				if(MonoSingleton<BM_cAppController>.Instance.lMsgBox.Count == 0)
				{
					MonoSingleton<BM_cAppController>.Instance.OpenMsgBox( 275,277, null, BM_eMsgboxType.eMSG_OK,null, null, null, false);
				}
			}
			else FindBattleMatchAgain();
		} , null,null);
	}


	/// <summary>
	/// Used as the matching request callback. The 1 s Invoke spaces out retries, so
	/// FindBattleMatchAgain runs once per reply.
	/// </summary>
	private void FindBattleMatchAgainDelay()
	{
		Invoke("InvFindBattleMatchAgainDelay", 1.0f);
	}

	/// <summary>
	/// Invoked by name; the string in CancelInvoke must match this method name.
	/// </summary>
	private void InvFindBattleMatchAgainDelay()
	{
		FindBattleMatchAgain();
	}

	/// <summary>
	/// One step of the battle zone matching loop. It stops when the back button was used, when the
	/// weekly season has ended (closing the box and sending the player to the lobby after a
	/// message), or when the cancel state is 2 or more. Otherwise it sends the matching request for
	/// the current mode and refreshes the waiting text.
	/// </summary>
	public void FindBattleMatchAgain()
	{
		if(MonoSingleton<BM_cAppController>.Instance.bPushBackButton)	//누르고 나가버림.
		{
			return;
		}

		//시즌종료.
		if(MonoSingleton<BM_cAppController>.Instance.lPvpWeeklyExpiretime < MonoSingleton<BM_cAppController>.Instance.m_lServerTime)
		{
			if(goUiPVPMatchingBox != null)
			{
				goUiPVPMatchingBox.GetComponent<BM_cPvpMatcingBox>().ClosePopup();
				goUiPVPMatchingBox = null;
			}

			MonoSingleton<BM_cAppController>.Instance.OpenMsgBox( 275, 288, null, BM_eMsgboxType.eMSG_OK,null, delegate() {
				MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eLOBBY, true);
			}, null, false );	

			return;
		}

		// Already cancelled, so no request is sent.
		if(m_iPvpCancelMatching > 1)	return;

		switch(MonoSingleton<BM_cAppController>.Instance.m_iPVPMode)
		{
		case 0:
			MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_MATCHING_REQ, 0, 0, FindBattleMatchAgainDelay , null, null);
			break;
		case 1:
			MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_MATCHING2_REQ, 0, 0, FindBattleMatchAgainDelay , null, null);
			break;
		}

		string strSymbol = null;
		// The dots cycle with iPvpMatchingCnt: 0 gives ".", 1 gives "..", 2 gives "...", and 3
		// gives "." again.
		switch(iPvpMatchingCnt%3)
		{
			case 0:		strSymbol = ".";	break;
			case 1:		strSymbol = "..";		break;
			case 2:		strSymbol = "...";	break;
		}
		if(goUiPVPMatchingBox != null)
		{
			UILabel lbText = goUiPVPMatchingBox.transform.FindChild("Popup_BG/MsgText").GetComponent<UILabel>();
			lbText.text = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[] {
				MonoSingleton<BM_cAppController>.Instance.sLanguage[PVPWAIT_TIME][63].strOutString, strSymbol, "(",iPvpMatchPersonCnt,"/",MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount,")"
			});
			// Counted only while the box exists, so the dots advance once per visible refresh.
			iPvpMatchingCnt++;
		}

	}

	/// <summary>
	/// Starts normal-mode matching for 2 or 4 players, with the same heart check as
	/// Start_BattleMode. In the tutorial at step 15 with resume state 3, only the 2-player button
	/// works: it drops two depths and opens the ready window directly. Otherwise it opens a
	/// cancelable message box wired to coCancelFindPVP and starts matching. With 4 players it first
	/// asks for a pre-room check; with 2 players it calls FindMatchAgain.
	/// </summary>
	public void BTN_PlayMode(GameObject goBtn)
	{
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);

        if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.bTimeLimitHeart == false
            && MonoSingleton<BM_cAppController>.Instance.m_sEventData.iIsActiveCurEvent == 0
            && MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBlueHeart <= 0
            && MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBlueBonusHeart <= 0)
        {
			cHeartBuyBoxPVP                    = (Instantiate(Resources.Load("Prefab/Popup_HeartChargePVP")) as GameObject).GetComponent<BM_cHeartBuyBox>();
            cHeartBuyBoxPVP.transform.position = new Vector3(0, 0, 0);
            return;
        }

		switch(goBtn.name)
		{
		case "Button_2Man":
			// Any other button name leaves iPlayersInGame at its previous value.
			iPlayersInGame = 2;
			break;
		case "Button_4Man":
			iPlayersInGame = 4;
			break;
		}

		//0 버튼별 2명 4명 셋팅
		MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount = iPlayersInGame;
        		
        //1. cancel
        m_iPvpCancelMatching     = 0;
		// Remembered so BTN_Close can reopen the mode window later.
		goMemUIObject                   = goBeforeReady;
        iPvpMatchingCnt                 = 0;
		iPvpMatchPersonCnt				= 1;

		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true)
		{
			if(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx == 15 && MonoSingleton<BM_cSceneController>.Instance.iTutorialResume == 3)
			{
				if(iPlayersInGame == 4) return;

				MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount = 2;		//2명 준비로 세팅.

				goMemUIObject.SetActive(false);
				// Two decrements, then the increment in OpenWndSetting, leave the depth one lower
				// than before.
				UIDepth --;
				UIDepth --;

				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);
				// 바로 매칭 창으로 결과를 반환하는 함수로 변경
				OpenWindow(ref goPlayReady);
				MonoSingleton<BM_cSceneController>.Instance.bWaitAct	= false;
			}
		}
		else
		{
		  // The message box title key depends on the player count: 62 for 2 players, 67 otherwise.
		  int iCancelKeyOnMatchingBox    = (iPlayersInGame == 2 ? 62 : 67);     // 취소키
  
		  MonoSingleton<BM_cAppController>.Instance.OpenMsgBox( iCancelKeyOnMatchingBox, 63, null, BM_eMsgboxType.eMSG_CANCEL,out goUiPVPMsgBox  /*정보*/, delegate()
		  {
			  StartCoroutine(coCancelFindPVP());
		  }, null, true );
		  //4. 최종 매칭. 매칭신청
		  m_pvpMatchingSendCnt		= 0;
		  
		  //4보드일경우 
		  switch(goBtn.name)
		  {
		  case "Button_4Man":
			  //대결가능인원체크.
			  int iMapType	= 3;		//일반맵 2명 3명 4인 구분
			  // Map type sent with the pre-room check: 3 in mode 0, 7 in mode 1.
			  switch(MonoSingleton<BM_cAppController>.Instance.m_iPVPMode)
			  {
			  case 0:	iMapType	= 3;	break;
			  case 1:	iMapType	= 7;	break;
			  }
			  MonoSingleton<BM_cNetwork>.Instance.StartNetwork( BM_cNetwork._eNET_ProtocolType.ePVP_4MATCHING_PREROOM_CHECK_REQ, iMapType , 0, null, null, null ); 
			  break;
		  default:
			  FindMatchAgain();
			  break;
		  }
		}
	}

	/// <summary>
	/// Runs once per search; later calls exit while the cancel state is above 0. It sets state 1,
	/// calls FindMatchAgain once more and waits for the state to reach 2 or more; at 3 or more it
	/// exits. Otherwise it sends the cancel request for the current mode, or, when offline, closes
	/// the message box and clears the player count.
	/// </summary>
	public IEnumerator coCancelFindPVP()
	{
		if(m_iPvpCancelMatching > 0) yield break;
		
		m_iPvpCancelMatching	= 1;
		
		FindMatchAgain();
		
		// Waits for other code, such as coCancelFindPVPBattle, to set the state to 2.
		while(m_iPvpCancelMatching < 2)
		{
			yield return null;
		}

		if(m_iPvpCancelMatching >= 3) yield break;

		MonoSingleton<BM_cNetwork>.Instance.bWaitResponse	=	false;

		// Marks a cancel in progress; the offline branch uses it to decide whether to close the
		// message box.
		MonoSingleton<BM_cAppController>.Instance.m_NetPvpCancelMatchingPos = true;
		if(MonoSingleton<BM_cAppController>.Instance.m_bConnectNetwork == true)
        {
            switch(MonoSingleton<BM_cAppController>.Instance.m_iPVPMode)
            {
            case 0:
                MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_CANCEL_MATCHING_REQ, MonoSingleton<BM_cAppController>.Instance.BM_GetPvpType(), 0, null, MonoSingleton<BM_cAppController>.Instance.sUserInfo.strSessionID);
                break;
            case 1:
                MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_CANCEL_ATTMATCHING_REQ, MonoSingleton<BM_cAppController>.Instance.m_iPvpServerAttMode, 0, null, MonoSingleton<BM_cAppController>.Instance.sUserInfo.strSessionID);
                break;
            }
        }
		else
		{
			if(MonoSingleton<BM_cAppController>.Instance.m_NetPvpCancelMatchingPos == true && goUiPVPMsgBox != null)
			{
				goUiPVPMsgBox.GetComponent<BM_cMessageBox>().ClosePopup();
			}

			MonoSingleton<BM_cAppController>.Instance.m_NetPvpCancelMatchingPos	= false;

			MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount			= 0;
		}
		
		// Also stops a FindMatch retry already scheduled 3 s ahead.
		CancelInvoke("InvFindMatchAgain");
	}
	
	/// <summary>
	/// Shows a reward ad. It is ignored in the tutorial, when the connection check opens a message
	/// box, or within 2 s of the last tap; the 2 s window is tracked by the pending
	/// CheckTouchNetDelay invoke.
	/// </summary>
	public void BTN_ShowVungleAD()
	{
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true) return;
		if(MonoSingleton<BM_cAppController>.Instance.BM_CheckNetworkconnectMsgBox(true) == true)	return;
		
		if(IsInvoking("CheckTouchNetDelay") == true)	return;
		Invoke("CheckTouchNetDelay", 2.0f);

		MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHKBIT2_REQ, 0, 0, delegate() 
		{ 
			StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_coProcessTouchAdv(3));
		}, null, null);
	}


	/// <summary>
	/// Has no body. Only its pending Invoke matters, as a 2 s tap guard tested with IsInvoking.
	/// </summary>
	void CheckTouchNetDelay()
	{
	}

	/// <summary>
	/// One step of the normal and attack matching loop. It has the same stop conditions as
	/// FindBattleMatchAgain, then sends a matching request whose callback is FindMatch. FindMatch
	/// either continues to the ready flow or schedules another step after 3 s. Each request raises
	/// m_pvpMatchingSendCnt.
	/// </summary>
	public void FindMatchAgain()
	{
		if(MonoSingleton<BM_cAppController>.Instance.bPushBackButton)
		{
			return;
		}

		//시즌종료.
		if(MonoSingleton<BM_cAppController>.Instance.lPvpWeeklyExpiretime < MonoSingleton<BM_cAppController>.Instance.m_lServerTime)
		{
			if(goUiPVPMsgBox != null) goUiPVPMsgBox.GetComponent<BM_cMessageBox>().ClosePopup();

			MonoSingleton<BM_cAppController>.Instance.OpenMsgBox( 275, 288, null, BM_eMsgboxType.eMSG_OK,null, delegate() {
				MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eLOBBY, true);
			}, null, false );	
			
			return;
		}

		if(m_iPvpCancelMatching > 1)	return;

		switch(MonoSingleton<BM_cAppController>.Instance.m_iPVPMode)
		{
		case 0:
			// Mode 0 picks the 4-player or the 2-player request from iPVPPlayerCount.
			if( MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount >= 4)
			{
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_4LOWMACHING_REQ, 0, 0, FindMatch, null, null);
			}else{
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_2LOWMACHING_REQ, 0, 0, FindMatch, null, null);
			}
			m_pvpMatchingSendCnt ++;
			break;

		case 1:
			//클라상에서 매칭카운팅을 적절하게 해줌.
			if( MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount >= 4)
			{
				// Mode 1 passes the queue through m_iPvpServerAttMode: 3 for 4 players, 1
				// otherwise.
				MonoSingleton<BM_cAppController>.Instance.m_iPvpServerAttMode = 3;
			}
			else{
				MonoSingleton<BM_cAppController>.Instance.m_iPvpServerAttMode = 1;
			}
			
			m_pvpMatchingSendCnt ++;
			MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_ATTMACHING_REQ, 0, 0, FindMatch, null, null);
			break;
		}

		string strSymbol = null;
		switch(iPvpMatchingCnt%3)
		{
			case 0:		strSymbol = ".";	break;
			case 1:		strSymbol = "..";		break;
			case 2:		strSymbol = "...";	break;
		}
		if(goUiPVPMsgBox != null)
		{
			UILabel lbText = goUiPVPMsgBox.transform.FindChild("Popup_BG/MsgText").GetComponent<UILabel>();
			lbText.text = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[] {
				MonoSingleton<BM_cAppController>.Instance.sLanguage[PVPWAIT_TIME][63].strOutString, strSymbol, "(",iPvpMatchPersonCnt,"/",MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount,")"
			});
			iPvpMatchingCnt++;
		}
	}


		/// <summary>
		/// START PVP CONTINUATE MODE
		/// </summary>
		public void BM_GoReadyPlay()
		{

			// Closes the matching UI of the flow in use: stage 1 closes the message box from
			// BTN_PlayMode, stage 2 closes the battle zone box.
			switch(MonoSingleton<BM_cAppController>.Instance.m_iPVPSelStage)
			{
				case 1:
					// Stage 1 expects the message box from BTN_PlayMode to still be open.
					goUiPVPMsgBox.GetComponent<BM_cMessageBox>().ClosePopup();
					break;
				case 2:
					if(goUiPVPMatchingBox != null)
					{
						goUiPVPMatchingBox.GetComponent<BM_cPvpMatcingBox>().ClosePopup();
						goUiPVPMatchingBox = null;
					}
					break;
			}
			
			// Closes the mode window before the ready window opens; BTN_Close does nothing in the
			// tutorial.
			BTN_Close(goBeforeReady);//또는 기존 goReady를 닫아버린다. OFF 매칭이 되면  UI wait fake타임이나 주고..

			// Recommendations and map icons must be ready before OpenWndSetting reads
			// m_strPvpCtrlTexName.
			BM_SetPvpRecomm();
			
			// When m_bNetPlayAgain is set, the player gets a message and is sent back to the lobby
			// instead of the ready window.
			if(MonoSingleton<BM_cAppController>.Instance.m_bNetPlayAgain == true)	//구글지갑정보가 틀리게 들어왔으면 별도의 팩업으로 안내
			{
				MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(182, 46, null, BM_eMsgboxType.eMSG_ONLYOK, null, delegate () 
				{ 
					MonoSingleton<BM_cAppController>.Instance.BM_GoIngameFPVPLobby(true);
				}, null, false);
				
				return;
			}



			// The ready window appears after OpenWndSetting's 0.5 s delay.
			OpenWindow(ref goPlayReady);	
	    }

		/// <summary>
		/// NONCONTINUATE MODE START PVP
		/// </summary>

        public void FindMatch()
        {
			// Callback of each matching request. It returns on cancel state 2 or the back button.
			// Once bGetAllPvpPlayer is set and the matching message box is still open, it requests
			// the map number for the mode and continues with BM_GoReadyPlay; while the flag is
			// unset, it schedules FindMatchAgain in 3 s.
			if(m_iPvpCancelMatching == 2)	
			{
				return; //이탈버튼 클릭
			}

			if(MonoSingleton<BM_cAppController>.Instance.bPushBackButton)
			{
				return;
			}
			

	        if (bGetAllPvpPlayer == true)
	        {
		        // If the box was closed in the meantime, the loop ends here without a request.
		        if (goUiPVPMsgBox != null)  //매칭창.	==> if는 순서가 중요함.
		        {
		            switch (MonoSingleton<BM_cAppController>.Instance.m_iPVPMode)
		            {
		            case 0:
		                MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_GETMAPNO_REQ,
		                                                                  0, 0,
		                                                                  () =>
		                                                                  {
												// 맵 파일을 얻어온 후 바로 매칭 창을 여는 함수로 변경
												BM_GoReadyPlay();
		                                                                  }, null, null);
		                break;
		            case 1:
		                MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_GETATTMAPNO_REQ,
		                                                                  0, 0,
		                                                                  () =>
		                                                                  {
												// 맵 파일을 얻어온 후 바로 매칭 창을 여는 함수로 변경
												BM_GoReadyPlay();
		                                                                  }, null, null);
		            
		                break;
		            }
		        }
	        }
	        else
	        {
	            // The name string must match the CancelInvoke in coCancelFindPVP.
	            Invoke("InvFindMatchAgain", 3.0f);
	        }
        }
        void InvFindMatchAgain()
        {
            FindMatchAgain();
        }


    #endregion

	#region OpenBtnEvent
	public  void BTN_OpenRewardView()
	{
	    // Opens the reward list; ignored in the tutorial or when it is already shown.
	    if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true) return;        //리워드창오픈.
	    if (goReward.activeInHierarchy == true) return;

		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);

		// OpenWindow only starts a coroutine, so bUIChange is already false again by the time
		// OpenWndSetting runs.
		bUIChange = true;
		OpenWindow(ref goReward);
		bUIChange = false;
	}

    #endregion 
	#endregion
	#endregion

    #region NetworkCallback

    //서버로부터 주간 유저 정보 받아옴.
    
    /// <summary>
    /// PVP Ranker avatar 홀더에 저장
    /// </summary>
    /// <param name="iType">I type.</param>
    public void BM_NetcbPVPRankerLoadAvatar(int iType = 0)
	{
		// Type 0 (full reload) first destroys old avatars and maps the first 10 list entries to
		// m_alPvpRankerAccountIdx. Type 1 (paging) maps only the 10 newly loaded entries: the last
		// ones when paging down, the first when paging up. It then requests the profile ids, and
		// the callback resets the paging state.
		if(iType == 0) BM_ReleaseOtherUserAvatar();
		
		if(cItemGrid_WeeklyPlayer.m_listData != null && cItemGrid_WeeklyPlayer.m_listData.Count > 0)
		{
			BM_cItemPVPPlayerRank cItem = null;

			// All 10 slots are zeroed first, so slots left unfilled hold no stale account.
			for(int i = 0; i < PVPWAIT_TIME; i ++)	MonoSingleton<BM_cAppController>.Instance.m_alPvpRankerAccountIdx[i] = 0;

			for(int i = 0; i < cItemGrid_WeeklyPlayer.m_listData.Count; i ++)
			{
				cItem = cItemGrid_WeeklyPlayer.m_listData[i] as BM_cItemPVPPlayerRank;

				if(iType == 0) 
				{
					if(i < PVPWAIT_TIME)	
					{
						MonoSingleton<BM_cAppController>.Instance.m_alPvpRankerAccountIdx[i] 	= cItem.lPvpRankAccountIndex;
					}
				}
				else
				{
					if(iScrollDirection > 0)
					{
                        // Offset of the new page when paging down. With 100 entries it is 89 + 0,
                        // so entries 90–99 fill slots 0–9; with 95 entries it is 84 + 5 = 89, so
                        // entries 90–94 fill slots 0–4.
                        if (i > ((cItemGrid_WeeklyPlayer.m_listData.Count - PVPWAIT_TIME) - 1 + (100 - cItemGrid_WeeklyPlayer.m_listData.Count) % PVPWAIT_TIME))
                        {
                            if (cItem == null) continue;
                            // Entries without an account index leave their slot at 0.
                            if (cItem.lPvpRankAccountIndex < 1) continue;

                            MonoSingleton<BM_cAppController>.Instance.m_alPvpRankerAccountIdx[i - ((cItemGrid_WeeklyPlayer.m_listData.Count - PVPWAIT_TIME) - 1 + (100 - cItemGrid_WeeklyPlayer.m_listData.Count) % PVPWAIT_TIME) - 1]
                                = cItem.lPvpRankAccountIndex;
                        }
					}
					else if(iScrollDirection < 0)
					{
						if(i < PVPWAIT_TIME)	
						{
							MonoSingleton<BM_cAppController>.Instance.m_alPvpRankerAccountIdx[i] 	= cItem.lPvpRankAccountIndex;
						}
					}                    
				}
			}
			
			MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_GET_WEEKLY_DATA_FBID_REQ, 0,0, delegate() 
			{
                iScrollDirection = 0;
                bLoadNewRank = false;
            }, null,null);
        }
	}

	#endregion

	public void BTN_Toggle_Rank(GameObject goBtn)
	{
		// Only the first call does anything, because it sets bFinishLoadRank. If the toggle is on,
		// it requests the player's rank, fills the profile panel and chains a request for the
		// current ranking page, whose callback does a full avatar load. The reset notice is
		// refreshed on that first call whether or not the toggle is on.
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true) return;
		//Rank Info 화면 갱신.
		if(bFinishLoadRank == true) return;
		bFinishLoadRank = true;

		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);
		//Rank info setting.
		if(goBtn.GetComponent<UIToggle>().value == true)
		{
			MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_GET_MY_RANK_REQ, 0,0, delegate() 
			{
                iRankPoint                      = MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPvpWeeklyRP;
                sMyInfo.lbRankScore.text        = iRankPoint.ToString();
                iPVPRanking                     = MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPRanking;

                string strWinLoseTerm        = MonoSingleton<BM_cAppController>.Instance.sLanguage[PVPWAIT_TIME][31].strOutString;
                // The language string holds #16 and #17 placeholders for wins and losses.
                if (strWinLoseTerm.Contains("#16")) strWinLoseTerm = strWinLoseTerm.Replace("#16", MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPWinCount.ToString());
                if (strWinLoseTerm.Contains("#17")) strWinLoseTerm = strWinLoseTerm.Replace("#17", MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPLoseCount.ToString());                
                
				// 예외처리 복사..
				int iTMPWinRation = 0;
				// Win rate in whole percent by integer division: 7 wins and 3 losses give 700 / 10
				// = 70. With no games played it stays 0.
				if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPWinCount+MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPLoseCount > 0)
				{
					iTMPWinRation = (100 * MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPWinCount
					                            /
					                            (MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPWinCount
					                             +
					                             MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPLoseCount));
				}
				
				sMyInfo.lbWinLose.text       = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[] { iTMPWinRation, "%", strWinLoseTerm});
                sMyInfo.lbMyLevel.text       = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[] { "LV.", MonoSingleton<BM_cAppController>.Instance.BM_GetRankStepFRankScore(
                                                                                                                MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPTotalRP) });

                // Ranks 1–3 show sprite UI_PVP_Trophy_0 plus the rank, such as UI_PVP_Trophy_02.
                // Rank 0 shows "-" with sprite UI_PVP_Trophy_00, and rank 4 and up show only the
                // number.
                if (iPVPRanking < 4)
                {
                    if (iPVPRanking == 0) sMyInfo.lbRankOrder.text = "-";
                    else sMyInfo.lbRankOrder.text = "";
                    sMyInfo.sprRankTropy.enabled = true;
                    sMyInfo.sprRankTropy.spriteName = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[] { "UI_PVP_Trophy_0", iPVPRanking });
                }
                else
                {
                    sMyInfo.lbRankOrder.text = iPVPRanking.ToString();
                    sMyInfo.sprRankTropy.enabled = false;
                }
                
                // iStartShowRank is 1 unless paging changed it, which gives page 1.
                MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_GET_WEEKLY_DATA_REQ,
                    iStartShowRank / PVPWAIT_TIME + 1, 0, 
                    delegate()
                    {
                        BM_NetcbPVPRankerLoadAvatar(0);
                    }
                    , null, null);
            });
		}

		StartCoroutine(BM_SetPVPResetNotice()); 
    }

	/// <summary>
	/// Writes the booster and shuffle counts, then the shop price and amount for each item in
	/// PVP_Item_List. Child 0 uses shop entry 24 and child 1 uses entry 30; any further child
	/// reuses 30 because iItemLoader keeps its last value. The amount shows as "base + bonus" when
	/// a bonus exists, otherwise as the total.
	/// </summary>
	public void SetPVPItemCount(int iAmount, int iAmount2)
	{
	    UILabel lbTempAmount    = goBeforeReady.transform.FindChild("BoosterCount_Back/lbBoosterPotionCount").GetComponent<UILabel>();
	    // Counts show as "*" followed by the number, such as *3.
	    lbTempAmount.text       = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[] { "*", iAmount });

	    lbTempAmount            = goBeforeReady.transform.FindChild("BoosterCount_Back/lbShuffleCount").GetComponent<UILabel>();
	    lbTempAmount.text       = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[] { "*", iAmount2 });

	    //잼 정보 셋팅.
	    Transform trPVPItemList     = goBeforeReady.transform.FindChild("PVP_Item_List");
	    int       iItemLoader       = 0;
	    for (int i = 0; i < trPVPItemList.childCount; i++)
	    {
	        switch (i)
	        {
	        case 0:
				iItemLoader = 24;
	            break;

	        case 1:
				iItemLoader = 30;
	            break;
	        }

			BM_sShopData     stTempShopData = MonoSingleton<BM_cAppController>.Instance.m_asShopData[iItemLoader];
	        
			trPVPItemList.GetChild(i).GetChild(2).GetComponent<UILabel>().text = stTempShopData.iGemCount.ToString();
	        if (stTempShopData.iBonusCount <= 0)
	        {
				trPVPItemList.GetChild(i).GetChild(3).GetComponent<UILabel>().text = stTempShopData.iTotAmount.ToString();
	        }
	        else
	        {
				trPVPItemList.GetChild(i).GetChild(3).GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[] { stTempShopData.iAmount, " + ", stTempShopData.iBonusCount });
	        }
        

	        switch (i)
	        {
	        case 0:
				// The description text is written directly rather than taken from sLanguage.
				trPVPItemList.GetChild(i).GetChild(4).GetComponent<UILabel>().text = "(경험치 50% 증가)";
	            break;

	        case 1:
				trPVPItemList.GetChild(i).GetChild(4).GetComponent<UILabel>().text = "(모든 쿠키 위치 변경)";
	            break;
	        }
	    }
        
	}
	/// <summary>
	/// Opens the character UI for a deck slot; blocked in the tutorial and while another player's
	/// panel is viewed. The slot is the digit at the 10th character of the button name minus 1, so
	/// a 2 there means slot 1. Locked slots are ignored.
	/// </summary>
	public void BM_cOpenCharUI(GameObject goBtn)
	{
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true) return;
		if(iViewIndex > 0) return;
		int iChangeIdx = int.Parse(goBtn.name.Substring( 9, 1)) - 1;

		if( MonoSingleton<BM_cCharacter>.Instance.IsOpenCharSlot[iChangeIdx] == false) return;
		UIDepth ++;
		cCharUI.gameObject.SetActive(true);
	}

	/// <summary>
	/// Refreshes the ready window's deck slots from the player's bag. It does nothing unless the
	/// ready window and all slot objects are active; locked slots are skipped and empty ones
	/// cleared.
	/// </summary>
	public void BM_SetPVPDeck()
	{
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true) return;
		if(goPlayReady.activeInHierarchy == false) return;

		bool bTmp = true;
		for(int i = 0; i < goCharSlot.Length; i ++)
		{
			if(goCharSlot[i].activeInHierarchy == false)
			{
				bTmp = false; break;
			}
		}

		if(bTmp)
		{
			for(int i = 0; i < goCharSlot.Length; i ++)
			{
				Transform trSlot = goCharSlot[i].transform;

				if(MonoSingleton<BM_cCharacter>.Instance.IsOpenCharSlot[i] == false) continue;

				// A negative bag index means the slot has no card.
				if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[i] < 0)
				{
					trSlot.GetChild(0).GetComponent<UISprite>().enabled		= false;
					trSlot.GetChild(1).GetComponent<UITexture>().mainTexture	= null;
					trSlot.GetChild(3).GetComponent<UILabel>().text				= "";
				}
				else
				{
					// The image uses charIndex / 5, so 17 gives image 3; the rank label reads
					// sCharacterStatus at the full index.
					int iSlotIndex						= MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[(int)MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[i]].charIndex;

					trSlot.GetChild(0).GetComponent<UISprite>().enabled		= true;
					trSlot.GetChild(1).GetComponent<UITexture>().mainTexture 	= MonoSingleton<BM_cAppController>.Instance.sprCharImage[iSlotIndex/5].texture;
					trSlot.GetChild(3).GetComponent<UILabel>().text				= MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iSlotIndex].iRank.ToString();
				}
			}
		}
	}

	//볼스타 아이콘 밋, 비벌 등 효과 돌림
	public IEnumerator SetAdEff()
	{
		// Cycles the ad button's reward particle through sprites UI_Collection_Eff_01 to _03 every
		// 0.2 s. It hides the particle and stops once iAdvCount3 drops below 1. Only the 0_PVP
		// scene name looks up the sprite.
		UISprite sprite= null;
		switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
			case "0_PVP":
				sprite = goBtnVungle.transform.FindChild("Button_Top_MiniMap_UISprite/Count_Back/RewardParticle").GetComponent<UISprite>();
				if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iAdvCount3 < 1)
				{
					sprite.enabled = false;
					yield break;
				}
				break;
		}
		
		int iEffCnt = 1;
		
		while(true)
		{
			// Wraps the sequence as 1, 2, 3, 1 and so on.
			if(iEffCnt > 3) iEffCnt = 1;
			
			sprite.spriteName = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[] { "UI_Collection_Eff_0",  iEffCnt});
			
			switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
			{
				case "0_PVP":
					if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iAdvCount3 < 1)
					{
						iEffCnt = 0;
						sprite.spriteName = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[] { "UI_Collection_Eff_0",  iEffCnt});
						sprite.enabled = false;
						yield break;
					}
					break;
			}
			
			iEffCnt ++;
			yield return new WaitForSeconds(0.2f);
		}
	}


	private void BTN_TouchUserFace(ref GameObject goObject)
    {
        // Selects a player panel by the digit at the 14th character of its name minus 1. Panel 0
        // shows the player's own deck at once. Other panels use fixed tutorial data or request the
        // remote deck with a protocol chosen by player count: 3 players use the battle room
        // number, and unlisted counts fall back to the 2-player request.
        iViewIndex = int.Parse(goObject.name.Substring(13, 1)) - 1;
        long lTmpAccountIndex = 0;
        lTmpAccountIndex = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iViewIndex].lPvpAccountIndex;

        switch (iViewIndex)
        {
            case 0: //자기 공용 api에서는 그냥 일단 매칭성공시 내 덱을 찌르는걸로 가자.
                      
                //내 덱 대충 세팅
                PVPUserDeckView(iViewIndex, -1, null);
                break;

            default:
                if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true)
                {
                    PVPUserDeckView(iViewIndex, 0, null);
                }
                else
                {
                    iPVPDeckSetValue1   = iViewIndex;
                    lPVPDeckSetValue2   = lTmpAccountIndex;

					switch (MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount)
					{
					case 2:		default:
						MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_DECK_READ2_REQ, iViewIndex, 0, null, null, null, lTmpAccountIndex);
						break;
					case 3:
						MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_DECK_READ3_REQ, 0, 0, null, MonoSingleton<BM_cAppController>.Instance.m_strBattlePVPRoomNum, null);
						break;
					case 4:
						MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_DECK_READ4_REQ, iViewIndex, 0, null, null, null, lTmpAccountIndex);
						break;
					}
                }
                break;                             
                
        }
    }

    /// <summary>
    /// Battle zone version of PVPUserDeckView. It highlights the panel, shows weekly RP, then fills
    /// the three slots from the entry in json["bDeck"] whose account equals lAccIndex. A missing
    /// bDeck reports a network error and stops. A server card id maps to a status index of
    /// CharIndex × 5 + DeckGrade − 1, so 3 and 2 give 16 (image 16/5 = 3); id 0 maps to YuGrade −
    /// 1, and −1 means no card.
    /// </summary>
    public void PVPBattleUserDeckView(int iViewIndex, long lAccIndex, JSONNode json)
    {
        int iSetIdx = -1;
        int iRemoteCheck = 0;

        // Only the chosen panel keeps its On_Off marker visible.
        for (int i = 0; i < goUserView.Length; i++)
        {            
            goUserView[i].transform.FindChild("On_Off").gameObject.SetActive(false);
        }

        goUserView[iViewIndex].transform.FindChild("On_Off").gameObject.SetActive(true);

        _sPvpUserInfo userInfo = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iViewIndex];
        lbRankPoint.text = userInfo.sPvpData.iPvpWeeklyRP.ToString();
        
        
        //내 덱.
        if (lAccIndex == -1)
        {
            iRemoteCheck = -1;
        }

		//배틀존 플레이버전 읽어오기
		JSONNode jsonDeck = json["bDeck"].AsArray;
		if(jsonDeck == null) 
		{
			//여기서 에러 발생시킴.
			MonoSingleton<BM_cAppController>.Instance.BM_CmnNetErrorMsg(BM_cNetwork._eNET_ProtocolType.eCHKBIT_REQ);
			return;
		}

		for (int j = 0; j < jsonDeck.Count; j++)
		{
			JSONClass jsonUser = jsonDeck[j].AsObject;
			// Entries for other accounts are skipped.
			if (lAccIndex != long.Parse(jsonUser["account"].Value)) continue;

	        for (int i = 0; i < goCharSlot.Length; i++)
	        {
	            iSetIdx = -1;
	            switch (iRemoteCheck)
	            {   
	            case -1:
	                if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[i] > -1)
	                {
	                    BM_sCharacterBag bagIndex   = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[(int)MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[i]];
	                    iSetIdx                     = bagIndex.charIndex;
	                }
	                break;///

	            default:    case 0:
	                switch (i)
	                {
	                case 0:
						//카드 인덱스.
						iSetIdx = int.Parse(jsonUser["CharIndex1"].Value);
						
						switch(iSetIdx)
						{
						case -1:	iSetIdx = -1;								break;	//Nocard
						// Id 0 uses YuGrade − 1 directly, so grade 3 gives status index 2.
						case 0:		iSetIdx = 0 + (int.Parse(jsonUser["YuGrade"].Value) - 1);	break;	//YuGrade
						default:	iSetIdx = int.Parse(jsonUser["CharIndex1"].Value) * 5 + int.Parse(jsonUser["DeckGrade1"].Value) - 1;								break;
						}

						break;///
	                case 1:
						//카드 인덱스.
						iSetIdx = int.Parse(jsonUser["CharIndex2"].Value);
						
						switch(iSetIdx)
						{
						case -1:	iSetIdx = -1;								break;	//Nocard
						case 0:		iSetIdx = 0 + (int.Parse(jsonUser["YuGrade"].Value) - 1);	break;	//YuGrade
						default:	iSetIdx = int.Parse(jsonUser["CharIndex2"].Value) * 5 + int.Parse(jsonUser["DeckGrade2"].Value) - 1;								break;
						}
						break;///
	                case 2:
						//카드 인덱스.
						iSetIdx = int.Parse(jsonUser["CharIndex3"].Value);
						
						switch(iSetIdx)
						{
						case -1:	iSetIdx = -1;								break;	//Nocard
						case 0:		iSetIdx = 0 + (int.Parse(jsonUser["YuGrade"].Value) - 1);	break;	//YuGrade
						default:	iSetIdx = int.Parse(jsonUser["CharIndex3"].Value) * 5 + int.Parse(jsonUser["DeckGrade3"].Value) - 1;								break;
						}
						break;///
	                }
	                break;///
	            }
	 
	            Transform trSlot = goCharSlot[i].transform;
	            if (iSetIdx < 0)
	            {
	                trSlot.GetChild(0).GetComponent<UISprite>().enabled = false;
	                trSlot.GetChild(3).GetComponent<UILabel>().text = "";

	                // The lock texture marks closed slots only on the player's own panel;
	                // elsewhere an empty slot just has no image.
	                if (iViewIndex < 1 && MonoSingleton<BM_cCharacter>.Instance.IsOpenCharSlot[i] == false)
	                {
	                    trSlot.GetChild(1).GetComponent<UITexture>().mainTexture = MonoSingleton<BM_cAppController>.Instance.texSlotLock;
	                    trSlot.GetChild(1).GetComponent<UITexture>().MakePixelPerfect();
	                }
	                else
	                {
	                    trSlot.GetChild(1).GetComponent<UITexture>().mainTexture = null;
	                }               
	            }
	            else
	            {
	                
	                trSlot.GetChild(0).GetComponent<UISprite>().enabled = true;
	                trSlot.GetChild(3).GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iSetIdx].iRank.ToString();
	                trSlot.GetChild(1).GetComponent<UITexture>().mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[iSetIdx / 5].texture;
	                // The fixed 128×128 size restores the portrait size after a slot last showed
	                // the pixel-perfect lock image.
	                trSlot.GetChild(1).GetComponent<UITexture>().width = 128;
	                trSlot.GetChild(1).GetComponent<UITexture>().height = 128;                                      
	            }
	        }
		}
    }

	#region TextView
	/// <summary>
	/// Shows one player's three cards in the ready window. lAccIndex −1 reads the player's own bag;
	/// otherwise the matching accountN field picks column N, and gradeNS and pindexNS (S is slot
	/// 1–3) give the card. Grade 0 means empty, pindex 255 means index grade − 1, and anything else
	/// gives pindex × 5 + grade − 1, so pindex 4 and grade 3 give 22 (image 4). In the tutorial,
	/// json is not read and the fixed indices 2, 55 and 17 fill the slots.
	/// </summary>
	public void PVPUserDeckView(int iViewIndex, long lAccIndex, JSONNode json)
	{
		int iSetIdx			= -1;
		int iRemoteCheck	=	0;
		_sPvpUserInfo userInfo;
		
		for(int i = 0; i < goUserView.Length; i ++)
		{
			goUserView[i].transform.FindChild("On_Off").gameObject.SetActive(false);
		}
		goUserView[iViewIndex].transform.FindChild("On_Off").gameObject.SetActive(true);
		
		userInfo						= MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iViewIndex];
		lbRankPoint.text				= userInfo.sPvpData.iPvpWeeklyRP.ToString();

		
		//내 덱.
		if( lAccIndex == -1)
		{
			iRemoteCheck = -1;
		}
		else if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == false)
		{
			// If no account matches, the check stays 0 and the first player's cards are shown.
			if(long.Parse(json["account1"].Value) == lAccIndex)			iRemoteCheck	= 0;
			else if(long.Parse(json["account2"].Value) == lAccIndex)	iRemoteCheck	= 1;
			else if(long.Parse(json["account3"].Value) == lAccIndex)	iRemoteCheck	= 2;
			else if(long.Parse(json["account4"].Value) == lAccIndex)	iRemoteCheck	= 3;
		}
		
		for(int i = 0; i < goCharSlot.Length; i ++)
		{
			iSetIdx = -1;
			
			switch(iRemoteCheck)
			{
			// 내가 지금 PVP 에서 즉 몬스터 PVP 에서 캐릭터가 설정 하지 않았을 때, RECOMMAND 에서 설정.
			case -1:
				if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[i] > -1)
				{
					BM_sCharacterBag bagIndex		= MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[(int)MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[i]];
					iSetIdx							= bagIndex.charIndex;
				}
				break;///
			// Unmatched values fall through to column 0.
			default:
			case 0:
				switch(i)
				{
				case 0:
					if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true) 
					{
						iSetIdx = 2;
					}
					else
					{
						//만약 0일 경우 "-1" 표기가 들어감.
						if(int.Parse(json["grade11"].Value).Equals(0))
						{
							// Grade 0 marks an empty slot whatever pindex holds.
							iSetIdx = -1;
						}
						else
						{
							if(int.Parse(json["pindex11"].Value).Equals(255))
							{
								iSetIdx = 0 + (int.Parse(json["grade11"].Value)-1);
							}
							else
								iSetIdx = int.Parse(json["pindex11"].Value)*5 + int.Parse(json["grade11"].Value)-1;
							break;
						}	
					
					}
					break;

				case 1:
					if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true) 
					{
						iSetIdx = 55;
					}
					else
					{
						//만약 0일 경우 "-1" 표기가 들어감.
						if(int.Parse(json["grade12"].Value).Equals(0))
						{
							iSetIdx = -1;
						}
						else
						{
							if(int.Parse(json["pindex12"].Value).Equals(255))
							{
								iSetIdx = 0 + (int.Parse(json["grade12"].Value)-1);
							}
							else
								iSetIdx = int.Parse(json["pindex12"].Value)*5 + int.Parse(json["grade12"].Value)-1;
							break;
						}	
					}
					break;

				case 2:
					if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true) 
					{
						iSetIdx = 17;
					}
					else
					{
						//만약 0일 경우 "-1" 표기가 들어감.
						if(int.Parse(json["grade13"].Value).Equals(0))
						{
							iSetIdx = -1;
						}
						else
						{
							if(int.Parse(json["pindex13"].Value).Equals(255))
							{
								iSetIdx = 0 + (int.Parse(json["grade13"].Value)-1);
							}
							else
								iSetIdx = int.Parse(json["pindex13"].Value)*5 + int.Parse(json["grade13"].Value)-1;
							break;
						}	
					}
					break;
				}
				break;///

			case 1:
				switch(i)
				{
				case 0:
					if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true) 
					{
						iSetIdx = 2;
					}
					else
					{
						//만약 0일 경우 "-1" 표기가 들어감.
						if(int.Parse(json["grade21"].Value).Equals(0))
						{
							iSetIdx = -1;
						}
						else
						{
							if(int.Parse(json["pindex21"].Value).Equals(255))
							{
								iSetIdx = 0 + (int.Parse(json["grade21"].Value)-1);
							}
							else
								iSetIdx = int.Parse(json["pindex21"].Value)*5 + int.Parse(json["grade21"].Value)-1;
							
							break;
						}	
					}
					break;

				case 1:
					if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true) 
					{
						iSetIdx = 55;
					}
					else
					{
						//만약 0일 경우 "-1" 표기가 들어감.
						if(int.Parse(json["grade22"].Value).Equals(0))
						{
							iSetIdx = -1;
						}
						else
						{
							if(int.Parse(json["pindex22"].Value).Equals(255))
							{
								iSetIdx = 0 + (int.Parse(json["grade22"].Value)-1);
							}
							else
								iSetIdx = int.Parse(json["pindex22"].Value)*5 + int.Parse(json["grade22"].Value)-1;
							
							break;
						}	
					}
					break;

				case 2:
					if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true) 
					{
						iSetIdx = 17;
					}
					else
					{
						//만약 0일 경우 "-1" 표기가 들어감.
						if(int.Parse(json["grade23"].Value).Equals(0))
						{
							iSetIdx = -1;
						}
						else
						{
							if(int.Parse(json["pindex23"].Value).Equals(255))
							{
								iSetIdx = 0 + (int.Parse(json["grade23"].Value)-1);
							}
							else
								iSetIdx = int.Parse(json["pindex23"].Value)*5 + int.Parse(json["grade23"].Value)-1;
							
							break;
						}	
					}
					break;
				}
				break;///
			case 2:
				switch(i)
				{
				case 0:
					//만약 0일 경우 "-1" 표기가 들어감.
					if(int.Parse(json["grade31"].Value).Equals(0))
					{
						iSetIdx = -1;
					}
					else
					{
						if(int.Parse(json["pindex31"].Value).Equals(255))
						{
							iSetIdx = 0 + (int.Parse(json["grade31"].Value)-1);
						}
						else
							iSetIdx = int.Parse(json["pindex31"].Value)*5 + int.Parse(json["grade31"].Value)-1;
						
						break;
					}	
					break;

				case 1:
					//만약 0일 경우 "-1" 표기가 들어감.
					if(int.Parse(json["grade32"].Value).Equals(0))
					{
						iSetIdx = -1;
					}
					else
					{
						if(int.Parse(json["pindex32"].Value).Equals(255))
						{
							iSetIdx = 0 + (int.Parse(json["grade32"].Value)-1);
						}
						else
							iSetIdx = int.Parse(json["pindex32"].Value)*5 + int.Parse(json["grade32"].Value)-1;
						
						break;
					}	
					break;

				case 2:
					//만약 0일 경우 "-1" 표기가 들어감.
					if(int.Parse(json["grade33"].Value).Equals(0))
					{
						iSetIdx = -1;
					}
					else
					{
						if(int.Parse(json["pindex33"].Value).Equals(255))
						{
							iSetIdx = 0 + (int.Parse(json["grade33"].Value)-1);
						}
						else
							iSetIdx = int.Parse(json["pindex33"].Value)*5 + int.Parse(json["grade33"].Value)-1;
						
						break;
					}	
					break;
				}
				break;///
			case 3:
				switch(i)
				{
				case 0:
					//만약 0일 경우 "-1" 표기가 들어감.
					if(int.Parse(json["grade41"].Value).Equals(0))
					{
						iSetIdx = -1;
					}
					else
					{
						if(int.Parse(json["pindex41"].Value).Equals(255))
						{
							iSetIdx = 0 + (int.Parse(json["grade41"].Value)-1);
						}
						else
							iSetIdx = int.Parse(json["pindex41"].Value)*5 + int.Parse(json["grade41"].Value)-1;
						
						break;
					}	
					break;

				case 1:
					//만약 0일 경우 "-1" 표기가 들어감.
					if(int.Parse(json["grade42"].Value).Equals(0))
					{
						iSetIdx = -1;
					}
					else
					{
						if(int.Parse(json["pindex42"].Value).Equals(255))
						{
							iSetIdx = 0 + (int.Parse(json["grade42"].Value)-1);
						}
						else
							iSetIdx = int.Parse(json["pindex42"].Value)*5 + int.Parse(json["grade42"].Value)-1;
						
						break;
					}	
					break;

				case 2:
					//만약 0일 경우 "-1" 표기가 들어감.
					if(int.Parse(json["grade43"].Value).Equals(0))
					{
						iSetIdx = -1;
					}
					else
					{
						if(int.Parse(json["pindex43"].Value).Equals(255))
						{
							iSetIdx = 0 + (int.Parse(json["grade43"].Value)-1);
						}
						else
							iSetIdx = int.Parse(json["pindex43"].Value)*5 + int.Parse(json["grade43"].Value)-1;
						
						break;
					}	
					break;
				}
				break;///
			}

			
			Transform trSlot = goCharSlot[i].transform;
			if(iSetIdx < 0)
			{
				trSlot.GetChild(0).GetComponent<UISprite>().enabled		= false;
				trSlot.GetChild(3).GetComponent<UILabel>().text				= "";
				
				if(iViewIndex < 1 && MonoSingleton<BM_cCharacter>.Instance.IsOpenCharSlot[i] == false)
				{
					trSlot.GetChild(1).GetComponent<UITexture>().mainTexture = MonoSingleton<BM_cAppController>.Instance.texSlotLock;
					trSlot.GetChild(1).GetComponent<UITexture>().MakePixelPerfect();
				}
				else
				{
					trSlot.GetChild(1).GetComponent<UITexture>().mainTexture 	= null;
				}
			}
			else
			{
				
				trSlot.GetChild(0).GetComponent<UISprite>().enabled		= true;
				trSlot.GetChild(3).GetComponent<UILabel>().text				= MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iSetIdx].iRank.ToString();
				trSlot.GetChild(1).GetComponent<UITexture>().mainTexture 	= MonoSingleton<BM_cAppController>.Instance.sprCharImage[iSetIdx/5].texture;
				trSlot.GetChild(1).GetComponent<UITexture>().width			= 128; //이미지 사이즈 조정
				trSlot.GetChild(1).GetComponent<UITexture>().height			= 128;
			}
		}
	}

	#endregion
	#region CloseBtnEvent
	/// <summary>
	/// Closes a window and lowers the depth by one; ignored in the tutorial. Closing the mode
	/// window drops the checkbox references, so ChkPVPMode ignores clicks until the window reopens.
	/// If a remembered window other than the one closing exists, it is reopened and forgotten.
	/// </summary>
	public void BTN_Close(GameObject goBtnParent)
	{
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true) return;

		UIDepth --;

		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);

		bUIChange = true;

        if (goBtnParent == goBeforeReady)
        {
            goChkBattleZone = null;
            goChkNormal = null;
            goChkAttack = null;
        }

		goBtnParent.SetActive(false);

		bUIChange = false;

		if(UIDepth == 0)
		{
			taModal_depth1.PlayReverse();
		}

		if(goMemUIObject != null && goBtnParent != goMemUIObject)	//ready창에서 - 버튼으로 나가면 다시 OpenWindow
		{
			OpenWindow(ref goMemUIObject);
			goMemUIObject	= null;
		}
		// Clears the back-button flag that the matching loops check.
		MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;
	}

	#endregion
	#region CallBack

	/// <summary>
	/// Downloads a 128×128 profile picture for strFbID from the Facebook Graph API. iType 1 targets
	/// ranking list item iIndex and iType 2 targets matched player iIndex. If the scene is no
	/// longer 0_PVP when the download ends, the texture is destroyed and nothing is assigned. On
	/// error the base face texture is used; on success the previous downloaded texture is destroyed
	/// first, so repeated loads do not pile up textures.
	/// </summary>
	public IEnumerator BM_coLoadGGOtherUserAvatar(int iType, string strFbID, int iIndex)
	{
		string	strURL	= "0";
		string	strError	= null;
		
		switch(iType)
		{
		case 1:
			BM_cItemPVPPlayerRank cItem		= (cItemGrid_WeeklyPlayer.m_listData[iIndex] as BM_cItemPVPPlayerRank);
			cItem.strUserGGID = strFbID;
			strURL = cItem.strPvpItemUrl;
			break;
			
		case 2:
			strURL = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iIndex].strPvpURL;
			break;
		}

		WWW	w			= new WWW(MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]{"https://graph.facebook.com/v2.5/",strFbID,"/picture?type=square&width=128&height=128"}));
		
		yield return w;


		strError			= w.error;

		// A download that ends after the scene changed must not touch this scene's objects.
		switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
		case "0_PVP":
			break;
		default:
			if(strError == null) Destroy(w.texture);
			yield break;
		}

		switch(iType)
		{
		case 1:
			BM_cItemPVPPlayerRank cItem	= null;
			// The list may have changed during the download; an out-of-range index ends the
			// update.
			try
			{
				cItem			= (cItemGrid_WeeklyPlayer.m_listData[iIndex] as BM_cItemPVPPlayerRank);
			}
			catch(Exception)
			{
				break;
			}

			if(strError != null)
			{
				cItem.PvpUserTexture					= MonoSingleton<BM_cAppController>.Instance.texUserBaseFace;
			}
			else
			{
				//메모리 체크, 혹시 이 함수를 여러개중복되어 호출하게 되면 OUT OF MEMORY DUE TO TEXTURE START LOADING
				if(cItem.PvpUserTexture != null && cItem.PvpUserTexture.name != MonoSingleton<BM_cAppController>.Instance.texUserBaseFace.name)
				{
					DestroyImmediate(cItem.PvpUserTexture);  //강제처리... 디스토리하면 한템포늦음...
				}
				cItem.PvpUserTexture					= w.texture;
			}
			
			// BM_NetcbGetUsefulItemInformation에서 대리로그인 후 유저아이템 정보가 들어오면서 UpdateCellData가 UserIndex와 DATA가 어긋나면서 다른 유저를 보여주는 버그로 인하여
			// DownloadComplete()를 호출함
			
			switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
			{
			case "0_PVP":
				// Only this cell is redrawn, so the picture lands on the row that requested it.
				cItemGrid_WeeklyPlayer.UpdateCellData(iIndex);
				break;
				
			default:
				if(strError == null) Destroy(w.texture);
				yield break;
			}
			
			break;///

		case 2:
			if(strError != null)
			{
				MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iIndex].sPvpData.texPvpUserFace	=	MonoSingleton<BM_cAppController>.Instance.texUserBaseFace;
			}
			else
			{
				//메모리 체크, 혹시 이 함수를 여러개중복되어 호출하게 되면 OUT OF MEMORY DUE TO TEXTURE START LOADING
				if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iIndex].sPvpData.texPvpUserFace != null 
				   && MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iIndex].sPvpData.texPvpUserFace.name != MonoSingleton<BM_cAppController>.Instance.texUserBaseFace.name)
				{
					DestroyImmediate(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iIndex].sPvpData.texPvpUserFace );  //강제처리... 디스토리하면 한템포늦음...
				}
                
				MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iIndex].sPvpData.texPvpUserFace			= w.texture;
				

				// While the matching box is open, it shows the picture too.
				if(goUiPVPMatchingBox != null)
				{
					BM_cPvpMatcingBox cMatchingBox = goUiPVPMatchingBox.GetComponent<BM_cPvpMatcingBox>();
					cMatchingBox.goPlayers[iIndex].transform.GetChild(1).GetChild(1).GetComponent<UITexture>().mainTexture			=   MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iIndex].sPvpData.texPvpUserFace;
				}
			}

            // goUserView exists only after the ready window has been set up, so this waits one
            // frame at a time until then.
            while (goUserView == null)
            {
                yield return null;
            }

			goUserView[iIndex].transform.FindChild("AlwaysOn/User_Portrate_Frame/User_Portrate").GetComponent<UITexture>().mainTexture		=	MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iIndex].sPvpData.texPvpUserFace;
			break;
		}
	}

	/// <summary>
	/// Destroys every ranking avatar except textures named Portrait; called on full reloads and
	/// from OnDestroy.
	/// </summary>
	private void BM_ReleaseOtherUserAvatar()
	{
		BM_cItemPVPPlayerRank cItem;
		for(int i = 0; i < cItemGrid_WeeklyPlayer.m_listData.Count; i ++)
		{
			cItem = cItemGrid_WeeklyPlayer.m_listData[i] as BM_cItemPVPPlayerRank;
			if(cItem.PvpUserTexture != null && cItem.PvpUserTexture.name != "Portrait")
			{
				Destroy(cItem.PvpUserTexture);
			}
		}
	}

	public void BM_ReleaseOtherUserAvatar(int iIndex)
	{
		BM_cItemPVPPlayerRank cItem = cItemGrid_WeeklyPlayer.m_listData[iIndex] as BM_cItemPVPPlayerRank;
		// A list item that is not a rank item is skipped.
		if(cItem == null) return;

		if(cItem.PvpUserTexture != null && cItem.PvpUserTexture.name != "Portrait")
		{
			Destroy(cItem.PvpUserTexture);
		}
	}

	public void BM_ReleaseOtherUserAvatar(BM_cItemPVPPlayerRank cItem)
	{
		if(cItem != null && cItem.PvpUserTexture != null && cItem.PvpUserTexture.name != "Portrait")
		{
			Destroy(cItem.PvpUserTexture);
		}
	}

	/// <summary>
	/// Every 0.2 s, picks the heart display. During an event it shows the free-heart label with the
	/// time left: H:MM:SS while hours remain (such as 1:05:03), otherwise MM:SS. With a
	/// time-limited heart it shows "--" and the red recovery timer. Otherwise it shows the hearts,
	/// as "base+bonus" when a bonus exists, and the blue recovery timer unless hearts are full.
	/// </summary>
	private IEnumerator BM_CountTime()
	{
		while(true)
		{
			// The two heart icons swap whenever the event state changes.
			if(MonoSingleton<BM_cAppController>.Instance.m_sEventData.iIsActiveCurEvent == 0)
			{
				if(goBlueHeartFree.activeInHierarchy)		goBlueHeartFree.SetActive(false);
				if(goBlueHeart.activeInHierarchy == false)	goBlueHeart.SetActive(true);
			}
			else
			{
				if(goBlueHeartFree.activeInHierarchy == false)	goBlueHeartFree.SetActive(true);
				if(goBlueHeart.activeInHierarchy)				goBlueHeart.SetActive(false);
			}

			if(MonoSingleton<BM_cAppController>.Instance.m_sEventData.iIsActiveCurEvent > 0)
			{
				_sEventData sEventData = MonoSingleton<BM_cAppController>.Instance.m_sEventData;
				if(sEventData.spLeftEventTime.Hours > 0)
				{
					lbBlueHeartFree.text = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]{
						sEventData.spLeftEventTime.Hours.ToString("D1"), ":", sEventData.spLeftEventTime.Minutes.ToString("D2"), ":", sEventData.spLeftEventTime.Seconds.ToString("D2")});
				}
				else
				{
					lbBlueHeartFree.text = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]{
						sEventData.spLeftEventTime.Minutes.ToString("D2"), ":", sEventData.spLeftEventTime.Seconds.ToString("D2")});
				}
			}
			else if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.bTimeLimitHeart)
			{
				lbBlueHeart.text = "--";
				if(goBlueHeartTimerBG.activeInHierarchy == false) goBlueHeartTimerBG.SetActive(true);

				lbTimer.text = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]{
					MonoSingleton<BM_cAppController>.Instance.spLeftRecoverRed.Minutes.ToString("D2"), ":", MonoSingleton<BM_cAppController>.Instance.spLeftRecoverRed.Seconds.ToString("D2")});
			}
			else
			{
				if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBlueBonusHeart == 0)
				{
					lbBlueHeart.text = MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBlueHeart.ToString();
				}
				else
				{
					lbBlueHeart.text = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]{
						MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBlueHeart, "+", MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBlueBonusHeart});
				}

				if(MonoSingleton<BM_cAppController>.Instance.BM_IsFullBlueHeart)
				{
					goBlueHeartTimerBG.SetActive(false);
				}
				else
				{
					if(goBlueHeartTimerBG.activeInHierarchy == false) goBlueHeartTimerBG.SetActive(true);

					lbTimer.text = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]{
						MonoSingleton<BM_cAppController>.Instance.spLeftRecoverBlue.Minutes.ToString("D2"), ":", MonoSingleton<BM_cAppController>.Instance.spLeftRecoverBlue.Seconds.ToString("D2")});
				}
			}

			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Builds the weekly reset notice. The gap between expiry and server time is read as a TimeSpan
	/// in ticks. After expiry a different language entry is used. With under one hour left, the
	/// text is replaced by a fixed line that holds only the #24 placeholder. #22, #23 and #24
	/// become days, hours and minutes.
	/// </summary>
	private IEnumerator BM_SetPVPResetNotice()
	{
		string strText = MonoSingleton<BM_cAppController>.Instance.sLanguage[PVPWAIT_TIME][48].strOutString;

		if(MonoSingleton<BM_cAppController>.Instance.lPvpWeeklyExpiretime < MonoSingleton<BM_cAppController>.Instance.m_lServerTime)
		{
			strText = MonoSingleton<BM_cAppController>.Instance.sLanguage[PVPWAIT_TIME][288].strOutString;
		}
		else
		{
			TimeSpan tsExpire = new TimeSpan(MonoSingleton<BM_cAppController>.Instance.lPvpWeeklyExpiretime - MonoSingleton<BM_cAppController>.Instance.m_lServerTime);

			if(tsExpire.Days == 0 && tsExpire.Hours == 0)
			{
				strText = "[FFF0C8]주간 랭킹 초기화까지 #24분 남았어요![-]";
			}

			if(strText.Contains("#22")) strText = strText.Replace("#22", tsExpire.Days.ToString());
			if(strText.Contains("#23")) strText = strText.Replace("#23", tsExpire.Hours.ToString());
			if(strText.Contains("#24")) strText = strText.Replace("#24", tsExpire.Minutes.ToString());
		}

		lbPVPResetNotice.text = strText;
		yield return null;
	}

	/// <summary>
	/// The window opens through OpenWndSetting over later frames, so code right after this call
	/// runs before the window is shown.
	/// </summary>
	public void OpenWindow(ref GameObject goWnd)
	{
		StartCoroutine(OpenWndSetting(goWnd));
	}

	/// <summary>
	/// Opens a window and prepares it by type. The mode window gets item prices, checkboxes and the
	/// start buttons for the current mode. The ready window gets player panels, deck slots, map
	/// icons and the countdown. The reward window is rebuilt from the pvp_season CSV.
	/// </summary>
	public IEnumerator OpenWndSetting(GameObject goWnd)
	{
		if(goWnd == goPlayReady)
		{
			// The ready window appears 0.5 s later than other windows.
			yield return new WaitForSeconds(0.5f);
		}

		// The depth rises a frame before activation, so the backdrop starts fading in first.
		UIDepth ++;

		yield return null;

		goWnd.SetActive(true);

		if(goWnd.transform.FindChild("Button_Close") != null)
		{
			goWnd.transform.FindChild("Button_Close").localScale = Vector3.one;
		}

		if(goWnd != null)
		{
			if(goWnd == goBeforeReady)
			{
				SetPVPItemCount(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBoosterItem, MonoSingleton<BM_cAppController>.Instance.sUserInfo.iShuffleItem);

				// The tutorial always starts in mode 1, the Attack choice in ChkPVPMode.
				if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true)
				{
					MonoSingleton<BM_cAppController>.Instance.m_iPVPMode = 1;
				}

				// Checkbox references used by ChkPVPMode and cleared by BTN_Close.
				goChkBattleZone	= goBeforeReady.transform.FindChild("ModeToggle/BattleZone/ChkBoxBG/ChkBox").gameObject;
				goChkNormal		= goBeforeReady.transform.FindChild("ModeToggle/Normal/ChkBoxBG/ChkBox").gameObject;
				goChkAttack		= goBeforeReady.transform.FindChild("ModeToggle/Attack/ChkBoxBG/ChkBox").gameObject;

				// The checkboxes and start buttons follow the mode. Mode 1 shows Attack with
				// Button_Battle2, stage 2 shows BattleZone with Button_Battle, and anything else
				// shows Normal with the 2- and 4-player buttons.
				if(MonoSingleton<BM_cAppController>.Instance.m_iPVPMode == 1)
				{
					goChkBattleZone.GetComponent<UISprite>().enabled		= false;
					goChkNormal.GetComponent<UISprite>().enabled			= false;
					goChkAttack.GetComponent<UISprite>().enabled		= true;

					goBeforeReady.transform.FindChild("Button_Battle").gameObject.SetActive(false);
					goBeforeReady.transform.FindChild("Button_Battle2").gameObject.SetActive(true);
					goBeforeReady.transform.FindChild("Button_2Man").gameObject.SetActive(false);
					goBeforeReady.transform.FindChild("Button_4Man").gameObject.SetActive(false);
				}
				else if(MonoSingleton<BM_cAppController>.Instance.m_iPVPSelStage == 2)
				{
					goChkBattleZone.GetComponent<UISprite>().enabled		= true;
					goChkNormal.GetComponent<UISprite>().enabled			= false;
					goChkAttack.GetComponent<UISprite>().enabled		= false;

					goBeforeReady.transform.FindChild("Button_Battle").gameObject.SetActive(true);
					goBeforeReady.transform.FindChild("Button_Battle2").gameObject.SetActive(false);
					goBeforeReady.transform.FindChild("Button_2Man").gameObject.SetActive(false);
					goBeforeReady.transform.FindChild("Button_4Man").gameObject.SetActive(false);
				}
				else
				{
					goChkBattleZone.GetComponent<UISprite>().enabled		= false;
					goChkNormal.GetComponent<UISprite>().enabled			= true;
					goChkAttack.GetComponent<UISprite>().enabled		= false;

					goBeforeReady.transform.FindChild("Button_Battle").gameObject.SetActive(false);
					goBeforeReady.transform.FindChild("Button_Battle2").gameObject.SetActive(false);
					goBeforeReady.transform.FindChild("Button_2Man").gameObject.SetActive(true);
					goBeforeReady.transform.FindChild("Button_4Man").gameObject.SetActive(true);
				}
			}
			else if(goWnd == goPlayReady)
			{
				if(cSceneSwitchBtn.bIsActivated)
				{
					StartCoroutine(cSceneSwitchBtn.SwitchBtnAction(true));
				}

				// Child 0 holds the player panels and deck slots; child 1 holds the map info.
				Transform trPVPUIMain	= goWnd.transform.GetChild(0);
				Transform trInfo		= goWnd.transform.GetChild(1);

				lbWaitTimer		= trPVPUIMain.FindChild("lbStartCountdown").GetComponent<UILabel>();
				lbRankPoint		= trPVPUIMain.FindChild("BlueberryCount/lbBlueberry").GetComponent<UILabel>();
				lbHaveBooster	= trPVPUIMain.FindChild("BoosterCount_Back/lbBoosterPotionCount").GetComponent<UILabel>();
				lbHaveShuffle	= trPVPUIMain.FindChild("BoosterCount2_Back/lbShuffleCount").GetComponent<UILabel>();

				// Fresh arrays are made each time the ready window opens: 4 player panels, 3 deck
				// slots and 3 stages × 2 icons.
				goUserView		= new GameObject[4];
				goCharSlot		= new GameObject[3];
				arSprMapObject	= new UISprite[3, 2];

				if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true)
				{
					// The tutorial fills player 0 from the player's own data and player 1 with a
					// fixed opponent (400 total RP, base face).
					MonoSingleton<BM_cAppController>.Instance.BM_SetMyAvatarImg(1, null, ref MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.texPvpUserFace);

					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].lPvpAccountIndex			= MonoSingleton<BM_cAppController>.Instance.sUserInfo.lAccountIndex;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].strPvpInfoUserName		= MonoSingleton<BM_cAppController>.Instance.sUserInfo.strUserName;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iUserGrade		= MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iUserGrade;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPVPWinCount	= MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPWinCount;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPVPLoseCount	= MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPLoseCount;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPVPTotalRP		= MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPTotalRP;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPvpWeeklyRP	= MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPvpWeeklyRP;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.texPvpUserFace	= MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.texPvpUserFace;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPvpOneRP		= 0;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPvpBonusRP		= 0;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].bUseBooster				= false;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].iCurPVPRank				= 1;

					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].lPvpAccountIndex			= 0;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].strPvpInfoUserName		= MonoSingleton<BM_cAppController>.Instance.sLanguage[9][82].strOutString;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].sPvpData.iUserGrade		= 6;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].sPvpData.iPVPWinCount	= 0;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].sPvpData.iPVPLoseCount	= 0;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].sPvpData.iPVPTotalRP		= 400;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].sPvpData.iPvpWeeklyRP	= 0;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].sPvpData.texPvpUserFace	= MonoSingleton<BM_cAppController>.Instance.texUserBaseFace;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].sPvpData.iPvpOneRP		= 0;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].sPvpData.iPvpBonusRP		= 0;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].bUseBooster				= false;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].iCurPVPRank				= 2;
				}

				for(int i = 0; i < goUserView.Length; i ++)
				{
					goUserView[i] = trPVPUIMain.FindChild("Player_Info_Back").GetChild(i).gameObject;
				}

				for(int i = 0; i < goUserView.Length; i ++)
				{
					goUserView[i].SetActive(false);

					// Panels past iPVPPlayerCount stay hidden.
					if(i < MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount)
					{
						goUserView[i].SetActive(true);
						goUserView[i].transform.FindChild("AlwaysOn/lbUserName").GetComponent<UILabel>().text	= MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].strPvpInfoUserName;
						goUserView[i].transform.FindChild("AlwaysOn/lbUserLevel").GetComponent<UILabel>().text	= MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]{
							"LV.", MonoSingleton<BM_cAppController>.Instance.BM_GetRankStepFRankScore(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].sPvpData.iPVPTotalRP)});
						MonoSingleton<BM_cAppController>.Instance.BM_SetRankGrade(goUserView[i].transform.FindChild("AlwaysOn/Icon_RankMedal").gameObject,
							MonoSingleton<BM_cAppController>.Instance.BM_GetRankStepFRankScore(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].sPvpData.iPVPTotalRP));
						goUserView[i].transform.FindChild("AlwaysOn/User_Portrate_Frame/User_Portrate").GetComponent<UITexture>().mainTexture	= MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].sPvpData.texPvpUserFace;
					}
				}

				for(int i = 0; i < goCharSlot.Length; i ++)
				{
					goCharSlot[i] = trPVPUIMain.FindChild("UserInfo_CharSlot").GetChild(i).gameObject;
				}

				//맵의 방해요소 아이콘 표시
				for(int i = 0; i < arSprMapObject.GetLength(0); i ++)
				{
					for(int j = 0; j < arSprMapObject.GetLength(1); j ++)
					{
						arSprMapObject[i, j] = trInfo.FindChild("MapType").GetChild(i * arSprMapObject.GetLength(1) + j).GetComponent<UISprite>();

						// Icon i*2+j is the j-th obstacle of stage i. When a row has only one
						// icon, the first moves right by half of 74, which is 37 units.
						if(m_strPvpCtrlTexName[i * 2 + j] == null)
						{
							arSprMapObject[i, j].enabled = false;
						}
						else
						{
							if(j == 0 && m_strPvpCtrlTexName[i * 2 + 1] == null)
							{
								arSprMapObject[i, j].transform.localPosition += Vector3.right * 74f / 2f;
							}
							arSprMapObject[i, j].spriteName = m_strPvpCtrlTexName[i * 2 + j];
						}
					}
				}

				// The countdown starts now; when it ends, it sends the start request.
				StartCoroutine(ReadyTimer(lbWaitTimer));

				for(int i = 0; i < goUserView.Length; i ++)
				{
					goUserView[i].transform.FindChild("On_Off").gameObject.SetActive(false);
				}

				lbHaveBooster.text = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]{"*", MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBoosterItem});
				lbHaveShuffle.text = MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]{"*", MonoSingleton<BM_cAppController>.Instance.sUserInfo.iShuffleItem});

				// The player's own deck is shown first.
				BTN_TouchUserFace(ref goUserView[0]);
			}
			else if(goWnd == goReward)
			{
				string[,] strOutput;
				// Columns 0–3 of each CSV row give rank band, gem reward, item index and item
				// count; any further columns are ignored.
				BM_cFileManager.BM_CSVFileReader(out strOutput, "data/pvp_season");

				cItemGrid_Reward.InitData(
					delegate()
				{
					if( cItemGrid_Reward.m_ScrollViewPrefab == null )	return null;

					GameObject goObj= (GameObject)Instantiate(cItemGrid_Reward.m_ScrollViewPrefab);
					return goObj;
				}
				);

				// Old rows are cleared so reopening does not duplicate them.
				cItemGrid_Reward.ClearItem(true);

				for(int i = 0; i < strOutput.GetLength(0); i ++)
				{
					BM_cItemPVPRewardInfo cItem = new BM_cItemPVPRewardInfo();

					for(int j = 0; j < strOutput.GetLength(1); j ++)
					{
						switch(j)
						{
						case 0:	cItem.iRankBand			= int.Parse(strOutput[i, j]);	break;
						case 1:	cItem.iGetGem			= int.Parse(strOutput[i, j]);	break;
						case 2:	cItem.iGetItemIndex		= int.Parse(strOutput[i, j]);	break;
						case 3:	cItem.iGettemsCount		= int.Parse(strOutput[i, j]);	break;
						}
					}

					cItemGrid_Reward.AddItem(cItem, false);
				}

				// Cells are drawn once after all rows are added, since AddItem is called with
				// false.
				cItemGrid_Reward.UpdateAllCellData();

				// The title comes from sLanguage[10][25], with PVPWAIT_TIME and USERCOUNT used as
				// the indices.
				goWnd.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.sLanguage[PVPWAIT_TIME][USERCOUNT].strOutString;
			}
		}

		yield return null;
	}

    /// <summary>
    /// 지정값으로 대체해버림
    /// </summary>
    public void BM_SetPvpUserTexture(int iIndex)
    {
        // Puts the stored face of player iIndex on its panel; the ready window must be set up so
        // goUserView exists.
        goUserView[iIndex].transform.FindChild("AlwaysOn/User_Portrate_Frame/User_Portrate").GetComponent<UITexture>().mainTexture
            =	MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iIndex].sPvpData.texPvpUserFace;
    }

    #endregion

    #region PVPRecomm

    /// <summary>
    /// PVP 추천 캐릭터 설정
    /// </summary>
    public void BM_SetPvpRecomm()
	{
		//3스테이지를 대상으로 3장의 카드를 추천해야한다.
		int iStageNum = 0;

		// Resets all 9 entries to -1, then, for each of the 3 PVP stages, loads its obstacle icons
		// and recommendation list and keeps up to 3 bag indices per stage.
		for(int i = 0; i < 3; i ++)
		{
			for(int j = 0; j < 3; j ++)
			{
				m_aiPvpCheckRecommChar[i, j] = -1;
			}
		}

		for(int i = 0; i < 3; i ++)
		{
			iStageNum	= MonoSingleton<BM_cAppController>.Instance.BM_SettingPVPStage(i);
			BM_CheckPvpRecommBlk(iStageNum, i);
			// Fills m_lRecommCharBagIdx for that stage; only its first 3 entries are kept.
			MonoSingleton<BM_cCharacter>.Instance.BM_SetRecommCharacter(iStageNum, true);

			for(int j = 0; j < 3; j ++)
			{
				if(MonoSingleton<BM_cCharacter>.Instance.m_lRecommCharBagIdx.Count > j)
				{
					m_aiPvpCheckRecommChar[i, j]	= MonoSingleton<BM_cCharacter>.Instance.m_lRecommCharBagIdx[j];
				}
			}
		}

		// The shared list is reused to hold the merged result.
		MonoSingleton<BM_cCharacter>.Instance.m_lRecommCharBagIdx.Clear();
		// Merges by position: first the 1st picks of stages 2, 1, 0, then their 2nd picks, then
		// 3rd, skipping -1 and duplicates. Stage picks {5,7}, {5,9} and {8} for stages 0–2 give 8,
		// 5, 9, 7.
		for(int i = 0; i < 3; i ++)		//추천카드 갯수
		{
			for(int j = 2; j >= 0; j --)	//스테이지
			{
				if(m_aiPvpCheckRecommChar[j, i] > -1 && MonoSingleton<BM_cCharacter>.Instance.m_lRecommCharBagIdx.Contains(m_aiPvpCheckRecommChar[j, i]) == false)
				{
					MonoSingleton<BM_cCharacter>.Instance.m_lRecommCharBagIdx.Add(m_aiPvpCheckRecommChar[j, i]);
				}
			}
		}

        // Applies the merged picks, refreshes the deck view and saves the deck, as
        // BTN_RecomPVPCharacter does.
        MonoSingleton<BM_cCharacter>.Instance.BM_AutoRecomSetting();
        BM_SetPVPDeck();

		MonoSingleton<BM_cAppController>.Instance.m_iPvpDisConnectTryCnt = 0;
		MonoSingleton<BM_cNetwork>.Instance.StartNetwork( BM_cNetwork._eNET_ProtocolType.ePVP_DECK_WRITE_REQ, 0, 0, null, null, null );
	}

	/// <summary>
	/// Finds up to two obstacle icons for step iStep and writes them to
	/// m_strPvpCtrlTexName[iStep*2] and [iStep*2+1]. It reloads the stage map into the 50×50 grid,
	/// then tests eight tile value ranges in a fixed order. Each range found anywhere on the map
	/// adds its sprite name to the next slot, and the search ends after two. Step 1 writes slots 2
	/// and 3; a map that matches only the first and last range gets those two.
	/// </summary>
	private void BM_CheckPvpRecommBlk(int iStageNum, int iStep)
	{
		//뚫을 수 있는 모든 유도크 나열
		int iStepPos	= iStep * 2;
		int iCnt		= 0;

		bool bChkExit	= false;

		// Every tile is reset before loading, so cells the map does not set keep their initialized
		// state.
		for (int x = 0; x < 50; x++)
		{
			for (int y = 0; y < 50; y++)
			{
				MonoSingleton<BM_cAppController>.Instance.BM_Init_TileData(ref m_sPvpRecommTileInfo[x,y]);
			}
		}

		_sGameManager			sData					= MonoSingleton<BM_cAppController>.Instance.m_asPVPManager[iStageNum];
		// Map data is indexed from 0, so stage number n loads map n − 1.
		MonoSingleton<BM_cAppController>.Instance.BM_LoadMapData(ref m_sPvpRecommTileInfo, sData.iStageNum - 1, true);

		// Both slots are cleared first, so a map with fewer than two matches leaves a null that
		// hides the icon.
		m_strPvpCtrlTexName[iStepPos]		= null;
		m_strPvpCtrlTexName[iStepPos + 1]	= null;
		_sTileInfo sTmp;
		
		bChkExit = false;
		//채소류 매실 설정
		for(int i = 0; i < 50; i ++)
		{
			for(int j = 0; j < 50; j ++)
			{
				sTmp	= m_sPvpRecommTileInfo[i, j];
				if(sTmp.i4B_123 >= 401 && sTmp.i4B_123 <= 415)
				{
					m_strPvpCtrlTexName[iStepPos ++]	=	"z053_4B_404";
					iCnt ++;

					// iCnt counts matches across all eight scans in this call; the second match
					// returns.
					if(iCnt >= 2) return;
					else bChkExit	= true;
					// One hit per range is enough, so both loops end here.
					break;
				}
			}
			if(bChkExit == true) break;
		}

		bChkExit = false;
		//빌리지2 붕붕
		for(int i = 0; i < 50; i ++)
		{
			for(int j = 0; j < 50; j ++)
			{
				sTmp	= m_sPvpRecommTileInfo[i, j];
				if(sTmp.i6B_123 >= 11 && sTmp.i6B_123 <= 16)
				{
					m_strPvpCtrlTexName[iStepPos ++]	=	"z044_6B_011";
					iCnt ++;
					
					if(iCnt >= 2) return;
					else bChkExit	= true;
					break;
				}
			}
			if(bChkExit == true) break;
		}

		bChkExit = false;
		//시계
		for(int i = 0; i < 50; i ++)
		{
			for(int j = 0; j < 50; j ++)
			{
				sTmp	= m_sPvpRecommTileInfo[i, j];
				
				if(sTmp.i4B_123 >= 17 && sTmp.i4B_123 <= 19)
				{
					m_strPvpCtrlTexName[iStepPos ++]	=	"4B_017";
					iCnt ++;
					
					if(iCnt >= 2) return;
					else bChkExit	= true;
					break;
				}
			}
			if(bChkExit == true) break;
		}

		bChkExit = false;
		//흔들흔들베리모양
		for(int i = 0; i < 50; i ++)
		{
			for(int j = 0; j < 50; j ++)
			{
				sTmp	= m_sPvpRecommTileInfo[i, j];
				
				if(sTmp.i4B_123 >= 11 && sTmp.i4B_123 <= 16)
				{
					m_strPvpCtrlTexName[iStepPos ++]	=	"4B_015";
					iCnt ++;
					
					if(iCnt >= 2) return;
					else bChkExit	= true;
					break;
				}
			}
			if(bChkExit == true) break;
		}

		bChkExit = false;
		//기어
		for(int i = 0; i < 50; i ++)
		{
			for(int j = 0; j < 50; j ++)
			{
				sTmp	= m_sPvpRecommTileInfo[i, j];
				
				if(sTmp.i6B_123 == 6)
				{
					m_strPvpCtrlTexName[iStepPos ++]	=	"6B_006";
					iCnt ++;
					
					if(iCnt >= 2) return;
					else bChkExit	= true;
					break;
				}
			}
			if(bChkExit == true) break;
		}

		bChkExit = false;
		//보라베리
		for(int i = 0; i < 50; i ++)
		{
			for(int j = 0; j < 50; j ++)
			{
				sTmp	= m_sPvpRecommTileInfo[i, j];
				
				if(sTmp.i6B_123 >= 1 && sTmp.i6B_123 <= 5)
				{
					m_strPvpCtrlTexName[iStepPos ++]	=	"6B_001";
					iCnt ++;
					
					if(iCnt >= 2) return;
					else bChkExit	= true;
					break;
				}
			}
			if(bChkExit == true) break;
		}

		bChkExit = false;
		//캔디1
		for(int i = 0; i < 50; i ++)
		{
			for(int j = 0; j < 50; j ++)
			{
				sTmp	= m_sPvpRecommTileInfo[i, j];
				
				if(sTmp.i4B_123 >= 201 && sTmp.i4B_123 <= 212)
				{
					m_strPvpCtrlTexName[iStepPos ++]	=	"4B_203";
					iCnt ++;
					
					if(iCnt >= 2) return;
					else bChkExit	= true;
					break;
				}
			}
			if(bChkExit == true) break;
		}

		bChkExit = false;
		//체리1
		for(int i = 0; i < 50; i ++)
		{
			for(int j = 0; j < 50; j ++)
			{
				sTmp	= m_sPvpRecommTileInfo[i, j];
				
				if(sTmp.i4B_123 >= 1 && sTmp.i4B_123 <= 3)
				{
					m_strPvpCtrlTexName[iStepPos ++]	=	"4B_001";
					iCnt ++;
					
					if(iCnt >= 2) return;
					else bChkExit	= true;
					break;
				}
			}
			if(bChkExit == true) break;
		}
	}

	#endregion

	/// <summary>
	/// Countdown before the match: 10 s, or 5 s when m_iPVPSelStage is 2. It shows whole seconds
	/// and, in the tutorial, waits while bWaitTimeStop holds. It then restarts the deadline from
	/// now and shows SS:hh each frame until the deadline passes. At the end, the tutorial switches
	/// to stage 1, mode 1 and releases bWaitAct; outside the tutorial the start request is sent.
	/// </summary>
	private IEnumerator ReadyTimer(UILabel lbTimer)
	{
		System.DateTime dtStartTime;
		switch(MonoSingleton<BM_cAppController>.Instance.m_iPVPSelStage)
		{
		default:
		case 1:
			dtStartTime	= System.DateTime.Now.AddSeconds(PVPWAIT_TIME);
			break;
			
		case 2:
			dtStartTime	= System.DateTime.Now.AddSeconds(BATTLEPVPWAIT_TIME);
			break;
		}
		System.TimeSpan span		= dtStartTime - System.DateTime.Now;
		int iTempSec				= 0;
		int iTempMillisec			= 0;
		
		int	iRemainSec				= (int)span.TotalSeconds;
		lbTimer.text				= iRemainSec.ToString();

		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true )
		{
			while(bWaitTimeStop == true)	yield return null;
		}
		
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == false )//튜토리얼에서는 작동안함.
			bWaitTimeStop	= false;
		
		switch(MonoSingleton<BM_cAppController>.Instance.m_iPVPSelStage)
		{
		default:
		case 1:
			// The deadline is recomputed after any tutorial wait, so the full countdown still
			// runs.
			dtStartTime	= System.DateTime.Now.AddSeconds(PVPWAIT_TIME);
			break;
			
		case 2:
			dtStartTime	= System.DateTime.Now.AddSeconds(BATTLEPVPWAIT_TIME);
			break;
		}
		span		= dtStartTime - System.DateTime.Now;
		iTempSec				= 0;
		iTempMillisec			= 0;
		
		iRemainSec				= (int)span.TotalSeconds;
		lbTimer.text				= iRemainSec.ToString();
		while(span.TotalMilliseconds > 0)
		{
			span					= dtStartTime - System.DateTime.Now;
			iTempSec				= (int)span.TotalSeconds;
			iTempMillisec			= (int)span.TotalMilliseconds;
			
			// Hundredths: with 7.345 s left, 7345 % 7000 / 10 = 34 shows as 07:34. Under 1 s, 345
			// ms shows as 00:34.
			if(iTempMillisec < 0)		lbTimer.text	= "";
			else if(iTempSec > 0)		lbTimer.text	= MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]{iTempSec.ToString("D2"),":",(iTempMillisec%(iTempSec*1000)/10).ToString("D2")});
			else						lbTimer.text	= MonoSingleton<BM_cAppController>.Instance.StrbString(new object[]{iTempSec.ToString("D2"),":",(iTempMillisec/10).ToString("D2")});

			yield return null;
		}

		// The label is cleared once the deadline passes.
		lbTimer.text		= "";

		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true && MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx == 15)
		{
			MonoSingleton<BM_cSceneController>.Instance.bWaitAct	= false;
			MonoSingleton<BM_cAppController>.Instance.m_iPVPSelStage	= 1;
			MonoSingleton<BM_cAppController>.Instance.m_iPVPMode		= 1;
		}
			
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == false)
		{
			//표기 시간 타이머가 끝나면 PLAY TIMER 함수 들어감
			MonoSingleton<BM_cAppController>.Instance.m_iPvpDisConnectStartPlayTryCnt = 0;
			BM_StartNetPvpPlay();
		}
	}

	/// <summary>
	/// Picks the start request. Stage 1 and unknown stages choose by mode, with mode 0 split by 2
	/// or 4 players; stage 2 sends the battle zone request for mode 0 or 1.
	/// </summary>
	public void BM_StartNetPvpPlay()
	{
		switch(MonoSingleton<BM_cAppController>.Instance.m_iPVPSelStage)
		{
		default:
		case 1:
			switch(MonoSingleton<BM_cAppController>.Instance.m_iPVPMode)
			{
			case 0:
				if( MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount >= 4)
				{
					MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_4LOWBATTLE_START_REQ, 0, 0, null, null, null);
				}else{
					MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_2LOWBATTLE_START_REQ, 0, 0, null, null, null);
				}
				break;
				
			case 1:
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_ATTBATTLE_START_REQ, 0, 0, null, null, null);
				break;
			}
			break;
		
		
		case 2:
			switch(MonoSingleton<BM_cAppController>.Instance.m_iPVPMode)
			{
			case 0:
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_START_REQ, 0, 0, null, null, null);
				break;
				
			case 1:
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_START2_REQ, 0, 0, null, null, null);
				break;
			}
			break;
		}
	}

    #region Open Boxes

    /// <summary>
    /// Raises the depth on both open and close. Closing runs the collection UI's own closeWindow
    /// coroutine instead of deactivating it directly.
    /// </summary>
    public void BM_cOpenCollectionUI(bool bOpen)
    {
        bool bTemp = true;
        UIDepth ++;

        // bTemp is always true, so this branch tests bOpen.
        if (bOpen != bTemp)
        {
            StartCoroutine(cCollectionUI.closeWindow());
        }
        else
        {
            if (bOpen == bTemp)
            {
                cCollectionUI.gameObject.SetActive(bOpen);
                cCollectionUI.bOpenedByButton = bOpen;
            }

        }
    }

    

	#endregion

	/// <summary>
	/// Registered with EventDelegate.Add by the UIDepth setter. Clearing onFinished keeps this
	/// handler from firing when the tween next finishes in either direction.
	/// </summary>
	private void CloseDelegateDepth3()
	{
		taModal_depth3.onFinished.Clear();
		taModal_depth3.gameObject.SetActive(false);
	}
	
	private void CloseDelegateDepth2()
	{
		taModal_depth2.onFinished.Clear();
		taModal_depth2.gameObject.SetActive(false);
	}
	
	private void CloseDelegateDepth1()
	{
		taModal_depth1.onFinished.Clear();
		taModal_depth1.gameObject.SetActive(false);
	}

	/// <summary>
	/// Mode checkbox handler for the mode window. BattleZone sets mode 0, stage 2; Normal sets mode
	/// 0, stage 1; Attack sets mode 1, stage 2; each also shows its start buttons. Ignored in the
	/// tutorial and while the checkbox references are null, that is, before the window opens or
	/// after BTN_Close.
	/// </summary>
	public void ChkPVPMode(GameObject goType)
	{
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true)	return;
		if(goChkAttack == null || goChkNormal == null || goChkBattleZone == null) return;

		switch(goType.name)
		{
		case "BattleZone":
			MonoSingleton<BM_cAppController>.Instance.m_iPVPMode		= 0;
			MonoSingleton<BM_cAppController>.Instance.m_iPVPSelStage	= 2;
			goChkBattleZone.GetComponent<UISprite>().enabled		= true;
			goChkNormal.GetComponent<UISprite>().enabled			= false;
			goChkAttack.GetComponent<UISprite>().enabled		= false;

			goBeforeReady.transform.FindChild("Button_Battle").gameObject.SetActive(true);
			goBeforeReady.transform.FindChild("Button_Battle2").gameObject.SetActive(false);
			goBeforeReady.transform.FindChild("Button_2Man").gameObject.SetActive(false);
			goBeforeReady.transform.FindChild("Button_4Man").gameObject.SetActive(false);
			break;

		case "Normal":
			MonoSingleton<BM_cAppController>.Instance.m_iPVPMode		= 0;
			MonoSingleton<BM_cAppController>.Instance.m_iPVPSelStage	= 1;
			goChkBattleZone.GetComponent<UISprite>().enabled		= false;
			goChkNormal.GetComponent<UISprite>().enabled			= true;
			goChkAttack.GetComponent<UISprite>().enabled		= false;

			goBeforeReady.transform.FindChild("Button_Battle").gameObject.SetActive(false);
			goBeforeReady.transform.FindChild("Button_Battle2").gameObject.SetActive(false);
			goBeforeReady.transform.FindChild("Button_2Man").gameObject.SetActive(true);
			goBeforeReady.transform.FindChild("Button_4Man").gameObject.SetActive(true);
			break;

		case "Attack":
			MonoSingleton<BM_cAppController>.Instance.m_iPVPMode		= 1;
			MonoSingleton<BM_cAppController>.Instance.m_iPVPSelStage	= 2;
			goChkBattleZone.GetComponent<UISprite>().enabled		= false;
			goChkNormal.GetComponent<UISprite>().enabled			= false;
			goChkAttack.GetComponent<UISprite>().enabled		= true;

			goBeforeReady.transform.FindChild("Button_Battle").gameObject.SetActive(false);
			goBeforeReady.transform.FindChild("Button_Battle2").gameObject.SetActive(true);
			goBeforeReady.transform.FindChild("Button_2Man").gameObject.SetActive(false);
			goBeforeReady.transform.FindChild("Button_4Man").gameObject.SetActive(false);
			break;

		default:
			break;
		}
	}
}

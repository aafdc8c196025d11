/*
 * Holds app-wide state as a singleton: constants for limits, saved-data keys and the reference
 * resolution, plus user, stage, PVP, tutorial, sound, language and popup data. Awake computes the
 * screen width ratio, allocates buffers, starts data loading unless main loading has finished,
 * creates three hidden system popups under this object, initializes billing once, and keeps the
 * object across scene loads. Start turns off multi-touch and starts a touch-debounce coroutine.
 * Update does nothing until m_iStarLoadPro reaches STARTAPP_FIRST_LOAD_DELAY_FRM. After that it
 * handles the back key, updates hearts and clears the sound-effect play flags.
 * BM_DelayPvpCancelMatching sends time requests and then, after a pause, the cancel request for
 * the current PVP mode.
 */
using UnityEngine;

using System;
using System.Text;
using System.Collections;

public partial class BM_cAppController : MonoSingleton<BM_cAppController>
{
	public string m_strVersion = "104030";
	public const string NETBASE_ADDR = "http://puzzle.example/";
	public const string NETPVP_ADDR = "http://pvpserver.example/";
	public bool m_bFacebookLogin = false;
	public bool m_bFreePlay = false;

	public const float TALKSPEED = 0.02f;
	/// <summary>
	/// Reference resolution, portrait 720 wide by 1280 high. Awake divides the real screen by it to
	/// get m_fScreenWRatio.
	/// </summary>
	public const float FIX_HEIGHT = 1280.0f;
	public const float FIX_WIDTH = 720.0f;

	public const string DAT_GUEST = "cmn00";
	public const string FB_TOKEN = "cmn0";
	public const string DAT_USERINFO = "cmn1";
	public const string DAT_USERINFO2="cmn1_2";
	public const string DAT_SETTINGPREFERENCE = "cmn2";
	public const string DAT_SETTINGPREFERENCE2 = "cmn2_e";
	public const string DAT_STAGEINFO = "cmn3";
	public const string DAT_NET_STAGEINFO = "cmn4";
	public const string DAT_USERITEM = "cmn5";
	public const string DAT_USERITEM_HEART = "cmn5_h";
	public const string DAT_SETDECK = "cmn6";
	public const string DAT_SETCHARACTER = "cmn7";
	public const string DAT_TUTORIAL = "cmn8";
	public const string FB_FRIEND_LIST = "cmn9";
	public const string FB_FRIEND_HEART_LIST = "cmn10";
	public const string FB_FRIEND_REWARD_INVITE = "cmn11";
	public const string FB_FRIEND_MAX_STAGE = "cmn12";

	/// <summary>
	/// Test Lv Blc
	/// </summary>
	public const string DAT_TESTLVBLC = "z_TestLvBlc";
	public bool m_bTestLvBlc = false;
	public int m_iTestLvBlcMaxPlayCnt = 1000;
	public string m_strTestLvBlcText = null;

	public int m_iTestLvBlcPlayCnt = 0;
	public int m_iTestLvBlcClearMvCnt = 0;
	public int m_iTestLvBlcClearScore = 0;
	public int m_iTestLvBlcClearCnt = 0;

	//best
	public int m_iTestLvBlcBestMvCnt = 0;
	public int m_iTestLvBlcBestScore = 0;
	public int m_iTestLvBlcBestPlayCnt = 0;

	public int[] m_aiTestLvBlcMapMvCnt = null;
	public int[] m_aiTestLvBlcMapScore = null;
	public int m_iTettLvBlcStartStage = 44;
	public int m_iTettLvBlcEndStage = 44;
	public int[] m_aiTestLvBlcCharIndex = null;
	/// <summary>
	/// Test: every party slot plays character 974 in the boss walk-in.
	/// </summary>
	public bool m_bTestBossHp = false;

	public bool m_bConnectPlatform = false;
	public bool m_bLogoCheckVer = false;
	public const int PLUS_STAGE = 160;
	public const int MAX_STAGE = 320;
	public const int OPEN_SCENE_CNT = 3;
	public const int OPENSTAGECNT = 320;

	public const int MAX_THEMA = 16;
	public const int THEMA_DEVIDE_COUNT = 3;
	public const int MAX_PVP_STAGE = 60;
	public const int MAX_TUTORIAL = 64;
	public const float MAIN_CAM_Z = -10.0f;

	public const int MAX_CHARACTER_COUNT = 300;
	public const int MAX_BOSSCHAR_COUNT = 60;
	public const int MAX_BOSS_STAGE_COUNT = 50;
	public const int MAX_DECK_COUNT = 3;
	public const int MAX_CHARCOUNT = 50;
	public const int CUR_CHARCOUNT = 47;
	public const int CHAR_MAXRANK = 5;
	public const int MAX_MAP_POS_CNT = 5;
	public const int PVP_MAPCOUNT = 3;
	public const int MAX_RANK_STEP = 90;
	public bool m_bFacebookLoginTry = false;

	public const int MAX_EFF_UI_CNT = 19;		// UI 에서 사용하는 이펙트 개수 
	/// <summary>
	/// Number of sound-effect slots that Update clears on every frame. m_abCheckPlaySndEf must hold
	/// at least this many entries before Update passes its start gate, or the loop indexes past the
	/// array.
	/// </summary>
	public const int MAX_SND_EF = 512;
	public const int MAX_LOAD_REALSND_EF = 113;
	public const int START_SND_EF_LAN = 400;
	public const int MAX_COLLECT_REWARD = 18;
	public const int MAX_ADV_DATAINFO = 6;
	public const int MAX_NET_ACCOUNTIDX_CNT = 10;
	public const int MAX_FRIENDS_STAGEINFO_CNT = 10;
	public const int REWARD_FB_FIRSTLOGIN = 10;
	public const int REWARD_FB_BOAST = 3;

	/// <summary>
	/// Update returns at once while m_iStarLoadPro is below this value. For example, at 5 no input,
	/// heart or sound work runs.
	/// </summary>
	public const int STARTAPP_FIRST_LOAD_DELAY_FRM = 6;
	public const int STARTAPP_SECOND_LOAD_DELAY_FRM = 73;


	public System.Text.StringBuilder m_strbString = null;


	public const float FWAIT_TOUCH_TIME = .15f; // 터치 한번 후 되는 시간 이 내에 또 터치 할 수 없다 

	/// <summary>
	/// CheckTouch sets this flag for FWAIT_TOUCH_TIME seconds after each press and then clears it.
	/// </summary>
	public bool bWaitTouch = false;
	public bool bLoadingScene = false;
	public bool bMainLoadComplete = false;
	public bool bMainLoad2Start = false;
	public bool m_bMainLoadAllRes = true;

	public const int WORLDMAP_OBJ_COUNT = 128;
	public const int WORLDMAP_CHAROBJ_COUNT = 20;
	public const int UICHARACTER_TEXTURE_SIZE = 128;

	public const int POPUP_CHARSORT = 1;
	public const int MAX_FRIENDS_REWARD = 4;
	public const int MAX_CHAR_IMAGE_SIZE = 256;
	public const int MAX_PVP_TOT_RANKER_CNT = 10;
	public const float SCREEN_RATIO_GAPW = .9f;
	
	public const float PVP_WRITE_SEND_GAPTIME = 2.0f;
	public const float PVP_WRITE_SEND_GAPTIME_FAST = 1.0f;

	public bool m_bSaveLocalData = false;
	public bool m_bTouchBtn = false;

	/// <summary>
	/// Width scale of the real screen against the portrait reference resolution. Awake sets it
	/// once.
	/// </summary>
	public float m_fScreenWRatio = 0.0f;
	public string m_strRegID = "0";
	public bool m_bCheckApplicationFocus = false;
	public bool m_bAppLoadStart = false;
	public bool m_bCheckStartLogoWebView = false;
	
	public bool m_bFirstSetPvpMode = false;

	public bool m_bNetCheckDayReward = false;
	public long m_lServerTime = 0;
	public _sEventData m_sEventData;

	public bool m_bNetCheckNotif = false;
	public bool m_bNetCheckAdvCnt = false;
	public bool m_bNetCheckAdvTableCnt = false;
	public bool m_bNetCheckServerTime = false;
	public bool m_bNetCheckPvpEndTime = false;

	public int m_iPVPSelStage = 0;
	public int m_iPVPMode = 0; //selMode	//0 ->보통 전투, 1 -> Att 전투
	public int iPVPPlayerCount = 0;
	/// <summary>
	/// One map index per PVP map, PVP_MAPCOUNT (3) entries.
	/// </summary>
	public int[] m_aiPVPMapIdx = new int[PVP_MAPCOUNT];

	public BM_sStageInfo[] ar_GetStageInfoServer = null;
	public int iSearchIDNetKind = 0;
	public int iSearchIDNetKindIndex = 0;
	public string m_strSearchIDNetKind = null;
	public bool m_NetPvpCancelMatchingPos = false;
	public bool m_bNetPlayAgain = false;
	public int m_iCheckPvpEnter = 0;
	public long[] m_alPvpRankerAccountIdx = null;
	public string m_strPVPUserDetailID = null;
	public _sPvpUserDetailInfo m_PvpUserDetailInfo;
	public BM_cPVPUserInfo cPVPUserInfo = null;
	public _sPvpUserInfo[] sPVPUserInfo = null;

	////////////////////////////////////////////////// Collect 
	public bool[] m_abCollectCharInfo = null;
	public bool[] m_abCollectRewardCheck = null;
	public int m_iCollectRewardTakeCnt = 0;

	////////////////////////////////////////////////// Gacha 
	public int m_iNetGaChaType = 0;
	////////////////////////////////////////////////// Message 
	public bool m_bMsgTakeSending = false;
	public long m_lMsgTakeMsguid = 0;
	////////////////////////////////////////////////// Rank 
	public long m_lTempNetAccountIdx = 0;
	public int m_iNetTempValue = 0;
	public int m_iNetTempValue2 = 0;	

	public bool m_bRankLoadSuccess = false;

	public string m_strNetTemp = null;
	public int m_iNetMaxAccountIdx = 0;
	public bool m_iNetSending = false;
	public long[] m_alNetAccountIdx;

	public System.Collections.Generic.List<long> m_alistNetIdx;
	public String[] m_alstrNetIdx;
	 
	public int m_iCheckScoreCnt = 0;
	public int m_iCheckScoreMaxCnt = 0;
	public int m_iDailyRewardCurDay = 0;

	public _sAdvDataInfo[] asAdvDataInfo = null;

	public BM_sNotification m_sNotifNetData;
	public BM_sUpdateNetCheck m_sUpdateNetData;

	//webview in game
	public int m_iWebViewType = 0;

	public BM_cGameRankView cGameRankview = null;

	public int iRankViewType = 0;

	////////////////////////////////////////////////// STAGE FRIENDS  
	public bool m_bSetFriendAccountidx = false;
	public System.Collections.Generic.List<BM_sFriend> m_alStageFriends;
	public bool m_bSetFriendMaxStageNum = false;
	public System.Collections.Generic.List<BM_cItemPVPPlayerRank> m_lSortRank;
	public int m_iStageFriendsTempCnt = 0;
	public int m_iStageFriendsTempCnt2 = 0;
	public int m_iSetFriendAccountidxType = 0;
	public bool m_bBM_NetSetDataFriend = false;
	public System.Collections.Generic.List<BM_sFriendStageInfo> m_alFriendsStageInfo = null;
	public System.Collections.Generic.List<string> m_lstrInviteFriends = null;
	////////////////////////////////////////////////// STAGE FRIENDS  

	public bool[] m_abInviteFriendsReward;
	public int m_iCurInviteFriendsCnt = 0;

	public int m_iPvpBattleDisConnectTryCnt = 0;
	public bool m_bPvpDisConnectNetWorkMsgBox = false;
	public int m_iPvpDisConnectTryCnt = 0;
	public int m_iPvpDisConnectWriteTryCnt = 0;
	public int m_iPvpDisConnectStartPlayTryCnt = 0;

	public int m_iPvpServerAttMode = 0;
	public int m_iPvpServer4plysMode = 0;
	public long lPvpWeeklyExpiretime = 0;	
	public string m_strBattlePVPRoomNum = null;
	public int m_iPvpDisconnectWriteShowMsgType = 0;
	public int m_iPvpBattleTimeUpdateCnt = 0;

	public GameObject goSysPopup = null;
	public GameObject goSubPopup = null;
	public GameObject goSubPopup2 = null;

	public bool m_bTutorial = false;
	public bool m_bTutorialTouch = false;
	public bool m_bTutorialTouchCheckTime = false;
	public bool m_bTutorialReplay = false;
	public bool m_bTutorialShow = false;
	public int m_iTutoIdx = 0;
	public int m_iTutoTalkIdx = 0;
	public int m_iTutoProgressCnt = 0;
	public int m_iTutoTouchProgressCnt = 0;
	public int m_iTutoCharIdx = 0;
	public bool m_bTutorialPvpInGame = false;
	public GameObject goTutoObject;


	public int[] m_RankExp;

	public BM_sWorldManager[] m_sWorldManager = new BM_sWorldManager[4];
	
	public bool bOpenNextStageView = false;
	public int iWldSceneNum = 0;
	public int iSelStageNum = 0;
	
	public int iSaveBeforePlayStar;
	public int iSaveBeforeScore;
	
	public bool bClearNewStage = false;
	public bool bPlayNewPVPStage = false;

	public _sGameManager[] m_asGameManager;
	public _sGameManager[] m_asPVPManager;

	/// <summary>
	/// True exactly while the network singleton is waiting for a response. Callers use it to refuse
	/// button input during a request.
	/// </summary>
	public bool m_FnbIsDisableButton
	{
		get { 
			if( MonoSingleton<BM_cNetwork>.Instance.bWaitResponse )
				return true;
			return false;
		}
	}

	/// <summary>
	/// Reports whether the last in-game play raised the selected stage's star count. Only eINGAME
	/// can give true. Every other world-map type, listed or not, ends in false.
	/// </summary>
	public bool m_FnbGetMoreStar
	{
		get {
			switch( MonoSingleton<BM_cSceneController>.Instance.eWorldmapType )
			{
			case BM_cSceneController.eWorldMapSetType.eWORLDMOVE_NONE:
			case BM_cSceneController.eWorldMapSetType.eLOBBY:
			case BM_cSceneController.eWorldMapSetType.eSceneBackward:
			case BM_cSceneController.eWorldMapSetType.eSceneForward:
			case BM_cSceneController.eWorldMapSetType.eGOTOINNER:
			case BM_cSceneController.eWorldMapSetType.eGOTOMAIN:
				return false;
			case BM_cSceneController.eWorldMapSetType.eINGAME:
				// A negative selection means no stage is chosen. Returning here keeps the array
				// lookup below from using a negative index.
				if( this.iSelStageNum < 0 )
					return false;
				
				// Compares the stage's current stars with the count saved before play. For
				// example, 1 saved and 3 now gives true, while 3 and 3 falls through to false.
				if( this.sUserInfo.ArrsStageProgress[ this.iSelStageNum].iGetStar > this.iSaveBeforePlayStar )
					return true;
				break;
			}
			return false;
		}
	}

	public bool bPushBackButton = false;
	public bool bOpenMsgBox = false;
	public bool bOpenHeartBuyBox = false;
	public BM_sShopData[] m_asShopData = null;
	public BM_sChaGachaInfo[] m_sCharGachaInfo = null;
	//////////////////////////////SOUND Effect
	public int m_sndBgIndex = -1;
	public AudioSource m_sndsrcBg = null;
	public AudioSource m_sndsrcEf = null;
	public AudioClip m_sndBg = null;
	public AudioClip[] m_asndEf = null;
	public AudioClip[] m_asndEfLang = null;

	public bool[] m_abCheckPlaySndEf;
	public bool[,] m_abCheckSndEf = null;
	

	/// <summary>
	/// Entry count for each language table, in LANG_* order, so the index is the constant. For
	/// example, LANG_CHARUI_TEXT (4) has 64 entries and LANG_PVPTEXT (13) has 512. It has 14
	/// entries, matching the 14 outer slots of sLanguage.
	/// </summary>
	public readonly int[] LANG_DATA_COUNT = { 128, 128, 128, 128, 64, 64, 512, 512, 512, 512, 512, 512, 512, 512 };
	public const int LANG_CHAR_NAME = 0;
	public const int LANG_BOSS_CHAR_NAME = 1;
	public const int LANG_SKILL_NAME = 2;
	public const int LANG_SKILL_DESC = 3;
	public const int LANG_CHARUI_TEXT = 4;
	public const int LANG_STAGEUI_TEXT = 5;
	public const int LANG_MISSION_DESC = 6;
	public const int LANG_WORLDMAP_TALK = 7;
	public const int LANG_CHARSKILL_TALK = 8;
	public const int LANG_TUTO = 9;
	public const int LANG_MESSAGE = 10;
	public const int LANG_BOSSBATTLE_TALK = 11;
	public const int LANG_BOSS_SKILLTALK = 12;
	public const int LANG_PVPTEXT = 13;
	/// <summary>
	/// Jagged table indexed by the LANG_* constants. Only the outer array exists at construction,
	/// and the inner arrays start null.
	/// </summary>
	public BM_sLanguage[][] sLanguage = new BM_sLanguage[14][];
	/// <summary>
	/// Fixed-size status tables. Their lengths come from MAX_CHARACTER_COUNT, MAX_BOSSCHAR_COUNT
	/// and MAX_BOSS_STAGE_COUNT, so an index must stay below those bounds.
	/// </summary>
	public BM_sCharacterStatus[] sCharacterStatus = new BM_sCharacterStatus[MAX_CHARACTER_COUNT];
	public BM_sBossStatus[] sBossStatus = new BM_sBossStatus[MAX_BOSSCHAR_COUNT];
	public BM_sBossStage[] sBossStage = new BM_sBossStage[MAX_BOSS_STAGE_COUNT];
	public const int MAX_RED_LIFE = 5;
	public const int MAX_BLUE_LIFE = 5;

	public GameObject[] goUIEffect;
	public BM_cItemBuyBox cItemBuyBox = null;
	public BM_cRankViewUI cRankview = null;
	public BM_cUIRoulet cRoulet = null;
	public BM_cShopUI cShopUIObject;
	public BM_cCharacterCollectUI cCollectionUIObject;
	public BM_cMessageUI cMessageUIObject = null;
	public Sprite[] sprCharBoss = null;
	public Sprite[] sprCharImage = null;
	public BM_sCharacterCollection[] sCollections = null;

	//------------------- userdata
	public BM_sUserInfo sUserInfo = new BM_sUserInfo();
	public System.Collections.Generic.Dictionary<int,Texture2D> dictGoFriendPortrait = new System.Collections.Generic.Dictionary<int,Texture2D>();
	public Texture2D texUserBaseFace;
	//------------------------------------------------
	public Texture2D Temptex = new Texture2D(1, 1);

	public UIInput cUiInput = null;
	public UILabel lbInputLabel = null;
	public UIAtlas textAtlas;
	public UIFont fontAtlas;

	public Sprite[] sprScoreFont = null;
	public Sprite[] sprStageClearNum = null;
	public Sprite[] sprStageNonClearNum = null;
	public Sprite[] sprStageBossNum = null;

	public GameObject goDialogBox_Common = null;
	public GameObject goPVPMatchingBox = null;
	
	public Texture2D texSlotLock = null;
	public Texture2D texSlotLockLobby = null;

	public GameObject goPopup_ItemBuy = null;

	//------------------------------------------------
	public string strSceneName = "none";
	public System.Collections.Generic.Stack<BM_cUIBase> stkBase = new System.Collections.Generic.Stack<BM_cUIBase>();
	public BM_eLocalizeType eLanguage = BM_eLocalizeType.eENG;
	public string[,] m_ArrstrCsvOutput;
	public System.Collections.Generic.List<GameObject> lMsgBox = new System.Collections.Generic.List<GameObject>();

	public System.DateTime dtScheduledOneLifeRed;
	public System.TimeSpan spLeftRecoverRed;

	public System.DateTime dtScheduledOneLifeBlue;
	public System.TimeSpan spLeftRecoverBlue;

	public int m_iUiBuyIdx = 0;

	/// ////////////// Pvp
	public string m_PvpAiSession = string.Empty;
	/// ///////////////	

	public const int MISSION9_BOSS			=	0;
	public const int MISSION0_MILK			=	1;
	public const int MISSION1_SAVE_DUCK		=	2;
	public const int MISSION2_MIX_DUCK		=	3;
	public const int MISSION3_DEL_CHEESE	=	4;
	public const int MISSION4_COLLECT_COOKIE=	5;
	public const int MISSION5_ESCAPE_CAGE	=	6;
	public const int MISSION6_MATCH_FRUITS	=	7;

	///////////////////VUNGLE
	public bool m_bEnableVungle = true;
	//////////////
	public const int HEART_FULL_RECOVER_SEC = 60;
	private int iRedHeartMinusType = 0;
	private int iBlueHeartMinusType = 0;
	/// /////////////////////////////

	private bool m_bInitPlatforms = false;
	private bool m_bShowUpdateNoti = false;
	private AndroidJavaObject curActivity = null;

	public string m_strMngMailAddr = "support@mail.example";
	public string m_strStoreUrl = "https://play.google.com/store/apps/details?id=com.example.puzzle";
	public string m_strpw = "PASSWORD_PLACEHOLDER";

	public System.Collections.Generic.List<BM_sFriend> lFBFriendList = new System.Collections.Generic.List<BM_sFriend>();
	public UnityEngine.TouchScreenKeyboard cTouchKeyboard = null;
	public int iProgressStageNum = -1;

	public bool is_clear_nowstage = false;
	/// <summary>
	/// Load-progress counter that gates Update through the STARTAPP delay constants.
	/// </summary>
	public int m_iStarLoadPro = 0;
	void Awake()
	{
		// Float division because FIX_HEIGHT is a float. A 1080x1920 screen gives
		// 1280/1920*1080/720 = 1.0. A taller 1080x2400 screen gives 1280/2400*1080/720 = 0.8.
		m_fScreenWRatio = FIX_HEIGHT / Screen.height * Screen.width / FIX_WIDTH;
		m_strbString = new StringBuilder( string.Empty, 128 );
		m_lstrInviteFriends = new System.Collections.Generic.List<string>();
		m_abInviteFriendsReward = new bool[ MAX_FRIENDS_REWARD ];
		m_alPvpRankerAccountIdx = new long[ MAX_PVP_TOT_RANKER_CNT ];
		m_sNotifNetData = new BM_sNotification();
		m_sUpdateNetData = new BM_sUpdateNetCheck();
		m_sEventData = new _sEventData();
		// Data loading starts at step 0 only if main loading hasn't already completed, so a
		// repeated Awake doesn't start a second load.
		if( !this.bMainLoadComplete) 
			StartCoroutine( BM_coAppController_LoadData( 0 ) );
		spLeftRecoverRed = new System.TimeSpan(0);
		spLeftRecoverBlue = new System.TimeSpan(0);
		texUserBaseFace = Resources.Load( "texture/PortraitBG/Portrait" ) as Texture2D;

		// Each popup is created from Resources and parented under this controller, so it survives
		// scene loads along with it. Its local position and scale are reset because assigning
		// transform.parent keeps the world transform. It stays hidden until needed.
		goSysPopup = GameObject.Instantiate( Resources.Load("Prefab/SystemBox") as GameObject );
		goSysPopup.transform.parent = this.transform;
		goSysPopup.transform.localPosition = Vector3.zero;
		goSysPopup.transform.localScale = Vector3.one;
		goSysPopup.SetActive( false );

		goSubPopup = GameObject.Instantiate( Resources.Load("Prefab/SystemSubBox") as GameObject );
		goSubPopup.transform.parent = this.transform;
		goSubPopup.transform.localPosition = Vector3.zero;
		goSubPopup.transform.localScale = Vector3.one;
		goSubPopup.SetActive( false );

		// A second SystemSubBox instance, so two sub popups can be shown at the same time.
		goSubPopup2 = GameObject.Instantiate( Resources.Load("Prefab/SystemSubBox") as GameObject );
		goSubPopup2.transform.parent = this.transform;
		goSubPopup2.transform.localPosition = Vector3.zero;
		goSubPopup2.transform.localScale = Vector3.one;
		goSubPopup2.SetActive( false );
		BM_InitPlatforms();

		// Keeps this controller, and the popups parented under it, alive when scenes change.
		DontDestroyOnLoad (this);
	}

	/// <summary>
	/// Returns -1 unless stage+1 is a multiple of 10. Otherwise it takes the tenth-stage count
	/// modulo 4 as a gear and maps gears 0 and 2 to 1 and gears 1 and 3 to 0. For example, stage 9
	/// gives gear 1 and type 0, stage 19 gives gear 2 and type 1, stage 39 gives 40/10=4, gear 0
	/// and type 1, and stage 8 gives -1.
	/// </summary>
	public int RewardType( int stage )
	{
		if( (stage +1 ) % 10 != 0 )
			return -1;

		int iGear = ( (stage +1 ) / 10 ) % 4;
		int type = ( iGear + 1 ) % 2;
		return type;
	}

	/// <summary>
	/// Returns 1 whatever stage is passed.
	/// </summary>
	public int RewardNum( int stage )
	{
		return 1;
	}

	/// <summary>
	/// Idempotent. The flag is set before the billing call, so a later call returns early even if
	/// the first initialization failed partway.
	/// </summary>
	public void BM_InitPlatforms() {
		if (this.m_bInitPlatforms) {
			return;
		}
		this.m_bInitPlatforms = true;
		MonoSingleton<IAPBilling>.Instance.InitGoogleIAB();
	}

	void Start()
	{
		// Single touch only, so one finger drives input. The debounce coroutine then runs for the
		// life of this object with the FWAIT_TOUCH_TIME window.
		Input.multiTouchEnabled = false;
		StartCoroutine( CheckTouch( FWAIT_TOUCH_TIME ) );
	}

	/// <summary>
	/// Runs for the app's life: after each press bWaitTouch refuses further touches for fWaitTime
	/// seconds.
	/// </summary>
	System.Collections.IEnumerator CheckTouch( float fWaitTime )
	{
		while( true )
		{
			// Polled once per frame. While the coroutine waits, presses aren't polled, so a press
			// during the window neither extends it nor queues another wait. For example, a press
			// at 0.00s blocks until about 0.15s, and polling resumes the next frame.
			if( Input.GetMouseButtonDown(0) )
			{
				bWaitTouch = true;
				yield return new WaitForSeconds( fWaitTime );
				bWaitTouch = false;
			}
			// Yields every frame so the endless loop never blocks the main thread.
			yield return null;
		}
	}

	/// <summary>
	/// Reflects only the device's reachability state. True means some network route exists, not
	/// that a server answers.
	/// </summary>
	public bool m_bConnectNetwork
	{
		get
		{
			if( Application.internetReachability == NetworkReachability.NotReachable )
				return false;

			return true;
		}
	}

	void Update()
	{
		if( m_iStarLoadPro < STARTAPP_FIRST_LOAD_DELAY_FRM )
			return;

		// Escape is also the Android back button. bPushBackButton keeps a back action from
		// starting again while one is already in progress.
		if( Input.GetKeyUp(KeyCode.Escape) )
		{
			if( !bPushBackButton)
				this.BM_cPushBackButton();
		}
		// Heart recovery is recomputed every frame once the start gate has passed.
		BM_CountHeart();

		// Clears every play flag, so flags raised since the previous Update don't carry into the
		// next frame.
		for (int i = 0; i < MAX_SND_EF; i++)
		{
			m_abCheckPlaySndEf[i] = false;
		}

	}

	/// <summary>
	/// Sends the server-time and weekly-end-time requests first, whatever the stage. For
	/// m_iPVPSelStage 2 it stops there and never sends a cancel. Otherwise it waits, clears
	/// m_NetPvpCancelMatchingPos, and sends the cancel that matches m_iPVPMode.
	/// </summary>
	public System.Collections.IEnumerator BM_DelayPvpCancelMatching( int iNorType,int iAttType )
	{
		MonoSingleton<BM_cNetwork>.Instance.StartNetwork( BM_cNetwork._eNET_ProtocolType.eCHAR_GET_SERVERTIME_REQ, 0, 0, null, null, null, 0, 0, 0 );
		MonoSingleton<BM_cNetwork>.Instance.StartNetwork( BM_cNetwork._eNET_ProtocolType.ePVP_GET_WEEKLY_ENDTIME_REQ, 0, 0, null, null, null, 0, 0, 0 );
		switch( m_iPVPSelStage )
		{
		case 2:
			yield break;
		}
		// WaitForSeconds uses scaled time, so this pause lasts longer if Time.timeScale is reduced
		// and doesn't end while it is 0.
		yield return new UnityEngine.WaitForSeconds( 1.5f );

		m_NetPvpCancelMatchingPos = false;
		// Mode 0 cancels normal matching with iNorType and mode 1 cancels Att matching with
		// iAttType. Any other mode sends nothing. The session ID is read after the wait, so the
		// value current at send time is used.
		switch( m_iPVPMode )
		{
		case 0:
			MonoSingleton<BM_cNetwork>.Instance.StartNetwork( BM_cNetwork._eNET_ProtocolType.ePVP_CANCEL_MATCHING_REQ, iNorType, 0, null, this.sUserInfo.strSessionID, null, 0, 0, 0 );
			break;
		case 1:
			MonoSingleton<BM_cNetwork>.Instance.StartNetwork( BM_cNetwork._eNET_ProtocolType.ePVP_CANCEL_ATTMATCHING_REQ, iAttType, 0, null, this.sUserInfo.strSessionID, null, 0, 0, 0 );
			break;
		}

		yield break;
	}
}

/*
 * Runs one in-game session as a scene-wide singleton, holding the tuning constants, code tables
 * and board, puzzle, PVP, milk and effect state in fields. Unity calls Awake first, which resets
 * flags on the scene and app controllers, loads data for index 0 and initializes the controller.
 * Start then applies settings and clears the app's loading flag. Update hands every frame to
 * Process_GameController. OnDestroy drops the inspector asset references and frees the runtime
 * textures and sprites held by the stone-puzzle display objects.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

public partial class BM_cGameController : MonoSingleton<BM_cGameController> {

#region // DEFINE
	/// <summary>
	/// MAXSIZE_W and MAXSIZE_H size the first and second dimensions of every board grid
	/// (m_asBlockObj, m_asTempBlockObj, m_acCookie, m_asTile, m_asPvpTile), so valid board
	/// coordinates run from 0 to 49 on each axis.
	/// </summary>
	public const		int			MAXSIZE_W			= 50;
	public const		int			MAXSIZE_H			= 50;
	public const		int			TILE_SIZE			= 74;
	public const		float		CHAR_TILE_SIZE_RTO	= 1.05f;
	public const		int			MAXSCR_W			= 9;
	public const		int			MAXSCR_H			= 9;
	public const        int         CHK_SCR_W           = 11;
	public const        int         CHK_SCR_H           = 11;
	public const		int			BOSS_MAXSCR_GAP_W	= 11;
	public const		int			MIN_CHAR_MOVEX		= -200;
	public const		int			MAX_CHAR_MOVEX		= 200;
	public const		float		POSY_CHAR			= 265;

    /// <summary>
    /// MAX_SWPAN_INDEX sets the length of m_PuzzleRootManager. MAX_PUZZLE_INDEX sets the second
    /// dimension of m_alPuzInfo and m_alPuzzleRoot.
    /// </summary>
    public const int MAX_SWPAN_INDEX = 100;
    public const int MAX_PUZZLE_INDEX = 50;
    public const int MAX_PUZZLE_ORDER = 80;
    public const int MAX_PUZZLE_ROOT_PASS = 16;
	public const int MAX_PUZ_ROOT = 800;

	public const		int			MAX_BLOCK_LAYER		= 5;
	public const		int			DRAW_BLOCK_GAPY		= -3;
	public const		int			CHAR_GAGE_RATIO		= 100;
	public const		int			GAGE_UP_POINT		= 100;

	public const		float		MAP_MOVE_SPEED		= 40f;
	public const		int			MAX_DUCK_CNT		= 100;
	public const		int			START_PUZ_MAPDATA	= 200;

	public const		int			MAX_MILKEF_CNT		= 10;
	public const		float		SKILL_EF_BG_BLACK_TIME = 0.2f;

	/// <summary>
	/// These are rounded values of π/180 and 180/π, so 90 * DEG2RAD gives about 1.5708 and 1.5708 *
	/// RAD2DEG gives about 90.0.
	/// </summary>
	public const		float		DEG2RAD				= 0.0174533f;
	public const		float		RAD2DEG				= 57.2958f;

	/// <summary>
	/// MAX_TILEDIRARROW sets the length of m_asTileDirArrow, which is allocated with 16 entries.
	/// </summary>
	public const		int			MAX_TILEDIRARROW	= 16;
	public const		int			SPAWNRATIO_W		= 24; 
	public const		int			SPAWNRATIO_H		= 99; 
	public const		int			TIMEATTACK_READY_SEC = 3;
	
	public const		int			CLIP_IMG_SIZE		= 75;
	public const		int			MAX_CK_ATLAS_W		= 1024;
	public const		int			MAX_CK_ATLAS_H		= 512;

	public const		int			MAX_CHECKHINT_ARR_CNT = 128;
	public const		int			MAX_CHECKHINT_CNT	= 9;
	public const		int			GAP_Y_VOLCANO		= 30;

	public const        int     BIG_BOSS_STAGE_INDEX1 = 4;
	public const        int     BIG_BOSS_STAGE_INDEX2 = 89;
	public const        int     BIG_BOSS_STAGE_INDEX3 = 169;
	public const        int     BIG_BOSS_STAGE_INDEX4 = 319;

	public const	int		MAX_COOKIE_OP_CNT			= 512;
	public const	int		MAX_INGAME18EF_OP_CNT		= 256;
	public const	int		MAX_INGAMEOBJ_OP_CNT		= 100;
	public const	int		MAX_MAPOUTLINE_OP_CNT		= 900;

	/// <summary>
	/// MAX_EFF_CHAR_CNT and MAX_EFF_INGAME_CNT are plain limits here and do not size any field in
	/// this class.
	/// </summary>
	public const		int			MAX_EFF_CHAR_CNT	= 101;
	public const		int			MAX_EFF_INGAME_CNT	= 113;

	public const		int			MAX_MISSION_MAP_CNT		= 5;
	/// <summary>
	/// Per-map and per-character tables hold one slot per map section (5), which also covers the
	/// three party slots.
	/// </summary>
	public const		int			MAX_INGAME_CHAR_CNT		= 5;
	/// <summary>
	/// Board-sized tables use the full board size; puzzle tables are indexed first by puzzle (0 to
	/// 49); the PVP progress table is 9 by 9.
	/// </summary>
	public const		int			MAX_COOKIE_LINE			= 50;
	/// <summary>
	/// MAX_STAGE_KIND is the first dimension of m_alPuzInfo and m_alPuzzleRoot, so those tables
	/// hold 50 by 50 slots.
	/// </summary>
	public const		int			MAX_STAGE_KIND			= 50;
	/// <summary>
	/// Together these two constants size m_aiPVPCheckProgress as a 9 by 9 int grid.
	/// </summary>
	public const		int			MAX_PVP_PLAYER_CNT		= 9;
	public const		int			MAX_PVP_PROGRESS_CHCK_CNT	= 9;

	/// <summary>
	/// Score constants are fixed point amounts. The only named per-second value is
	/// SCORE_TIMEATTACK_SEC.
	/// </summary>
	public const		int			SCORE_COOKIE_MATCHING	= 30;
	public const		int			SCORE_BLOCK				= 90;
	public const		int			SCORE_TIMEATTACK_SEC	= 1500;
	public const		int			SCORE_MISSION			= 1500;
	public const		int			SCORE_GAME_MATCHING		= 3500;

	public const		int			MAX_PVP_ATT_GAGE		= 7000;

	/// <summary>
	/// Direction codes run from 0 (none) to 8. Codes 1 to 4 are the four compass directions, and
	/// codes 5 to 8 are named by clock positions.
	/// </summary>
	public const		int 		DIR_NONE			= 0;
	public const		int 		DIR_S				= 1;
	public const		int 		DIR_N				= 2;
	public const		int 		DIR_W				= 3;
	public const		int 		DIR_E				= 4;
	public const		int 		DIR_7				= 5;
	public const		int 		DIR_5				= 6;
	public const		int 		DIR_11				= 7;
	public const		int 		DIR_1				= 8;

    /// <summary>
    /// Matching kinds are plain int codes from 0 to 7, with 0 meaning no match.
    /// </summary>
    public const        int     eCMATCHING_NONE         = 0;
    public const        int     eCMATCHING_NORMAL       = 1;
    public const        int     eCMATCHING_2X2          = 2;
    public const        int     eCMATCHING_COL          = 3;
    public const        int     eCMATCHING_ROW          = 4;
    public const        int     eCMATCHING_TL           = 5;
	public const		int		eCMATCHING_1X5			= 6;
	public const		int		eCMATCHING_SPECIAL		= 7;


	/// <summary>
	/// Single special-cookie kinds are codes 1 to 5, and 0 means an ordinary cookie.
	/// </summary>
	public const		int		eSCOOKIE_NONE			= 0;
	public const		int		eSCOOKIE_CHGC			= 1;
	public const		int		eSCOOKIE_ROW			= 2;
	public const		int		eSCOOKIE_COL			= 3;
	public const		int		eSCOOKIE_3X3			= 4;
	public const		int		eSCOOKIE_RAINBOW		= 5;

	/// <summary>
	/// Combined kinds 6 to 16 name pairs of the single kinds. When paired with 3X3 or RAINBOW, ROW
	/// and COL are folded into one ROWCOL code, and there is no ROW_ROW or COL_COL code.
	/// </summary>
	public const		int		eSCOOKIE_ROW_COL		= 6;
	public const		int		eSCOOKIE_ROW_CHGC		= 7;
	public const		int		eSCOOKIE_COL_CHGC		= 8;
	public const		int		eSCOOKIE_ROWCOL_3X3		= 9;
	public const		int		eSCOOKIE_ROWCOL_RAINBOW	= 10;
	public const		int		eSCOOKIE_CHGC_CHGC		= 11;
	public const		int		eSCOOKIE_CHGC_3X3		= 12;
	public const		int		eSCOOKIE_CHGC_RAINBOW	= 13;
	public const		int		eSCOOKIE_3X3_3X3		= 14;
	public const		int		eSCOOKIE_3X3_RAINBOW	= 15;
	public const		int		eSCOOKIE_RAINBOW_RAINBOW= 16;

	/// <summary>
	/// Unity draws a higher sortingOrder on top. These bases therefore layer blocks lowest, then
	/// milk, then cookies, then particles.
	/// </summary>
	public const int BLOCK_SORTINGORDER_S = -20000;
	public const int MILK_SORTINGORDER_S = -15100;
	public const int COOKIE_SORTINGORDER_S = -7499;
	public const int PARTICLE_SORTINGORDER_S = -1;
	public const int CHAR_SKILL_USE_SORTINGORDER_GAP = 100;

#endregion
	
#region // INSPECTOR

	public	bool		bTestChar			;
	public	int[]		aiTestCharIndex		;

	public GameObject[]		m_agoCharEffect		;
	public GameObject[]		m_agoIngameEffect	;
	public Sprite[]			m_asprCharSkill_Img	;

	public Sprite[]			m_asprCookies		;
	public GameObject		m_goCookies			;
	public Sprite[]			m_asprBlocks		;
	public GameObject		m_goBlocks			;
	public GameObject		m_goBaseObj			;
	public Sprite[]			m_asprTextImage		;

	public Transform		trCellRoot			;
	public Transform		trCookieRoot		;
	public Transform		trCharCam			;

	public Transform		trCookiePool		;
	public Transform		trIngameEf18Pool	;
	public Transform		trBlockPool			;
	public Transform		trIngameObjPool		;

	public Transform		trEtc				;

	public AnimationClip	m_MissionanimClip;

	public int					m_iSpawnRatioMax		;
	public _sSpawnRatio			m_sSpawnRatio			;

#endregion

#region // PRIVATE

	private _sGameManager		m_sGameManager	;

	public bool m_bMovingMap= false;
	public bool m_bMovingStartMapPos = true;
	public int m_iMovingMapPosIndex = 0;
	public bool m_bMissionSettingMoveMap;

	private int[] m_iCookieDirAutoMove ;

	private bool[,]		m_abChkMatching		;
	private bool[,]		m_abChkMatchingBase	;
	private bool[,]		m_abChkMatchingCheck;

	private	bool		m_bCheckNoMatchingCookie	;
	public	bool		m_bNoMoveNoShow				;
	public	int			m_iProcessStopCnt			;
	public	bool		bSettingMission				;
	public	bool		m_bPlayStartDontTouch		;

	public 	bool		m_bCheckGameEnd				;
	public  bool		m_bUsingCharSkill			;
	public	bool		m_bShowMission				;


	public 	int			m_iProcessCnt				;
	public 	int			m_iIngameStageNum			;
	public	int			m_iIngameMaxMapNum			;
	public	int			m_iIngameMapNum				;
	public	int[]		m_aiIngameMoveType			;
	public	int			m_iMissionKind				;
	public	int			iGameEnd = -1				;

	public int m_iAutoMatchingCnt;
	public int m_iGameEndAutoMatchingCookieKindCnt;
	public int m_iGameEndAutoMatchingCnt;
	public int m_iGameScore;
	
		
	public	int			m_iMaxMoveCnt				;
	public	int			m_iMoveCnt					;
	public	bool		m_bGameContinue				;
	public	int			m_iMapSizeW					;
	public	int			m_iMapSizeH					;


#endregion

#region // CODE VARIABLE
    public int m_iStartTile1;
    public int m_iStartTile2;
    public int m_iRunCnt;
    public bool m_bRunCntCheck;
    
	public	int			m_iMaxCookieKind			;
	public	int[]		m_aiCookieKindData			;
	public	int[]		m_aiShufflingCookieKindCnt	;

	public	bool[,]		m_abChkShuffling			;
	public	int[]		m_aiChkShufflingCnt			;
	public	bool		m_bBoom						;
	private	bool 		m_bSetCharTestLvBlc 		= false;
	private	int 		m_iSetCharTestLvBlcMoveCnt 	= 0	;

	public	bool		bUserTouchingMovingCookie	= false;
	public	bool		bUserTouchingMixCookie		= false;

	public	bool		bCookieWaitMatching			= false;
	public	bool		bChkAutoMoveCookie			= false;
	public	int			m_bChkAutoMoveCookieFrmCnt	= 0	;

	public	bool		bShowtimeMatching			= false;
	public	int			m_bChkMovingCookieCnt		= 0	;
	public	int			iExplodeCalCnt				= 0	;

	public	bool		bSpawnStop					= false;
	public	bool		bShowCookieHint				= false;

	public  bool m_bCheckShuffling;
	public	bool		bShowtimePlay				= false;
	public	int			iShowtimeCnt				= 0	;
	public	int			iShowtimeType				= 0	;
	public	bool		bGameEndLinkMatchAgain		= false;	
	public	int			iGameEndLinkMatchCnt		= 0	;
	public	int			iGameEndLindMatchType		= 0	;

	public	float		fShowCookieHintTime			= 0	;
	public 	int			iCheckHintCnt				= 0	;
	private GameObject[]	goCookieHint = null;
	public List<GameObject> m_lIngameObj = new List<GameObject>();


	public	float		m_fShowTileDirTime			= 0	;
	public 	int			m_iShowTileDirCnt			= 0	;
	public GameObject[]	m_agoTileDirArrow			;
	/// <summary>
	/// The array is allocated, but each _sPos entry keeps its default value until it is set.
	/// </summary>
	public _sPos[]		m_asTileDirArrow			= new _sPos[MAX_TILEDIRARROW]	;

	public	bool		m_bPuzzleMap				;
	public	bool		m_bPuzzleTcMoveAni			;
	public 	int 		m_iTempPuzRootIdx;
	/// <summary>
	/// Creating these multi-dimensional arrays allocates only the slots. Every List and BetterList
	/// element starts as null and must be created before items are added, otherwise a
	/// NullReferenceException occurs.
	/// </summary>
	public	List<_sPuzzleInfo>[,] m_alPuzInfo			=  new List<_sPuzzleInfo>[MAX_STAGE_KIND,MAX_PUZZLE_INDEX] ;
	public	BetterList<_sPuzzleRootInfo>[,] m_alPuzzleRoot		=  new BetterList<_sPuzzleRootInfo>[MAX_STAGE_KIND,MAX_PUZZLE_INDEX];
	public	_sPuzzleRootManager[]	m_PuzzleRootManager			=  new _sPuzzleRootManager[MAX_SWPAN_INDEX];
	public Sprite[]	m_asprPuzzleMilkAni			;
	/// <summary>
	/// m_asPipeInfo is a fixed length of 5 rather than being tied to any named constant.
	/// </summary>
	public _sPipeInfo[]	m_asPipeInfo			= new _sPipeInfo[5]	;
	public	List<_sMugInfo>	m_lMugInfo 			= new List<_sMugInfo>()	;
	public	List<_sMirrorInfo>	m_lMirrorInfo	= new List<_sMirrorInfo>()	;
	public	List<_sArrowInfo>	m_lArrowInfo	= new List<_sArrowInfo>()	;

	public	bool		m_bStonePuz					;
	public	bool		m_bStonePuzMoveDir			; //이동 0 : Col, 1: Row;
	public	bool		m_bStoneDontTouch			;
	public	int			m_iStonePuzComplete			;
	public	int			m_iStoneSelIdx				;
	public	int			m_iStoneSelObjIdx			;
	public	int			m_iStoneMovingIdx			;
	public	int			m_iStoneTouchMvX			;
	public	int			m_iStoneTouchMvY			;
	public	List<_sStonePuzInfo>	m_lStonePuzObjInfo			= new List<_sStonePuzInfo>();

	public	bool	m_bVolcanoChoco					;
	public	int		m_iVolcanoChocoCheckShowTime	;
	public	int		m_iVolcanoChocoCheckShowTime2	;
	public	int		m_iVolcanoChocoBlockStep		;
	public	List<_sVolcaChocoInfo> m_lVolcaChocoInfo	= new List<_sVolcaChocoInfo>();	
	public	List<_sVolcaChocoCheck> m_lVolcaChocoCheck	= new List<_sVolcaChocoCheck>();	
	public	List<_sPos>		m_lVolcaChocoRemove		= new List<_sPos>();	

	public	bool	m_bSlotMachine				;
	public	List<_sSlotMachineInfo>	m_lSlotMachineInfo	= new List<_sSlotMachineInfo>();
	public	int			m_iSlotMachineMaxIdxCnt	;


	public	bool		m_bTimeAttack				;
	public	bool		m_bConceptTimeStop = false	;
	/// <summary>
	/// m_fMaxConceptTime starts at 119 seconds unless the Inspector or other code assigns a
	/// different value.
	/// </summary>
	public	float		m_fMaxConceptTime = 119f	;
	public	float		m_fConceptTime				;
	public	bool		m_bConceptTimeCheck			;
	public	bool		m_b321ShowDelay = false 	;

	/// <summary>
	/// These per-character arrays and the position-info array below all have MAX_INGAME_CHAR_CNT
	/// (5) entries, indexed 0 to 4.
	/// </summary>
	public	int[]				m_iIngameBagIdx		= new int[MAX_INGAME_CHAR_CNT] ;
	public	_sIngameChar[]		asIngameChar		= new _sIngameChar[MAX_INGAME_CHAR_CNT] ;

    public _sIngameBossChar sIngameBossChar = new _sIngameBossChar();
    public _sCharPosInfo[] m_asIngameCharPosInfo = new _sCharPosInfo[MAX_INGAME_CHAR_CNT];

	/// <summary>
	/// m_iCurUsingCharOrder starts at -1, which lies outside every valid index of the 5-entry
	/// character arrays.
	/// </summary>
	public	int				m_iCurUsingCharOrder = -1;
	public List<int> m_lUsingCharOrder = new List<int>();

	public GameObject	m_goBgBlack			;
	public GameObject	m_goUsingSkillEf	;
	public GameObject 	m_goUsingBossSkillEf;

	public UIPanel		m_cIdlePanel		;
	
	public	Sprite		m_texSkillChar24_2	;
	public	Sprite		m_texSkillChar24_1	;

#region // PVP CODE
    public int m_iPVPStage;
    public int m_iPVPMode;
    public int m_iPVPRandRot;
    
	public	bool 		m_bPVPNetSendEnd;
	public	bool 		m_bPVP4Play;
	public bool m_bPVPFastSendDelay;
	public	int 		m_iPVPProgress;
	public	int 		m_iPVSendPProgress;
	public	int 		m_bPVPStageClearCnt;
	public	int 		m_iPVPCheckMaxProgress;
	public	int 		m_iPVPCurProgress;
	public	int 		m_iPVPProgressStartOffset;
	/// <summary>
	/// m_aiPVPCheckProgress is indexed first by the MAX_PVP_PLAYER_CNT axis and second by the
	/// MAX_PVP_PROGRESS_CHCK_CNT axis, so both indices must be between 0 and 8.
	/// </summary>
	private	int[,]		m_aiPVPCheckProgress			= new int[MAX_PVP_PLAYER_CNT,MAX_PVP_PROGRESS_CHCK_CNT] ;

	public	bool		m_bPVPTimeStop;
	/// <summary>
	/// The PVP timer state is a start timestamp plus an elapsed TimeSpan. The timestamp stays at
	/// DateTime's default value until it is assigned.
	/// </summary>
	public	DateTime	m_dtPVPStartDatetime;
	public	TimeSpan	m_tsPVPTime;
	public	bool		m_bPVPTimerStart;

	public	int			m_iPVPAttGage				;
	public	bool		m_bPVPAttMyShield			;
	public	bool		m_bPVPAttReady				;
	public bool			m_bPVPTakeAtt				;
	public bool			m_bPVPTakeAttCheck			;
	public	List<_sPvpAttInfo> m_lsPvpAttInfo			= new List<_sPvpAttInfo>()	;

	public GameObject[]	m_agoPVPAttFullGageEf		;
	public GameObject[]	m_agoPVPAttAvatarEf			;
	public GameObject	m_goPVPAttTakeAttEf			;
	public GameObject	m_goPVPAttShield			;
	public GameObject	m_goPVPAttShieldShow		;
	public GameObject	m_goPVPAttFlyObjEf			;
	public bool			m_bPVPAttShowFlyEvt			;
	public GameObject[]	m_agoPVPAttFlyAttTypeObj	;
	/// <summary>
	/// m_aiPVPAttFlyAttType is a fixed array of six int slots, all 0 until they are set.
	/// </summary>
	public	int[]		m_aiPVPAttFlyAttType = new int[6];
	public long			m_lPVPAttAccountIdx			;
	public long			m_lPVPAttDefAccIdx			;
	public int			m_iPVPAttAttType			;
	public int			m_iPVPAttDefType			;
	public int			m_iPvpBattle2TempAttType	;


	public   int 		m_iMaxMissionCnt			; // 미션개수
	public   int[]      m_aiCurMissionCnt = new int[MAX_INGAME_CHAR_CNT];

	public GameObject goSkillMoveEf;
	public int m_iBossStageManagerIdx;
	public int[] m_aiSetBossArrIdx;
    public List<GameObject> m_lMapOutLine = new List<GameObject>();

	/// <summary>
	/// These rainbow wait times are compile-time seconds, 0.3 and 1.0, and cannot be changed from
	/// the Inspector.
	/// </summary>
	private const float fRainBowStartWaitTime = 0.3f;
	private const float fRainBowMidWaitTime = 1f;

	public int m_iShowtimeSubIdx = 0;
	public bool m_bPRMCheckBossCrazy;
	public bool m_bBossDie;
	public bool m_bUsingCheese;
	public bool m_bBossWaitStartTalk;


	public bool m_bBossShowScn;

	public bool			m_bUsingMilk		;

	/// <summary>
	/// m_aiCheckSpreadMilk holds two full board-sized layers. Its second and third dimensions use
	/// MAX_COOKIE_LINE (50), which matches MAXSIZE_W and MAXSIZE_H.
	/// </summary>
	public int[,,]		m_aiCheckSpreadMilk				= new int[2,MAX_COOKIE_LINE,MAX_COOKIE_LINE];
	public bool			m_bCheckStartSpreadMilk			;
	public bool			m_bCheckMixMilk					;
	public int			m_iUIMissionChkCnt				;
	public int			m_iCurMilkIndex					;
	public int			m_iCurSucMilkIndex				;
	public List<_sSpreadMilk>	m_lSpreadMilk			= new List<_sSpreadMilk>()	;
	private _sSpreadMilk m_sSpreadMilkValue	;
	public Texture2D	TexMoveMilk ;		// 이동할 우유 마스크
	public	int			m_iDestMilk				;
	public	bool		bSpreadMilk				;
	/// <summary>
	/// m_asMilkEf is two sets of MAX_MILKEF_CNT (10) entries with 4 slots each, 80 structs in
	/// total.
	/// </summary>
	private _sSpreadMilkEf[,,] m_asMilkEf			= new _sSpreadMilkEf[2,MAX_MILKEF_CNT,4];

	/// <summary>
	/// m_asDuckInfo is preallocated with MAX_DUCK_CNT (100) entries, so any duck index must stay
	/// below 100.
	/// </summary>
	public _sDuckInfo[]	m_asDuckInfo	= new _sDuckInfo[MAX_DUCK_CNT]	;

	public	int 		m_iMaxCheeseCnt	;
	public	int 		m_iCheckCheeseCnt;
	public	List<_sPos> m_lCheeseRemove	= new List<_sPos>()	;
	 AnimationClip 		m_animClipCreateCheese;

	 public	int 		m_iCollectCookieStageType;
	 public	int[] 		m_aiCollectCookieKind;

	 public	int 		m_iItemUsingPosX;
	 public	int 		m_iItemUsingPosY;
	 public	int 		m_iItemState;
	 public	int 		m_iItemIndex;
	 public	GameObject 	m_goItemSelEf;
	 public	GameObject 	m_goItemUseText;

	 AnimationClip 		m_animClipTempBlock;

	public ObjectPooling m_opCookie ;
	public ObjectPooling m_opIngame18Ef;
	public ObjectPooling m_opIngameObj;
	public ObjectPooling m_opMapOutline;
	/// <summary>
	/// The temp block grid has the same 50 by 50 shape as the live block grid.
	/// </summary>
	public _sBlockInfo[,]	m_asBlockObj	= new _sBlockInfo[MAXSIZE_W,MAXSIZE_H]	;
	public _sBlockInfo[,]	m_asTempBlockObj= new _sBlockInfo[MAXSIZE_W,MAXSIZE_H]	;
	public	BM_cCookie[,]			m_acCookie		= new BM_cCookie[MAXSIZE_W,MAXSIZE_H]	;
	public	GameObject	goTileGuide	;
	GameObject m_goTempBoom;
	public	_sTileInfo[,] 			m_asTile		= new _sTileInfo[MAXSIZE_W,MAXSIZE_H]	;
	public	_sTileInfo[,] 			m_asPvpTile		= new _sTileInfo[MAXSIZE_W,MAXSIZE_H]	;
	/// <summary>
	/// Unlike the neighbouring lists, lMovingCookie is not created at declaration and stays null
	/// until it is assigned.
	/// </summary>
	public	BetterList<BM_cCookie>	lMovingCookie	;
	public	List<_sShowtimeExplode>	lShowtimeExplode= new List<_sShowtimeExplode>()	;
	public	_sCookieHint			m_sCookieHint	;
	public	_sCookieHint			m_sTempHint		;
	/// <summary>
	/// m_asCheckCookieHint holds up to MAX_CHECKHINT_ARR_CNT (128) candidate hints.
	/// </summary>
	public	_sCookieHint[]			m_asCheckCookieHint		= new _sCookieHint[MAX_CHECKHINT_ARR_CNT]	;

	public	float[,]		afSpawnSpeeds			;
	/// <summary>
	/// abSpawnStop has nine flags, all false at start.
	/// </summary>
	public	bool[]			abSpawnStop				= new bool[9];
	public  bool			bSpawnStopDelay			= false;
	public	int				iSpawnTempIdx			= 0;



	public bool[,]	m_bCheckFlag;
	public int		iLoseProCnt = 0;
	public	int 	m_iCookieColorCnt;
	/// <summary>
	/// One StringBuilder is kept in a field so it can be reused instead of allocating a new builder
	/// each time.
	/// </summary>
	public	StringBuilder	m_strbIngameString	= new StringBuilder();
	 Vector3 m_v3SetValue;
	/// <summary>
	/// The three tables hold 360 entries each, indexed 0 to 359. Nothing in these declarations
	/// fills them.
	/// </summary>
	public float[] m_afSin 			= new float[360];
	public float[] m_afCos			= new float[360];
	public float[] m_afTan			= new float[360];

	public int iShowtimeValue = 0;

	 GameObject[,] m_agoHideBlock;
	public List<_sPos> m_lCheckPos = new List<_sPos>();
	public List<int> m_lCheckIdx = new List<int>();

	private int	iMvSelIdx1 				= 0;
	private int	iMvSelIdx2 				= 0;
	private int	iMvTarIdx1 				= 0;
	private int	iMvTarIdx2 				= 0;


	public string[,] m_ArrstrCsvOutput ;

	private int			m_iPianoEfSndCnt = 0;

	private byte[] m_abyCookieAtlasImgBuff;
	private byte[] m_abyImgBuff;
	#endregion

#endregion

	/// <summary>
	/// Despite the array-style prefix, m_aiRainbowCenterIndex is a single int.
	/// </summary>
	private int m_aiRainbowCenterIndex;

	public bool m_bIsDragCkTch = false;
    public bool m_bTouchPressCkTch = false;
    public int m_iTouchTypeCkTch = 0;
	/// <summary>
	/// m_ArriDragOriginCkTch holds exactly two ints.
	/// </summary>
	public int[] m_ArriDragOriginCkTch = new int[2];
	public int m_iTouchXCkTch = 0;
	public int m_iTouchYCkTch = 0;

	private int iCheckArrowEf = 0;
	
	public bool m_bFirstNetSendProgress = true;

	public bool bPlayGame = true;

	public int m_iPVPTempSendProgress = -1;

	public UISprite sprNetCheck;
	private BM_cTimeCall acTimeCall;

	/// <summary>
	/// Unity runs Awake on every object in a scene before any Start. Loading and init therefore
	/// finish here before BM_SettingGameController runs in Start.
	/// </summary>
	void	Awake(){
		MonoSingleton<BM_cSceneController>.Instance.bClickBook = false;
		MonoSingleton<BM_cAppController>.Instance.strSceneName = "0_InGame";

		// Both sub popups are hidden by passing false, an empty string and zero values.
		MonoSingleton<BM_cAppController>.Instance.SetSubSysPopup(false, string.Empty, 0f, 0f);
		MonoSingleton<BM_cAppController>.Instance.SetSubSysPopup2(false, string.Empty, 0f, 0f);

		// Data is loaded with index 0 first, and GameController_Init runs only after that.
		BM_GameController_LoadData(0);
		GameController_Init();
		MonoSingleton<BM_cAppController>.Instance.is_clear_nowstage = false;
	}

	/// <summary>
	/// The app's bLoadingScene flag is cleared only after BM_SettingGameController returns.
	/// </summary>
	void	Start(){
		BM_SettingGameController();
		MonoSingleton<BM_cAppController>.Instance.bLoadingScene = false;
	}

	/// <summary>
	/// All per-frame game work goes through Process_GameController. Nothing else in this class runs
	/// per frame.
	/// </summary>
	void	Update(){
		Process_GameController();
	}

	/// <summary>
	/// Sprites and textures made at runtime are not freed when the GameObject that shows them is
	/// destroyed, so OnDestroy releases them explicitly.
	/// </summary>
	public void OnDestroy()
	{
		// Setting these fields to null only drops this controller's references to the assets. It
		// does not destroy the assets themselves.
		m_agoCharEffect		= null;
		m_agoIngameEffect	= null;
		m_asprCharSkill_Img	= null;
		m_asprCookies		= null;
		m_goCookies		= null;
		m_asprBlocks		= null;
		m_goBlocks		= null;
		m_goBaseObj		= null;
		m_asprTextImage	= null;

		for(int i = 0; i < m_lStonePuzObjInfo.Count; i++)
		{
			if(m_lStonePuzObjInfo[i].goStoneShowObj != null)
			{
				if(m_lStonePuzObjInfo[i].goStoneShowObj.GetComponent<SpriteRenderer>().sprite != null)
				{
					// The texture must be reached through sprite.texture before the sprite is
					// destroyed. Reversing these two calls would read from an already destroyed
					// sprite.
					DestroyImmediate(m_lStonePuzObjInfo[i].goStoneShowObj.GetComponent<SpriteRenderer>().sprite.texture);
					DestroyImmediate(m_lStonePuzObjInfo[i].goStoneShowObj.GetComponent<SpriteRenderer>().sprite);
				}
				// Destroy removes the display object at the end of the frame. DestroyImmediate
				// above frees the texture and sprite at once.
				Destroy(m_lStonePuzObjInfo[i].goStoneShowObj);
			}
		}
	
	}
}

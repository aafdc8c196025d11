using UnityEngine;
/*
 *  [Laws]
 *  [1] enumerations are all in capital letters
 *  [2] cllection has eBOOK order by character id
 *  [3] sort has 4 kind : BOOK, RECOM, RANKH, RANKL
 *  [4] localize has 2 kind : KOR, ENG
 *  [5] names in enumerations must be started with "e"
 */

public enum BM_eCookieColor
{
	/// <summary>
	/// Seven colours, 0 to 6. Every block of seven in BM_eCookieKind lists them in this same order.
	/// </summary>
	eCOOKIE_RED = 0,
	eCOOKIE_ORANGE,
	eCOOKIE_YELLOW,
	eCOOKIE_GREEN,
	eCOOKIE_BLUE,
	eCOOKIE_DARKBLUE,
	eCOOKIE_PINK,
}

public enum BM_eCookieKind
{
	/// <summary>
	/// Kinds start at 1, so 0 is never a kind. Each block of seven follows BM_eCookieColor, so kind
	/// = block * 7 + colour + 1. For example, eBLUE_COL is 2 * 7 + 4 + 1 = 19.
	/// </summary>
	eRED_NOR = 1,
	eORANGE_NOR,
	eYELLOW_NOR,
	eGREEN_NOR,
	eBLUE_NOR,
	eDARKBLUE_NOR,
	ePINK_NOR,
	
	/// <summary>
	/// Inserting or reordering any member shifts every later value and breaks the block formula.
	/// </summary>
	eRED_ROW,
	eORANGE_ROW,
	eYELLOW_ROW,
	eGREEN_ROW,
	eBLUE_ROW,
	eDARKBLUE_ROW,
	ePINK_ROW,
	
	eRED_COL,
	eORANGE_COL,
	eYELLOW_COL,
	eGREEN_COL,
	eBLUE_COL,
	eDARKBLUE_COL,
	ePINK_COL,
	
	eRED_CHGC,
	eORANGE_CHGC,
	eYELLOW_CHGC,
	eGREEN_CHGC,
	eBLUE_CHGC,
	eDARKBLUE_CHGC,
	ePINK_CHGC,
	
	eRED_3X3,
	eORANGE_3X3,
	eYELLOW_3X3,
	eGREEN_3X3,
	eBLUE_3X3,
	eDARKBLUE_3X3,
	ePINK_3X3,
	
	eRED_ROW_CHGC,
	eORANGE_ROW_CHGC,
	eYELLOW_ROW_CHGC,
	eGREEN_ROW_CHGC,
	eBLUE_ROW_CHGC,
	eDARKBLUE_ROW_CHGC,
	ePINK_ROW_CHGC,
	
	eRED_COL_CHGC,
	eORANGE_COL_CHGC,
	eYELLOW_COL_CHGC,
	eGREEN_COL_CHGC,
	eBLUE_COL_CHGC,
	eDARKBLUE_COL_CHGC,
	ePINK_COL_CHGC,
	
	eRED_CHGC_CHGC,
	eORANGE_CHGC_CHGC,
	eYELLOW_CHGC_CHGC,
	eGREEN_CHGC_CHGC,
	eBLUE_CHGC_CHGC,
	eDARKBLUE_CHGC_CHGC,
	ePINK_CHGC_CHGC,
	
	eRED_3X3_CHGC,
	eORANGE_3X3_CHGC,
	eYELLOW_3X3_CHGC,
	eGREEN_3X3_CHGC,
	eBLUE_3X3_CHGC,
	eDARKBLUE_3X3_CHGC,
	ePINK_3X3_CHGC,

	/// <summary>
	/// Pinned at 64, right after ePINK_3X3_CHGC at 63. A tenth block of seven would start at 64 and
	/// share its value.
	/// </summary>
	eRAINBOW = 64,
}

public enum BM_eSortType
{
    /// <summary>
    /// Law [3] allows these four sort kinds. eBOOK is 0, so it is the default.
    /// </summary>
    eBOOK = 0,
    eRECOM,
    eRANKH,
    eRANKL,
}

public enum BM_eLocalizeType
{
    eKOR,       //국문
    eENG        //영문
}


public enum BM_eCurrentScrollDirection
{
    /// <summary>
    /// The values are -1, 0 and 1, so a member can be used as the sign of a horizontal offset.
    /// </summary>
    eLEFT = -1,     //좌로 드래그
    eNONE,          //드래그 아님
    eRIGHT          //우로 드래그    
};

/// <summary>
/// Names and values match BM_eCurrentScrollDirection, so a cast between the two keeps the meaning.
/// </summary>
public enum BM_eDragDirection
{
    eLEFT = -1,     //좌로 드래그
    eNONE,          //드래그 아님
    eRIGHT          //우로 드래그    
};

public enum BM_eMsgboxType
{
    eMSG_YESNO = 0,         //좌측에 Yes 버튼 우측에 No 버튼으로 출력
    eMSG_ACCEPTREFUSE,      //좌측에 수락 버튼 우측에 거절 버튼으로 출력
    eMSG_OK,                //OK 버튼 하나만 출력
    eMSG_NONE,           //메시지 박스 출력 X
    eMSG_CANCEL,         //우측에 취소만 있는 거 (구매하기 클릭 시 등장하는 창)
    eMSG_ONLYOK,            //확인 버튼만 나오고 별다른 로직은 없음
    eMSG_OKNO,               //확인 / 취소 버튼이 나오고, 좌 or 우에 이미지가 나옴
    eMSG_SERVERCLOSE,           //Server closing popup
}

public enum BM_eNumberStyle
{
    eNONE,      //출력형태 - x
    eUSECOMMA,  //출력형태 - ,
    eUSESPACE   //출력형태 - 공백

}

public enum BM_eFontSort
{
    eLEFT,          //left sorted
    eCENTER,        //center sorted
    eRIGHT          //right sorted
}

public enum BM_eWindowMode
{
	/// <summary>
	/// 0 is the default value, so a field never assigned reads as no window open.
	/// </summary>
	eNOTOPENED = 0,
	eCHARMANAGER,
	eCHARCOLLECT,
	eCHARINFO,
	eSHOP,
	eFRIEND,
	eSETTING,
    eMESSAGE,
    eDIALOG,
    eSTAGEVIEW,
    eMINIMAP,
}

// for charter
public enum BM_eCharacterType
{
    eMYCHARACTERINGAME = 0,
    eBOSSINGAME,
    eMYCHARACTERWORLDMAP,
    eBOSSWORLDMAP,
    eSETLOBBYSHELF,
    eSETUI
}

public enum BM_eCharAnimState
{
    /// <summary>
    /// 0 is the default value, so an unassigned state reads as idle.
    /// </summary>
    eIDLE = 0,      // Basically.
    eWALK,          // Walking.
    eTOUCH,         // Toucking.
    eSKILL,         // Playing skill animation.
    eAPPEAR,        // Appearing.
    eHIT,           // Hit.
    eDIE,           // Die.
    eAFTERDIE,      // Behavior after die.
}

public enum BM_eAnimState
{
    eIDLE = 0,      // Basically.
    eTOUCH,         // Toucking.
    eSTOP           // Stop.
}

public enum BM_eLobbyCamState
{
    eINNERCAM = 0,      // Inner camera.
    eMAINCAM            // Main camera.
}

/// <summary>
/// Mission kind of a stage (BM_cGameController.m_iMissionKind), as the effect loaders and the
/// per-kind processes switch on it.
/// </summary>
public enum GAME_MISSION_KIND
{
	BOSS = 0,           // 보스전
	MILK,               // 우유 섞기
	SAVE_DUCK,          // 동물 구하기
	MIX_DUCK,           // 동물 섞이
	DEL_CHEESE,         // 치즈 제거
	COLLECT_COOKIE,     // 쿠키 모으기
	ESCAPE_CAGE,        // 새장
	MATCHING,           // 과일 맞추기
}

/// <summary>
/// Showtime types for BM_SetShowtime. NONE doubles as the "stop" value of the showtime counter.
/// </summary>
public enum eSHOWTIME
{
	NONE = 0,
	REMOVE_ALL_SPECIAL_CYCLE = 2,   // game end: special cookies left on the board explode
	MAKE_SPECIAL_COOKIE = 3,        // game end: leftover moves become special cookies
	GAME_OVER_NO_COOKIE = 4,
	GAME_OVER_BOSS = 5,             // boss defeat walk
	INGAME_SHOW_TIME = 6,           // party entry walk at stage start
}

/// <summary>
/// Board directions, as BM_GetBlockDir gives them: 1 to 4 straight, 5 to 8 diagonal.
/// </summary>
public enum eDIR
{
	MOVE_UP = 1,        // y + 1
	MOVE_DOWN,          // y - 1
	MOVE_LEFT,          // x - 1
	MOVE_RIGHT,         // x + 1
	MOVE_LEFT_UP,
	MOVE_RIGHT_UP,
	MOVE_LEFT_DOWN,
	MOVE_RIGHT_DOWN,
}

public enum BM_eCookieSpecial
{
	eNORMAL = 0,        // same as BM_cGameController.eSCOOKIE_TYPE.eSCOOKIE_NONE
	eWRAP_EXPLODE,
	eHORIZON_EXPLODE,
	eWRAP_COLORCRASH,
	eVERTICAL_EXPLODE,
	eCHERRY_WRAP_EXPLODE,
	eCHERRY_HORIZONE_EXPLODE,
	eCHERRY_STRONG_EXPLODE,
	eCHERRY_VERTICAL_EXPLODE,
}

/// <summary>
/// Plain numbers that some lines name instead of writing them.
/// </summary>
public enum eDefine_Number
{
	DF_NUMBER_0 = 0,
	DF_NUMBER_1 = 1,
	DF_NUMBER_10 = 10,
	DF_NUMBER_100 = 100,
}

/// <summary>
/// Sizes of the milk spread tables: eight crush directions, four tile edges.
/// </summary>
public enum BM_eCRUSH_DIRECTION { eCD_MAX = 8 }
public enum BM_eMILK_KIND { eMK_MAX = 4 }
// Two skill sprites for each of the three deck slots.
public enum BM_eSKILL_IMG { eSI_MAXCNT = 6 }

/// <summary>
/// In-game UI modes (BM_cUI_Ingame.ar_goUIMode): 0 moves, 1 time attack, 2 PVP, 3 the top bar
/// with the gem and item counts.
/// </summary>
public enum UImode
{
	ImW_MOVE = 0,
	ImW_PVP = 2,
	ImW_MAIN = 3,
}

/// <summary>
/// States for BM_SetUIMode: 0 normal, 1 first top, 2 first bottom, 3 first normal.
/// </summary>
public enum UI_State
{
	UI_NORMAL = 3,
}

/// <summary>
/// Objects whose position BM_cUI_Ingame.TransformUIObjectPosition gives.
/// </summary>
public enum UI_INGAME
{
	ING_UI_10 = 10,     // move counter
	ING_UI_20 = 20,     // time bar
}

/// <summary>
/// Layer-6 values of the ice blocks, 11 to 16.
/// </summary>
public enum BM_eIceType
{
	eICE_STAR_ICE_1 = 11,
	eICE_POOPHARD = 16,
}

/// <summary>
/// Kinds for BM_CheckCreateTileBlock, by the checks each kind makes.
/// </summary>
public enum BM_eTrickType
{
	Caramel = 0,
	SugarNightmare = 1,
	SugarGhost = 2,
	ChangeColor = 4,
}

/// <summary>
/// Character skill numbers (sCharStat.iIndexOfSkill).
/// </summary>
public enum BM_eCharacterSkill
{
	_1 = 1, _3 = 3, _6 = 6, _9 = 9, _16 = 16, _18 = 18, _20 = 20, _22 = 22, _24 = 24, _26 = 26,
}

/// <summary>
/// Sprite indices of m_asprBlocks that the mirror copies use.
/// </summary>
public enum eBLOCKKIND
{
	eBLOCK_TIME_EGG_0 = 0,      // layer-4 levels 1 to 3 use sprites 1 to 3
	eBLOCK_ICE_BAR = 8,         // layer-4 value 7
	eBLOCK_NUM_COUNT_0 = 26,    // layer-6 values 1 to 5 use sprites 26 to 30
	eBLOCK_GROCK_LINE_1 = 31,   // layer-6 value 6
	eGARIGAARI_1 = 186,         // layer-6 values 11 to 16
}

/// <summary>
/// Sprite sets in m_asprBlocks: the cookie sprites start at eRA.
/// </summary>
public enum BM_eSpriteAtlasType { eRA = 0 }

public enum BM_eSortingOrder
{
	ePLAYCOOKIE_SKILL_MIDDLE = 21,  // above the board, as a flying cookie
}

public enum LAYER
{
	LAYER_TILE_ICEBOX = 10,     // the cookie layer
}

// Rows of BM_cAppController.m_asShopData.
public enum BM_eShopInfoIndex { S19_TimeAttackItem = 19 }

/// <summary>
/// Columns of one stage in the saved progress records: score, then star.
/// </summary>
public static class BuKi
{
	public static class S
	{
		public enum Progress { SCORE = 0, STAR }
	}
}

/// <summary>
/// Item indexes of mailbox gifts, as BM_cReuseMessageItem draws them (3 gold, 9 diamond, 15 heart,
/// 16 blue heart, 17 heart timer, 20 time, 21 fork, 22 whistle, 23 booster, 31 shuffle).
/// </summary>
public enum e_ITEM_TYPE
{
	ITEM_SHUFFLE = 1,
	ITEM_CROSS = 2,
	ITEM_BAG = 3,
	ITEM_JEWEL = 9,
	ITEM_HEARTRED = 15,
	ITEM_HEARTBLUE = 16,
	ITEM_HEARTFREE = 17,
	ITEM_PVPBOOSTER = 18,
	ITEM_TIME = 20,
	ITEM_SINGLE = 21,
	ITEM_FIVECROSS = 22,
	ITEM_SOUL = 23,
	ITEM_ROULETTE_ITEM_SHUFFLE = 31,
}

/// <summary>
/// Buy indices (BM_cAppController.m_iUiBuyIdx) that the shop request sends.
/// </summary>
public enum e_ITEMIDX
{
	ITEM_SPRINGLIFEONE = 3,     // shop tab 1 sends its row + 3
	ITEM_SPRINGLIFEFIVE,
	ITEM_SPRINGLIFEFREE,
	ITEM_SPRINGSUPPLYONE,
	ITEM_SPRINGSUPPLYFIVE,
	ITEM_SPRINGSUPPLYFREE,
	ITEM_BOOSTER1 = 23,         // item box rows 3 to 7 send 23 to 27
	ITEM_BOOSTER2,
	ITEM_BOOSTER3,
	ITEM_GETLOCKINGCHAR,
	ITEM_GETLOCKINGCHARFREE,
	ITEM_SINGLE = 201,          // item box rows 0 to 2 send 201 to 203
	ITEM_CROSS,
	ITEM_TIME,
	ITEM_PVPHEARTFIVE,          // continue, five moves
	ITEM_HEARTREDFIL,
	ITEM_HEARTFREEFIL,
	ITEM_PVPHEARTFREE,
	ITEM_HEARTBLUEFIL,
}

/// <summary>
/// Ad kinds; 1 to 5 are the counts sUserInfo.iAdvCount1 to iAdvCount5.
/// </summary>
public enum e_ADVERTISING_ITEM
{
	NET_CHECK = 0,
	NET_ADV_ROULET,
	NET_ADV_SINGLE,
	NET_ADV_CROSS,
	NET_ADV_HEART,
	NET_ADV_PVPBLUE,
}

public enum e_STAR { eSTAR_ONE = 0, eSTAR_TWO, eSTAR_THREE, eSTAR_FOUR, eSTAR_FIVE }

// One digit of a star list: 1 marks a collected character.
public enum e_STARCOLLECT { STARCOLLECT_COLLECT = 1 }

// iSearchIDNetKind of a collection request made in the background (1), not to open the window (0).
public enum e_CHARGET { CHARGET_GETCOLLECTION = 1 }

// Tabs of the shop window (cShopUIObject.cToggle); gems are on tab 2.
public enum e_SHOP_ITEM_KIND { TAB_JEWEL = 2 }

/// <summary>
/// Text table rows, by number.
/// </summary>
public static class TidalTableManager
{
	public enum eTID
	{
		STRING__0 = 0, STRING__2 = 2, STRING__3 = 3, STRING__6 = 6, STRING__7 = 7, STRING__8 = 8,
		STRING__65 = 65, STRING__66 = 66, STRING__73 = 73, STRING__74 = 74, STRING__75 = 75,
		STRING__76 = 76, STRING__77 = 77, STRING__82 = 82, STRING__88 = 88, STRING__91 = 91,
		STRING__98 = 98, STRING__113 = 113, STRING__133 = 133, STRING__134 = 134, STRING__162 = 162,
		STRING__170 = 170, STRING__182 = 182, STRING__202 = 202, STRING__287 = 287,
	}
}

/// <summary>
/// Effect slots of BM_cGameController.m_agoIngameEffect (Eff_Prepebs/Ingame/Eff_NNN_...).
/// </summary>
public static class DefineDataManager
{
	public enum DEF_ETC_EFFECT
	{
		eGET_3X3_ITEM = 4,          // Eff_004_Bomb3x3
		eMIX_SUCCESS = 7,           // Eff_007_ComboMake
		eBOMB_MIXED = 17,           // Eff_017_Bomb7x7
		eCOOKIE_MIX_CIRCLE = 95,    // Eff_095 to 098, the four X bullets
		eCOOKIE_MIX_CIRCLE2,
		eCOOKIE_MIX_LINE,
		eCOOKIE_MIX_SPLIT,
		eSC_SPLIT_H2 = 99,          // Eff_099_Bullet_Height_Up
		eSC_SPLIT_H2_LEFT,          // Eff_100_Bullet_Height_Down
		eV3_SKILL_CIRCLE = 102,     // Eff_102 to 104, 3x3 bullets (101 is MAX_EFF_CHAR_CNT's)
		eV3_SKILL_LIGHT,
		eV3_SKILL_SPLIT,
		InGameEffect_SkillReady = 8,    // Eff_008_PvP_Act
	}
}

// Failure kinds for BM_cNetwork.CheckNetworkState, after 0 (offline) and 1 (session expired).
public enum _eNetState { eERROR_OPEN = 2, ePAUSE_RES_TIME = 3 }

/// <summary>
/// Effect sound indexes (sound/ef/NNN_sndef) for BM_PlaySoundEf.
/// </summary>
public enum BM_eSoundEffect
{
	eSND_SWEET_BOMB_HIT_SPAWN = 12,
	eSND_SWEET_BOMB_RAINBOW = 13,
	eSOUNDEF_SPECIAL_EXPLODE = 14,
	eSOUNDEF_CHOCO_SHOW = 15,
	eSOUNDEF_BIRD_0 = 25,
	eSOUND_BONUS = 27,
	eSOUND_COOKIE_CRACK = 29,
	eSOUNDEF_PLAYER_SHOT = 41,
	CharSkillNomal = 42,
	CharSkill_Cookie2r_Blue = 43,
	CharSkill_Cookie6r = 44,
	CharSkill_Cookie18_2 = 45,
	CookHYesterdayH_1CrushSameColorTrickBlock = 46,
	CookieFirePowerA_3 = 47,
	SOUND_SELECT = 67,          // as BM_SOUNDLIST_SE.OPENWINDOW
	UI_SHOP_CONFIRM = 96,
	UI_POPUP_HEART_CONFIRM = 96,
}


/// <summary>
/// Slots of BM_cGameController.m_agoCharEffect (Eff_Prepebs/Char/Eff_NNN_...), as
/// BM_CoStartCharEf handles them. A flying bullet is followed by its hit in the next slot.
/// </summary>
public enum BM_eCharEffIndex
{
	FLY_PACK = 0,						// Eff_000_BlockBreaker_Bullet
	DIOCOOKIE_SWEETJELLY = 1,			// Eff_001_BlockBreaker_Hit
	// Eff_002 to 015, CookieChanger bullet and hit of each colour; (hit - 3) / 2 is the colour.
	DIOCOOKIE_STRIPED_R = 2,
	DIOCOOKIE_LINE_R = 3,
	DIOCOOKIE_STRIPED_VERTICAL = 4,
	DIOCOOKIE_LINE_H = 5,
	DIOCOOKIE_WRAPPED = 6,
	DIOCOOKIE_WRAPPED_R = 7,
	DIOCOOKIE_CHOCO_BALL = 8,
	DIOCOOKIE_CHOCO_BALL_R = 9,
	DIOCOOKIE_FISH = 10,
	DIOCOOKIE_FISH_R = 11,
	DIOCOOKIE_COIN = 12,
	DIOCOOKIE_COIN_R = 13,
	DIOCOOKIE_FEVER = 14,
	DIOCOOKIE_FEVER_R = 15,
	ROWDOT_R = 16,						// Eff_016_C002_2_Bullet_Pinki_Left
	ROWDOT_L = 17,						// Eff_017_C002_2_Bullet_Pinki_Right
	RAINBOWCANDY_ATTACK = 18,			// Eff_018_C013_2_IceKing_Bullet
	RAINBOWCANDY_FIRE = 19,
	CMBALL_HIT = 20,					// Eff_020_C026_1_Toto_IceBullet
	CMBALL_DIE = 21,
	DOT_ROW_L = 22,						// Eff_022_C003_2_Bullet_MintLamb_Up
	DOT_ROW_R = 23,
	RAINBOW_START_CLONE = 24,			// Eff_024_C016_1_CookieMake_Bullet
	ROWDOT_DN = 25,
	ROINBOW_THROW = 26,					// Eff_026_C012_2_Captine_Hit
	THROW_R = 27,
	ROWDOT_UP = 28,						// Eff_028_C010_1_Ribbon_Bullet
	ROWDOT_DN_CREATE = 29,
	GUM_READY = 30,						// Eff_030 to 033, C000_1_BlackLightning
	GUM_BOMB = 31,
	GUM_TRAIL = 32,
	GUM_CHOCO = 33,
	PIECE_SMASH_CHORAR = 34,			// Eff_034_PvP_attack
	CONCEPT_HIT = 35,
	COOKIE_LOCK_OPEN = 37,				// Eff_037_Char_Charge
	CANDY_DESTROY = 39,					// Eff_039_Char_Skill_focus_line
	CANDY_START = 41,					// Eff_041_Boss_Fever_focus_line
	LIGHTNING_LINE = 42,				// Eff_042_Boss_Skill_focus_line
	BOMB_ITEM_R = 43,					// Eff_043_Char_ChargeFull
	GUM_DOT = 45,
	CURRENT_LINE = 46,					// Eff_046_Bomb_Spark
	CANDY_BOMB = 47,
	BOSSHEAD_BIGBOOM = 48,				// Eff_048_C000_Boss_Smoke
	BOMB_FIREWORK_SYSTEM = 49,			// Eff_049_SkillGageFull
	BOMB_CANDY_BOMB_TYPE1 = 50,
	GUM_DOT_2 = 51,
	PIECE_SMASH = 52,					// Eff_052_PvP_shield_on
	CharacterSkill18r = 53,				// Eff_053_C018_1_Bullet
	COOKIE_LOCK = 55,
	RAINBOWCANDY_TIME = 56,
	TROLLCOOKIE_CANDY_COOKIE = 57,
	SP_COOKIE_BOMB = 58,
	BOMB_CURRENT_TIME_INCREASE = 59,
	BOMB_CURRENT_TIME_INCREASE_TXT = 60,
	COOKIE_LOCK_CHANGE = 61,			// Eff_061_PvP_shield_on_Act
	BOMB_CANDY_BOMB_TYPE2_BOSS = 62,	// Eff_062_C020_2_Beam_Bar
	LIGHTNING_NOMAL_HIT = 63,
	CURRENT_FALL = 64,					// Eff_064_C024_1_Drop
	CURRENT_TIME_DECREASE = 66,			// Eff_066_C014_2_MoveUp_Bullet
	CURRENT_TIME_DECREASE_TXT = 67,
	POTION_SMASH_TARGET = 68,			// Eff_068_C001_2_Hammer_Bullet
	COOKIEBOMB_BLAST = 69,
	TIMEPACK = 70,						// Eff_070_C021_2_Port_Bullet
	CURRENT = 71,
	CURRENT_TIME_INCREASE = 73,			// Eff_073_C022_2_TimeUp_Bullet
	POTION_FLY = 74,					// Eff_074_C006_1_CheeseBatFly
	CURRENT_TIME_INCREASE_TXT = 75,		// Eff_075_C022_2_TimeUp_Hit (BM_cGameController.CLIP_IMG_SIZE)
	SPOON_OPEN = 76,
	ATTACK_CLOUD = 77,					// Eff_077_PvP_Ginger_shield
	POTION_SMASH_CHORAR = 79,			// Eff_079_C009_1_HeartBullet
	PUZZLE_ORDER = 80,					// Eff_080_C009_1_HeartHit (BM_cGameController.MAX_PUZZLE_ORDER)
	FEVER_START_CHILDEF1 = 81,			// Eff_081_C009_1_HeartOn
	BOSSHEAD_EX_BIGBOOM = 82,			// Eff_082_C000_Boss_defeat_Smog
	CONCEPT = 83,						// Eff_083_C026_1_Coco_Frozen
	POTION_SMASH = 85,					// Eff_085_C006_2_Pumkin_Inhale
	FEVER_START_CHILDEF2 = 86,
	MAGE_BULLET_HIT = 93,				// Eff_093 to 095, C000_1 Shot, Drop, Hit
	MAGE_BULLET_DIE = 94,
	MAGE_BULLET_BOOM = 95,
	SPOON_OPEN_TRANSPOSE = 96,			// Eff_096_C004_2_CowJumpBullet
	BEAM_EXPLOSION = 97,				// Eff_097_C004_2_CowJumpHit3x3
	BEAM_EXPLOSION_3X3 = 98,			// Eff_098_C004_2_CowJumpHit5x5
	SPOONBOM_PACK = 99,					// Eff_099_026_2_Coco_IceBreak_Bullet
	SPOONBOM_PACK_LINE = 100,
}

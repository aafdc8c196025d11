using UnityEngine;
using System.Collections.Generic;

public delegate void ClickPopupItem();
public delegate void NetworkCallback();
public delegate void NetworkCallback_Int( int iIndex );
public delegate void ButtonCallback();
public delegate void AnimationCallback();

/// <summary>
/// This struct is not marked serializable, so Unity neither saves it nor shows it in the Inspector
/// as a field.
/// </summary>
public struct _sCharsetView
{
    public UITexture texCharIcon;
    public UISprite sprSettingIndicator;
}

/// <summary>
/// One character slot of a stage info or result window. A struct, so the arrays of it are filled
/// in place.
/// </summary>
public struct sResUICharSetting
{
	public int iCharbagIndex;
	public GameObject goAnimChar;
	public GameObject goBtnEvolution;
	public UITexture texCharacter;
	public UISprite sprCharRankBG;
	public UILabel lbCharRank;
	public Transform trTeamParent;
}

[System.Serializable]
public struct BM_sWorldmapInfo
{
    public int iObjType;
    public int iThemaStyle;
    public int iStageNum;
    public Vector3 v3Local;
};

[System.Serializable]
public struct BM_sWorldmapCharInfo
{
	public int iThemaStyle;
	public BM_cAnimCharacter cWorldmapCharAnim;
	public Vector3 v3CharPos;
};

/// <summary>
/// A struct, so a value read from a list or array is a copy and must be stored back for a change to
/// stick.
/// </summary>
public struct BM_sWldFbPortraitInfo
{
	public bool bMyID;
	public int m_iStageNumber;
	public int m_iFriendIndex;
	public string m_strUserId;
};

[System.Serializable]
public struct BM_sWorldManager
{
	public int		iThmStartStageNum;		// Hold old data. from web-page download(v5.84)
	public int[]	arriThemaBossStage;
	public int[]	arriThemaCharCnt;
	public int		iEnterInStageNum;
	public int		iStartInStageNum;
	public int		iEndInStageNum;
	public int		iResumeMainStageNum;
	public int		iThmEndStageNum;
	
	public int		iTemStartStageNumDB;
	public int		iThmEndStageNumDB;
};

[System.Serializable]
public struct _sGameManager
{
	public int		iStageNum;
    public int      iMissionKind;
    public int      iMissionSubKind;
    public int      iType1;
    public int      iType2;
    public int      iType3;
    public int      iType4;
    public int      iType5;
    public int      iNum4;
    public int      iNum5;
    public int		iMoves;
    public int		iTime1;
    public int		iTime2;
    public int		iRand1;
    public int		iRand2;
	public int		iRank1;
	public int		iRank2;
	public int		iRank3;
	public int		iMaxScore;
	public int		iMapSizeH;			// Just height size. (Not used)
	public int		iMapSizeW;			// Just width size. (Not used)
	/// <summary>
	/// Unity does not serialize multidimensional arrays, so this field is not saved even though the
	/// struct is serializable. It stays null until code assigns it.
	/// </summary>
	public int[,]	aiCamPos;
	public int		iBackImgNum;		// Background image number.
	public int		iCookieSpawn;		// Kind of cookie drop rate grade.
};

[System.Serializable]
public struct BM_sUpdateNetCheck
{
	public string	strUpdateUrl;	
	public int		iNetVersion;		
	/// <summary>
	/// -1 means the network check failed, so test for it before treating any nonzero value as an
	/// update.
	/// </summary>
	public int		iIsUpdate;				// 0 : Not Update, 1 : Update, -1 : Network ERROR
	public int		iIsForced;				// 0 : Not Forced, 1 : Forced
	public int		iIsMaintenance;			// 0 : Normal, 1 : Maintenance
	public int		iNotifCurPageStatus;	// 0 : No Notif, 1 : Notif
	public int      iNotifActKind;
};

[System.Serializable]
public struct BM_sNotification
{
	public int		iNotifEnablePageNum1;	// 0 : Not Enable, 1 : Enable, (Mail), (Why Not used 3,4 ? because event banner).
	public int		iNotifEnablePageNum2;
	public int		iNotifEnablePageNum3;
	public int		iNotifEnablePageNum4;
	public string	strNotifUrl1;
	public string	strNotifUrl2;
	public string	strNotifUrl3;
	public string	strNotifUrl4;	
	public int		iNotifCurPageStatus;	// 0 : No Notif, 1 : Notif
	public int      iNotifActKind;
};

[System.Serializable]
public struct BM_sConfiguration
{
	/// <summary>
	/// In a default value every flag here is false and iLanguage is 0.
	/// </summary>
	public bool		bIsPlayMusic;			// Is play background music
	public bool		bIsPlaySound;			// Is play effect sound
	public bool		bIsRecievePush;			// Is recieve push message
	public bool		bIsRecievePlatformMsg;	// Is recieve platform message
	public bool		bInitPlay;				// Initially games played	
	public int		iLanguage;				// language localize
	public bool		bFirstFbLogin;			// iOS - Facebook login at least once.
	public bool		bAgreeTermCond;			// iOS - Service Terms and Conditions.
	public bool		bAgreePersonalInfo;		// iOS - Protection of personal information and notification.
	public bool		bAgreeShowUserInfo;		// iOS - Set my facebook information publically.
	public int		iTemp8;					// Is personal information agreed.
	public int		iTemp9;					// iOS - Service 18 Above.
	public int		iTemp10;				// For expansion use.
};

[System.Serializable]
public struct BM_sConfigEtc
{
	public int		iCfEtc1;
	public int		iCfEtc2;
	public int		iCfEtc3;				// Need Guide Popup( [1.1]:Not Show(Stage), 1.2:Not Show(Special Stage), 1.3:Not Show(Lobby), 
	public int		iCfEtc4;				// 10th stage clear count
	public int		iCfEtc5;				
	public int		iCfEtc6;				
	public int		iCfEtc7;				
	public int		iCfEtc8;				
	public int		iCfEtc9;				
	public int		iCfEtc10;				
	public int		iCfEtc11;
	public int		iCfEtc12;
	public int		iCfEtc13;
	public int		iCfEtc14;
	public int		iCfEtc15;
	public int		iCfEtc16;
	public int		iCfEtc17;
	public int		iCfEtc18;
	public int		iCfEtc19;
	public int		iCfEtc20;
};

[System.Serializable]
public struct _sEventData
{
	public long			lServerEventTime;
	public int			iIsActiveCurEvent;		// Event(0 : Disable, 1 : Enable), Event Type 
	/// <summary>
	/// Unity does not serialize TimeSpan or DateTime, so these two hold runtime values only.
	/// </summary>
	public System.TimeSpan		spCurEventTime;
	public System.DateTime dtCurEventDateTime;
	public System.TimeSpan		spLeftEventTime;
	public double		dLeftEventSec;
	public bool			bEvent1;
	public int			iStartHour1;
	public int			iEndHour1;
	public bool			bEvent2;
	public int			iStartHour2;
	public int			iEndHour2;
}

[System.Serializable]
public struct BM_sUserInfo
{
	/// <summary>
	/// Copying this struct copies only the references to its arrays, lists and texture. Edits made
	/// through either copy show in both, while the plain value fields are copied separately.
	/// </summary>
	public long		lAccountIndex;
	public string	strSessionID;
	public string	strUserName;
	public string	strFaceBookID;
	public string	strFaceBookAccessToken;
	public int		iLoginType;				// Is login by Facebook
	public int		iFbChangeLogin;			// Is the first login using Facebook
	public string	strUserEmail;
	public string	strPasswd;
	public string	strFbTextureUrl;
	public Texture2D texFbUserFace;
	public int		iGem;		
	public int		iSpring;		
	public int		iOpenCharSlotCnt;		// the number of open character slots by myself
	public int		iReviewLink;			// review popup
	public int		iChar0Star;
	public bool     bTimeLimitHeart;
    public int      iRedHeart;
    public int      iRedBonusHeart;
    public int      iBlueHeart;
    public int      iBlueBonusHeart;
	public int		iSingleItem;
	public int		iCrossItem;
	public int		iTimeItem;
	public int		iBoosterItem;          
	public int		iShuffleItem;   
	public int		iExp;
	public int		iTemp2Item;             // for expansion.
	public int		iTotalStageStar;
	
	public int		iTakeMessageCnt;
	/// <summary>
	/// Elements are structs, so ArrsStageProgress[i].iGetStar can be set in place through the
	/// array.
	/// </summary>
	public BM_sStageInfo[] ArrsStageProgress;
	public BM_sStageInfo[] ArrsNetStageProgress;
	/// <summary>
	/// Indexing a List of structs returns a copy. Change the copy and assign it back, or the list
	/// keeps the old value.
	/// </summary>
	public List<BM_sMailBox> lMessageList;
	public _sPvpData	sMyPvpData;
	public _sRankingData	sMyRankData;
	public List<BM_sCharacterBag>	lCharBag;
	public long[]	alCharBagIndex;
	/// <summary>
	/// Both index arrays use long, the same type as BM_sCharacterBag.lBagIndex.
	/// </summary>
	public long[]	alCharPvpBagIndex;		
	public int[]	aiTuto;
	
    public int iAdvCount1;
    public int iAdvCount2;
    public int iAdvCount3;
    public int iAdvCount4;
    public int iAdvCount5;
	public BM_sConfiguration	sConfig;
	public BM_sConfigEtc sConfigEtc;
};

public struct _sMiniShop
{
    /// <summary>
    /// Not serializable. The four label arrays are separate, and nothing here keeps their lengths
    /// equal.
    /// </summary>
    public UILabel[] ar_lbGemCount;
    public UILabel[] ar_lbPlusGemCount;
    public UILabel[] ar_lbBuyValue;
    public UILabel[] ar_lbPercent;
}

[System.Serializable]
public struct BM_sShopData
{
    public int iAmount;
    public int iBonusCount;
    public int iTotAmount;
    public int iDisCount;
    public int iGemCount;
    public int iSpringCount;
    public int iMoneyWon;           // KR version price
    public int iMoneyDollar;        // NA version price
    public int iItemValue;          // In improvement
};

[System.Serializable]
public struct BM_sChaGachaInfo
{
    public int iSellGold;
    public int iEvolGold;
};

[System.Serializable]
public struct _sPvpData              // for ring room, user detail information
{
    /// <summary>
    /// Texture2D is a Unity object, so every copy of this struct points at the same texture.
    /// </summary>
    public Texture2D texPvpUserFace;
    public int iPVPTotalRP;
    public int iPVPWinCount;
    public int iPVPLoseCount;
    public int iPvpWeeklyRP;
    public int iPvpOneRP;
    public int iPvpBonusRP;
	public int iPVPRanking;
	public int iUserGrade;
	public int iPvpSpring;
	/// <summary>
	/// Null in a default value until a list is assigned, so check before iterating.
	/// </summary>
	public List<BM_sCharacterBag> lPVPCharbag;
};

[System.Serializable]
public struct _sPvpUserDetailInfo   // for one's detail
{
    public int iPVPUDIPVPRank;            // Self ring ranking.
    public int iPvpUDIAccountIndex;
    public int iPvpUDITotalRP;
    public int iPvpUDIWinCount;
    public int iPvpUDILoseCount;
    public int iPvpUDIYunaGrade;
    public List<BM_sCharacterBag> lPvpUDICharBag;
};

[System.Serializable]
public struct _sRankingData
{
	public int iPVPTotalRP;
	public int iPVPWinCount;
	public int iPVPLoseCount;
	public int iPVPRanking;
};

[System.Serializable]
public struct BM_sMailBox
{
	public long		lMsgBoxID;
	public long		lMsgBoxType;
	public int	    iMsgBoxItemIndex;
	public long		lMsgBoxExpiretime;
	public int		iMsgBoxItemType;
	public int		iMsgBoxItemgrade;
	public int		iMsgBoxItemcount;
	public int		iMsgBoxIconindex;
	public string	strMsgBoxSendusername;
	public bool     bMsgBoxHeart;
};

[System.Serializable]
public struct BM_sStageInfo
{
	/// <summary>
	/// A new array of these starts every stage at 0 stars and 0 score.
	/// </summary>
	public int      iGetStar;
	public int      iGetScore;
};

[System.Serializable]
public struct _sPvpUserInfo
{
	public long     lPvpAccountIndex;
	public string   strPvpInfoUserName;
    public int      iProgress;              // Rank.
    public bool     bUseBooster;
    public int      iCurPVPRank;
	public _sPvpData sPvpData;  
	public string	strPvpURL;
};

[System.Serializable]
public struct BM_sCharacterBag
{
	public long		lBagIndex;
	public int		charIndex;
	public long		lmeruid;
	public bool 	bSetDeck;
    public int      iDeckNum;   // Set The deck number by myself.
	public bool		bRecommend;
    public int      iRecommIdx;
};

[System.Serializable]
public struct BM_sCharacterCollection
{
	public int		iLeftCharIdx;
	public int		iCenterCharIdx;
	public int		iRightCharIdx;
	public int      iRewardItemIdx;
	public int		iRewardCnt;	
};

[System.Serializable]
public struct BM_sFriendStageInfo
{
	/// <summary>
	/// The two arrays are separate references. Nothing here ties their lengths or order together.
	/// </summary>
	public long[]   alFSIAccountIndex;  
	public int[]    aiFSICurStageScore;
	public int      iFSICurStageNum;
};

[System.Serializable]
public struct BM_sFriend
{
	public bool		bMyAccount;			//true : my info,  false : frd info	
	public string	strPlayerId;
	public string	strFriendName;
	public string	strFbTextureUrl;	
	public long		lFbAccountIndex;

	public int      iCurStageScore;
	public int		iFBMaxStageNum;
	public int		iFbTotalStageStar;
    public int      iFbSendAskHeart;
	public Texture2D	texFbUserImg;
};

[System.Serializable]
public struct _sScnarioTalk
{
    public int iTalkCharIndex;
    public int iPosition;
    public int iTeam;
    public string strTalk;
};

[System.Serializable]
public struct BM_sBossStatus
{
	public int	iResIndex;		//Boss index.
	public int	iLife;			//Boss Health point.	
	public int	iSkillNum;		//Boss skill number.		
	public int	iBlockLayer;	//Boss Block layer.			
	public int	iBlockStyle;	//Boss Block attribute.		
	public int	iAttCookieNum_01;
	public int	iAttCookieNum_02;
	public int	iAttCookieNum_03;
	public int	iAttCookieNum_04;
	public int	iChangeMap;		//Boss stage attack on field.		
    public int  iCrazyPercent;  // Percentage of insanity.
	/// <summary>
	/// Both arrays are references, so a copied BM_sBossStatus shares them with the original, and
	/// they are null in a default value.
	/// </summary>
	public int[]  arriPageHealth;             // Variable that stores demonic change HP
	public int[]  arriSNum;                   // The stone attribute Counter variable.
	public int    iTalk1;                   // Boss testing session variables I will say first.
	public int	iTalk2;                   // 보스 대사 테스트 변수 2.
	public int	iTalk3;                   // 보스 대사 테스트 변수 3.
	public int	iTalkCrazy;		        // Boss testing variable Crazy say.
	public int 	iBossCharHeight;		    // Height of the boss character.
};

[System.Serializable]
public struct BM_sBossStage
{
	public int		iStageNum;		// Stage number.
	public int		iRushNum;		// Panel rotation number.
	public int		iTime1;			// 1 star of play time.
	public int		iTime2;			// 2 star of play time.
	public int		iTime3;			// 3 star of play time.
	public int		iBossIndex1;	// Current version does not apply.
	public int		iBossIndex2;	// Current version does not apply.
	public int		iBossIndex3;	// Current version does not apply.
	public int[]	arriRndBossIndex;	// Current version does not apply.
	/// <summary>
	/// Null in a default value, so check before reading.
	/// </summary>
	public List<int>	lBossTalk;	 // Boss testing session variables I will say first.
};

[System.Serializable]
public struct BM_sCharacterStatus
{
	public int  iRank;                 	// Rank.
	public int  iIndexOfSkill;            // The index of the selected skill.
	public int	iFirstSkillCondition;	// Skill 1 requirement are.
	public int	iSecondSkillCondition;	// Skill 2 requirement are.
	public int  iConditionNum;          	// Satisfaction skill ring.
	public int  iSkillValue_1;          	// Value of skill 1.
	public int  iSkillValue_2;          	// Use Value of skill 2.
	public int  iSkillValue_3;          	// Use Value of skill 3.
	public int	iSkillTalk1;			// Character expression skill 1 used.
	public int	iSkillTalk2;			// Expression when a character skill 2 used.
	public int	iSkillTalk3;			// Expression when a character skill 3 used.
	public int	iTouchTalk1_Boss;		// Character touch expression 1.
	public int	iTouchTalk2_Boss;		// Character touch expression 2.
	public int	iTouchTalk1;			// Character touch expression 1.
	public int	iTouchTalk2;			// Character touch expression 2.
	public int	iThemaStartTalk;		// Expression for the start of the stage.
	public int	iThemaEndTalk;			// Expression at the end of the stage.
	public int	iRevolSkill_Info;		// Change the skill you are using our strengthening event characters.
	public int	iRevolCookie_Info;		// Skill change the cookie type benefited.
	public int	iCharHeight;			// Stored character height.
    public int  iCharWidth;             // Stored character width.
};

[System.Serializable]
public struct _sAdvDataInfo
{
	public int iAdvItemIndex;
	public int iAdvItemCount;
}

/// <summary>
/// One board tile's layers, as BM_LoadMapData unpacks them from a map row: each field is one
/// decimal digit (or a run of digits, named by their places) of the layer's code.
/// </summary>
[System.Serializable]
public struct _sTileInfo
{
	public int i1W_1; public int i1W_2; public int i1W_34; public int i1W_5; public int i1W_6; public int i1W_7; public int i1W_8;
	public int i2M_123; public int i2M_4; public int i2M_5; public int i2M_6; public int i2M_7; public int i2M_8;
	public int i3K_1; public int i3K_2; public int i3K_3; public int i3K_4; public int i3K_5; public int i3K_6; public int i3K_7; public int i3K_8;
	public int i4B_123; public int i4B_45; public int i4B_6; public int i4B_7; public int i4B_8;
	public int i5C_123; public int i5C_45; public int i5C_6; public int i5C_7; public int i5C_8;
	public int i6B_123; public int i6B_45; public int i6B_6; public int i6B_7; public int i6B_8;
	public int i7E_1; public int i7E_2; public int i7E_3; public int i7E_4; public int i7E_5; public int i7E_6; public int i7E_7; public int i7E_8;
	public int iD0_1; public int iD0_2; public int iD0_3; public int iD0_4; public int iD0_5; public int iD0_6; public int iD0_78;
	public int iD1_1; public int iD1_2; public int iD1_34; public int iD1_56; public int iD1_78;
	public int iD2_12; public int iD2_34; public int iD2_56; public int iD2_78;
	public int iD3_12; public int iD3_34; public int iD3_56; public int iD3_7; public int iD3_8;
	public int iD4_12; public int iD4_34; public int iD4_56; public int iD4_7; public int iD4_8;
	public int iD5_12; public int iD5_34; public int iD5_56; public int iD5_7; public int iD5_8;
};

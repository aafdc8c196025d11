/*
 * Serializes one block of the player's state, chosen by the file-name constant passed in, into a
 * single comma-separated line and hands it to BM_cFileManager.BM_WriteFile under that same name.
 * Each case reads sUserInfo, the friend and invite lists or the heart schedule times, and emits
 * values in a fixed order; that order is the record layout. With bInit set, most cases first reset
 * the in-memory fields to their defaults and then write those defaults, so a save can also
 * reinitialize live state. Several cases also clamp live values into range before writing them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public partial class BM_cAppController : MonoSingleton<BM_cAppController> {
	/* 
	This class is responsible to save and verify the user data
	*/
	
	/* Constants ----------------------------------------- */

	public const int REDHEART_RECOVER_SEC = 1800; //30 min
	/// <summary>
	/// Multiplied by the number of blue hearts below 5 to set dtScheduledOneLifeBlue on init; for
	/// example, 2 missing hearts give 2 * 1200 = 2400 seconds.
	/// </summary>
	public const int BLUEHEART_RECOVER_SEC = 1200; //20 min

	
	/* Public Variables ----------------------------------------- */
	
	
	/* --------------------------------------------------------- */

	public void BM_cSaveData( string fileName , bool bInit = false )
	{
		// One builder collects the whole record; an unmatched fileName leaves it empty, so an
		// empty string is written.
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		
		string strTime = string.Empty;
		string strTempToken = string.Empty;
		int iDataCount = 0;
		int iLine = 0;
		int iTempPush = 0;
		// Never changed here, so every write passes true for the combine argument.
		bool bCombine = true;
		switch( fileName )
		{
		// Six fields in fixed order, joined by commas, with no trailing separator.
		case DAT_GUEST:
			sb.Append( sUserInfo.strSessionID );
			sb.Append(",");
			sb.Append( sUserInfo.strFaceBookID );
			sb.Append(",");
			sb.Append( sUserInfo.lAccountIndex );
			sb.Append(",");
			sb.Append( sUserInfo.strUserName );
			sb.Append(",");
			sb.Append( sUserInfo.iLoginType );
			sb.Append(",");
			sb.Append( sUserInfo.iFbChangeLogin );
			break;
		case FB_TOKEN:
			strTempToken = sUserInfo.strFaceBookAccessToken;
			// A null or empty token is stored as the literal NONE, so the file always holds a
			// non-empty value.
			if( string.IsNullOrEmpty( strTempToken ) ) {
				strTempToken = "NONE";
			}
			sb.Append(strTempToken);
			break;
		// Five fields per friend, flattened into one line; commas go between friends but not after
		// the last, e.g. two friends give ten values and nine commas.
		case FB_FRIEND_LIST:
			for( int i=0; i<lFBFriendList.Count; ++i )
			{
				BM_sFriend sFriend = lFBFriendList[i];
				int iMyAccount = sFriend.bMyAccount ? 1: 0;
				sb.Append( iMyAccount );
				sb.Append( "," );
				sb.Append( lFBFriendList[i].strPlayerId );
				sb.Append( "," );
				sb.Append( lFBFriendList[i].strFriendName );
				sb.Append( "," );
				sb.Append( lFBFriendList[i].strFbTextureUrl );
				sb.Append( "," );
				sb.Append( lFBFriendList[i].lFbAccountIndex );
				if( i < lFBFriendList.Count-1 ) {
					sb.Append(",");
				}
			}
			// An empty friend list is written as NONE rather than an empty line.
			if( lFBFriendList.Count == 0 ) {
				sb.Append( "NONE" );
			}
			break;
		case FB_FRIEND_HEART_LIST:
			// The current time leads the record, followed by one id/value pair per friend.
			sb.Append ( DateTime.Now.ToString() );
			sb.Append(",");
			for( int i=0; i<lFBFriendList.Count; ++i )
			{
				sb.Append( lFBFriendList[i].strPlayerId );
				sb.Append(",");
				// On init each friend's value is written as 0, while iFbSendAskHeart in memory is
				// left unchanged.
				if( bInit ) {
					sb.Append( 0 );
				} else {
					sb.Append( lFBFriendList[i].iFbSendAskHeart );
				}
				if( i<lFBFriendList.Count-1 ) {
					sb.Append(",");
				}
			}
			break;
		case FB_FRIEND_REWARD_INVITE:
			// Own id comes first; the separator after it is added only when there are invited ids
			// to follow.
			sb.Append ( sUserInfo.strFaceBookID );
			if( m_lstrInviteFriends.Count > 0 ) {
				sb.Append(",");
			}
			for( int i=0; i< m_lstrInviteFriends.Count; ++i )
			{
				sb.Append( m_lstrInviteFriends[i] );
				if( i < m_lstrInviteFriends.Count - 1 ) {
					sb.Append(",");
				}
			}
			break;
		case FB_FRIEND_MAX_STAGE:
			for( int i=0; i<lFBFriendList.Count; ++i )
			{
				// The player's own entry is skipped, so only other players' id/stage pairs are
				// saved.
				if( lFBFriendList[i].bMyAccount ) {
					continue;
				}
				sb.Append( lFBFriendList[i].strPlayerId );
				sb.Append( "," );
				int iStageNum = lFBFriendList[i].iFBMaxStageNum;
				sb.Append( iStageNum );
				if( i < lFBFriendList.Count - 1 ) {
					sb.Append(",");
				}
			}
			// NONE is written only when the list itself is empty.
			if( lFBFriendList.Count == 0 ) {
				sb.Append( "NONE" );
			}
			break;
		case DAT_STAGEINFO:
			// Logs through the Android bridge before the stage data is built.
			AndroidManager.GetInstance().CallJavaFunc( "LogAndroid" , "save DAT_STAGEINFO" );
			// 320 stages times 2 values per stage gives 640 values and 639 commas; the else branch
			// omits the separator after the final value.
			iDataCount = 320;
			iLine = 2;
			for( int i=0; i<iDataCount; ++i )
			{
				for( int j=0; j<iLine; ++j ) {
					switch( j )
					{
					case (int)BuKi.S.Progress.SCORE:
						// On init the in-memory score is zeroed as well as the written value.
						if( bInit ) {
							sUserInfo.ArrsStageProgress[i].iGetScore = 0;
						}
						sb.Append( sUserInfo.ArrsStageProgress[i].iGetScore );
						break;
					case (int)BuKi.S.Progress.STAR:
						if( bInit ) {
							sUserInfo.ArrsStageProgress[i].iGetStar = 0;
						}
						sb.Append( sUserInfo.ArrsStageProgress[i].iGetStar );				
						break;
					}
					if( i<iDataCount-1 ) {
						sb.Append(",");
					} else {
						if( j<iLine-1 ) {
							sb.Append(",");
						}
					}
				}
			}
			break;
		case DAT_NET_STAGEINFO:
			// Same 320-by-2 layout as DAT_STAGEINFO, but it reads and on init resets
			// ArrsNetStageProgress.
			iDataCount = 320;
			iLine = 2;
			for( int i=0; i<iDataCount; ++i )
			{
				for( int j=0; j<iLine; ++j ) {
					switch( j )
					{
					case (int)BuKi.S.Progress.SCORE:
						if( bInit ) {
							sUserInfo.ArrsNetStageProgress[i].iGetScore = 0;
						}
						sb.Append( sUserInfo.ArrsNetStageProgress[i].iGetScore );
						break;
					case (int)BuKi.S.Progress.STAR:
						if( bInit ) {
							sUserInfo.ArrsNetStageProgress[i].iGetStar = 0;
						}
						sb.Append( sUserInfo.ArrsNetStageProgress[i].iGetStar );				
						break;
					}
					if( i<iDataCount-1 ) {
						sb.Append(",");
					} else {
						if( j<iLine-1 ) {
							sb.Append(",");
						}
					}
				}
			}
			break;
		case DAT_USERINFO:
			// Ten fixed slots; the index in the switch is the position of each value in the
			// record.
			iDataCount = 10;
			for( int i=0; i<iDataCount; ++i ) {
				switch( i )
				{
				case 0:
					if( bInit ) {
						sUserInfo.iGem = 0;
					}
					sb.Append( sUserInfo.iGem );
					break;
				case 1:
					if( bInit ) {
						sUserInfo.iSpring = 0;
					}
					sb.Append( sUserInfo.iSpring );
					break;
				case 2:
					if( bInit ) {
						sUserInfo.iOpenCharSlotCnt = 0;
					}
					sb.Append( sUserInfo.iOpenCharSlotCnt );
					break;
				case 3:
					if( bInit ) {
						sUserInfo.iReviewLink = 0;
					}
					sb.Append( sUserInfo.iReviewLink );
					break;
				case 4:
					if( bInit ) {
						// Unlike the other fields here, the init default for this slot is 3, not
						// 0.
						sUserInfo.iChar0Star = 3;
					}
					sb.Append( sUserInfo.iChar0Star );
					break;
				case 5:
					if( bInit ) {
						sUserInfo.iAdvCount1 = 0;
					}
					sb.Append( sUserInfo.iAdvCount1 );
					break;
				case 6:
					if( bInit ) {
						sUserInfo.iAdvCount2 = 0;
					}
					sb.Append( sUserInfo.iAdvCount2 );
					break;
				case 7:
					if( bInit ) {
						sUserInfo.iAdvCount3 = 0;
					}
					sb.Append( sUserInfo.iAdvCount3 );
					break;
				case 8:
					if( bInit ) {
						sUserInfo.iAdvCount4 = 0;
					}
					sb.Append( sUserInfo.iAdvCount4 );
					break;
				case 9:
					if( bInit ) {
						sUserInfo.iAdvCount5 = 0;
					}
					sb.Append( sUserInfo.iAdvCount5 );
					break;
				}
				if( i < (iDataCount-1) ) {
					sb.Append(",");
				}
			}
			break;
		case DAT_USERINFO2:
			// Only slot 0 carries data; slots 1 to 9 are written as 0, which keeps the record at
			// ten fields.
			iDataCount = 10;
			for( int i=0; i<iDataCount; ++i ) {
				switch( i )
				{
				case 0:
					if( bInit ) {
						sUserInfo.sMyPvpData.iPVPTotalRP = 0;
					}
					sb.Append( sUserInfo.sMyPvpData.iPVPTotalRP );
					break;
				default:
					sb.Append( 0 );
					break;
				}
				if( i < (iDataCount-1) ) {
					sb.Append(",");
				}
			}
			break;
		case DAT_USERITEM:
			iDataCount = 10;
			for( int i=0; i<iDataCount; ++i ) {
				switch( i )
				{
				case 0:
					if( bInit ) {
						sUserInfo.iSingleItem = 0;
					}
					// Item counts are clamped to at least 0 in memory before saving, so a save
					// also repairs negative counts.
					if( sUserInfo.iSingleItem < 0 ) {
						sUserInfo.iSingleItem = 0;
					}
					sb.Append( sUserInfo.iSingleItem );
					break;
				case 1:
					if( bInit ) {
						sUserInfo.iCrossItem = 0;
					}
					if( sUserInfo.iCrossItem < 0 ) {
						sUserInfo.iCrossItem = 0;
					}
					sb.Append( sUserInfo.iCrossItem );
					break;
				case 2:
					if( bInit ) {
						sUserInfo.iTimeItem = 0;
					}
					if( sUserInfo.iTimeItem < 0 ) {
						sUserInfo.iTimeItem = 0;
					}
					sb.Append( sUserInfo.iTimeItem );
					break;
				case 3:
					if( bInit ) {
						sUserInfo.iRedHeart = 5;
					}
					// Hearts are clamped into 0 to 5 and written back to sUserInfo; for example, 7
					// becomes 5.
					if( sUserInfo.iRedHeart < 0 ) {
						sUserInfo.iRedHeart = 0;
					} else if( sUserInfo.iRedHeart > 5 ) {
						sUserInfo.iRedHeart = 5;
					}
					sb.Append( sUserInfo.iRedHeart );
					break;
				case 4:
					if( bInit ) {
						sUserInfo.iRedBonusHeart = 0;
					}
					if( sUserInfo.iRedBonusHeart < 0 ) {
						sUserInfo.iRedBonusHeart = 0;
					} else if( sUserInfo.iRedBonusHeart > 5 )  {
						sUserInfo.iRedBonusHeart = 5;
					}
					sb.Append( sUserInfo.iRedBonusHeart );
					break;
				case 5:
					if( bInit ) {
						// Slot 3 already ran in this loop, so on init iRedHeart is 5 here and the
						// product is (5 - 5) * 1800 = 0, which schedules the time at now.
						dtScheduledOneLifeRed = DateTime.Now.AddSeconds(( 5 - sUserInfo.iRedHeart )*REDHEART_RECOVER_SEC );
					}
					strTime = dtScheduledOneLifeRed.ToString();
					TimeSpan ts = dtScheduledOneLifeRed-DateTime.Now;
					// A schedule more than 24 hours in the past is saved as the current time
					// instead; for example, one set 30 hours ago gives TotalHours = -30, below
					// -24.
					if( ts.TotalHours < -24 ) {
						strTime = DateTime.Now.ToString();
					}

					sb.Append( strTime );

					break;
				case 6:
					if( bInit ) {
						sUserInfo.iBlueHeart = 5;
					}
					if( sUserInfo.iBlueHeart < 0 ) {
						sUserInfo.iBlueHeart = 0;
					} else if( sUserInfo.iBlueHeart > 5 )  {
						sUserInfo.iBlueHeart = 5;
					}
					sb.Append( sUserInfo.iBlueHeart );
					break;
				case 7:
					if( bInit ) {
						// As with red, slot 6 has already set iBlueHeart to 5 on init, so this
						// adds 0 seconds.
						dtScheduledOneLifeBlue = DateTime.Now.AddSeconds(( 5 - sUserInfo.iBlueHeart )*BLUEHEART_RECOVER_SEC);
					}
					strTime = dtScheduledOneLifeBlue.ToString();
					TimeSpan ts1 = dtScheduledOneLifeBlue-DateTime.Now;
					if( ts1.TotalHours < -24 ) {
						strTime = DateTime.Now.ToString();
					}
					sb.Append( strTime );
					break;
				case 8:
					if( bInit ) {
						sUserInfo.iTakeMessageCnt = 0;
					}
					sb.Append( sUserInfo.iTakeMessageCnt );
					break;
				case 9:
					// Init writes 0 but leaves bTimeLimitHeart itself unchanged.
					iTempPush = sUserInfo.bTimeLimitHeart ? 1:0;
					if( bInit ) {
						iTempPush = 0;
					}
					sb.Append( iTempPush );
					break;
				}
				if( i < (iDataCount-1) ) {
					sb.Append(",");
				}
			}
			break;
		case DAT_USERITEM_HEART:
			// Seven fields, with the same clamping as DAT_USERITEM, but the blue bonus count comes
			// last.
			iDataCount = 7;
			for( int i=0; i<iDataCount; ++i ) {
				switch( i )
				{
				case 0:
					if( bInit ) {
						sUserInfo.iRedHeart = 5;
					}
					if( sUserInfo.iRedHeart < 0 ) {
						sUserInfo.iRedHeart = 0;
					} else if( sUserInfo.iRedHeart > 5 ) {
						sUserInfo.iRedHeart = 5;
					}
					
					sb.Append( sUserInfo.iRedHeart );
					break;
				case 1:
					if( bInit ) {
						sUserInfo.iRedBonusHeart = 0;
					}
					if( sUserInfo.iRedBonusHeart < 0 ) {
						sUserInfo.iRedBonusHeart = 0;
					} else if( sUserInfo.iRedBonusHeart > 5 ) {
						sUserInfo.iRedBonusHeart = 5;
					}
					sb.Append( sUserInfo.iRedBonusHeart );
					break;
					
				case 2:
					// The stored schedule time is written as is, with no init recompute and no
					// 24-hour check.
					sb.Append( dtScheduledOneLifeRed.ToString() );
					break;
				case 3:
					if( bInit ) {
						sUserInfo.iBlueHeart = 5;
					}
					if( sUserInfo.iBlueHeart < 0 ) {
						sUserInfo.iBlueHeart = 0;
					} else if( sUserInfo.iBlueHeart > 5 )  {
						sUserInfo.iBlueHeart = 5;
					}
					sb.Append( sUserInfo.iBlueHeart );
					
					break;
				case 4:					
					sb.Append( dtScheduledOneLifeBlue.ToString() );
					break;
					
				case 5:
					iTempPush = sUserInfo.bTimeLimitHeart ? 1:0;
					if( bInit ) {
						iTempPush = 0;
					}
					sb.Append( iTempPush );
					break;
				case 6:
					if( bInit ) {
						sUserInfo.iBlueBonusHeart = 0;
					}
					if( sUserInfo.iBlueBonusHeart < 0 ) {
						sUserInfo.iBlueBonusHeart = 0;
					} else if( sUserInfo.iBlueBonusHeart > 5 ) {
						sUserInfo.iBlueBonusHeart = 5;
					}
					sb.Append( sUserInfo.iBlueBonusHeart );
					break;
				}
				if( i < (iDataCount-1) ) {
					sb.Append(",");
				}
			}
			break;
		case DAT_SETTINGPREFERENCE:
			// Nine flags and settings, each stored as an int, with booleans written as 1 or 0.
			iDataCount = 9;
			for( int i=0; i<iDataCount; ++i ) {
				switch( i )
				{
				case 0:
					iTempPush = sUserInfo.sConfig.bIsPlaySound ? 1 : 0;
					break;
				case 1:
					iTempPush = sUserInfo.sConfig.bIsPlayMusic ? 1 : 0;
					break;
				case 2:
					iTempPush = sUserInfo.sConfig.bIsRecievePush ? 1 : 0;
					break;
				case 3:
					iTempPush = sUserInfo.sConfig.bIsRecievePlatformMsg ? 1 : 0;
					break;
				case 4:
					iTempPush = sUserInfo.sConfig.bInitPlay ? 1 : 0;
					break;
				case 5:
					iTempPush = sUserInfo.sConfig.iLanguage;
					break;
				case 6:
					iTempPush = sUserInfo.sConfig.bFirstFbLogin ? 1 : 0;
					break;
				case 7:
					iTempPush = sUserInfo.sConfig.bAgreeTermCond ? 1 : 0;
					break;
				case 8:
					iTempPush = sUserInfo.sConfig.bAgreePersonalInfo ? 1 : 0;
					break;
				default:
					iTempPush = 0;
					break;
				}
				// On init, index 5 takes the OS language from BM_GetOsLang, indexes 7 and 8 become
				// 0, and the rest become 1, giving 1,1,1,1,1,<lang>,1,0,0.
				if( bInit ) {
					if( i== 5 ) {
						iTempPush = BM_GetOsLang();
					} else if( i == 7 || i == 8 || i == 9 ){
						iTempPush = 0;
					} else {
						iTempPush = 1;
					}
				}
				sb.Append( iTempPush );
				if( i < (iDataCount-1) ) {
					sb.Append(",");
				}
			}
			
			break;
		case DAT_SETTINGPREFERENCE2:
			// Twenty-one slots: a timestamp followed by twenty integer settings.
			iDataCount = 21;
			for( int i=0; i<iDataCount; ++i ) {
				switch( i )
				{
				case 0:
					// Appends its own separator and skips the shared append below, so the
					// timestamp is never replaced by the init value.
					sb.Append( DateTime.Now.ToString() );
					sb.Append( "," );
					continue;
				case 1:
					iTempPush = sUserInfo.sConfigEtc.iCfEtc1;
					break;
				case 2:
					iTempPush = sUserInfo.sConfigEtc.iCfEtc2;
					break;
				case 3:
					iTempPush = sUserInfo.sConfigEtc.iCfEtc3;
					break;
				case 4:
					iTempPush = sUserInfo.sConfigEtc.iCfEtc4;
					break;
				case 5:
					iTempPush = sUserInfo.sConfigEtc.iCfEtc5;
					break;
				case 6:
					iTempPush = sUserInfo.sConfigEtc.iCfEtc6;
					break;
				case 7:
					iTempPush = sUserInfo.sConfigEtc.iCfEtc7;
					break;
				case 8:
					iTempPush = sUserInfo.sConfigEtc.iCfEtc8;
					break;
				case 9:
					iTempPush = sUserInfo.sConfigEtc.iCfEtc9;
					break;
				case 10:
					iTempPush = sUserInfo.sConfigEtc.iCfEtc10;
					break;
				case 11:
					iTempPush = sUserInfo.sConfigEtc.iCfEtc11;
					break;
				case 12:
					iTempPush = sUserInfo.sConfigEtc.iCfEtc12;
					break;
				case 13:
					iTempPush = sUserInfo.sConfigEtc.iCfEtc13;
					break;
				case 14:
					iTempPush = sUserInfo.sConfigEtc.iCfEtc14;
					break;
				case 15:
					iTempPush = sUserInfo.sConfigEtc.iCfEtc15;
					break;
				case 16:
					iTempPush = sUserInfo.sConfigEtc.iCfEtc16;
					break;
				case 17:
					iTempPush = sUserInfo.sConfigEtc.iCfEtc17;
					break;
				case 18:
					iTempPush = sUserInfo.sConfigEtc.iCfEtc18;
					break;
				case 19:
					iTempPush = sUserInfo.sConfigEtc.iCfEtc19;
					break;
				case 20:
					iTempPush = sUserInfo.sConfigEtc.iCfEtc20;
					break;
				}
				// On init all twenty settings are written as 0, while sConfigEtc is left
				// unchanged.
				if( bInit ) {
					iTempPush = 0;
				}
				sb.Append( iTempPush );
				if( i < (iDataCount-1) ) {
					sb.Append(",");
				}
			}

			break;
		case DAT_SETDECK:
			iDataCount = 3;
			for( int i=0; i<iDataCount; ++i ) {
				// Init writes 0,-1,-1; otherwise the first three entries of alCharBagIndex are
				// read, so it needs at least three.
				if( bInit ) {
					if( i == 0 ) {
						sb.Append(0);
					} else {
						sb.Append(-1);
					}
				} else {
					sb.Append( sUserInfo.alCharBagIndex[i] );
				}
				if( i < (iDataCount-1) ) {
					sb.Append(",");
				}
			}
			break;
		case DAT_SETCHARACTER:
			if( bInit ) {
				// This runs before lCharBag.Count is read, so anything it adds to the bag is
				// included in the record.
				BM_cCharacter.Instance.BM_AddCharacter(0,3,1);
			}
			
			iDataCount = sUserInfo.lCharBag.Count;
			// Five values per bag entry; as in the stage layout, only the very last value has no
			// trailing comma.
			iLine = 5;
			for( int i=0; i<iDataCount; ++i ) {
				for( int j=0; j<iLine; ++j ) {
					switch( j )
					{
					case 0:
						sb.Append( sUserInfo.lCharBag[i].lBagIndex );
						break;
					case 1:
						sb.Append( sUserInfo.lCharBag[i].charIndex );
						break;
					case 2:
						sb.Append( sUserInfo.lCharBag[i].lmeruid );
						break;
					case 3:
						iTempPush = sUserInfo.lCharBag[i].bSetDeck ? 1 : 0;						
						sb.Append( iTempPush );
						break;
					case 4:
						sb.Append( sUserInfo.lCharBag[i].iDeckNum );
						break;
					}
					if( i < iDataCount-1 ) {
						sb.Append(",");
					} else {
						if( j < iLine-1 ) {
							sb.Append(",");
						}
					}
				}
			}
			break;
		case DAT_TUTORIAL:
			// One value per tutorial slot, MAX_TUTORIAL in all, read from aiTuto.
			for( int i=0; i<MAX_TUTORIAL; ++i ) {
				sb.Append( sUserInfo.aiTuto[i] );
				if( i<MAX_TUTORIAL-1) {
					sb.Append(",");
				}
			}
			break;
		}
		// fileName serves both as the switch key above and as the write target.
		BM_cFileManager.BM_WriteFile( fileName, sb.ToString() , bCombine ,2 );
	}


}

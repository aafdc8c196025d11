/*
 * Handles what happens after a match is found on the board. Process_Matching walks a 5x5 mask
 * centred on the matched cell: it stamps each affected cookie with the current auto-match count
 * and a bonus that depends on the match type, then removes it, slides it to the centre, or clears
 * its tile block. It then hands the centre (or a relocated) cell to BM_CreateMatchNewCookie, which
 * spawns the resulting special or rainbow cookie with sound and effects. The remaining helpers are
 * score lookup tables, a neighbour-tile probe and a timed sprite animation.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//--------------------------------------------------------------------------------
// 전체적인 제어를 담당한다.

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	/// <summary>
	/// Lookup table from type 1–16 to a score of 1–3; any other type falls through the switch and
	/// returns 0.
	/// </summary>
	private int BM_GetScoreBonusSCookieTpye(int iType)
	{
		int iScore = 0;
	
		switch(iType)
		{
			case 1 :
				iScore = 1;
				break;
			case 2 :
				iScore = 2;
				break;
			case 3 :
				iScore = 2;
				break;
			case 4 :
				iScore = 3;
				break;
			case 5 :
				iScore = 3;
				break;
			case 6 :
				iScore = 2;
				break;
			case 7 :
				iScore = 2;
				break;
			case 8 :
				iScore = 2;
				break;
			case 9 :
				iScore = 3;
				break;
			case 10 :
				iScore = 3;
				break;
			case 11 :
				iScore = 1;
				break;
			case 12 :
				iScore = 3;
				break;
			case 13 :
				iScore = 1;
				break;
			case 14 :
				iScore = 3;
				break;
			case 15 :
				iScore = 3;
				break;
			case 16 :
				iScore = 3;
				break;
		}
		return iScore;
	}

	/// <summary>
	/// Steps one cell from (nSelIdx2, nSelIdx1) in direction dir, where 1 is x+1, 2 is x-1, 3 is
	/// y-1 and 4 is y+1. It returns that tile's i3K_1 if it is positive, otherwise 0. Any other dir
	/// leaves xx and yy at 0, so cell [0,0] is read. Note that m_asTile is indexed [x, y], the
	/// opposite order to m_acCookie.
	/// </summary>
	private int BM_CheckPipeMilk(int nSelIdx2, int nSelIdx1, int dir)
	{
		int yy			= 0;
		int xx			= 0;
		

		switch(dir)
		{
			case 1 :
				yy = nSelIdx1;
				xx = nSelIdx2 + 1;
				break;
			case 2 :
				yy = nSelIdx1;
				xx = nSelIdx2 - 1;
				break;
			case 3 :
				yy = nSelIdx1 - 1;
				xx = nSelIdx2;
				break;
			case 4 :
				yy = nSelIdx1 + 1;
				xx = nSelIdx2;
				break;
		}

		// No bounds check, so the caller must ensure the neighbour lies inside m_asTile.
		if(m_asTile[xx, yy].i3K_1 > 0)
			return m_asTile[xx, yy].i3K_1;

		return 0;
	}




/**
 * 		[보너스 점수 타일 스프라이트 애니 표시]
*/	
	private IEnumerator BM_SpriteAniSrc(int iKind, int iValue, int iDrawX, int iDrawY, float fWaitTime)
	{
		// Only kind 0 draws anything; any other kind skips the switch and leaves goObj null, so
		// there is nothing to destroy.
		if(fWaitTime > BM_CommDefine.ZERO)
		{
			yield return new WaitForSeconds(fWaitTime);
		}

		GameObject	goObj	= null;
		int			iAniCnt	= 0;
		int			iFrmCnt	= 0;

		switch(iKind)
		{
			case 0	:
				goObj					= GameObject.Instantiate(m_goBlocks) as GameObject;
				goObj.transform.parent	= trEtc;
				goObj.layer				= 10;
				goObj.GetComponent<SpriteRenderer>().sortingOrder	= 0;
				goObj.GetComponent<SpriteRenderer>().sprite			= m_asprBlocks[288];
				m_v3SetValue.Set((float)iDrawX, (float)iDrawY, 1f);
				goObj.transform.localPosition		= m_v3SetValue;
				// The position is written, read back and then written again, which places the
				// sprite 30 units above (iDrawX, iDrawY).
				Vector3 v3Temp							= goObj.transform.localPosition;
				m_v3SetValue.Set(v3Temp.x, (v3Temp.y + 30f), v3Temp.z);
				goObj.transform.localPosition		= m_v3SetValue;
				m_v3SetValue.Set(2.0f, 2.0f, 1f);
				goObj.transform.localScale			= m_v3SetValue;
	
				// Starting at -1 makes the first pass show frame 288. The loop shows frames 288 to
				// 294, seven frames at 0.1s each, about 0.7s, then breaks when iAniCnt reaches 7.
				iAniCnt		= -1;
				while(true)
				{
					iFrmCnt++;
					if(iFrmCnt > 199999999)
					{
						iFrmCnt		= BM_CommDefine.ZERO;
					}
					iAniCnt++;
					if(iAniCnt > 6)
						break;
					goObj.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[288 + iAniCnt];
					yield return new WaitForSeconds(0.1f);
				}
				break;
		}

		if(goObj != null)
		{
			Destroy(goObj);
		}
	}


	//게임 스코어 갱신
	public void BM_SetGameScoreValue(BM_cCookie cSelCookie, int iAutoMatchingCnt, int iScoreBonus)
	{
		cSelCookie.iScoreAutoMatchingCnt	= iAutoMatchingCnt;
		cSelCookie.iScoreBouns				= iScoreBonus;
	}


	//매치상태에서 보너스 스코어 가져오기
	private int BM_GetBonusScore_FromMatchingType(int iMatchingType)
	{
		int iBonusScore	= 0;

		switch(iMatchingType)
		{
			case 1 :
				iBonusScore = 1;
				break;
			case 2 :
				iBonusScore = 1;			
				break;
			case 3 :
				iBonusScore = 2;				
				break;
			case 4 :
				iBonusScore = 2;				
				break;
			case 5 :
				iBonusScore = 3;				
				break;
			case 6 :
				iBonusScore = 3;				
				break;
			default :
				iBonusScore = 0;
				break;
		}
		
		return iBonusScore;
	}
	
	public void Process_Matching(int iIdxY, int iIdxX, int iMatchingType, bool[,] abCkMatchingBase)
	{
		BM_cCookie	csMatching					= null;
		BM_eCookieKind	sCookieKind			= 0;
		
		// Counted once per call, so every cookie stamped in this call shares the same sequence
		// number.
		m_iAutoMatchingCnt++;

		//올람끝났을때 시간체크용
		if(m_iGameEndAutoMatchingCnt > -1)
		{
			m_iGameEndAutoMatchingCnt++;
		}

		BM_eCookieColor	sCookieColor				= 0;
		bool		bCkDieSpecialMatching			= false;
		bool		bCkDieSpecialMatchingMrege		= false;
		bool		bCkHaveMatching					= false;
		
		float		fTarPosX						= 0f;
		float		fTarPosY						= 0f;
		int			iTempIdxX						= 0;
		int			iTempIdxY						= 0;
		int			iBobusScore						= 0;
		
		iBobusScore						= BM_GetBonusScore_FromMatchingType(iMatchingType);
		
		// The colour is read before the loop, because the loop kills the centre cookie and the new
		// cookie is created from this colour afterwards.
		sCookieKind			= m_acCookie[iIdxY, iIdxX].eMyKind;
		sCookieColor		= GetCookieColor(sCookieKind);

		int					iNewIdxY			= iIdxY;
		int					iNewIdxX			= iIdxX;
		
		bCkDieSpecialMatching					= false;
		if( (iMatchingType != 1) && (CheckDieCookieSpecialMatching(m_acCookie[iIdxY, iIdxX], false) == true) )
		{
			bCkDieSpecialMatching = true;
		}
		
		bCkDieSpecialMatchingMrege				= false;
	
		//5행5열 돌면서 땡김/개별효과
		for (int i = 0; i < 5; i++)
		{
			for (int j = 0; j < 5; j++)
			{
				if (abCkMatchingBase[i, j])
				{
					// Mask cell [i, j] maps to the board offset (j-2, i-2); for example, i=0, j=4
					// is two rows up and two columns right of the centre.
					iTempIdxX = iIdxX + (j - 2);
					iTempIdxY = iIdxY + (i - 2);			
					
					csMatching = m_acCookie[iTempIdxY, iTempIdxX];
					if (csMatching != null)
					{
						bCkHaveMatching = CheckDieCookieSpecialMatching(csMatching, true);	
				
						if(iMatchingType != 1)
						{
							// The centre cell is always killed. Mode 3 is used when the cookie has
							// a special match and no merge is pending.
							if((i == 2)
							&& (j == 2) )
							{
								BM_SetGameScoreValue(csMatching, m_iAutoMatchingCnt, iBobusScore);								
							
								if((bCkHaveMatching == true) && (bCkDieSpecialMatchingMrege == false))
								{
									DieCookie(3, csMatching, BM_CommDefine.ZERO, BM_CommDefine.ZERO);
								}
								else
								{
									DieCookie(1, csMatching, BM_CommDefine.ZERO, BM_CommDefine.ZERO);
								}
							}
							else
							{
								if(bCkHaveMatching == false)	//(필터)타일이 아니라면 삭제처리
								{									
									// Movable cookies slide toward the centre cell's pixel
									// position, with y negated because rows grow downward.
									// Non-movable cells instead have their tile block cleared.
									if(this.BM_IsMovingCookieTile(iTempIdxY, iTempIdxX) == true)
									{
									 	fTarPosX = (float)(iIdxX * TILE_SIZE);
									 	fTarPosY = (float)(-iIdxY * TILE_SIZE);
										
										BM_SetGameScoreValue(csMatching, m_iAutoMatchingCnt, iBobusScore);										
										StartCoroutine(csMatching.BM_ShowtimeMoveCookie(0, iTempIdxY, iTempIdxX, fTarPosX, fTarPosY));
										
										// When the centre cookie has a special-match effect, the
										// new cookie's cell follows the last cookie moved in scan
										// order instead of staying at the centre.
										if(bCkDieSpecialMatching == true)
										{
											iNewIdxY	= iTempIdxY;
											iNewIdxX	= iTempIdxX;
										}							
									}
									else
									{
										//그림타일 처리를 위한 함수 호출.
										this.BM_RemoveTileBlock(3, iTempIdxY, iTempIdxX, BM_CommDefine.ZERO);
									}
								}
							}							
						}
						else if(bCkHaveMatching == false)
						{
							// Type 1 kills every cookie without a special match in place; nothing
							// slides, and no new cookie is created later.
							BM_SetGameScoreValue(csMatching, m_iAutoMatchingCnt, iBobusScore);
							
							DieCookie(1, csMatching, 1, BM_CommDefine.ZERO);
						}
						continue;								
					} //-- end. if (csMatching != null)
				} //-- end if (abCkMatchingBase[i, j]) 
			}
		} //-- end. for (int i = 0; i < 5; i++)

		if(iMatchingType == 1)
		{
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(eSCOOKIE_CHGC_RAINBOW, BM_CommDefine.ZERO, false);
		}
				
		if(bCkDieSpecialMatchingMrege == true)
		{
			iNewIdxY			= iIdxY;
			iNewIdxX			= iIdxX;
			iMatchingType		= 6;
		}
			
		BM_CreateMatchNewCookie(iNewIdxY, iNewIdxX, iMatchingType, sCookieColor);
	}
	
	
	
	/// <summary>
	/// Maps the match type to a level: 2→3, 3→1, 4→2, 5→4, 6→-1 (rainbow), and others→0 (plain).
	/// Type 1 returns before anything is created.
	/// </summary>
	public void BM_CreateMatchNewCookie(int iIdxY, int iIdxX, int iMatchingType, BM_eCookieColor eCookieColor)
	{
		BM_eCookieKind	sKind				= 0;
		int	iLevel							= 0;
		
		switch(iMatchingType)
		{
			case 1 :
				return;
			case 2 :
				iLevel	= 3;

					MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(eSCOOKIE_3X3_RAINBOW, BM_CommDefine.ZERO, false);

				break;
			case 3 :
				iLevel	= 1;

					MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(eSCOOKIE_3X3_3X3, BM_CommDefine.ZERO, false);

				break;
			case 4 :
				iLevel	= 2;
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(eSCOOKIE_3X3_3X3, BM_CommDefine.ZERO, false);
				break;
			case 5 :
				iLevel	= 4;

					MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(16, BM_CommDefine.ZERO, false);

				break;
			case 6 :
				iLevel	= -1;

					MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(17, BM_CommDefine.ZERO, false);

				break;
			default :	
				iLevel	= 0;
				break;
		}
		
		if(iLevel == -1)
			sKind			= BM_eCookieKind.eRAINBOW;  //무지개
		else
			sKind			= (BM_eCookieKind)(int)((Int32)eCookieColor + (Int32)1 + ((Int32)iLevel * m_iCookieColorCnt));
		
		BM_CreateCookie(iIdxY, iIdxX, sKind);
		
		// The new cookie must exist at this cell before its scale pulse from 1 to 1.5 and its
		// matching animation are started.
		m_acCookie[iIdxY, iIdxX].cTweenScale.BM_AddScalePingpong(m_acCookie[iIdxY, iIdxX].cScale, m_acCookie[iIdxY, iIdxX].gameObject,	1f, 1f, 1.5f, 1.5f, SKILL_EF_BG_BLACK_TIME, false);

		m_acCookie[iIdxY, iIdxX].Invoke_ShowtimeMatching();

		// Plain cookies (level 0) get no extra effect; every special or rainbow cookie does.
		if(iLevel != 0)
		{
			StartCoroutine(BM_CoStartInGameEf(10, m_acCookie[iIdxY, iIdxX]
					, -1, -1, BM_CommDefine.ZERO, BM_CommDefine.ZERO
					, BM_CommDefine.ZERO, BM_CommDefine.ZERO
					, BM_CommDefine.ZERO));
		}
	}
}

/*
 * Runs the timed steps of character skills as Unity coroutines on the game controller, along with
 * a helper that fades an object out and destroys it. BM_CoProcessCharSkill works as a step machine
 * keyed by iKind. Each call does one step and often starts the next step as a new coroutine with a
 * delay, so a skill plays out as a chain of calls rather than one loop. An iCharIdx of -1 works on
 * the boss in sIngameBossChar, and any other value indexes asIngameChar. The steps also read and
 * change the controller's map, camera, cookie and milk fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	public IEnumerator BM_CoObjTweenColor(GameObject goObj, float fWaitTime)
	{
		if (fWaitTime > 0)
			yield return new WaitForSeconds(fWaitTime);

		// goObj must already carry a TweenColor component, because GetComponent returns null when
		// it has none.
		TweenColor twnColor = goObj.GetComponent<TweenColor>();
		twnColor.from = new Color(1f, 1f, 1f, 1f);
		twnColor.to = new Color(1f, 1f, 1f, 0f);
		twnColor.duration = 1f;
		twnColor.SetStartToCurrentValue();
		// The tween is rewound and then played toward fully transparent white, so alpha goes from
		// 1 to 0 over one second.
		twnColor.ResetToBeginning();
		twnColor.PlayForward();

		// The wait matches the tween duration, so the object is destroyed only once the fade has
		// finished.
		yield return new WaitForSeconds(twnColor.duration);

		Destroy(goObj);
	}
	
	
	//캐릭터 스킬
	public IEnumerator BM_CoProcessCharSkill(int iCharIdx, int iKind, float fWaitTime)
	{
		//캐릭터의 왼쪽 오른쪽에 붙는 스킬용
		int iPlusMinus = 1;
		
		// The delay is how steps are chained; for example, kind 101 starts kind 104 after 0.1 s
		// and kind 102 after 0.2 s.
		if (fWaitTime > 0)
			yield return new WaitForSeconds(fWaitTime);
		
		// These hold the TweenPosition components a step adds to the character, goSkillReady and
		// goSkillReady2; cTWMove3 is also reused for goCrazyEf.
		TweenPosition cTWMove = null;
		TweenPosition cTWMove2 = null;
		TweenPosition cTWMove3 = null;//캐릭터스킬 증폭기잔
		float fDrawX;
		float fDrawY;
		
		// -1 selects the boss. This branch ends by setting the idle animation and calling
		// BM_EndUsingSkill, unless a case leaves earlier with yield break.
		if(-1 == iCharIdx)
		{
			// Only deck 3 has its own sequence, kinds 100 to 104, each ending in yield break. Deck
			// 3 with any other kind, and every other deck, falls through to the general iKind
			// switch below.
			switch(sIngameBossChar.aiCharDeck)
			{
			case 3:
				switch(iKind)
				{
				case 100 :
					// Kind 100 starts effect 36 at 80 units below the gap-adjusted spot above the
					// boss, then raises the boss and its attached objects.
					fDrawX = sIngameBossChar.goCharacter.transform.localPosition.x;
					fDrawY = sIngameBossChar.goCharacter.transform.localPosition.y
							 + AdjustCookieCharUIPosGap(3) - 80;
					StartCoroutine(BM_CoStartCharEf(36, -1, 0, 0, 0,
													fDrawX, fDrawY));
					
					//생성뒤에 캐릭터 이펙트들 위로 올림									
					//캐릭터 이동용
					cTWMove = sIngameBossChar.goCharacter.AddComponent<TweenPosition>();
					fDrawX = (sIngameBossChar.goCharacter.transform.localPosition.x);
					fDrawY = (sIngameBossChar.goCharacter.transform.localPosition.y);
					// Each raise tweens from the object's current local position to 550 units
					// higher over 0.1 s.
					cTWMove.from = new Vector3(fDrawX, fDrawY, 0);
					cTWMove.to = new Vector3(fDrawX, fDrawY + 550, 0);
					cTWMove.duration = 0.1f;
					cTWMove.PlayForward();
			
					//스킬레디1 이동용	
					if(null != sIngameBossChar.goSkillReady)
					{
						cTWMove2 = sIngameBossChar.goSkillReady.AddComponent<TweenPosition>();
						fDrawX = (sIngameBossChar.goSkillReady.transform.localPosition.x);
						fDrawY = (sIngameBossChar.goSkillReady.transform.localPosition.y);
						cTWMove2.from = new Vector3(fDrawX, fDrawY, 0);
						cTWMove2.to = new Vector3(fDrawX, fDrawY + 550, 0);
						cTWMove2.duration = 0.1f;
						cTWMove2.PlayForward();
					}
			
					//스킬레디2 이동용	
					if(null != sIngameBossChar.goSkillReady2)
					{
						cTWMove3 = sIngameBossChar.goSkillReady2.AddComponent<TweenPosition>();
						fDrawX = (sIngameBossChar.goSkillReady2.transform.localPosition.x);
						fDrawY = (sIngameBossChar.goSkillReady2.transform.localPosition.y);
						cTWMove3.from = new Vector3(fDrawX, fDrawY, 0);
						cTWMove3.to = new Vector3(fDrawX, fDrawY + 550, 0);
						cTWMove3.duration = 0.1f;
						cTWMove3.PlayForward();
					}
			
					//광폭모드 3단콤보 이펙트
					if(null != sIngameBossChar.goCrazyEf)
					{
						// cTWMove3 is overwritten here, so after this block it refers to the
						// goCrazyEf tween whenever that object exists.
						cTWMove3 = sIngameBossChar.goCrazyEf.AddComponent<TweenPosition>();
						fDrawX = (sIngameBossChar.goCrazyEf.transform.localPosition.x);
						fDrawY = (sIngameBossChar.goCrazyEf.transform.localPosition.y);
						cTWMove3.from = new Vector3(fDrawX, fDrawY, 0);
						cTWMove3.to = new Vector3(fDrawX, fDrawY + 550, 0);
						cTWMove3.duration = 0.1f;
						cTWMove3.PlayForward();
					}
			
					// Effect 38 uses the gap-adjusted point without the -80 offset that effect 36
					// uses.
					fDrawX = sIngameBossChar.goCharacter.transform.localPosition.x;
					fDrawY = sIngameBossChar.goCharacter.transform.localPosition.y
							 + AdjustCookieCharUIPosGap(3);
			
					StartCoroutine(BM_CoStartCharEf(38, -1, 0, 0, 0,
												 fDrawX, fDrawY));
							
					yield break;
				case 101 :
					// Kind 101 removes the ready object and tweens each object 550 units back
					// down, which mirrors kind 100.
					if(null != sIngameBossChar.goSkillReady)
					{
						Destroy(sIngameBossChar.goSkillReady);
					}
					
					Destroy(cTWMove);
					if(null != sIngameBossChar.goSkillReady)
						Destroy(cTWMove2);
					if(null != sIngameBossChar.goSkillReady2)
						Destroy(cTWMove3);
					if(null != sIngameBossChar.goCrazyEf)
						Destroy(cTWMove3);

					//원위치 이동용
					cTWMove = sIngameBossChar.goCharacter.AddComponent<TweenPosition>();
					fDrawX = (sIngameBossChar.goCharacter.transform.localPosition.x);
					fDrawY = (sIngameBossChar.goCharacter.transform.localPosition.y);
					cTWMove.from = new Vector3(fDrawX, fDrawY, 0);
					cTWMove.to = new Vector3(fDrawX, fDrawY - 550, 0);
					cTWMove.duration = 0.1f;
					cTWMove.PlayForward();

					if(null != sIngameBossChar.goSkillReady)
					{
						//원위치 이동용
						cTWMove2 = sIngameBossChar.goSkillReady.AddComponent<TweenPosition>();
						fDrawX = (sIngameBossChar.goSkillReady.transform.localPosition.x);
						fDrawY = (sIngameBossChar.goSkillReady.transform.localPosition.y);
						cTWMove2.from = new Vector3(fDrawX, fDrawY, 0);
						cTWMove2.to = new Vector3(fDrawX, fDrawY - 550, 0);
						cTWMove2.duration = 0.1f;
						cTWMove2.PlayForward();
					}
			
					if(null != sIngameBossChar.goSkillReady2)
					{
						//원위치 이동용
						cTWMove3 = sIngameBossChar.goSkillReady2.AddComponent<TweenPosition>();
						fDrawX = (sIngameBossChar.goSkillReady2.transform.localPosition.x);
						fDrawY = (sIngameBossChar.goSkillReady2.transform.localPosition.y);
						cTWMove3.from = new Vector3(fDrawX, fDrawY, 0);
						cTWMove3.to = new Vector3(fDrawX, fDrawY - 550, 0);
						cTWMove3.duration = 0.1f;
						cTWMove3.PlayForward();
					}
			
					if(null != sIngameBossChar.goCrazyEf)
					{
						//원위치 이동용
						cTWMove3 = sIngameBossChar.goCrazyEf.AddComponent<TweenPosition>();
						fDrawX = (sIngameBossChar.goCrazyEf.transform.localPosition.x);
						fDrawY = (sIngameBossChar.goCrazyEf.transform.localPosition.y);
						cTWMove3.from = new Vector3(fDrawX, fDrawY, 0);
						cTWMove3.to = new Vector3(fDrawX, fDrawY - 550, 0);
						cTWMove3.duration = 0.1f;
						cTWMove3.PlayForward();
					}

					// Both delays derive from the 0.1 s tween. Kind 104 starts effect 36 again
					// after 0.1 s, when the drop ends, and kind 102 runs after 0.2 s.
					StartCoroutine(BM_CoProcessCharSkill(-1, 104, 1.0f * cTWMove.duration));
					StartCoroutine(BM_CoProcessCharSkill(-1, 102, 2.0f * cTWMove.duration));
					yield break;
				case 102 :
					Destroy(cTWMove);
					if(null != sIngameBossChar.goSkillReady)
						Destroy(cTWMove2);
					if(null != sIngameBossChar.goSkillReady2)
						Destroy(cTWMove3);
					if(null != sIngameBossChar.goCrazyEf)
						Destroy(cTWMove3);
					// Kind 102 hands over to kind 103 after one more second.
					StartCoroutine(BM_CoProcessCharSkill(-1, 103, 1f));
					yield break;
				case 103:
					// Kind 103 runs the kind 0 cleanup as a new coroutine and clears bSpawnStop.
					StartCoroutine(BM_CoProcessCharSkill(-1, 0, 0f));
					bSpawnStop = false;
					yield break;
				case 104 :
					//생성뒤에 캐릭터 이펙트들 위로 올림
					
					fDrawX = sIngameBossChar.goCharacter.transform.localPosition.x;
					fDrawY = sIngameBossChar.goCharacter.transform.localPosition.y
							 + AdjustCookieCharUIPosGap(3) - 80;
					StartCoroutine(BM_CoStartCharEf(36, -1, 0, 0, 0,
													fDrawX, fDrawY));
					yield break;
				}
				break;
			}

			// These are the general boss steps. Cases that end with break instead of yield break
			// go on to the idle reset after this switch.
			switch(iKind)
			{
			case -1 :
				// 캐릭터 이펙트 위치 설정
				// 캐릭터 행동별 스킬 이미지 번호
				sIngameBossChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().iSkill_ImgIndex = 1;

				// 캐릭터 왼쪽오른쪽에 붙는 스킬용
				if(0 == sIngameBossChar.goCharacter.transform.FindChild("AnimObject").GetComponent<UITexture>().
					flip)
				{
					// A flip of 0 puts the wait object on the +x side, and any other flip value
					// mirrors it to -x.
					iPlusMinus = 1;
				}
				else
				{
					iPlusMinus = -1;
				}
				
				// Example: a boss at x 100 with v2CharSkill2.x of 40 puts goSkillWait at x 140
				// unflipped and at x 60 flipped. The y offset is never mirrored.
				Vector3 v3Temp = new Vector3(sIngameBossChar.goCharacter.transform.localPosition.x +
										(iPlusMinus * sIngameBossChar.v2CharSkill2.x),
										sIngameBossChar.goCharacter.transform.localPosition.y +
										sIngameBossChar.v2CharSkill2.y,
										sIngameBossChar.goCharacter.transform.localPosition.z);
				sIngameBossChar.goSkillWait.transform.localPosition = v3Temp;
				
				yield break;
			case 0:
				// Kind 0 is the end-of-skill cleanup. It clears both skill flags and destroys each
				// attached skill object that exists.
				sIngameBossChar.bUsingSkill = false;
				sIngameBossChar.bReadySkill = false;

				if(null != sIngameBossChar.goSkillReady)
				{
					Destroy(sIngameBossChar.goSkillReady);
				}
				if(null != sIngameBossChar.goSkillReady2)
				{
					Destroy(sIngameBossChar.goSkillReady2);
				}
				if(null != sIngameBossChar.goSkillWait)
				{
					Destroy(sIngameBossChar.goSkillWait);
				}
				
				break;
			case 1:
				//광폭 모드 처리용
				sIngameBossChar.bUsingCrazyMode = false;
				// Kind 1 ends crazy mode, sets iCrazyMode to 2 and moves the camera to the
				// aiCamPos row of the next map, m_iIngameMapNum + 1.
				sIngameBossChar.iCrazyMode = 2;
				BM_MapCameraSetPos(m_sGameManager.aiCamPos[m_iIngameMapNum + 1, (int)eDefine_Number.DF_NUMBER_0],
								   m_sGameManager.aiCamPos[m_iIngameMapNum + 1, (int)eDefine_Number.DF_NUMBER_1]);							
				//광폭모드끝나고 우유 펼쳐기전에 스폰
				sIngameBossChar.bBossCheckMilk = true;
				// bBossCheckMilk is true only while Setting_StageKind runs, so only that call sees
				// it set.
				Setting_StageKind(1, (int)eDefine_Number.DF_NUMBER_1);
				sIngameBossChar.bBossCheckMilk = false;
				BM_CheckMapTimeAttack(m_iIngameMapNum + 1);

				// Decks 18 and 22 reset the milk mission counters and start spreading milk again.
				// Every other deck rebuilds the cookies of the 9x9 area instead.
				switch(sIngameBossChar.aiCharDeck)
				{
				case 18:
				case 22:
					m_bCheckMixMilk = false;
					m_iStonePuzComplete = 0;
					m_iUIMissionChkCnt = 0;
					m_bCheckStartSpreadMilk = false;
					bSpreadMilk = false;
					BM_StartSpreadMilk(m_iCurMilkIndex);
					break;
				default:
					// For each cell in the 9x9 window starting at row m_iStartTile2 and column
					// m_iStartTile1, the current cookie goes back to the pool.
					for(int y = m_iStartTile2; y < m_iStartTile2 + 9; y++)
					{
						for(int x = m_iStartTile1; x < m_iStartTile1 + 9; x++)
						{					
							if(null != m_acCookie[ y, x ])
							{
								m_opCookie.OPool_RemoveCookieItem(m_acCookie[y, x].gameObject);
							}
							// A cookie of the same kind as the one 11 columns to the left is then
							// created, but only on a tile that is not a block and accepts cookies.
							// Example: with m_iStartTile1 at 11, x runs from 11 to 19 and reads
							// source columns 0 to 8.
							if(null != m_acCookie[ y, x-11]  && false == BM_IsBlockTile(y, x) &&
									true == BM_IsBatchCookieTile(y, x))
							{
								BM_CreateCookie(y, x, m_acCookie[y, x-11].eMyKind);
							}
						}					
					}
					break;
				}
				break;
			case 2:	
				//광폭 막끝난 시점에서 우유유물 리셋					
				{
					// Kind 2 copies colored layers from the block tiles 11 columns to the right
					// onto temporary blocks. After a two second wait it clears those blocks row by
					// row.
					int iCurRow = 0;
					int iTempLayer = 0;
					// Showtime 10 is switched on here and switched off with BM_SetShowtime(0,
					// false) at the end of this case.
					BM_SetShowtime((int)eDefine_Number.DF_NUMBER_10, true);
					BM_MapCameraSetPos(m_sGameManager.aiCamPos[m_iIngameMapNum, (int)eDefine_Number.DF_NUMBER_0],
									   m_sGameManager.aiCamPos[m_iIngameMapNum, (int)eDefine_Number.DF_NUMBER_1]);

					//우유 형태로
					for(int y = m_iStartTile2; y < m_iStartTile2 + 9; y++)
					{
						for(int x = m_iStartTile1; x < m_iStartTile1 + 9; x++)
						{
							int iBaseLayer = 0;
							//착색 오브젝트
							iBaseLayer = BM_IsPuzzleImgTile((int)eDefine_Number.DF_NUMBER_0, y, x+11);
							if(2 == iBaseLayer)
							{
								iTempLayer = 0;
								//임시 생성
								if (null != m_asBlockObj[ y, x + 11 ].goBlock)
								{
									// Temp blocks use window-relative indices 0 to 8, while the
									// source uses absolute board indices shifted by 11 columns.
									// For example, with m_iStartTile1 at 2 and x at 5, column 16
									// is read and column 3 is written.
									m_asTempBlockObj[y - m_iStartTile2, x - m_iStartTile1].
										atrLayer[iTempLayer].gameObject.SetActive(true);
									m_asTempBlockObj[y - m_iStartTile2, x - m_iStartTile1].asprrdrLayer[iTempLayer].
										sprite =
									m_asBlockObj[ y, x + 11 ].asprrdrLayer[iBaseLayer].sprite;
									
									m_asTempBlockObj[y - m_iStartTile2, x - m_iStartTile1].atrLayer[iTempLayer].
										localScale =
									m_asBlockObj[ y, x + 11 ].atrLayer[iBaseLayer].localScale;
									
									m_asTempBlockObj[y - m_iStartTile2, x - m_iStartTile1].atrLayer[iTempLayer].
										localRotation =
									m_asBlockObj[ y, x + 11 ].atrLayer[iBaseLayer].localRotation;
									
									// The copy is placed at the absolute cell position times
									// TILE_SIZE, with y negated because rows go downward on
									// screen.
									m_asTempBlockObj[y - m_iStartTile2, x - m_iStartTile1].atrLayer[iTempLayer].localPosition = 
									new Vector3((float)(x) * TILE_SIZE, (float)(-y) * TILE_SIZE, 0.0f);
								
									// 퍼즐 맵 + 카카오 우유 타일 추가
									// 우유바구니 밑타일 안하기
									if(212 != m_asTile[y,x + 11].i4B_123)
									{
										// 타일 애니메이션 처리.
										m_asTempBlockObj[y - m_iStartTile2, x - m_iStartTile1].
											atrLayer[iTempLayer].GetComponent<Animation>().
											Play(m_animClipTempBlock.name);
									}
								}																		
							}							

							//하트슈가칸 착색 오브젝트
							iBaseLayer = BM_IsPuzzleImgTile((int)eDefine_Number.DF_NUMBER_1, y, x+11);
							// The same copy is done for type 1, but only when the result is 3, and
							// it goes into temp layer 1.
							if(3 == iBaseLayer)
							{
								iTempLayer = 1;
								//임시 생성
								if (null != m_asBlockObj[ y, x + 11 ].goBlock)
								{
									m_asTempBlockObj[y - m_iStartTile2, x - m_iStartTile1].
										atrLayer[iTempLayer].gameObject.SetActive(true);
									m_asTempBlockObj[y - m_iStartTile2, x - m_iStartTile1].asprrdrLayer[iTempLayer].
										sprite =
									m_asBlockObj[ y, x + 11 ].asprrdrLayer[iBaseLayer].sprite;
									
									m_asTempBlockObj[y - m_iStartTile2, x - m_iStartTile1].atrLayer[iTempLayer].
										localScale =
									m_asBlockObj[ y, x + 11 ].atrLayer[iBaseLayer].localScale;
									
									m_asTempBlockObj[y - m_iStartTile2, x - m_iStartTile1].atrLayer[iTempLayer].
										localRotation =
									m_asBlockObj[ y, x + 11 ].atrLayer[iBaseLayer].localRotation;
									
									m_asTempBlockObj[y - m_iStartTile2, x - m_iStartTile1].atrLayer[iTempLayer].localPosition = 
									new Vector3((float)(x) * TILE_SIZE, (float)(-y) * TILE_SIZE, 0.0f);
								
									// 퍼즐 맵 + 카카오 우유 타일 추가
									// 우유바구니 밑타일 안하기
									if(212 != m_asTile[y,x + 11].i4B_123)
									{
										// 타일 애니메이션 처리.
										m_asTempBlockObj[y - m_iStartTile2, x - m_iStartTile1].
											atrLayer[iTempLayer].GetComponent<Animation>().
											Play(m_animClipTempBlock.name);
									}
								}									
							}	
						}
					}		
					
					//2초뒤 여여겼에 우유부서짐 위 이펙트들
					yield return new WaitForSeconds(2f);
	
					// Each pass clears one row: it plays effect 52 per column and hides both temp
					// layers. Passes are 0.05 s apart with no wait after the ninth, so the clear
					// takes about 0.4 s.
					iCurRow = 0;
					while(true)
					{
						for(int  x = m_iStartTile1; x < m_iStartTile1 + 9; x++)
						{
							//보정용
							int iDrawX = x * TILE_SIZE;
							// The effect's row comes from the pass counter iCurRow, not from a
							// board row.
							int iDrawY = - iCurRow * TILE_SIZE;
							
							StartCoroutine(BM_CoStartInGameEf(52, null, -1, -1,
																iDrawX, iDrawY));	
							
							iTempLayer = 0;
							m_asTempBlockObj[iCurRow, x - m_iStartTile1].
								atrLayer[iTempLayer].gameObject.SetActive(false);
							
							iTempLayer = 1;
							m_asTempBlockObj[iCurRow, x - m_iStartTile1].
								atrLayer[iTempLayer].gameObject.SetActive(false);
							
						}
	
						iCurRow++;
						if(iCurRow >= 9)
							break;
					
						yield return new WaitForSeconds(0.05f);
					}//while문
					
					// Time attack is checked again for the current map after the clear.
					BM_CheckMapTimeAttack(m_iIngameMapNum);
					BM_SetShowtime(0, false);
				}
				break;
			case 3:
				//광폭 모드 처리용
				sIngameBossChar.bUsingCrazyMode = false;
				// Kind 3 moves to the next map. The map number is incremented first, so the
				// camera, stage setting and time attack check all use the new map.
				m_iIngameMapNum++;
				m_iStonePuzComplete = 0;
				BM_MapCameraSetPos(m_sGameManager.aiCamPos[m_iIngameMapNum, (int)eDefine_Number.DF_NUMBER_0],
									   m_sGameManager.aiCamPos[m_iIngameMapNum, (int)eDefine_Number.DF_NUMBER_1]);

				Setting_StageKind(1, (int)eDefine_Number.DF_NUMBER_1);
				m_bCheckMixMilk = false;
				m_iUIMissionChkCnt = 0;
				m_bCheckStartSpreadMilk = false;
				bSpreadMilk = false;
				// All spread milk is cleared before spreading starts again from m_iCurMilkIndex.
				BM_AllClearSpreadMilk((int)eDefine_Number.DF_NUMBER_0);
				BM_StartSpreadMilk(m_iCurMilkIndex);
				BM_CheckMapTimeAttack(m_iIngameMapNum);

				// Cleanup is left to kind 0, which sets idle and calls BM_EndUsingSkill itself.
				// The yield break stops this call from doing the same.
				StartCoroutine(BM_CoProcessCharSkill(-1, 0, 0f));
				yield break;
			}
			// This is reached after kinds 0, 1 and 2, and after any kind the switch does not list.
			sIngameBossChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().
				eCharAnimState = BM_eCharAnimState.eIDLE;
			BM_EndUsingSkill();
		}
		else
		{
			// Player characters are grouped by deck / 5 with integer division; for example, deck
			// 12 gives group 2 and deck 231 gives group 46. Only groups 2 to 4 look at iKind.
			switch(asIngameChar[iCharIdx].aiCharDeck / 5)
			{
			case 1:
			case 22:
				// Groups 1 and 22 end the skill at once and also clear m_bConceptTimeStop.
				if(null != asIngameChar[iCharIdx].goSkillReady)
					Destroy(asIngameChar[iCharIdx].goSkillReady);
				
				BM_SetCharSkill(iCharIdx, false);
				m_bConceptTimeStop = false;
				break;
			case 2 :			
			case 3 :			
			case 4 :
				// Kinds 0 to 4 follow the boss kinds 100 to 104. The differences are sound 103 at
				// the start, no crazy effect, and a 0.1 s pause before the last step instead of 1
				// s.
				switch(iKind)
				{
				case 0 :
					// Kind 0 plays sound 103, starts effect 36, raises the character and its ready
					// objects by 550 over 0.1 s, then starts effect 38.
					MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(103, 0);
					
					fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x;
					fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y
							 + AdjustCookieCharUIPosGap(3) - 80;
					StartCoroutine(BM_CoStartCharEf(36, iCharIdx, 0, 0, 0,
													fDrawX, fDrawY));
					
					//생성 뒤에 캐릭터 이펙트들 위로 올림									
					//캐릭터 이동용
					cTWMove = asIngameChar[iCharIdx].goCharacter.AddComponent<TweenPosition>();
					fDrawX = (asIngameChar[iCharIdx].goCharacter.transform.localPosition.x);
					fDrawY = (asIngameChar[iCharIdx].goCharacter.transform.localPosition.y);
					cTWMove.from = new Vector3(fDrawX, fDrawY, 0);
					cTWMove.to = new Vector3(fDrawX, fDrawY + 550, 0);
					cTWMove.duration = 0.1f;
					cTWMove.PlayForward();
			
					//스킬레디1 이동용	
					if(null != asIngameChar[iCharIdx].goSkillReady)
					{
						cTWMove2 = asIngameChar[iCharIdx].goSkillReady.AddComponent<TweenPosition>();
						fDrawX = (asIngameChar[iCharIdx].goSkillReady.transform.localPosition.x);
						fDrawY = (asIngameChar[iCharIdx].goSkillReady.transform.localPosition.y);
						cTWMove2.from = new Vector3(fDrawX, fDrawY, 0);
						cTWMove2.to = new Vector3(fDrawX, fDrawY + 550, 0);
						cTWMove2.duration = 0.1f;
						cTWMove2.PlayForward();
					}
			
					//스킬레디2 이동용	
					if(null != asIngameChar[iCharIdx].goSkillReady2)
					{
						cTWMove3 = asIngameChar[iCharIdx].goSkillReady2.AddComponent<TweenPosition>();
						fDrawX = (asIngameChar[iCharIdx].goSkillReady2.transform.localPosition.x);
						fDrawY = (asIngameChar[iCharIdx].goSkillReady2.transform.localPosition.y);
						cTWMove3.from = new Vector3(fDrawX, fDrawY, 0);
						cTWMove3.to = new Vector3(fDrawX, fDrawY + 550, 0);
						cTWMove3.duration = 0.1f;
						cTWMove3.PlayForward();
					}
					
					fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x;
					fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y
							 + AdjustCookieCharUIPosGap(3);
			
					StartCoroutine(BM_CoStartCharEf(38, iCharIdx, 0, 0, 0, fDrawX, fDrawY));
							
					break;
				case 1 :
					if(null != asIngameChar[iCharIdx].goSkillReady)
						Destroy(asIngameChar[iCharIdx].goSkillReady);
			
					Destroy(cTWMove);
					if(null != asIngameChar[iCharIdx].goSkillReady)
						Destroy(cTWMove2);
					if(null != asIngameChar[iCharIdx].goSkillReady2)
						Destroy(cTWMove3);
			
					//원위치 이동용
					cTWMove = asIngameChar[iCharIdx].goCharacter.AddComponent<TweenPosition>();
					fDrawX = (asIngameChar[iCharIdx].goCharacter.transform.localPosition.x);
					fDrawY = (asIngameChar[iCharIdx].goCharacter.transform.localPosition.y);
					cTWMove.from = new Vector3(fDrawX, fDrawY, 0);
					cTWMove.to = new Vector3(fDrawX, fDrawY - 550, 0);
					cTWMove.duration = 0.1f;
					cTWMove.PlayForward();
			
					//원위치 이동용
					if(null != asIngameChar[iCharIdx].goSkillReady)
					{
						cTWMove2 = asIngameChar[iCharIdx].goSkillReady.AddComponent<TweenPosition>();
						fDrawX = (asIngameChar[iCharIdx].goSkillReady.transform.localPosition.x);
						fDrawY = (asIngameChar[iCharIdx].goSkillReady.transform.localPosition.y);
						cTWMove2.from = new Vector3(fDrawX, fDrawY, 0);
						cTWMove2.to = new Vector3(fDrawX, fDrawY - 550, 0);
						cTWMove2.duration = 0.1f;
						cTWMove2.PlayForward();
					}
			
					//원위치 이동용
					if(null != asIngameChar[iCharIdx].goSkillReady2)
					{
						cTWMove3 = asIngameChar[iCharIdx].goSkillReady2.AddComponent<TweenPosition>();
						fDrawX = (asIngameChar[iCharIdx].goSkillReady2.transform.localPosition.x);
						fDrawY = (asIngameChar[iCharIdx].goSkillReady2.transform.localPosition.y);
						cTWMove3.from = new Vector3(fDrawX, fDrawY, 0);
						cTWMove3.to = new Vector3(fDrawX, fDrawY - 550, 0);
						cTWMove3.duration = 0.1f;
						cTWMove3.PlayForward();
					}

					// Example: with a duration of 0.1, kind 4 runs after 0.1 s, when the drop
					// ends, and kind 2 runs after 0.2 s.
					StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 4, 1.0f * cTWMove.duration));
					StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 2, 2.0f * cTWMove.duration));
					break;
				case 2 :
					Destroy(cTWMove);
					if(null != asIngameChar[iCharIdx].goSkillReady)
						Destroy(cTWMove2);
					if(null != asIngameChar[iCharIdx].goSkillReady2)
						Destroy(cTWMove3);
			
					// Kind 2 schedules kind 3 after 0.1 s.
					StartCoroutine(BM_CoProcessCharSkill(iCharIdx, 3, 0.1f));
					break;
				case 3 :
					// Kind 3 ends the sequence by turning the character's skill off.
					BM_SetCharSkill(iCharIdx, false);
					break;
				case 4 :
					//생성뒤에 캐릭터 이펙트들 위로 올림
					
					fDrawX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x;
					fDrawY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y
							 + AdjustCookieCharUIPosGap(3) - 80;
					StartCoroutine(BM_CoStartCharEf(36, iCharIdx, 0, 0, 0,
													fDrawX, fDrawY));
					break;
				}
				break;
			case 46 :
				if(null != asIngameChar[iCharIdx].goSkillReady)
					Destroy(asIngameChar[iCharIdx].goSkillReady);
				
				BM_SetCharSkill(iCharIdx, false);
				asIngameChar[iCharIdx].goCharacter.transform.FindChild("AnimObject").GetComponent<UITexture>().flip =
					(UIBasicSprite.Flip)asIngameChar[iCharIdx].iCharTempValue;
				break;
			default:
				// Every other group removes the ready object and turns the skill off, whatever
				// iKind is.
				if(null != asIngameChar[iCharIdx].goSkillReady)
					Destroy(asIngameChar[iCharIdx].goSkillReady);
				
				BM_SetCharSkill(iCharIdx, false);
				break;
			}
		}
	}

}

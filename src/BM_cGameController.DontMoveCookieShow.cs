/*
 * Runs as an endless Unity coroutine that, once per frame, decides whether a special board event
 * ("showtime") should start, and plays the one that is running. In the first phase, once play is
 * active, the game is not ending and the board is settled (or a matching tutorial step is
 * showing), it tests cheese, mug, mirror, volcano chocolate and slot machine conditions in that
 * order and calls BM_SetShowtime with a type number. Each later test runs only while bShowtimePlay
 * is still false. In the second phase, while bShowtimePlay is true, a switch on iShowtimeType
 * advances iShowtimeCnt each frame, does the event's board changes on a set frame, and ends the
 * event with BM_SetShowtime(0, false) once a frame limit passes. All scans work on the 9x9 window
 * whose top-left cell is (m_iStartTile1, m_iStartTile2); m_bCheckFlag is indexed relative to that
 * corner.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	#region EFFECT

	#region Mirror

	/// <summary>
	/// Started as a coroutine and never returns; every path through the loop body reaches the
	/// single yield, so exactly one pass runs per frame.
	/// </summary>
	IEnumerator BM_CoProcess_DontMoveCookieShow()
	{
		// Scratch cell coordinates shared by every branch below (iMvIdx1 is the column, iMvIdx2
		// the row); each branch assigns them before reading them, so values left over from an
		// earlier frame are never used.
		int iMvIdx1 = 0, iMvIdx2 = 0;

		while (true)
		{
			if (bPlayGame)
			{
				// 셔플 로직 추가
				if(!m_bCheckGameEnd)
				{
					// Triggers are checked only when this condition holds, so no showtime begins
					// while characters are breaking blocks, pieces are auto-matching or milk is
					// spreading, unless the tutorial step forces it.
					if ((MonoSingleton<BM_cAppController>.Instance.m_bTutorial &&
						(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx == eSCOOKIE_CHGC_3X3 ||
						MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx == eSCOOKIE_CHGC_RAINBOW) &&
						MonoSingleton<BM_cAppController>.Instance.m_bTutorialShow) || // 특정 튜토리얼은 그자리에서 보이도록...
						(Check_DontMoveCookie(1) && m_bNoMoveNoShow && // 제자리 쿠키(초코라바 잔해 또는 조각)가 있고 노무브 노쇼체크 되어있고
						m_lUsingCharOrder.Count == 0 && // 캐릭터가 블록을 안파괴하고 있으면
						m_iAutoMatchingCnt == 0 && // 조각쿠키 움직임이 없으면
						!bSpreadMilk)) // 우유가 퍼지는 중이 아니면
					{
						// The cheese event is checked first and is not guarded by bShowtimePlay;
						// case 11 sets m_iCheckCheeseCnt back to 0 on its first frame, so this
						// trigger does not fire again until the counter returns to 2.
						if (m_bUsingCheese && m_iMaxCheeseCnt > 0 && m_iCheckCheeseCnt == 2)
						{
							BM_SetShowtime(11, true);
						}

						// A mug starts its event only when it lies inside the visible window and
						// its tile still holds value 20; the first such mug found ends the scan.
						if (!bShowtimePlay && m_lMugInfo.Count > 0) // 머그컵 체크
						{
							for (int i = 0; i < m_lMugInfo.Count; i++)
							{
								int iIdxX = m_lMugInfo [i].ix;
								int iIdxY = m_lMugInfo [i].iy;

								// Window test reused throughout: a column is inside when
								// m_iStartTile1 <= x < m_iStartTile1 + 9, e.g. with m_iStartTile1
								// = 2, columns 2 through 10.
								if (iIdxX < m_iStartTile1 || iIdxX >= m_iStartTile1 + 9)
									continue;

								if (iIdxY < m_iStartTile2 || iIdxY >= m_iStartTile2 + 9)
									continue;

								if(m_asTile[iIdxY,iIdxX].i4B_123 == 20)
								{
									BM_SetShowtime(eSCOOKIE_CHGC_3X3, true);
									break;
								}
							}
						}

						// Dead mirrors are skipped; a live mirror whose tile value is 11 to 16
						// triggers only if it has recorded data, and a live mirror outside that
						// range has its recorded data discarded so stale entries are not replayed
						// later.
						if (!bShowtimePlay) // 거울 체크
						{
							for (int i = 0; i < m_lMirrorInfo.Count; i++)
							{
								_sMirrorInfo sMirrorInfo = m_lMirrorInfo [i];
								if (!sMirrorInfo.bMirrorLive)
									continue;

								_sTileInfo sTile = m_asTile [m_lMirrorInfo [i].iPosy, m_lMirrorInfo [i].iPosx];
								if (sTile.i4B_123 >= 11 && sTile.i4B_123 <= 16) // 거울 상태 체크
								{
									if (m_lMirrorInfo [i].lMirrorData.Count > 0)
									{
										BM_SetShowtime(eSCOOKIE_CHGC_RAINBOW, true);
										break;
									}
								}
								else
								{
									if (m_lMirrorInfo [i].lMirrorData.Count > 0)
										m_lMirrorInfo [i].lMirrorData.Clear();
								}
							}
						}

						// A state value of 1 asks for this check; it becomes 2 when a SPAWNRATIO_W
						// tile is found in the window and the event starts.
						if (!bShowtimePlay && m_bVolcanoChoco && m_iVolcanoChocoCheckShowTime2 == 1)
						{
							bool bFlag = false;
							for (int y = m_iStartTile2; y < m_iStartTile2 + 9; y++)
							{
								for (int x = m_iStartTile1; x < m_iStartTile1 + 9; x++)
								{
									if (m_asTile [y, x].i4B_123 == SPAWNRATIO_W)
									{
										bFlag = true;
										m_iVolcanoChocoCheckShowTime2 = 2;
										BM_SetShowtime(21, true);
										break;
									}
								}
								if (bFlag)
									break;
							}

							// If no event is running after the scan, the state drops to 0, so this
							// check stays idle until something sets it back to 1.
							if (!bShowtimePlay)
							{
								m_iVolcanoChocoCheckShowTime2 = 0;
							}
						}

						// This second volcano check proceeds only when the window holds no
						// SPAWNRATIO_W tile at all; one such tile anywhere clears bFlag and stops
						// both loops.
						if (!bShowtimePlay && m_bVolcanoChoco && m_iVolcanoChocoCheckShowTime == 1)
						{
							bool bFlag = true;

							for (int y = m_iStartTile2; y < m_iStartTile2 + 9; y++)
							{
								for (int x = m_iStartTile1; x < m_iStartTile1 + 9; x++)
								{
									if (m_asTile [y, x].i4B_123 == SPAWNRATIO_W) // 기존에 콩이 없고
									{
										bFlag = false;
										break;
									}
								}

								if (!bFlag)
									break;
							}

							if (bFlag)
							{
								for (int i = 0; i < m_lVolcaChocoInfo.Count; i++)
								{
									_sVolcaChocoInfo sVolcaInfo = m_lVolcaChocoInfo [i];
									if (sVolcaInfo.ix < m_iStartTile1 || sVolcaInfo.ix >= m_iStartTile1 + 9)
										continue;

									if (sVolcaInfo.iy < m_iStartTile2 || sVolcaInfo.iy >= m_iStartTile2 + 9)
										continue;

									// Each volcano in the window advances one step; the changed
									// copy is written back to the list before the step is tested.
									sVolcaInfo.iVolcaChocoStep++;

									sVolcaInfo.bColorAni = true;
									m_lVolcaChocoInfo [i] = sVolcaInfo;

									// Steps 1 and 2 only play the fire animation; reaching step 3
									// starts showtime 20, e.g. a volcano at step 2 becomes 3 and
									// triggers it, while the loop still advances every remaining
									// volcano.
									if (sVolcaInfo.iVolcaChocoStep < 3)
									{
										StartCoroutine(BM_VolcanoChocoFireAni(i));
									}
									else
									{
										m_iVolcanoChocoCheckShowTime = 2;
										BM_SetShowtime(20, true);
									}
								}
							}

							if (!bShowtimePlay)
							{
								m_iVolcanoChocoCheckShowTime = 0;
							}
						}

						// Slot machines sharing an iSlotMachineIndex form one set; the first set,
						// in index order from 1, whose members all show the same image starts
						// showtime 22.
						if (!bShowtimePlay)
						{
							for (int i = 1; i <= m_iSlotMachineMaxIdxCnt; i++)
							{
								int iOffset = -1;

								for (int k = 0; k < m_lSlotMachineInfo.Count; k++)
								{
									if (m_lSlotMachineInfo [k].iSlotMachineIndex == i)
									{
										// Any member that is complete, already making a cookie, or
										// animating (iSlotMachineAniCnt above -1), or that lies
										// outside the window, disqualifies the whole set.
										if (m_lSlotMachineInfo [k].bComplete ||
											m_lSlotMachineInfo [k].bMakeCookie ||
											m_lSlotMachineInfo [k].iSlotMachineAniCnt > -1)
										{
											iOffset = -1;
											break;
										}

										int iIdxX = m_lSlotMachineInfo [k].ix;
										int iIdxY = m_lSlotMachineInfo [k].iy;

										if (iIdxX < m_iStartTile1 || iIdxX >= m_iStartTile1 + 9)
										{
											iOffset = -1;
											break;
										}

										if (iIdxY < m_iStartTile2 || iIdxY >= m_iStartTile2 + 9)
										{
											iOffset = -1;
											break;
										}

										// The first member's image becomes the reference and each
										// later member must match it, e.g. images 4, 4, 4 leave
										// iOffset at 4, while 4, 4, 2 reset it to -1; a set with
										// no members also stays at -1.
										if (iOffset == -1)
										{
											iOffset = m_lSlotMachineInfo [k].iSlotMachineCurImgNum;
										}
										else
										{
											if (iOffset != m_lSlotMachineInfo [k].iSlotMachineCurImgNum)
											{
												iOffset = -1;
												break;
											}
										}
									}
								}

								// Image number 0 is a valid match because the test is above -1.
								if (iOffset > -1)
								{
									BM_SetShowtime(22, true);
									break;
								}
							}
						}
					}
				}

				// Play phase: iShowtimeCnt is incremented once per frame in each case, so the
				// thresholds below are frame counts measured from the event's first processed
				// frame.
				if (bShowtimePlay)
				{
					switch (iShowtimeType)
					{
					case 11:
						{
							iShowtimeCnt++;

							// All cheese work happens on the frame where the counter reaches 1;
							// later frames only wait for the limit of 20.
							if (iShowtimeCnt == 1)
							{
								m_iCheckCheeseCnt = 0;
								// Two passes: the first accepts only neighbours that are empty or
								// hold a normal cookie, and the second, run only when the first
								// found nothing, also accepts neighbours holding special cookies.
								for (int k = 0; k < 2; k++)
								{
									m_lCheeseRemove.Clear();

									for (int y = m_iStartTile2; y < m_iStartTile2 + 9; y++)
									{
										for (int x = m_iStartTile1; x < m_iStartTile1 + 9; x++)
										{
											if (m_asTile [y, x].i4B_123 == 7)
											{
												// Directions map to neighbours as 1 = row below
												// (y+1), 2 = row above (y-1), 3 = left (x-1), 4 =
												// right (x+1); e.g. cheese at (3,4) tests (3,5),
												// (3,3), (2,4) and (4,4), dropping any outside the
												// window.
												for (int dir = 1; dir <= 4; dir++)
												{
													switch (dir)
													{
													case 1:
														iMvIdx1 = x;
														iMvIdx2 = y + 1;
														break;
													case 2:
														iMvIdx1 = x;
														iMvIdx2 = y - 1;
														break;
													case 3:
														iMvIdx1 = x - 1;
														iMvIdx2 = y;
														break;
													case 4:
														iMvIdx1 = x + 1;
														iMvIdx2 = y;
														break;
													}

													if (iMvIdx1 < m_iStartTile1 || iMvIdx1 >= m_iStartTile1 + 9)
														continue;

													if (iMvIdx2 < m_iStartTile2 || iMvIdx2 >= m_iStartTile2 + 9)
														continue;

													if (BM_CheckCreateTileBlock(2, iMvIdx2, iMvIdx1))
													{
														// On the first pass a special cookie on the
														// neighbour makes it ineligible, so cheese prefers
														// to grow over ordinary cookies.
														if (k == 0) // 첫 번째 진행 때는 단일 초코만 생성
														{
															BM_cCookie cTarCookie = m_acCookie [iMvIdx2, iMvIdx1];
															if (cTarCookie != null)
															{
																int iTarType = GetCookieSpecialType(cTarCookie.eMyKind);
																if (iTarType != (int)BM_eCookieSpecial.eNORMAL)
																	continue;
															}
														}

														_sPos sCheckValue = new _sPos();
														sCheckValue.iPosy = iMvIdx2;
														sCheckValue.iPosx = iMvIdx1;
														// The candidate list is cleared at the start of each
														// pass, and the Contains test keeps a cell listed
														// once when it borders several cheese tiles.
														if (!m_lCheeseRemove.Contains(sCheckValue))
														{
															m_lCheeseRemove.Add(sCheckValue);
														}
													}
												}
											}
										}
									}

									// Stopping after a pass that found candidates keeps the first
									// pass's normal-cookie-only list from being widened by the
									// second pass.
									if (m_lCheeseRemove.Count > 0)
									{
										break;
									}
								}

								if (m_lCheeseRemove.Count > 0)
								{
									// One candidate is chosen uniformly; the integer Range upper
									// bound is exclusive, so the index falls in 0..Count-1.
									int iCheckCnt = UnityEngine.Random.Range(0, m_lCheeseRemove.Count);
									iMvIdx1 = m_lCheeseRemove [iCheckCnt].iPosx;
									iMvIdx2 = m_lCheeseRemove [iCheckCnt].iPosy;
									int iDrawX = iMvIdx1 * TILE_SIZE;
									int iDrawY = -iMvIdx2 * TILE_SIZE;

									// Only when the cheese block is actually created does the
									// mission counter refresh and the cookie under it go back to
									// the pool.
									if (BM_CreateTileBlock(2, iMvIdx2, iMvIdx1, 7))
									{
										if (m_iMissionKind == 4) // 치즈 수 빼주기
										{
											MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetCountNum (0, m_iMaxCheeseCnt);
										}

										if (m_acCookie [iMvIdx2, iMvIdx1] != null)
										{
											m_opCookie.OPool_RemoveCookieItem (m_acCookie [iMvIdx2, iMvIdx1].gameObject);
										}
									}
								}
							}
							else if (iShowtimeCnt > 20)
							{
								BM_SetShowtime(0, false);
							}
						}
						break;
					case 12:
						{
							iShowtimeCnt++;

							// fExplodeTimeGap stays 0, so every converted cookie in this event
							// uses the same delay, fRainBowStartWaitTime.
							float fExplodeTime = fRainBowStartWaitTime;
							float fExplodeTimeGap = 0.0f;

							switch (iShowtimeCnt)
							{
							case 1:
								{
									// 체크플래그 초기화
									for (int y = 0; y < 9; y++)
									{
										for (int x = 0; x < 9; x++)
										{
											m_bCheckFlag [y, x] = false;
										}
									}

									// 레인보우 캔디로 변경할 쿠키 체크
									for (int i = 0; i < m_lMugInfo.Count; i++)
									{
										int iIdxX = m_lMugInfo [i].ix;
										int iIdxY = m_lMugInfo [i].iy;

										if (iIdxX < m_iStartTile1 || iIdxX >= m_iStartTile1 + 9)
											continue;

										if (iIdxY < m_iStartTile2 || iIdxY >= m_iStartTile2 + 9)
											continue;

										int iDrawX = iIdxX * TILE_SIZE;
										int iDrawY = -iIdxY * TILE_SIZE;

										// The mug's colour comes from the tile's i4B_45 value
										// minus one, cast to BM_eCookieColor.
										if (m_asTile [iIdxY, iIdxX].i4B_123 == 20) // 머그컵 타일위에 있을 때
										{ 
											BM_eCookieColor eCookieColor = (BM_eCookieColor)(m_asTile [iIdxY, iIdxX].i4B_45 - 1);
											int iCount = 0;
											// The run counter is reset before each random search;
											// the loop ends after four conversions or when
											// BM_CheckWhileCnt returns true, which is the only
											// exit if too few cookies qualify.
											m_iRunCnt = 0;
											m_bRunCntCheck = true;

											while (true)
											{
												if (BM_CheckWhileCnt())
													break;

												// Integer Random.Range excludes its upper bound, so
												// the picked cell always lies in the 9x9 window and
												// can index m_bCheckFlag after subtracting the start
												// offsets.
												iMvIdx1 = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
												iMvIdx2 = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);

												BM_cCookie cTarCookie = m_acCookie [iMvIdx2, iMvIdx1];

												// A cell is used at most once per event: the flag
												// set after a conversion makes later random picks of
												// the same cell fail this test.
												if (AbleCookieExplode(cTarCookie) && !m_bCheckFlag [iMvIdx2 - m_iStartTile2, iMvIdx1 - m_iStartTile1])
												{
													// Only plain-kind cookies from above 0 up to
													// eRAINBOW, of normal special type and of a
													// different colour from the mug, are converted;
													// others are skipped and another cell is drawn.
													if (cTarCookie.eMyKind > 0 && cTarCookie.eMyKind <= BM_eCookieKind.eRAINBOW)
													{
														int iTarType = GetCookieSpecialType(cTarCookie.eMyKind);
														if (iTarType != (int)BM_eCookieSpecial.eNORMAL)
															continue;

														BM_eCookieColor eTarColor = GetCookieColor(cTarCookie.eMyShuffleKind);
														if (eCookieColor == eTarColor)
															continue;

														cTarCookie.m_iShowListType = 0;

														int iOffset;
														switch (iTarType)
														{
														case (int)BM_eCookieSpecial.eWRAP_EXPLODE:
															iOffset = 1;
															break;
														case (int)BM_eCookieSpecial.eHORIZON_EXPLODE:
															iOffset = 2;
															break;
														case (int)BM_eCookieSpecial.eWRAP_COLORCRASH:
															iOffset = 3;
															break;
														case (int)BM_eCookieSpecial.eVERTICAL_EXPLODE:
															iOffset = 4;
															break;
														case (int)BM_eCookieSpecial.eCHERRY_WRAP_EXPLODE:
															iOffset = 1;
															break;
														case (int)BM_eCookieSpecial.eCHERRY_HORIZONE_EXPLODE:
															iOffset = 2;
															break;
														case (int)BM_eCookieSpecial.eCHERRY_STRONG_EXPLODE:
															iOffset = 3;
															break;
														case (int)BM_eCookieSpecial.eCHERRY_VERTICAL_EXPLODE:
															iOffset = 4;
															break;
														default:
															iOffset = 0;
															break;
														}
														// New kind = colour + 1 + offset *
														// m_iCookieColorCnt; e.g. colour value 2 with offset
														// 0 gives kind 3, and with offset 1 and six colours
														// it would give 9.
														BM_eCookieKind eCookieKind = (BM_eCookieKind)((int)eCookieColor + 1 + (iOffset * m_iCookieColorCnt));
														cTarCookie.eChangeCookie = eCookieKind;

														cTarCookie.BM_OcilScale(true);
														// The effect on the target cookie is delayed half a
														// second beyond the travel effect launched below,
														// matching the ShowtimeCookie delay further down.
														StartCoroutine(BM_CoStartInGameEf(eSCOOKIE_3X3_3X3, m_acCookie [iMvIdx2, iMvIdx1], -1, -1, 0, 0, 0.0f, fExplodeTime + 0.5f));

														// The travel effect starts from the cookie on the
														// mug's cell and goes toward the target, with an
														// effect number chosen by the mug's colour.
														switch (eCookieColor)
														{
														case BM_eCookieColor.eCOOKIE_RED:
															StartCoroutine(BM_CoStartInGameEf(29, m_acCookie [iIdxY, iIdxX], iMvIdx2, iMvIdx1, iDrawX, iDrawY, fExplodeTime));
															break;
														case BM_eCookieColor.eCOOKIE_ORANGE:
															StartCoroutine(BM_CoStartInGameEf(33, m_acCookie [iIdxY, iIdxX], iMvIdx2, iMvIdx1, iDrawX, iDrawY, fExplodeTime));
															break;
														case BM_eCookieColor.eCOOKIE_YELLOW:
															StartCoroutine(BM_CoStartInGameEf(31, m_acCookie [iIdxY, iIdxX], iMvIdx2, iMvIdx1, iDrawX, iDrawY, fExplodeTime));
															break;
														case BM_eCookieColor.eCOOKIE_GREEN:
															StartCoroutine(BM_CoStartInGameEf(23, m_acCookie [iIdxY, iIdxX], iMvIdx2, iMvIdx1, iDrawX, iDrawY, fExplodeTime));
															break;
														case BM_eCookieColor.eCOOKIE_BLUE:
															StartCoroutine(BM_CoStartInGameEf(21, m_acCookie [iIdxY, iIdxX], iMvIdx2, iMvIdx1, iDrawX, iDrawY, fExplodeTime));
															break;
														case BM_eCookieColor.eCOOKIE_DARKBLUE:
															StartCoroutine(BM_CoStartInGameEf(27, m_acCookie [iIdxY, iIdxX], iMvIdx2, iMvIdx1, iDrawX, iDrawY, fExplodeTime));
															break;
														case BM_eCookieColor.eCOOKIE_PINK:
															StartCoroutine(BM_CoStartInGameEf(25, m_acCookie [iIdxY, iIdxX], iMvIdx2, iMvIdx1, iDrawX, iDrawY, fExplodeTime));
															break;
														default:
															StartCoroutine(BM_CoStartInGameEf(29, m_acCookie [iIdxY, iIdxX], iMvIdx2, iMvIdx1, iDrawX, iDrawY, fExplodeTime));
															break;
														}

														MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.eSOUNDEF_SPECIAL_EXPLODE, fExplodeTime);
														StartCoroutine(cTarCookie.ShowtimeCookie(1, fExplodeTime + 0.5f));

														fExplodeTime += fExplodeTimeGap;
														m_bCheckFlag [iMvIdx2 - m_iStartTile2, iMvIdx1 - m_iStartTile1] = true;

														iCount++;
														if (iCount >= 4)
															break; // while 문 빠져나가기
													}
												}
											}
										}
									}
								}
								break;
							default:
								// After 40 frames every mug in the window still at value 20 loses
								// its effect object, is set to tile value 17 and starts its own
								// animation before the event ends.
								if (iShowtimeCnt > 40)
								{
									for (int k = 0; k < m_lMugInfo.Count; k++)
									{
										_sMugInfo sMug = m_lMugInfo [k];
										int iIdxX = sMug.ix;
										int iIdxY = sMug.iy;

										if (iIdxX >= m_iStartTile1 && iIdxX < m_iStartTile1 + 9 &&
											iIdxY >= m_iStartTile2 && iIdxY < m_iStartTile2 + 9 &&
											m_asTile [iIdxY, iIdxX].i4B_123 == 20)
										{
											UnityEngine.Object.Destroy (sMug.goMugEfObj);
											sMug.goMugEfObj = null;
											m_asTile [iIdxY, iIdxX].i4B_123 = 17;
											StartCoroutine(coMugAni(k));
										}
										// The edited local copy is stored back so the cleared
										// effect reference is kept in the list.
										m_lMugInfo [k] = sMug;
									}
									BM_SetShowtime(0, false);
								}
								break;
							}
						}
						break;
					case 13:
						{
							// The mirror event works in two stages: on frame 1 it prunes and
							// measures the recorded data and shows a preview, and on frame
							// eSCOOKIE_3X3_RAINBOW it applies the changes to the target tiles.
							iShowtimeCnt++;

							if (iShowtimeCnt == 1) // 체크 진행(시작 때만 진행)
							{
								// 회전 체크
								for (int i = 0; i < m_lMirrorInfo.Count; i++)
								{
									_sMirrorInfo sMirrorInfo = m_lMirrorInfo [i];
									for (int k = 0; k < m_lMirrorInfo [i].lMirrorData.Count; k++)
									{
										_sMirrorData sMirrorData = m_lMirrorInfo [i].lMirrorData [k];
										int iTarIdxY = sMirrorData.iTary;
										int iTarIdxX = sMirrorData.iTarx;

										_sTileInfo sTile = m_asTile [iTarIdxY, iTarIdxX];
										// Entries whose target can no longer take a mirrored tile
										// are removed from the list shared with the stored mirror,
										// since the list is a reference type held inside the
										// struct copy.
										if (!BM_IsCanMirrorTile(sMirrorData.iTary, sMirrorData.iTarx, sMirrorData.sBaseInfo))
										{
											m_lMirrorInfo [i].lMirrorData.Remove(sMirrorData);
											k = 0;
										}
										else
										{
											// 변하는 값 체크
											sTile = m_asTile [sMirrorData.iSely, sMirrorData.iSelx];
											// sModiInfo holds how much each layer on the source
											// cell has dropped since recording, e.g. a recorded
											// i4B_123 of 3 with 1 left now gives 2.
											sMirrorData.sModiInfo.i4B_123 = sMirrorData.sBaseInfo.i4B_123 - sTile.i4B_123;
											sMirrorData.sModiInfo.i6B_123 = sMirrorData.sBaseInfo.i6B_123 - sTile.i6B_123;
											m_lMirrorInfo [i].lMirrorData [k] = sMirrorData;
										}
									}

									// 애니메이션 시작
									if (sMirrorInfo.lMirrorData.Count > 0)
									{
										// Because sMirrorInfo shares its list with the stored
										// entry, this count already reflects the removals above;
										// mirrors with data left start their animation.
										sMirrorInfo.iMirrorAniCnt = 0;
										sMirrorInfo.iMirrorAniType = 1;
										sMirrorInfo.iMirrorProcCnt = -1;
									}

									// The mirror's active effect object is destroyed whether or
									// not any data remains, and the copy is written back so the
									// cleared reference is kept.
									if (sMirrorInfo.goMirrorActiveEf != null)
									{
										UnityEngine.Object.Destroy(sMirrorInfo.goMirrorActiveEf);
										sMirrorInfo.goMirrorActiveEf = null;
									}

									m_lMirrorInfo [i] = sMirrorInfo;
								}

								// 변하는 값 체크
								for (int i = 0; i < m_lMirrorInfo.Count; i++)
								{
									_sMirrorInfo sMirrorInfo = m_lMirrorInfo [i];
									for (int k = 0; k < sMirrorInfo.lMirrorData.Count; k++)
									{
										_sMirrorData sMirrorData = sMirrorInfo.lMirrorData [k];
										int iTarIdxY = sMirrorData.iTary;
										int iTarIdxX = sMirrorData.iTarx;
										_sTileInfo sTile = m_asTile [iTarIdxY, iTarIdxX];
										// This second pass only previews results with
										// BM_StartMirrorShow sprites; the tiles themselves change
										// on the later frame.
										switch (sMirrorData.sBaseInfo.i4B_123)
										{
										case 1:
										case 2:
										case 3:
											if (sMirrorData.sModiInfo.i4B_123 > 0) // 부서질 때
											{
												if (BM_CheckCreateTileBlock(3, iTarIdxY, iTarIdxX))
												{
													// Previewed level = drop on the source plus the
													// target's current value, capped at 3; e.g. a drop
													// of 2 on a target at 2 gives 4, shown as 3.
													int iCount = sMirrorData.sModiInfo.i4B_123 + sTile.i4B_123;
													if (iCount > 3)
														iCount = 3;

													BM_StartMirrorShow(1, m_lMirrorInfo [i].iPosy, m_lMirrorInfo [i].iPosx, iTarIdxY, iTarIdxX, m_asprBlocks [(int)eBLOCKKIND.eBLOCK_TIME_EGG_0 + iCount]);
												}
											}
											break;
										case 7:
											if (sMirrorData.sModiInfo.i4B_123 > 0) // 부서질 때
											{
												if (BM_CheckCreateTileBlock(2, iTarIdxY, iTarIdxX))
												{
													// Layer value 7 shows the ice bar preview only when
													// the target's value differs from the recorded one.
													if (sMirrorData.sBaseInfo.i4B_123 != sTile.i4B_123)
													{
														BM_StartMirrorShow(1, m_lMirrorInfo [i].iPosy, m_lMirrorInfo [i].iPosx, iTarIdxY, iTarIdxX, m_asprBlocks [(int)eBLOCKKIND.eBLOCK_ICE_BAR]);
													}
												}
											}
											break;
										}

										switch (sMirrorData.sBaseInfo.i6B_123)
										{
										case 1:
										case 2:
										case 3:
										case 4:
										case 5:
											if (sMirrorData.sModiInfo.i6B_123 > 0)
											{
												if (BM_CheckCreateTileBlock(0, iTarIdxY, iTarIdxX))
												{
													// Here the level is drop + current - 1, capped at 5,
													// e.g. a drop of 1 on an empty target gives sprite
													// index eBLOCK_NUM_COUNT_0 + 0.
													int iCount = sMirrorData.sModiInfo.i6B_123 + sTile.i6B_123 - 1;
													if (iCount > 5)
														iCount = 5;

													BM_StartMirrorShow(1, m_lMirrorInfo [i].iPosy, m_lMirrorInfo [i].iPosx, iTarIdxY, iTarIdxX, m_asprBlocks [(int)eBLOCKKIND.eBLOCK_NUM_COUNT_0 + iCount]);
												}
											}
											break;
										case 6:
											if (sMirrorData.sModiInfo.i6B_123 > 0)
											{
												if (BM_CheckCreateTileBlock(1, iTarIdxY, iTarIdxX))
												{
													if (sMirrorData.sBaseInfo.i6B_123 != sTile.i6B_123)
													{
														BM_StartMirrorShow(1, m_lMirrorInfo [i].iPosy, m_lMirrorInfo [i].iPosx, iTarIdxY, iTarIdxX, m_asprBlocks [(int)eBLOCKKIND.eBLOCK_GROCK_LINE_1]);
													}
												}
											}
											break;
										case 11:
										case 12:
										case 13:
										case 14:
										case 15:
										case 16:
											if (sMirrorData.sModiInfo.i6B_123 > 0)
											{
												if (BM_CheckCreateTileBlock(5, iTarIdxY, iTarIdxX))
												{
													// Drops of 11 or more are brought down by 10 before
													// use; the preview then uses only the drop, capped
													// at 6, selecting eGARIGAARI_1 + iCount - 1.
													if (sMirrorData.sModiInfo.i6B_123 >= 11)
													{
														sMirrorData.sModiInfo.i6B_123 -= 10;
													}

													int iCount = sMirrorData.sModiInfo.i6B_123;
													if (iCount > 6)
													{
														iCount = 6;
													}

													BM_StartMirrorShow(1, m_lMirrorInfo [i].iPosy, m_lMirrorInfo [i].iPosx, iTarIdxY, iTarIdxX, m_asprBlocks [(int)eBLOCKKIND.eGARIGAARI_1 + iCount - 1]);
												}
											}
											break;
										}
									}
								}
							}
							else if (iShowtimeCnt == eSCOOKIE_3X3_RAINBOW)
							{
							// Apply stage: only live mirrors are processed, and each one's data
							// list is cleared afterwards so the same changes cannot be applied
							// twice.
							for (int i = 0; i < m_lMirrorInfo.Count; i++)
							{
								_sMirrorInfo sMirrorInfo = m_lMirrorInfo [i];
								if (!sMirrorInfo.bMirrorLive)
									continue;

								for (int k = 0; k < sMirrorInfo.lMirrorData.Count; k++)
								{
									_sMirrorData sMirrorData = sMirrorInfo.lMirrorData [k];
									int iTarIdxY = sMirrorData.iTary;
									int iTarIdxX = sMirrorData.iTarx;

									_sTileInfo sTile = m_asTile [iTarIdxY, iTarIdxX];
									// Pixel position of the target cell for the effect; rows grow
									// downward, so y is negated.
									float fDrawX = iTarIdxX * TILE_SIZE;
									float fDrawY = -iTarIdxY * TILE_SIZE;
									switch (sMirrorData.sBaseInfo.i4B_123)
									{
									case 1:
									case 2:
									case 3:
										if (sMirrorData.sModiInfo.i4B_123 > 0) // 부서질 때
										{
											if (BM_CheckCreateTileBlock(3, iTarIdxY, iTarIdxX))
											{
												int iCount = sMirrorData.sModiInfo.i4B_123 + sTile.i4B_123;
												if (iCount > 3)
													iCount = 3;

												// The target receives the combined level, capped at
												// 3 as in the preview, and an effect plays at its
												// position.
												BM_CreateTileBlock(3, iTarIdxY, iTarIdxX, iCount);
												StartCoroutine(BM_CoStartInGameEf(94, null, -1, -1, (int)fDrawX, (int)fDrawY));
											}
										}
										break;
									case 7:
										if (sMirrorData.sModiInfo.i4B_123 > 0) // 부서질 때
										{
											if (BM_CheckCreateTileBlock(2, iTarIdxY, iTarIdxX))
											{
												if (sMirrorData.sBaseInfo.i4B_123 != sTile.i4B_123)
												{
													StartCoroutine(BM_CoStartInGameEf(94, null, -1, -1, (int)fDrawX, (int)fDrawY));
													if (BM_CreateTileBlock(2, iTarIdxY, iTarIdxX, 7))
													{
														if (m_iMissionKind == 4) // 치즈 수 빼주기
														{
															MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetCountNum (0, m_iMaxCheeseCnt);
														}

														if (m_acCookie [iTarIdxY, iTarIdxX] != null)
														{
															m_opCookie.OPool_RemoveCookieItem (m_acCookie [iTarIdxY, iTarIdxX].gameObject);
														}
													}
												}
											}
										}
										break;
									}

									switch (sMirrorData.sBaseInfo.i6B_123)
									{
									case 1:
									case 2:
									case 3:
									case 4:
									case 5:
										// For layer values 1 to 5 the effect plays even when the
										// source shows no drop; a block is created only when there
										// is a drop.
										StartCoroutine(BM_CoStartInGameEf(94, null, -1, -1, (int)fDrawX, (int)fDrawY));
										if (sMirrorData.sModiInfo.i6B_123 > 0)
										{
											if (BM_CheckCreateTileBlock(0, iTarIdxY, iTarIdxX))
											{
												int iCount = sMirrorData.sModiInfo.i6B_123 + sTile.i6B_123 - 1;
												if (iCount > 5)
													iCount = 5;

												// The target's layer is cleared before the new block
												// of the combined level is created; the cookie there
												// returns to the pool only if creation succeeds.
												m_asTile [iTarIdxY, iTarIdxX].i6B_123 = 0;
												if (BM_CreateTileBlock(0, iTarIdxY, iTarIdxX, iCount))
												{
													if (m_acCookie [iTarIdxY, iTarIdxX] != null)
													{
														m_opCookie.OPool_RemoveCookieItem (m_acCookie [iTarIdxY, iTarIdxX].gameObject);
													}
												}
											}
										}
										break;
									case 6:
										if (sMirrorData.sModiInfo.i6B_123 > 0)
										{
											if (BM_CheckCreateTileBlock(1, iTarIdxY, iTarIdxX))
											{
												if (sMirrorData.sBaseInfo.i6B_123 != sTile.i6B_123)
												{
													StartCoroutine(BM_CoStartInGameEf(94, null, -1, -1, (int)fDrawX, (int)fDrawY));
													// Layer value 6 creates no block here; it converts
													// the cell to character coordinates and starts a
													// character effect there instead.
													float fTarX = BM_PosCookie2Char(0, iTarIdxX);
													float fTarY = BM_PosCookie2Char(1, iTarIdxY);
													StartCoroutine(BM_CoStartCharEf(29, -1, 0, iTarIdxY, iTarIdxX, fTarX, fTarY));
												}
											}
										}
										break;
									case 11:
									case 12:
									case 13:
									case 14:
									case 15:
									case 16:
										StartCoroutine(BM_CoStartInGameEf(94, null, -1, -1, (int)fDrawX, (int)fDrawY));
										if (sMirrorData.sModiInfo.i6B_123 > 0)
										{
											if (BM_CheckCreateTileBlock(5, iTarIdxY, iTarIdxX))
											{
												if (sMirrorData.sModiInfo.i6B_123 >= 11)
												{
													sMirrorData.sModiInfo.i6B_123 -= 10;
												}

												// Unlike the preview, the applied level adds the
												// target's current value, each side brought down by
												// 10 when 11 or higher, then capped at 6.
												int iCount = sMirrorData.sModiInfo.i6B_123 + sTile.i6B_123;
												if (sTile.i6B_123 >= 11)
												{
													iCount -= 10;
												}

												if (iCount > 6)
												{
													iCount = 6;
												}

												m_asTile [iTarIdxY, iTarIdxX].i6B_123 = 0;
												BM_CreateTileBlock(5, iTarIdxY, iTarIdxX, iCount);
											}
										}
										break;
									}
								}

								m_lMirrorInfo [i].lMirrorData.Clear();
							}
							}
							else if (iShowtimeCnt > eSCOOKIE_3X3_RAINBOW)
							{
								BM_SetShowtime(0, false);
							}
						}
						break;
					case 20:
						{
							// The volcano eruption is processed on frame 1 only; after 40 frames
							// the volcano state returns to 0 and the event ends.
							iShowtimeCnt++;
							if (iShowtimeCnt == 1)
							{
								// 체크플래그 초기화
								for (int y = 0; y < 9; y++)
								{
									for (int x = 0; x < 9; x++)
									{
										m_bCheckFlag [y, x] = false;
									}
								}

								for (int i = 0; i < m_lVolcaChocoInfo.Count; i++)
								{
									if (m_lVolcaChocoInfo [i].ix < m_iStartTile1 || m_lVolcaChocoInfo [i].ix >= m_iStartTile1 + 9)
										continue;

									if (m_lVolcaChocoInfo [i].iy < m_iStartTile2 || m_lVolcaChocoInfo [i].iy >= m_iStartTile2 + 9)
										continue;

									if (m_lVolcaChocoInfo [i].iVolcaChocoStep == 3)
									{
										// Base position is the volcano's cell in pixels; larger
										// sizes shift it 37 pixels right and down per size step,
										// e.g. size 3 moves it by 74 on each axis.
										m_v3SetValue.Set(m_lVolcaChocoInfo [i].ix * TILE_SIZE, -m_lVolcaChocoInfo [i].iy * TILE_SIZE, 1.0f);
										Vector3 v3Temp = m_v3SetValue;

										switch (m_lVolcaChocoInfo [i].iVolcaChocoSize)
										{
										case 1:
											m_v3SetValue.Set(v3Temp.x, v3Temp.y, v3Temp.z);
											break;
										case 2:
											m_v3SetValue.Set(v3Temp.x + 37, v3Temp.y - 37, v3Temp.z);
											break;
										case 3:
											m_v3SetValue.Set(v3Temp.x + 74, v3Temp.y - 74, v3Temp.z);
											break;
										}
										int iDrawX = (int)m_v3SetValue.x;
										// The launch point is raised 30 pixels per size step.
										int iDrawY = (int)m_v3SetValue.y + 30 * m_lVolcaChocoInfo [i].iVolcaChocoSize;

										_sVolcaChocoInfo sVolcaInfo = m_lVolcaChocoInfo [i];
										// The erupting volcano's step is reset to 0 before its
										// animation and eruption effect start.
										sVolcaInfo.iVolcaChocoStep = 0;
										sVolcaInfo.bColorAni = true;
										m_lVolcaChocoInfo [i] = sVolcaInfo;

										StartCoroutine(BM_VolcanoChocoFireAni(i));
										StartCoroutine(BM_CoStartInGameEf(76 + m_lVolcaChocoInfo [i].iVolcaChocoSize - 1, null, 0, 0, iDrawX, iDrawY));
										MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.eSOUNDEF_CHOCO_SHOW);

										// Between one and three target cells are chosen, since
										// integer Range(1, 4) returns 1, 2 or 3.
										int iRnd = UnityEngine.Random.Range(1, 4);
										int iCount = 0;
										m_iRunCnt = 0;
										m_bRunCntCheck = true;

										while (true)
										{
											if (BM_CheckWhileCnt())
												break;

											iMvIdx1 = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
											iMvIdx2 = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);
											// A target must have both iD0 values at 0, hold no
											// block, and be a moving-cookie and cookie cell not
											// already chosen in this event.
											if (m_asTile [iMvIdx2, iMvIdx1].iD0_1 == 0 && m_asTile [iMvIdx2, iMvIdx1].iD0_2 == 0 &&
												!BM_IsBlockTile(iMvIdx2, iMvIdx1) && BM_IsMovingCookieTile(iMvIdx2, iMvIdx1) &&
												BM_IsCookieTile(iMvIdx2, iMvIdx1) && !m_bCheckFlag [iMvIdx2 - m_iStartTile2, iMvIdx1 - m_iStartTile1])
											{
												m_bCheckFlag [iMvIdx2 - m_iStartTile2, iMvIdx1 - m_iStartTile1] = true;

												StartCoroutine(BM_CoStartInGameEf(73, null, i, iCount, iDrawX, iDrawY));
												// Fire object number iCount flies to the chosen
												// cell; the cell is packed as row * 100 + column,
												// e.g. row 5, column 3 gives 503.
												StartCoroutine(BM_CoStartFlyObjectEf(m_lVolcaChocoInfo [i].agoVolcaChocoFireObj [iCount], 5, iMvIdx2 * 100 + iMvIdx1, 2, iMvIdx1 * 74f, -iMvIdx2 * 74f, 3, 1.0f, 0f));
							
												iCount++;
											}

											if (iCount >= iRnd)
												break;
										}
									}
								}
							}
							else if (iShowtimeCnt > 40)
							{
								m_iVolcanoChocoCheckShowTime = 0;
								BM_SetShowtime(0, false);
							}
						}
						break;
					case 21:
						{
							// The spreading event groups connected SPAWNRATIO_W tiles on frame 1,
							// grows each group by one cell, and ends after 20 frames.
							iShowtimeCnt++;

							if (iShowtimeCnt == 1)
							{
								int iCount = 0;
								int iIdx1 = 0;
								int iIdx2 = 0;

								_sVolcaChocoCheck sVolcaCheck;

								// Every SPAWNRATIO_W tile in the window is listed with group 0,
								// meaning not yet grouped.
								m_lVolcaChocoCheck.Clear();

								for (int y = m_iStartTile2; y < m_iStartTile2 + 9; y++)
								{
									for (int x = m_iStartTile1; x < m_iStartTile1 + 9; x++)
									{
										if (m_asTile [y, x].i4B_123 == SPAWNRATIO_W)
										{
											sVolcaCheck.ix = x;
											sVolcaCheck.iy = y;
											sVolcaCheck.iVolcaChocoGroupN = 0;
											if (!m_lVolcaChocoCheck.Contains(sVolcaCheck))
											{
												m_lVolcaChocoCheck.Add(sVolcaCheck);
											}
										}
									}
								}

								if (m_lVolcaChocoCheck.Count > 0)
								{
									// Group numbers start at 1; after grouping, iCount is one past
									// the last group, e.g. cells (2,2), (2,3) and (5,5) become
									// groups 1, 1 and 2 and iCount ends at 3.
									iCount = 1;
									for (int i = 0; i < m_lVolcaChocoCheck.Count; i++)
									{
										if (m_lVolcaChocoCheck [i].iVolcaChocoGroupN == 0)
										{
											sVolcaCheck = m_lVolcaChocoCheck [i];
											sVolcaCheck.iVolcaChocoGroupN = iCount;
											iCount++;
											m_lVolcaChocoCheck [i] = sVolcaCheck;
											m_iRunCnt = 0;
											m_bRunCntCheck = true;

											// Flood fill: each sweep gives an ungrouped cell the
											// group of any grouped cell beside it in the four
											// directions, and sweeps repeat until one changes
											// nothing or BM_CheckWhileCnt stops the loop.
											while (true)
											{
												bool bFlag = true;
												for (int k = 0; k < m_lVolcaChocoCheck.Count; k++)
												{
													if (m_lVolcaChocoCheck [k].iVolcaChocoGroupN > 0)
													{
														for (int j = 0; j < m_lVolcaChocoCheck.Count; j++)
														{
															if (j == k)
																continue;

															if (m_lVolcaChocoCheck [j].iVolcaChocoGroupN == 0)
															{
																for (int dir = 1; dir <= 4; dir++)
																{
																	switch (dir)
																	{
																	case 1:
																		iIdx1 = m_lVolcaChocoCheck [k].ix;
																		iIdx2 = m_lVolcaChocoCheck [k].iy + 1;
																		break;
																	case 2:
																		iIdx1 = m_lVolcaChocoCheck [k].ix;
																		iIdx2 = m_lVolcaChocoCheck [k].iy - 1;
																		break;
																	case 3:
																		iIdx1 = m_lVolcaChocoCheck [k].ix - 1;
																		iIdx2 = m_lVolcaChocoCheck [k].iy;
																		break;
																	case 4:
																		iIdx1 = m_lVolcaChocoCheck [k].ix + 1;
																		iIdx2 = m_lVolcaChocoCheck [k].iy;
																		break;
																	}

																	if (iIdx1 == m_lVolcaChocoCheck [j].ix &&
																		iIdx2 == m_lVolcaChocoCheck [j].iy)
																	{
																		sVolcaCheck = m_lVolcaChocoCheck [j];
																		sVolcaCheck.iVolcaChocoGroupN = m_lVolcaChocoCheck [k].iVolcaChocoGroupN;
																		m_lVolcaChocoCheck [j] = sVolcaCheck;
																		bFlag = false;
																	}
																}
															}
														}
													}
												}

												if (bFlag)
													break;
												
												if (BM_CheckWhileCnt())
													break;
											}
										}
									}

									// Each group spreads into exactly one new cell, chosen by
									// trying random members and random directions (Range(1, 5)
									// gives 1 to 4, same mapping as above).
									for (int k = 1; k < iCount; k++)
									{
										m_lVolcaChocoRemove.Clear();

										for (int j = 0; j < m_lVolcaChocoCheck.Count; j++)
										{
											if (m_lVolcaChocoCheck [j].iVolcaChocoGroupN == k)
											{
												_sPos sCheckValue = new _sPos();
												sCheckValue.iPosx = m_lVolcaChocoCheck [j].ix;
												sCheckValue.iPosy = m_lVolcaChocoCheck [j].iy;
												m_lVolcaChocoRemove.Add(sCheckValue);
											}
										}

										if (m_lVolcaChocoRemove.Count > 0)
										{
											m_iRunCnt = 0;
											m_bRunCntCheck = true;

											while (true)
											{
												int iCheckCnt = UnityEngine.Random.Range(0, m_lVolcaChocoRemove.Count);
												int iCheckDir = UnityEngine.Random.Range(1, 5);

												switch (iCheckDir)
												{
												case 1:
													iMvIdx1 = m_lVolcaChocoRemove [iCheckCnt].iPosx;
													iMvIdx2 = m_lVolcaChocoRemove [iCheckCnt].iPosy + 1;
													break;
												case 2:
													iMvIdx1 = m_lVolcaChocoRemove [iCheckCnt].iPosx;
													iMvIdx2 = m_lVolcaChocoRemove [iCheckCnt].iPosy - 1;
													break;
												case 3:
													iMvIdx1 = m_lVolcaChocoRemove [iCheckCnt].iPosx - 1;
													iMvIdx2 = m_lVolcaChocoRemove [iCheckCnt].iPosy;
													break;
												case 4:
													iMvIdx1 = m_lVolcaChocoRemove [iCheckCnt].iPosx + 1;
													iMvIdx2 = m_lVolcaChocoRemove [iCheckCnt].iPosy;
													break;
												}

												// Bounds here are the full tile array rather than
												// the 9x9 window, so a group at the window edge can
												// spread just outside it.
												if (iMvIdx2 >= 0 && iMvIdx2 < m_asTile.GetLength(0) && iMvIdx1 >= 0 && iMvIdx1 < m_asTile.GetLength(1) &&
													m_asTile [iMvIdx2, iMvIdx1].iD0_1 == 0 && m_asTile [iMvIdx2, iMvIdx1].iD0_2 == 0 &&
													!BM_IsBlockTile(iMvIdx2, iMvIdx1) && BM_IsCookieTile(iMvIdx2, iMvIdx1))
												{
													// Besides moving-cookie cells, a cell whose tile
													// value is 25 also accepts the spread; after one
													// success the loop stops for this group.
													if (BM_IsMovingCookieTile(iMvIdx2, iMvIdx1) || m_asTile [iMvIdx2, iMvIdx1].i4B_123 == 25)
													{
														BM_CreateTileBlock(7, iMvIdx2, iMvIdx1, SPAWNRATIO_W);
														BM_CheckVolcanoChocoAshActive(iMvIdx2, iMvIdx1, 1);
														break;
													}
												}
												
												if (BM_CheckWhileCnt())
													break;
											}
										}
									}
								}
							}
							else if (iShowtimeCnt > 20)
							{
								// Clearing the state lets the second volcano check be armed again.
								m_iVolcanoChocoCheckShowTime2 = 0;
								BM_SetShowtime(0, false);
							}
						}
						break;
					case 22:
						{
							iShowtimeCnt++;

							if (iShowtimeCnt == 1)
							{
								// 체크플래그 초기화
								for (int y = 0; y < 9; y++)
								{
									for (int x = 0; x < 9; x++)
									{
										m_bCheckFlag [y, x] = false;
									}
								}

								for (int i = 1; i <= m_iSlotMachineMaxIdxCnt; i++)
								{
									// Same matching test as the trigger, additionally recording in
									// iSlotMachineCount the list position of the first member of a
									// matching set.
									int iOffset = -1;
									int iSlotMachineCount = -1;

									for (int k = 0; k < m_lSlotMachineInfo.Count; k++)
									{
										if (m_lSlotMachineInfo [k].iSlotMachineIndex == i)
										{
											if (m_lSlotMachineInfo [k].bComplete ||
												m_lSlotMachineInfo [k].bMakeCookie ||
												m_lSlotMachineInfo [k].iSlotMachineAniCnt > -1)
											{
												iOffset = -1;
												break;
											}

											int iIdxX = m_lSlotMachineInfo [k].ix;
											int iIdxY = m_lSlotMachineInfo [k].iy;

											if (iIdxX < m_iStartTile1 || iIdxX >= m_iStartTile1 + 9)
											{
												iOffset = -1;
												break;
											}

											if (iIdxY < m_iStartTile2 || iIdxY >= m_iStartTile2 + 9)
											{
												iOffset = -1;
												break;
											}

											if (iOffset == -1)
											{
												iOffset = m_lSlotMachineInfo [k].iSlotMachineCurImgNum;
												iSlotMachineCount = k;
											}
											else
											{
												if (iOffset != m_lSlotMachineInfo [k].iSlotMachineCurImgNum)
												{
													iOffset = -1;
													break;
												}
											}
										}
									}

									// Only the first member of each matching set is marked as
									// making a cookie, which is enough to disqualify the whole set
									// in later checks.
									if (iOffset > -1 && iSlotMachineCount > -1)
									{
										_sSlotMachineInfo sSlotInfo = m_lSlotMachineInfo [iSlotMachineCount];
										sSlotInfo.bMakeCookie = true;
										m_lSlotMachineInfo [iSlotMachineCount] = sSlotInfo;
										StartCoroutine(BM_coSlotMachineReset(m_lSlotMachineInfo [iSlotMachineCount].iSlotMachineIndex));

										int iIndex = 0;

										// The matched image number doubles as the sprite index
										// into m_asprBlocks for the flying object.
										iIndex = m_lSlotMachineInfo [iSlotMachineCount].iSlotMachineCurImgNum;
										GameObject goBird = UnityEngine.Object.Instantiate(m_goBlocks) as GameObject;
										goBird.GetComponent<SpriteRenderer>().sortingOrder = 0;
										goBird.GetComponent<SpriteRenderer>().sprite = m_asprBlocks [iIndex];
										goBird.layer = (int)LAYER.LAYER_TILE_ICEBOX;
										goBird.transform.parent = trEtc;
										// The object is placed on the first member's cell, 37
										// pixels below its top-left corner.
										goBird.transform.localPosition = new Vector3(m_lSlotMachineInfo [iSlotMachineCount].ix * TILE_SIZE, -m_lSlotMachineInfo [iSlotMachineCount].iy * TILE_SIZE - 37, 0);
										goBird.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
										goBird.transform.localScale = new Vector3(1f, 1f, 1f);

										MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.eSOUNDEF_BIRD_0);

										// One target cell is searched for per matching set; it
										// must hold a cookie, be a moving-cookie cell without a
										// block, and be unused in this event.
										m_iRunCnt = 0;
										m_bRunCntCheck = true;

										while (true)
										{
											if (BM_CheckWhileCnt())
												break;

											iMvIdx1 = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
											iMvIdx2 = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);
											if (!BM_IsBlockTile(iMvIdx2, iMvIdx1) && BM_IsMovingCookieTile(iMvIdx2, iMvIdx1) &&
												BM_IsCookieTile(iMvIdx2, iMvIdx1) && m_acCookie[iMvIdx2, iMvIdx1] != null &&
												!m_bCheckFlag [iMvIdx2 - m_iStartTile2, iMvIdx1 - m_iStartTile1])
											{
												m_bCheckFlag [iMvIdx2 - m_iStartTile2, iMvIdx1 - m_iStartTile1] = true;

												// The target is packed with the image as image *
												// 10000 + row * 100 + column, e.g. image 3 at row 5,
												// column 2 gives 30502.
												StartCoroutine(BM_CoStartFlyObjectEf(goBird, 8, iIndex * 10000 + iMvIdx2 * 100 + iMvIdx1, 2, iMvIdx1 * 74f, -iMvIdx2 * 74f, 3, 1.0f, 0f));
												break;
											}
										}
									}
								}
							}
							else if (iShowtimeCnt > 30)
							{
								// After 30 frames the slot machine event ends.
								BM_SetShowtime(0, false);
							}
						}
						break;
					}
				}
			}

			// Yielding null resumes the coroutine on the next frame, so each showtime counter
			// advances one step per frame.
			yield return null;
		}
	}

	#endregion // Mirror

	#endregion // EFFECT
}

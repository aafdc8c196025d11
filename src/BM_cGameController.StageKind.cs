/*
 * Sets up mission state for the current stage map, choosing the normal-stage branch when iCallPos
 * is 0 and the boss branch for any other value, then switching on the mission kind. Most
 * normal-stage kinds decode decimal digits packed into the game manager record (iType1 to iType5
 * and iNum4), one record field per map section. The kinds with tiles then scan the 9x9 tile window
 * around that section's camera position and fill m_asDuckInfo slots, set block images, or adjust
 * slot machine ratios. The boss branch loads and places the boss character, then calls back into
 * the normal branch to recount cheese tiles. The boss branch also sets up milk spreading, whose
 * animated pieces are built by the two helpers from raw pixels of the cookie atlas.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	/// <summary>
	/// Kinds not matched by a case leave all state unchanged. The method re-enters itself with (0,
	/// 4) to recount cheese tiles and with (1, 1) for milk setup.
	/// </summary>
	public void Setting_StageKind(int iCallPos, int iMsKind)
	{
		if(iCallPos == 0)
		{
			// 스테이지별 미션
			switch(iMsKind)
			{
			// 없음
			case 0:
				// The boss scene flag is set only when this stage's saved progress already holds a
				// score or a star above zero.
				m_bBossShowScn = false;
				if( MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[m_iIngameStageNum].iGetScore > 0 
					|| MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[m_iIngameStageNum].iGetStar > 0 )
				{
					m_bBossShowScn = true;
				}
				break;
			// 오리 무덤 구현
			case 2:
				{
					// Each entry holds {z, h}, so index 0 is the inner window loop value and index
					// 1 is the outer one, and the duck fields are filled in that order.
					List<int[]>	aiSelectTile = new List<int[] >();	// 선택된 타일 X, Y

					int iRand;
					int iSizeKind = 1;
					int iSizeFourth;
					int iManagerNum = 0;
					int _i;
					_sTileInfo tileInfo;

					_sGameManager gmInfo = m_sGameManager;

					// The total is rebuilt from zero by adding each processed section's count.
					m_iMaxMissionCnt = 0;
					// The loop handles at most five sections and stops at the first section whose
					// camera position is negative, so later sections are not processed.
					for(int p=0;p<5;p++)	// 맵 갯수
					{
						m_aiCurMissionCnt[p] = 0;
						switch(p)
						{
						case 0:
							// iNum4 holds one decimal digit per section, lowest digit first. For
							// example, iNum4 = 32 gives 2 for section 0, 3 for section 1 and 0 for
							// sections 2 to 4.
							iManagerNum = gmInfo.iNum4 % 10;
							break;
						case 1:
							iManagerNum = gmInfo.iNum4 / 10 % 10;
							break;
						case 2:
							iManagerNum = gmInfo.iNum4 / 100 % 10;
							break;
						case 3:
							iManagerNum = gmInfo.iNum4 / 1000 % 10;
							break;
						case 4:
							iManagerNum = gmInfo.iNum4 / 10000 % 10;
							break;
						}

						if(iManagerNum == -1)
						{
							iManagerNum = 1;
						}

						// This is a break, not a continue, so the save call and the total update
						// are skipped for this section and every later one.
						if(gmInfo.aiCamPos[p,0] < 0 || gmInfo.aiCamPos[p,1] < 0)
						{
							break;
						}

						int iStratMapY;
						int iStratMapX;

						// The count for each size q is cut from the section's iType value. Sizes 1
						// and 2 take two digits each and sizes 3 to 5 take one digit each. For
						// example, iType1 = 1020305 gives 5, 3, 2, 0 and 1 for q = 1 to 5 (1020305
						// % 100, 10203 % 100, 102 % 10, 10 % 10, 1 % 10).
						for(int q=1;q<6;q++)	// #1, #2, #3, #4, #5
						{
							_i = -1;
							iSizeFourth = 1;

							for(int j=1;j<q;j++)
							{
								if(j<=2)
								{
									iSizeFourth *= 100;
								}
								else
								{
									iSizeFourth *= 10;
								}
							}

							if(q < 3)
							{
								iSizeKind = 100;
							}
							else
							{
								iSizeKind = 10;
							}

							switch(p)
							{
							case 0:
								_i = gmInfo.iType1 / iSizeFourth % iSizeKind;
								break;
							case 1:
								_i = gmInfo.iType2 / iSizeFourth % iSizeKind;
								break;
							case 2:
								_i = gmInfo.iType3 / iSizeFourth % iSizeKind;
								break;
							case 3:
								_i = gmInfo.iType4 / iSizeFourth % iSizeKind;
								break;
							case 4:
								_i = gmInfo.iType5 / iSizeFourth % iSizeKind;
								break;
							}

							// A zero count, or the default -1, skips this size.
							if(_i <= 0)
							{
								continue;
							}

							// The requested count is added before placement, so it is counted even
							// if fewer ducks end up stored.
							m_aiCurMissionCnt[p] += _i;

							aiSelectTile.Clear();

							// 각 스테이지 시작점 찾기..
							iStratMapY = gmInfo.aiCamPos[p,1] - 4 ;
							// The window runs from the camera position minus 4 to plus 4 on both
							// axes, which gives 9 cells each way.
							iStratMapX = gmInfo.aiCamPos[p,0] - 4;

							// 사이즈에 맞는 타일 모두 가져오기
							// m_iMapSizeW, m_iMapSizeH 사용 시 에러발생함요
							for(int h=iStratMapX;h<iStratMapX + 9;h++)
							{
								for(int z=iStratMapY;z<iStratMapY + 9;z++)
								{
									// Only tiles whose i2M_123 value equals the current size q
									// become candidates.
									tileInfo = m_asTile[h,z];
									if(tileInfo.i2M_123 == q)
									{
										aiSelectTile.Add(new int[2] {z, h});
									}
								}
							}

							if(aiSelectTile.Count == 0)
							{
								continue;
							}

							// Having fewer candidates than required ends the size loop, so larger
							// sizes in this section are skipped. The counts already added stay in
							// the total.
							if(aiSelectTile.Count < _i)
							{
								break;
							}

							// Placement starts at a random candidate and then walks forward
							// through the list, wrapping to the start.
							iRand = UnityEngine.Random.Range(0, aiSelectTile.Count);

							// The counter and flag are reset before the loop, and BM_CheckWhileCnt
							// is checked on every pass as the loop's exit guard.
							m_iRunCnt = 0;
							m_bRunCntCheck = true;
							bool bDuckAreaCheck;
							while (!BM_CheckWhileCnt())
							{
								// Each stored duck of size s covers s x s cells from its tile
								// origin, and the candidate covers q x q cells. Any shared cell
								// rejects the candidate. For example, a size-2 duck at (3,3) and a
								// size-2 candidate at (4,2) share cell (4,3).
								bDuckAreaCheck = false;

								// All 100 slots are scanned. Slots with size 0 are empty and
								// cannot overlap.
								for (int j = 0; j < 100; ++j)
								{
									if (m_asDuckInfo[j].iDuckSize > 0)
									{
										for (int i = 0; i < m_asDuckInfo[j].iDuckSize; ++i)
										{
											for (int k = 0; k < m_asDuckInfo[j].iDuckSize; ++k)
											{
												for (int l = 0; l < q; ++l)
												{
													for (int m = 0; m < q; ++m)
													{
														if (m_asDuckInfo[j].iDuckTileX + i == aiSelectTile[iRand][0] + l &&
															m_asDuckInfo[j].iDuckTileY + k == aiSelectTile[iRand][1] + m)
														{
															bDuckAreaCheck = true;
															break;
														}
													}

													if (bDuckAreaCheck)
													{
														break;
													}
												}

												if (bDuckAreaCheck)
												{
													break;
												}
											}

											if (bDuckAreaCheck)
											{
												break;
											}
										}
									}

									if (bDuckAreaCheck)
									{
										break;
									}
								}

								if (!bDuckAreaCheck)
								{
									// The first empty slot takes the new duck. If all 100 slots
									// are full, nothing is stored and _i stays the same, so the
									// loop runs until its guard stops it.
									for (int j = 0; j < 100; ++j)
									{
										if (m_asDuckInfo[j].iDuckSize == 0)
										{
											m_asDuckInfo[j].iDuckSize = q;
											m_asDuckInfo[j].iDuckImgN = iManagerNum;
											m_asDuckInfo[j].iDuckTileX = aiSelectTile[iRand][0];
											m_asDuckInfo[j].iDuckTileY = aiSelectTile[iRand][1];
											m_asDuckInfo[j].bSave = false;
											m_asDuckInfo[j].bSetting = false;
											--_i;
											break;
										}
									}
								}

								// The loop ends once every requested duck of this size is placed.
								if (_i <= 0)
								{
									break;
								}

								// Rejected candidates are passed over. After wrapping, a candidate
								// already used overlaps its own stored duck and is rejected.
								++iRand;
								if (iRand >= aiSelectTile.Count)
								{
									iRand = 0;
								}
							}
						}

						m_iMaxMissionCnt += m_aiCurMissionCnt[p];

						// Save
						Setting_SaveDuck();
					}
					break;
				}
			// 화분
			case 3:
				{
					// Works like the duck case but for tile values 4 to 6 in i4B_123, which are
					// stored as sizes 1 to 3. This case has no overlap test.
					List<int[]> aiSelectTile = new List<int[]>();	// 선택된 타일 X, Y

					int iRand;
					int iSizeKind = 1;
					int iSizeFourth;
					int iManagerNum = 0;
					int _i;
					_sTileInfo tileInfo;

					_sGameManager gmInfo = m_sGameManager;

					m_iMaxMissionCnt = 0;
					for (int p = 0; p < 5; p++)	// 맵 갯수
					{
						m_aiCurMissionCnt[p] = 0;
						switch (p)
						{
							case 0:
								iManagerNum = gmInfo.iNum4 % 10;
								break;
							case 1:
								iManagerNum = gmInfo.iNum4 / 10 % 10;
								break;
							case 2:
								iManagerNum = gmInfo.iNum4 / 100 % 10;
								break;
							case 3:
								iManagerNum = gmInfo.iNum4 / 1000 % 10;
								break;
							case 4:
								iManagerNum = gmInfo.iNum4 / 10000 % 10;
								break;
						}

						if (iManagerNum == -1)
						{
							iManagerNum = 1;
						}

						if (gmInfo.aiCamPos[p, 0] < 0 || gmInfo.aiCamPos[p, 1] < 0)
						{
							break;
						}

						int iStratMapY;
						int iStratMapX;

						// Digits are cut as in the duck case, shifted to start at q = 4. For
						// example, iType1 = 20304 gives 4 for q = 4, 3 for q = 5 (203 % 100) and 2
						// for q = 6 (2 % 10).
						for (int q = 4; q < 7; q++)	// #4, #5, #6
						{
							_i = -1;
							iSizeFourth = 1;

							for (int j = 1; j < q - 3; j++)
							{
								if (j <= 2)
								{
									iSizeFourth *= 100;
								}
								else
								{
									iSizeFourth *= 10;
								}
							}

							if (q - 4 < 2)
							{
								iSizeKind = 100;
							}
							else
							{
								iSizeKind = 10;
							}

							switch (p)
							{
								case 0:
									_i = gmInfo.iType1 / iSizeFourth % iSizeKind;
									break;
								case 1:
									_i = gmInfo.iType2 / iSizeFourth % iSizeKind;
									break;
								case 2:
									_i = gmInfo.iType3 / iSizeFourth % iSizeKind;
									break;
								case 3:
									_i = gmInfo.iType4 / iSizeFourth % iSizeKind;
									break;
								case 4:
									_i = gmInfo.iType5 / iSizeFourth % iSizeKind;
									break;
							}

							if (_i <= 0)
							{
								continue;
							}

							m_aiCurMissionCnt[p] += _i;

							aiSelectTile.Clear();

							// 각 스테이지 시작점 찾기..
							iStratMapY = gmInfo.aiCamPos[p, 1] - 4;
							iStratMapX = gmInfo.aiCamPos[p, 0] - 4;

							// 사이즈에 맞는 타일 모두 가져오기
							// m_iMapSizeW, m_iMapSizeH 사용 시 에러발생함요
							for (int h = iStratMapX; h < iStratMapX + 9; h++)
							{
								for (int z = iStratMapY; z < iStratMapY + 9; z++)
								{
									tileInfo = m_asTile[h, z];
									// A matching tile is dropped when any duck slot's iDuckTileY
									// equals h and its iDuckTileX equals z.
									if (tileInfo.i4B_123 == q)
									{
										bool bExistDuck = false;

										for (int i = 0; i < 100; i++)
										{
											if (m_asDuckInfo[i].iDuckTileY == h && m_asDuckInfo[i].iDuckTileX == z)
											{
												bExistDuck = true;
												break;
											}
										}

										if (!bExistDuck)
										{
											aiSelectTile.Add(new int[2] { z, h });
										}
									}
								}
							}

							if (aiSelectTile.Count == 0)
							{
								continue;
							}

							if (aiSelectTile.Count < _i)
							{
								break;
							}

							iRand = UnityEngine.Random.Range(0, aiSelectTile.Count);

							m_iRunCnt = 0;
							m_bRunCntCheck = true;
							// Because the candidate count is at least _i at this point, each pass
							// takes the next distinct candidate, unless all 100 slots are full.
							while (!BM_CheckWhileCnt())
							{
								for (int j = 0; j < 100; ++j)
								{
									if (m_asDuckInfo[j].iDuckSize == 0)
									{
										// Tile values 4, 5 and 6 become sizes 1, 2 and 3.
										m_asDuckInfo[j].iDuckSize = q - 3;
										m_asDuckInfo[j].iDuckImgN = iManagerNum;
										m_asDuckInfo[j].iDuckTileX = aiSelectTile[iRand][0];
										m_asDuckInfo[j].iDuckTileY = aiSelectTile[iRand][1];
										m_asDuckInfo[j].bSave = false;
										--_i;
										break;
									}
								}

								if (_i <= 0)
								{
									break;
								}

								++iRand;
								if (iRand >= aiSelectTile.Count)
								{
									iRand = 0;
								}
							}
						}

						m_iMaxMissionCnt += m_aiCurMissionCnt[p];

						// Save
						Setting_MixDuck();
					}
					break;
				}
			// 옥수수
			case 4:
				{
					// Counts every tile on the whole map whose i4B_123 value is 7, with the first
					// index running over the map height.
					m_iMaxCheeseCnt = 0;
					_sTileInfo tileInfo;
					for (int i = 0; i < m_iMapSizeH; ++i)
					{
						for (int j = 0; j < m_iMapSizeW; ++j)
						{
							tileInfo = m_asTile[i, j];
							if(tileInfo.i4B_123 == 7)
							{
								m_iMaxCheeseCnt++;
							}
						}
					}
					m_iCheckCheeseCnt = 0;

					// The flag is only ever set to true here. With no cheese tiles it keeps
					// whatever value it had before.
					if(m_iMaxCheeseCnt > 0)
					{
						m_bUsingCheese = true;
					}
					break;
				}
			//  쿠키 모으기
			case 5:
				{
					_sGameManager gmInfo = m_sGameManager;
					// The whole iNum4 value is stored as the stage type, not split into digits.
					m_iCollectCookieStageType = gmInfo.iNum4;

					int iSizeFourth = 100;
					int iSizeKind = 100;
					int _i = 0;

					// Digits 2 and 3 of each iType give a cookie kind. For example, iType1 = 1207
					// gives kind 12 and count 7. When p is 5 or more, no case matches and _i keeps
					// the previous pass's value.
					for(int p=0;p<m_iCookieColorCnt;p++)	// 맵 갯수
					{						
						switch(p)
						{
						case 0:
							_i = gmInfo.iType1 / iSizeFourth % iSizeKind;
							break;
						case 1:
							_i = gmInfo.iType2 / iSizeFourth % iSizeKind;
							break;
						case 2:
							_i = gmInfo.iType3 / iSizeFourth % iSizeKind;
							break;
						case 3:
							_i = gmInfo.iType4 / iSizeFourth % iSizeKind;
							break;
						case 4:
							_i = gmInfo.iType5 / iSizeFourth % iSizeKind;
							break;
						}

						if(_i <= 0)
						{
							continue;
						}
						// Zero values leave the existing entry untouched.
						m_aiCollectCookieKind[p] = _i;
					}

					iSizeFourth = 1;
					iSizeKind = 100;

					// Digits 0 and 1 become the section's mission count. Zero entries are not
					// reset, and the total adds onto whatever value m_iMaxMissionCnt already
					// holds.
					for(int p=0;p<5;p++)	// 맵 갯수
					{						
						switch(p)
						{
						case 0:
							_i = gmInfo.iType1 / iSizeFourth % iSizeKind;
							break;
						case 1:
							_i = gmInfo.iType2 / iSizeFourth % iSizeKind;
							break;
						case 2:
							_i = gmInfo.iType3 / iSizeFourth % iSizeKind;
							break;
						case 3:
							_i = gmInfo.iType4 / iSizeFourth % iSizeKind;
							break;
						case 4:
							_i = gmInfo.iType5 / iSizeFourth % iSizeKind;
							break;
						}

						if(_i <= 0)
						{
							continue;
						}
						m_aiCurMissionCnt[p] = _i;
						m_iMaxMissionCnt += m_aiCurMissionCnt[p];
					}
					break;
				}
			//  철창친구들 구하기
			case 6:
				{
					_sGameManager gmInfo = m_sGameManager;
					m_iCollectCookieStageType = gmInfo.iNum4;

					int iSizeFourth = 100;
					int iSizeKind = 100;
					int _i = 0;

					for(int p=0;p<m_iCookieColorCnt;p++)	// 맵 갯수
					{						
						switch(p)
						{
						case 0:
							_i = gmInfo.iType1 / iSizeFourth % iSizeKind;
							break;
						case 1:
							_i = gmInfo.iType2 / iSizeFourth % iSizeKind;
							break;
						case 2:
							_i = gmInfo.iType3 / iSizeFourth % iSizeKind;
							break;
						case 3:
							_i = gmInfo.iType4 / iSizeFourth % iSizeKind;
							break;
						case 4:
							_i = gmInfo.iType5 / iSizeFourth % iSizeKind;
							break;
						}

						if(_i <= 0)
						{
							continue;
						}
						m_aiCollectCookieKind[p] = _i;
					}

					iSizeFourth = 1;
					iSizeKind = 100;

					for(int p=0;p<5;p++)	// 맵 갯수
					{	
						// Unlike the cookie case, each section's count is reset to zero before it
						// is decoded.
						m_aiCurMissionCnt[p] = 0;
						iSizeFourth = 1;
						iSizeKind = 100;
						switch(p)
						{
						case 0:
							_i = gmInfo.iType1 / iSizeFourth % iSizeKind;
							break;
						case 1:
							_i = gmInfo.iType2 / iSizeFourth % iSizeKind;
							break;
						case 2:
							_i = gmInfo.iType3 / iSizeFourth % iSizeKind;
							break;
						case 3:
							_i = gmInfo.iType4 / iSizeFourth % iSizeKind;
							break;
						case 4:
							_i = gmInfo.iType5 / iSizeFourth % iSizeKind;
							break;
						}

						if(_i <= 0)
						{
							continue;
						}
						m_aiCurMissionCnt[p] = _i;
						m_iMaxMissionCnt += m_aiCurMissionCnt[p];
					}

					// Block images below are always set on layer 1.
					int iManagerNum = 1;
					
					for(int p=0;p<5;p++)
					{		
						// Sections with no mission are skipped. A negative camera position stops
						// the loop entirely.
						if(m_aiCurMissionCnt[p] <= 0)
						{
							continue;
						}
						// 타일 블록 설정
						if(gmInfo.aiCamPos[p,0] < 0 || gmInfo.aiCamPos[p,1] < 0)
						{
							break;
						}

						int iStratMapY;
						int iStratMapX;

						iStratMapY = gmInfo.aiCamPos[p,1] - 4 ;
						iStratMapX = gmInfo.aiCamPos[p,0] - 4;

						int iIndex;
						for(int h=iStratMapX;h<iStratMapX + 9;h++)
						{
							for(int z=iStratMapY;z<iStratMapY + 9;z++)
							{
								_sTileInfo switchTileInfo = m_asTile[h,z];
								// Tiles whose i2M_123 value is 11 get block sprite 269 on that
								// layer.
								if(switchTileInfo.i2M_123 == 11)
								{
									iIndex = 269;
									BM_SetBlockImg(h, z, iManagerNum, m_asprBlocks[iIndex]);

									// 비율 조절
									m_v3SetValue.Set(1f, 1f, 1f);
									m_asBlockObj[h,z].atrLayer[iManagerNum].localScale = m_v3SetValue;
									// The second index maps to x and the first index to negative
									// y, so rows go down the screen in steps of TILE_SIZE.
									m_v3SetValue.Set(z * TILE_SIZE, (-h) * TILE_SIZE, 0f );
									m_asBlockObj[h,z].atrLayer[iManagerNum].localPosition = m_v3SetValue;
									m_v3SetValue.Set(0f, 0f, 0f );
									m_asBlockObj[h,z].atrLayer[iManagerNum].localRotation = Quaternion.Euler(m_v3SetValue);
								}
							}
						}
					}
					break;
				}
			// 뽑기기계 구현
			case 7 :
				{
					// This case reads each iType value whole rather than by digits.
					_sGameManager gmInfo = m_sGameManager;
					int _i = 0;
					int iManagerNum = 0;

					for(int p=0;p<5;p++)	// 맵 갯수
					{	
						m_aiCurMissionCnt[p] = 0;
						switch(p)
						{
						case 0:
							_i = gmInfo.iType1;
							break;
						case 1:
							_i = gmInfo.iType2;
							break;
						case 2:
							_i = gmInfo.iType3;
							break;
						case 3:
							_i = gmInfo.iType4;
							break;
						case 4:
							_i = gmInfo.iType5;
							break;
						}

						// Any value of 0 or above gives the section a mission count of 1.
						if(_i > -1)
						{
							m_aiCurMissionCnt[p]++;
						}

						switch(p)
						{
						case 0:
							iManagerNum = gmInfo.iNum4 % 10;
							break;
						case 1:
							iManagerNum = gmInfo.iNum4 / 10 % 10;
							break;
						case 2:
							iManagerNum = gmInfo.iNum4 / 100 % 10;
							break;
						case 3:
							iManagerNum = gmInfo.iNum4 / 1000 % 10;
							break;
						case 4:
							iManagerNum = gmInfo.iNum4 / 10000 % 10;
							break;
						}

						if(iManagerNum == -1)
						{
							iManagerNum = 1;
						}

						// 타일 블록 설정
						if(gmInfo.aiCamPos[p,0] < 0 || gmInfo.aiCamPos[p,1] < 0)
						{
							// Unlike the other cases, a negative camera position skips only this
							// section.
							continue;
						}

						int iStratMapY = gmInfo.aiCamPos[p,1] - 4;
						int iStratMapX = gmInfo.aiCamPos[p,0] - 4;

						int mx, my;
						float fTemp;
					
						for(int t=0;t<m_lSlotMachineInfo.Count;t++)
						{
							mx = m_lSlotMachineInfo[t].ix;
							my = m_lSlotMachineInfo[t].iy;

							// The machine's ix is checked against the Y-based window and its iy
							// against the X-based window.
							if(mx < iStratMapY || mx >= iStratMapY + 9)
							{
								continue;
							}

							if(my < iStratMapX || my >= iStratMapX + 9)
							{
								continue;
							}

							// Only type 0 machines are changed. Entry 5 gets the image iManagerNum
							// - 1 and the ratio _i.
							if(m_lSlotMachineInfo[t].iSlotMachineType == 0)
							{
								_sSlotMachineInfo _slotMachineInfo;
								_slotMachineInfo = m_lSlotMachineInfo[t];

								_slotMachineInfo.aiImgNum[5] = iManagerNum -1;
								_slotMachineInfo.afRatio[5] = _i;

								// Entries 0 to 4 share what is left equally. For example, _i = 40
								// gives (100 - 40) / 5 = 12 each, and the six ratios add up to
								// 100.
								fTemp = (100f - _i) / 5f;

								for(int x=0;x<5;x++)
								{
									_slotMachineInfo.afRatio[x] = fTemp;
								}

								// The modified entry is stored back into the list at the same
								// index.
								m_lSlotMachineInfo[t] = _slotMachineInfo;
							}
						}

					}
					break;
				}
			}
		}
		// 보스는 여기다가
		else
		{
			// 스테이지별 미션
			switch (iMsKind)
			{
				case 0:
					// Looks through 50 boss stage entries for the first one whose iStageNum equals
					// m_iIngameStageNum + 1.
					int iBossNum = 0;
					m_iBossStageManagerIdx = 0;
					BM_sBossStage sbossStage;
					for (int i = 0; i < 50; i++)
					{
						sbossStage = MonoSingleton<BM_cAppController>.Instance.sBossStage[i];

						if (sbossStage.iStageNum == m_iIngameStageNum + 1)
						{
							m_iBossStageManagerIdx = i;

							for (int k = 0; k < 5; ++k)
							{
								m_aiSetBossArrIdx[k] = -1;
							}

							// Reads up to iRushNum boss indices. Only j = 0 to 2 have cases, so a
							// larger j reuses the last value read. Negative indices leave the slot
							// at -1.
							for (int j = 0; j < sbossStage.iRushNum; j++)
							{
								switch (j)
								{
									case 0:
										iBossNum = sbossStage.iBossIndex1;
										break;
									case 1:
										iBossNum = sbossStage.iBossIndex2;
										break;
									case 2:
										iBossNum = sbossStage.iBossIndex3;
										break;
								}

								if (iBossNum >= 0)
								{
									m_aiSetBossArrIdx[j] = iBossNum;
								}
							}
							break;
						}
					}

					// The rush slot is chosen as m_iIngameMapNum / 2: maps 0 and 1 use slot 0,
					// maps 2 and 3 use slot 1, and map 4 uses slot 2.
					sIngameBossChar.aiCharDeck = MonoSingleton<BM_cAppController>.Instance.sBossStatus[m_aiSetBossArrIdx[m_iIngameMapNum / 2]].iResIndex;
					sIngameBossChar.sCharStat = MonoSingleton<BM_cAppController>.Instance.sBossStatus[m_aiSetBossArrIdx[m_iIngameMapNum / 2]];

					// iMathem indexes m_asIngameCharPosInfo. It starts as the resource index and
					// is replaced for resource 0 on the listed stages.
					int iMathem = sIngameBossChar.aiCharDeck;
					// 몹인 경우와 아닌 경우
					if(sIngameBossChar.aiCharDeck == 0)
					{
						m_strbIngameString.Remove(0, m_strbIngameString.Length);
						m_strbIngameString.Append("CharAnim/AnimChar/C");
						// The index is padded to three digits, so 7 becomes "C007". For resource
						// 0, stage 89 loads "C000_2" and uses position entry 51.
						m_strbIngameString.Append(sIngameBossChar.aiCharDeck.ToString("D3"));

						switch(m_iIngameStageNum)
						{
						case 4:					
							m_strbIngameString.Append("_1");
							iMathem = 50;
							break;
						case 89:
							m_strbIngameString.Append("_2");
							iMathem = 51;
							break;
						case 169:
							m_strbIngameString.Append("_3");
							iMathem = 52;
							break;
						case 319:
							m_strbIngameString.Append("_2");
							iMathem = 51;
							break;
						default:
							break;
						}
						
						sIngameBossChar.goCharacter = GameObject.Instantiate(Resources.Load<GameObject>(m_strbIngameString.ToString()) as GameObject);
					}
					else
					{
						m_strbIngameString.Remove(0, m_strbIngameString.Length);
						m_strbIngameString.Append("CharAnim/AnimChar/C");
						m_strbIngameString.Append(sIngameBossChar.aiCharDeck.ToString("D3"));
						sIngameBossChar.goCharacter = (GameObject) GameObject.Instantiate(Resources.Load<GameObject>(m_strbIngameString.ToString()) as GameObject);
					}
				
					// The "AnimObject" child carries the animation component, and each setting
					// below is applied to that child.
					sIngameBossChar.goCharacter.transform.FindChild("AnimObject").GetComponent<BM_cAnimCharacter>().iCharIndex = sIngameBossChar.aiCharDeck;
					sIngameBossChar.goCharacter.transform.FindChild("AnimObject").GetComponent<BM_cAnimCharacter>().iIngameCharArrIdx = 0;

					sIngameBossChar.goCharacter.transform.parent = m_cIdlePanel.transform;
					sIngameBossChar.goCharacter.layer			=	eSCOOKIE_CHGC_RAINBOW;
					m_v3SetValue.Set(230, 1000, 0f );
					sIngameBossChar.goCharacter.transform.localPosition	=	m_v3SetValue;
					sIngameBossChar.fCharShadowBaseY			=	POSY_CHAR;
				
					m_v3SetValue.Set(1f, 1f, 1f );
					sIngameBossChar.goCharacter.transform.localScale		=	m_v3SetValue;
					sIngameBossChar.goCharacter.transform.FindChild("AnimObject").GetComponent<BM_cAnimCharacter>().eCharType				=	BM_eCharacterType.eBOSSINGAME;
					sIngameBossChar.goCharacter.transform.FindChild("AnimObject").GetComponent<UITexture>().flip								=	UIBasicSprite.Flip.Horizontally;
					sIngameBossChar.goCharacter.transform.FindChild("AnimObject").GetComponent<BM_cAnimCharacter>().eCharAnimState			=	BM_eCharAnimState.eIDLE;
					// Each anchor point is copied from the position table with its y raised by
					// 128.
					sIngameBossChar.v2CharEye.x = m_asIngameCharPosInfo[iMathem].v2CharPosEye.x;
					sIngameBossChar.v2CharEye.y = m_asIngameCharPosInfo[iMathem].v2CharPosEye.y + 128;
					sIngameBossChar.v2CharCenter.x = m_asIngameCharPosInfo[iMathem].v2CharPosCenter.x;
					sIngameBossChar.v2CharCenter.y = m_asIngameCharPosInfo[iMathem].v2CharPosCenter.y + 128;
					sIngameBossChar.v2CharSkill1.x = m_asIngameCharPosInfo[iMathem].v2CharPosSkill1.x;
					sIngameBossChar.v2CharSkill1.y = m_asIngameCharPosInfo[iMathem].v2CharPosSkill1.y + 128;
					sIngameBossChar.v2CharSkill2.x = m_asIngameCharPosInfo[iMathem].v2CharPosSkill2.x;
					sIngameBossChar.v2CharSkill2.y = m_asIngameCharPosInfo[iMathem].v2CharPosSkill2.y + 128;
					// The boss starts at full gauge from its stat life, in phase 0, with crazy
					// mode and skill flags cleared.
					sIngameBossChar.iBossMaxGage = sIngameBossChar.sCharStat.iLife;
					sIngameBossChar.iBossGage = sIngameBossChar.iBossMaxGage;
					sIngameBossChar.iPhase = 0;
					sIngameBossChar.iCrazyMode = 0;
					sIngameBossChar.bUsingCrazyMode = false;
					sIngameBossChar.bUsingSkill = false;
					sIngameBossChar.bReadySkill = false;
				
					// The flag is cleared first because the cheese-count case can only set it to
					// true, so the result depends only on this map's cheese tiles.
					m_bUsingCheese = false;
					Setting_StageKind(0 , 4);

					if(m_iMaxCheeseCnt > 0)
					{
						m_bUsingCheese = true;
					}

					m_iShowtimeSubIdx = 0;
					BM_SetShowtime(6, true);

					break;
				// 우유 퍼뜨리기
				case 1:
					// In mission kind 1, on maps after the first, the previous success index
					// becomes the current milk index (-1 maps to 6, and 0 leaves it unchanged).
					// The new success index is read from the next map's iType field. Map 0 skips
					// this block.
					if (m_iMissionKind == 1)
					{
						if (m_iIngameMapNum > 0)
						{
							int iMilkIdx = m_iCurSucMilkIndex;
							if (iMilkIdx == -1)
							{
								iMilkIdx = 6;
							}

							if (iMilkIdx > 0)
							{
								m_iCurMilkIndex = iMilkIdx;
							}

							iMilkIdx = 0;
							switch (m_iIngameMapNum)
							{
								case 1:
									iMilkIdx = m_sGameManager.iType2;
									break;
								case 2:
									iMilkIdx = m_sGameManager.iType3;
									break;
								case 3:
									iMilkIdx = m_sGameManager.iType4;
									break;
								case 4:
									iMilkIdx = m_sGameManager.iType5;
									break;
							}

							m_iCurSucMilkIndex = iMilkIdx;
							if (m_iCurSucMilkIndex == -1)
							{
								m_iCurSucMilkIndex = 0;
							}

							BM_CheckDestMilk();
						}
					}
					else
					{
						// Otherwise the current index comes from the last digit of iNum5, so 23
						// gives 3, while -1 maps to 6.
						m_iCurMilkIndex = m_sGameManager.iNum5;
						if (m_iCurMilkIndex == -1)
						{
							m_iCurMilkIndex = 6;
						}
						else
						{
							m_iCurMilkIndex = m_sGameManager.iNum5 % 10;
						}
						m_iCurSucMilkIndex = 0;
					}

					m_bCheckMixMilk = false;
					m_bCheckStartSpreadMilk = false;
					bSpreadMilk = false;

					// Existing spread milk is cleared, except when the mission kind is 0 and the
					// boss has bBossCheckMilk set.
					if (!(m_iMissionKind == 0 && sIngameBossChar.bBossCheckMilk))
					{
						BM_AllClearSpreadMilk(1);
					}

					BM_StartSpreadMilk(m_iCurMilkIndex);
					BM_StartSpreadMilk(m_iCurSucMilkIndex);

					// For PVP stages the cheese flag is preset from the mode, and the recount can
					// then only turn it on.
					if (m_iPVPStage > 0)
					{
						if (m_iPVPMode == 1)
						{
							m_bUsingCheese = true;
						}
						else
						{
							m_bUsingCheese = false;
						}

						Setting_StageKind(0, 4);

						if (m_iMaxCheeseCnt > 0)
						{
							m_bUsingCheese = true;
						}
					}
					break;
				case 2:
					break;
				case 3:
					// Kind 3 reuses the milk setup of kind 1.
					Setting_StageKind(1, 1);
					break;
			}
		}
	}

	/// <summary>
	/// Builds one animated milk piece at tile (iy, ix). Milk indices below 1 create nothing.
	/// </summary>
	private void BM_CreateSpreadMilkObj(int iy, int ix, int iBaseY, int iBaseX, int iTempIdx, int iMilkIdx, int iDir, float fSpeed)
	{
		if(iMilkIdx < 1)
		{	
			return;
		}
		GameObject goTempObj = GameObject.Instantiate(m_goBaseObj);
		goTempObj.transform.parent = trCellRoot;
		m_v3SetValue.Set(1, 1, 1);
		goTempObj.transform.localScale = m_v3SetValue;
		
		m_v3SetValue.Set(ix * TILE_SIZE, (-iy) * TILE_SIZE, 0f );
		goTempObj.transform.localPosition = m_v3SetValue;
		
		// Sorting order rises with iTempIdx, so higher indices draw on top.
		goTempObj.GetComponent<SpriteRenderer>().sortingOrder = MILK_SORTINGORDER_S + iTempIdx;
		// Milk index 1 maps to cookie sprite 64. This sprite is replaced a few lines later by one
		// built from the clipped texture.
		goTempObj.GetComponent<SpriteRenderer>().sprite = m_asprCookies[64+iMilkIdx-1];
		// TexMoveMilk is a field, so each call overwrites the texture kept from the previous call.
		TexMoveMilk = BM_SetSpriteMovingMilk(m_asprCookies[64+iMilkIdx-1]);
		
		goTempObj.GetComponent<Renderer>().material.shader = Shader.Find ("Sprites/CircleClip");
		goTempObj.GetComponent<Renderer>().material.SetTexture("_MainTex", TexMoveMilk);
		// The new sprite covers the whole texture, with a centre pivot and 1 pixel per unit.
		goTempObj.GetComponent<SpriteRenderer>().sprite = Sprite.Create(TexMoveMilk, new Rect(0, 0, TexMoveMilk.width, TexMoveMilk.height), new Vector2(0.5f, 0.5f), 1f);
		
		// BM_CheckBoom runs right away for the tile and does not wait for the coroutine.
		StartCoroutine(  BM_CoSpreadMilk(goTempObj, iy, ix, iBaseY, iBaseX, iDir, iTempIdx, fSpeed) );
		BM_CheckBoom(iy, ix);
	}
	
	/// <summary>
	/// Copies a CLIP_IMG_SIZE square of 4-byte pixels from the cookie atlas byte buffer, read as
	/// 1024 pixels wide, into a new texture with the sprite's format and no mipmaps.
	/// </summary>
	private Texture2D BM_SetSpriteMovingMilk (Sprite sprite)
	{
		int iSrcPos;
		int iDestPos;
		int iPixNum;
		
		Texture2D desttex = new Texture2D(CLIP_IMG_SIZE, CLIP_IMG_SIZE, sprite.texture.format, false);
		iPixNum = CLIP_IMG_SIZE * 4;
		
		int cutX = (int)sprite.rect.min.x;
		int cutY = (int)sprite.rect.min.y;
		
		// m_abyImgBuff is shared scratch space. It is zeroed first and must hold at least
		// CLIP_IMG_SIZE x CLIP_IMG_SIZE x 4 bytes.
		System.Array.Clear(m_abyImgBuff, 0, m_abyImgBuff.Length);

		for (int i = 0; i < CLIP_IMG_SIZE; ++i)
		{
			iDestPos = i * iPixNum;
			// Destination row i comes from atlas row cutY + i. For example, with a rect minimum of
			// (128, 256), row 0 starts at (256 x 1024 + 128) x 4 = 1049088.
			iSrcPos = ((cutY + i) * 1024 * 4) + (cutX * 4);

			for (int x = 0; x < iPixNum; x++)
			{
				m_abyImgBuff[iDestPos + x] = m_abyCookieAtlasImgBuff[iSrcPos + x];
			}
		}

		// The raw bytes are loaded as-is, and Apply uploads them to the texture.
		desttex.LoadRawTextureData(m_abyImgBuff);
		desttex.Apply();

		return desttex;
	}
}

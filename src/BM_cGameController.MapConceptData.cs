/*
 * Rebuilds the runtime data for a map's special tiles from the codes in m_asTile. It first
 * destroys the objects and clears the lists left from the previous map, then rebuilds each feature
 * in turn: puzzle chains, pipes, boom, mugs, mirrors, arrows, stone puzzles, volcano choco and
 * slot machines. Each feature found on the map gets its own list entries and scene objects, and
 * the coroutines for mirrors, arrows, volcano, slot machine and boom start only when that feature
 * is present. The puzzle section also uses random values from m_sGameManager to turn the rotation
 * layers of some puzzle tiles. The volcano and slot machine sections then write codes back into
 * m_asTile and reset layer transforms in m_asBlockObj.
 */
using System;
using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	/// <summary>
	/// Builds everything from the current m_asTile and m_iMapSizeH/m_iMapSizeW, so the tile grid
	/// and the block objects must already be set up for the new map before this runs.
	/// </summary>
	private void BM_SettingMapConceptData()
	{
		_sGameManager sgm = m_sGameManager;
		// 콘셉트 데이터 구성 하는곳. 
		
		// 전체 체크겸 클리어.
		for (int i = 0; i < 50; i++)
		{
			for (int j = 0; j < 16; j++)
			{
				m_alPuzInfo[i, j].Clear();
				
				// Each root GameObject is destroyed before its list is cleared, so no object from
				// the previous map stays in the scene without a list entry.
				for(int k = 0 ; k< m_alPuzzleRoot[i,j].size ; k++)
				{
					if(null != m_alPuzzleRoot[i,j][k].goPuzzleRoot)
					{
						Destroy(m_alPuzzleRoot[i,j][k].goPuzzleRoot);
					}
				}
				
				m_alPuzzleRoot[i, j].Clear();

				// Pass-milk objects are kept per puzzle number, root slot and order, so every
				// order up to MAX_PUZZLE_ORDER is checked.
				for (int k = 0; k < MAX_PUZZLE_ORDER; k++)
				{
					if (null != m_PuzzleRootManager[i].asPuzPassMilk[j, k].goPuzPassMilk)
					{
						Destroy(m_PuzzleRootManager[i].asPuzPassMilk[j, k].goPuzPassMilk);
					}
				}
			}
		}
		
		// Set back to true only when at least one order-1 start tile is found below.
		m_bPuzzleMap = false;
		
		_sPuzzleInfo spuz;
		_sTileInfo s;
		int iDir = 0;
		int iDir2 = 0;
		int iTarX = 0;
		int iTarY = 0;
		// 숫자마다 넣어준다.
		for(int i = 1 ; i <= 50 ; i++) // puzzle 최대 숫자 50개
		{
			bool bStop1 = false, bStop2 = false;
			for(int j = 0 ; j < m_iMapSizeH ; j++)
			{
				for(int k = 0 ; k< m_iMapSizeW ; k++)
				{
					// Start entries always go into root slot 0, and iPuzzleOrder is fixed at 1
					// here because only the first tile of each chain is searched for.
					m_iTempPuzRootIdx = 0;
					int iPuzzleOrder = 1;
					s = m_asTile[j,k];
					// Layer 0 start: the tile's iD4_12 holds the puzzle number and iD4_34 holds
					// the order. Its iD4_56 becomes the image direction that drives the neighbour
					// check below.
					if (s.iD4_12 == i && s.iD4_8 == 0 && s.iD4_34 == iPuzzleOrder) // Distribute4의 d0만 되는지 보고.... *d8즉 복사모드가 아니면
					{
						m_bPuzzleMap = true;
						bStop2 = true;

						spuz = new _sPuzzleInfo();

						spuz.iPuzzleIndex = i;
						spuz.iPuzzleTileX = k;
						spuz.iPuzzleTileY = j;
						spuz.iPuzzleOrder = iPuzzleOrder;
						spuz.iPuzzleLayer = 0;

						iDir = s.iD4_56;
						spuz.iPuzzleImgDir = iDir;

						m_alPuzInfo[i - 1, m_iTempPuzRootIdx].Add(spuz);
					}

					// Layer 1 start uses iD5_12/iD5_34 but also tests iD4_8. If both layers match
					// on one tile, two entries are added, and iD5_56 is left in iDir for the
					// neighbour check.
					if(s.iD5_12 == i && s.iD4_8 == 0 && s.iD5_34 == iPuzzleOrder) // Distribute5에 숫자가 있고, d8만 방향 0인지 보고.....
					{
						m_bPuzzleMap = true;
						bStop2 = true;

						spuz = new _sPuzzleInfo();

						spuz.iPuzzleIndex = i;
						spuz.iPuzzleTileX = k;
						spuz.iPuzzleTileY = j;
						spuz.iPuzzleOrder = iPuzzleOrder;
						spuz.iPuzzleLayer = 1;

						iDir = s.iD5_56;
						spuz.iPuzzleImgDir = iDir;

						m_alPuzInfo[i - 1, m_iTempPuzRootIdx].Add(spuz);
					}

					// 주변 블록 체크하는부분.
					if (bStop2)
					{
						// Side codes for a: 1 is the row below (j+1), 2 the row above, 3 the left
						// column and 4 the right column. For iDir 1 to 10 some sides are skipped,
						// and any other iDir checks all four. For example, iDir 1 checks only
						// below and above, and iDir 7 checks every side except below.
						for (int a = 1; a <= 4; a++)
						{
							if (iDir == 1)
							{
								// 하, 상 내리기에서 체크하지 않을 곳 
								if (a == 3 || a == 4)
									continue;
							}
							else if (iDir == 2)
							{
								if (a == 1 || a == 2)
									continue;
							}
							else if (iDir == 3)
							{
								if (a == 2 || a == 3)
									continue;
							}
							else if (iDir == 4)
							{
								if (a == 2 || a == 4)
									continue;
							}
							else if (iDir == 5)
							{
								if (a == 1 || a == 4)
									continue;
							}
							else if (iDir == 6)
							{
								if (a == 1 || a == 3)
									continue;
							}
							else if (iDir == 7)
							{
								if (a == 1)
									continue;
							}
							else if (iDir == 8)
							{
								if (a == 3)
									continue;
							}
							else if (iDir == 9)
							{
								if (a == 2)
									continue;
							}
							else if (iDir == 10)
							{
								if (a == 4)
									continue;
							}

							switch (a)
							{
							case 1:
								iTarX = k;
								iTarY = j + 1;
								break;
							case 2:
								iTarX = k;
								iTarY = j - 1;
								break;
							case 3:
								iTarX = k - 1;
								iTarY = j;
								break;
							case 4:
								iTarX = k + 1;
								iTarY = j;
								break;
							}

							// *Puzzle이 마지막 위치가 되니까.. 그자리 아니면 방향 잡으려고.
							if (BM_IsPuzzleImgTile(0, iTarY, iTarX) == 0 && BM_IsPuzzleImgTile(1, iTarY, iTarX) == 0)
							{
								if (!BM_IsBlockTile(iTarY, iTarX) || m_asTile[iTarY, iTarX].i1W_5 == 1)
								{
									switch (a)
									{
									case 1:
										iDir2 = 2;
										break;
									case 2:
										iDir2 = 1;
										break;
									case 3:
										iDir2 = 4;
										break;
									case 4:
										iDir2 = 3;
										break;
									}
									break;
								}
							} 
						}

						// iDir2 is not reset between puzzle numbers, so when no neighbour
						// qualifies, the value left from the previous number is passed on.
						bStop1 = true;

						// Continues from this tile with the next order (2), the zero-based puzzle
						// index and root slot 0.
						BM_SettingPuzData(j, k, iPuzzleOrder + 1, i - 1, m_iTempPuzRootIdx, iDir2);
					}

					// Only the first start tile in row-major order is used for each puzzle number,
					// so both loops stop as soon as one is found.
					if (bStop2)
					{
						break;
					}
				}

				if (bStop2)
				{
					break;
				}
			}

			if (!bStop1)
				break;
		}
		
		if (m_bPuzzleMap)
		{
			// Per puzzle number, i1ImgCount holds the eligible tiles in the current camera window
			// and i1GetStar holds how many rotations that number receives.
			int[] i1ImgCount = new int[50];
			int[] i1GetStar = new int[50];
			int i1AllCount = 0, iIdx = 0, i1ImgCountRootIdx = 0, i1AllCheckCount = 0;
			int a2, a3, a4, iIdxX, iIdxY;
			bool bSkip = false;
			// 우선 각 그룹별로 그룹을 몇개 가지고 있는지 알아내고, i1AllCheckCount로 몇개 그룹을 가지고 있는지 알아낸다. 
			// 다음  i1GetStar에서 필요한 별 갯수를 구해주고, 
			// 일단 넘어온 i1AllCount갯수만큼 각 그룹별 스캔하면서 횟수를 모든 그룹에 더해주고, 모든 그룹이 동일하게, 1회씩 넣어준 다음에 부족하면 다시 반복처리를 해준다. 
			for (int i = 0; i < 5; i++)
			{
				for (int a = 0; a < 50; a++)
				{
					i1ImgCount[a] = 0;
				}
				for (int a = 0; a < 50; a++)
				{
					i1GetStar[a] = 0;
				}

				// iDir is reused as that window's budget, taken two decimal digits at a time. For
				// iRand1 = 3070512 the windows get 12, 5, 7 and 3, and the fifth window uses the
				// low two digits of iRand2. A budget of 0 skips the window.
				switch (i)
				{
				case 0:
					iDir = sgm.iRand1 / 1 % 100;
					break;
				case 1:
					iDir = sgm.iRand1 / 100 % 100;
					break;
				case 2:
					iDir = sgm.iRand1 / 10000 % 100;
					break;
				case 3:
					iDir = sgm.iRand1 / 1000000 % 100;
					break;
				case 4:
					iDir = sgm.iRand2 / 1 % 100;
					break;
				}

				if (iDir <= 0)
					continue;
				
				// The window is 9x9 tiles with aiCamPos[i,0] as its centre row and aiCamPos[i,1]
				// as its centre column, so the top-left corner sits 4 tiles up and 4 tiles left of
				// that centre.
				iTarX = sgm.aiCamPos[i, 1] - 4;
				iTarY = sgm.aiCamPos[i, 0] - 4;
				
				i1AllCheckCount = 0;
				for (int a = 0; a < 50; a++)
				{
					for (int j = 0; j < 16; j++)
					{
						if (m_alPuzInfo[a, j].Count > 0)
						{
							// A root slot counts only if every one of its entries lies inside the
							// window. One entry outside clears bSkip, and the whole slot is
							// ignored.
							bSkip = true;
							for (int z = 0; z < m_alPuzInfo[a, j].Count; z++)
							{
								spuz = m_alPuzInfo[a, j][z];
								if (m_alPuzInfo[a, j][z].iPuzzleTileX >= iTarX
								    && m_alPuzInfo[a, j][z].iPuzzleTileX < iTarX + 9
								    && m_alPuzInfo[a, j][z].iPuzzleTileY >= iTarY
						   			&& m_alPuzInfo[a, j][z].iPuzzleTileY < iTarY + 9)
									continue;
								
								bSkip = false;
								break;
							}
							
							if (bSkip)
							{
								for (int z = 0; z < m_alPuzInfo[a, j].Count; z++)
								{
									spuz = m_alPuzInfo[a, j][z];
									// 4, 6는 시간에 관련된 번호이니까.....
									// 그리고 보이는 영역에만 해당되니까.......
									if (m_asTile[spuz.iPuzzleTileY, spuz.iPuzzleTileX].i4B_45 == 1
									    	|| m_asTile[spuz.iPuzzleTileY, spuz.iPuzzleTileX].i6B_45 == 1)
									{
										i1ImgCount[a]++;
										i1AllCheckCount++;
									}
								}
							}
						}
					}
				}

				// No eligible tile in this window; skipping here also keeps the division below
				// from using a zero total.
				if (i1AllCheckCount == 0)
				{
					continue;
				}
				
                for (int a = 0; a < 50; a++)
				{
					// Splits the budget in proportion and truncates. For a budget of 10 and counts
					// 3 and 4 (total 7), the shares are 4 and 5.
					i1GetStar[a] = (int)((float)iDir * (float)i1ImgCount[a]  / i1AllCheckCount);
				}
					
				i1AllCount = 0;
				for (int b = 0; b < 50; b++)
				{
					i1AllCount += i1ImgCount[b];
				}
				if (i1AllCount < i1AllCheckCount)
				{
					for (int b = 0; b < 50; b++)
					{
						i1GetStar[b]++;
						i1AllCount++;
						
						if (i1AllCount == i1AllCheckCount)
							break;
						
						if (b == 49)
						{
							b = -1;
						}
					}
				}

				for (int a = 0; a < 50; a++) // Puzzle 그룹 갯수는 50개가 최대.
				{
					// Puzzle numbers whose share truncated to 0 get no rotation.
					if (i1GetStar[a] <= 0)
						continue;

					// i1AllCheckCount is reused here as the highest root slot that has entries,
					// and Random.Range with int bounds excludes the maximum, which is why 1 is
					// added.
					i1AllCheckCount = 0;
					for (int j = 0; j < 16; j++) // 각그룹된 갯수 중 제일 끝자리 구함.
					{
						if (m_alPuzInfo[a, j].Count > 0)
						{
							i1AllCheckCount = j;
						}
					}

					// The counter fields are reset right before the loop whose exit
					// BM_CheckWhileCnt decides. The loop also ends once this number's share
					// reaches 0.
					m_iRunCnt = 0;
					m_bRunCntCheck = true;
					while (true)
					{
						if (BM_CheckWhileCnt())
                            break;
						
						i1ImgCountRootIdx = UnityEngine.Random.Range(0, i1AllCheckCount + 1);
						iIdx = UnityEngine.Random.Range(0, m_alPuzInfo[a, i1ImgCountRootIdx].Count);
						spuz = m_alPuzInfo[a, i1ImgCountRootIdx][iIdx];
						iIdxX = spuz.iPuzzleTileX;
						iIdxY = spuz.iPuzzleTileY;
						bSkip = false;
						// Only tiles with i4B_45 == 1 can turn here, although the count above also
						// included tiles that have only i6B_45 == 1.
						if (m_asTile[iIdxY, iIdxX].i4B_45 == 1)
						{
							a2 = m_asTile[iIdxY, iIdxX].i4B_123;
							if (a2 < 211)
							{
								// Moves the code one step within its group: 201 and 202 swap, 203
								// goes to 206, then 205, then 204 and back to 203, and 207 goes to
								// 210, then 209, then 208 and back to 207. Codes below 201 match
								// no case, so they stay the same and fail the change test.
								switch (a2)
								{
								case 201: a2 = 202 ; break;
								case 202: a2 = 201 ; break;
								case 203: a2 = 206 ; break;
								case 204: a2 = 203 ; break;
								case 205: a2 = 204 ; break;
								case 206: a2 = 205 ; break;
								case 207: a2 = 210 ; break;
								case 208: a2 = 207 ; break;
								case 209: a2 = 208 ; break;
								case 210: a2 = 209 ; break;
								}
								// The turn is applied only if the code changed and the new code is
								// not the puzzle's own image direction plus 200. For example, with
								// iPuzzleImgDir 3 a tile never turns to 203, and the loop picks
								// again.
								if (a2 != m_asTile[iIdxY, iIdxX].i4B_123 && a2 != spuz.iPuzzleImgDir + 200)
								{
									// Index 2 of atrLayer is the transform shown for the i4B code,
									// and index 3 is the one for the i6B code.
									a4 = 2;
									i1GetStar[a]--;
									bSkip = true;
									m_asTile[iIdxY, iIdxX].i4B_123 = a2;

									// The rotation is zeroed first so that 201, 203 and 207 end at
									// 0 degrees. The other codes turn clockwise: 202, 204 and 208
									// by 90 degrees, 205 and 209 by 180, and 206 and 210 by 270.
									m_v3SetValue.Set(0f, 0f, 0.0f);
									m_asBlockObj[iIdxY, iIdxX].atrLayer[a4].localRotation = Quaternion.Euler(m_v3SetValue);
                                    switch (a2)
									{
									case 201	: break;
									case 202	: m_v3SetValue.Set(0f, 0f, -90f);	m_asBlockObj[iIdxY, iIdxX].atrLayer[a4].localRotation = Quaternion.Euler(m_v3SetValue);	break;
									case 203	: break;
									case 204	: m_v3SetValue.Set(0f, 0f, -90f);	m_asBlockObj[iIdxY, iIdxX].atrLayer[a4].localRotation = Quaternion.Euler(m_v3SetValue);	break;
									case 205	: m_v3SetValue.Set(0f, 0f, -180f);	m_asBlockObj[iIdxY, iIdxX].atrLayer[a4].localRotation = Quaternion.Euler(m_v3SetValue);	break;
									case 206	: m_v3SetValue.Set(0f, 0f, -270f);	m_asBlockObj[iIdxY, iIdxX].atrLayer[a4].localRotation = Quaternion.Euler(m_v3SetValue);	break;
									case 207	: break;
									case 208	: m_v3SetValue.Set(0f, 0f, -90f);	m_asBlockObj[iIdxY, iIdxX].atrLayer[a4].localRotation = Quaternion.Euler(m_v3SetValue);	break;
									case 209	: m_v3SetValue.Set(0f, 0f, -180f);	m_asBlockObj[iIdxY, iIdxX].atrLayer[a4].localRotation = Quaternion.Euler(m_v3SetValue);	break;
									case 210	: m_v3SetValue.Set(0f, 0f, -270f);	m_asBlockObj[iIdxY, iIdxX].atrLayer[a4].localRotation = Quaternion.Euler(m_v3SetValue);	break;
									}

									// The i6B layer of the same tile turns with the same step
									// table, but only after its i4B layer has turned.
									a3 = m_asTile[iIdxY, iIdxX].i6B_123;
									if (a3 < 211)
									{
										switch (a3)
										{
										case 201: a3 = 202 ; break;
										case 202: a3 = 201 ; break;
										case 203: a3 = 206 ; break;
										case 204: a3 = 203 ; break;
										case 205: a3 = 204 ; break;
										case 206: a3 = 205 ; break;
										case 207: a3 = 210 ; break;
										case 208: a3 = 207 ; break;
										case 209: a3 = 208 ; break;
										case 210: a3 = 209 ; break;
										}
										if (a3 != m_asTile[iIdxY, iIdxX].i6B_123)
										{
											// bSkip is already set by the i4B turn, so the share
											// drops by one per tile even when both layers turn.
											if (!bSkip)
			                                    i1GetStar[a]--;
											a4 = 3;
											m_asTile[iIdxY, iIdxX].i6B_123 = a3;
											
											m_v3SetValue.Set(0f, 0f, 0.0f);
											m_asBlockObj[iIdxY, iIdxX].atrLayer[a4].localRotation = Quaternion.Euler(m_v3SetValue);
											switch (a3)
											{
											case 201	: break;
											case 202	: m_v3SetValue.Set(0f, 0f, -90f);	m_asBlockObj[iIdxY, iIdxX].atrLayer[a4].localRotation = Quaternion.Euler(m_v3SetValue);	break;
											case 203	: break;
											case 204	: m_v3SetValue.Set(0f, 0f, -90f);	m_asBlockObj[iIdxY, iIdxX].atrLayer[a4].localRotation = Quaternion.Euler(m_v3SetValue);	break;
											case 205	: m_v3SetValue.Set(0f, 0f, -180f);	m_asBlockObj[iIdxY, iIdxX].atrLayer[a4].localRotation = Quaternion.Euler(m_v3SetValue);	break;
											case 206	: m_v3SetValue.Set(0f, 0f, -270f);	m_asBlockObj[iIdxY, iIdxX].atrLayer[a4].localRotation = Quaternion.Euler(m_v3SetValue);	break;
											case 207	: break;
											case 208	: m_v3SetValue.Set(0f, 0f, -90f);	m_asBlockObj[iIdxY, iIdxX].atrLayer[a4].localRotation = Quaternion.Euler(m_v3SetValue);	break;
											case 209	: m_v3SetValue.Set(0f, 0f, -180f);	m_asBlockObj[iIdxY, iIdxX].atrLayer[a4].localRotation = Quaternion.Euler(m_v3SetValue);	break;
											case 210	: m_v3SetValue.Set(0f, 0f, -270f);	m_asBlockObj[iIdxY, iIdxX].atrLayer[a4].localRotation = Quaternion.Euler(m_v3SetValue);	break;
											}
										}
									}
								}
							}
						}

						if (i1GetStar[a] <= 0)
						{
							break;
						}
					}
				}
			}
		}

        // Puzzle을 사용할수도 있으니까.
        if (m_bPuzzleMap && m_asprPuzzleMilkAni == null)
        {
            // Built once and kept across maps because of the null test. It copies
            // eSCOOKIE_CHGC_3X3 sprites starting at m_asprBlocks[257].
            m_asprPuzzleMilkAni = new Sprite[eSCOOKIE_CHGC_3X3];
            for (int i = 0; i < eSCOOKIE_CHGC_3X3; i++)
            {
                m_asprPuzzleMilkAni[i] = m_asprBlocks[257+i];
            }
        }

		// ***** Pipe확인부 ******
		// 파이프 인 아웃 인덱스 확인
		for (int i = 0; i < m_iMapSizeH; i++)
		{
			for (int j = 0; j < m_iMapSizeW; j++)
			{
				s = m_asTile[i, j];
				if (s.iD1_34 > 0)
				{
					m_asPipeInfo[s.iD1_34].iPipeIndex = s.iD1_34;
					if (s.iD1_1 > 0)
					{
						m_asPipeInfo[s.iD1_34].iPipeInTileX = j;
						m_asPipeInfo[s.iD1_34].iPipeInTileY = i;
						m_asPipeInfo[s.iD1_34].iPipeInDir = s.iD1_1;
					}
				}

				if (s.iD1_56 > 0)
				{
					m_asPipeInfo[s.iD1_56].iPipeIndex = s.iD1_56;
					if (s.iD1_2 > 0)
					{
						m_asPipeInfo[s.iD1_56].iPipeOutTileX = j;
						m_asPipeInfo[s.iD1_56].iPipeOutTileY = i;
						m_asPipeInfo[s.iD1_56].iPipeOutDir = s.iD1_2;
					}
				}
			}
		}

		// ******* Boom 확인부 *********
		if (!m_bBoom)
		{
			m_bBoom = false;
			for (int i = 0; i < m_iMapSizeH; i++)
			{
				for (int j = 0; j < m_iMapSizeW; j++)
				{
					s = m_asTile[i, j];
					if (s.i4B_123 == 10)
					{
						m_bBoom = true;
						break;
					}
				}

				if (m_bBoom)
				{
					break;
				}
			}

			if (m_bBoom)
			{
				StartCoroutine(BM_CoBoomAni());
			}
		}

		// ******* 우유 잔 확인부 ********
		
		foreach (_sMugInfo s2 in m_lMugInfo)
        {
			Destroy(s2.goMugObj);
			Destroy(s2.goMugEfObj);
		}
		m_lMugInfo.Clear();

		_sMugInfo smug = default(_sMugInfo);
		for (int i = 0; i < m_iMapSizeH; i++)
		{
			for (int j = 0; j < m_iMapSizeW; j++)
			{
				s = m_asTile[i, j];
				if (s.i4B_123 >= 17 && s.i4B_123 <= 20) // 우유잔 번호의 값임.
				{
					smug.ix = j;
					smug.iy = i;
					// The milk index is the ones digit of i4B_45, so 23 gives 3.
					smug.iMilkIndex = s.i4B_45 % 10;
					
					GameObject go = Instantiate(m_goBlocks) as GameObject;
					go.layer = 10;
					// 일단 임시로 배경 레이어 이펙트 레이어에 넣어준다..
					go.transform.parent = trEtc;
					
					UnityEngine.SpriteRenderer srBG = go.GetComponent<SpriteRenderer>();

					//배경레이어 상자보다 먼저 불러준다
					srBG.sortingOrder = (BLOCK_SORTINGORDER_S) + i * 50 + j + 12500 + 1; //블록c레이어 인덱스보다 +1 해줘서 젤앞으로 배치.

					// Tiles are placed at (column * TILE_SIZE, -row * TILE_SIZE), so rows grow
					// downward. The same placement is used for the other objects in this method.
					m_v3SetValue.Set(j * TILE_SIZE, -(i * TILE_SIZE), 1.0f);
					go.transform.localPosition = m_v3SetValue;
					
					smug.goMugObj = go;
					BM_SetEtcImg(0, smug.goMugObj, smug.iMilkIndex, s.i4B_123);
					
					smug.goMugObj.gameObject.SetActive(true);
					
					smug.goMugEfObj = null;

					m_lMugInfo.Add(smug);
				}
			}
		}

		// ************ Mirror 확인부 *************
		// 미러 객체 찾기.
		for (int i = 0; i < m_lMirrorInfo.Count; i++)
		{
			// Only the effect objects are destroyed here before the list is cleared and rebuilt
			// through BM_Add2MirrorInfo.
			Destroy(m_lMirrorInfo[i].goMirrorActiveEf); // 반사판 전기 모양 만드는 오브젝트.
		}
        m_lMirrorInfo.Clear();

		for (int i = 0; i < m_iMapSizeH; i++)
		{
			for (int j = 0; j < m_iMapSizeW; j++)
			{
				s = m_asTile[i, j];
				if (s.i4B_123 >= 11 && s.i4B_123 <= 16) // 미러 번호의 값임.
				{
					BM_Add2MirrorInfo(i, j);
				}
			}
		}

        if (m_lMirrorInfo.Count > 0)
        {
            StartCoroutine(BM_CoProcess_Mirror());
        }
		
//		*** Arrow 확인부 ***
		
		foreach (_sArrowInfo s2 in m_lArrowInfo)
		{
			Destroy(s2.goArrowObj);
			Destroy(s2.goArrowObjShow);
		}
		m_lArrowInfo.Clear();

		// sarrow is a struct, so each Add stores a copy. Changing iArrowDir afterwards does not
		// alter entries already added.
		_sArrowInfo sarrow;
		for (int i = 0; i < m_iMapSizeH; i++)
		{
			for (int j = 0; j < m_iMapSizeW; j++)
			{
				s = m_asTile[i, j];
				if (s.i6B_123 >= 301 && s.i6B_123 <= 309) // 화살표 오브젝트 찾아 번호의 값임.
				{
					sarrow.ix = j;
					sarrow.iy = i;
					sarrow.iTarx = j;
					sarrow.iTary = i;
					sarrow.bStart = false;
					sarrow.goArrowObj = null;
					sarrow.trsArrow = null;
					sarrow.iArrowActiveCnt = 0;
					sarrow.goArrowObjShow = null;
					// Each arrow code adds one entry per direction, all at the same tile. 301 to
					// 304 add a single direction, 305 adds 1 and 2, 306 adds 3 and 4, 307 adds 1
					// to 4, 308 adds 5, 7, 8 and 6, and 309 adds all eight.
					switch (s.i6B_123)
					{
					case 301:
						sarrow.iArrowDir = 1;
						m_lArrowInfo.Add(sarrow);
						break;
					case 302:
						sarrow.iArrowDir = 3;
						m_lArrowInfo.Add(sarrow);
						break;
					case 303:
						sarrow.iArrowDir = 2;
						m_lArrowInfo.Add(sarrow);
						break;
					case 304:
						sarrow.iArrowDir = 4;
						m_lArrowInfo.Add(sarrow);
						break;
					case 305:
						sarrow.iArrowDir = 1;
						m_lArrowInfo.Add(sarrow);
						sarrow.iArrowDir = 2;
						m_lArrowInfo.Add(sarrow);
						break;
					case 306:
						sarrow.iArrowDir = 3;
						m_lArrowInfo.Add(sarrow);
						sarrow.iArrowDir = 4;
						m_lArrowInfo.Add(sarrow);
						break;
					case 307:
						sarrow.iArrowDir = 1;
						m_lArrowInfo.Add(sarrow);
						sarrow.iArrowDir = 2;
						m_lArrowInfo.Add(sarrow);
						sarrow.iArrowDir = 3;
						m_lArrowInfo.Add(sarrow);
						sarrow.iArrowDir = 4;
						m_lArrowInfo.Add(sarrow);
						break;
					case 308:
						sarrow.iArrowDir = 5;
						m_lArrowInfo.Add(sarrow);
						sarrow.iArrowDir = 7;
						m_lArrowInfo.Add(sarrow);
						sarrow.iArrowDir = 8;
						m_lArrowInfo.Add(sarrow);
						sarrow.iArrowDir = 6;
						m_lArrowInfo.Add(sarrow);
						break;
					case 309:
						sarrow.iArrowDir = 1;
						m_lArrowInfo.Add(sarrow);
						sarrow.iArrowDir = 2;
						m_lArrowInfo.Add(sarrow);
						sarrow.iArrowDir = 3;
						m_lArrowInfo.Add(sarrow);
						sarrow.iArrowDir = 4;
						m_lArrowInfo.Add(sarrow);
						sarrow.iArrowDir = 5;
						m_lArrowInfo.Add(sarrow);
						sarrow.iArrowDir = 7;
						m_lArrowInfo.Add(sarrow);
						sarrow.iArrowDir = 8;
						m_lArrowInfo.Add(sarrow);
						sarrow.iArrowDir = 6;
						m_lArrowInfo.Add(sarrow);
						break;	
					}
				}
			}
		}
		
		if (m_lArrowInfo.Count > 0)
		{
			StartCoroutine(BM_CoProcess_Arrow());
		}

        // ***** Stone 확인부 ******

        foreach (_sStonePuzInfo s2 in m_lStonePuzObjInfo)
        {
			if(s2.goStoneShowObj != null)
			{
				// 나중에 지우기전에 텍스쳐도 지워줌!.
				if(s2.goStoneShowObj.GetComponent<UnityEngine.SpriteRenderer>().sprite != null)
				{
					DestroyImmediate(s2.goStoneShowObj.GetComponent<UnityEngine.SpriteRenderer>().sprite.texture);
					DestroyImmediate(s2.goStoneShowObj.GetComponent<UnityEngine.SpriteRenderer>().sprite);
				}
            	Destroy(s2.goStoneShowObj);
			}
        }
        m_lStonePuzObjInfo.Clear();
		
		// The stone selection and completion state is reset together with the list; m_bStonePuz is
		// set again only if an entry is added.
		m_iStoneSelIdx = 0;
        m_iStoneSelObjIdx = 0;
		m_iStonePuzComplete = 0;
		m_bStoneDontTouch = false;
		m_bStonePuz = false;

		for (int i = 0; i < m_iMapSizeH; i++)
		{
			for (int j = 0; j < m_iMapSizeW; j++)
			{
				s = m_asTile[i, j];
				if (s.i4B_123 >= 401 && s.i4B_123 <= 415)
				{
					int i1CenPos0 = BM_GetCenPosStonePuzObj(s.i4B_123, i, j, 0);
					int i1CenPos1 = BM_GetCenPosStonePuzObj(s.i4B_123, i, j, 1);

					// An entry is made only on the tile that BM_GetCenPosStonePuzObj reports as
					// the centre, with argument 0 giving the column and 1 the row. Other tiles
					// with the same code whose centre lies elsewhere add nothing.
					if (i1CenPos0 == j && i1CenPos1 == i)
					{
						_sStonePuzInfo sspuz;
						sspuz.ix = j;
						sspuz.iy = i;
						sspuz.iMovingX = 0;
						sspuz.iMovingY = 0;
						sspuz.iStoneBlockNum = s.i4B_123;
						// The stone index reuses iD4_12, the same field the puzzle section reads
						// as the puzzle number.
						sspuz.iStoneObjIdx = s.iD0_78;
						sspuz.iStoneIdx = s.iD4_12;
						sspuz.bAutoMoving = false;

						// The show object starts with an empty SpriteRenderer under trEtc and gets
						// no sprite here.
						sspuz.goStoneShowObj = new GameObject("0_StonePuzShowObj");
						sspuz.goStoneShowObj.AddComponent<SpriteRenderer>();
						sspuz.goStoneShowObj.layer = 10;
						// 일단 임시로 배경 레이어 이펙트 레이어에 넣어준다..
						sspuz.goStoneShowObj.transform.parent = trEtc;

						m_lStonePuzObjInfo.Add(sspuz);
					}
				}
			}
		}

        if (m_lStonePuzObjInfo.Count > 0)
        {
            m_bStonePuz = true;
        }

		// ***** VolcaChoco 확인부 *****

		if (m_lVolcaChocoInfo.Count > 0)
		{
			for (int i = 0; i < m_lVolcaChocoInfo.Count; i++)
			{
				if (m_lVolcaChocoInfo[i].goVolcaChocoSmokeObj != null)
				{
					Destroy(m_lVolcaChocoInfo[i].goVolcaChocoSmokeObj);
				}
				if (m_lVolcaChocoInfo[i].goVolcaChoco2StepObj != null)
				{
					Destroy(m_lVolcaChocoInfo[i].goVolcaChoco2StepObj);
				}
				if (m_lVolcaChocoInfo[i].goVolcaChoco3StepObj != null)
				{
					Destroy(m_lVolcaChocoInfo[i].goVolcaChoco3StepObj);
				}
				for (int j = 0; j < m_lVolcaChocoInfo[i].agoVolcaChocoFireObj.Length; j++)
				{
					if (m_lVolcaChocoInfo[i].agoVolcaChocoFireObj[j] != null)
					{
						Destroy(m_lVolcaChocoInfo[i].agoVolcaChocoFireObj[j]);
					}
				}
			}
		}
		
		m_lVolcaChocoInfo.Clear();
		
		// 화산 관련 설정 값 초기화 해준다.
		m_bVolcanoChoco = false;
		m_iVolcanoChocoCheckShowTime = 0;
		m_iVolcanoChocoCheckShowTime2 = 0;
		m_iVolcanoChocoBlockStep = 1;
		
		// Volcano Choco 사용 여부와 그 경로를 확인한다.
		
		_sVolcaChocoInfo svcoinfo = default(_sVolcaChocoInfo);
		for (int i = 0; i < m_iMapSizeH; i++)
		{
			for (int j = 0; j < m_iMapSizeW; j++)
			{
				s = m_asTile[i, j];
				if (s.i6B_123 >= 20 && s.i6B_123 <= 22)
				{
					svcoinfo.ix = j;
					svcoinfo.iy = i;
					// Codes 20, 21 and 22 give sizes 1, 2 and 3, and i6B_45 is the starting step.
					svcoinfo.iVolcaChocoSize = (1 + (s.i6B_123 - 20));
					svcoinfo.iVolcaChocoStep = s.i6B_45;
					svcoinfo.bColorAni = false;
					// Random.Range with int bounds excludes 7, so the smoke frame is 0 to 6 and
					// the sprite comes from m_asprBlocks[279] to [285].
					svcoinfo.iVolcaChocoSmokeCnt = UnityEngine.Random.Range(0, 7);
					svcoinfo.agoVolcaChocoFireObj = new GameObject[3];

					svcoinfo.goVolcaChocoSmokeObj = Instantiate(m_goBlocks) as GameObject;
					svcoinfo.goVolcaChocoSmokeObj.transform.parent = trEtc;
					svcoinfo.goVolcaChocoSmokeObj.layer = 10;
					UnityEngine.SpriteRenderer srVolSmoke = svcoinfo.goVolcaChocoSmokeObj.GetComponent<SpriteRenderer>();
					srVolSmoke.sortingOrder = 0;
					srVolSmoke.sprite = m_asprBlocks[279 + svcoinfo.iVolcaChocoSmokeCnt];
					m_v3SetValue.Set(svcoinfo.ix * TILE_SIZE, -(svcoinfo.iy * TILE_SIZE), 1.0f);
					svcoinfo.goVolcaChocoSmokeObj.transform.localPosition = m_v3SetValue;
					Vector3 v3SmokePos = svcoinfo.goVolcaChocoSmokeObj.transform.localPosition ;
					// A larger volcano moves its smoke 37 units right and 37 down per extra size,
					// then 30 units up per size, and scales it by the size. For size 3 at column
					// 1, row 2, this gives x = TILE_SIZE + 74 and y = -2 * TILE_SIZE - 74 + 90.
					switch (svcoinfo.iVolcaChocoSize)
					{
					case 1: m_v3SetValue.Set(v3SmokePos.x, v3SmokePos.y, v3SmokePos.z); break;
					case 2: m_v3SetValue.Set(v3SmokePos.x + 37.0f, v3SmokePos.y - 37.0f, v3SmokePos.z); break;
					case 3: m_v3SetValue.Set(v3SmokePos.x + 74.0f, v3SmokePos.y - 74.0f, v3SmokePos.z); break;
					}
					
					svcoinfo.goVolcaChocoSmokeObj.transform.localPosition = m_v3SetValue;
					
					v3SmokePos = svcoinfo.goVolcaChocoSmokeObj.transform.localPosition ;
					m_v3SetValue.Set(v3SmokePos.x, v3SmokePos.y + (30 * svcoinfo.iVolcaChocoSize), v3SmokePos.z);
					svcoinfo.goVolcaChocoSmokeObj.transform.localPosition = m_v3SetValue;
					m_v3SetValue.Set((float)svcoinfo.iVolcaChocoSize , (float)svcoinfo.iVolcaChocoSize, 1.0f);
					svcoinfo.goVolcaChocoSmokeObj.transform.localScale = m_v3SetValue;
					
					svcoinfo.goVolcaChoco2StepObj = Instantiate(m_goBlocks) as GameObject;
					svcoinfo.goVolcaChoco2StepObj.transform.parent = trEtc;
					svcoinfo.goVolcaChoco2StepObj.layer = 10;
					UnityEngine.SpriteRenderer srVolCho2 = svcoinfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>();
					srVolCho2.sortingOrder = -1;
					// The step-2 object shows m_asprBlocks[286] only when the starting step is 1;
					// otherwise it starts with no sprite.
					if (svcoinfo.iVolcaChocoStep != 1)
					{
						srVolCho2.sprite = null;
					}
					else
					{
						srVolCho2.sprite = m_asprBlocks[286 + svcoinfo.iVolcaChocoStep - 1];
					}
					
					m_v3SetValue.Set((float)svcoinfo.ix * TILE_SIZE, (float)-(svcoinfo.iy * TILE_SIZE), 1.0f);
					svcoinfo.goVolcaChoco2StepObj.transform.localPosition = m_v3SetValue;
					// Step objects scale by size / 3, so size 3 draws at full scale and size 1 at
					// one third. They are then placed at z = 0 and shifted by the same 37-unit
					// offsets as the smoke.
					m_v3SetValue.Set(svcoinfo.iVolcaChocoSize / 3.0f , svcoinfo.iVolcaChocoSize / 3.0f, 1.0f);
					svcoinfo.goVolcaChoco2StepObj.transform.localScale = m_v3SetValue;
					m_v3SetValue.Set((float)svcoinfo.ix * TILE_SIZE, (float)-(svcoinfo.iy * TILE_SIZE), 0.0f);
					svcoinfo.goVolcaChoco2StepObj.transform.localPosition = m_v3SetValue;
					Vector3 v3VolcaChoco2StepPos = svcoinfo.goVolcaChoco2StepObj.transform.localPosition ;
					switch (svcoinfo.iVolcaChocoSize)
					{
					case 1: m_v3SetValue.Set(v3VolcaChoco2StepPos.x, v3VolcaChoco2StepPos.y, v3VolcaChoco2StepPos.z); break;
					case 2: m_v3SetValue.Set(v3VolcaChoco2StepPos.x + 37.0f, v3VolcaChoco2StepPos.y - 37.0f, v3VolcaChoco2StepPos.z); break;
					case 3: m_v3SetValue.Set(v3VolcaChoco2StepPos.x + 74.0f, v3VolcaChoco2StepPos.y - 74.0f, v3VolcaChoco2StepPos.z); break;
					}
					
					svcoinfo.goVolcaChoco2StepObj.transform.localPosition = m_v3SetValue;
					
					svcoinfo.goVolcaChoco3StepObj = Instantiate(m_goBlocks) as GameObject;
					svcoinfo.goVolcaChoco3StepObj.transform.parent = trEtc;
					svcoinfo.goVolcaChoco3StepObj.layer = 10;
					UnityEngine.SpriteRenderer srVolCho3 = svcoinfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>();
					srVolCho3.sortingOrder = -1;
					// The step-3 object shows m_asprBlocks[287] only when the starting step is 2.
					if (svcoinfo.iVolcaChocoStep != 2)
					{
						srVolCho3.sprite = null;
					}
					else
					{
						srVolCho3.sprite = m_asprBlocks[286 + svcoinfo.iVolcaChocoStep - 1];
					}
					
					m_v3SetValue.Set((float)svcoinfo.ix * TILE_SIZE, (float)-(svcoinfo.iy * TILE_SIZE), 1.0f);
					svcoinfo.goVolcaChoco3StepObj.transform.localPosition = m_v3SetValue;
					m_v3SetValue.Set(svcoinfo.iVolcaChocoSize / 3.0f , svcoinfo.iVolcaChocoSize / 3.0f, 1.0f);
					svcoinfo.goVolcaChoco3StepObj.transform.localScale = m_v3SetValue;
					m_v3SetValue.Set((float)svcoinfo.ix * TILE_SIZE, (float)-(svcoinfo.iy * TILE_SIZE), 0.0f);
					svcoinfo.goVolcaChoco3StepObj.transform.localPosition = m_v3SetValue;
					Vector3 v3VolcaChoco3StepPos = svcoinfo.goVolcaChoco3StepObj.transform.localPosition ;
					switch (svcoinfo.iVolcaChocoSize)
					{
					case 1: m_v3SetValue.Set(v3VolcaChoco3StepPos.x, v3VolcaChoco3StepPos.y, v3VolcaChoco3StepPos.z); break;
					case 2: m_v3SetValue.Set(v3VolcaChoco3StepPos.x + 37.0f, v3VolcaChoco3StepPos.y - 37.0f, v3VolcaChoco3StepPos.z); break;
					case 3: m_v3SetValue.Set(v3VolcaChoco3StepPos.x + 74.0f, v3VolcaChoco3StepPos.y - 74.0f, v3VolcaChoco3StepPos.z); break;
					}
					
					svcoinfo.goVolcaChoco3StepObj.transform.localPosition = m_v3SetValue;
					
					m_lVolcaChocoInfo.Add(svcoinfo);
				}
			}
		}

		// 중복된 블락 확인하기.
		if (m_lVolcaChocoInfo.Count > 0)
		{			
			int iVolSize, iTestX, iTestY ;
			for (int i = 0; i < m_lVolcaChocoInfo.Count; i++)
			{
				iVolSize = m_lVolcaChocoInfo [i].iVolcaChocoSize;
				iTestX = m_lVolcaChocoInfo [i].ix;
				iTestY = m_lVolcaChocoInfo [i].iy;
				if (iVolSize > 1)
				{
					int iAni, ia2, ia3 ;
					// A volcano of size 2 or 3 covers a square that runs right and down from its
					// (ix, iy). Every tile in that square is given code size + 19, the same code
					// as the origin tile.
					for (int a = 0; a < iVolSize; a++)
					{
						for (int b = 0; b < iVolSize; b++)
						{
							ia2 = iTestX + b;
							ia3 = iTestY + a;
							m_asTile [ia3, ia2].i6B_123 = iVolSize + 19;
							iAni = 4;
							// Layer 4 of each covered tile is hidden, then reset and shown again
							// only on free tiles. A free tile is not a block tile (or has i1W_5 ==
							// 1), is not a spawn, moving-milk or pipe image tile, and has neither
							// iD4_7 nor iD4_8 equal to 1.
							m_asBlockObj [ia3, ia2].atrLayer [iAni].gameObject.SetActive(false);
							if(!BM_IsBlockTile(ia3, ia2) || m_asTile[ia3, ia2].i1W_5 == 1)
							{
								if(!BM_IsSpawnFromTile(ia3, ia2) 
								   && !BM_IsMovingMilkTile(ia3, ia2) 
								   && !BM_IsPipeImgTile(ia3, ia2)
								   && m_asTile[ia3, ia2].iD4_7 != 1 
								   && m_asTile[ia3, ia2].iD4_8 != 1)
								{
									m_v3SetValue.Set(1f, 1f, 1f);
									m_asBlockObj [ia3, ia2].atrLayer [iAni].localScale = m_v3SetValue;
									m_v3SetValue.Set(ia2 * TILE_SIZE,  -(ia3 * TILE_SIZE), 0.0f);
									m_asBlockObj [ia3, ia2].atrLayer [iAni].localPosition = m_v3SetValue;
									m_v3SetValue.Set(0.0f, 0.0f, 0.0f);
									m_asBlockObj [ia3, ia2].atrLayer [iAni].localRotation = Quaternion.Euler(m_v3SetValue);
									
									m_asBlockObj [ia3, ia2].atrLayer [iAni].gameObject.SetActive(true);
								}
							}
						}
					}
				}
			}
		}
		
		if (m_lVolcaChocoInfo.Count > 0)
		{
            // The block step is the tens part of iNum5, with at least 1. For example, 37 gives 3
            // and 5 gives 1.
            m_iVolcanoChocoBlockStep = sgm.iNum5 / 10;
            if(m_iVolcanoChocoBlockStep == 0)
            {
                m_iVolcanoChocoBlockStep = 1;
            }
			m_bVolcanoChoco = true;
			StartCoroutine(BM_CoProcess_VolcaChoco());
		}

		// ***** Slot Machine 확인부 ******

		foreach (_sSlotMachineInfo s2 in m_lSlotMachineInfo)
		{
			if (null != s2.goSlotMachineObj)
			{
				Destroy(s2.goSlotMachineObj);
			}

			if (null != s2.goSlotMachineEfObj)
			{
				Destroy(s2.goSlotMachineEfObj);
			}
		}	
		m_lSlotMachineInfo.Clear();

		// The slot machine state is reset before the scan; m_bSlotMachine becomes true only if a
		// machine is found.
		m_bSlotMachine = false;
		m_iSlotMachineMaxIdxCnt = 0;

		for (int i = 0; i < m_iMapSizeH; i++)
		{
			for (int j = 0; j < m_iMapSizeW; j++)
			{
				s = m_asTile[i, j];
				if (s.i6B_123 == 23)
				{
					_sSlotMachineInfo ssminfo = default(_sSlotMachineInfo);
					ssminfo.ix = j;
					ssminfo.iy = i;
					ssminfo.iSlotMachineIndex = s.i6B_45;
					// The type comes from i6B_6. Type 3 uses five images, and any other type uses
					// six.
					ssminfo.iSlotMachineType = s.i6B_6; // 최대 값 3으로 나옴
					ssminfo.iSlotMachineMaxImgCnt = 6;

					if (ssminfo.iSlotMachineType == 3)
						ssminfo.iSlotMachineMaxImgCnt = 5;

					ssminfo.iSlotMachineAniCnt = -1;
					ssminfo.bComplete = false;
					ssminfo.bMakeCookie = false;
					ssminfo.aiImgNum = new int[ssminfo.iSlotMachineMaxImgCnt];
					ssminfo.afRatio = new float[ssminfo.iSlotMachineMaxImgCnt];
					// The first five image numbers are always 5 to 9. For types 1 and 2, the sixth
					// slot is set later to 10 or 11.
					for (int a = 0; a < 5; a++) // 5개의 쿠키 프렌즈 이미지를 보여준다. 6은 특별한 녀석!.
					{
						ssminfo.aiImgNum[a] = a + 5;
					}
					
					ssminfo.iSlotMachineKind = 0;
					
					// Random.Range(0, 5) gives 302 to 306, and 302 and 306 are rejected, so the
					// starting image is 303, 304 or 305.
					while (true)
					{
						ssminfo.iSlotMachineCurImgNum = 302 + UnityEngine.Random.Range(0, 5);
						if (ssminfo.iSlotMachineCurImgNum != 302 &&  ssminfo.iSlotMachineCurImgNum != 306)
							break;
					}
					
					ssminfo.goSlotMachineObj = Instantiate(m_goBlocks) as GameObject;
					ssminfo.goSlotMachineObj.transform.parent = trEtc;
					ssminfo.goSlotMachineObj.layer = 10;
					UnityEngine.SpriteRenderer srSlot = ssminfo.goSlotMachineObj.GetComponent<SpriteRenderer>();
					srSlot.sortingOrder = 0;
					srSlot.sprite = m_asprBlocks[ssminfo.iSlotMachineCurImgNum];
					// Both the slot object and its effect object sit 37 units below the tile
					// position. The effect object starts hidden with m_asprBlocks[296].
					m_v3SetValue.Set(ssminfo.ix * TILE_SIZE, -(ssminfo.iy * TILE_SIZE) - 37, 1.0f);
					ssminfo.goSlotMachineObj.transform.localPosition = m_v3SetValue;
					m_v3SetValue.Set(1f, 1f, 1f);
					ssminfo.goSlotMachineObj.transform.localScale = m_v3SetValue;
					
					ssminfo.goSlotMachineEfObj = Instantiate(m_goBlocks) as GameObject;
					ssminfo.goSlotMachineEfObj.transform.parent = trEtc;
					ssminfo.goSlotMachineEfObj.layer = 10;
					UnityEngine.SpriteRenderer srSlotEf = ssminfo.goSlotMachineEfObj.GetComponent<SpriteRenderer>();
					srSlotEf.sortingOrder = 0;
					srSlotEf.sprite = m_asprBlocks[296];
					m_v3SetValue.Set(ssminfo.ix * TILE_SIZE, -(ssminfo.iy * TILE_SIZE) - 37, 1.0f);
					ssminfo.goSlotMachineEfObj.transform.localPosition = m_v3SetValue;
					m_v3SetValue.Set(1f, 1f, 1f);
					ssminfo.goSlotMachineEfObj.transform.localScale = m_v3SetValue;
					ssminfo.goSlotMachineEfObj.SetActive(false);

					switch (ssminfo.iSlotMachineType)
					{
					case 1:
					case 2:
							{
								ssminfo.aiImgNum[5] = 10 + (ssminfo.iSlotMachineType - 1);
								// Every image gets an equal share of 100: about 16.67 each with
								// six images, or 20 with five. A type outside 1 to 3 leaves all
								// ratios at 0.
								float fRate = 100.0f / (float)(ssminfo.iSlotMachineMaxImgCnt);
								for (int a = 0; a < ssminfo.iSlotMachineMaxImgCnt; a++)
								{
									ssminfo.afRatio[a] = fRate;
								}
							}
							break;
					case 3:
						{
							float fRate = 100.0f / (float)(ssminfo.iSlotMachineMaxImgCnt);
							for (int a = 0; a < ssminfo.iSlotMachineMaxImgCnt; a++)
							{
								ssminfo.afRatio[a] = fRate;
							}
						}
						break;
					}
					
					m_lSlotMachineInfo.Add(ssminfo);
				}
			}
		}
		
		if (m_lSlotMachineInfo.Count > 0)
		{
			int ix, iy, iAni;
			for (int i = 0; i < m_lSlotMachineInfo.Count; i++)
			{
				ix = m_lSlotMachineInfo[i].ix;
				// The tile below each machine (iy + 1) also gets code 23, and its layer 4 is reset
				// and shown. This is written after the scan, so it does not add machines in this
				// call.
				iy = m_lSlotMachineInfo[i].iy + 1 ;
				// Keeps the largest machine index; indices 1, 3 and 2 give 3.
				if (m_lSlotMachineInfo[i].iSlotMachineIndex > m_iSlotMachineMaxIdxCnt)
				{
					m_iSlotMachineMaxIdxCnt = m_lSlotMachineInfo[i].iSlotMachineIndex;
				}
				
				m_asTile[iy, ix].i6B_123 = 23;
				iAni = 4;
				m_v3SetValue.Set(1f, 1f, 1f);
				m_asBlockObj [iy, ix].atrLayer [iAni].localScale = m_v3SetValue;
				m_v3SetValue.Set(ix * TILE_SIZE,  -(iy * TILE_SIZE), 0.0f);
				m_asBlockObj[iy, ix].atrLayer [iAni].localPosition = m_v3SetValue;
				m_v3SetValue.Set(0.0f, 0.0f, 0.0f);
				m_asBlockObj [iy, ix].atrLayer [iAni].localRotation = Quaternion.Euler(m_v3SetValue);
				
				m_asBlockObj [iy, ix].atrLayer [iAni].gameObject.SetActive(true);
			}

			m_bSlotMachine = true;

			StartCoroutine(BM_CoProcess_SlotMachine());
		}
	}
}

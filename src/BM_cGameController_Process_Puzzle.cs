/*
 * Runs the puzzle-route logic for up to 50 route slots, each holding up to 16 lanes of pieces in
 * m_alPuzInfo. A route starts when spread milk sits next to a lane-0 piece of order 1. Each route
 * slot's iPRManagerProcCnt then acts as a step counter: step 1 recounts how many leading pieces of
 * each lane match their tiles, later steps fade route sprites in or out, and step
 * eSCOOKIE_CHGC_3X3 tests for completion. Lanes of a completed route count
 * aiPRManagerMilkPassProcCnt up to eSCOOKIE_3X3_RAINBOW, build pass-milk sprites, animate them
 * four frames per piece and then push milk onto a neighbouring cell. A last check in mission kind
 * 0 may start showtime once every route is complete and animated.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class BM_cGameController : MonoSingleton<BM_cGameController> {
	private void BM_Process_Puzzle(){
		// Both guards return before any route state is touched, so nothing runs unless play is
		// active and the map is a puzzle or moving map.
		if (bPlayGame != true){
			return;
		}
		if (!m_bPuzzleMap && !m_bMovingMap){
			return;
		}
		// These locals are scratch values reused by every pass below; pPR's value from slot 0 is
		// replaced before it is first read.
		BM_cGameController._sPuzzleRootManager pPR = m_PuzzleRootManager[0];
		BM_cGameController._sPuzzleRootInfo pPRI = default(BM_cGameController._sPuzzleRootInfo);
		BM_cGameController._sPuzzleInfo pPZ = default(BM_cGameController._sPuzzleInfo);
		BM_cGameController._sPuzzleInfo pPZ2 = default(BM_cGameController._sPuzzleInfo);
		int ix2 = 0;
		int iy2 = 0;
		int ymilk = 0;
		int xmilk = 0;
		int iprm = 0;
		int iIndexM = 0;
		int iInDir = 0;
		int iMove = 0;
		_sTileInfo tTI;
		// Start pass: a route is a candidate only while its step counter is 0 or less and lane 0
		// has pieces. Any positive count means the route has already started, and this pass leaves
		// it alone.
		for (int i=0; i<50; i++){
			if (m_PuzzleRootManager[i].iPRManagerProcCnt > 0){
				continue;
			}
			if (m_alPuzInfo[i,0].Count < 1){
				continue;
			}
			for (int li=0; li<m_alPuzInfo[i,0].Count; li++){
				pPZ = m_alPuzInfo[i,0][li];

				if (pPZ.iPuzzleIndex == 0){
					continue;
				}
				// Only lane-0 pieces of order 1 can start a route, and only from a milk cell
				// inside the window tested below.
				if (pPZ.iPuzzleOrder == 1){ 
					for (int k=0; k<m_lSpreadMilk.Count; k++){ // 우유가 있는지
						xmilk = m_lSpreadMilk[k].ix;
						ymilk = m_lSpreadMilk[k].iy;
						// The window runs from m_iStartTile1-1 through m_iStartTile1+9, which is
						// 11 columns. For example, with m_iStartTile1 = 3, xmilk must be 2..12.
						// The row test uses m_iStartTile2 the same way.
						if (xmilk < m_iStartTile1-1 || xmilk >= m_iStartTile1+1+9){
							continue;
						}
						if (ymilk < m_iStartTile2-1 || ymilk >= m_iStartTile2+1+9){
							continue;
						}
						
						// n names the probed side of the milk cell: 1 is y+1, 2 is y-1, 3 is x-1
						// and 4 is x+1. Every later direction switch in this method uses the same
						// numbering. n is stored as iPuzzleMilkDir, so a piece's milk direction is
						// the side of the milk cell on which that piece lies.
						for (int n=1; n<5; n++){ // 상하좌우 비교
							switch (n){
							case 1:
								ix2 = xmilk; iy2 = ymilk+1;
								break;
							case 2:
								ix2 = xmilk; iy2 = ymilk-1;
								break;
							case 3:
								ix2 = xmilk-1; iy2 = ymilk;
								break;
							case 4:
								ix2 = xmilk+1; iy2 = ymilk;
								break;
							}
							// The neighbour must also fall inside the window, so a piece just
							// outside it is never matched, even when milk touches it.
							if (ix2 < m_iStartTile1-1 || ix2 >= m_iStartTile1+1+9){
								continue;
							}
							if (iy2 < m_iStartTile2-1 || iy2 >= m_iStartTile2+1+9){
								continue;
							}
							// On a match the route starts. Count 1 makes the next pass run the
							// first prefix recount, and iPRManagerInMilk records the milk index
							// feeding the route. The break ends only the direction scan for this
							// milk entry; later entries in m_lSpreadMilk are still tested against
							// the same piece and can also set iPRManagerInMilk.
							if (iy2 == pPZ.iPuzzleTileY && ix2 == pPZ.iPuzzleTileX){
								m_PuzzleRootManager[i].iPRManagerProcCnt = 1;
								m_PuzzleRootManager[i].iPRManagerInMilk = m_lSpreadMilk[k].iMilkIndex;

								// Only element 0 of each lane changes here, and only if its index
								// is positive. It takes iD4_56 of the neighbour cell, which is the
								// piece's own tile, as its image direction, and n as its milk
								// direction.
								for (int l=0; l<16; l++){
									if (m_alPuzInfo[i,l].Count > 0){
										pPZ2 = m_alPuzInfo[i,l][0];

										if (pPZ2.iPuzzleIndex > 0){
											pPZ2.iPuzzleImgDir = m_asTile[iy2,ix2].iD4_56;
											pPZ2.iPuzzleMilkDir = n;
											m_alPuzInfo[i,l][0] = pPZ2;
										}
									}
								}
								break;
							}
						}
						
					}
				}
			}
		}

		Color colorc = new Color(1,1,1,1);

		// Step 1 recounts, steps 2 through LimitProcCnt fade sprites, and step LimitProcCnt also
		// runs the completion test.
		int LimitProcCnt = eSCOOKIE_CHGC_3X3;
		for (int i=0; i<50; i++){
			// Route pass: only started, incomplete routes with a milk index above 0 are stepped.
			// This also excludes a route whose start recorded milk index 0.
			if (m_PuzzleRootManager[i].bPRManagerComplete != true && m_PuzzleRootManager[i].iPRManagerInMilk > 0
			    && m_PuzzleRootManager[i].iPRManagerProcCnt > 0){
				if (m_PuzzleRootManager[i].iPRManagerProcCnt == 1){
					m_PuzzleRootManager[i].bPRManagerShow = true;
					// Per lane, the old open count moves to aiPRManagerPreOpenIndex. The new count
					// is the length of the matching prefix: pieces are tested in order, and
					// counting stops at the first piece that fails or has index 0 or less. A piece
					// matches when its tile holds its index, order and image direction (stored
					// offset by 200) in either the iD4 or the iD5 field set, with iD4_8 zero in
					// both cases. For example, pieces A, B, C where B fails give count 1, even if
					// C matches.
					for (int j11=0; j11<16; j11++){
						m_PuzzleRootManager[i].aiPRManagerPreOpenIndex[j11] = m_PuzzleRootManager[i].aiPRManagerOpenIndex[j11];
						m_PuzzleRootManager[i].aiPRManagerOpenIndex[j11] = 0;
						if (m_alPuzInfo[i,j11].Count > 0){
							for (int j1=0; j1<m_alPuzInfo[i,j11].Count; j1++){
								pPZ = m_alPuzInfo[i,j11][j1];
								if (pPZ.iPuzzleIndex > 0){
									bool bonoff = false;
									tTI = m_asTile[pPZ.iPuzzleTileY,pPZ.iPuzzleTileX];
									if (tTI.iD4_12 == pPZ.iPuzzleIndex && tTI.iD4_8 == 0 && tTI.i4B_123-200 == pPZ.iPuzzleImgDir
									    && tTI.iD4_34 == pPZ.iPuzzleOrder){
										bonoff = true;
									}
									else {
										if (tTI.iD5_12 == pPZ.iPuzzleIndex && tTI.iD4_8 == 0 && tTI.i6B_123-200 == pPZ.iPuzzleImgDir
										    && tTI.iD5_34 == pPZ.iPuzzleOrder){
											bonoff = true;
										}
									}
									if (bonoff){
										m_PuzzleRootManager[i].aiPRManagerOpenIndex[j11]++;
									}
									else {
										break;
									}
								}
								else {
									break;
								}
							}
						}
					}
					// Sprite sync compares the new count with the saved one. Pieces at positions
					// prev..open-1 are newly opened; each gets a fresh sprite at alpha 0 marked to
					// fade in (AlphaDir 1). Pieces at or past the new count look up their existing
					// sprite by tile and order and mark it to fade out (AlphaDir 2). Example: prev
					// 2 and open 4 create sprites for pieces 2 and 3; prev 3 and open 1 mark
					// pieces 1 and up.
					for (int j2=0; j2<16; j2++){ // 스프라이트 생성
						if (m_alPuzInfo[i,j2].Count > 0){
							for (int j3=0; j3<m_alPuzInfo[i,j2].Count; j3++){
								pPZ = m_alPuzInfo[i,j2][j3];
								if (pPZ.iPuzzleIndex > 0){
									if (m_PuzzleRootManager[i].aiPRManagerOpenIndex[j2] > m_PuzzleRootManager[i].aiPRManagerPreOpenIndex[j2]
									    && m_PuzzleRootManager[i].aiPRManagerOpenIndex[j2] > j3
									    && m_PuzzleRootManager[i].aiPRManagerPreOpenIndex[j2] <= j3){
										pPRI = new BM_cGameController._sPuzzleRootInfo();
										pPRI.iPuzzleRootIndex = i;
										pPRI.iPuzzleRootOrder = j3;
										pPRI.iPuzzleRootTileX = pPZ.iPuzzleTileX;
										pPRI.iPuzzleRootTileY = pPZ.iPuzzleTileY;
										pPRI.iPuzzleRootAlphaDir = 1;
										pPRI.goPuzzleRoot = BM_GetObjPuzzle(0,pPRI.iPuzzleRootTileY,
										                                    pPRI.iPuzzleRootTileX,pPZ.iPuzzleImgDir,pPZ.iPuzzleLayer);
										colorc = pPRI.goPuzzleRoot.transform.GetComponent<SpriteRenderer>().color;
										colorc.a = 0f;
										pPRI.goPuzzleRoot.transform.GetComponent<SpriteRenderer>().color = colorc;
										
										m_alPuzzleRoot[i,j2].Add(pPRI);
									}
									else if (m_PuzzleRootManager[i].aiPRManagerOpenIndex[j2] <= j3){
										for (int j4=0; j4<m_alPuzzleRoot[i,j2].size; j4++){
											if (m_alPuzzleRoot[i,j2][j4].iPuzzleRootTileX == pPZ.iPuzzleTileX){
												if (m_alPuzzleRoot[i,j2][j4].iPuzzleRootTileY == pPZ.iPuzzleTileY){
													if (m_alPuzzleRoot[i,j2][j4].iPuzzleRootOrder == j3){
														pPRI = m_alPuzzleRoot[i,j2][j4];
														pPRI.iPuzzleRootAlphaDir = 2;
														m_alPuzzleRoot[i,j2][j4] = pPRI;
														break;
													}

												}
											}
										}
									}
								}
								else {
									break;
								}
							}
						}
					}
				}
				else if (m_PuzzleRootManager[i].iPRManagerProcCnt <= LimitProcCnt){
					for (int j1=0; j1<16; j1++){
						for (int j2=0; j2<m_alPuzzleRoot[i,j1].size; j2++){
							if (m_alPuzzleRoot[i,j1][j2].iPuzzleRootAlphaDir == 1){
								colorc = m_alPuzzleRoot[i,j1][j2].goPuzzleRoot.transform.GetComponent<SpriteRenderer>().color;
								colorc.a += 0.1f;
								if (colorc.a >= 1f){
									colorc.a = 1f;
									pPRI = m_alPuzzleRoot[i,j1][j2];
									pPRI.iPuzzleRootAlphaDir = 0;
									m_alPuzzleRoot[i,j1][j2] = pPRI;
								}
								m_alPuzzleRoot[i,j1][j2].goPuzzleRoot.transform.GetComponent<SpriteRenderer>().color = colorc;
							}
							else if (m_alPuzzleRoot[i,j1][j2].iPuzzleRootAlphaDir == 2){
								colorc = m_alPuzzleRoot[i,j1][j2].goPuzzleRoot.transform.GetComponent<SpriteRenderer>().color;
								colorc.a -= 0.1f;
								if (colorc.a <= 0f){
									colorc.a = 0f;
									pPRI = m_alPuzzleRoot[i,j1][j2];
									pPRI.iPuzzleRootAlphaDir = 0;
									m_alPuzzleRoot[i,j1][j2] = pPRI;
								}
								m_alPuzzleRoot[i,j1][j2].goPuzzleRoot.transform.GetComponent<SpriteRenderer>().color = colorc;
							}
						}
					}

					// Removal runs after the fade, so a sprite created at alpha 0 and marked to
					// fade in has already been raised to 0.1 and survives. Only sprites whose
					// alpha is exactly 0 are destroyed and taken out of the list.
					for (int j1=0; j1<16; j1++){
						if (m_alPuzzleRoot[i,j1].size > 0){
							for (int j2=0; j2<m_alPuzzleRoot[i,j1].size; j2++){
								if (m_alPuzzleRoot[i,j1][j2].goPuzzleRoot.transform.GetComponent<SpriteRenderer>().color.a == 0f){
									UnityEngine.Object.Destroy(m_alPuzzleRoot[i,j1][j2].goPuzzleRoot);
									m_alPuzzleRoot[i,j1].Remove(m_alPuzzleRoot[i,j1][j2]);
									j2 = 0;
								}
							}
						}
					}
					// At the last fade step the route is hidden and tested once. A route that
					// fails here keeps counting to the cap, and the start and route passes do no
					// further recount, fade or test for it.
					if (m_PuzzleRootManager[i].iPRManagerProcCnt == LimitProcCnt){

						m_PuzzleRootManager[i].bPRManagerShow = false;
						
						int iNext = 0;
						int iNextCur = 0;
						// Only lanes whose last piece sits on a tile with iD4_7 == 1 count. iNext
						// sums their piece counts and iNextCur their open counts. Since an open
						// count never exceeds its lane's size, equal sums mean every such lane is
						// fully open. Example: two flagged lanes of 3 and 2 pieces need open
						// counts totalling 5; unflagged lanes are ignored even when closed.
						for (int j11=0; j11<16; j11++){
							if (m_alPuzInfo[i,j11].Count > 0){
								xmilk = m_alPuzInfo[i,j11][m_alPuzInfo[i,j11].Count-1].iPuzzleTileX;
								ymilk = m_alPuzInfo[i,j11][m_alPuzInfo[i,j11].Count-1].iPuzzleTileY;
								if (m_asTile[ymilk,xmilk].iD4_7 == 1){
									iNext += m_alPuzInfo[i,j11].Count;
									iNextCur += m_PuzzleRootManager[i].aiPRManagerOpenIndex[j11];
								}
							}
						}

						// Completion awards 1500 points and marks the route. In time attack it
						// also sets m_bConceptTimeStop.
						if (iNextCur != 0 && iNextCur == iNext){ // 이 퍼즐루트 완성
							BM_SetPlayScore(1500);
							m_PuzzleRootManager[i].bPRManagerComplete = true;
							if (m_bTimeAttack){
								m_bConceptTimeStop = true;
							}
							pPR = m_PuzzleRootManager[i];
							// Each lane with an open piece is prepared from its last open piece.
							// iIndexM picks that piece's neighbour side. For image directions 1, 2
							// and unlisted values it equals the milk direction; for 3 to 6 only
							// listed milk directions map to a side. Example: image direction 4
							// with milk direction 2 gives side 3, so the target cell is x-1.
							for (int j1=0; j1<16; j1++){
								if (pPR.aiPRManagerOpenIndex[j1] >= 1){
									bool bFindSpread = false;
									pPZ = m_alPuzInfo[i,j1][(pPR.aiPRManagerOpenIndex[j1])-1];

									switch (pPZ.iPuzzleImgDir){
									case 1: case 2: default:
										iIndexM = pPZ.iPuzzleMilkDir; // 위 아래 상하좌우
										break;
									case 3:
										switch (pPZ.iPuzzleMilkDir){
										case 2:
											iIndexM = 4; // 왼쪽 오른쪽 상하좌우
											break;
										case 3:
											iIndexM = 1; // 오른쪽 아래 상하좌우
											break;
										default:
											break;
										}
										break;
									case 4:
										switch (pPZ.iPuzzleMilkDir){
										case 2:
											iIndexM = 3; // 왼쪽 위 상하좌우
											break;
										case 4:
											iIndexM = 1; // 오른쪽 위 상하좌우
											break;
										default:
											break;
										}
										break;
									case 5:
										switch (pPZ.iPuzzleMilkDir){
										case 1:
											iIndexM = 3; // 오른쪽 위 상하좌우
											break;
										case 4:
											iIndexM = 2; // 오른쪽 아래 상하좌우
											break;
										default:
											break;
										}
										break;
									case 6:
										switch (pPZ.iPuzzleMilkDir){
										case 3:
											iIndexM = 2; // 왼쪽 아래 상하좌우
											break;
										case 1:
											iIndexM = 4; // 왼쪽 위 상하좌우
											break;
										default:
											break;
										}
										break;
									}

									switch (iIndexM){
									case 1:
										ix2 = pPZ.iPuzzleTileX; iy2 = pPZ.iPuzzleTileY+1;
										break;
									case 2:
										ix2 = pPZ.iPuzzleTileX; iy2 = pPZ.iPuzzleTileY-1;
										break;
									case 3:
										ix2 = pPZ.iPuzzleTileX-1; iy2 = pPZ.iPuzzleTileY;
										break;
									case 4:
										ix2 = pPZ.iPuzzleTileX+1; iy2 = pPZ.iPuzzleTileY;
										break;
									}
									// In mission kind 1 with a current success milk, the lane
									// plays only if the target cell already holds spread milk of
									// that same index. In that case a mix coroutine starts and the
									// lane is flagged reversed. Otherwise its pass counter becomes
									// -1, which the animation pass skips. In other cases every
									// prepared lane plays forward from count 0.
									if (m_iMissionKind == 1 && m_iCurSucMilkIndex > 0){
										for (int girl=0; girl<m_lSpreadMilk.Count; girl++){
											if (m_lSpreadMilk[girl].iy == iy2 && m_lSpreadMilk[girl].ix == ix2){
												if(m_lSpreadMilk[girl].iMilkIndex == m_iCurSucMilkIndex){
													bFindSpread = true;
													break;
												}
											}
										}
										if (bFindSpread){
											StartCoroutine(BM_coSetMixMilk(iy2, ix2));

											m_PuzzleRootManager[i].abPRManagerReverseMilk[j1] = true; // 좌/상으로 이동
											m_PuzzleRootManager[i].aiPRManagerMilkPassProcCnt[j1] = 0; // 우유 지나가는 그래픽 연출 준비
										}
										else {
											m_PuzzleRootManager[i].aiPRManagerMilkPassProcCnt[j1] = -1;
										}
									}
									else {
										m_PuzzleRootManager[i].abPRManagerReverseMilk[j1] = false; // 우/하으로 이동
										m_PuzzleRootManager[i].aiPRManagerMilkPassProcCnt[j1] = 0; // 우유 지나가는 그래픽 연출 준비
									}
								}
							}
							// PVP progress is 1 + 33 per cleared stage + 33, clamped to 0..100.
							// Zero cleared stages give 34, one gives 67, two give 100, and three
							// give 133, which is stored as 100.
							if (m_iPVPStage > 0){
								m_iPVPProgress = 1+(m_bPVPStageClearCnt*33)+33;
								if (m_iPVPProgress < 0){
									m_iPVPProgress = 0;
								}
								else if (m_iPVPProgress > 100){
									m_iPVPProgress = 100;
								}
								// The PVP tutorial updates the UI now and uses Invoke to schedule
								// BM_TutoPvpProgress after a random 2 to 5 seconds.
								if (MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame && m_iPVPStage > 0){
									MonoSingleton<BM_cUI_Ingame>.Instance.BM_PVPProgress(0,m_iPVPProgress);
									float fLongTime = UnityEngine.Random.Range(2f,5f);
									Invoke("BM_TutoPvpProgress",fLongTime);
								}
							}
							// This break leaves the loop over routes, so at most one route
							// completes per call. The completed route skips the counter increment
							// below, and routes with higher indices are not stepped until the next
							// call.
							break;
						}
					}
				}
				
				// The step counter advances once per call for each stepped route and is capped at
				// 100. Between LimitProcCnt+1 and 100, nothing else happens to the route here.
				m_PuzzleRootManager[i].iPRManagerProcCnt++;
				if (m_PuzzleRootManager[i].iPRManagerProcCnt > 100){
					m_PuzzleRootManager[i].iPRManagerProcCnt = 100;
				}
			}
		}
		
		// Animation pass: for each lane of a completed route whose pass counter isn't -1, the
		// counter climbs every call. When it equals eSCOOKIE_3X3_RAINBOW, one pass-milk sprite is
		// built per piece; every later call advances the frame animation.
		for (int i=0; i<50; i++){
			if (m_PuzzleRootManager[i].bPRManagerComplete == true){
				for (int j13=0; j13<16; j13++){
					if (m_PuzzleRootManager[i].aiPRManagerMilkPassProcCnt[j13] == -1){
						continue;
					}
					m_PuzzleRootManager[i].aiPRManagerMilkPassProcCnt[j13]++;
					if (m_PuzzleRootManager[i].aiPRManagerMilkPassProcCnt[j13] >= eSCOOKIE_3X3_RAINBOW){
						if (m_PuzzleRootManager[i].aiPRManagerMilkPassProcCnt[j13] == eSCOOKIE_3X3_RAINBOW){ // 애니준비
							// Resetting the frame counter and current piece restarts the animation
							// at slot 0; sound 18 marks the start.
							m_PuzzleRootManager[i].aiPRManagerMilkAniCnt[j13] = 0;
							m_PuzzleRootManager[i].aiPRManagerMilkAniCurOrder[j13] = 0;
							MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(18,0,false);
							// Reversed lanes build sprites for open pieces only and store piece k
							// at slot open-1-k. The animation walks slots upward, so it runs from
							// the last open piece back to the first. Example: open count 3 puts
							// pieces 0, 1, 2 into slots 2, 1, 0. Colour comes from
							// m_iCurSucMilkIndex, not from the route's own milk.
							if (m_PuzzleRootManager[i].abPRManagerReverseMilk[j13] == true){ // 회전모양: 우/하 -> 좌/상
								if (m_alPuzInfo[i,j13].Count > 0){
									for (int k=0; k<m_alPuzInfo[i,j13].Count && k<m_PuzzleRootManager[i].aiPRManagerOpenIndex[j13]; k++){
										pPZ = m_alPuzInfo[i,j13][k];
										if (pPZ.iPuzzleIndex > 0){
											int iprmindex = 0;
											// iprmindex is the first of four consecutive frames in
											// m_asprPuzzleMilkAni: 0 for image directions 1 and 2,
											// and 4 for 3 to 6. Directions 7 to 11 compare the
											// entry side iInDir (the opposite of the milk
											// direction) with iIndexM, the side where the next
											// lane piece lies. Opposite sides give 0 and other
											// pairs give 4; 7 and 9 accept only the x pair, 8 and
											// 10 only the y pair, and 11 both. The lane's last
											// piece keeps 0.
											switch (pPZ.iPuzzleImgDir){
											case 1:
												iprmindex = 0; // 위 > 상하좌우 (지나가는 우유 모양)
												break;
											case 2:
												iprmindex = 0; // 아래 > 상하좌우
												break;
											case 3:
												iprmindex = 4; // 왼쪽 오른쪽 > 상하좌우
												break;
											case 4:
												iprmindex = 4; // 오른쪽 위 > 상하좌우
												break;
											case 5:
												iprmindex = 4; // 오른쪽 아래 > 상하좌우
												break;
											case 6:
												iprmindex = 4; // 왼쪽 아래 > 상하좌우
												break;
											default:
												if (k < m_alPuzInfo[i,j13].Count-1){
													switch (pPZ.iPuzzleMilkDir){
													default:
														iInDir = 0; // 상하좌우
														break;
													case 1:
														iInDir = 2; // 하좌우상
														break;
													case 2:
														iInDir = 1; // 상좌우하
														break;
													case 3:
														iInDir = 4; // 우상하좌
														break;
													case 4:
														iInDir = 3; // 좌상하우
														break;
													}
													// xmilk and ymilk are reused as the offset to the
													// next piece. For example, a next piece at y+1 gives
													// ymilk = 1 and iIndexM 1.
													xmilk = m_alPuzInfo[i,j13][k+1].iPuzzleTileX-pPZ.iPuzzleTileX;
													ymilk = m_alPuzInfo[i,j13][k+1].iPuzzleTileY-pPZ.iPuzzleTileY;
													if (xmilk == 0 && ymilk < 0){ // 아래쪽에 위치
														iIndexM = 2;
													}
													else if (xmilk == 0 && ymilk > 0){ // 위쪽에 위치
														iIndexM = 1;
													}
													else if (xmilk > 0 && ymilk == 0){ // 오른쪽에 위치
														iIndexM = 4;
													}
													else if (xmilk < 0 && ymilk == 0){ // 왼쪽에 위치
														iIndexM = 3;
													}
													switch (pPZ.iPuzzleImgDir){
													case 7: case 9:
														if ((iInDir == 4 && iIndexM == 3) || (iInDir == 3 && iIndexM == 4)){
															iprmindex = 0;
														}
														else {
															iprmindex = 4;
														}
														break;
													case 8: case 10:
														if ((iInDir == 1 && iIndexM == 2) || (iInDir == 2 && iIndexM == 1)){
															iprmindex = 0;
														}
														else {
															iprmindex = 4;
														}
														break;
													case 11:
														if ((iInDir == 4 && iIndexM == 3) || (iInDir == 3 && iIndexM == 4)){
															iprmindex = 0;
														}
														else if ((iInDir == 1 && iIndexM == 2) || (iInDir == 2 && iIndexM == 1)){
															iprmindex = 0;
														}
														else {
															iprmindex = 4;
														}
														break;
													}
												}
												break;
											}
											
											BM_cGameController._sPuzzlePassMilk sp = new BM_cGameController._sPuzzlePassMilk();
											sp.iPuzPassMilkImgN = iprmindex;
											sp.goPuzPassMilk = new GameObject();
											sp.goPuzPassMilk.AddComponent<SpriteRenderer>().sprite = null;
											sp.goPuzPassMilk.GetComponent<SpriteRenderer>().color = BM_GetColorPuzzleMilk(m_iCurSucMilkIndex);
											// Sorting order rises 5000 per layer, giving each
											// layer's pass milk its own band. Layer 0 gives -20009
											// + 12500 = -7509, and layer 1 gives -2509. The
											// forward branch uses -20010, one below this.
											sp.goPuzPassMilk.GetComponent<SpriteRenderer>().sortingOrder = 
												-20009 + (5 + pPZ.iPuzzleLayer*2)*2500;
											sp.goPuzPassMilk.transform.parent = trCellRoot;
											sp.goPuzPassMilk.transform.localScale = new Vector3(1f,1f,1f);
											// Tiles sit TILE_SIZE apart under trCellRoot. y is
											// negated, so a larger tile y gives a lower local y.
											sp.goPuzPassMilk.transform.localPosition = new Vector3(
												pPZ.iPuzzleTileX*BM_cGameController.TILE_SIZE,
												-pPZ.iPuzzleTileY*BM_cGameController.TILE_SIZE,
												0f);
											sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
												0,0,0));
											
											// Rotation and mirroring orient the shared frames to
											// the piece and the flow. For image directions 1 and
											// 2, the reversed rotation is 180 degrees from the
											// forward one for the same milk direction. Example:
											// milk direction 3 gives -90 here and -270 in the
											// forward branch.
											switch (pPZ.iPuzzleImgDir){
											case 1: case 2: // 위 아래
												switch (pPZ.iPuzzleMilkDir){
												default:
													iMove = 0;
													break;
												case 1:
													iMove = 2;
													break;
												case 2:
													iMove = 1;
													break;
												case 3:
													iMove = 4;
													break;
												case 4:
													iMove = 3;
													break;
												}
												switch (iMove){
												case 1:
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-180));
													break;
												case 2: // 상하좌우
													break;
												case 3:
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-270));
													break;
												case 4:
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-90));
													break;
												}
												break;
											case 3:
												switch (pPZ.iPuzzleMilkDir){
												case 2:
													sp.goPuzPassMilk.transform.localScale = new Vector3(-1f,1f,1f);
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-270));
													break;
												case 3:
													break;
												}
												break;
											case 4:
												switch (pPZ.iPuzzleMilkDir){
												case 4:
													sp.goPuzPassMilk.transform.localScale = new Vector3(-1f,1f,1f);
													break;
												case 2:
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-90));
													break;
												}
												break;
											case 5:
												switch (pPZ.iPuzzleMilkDir){
												case 1:
													sp.goPuzPassMilk.transform.localScale = new Vector3(-1f,1f,1f);
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-90));
													break;
												case 4:
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-180));
													break;
												}
												break;
											case 6:
												switch (pPZ.iPuzzleMilkDir){
												case 3:
													sp.goPuzPassMilk.transform.localScale = new Vector3(-1f,1f,1f);
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-180));
													break;
												case 1:
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-270));
													break;
												}
												break;
											// Other image directions take their orientation from
											// the entry/exit pair computed above. Pairs with an
											// empty branch keep rotation 0 and scale 1.
											default:
												if (iInDir == 1 && iIndexM == 2){
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-180));
												}
												else if (iInDir == 2 && iIndexM == 1){
												}
												else if (iInDir == 4 && iIndexM == 3){
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-90));
												}
												else if (iInDir == 3 && iIndexM == 4){
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-270));
												}
												else if (iInDir == 3 && iIndexM == 2){
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-180));
												}
												else if (iInDir == 2 && iIndexM == 3){
													sp.goPuzPassMilk.transform.localScale = new Vector3(-1f,1f,1f);
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-90));
												}
												else if (iInDir == 4 && iIndexM == 2){
													sp.goPuzPassMilk.transform.localScale = new Vector3(-1f,1f,1f);
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-180));
												}
												else if (iInDir == 2 && iIndexM == 4){
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-270));
												}
												else if (iInDir == 1 && iIndexM == 4){
													sp.goPuzPassMilk.transform.localScale = new Vector3(-1f,1f,1f);
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-270));
												}
												else if (iInDir == 4 && iIndexM == 1){
												}
												else if (iInDir == 3 && iIndexM == 1){
													sp.goPuzPassMilk.transform.localScale = new Vector3(-1f,1f,1f);
												}
												else if (iInDir == 1 && iIndexM == 3){
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-90));
												}
												break;
											}

											m_PuzzleRootManager[i].asPuzPassMilk[j13,m_PuzzleRootManager[i].aiPRManagerOpenIndex[j13]-1-k] = sp;
										}
										else {
											break;
										}
									}
								}
							}
							else { // 회전모양 없음: 좌/상 -> 우/하
								// Forward lanes walk every piece up to the first with index 0 or
								// less, not just the open ones. They store piece k at slot k and
								// colour it with the route's own milk. Pieces at or past the open
								// count get an object, but the animation below never sets a frame
								// on it.
								if (m_alPuzInfo[i,j13].Count > 0){
									for (int k=0; k<m_alPuzInfo[i,j13].Count; k++){
										pPZ = m_alPuzInfo[i,j13][k];
										if (pPZ.iPuzzleIndex > 0){
											int iprmindex = 0;
											switch (pPZ.iPuzzleImgDir){
											case 1:
												iprmindex = 0; // 우하 > 상하좌우
												break;
											case 2:
												iprmindex = 0; // 윗쪽 좌하 > 상하좌우
												break;
											case 3:
												iprmindex = 4; // 우, 왼쪽 상하 > 상하좌우
												break;
											case 4:
												iprmindex = 4; // 우, 윗쪽 좌상 > 상하좌우
												break;
											case 5:
												iprmindex = 4; // 우, 윗쪽 우상 > 상하좌우
												break;
											case 6:
												iprmindex = 4; // 우, 윗쪽 우하 > 상하좌우
												break;
											default:
												if (k < m_alPuzInfo[i,j13].Count-1){
													switch (pPZ.iPuzzleMilkDir){
													default:
														iInDir = 0; // 상하좌우
														break;
													case 1:
														iInDir = 2; // 하좌우상
														break;
													case 2:
														iInDir = 1; // 상좌우하
														break;
													case 3:
														iInDir = 4; // 우상하좌
														break;
													case 4:
														iInDir = 3; // 좌상하우
														break;
													}
													xmilk = m_alPuzInfo[i,j13][k+1].iPuzzleTileX-pPZ.iPuzzleTileX;
													ymilk = m_alPuzInfo[i,j13][k+1].iPuzzleTileY-pPZ.iPuzzleTileY;
													if (xmilk == 0 && ymilk < 0){ // 아래쪽에 위치
														iIndexM = 2;
													}
													else if (xmilk == 0 && ymilk > 0){ // 위쪽에 위치
														iIndexM = 1;
													}
													else if (xmilk > 0 && ymilk == 0){ // 오른쪽에 위치
														iIndexM = 4;
													}
													else if (xmilk < 0 && ymilk == 0){ // 왼쪽에 위치
														iIndexM = 3;
													}
													switch (pPZ.iPuzzleImgDir){
													case 7: case 9:
														if ((iInDir == 4 && iIndexM == 3) || (iInDir == 3 && iIndexM == 4)){
															iprmindex = 0;
														}
														else {
															iprmindex = 4;
														}
														break;
													case 8: case 10:
														if ((iInDir == 1 && iIndexM == 2) || (iInDir == 2 && iIndexM == 1)){
															iprmindex = 0;
														}
														else {
															iprmindex = 4;
														}
														break;
													case 11:
														if ((iInDir == 4 && iIndexM == 3) || (iInDir == 3 && iIndexM == 4)){
															iprmindex = 0;
														}
														else if ((iInDir == 1 && iIndexM == 2) || (iInDir == 2 && iIndexM == 1)){
															iprmindex = 0;
														}
														else {
															iprmindex = 4;
														}
														break;
													}
												}
												break;
											}
											
											BM_cGameController._sPuzzlePassMilk sp = new BM_cGameController._sPuzzlePassMilk();
											sp.iPuzPassMilkImgN = iprmindex;
											sp.goPuzPassMilk = new GameObject();
											sp.goPuzPassMilk.AddComponent<SpriteRenderer>().sprite = null;
											sp.goPuzPassMilk.GetComponent<SpriteRenderer>().color = BM_GetColorPuzzleMilk(m_PuzzleRootManager[i].iPRManagerInMilk);
											sp.goPuzPassMilk.GetComponent<SpriteRenderer>().sortingOrder = 
												-20010 + (5 + pPZ.iPuzzleLayer*2)*2500;
											sp.goPuzPassMilk.transform.parent = trCellRoot;
											sp.goPuzPassMilk.transform.localScale = new Vector3(1f,1f,1f);
											sp.goPuzPassMilk.transform.localPosition = new Vector3(
												pPZ.iPuzzleTileX*BM_cGameController.TILE_SIZE,
												-pPZ.iPuzzleTileY*BM_cGameController.TILE_SIZE,
												0f);
											sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
												0,0,0));
											
											switch (pPZ.iPuzzleImgDir){
											case 1: case 2: // 위 아래 : 상하좌우
												switch (pPZ.iPuzzleMilkDir){
												case 1:
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-180));
													break;
												case 2: // 상하좌우
													break;
												case 3:
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-270));
													break;
												case 4:
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-90));
													break;
												}
												break;
											case 3:
												switch (pPZ.iPuzzleMilkDir){
												case 3:
													sp.goPuzPassMilk.transform.localScale = new Vector3(-1f,1f,1f);
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-270));
													break;
												case 2:
													break;
												}
												break;
											case 4:
												switch (pPZ.iPuzzleMilkDir){
												case 2:
													sp.goPuzPassMilk.transform.localScale = new Vector3(-1f,1f,1f);
													break;
												case 4:
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-90));
													break;
												}
												break;
											case 5:
												switch (pPZ.iPuzzleMilkDir){
												case 4:
													sp.goPuzPassMilk.transform.localScale = new Vector3(-1f,1f,1f);
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-90));
													break;
												case 1:
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-180));
													break;
												}
												break;
											case 6:
												switch (pPZ.iPuzzleMilkDir){
												case 1:
													sp.goPuzPassMilk.transform.localScale = new Vector3(-1f,1f,1f);
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-180));
													break;
												case 3:
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-270));
													break;
												}
												break;
											// For the same entry/exit pair, this table applies the
											// opposite flow to the reversed one. Example: pair
											// (1,2) stays unrotated here and is rotated -180 in
											// the reversed branch.
											default:
												if (iInDir == 1 && iIndexM == 2){
												}
												else if (iInDir == 2 && iIndexM == 1){
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-180));
												}
												else if (iInDir == 4 && iIndexM == 3){
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-270));
												}
												else if (iInDir == 3 && iIndexM == 4){
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-90));
												}
												else if (iInDir == 3 && iIndexM == 2){
													sp.goPuzPassMilk.transform.localScale = new Vector3(-1f,1f,1f);
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-90));
												}
												else if (iInDir == 2 && iIndexM == 3){
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-180));
												}
												else if (iInDir == 4 && iIndexM == 2){
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-270));
												}
												else if (iInDir == 2 && iIndexM == 4){
													sp.goPuzPassMilk.transform.localScale = new Vector3(-1f,1f,1f);
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-180));
												}
												else if (iInDir == 1 && iIndexM == 4){
												}
												else if (iInDir == 4 && iIndexM == 1){
													sp.goPuzPassMilk.transform.localScale = new Vector3(-1f,1f,1f);
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-270));
												}
												else if (iInDir == 3 && iIndexM == 1){
													sp.goPuzPassMilk.transform.localRotation = Quaternion.Euler(new Vector3(
														0,0,-90));
												}
												else if (iInDir == 1 && iIndexM == 3){
													sp.goPuzPassMilk.transform.localScale = new Vector3(-1f,1f,1f);
												}
												break;
											}

											m_PuzzleRootManager[i].asPuzPassMilk[j13,k] = sp;
										}
										else {
											break;
										}
									}
								}
							}
						}
						else {
							// Each call shows frame iPuzPassMilkImgN + cnt % 4 on the current
							// piece and then advances cnt. cnt isn't reset between pieces, so each
							// piece gets exactly four calls. Example: piece 0 shows its base +
							// 0..3 at cnt 0..3; cnt reaching 4 moves to piece 1, which shows its
							// own base + 0..3 at cnt 4..7.
							pPR = m_PuzzleRootManager[i];
							if (pPR.aiPRManagerMilkAniCurOrder[j13] < pPR.aiPRManagerOpenIndex[j13]) {
								iprm = pPR.asPuzPassMilk[j13,pPR.aiPRManagerMilkAniCurOrder[j13]].iPuzPassMilkImgN + pPR.aiPRManagerMilkAniCnt[j13]%4;

								pPR.asPuzPassMilk[j13,
								                  pPR.aiPRManagerMilkAniCurOrder[j13]].goPuzPassMilk.GetComponent<SpriteRenderer>().sprite = m_asprPuzzleMilkAni[iprm];

								pPR.aiPRManagerMilkAniCnt[j13]++;
								if (pPR.aiPRManagerMilkAniCnt[j13] >= 4*
								    (pPR.aiPRManagerMilkAniCurOrder[j13]+1)){
									// Each piece change plays sound 18. Once the current piece
									// passes the open count, the lane's milk is pushed to a
									// neighbouring cell.
									MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(18,0,false);
									pPR.aiPRManagerMilkAniCurOrder[j13]++;

									if (pPR.aiPRManagerMilkAniCurOrder[j13] >= 
									    pPR.aiPRManagerOpenIndex[j13]){
										// A reversed lane ends at its first piece. For image
										// directions outside 3 to 6, iIndexM is the side opposite
										// that piece's milk direction, which is the side its
										// starting milk lay on; 3 to 6 use mapped sides. iMove,
										// the opposite of iIndexM, goes to BM_CreateSpreadMilkObj.
										if (m_PuzzleRootManager[i].abPRManagerReverseMilk[j13] == true){
											pPZ = m_alPuzInfo[i,j13][0];

											switch (pPZ.iPuzzleImgDir){
											default:
												switch (pPZ.iPuzzleMilkDir){ // 위 아래 좌우 , 상하좌우
												default:
													iIndexM = 0; // 상하좌우
													break;
												case 1:
													iIndexM = 2; // 하 상 > 좌우
													break;
												case 2:
													iIndexM = 1; // 상 하 > 좌우
													break;
												case 3:
													iIndexM = 4; // 우 좌 > 상하
													break;
												case 4:
													iIndexM = 3; // 좌 우 > 상하
													break;
												}
												break;
											case 3:
												switch (pPZ.iPuzzleMilkDir){ // 우상하좌 , 상하좌우
												case 2:
													iIndexM = 1; // 우 하 좌 상 : 하 상 : 우 좌
													break;
												case 3:
													iIndexM = 4; // 우 하 좌 상 : 상 하 : 좌 우
													break;
												}
												break;
											case 4:
												switch (pPZ.iPuzzleMilkDir){ // 좌상하우 , 상하좌우
												case 2:
													iIndexM = 1; // 좌 하 우 상 : 하 상 : 우 좌
													break;
												case 4:
													iIndexM = 3; // 좌 하 우 상 : 상 하 : 좌 우
													break;
												}
												break;
											case 5:
												switch (pPZ.iPuzzleMilkDir){ // 우상좌하 , 상하좌우
												case 1:
													iIndexM = 2;
													break;
												case 4:
													iIndexM = 3;
													break;
												}
												break;
											case 6:
												switch (pPZ.iPuzzleMilkDir){ // 하좌우상 , 상하좌우
												case 1:
													iIndexM = 2;
													break;
												case 3:
													iIndexM = 4;
													break;
												}
												break;
											}

											switch (iIndexM){
											default:
												iMove = 0;
												break;
											case 1:
												iMove = 2;
												break;
											case 2:
												iMove = 1;
												break;
											case 3:
												iMove = 4;
												break;
											case 4:
												iMove = 3;
												break;
											}

											switch (iIndexM){
											case 1:
												ix2 = pPZ.iPuzzleTileX; iy2 = pPZ.iPuzzleTileY+1;
												break;
											case 2:
												ix2 = pPZ.iPuzzleTileX; iy2 = pPZ.iPuzzleTileY-1;
												break;
											case 3:
												ix2 = pPZ.iPuzzleTileX-1; iy2 = pPZ.iPuzzleTileY;
												break;
											case 4:
												ix2 = pPZ.iPuzzleTileX+1; iy2 = pPZ.iPuzzleTileY;
												break;
											}
											// In mission kind 1, a target cell already holding a
											// different milk index starts a mix coroutine. In
											// every case the cell is then set to the current
											// success milk, flagged in layer 1 of
											// m_aiCheckSpreadMilk, and given a spread-milk object
											// with 0.4f passed in.
											if (m_iMissionKind == 1 && m_asTile[iy2,ix2].i3K_1 > 0 && m_asTile[iy2,ix2].i3K_1 != m_iCurSucMilkIndex){ // 다른우유면
												StartCoroutine(BM_coSetMixMilk(iy2, ix2));
											}
											m_asTile[iy2,ix2].i3K_1 = m_iCurSucMilkIndex;
											m_aiCheckSpreadMilk[1,iy2,ix2] = 1;
											BM_CreateSpreadMilkObj(iy2,ix2,pPZ.iPuzzleTileY,
											                       pPZ.iPuzzleTileX,1,m_iCurSucMilkIndex,iMove,0.4f);
										}
										else {
											// A forward lane ends at its last open piece and
											// targets the same neighbour that the completion step
											// computed, using the same direction mapping.
											bool bFindSpread = false;
											pPZ = m_alPuzInfo[i,j13][pPR.aiPRManagerOpenIndex[j13]-1];

											switch (pPZ.iPuzzleImgDir){
											case 1: case 2: default:
												iIndexM = pPZ.iPuzzleMilkDir; // 위 아래 상하좌우
												break;
											case 3:
												switch (pPZ.iPuzzleMilkDir){
												case 2:
													iIndexM = 4; // 왼쪽 오른쪽 상하좌우
													break;
												case 3:
													iIndexM = 1; // 오른쪽 아래 상하좌우
													break;
												default:
													break;
												}
												break;
											case 4:
												switch (pPZ.iPuzzleMilkDir){
												case 2:
													iIndexM = 3; // 왼쪽 위 상하좌우
													break;
												case 4:
													iIndexM = 1; // 오른쪽 위 상하좌우
													break;
												default:
													break;
												}
												break;
											case 5:
												switch (pPZ.iPuzzleMilkDir){
												case 1:
													iIndexM = 3; // 오른쪽 위 상하좌우
													break;
												case 4:
													iIndexM = 2; // 오른쪽 아래 상하좌우
													break;
												default:
													break;
												}
												break;
											case 6:
												switch (pPZ.iPuzzleMilkDir){
												case 3:
													iIndexM = 2; // 왼쪽 아래 상하좌우
													break;
												case 1:
													iIndexM = 4; // 왼쪽 위 상하좌우
													break;
												default:
													break;
												}
												break;
											}

											switch (iIndexM){
											case 1:
												ix2 = pPZ.iPuzzleTileX; iy2 = pPZ.iPuzzleTileY+1;
												break;
											case 2:
												ix2 = pPZ.iPuzzleTileX; iy2 = pPZ.iPuzzleTileY-1;
												break;
											case 3:
												ix2 = pPZ.iPuzzleTileX-1; iy2 = pPZ.iPuzzleTileY;
												break;
											case 4:
												ix2 = pPZ.iPuzzleTileX+1; iy2 = pPZ.iPuzzleTileY;
												break;
											}
											// In mission kind 1, current-success milk already at
											// the target turns the lane around. A mix coroutine
											// starts, the lane is flagged reversed, and its pass
											// counter is set to 8. The build step then reruns with
											// the reversed layout when the counter next equals
											// eSCOOKIE_3X3_RAINBOW, provided that value is above
											// 8.
											if (m_iMissionKind == 1){
												for (int girl=0; girl<m_lSpreadMilk.Count; girl++){
													if (m_lSpreadMilk[girl].iy == iy2 && m_lSpreadMilk[girl].ix == ix2){
														if(m_lSpreadMilk[girl].iMilkIndex == m_iCurSucMilkIndex){
															bFindSpread = true;
															break;
														}
													}
												}
											}
											if (bFindSpread){
												StartCoroutine(BM_coSetMixMilk(iy2, ix2));
												pPR.abPRManagerReverseMilk[j13] = true; // 좌/상으로 이동
												pPR.aiPRManagerMilkPassProcCnt[j13] = 8;
											}
											else {
												// Otherwise the target takes the route's own milk
												// and is flagged in m_aiCheckSpreadMilk. A
												// spread-milk object is created only when
												// BM_IsMovingMilkTile accepts the cell.
												m_asTile[iy2,ix2].i3K_1 = pPR.iPRManagerInMilk;
												m_aiCheckSpreadMilk[1,iy2,ix2] = 1;

												if (BM_IsMovingMilkTile(iy2,ix2)){
													BM_CreateSpreadMilkObj(iy2,ix2,pPZ.iPuzzleTileY,
													                       pPZ.iPuzzleTileX,1,pPR.iPRManagerInMilk,iMove,0.4f);
												}
											}
										}
									}
								}
								// Stores pPR back into the route slot so the counters updated
								// through it carry into the next call.
								m_PuzzleRootManager[i] = pPR;
							}
						}
					}
				}
			}
		}

		// Showtime check for mission kind 0. bChk1 stays true only if every route with lane-0
		// pieces is complete and each of its 16 lanes has animated all its open pieces. With no
		// such routes it also stays true, so only the conditions below decide.
		if (m_iMissionKind == 0 && m_bPRMCheckBossCrazy != true){
			bool bChk1 = true;
			for (int i=0; i<50; i++){
				if (m_alPuzInfo[i,0].Count > 0){
					pPR = m_PuzzleRootManager[i];
					if (pPR.bPRManagerComplete){
						for (int k=0; k<16; k++){
							if (pPR.aiPRManagerMilkAniCurOrder[k] < pPR.aiPRManagerOpenIndex[k]){
								bChk1 = false;
								break;
							}
						}
					}
					else {
						bChk1 = false;
						break;
					}
				}
			}
			if (bChk1){
				// Showtime 16 starts only for boss deck 18 and only while no showtime is playing.
				if (m_iMissionKind == 0 && sIngameBossChar.aiCharDeck == 18 
				    && bShowtimePlay == false){
					BM_SetShowtime(16,true);
				}
			}
		}
	}
}

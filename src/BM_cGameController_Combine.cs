/*
 * Damages or clears one obstacle on a single board cell, picked by a kind code, and reports
 * whether anything was hit. Each cell in m_asTile carries a ground-layer counter (i4B_123, drawn
 * on layer 2) and an item-layer counter (i6B_123, drawn on layer 3). A hit lowers, steps or resets
 * a counter, swaps the sprite through BM_SetBlockImg, adds score and starts sound and effect
 * coroutines. Kind 1 calls kind 2 on the four neighbours, and kind 2 falls through to ground
 * obstacles and kind 3 when no item is hit. After any hit, the method checks duck rescue in
 * mission kind 2, pulls milk in from neighbouring pipes, and hides layer 4 on moving-milk tiles
 * that are not spawn tiles.
 */
using UnityEngine;
public partial class BM_cGameController : MonoSingleton<BM_cGameController> {
	/// <summary>
	/// The board is indexed [row, column], so nSelIdx2 is the row and nSelIdx1 the column
	/// throughout. Returns true only when this call itself hit something, and the whole after-hit
	/// section at the end runs only then. Besides the values in the trailing note, iDieHow 9 is
	/// read by kind 8 and iDieHow 2 stops the re-creation after a value-25 ground block clears.
	/// </summary>
	public bool BM_RemoveTileBlock(int iKind, int nSelIdx2, int nSelIdx1, int iDieHow = 0) {		// iDieHow:0(default),1(one cell), 2(item Cookie3x3 clear)
		Sprite spr;
		bool bSucBomb = false;

		// Holds either a remaining counter or a sprite index into m_asprBlocks, depending on the
		// branch.
		int iBlockBlock = 0;
		int iClipImgNum = 0;
		int iLayerCompare = 0;
		// selx and sely are reused: as grid cells in the neighbour and duck loops, and as pixel
		// positions (column * TILE_SIZE, -row * TILE_SIZE) for effects.
		int selx = 0;
		int sely = 0;
		switch(iKind) {
		case 0:{
				// Ground counters 1 to 3 are layered blocks that lose one layer per hit.
				if(m_asTile[nSelIdx2, nSelIdx1].i4B_123 > 0 && m_asTile[nSelIdx2, nSelIdx1].i4B_123 <= 3) {
					MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(30, 0, false);
					// Called with the sprite of the current level, before the counter is lowered.
					BM_CheckMirrorData(nSelIdx2, nSelIdx1, m_asprBlocks[m_asTile[nSelIdx2, nSelIdx1].i4B_123]);
					iLayerCompare = 2;	// ground layer in block tile
					BM_SetPlayScore(SCORE_BLOCK);
					bSucBomb = true;
					
					m_asTile[nSelIdx2, nSelIdx1].i4B_123--;
					iBlockBlock = m_asTile[nSelIdx2, nSelIdx1].i4B_123;
					// Example: counter 3 drops to 2, so the effect is 52 + 2 = 54 and the sprite
					// becomes m_asprBlocks[2]. When it reaches 0, the effect is 55 if the layer
					// was showing sprite 103 and 52 otherwise.
					if(iBlockBlock == 0) {
						if(m_asBlockObj[nSelIdx2, nSelIdx1].asprrdrLayer[iLayerCompare].sprite == m_asprBlocks[103]) {
							iClipImgNum = 3;
						} else {
							iClipImgNum = 0;
						}
					} else {
						iClipImgNum = iBlockBlock;
					}
					selx = nSelIdx1 * TILE_SIZE;
					sely = -nSelIdx2 * TILE_SIZE;
					StartCoroutine(BM_CoStartInGameEf(52 + iClipImgNum, null, -1, -1, selx, sely));
					if(iBlockBlock == 0) {
						spr = null;
					} else {
						spr = m_asprBlocks[iBlockBlock];
					}
					BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayerCompare, spr);
					m_bCheckStartSpreadMilk = true;
					// In mission kind 2 the last remaining layer is drawn with sprite 103 instead
					// of m_asprBlocks[1]. That is why the zero case above looks for sprite 103.
					if(m_iMissionKind == 2 && m_asTile[nSelIdx2, nSelIdx1].i4B_123 == 1) {
						BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayerCompare, m_asprBlocks[103]);
					}
				}
			}
			break;
		case 1:	{	// around 4 cell color items
				if(iDieHow == 1) break;	// one cell process in multi item

				// The order matches the direction numbers 1 to 4 (down, up, left, right) that the
				// pipe code below also uses.
				for(int i = 1; i <= 4; i++) {
					switch(i) {
					case 1: selx = nSelIdx1; sely = nSelIdx2 + 1; break;	// down
					case 2: selx = nSelIdx1; sely = nSelIdx2 - 1; break;	// up
					case 3: selx = nSelIdx1 - 1; sely = nSelIdx2; break;	// left
					case 4: selx = nSelIdx1 + 1; sely = nSelIdx2; break;	// right
					}
					// Only neighbours inside the 9 by 9 window starting at column m_iStartTile1
					// and row m_iStartTile2 are hit, which keeps edge cells from indexing outside
					// the window.
					if(selx < m_iStartTile1 || selx >= m_iStartTile1 + 9) continue;
					if(sely < m_iStartTile2 || sely >= m_iStartTile2 + 9) continue;
					// Arguments go in as (row, column). Each neighbour call that hits runs its own
					// after-hit section, and the caller then runs the section again for the centre
					// cell.
					if(BM_RemoveTileBlock(2, sely, selx, 0)) {
						bSucBomb = true;
					}
				}
			}
			break;
		case 2:	{
				// Item counters 1 to 5 map to sprites 26 to 30. Example: 3 uses sprite 28 and
				// effect 66, then drops to 2 and shows sprite 27. At 1 the item is removed.
				if((m_asTile[nSelIdx2, nSelIdx1].i6B_123 >= 1 && m_asTile[nSelIdx2, nSelIdx1].i6B_123 <= 5)) {
					iBlockBlock = 26 + m_asTile[nSelIdx2, nSelIdx1].i6B_123 - 1;
					BM_CheckMirrorData(nSelIdx2, nSelIdx1, m_asprBlocks[iBlockBlock]);
					iLayerCompare = 3;
					MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(34, 0, false);
					selx = nSelIdx1 * TILE_SIZE;
					sely = -nSelIdx2 * TILE_SIZE;
					switch(m_asTile[nSelIdx2, nSelIdx1].i6B_123) {
					case 1:
					default: StartCoroutine(BM_CoStartInGameEf(68, null, -1, -1, selx, sely)); break;
					case 2: StartCoroutine(BM_CoStartInGameEf(67, null, -1, -1, selx, sely)); break;
					case 3: StartCoroutine(BM_CoStartInGameEf(66, null, -1, -1, selx, sely)); break;
					case 4: StartCoroutine(BM_CoStartInGameEf(66, null, -1, -1, selx, sely)); break;
					case 5: StartCoroutine(BM_CoStartInGameEf(65, null, -1, -1, selx, sely)); break;
					}
					BM_SetPlayScore(SCORE_BLOCK);
					bSucBomb = true;

					m_asTile[nSelIdx2, nSelIdx1].i6B_123--;
					if(m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 0) {
						spr = null;
					} else {
						iBlockBlock = 26 + m_asTile[nSelIdx2, nSelIdx1].i6B_123 - 1;
						spr = m_asprBlocks[iBlockBlock];
					}
					BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayerCompare, spr);

				} else if(m_asTile[nSelIdx2, nSelIdx1].i6B_123 >= 11 && m_asTile[nSelIdx2, nSelIdx1].i6B_123 <= 16) {
					iBlockBlock = 186 + m_asTile[nSelIdx2, nSelIdx1].i6B_123 - 11;
					BM_CheckMirrorData(nSelIdx2, nSelIdx1, m_asprBlocks[iBlockBlock]);
					iLayerCompare = 3;
					MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(57, 0, false);
					selx = nSelIdx1 * TILE_SIZE;
					sely = -nSelIdx2 * TILE_SIZE;
					switch(m_asTile[nSelIdx2, nSelIdx1].i6B_123) {
					case 11:
					case 12:
					case 13:
					case 14:
					default: StartCoroutine(BM_CoStartInGameEf(108, null, -1, -1, selx, sely)); break;
					case 15:
					case 16: StartCoroutine(BM_CoStartInGameEf(109, null, -1, -1, selx, sely)); break;
					}
					BM_SetPlayScore(SCORE_BLOCK);
					bSucBomb = true;
					
					m_asTile[nSelIdx2, nSelIdx1].i6B_123 -= 1;
					if(m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 10) {
						m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 0;
						spr = null;
						if(m_acCookie[nSelIdx2, nSelIdx1] != null) {
							m_acCookie[nSelIdx2, nSelIdx1].iMatching = 2;
						}
					} else {
						iBlockBlock = 186 + m_asTile[nSelIdx2, nSelIdx1].i6B_123 - 11;
						spr = m_asprBlocks[iBlockBlock];
					}
					BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayerCompare, spr);
				}

				// Ground obstacles are tried only when no item-layer obstacle was hit.
				if(!bSucBomb) {
					// Ground value 7 first offers the hit to kind 3 on the same cell. If kind 3
					// succeeds, this call still returns false and skips its after-hit section.
					if(m_asTile[nSelIdx2, nSelIdx1].i4B_123 == 7) {
						if(!BM_RemoveTileBlock(3, nSelIdx2, nSelIdx1, 0)) {
							MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(22, 0, false);
							BM_CheckMirrorData(nSelIdx2, nSelIdx1, m_asprBlocks[8]);
							iLayerCompare = 2;
							selx = nSelIdx1 * TILE_SIZE;
							sely = -nSelIdx2 * TILE_SIZE;
							StartCoroutine(BM_CoStartInGameEf(5, null, -1, -1, selx, sely));
							BM_SetPlayScore(SCORE_BLOCK);
							bSucBomb = true;
							
							m_asTile[nSelIdx2, nSelIdx1].i4B_123 = 0;
							BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayerCompare, null);
							m_iCheckCheeseCnt = 1;
							// Each cleared value-7 block lowers m_iMaxCheeseCnt, and mission kind
							// 4 shows the new count in the UI.
							m_iMaxCheeseCnt--;
							if(m_iMissionKind == 4) {
								MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetCountNum(0, m_iMaxCheeseCnt);
							}
						}
					} else if((m_asTile[nSelIdx2, nSelIdx1].i4B_123 >= 17 && m_asTile[nSelIdx2, nSelIdx1].i4B_123 <= 20)) {
						if(m_asTile[nSelIdx2, nSelIdx1].i4B_123 < 20) {
							for(int z = 0; z < m_lMugInfo.Count; z++) {
								if(m_lMugInfo[z].iy == nSelIdx2) {
									if(m_lMugInfo[z].ix == nSelIdx1) {
										MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(35, 0, false);
										BM_SetPlayScore(SCORE_BLOCK);
										bSucBomb = true;

										m_asTile[nSelIdx2, nSelIdx1].i4B_123++;
										// During the tutorial step eSCOOKIE_CHGC_RAINBOW, one hit
										// jumps straight to 20.
										if((MonoSingleton<BM_cAppController>.Instance.m_bTutorial) &&
											(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx == eSCOOKIE_CHGC_RAINBOW)) {
											m_asTile[nSelIdx2, nSelIdx1].i4B_123 = 20;
										}
										StartCoroutine(coMugAni(z));
										selx = nSelIdx1 * TILE_SIZE;
										sely = -nSelIdx2 * TILE_SIZE;
										// Effect 86 gets the mug index z only when the value has
										// reached 20.
										if(m_asTile[nSelIdx2, nSelIdx1].i4B_123 == 20) {
											StartCoroutine(BM_CoStartInGameEf(86, null, z, -1, selx, sely));
										}
										break;
									}
								}
							}
						}
					} else if(m_asTile[nSelIdx2, nSelIdx1].i4B_123 >= 21 && m_asTile[nSelIdx2, nSelIdx1].i4B_123 <= 23) {
						iLayerCompare = 2;
						if(m_asTile[nSelIdx2, nSelIdx1].i4B_123 == 21) {
							m_asTile[nSelIdx2, nSelIdx1].i4B_123 = 0;
							BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayerCompare, null);
							iLayerCompare = 1;
							BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayerCompare, null);
							BM_SetPlayScore(1500);
							// These positions come from BM_PosCookie2Char in UI space, unlike the
							// TILE_SIZE pixel positions used elsewhere, because the object is
							// parented under the in-game UI.
							float fAddX = BM_PosCookie2Char(0, nSelIdx1, AdjustCookieCharUIPosGap(4));
							float fAddY = BM_PosCookie2Char(1, nSelIdx2, AdjustCookieCharUIPosGap(5));

							GameObject go;
							Vector3 goPosition;
							int iUISprite = 0;
							iUISprite = 269;
							go = MonoSingleton<BM_cUI_Ingame>.Instance.TransformMissionObject(out goPosition, iUISprite, 0, false);
							// Layer 5 is Unity's built-in UI layer.
							go.layer = 5;
							go.transform.localPosition = new Vector3(fAddX, fAddY, 0);
							go.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
							go.transform.localScale = new Vector3(1, 1, 1);
							MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(3, 0, false);
							StartCoroutine(BM_CoStartFlyObjectEf(go, 6, m_iIngameMapNum, 2, goPosition.x, goPosition.y, 1, 1.0f, 0.5f));

							selx = (int)BM_PosCookie2Char(0, nSelIdx1, AdjustCookieCharUIPosGap(4));
							sely = (int)BM_PosCookie2Char(1, nSelIdx2, AdjustCookieCharUIPosGap(5));
							StartCoroutine(BM_CoStartInGameEf(CLIP_IMG_SIZE, null, -1, -1, selx, sely));
						} else {
							m_asTile[nSelIdx2, nSelIdx1].i4B_123--;
							switch(m_asTile[nSelIdx2, nSelIdx1].i4B_123) {
							case 21: iBlockBlock = 274; break;
							case 22: iBlockBlock = 275; break;
							}
							BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayerCompare, m_asprBlocks[iBlockBlock]);
							selx = nSelIdx1 * TILE_SIZE;
							sely = -nSelIdx2 * TILE_SIZE;
							StartCoroutine(BM_CoStartInGameEf(TILE_SIZE, null, -1, -1, selx, sely));
						}
						bSucBomb = true;
					} else if(m_asTile[nSelIdx2, nSelIdx1].i4B_123 >= 11 && m_asTile[nSelIdx2, nSelIdx1].i4B_123 <= 16) {
						iLayerCompare = 2;
						selx = nSelIdx1 * TILE_SIZE;
						sely = -nSelIdx2 * TILE_SIZE;
						BM_SetPlayScore(SCORE_BLOCK);
						bSucBomb = true;

						m_asTile[nSelIdx2, nSelIdx1].i4B_123 -= 2;
						if(m_asTile[nSelIdx2, nSelIdx1].i4B_123 < 11) {
							MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(30, 0, false);
							StartCoroutine(BM_CoStartInGameEf(3, null, -1, -1, selx, sely));
							
							m_asTile[nSelIdx2, nSelIdx1].i4B_123 = 0;
							BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayerCompare, null);
							int iIdx1;
							_sMirrorInfo sMirror;
							// Every mirror entry at this cell is switched off, not only the first
							// one. Each entry is copied to a local, changed and stored back, so
							// the list keeps the change even if _sMirrorInfo is a value type.
							for(iIdx1 = 0; iIdx1 < m_lMirrorInfo.Count; iIdx1++) {
								sMirror = m_lMirrorInfo[iIdx1];
								if(sMirror.iPosy == nSelIdx2 && sMirror.iPosx == nSelIdx1) {
									sMirror.bMirrorLive = false;
									sMirror.lMirrorData.Clear();
									if(sMirror.goMirrorActiveEf != null) {
										Destroy(sMirror.goMirrorActiveEf);
										sMirror.goMirrorActiveEf = null;
									}
									m_lMirrorInfo[iIdx1] = sMirror;
								}
							}
						} else {
							MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(20, 0, false);
							StartCoroutine(BM_CoStartInGameEf(2, null, -1, -1, selx, sely));

							switch(m_asTile[nSelIdx2, nSelIdx1].i4B_123) {
							case 11: iBlockBlock = 10; break;
							case 12: iBlockBlock = 11; break;
							case 13: iBlockBlock = eSCOOKIE_CHGC_3X3; break;
							case 14: iBlockBlock = eSCOOKIE_CHGC_RAINBOW; break;
							case 15: iBlockBlock = eSCOOKIE_3X3_3X3; break;
							case 16: iBlockBlock = eSCOOKIE_3X3_RAINBOW; break;
							}
							BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayerCompare, m_asprBlocks[iBlockBlock]);
						}
					} else if(m_asTile[nSelIdx2, nSelIdx1].i4B_123 == 25) {
						MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(30, 0, false);
						BM_CheckMirrorData(nSelIdx2, nSelIdx1, m_asprBlocks[278]);
						iLayerCompare = 2;
						selx = nSelIdx1 * TILE_SIZE;
						sely = -nSelIdx2 * TILE_SIZE;
						StartCoroutine(BM_CoStartInGameEf(72, null, -1, -1, selx, sely));
						BM_SetPlayScore(SCORE_BLOCK);
						bSucBomb = true;
						
						m_asTile[nSelIdx2, nSelIdx1].i4B_123 = 0;
						BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayerCompare, null);
						if(iDieHow != 2) {
							BM_CreateTileBlock(3, nSelIdx2, nSelIdx1, m_iVolcanoChocoBlockStep, false);
						}
					} else if(m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 23) {
						bool bSucc = false;
						// check slot machine
						for(int z = 0; z < m_lSlotMachineInfo.Count; z++) {
							for(int y = 0; y < 2; y++) {
								// Here sely holds the machine's column (ix) and selx its rows iy
								// and iy + 1, so a machine covers two rows in one column.
								sely = m_lSlotMachineInfo[z].ix;
								selx = m_lSlotMachineInfo[z].iy + y;
								if(m_lSlotMachineInfo[z].bComplete) continue;
								if(nSelIdx1 == sely && nSelIdx2 == selx) {
									_sSlotMachineInfo sSlotMachine = m_lSlotMachineInfo[z];
									sSlotMachine.iSlotMachineAniCnt = 0;
									m_lSlotMachineInfo[z] = sSlotMachine;
									bSucc = true;
									break;
								}
							}
							if(bSucc) break;
						}
					}
				}
			}
			break;
		case 3:	{	// iSelTileType2 check
				// Kind 3 clears item value 6 in one hit. Its 11 to 16 branch behaves the same as
				// the banded item case in kind 2.
				if(m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 6) {
					MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(33, 0, false);
					BM_CheckMirrorData(nSelIdx2, nSelIdx1, m_asprBlocks[31]);
					iLayerCompare = 3;	// item layer in tile
					selx = nSelIdx1 * TILE_SIZE;
					sely = -nSelIdx2 * TILE_SIZE;
					StartCoroutine(BM_CoStartInGameEf(64, null, -1, -1, selx, sely));
					BM_SetPlayScore(SCORE_BLOCK);
					bSucBomb = true;
					
					m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 0;
					BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayerCompare, null);
				} else if(m_asTile[nSelIdx2, nSelIdx1].i6B_123 >= 11 && m_asTile[nSelIdx2, nSelIdx1].i6B_123 <= 16) {
					iBlockBlock = 186 + m_asTile[nSelIdx2, nSelIdx1].i6B_123 - 11;
					BM_CheckMirrorData(nSelIdx2, nSelIdx1, m_asprBlocks[iBlockBlock]);
					iLayerCompare = 3;
					MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(57, 0, false);
					selx = nSelIdx1 * TILE_SIZE;
					sely = -nSelIdx2 * TILE_SIZE;
					switch(m_asTile[nSelIdx2, nSelIdx1].i6B_123) {
					case 11:
					case 12:
					case 13:
					case 14:
					default: StartCoroutine(BM_CoStartInGameEf(108, null, -1, -1, selx, sely)); break;
					case 15:
					case 16: StartCoroutine(BM_CoStartInGameEf(109, null, -1, -1, selx, sely)); break;
					}
					BM_SetPlayScore(SCORE_BLOCK);
					bSucBomb = true;
					
					m_asTile[nSelIdx2, nSelIdx1].i6B_123 -= 1;
					if(m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 10) {
						m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 0;
						spr = null;
						if(m_acCookie[nSelIdx2, nSelIdx1] != null) {
							m_acCookie[nSelIdx2, nSelIdx1].iMatching = 2;
						}
					} else {
						iBlockBlock = 186 + m_asTile[nSelIdx2, nSelIdx1].i6B_123 - 11;
						spr = m_asprBlocks[iBlockBlock];
					}
					BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayerCompare, spr);
				}
			}
			break;
		case 4:	{	// iSelTileType2 check
				// Kind 4 clears item value 7 in one hit.
				if(m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 7) {
					MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(32, 0, false);
					BM_CheckMirrorData(nSelIdx2, nSelIdx1, m_asprBlocks[32]);
					iLayerCompare = 3;	// item layer in tile
					selx = nSelIdx1 * TILE_SIZE;
					sely = -nSelIdx2 * TILE_SIZE;
					StartCoroutine(BM_CoStartInGameEf(62, null, -1, -1, selx, sely));
					BM_SetPlayScore(SCORE_BLOCK);
					bSucBomb = true;
					
					m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 0;
					BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayerCompare, null);
				}
			}
			break;
		case 5:	{
				// Kind 5 matches the ground value against SPAWNRATIO_W, clears it, then calls
				// BM_CreateTileBlock kind 8 with 25 and BM_CheckVolcanoChocoAshActive on the same
				// cell.
				if(m_asTile[nSelIdx2, nSelIdx1].i4B_123 == SPAWNRATIO_W) {
					MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(111, 0, false);
					BM_CheckMirrorData(nSelIdx2, nSelIdx1, m_asprBlocks[277]);
					iLayerCompare = 2;	// iSelTileType1 ground layer
					selx = nSelIdx1 * TILE_SIZE;
					sely = -nSelIdx2 * TILE_SIZE;
					StartCoroutine(BM_SpriteAniSrc(0, 0, selx, sely, 0));
					BM_SetPlayScore(SCORE_BLOCK);
					bSucBomb = true;
					
					m_asTile[nSelIdx2, nSelIdx1].i4B_123 = 0;
					BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayerCompare, null);

					BM_CreateTileBlock(8, nSelIdx2, nSelIdx1, 25, true);
					BM_CheckVolcanoChocoAshActive(nSelIdx2, nSelIdx1, 2);
				}
			}
			break;
		case 6:	{	// iSelTileType2 check
				// Kinds 6, 7, 9 and 10 clear item values SPAWNRATIO_W, 25, 27 and 28 with score
				// only, and no sound or effect.
				if(m_asTile[nSelIdx2, nSelIdx1].i6B_123 == SPAWNRATIO_W) {
					iLayerCompare = 3;	// item layer in tile
					BM_SetPlayScore(SCORE_BLOCK);
					bSucBomb = true;
					
					m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 0;
					BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayerCompare, null);
				}
			}
			break;
		case 7:	{	// iSelTileType2 check
				if(m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 25) {
					iLayerCompare = 3;	// item layer in tile
					BM_SetPlayScore(SCORE_BLOCK);
					bSucBomb = true;
					
					m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 0;
					BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayerCompare, null);
				}
			}
			break;
		case 8:	{	// iSelTileType2 check
				// Value 26 needs two kinds of hit, recorded as two digits of i6B_45. iDieHow 9
				// sets the units digit to 1 and other calls set the tens digit to 1, so 0 becomes
				// 1 then 11 (or 10 then 11). Every hit returns true, but the item clears only at
				// 11.
				if(m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 26) {
					iLayerCompare = 3;	// item layer in tile
					BM_SetPlayScore(SCORE_BLOCK);
					bSucBomb = true;
					if(iDieHow == 9) {
						m_asTile[nSelIdx2, nSelIdx1].i6B_45 = m_asTile[nSelIdx2, nSelIdx1].i6B_45 / 10 * 10 + 1;
					} else {
						m_asTile[nSelIdx2, nSelIdx1].i6B_45 = 10 + m_asTile[nSelIdx2, nSelIdx1].i6B_45 % 10;
					}
					if(m_asTile[nSelIdx2, nSelIdx1].i6B_45 == 11) {
						m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 0;
						BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayerCompare, null);
					}
				}
			}
			break;
		case 9:	{	// iSelTileType2 check
				if(m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 27) {
					iLayerCompare = 3;	// item layer in tile
					BM_SetPlayScore(SCORE_BLOCK);
					bSucBomb = true;
					
					m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 0;
					BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayerCompare, null);
				}
			}
			break;
		case 10: {	// iSelTileType2 check
				if(m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 28) {
					iLayerCompare = 3;	// item layer in tile
					BM_SetPlayScore(SCORE_BLOCK);
					bSucBomb = true;

					m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 0;
					BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayerCompare, null);
				}
			}
			break;
		}

		if(bSucBomb) {
			if(m_iMissionKind == 2) {		// mission, rubber duck
				// Kind 1 does not change its own cell, so it skips the duck check. Each neighbour
				// call has already run its own check.
				if(iKind != 1) {
					// A duck can be freed only when both layers of this cell are empty.
					if(m_asTile[nSelIdx2, nSelIdx1].i4B_123 == 0 && m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 0) {	// tile empty
						int iSucDuckIndex = -1;
						// Finds the first unsaved duck among 100 slots whose square (iDuckSize
						// wide, top-left at iDuckTileX, iDuckTileY) contains this cell. Example:
						// size 2 at (3, 4) covers columns 3 to 4 and rows 4 to 5.
						for(int i = 0; i < 100; i++) {
							if(!m_asDuckInfo[i].bSave && m_asDuckInfo[i].iDuckSize > 0) {
								for(int j = 0; j < m_asDuckInfo[i].iDuckSize; j++) {
									for(int k = 0; k < m_asDuckInfo[i].iDuckSize; k++) {
										selx = m_asDuckInfo[i].iDuckTileX + j;
										sely = m_asDuckInfo[i].iDuckTileY + k;
										if(selx == nSelIdx1 && sely == nSelIdx2) {
											iSucDuckIndex = i;
											break;
										}
									}
									if(iSucDuckIndex != -1) break;
								}
							}
							if(iSucDuckIndex != -1) break;
						}
						if(iSucDuckIndex != -1) {
							bool bNext = false;
							// The duck is saved only when no cell in its square still has a ground
							// counter above 0. Otherwise it waits for a later hit.
							for(int j = 0; j < m_asDuckInfo[iSucDuckIndex].iDuckSize; j++) {
								for(int k = 0; k < m_asDuckInfo[iSucDuckIndex].iDuckSize; k++) {
									selx = m_asDuckInfo[iSucDuckIndex].iDuckTileX + j;
									sely = m_asDuckInfo[iSucDuckIndex].iDuckTileY + k;
									if(m_asTile[sely, selx].i4B_123 > 0) {
										bNext = true;
										break;
									}
								}
								if(bNext) break;
							}
							if(!bNext) {
								iLayerCompare = 1;	// 1 item
								m_asDuckInfo[iSucDuckIndex].bSave = true;
								BM_SetPlayScore(1500);
								selx = m_asDuckInfo[iSucDuckIndex].iDuckTileX;
								sely = m_asDuckInfo[iSucDuckIndex].iDuckTileY;
								// Only layer 1 of the duck's top-left cell is cleared.
								BM_SetBlockImg(sely, selx, iLayerCompare, null);
								
								float fAddX = BM_PosCookie2Char(0, selx, AdjustCookieCharUIPosGap(4));
								float fAddY = BM_PosCookie2Char(1, sely, AdjustCookieCharUIPosGap(5));
								
								GameObject go;
								
								Vector3 goPosition;
								int iUISprite = 0;
								// iDuckImgN picks the UI sprite, and values outside 1 to 5 leave
								// sprite 0.
								switch(m_asDuckInfo[iSucDuckIndex].iDuckImgN) {
								case 1: iUISprite = 0; break;
								case 2: iUISprite = 100; break;
								case 3: iUISprite = MAX_EFF_CHAR_CNT; break;
								case 4: iUISprite = 102; break;
								case 5: iUISprite = 142; break;
								}
								go = MonoSingleton<BM_cUI_Ingame>.Instance.TransformMissionObject(out goPosition, iUISprite, m_iIngameMapNum,  false);
								int iTileSize = m_asDuckInfo[iSucDuckIndex].iDuckSize;
								// Scale is size / 6, so a size-3 duck is drawn at half scale.
								go.transform.localScale = new Vector3((float)iTileSize / 6.0f, (float)iTileSize / 6.0f, 1);
								go.transform.localPosition = new Vector3(fAddX, fAddY, 0);
								Vector3 goLocalPosition = go.transform.localPosition;
								// The position is shifted 37 * (size - 1) right and down. Example:
								// size 4 gives 111. Size 1 and sizes above 6 are not shifted.
								switch(iTileSize) {
								case 2: go.transform.localPosition = new Vector3(goLocalPosition.x + 37.0f, goLocalPosition.y - 37.0f, goLocalPosition.z); break;
								case 3: go.transform.localPosition = new Vector3(goLocalPosition.x + 74.0f, goLocalPosition.y - 74.0f, goLocalPosition.z); break;
								case 4: go.transform.localPosition = new Vector3(goLocalPosition.x + 111.0f, goLocalPosition.y - 111.0f, goLocalPosition.z); break;
								case 5: go.transform.localPosition = new Vector3(goLocalPosition.x + 148.0f, goLocalPosition.y - 148.0f, goLocalPosition.z); break;
								case 6: go.transform.localPosition = new Vector3(goLocalPosition.x + 185.0f, goLocalPosition.y - 185.0f, goLocalPosition.z); break;
								}
								
								go.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
								
								// Plays effect 69 on every cell of the square; k walks columns and
								// j walks rows.
								for(int j = 0; j < iTileSize; j++) {
									for(int k = 0; k < iTileSize; k++) {
										fAddX = BM_PosCookie2Char(0, (selx + k), AdjustCookieCharUIPosGap(4));
										fAddY = BM_PosCookie2Char(1, (sely + j), AdjustCookieCharUIPosGap(5));
										StartCoroutine(BM_CoStartInGameEf(69, null, -1, -1, (int)fAddX, (int)fAddY, 0, 0.6f));
									}									
								}
								GameObject objCopy;
								
								// A second copy is parented under the first at its origin and
								// given a looping-style Animation with the clip loaded from
								// Resources, so it moves with the flying object.
								objCopy = MonoSingleton<BM_cUI_Ingame>.Instance.TransformMissionObject(out goPosition, iUISprite, m_iIngameMapNum,  false);

								objCopy.transform.parent = go.transform;
								objCopy.transform.localPosition = new Vector3(0, 0, 0);
								AnimationClip clip = Resources.Load("AnimationClip/Duck_2M_001", typeof(AnimationClip)) as AnimationClip;                       
								objCopy.AddComponent<Animation>();
								objCopy.GetComponent<Animation>().AddClip(clip, clip.name);
								objCopy.GetComponent<Animation>().Play(clip.name);

								MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(3, 0, false);
								// The flight gets 1/6 as a factor, matching the size / 6 scale set
								// above.
								StartCoroutine(BM_CoStartFlyObjectEf(go, 1, m_iIngameMapNum, iTileSize, goPosition.x, goPosition.y, 1, 1.0f / 6.0f, 0.5f));
							}
						}
					}
				}
			}
			// After any hit, milk may flow into this cell from pipes on the four neighbours, using
			// the same direction numbers 1 to 4.
			int r;
			int iPipeX, iPipeY;
			for(int i = 1; i <= 4; i++) {
				switch(i) {
				case 1: selx = nSelIdx1; sely = nSelIdx2 + 1; break;	// down
				case 2: selx = nSelIdx1; sely = nSelIdx2 - 1; break;	// up
				case 3: selx = nSelIdx1 - 1; sely = nSelIdx2; break;	// left
				case 4: selx = nSelIdx1 + 1; sely = nSelIdx2; break;	// right
				}
				if(BM_IsPipeImgTile(sely, selx)) {
					// iD1_34 is a pipe index, with 0 meaning none. It applies only when the pipe's
					// inlet direction equals the side i this neighbour lies on. Milk is then read
					// at the pipe's outlet.
					if( m_asTile[sely, selx].iD1_34 > 0 && m_asPipeInfo[m_asTile[sely, selx].iD1_34].iPipeInDir == i) {
						iPipeX = m_asPipeInfo[m_asTile[sely, selx].iD1_34].iPipeOutTileX;
						iPipeY = m_asPipeInfo[m_asTile[sely, selx].iD1_34].iPipeOutTileY;
						r = BM_CheckPipeMilk(iPipeY, iPipeX, m_asPipeInfo[m_asTile[sely, selx].iD1_34].iPipeOutDir);
						// r of 1 or more is the milk index found. The flow starts from the pipe's
						// inlet tile, with its direction turned by BM_GetBlockBackDir.
						if(r >= 1) {
							iPipeX = m_asPipeInfo[m_asTile[sely, selx].iD1_34].iPipeInTileX;
							iPipeY = m_asPipeInfo[m_asTile[sely, selx].iD1_34].iPipeInTileY;
							if(BM_IsMovingMilkTile(nSelIdx2, nSelIdx1)) {
								bool bGo = false;
								// Milk enters an empty cell (i3K_1 0), or a filled cell only when
								// r equals m_iCurSucMilkIndex, which also starts BM_coSetMixMilk.
								if(m_asTile[nSelIdx2, nSelIdx1].i3K_1 == 0) {
									bGo = true;
								} else if(m_iCurSucMilkIndex == r) {
									bGo = true;
									StartCoroutine(BM_coSetMixMilk(nSelIdx2, nSelIdx1));
								}
								if(bGo) {
									int getDir;
									int src;
									getDir = m_asPipeInfo[m_asTile[sely, selx].iD1_34].iPipeInDir;
									getDir = BM_GetBlockBackDir(getDir, iPipeY, iPipeX);
									// src 0 marks milk matching m_iCurMilkIndex and src 1 any
									// other. It selects the plane of m_aiCheckSpreadMilk that is
									// set for this cell.
									if(m_iCurMilkIndex == r) {
										src = 0;
									} else {
										src = 1;
									}
									m_asTile[nSelIdx2, nSelIdx1].i3K_1 = r;
									m_aiCheckSpreadMilk[src, nSelIdx2, nSelIdx1] = 1;
									BM_CreateSpreadMilkObj(nSelIdx2, nSelIdx1, iPipeY, iPipeX, src, r, getDir, 0.4f);
								}
							}
						}
					}
					// iD1_56 is the reverse case: the pipe's outlet direction, turned back by
					// BM_GetSimpleBackDir, must equal i. Milk is then read at the inlet side and
					// spread from the outlet tile in the outlet direction.
					if( m_asTile[sely, selx].iD1_56 > 0) {
						int checkDirIndex = 0;
						checkDirIndex = BM_GetSimpleBackDir(m_asPipeInfo[m_asTile[sely, selx].iD1_56].iPipeOutDir);
						if(checkDirIndex == i) {
							iPipeX = m_asPipeInfo[m_asTile[sely, selx].iD1_56].iPipeInTileX;
							iPipeY = m_asPipeInfo[m_asTile[sely, selx].iD1_56].iPipeInTileY;
							checkDirIndex = m_asPipeInfo[m_asTile[sely, selx].iD1_56].iPipeInDir;
							checkDirIndex = BM_GetBlockBackDir(checkDirIndex, iPipeY, iPipeX);
							r = BM_CheckPipeMilk(iPipeY, iPipeX, checkDirIndex);
							if(r >= 1) {
								iPipeX = m_asPipeInfo[m_asTile[sely, selx].iD1_56].iPipeOutTileX;
								iPipeY = m_asPipeInfo[m_asTile[sely, selx].iD1_56].iPipeOutTileY;
								checkDirIndex = m_asPipeInfo[m_asTile[sely, selx].iD1_56].iPipeOutDir;
								if(BM_IsMovingMilkTile(nSelIdx2, nSelIdx1)) {
									bool bGo = false;
									if(m_asTile[nSelIdx2, nSelIdx1].i3K_1 == 0) {
										bGo = true;
									} else if(m_iCurSucMilkIndex == r) {
										bGo = true;
										StartCoroutine(BM_coSetMixMilk(nSelIdx2, nSelIdx1));
									}
									if(bGo) {
										int src;
										if(m_iCurMilkIndex == r) {
											src = 0;
										} else {
											src = 1;
										}
										m_asTile[nSelIdx2, nSelIdx1].i3K_1 = r;
										m_aiCheckSpreadMilk[src, nSelIdx2, nSelIdx1] = 1;
										BM_CreateSpreadMilkObj(nSelIdx2, nSelIdx1, iPipeY, iPipeX, src, r, checkDirIndex, 0.4f);
									}
								}
							}
						}
					}
				}
			}

			// On moving-milk tiles that are not spawn tiles, a successful hit hides the layer-4
			// object.
			if(!BM_IsSpawnFromTile(nSelIdx2, nSelIdx1)) {
				if(BM_IsMovingMilkTile(nSelIdx2, nSelIdx1)) {
					iLayerCompare = 4;
					m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[iLayerCompare].gameObject.SetActive(false);
				}
			}
		}
		// The value is false when nothing matched, including kind 1 with iDieHow 1, a mug cell
		// without a mug entry, and slot-machine cells.
		return bSucBomb;
	}
}

/*
 * Runs the flying arrows and the mirrors of a 9x9 tile board as Unity coroutines on the game
 * controller. BM_CoProcess_Arrow runs once per frame. It launches pending arrows and, for each
 * flying arrow, reacts to the tile beneath it: the arrow is destroyed when BM_RemoveTileBlock kind
 * 4 succeeds, mirror tiles reflect it, pipe tiles move it to a linked tile, and other tiles have
 * blocks cleared. BM_SetMovingArrow aims each leg and tweens it. BM_CheckMirrorData records tiles
 * near a live mirror and starts BM_StartMirrorShow's fly-in animation, while BM_CoProcess_Mirror
 * animates mirror tile sprites every 0.02 seconds; list entries are copied out, changed and
 * written back by index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public partial class BM_cGameController : MonoSingleton<BM_cGameController> 
{
	/// <summary>
	/// One pass per frame over m_lArrowInfo; bCheck stays true only when no entry is pending or
	/// flying, and only then is showtime switched off after the loop.
	/// </summary>
	private IEnumerator BM_CoProcess_Arrow()
	{
		Vector3 v3Start = new Vector3();

		int iMvIdx1 = 0, iMvIdx2 = 0;

		// Scratch for the three directions a pipe accepts: its own and the two GetSideDirMoving
		// gives for it.
		int[] iTempDir = new int[3];

		int iDrawX, iDrawY;

		while (true)
		{
			bool bCheck = true;

			for (int i = 0; i < m_lArrowInfo.Count; i++)
			{
				_sArrowInfo sArrowInfo = m_lArrowInfo[i];

				// A positive iArrowActiveCnt marks an arrow waiting to launch; it grows by one per
				// frame and fires once it passes eSCOOKIE_3X3_RAINBOW, so a start value of 1 waits
				// that many frames, and 0 means nothing is pending.
				if (sArrowInfo.iArrowActiveCnt > 0)
				{
					bCheck = false;

					// Any pending or flying arrow keeps showtime on in the eSCOOKIE_3X3_3X3 mode,
					// which is the mode checked before switching it off after the loop.
					if (!bShowtimePlay)
						BM_SetShowtime(eSCOOKIE_3X3_3X3, true);

					sArrowInfo.iArrowActiveCnt++;

					if (sArrowInfo.iArrowActiveCnt > eSCOOKIE_3X3_RAINBOW)
					{
						sArrowInfo.iArrowActiveCnt = 0;

						// The object shown while waiting is removed; the flying arrow built below
						// takes its place.
						if (sArrowInfo.goArrowObjShow != null)
						{
							Destroy(sArrowInfo.goArrowObjShow);
							sArrowInfo.goArrowObjShow = null;
						}

						iMvIdx1 = sArrowInfo.ix;
						iMvIdx2 = sArrowInfo.iy;

						// Tile (x, y) maps to local position (x * TILE_SIZE, -y * TILE_SIZE), so
						// rows grow downward on screen; the same mapping is used throughout.
						iDrawX = iMvIdx1 * TILE_SIZE;
						iDrawY = -iMvIdx2 * TILE_SIZE;

						// The launch tile gets in-game effect 87, and its block layer 3 is set to
						// no sprite before the arrow object appears.
						StartCoroutine(BM_CoStartInGameEf(87, null, -1, -1, iDrawX, iDrawY, 0.0f, 0.0f, 0));

						BM_SetBlockImg(iMvIdx2, iMvIdx1, 3, null);


						// The new arrow is a copy of m_goBlocks under trCookieRoot, placed on its
						// start tile at z 1; BM_SetMovingArrow then aims it and starts its tween.
						sArrowInfo.goArrowObj				= Instantiate(m_goBlocks);
						sArrowInfo.trsArrow						= sArrowInfo.goArrowObj.transform;
						sArrowInfo.trsArrow.parent			= trCookieRoot;
						sArrowInfo.goArrowObj.layer		= 10;
						sArrowInfo.goArrowObj.GetComponent<SpriteRenderer>().sortingOrder		= 0;
						sArrowInfo.goArrowObj.GetComponent<SpriteRenderer>().sprite			= m_asprBlocks[183];
						m_v3SetValue.Set(iMvIdx1 * TILE_SIZE, -iMvIdx2 * TILE_SIZE, 1.0f);
						sArrowInfo.trsArrow.localPosition	= m_v3SetValue;

						// BM_SetMovingArrow reads and writes m_lArrowInfo[i] rather than this
						// local, so the local is stored before the call and reloaded after it; the
						// same pattern recurs for every call below.
						m_lArrowInfo[i] = sArrowInfo;

						BM_SetMovingArrow(i, iMvIdx2, iMvIdx1);

						MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(37, 0.0f, false);

						sArrowInfo = m_lArrowInfo[i];
					}
				}

				// A flying arrow is only tested against tiles once BM_SetMovingArrow has set
				// bStart.
				if (sArrowInfo.goArrowObj)
				{
					bCheck = false;

					if (!bShowtimePlay)
						BM_SetShowtime(eSCOOKIE_3X3_3X3, true);

					if (sArrowInfo.bStart)
					{
						iDrawX = (int)sArrowInfo.trsArrow.localPosition.x;
						iDrawY = (int)sArrowInfo.trsArrow.localPosition.y;
						// The truncated position is shifted by 37 before dividing, so drawX = 3 *
						// TILE_SIZE gives (3 * TILE_SIZE + 37) / TILE_SIZE = 3 as long as
						// TILE_SIZE is over 37; the row uses the negated y the same way.
						int iSelX = (iDrawX + 37) / TILE_SIZE;
						int iSelY = -(iDrawY - 37) / TILE_SIZE;

						// The board is the 9x9 block starting at (m_iStartTile1, m_iStartTile2).
						// An arrow more than two tiles outside it is destroyed, while one inside
						// that two-tile margin keeps flying but is skipped by the two checks
						// below.
						if (iSelX < (m_iStartTile1 - 2) || iSelX >= (m_iStartTile1 + 9 + 2) ||
							iSelY < (m_iStartTile2 - 2) || iSelY >= (m_iStartTile2 + 9 + 2))
						{
							Destroy(sArrowInfo.goArrowObj);
							sArrowInfo.goArrowObj = null;
							continue;
						}

						if (iSelX < m_iStartTile1 || iSelX >= (m_iStartTile1 + 9))
							continue;

						if (iSelY < m_iStartTile2 || iSelY >= (m_iStartTile2 + 9))
							continue;

						// iTarx and iTary remember the last tile acted on, so a tile is handled
						// once per pass even though the arrow stays over it for several frames.
						if (iSelX != sArrowInfo.iTarx || iSelY != sArrowInfo.iTary)
						{
							int iCenX = iSelX * TILE_SIZE;
							int iCenY = -iSelY * TILE_SIZE;

							// The tile only counts once the arrow is strictly within 30 units of
							// its centre on both axes; with the centre at x = 3 * TILE_SIZE, drawX
							// must lie between that value minus 30 and plus 30, exclusive.
							if (iCenX - 30 < iDrawX && iCenX + 30 > iDrawX &&
								iCenY - 30 < iDrawY && iCenY + 30 > iDrawY)
							{
								sArrowInfo.iTarx = iSelX;
								sArrowInfo.iTary = iSelY;

								_sTileInfo sTile = m_asTile[iSelY, iSelX];

								// A true result from kind 4 ends the arrow here; otherwise
								// BM_CheckArrow decides whether the mirror, pipe or clearing rules
								// below apply.
								if (BM_RemoveTileBlock(4, iSelY, iSelX, 0))
								{
									Destroy(sArrowInfo.goArrowObj);
									sArrowInfo.goArrowObj = null;
								}
							// arrow
								else if (!BM_CheckArrow(iSelY, iSelX))							// arrow block collision check
								{
								// mirror
									if (sTile.i4B_123 >= 11 && sTile.i4B_123 <= 16)
									{
										// Tile values 11 to 16 are mirrors; even values (12, 14,
										// 16) take the horizontal case and odd values (11, 13, 15)
										// the vertical one.
										switch (sTile.i4B_123 % 2)
										{
										case 0:			// --
											// Directions, going by BM_SetMovingArrow's offsets: 1
											// down, 2 up, 3 left, 4 right, 5 down-left, 6
											// down-right, 7 up-left, 8 up-right, where down means
											// a larger row. A horizontal mirror flips the vertical
											// part, so 1 and 2, 5 and 7, 6 and 8 swap, while 3 and
											// 4 pass through unchanged.
											switch (sArrowInfo.iArrowDir)
											{
											case 1:
												sArrowInfo.iArrowDir = 2;
												m_lArrowInfo[i] = sArrowInfo;
												BM_SetMovingArrow(i, iSelY, iSelX);
												sArrowInfo = m_lArrowInfo[i];
												break;

											case 2:
												sArrowInfo.iArrowDir = 1;
												m_lArrowInfo[i] = sArrowInfo;
												BM_SetMovingArrow(i, iSelY, iSelX);
												sArrowInfo = m_lArrowInfo[i];
												break;

											case 5:
												sArrowInfo.iArrowDir = 7;
												m_lArrowInfo[i] = sArrowInfo;
												BM_SetMovingArrow(i, iSelY, iSelX);
												sArrowInfo = m_lArrowInfo[i];
												break;

											case 7:
												sArrowInfo.iArrowDir = 5;
												m_lArrowInfo[i] = sArrowInfo;
												BM_SetMovingArrow(i, iSelY, iSelX);
												sArrowInfo = m_lArrowInfo[i];
												break;

											case 8:
												sArrowInfo.iArrowDir = 6;
												m_lArrowInfo[i] = sArrowInfo;
												BM_SetMovingArrow(i, iSelY, iSelX);
												sArrowInfo = m_lArrowInfo[i];
												break;

											case 6:
												sArrowInfo.iArrowDir = 8;
												m_lArrowInfo[i] = sArrowInfo;
												BM_SetMovingArrow(i, iSelY, iSelX);
												sArrowInfo = m_lArrowInfo[i];
												break;
											}
											break;

										case 1:			// |
											// A vertical mirror flips the horizontal part: 3 and
											// 4, 5 and 6, 7 and 8 swap, while 1 and 2 pass
											// through; each bounce restarts the tween from the
											// mirror tile.
											switch (sArrowInfo.iArrowDir)
											{
											case 3:
												sArrowInfo.iArrowDir = 4;
												m_lArrowInfo[i] = sArrowInfo;
												BM_SetMovingArrow(i, iSelY, iSelX);
												sArrowInfo = m_lArrowInfo[i];
												break;

											case 4:
												sArrowInfo.iArrowDir = 3;
												m_lArrowInfo[i] = sArrowInfo;
												BM_SetMovingArrow(i, iSelY, iSelX);
												sArrowInfo = m_lArrowInfo[i];
												break;

											case 5:
												sArrowInfo.iArrowDir = 6;
												m_lArrowInfo[i] = sArrowInfo;
												BM_SetMovingArrow(i, iSelY, iSelX);
												sArrowInfo = m_lArrowInfo[i];
												break;

											case 7:
												sArrowInfo.iArrowDir = 8;
												m_lArrowInfo[i] = sArrowInfo;
												BM_SetMovingArrow(i, iSelY, iSelX);
												sArrowInfo = m_lArrowInfo[i];
												break;

											case 8:
												sArrowInfo.iArrowDir = 7;
												m_lArrowInfo[i] = sArrowInfo;
												BM_SetMovingArrow(i, iSelY, iSelX);
												sArrowInfo = m_lArrowInfo[i];
												break;

											case 6:
												sArrowInfo.iArrowDir = 5;
												m_lArrowInfo[i] = sArrowInfo;
												BM_SetMovingArrow(i, iSelY, iSelX);
												sArrowInfo = m_lArrowInfo[i];
												break;
											}
											break;
										}						
									}
								// pipe
									else if (BM_IsPipeImgTile(iSelY, iSelX))
									{
										// iD1_34 indexes a pipe in m_asPipeInfo. The arrow is
										// taken only if it travels along iPipeInDir or one of its
										// two side directions; it then jumps to the out tile and
										// leaves along iPipeOutDir.
										if (sTile.iD1_34 > 0)
										{
											bool bCheckPipe = false;

											int iPipeDir = m_asPipeInfo[sTile.iD1_34].iPipeInDir;

											iTempDir[0] = iPipeDir;
											iTempDir[1] = GetSideDirMoving(iTempDir[0], 0);
											iTempDir[2] = GetSideDirMoving(iTempDir[0], 1);

											for (int j = 0; j < 3; j++)
											{
												if (iTempDir[j] == sArrowInfo.iArrowDir)
												{
													bCheckPipe = true;
													break;
												}
											}

											if (bCheckPipe)
											{
												iMvIdx1 = m_asPipeInfo[sTile.iD1_34].iPipeOutTileX;
												iMvIdx2 = m_asPipeInfo[sTile.iD1_34].iPipeOutTileY;

												sArrowInfo.ix					= iMvIdx1;
												sArrowInfo.iy					= iMvIdx2;
												sArrowInfo.iArrowDir			= m_asPipeInfo[sTile.iD1_34].iPipeOutDir;
												v3Start.Set(iMvIdx1 * TILE_SIZE, -iMvIdx2 * TILE_SIZE, 0.0f);
												// The transform is moved directly because
												// BM_SetMovingArrow starts later legs from the
												// current position, so the new leg begins on the out
												// tile.
												sArrowInfo.trsArrow.localPosition = v3Start;

												m_lArrowInfo[i] = sArrowInfo;

												BM_SetMovingArrow(i, iMvIdx2, iMvIdx1);

												sArrowInfo = m_lArrowInfo[i];
											}
										}

										// iD1_56 runs a pipe the other way: the accepted
										// directions come from BM_GetBlockBackDir of iPipeOutDir
										// at the out tile, and a match sends the arrow to the in
										// tile along iPipeInDir.
										if (sTile.iD1_56 > 0)
										{
											bool bCheckPipe = false;

											iMvIdx1 = m_asPipeInfo[sTile.iD1_56].iPipeOutTileX;
											iMvIdx2 = m_asPipeInfo[sTile.iD1_56].iPipeOutTileY;

											int iPipeDir = BM_GetBlockBackDir(m_asPipeInfo[sTile.iD1_56].iPipeOutDir, iMvIdx2, iMvIdx1);

											iTempDir[0] = iPipeDir;
											iTempDir[1] = GetSideDirMoving(iTempDir[0], 0);
											iTempDir[2] = GetSideDirMoving(iTempDir[0], 1);

											for (int j = 0; j < 3; j++)
											{
												if (iTempDir[j] == sArrowInfo.iArrowDir)
												{
													bCheckPipe = true;
													break;
												}
											}

											if (bCheckPipe)
											{
												iMvIdx1 = m_asPipeInfo[sTile.iD1_56].iPipeInTileX;
												iMvIdx2 = m_asPipeInfo[sTile.iD1_56].iPipeInTileY;

												sArrowInfo.ix					= iMvIdx1;
												sArrowInfo.iy					= iMvIdx2;
												sArrowInfo.iArrowDir			= m_asPipeInfo[sTile.iD1_56].iPipeInDir;
												v3Start.Set(iMvIdx1 * TILE_SIZE, -iMvIdx2 * TILE_SIZE, 0.0f);
												sArrowInfo.trsArrow.localPosition = v3Start;

												m_lArrowInfo[i] = sArrowInfo;

												BM_SetMovingArrow(i, iMvIdx2, iMvIdx1);

												sArrowInfo = m_lArrowInfo[i];
											}
										}
									}
								// none
									else
									{
									// linear
										while (BM_RemoveTileBlock(0, iSelY, iSelX, 0)) { };
									// slide
										while (BM_RemoveTileBlock(2, iSelY, iSelX, 2)) { };
									// rainbow
										while (BM_RemoveTileBlock(3, iSelY, iSelX, 0)) { };
									}
								}
							}
						}
					}
				}

				// Every path that does not continue ends here and stores the changed entry back.
				m_lArrowInfo[i] = sArrowInfo;
			}


			// showtime off
			if (bCheck && bShowtimePlay && iShowtimeType == eSCOOKIE_3X3_3X3)
				BM_SetShowtime(0, false);

			// The coroutine never ends by itself; it keeps polling every frame even when no arrow
			// exists.
			yield return null;
		}
	}


	/// <summary>
	/// The nTarIdx parameters give the tile the arrow sets off from, and are stored into ix and
	/// iy.
	/// </summary>
	private void BM_SetMovingArrow(int i, int nTarIdx2, int nTarIdx1)
	{
		// Launches, mirror bounces and pipe exits all start a new leg here, so each of them plays
		// sound 36.
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(36, 0.0f, false);

		_sArrowInfo sArrow = m_lArrowInfo[i];

		// Rotations step by 45 degrees to match the direction table; a direction outside 1 to 8
		// leaves both the rotation and the target offset below unchanged.
		switch (sArrow.iArrowDir)
		{
		case 1: sArrow.trsArrow.localRotation = Quaternion.Euler(new Vector3( 0.0f, 0.0f, -0));	break;
		case 2: sArrow.trsArrow.localRotation = Quaternion.Euler(new Vector3( 0.0f, 0.0f, 180));	break;
		case 3: sArrow.trsArrow.localRotation = Quaternion.Euler(new Vector3( 0.0f, 0.0f, -90));	break;
		case 4: sArrow.trsArrow.localRotation = Quaternion.Euler(new Vector3( 0.0f, 0.0f, -270));	break;

		case 5:	sArrow.trsArrow.localRotation = Quaternion.Euler(new Vector3( 0.0f, 0.0f, -45));	break;
		case 7: sArrow.trsArrow.localRotation = Quaternion.Euler(new Vector3( 0.0f, 0.0f, -135));	break;
		case 8: sArrow.trsArrow.localRotation = Quaternion.Euler(new Vector3( 0.0f, 0.0f, -225));	break;
		case 6: sArrow.trsArrow.localRotation = Quaternion.Euler(new Vector3( 0.0f, 0.0f, -315));	break;
		}

		// bStart lets BM_CoProcess_Arrow begin testing tiles under this arrow.
		sArrow.bStart = true;


		sArrow.ix = nTarIdx1;
		sArrow.iy = nTarIdx2;

		// The arrow carries one TweenPosition, added on its first leg and reused for later ones.
		TweenPosition tp = sArrow.goArrowObj.GetComponent<TweenPosition>();

		Vector3 v3Position = new Vector3();
		Vector3 v3Pos = new Vector3();

		// first
		if (tp == null)
		{
			tp = sArrow.goArrowObj.AddComponent<TweenPosition>();

			v3Position.Set(nTarIdx1 * TILE_SIZE, -nTarIdx2 * TILE_SIZE, 0.0f);
			tp.from = v3Position;
			tp.duration = 3.0f;
			tp.PlayForward();

			v3Pos = v3Position;

			// Each leg aims 2 * 666 = 1332 units from the tile, on both axes for diagonals, over 3
			// seconds, so the arrow covers 444 units per second on each moving axis.
			switch (sArrow.iArrowDir)
			{
			case 1: v3Pos.y -= 2 * 666;	break;
			case 2: v3Pos.y += 2 * 666;	break;
			case 3: v3Pos.x -= 2 * 666;	break;
			case 4: v3Pos.x += 2 * 666;	break;

			case 5: v3Pos.x -= 2 * 666;	v3Pos.y -= 2 * 666;	break;
			case 7: v3Pos.x -= 2 * 666;	v3Pos.y += 2 * 666;	break;
			case 8: v3Pos.x += 2 * 666;	v3Pos.y += 2 * 666;	break;
			case 6: v3Pos.x += 2 * 666;	v3Pos.y -= 2 * 666;	break;
			}

			tp.to = v3Pos;
		}
		else
		{
			// Later legs start from where the arrow is now, while the target is still measured
			// from the tile centre, so the leg heads along that tile's line.
			tp.SetStartToCurrentValue();
			tp.ResetToBeginning();
			tp.duration = 3.0f;
			v3Pos.Set(nTarIdx1 * TILE_SIZE, -nTarIdx2 * TILE_SIZE, 0.0f);

			switch (sArrow.iArrowDir)
			{
			case 1: v3Pos.y -= 2 * 666;	break;
			case 2: v3Pos.y += 2 * 666;	break;
			case 3: v3Pos.x -= 2 * 666;	break;
			case 4: v3Pos.x += 2 * 666;	break;

			case 5: v3Pos.x -= 2 * 666;	v3Pos.y -= 2 * 666;	break;
			case 7: v3Pos.x -= 2 * 666;	v3Pos.y += 2 * 666;	break;
			case 8: v3Pos.x += 2 * 666;	v3Pos.y += 2 * 666;	break;
			case 6: v3Pos.x += 2 * 666;	v3Pos.y -= 2 * 666;	break;
			}

			tp.to = v3Pos;
			tp.PlayForward();
		}

		m_lArrowInfo[i] = sArrow;
	}


	/// <summary>
	/// Takes a tile and its sprite. For each live mirror with that tile on its line, within four
	/// tiles, it records the tile once and animates its image flying into the mirror.
	/// </summary>
	private void BM_CheckMirrorData(int nSelIdx2, int nSelIdx1, Sprite sprImg)
	{
		if (m_lMirrorInfo.Count == 0)
			return;

		int nTarIdx1 = 0;
		int nTarIdx2 = 0;

		float fTemX, fTemY;
		bool bLine = false;

		for (int i = 0; i < m_lMirrorInfo.Count; i++)
		{
			bLine = false;

			_sMirrorInfo sMirrorInfo = m_lMirrorInfo[i];

			if (sMirrorInfo.bMirrorLive == false)
				continue;

			// Direction 0 mirrors take tiles on their own row and direction 1 mirrors tiles on
			// their own column, on either side and up to four tiles away.
			if (sMirrorInfo.iMirrorDir == 0)
			{
				if (sMirrorInfo.iPosy == nSelIdx2 && Mathf.Abs(sMirrorInfo.iPosx - nSelIdx1) <= 4)
					bLine = true;
			}
			else if (sMirrorInfo.iMirrorDir == 1)
			{
				if (sMirrorInfo.iPosx == nSelIdx1 && Mathf.Abs(sMirrorInfo.iPosy - nSelIdx2) <= 4)
					bLine = true;
			}

			// The target is the tile reflected through the mirror: a direction-0 mirror at column
			// 4 and a tile at column 2 give 4 + (4 - 2) = 6; a direction-1 mirror at row 5 and a
			// tile at row 7 give 5 - (7 - 5) = 3.
			if (sMirrorInfo.iMirrorDir == 0)
			{
				nTarIdx1 = sMirrorInfo.iPosx + (sMirrorInfo.iPosx - nSelIdx1);
				nTarIdx2 = sMirrorInfo.iPosy;
			}
			else if (sMirrorInfo.iMirrorDir == 1)
			{
				nTarIdx1 = sMirrorInfo.iPosx;
				nTarIdx2 = sMirrorInfo.iPosy - (nSelIdx2 - sMirrorInfo.iPosy);
			}				

			// target range check
			if (nTarIdx1 < m_iStartTile1 || nTarIdx1 >= (m_iStartTile1 + 9))
				continue;

			// Targets off the 9x9 board, with the column checked just above, or on a tile
			// BM_IsBlockTile reports are skipped for this mirror.
			if (nTarIdx2 < m_iStartTile2 || nTarIdx2 >= (m_iStartTile2 + 9))
				continue;

			// block tile
			if (BM_IsBlockTile(nTarIdx2, nTarIdx1))
				continue;


			// ready mirror data
			if (bLine)
			{
				// bLine is reused: from here it means the tile is not yet in lMirrorData, so the
				// same tile is never recorded twice for one mirror.
				bLine = false;

				sMirrorInfo = m_lMirrorInfo[i];

				// no data
				if (sMirrorInfo.lMirrorData.Count == 0)
				{
					bLine = true;
				}
			// same data exist
				else
				{
					bLine = true;

					for (int j = 0; j < sMirrorInfo.lMirrorData.Count; j++)
					{
						if (sMirrorInfo.lMirrorData[j].iSely == nSelIdx2 && sMirrorInfo.lMirrorData[j].iSelx == nSelIdx1)
						{
							bLine = false;
							break;
						}
					}
				}

				if (bLine)
				{
					// The mirror's active effect, kind 19 with the mirror index i, is only started
					// when none is showing yet.
					if (sMirrorInfo.goMirrorActiveEf == null)
					{
						fTemX = sMirrorInfo.iPosx * TILE_SIZE;					// start block mirror ef
						fTemY = -sMirrorInfo.iPosy * TILE_SIZE;
						StartCoroutine(BM_CoStartInGameEf(19, null, i, -1, (int)fTemX, (int)fTemY, 0.0f, 0.0f, 0));
					}

					// The record keeps the selected tile, its reflected target and the tile's
					// current info in sBaseInfo; sModiInfo stays a fresh value.
					_sMirrorData sNewMirrorData  = new _sMirrorData();

					sNewMirrorData.iSely = nSelIdx2;
					sNewMirrorData.iSelx = nSelIdx1;
					sNewMirrorData.iTarx = nTarIdx1;
					sNewMirrorData.iTary = nTarIdx2;
					sNewMirrorData.sBaseInfo = new _sTileInfo();
					sNewMirrorData.sModiInfo = new _sTileInfo();
					sNewMirrorData.sBaseInfo = m_asTile[nSelIdx2, nSelIdx1];
					
					sMirrorInfo.lMirrorData.Add(sNewMirrorData);

					// The image flies from the tile to the mirror itself, not to the reflected
					// target, as kind 0 over 0.5 seconds.
					BM_StartMirrorShow(0, sNewMirrorData.iSely, sNewMirrorData.iSelx, sMirrorInfo.iPosy, sMirrorInfo.iPosx, sprImg, 0.5f);
				}
			}
		}
	}


	/// <summary>
	/// Moves a pooled sprite from the selected tile to the target while it scales and spins;
	/// BM_SelfDestroyPool returns it to the pool after fDurTime, the same duration every tween
	/// uses.
	/// </summary>
	private void BM_StartMirrorShow(int iKind, int iSelIdx2, int iSelIdx1, int iTarIdx2, int iTarIdx1, Sprite sprImg, float fDurTime = 0.5f)
	{
		// The pooled item must carry SpriteRenderer, BM_cSelfDestroy, TweenPosition, TweenScale
		// and TweenRotation, since each is fetched and used without a null check.
		GameObject goBlk = m_opIngameObj.OPool_NewItem();
		goBlk.transform.parent = trCookieRoot;
		goBlk.layer = 10;
		goBlk.GetComponent<SpriteRenderer>().sortingOrder = 0;
		goBlk.GetComponent<SpriteRenderer>().sprite = sprImg;

		// m_v3SetValue is also used by BM_CoProcess_Arrow; Vector3 is a struct, so reusing it for
		// position, from and to leaves earlier assignments intact.
		m_v3SetValue.Set(iSelIdx1 * TILE_SIZE, -iSelIdx2 * TILE_SIZE, 1.0f);
		goBlk.transform.localPosition = m_v3SetValue;
		goBlk.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		goBlk.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
		
		StartCoroutine(goBlk.GetComponent<BM_cSelfDestroy>().BM_SelfDestroyPool(m_opIngameObj, goBlk, fDurTime));

		// move
		TweenPosition tp = goBlk.GetComponent<TweenPosition>();
		// ResetToBeginning clears whatever tween state the pooled object may still hold from an
		// earlier use.
		tp.ResetToBeginning();
		// from
		m_v3SetValue.Set(iSelIdx1 * TILE_SIZE, -iSelIdx2 * TILE_SIZE, 0.0f);
		tp.from = m_v3SetValue;
		// to
		m_v3SetValue.Set(iTarIdx1 * TILE_SIZE, -iTarIdx2 * TILE_SIZE, 0.0f);
		tp.to = m_v3SetValue;
		tp.duration = fDurTime;
		tp.PlayForward();

		// scale
		TweenScale ts = goBlk.GetComponent<TweenScale>();
		ts.ResetToBeginning();

		// Kind 0 shrinks from full to half size and spins from 0 to 360 degrees; any other kind
		// runs both the other way.
		if (iKind == 0)
		{
			ts.from = new Vector3(1.0f, 1.0f, 1.0f);
			ts.to = new Vector3(0.5f, 0.5f, 1.0f);
		}
		else
		{
			ts.from = new Vector3(0.5f, 0.5f, 1.0f);
			ts.to = new Vector3(1.0f, 1.0f, 1.0f);
		}

		ts.duration = fDurTime;
		ts.PlayForward();

		// rotate
		TweenRotation tr = goBlk.GetComponent<TweenRotation>();
		tr.ResetToBeginning();

		tr.mFactor = 0.0f;

		if (iKind == 0)
		{
			tr.from = new Vector3(0.0f, 0.0f, 0.0f);
			tr.to = new Vector3(0.0f, 0.0f, 360.0f);
		}
		else
		{
			tr.from = new Vector3(0.0f, 0.0f, 360.0f);
			tr.to = new Vector3(0.0f, 0.0f, 0.0f);
		}

		tr.duration = fDurTime;
		tr.PlayForward();
	}



	/// <summary>
	/// Animates each mirror's tile sprite once every 0.02 seconds and stops once m_lMirrorInfo is
	/// empty.
	/// </summary>
	private IEnumerator BM_CoProcess_Mirror()
	{
		int iImgN = 0;
		Sprite[] sprTemp = m_asprBlocks;

		// Sprites are written to block layer 2 of the mirror's tile.
		int iLayer = 2;

		while (true)
		{
			if (m_lMirrorInfo.Count == 0)			// game end
				break;

			for (int i = 0; i < m_lMirrorInfo.Count; i++)
			{
				_sMirrorInfo sMirrorInfo = m_lMirrorInfo[i];

				// Only mirrors whose tile still holds a value from 11 to 16 are animated.
				if (m_asTile[sMirrorInfo.iPosy, sMirrorInfo.iPosx].i4B_123 >= 11 &&
					m_asTile[sMirrorInfo.iPosy, sMirrorInfo.iPosx].i4B_123 <= 16)
				{
					int iTmpValue;

					// iMirrorProcCnt is an idle delay: from 0 it skips 99 ticks and animates on
					// the 100th, and a value below 0 skips the wait. At 100 or more it keeps
					// counting and no longer holds the mirror back until it is reset to 0.
					if (sMirrorInfo.iMirrorProcCnt > -1)
					{
						const int iMaxCnt = 100;

						iTmpValue = sMirrorInfo.iMirrorProcCnt;
						sMirrorInfo.iMirrorProcCnt++;

						if (iMaxCnt > sMirrorInfo.iMirrorProcCnt)
						{
							m_lMirrorInfo[i] = sMirrorInfo;
							continue;
						}
					}

					// Type 0 loops five frames starting at sprite 119, or at 137 for tile value
					// 16, then sets the resting sprite and starts a new idle delay; other tile
					// values do nothing under type 0.
					if (sMirrorInfo.iMirrorAniType == 0)			// rainbow
					{
						if (m_asTile[sMirrorInfo.iPosy, sMirrorInfo.iPosx].i4B_123 == eSCOOKIE_3X3_RAINBOW)
						{
							if (sMirrorInfo.iMirrorAniCnt >= 5)
							{
								BM_SetBlockImg(sMirrorInfo.iPosy, sMirrorInfo.iPosx, iLayer, sprTemp[eSCOOKIE_3X3_3X3]);
								sMirrorInfo.iMirrorAniCnt = 0;
								sMirrorInfo.iMirrorProcCnt = 0;
							}
							else
							{
								// An iMirrorAniCnt of 2 shows sprite 121 and leaves the count at
								// 3; at 5 the resting sprite is set instead.
								iImgN = 119 + (iTmpValue = sMirrorInfo.iMirrorAniCnt++);
								BM_SetBlockImg(sMirrorInfo.iPosy, sMirrorInfo.iPosx, iLayer, sprTemp[iImgN]);
							}

							m_lMirrorInfo[i] = sMirrorInfo;
						}
						else if (m_asTile[sMirrorInfo.iPosy, sMirrorInfo.iPosx].i4B_123 == 16)
						{
							if (sMirrorInfo.iMirrorAniCnt >= 5)
							{
								BM_SetBlockImg(sMirrorInfo.iPosy, sMirrorInfo.iPosx, iLayer, sprTemp[eSCOOKIE_3X3_RAINBOW]);
								sMirrorInfo.iMirrorAniCnt = 0;
								sMirrorInfo.iMirrorProcCnt = 0;
							}
							else
							{
								iImgN = 137 + (iTmpValue = sMirrorInfo.iMirrorAniCnt++);
								BM_SetBlockImg(sMirrorInfo.iPosy, sMirrorInfo.iPosx, iLayer, sprTemp[iImgN]);
							}

							m_lMirrorInfo[i] = sMirrorInfo;
						}
					}
					else
					{
						// Any other type plays a one-off sequence: the resting sprite is picked
						// here from the tile value, the frames follow, and the mirror then drops
						// to type 0.
						switch (m_asTile[sMirrorInfo.iPosy, sMirrorInfo.iPosx].i4B_123)
						{
						case 11:
							iImgN = 10;		// -
							break;

						case 12:
							iImgN = 11;		// |
							break;

						case 13:
							iImgN = eSCOOKIE_CHGC_3X3;		// -
							break;

						case 14:
							iImgN = eSCOOKIE_CHGC_RAINBOW;		// |
							break;

						case 15:
							iImgN = eSCOOKIE_3X3_3X3;		// -
							break;

						case 16:
							iImgN = eSCOOKIE_3X3_RAINBOW;		// |
							break;
						}

						// Direction 0 shows frames 106 to 116 and direction 1 shows frames 124 to
						// 134, eleven each; on the twelfth tick the resting sprite is set, the
						// count is cleared and the type becomes 0.
						if (sMirrorInfo.iMirrorDir == 0)						// -
						{
							if (sMirrorInfo.iMirrorAniCnt >= 11)
							{
								BM_SetBlockImg(sMirrorInfo.iPosy, sMirrorInfo.iPosx, iLayer, sprTemp[iImgN]);
								sMirrorInfo.iMirrorAniCnt = 0;
								sMirrorInfo.iMirrorAniType = 0;
							}
							else
							{
								iImgN = 106 + (iTmpValue = sMirrorInfo.iMirrorAniCnt++);
								BM_SetBlockImg(sMirrorInfo.iPosy, sMirrorInfo.iPosx, iLayer, sprTemp[iImgN]);
							}

							m_lMirrorInfo[i] = sMirrorInfo;
						}
						else if (sMirrorInfo.iMirrorDir == 1)					// |
						{
							if (sMirrorInfo.iMirrorAniCnt >= 11)
							{
								BM_SetBlockImg(sMirrorInfo.iPosy, sMirrorInfo.iPosx, iLayer, sprTemp[iImgN]);
								sMirrorInfo.iMirrorAniCnt = 0;
								sMirrorInfo.iMirrorAniType = 0;
							}
							else
							{
								iImgN = 124 + (iTmpValue = sMirrorInfo.iMirrorAniCnt++);
								BM_SetBlockImg(sMirrorInfo.iPosy, sMirrorInfo.iPosx, iLayer, sprTemp[iImgN]);
							}

							m_lMirrorInfo[i] = sMirrorInfo;
						}
					}
				}

			}

			// The wait is timed rather than per frame, so the animation speed does not depend on
			// the frame rate.
			yield return new WaitForSeconds(0.02f);
		}
	}

	/// <summary>
	/// Counts calls in m_iRunCnt and returns true, clearing m_bRunCntCheck, once the count passes
	/// 9999, which is the 10000th call when it starts at 0; the count is not reset here, so later
	/// calls keep returning true.
	/// </summary>
	private bool BM_CheckWhileCnt()
	{
		m_iRunCnt++;

		if (m_iRunCnt > 9999)
		{
			m_bRunCntCheck = false;
			return true;
		}

		return false;
	}
}

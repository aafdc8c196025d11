/*
 * Finds a swap the player can make and shows it as a hint, and also animates spawn-direction
 * arrows and sends matching cookies flying toward a boss character. Process_CheckCookieHint runs
 * each frame. While iCheckHintCnt goes from 1 to 9, each call hands one row of the 9x9 board
 * window to BM_CheckCookieHint. That method builds candidates in m_sTempHint and stores them in
 * m_asCheckCookieHint through BM_AddCheckCookieHint. On row 9 it copies the best candidate into
 * m_sCookieHint, which the driver then displays after a delay, or it answers "no move" with a
 * showtime and a shuffle. Init_CookieHint undoes every visible effect. Process_CheckShowTileDir
 * runs its own timer for the arrows.
 */
using UnityEngine;
using System;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	/// <summary>
	/// Copies m_sTempHint into the first slot of m_asCheckCookieHint whose X and Y are both 0,
	/// which counts as empty. If no slot is empty, the candidate is dropped without notice.
	/// </summary>
	private void BM_AddCheckCookieHint()
	{
		for (int i = 0; i < MAX_CHECKHINT_ARR_CNT; i++)
		{
			if (m_asCheckCookieHint[i].iCookieHintX == 0 && m_asCheckCookieHint[i].iCookieHintY == 0)
			{
				m_asCheckCookieHint[i].iCookieHintSpecialType = m_sTempHint.iCookieHintSpecialType;
				m_asCheckCookieHint[i].iCookieHintX = m_sTempHint.iCookieHintX;
				m_asCheckCookieHint[i].iCookieHintY = m_sTempHint.iCookieHintY;
				m_asCheckCookieHint[i].iCookieHintMvX = m_sTempHint.iCookieHintMvX;
				m_asCheckCookieHint[i].iCookieHintMvY = m_sTempHint.iCookieHintMvY;
				// Copies the mask values into the slot's own array instead of assigning the array,
				// because m_sTempHint is reused for every later candidate.
				for (int i2 = 0; i2 < 5; i2++)
				{
					for (int i3 = 0; i3 < 5; i3++)
					{
						m_asCheckCookieHint[i].abCookieHint[i2, i3] = m_sTempHint.abCookieHint[i2, i3];
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// iProCnt picks board row m_iStartTile2 + iProCnt - 1. For example, with m_iStartTile2 = 3, a
	/// value of 1 scans row 3 and a value of 9 scans row 11. The caller passes 1 through 9 on
	/// successive frames, so the search is spread over nine calls. Row 1 resets the candidate list
	/// and row 9 chooses the final hint.
	/// </summary>
	private void BM_CheckCookieHint(int iProCnt)
	{
		BM_cCookie tempCookie = null;
		int iSwipeType = 0;
		int iProCnt2 = 0;
		int iProCnt3 = 0;
		int iDir = 0;
		bool dontMove = false;
		// On the first row, a window holding fewer than 4 cookies stops the whole search. Setting
		// iCheckHintCnt to -1 fails the caller's "> 0" test.
		if (iProCnt == 1)
		{
			int iCutTileCnt = 0;
			for (int j = m_iStartTile2; j < m_iStartTile2 + 9; j++)
			{
				for (int k = m_iStartTile1; k < m_iStartTile1 + 9; k++)
				{
					if (m_acCookie[j, k] != null)
					{
						iCutTileCnt++;
					}
				}
			}
			if (iCutTileCnt < 4)
			{
				iCheckHintCnt = -1;
				return;
			}
			// Clears every slot so that candidates from an earlier search cannot win this one.
			for (int l = 0; l < MAX_CHECKHINT_ARR_CNT; l++)
			{
				m_asCheckCookieHint[l].iCookieHintSpecialType = 0;
				m_asCheckCookieHint[l].iCookieHintX = 0;
				m_asCheckCookieHint[l].iCookieHintY = 0;
				m_asCheckCookieHint[l].iCookieHintMvX = 0;
				m_asCheckCookieHint[l].iCookieHintMvY = 0;
				Array.Clear(m_asCheckCookieHint[l].abCookieHint, 0, 25);
			}
		}
		else if (iProCnt > 9)
		{
			// Values past 9 lie beyond the window's last row and do nothing.
			return;
		}
		// Resets the published hint on every row, so its type only becomes non-zero when row 9
		// copies a winner. The caller reads that type right after each call. Its mask is copied
		// into each candidate after Check_CookieMathching runs, so it starts cleared here.
		m_sCookieHint.iCookieHintX = -1;
		m_sCookieHint.iCookieHintY = -1;
		m_sCookieHint.iCookieHintMvX = -1;
		m_sCookieHint.iCookieHintMvY = -1;
		m_sCookieHint.iCookieHintSpecialType = 0;
		Array.Clear(m_sCookieHint.abCookieHint, 0, 25);
	
		iSwipeType = 0;
		int i2 = m_iStartTile2 + iProCnt - 1;
		// First pass: pairs a special cookie with an adjacent special cookie, without needing a
		// simulated match.
		for (int m = m_iStartTile1; m < m_iStartTile1 + 9; m++)
		{
			if (m_acCookie[i2, m] != null && BM_IsMovingCookieTile(i2, m))
			{
				int iSpecialType2 = GetCookieSpecialType(m_acCookie[i2, m].eMyKind);
				if (iSpecialType2 != 0)
				{
					for (int n = 1; n <= 4; n++)
					{
						// n = 1..4 looks at the tile one row below, one row above, one column left
						// and one column right of the cookie. iProCnt2 is the neighbour's column
						// and iProCnt3 its row.
						switch (n)
						{
							case 1:
								iProCnt2 = m;
								iProCnt3 = i2 + 1;
								break;
							case 2:
								iProCnt2 = m;
								iProCnt3 = i2 - 1;
								break;
							case 3:
								iProCnt2 = m - 1;
								iProCnt3 = i2;
								break;
							case 4:
								iProCnt2 = m + 1;
								iProCnt3 = i2;
								break;
						}
						// Neighbours outside the 9x9 window are skipped, so the grid is never read
						// outside the window.
						if (iProCnt2 < m_iStartTile1 || iProCnt2 >= m_iStartTile1 + 9)
						{
							continue;
						}
						if (iProCnt3 < m_iStartTile2 || iProCnt3 >= m_iStartTile2 + 9)
						{
							continue;
						}
						if (m_acCookie[iProCnt3, iProCnt2] != null && BM_IsMovingCookieTile(iProCnt3, iProCnt2) && !BM_CheckAddCheckCookieHint(i2, m, iProCnt3, iProCnt2))
						{
							int iSpecialType3 = GetCookieSpecialType(m_acCookie[iProCnt3, iProCnt2].eMyKind);
							// A plain neighbour is allowed through only when this cookie's type is
							// 5. Even then, the check below needs a special neighbour, so this
							// pass records only special-with-special pairs.
							if (iSpecialType2 != 5 && iSpecialType3 == 0)
							{
								continue;
							}
							if (iSpecialType3 != 0)
							{
								// The loop compares the neighbour's type with 5 down to 0, so it
								// records a candidate once when that type is 1 to 5. Higher types
								// never match. Every candidate from this pass gets type 7, the top
								// rank in the final selection.
								for (int j2 = 0; j2 < 6; j2++)
								{
									switch (j2)
									{
										case 0:
											iDir = 5;
											break;
										case 1:
											iDir = 4;
											break;
										case 2:
											iDir = 3;
											break;
										case 3:
											iDir = 2;
											break;
										case 4:
											iDir = 1;
											break;
										case 5:
											iDir = 0;
											break;
									}
									if (iSpecialType3 == iDir)
									{
										iSwipeType = 7;
										m_sTempHint.iCookieHintSpecialType = iSwipeType;
										m_sTempHint.iCookieHintX = m;
										m_sTempHint.iCookieHintY = i2;
										m_sTempHint.iCookieHintMvX = iProCnt2;
										m_sTempHint.iCookieHintMvY = iProCnt3;
										Array.Clear(m_sTempHint.abCookieHint, 0, 25);
										// The mask is centred on the destination tile ([2,2]). The
										// marked second cell is where the moved cookie came from.
										// For example, n = 1 moves to the row below, so the origin
										// sits one row above the destination at [1,2].
										m_sTempHint.abCookieHint[2, 2] = true;
										switch (n)
										{
											case 1:
												m_sTempHint.abCookieHint[1, 2] = true;
												break;
											case 2:
												m_sTempHint.abCookieHint[3, 2] = true;
												break;
											case 3:
												m_sTempHint.abCookieHint[2, 3] = true;
												break;
											case 4:
												m_sTempHint.abCookieHint[2, 1] = true;
												break;
										}
										BM_AddCheckCookieHint();
									}
								}
							}
						}
					}
				}
			}
		}
		// Second pass: tries every movable cookie with each in-window neighbour. It does this by
		// swapping the two in m_acCookie, running the match check at the destination, and swapping
		// back.
		for (int k2 = m_iStartTile1; k2 < m_iStartTile1 + 9; k2++)
		{
			if (m_acCookie[i2, k2] != null && BM_IsMovingCookieTile(i2, k2))
			{
				for (int l2 = 1; l2 <= 4; l2++)
				{
					switch (l2)
					{
						case 1:
							iProCnt2 = k2;
							iProCnt3 = i2 + 1;
							break;
						case 2:
							iProCnt2 = k2;
							iProCnt3 = i2 - 1;
							break;
						case 3:
							iProCnt2 = k2 - 1;
							iProCnt3 = i2;
							break;
						case 4:
							iProCnt2 = k2 + 1;
							iProCnt3 = i2;
							break;
					}
					if (iProCnt2 < m_iStartTile1 || iProCnt2 >= m_iStartTile1 + 9)
					{
						continue;
					}
					if (iProCnt3 < m_iStartTile2 || iProCnt3 >= m_iStartTile2 + 9)
					{
						continue;
					}
					if (m_acCookie[iProCnt3, iProCnt2] != null && BM_IsMovingCookieTile(iProCnt3, iProCnt2) && !BM_CheckAddCheckCookieHint(i2, k2, iProCnt3, iProCnt2))
					{
						// The trial swap updates iCol/iRow along with the array slots, so the
						// match check sees cookies whose fields agree with where they sit.
						tempCookie = m_acCookie[i2, k2];
						m_acCookie[i2, k2] = m_acCookie[iProCnt3, iProCnt2];
						m_acCookie[iProCnt3, iProCnt2] = tempCookie;
						m_acCookie[i2, k2].iCol = iProCnt2;
						m_acCookie[i2, k2].iRow = iProCnt3;
						m_acCookie[iProCnt3, iProCnt2].iCol = k2;
						m_acCookie[iProCnt3, iProCnt2].iRow = i2;
						bool bCheckSpecial = false;
						// A non-zero result means the swap makes a match. It becomes the
						// candidate's type, which the final pass ranks from 7 down to 1.
						iSwipeType = Check_CookieMathching(iProCnt3, iProCnt2, 0, bCheckSpecial);
						// Restores both cookies and their coordinates before the result is used,
						// so the live board ends exactly as it started.
						tempCookie = m_acCookie[i2, k2];
						m_acCookie[i2, k2] = m_acCookie[iProCnt3, iProCnt2];
						m_acCookie[iProCnt3, iProCnt2] = tempCookie;
						m_acCookie[i2, k2].iCol = k2;
						m_acCookie[i2, k2].iRow = i2;
						m_acCookie[iProCnt3, iProCnt2].iCol = iProCnt2;
						m_acCookie[iProCnt3, iProCnt2].iRow = iProCnt3;
						if (iSwipeType != 0)
						{
							m_sTempHint.iCookieHintSpecialType = iSwipeType;
							m_sTempHint.iCookieHintX = k2;
							m_sTempHint.iCookieHintY = i2;
							m_sTempHint.iCookieHintMvX = iProCnt2;
							m_sTempHint.iCookieHintMvY = iProCnt3;
							for (int m2 = 0; m2 < 5; m2++)
							{
								for (int n2 = 0; n2 < 5; n2++)
								{
									m_sTempHint.abCookieHint[m2, n2] = m_sCookieHint.abCookieHint[m2, n2];
								}
							}
							BM_AddCheckCookieHint();
						}
					}
				}
			}
		}
		// After the last row, takes the first slot holding the highest type, searching 7 down to
		// 1. Only slots with both coordinates non-zero qualify. If none qualify, m_sCookieHint
		// keeps type 0 from the reset above, and the caller treats that as "no move".
		if (iProCnt == 9)
		{
			dontMove = false;
			for (int i = 7; i > 0; i--)
			{
				for (int j3 = 0; j3 < MAX_CHECKHINT_ARR_CNT; j3++)
				{
					if (m_asCheckCookieHint[j3].iCookieHintSpecialType == i && m_asCheckCookieHint[j3].iCookieHintX != 0 && m_asCheckCookieHint[j3].iCookieHintY != 0)
					{
						m_sCookieHint.iCookieHintSpecialType = m_asCheckCookieHint[j3].iCookieHintSpecialType;
						m_sCookieHint.iCookieHintX = m_asCheckCookieHint[j3].iCookieHintX;
						m_sCookieHint.iCookieHintY = m_asCheckCookieHint[j3].iCookieHintY;
						m_sCookieHint.iCookieHintMvX = m_asCheckCookieHint[j3].iCookieHintMvX;
						m_sCookieHint.iCookieHintMvY = m_asCheckCookieHint[j3].iCookieHintMvY;
						for (int k3 = 0; k3 < 5; k3++)
						{
							for (int l3 = 0; l3 < 5; l3++)
							{
								m_sCookieHint.abCookieHint[k3, l3] = m_asCheckCookieHint[j3].abCookieHint[k3, l3];
							}
						}
						dontMove = true;
						break;
					}
				}
				if (dontMove)
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Hides all 16 arrows and restarts the arrow wait. It also stops the hint display by
	/// destroying the outline effects and putting the hinted cookie back on its tile. The caller
	/// sets iCheckHintCnt itself afterwards.
	/// </summary>
	public void Init_CookieHint()
	{
		m_fShowTileDirTime = 0f;
		m_iShowTileDirCnt = 0;
		for (int i = 0; i < 16; i++)
		{
			if (m_agoTileDirArrow[i].activeInHierarchy)
			{
				m_agoTileDirArrow[i].SetActive(false);
			}
		}
		bShowCookieHint = false;
		fShowCookieHintTime = 0f;
		for (int j = 0; j < 16; j++)
		{
			if (goCookieHint[j] != null)
			{
				UnityEngine.Object.Destroy(goCookieHint[j]);
			}
		}
		// Coordinates of -1 mean no hint has been published, so no cookie is looked up.
		if (m_sCookieHint.iCookieHintY != -1 && m_sCookieHint.iCookieHintX != -1)
		{
			BM_cCookie hintCookie = m_acCookie[m_sCookieHint.iCookieHintY, m_sCookieHint.iCookieHintX];
			if (hintCookie != null)
			{
				hintCookie.bHintMove = false;
				hintCookie.iHintProcessCnt = 0;
				// Snaps the cookie to its grid position. Rows grow downward on screen, so column
				// 3, row 2 lands at (3*TILE_SIZE, -2*TILE_SIZE).
				hintCookie.trCookie.localPosition = new Vector3((float)(m_sCookieHint.iCookieHintX * TILE_SIZE), (float)(-(float)m_sCookieHint.iCookieHintY * TILE_SIZE), 0f);
			}
		}
	}

	private void Process_CheckShowTileDir()
	{
		if (!bPlayGame)
		{
			return;
		}
		// Arrows only run while the board is idle: no game end pending, no queued character orders
		// and no auto matching.
		if (!m_bCheckGameEnd && Check_DontMoveCookie(7) && m_bNoMoveNoShow && m_lUsingCharOrder.Count == 0 && m_iAutoMatchingCnt == 0)
		{
			int cutTileCnt = 0;
			for (int y = m_iStartTile2; y < m_iStartTile2 + 9; y++)
			{
				for (int x = m_iStartTile1; x < m_iStartTile1 + 9; x++)
				{
					if (m_acCookie[y, x] != null)
					{
						cutTileCnt++;
					}
				}
			}
			if (cutTileCnt == 0)
			{
				return;
			}
			// While m_fShowTileDirTime is non-negative, it counts a 5-second wait. Crossing 5 sets
			// it to -1 to enter the arrow phase and zeroes the step counter. Arrows first appear
			// on the following call.
			if (m_fShowTileDirTime >= 0f)
			{
				m_fShowTileDirTime += Time.deltaTime;
				if (m_fShowTileDirTime > 5f)
				{
					m_fShowTileDirTime = -1f;
					m_iShowTileDirCnt = 0;
				}
				return;
			}
			m_iShowTileDirCnt++;
			_sPos tempPos;
			int iTempDir;
			int iCurTileX = 0;
			int iCurTileY = 0;
			// The first step of the arrow phase puts one arrow next to each spawn tile, scanning
			// one tile beyond the window on every side. Each arrow takes the first inactive one of
			// the 16. Once all 16 are active, further spawn tiles get no arrow.
			if (m_iShowTileDirCnt == 1)
			{
				for (int y2 = m_iStartTile2 - 1; y2 < m_iStartTile2 + 1 + 9; y2++)
				{
					for (int x2 = m_iStartTile1 - 1; x2 < m_iStartTile1 + 1 + 9; x2++)
					{
						if (BM_IsSpawnFromTile(y2, x2))
						{
							for (int i = 0; i < 16; i++)
							{
								if (!m_agoTileDirArrow[i].activeInHierarchy)
								{
									// Direction codes 1..4 step row+1, row-1, col-1, col+1, the
									// same order as the neighbour loops. Their rotations are 0,
									// -180, -90 and -270 degrees around z.
									iTempDir = BM_GetBlockDir(y2, x2);
									switch (iTempDir)
									{
										case 1:
											iCurTileX = x2;
											iCurTileY = y2 + 1;
											break;
										case 2:
											iCurTileX = x2;
											iCurTileY = y2 - 1;
											break;
										case 3:
											iCurTileX = x2 - 1;
											iCurTileY = y2;
											break;
										case 4:
											iCurTileX = x2 + 1;
											iCurTileY = y2;
											break;
									}
									m_asTileDirArrow[i].iPosx = iCurTileX;
									m_asTileDirArrow[i].iPosy = iCurTileY;
									m_v3SetValue.Set((float)(m_asTileDirArrow[i].iPosx * TILE_SIZE), (float)(-(float)m_asTileDirArrow[i].iPosy * TILE_SIZE), 1f);
									m_agoTileDirArrow[i].transform.localPosition = m_v3SetValue;
									switch (iTempDir)
									{
										case 1:
											m_v3SetValue.Set(0f, 0f, 0f);
											break;
										case 2:
											m_v3SetValue.Set(0f, 0f, -180f);
											break;
										case 3:
											m_v3SetValue.Set(0f, 0f, -90f);
											break;
										case 4:
											m_v3SetValue.Set(0f, 0f, -270f);
											break;
									}
									m_agoTileDirArrow[i].transform.localRotation = Quaternion.Euler(m_v3SetValue);
									m_agoTileDirArrow[i].SetActive(true);
									break;
								}
							}
						}
					}
				}
			}
			else if (m_iShowTileDirCnt % 2 == 0)
			{
				// Even step counts move every active arrow one tile. Odd counts after the first do
				// nothing, so arrows advance every other frame (counts 2, 4, 6...).
				for (int j = 0; j < 16; j++)
				{
					if (m_agoTileDirArrow[j].activeInHierarchy)
					{
						tempPos = m_asTileDirArrow[j];
						iTempDir = BM_GetBlockDir(tempPos.iPosy, tempPos.iPosx);
						switch (iTempDir)
						{
							case 1:
								iCurTileX = tempPos.iPosx;
								iCurTileY = tempPos.iPosy + 1;
								break;
							case 2:
								iCurTileX = tempPos.iPosx;
								iCurTileY = tempPos.iPosy - 1;
								break;
							case 3:
								iCurTileX = tempPos.iPosx - 1;
								iCurTileY = tempPos.iPosy;
								break;
							case 4:
								iCurTileX = tempPos.iPosx + 1;
								iCurTileY = tempPos.iPosy;
								break;
						}
						// When the next tile's iD1_34 is positive and its iD1_1 equals the current
						// direction, iD1_34 indexes m_asPipeInfo. The arrow then continues one
						// tile past that entry's out tile, in its out direction.
						if (m_asTile[iCurTileY, iCurTileX].iD1_34 > 0 && m_asTile[iCurTileY, iCurTileX].iD1_1 == iTempDir)
						{
							int iTempOutX = m_asPipeInfo[m_asTile[iCurTileY, iCurTileX].iD1_34].iPipeOutTileX;
							int iTempOutY = m_asPipeInfo[m_asTile[iCurTileY, iCurTileX].iD1_34].iPipeOutTileY;
							int iTempOutDir = m_asPipeInfo[m_asTile[iCurTileY, iCurTileX].iD1_34].iPipeOutDir;
							switch (iTempOutDir)
							{
								case 1:
									iCurTileX = iTempOutX;
									iCurTileY = iTempOutY + 1;
									break;
								case 2:
									iCurTileX = iTempOutX;
									iCurTileY = iTempOutY - 1;
									break;
								case 3:
									iCurTileX = iTempOutX - 1;
									iCurTileY = iTempOutY;
									break;
								case 4:
									iCurTileX = iTempOutX + 1;
									iCurTileY = iTempOutY;
									break;
							}
						}
						// The arrow stays visible on non-block tiles or tiles whose i1W_5 is 1.
						// Otherwise it is hidden. A hidden arrow is skipped by this loop from then
						// on and becomes free for the next first step.
						if (!BM_IsBlockTile(tempPos.iPosy, tempPos.iPosx) || m_asTile[tempPos.iPosy, tempPos.iPosx].i1W_5 == 1)
						{
							m_v3SetValue.Set((float)(tempPos.iPosx * TILE_SIZE), (float)(-(float)tempPos.iPosy * TILE_SIZE), 1f);
							m_agoTileDirArrow[j].transform.localPosition = m_v3SetValue;
							switch (iTempDir)
							{
								case 1:
									m_v3SetValue.Set(0f, 0f, 0f);
									break;
								case 2:
									m_v3SetValue.Set(0f, 0f, -180f);
									break;
								case 3:
									m_v3SetValue.Set(0f, 0f, -90f);
									break;
								case 4:
									m_v3SetValue.Set(0f, 0f, -270f);
									break;
							}
							m_agoTileDirArrow[j].transform.localRotation = Quaternion.Euler(m_v3SetValue);
							m_agoTileDirArrow[j].SetActive(true);
						}
						else
						{
							m_agoTileDirArrow[j].SetActive(false);
						}
						// Writes the advanced tile back so the next even step starts from it.
						tempPos.iPosx = iCurTileX;
						tempPos.iPosy = iCurTileY;
						m_asTileDirArrow[j] = tempPos;
					}
				}
			}
		}
	}

	/// <summary>
	/// iCheckHintCnt drives the search. Values 1 to 9 scan one row each. Values above 9 only wait
	/// out the display delay. Zero and -1 leave the method idle.
	/// </summary>
	private void Process_CheckCookieHint()
	{
		if (!bPlayGame)
		{
			return;
		}
		if (m_bTimeAttack)
		{
			return;
		}
        //2015.05.19 튜토리얼 진행 중 쿠키 점멸로 인한 터치 방해 방지
        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
        {
            return;
        }

		if (!m_bMovingMap && iCheckHintCnt > 0)
		{
			// Any board activity cancels the search. A counter of 0 keeps it off until the counter
			// is made positive again.
			if (!Check_DontMoveCookie(8) || !m_bNoMoveNoShow || m_lUsingCharOrder.Count != 0 || m_iAutoMatchingCnt != 0 || this.bShowtimePlay)
			{
				Init_CookieHint();
				iCheckHintCnt = 0;
				return;
			}
			if (iCheckHintCnt <= 9)
			{
				// If an empty cookie tile in the window can still be filled, meaning
				// Process_SpawnBlock returns true for it, the board has not settled. The search is
				// then dropped.
				bool checkFail = true;
				for (int i = m_iStartTile2; i < m_iStartTile2 + 9; i++)
				{
					for (int j = m_iStartTile1; j < m_iStartTile1 + 9; j++)
					{
						if (!(m_acCookie[i, j] != null && BM_IsMovingCookieTile(i, j)))
						{
							if (!BM_IsBlockTile(i, j) && BM_IsCookieTile(i, j) && !IsComingCookie(i, j) && Process_SpawnBlock(i, j, false))
							{
								checkFail = false;
								break;
							}
						}
					}
				}
				if (!checkFail)
				{
					Init_CookieHint();
					iCheckHintCnt = 0;
					return;
				}
			}
			if (iCheckHintCnt <= 9)
			{
				BM_CheckCookieHint(iCheckHintCnt);
			}
			int dirIdx;
			int iX;
			int iY;
			int j2;
			int k;
			int effectCnt;
			float fHintCookieX;
			float fHintCookieY;
			float fHintCookieR;
			bool hitPass;
			int iCurTileX;
			int iCurTileY;
			int x;
			int y;
			int iTempX;
			int iTempY;
			// A type is non-zero only after row 9 has chosen a winner. The hint then waits for 5
			// seconds of accumulated frame time. Meanwhile the counter keeps rising past 9, which
			// skips both the spawn check and the row scan above.
			if (m_sCookieHint.iCookieHintSpecialType != 0)
			{
				if (!bShowCookieHint && !bShowtimePlay)
				{
					fShowCookieHintTime += Time.deltaTime;
					if (fShowCookieHintTime < 5f)
					{
						iCheckHintCnt++;
						return;
					}
				}
				// Setting -1 makes the display run once. PvP stages end here with nothing shown.
				iCheckHintCnt = -1;

				if ( m_iPVPStage > 0 )
				{
					iCheckHintCnt = -1;
					return;
				}

				// Only iShowtimeType 0 draws anything. Other values leave the counter at -1 with
				// no hint.
				switch (iShowtimeType)
				{
					case 0:
					{
						//일반모드
						if (m_sCookieHint.iCookieHintSpecialType == 0)
						{
							iCheckHintCnt = -1;
							fShowCookieHintTime = 0f;
							bShowCookieHint = false;
						}
						else
						{
							bShowCookieHint = true;
							// Starts the hinted cookie's move animation. Init_CookieHint later
							// clears bHintMove and snaps the cookie back.
							StartCoroutine(m_acCookie[m_sCookieHint.iCookieHintY, m_sCookieHint.iCookieHintX].BM_HintMoveCookie());
							iCurTileX = m_sCookieHint.iCookieHintMvX;
							iCurTileY = m_sCookieHint.iCookieHintMvY;
							effectCnt = 0;
							iTempX = 0;
							iTempY = 0;
							x = 0;
							y = 0;
							fHintCookieX = 0f;
							fHintCookieY = 0f;
							fHintCookieR = 0f;
							// Draws an outline around the marked cells of the 5x5 mask, which is
							// centred on the destination tile. Each side of a marked cell whose
							// neighbour is outside the mask or unmarked gets one effect. For
							// example, two vertically adjacent cells give 6 effects.
							for (j2 = 0; j2 < 5; j2++)
							{
								for (k = 0; k < 5; k++)
								{
									// Offsets run from -2 to 2. k = 3, j2 = 1 is one column right
									// of and one row above the destination.
									iX = k - 2;
									iY = j2 - 2;
									iTempY = iCurTileY + iY;
									iTempX = iCurTileX + iX;
									if (m_sCookieHint.abCookieHint[j2, k])
									{
										for (dirIdx = 1; dirIdx <= 4; dirIdx++)
										{
											hitPass = false;
											switch (dirIdx)
											{
												case 1:
													x = k;
													y = j2 + 1;
													break;
												case 2:
													x = k;
													y = j2 - 1;
													break;
												case 3:
													x = k - 1;
													y = j2;
													break;
												case 4:
													x = k + 1;
													y = j2;
													break;
											}
											if (x < 0 || x >= 5)
											{
												hitPass = true;
											}
											if (y < 0 || y >= 5)
											{
												hitPass = true;
											}
											if (!hitPass && !m_sCookieHint.abCookieHint[y, x])
											{
												hitPass = true;
											}
											if (hitPass)
											{
												goCookieHint[effectCnt] = (GameObject)UnityEngine.Object.Instantiate(m_agoIngameEffect[eSCOOKIE_3X3_RAINBOW]);
												goCookieHint[effectCnt].transform.parent = trCookieRoot;
												switch (dirIdx)
												{
													case 1:
														// Each effect is offset 37 units from the tile
														// centre toward its exposed side. Top and bottom
														// edges are unrotated, and left and right edges are
														// rotated 90 degrees.
														fHintCookieX = iTempX * TILE_SIZE;
														fHintCookieY = -iTempY * TILE_SIZE - 37;
														fHintCookieR = 0f;
														break;
													case 2:
														fHintCookieX = iTempX * TILE_SIZE;
														fHintCookieY = -iTempY * TILE_SIZE + 37;
														fHintCookieR = 0f;
														break;
													case 3:
														fHintCookieX = iTempX * TILE_SIZE - 37;
														fHintCookieY = -iTempY * TILE_SIZE;
														fHintCookieR = 90f;
														break;
													case 4:
														fHintCookieX = iTempX * TILE_SIZE + 37;
														fHintCookieY = -iTempY * TILE_SIZE;
														fHintCookieR = 90f;
														break;
												}
												goCookieHint[effectCnt].transform.localPosition = new Vector3(fHintCookieX, fHintCookieY, 0f);
												goCookieHint[effectCnt].transform.Rotate(0f, 0f, fHintCookieR);
												goCookieHint[effectCnt].GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = -1;
												// effectCnt * 2 is an int divided by 10f, so the
												// delays step 0, 0.2, 0.4 seconds. The fourth effect
												// (effectCnt 3) starts at 0.6.
												goCookieHint[effectCnt].GetComponent<ParticleSystem>().startDelay = 0f + effectCnt * 2 / 10f;
												effectCnt++;
											}
										}
									}
								}
							}
						}
						break;
					}
				}
			}
			else if (iCheckHintCnt == 9)
			{
				// A scan that ends on row 9 with no winner starts showtime 1, resets the hint and
				// schedules Process_Shuffling through Invoke instead of calling it directly.
				switch (iShowtimeType)
				{
					case 0:
						//일반모드
						BM_SetShowtime(1, true);
						Init_CookieHint();
						iCheckHintCnt = -1;
						Invoke("Process_Shuffling", 0f);
						break;
				}
			}
			else
			{
				// Counts 1 to 8 with no winner yet move on to the next row on the next frame.
				iCheckHintCnt++;
			}
		}
	}

	private void BM_BossCharGetDamage(BM_cCookie cSelCookie)
	{
		// Each guard returns early: only mission kind 0, kinds below 64, cookies inside the
		// window, a running game and a boss with gauge left go on.
		if (m_iMissionKind != 0)
		{
			return;
		}
		if ((int)cSelCookie.eMyKind >= 64)
		{
			return;
		}
		if (cSelCookie.iCol < m_iStartTile1 || cSelCookie.iCol >= m_iStartTile1 + 9)
		{
			return;
		}
		if (cSelCookie.iRow < m_iStartTile2 || cSelCookie.iRow >= m_iStartTile2 + 9)
		{
			return;
		}
		if (iGameEnd != 0)
		{
			return;
		}
		if (sIngameBossChar.iBossGage <= 0)
		{
			return;
		}
		GameObject goFlyCookie = null;
		BM_cCookie flyCookie = null;
		// Adds 1 to the colour index to compare it with the 1-based attack numbers. The sprite
		// lookup subtracts it again.
		int iTempCandy = (int)(GetCookieColor(cSelCookie.eMyKind) + 1);
		if (iTempCandy == sIngameBossChar.sCharStat.iAttCookieNum_01 || iTempCandy == sIngameBossChar.sCharStat.iAttCookieNum_02 || iTempCandy == sIngameBossChar.sCharStat.iAttCookieNum_03 || iTempCandy == sIngameBossChar.sCharStat.iAttCookieNum_04)
		{
			// A pooled copy of the cookie is set up on trCharCam and flown by BM_CoFlyCookie from
			// its tile to the boss, raised by AdjustCookieCharUIPosGap(3), which is 90.
			goFlyCookie = m_opCookie.OPool_NewItem();
			BM_cCookie cFlyCookie = goFlyCookie.GetComponent<BM_cCookie>();
			goFlyCookie.transform.parent = trCharCam;
			goFlyCookie.transform.localScale = new Vector3(1f, 1f, 1f);
			goFlyCookie.transform.localPosition = new Vector3((float)(cSelCookie.iCol * TILE_SIZE), (float)(-(float)cSelCookie.iRow * TILE_SIZE), 0f);
			goFlyCookie.layer = 13;
			goFlyCookie.tag = "Cookie";
			flyCookie = cFlyCookie;
			flyCookie.iRow = cSelCookie.iRow;
			flyCookie.iCol = cSelCookie.iCol;
			cFlyCookie.eMyKind = cSelCookie.eMyKind;
			cFlyCookie.eMyShuffleKind = cSelCookie.eMyKind;
			flyCookie.SetSpriteRendererValue();
			flyCookie.sprrdrCookie.sprite = m_asprCookies[iTempCandy - 1];
			flyCookie.sprrdrCookie.sortingOrder = 21;
			goFlyCookie.transform.GetChild(0).transform.parent = cFlyCookie.transform;
			goFlyCookie.transform.GetChild(0).transform.localScale = new Vector3(0.8f, 0.8f, 1f);
			goFlyCookie.transform.GetChild(0).transform.localPosition = Vector3.zero;
			goFlyCookie.transform.GetChild(0).gameObject.layer = goFlyCookie.layer;
			float x = BM_PosCookie2Char(0, flyCookie.iCol, 0f);
			float y = BM_PosCookie2Char(1, flyCookie.iRow, 0f);
			flyCookie.trCookie.localPosition = new Vector3(x, y, 0f);
			float toX = sIngameBossChar.goCharacter.transform.localPosition.x;
			float toY = sIngameBossChar.goCharacter.transform.localPosition.y + AdjustCookieCharUIPosGap(3);
			int iPngIdx = 1;
			StartCoroutine(BM_CoFlyCookie(goFlyCookie, flyCookie, -1, 0, 0, iPngIdx, toX, toY));
		}
	}

	/// <summary>
	/// iKnd 0 converts a column to x and 1 converts a row to y. Any other value gives 0 before
	/// scaling. For example, column 2 with the camera at x 0 gives 148, scaled to 155.4 and
	/// truncated to 155. The int cast truncates toward zero, so -155.4 becomes -155.
	/// </summary>
	private float BM_PosCookie2Char(int iKnd, int iTileVale, float fGap = 0f)
	{
		float pos = 0f;
		switch (iKnd)
		{
			case 0:
			{
				pos = (float)iTileVale * 74f + this.AdjustCookieCharUIPosGap(0);
				break;
			}
			case 1:
			{
				pos = -(float)iTileVale * 74f + this.AdjustCookieCharUIPosGap(1) - 114f;
				break;
			}
		}
		pos = (float)((int)(pos * 1.05f + fGap));
		return pos;
	}

	/// <summary>
	/// Kinds 0 and 1 cancel the main camera's x or y position, and kind 1 also subtracts 140. Kind
	/// 3 returns 90, and every other kind returns 0. Camera.main must exist for kinds 0 and 1.
	/// </summary>
	private float AdjustCookieCharUIPosGap(int iKnd)
	{
		float gap = 0f;
		switch (iKnd)
		{
			case 0:
			{
				gap = -(float)Camera.main.transform.localPosition.x;
				break;
			}
			case 1:
			{
				gap = -(float)Camera.main.transform.localPosition.y - 140f;
				break;
			}
			case 2:
			{
				break;
			}
			case 3:
			{
				gap += 26f;
				gap += 64f;
				break;
			}
			case 4:
			{
				break;
			}
			case 5:
			{
				gap = -0f;
				break;
			}
		}
		return gap;
	}

	/// <summary>
	/// Quadratic Bezier: (1-mu)^2*p1 + 2(1-mu)mu*p2 + mu^2*p3. mu = 0 gives p1, mu = 1 gives p3,
	/// and mu = 0.5 gives 0.25*p1 + 0.5*p2 + 0.25*p3.
	/// </summary>
	private Vector2 Bezier3(Vector2 p1, Vector2 p2, Vector2 p3, float mu)
	{
		float mu2 = mu * mu;
		float inv = 1f - mu;
		float inv2 = inv * inv;
		return new Vector2
		{
			x = p1.x * inv2 + 2f * p2.x * inv * mu + p3.x * mu2,
			y = p1.y * inv2 + 2f * p2.y * inv * mu + p3.y * mu2
		};
	}
}

/*
 * Finds the anchor tile of multi-tile stone pieces, animates mug sprites, turns the packed
 * cookie-spawn setting into per-colour percentages, builds pooled border and shadow sprites around
 * qualifying tiles, and places duck sprites over their tile blocks. Every routine reads the shared
 * tile grid m_asTile and picks sprites from m_asprBlocks by index. Outline pieces are tracked in
 * m_lMapOutLine so that BM_ReSettingOutLine can hand them back to m_opMapOutline before drawing
 * again. The two duck setters share a bSetting flag on each entry, so each duck is placed only by
 * whichever setter reaches it first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	#region BM_CheckStonePuzTileData (stone piece tile seach)
	/// <summary>
	/// Returns true only when both tiles match in i4B_123 and in iD0_78. Neither coordinate pair is
	/// range-checked, so both must lie inside m_asTile.
	/// </summary>
	public bool BM_CheckStonePuzTileData(int iTileY1, int iTileX1, int iTileY2, int iTileX2)
	{
		_sTileInfo sTiledate1 = m_asTile[iTileY1, iTileX1];
		_sTileInfo sTiledate2 = m_asTile[iTileY2, iTileX2];
		if (sTiledate1.i4B_123 == sTiledate2.i4B_123 && sTiledate1.iD0_78 == sTiledate2.iD0_78)
			return true;

		return false;
	}
	#endregion

	#region BM_GetCenPosStonePuzObj
	/// <summary>
	/// Starting from a given tile of a stone piece, steps toward neighbours with matching data to
	/// reach the piece's anchor tile. Returns the anchor X when PosIdx is 0 and the anchor Y for
	/// any other PosIdx.
	/// </summary>
	public int BM_GetCenPosStonePuzObj(int iValue, int iTileY, int iTileX, int PosIdx)
	{
		// 401 and any value outside 401 to 415 leave the start tile unchanged. Every neighbour
		// that a chosen case tests must lie inside the grid.
		switch (iValue)
		{
			case 401:
				break;
			case 402:
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY - 1, iTileX)) iTileY -= 1;
				break;
			case 403:
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY, iTileX - 1)) iTileX -= 1;
				break;
			case 404:
				// Tests the up and up-left pair first, which moves both X and Y. Only if that pair
				// fails is the left and down pair tried, which moves X alone.
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY - 1, iTileX) &&
					BM_CheckStonePuzTileData(iTileY, iTileX, iTileY - 1, iTileX - 1)) { iTileY -= 1; iTileX -= 1; }
				else if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY, iTileX - 1) &&
					BM_CheckStonePuzTileData(iTileY, iTileX, iTileY + 1, iTileX)) { iTileX -= 1; }
				break;
			case 405:
				// The three branches are tried in order, and the first pair of matches decides the
				// shift: right, then down, then down-right.
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY, iTileX + 1) &&
					BM_CheckStonePuzTileData(iTileY, iTileX, iTileY - 1, iTileX + 1)) { iTileX += 1; }
				else if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY + 1, iTileX - 1) &&
					BM_CheckStonePuzTileData(iTileY, iTileX, iTileY + 1, iTileX)) { iTileY += 1; }
				else if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY + 1, iTileX + 1) &&
					BM_CheckStonePuzTileData(iTileY, iTileX, iTileY + 1, iTileX + 1)) { iTileX += 1; iTileY += 1; }
				break;
			case 406:
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY - 1, iTileX) &&
					BM_CheckStonePuzTileData(iTileY, iTileX, iTileY, iTileX + 1)) { iTileY -= 1; }
				else if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY - 1, iTileX - 1) &&
					BM_CheckStonePuzTileData(iTileY, iTileX, iTileY, iTileX - 1)) { iTileY -= 1; iTileX -= 1; }
				break;
			case 407:
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY - 1, iTileX) &&
					BM_CheckStonePuzTileData(iTileY, iTileX, iTileY - 1, iTileX + 1)) { iTileY -= 1; }
				else if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY, iTileX - 1) &&
					BM_CheckStonePuzTileData(iTileY, iTileX, iTileY + 1, iTileX - 1)) { iTileX -= 1; }
				break;
			case 408:
			{
				// The left test runs from the row already reached. If (y-1, x) matched, the test
				// compares (y-1, x) with (y-1, x-1), not the original row.
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY - 1, iTileX)) iTileY -= 1;
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY, iTileX - 1)) iTileX -= 1;
			}
				break;
			case 409:
			case 410:
			case 411:
			{
				// Each test starts from the tile reached by the one before it, so the anchor can
				// climb up to two rows and then two columns. Example: from (5,3), with matches at
				// (4,3) and (3,3), Y ends at 3, and the column tests then run along row 3.
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY - 1, iTileX)) iTileY -= 1;
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY - 1, iTileX)) iTileY -= 1;
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY, iTileX - 1)) iTileX -= 1;
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY, iTileX - 1)) iTileX -= 1;
			}
				break;
			case 412:
			{
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY - 1, iTileX)) iTileY -= 1;
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY - 1, iTileX)) iTileY -= 1;
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY, iTileX - 1)) iTileX -= 1;
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY, iTileX - 1)) iTileX -= 1;
			}
				break;
			case 413:
			{
				// Mirrors the walk above but moves down and right, reaching up to two tiles
				// further in each direction.
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY + 1, iTileX)) iTileY += 1;
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY + 1, iTileX)) iTileY += 1;
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY, iTileX + 1)) iTileX += 1;
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY, iTileX + 1)) iTileX += 1;
			}
				break;
			case 414:
			{
				// Walks columns before rows, so the row tests run from the column already reached.
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY, iTileX - 1)) iTileX -= 1;
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY, iTileX - 1)) iTileX -= 1;
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY - 1, iTileX)) iTileY -= 1;
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY - 1, iTileX)) iTileY -= 1;
			}
				break;
			case 415:
			{
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY - 1, iTileX)) iTileY -= 1;
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY - 1, iTileX)) iTileY -= 1;
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY, iTileX - 1)) iTileX -= 1;
				if (BM_CheckStonePuzTileData(iTileY, iTileX, iTileY, iTileX - 1)) iTileX -= 1;
			}
				break;

		}

		if (PosIdx == 0)
			return iTileX;

		return iTileY;
	}
	#endregion

	#region MilkBottleAnimation
	/// <summary>
	/// Plays a four-frame mug animation, one frame every 0.05 seconds, on the object stored at
	/// m_lMugInfo[iMugListIdx]. It starts from the base frame that BM_SetEtcImg picks for the tile
	/// value.
	/// </summary>
	IEnumerator coMugAni(int iMugListIdx)
	{
		int iImgN = 0;
		int iCnt = 0;
		bool bPlus = false;
		GameObject goObj = m_lMugInfo[iMugListIdx].goMugObj;
		_sTileInfo sTile = m_asTile[m_lMugInfo[iMugListIdx].iy, m_lMugInfo[iMugListIdx].ix];
		// Value 17 plays the frames downward. Values 18 and 19, and any value other than 20, keep
		// bPlus false and bounce forward and back. Value 20 ends the coroutine before any sprite
		// is set.
		switch (sTile.i4B_123)
		{
			case 17:
				bPlus = true;
				break;
			case 18:
			case 19:
				bPlus = false;
				break;
			case 20:
			{
				yield break;
			}
		}
		// This call already shows the base frame. For value 17 the start index is then raised by
		// 4, so the loop counts back down to that base frame.
		iImgN = BM_SetEtcImg(0, m_lMugInfo[iMugListIdx].goMugObj, m_lMugInfo[iMugListIdx].iMilkIndex, sTile.i4B_123);
		if (bPlus)
			iImgN += 4;

		// Example with milk index 1: value 17 shows 211, 210, 209, 208; value 18 (base 209) shows
		// 210, 211, 210, 209; value 19 (base 212) shows 213, 214, 213, 212.
		while (iCnt < 4)
		{
			if (bPlus)
			{
				iImgN--;
			}
			else
			{
				switch (iCnt)
				{
					case 0:
						iImgN++;
						break;
					case 1:
						iImgN++;
						break;
					case 2:
						iImgN--;
						break;
					case 3:
						iImgN--;
						break;
				}
			}
			goObj.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[iImgN];
			iCnt++;
			yield return new WaitForSeconds(0.05f);
		}
	}
	#endregion

	#region BM_SetEtcImg
	/// <summary>
	/// Only type 0 is handled. It sets the object's sprite and returns the chosen index. Any other
	/// type changes nothing and returns 0.
	/// </summary>
	int BM_SetEtcImg(int iType, GameObject goObj, int iValue1, int iValue2)
	{
		int iA;
		int iImgN = 0;
		int iSideIdx = 0;

		switch (iType)
		{
			case 0:
				// Tile values 17, 18 and 19 or above map to side offsets 0, 1 and 4. A value below
				// 17 gives a negative iA, which matches no case and keeps offset 0.
				iA = iValue2 - 17;
				if (iA >= 3) iA = 2;

				switch (iA)
				{
					case 0: iSideIdx = 0; break;
					case 1: iSideIdx = 1; break;
					case 2: iSideIdx = 4; break;
				}
				// Each milk index owns a run of 7 sprites starting at 208. Example: milk index 2
				// with value 18 gives 208 + 7 + 1 = 216.
				iImgN = 208 + (iValue1 - 1) * 7 + iSideIdx;
				goObj.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[iImgN];
				break;
		}
		return iImgN;
	}
	#endregion

	#region BM_SettingCookieSpawnRatio
	/************************************************
	 * function : BM_SettingCookieSpawnRatio
	 * created : 150625_Thr
	 * update : 150625_Thr
	 * explane : cookie spawnRatio data calc fn
	*************************************************/
	void BM_SettingCookieSpawnRatio()
	{
		_sTileInfo sTile;

		// One spawn slot for each colour count plus one. Slot i is read from the i-th decimal
		// digit of iCookieSpawn, counting from the ones digit.
		int iColorCnt = m_iCookieColorCnt + 1;
		int[] aiSpawnRatio = new int[iColorCnt];

		int iNewColorCnt;

		_sGameManager sGm = m_sGameManager;

		/***********************************
		 * Calc Color Count
		 ***********************************/
		int iDivideN = 1;
		m_iSpawnRatioMax = 0;
		for (int i = 0; i < iColorCnt; i++)
		{
			// Only whether a digit is non-zero matters; its size is later replaced by an equal
			// share. Example: 305 with three slots gives digits 5, 0, 3, so two colours are
			// active.
			aiSpawnRatio[i] = sGm.iCookieSpawn % (iDivideN * 10) / iDivideN;
			if (aiSpawnRatio[i] > 0) m_iSpawnRatioMax++;
			iDivideN *= 10;
		}

		// With no active digit, the method returns early and m_sSpawnRatio keeps whatever it held
		// before.
		if (m_iSpawnRatioMax == 0) return;

		/***********************************
		 * Calc Ratio 1st
		 * ex) 14 / 2 
		 ***********************************/
		int iOneRatio = 100 / m_iSpawnRatioMax;

		/***********************************
		 * Calc Ratio 2st
		 * ex) 7 -> 14 / 2 = 7
		 ***********************************/
		int iPlusRatioCheck = 0;
		// Active slots get equal shares of 100 and inactive slots stay 0. Two active colours get
		// 50 each.
		for (int i = 0; i < iColorCnt; i++)
		{
			if (aiSpawnRatio[i] > 0)
			{
				aiSpawnRatio[i] = iOneRatio;
				iPlusRatioCheck += iOneRatio;
			}
		}
		/***********************************
		 * Calc Ratio 3rd
		 * ex) 1 ~ 100 :: 49 < 100
		 ***********************************/
		if (iPlusRatioCheck < 100)
		{
			// The remainder is handed out one point at a time from the first active colour on.
			// Example: remainder 1 with three colours at 33 gives 34,33,33. A remainder of 2
			// gives the first two active colours 1 more each, so the sum stays at 100.
			int iRatioPlus = 100 - iPlusRatioCheck;
			for (int i = 0; i < iColorCnt; i++)
			{
				if (aiSpawnRatio[i] > 0)
				{
					aiSpawnRatio[i] += 1;
					iRatioPlus--;
					if (iRatioPlus <= 0) break;
				}
			}
		}

		// Copies the same ratio row to the m_sSpawnRatio row chosen by i1W_34 minus 1 for every
		// tile whose i1W_34 is positive. Tiles sharing an i1W_34 value write the same row again.
		for (int iY = 0; iY < m_iMapSizeH; iY++)
		{
			for (int iX = 0; iX < m_iMapSizeW; iX++)
			{
				sTile = m_asTile[iY, iX];
				if (sTile.i1W_34 > 0)
				{
					iNewColorCnt = sTile.i1W_34 - 1;
					for (int i = 0; i < iColorCnt; i++)
					{
						m_sSpawnRatio.aiRatio[iNewColorCnt, i] = aiSpawnRatio[i];
					}
				}
			}
		}
	}
	#endregion

	#region Map Outline Setting
	/// <summary>
	/// Rebuilds the border. Every pooled piece is returned before the list is cleared, because the
	/// list holds the only references used to release them, and the pieces are then drawn again.
	/// </summary>
	void BM_ReSettingOutLine()
	{
		for (int i = 0; i < m_lMapOutLine.Count; i++)
			m_opMapOutline.OPool_RemoveItem(m_lMapOutLine[i]);

		m_lMapOutLine.Clear();

		BM_Setting_MapOutLine();
	}

	/// <summary>
	/// Places one pooled border piece. (iIndex - 147) % 9 picks a cell of a 3×3 layout: 0 to 2 top
	/// row, 3 to 5 middle, 6 to 8 bottom. The draw point moves half a sprite toward that cell.
	/// Example: 171 gives 24 % 9 = 6, which shifts left and down.
	/// </summary>
	private void BM_Setting_TileOutLineObject(int iIndex, float fDrawX, float fDrawY)
	{
		Sprite sp = m_asprBlocks[iIndex];
		int iCaseNum = (iIndex - 147) % 9;
		switch (iCaseNum)
		{
			case 0:
				fDrawX -= sp.bounds.size.x * 0.5f;
				fDrawY += sp.bounds.size.y * 0.5f;
				break;
			case 1:
				fDrawY += sp.bounds.size.y * 0.5f;
				break;
			case 2:
				fDrawX += sp.bounds.size.x * 0.5f;
				fDrawY += sp.bounds.size.y * 0.5f;
				break;
			case 3:
				fDrawX -= sp.bounds.size.x * 0.5f;
				break;
			case 4:
				break;
			case 5:
				fDrawX += sp.bounds.size.x * 0.5f;
				break;
			case 6:
				fDrawX -= sp.bounds.size.x * 0.5f;
				fDrawY -= sp.bounds.size.y * 0.5f;
				break;
			case 7:
				fDrawY -= sp.bounds.size.y * 0.5f;
				break;
			case 8:
				fDrawX += sp.bounds.size.x * 0.5f;
				fDrawY -= sp.bounds.size.y * 0.5f;
				break;
		}

		// If the pool has no item to give, the piece is skipped and nothing is recorded in
		// m_lMapOutLine.
		GameObject _oj = m_opMapOutline.OPool_NewItem();
		if (_oj == null)
			return;

		m_v3SetValue.Set(fDrawX, fDrawY, 0);
		_oj.transform.localPosition = m_v3SetValue;
		m_v3SetValue.Set(1, 1, 1);
		_oj.transform.localScale = m_v3SetValue;

		_oj.GetComponent<SpriteRenderer>().sprite = sp;
		// -2500 draws the border behind anything with a higher sorting order but in front of the
		// shadow pieces at -15090.
		_oj.GetComponent<SpriteRenderer>().sortingOrder = -2500;
		
		m_lMapOutLine.Add(_oj);
	}

	/// <summary>
	/// Same placement as BM_Setting_TileOutLineObject, used for the shadow layer. The shadow sprite
	/// indices used here are the border indices plus 9, so each shadow lands in the same layout
	/// cell as its border piece.
	/// </summary>
	private void BM_Setting_TileOutLineObjectSha(int iIndex, float fDrawX, float fDrawY)
	{
		Sprite sp = m_asprBlocks[iIndex];
		int iCaseNum = (iIndex - 147) % 9;
		switch (iCaseNum)
		{
			case 0:
				// The half-size offsets are cut to whole units by the int cast. A half size below
				// 1 adds no offset, so shadows can sit apart from their border pieces.
				fDrawX -= (int)(sp.bounds.size.x * 0.5f);
				fDrawY += (int)(sp.bounds.size.y * 0.5f);
				break;
			case 1:
				fDrawY += (int)(sp.bounds.size.y * 0.5f);
				break;
			case 2:
				fDrawX += (int)(sp.bounds.size.x * 0.5f);
				fDrawY += (int)(sp.bounds.size.y * 0.5f);
				break;
			case 3:
				fDrawX -= (int)(sp.bounds.size.x * 0.5f);
				break;
			case 4:
				break;
			case 5:
				fDrawX += (int)(sp.bounds.size.x * 0.5f);
				break;
			case 6:
				fDrawX -= (int)(sp.bounds.size.x * 0.5f);
				fDrawY -= (int)(sp.bounds.size.y * 0.5f);
				break;
			case 7:
				fDrawY -= (int)(sp.bounds.size.y * 0.5f);
				break;
			case 8:
				fDrawX += (int)(sp.bounds.size.x * 0.5f);
				fDrawY -= (int)(sp.bounds.size.y * 0.5f);
				break;
		}

		GameObject _oj = m_opMapOutline.OPool_NewItem();
		if (_oj == null)
			return;

		m_v3SetValue.Set(fDrawX, fDrawY, 0);
		_oj.transform.localPosition = m_v3SetValue;
		m_v3SetValue.Set(1, 1, 1);
		_oj.transform.localScale = m_v3SetValue;

		_oj.GetComponent<SpriteRenderer>().sprite = sp;
		_oj.GetComponent<SpriteRenderer>().sortingOrder = -15090;

		m_lMapOutLine.Add(_oj);
	}

	/// <summary>
	/// Draws border and shadow pieces around every qualifying tile, meaning one with i1W_5 equal to
	/// 1 or one that BM_IsBlockTile rejects. It only adds pieces, so redraws should go through
	/// BM_ReSettingOutLine.
	/// </summary>
	private void BM_Setting_MapOutLine()
	{
		int iX = 0, iY = 0;
		_sTileInfo sTile, sB;
		float fDrawX, fDrawY;
		float fH = TILE_SIZE / 4f; // 마이크로 블록 단위 사이즈
		bool[] abType = new bool[9];
		for (int iNewY = 0; iNewY < m_iMapSizeH; iNewY++)
		{
			for (int iNewX = 0; iNewX < m_iMapSizeW; iNewX++)
			{
				sTile = m_asTile[iNewY, iNewX];
				// Flags 1 to 8 are the neighbours below, above, left, right, lower-left,
				// lower-right, upper-left and upper-right. Row index grows downward on screen
				// because the draw Y is negated. Flag 0 is never read.
				if (sTile.i1W_5 == 1 || BM_IsBlockTile(iNewY, iNewX) == false)
				{
					// A flag stays true when the neighbour does not qualify or lies outside the
					// map. It turns false only for a qualifying neighbour.
					for (int i = 0; i < 9; i++) abType[i] = true;
					for (int i = 1; i <= 8; i++)
					{
						switch (i)
						{
							case 1:
								iX = iNewX; iY = iNewY + 1;
								break;
							case 2:
								iX = iNewX; iY = iNewY - 1;
								break;
							case 3:
								iX = iNewX - 1; iY = iNewY;
								break;
							case 4:
								iX = iNewX + 1; iY = iNewY;
								break;
							case 5:
								iX = iNewX - 1; iY = iNewY + 1;
								break;
							case 7:
								iX = iNewX - 1; iY = iNewY - 1;
								break;
							case 8:
								iX = iNewX + 1; iY = iNewY - 1;
								break;
							case 6:
								iX = iNewX + 1; iY = iNewY + 1;
								break;
						}

						// 외부 타일은 채움.
						if (iX < 0 || iX >= m_iMapSizeW) { continue; }
						if (iY < 0 || iY >= m_iMapSizeH) { continue; }

						sB = m_asTile[iY, iX];
						if (sB.i1W_5 == 1 || BM_IsBlockTile(iY, iX) == false) { abType[i] = false; }
					}

					// Tile origins are TILE_SIZE apart, with rows going down the screen.
					fDrawX = iNewX * TILE_SIZE;
					fDrawY = -iNewY * TILE_SIZE;

					// With a non-qualifying tile below, each half of the lower edge gets a corner
					// piece one tile lower when the diagonal qualifies. Otherwise it gets a closed
					// corner when the side is also flagged, or a straight segment shifted a
					// quarter tile toward that side.
					if (abType[1])
					{
						if (!abType[5]) { BM_Setting_TileOutLineObject(147, fDrawX, fDrawY - TILE_SIZE); }
						else
						{
							if (abType[3]) { BM_Setting_TileOutLineObject(171, fDrawX, fDrawY); }
							else { BM_Setting_TileOutLineObject(172, fDrawX - fH, fDrawY); }

						}
						if (!abType[6]) { BM_Setting_TileOutLineObject(149, fDrawX, fDrawY - TILE_SIZE); }
						else
						{
							if (abType[4]) { BM_Setting_TileOutLineObject(173, fDrawX, fDrawY); }
							else { BM_Setting_TileOutLineObject(172, fDrawX + fH, fDrawY); }
						}
					}
					// The upper edge follows the same rule using the diagonals above and pieces
					// 153, 165, 166 and 155, 167, 166, placed one tile higher for the corner case.
					if (abType[2])
					{
						if (!abType[7]) { BM_Setting_TileOutLineObject(153, fDrawX, fDrawY + TILE_SIZE); }
						else
						{
							if (abType[3]) { BM_Setting_TileOutLineObject(165, fDrawX, fDrawY); }
							else { BM_Setting_TileOutLineObject(166, fDrawX - fH, fDrawY); }
						}
						if (!abType[8]) { BM_Setting_TileOutLineObject(155, fDrawX, fDrawY + TILE_SIZE); }
						else
						{
							if (abType[4]) { BM_Setting_TileOutLineObject(167, fDrawX, fDrawY); }
							else { BM_Setting_TileOutLineObject(166, fDrawX + fH, fDrawY); }
						}
					}
					// A left edge piece is added only where the tile below or above qualifies
					// while the matching left diagonal does not. This fills the gap left by the
					// corner rules, a quarter tile toward that side.
					if (abType[3])
					{
						if (!abType[1]) {if (abType[5]) BM_Setting_TileOutLineObject(168, fDrawX, fDrawY - fH); } 
						if (!abType[2]) {if (abType[7]) BM_Setting_TileOutLineObject(168, fDrawX, fDrawY + fH); }
					}
					// Mirror of the left rule for the right side, using piece 170.
					if (abType[4])
					{
						if (!abType[1]) {if (abType[6]) BM_Setting_TileOutLineObject(170, fDrawX, fDrawY - fH); } 
						if (!abType[2]) {if (abType[8]) BM_Setting_TileOutLineObject(170, fDrawX, fDrawY + fH); }
					}
					// 그림자 렌더링
					if (abType[1])
					{
						// The shadow pass repeats the exact decision tree above with each sprite
						// index raised by 9.
						if (!abType[5]) { BM_Setting_TileOutLineObjectSha(156, fDrawX, fDrawY - TILE_SIZE); }
						else
						{
							if (abType[3]) { BM_Setting_TileOutLineObjectSha(180, fDrawX, fDrawY); } // 15090 
							else { BM_Setting_TileOutLineObjectSha(181, fDrawX - fH, fDrawY); } // 15090 

						}
						if (!abType[6]) { BM_Setting_TileOutLineObjectSha(158, fDrawX, fDrawY - TILE_SIZE); }
						else
						{
							if (abType[4]) { BM_Setting_TileOutLineObjectSha(182, fDrawX, fDrawY); } // 15090
							else { BM_Setting_TileOutLineObjectSha(181, fDrawX + fH, fDrawY); } // 15090
						}
					}
					if (abType[2])
					{
						if (!abType[7]) { BM_Setting_TileOutLineObjectSha(162, fDrawX, fDrawY + TILE_SIZE); }
						else
						{
							if (abType[3]) { BM_Setting_TileOutLineObjectSha(174, fDrawX, fDrawY); } // 15090
							else { BM_Setting_TileOutLineObjectSha(175, fDrawX - fH, fDrawY); } // 15090
						}
						if (!abType[8]) { BM_Setting_TileOutLineObjectSha(164, fDrawX, fDrawY + TILE_SIZE); }
						else
						{
							if (abType[4]) { BM_Setting_TileOutLineObjectSha(176, fDrawX, fDrawY); } // 15090
							else { BM_Setting_TileOutLineObjectSha(175, fDrawX + fH, fDrawY); } // 15090
						}
					}
					if (abType[3])
					{
						if (!abType[1])
						{
							if (abType[5]) BM_Setting_TileOutLineObjectSha(177, fDrawX, fDrawY - fH); // 15090 층
						}
						if (!abType[2])
						{
							if (abType[7]) BM_Setting_TileOutLineObjectSha(177, fDrawX, fDrawY + fH); // 15090 층
						}
					}
					if (abType[4])
					{
						if (!abType[1])
						{
							if (abType[6]) BM_Setting_TileOutLineObjectSha(179, fDrawX, fDrawY - fH); // 15090 층
						}
						if (!abType[2])
						{
							if (abType[8]) BM_Setting_TileOutLineObjectSha(179, fDrawX, fDrawY + fH); // 15090 층
						}
					}					
				}
			}
		}

	}
	#endregion

	#region Showtime 데이터 변경
	/// <summary>
	/// Starts or stops showtime of the given type and restarts its counter at 0.
	/// </summary>
	public void BM_SetShowtime(int iType, bool bSet)
	{
		bShowtimePlay = bSet;
		iShowtimeType = iType;
		iShowtimeCnt = 0;
	}
	#endregion

	#region BM_GetDuckImgObj
	/// <summary>
	/// Maps duck image numbers 1 to 5 to sprites. Any other number returns null, which is then
	/// passed on to BM_SetBlockImg.
	/// </summary>
	private Sprite BM_GetDuckImgObj(int iImgN)
	{
		Sprite spObj = null;
		switch (iImgN)
		{
			case 1:
				spObj = m_asprBlocks[0];
				break;
			case 2:
				spObj = m_asprBlocks[100];
				break;
			case 3:
				spObj = m_asprBlocks[MAX_EFF_CHAR_CNT];
				break;
			case 4:
				spObj = m_asprBlocks[102];
				break;
			case 5:
				spObj = m_asprBlocks[142];
				break;
		}
		return spObj;
	}
	#endregion

	#region Setting_SaveDuck
	public void Setting_SaveDuck()
	{
		int iJ = 0;
		// Only the first 100 duck entries are scanned. Entries already flagged by either duck
		// setter are skipped.
		for (int i = 0; i < 100; i++)
		{
			if (m_asDuckInfo[i].iDuckSize > 0 && m_asDuckInfo[i].bSetting == false)
			{
				m_asDuckInfo[i].bSetting = true;
				int iTileX = m_asDuckInfo[i].iDuckTileX;
				int iTileY = m_asDuckInfo[i].iDuckTileY;
				int iAnchorType = 1;
				iJ = m_asDuckInfo[i].iDuckSize;
				// The duck sprite goes on layer 1 of the block object at the duck's top-left tile,
				// even when the duck covers more tiles.
				BM_SetBlockImg(iTileY, iTileX, iAnchorType, BM_GetDuckImgObj(m_asDuckInfo[i].iDuckImgN));

				// A duck of size 6 is drawn at full scale, and smaller ducks are drawn at size/6.
				m_v3SetValue.Set((float)iJ / 6f, (float)iJ / 6f, 1);
				m_asBlockObj[iTileY, iTileX].atrLayer[iAnchorType].localScale = m_v3SetValue;

				m_v3SetValue.Set(iTileX * TILE_SIZE, -iTileY * TILE_SIZE, 0);
				m_asBlockObj[iTileY, iTileX].atrLayer[iAnchorType].localPosition = m_v3SetValue;

				// The sprite is moved by (size - 1) × TILE_SIZE / 2 right and down to centre it
				// over its size×size block. Example: size 3 moves by one TILE_SIZE. Size 1 or
				// sizes above 6 match no case and keep the tile position already in m_v3SetValue.
				Vector3 v3Pos = m_asBlockObj[iTileY, iTileX].atrLayer[iAnchorType].localPosition;
				switch (iJ)
				{
					case 2:
						m_v3SetValue.Set(v3Pos.x + TILE_SIZE / 2, v3Pos.y - TILE_SIZE / 2, v3Pos.z);
						break;
					case 3:
						m_v3SetValue.Set(v3Pos.x + TILE_SIZE * 2 / 2, v3Pos.y - TILE_SIZE * 2 / 2, v3Pos.z);
						break;
					case 4:
						m_v3SetValue.Set(v3Pos.x + TILE_SIZE * 3 / 2, v3Pos.y - TILE_SIZE * 3 / 2, v3Pos.z);
						break;
					case 5:
						m_v3SetValue.Set(v3Pos.x + TILE_SIZE * 4 / 2, v3Pos.y - TILE_SIZE * 4 / 2, v3Pos.z);
						break;
					case 6:
						m_v3SetValue.Set(v3Pos.x + TILE_SIZE * 5 / 2, v3Pos.y - TILE_SIZE * 5 / 2, v3Pos.z);
						break;
				}
				m_asBlockObj[iTileY, iTileX].atrLayer[iAnchorType].localPosition = m_v3SetValue;
				m_v3SetValue.Set(0, 0, 0);
				m_asBlockObj[iTileY, iTileX].atrLayer[iAnchorType].localRotation = Quaternion.Euler(m_v3SetValue);

				// Puts sprite 103 on layer 2 of each tile in the duck's block whose i4B_123 is 1.
				// The whole block must lie inside the grid.
				for (int k = 0; k < m_asDuckInfo[i].iDuckSize; k++)
				{
					for (int l = 0; l < m_asDuckInfo[i].iDuckSize; l++)
					{
						int dx = m_asDuckInfo[i].iDuckTileX + k;
						int dy = m_asDuckInfo[i].iDuckTileY + l;
						if (m_asTile[dy, dx].i4B_123 == 1)
						{
							BM_SetBlockImg(dy, dx, 2, m_asprBlocks[103]);
						}
					}
				}
			}
		}
	}
	#endregion

	#region Setting_MixDuck
	/// <summary>
	/// Places ducks on layer 2 with sprites chosen from iDuckImgN, at scale size/3. It marks
	/// entries as set, so Setting_SaveDuck later skips them.
	/// </summary>
	public void Setting_MixDuck()
	{
		// 글루덕 전부 이펙트
		int iJ = 0;
		int iI = 0;
		for (int i = 0; i < 100; i++)
		{
			if (m_asDuckInfo[i].iDuckSize > 0 && m_asDuckInfo[i].bSetting == false)
			{
				m_asDuckInfo[i].bSetting = true;
				int iTileX = m_asDuckInfo[i].iDuckTileX;
				int iTileY = m_asDuckInfo[i].iDuckTileY;
				int iAnchorType = 2;
				iJ = m_asDuckInfo[i].iDuckSize;
				switch (m_asDuckInfo[i].iDuckImgN)
				{
					case 1:
						iI = 4;
						break;
					case 2:
						iI = 5;
						break;
					case 3:
						iI = 6;
						break;
					case 4:
						iI = 7;
						break;
					case 5:
						iI = 143;
						break;
				}

				// Ducks larger than one tile stamp size + 3 into i4B_123 over their whole block,
				// for example 5 for size 2 and 6 for size 3, replacing the previous tile values.
				if (iJ > 1)
				{
					for (int k = 0; k < iJ; k++)
						for (int l = 0; l < iJ; l++)
							m_asTile[iTileY + k, iTileX + l].i4B_123 = iJ + 3;
				}

				BM_SetBlockImg(iTileY, iTileX, iAnchorType, m_asprBlocks[iI]);

				m_v3SetValue.Set((float)iJ / 3f, (float)iJ / 3f, 1);
				m_asBlockObj[iTileY, iTileX].atrLayer[iAnchorType].localScale = m_v3SetValue;

				m_v3SetValue.Set(iTileX * TILE_SIZE, -iTileY * TILE_SIZE, 0);
				m_asBlockObj[iTileY, iTileX].atrLayer[iAnchorType].localPosition = m_v3SetValue;

				Vector3 v3Pos = m_asBlockObj[iTileY, iTileX].atrLayer[iAnchorType].localPosition;
				// Centres the sprite over its block as in Setting_SaveDuck. Sizes above 3 match no
				// case and keep the tile position.
				switch (iJ)
				{
					case 1:
						m_v3SetValue.Set(v3Pos.x, v3Pos.y, v3Pos.z);
						break;
					case 2:
						m_v3SetValue.Set(v3Pos.x + TILE_SIZE / 2, v3Pos.y - TILE_SIZE / 2, v3Pos.z);
						break;
					case 3:
						m_v3SetValue.Set(v3Pos.x + TILE_SIZE * 2 / 2, v3Pos.y - TILE_SIZE * 2 / 2, v3Pos.z);
						break;
				}
				m_asBlockObj[iTileY, iTileX].atrLayer[iAnchorType].localPosition = m_v3SetValue;
				m_v3SetValue.Set(0, 0, 0);
				m_asBlockObj[iTileY, iTileX].atrLayer[iAnchorType].localRotation = Quaternion.Euler(m_v3SetValue);
			}
		}
	}
	#endregion
}

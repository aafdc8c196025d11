/*
 * Runs the milk-spreading board mechanic and several handlers for special tiles. BM_CoSpreadMilk
 * grows milk over one tile, frame by frame, as a circle centred on a base tile. Whenever that
 * circle reaches an open side of the tile, it calls BM_SpreadMilk, which claims the neighbour, may
 * re-centre the circle on the current tile, and hands the neighbour to BM_CreateSpreadMilkObj.
 * Spread progress is shared through m_asTile[].i3K_1 (the milk index of each tile),
 * m_aiCheckSpreadMilk (per layer: 1 started, 2 reached a side, 3 settled) and the settled-milk
 * records in m_lSpreadMilk, and BM_coSetMixMilk switches a tile to the mixed milk
 * m_iCurSucMilkIndex. The remaining methods handle tiles with special i4B_123 or i6B_123 codes and
 * find duplicate hint moves.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	#region Function
	
#region (----- ----- ----- ----- ----- 8호 스페셜 --- ---------- ---------- ---------- [BEGIN])
	/// <summary>
	/// Coroutine that grows milk over tile (y, x) as a circle centred on base tile (BaseY, BaseX).
	/// It starts at radius fPreSpeed, in tiles, and adds fSpeed each frame until one step past
	/// fMaxRadius. Each frame it spreads through any open side the circle touches and moves eight
	/// splash effects along the rim. At the end it destroys goMilk and settles the tile. iDir is
	/// the direction the milk travelled to get here (0 for a starting tile), and iTempIdx is the
	/// spread layer.
	/// </summary>
	public IEnumerator BM_CoSpreadMilk(GameObject goMilk, int y, int x, int BaseY, int BaseX, int iDir, int iTempIdx, float fPreSpeed)
	{
		float FRADIUS_1 = Mathf.Sqrt(2.5f);
		float FRADIUS_2 = Mathf.Sqrt(4.5f);
		
		float fMaxRadius = 		0.0f;
		float fCurRadius = 		0.0f;
		float fSpeed = 			0.15f;
		
		float fCheck_2 = FRADIUS_1;
		
		int i = 0;
		
		// Indices into m_asMilkEf are shifted by one, so the column or row just before
		// m_iStartTile1/m_iStartTile2 maps to 0. BM_SpreadMilk only admits tiles up to the ninth
		// after the start, so the indices run from 0 to 10.
		int iTempIdxX = x + 1 - m_iStartTile1;
		int iTempIdxY = y + 1 - m_iStartTile2;
		
		int iGapX = x - BaseX;
		int iGapY = y - BaseY;
			
		// Circle centre in the tile's own 0..1 shader space, with y pointing up. For the tile one
		// right of the base (iGapX = 1), fCenX = -0.5, half a tile left of its left side. For the
		// tile one below (iGapY = 1), fCenY = 1.5, half a tile above its top.
		float fCenX = 0.5f - iGapX;
		float fCenY = 0.5f + iGapY;
		
		// Tile rectangle in world units: fX is its left side and fY its bottom side, since rows
		// grow downward as negative y. (fcX, fcY) is the centre of the base tile.
		float fX = x * TILE_SIZE - TILE_SIZE * 0.5f;
		float fY = -y * TILE_SIZE - TILE_SIZE * 0.5f;
		float fW = TILE_SIZE;
		float fH = TILE_SIZE;
		
		float fcX = BaseX * TILE_SIZE;
		float fcY = -BaseY * TILE_SIZE;
		
		// The base tile's circle must reach its corners, half a diagonal, or sqrt(0.5) ≈ 0.707
		// tile. Any other tile takes its limit from BM_RadiusOverlapCircleRect in mode 1,
		// converted from world units to tiles.
		fCurRadius = fPreSpeed;
		if(iGapX == 0 && iGapY == 0) {
			fMaxRadius = Mathf.Sqrt(0.5f);
		}
		else {
			fMaxRadius = BM_RadiusOverlapCircleRect(1, fX, fY, fcX, fcY);
			fMaxRadius /= TILE_SIZE;
		}
		
		// Renderer.material gives this renderer its own material instance, so the centre and
		// radius set on it affect only this goMilk.
		Material mtrCookie = goMilk.GetComponent<Renderer>().material;
		
		mtrCookie.SetFloat("_CenX", fCenX);
		mtrCookie.SetFloat("_CenY", fCenY);
		
		_sSpreadMilkEf sSpreadMilkEf = m_asMilkEf[iTempIdxY, iTempIdxX, iTempIdx];
		
		float fMinDegree, fMaxDegree;
		fMinDegree = 0.0f;
		fMaxDegree = 0.0f;
		
		float fEfRadiusOffset = 	0.05f;
		float fEfRadius = 			TILE_SIZE * 1.0f / 6.0f;
		
		float fDegree;
		// The base tile gets a full circle. Any other tile gets the arc spanned by the angles of
		// its four corners, as seen from the base centre.
		if(y == BaseY && x == BaseX) {
			fMinDegree = 0.0f;
			fMaxDegree = 360.0f;
		}
		else {
			
			sSpreadMilkEf.afSpreadEfDegree[0] = BM_GetDegree2Point(fY - fcY, (fX - fcX));
			sSpreadMilkEf.afSpreadEfDegree[1] = BM_GetDegree2Point(fY - fcY, (fX + fW - fcX));
			sSpreadMilkEf.afSpreadEfDegree[2] = BM_GetDegree2Point(fY + fH - fcY, (fX - fcX));
			sSpreadMilkEf.afSpreadEfDegree[3] = BM_GetDegree2Point(fY + fH - fcY, (fX + fW - fcX));
			
			// Negative angles are moved into 0..360 so that they can be sorted.
			for(i=0; i<4; i++) {
				if(sSpreadMilkEf.afSpreadEfDegree[i] < 0.0f) {
					sSpreadMilkEf.afSpreadEfDegree[i] += 360.0f;
				}
			}
			// Sorts the four corner angles into ascending order.
			for(i=0; i<4; i++) {
				for(int j=(i + 1); j<4; j++) {
					if(sSpreadMilkEf.afSpreadEfDegree[i] > sSpreadMilkEf.afSpreadEfDegree[j]) {
						fDegree = sSpreadMilkEf.afSpreadEfDegree[i];
						sSpreadMilkEf.afSpreadEfDegree[i] = sSpreadMilkEf.afSpreadEfDegree[j];
						sSpreadMilkEf.afSpreadEfDegree[j] = fDegree;
					}
				}
			}
			// A span under 180 degrees means all corners lie on one side of the 0/360 seam, so the
			// arc runs from the smallest angle to the largest. Otherwise the tile straddles the
			// seam. With sorted angles 10, 20, 340, 350, the arc runs from 340 (entry 2) to 20
			// (entry 1).
			if(sSpreadMilkEf.afSpreadEfDegree[3] - sSpreadMilkEf.afSpreadEfDegree[0] < 180.0f) {
				fMinDegree = sSpreadMilkEf.afSpreadEfDegree[0];
				fMaxDegree = sSpreadMilkEf.afSpreadEfDegree[3];
			}
			else {
				fMinDegree = sSpreadMilkEf.afSpreadEfDegree[2];
				fMaxDegree = sSpreadMilkEf.afSpreadEfDegree[1];
			}
		}

		// A wrapped arc is measured across 360 degrees: from 340 to 20 gives 20 + 360 - 340 = 40
		// degrees.
		if(fMinDegree > 270.0f && fMaxDegree < 90.0f && fMaxDegree > 0) {
			fDegree = fMaxDegree + 360.0f - fMinDegree;
		}
		else {
			fDegree = fMaxDegree - fMinDegree;
		}
		// The arc is cut into eight steps, and ten angles are stored starting from fMinDegree;
		// values over 360 wrap. For the base tile the step is 45, giving 0, 45, ..., 360, then 405
		// wraps to 45. Only entries 1 to 8 are used for the splashes.
		fDegree /= 8.0f;
		for(i=0; i<10; i++) {
			sSpreadMilkEf.afSpreadEfDegree[i] = fMinDegree + fDegree * i;
			if(sSpreadMilkEf.afSpreadEfDegree[i] > 360.0f) {
				sSpreadMilkEf.afSpreadEfDegree[i] -= 360.0f;
			}
		}
		// ef
		float fTemp1 = (fCurRadius - fEfRadiusOffset) * TILE_SIZE;

		// Places and shows the eight splash effects in slots 0..7 of this tile, using angle
		// entries 1 to 8. Selector 1 of BM_GetSCTFunc gives the x factor and selector 0 the y
		// factor.
		for(i=1; i<9; i++) {
			float fEfX = fcX + fTemp1 * BM_GetSCTFunc(1, sSpreadMilkEf.afSpreadEfDegree[i]);
			float fEfY = fcY + fTemp1 * BM_GetSCTFunc(0, sSpreadMilkEf.afSpreadEfDegree[i]);
			
			m_v3SetValue.Set(fEfX, fEfY, 0.0f);
			m_asMilkEf[iTempIdxY, iTempIdxX, i-1].trMilkEf.localPosition = m_v3SetValue;
			m_asMilkEf[iTempIdxY, iTempIdxX, i-1].goMilkEf.gameObject.SetActive(true);
		}
		
		float fPosX = 		0.0f;
		float fPosY = 		0.0f;
		int iSearchDir = 	0;
		int iBackDir = 		0;
		// Side flags for this tile: 0 is the bottom side (leads to y + 1, direction 1), 1 the top
		// (y - 1, direction 2), 2 the left (x - 1, direction 3) and 3 the right (x + 1, direction
		// 4). A set flag means that side no longer spreads.
		for(i=0; i<4; i++) {
			m_asMilkEf[iTempIdxY, iTempIdxX, iTempIdx].abChkSpreadMilkLine[i] = false;
		}
		// The side facing the tile the milk came from is closed, so milk never spreads straight
		// back. Arriving with iDir 1 (moving down) closes flag 1, the top side. With iDir 0, all
		// four sides stay open.
		switch(iDir) {
		case 1: iBackDir = 2; break;
		case 2: iBackDir = 1; break;
		case 3: iBackDir = 4; break;
		case 4: iBackDir = 3; break;
		}
		if(iDir != 0) {
			m_asMilkEf[iTempIdxY, iTempIdxX, iTempIdx].abChkSpreadMilkLine[iBackDir-1] = true;
		}
		
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(24, 0.0f, false);					// 소리 우선 순위 '하'.
		
		// Runs one step past fMaxRadius. For a base tile started at 0, radii 0, 0.15, ... 0.75 are
		// processed. The loop stops once the radius is 0.90, which exceeds 0.857, after six
		// frames.
		while(fCurRadius < fMaxRadius + fSpeed) 
		{
			bSpreadMilk = true;
			
			float fChkRad = fCurRadius * TILE_SIZE;
			bool[] abChkSpreadMilkLine = m_asMilkEf[iTempIdxY, iTempIdxX, iTempIdx].abChkSpreadMilkLine;
			// For each open side whose line lies within the radius, the code finds the point of
			// that side nearest the base centre. That point is an end of the side, or straight
			// across when the centre lies within the side's span. If the point is inside the
			// circle, the milk crosses. The continue inside the switch moves on to the next side.
			for(i=0; i<4; i++) {
				if(abChkSpreadMilkLine[i] == false) {
					switch(i) {
					case 0:
						if(Mathf.Abs(fY - fcY) >= fChkRad) { continue; }
						if(fX + fW < fcX) {
							fPosX = fX + fW; 
							fPosY = fY;
						}
						else if (fX > fcX) {
							fPosX = fX;
							fPosY = fY;
						}
						else {
							fPosX = fcX;
							fPosY = fY;
						}
						iSearchDir = 1;
						break;
					case 1:
						if(Mathf.Abs(fY + fH - fcY) >= fChkRad) { continue; }
						if(fX + fW < fcX) {
							fPosX = fX + fW; 
							fPosY = fY + fH;
						}
						else if (fX > fcX) {
							fPosX = fX;
							fPosY = fY + fH;
						}
						else {
							fPosX = fcX;
							fPosY = fY + fH;
						}
						iSearchDir = 2;
						break;
					case 2:
						if(Mathf.Abs(fX - fcX) >= fChkRad) { continue; }
						if(fY + fH < fcY) {
							fPosX = fX; 
							fPosY = fY + fH;
						}
						else if (fY > fcY) {
							fPosX = fX;
							fPosY = fY;
						}
						else {
							fPosX = fX;
							fPosY = fcY;
						}
						iSearchDir = 3;
						break;
					case 3:
						if(Mathf.Abs(fX + fW - fcX) >= fChkRad) { continue; }
						if(fY + fH < fcY) {
							fPosX = fX + fW; 
							fPosY = fY + fH;
						}
						else if (fY > fcY) {
							fPosX = fX + fW;
							fPosY = fY;
						}
						else {
							fPosX = fX + fW;
							fPosY = fcY;
						}
						iSearchDir = 4;
						break;
					}
					// A crossing marks this tile state 2 in layer iTempIdx and spreads to the
					// neighbour in iSearchDir with the current radius. It also closes the side, so
					// each side fires once.
					if(BM_DistSquared(fPosX, fPosY, fcX, fcY) <= fChkRad * fChkRad) {
						m_aiCheckSpreadMilk[iTempIdx, y, x] = 2;
						BM_SpreadMilk(y, x, BaseY, BaseX, iSearchDir, iTempIdx, fCurRadius);
						m_asMilkEf[iTempIdxY, iTempIdxX, iTempIdx].abChkSpreadMilkLine[i] = true;
					}
				}
			}
			
			// The shader radius is set after the step, so the first frame already draws fPreSpeed
			// + 0.15.
			fCurRadius += fSpeed;
			
			mtrCookie.SetFloat("_Radius", fCurRadius);
			
			// ef
			fTemp1 = (fCurRadius - fEfRadiusOffset) * TILE_SIZE;

			// Moves the splashes outward with the circle. A splash has a radius of one sixth of a
			// tile. If it would cross a side whose neighbour is a block tile with i1W_5 other than
			// 1, it is pushed back inside that side. Sides are checked in the order left, right,
			// bottom, top.
			for(i=1; i<9; i++) {
				float fEfX = fcX + fTemp1 * BM_GetSCTFunc(1, sSpreadMilkEf.afSpreadEfDegree[i]);
				float fEfY = fcY + fTemp1 * BM_GetSCTFunc(0, sSpreadMilkEf.afSpreadEfDegree[i]);
				
				int iTempY = iTempIdxY;
				int iTempX = iTempIdxX;
				
				if(iTempY >= 0 || iTempY < 11) {
					if(iTempX >= 0 || iTempX < 11) {
					int iMvIdx1;
					int iMvIdx2;

					if(fX > fEfX - fEfRadius) {
						iMvIdx1 = x - 1;
						iMvIdx2 = y;
						
						if(BM_IsBlockTile(iMvIdx2, iMvIdx1) && m_asTile[iMvIdx2, iMvIdx1].i1W_5 != 1) {
							fEfX = fX + fEfRadius;
						}
					}
					if(fX + fW < fEfX + fEfRadius) {
						iMvIdx1 = x + 1;
						iMvIdx2 = y;					
						if(BM_IsBlockTile(iMvIdx2, iMvIdx1) && m_asTile[iMvIdx2, iMvIdx1].i1W_5 != 1) {
							fEfX = fX + fW - fEfRadius;
						}
					}
					
					if(fY > fEfY - fEfRadius) {	
						iMvIdx1 = x;
						iMvIdx2 = y + 1;	
						if(BM_IsBlockTile(iMvIdx2, iMvIdx1) && m_asTile[iMvIdx2, iMvIdx1].i1W_5 != 1) {
							fEfY = fY + fEfRadius;
						}
					}
					if(fY + fH < fEfY + fEfRadius) {
						iMvIdx1 = x;
						iMvIdx2 = y - 1;
						if(BM_IsBlockTile(iMvIdx2, iMvIdx1) && m_asTile[iMvIdx2, iMvIdx1].i1W_5 != 1) {
							fEfY = fY + fH - fEfRadius;
						}
					}

					m_v3SetValue.Set(fEfX, fEfY, 0.0f);
					m_asMilkEf[iTempY, iTempX, i-1].trMilkEf.localPosition = m_v3SetValue;
					}
				}
			}
			// Waits one frame per growth step.
			yield return null;
		}
		
		// The texture goes first because it is reached through the sprite. Then the sprite goes,
		// and the object itself is removed at the end of the frame through Destroy.
		DestroyImmediate(goMilk.GetComponent<SpriteRenderer>().sprite.texture);
		DestroyImmediate(goMilk.GetComponent<SpriteRenderer>().sprite);
		Destroy(goMilk);
		
		// Hides the eight splash effects of this tile.
		for(i=1; i<9; i++) {
			m_asMilkEf[iTempIdxY, iTempIdxX, i-1].goMilkEf.gameObject.SetActive(false);
		}
		
		// A record at this tile holding the mixed milk m_iCurSucMilkIndex keeps the tile as that
		// milk, marks layer 1 settled (3) and skips the new sprite. Records of any other milk are
		// destroyed and removed. Unless a mixed record was found, a fresh settled sprite is then
		// made for the tile's current milk.
		bool bSet = true;
		for(i=0; i<m_lSpreadMilk.Count; i++) {
			if(m_lSpreadMilk[i].ix == x) {
				if(m_lSpreadMilk[i].iy == y) {
					if(m_lSpreadMilk[i].iMilkIndex == m_iCurSucMilkIndex) {
						m_asTile[y, x].i3K_1 = m_iCurSucMilkIndex;
						m_aiCheckSpreadMilk[1, y, x] = 3;
						bSet = false;
					}
					else {
						Destroy(m_lSpreadMilk[i].goMilkObj);
						m_lSpreadMilk.Remove(m_lSpreadMilk[i]);
					}
				}
			}
		}
		
		bSpreadMilk = false;
		
		if(bSet) {
			BM_CreateMilkObject(y, x, iTempIdx);
		}
	}
	
	/// <summary>
	/// Tries to carry the milk of tile (y, x) to its neighbour in direction iPreDir (1 is y+1, 2 is
	/// y-1, 3 is x-1, 4 is x+1). The circle is centred on (BaseY, BaseX) with radius fCurSpeed in
	/// tiles. On success, the neighbour takes the source's milk index, is marked started (1) in
	/// layer iTempIdx, and is passed to BM_CreateSpreadMilkObj.
	/// </summary>
	void BM_SpreadMilk(int y, int x, int BaseY, int BaseX, int iPreDir, int iTempIdx, float fCurSpeed)
	{
		int iTempX = 0;
		int iTempY = 0;
		int iCheckD;
		int iCheckSpread;

		iCheckD = iPreDir;
		switch(iCheckD) {
		case 1: iTempX = x; iTempY = y + 1; break;
		case 2: iTempX = x; iTempY = y - 1; break;
		case 3: iTempX = x - 1; iTempY = y; break;
		case 4: iTempX = x + 1; iTempY = y; break;
		}
		// 1. 내가 선탞ㅇ는 Milk인 경우.
		if(m_asTile[y, x].i3K_1 == m_asTile[iTempY, iTempX].i3K_1) { return; }
		// While a mix is running, the current milk does not advance onto any tile that already
		// holds milk.
		if(m_bCheckMixMilk == true) {
			// 2. mix상태인 경우.
			if((m_iCurMilkIndex == m_asTile[y, x].i3K_1) && (m_asTile[iTempY, iTempX].i3K_1 > 0)) { return; }
		}
		else {
			// 3. combo processing.
			if(m_iCurMilkIndex == m_asTile[iTempY, iTempX].i3K_1) {
				// Picks which spread layer to read on the neighbour: 0 when it holds the current
				// milk, otherwise 1.
				iCheckSpread = 0;
			}
			else {
				iCheckSpread = 1;
			}
			// A neighbour whose different milk has reached a side or settled (state 2 or more) in
			// that layer starts a mix on itself. The spread still continues to the checks below.
			if((m_asTile[iTempY, iTempX].i3K_1 > 0) && (m_aiCheckSpreadMilk[iCheckSpread, iTempY, iTempX] >= 2)) {
				if(m_asTile[y, x].i3K_1 != m_asTile[iTempY, iTempX].i3K_1) {
					StartCoroutine(BM_coSetMixMilk(iTempY, iTempX));
				}
				else {
					return;
				}
			}
		}
		
		// BM_CheckMilk rejects neighbours that are off the map, don't take milk, or were already
		// started. The two range checks keep the neighbour inside the m_asMilkEf window, from one
		// tile before the start tile to nine after it.
		if(BM_CheckMilk(y , x , iCheckD ) == false) { return; }
		if(iTempX < m_iStartTile1 - 1 || iTempX > (m_iStartTile1 + 9)) { return; }
		if(iTempY < m_iStartTile2 - 1 || iTempY > (m_iStartTile2 + 9)) { return; }
		
		//--------------
		int iGapX, iGapY;
		float fCenX, fCenY;
		float fX, fY, fcX, fcY;
		float fOverlapRad;
		iGapX = iTempX - BaseX;
		iGapY = iTempY - BaseY;
		
		fCenX = 0.5f - iGapX;
		fCenY = 0.5f + iGapY;
		
		fX = iTempX * TILE_SIZE - TILE_SIZE * 0.5f;
		fY = -iTempY * TILE_SIZE - TILE_SIZE * 0.5f;
		fcX = BaseX * TILE_SIZE;
		fcY = -BaseY * TILE_SIZE;
		
		// The radius in tiles, from mode 0, at which the circle from the base reaches the
		// neighbour.
		fOverlapRad = BM_RadiusOverlapCircleRect(0, fX, fY, fcX, fcY) / TILE_SIZE;
		
		// Once the circle is more than 0.35 tile past that radius, the neighbour's circle is
		// re-centred on the source tile. It restarts at 0.5 tile, the distance from the source
		// centre to the shared side, so it begins just touching the neighbour.
		if(fCurSpeed > fOverlapRad + 0.35f)		// Speed보다 원이 커졌을 경우, 원 기준점을 변경한다.
		{
			BaseY = 	y;
			BaseX = 	x;
			fCurSpeed = 0.5f;
		}
		
		//-------------
		m_asTile[iTempY, iTempX].i3K_1 = m_asTile[y, x].i3K_1;
		// State 1 makes later BM_CheckMilk calls refuse this neighbour when they read layer
		// iTempIdx.
		m_aiCheckSpreadMilk[iTempIdx, iTempY, iTempX] = 1;
		BM_CreateSpreadMilkObj(iTempY, iTempX, BaseY, BaseX, iTempIdx, m_asTile[iTempY, iTempX].i3K_1, iCheckD, fCurSpeed);
		
	}
#endregion (----- ----- ----- ----- ----- 8호 스페셜 --- ---------- ---------- ---------- [END])	
	
	/// <summary>
	/// Handles a tile whose i4B_123 is 10, resetting it to 0 so it fires once. In mission kind 0
	/// while iGameEnd is 0, a pooled cookie is shown at the tile and flown to the boss character
	/// with an effect. The tile image is cleared in mission kind 0 even after the game ends. Other
	/// mission kinds play a cookie effect and call ExplodeSpecialCookie at the tile.
	/// </summary>
	void BM_CheckBoom(int iMvIdx2, int iMvIdx1) 
	{
		if(m_asTile[iMvIdx2, iMvIdx1].i4B_123 == 10) {
			m_asTile[iMvIdx2, iMvIdx1].i4B_123 = 0;
			
			if(m_iMissionKind == 0) {
				// Missino판정의 경우.
				if(iGameEnd == 0) {
					BM_cCookie m_cTempCookie = null;
					float fTempX, fTempY, fTempCharPosX, fTempCharPosY;
					int iTempTileSize;
					
					// The cookie is parented under trCharCam and placed by tile. Its trCookie is
					// then moved to the character-space position from BM_PosCookie2Char, where
					// BM_CoFlyCookie starts it toward the boss position.
					GameObject goTempCookie = m_opCookie.OPool_NewItem();
					BM_cCookie bmTempCookie = goTempCookie.GetComponent<BM_cCookie>();
					goTempCookie.transform.parent = trCharCam;
					m_v3SetValue.Set(1.0f, 1.0f, 1.0f);
					goTempCookie.transform.localScale = m_v3SetValue;
					m_v3SetValue.Set(iMvIdx1 * TILE_SIZE, -iMvIdx2 * TILE_SIZE, 0.0f);
					goTempCookie.transform.localPosition = m_v3SetValue;
					goTempCookie.layer = 	eSCOOKIE_CHGC_RAINBOW;
					goTempCookie.tag = 		"Cookie";
					
					// bmTempCookie 셋팅하기.
					m_cTempCookie = bmTempCookie;
					m_cTempCookie.iRow = iMvIdx2;
					m_cTempCookie.iCol = iMvIdx1;
					m_cTempCookie.SetSpriteRendererValue();
					m_cTempCookie.sprrdrCookie.sprite = m_asprCookies[0];
					m_cTempCookie.sprrdrCookie.sortingOrder = 21;
					goTempCookie.transform.GetChild(0).transform.parent = bmTempCookie.transform;
					m_v3SetValue.Set(0.8f, 0.8f, 1.0f);
					goTempCookie.transform.GetChild(0).transform.localScale = m_v3SetValue;
					goTempCookie.transform.GetChild(0).transform.localPosition = Vector3.zero;
					goTempCookie.transform.GetChild(0).gameObject.layer = goTempCookie.layer;
					
					m_cTempCookie.sprrdrCookie.sprite = m_asprBlocks[9];

					fTempX = BM_PosCookie2Char(0, m_cTempCookie.iCol, 0.0f);
					fTempY = BM_PosCookie2Char(1, m_cTempCookie.iRow, 0.0f);
					m_v3SetValue.Set(fTempX, fTempY, 0.0f);
					m_cTempCookie.trCookie.localPosition = m_v3SetValue;
					
					fTempCharPosX  = sIngameBossChar.goCharacter.transform.localPosition.x;
					fTempCharPosY = sIngameBossChar.goCharacter.transform.localPosition.y + AdjustCookieCharUIPosGap(3);
					
					iTempTileSize = 10;
					
					// m_goTempBoom is created before the effect coroutine starts, then given to
					// the cookie as its goBoomEf.
					m_goTempBoom = new GameObject("BoomEf");
					StartCoroutine(BM_CoStartCharEf(46, -1, 0, 0, 0, fTempX, fTempY, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f));
					
					m_cTempCookie.goBoomEf = m_goTempBoom;
					StartCoroutine(BM_CoFlyCookie(goTempCookie, m_cTempCookie, -1, 1, 1, iTempTileSize, fTempCharPosX, fTempCharPosY));
				}
				BM_SetBlockImg(iMvIdx2, iMvIdx1, 2, null);
			}
			else {
				// Missino판정이 아닌 경우
				// 하트를 채우는 특이 쿠키.
				StartCoroutine(BM_CoStartInGameEf(4, m_acCookie[iMvIdx2, iMvIdx1], -1, -1, 0, 0, 0.0f, 0.0f, 0));
				ExplodeSpecialCookie(2, 0, iMvIdx2, iMvIdx1, 3, 3, 0.0f, 0.0f, 0);
			}
		}
	}
	
	/// <summary>
	/// Activates every arrow record at the tile with direction iCheckArrowEf by setting
	/// iArrowActiveCnt to 1. With bSetObj, it also creates the arrow's visible sprite under
	/// trCookieRoot.
	/// </summary>
	void BM_StartMovingArrow(int iMvIdx2, int iMvIdx1, int iCheckArrowEf, bool bSetObj)
	{
		_sArrowInfo sArrowInfo;
		
		int i;
		
		for(i=0; i<m_lArrowInfo.Count; i++) {
			sArrowInfo = m_lArrowInfo[i];
			if((sArrowInfo.iy == iMvIdx2) && (sArrowInfo.ix == iMvIdx1) && (sArrowInfo.iArrowDir == iCheckArrowEf)) {
				sArrowInfo.iArrowActiveCnt = 1;
				
				if(bSetObj) {
					sArrowInfo.goArrowObjShow = Instantiate(m_goBlocks);
					sArrowInfo.goArrowObjShow.transform.parent = trCookieRoot;
					sArrowInfo.goArrowObjShow.layer = 10;
					sArrowInfo.goArrowObjShow.GetComponent<SpriteRenderer>().sortingOrder = 1;
					sArrowInfo.goArrowObjShow.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[184];
					m_v3SetValue.Set(iMvIdx1 * TILE_SIZE, -iMvIdx2 * TILE_SIZE, 1.0f);
					sArrowInfo.goArrowObjShow.transform.localPosition =  m_v3SetValue;
				}
				
				// Stores the edited record back at index i. If _sArrowInfo is a struct, edits to
				// the local alone would not reach the list.
				m_lArrowInfo[i] = sArrowInfo;
			}
		}
	}
	
	/// <summary>
	/// Returns true when the tile held an arrow code from 301 to 309, after activating the
	/// directions that code lists and clearing the code. Otherwise it returns false. It always
	/// returns false during a showtime of type eSCOOKIE_3X3_RAINBOW.
	/// </summary>
	bool BM_CheckArrow(int iMvIdx2, int iMvIdx1)
	{
		if(bShowtimePlay && iShowtimeType == eSCOOKIE_3X3_RAINBOW) { return false; }
	
		if(m_asTile[iMvIdx2, iMvIdx1].i6B_123 >= 301 && m_asTile[iMvIdx2, iMvIdx1].i6B_123 <= 309) {
			int iTempIdx;
			iTempIdx = m_asTile[iMvIdx2, iMvIdx1].i6B_123;
			
			// Only the first direction of each code passes bSetObj as true, so a tile with several
			// directions gets one visible sprite. For example, 305 activates directions 1 and 2,
			// and 309 activates all eight.
			switch(iTempIdx) {
			case 301:
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 1, true);
				break;
			case 302:
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 3, true);
				break;
			case 303:
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 2, true);
				break;
			case 304:
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 4, true);
				break;
			case 305:
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 1, true);
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 2, false);
				break;
			case 306:
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 3, true);
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 4, false);
				break;
			case 307:
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 1, true);
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 2, false);
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 3, false);
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 4, false);
				break;
			case 308:
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 5, true);
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 7, false);
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 8, false);
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 6, false);
				break;
			case 309:
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 1, true);
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 2, false);
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 3, false);
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 4, false);
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 5, false);
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 7, false);
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 8, false);
				BM_StartMovingArrow(iMvIdx2, iMvIdx1, 6, false);
				break;
			default:
				break;
			}
			m_asTile[iMvIdx2, iMvIdx1].i6B_123 = 0;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Handles a tile whose i6B_123 is 27 or 28. It removes that block (type 9 for 27, 10 for 28),
	/// then sends a sprite flying from it to each matching tile on the map, with a sound for each
	/// one.
	/// </summary>
	void BM_CheckKey(int iMvIdx2, int iMvIdx1)
	{
		int iTempIdx = m_asTile[iMvIdx2, iMvIdx1].i6B_123;
		int iGetKeyBlockType;		// 사라지는 코드의 효과가 발동하려는 type.
		int iSetSpriteType;
		
		// Code 27 targets blocks of type SPAWNRATIO_W drawn with sprite 315; code 28 targets type
		// 25 with sprite 316.
		if(iTempIdx == 27 || iTempIdx == 28) {
			if(iTempIdx == 27) { 
				iGetKeyBlockType = SPAWNRATIO_W; 
				iSetSpriteType = 315;
			}
			else { 
				iGetKeyBlockType = 25; 
				iSetSpriteType = 316;
			}
			BM_RemoveTileBlock(9 + iTempIdx - 27, iMvIdx2, iMvIdx1, 0);
			
			bool bCheckEf;
			for(int i=0; i<m_iMapSizeH; i++) {
				for(int j=0; j<m_iMapSizeW; j++) {
					bCheckEf = false;
					_sTileInfo sOnTileInfo = m_asTile[i, j];
					
					if(sOnTileInfo.i6B_123 == iGetKeyBlockType) {
						bCheckEf = true;
					}
					// Type 26 tiles match on a digit of i6B_45. SPAWNRATIO_W needs a ones digit of
					// 0, and 25 needs a tens digit of 0 (a value under 10). So i6B_45 = 10 matches
					// 27 but not 28, and 1 matches 28 but not 27.
					if(sOnTileInfo.i6B_123 == 26) {
						if(iGetKeyBlockType == SPAWNRATIO_W && (sOnTileInfo.i6B_45 % 10) == 0) {
							bCheckEf = true;
						}
						else if(iGetKeyBlockType == 25 && (sOnTileInfo.i6B_45 / 10) == 0) {
							bCheckEf = true;
						}
					}
					
					if(bCheckEf) {
						GameObject goTemp = Instantiate(m_goBlocks);
						goTemp.GetComponent<SpriteRenderer>().sortingOrder = 0;
						goTemp.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[iSetSpriteType];
						goTemp.layer = 10;
						goTemp.transform.parent = trEtc;
						// The sprite starts 37 units below the source tile. Its flight target is
						// tile (i, j) in world units, with id i * 100 + j, so tile (2, 5) gives
						// 205.
						goTemp.transform.localPosition = new Vector3(iMvIdx1 * TILE_SIZE, (-iMvIdx2 * TILE_SIZE) - 37, 0.0f);
						goTemp.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
						goTemp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						
						MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(3, 0.0f, false);
						StartCoroutine(BM_CoStartFlyObjectEf(goTemp, 9 + iTempIdx - 27, (i * 100) + j, 2, (j * TILE_SIZE), (-i * TILE_SIZE), 3, 1.0f, 0.0f));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Does nothing unless m_bVolcanoChoco is set. With iCheckType 0 or 2, it removes block 5 from
	/// each of the four neighbours whose i4B_123 is SPAWNRATIO_W. With iCheckType 1, it removes
	/// block 5 from the tile itself once the tile or a neighbour has a milk record in
	/// m_lSpreadMilk. Neighbours are indexed without bounds checks, so all four must exist in
	/// m_asTile.
	/// </summary>
	void BM_CheckVolcanoChocoAshActive(int iMvIdx2, int iMvIdx1, int iCheckType)
	{
		if(!m_bVolcanoChoco) { return; }
	
		int iTempX = 0;
		int iTempY = 0;
		
		switch(iCheckType) {
		case 0:		// (iCheckType을 0으로 유지 중.) Volcano Choco로 바뀌는 경우.
		case 2:		// (iCheckType을 2으로 유지 중.) Volcano Choco Ash 지우는 경우.
			for(int i=1; i<=4; i++) {
				switch(i) {
				case 1: iTempX = iMvIdx1;		iTempY = iMvIdx2 + 1; break;
				case 2: iTempX = iMvIdx1;		iTempY = iMvIdx2 - 1; break;
				case 3: iTempX = iMvIdx1 - 1;	iTempY = iMvIdx2; break;
				case 4: iTempX = iMvIdx1 + 1;	iTempY = iMvIdx2; break;
				}
				if(m_asTile[iTempY, iTempX].i4B_123 == SPAWNRATIO_W) {
					BM_RemoveTileBlock(5, iTempY, iTempX, 0);
				}
			}
			break;
		case 1:		// Over flow 체크. iCheckType대로 유지 중.
			bool bSetEf = false;
			for(int i=0; i<5; i++) {
				switch(i) {
				case 0: iTempX = iMvIdx1;		iTempY = iMvIdx2; break;
				case 1: iTempX = iMvIdx1;		iTempY = iMvIdx2 + 1; break;
				case 2: iTempX = iMvIdx1;		iTempY = iMvIdx2 - 1; break;
				case 3: iTempX = iMvIdx1 - 1;	iTempY = iMvIdx2; break;
				case 4: iTempX = iMvIdx1 + 1;	iTempY = iMvIdx2; break;
				}
				for(int j=0; j<m_lSpreadMilk.Count; j++) {
					if(m_lSpreadMilk[j].iy == iTempY) {
						if(m_lSpreadMilk[j].ix == iTempX) {
							BM_RemoveTileBlock(5, iMvIdx2, iMvIdx1, 0);
							bSetEf = true;
							break;
						}
					}
				}
				// Stops at the first hit so the block is removed only once.
				if(bSetEf == true) { break; }
			}
			break;
		}
	}
	
	/// <summary>
	/// In mission kind 3, clearing a tile whose i4B_123 is 4 to 6 saves the unsaved duck covering
	/// it. The player scores 1500, its picture flies to the mission slot, all its tiles are
	/// cleared, and its image is removed shortly after.
	/// </summary>
	void BM_CheckMixDuck(int iMvIdx2, int iMvIdx1)
	{
		if(m_iMissionKind != 3) { return; }
		
		if(m_asTile[iMvIdx2, iMvIdx1].i4B_123 >= 4 && m_asTile[iMvIdx2, iMvIdx1].i4B_123 <= 6)
		{
			
			float fTempCharPosX, fTempCharPosY;
			int iTempTileSize;
			
			int iTempIdx = -1;
			// Searches the 100 duck slots for an unsaved one whose size-by-size square, starting
			// at (iDuckTileX, iDuckTileY), contains the tile. The flag breaks out of all three
			// loops.
			for(int i=0; i<100; i++) {
				if(!m_asDuckInfo[i].bSave) {
					if(m_asDuckInfo[i].iDuckSize > 0) {
						for(int l=0; l<m_asDuckInfo[i].iDuckSize; l++) {
							for(int k=0; k<m_asDuckInfo[i].iDuckSize; k++) {
								int iX = m_asDuckInfo[i].iDuckTileX + l;
								int iY = m_asDuckInfo[i].iDuckTileY + k;
								
								if(iX == iMvIdx1 && iY == iMvIdx2) {
									iTempIdx = i;
									break;
								}
							}
							if(iTempIdx != -1) { break; }
						}
					}
				}
				if(iTempIdx != -1) { break; }
			}
			if(iTempIdx != -1) {
				m_asDuckInfo[iTempIdx].bSave = true;
				BM_SetPlayScore(1500);
				
				// action
				int iTempX, iTempY;
				iTempX = 	m_asDuckInfo[iTempIdx].iDuckTileX;
				iTempY = 	m_asDuckInfo[iTempIdx].iDuckTileY;
				
				fTempCharPosX =  	BM_PosCookie2Char(0, iTempX, AdjustCookieCharUIPosGap(4));
				fTempCharPosY = 	BM_PosCookie2Char(1, iTempY, AdjustCookieCharUIPosGap(5));
				
				Vector3 v3TempOut;
				GameObject goTempA = BM_CreateDuckMissionImg(iTempIdx, out v3TempOut);
				goTempA.transform.localPosition = new Vector3(fTempCharPosX, fTempCharPosY, 0.0f);
				// The size comes from the duck's top-left tile: values 4, 5 and 6 give 1, 2 and 3
				// tiles, and the picture scales to size / 3.
				iTempTileSize = m_asTile[iTempY, iTempX].i4B_123 - 3;
				goTempA.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
				goTempA.transform.localScale = new Vector3(iTempTileSize / 3.0f, iTempTileSize / 3.0f, 1.0f);
				
				Vector3 v3Temp = goTempA.transform.localPosition;
				
				// The position so far is the top-left tile's, and larger ducks shift to their
				// centre. Size 2 moves 0.5 tile right and down, and size 3 moves one tile.
				switch(iTempTileSize) {
				case 1:
					goTempA.transform.localPosition = new Vector3(v3Temp.x, v3Temp.y, v3Temp.z);
					break;
				case 2:
					goTempA.transform.localPosition = new Vector3(v3Temp.x + (TILE_SIZE * 0.5f), v3Temp.y - (TILE_SIZE * 0.5f), v3Temp.z);
					break;
				case 3:
					goTempA.transform.localPosition = new Vector3(v3Temp.x + TILE_SIZE, v3Temp.y - TILE_SIZE, v3Temp.z);
					break;
				}
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(3, 0.0f, false);
				
				StartCoroutine(BM_CoStartFlyObjectEf(goTempA, 0, m_iIngameMapNum, iTempTileSize, v3TempOut.x, v3TempOut.y, 1, 1.0f / 3.0f, 0.0f));
				
				// Clears i4B_123 on every tile of the square, so the duck's other tiles no longer
				// pass the 4-to-6 check.
				for(int i=0; i<iTempTileSize; i++) {
					for(int j=0; j<iTempTileSize; j++) {
						m_asTile[iTempY + i, iTempX + j].i4B_123 = 0;
					}
				}
				
				StartCoroutine(BM_CoTempNullDuckImg(iTempY, iTempX, 0.01f));
			}
		}
	}
	
	/// <summary>
	/// Clears the block image at the tile after fWaitTime seconds. With zero or less, it clears
	/// within the StartCoroutine call itself.
	/// </summary>
	IEnumerator BM_CoTempNullDuckImg(int iTempTarY, int iTempTarX, float fWaitTime) {
		if(fWaitTime > 0.0f) {
			yield return new WaitForSeconds(fWaitTime);
		}
		BM_SetBlockImg(iTempTarY, iTempTarX, 2, null);
	}
	
	/// <summary>
	/// Returns whether moving cookie (iY, iX) to (iMvY, iMvX) already appears, in either direction,
	/// among the first MAX_CHECKHINT_ARR_CNT entries of m_asCheckCookieHint.
	/// </summary>
	bool BM_CheckAddCheckCookieHint(int iY, int iX, int iMvY, int iMvX) {
		for(int i=0; i<MAX_CHECKHINT_ARR_CNT; i++) {
			if(m_asCheckCookieHint[i].iCookieHintX == iX &&
				m_asCheckCookieHint[i].iCookieHintY == iY &&
					
				m_asCheckCookieHint[i].iCookieHintMvX == iMvX &&
				m_asCheckCookieHint[i].iCookieHintMvY == iMvY) {
				// 같은 쿠키의 이동 좌표는, 스왑 가능하기 때문에 역순에서도 체크한다.
				return true;
			}
			else if( m_asCheckCookieHint[i].iCookieHintX == iMvX &&
						m_asCheckCookieHint[i].iCookieHintY == iMvY &&
						
						m_asCheckCookieHint[i].iCookieHintMvX == iX &&
						m_asCheckCookieHint[i].iCookieHintMvY == iY) {
						return true;
			}
		}
		
		return false;
	}
		
	
	#endregion Function

	/// <summary>
	/// Whether milk on tile (y, x) may start on the neighbour in direction iDir (1 down, 2 up, 3
	/// left, 4 right): the neighbour is on the map, takes milk, and this milk has not already
	/// started on it.
	/// </summary>
	bool BM_CheckMilk(int y, int x, int iDir)
	{
		int iTempX = x;
		int iTempY = y;
		switch(iDir) {
		case 1: iTempY = y + 1; break;
		case 2: iTempY = y - 1; break;
		case 3: iTempX = x - 1; break;
		case 4: iTempX = x + 1; break;
		default: return false;
		}
		if(iTempX < 0 || iTempX >= m_iMapSizeW || iTempY < 0 || iTempY >= m_iMapSizeH) { return false; }
		if(!BM_IsMovingMilkTile(iTempY, iTempX)) { return false; }

		// Only state 1 (started) blocks. A neighbour at state 2 or 3 in that layer still passes,
		// leaving the mixing decision to BM_SpreadMilk.
		int iKind = (m_asTile[y, x].i3K_1 == m_iCurMilkIndex) ? 0 : 1;
		if(m_aiCheckSpreadMilk[iKind, iTempY, iTempX] == 1) { return false; }
		return true;
	}

	/// <summary>
	/// Leaves the settled milk of tile (y, x) on the board as a plain sprite, recorded in
	/// m_lSpreadMilk, and marks the tile settled (state 3) in spread layer iTempIdx.
	/// </summary>
	void BM_CreateMilkObject(int y, int x, int iTempIdx)
	{
		// A tile without milk (index below 1) gets no sprite or record.
		int iMilkIdx = m_asTile[y, x].i3K_1;
		if(iMilkIdx < 1) { return; }

		GameObject goTempObj = GameObject.Instantiate(m_goBaseObj);
		goTempObj.transform.parent = trCellRoot;
		m_v3SetValue.Set(1, 1, 1);
		goTempObj.transform.localScale = m_v3SetValue;
		m_v3SetValue.Set(x * TILE_SIZE, (-y) * TILE_SIZE, 0f);
		goTempObj.transform.localPosition = m_v3SetValue;
		// Layer iTempIdx is added to the sorting order so a higher layer draws above. Milk index 1
		// uses sprite 64 of m_asprCookies.
		goTempObj.GetComponent<SpriteRenderer>().sortingOrder = MILK_SORTINGORDER_S + iTempIdx;
		goTempObj.GetComponent<SpriteRenderer>().sprite = m_asprCookies[64 + iMilkIdx - 1];

		_sSpreadMilk sMilk = new _sSpreadMilk();
		sMilk.ix = x;
		sMilk.iy = y;
		sMilk.iMilkIndex = iMilkIdx;
		sMilk.goMilkObj = goTempObj;
		m_lSpreadMilk.Add(sMilk);

		m_aiCheckSpreadMilk[iTempIdx, y, x] = 3;
	}

	/// <summary>
	/// Takes the milk off tile (y, x): its sprite, its record and its spread marks.
	/// </summary>
	void BM_RemoveMilk(int y, int x)
	{
		// After RemoveAt, i steps back so the element that moved into slot i is checked too; every
		// record at the tile is removed.
		for(int i=0; i<m_lSpreadMilk.Count; i++) {
			if(m_lSpreadMilk[i].ix == x && m_lSpreadMilk[i].iy == y) {
				if(m_lSpreadMilk[i].goMilkObj != null) { Destroy(m_lSpreadMilk[i].goMilkObj); }
				m_lSpreadMilk.RemoveAt(i);
				i--;
			}
		}
		// Clears the tile's milk index and both spread layers.
		m_asTile[y, x].i3K_1 = 0;
		m_aiCheckSpreadMilk[0, y, x] = 0;
		m_aiCheckSpreadMilk[1, y, x] = 0;
	}

	/// <summary>
	/// Two milks met on tile (y, x): from the next frame the tile holds the mixed milk
	/// (m_iCurSucMilkIndex), which spreads on from there.
	/// </summary>
	IEnumerator BM_coSetMixMilk(int y, int x)
	{
		// Set before the yield, so every BM_SpreadMilk call from here on takes the mix branch;
		// nothing in this method clears it.
		m_bCheckMixMilk = true;
		// Waits a frame so the spread that reached this tile has finished writing it.
		yield return null;

		// Stops when there is no mixed milk index or the tile already holds it.
		if(m_iCurSucMilkIndex <= 0) { yield break; }
		if(m_asTile[y, x].i3K_1 == m_iCurSucMilkIndex) { yield break; }

		BM_RemoveMilk(y, x);
		m_asTile[y, x].i3K_1 = m_iCurSucMilkIndex;
		m_aiCheckSpreadMilk[1, y, x] = 1;
		// The tile becomes its own base, with radius 0 and direction 0, so all four sides are
		// open; it spreads in layer 1.
		BM_CreateSpreadMilkObj(y, x, y, x, 1, m_iCurSucMilkIndex, 0, 0f);
	}

	// The saved duck's picture, made as the mission slot's object so it can fly there.
	GameObject BM_CreateDuckMissionImg(int iDuckIdx, out Vector3 v3TempOut)
	{
		// Maps duck images 1 to 5 to picture numbers; any other value gives 0. Layer 5 is Unity's
		// built-in UI layer.
		int iImgNum = 0;
		switch(m_asDuckInfo[iDuckIdx].iDuckImgN) {
		case 1: iImgNum = 4; break;
		case 2: iImgNum = 5; break;
		case 3: iImgNum = 6; break;
		case 4: iImgNum = 7; break;
		case 5: iImgNum = 143; break;
		}
		// v3TempOut receives the position that BM_CheckMixDuck flies the picture to.
		GameObject goTempA = MonoSingleton<BM_cUI_Ingame>.Instance.TransformMissionObject(out v3TempOut, iImgNum, m_iIngameMapNum, false);
		goTempA.layer = 5;
		return goTempA;
	}
}

using P31;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
#if UNITY_ANDROID
#endif

public partial class BM_cGameController : MonoSingleton<BM_cGameController> {
	
	private int Check_CookieMathching(int iIdxY, int iIdxX, int iReal, bool bFullScope) {
		int iIdx1;
		int iIdx2;
		int iCnt;
		int iMatchingCase = 0;
		BM_cCookie cSelCookie;
		BM_cCookie cOtherCookie;
		
		cSelCookie = m_acCookie[iIdxY, iIdxX];
		if(cSelCookie.eMyKind == 0)
			return 0;
		
		bool bAddMatching;
		BM_eCookieColor eSelColor;
		BM_eCookieColor eOtherColor;
		for(int i=0;i <5;i++) {
			for(int j=0;j<5;j++) {
				m_abChkMatching[i, j] = false;
				m_abChkMatchingBase[i, j] = false;
			}
		}
		
		int iY;
		int iX;
		for(iY = -2;iY < 3;iY++) {
			for(iX = -2;iX < 3;iX++) {
				iIdx1 = iIdxX + iX;
				iIdx2 = iIdxY + iY;
				if(bFullScope) {
					if(iIdx1 < 0 || iIdx1 >= m_iMapSizeW || iIdx2 < 0 || iIdx2 >= m_iMapSizeH) continue;
				}
				else {
					if(iIdx1 < m_iStartTile1 || iIdx1 >= (m_iStartTile1 + 9)) continue;
					if(iIdx2 < m_iStartTile2 || iIdx2 >= (m_iStartTile2 + 9)) continue;
				}
				if(!BM_Is3MatchingCookieTile(iIdx2, iIdx1)) continue;
				
				cOtherCookie = m_acCookie[iIdx2, iIdx1];
				if(cOtherCookie != null && cOtherCookie.bMoving == false && cOtherCookie.bShowtime == false && cOtherCookie.bDying == false) {
					eSelColor = GetCookieColor(cSelCookie.eMyKind);
					eOtherColor = GetCookieColor(cOtherCookie.eMyKind);
					if(cOtherCookie.eMyKind == 0) continue;
					if(cOtherCookie.eMyKind >= BM_eCookieKind.eRAINBOW) continue;
					
					if(eSelColor == eOtherColor) {
						bAddMatching = true;
						for(iCnt = 0;iCnt < lShowtimeExplode.Count;iCnt++) {
							if(lShowtimeExplode[iCnt].iIdxX == iIdx1 && lShowtimeExplode[iCnt].iIdxY == iIdx2) {
								bAddMatching = false;
								break;
							}
						}
						if(bAddMatching) {
							m_abChkMatchingBase[iY + 2, iX + 2] = true;
						}
					}
				}
			}
		}
		iMatchingCase = 0;
		for(int iCase=0;iCase < 2;iCase++) {
			for(int i=0;i <5;i++) {
				for(int j=0;j<5;j++) {
					m_abChkMatching[i, j] = m_abChkMatchingBase[i, j];
				}
			}
			iCnt = 0;
			if(iCase == 0) {
				for(iX = 0;iX < 5;iX++) {
					if(m_abChkMatching[2, iX] == true) iCnt++;
				}
				if(iCnt == 5) {	// &&&&&
					for(iX = 0;iX < 5; iX++) {
						if(iX != 2) {
							for(iY = 0;iY<5;iY++) {
								m_abChkMatching[iX, iY] = false;	
							}
						}
					}
					iMatchingCase = 6;	// &&&&& 매칭.
					for(iY = 0;iY < 5;iY++) {
						for(iX = 0;iX < 5;iX++) {
							m_abChkMatchingBase[iY, iX] = m_abChkMatching[iY, iX];
						}
					}
					break;
				}
			}
			else {
				for(iY = 0;iY < 5;iY++) {
					if(m_abChkMatching[iY, 2] == true) iCnt++;
				}
				if(iCnt == 5) {	// &
					for(iY = 0;iY < 5; iY++) {
						if(iY != 2) {
							for(iX = 0;iX < 5;iX++) {
								m_abChkMatching[iX, iY] = false;	
							}
						}
					}
					iMatchingCase = 6;
					for(iY = 0;iY < 5;iY++) {
						for(iX = 0;iX < 5;iX++) {
							m_abChkMatchingBase[iY, iX] = m_abChkMatching[iY, iX];
						}
					}
					break;
				}
			}
		}
		if(iMatchingCase == 0) {
			iCnt = 0;
			for(int i=0;i <5;i++) {
				for(int j=0;j<5;j++) {
					m_abChkMatching[i, j] = m_abChkMatchingBase[i, j];
				}
			}
			for(int iCase=0;iCase < 2;iCase++) {
				if(iCase == 0) {	// 《★》
					if(m_abChkMatching[2, 1] == false) m_abChkMatching[2, 0] = false;
					if(m_abChkMatching[2, 3] == false) m_abChkMatching[2, 4] = false;
					for(iX = 0;iX < 5;iX++) {
						if(m_abChkMatching[2, iX] == true) iCnt++;
					}
					if(iCnt < 3) break;
					if(iCnt >= 3) {
						if(m_abChkMatching[2, 0] == true) {
							m_abChkMatching[2, 3] = false;
							m_abChkMatching[2, 4] = false;
						}
						if(m_abChkMatching[2, 4] == true) {
							m_abChkMatching[2, 0] = false;
							m_abChkMatching[2, 1] = false;
						}
						iCnt = 0;						
					}
				}
				else {	// 《★》
					if(m_abChkMatching[1, 2] == false) m_abChkMatching[0, 2] = false;
					if(m_abChkMatching[3, 2] == false) m_abChkMatching[4, 2] = false;
					for(iY = 0;iY < 5;iY++) {
						if(m_abChkMatching[iY, 2] == true) iCnt++;
					}
					if(iCnt < 3) break;
					if(iCnt >= 3) {
						if(m_abChkMatching[0, 2] == true) {
							m_abChkMatching[3, 2] = false;
							m_abChkMatching[4, 2] = false;
						}
						if(m_abChkMatching[4, 2] == true) {
							m_abChkMatching[0, 2] = false;
							m_abChkMatching[1, 2] = false;
						}
					}
				}
			}
			if(iCnt >= 3) {
				iMatchingCase = 5;
				for(iIdx1 = 0;iIdx1 < 5;iIdx1++) {
					if(iIdx1 != 2) {
						for(iIdx2 = 0;iIdx2 < 5;iIdx2++) {
							if(iIdx2 != 2) {
								m_abChkMatching[iIdx2, iIdx1] = false;
							}
						}
					}
				}
				for(int i=0;i <5;i++) {
					for(int j=0;j<5;j++) {
						m_abChkMatchingBase[i, j] = m_abChkMatching[i, j];
					}
				}
			}
		}
		if(iMatchingCase == 0) {	// 《《★》》
			for(int i=0;i <5;i++) {
				for(int j=0;j<5;j++) {
					m_abChkMatching[i, j] = m_abChkMatchingBase[i, j];
				}
			}
			iCnt = 0;
			if(m_abChkMatching[2, 1] == false) m_abChkMatching[2, 0] = false;
			if(m_abChkMatching[2, 3] == false) m_abChkMatching[2, 4] = false;
			for(iX = 0;iX < 5;iX++) {
				if(m_abChkMatching[2, iX] == true) iCnt++;
			}
			if(iCnt == 4) {
				iMatchingCase = 4; //《《★》》 매칭.
				for(iIdx1 = 0;iIdx1 < 5;iIdx1++) {
					if(iIdx1 != 2) {
						for(iIdx2 = 0;iIdx2 < 5;iIdx2++) {
							m_abChkMatching[iIdx1, iIdx2] = false;
						}
					}
				}
				for(int i=0;i <5;i++) {
					for(int j=0;j<5;j++) {
						m_abChkMatchingBase[i, j] = m_abChkMatching[i, j];
					}
				}
			}
		}
		if(iMatchingCase == 0) {
			for(int i=0;i <5;i++) {
				for(int j=0;j<5;j++) {
					m_abChkMatching[i, j] = m_abChkMatchingBase[i, j];
				}
			}
			iCnt = 0;
			if(m_abChkMatching[1, 2] == false) m_abChkMatching[0, 2] = false;
			if(m_abChkMatching[3, 2] == false) m_abChkMatching[4, 2] = false;
			for(iY = 0;iY < 5;iY++) {
				if(m_abChkMatching[iY, 2] == true) iCnt++;
			}
			if(iCnt == 4) {
				iMatchingCase = 3; //《《★》》 매칭.
				for(iIdx1 = 0;iIdx1 < 5;iIdx1++) {
					if(iIdx1 != 2) {
						for(iIdx2 = 0;iIdx2 < 5;iIdx2++) {
							m_abChkMatching[iIdx2, iIdx1] = false;
						}
					}
				}
				for(int i=0;i <5;i++) {
					for(int j=0;j<5;j++) {
						m_abChkMatchingBase[i, j] = m_abChkMatching[i, j];
					}
				}
			}
		}
		if(iMatchingCase == 0) {	// ★★
							//  ★
			for(int i=0;i <5;i++) {
				for(int j=0;j<5;j++) {
					m_abChkMatching[i, j] = m_abChkMatchingBase[i, j];
				}
			}
			if(m_abChkMatching[1, 1] == true && m_abChkMatching[1, 2] == true && m_abChkMatching[2, 1] == true) {
				for(iIdx1 = 0;iIdx1 < 5;iIdx1++) {
					if(iIdx1 != 2) m_abChkMatching[0, iIdx1] = false;
				}
				for(iIdx2 = 0;iIdx2 < 5;iIdx2++) {
					m_abChkMatching[4, iIdx2] = false;
				}
				for(iIdx1 = 0;iIdx1 < 5;iIdx1++) {
					if(iIdx1 != 2) m_abChkMatching[iIdx1, 0] = false;
				}
				for(iIdx2 = 0;iIdx2 < 5;iIdx2++) {
					m_abChkMatching[iIdx2, 4] = false;
				}
				m_abChkMatching[1, 3] = false;
				m_abChkMatching[3, 3] = m_abChkMatching[3, 1] = false;
				iMatchingCase = 2;
				for(iY = 0;iY < 5;iY++) {
					for(iX = 0;iX < 5;iX++) {
						m_abChkMatchingBase[iY, iX] = m_abChkMatching[iY, iX];
					}
				}
			}
			else if(m_abChkMatching[1, 2] && m_abChkMatching[1, 3] && m_abChkMatching[2, 3]) {		// ★★
							//   ★
				for(iIdx1 = 0;iIdx1 < 5;iIdx1++) {
					if(iIdx1 != 2) m_abChkMatching[0, iIdx1] = false;
				}
				for(iIdx2 = 0;iIdx2 < 5;iIdx2++) {
					m_abChkMatching[4, iIdx2] = false;
				}
				for(iIdx1 = 0;iIdx1 < 5;iIdx1++) {
					m_abChkMatching[iIdx1, 0] = false;
				}
				for(iIdx2 = 0;iIdx2 < 5;iIdx2++) {
					if(iIdx2 != 2) m_abChkMatching[iIdx2, 4] = false;
				}
				m_abChkMatching[1, 1] = false;
				m_abChkMatching[3, 3] = m_abChkMatching[3, 1] = false;
				iMatchingCase = 2;
				for(iY = 0;iY < 5;iY++) {
					for(iX = 0;iX < 5;iX++) {
						m_abChkMatchingBase[iY, iX] = m_abChkMatching[iY, iX];
					}
				}
			}
			else if(m_abChkMatching[2, 1] && m_abChkMatching[3, 1] && m_abChkMatching[3, 2]) {		//   ★
							// ★★
				for(iIdx1 = 0;iIdx1 < 5;iIdx1++) {
					m_abChkMatching[0, iIdx1] = false;
				}				
				for(iIdx2 = 0;iIdx2 < 5;iIdx2++) {
					if(iIdx2 != 2) m_abChkMatching[4, iIdx2] = false;
				}
				for(iIdx1 = 0;iIdx1 < 5;iIdx1++) {
					if(iIdx1 != 2) m_abChkMatching[iIdx1, 0] = false;
				}
				for(iIdx2 = 0;iIdx2 < 5;iIdx2++) {
					m_abChkMatching[iIdx2, 4] = false;
				}
				m_abChkMatching[1, 1] = false;
				m_abChkMatching[1, 3] = false;
				m_abChkMatching[3, 3] = false;
				iMatchingCase = 2;
				for(iY = 0;iY < 5;iY++) {
					for(iX = 0;iX < 5;iX++) {
						m_abChkMatchingBase[iY, iX] = m_abChkMatching[iY, iX];
					}
				}
			}
			else if(m_abChkMatching[2, 3] && m_abChkMatching[3, 2] && m_abChkMatching[3, 3]) {		// ★
							// ★★
				for(iIdx1 = 0;iIdx1 < 5;iIdx1++) {
					m_abChkMatching[0, iIdx1] = false;
				}				
				for(iIdx2 = 0;iIdx2 < 5;iIdx2++) {
					if(iIdx2 != 2) m_abChkMatching[4, iIdx2] = false;
				}
				for(iIdx1 = 0;iIdx1 < 5;iIdx1++) {
					m_abChkMatching[iIdx1, 0] = false;
				}
				for(iIdx2 = 0;iIdx2 < 5;iIdx2++) {
					if(iIdx2 != 2) m_abChkMatching[iIdx2, 4] = false;
				}
				m_abChkMatching[1, 1] = false;
				m_abChkMatching[1, 3] = false;
				m_abChkMatching[3, 1] = false;
				iMatchingCase = 2;
				for(iY = 0;iY < 5;iY++) {
					for(iX = 0;iX < 5;iX++) {
						m_abChkMatchingBase[iY, iX] = m_abChkMatching[iY, iX];
					}
				}
			}
		}
		if(iMatchingCase == 0 && cSelCookie.eMyKind != BM_eCookieKind.eRAINBOW) {
			for(int iCase = 0;iCase < 2;iCase++) {
				for(int i=0;i <5;i++) {
					for(int j=0;j<5;j++) {
						m_abChkMatching[i, j] = m_abChkMatchingBase[i, j];
					}
				}
				iCnt = 0;
				if(iCase == 0) {	// 《★》
					if(m_abChkMatching[2, 1] == false) m_abChkMatching[2, 0] = false;
					if(m_abChkMatching[2, 3] == false) m_abChkMatching[2, 4] = false;
					for(iX = 0;iX < 5;iX++) {
						if(m_abChkMatching[2, iX] == true) iCnt++;
					}
					if(iCnt == 3) {
						iMatchingCase = 1;
						for(iIdx1 = 0;iIdx1 < 5;iIdx1++) {
							if(iIdx1 != 2) {
								for(iIdx2 = 0;iIdx2 < 5;iIdx2++) {
									m_abChkMatching[iIdx1, iIdx2] = false;
								}
							}
						}
						for(int i=0;i <5;i++) {
							for(int j=0;j<5;j++) {
								m_abChkMatchingBase[i, j] = m_abChkMatching[i, j];
							}
						}
						break;
					}
				}
				else {	// 《★》
					if(m_abChkMatching[1, 2] == false) m_abChkMatching[0, 2] = false;
					if(m_abChkMatching[3, 2] == false) m_abChkMatching[4, 2] = false;
					for(iY = 0;iY < 5;iY++) {
						if(m_abChkMatching[iY, 2] == true) iCnt++;
					}
					if(iCnt == 3) {
						iMatchingCase = 1;
						for(iIdx1 = 0;iIdx1 < 5;iIdx1++) {
							if(iIdx1 != 2) {
								for(iIdx2 = 0;iIdx2 < 5;iIdx2++) {
									m_abChkMatching[iIdx2, iIdx1] = false;
								}
							}
						}
						for(int i=0;i <5;i++) {
							for(int j=0;j<5;j++) {
								m_abChkMatchingBase[i, j] = m_abChkMatching[i, j];
							}
						}
						break;
					}
				}
			}
		}

		if(iMatchingCase != 0) {
			switch(iReal) {
			case 0:
				for(int i=0;i <5;i++) {
					for(int j=0;j<5;j++) {
						m_sCookieHint.abCookieHint[i, j] = m_abChkMatchingBase[i, j];
					}
				}
				break;
			case 1:
				int iMatchingMax = iMatchingCase;
				for(int i=0;i <5;i++) {
					for(int j=0;j<5;j++) {
						m_abChkMatchingCheck[i, j] = m_abChkMatchingBase[i, j];
					}
				}
				int iSelMatchIndex1 = iIdxX, iSelMatchIndex2 = iIdxY, iTemp;
				for(iY = -2;iY < 3;iY++) {
					for(iX = -2;iX < 3;iX++) {
						if(m_abChkMatchingCheck[iY + 2, iX + 2]) {
							iIdx1 = iIdxX + iX;
							iIdx2 = iIdxY + iY;
							if(iIdx1 < m_iStartTile1 || iIdx1 >= (m_iStartTile1 + 9)) continue;
							if(iIdx2 < m_iStartTile2 || iIdx2 >= (m_iStartTile2 + 9)) continue;
							if(m_acCookie[iIdx2, iIdx1] == null) continue;
							iTemp = Check_CookieMathching(iIdx2, iIdx1, 2, false);
							if(iTemp > iMatchingMax) {
								iMatchingMax = iTemp;
								iSelMatchIndex1 = iIdxX + iX;
								iSelMatchIndex2 = iIdxY + iY;
							}
						}
					}
				}
				Check_CookieMathching(iSelMatchIndex2, iSelMatchIndex1, 3, false);
				
				break;
			case 2:
				break;
			case 3:
				Process_Matching(iIdxY, iIdxX, iMatchingCase, m_abChkMatchingBase);
				break;
			}
		}
		
		cSelCookie.iMatching = 0;
		return iMatchingCase;
	}
	public bool BM_Process_AutoMove(int idx2, int idx1) {	//Idx는 block idx.
		if(!MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouch) {
			
			if(m_iIngameStageNum == 0) {
				if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial || (!MonoSingleton<BM_cAppController>.Instance.m_bTutorial && m_iMoveCnt == m_iMaxMoveCnt))
					return false;
			}
			else {
				if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial && m_iIngameStageNum == 5) {
					
				}
				else if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial && MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx == 11 && MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt >= 4) {
					
				}
				else if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial) {
					return false;
				}
			}
		}		
		BM_cCookie cMovingCookie = m_acCookie[idx2, idx1];
		if(cMovingCookie.bMoving) return false;
		if(cMovingCookie.bShowtime) return false;
		if(cMovingCookie.iTarIdx1 != -1) return false;
		if(cMovingCookie.iTarIdx2 != -1) return false;

		m_iCookieDirAutoMove[0] = BM_GetBlockDir(idx2, idx1);
		if(m_iCookieDirAutoMove[0] == 0) return false;

		m_iCookieDirAutoMove[1] = GetSideDirMoving(m_iCookieDirAutoMove[0], 0);
		m_iCookieDirAutoMove[2] = GetSideDirMoving(m_iCookieDirAutoMove[0], 1);
		
		int iIdx1 = 0, iIdx2 = 0;
		bool bChkMove = false;
		BM_cCookie cCookie;
		for(int i=0;i<3;i++) {
			if(i == 0) {
				switch(m_iCookieDirAutoMove[i]) {
				case 1:	// Up
					iIdx1 = idx1;
					iIdx2 = idx2+1;
					break;
				case 2:	// Down
					iIdx1 = idx1;
					iIdx2 = idx2-1;
					break;
				case 3:	// Left
					iIdx1 = idx1-1;
					iIdx2 = idx2;
					break;
				case 4:	// Right
					iIdx1 = idx1+1;
					iIdx2 = idx2;
					break;
				}
			}
			else {
				switch(m_iCookieDirAutoMove[i]) {
				case 5:	// Down & Left
					iIdx1 = idx1-1;
					iIdx2 = idx2+1;
					break;
				case 7:	// Up & Left
					iIdx1 = idx1-1;
					iIdx2 = idx2-1;
					break;
				case 8:	// Up & Right
					iIdx1 = idx1+1;
					iIdx2 = idx2-1;
					break;
				case 6:	// Down & Right
					iIdx1 = idx1+1;
					iIdx2 = idx2+1;
					break;
				}
			}

			if(iIdx1 < 0 || iIdx1 >= m_iMapSizeW) continue;
			if(iIdx2 < 0 || iIdx2 >= m_iMapSizeH) continue;
			if(i == 0 && m_asTile[iIdx2, iIdx1].iD1_34 > 0) {
				int iPipeTileIdx = m_asPipeInfo[m_asTile[iIdx2, iIdx1].iD1_34].iPipeOutTileX;
				int iPipeTileIdx2 = m_asPipeInfo[m_asTile[iIdx2, iIdx1].iD1_34].iPipeOutTileY;
				int iDir = m_asPipeInfo[m_asTile[iIdx2, iIdx1].iD1_34].iPipeOutDir;
				switch(iDir) {
				case 1:
					iIdx1 = iPipeTileIdx;
					iIdx2 = iPipeTileIdx2 + 1;
					break;
				case 2:
					iIdx1 = iPipeTileIdx;
					iIdx2 = iPipeTileIdx2 - 1;
					break;
				case 3:
					iIdx1 = iPipeTileIdx - 1;
					iIdx2 = iPipeTileIdx2;
					break;
				case 4:
					iIdx1 = iPipeTileIdx + 1;
					iIdx2 = iPipeTileIdx2;
					break;
				}
			}
			if(!BM_IsBlockTile(iIdx2, iIdx1) && BM_IsCookieTile(iIdx2, iIdx1) && m_acCookie[iIdx2, iIdx1] == null && !IsComingCookie(iIdx2, iIdx1)) {
				if(i == 0) {
					cCookie = m_acCookie[idx2, idx1];
					lMovingCookie.Add(cCookie);
					m_acCookie[idx2, idx1] = null;
					cCookie.BM_AutoMoveCookie(idx2, idx1, iIdx2, iIdx1);
					bChkMove = true;
					break;
				}
				else {
					if(CanMoveCookieTile(idx2, idx1, iIdx2, iIdx1)) {
						cCookie = m_acCookie[idx2, idx1];
						lMovingCookie.Add(cCookie);
						m_acCookie[idx2, idx1] = null;
						cCookie.BM_AutoMoveCookie(idx2, idx1, iIdx2, iIdx1);
						bChkMove = true;
						break;
					}
				}
			}
		}
		return bChkMove;
	}
	private void BM_Process_ExplodeSpecialCookie() {
		if(!bShowtimeMatching) return;
		if(bPlayGame == false) return;
		
		if(lShowtimeExplode.Count == 0) {
			bShowtimeMatching = false;
			return;
		}

		_sShowtimeExplode sTemp = new _sShowtimeExplode();
		int iCnt, iIdx1, iIdx2, iCnt2;
		BM_cCookie cTempCookie;
		for(iCnt = 0;iCnt < lShowtimeExplode.Count;iCnt++) {
			if(lShowtimeExplode[iCnt].bExplodeEnd == true) {
				BM_DeleteShowList(lShowtimeExplode[iCnt].iShowtimeIndex);
				iExplodeCalCnt = 0;
				iCnt = 0;
			}
		}
		
		for(iCnt = 0;iCnt < lShowtimeExplode.Count;iCnt++) {
			if(lShowtimeExplode[iCnt].bExplodeStart == true) {
				sTemp = lShowtimeExplode[iCnt];
				sTemp.iShowtimeExplodeProCnt++;
				lShowtimeExplode[iCnt] = sTemp;
			}
			if(lShowtimeExplode[iCnt].bExplodeStart == true && lShowtimeExplode[iCnt].bExplodeEnd == false) {
				if(lShowtimeExplode[iCnt].iShowtimeExplodeProCnt > 10) {
					iIdx1 = lShowtimeExplode[iCnt].iIdxX;
					iIdx2 = lShowtimeExplode[iCnt].iIdxY;
					if(m_acCookie[iIdx2, iIdx1] == null || m_acCookie[iIdx2, iIdx1].bShowtime == false) {
						BM_DeleteShowList(lShowtimeExplode[iCnt].iShowtimeIndex);
						iExplodeCalCnt = 0;
						iCnt = 0;
					}
				}
			}
		}
		
		if(acTimeCall == null) {
			for(iCnt = 0;iCnt < lShowtimeExplode.Count;iCnt++) {
				if(lShowtimeExplode[iCnt].iShowtimeExplodeCnt == 0 && lShowtimeExplode[iCnt].bExplodeStart == false && lShowtimeExplode[iCnt].bExplodeEnd == false) {
					if(lShowtimeExplode[iCnt].bRainbowEvent == true) {
						acTimeCall = new BM_cTimeCall(0.01f);
						break;
					}
				}
			}
		}
		else {
			if(acTimeCall.BM_Finished == false) {
				acTimeCall.Update();
			}
			else {
				for(iCnt = 0;iCnt < lShowtimeExplode.Count;iCnt++) {
					if(lShowtimeExplode[iCnt].iShowtimeExplodeCnt == 0 && lShowtimeExplode[iCnt].bExplodeStart == false && lShowtimeExplode[iCnt].bExplodeEnd == false) {
						if(lShowtimeExplode[iCnt].bRainbowEvent == true) {
							if(lShowtimeExplode[iCnt].iSCookieType != 0) {
								cTempCookie = m_acCookie[lShowtimeExplode[iCnt].iIdxY, lShowtimeExplode[iCnt].iIdxX];
								if(cTempCookie != null && BM_RemoveTileBlock(3, cTempCookie.iRow, cTempCookie.iCol, 0) == true) {
									cTempCookie.BM_OcilScale(false);
									cTempCookie.iMatching = 2;
									cTempCookie.bShowtime = false;
									if(cTempCookie.goRainbowHit != null) Destroy(cTempCookie.goRainbowHit);
									if(cTempCookie.goRainbowEf != null) Destroy(cTempCookie.goRainbowEf);
									BM_DeleteShowList(lShowtimeExplode[iCnt].iShowtimeIndex);
								}
								else {
									BM_CalExplodeSpecialCookie(iCnt);
								}
							}
							if (acTimeCall.fTime > 0f) break;
						}
					}
				}
				acTimeCall = null;
			}
		}

		int iCnt4 = -1;
		for(iCnt2 = 0;iCnt2 < lShowtimeExplode.Count;iCnt2++) {
			if(!lShowtimeExplode[iCnt2].bExplodeStart && !lShowtimeExplode[iCnt2].bExplodeEnd && !lShowtimeExplode[iCnt2].bRainbowEvent) {
				iCnt4 = iCnt2;
				break;
			}
		}
		
		if(iCnt4 > -1) {
			if(lShowtimeExplode[iCnt4].iSCookieType != 0) {
				if(iExplodeCalCnt == 0) {
					BM_CalExplodeSpecialCookie(iCnt4);
					iExplodeCalCnt = 1;
				}
				else {
					iExplodeCalCnt++;
					if(iExplodeCalCnt > 2) iExplodeCalCnt = 0;
				}
			}
		}
	}
	
	public void BM_MinusShowListValue(int iIdx) {
		int iListIdx = -1;
		for(int iCnt = 0;iCnt < lShowtimeExplode.Count;iCnt++) {
			if(lShowtimeExplode[iCnt].iShowtimeIndex == iIdx) {
				iListIdx = iCnt;
				break;
			}
		}
		if(iListIdx > -1) {
			_sShowtimeExplode sShowTimeCheck = lShowtimeExplode[iListIdx];

			if(sShowTimeCheck.iShowtimeIndex > 0) {
				sShowTimeCheck.iShowtimeExplodeCnt--;
				if(sShowTimeCheck.iShowtimeExplodeCnt <= 0) {
					sShowTimeCheck.bExplodeEnd = true;
				}
			}
			lShowtimeExplode[iListIdx] = sShowTimeCheck;
		}
	}
	
	public void BM_DeleteShowList(int iIdx) {
		for(int iCnt = 0;iCnt < lShowtimeExplode.Count;iCnt++) {
			if(lShowtimeExplode[iCnt].iShowtimeIndex == iIdx) {
				lShowtimeExplode.Remove(lShowtimeExplode[iCnt]);
				break;
			}
		}
	}
	
	private int BM_FindShowListEmptyIndex() {
		int iEmptyIdx = 1;
		if(lShowtimeExplode.Count > 0) {
			iEmptyIdx = lShowtimeExplode.Max(sel => sel.iShowtimeIndex) + 1;
		}
		else {
			iEmptyIdx = 1;
		}
		
		if(iEmptyIdx > 1000000) iEmptyIdx = 1;
		
		return iEmptyIdx;
	}
	
	public void BM_AddShowList(BM_cCookie cSelCookie, int iTarY, int iTarX, int iType) {
		bShowtimeMatching = true;
		_sShowtimeExplode sTemp = new _sShowtimeExplode();
		sTemp.iShowtimeIndex = BM_FindShowListEmptyIndex();
		sTemp.iSCookieType = iType;
		sTemp.iIdxX = cSelCookie.iCol;
		sTemp.iIdxY = cSelCookie.iRow;
		if(iTarY == -100) {
			sTemp.bRainbowEvent = true;
			iTarY = -1;
		}
		else {
			sTemp.bRainbowEvent = false;
		}
		sTemp.iTarIdxX = iTarX;
		sTemp.iTarIdxY = iTarY;
		sTemp.iShowtimeExplodeCnt = 0;
		sTemp.iShowtimeExplodeProCnt = 0;
		sTemp.bExplodeStart = sTemp.bExplodeEnd = false;
		lShowtimeExplode.Add(sTemp);
		
		// sorting
		lShowtimeExplode = lShowtimeExplode.OrderBy(sel => sel.iIdxY).ThenBy(sel => sel.iIdxX).ThenBy(sel => sel.iSCookieType).ToList();
		cSelCookie.m_iShowListIdx = sTemp.iShowtimeIndex;
	}
}

/*
 * Handles per-move bookkeeping for this partial controller: the move counter, freeing characters
 * from immobilised or stunned states, and tracing the chains of ordered path tiles that make up
 * each puzzle. BM_SetMoveCnt changes the counter and, for mission kind 0, counts down each
 * character's lock; when a lock reaches zero it calls BM_ReleaseCharState. BM_SettingPuzData walks
 * the m_asTile grid from a start tile, using BM_CheckPuzDir to test each link between neighbouring
 * tiles. It stores each route it finds in m_alPuzInfo and spawns extra routes through the shared
 * m_iTempPuzRootIdx counter.
 */
using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	/// <summary>
	/// Frees one character slot from its lock state, picking visuals by iDotMoveType, then always
	/// destroys the skill-ready and secondary lock objects, zeroes the type and counter, and
	/// recomputes bReadySkill. With bCheck true it runs only for an occupied slot whose lock is
	/// still counting, or whose lock is at zero with bAfterBossStartSkill set.
	/// </summary>
	private void BM_ReleaseCharState(int iCharIdx, bool bCheck)
	{
		if(bCheck)
		{
			if(asIngameChar[iCharIdx].aiCharDeck <= -1)
				return;

			if(asIngameChar[iCharIdx].iDontMove <= 0 && !(asIngameChar[iCharIdx].iDontMove == 0 && asIngameChar[iCharIdx].bAfterBossStartSkill))
				return;
		}

		switch(asIngameChar[iCharIdx].iDotMoveType)
		{
			// Type 0 is a full immobilise; a call with bCheck false and bAfterBossStartSkill set
			// skips the visual restore here, leaving it to a call with bCheck true, which the
			// guard above admits exactly in that state.
			case 0:
				// 안움직임
				if(bCheck == false && asIngameChar[iCharIdx].bAfterBossStartSkill)
					break;

				if(asIngameChar[iCharIdx].goDontMoveObj != null)
				{
					Destroy(asIngameChar[iCharIdx].goDontMoveObj);
				}

				// The effect is placed at the character's x and at its y plus the centre offset,
				// lowered by 10 units.
				float iPoL = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x;
				float iPoL2 = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].v2CharCenter.y - 10.0f;

				StartCoroutine(BM_CoStartCharEf(51, -1, 0, -1, -1, iPoL, iPoL2, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f));

				asIngameChar[iCharIdx].goCharacter.transform.FindChild("AnimObject").gameObject.SetActive(true);
				asIngameChar[iCharIdx].bChangeBody = false;
				asIngameChar[iCharIdx].goCharacter.transform.FindChild("AnimObject").GetComponent<BM_cAnimCharacter>().eCharAnimState = BM_eCharAnimState.eIDLE;
				break;

			// Type 1 needs no visual cleanup, only the shared resets below.
			case 1:
				break;

			// Type 2 is a stun: it plays a different effect at the same spot and stops the idle
			// animation instead of re-enabling the body.
			case 2:
				// 스턴
				float iPoL3 = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x;
				float iPoL4 = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].v2CharCenter.y - 10.0f;

				StartCoroutine(BM_CoStartCharEf(84, -1, 0, -1, -1, iPoL3, iPoL4, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f));

				asIngameChar[iCharIdx].goCharacter.transform.FindChild("AnimObject").GetComponent<BM_cAnimCharacter>().StopIdleAnimation(false);
				break;
		}

		if(asIngameChar[iCharIdx].goSkillReady != null)
		{
			Destroy(asIngameChar[iCharIdx].goSkillReady);
		}

		if(asIngameChar[iCharIdx].goDontMoveObj2 != null)
		{
			Destroy(asIngameChar[iCharIdx].goDontMoveObj2);
		}

		asIngameChar[iCharIdx].iDotMoveType = 0;
		asIngameChar[iCharIdx].iDontMove = 0;

		// The gauge must be strictly above its maximum, so a gauge equal to iMaxGage leaves the
		// skill not ready.
		if (asIngameChar[iCharIdx].iGage > asIngameChar[iCharIdx].iMaxGage)
		{
			asIngameChar[iCharIdx].bReadySkill = true;
		}
		else
		{
			asIngameChar[iCharIdx].bReadySkill = false;
		}
	}

	/// <summary>
	/// bSet true adds iCnt, otherwise iCnt is spent; tutorials never change the counter. Only the
	/// spending path ticks character locks and arms the volcano and cheese timers.
	/// </summary>
	private void BM_SetMoveCnt(int iCnt, bool bSet = false, bool bCheck = false)
	{
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
			return;

		if(bSet)
		{
			// +
			m_iMoveCnt += iCnt;
		}
		else
		{
			// -
			m_iMoveCnt -= iCnt;

			switch(m_iMissionKind)
			{
				case 0:

					if(bCheck)
					{
						// Only the first three slots are checked; empty slots (deck -1) are
						// skipped, and each lock loses one turn per spent move when bCheck is set.
						for(int iIndex = 0; iIndex < 3; iIndex++)
						{
							if(asIngameChar[iIndex].aiCharDeck > -1)
							{
								if(asIngameChar[iIndex].iDontMove > 0)
								{
									asIngameChar[iIndex].iDontMove--;

									if(asIngameChar[iIndex].iDontMove == 0)
									{
										int iTempType = asIngameChar[iIndex].iDotMoveType;

										// Setting the flag before the release makes the type 0
										// branch skip its visuals; bReadySkill is then forced true
										// afterwards, overriding the gauge check done inside the
										// release.
										if(iTempType == 0)
											asIngameChar[iIndex].bAfterBossStartSkill = true;

										BM_ReleaseCharState(iIndex, false);

										if(iTempType == 0)
											asIngameChar[iIndex].bReadySkill = true;
									}
								}
							}
						}
					}

					break;
			}

			// Each spent move resets both volcano timers to 1.
			if(m_bVolcanoChoco)
			{
				m_iVolcanoChocoCheckShowTime = 1;
				m_iVolcanoChocoCheckShowTime2 = 1;
			}

			// The cheese countdown restarts at 2 only when it has run out, so repeated moves do
			// not keep extending it.
			if(m_bUsingCheese && m_iCheckCheeseCnt == 0)
				m_iCheckCheeseCnt = 2;
		}

		MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetLbMoveCount(m_iMoveCnt);

		// The label is always refreshed; the countdown popup is suppressed during showtime play
		// and showtime types 2 and 3, and otherwise fires whenever the count lands exactly on 5,
		// from either direction.
		if(bShowtimePlay)
			return;

		if(iShowtimeType == 2 || iShowtimeType == 3)
			return;

		if(m_iMoveCnt == 5)
			MonoSingleton<BM_cUI_Ingame>.Instance.BM_CallCountdownPopup();
	}

	/// <summary>
	/// Tests whether a path may step from the base tile, entered in direction iPreDir, into a
	/// neighbour tile in direction iDir. Directions are 1 = y+1, 2 = y-1, 3 = x-1 and 4 = x+1,
	/// matching BM_SettingPuzData. For example, base 1 entered with 1 and stepping 1 into tile 1
	/// passes both switches, while stepping 3 from the same base fails the first switch.
	/// </summary>
	private bool BM_CheckPuzDir(int iTileData, int iDir, int iPreDir, int iBaseTileData)
	{
		// Both tile values must lie from 1 up to, but not including, eSCOOKIE_CHGC_3X3; anything
		// else never links.
		if(iTileData < 1 || iTileData >= eSCOOKIE_CHGC_3X3)
			return false;

		if(iBaseTileData < 1 || iBaseTileData >= eSCOOKIE_CHGC_3X3)
			return false;

		// Shape 11 on either side accepts any direction.
		if(iTileData == 11)
			return true;

		if(iBaseTileData == 11)
			return true;

		// The first switch limits which exits the base shape allows for the entry direction; an
		// iPreDir of 0 never matches a rule here, so a start tile is limited only by cases 7 to
		// 10.
		switch(iBaseTileData)
		{
			case 1:
				if(iPreDir == 1 && iDir != 1)
					return false;

				if(iPreDir == 2 && iDir != 2)
					return false;

				if(iPreDir == 3 || iPreDir == 4)
					return false;

				break;

			case 2:
				if(iPreDir == 3 && iDir != 3)
					return false;

				if(iPreDir == 4 && iDir != 4)
					return false;

				if(iPreDir == 1 || iPreDir == 2)
					return false;

				break;

			case 3:
				if(iPreDir == 3 && iDir != 1)
					return false;

				if(iPreDir == 2 && iDir != 4)
					return false;

				if(iPreDir == 1 || iPreDir == 4)
					return false;

				break;

			case 4:
				if(iPreDir == 4 && iDir != 1)
					return false;

				if(iPreDir == 2 && iDir != 3)
					return false;

				if(iPreDir == 1 || iPreDir == 3)
					return false;

				break;

			case 5:
				if(iPreDir == 4 && iDir != 2)
					return false;

				if(iPreDir == 1 && iDir != 3)
					return false;

				if(iPreDir == 2 || iPreDir == 3)
					return false;

				break;

			case 6:
				if(iPreDir == 3 && iDir != 2)
					return false;

				if(iPreDir == 1 && iDir != 4)
					return false;

				if(iPreDir == 2 || iPreDir == 4)
					return false;

				break;

			case 7:
				if(iPreDir == 2 || iDir == 1)
					return false;

				break;

			case 8:
				if(iPreDir == 4 || iDir == 3)
					return false;

				break;

			case 9:
				if(iPreDir == 1 || iDir == 2)
					return false;

				break;

			case 10:
				if(iPreDir == 3 || iDir == 4)
					return false;

				break;
		}

		// 상하 1 2
		// 좌우 3 4

		switch(iDir) {
			// The second switch requires the neighbour to have an opening facing back toward the
			// base and the base to have an opening in iDir; any other combination falls through to
			// false.
			case 1:
				if(iTileData == 1 || iTileData == 5 || iTileData == 6 || iTileData == 7 || iTileData == 8 || iTileData == 10)
				{
					if(iBaseTileData == 1 || iBaseTileData == 3 || iBaseTileData == 4 || iBaseTileData == 8 || iBaseTileData == 9 || iBaseTileData == 10)
					{
						return true;
					}
				}

				break;

			case 2:
				if(iTileData == 1 || iTileData == 3 || iTileData == 4 || iTileData == 8 || iTileData == 9 || iTileData == 10)
				{
					if (iBaseTileData == 1 || iBaseTileData == 5 || iBaseTileData == 6 || iBaseTileData == 7 || iBaseTileData == 8 || iBaseTileData == 10)
					{
						return true;
					}
				}

				break;

			case 3:
				if(iTileData == 2 || iTileData == 3 || iTileData == 6 || iTileData == 7 || iTileData == 8 || iTileData == 9)
				{
					if(iBaseTileData == 2 || iBaseTileData == 4 || iBaseTileData == 5 || iBaseTileData == 7 || iBaseTileData == 9 || iBaseTileData == 10)
					{
						return true;
					}
				}

				break;

			case 4:
				if(iTileData == 2 || iTileData == 4 || iTileData == 5 || iTileData == 7 || iTileData == 9 || iTileData == 10)
				{
					if (iBaseTileData == 2 || iBaseTileData == 3 || iBaseTileData == 6 || iBaseTileData == 7 || iBaseTileData == 8 || iBaseTileData == 9)
					{
						return true;
					}
				}

				break;
		}

		return false;
	}

	/// <summary>
	/// Follows puzzle iPuzIdx+1 from tile (iSy, iSx), expecting the next tile to carry order
	/// iOrder, and appends each step to route iPuzRootIdx. Each step may match on either tile layer
	/// (D4 is layer 0, D5 is layer 1).
	/// </summary>
	private void BM_SettingPuzData(int iSy, int iSx, int iOrder, int iPuzIdx, int iPuzRootIdx, int iPreDir)
	{
		_sPuzzleInfo sTempInfo;
		int iX = 0;
		int iY = 0;
		int iTSx = 0;
		int iTSy = 0;
		int iTPreDir = 0;

		bool bCheck = true;

		// The loop guard counter is shared and reset on entry, so every recursive branch call
		// restarts it for the whole walk.
		m_iRunCnt = 0;
		m_bRunCntCheck = true;

		while(true)
		{
			if(BM_CheckWhileCnt())
				break;

			bCheck = false;

			for(int iIndex = 1; iIndex <= 4; iIndex++)
			{
				switch(iIndex)
				{
					case 1:
						iX = iSx;
						iY = iSy + 1;
						break;

					case 2:
						iX = iSx;
						iY = iSy - 1;
						break;

					case 3:
						iX = iSx - 1;
						iY = iSy;
						break;

					case 4:
						iX = iSx + 1;
						iY = iSy;
						break;
				}

				// Neighbours are read with no bounds check, so every tile visited must have all
				// four neighbours inside the array.
				_sTileInfo sTile = m_asTile[iY, iX];

				// A neighbour matches when its layer belongs to this puzzle, its iD4_8 is 0, and
				// it carries the expected order; the current tile must link to it through a layer
				// whose order is one lower.
				if(sTile.iD4_12 == (iPuzIdx + 1) && sTile.iD4_8 == 0 && sTile.iD4_34 == iOrder)
				{
					if ((BM_CheckPuzDir(sTile.iD4_56, iIndex, iPreDir, m_asTile[iSy, iSx].iD4_56) && m_asTile[iSy, iSx].iD4_34 == iOrder - 1) || (BM_CheckPuzDir(sTile.iD4_56, iIndex, iPreDir, m_asTile[iSy, iSx].iD5_56) == true && m_asTile[iSy, iSx].iD5_34 == iOrder - 1))
					{

						if(!bCheck)
						{
							bCheck = true;

							sTempInfo = new _sPuzzleInfo();

							sTempInfo.iPuzzleIndex = iPuzIdx + 1;
							sTempInfo.iPuzzleTileX = iX;
							sTempInfo.iPuzzleTileY = iY;
							sTempInfo.iPuzzleOrder = iOrder;
							sTempInfo.iPuzzleLayer = 0;
							sTempInfo.iPuzzleImgDir = sTile.iD4_56;
							sTempInfo.iPuzzleMilkDir = iIndex;

							// Meeting an entry already in the route means it loops back, so the
							// whole route is discarded and the walk stops.
							if(m_alPuzInfo[iPuzIdx, iPuzRootIdx].Contains(sTempInfo))
							{
								m_alPuzInfo[iPuzIdx, iPuzRootIdx].Clear();
								return;
							}

							m_alPuzInfo[iPuzIdx, iPuzRootIdx].Add(sTempInfo);

							// Only the first match of a step becomes the next position; later
							// matches in the same step branch off.
							iTPreDir = iIndex;
							iTSx = iX;
							iTSy = iY;
						}
						else
						{
							// 전에 있던 길을 포함하여 새로운 길을 만들고
							// 현재 마지막 칸에서 분기

							m_iTempPuzRootIdx++;

							// Count - 1 skips the entry the first match just appended, so the
							// branch shares the route up to the current tile. E.g. route A, B plus
							// new C: the branch copies A and B, adds D, and recurses from D with
							// the next order.
							for(int iIndexA = 0; iIndexA < m_alPuzInfo[iPuzIdx, iPuzRootIdx].Count - 1; iIndexA++)
							{
								sTempInfo = new _sPuzzleInfo();
								sTempInfo = m_alPuzInfo[iPuzIdx, iPuzRootIdx][iIndexA];

								m_alPuzInfo[iPuzIdx, m_iTempPuzRootIdx].Add(sTempInfo);
							}

							sTempInfo = new _sPuzzleInfo();
							sTempInfo.iPuzzleIndex = iPuzIdx + 1;
							sTempInfo.iPuzzleTileX = iX;
							sTempInfo.iPuzzleTileY = iY;
							sTempInfo.iPuzzleOrder = iOrder;
							sTempInfo.iPuzzleLayer = 0;
							sTempInfo.iPuzzleImgDir = sTile.iD4_56;
							sTempInfo.iPuzzleMilkDir = iIndex;

							// A duplicate drops the branch and gives its slot index back for
							// reuse.
							if(m_alPuzInfo[iPuzIdx, m_iTempPuzRootIdx].Contains(sTempInfo))
							{
								// 중복되는 칸이 있으면 리셋
								m_alPuzInfo[iPuzIdx, m_iTempPuzRootIdx].Clear();
								m_iTempPuzRootIdx--;
							}
							else
							{
								m_alPuzInfo[iPuzIdx, m_iTempPuzRootIdx].Add(sTempInfo);

								BM_SettingPuzData(iY, iX, iOrder + 1, iPuzIdx, m_iTempPuzRootIdx, iIndex);
							}
						}
					}
				}

				// Same matching for the neighbour's layer 1 data, so a neighbour valid on both
				// layers yields a branch.
				if (sTile.iD5_12 == (iPuzIdx + 1) && sTile.iD4_8 == 0 && sTile.iD5_34 == iOrder)
				{
					if ((BM_CheckPuzDir(sTile.iD5_56, iIndex, iPreDir, m_asTile[iSy, iSx].iD4_56) && m_asTile[iSy, iSx].iD4_34 == iOrder - 1) || (BM_CheckPuzDir(sTile.iD5_56, iIndex, iPreDir, m_asTile[iSy, iSx].iD5_56) == true && m_asTile[iSy, iSx].iD5_34 == iOrder - 1))
					{

						if(!bCheck)
						{
							bCheck = true;

							sTempInfo = new _sPuzzleInfo();

							sTempInfo.iPuzzleIndex = iPuzIdx + 1;
							sTempInfo.iPuzzleTileX = iX;
							sTempInfo.iPuzzleTileY = iY;
							sTempInfo.iPuzzleOrder = iOrder;
							sTempInfo.iPuzzleLayer = 1;
							sTempInfo.iPuzzleImgDir = sTile.iD5_56;
							sTempInfo.iPuzzleMilkDir = iIndex;

							if(m_alPuzInfo[iPuzIdx, iPuzRootIdx].Contains(sTempInfo))
							{
								m_alPuzInfo[iPuzIdx, iPuzRootIdx].Clear();
								return;
							}

							m_alPuzInfo[iPuzIdx, iPuzRootIdx].Add(sTempInfo);

							iTPreDir = iIndex;
							iTSx = iX;
							iTSy = iY;
						}
						else
						{
							// 전에 있던 길을 포함하여 새로운 길을 만들고
							// 현재 마지막 칸에서 분기

							m_iTempPuzRootIdx++;

							for(int iIndexA = 0; iIndexA < m_alPuzInfo[iPuzIdx, iPuzRootIdx].Count - 1; iIndexA++)
							{
								sTempInfo = new _sPuzzleInfo();
								sTempInfo = m_alPuzInfo[iPuzIdx, iPuzRootIdx][iIndexA];

								m_alPuzInfo[iPuzIdx, m_iTempPuzRootIdx].Add(sTempInfo);
							}

							sTempInfo = new _sPuzzleInfo();
							sTempInfo.iPuzzleIndex = iPuzIdx + 1;
							sTempInfo.iPuzzleTileX = iX;
							sTempInfo.iPuzzleTileY = iY;
							sTempInfo.iPuzzleOrder = iOrder;
							sTempInfo.iPuzzleLayer = 1;
							sTempInfo.iPuzzleImgDir = sTile.iD5_56;
							sTempInfo.iPuzzleMilkDir = iIndex;

							if(m_alPuzInfo[iPuzIdx, m_iTempPuzRootIdx].Contains(sTempInfo))
							{
								// 중복되는 칸이 있으면 리셋
								m_alPuzInfo[iPuzIdx, m_iTempPuzRootIdx].Clear();
								m_iTempPuzRootIdx--;
							}
							else
							{
								m_alPuzInfo[iPuzIdx, m_iTempPuzRootIdx].Add(sTempInfo);

								BM_SettingPuzData(iY, iX, iOrder + 1, iPuzIdx, m_iTempPuzRootIdx, iIndex);
							}
						}
					}
				}
			}

			// With a match, the walk advances to the first matched tile with its direction and the
			// next order; with none, the route ends.
			if(bCheck)
			{
				// 발견 했을 경우. ( 다음 칸으로 진행 )
				iPreDir = iTPreDir;
				iSx = iTSx;
				iSy = iTSy;
				iOrder = iOrder + 1;
			}
			else
			{
				// 발견 하지 못했을 경우. ( 종료 )
				break;
			}
		}
	}
}

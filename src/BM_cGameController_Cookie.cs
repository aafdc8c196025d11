/*
 * Cookies fly along a curve to a party character or to the boss, and skill turns are scheduled
 * from the gauges those landings fill or drain. CharGageUp sends a copy of a destroyed cookie to a
 * character through BM_CoFlyCookie. On landing, BM_SetCharGageValue raises that character's gauge,
 * or BM_CheckBossCharSkill drains the boss gauge. Those calls set bReadySkill, or insert -1 at the
 * front of m_lUsingCharOrder. BM_ProcessCharBossSkill starts the skill at the front of that queue
 * while m_iCurUsingCharOrder is -2 (none running; -1 is the boss). BM_SetCharSkill(false) and
 * BM_EndUsingSkill then drop that entry and fade the dark background once the queue is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class BM_cGameController : MonoSingleton<BM_cGameController> {

	/// <summary>
	/// Each frame the cookie is placed at entry iFlyCurSpeed of a table sampled from Bezier3(start,
	/// control, end), and the index then grows by iFlySpeed. iCharIdx -1 targets the boss, -2 gives
	/// no landing action, and 0 to 2 picks a party slot whose moving position is followed. After
	/// the index passes the last entry, the cookie snaps to the target, the landing action runs and
	/// the cookie goes back to its pool.
	/// </summary>
	public IEnumerator BM_CoFlyCookie(GameObject goObj, BM_cCookie cSelCookie, int iCharIdx, int iFlyStyle, int iHitType, int iPoint, float fTarX, float fTarY) {
		int iBezierMaxPoint = 200;
		int iFlySpeed = 0;
		// The loops below fill indices 0 to iBezierMaxPoint inclusive, so the table needs
		// iBezierMaxPoint + 1 entries.
		Vector2[] av2Bezier = new Vector2[iBezierMaxPoint + 1];
		float fMidX = 0, fMidY = 0;
		bool bFlag = true;
		bool bSpeedUp = true;
		bool bChangeImg = false;
		float fSelX = cSelCookie.trCookie.localPosition.x, fSelY = cSelCookie.trCookie.localPosition.y;
		// Vector3 is a struct, so v3Scale is its own copy; the per-frame scale changes below do
		// not write back into m_v3SetValue.
		m_v3SetValue.Set(1.0f, 1.0f, 1);
		Vector3 v3Scale = m_v3SetValue;

		Vector2 v2Start = new Vector2(fSelX, fSelY);

		// The style sets the control point and the step per frame. Style 0 bends below the start
		// with a step of 3 to 5 (the integer Random.Range excludes its maximum). Style 1 uses the
		// midpoint, so the path is a straight line at step 8. Style 2 arcs 200 to 400 above the
		// start with a step of 5 or 6.
		switch (iFlyStyle) {
		case 0:
			iFlySpeed = Random.Range(3, 6);
			fMidX = fSelX + Random.Range(-200f, 200f);
			fMidY = fSelY + Random.Range(-200f, -100f);
			break;
		case 1:
			iFlySpeed = 8;
			fMidX = fSelX + (fTarX - fSelX) * 0.5f;
			fMidY = fSelY + (fTarY - fSelY) * 0.5f;
			break;
		case 2:
			iFlySpeed = Random.Range(5, 7);
			fMidX = fSelX + Random.Range(-100f, 100f);
			fMidY = fSelY + Random.Range(200f, 400f);
			break;
		}

		Vector2 v2Mid = new Vector2(fMidX, fMidY);
		Vector2 v2End = new Vector2(fTarX, fTarY);

		float fTempTime;
		// t runs from 0 to 1 in steps of 1/200, so entry 0 is the start and entry 200 is exactly
		// the target.
		for (int i = 0; i <= iBezierMaxPoint; i++) {
			fTempTime = (float)i / (float)iBezierMaxPoint;
			av2Bezier[i] = Bezier3(v2Start, v2Mid, v2End, fTempTime);
		}

		int i18EfCnt = 0;
		Sprite sprObj = null;

		// Only a boss-bound cookie whose hit type is not 1 plays a sound at launch.
		switch (iCharIdx) {
		case -1:
			if(iHitType != 1) {
				sprObj = goObj.transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite;
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(11);
			}
			break;
		case -2:
			break;
		}

		int iFlyCurSpeed = 0;
		while(bFlag) {

			// The scale 1 - (s*s - 200*s) * 0.0001 equals 1 + s*(200 - s)/10000. It is 1 at index
			// 0 and index 200 and peaks at 2 at index 100. The rotation adds 3 degrees per index
			// step.
			switch (iCharIdx) {
			case -2:
				goObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, iFlyCurSpeed * 3));
				v3Scale.x = 1 - 1 * (iFlyCurSpeed * iFlyCurSpeed - 200 * iFlyCurSpeed) * 0.0001f;
				v3Scale.y = v3Scale.x;
				goObj.transform.localScale = v3Scale;
				break;
			case -1:
				if(iHitType == 1) {
					v3Scale.x = 1 - 1 * (iFlyCurSpeed * iFlyCurSpeed - 200 * iFlyCurSpeed) * 0.0001f;
					v3Scale.y = v3Scale.x;
					goObj.transform.localScale = v3Scale;
					goObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, iFlyCurSpeed * 3));
				}
				else {
					// Past 40% of the path (index above 80), the sprite is swapped once;
					// bChangeImg keeps the swap from repeating on later frames.
					if(iFlyCurSpeed > iBezierMaxPoint * 0.4f && !bChangeImg) {
						bChangeImg = true;
						goObj.transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = m_asprBlocks[144];
					}
				}
				break;
			default:
				// While the character's iState is 1, the end point follows the character. The
				// whole table is rebuilt each frame with the same start and control point. fTarX
				// and fTarY are also updated, so the final snap lands where the character is now.
				if (asIngameChar[iCharIdx].iState == 1) {
					fTarX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x;
					fTarY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + AdjustCookieCharUIPosGap(3); 

					v2End = new Vector2(fTarX, fTarY);
					
					for (int i = 0; i <= iBezierMaxPoint; i++) {
						fTempTime = (float)i / (float)iBezierMaxPoint;
						av2Bezier[i] = Bezier3(v2Start, v2Mid, v2End, fTempTime);
					}
				}
				break;
			}

			Vector3 v3Calc;
			// The position is read before the index advances, so the first frame shows the start
			// point.
			v3Calc.x = av2Bezier[iFlyCurSpeed].x;
			v3Calc.y = av2Bezier[iFlyCurSpeed].y;
			v3Calc.z = 0;
			cSelCookie.trCookie.localPosition = v3Calc;

			switch (iCharIdx) {
			case -1:
			case -2:
				// The effect object follows the cookie and copies the rotation of goObj.
				if(cSelCookie.goBoomEf != null) {
					cSelCookie.goBoomEf.transform.localPosition = v3Calc;
					cSelCookie.goBoomEf.transform.localRotation = goObj.transform.localRotation;
					if(iCharIdx > -1 && iFlyStyle == 0 && iHitType == 0) {
						if(i18EfCnt == 0) {
							cSelCookie.goBoomEf.GetComponent<ParticleSystem>().startColor = new Color(1, 1, 1, 0);
						}
						else if(i18EfCnt == 1) {
							cSelCookie.goBoomEf.GetComponent<ParticleSystem>().startColor = new Color(1, 1, 1, 1);
						}
					}
				}
				break;
			default:
				if(cSelCookie.go18Ef != null) {
					cSelCookie.go18Ef.transform.localPosition = v3Calc;
					cSelCookie.go18Ef.transform.localRotation = goObj.transform.localRotation;

					// For a character target with style 0 and hit type 0, the particles start
					// transparent on the first frame and opaque from the second; i18EfCnt counts
					// the frames.
					if(iCharIdx > -1 && iFlyStyle == 0 && iHitType == 0) {
						if(i18EfCnt == 0) {
							cSelCookie.go18Ef.GetComponent<ParticleSystem>().startColor = new Color(1, 1, 1, 0);
						}
						else if(i18EfCnt == 1) {
							cSelCookie.go18Ef.GetComponent<ParticleSystem>().startColor = new Color(1, 1, 1, 1);
						}
					}

				}
				break;
			}

			// The speed-up happens once. Style 0 adds 5 to its step after the first frame past
			// index 80. Example at step 4: indices 0, 4, …, 84 are shown, then the step becomes 9,
			// giving 93, 102, and so on.
			if(bSpeedUp && iFlyCurSpeed > iBezierMaxPoint * 0.4f) {
				bSpeedUp = false;
				if(iFlyStyle == 0) {
					iFlySpeed = iFlySpeed + 5;
				}
			}

			i18EfCnt++;
			iFlyCurSpeed = iFlyCurSpeed + iFlySpeed;
						
			// The last shown entry can fall short of the end. At step 9 from 84 the sequence runs
			// …, 192, 201, so the cookie is snapped to the exact target instead of being shown at
			// 192. At step 8 the flight shows 0 to 200 over 26 frames.
			if(iFlyCurSpeed > iBezierMaxPoint) {
				v3Calc.x = fTarX;
				v3Calc.y = fTarY;
				v3Calc.z = 0;
				cSelCookie.trCookie.localPosition = v3Calc;

				bFlag = false;
			}

			// One step per rendered frame, so the flight time follows the frame rate.
			yield return null;
		}

		// On landing, a boss hit applies iPoint as damage and removes the boom effect. A character
		// gains iPoint unless its skill is running, and its effect goes back to m_opIngame18Ef and
		// is cleared so it is not released twice.
		switch (iCharIdx) {
		case -1:
			BM_CheckBossCharSkill(iPoint, iHitType);
			
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(eSCOOKIE_CHGC_3X3);
			if(cSelCookie.goBoomEf != null) {
				Destroy(cSelCookie.goBoomEf);
			}
			break;
		case -2:
			break;
		default:
			if (asIngameChar[iCharIdx].bUsingSkill == false) {
				BM_SetCharGageValue(iCharIdx, iPoint);
			}
			if(cSelCookie.go18Ef != null) {
				m_opIngame18Ef.OPool_RemoveItem(cSelCookie.go18Ef);
				cSelCookie.go18Ef = null;
			}
			break;
		}

		// The flown cookie returns to the cookie pool for every kind of target.
		m_opCookie.OPool_RemoveCookieItem(cSelCookie.gameObject);
	}

	/// <summary>
	/// Returns at once while play is off, in the tutorial, before the boss talk, while the board is
	/// moving or in show time, or while any party skill is running. Otherwise it queues ready
	/// characters and starts the front of the queue when nothing is current.
	/// </summary>
	private void BM_ProcessCharBossSkill() {
		if (bPlayGame == false) {
			return;
		}

		if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial) {
			return;
		}

		if (m_bBossWaitStartTalk) {
			return;
		}

		// m_bNoMoveNoShow must be true for skills to start.
		if (m_bNoMoveNoShow == false || m_bMovingMap || bShowtimePlay == true) {
			return;
		}

		for (int i = 0; i < 3; i++) {
			if (asIngameChar[i].aiCharDeck > -1 && asIngameChar[i].bUsingSkill) {
				return;
			}
		}

		// In versus mode 1, a pending attack takes priority. It starts BM_coPVPTakeAtt, and no
		// skill is queued on that call.
		if (m_iPVPStage > 0) {
			switch (m_iPVPMode) {
			case 1:
				if (m_bPVPTakeAtt || m_bPVPTakeAttCheck)
					return;

				
				if (m_lsPvpAttInfo.Count > 0)
				{
					StartCoroutine(BM_coPVPTakeAtt());
					return;
				}
				break;
			}
		}

		// In mission kind 0, with nothing current: an empty queue with iCrazyMode 1 (set by
		// BM_CheckBossCharSkill) starts crazy mode. A boss entry at the front with no targets
		// waits until there are targets.
		if (m_iMissionKind == 0) {
			if (sIngameBossChar.bUsingSkill) {
				return;
			} 
			if (sIngameBossChar.bUsingCrazyMode) {
				return;
			}
			
			if (m_iCurUsingCharOrder == -2) {
				if (m_lUsingCharOrder.Count == 0 && sIngameBossChar.iCrazyMode == 1) { 
					StartCoroutine(BM_StartBossCrazyMode(0));
					return;
				}
				else if (m_lUsingCharOrder.Count > 0 && m_lUsingCharOrder[0] == -1) {
					if (BM_CanUseCharSkill(-1) <= 0) {
						return;
					}
				}
			}
		}
		
		// A character is queued if it is ready, able to move and has at least one target. Contains
		// keeps each slot in the queue only once. Once m_bCheckGameEnd is set, the ready state and
		// its effects are dropped instead.
		for (int i = 0; i < 3; i++) {
			if (asIngameChar[i].aiCharDeck > -1 && asIngameChar[i].bReadySkill) {
				if(asIngameChar[i].iDontMove == 0) {
					if (BM_CanUseCharSkill(i) > 0) {
						if (m_bCheckGameEnd == true) {
							if (asIngameChar[i].goSkillReady2 != null) {
								Destroy(asIngameChar[i].goSkillReady2);
							}
							if (asIngameChar[i].goFullGage != null) {
								Destroy(asIngameChar[i].goFullGage);
							}
							asIngameChar[i].bReadySkill = false;
						}
						else {
							if (m_lUsingCharOrder.Contains(i) == false) {
								m_lUsingCharOrder.Add(i);
							}
						}
					}
				}
			}
		}
		
		if (m_lUsingCharOrder.Count <= 0) {
			return;
		}

		// The front entry becomes current. A character that can no longer move is taken out and
		// the current entry is reset to -2, so a later call picks the next one.
		if (m_iCurUsingCharOrder == -2) {
			m_iCurUsingCharOrder = m_lUsingCharOrder[0];
			if (m_iCurUsingCharOrder == -1) {
				StartCoroutine(BM_coStartBossCharSkill());
			}
			else {
				if(asIngameChar[m_iCurUsingCharOrder].iDontMove == 0) {
					StartCoroutine(BM_coStartCharSkill(m_iCurUsingCharOrder));
				}
				else {
					m_lUsingCharOrder.Remove(m_iCurUsingCharOrder);
					m_iCurUsingCharOrder = -2;
				}
			}
		}
	}

	/// <summary>
	/// An iValue of -1, the default, empties the gauge; any other value is added to it and shows a
	/// gain effect. Gauge changes are ignored at tutorial step 9.
	/// </summary>
	private void BM_SetCharGageValue(int iCharIdx, int iValue = -1) {
		float fSetX, fSetY;

		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true && MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx == 9) {
			return;
		}
		if (iValue == -1) {
			asIngameChar[iCharIdx].iGage = 0;
		}
		else {
			asIngameChar[iCharIdx].iGage += iValue;

			fSetX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x + 15.0f;
			// The effect sits above the head. For example, with scale.y 1 and iCharHeight 30, it
			// is placed 1 * (50 + 30) - 5 = 75 above the character.
			fSetY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y - 5.0f + asIngameChar[iCharIdx].goCharacter.transform.localScale.y * (50 + asIngameChar[iCharIdx].sCharStat.iCharHeight);
			StartCoroutine(BM_CoStartCharEf(44, iCharIdx, 0, 0, 0, fSetX, fSetY,0,0,0,0,0));
		}

		asIngameChar[iCharIdx].goCharacter.transform.FindChild("AnimObject").GetComponent<BM_cAnimCharacter>().SetGaugeBar(asIngameChar[iCharIdx].iGage, asIngameChar[iCharIdx].iMaxGage);
		
		// Reaching the maximum, exactly or past it, sets the ready state; a gauge past the maximum
		// is clamped back.
		if (asIngameChar[iCharIdx].iGage >= asIngameChar[iCharIdx].iMaxGage) {
			asIngameChar[iCharIdx].iGage = asIngameChar[iCharIdx].iMaxGage;
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(SCORE_BLOCK);
			// The sound plays on every call that finds the gauge full. The idle pose, bReadySkill
			// and the two ready effects happen only on the first fill.
			if (asIngameChar[iCharIdx].bReadySkill) {
				return;
			}
			asIngameChar[iCharIdx].goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().eCharAnimState = BM_eCharAnimState.eIDLE;
			asIngameChar[iCharIdx].bReadySkill = true;
			fSetX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x;
			fSetY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y;
			StartCoroutine(BM_CoStartCharEf(43, iCharIdx, 0, 0, 0, fSetX, fSetY,0,0,0,0,0));

			fSetX = asIngameChar[iCharIdx].goCharacter.transform.localPosition.x + 10.0f;
			fSetY = asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + asIngameChar[iCharIdx].goCharacter.transform.localScale.y * (40 + asIngameChar[iCharIdx].sCharStat.iCharHeight);
			StartCoroutine(BM_CoStartCharEf(49, iCharIdx, 0, 0, 0, fSetX, fSetY,0,0,0,0,0));
		}
	}

	/// <summary>
	/// Ending a skill clears the ready state, restores the depth to the slot index, and moves the
	/// character back under m_cIdlePanel. It then frees the queue slot through BM_EndUsingSkill,
	/// and outside mission kind 0 it turns the other party members back to full colour.
	/// </summary>
	private void BM_SetCharSkill(int iCharIdx, bool bSet) {

		asIngameChar[iCharIdx].bUsingSkill = bSet;

		if (bSet) {
			asIngameChar[iCharIdx].goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().eCharAnimState = BM_eCharAnimState.eSKILL;
		}
		else {
			asIngameChar[iCharIdx].goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().eCharAnimState = BM_eCharAnimState.eIDLE;
		}

		m_bUsingCharSkill = bSet;
		if (bSet) {
			Init_CookieHint();
		}
		else {
			asIngameChar[iCharIdx].bReadySkill = false;
			asIngameChar[iCharIdx].goCharacter.transform.FindChild("AnimObject").GetComponent<UITexture>().depth = iCharIdx;
			asIngameChar[iCharIdx].goCharacter.transform.parent = m_cIdlePanel.transform;
			BM_EndUsingSkill();
			if (m_iMissionKind != 0) {
				for (int i = 0; i < 3; i++) {
					if (asIngameChar[i].aiCharDeck > -1 && i != iCharIdx) {
						asIngameChar[i].goCharacter.transform.FindChild("AnimObject").GetComponent<UITexture>().color = new Color(1,1,1,1);
					}
				}
			} 
		}
	}

	/// <summary>
	/// List.Remove drops the first matching entry. With the queue empty, the background fades back
	/// over SKILL_EF_BG_BLACK_TIME, and BM_InvSkillBgBlack2 runs after that same time to hide it.
	/// </summary>
	private void BM_EndUsingSkill() {
		if (m_lUsingCharOrder.Count > 0) {
			m_lUsingCharOrder.Remove(m_iCurUsingCharOrder);
		}

		m_iCurUsingCharOrder = -2;

		if (m_lUsingCharOrder.Count <= 0) {
			m_goBgBlack.GetComponent<TweenAlpha>().duration = SKILL_EF_BG_BLACK_TIME; 
			m_goBgBlack.GetComponent<TweenAlpha>().PlayReverse();
			
			Invoke("BM_InvSkillBgBlack2", SKILL_EF_BG_BLACK_TIME);

			if (m_goUsingSkillEf != null) {
				Destroy(m_goUsingSkillEf);
			}
			if (m_goUsingBossSkillEf != null) {
				Destroy(m_goUsingBossSkillEf);
			}

		}
		Init_CookieHint();
		iCheckHintCnt = 0;
	}

	/// <summary>
	/// No damage is taken while the boss's skill is running, while crazy mode is pending or active,
	/// once the gauge is empty, or once the boss has died.
	/// </summary>
	private void BM_CheckBossCharSkill(int iPoint, int iHitType) {
		float fGageRate, fGageRateSave;
		float fSetGageX, fSetGageY;
		int iIdxValue = 0;

		if (sIngameBossChar.bUsingSkill) {
			return;
		}

		if (sIngameBossChar.iCrazyMode == 1) {
			return;
		}
		else if (sIngameBossChar.bUsingCrazyMode) {
			return;
		}
		
		if (sIngameBossChar.iBossGage <= 0) {
			return; 
		}
		
		if(m_bBossDie) {
			return;
		}

		if(sIngameBossChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().eCharAnimState == BM_eCharAnimState.eDIE) {
			return;
		}

		// Percentages before and after the hit. For example, with a maximum of 1000, a gauge of
		// 620 gives 62%, and a hit of 50 leaves 570, or 57%.
		fGageRateSave = sIngameBossChar.iBossGage * 100.0f / sIngameBossChar.iBossMaxGage ;

		sIngameBossChar.iBossGage -= iPoint;
		

		if(sIngameBossChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().eCharAnimState != BM_eCharAnimState.eSKILL && 
		   sIngameBossChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().eCharAnimState != BM_eCharAnimState.eDIE && 
		   sIngameBossChar.bReadySkill == false) {
			sIngameBossChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().eCharAnimState = BM_eCharAnimState.eHIT;
		}

		// The gauge is clamped at zero, and the death state is set once here; the checks at the
		// top stop all later hits.
		if(sIngameBossChar.iBossGage <= 0) {
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(72);
			sIngameBossChar.iBossGage = 0;
			sIngameBossChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().eCharAnimState = BM_eCharAnimState.eDIE;
			m_bBossDie = true;
			if(sIngameBossChar.goCrazyEf != null) {
				Destroy(sIngameBossChar.goCrazyEf);
			}
		}
		sIngameBossChar.goCharacter.transform.FindChild("AnimObject").GetComponent<BM_cAnimCharacter>().SetGaugeBar(sIngameBossChar.iBossGage, sIngameBossChar.iBossMaxGage);

		fGageRate = sIngameBossChar.iBossGage * 100.0f / sIngameBossChar.iBossMaxGage ;

		// Hit type 1 shifts the effect index from 45 to 47.
		if(iHitType == 1) {
			iIdxValue = 2;
		}

		fSetGageX = sIngameBossChar.goCharacter.transform.localPosition.x;
		fSetGageY = sIngameBossChar.goCharacter.transform.localPosition.y + AdjustCookieCharUIPosGap(3);
		StartCoroutine(BM_CoStartCharEf(45 + iIdxValue, -1, 0, 0, 0, fSetGageX, fSetGageY,0,0,0,0,0));
		
		// The first drop below iCrazyPercent sets iCrazyMode to 1 and skips the page checks for
		// that hit. From then on the check at the top ignores hits, and BM_ProcessCharBossSkill
		// starts crazy mode once the queue is empty.
		if (sIngameBossChar.iCrazyMode == 0 && fGageRate < sIngameBossChar.sCharStat.iCrazyPercent) {	//광폭모드 게이지 달성
			Init_CookieHint();
			sIngameBossChar.iCrazyMode = 1;
			return;
		}

		// A page skill is queued when one hit carries the percentage from above a threshold to at
		// or below it, as 62 to 57 crosses 60. Setting bReadySkill lets only one threshold queue
		// per hit. Insert(0) puts the boss ahead of waiting characters.
		for (int i = 0; i < 10; ++i) {	//PER 로 구분되는 페이지효과
			if (fGageRateSave > sIngameBossChar.sCharStat.arriPageHealth[i] && fGageRate <= sIngameBossChar.sCharStat.arriPageHealth[i] && !sIngameBossChar.bReadySkill && !m_bBossDie) {
				sIngameBossChar.bReadySkill = true;
				m_lUsingCharOrder.Insert(0, -1);
			}
		}

	}

	public void BM_SetBossLanding() {
		float fGageX, fGageY;
		fGageX = sIngameBossChar.goCharacter.transform.localPosition.x; 
		// The landing effect is placed 60 below the gauge position used for hit effects.
		fGageY = sIngameBossChar.goCharacter.transform.localPosition.y + AdjustCookieCharUIPosGap(3) - 60.0f; 
		StartCoroutine(BM_CoStartCharEf(36, -1, 0, 0, 0, fGageX, fGageY,0,0,0,0,0));
	}

	/// <summary>
	/// The eye effect's x offset is mirrored when the boss texture is flipped. Effect 41 lasts
	/// fDelay + fTimeGap * iBoomCnt = 1 + 0.02 * 50 = 2 seconds. After 1 second, a board effect
	/// appears at tile start + 4, the middle of the 9-tile window; y is negated because rows run
	/// downward. Kind 0 runs skill step 1 and any other kind step 3, each after 0.75 seconds.
	/// </summary>
	private IEnumerator BM_StartBossCrazyMode(int iKind) {
		int iPlusMinus = 1;
		sIngameBossChar.bUsingCrazyMode = true;
		sIngameBossChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().eCharAnimState = BM_eCharAnimState.eSKILL;
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(88);
		if (sIngameBossChar.goCharacter.transform.FindChild("AnimObject").GetComponent<UITexture>().flip == UITexture.Flip.Nothing) {
			iPlusMinus = 1;
		}
		else {
			iPlusMinus = -1;
		}
		float fDrawX = sIngameBossChar.goCharacter.transform.localPosition.x + iPlusMinus * sIngameBossChar.v2CharEye.x; 
		float fDrawY = sIngameBossChar.goCharacter.transform.localPosition.y + sIngameBossChar.v2CharEye.y; 
		StartCoroutine(BM_CoStartCharEf(40, -1, 0, 0, 0, fDrawX, fDrawY,0,0,0,0,0));
		if (iKind == 0) {
			fDrawX = sIngameBossChar.goCharacter.transform.localPosition.x;
			fDrawY = sIngameBossChar.goCharacter.transform.localPosition.y + 20.0f;
			StartCoroutine(BM_CoStartCharEf(55, -1, 0, 0, 0, fDrawX, fDrawY, 0, 0, 0, 0, 0));
		}
		// The background fades in only if it is not already shown, so a running skill's fade is
		// not restarted.
		if(!m_goBgBlack.activeInHierarchy) {
			m_goBgBlack.SetActive(true);
			m_goBgBlack.GetComponent<TweenAlpha>().duration = SKILL_EF_BG_BLACK_TIME; 
			m_goBgBlack.GetComponent<TweenAlpha>().from = 0.0f; 
			m_goBgBlack.GetComponent<TweenAlpha>().to = 0.8f; 
			m_goBgBlack.GetComponent<TweenAlpha>().PlayForward();
		}

		float fDelay = 1.0f;
		float fTimeGap = 0.02f;
		int iBoomCnt = 50;
		StartCoroutine(BM_CoStartCharEf(41, -1, 0, 0, 0, 0.0f, 0.0f, 0,0,0, fDelay + fTimeGap * iBoomCnt, 0));

		yield return new WaitForSeconds(fDelay);

		fDelay = 1.5f;
		fDrawX = (m_iStartTile1 + 4) * TILE_SIZE;
		fDrawY =- (m_iStartTile2 + 4) * TILE_SIZE;
		StartCoroutine(BM_CoStartInGameEf(110, null, -1, -1, (int)fDrawX, (int)fDrawY, 0, fDelay, 0));
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(71);

		if (iKind == 0) {
			StartCoroutine(BM_CoProcessCharSkill(-1, 1, 0.0f + fDelay / 2.0f));
		}
		else {
			StartCoroutine(BM_CoProcessCharSkill(-1, 3, 0.0f + fDelay / 2.0f));
		}
	}

	/// <summary>
	/// A plain cookie that dies inside the play window charges the first party member whose skill
	/// colour (iFirstSkillCondition, or iSecondSkillCondition above rank 4) it has: a copy flies to
	/// that character and adds GAGE_UP_POINT to its gauge when it lands.
	/// </summary>
	private void CharGageUp(BM_cCookie cSelCookie) {
		// Kinds of 64 and above are skipped, as are cookies outside the 9 by 9 window, and no
		// gauge is charged once the game has ended.
		if ((int)cSelCookie.eMyKind >= 64) {
			return;
		}
		if (cSelCookie.iCol < m_iStartTile1 || cSelCookie.iCol >= m_iStartTile1 + 9) {
			return;
		}
		if (cSelCookie.iRow < m_iStartTile2 || cSelCookie.iRow >= m_iStartTile2 + 9) {
			return;
		}
		if (iGameEnd != 0) {
			return;
		}
		// The colour index plus one is compared with the skill conditions; the sprite table is
		// indexed from zero, hence the minus one.
		int iTempCandy = (int)(GetCookieColor(cSelCookie.eMyKind) + 1);
		for (int i = 0; i < 3; i++) {
			if (asIngameChar[i].aiCharDeck <= -1 || asIngameChar[i].goCharacter == null) {
				continue;
			}
			if (asIngameChar[i].bUsingSkill || asIngameChar[i].bReadySkill || asIngameChar[i].iDontMove > 0) {
				continue;
			}
			if (iTempCandy != asIngameChar[i].sCharStat.iFirstSkillCondition
				&& !(asIngameChar[i].sCharStat.iRank > 4 && iTempCandy == asIngameChar[i].sCharStat.iSecondSkillCondition)) {
				continue;
			}

			// The copy is drawn on the character camera's layer above the board. The break below
			// sends each cookie to at most one character.
			GameObject goFly = m_opCookie.OPool_NewItem();
			BM_cCookie flyCookie = goFly.GetComponent<BM_cCookie>();
			goFly.transform.parent = trCharCam;
			goFly.transform.localScale = new Vector3(1f, 1f, 1f);
			goFly.layer = 13;
			goFly.tag = "Cookie";
			flyCookie.iRow = cSelCookie.iRow;
			flyCookie.iCol = cSelCookie.iCol;
			flyCookie.eMyKind = cSelCookie.eMyKind;
			flyCookie.eMyShuffleKind = cSelCookie.eMyKind;
			flyCookie.SetSpriteRendererValue();
			flyCookie.sprrdrCookie.sprite = m_asprCookies[iTempCandy - 1];
			flyCookie.sprrdrCookie.sortingOrder = 21;
			float fX = BM_PosCookie2Char(0, flyCookie.iCol, 0f);
			float fY = BM_PosCookie2Char(1, flyCookie.iRow, 0f);
			flyCookie.trCookie.localPosition = new Vector3(fX, fY, 0f);
			float toX = asIngameChar[i].goCharacter.transform.localPosition.x;
			float toY = asIngameChar[i].goCharacter.transform.localPosition.y + AdjustCookieCharUIPosGap(3);
			// Style 1 flies straight at step 8, and hit type 1 skips the particle colour handling.
			StartCoroutine(BM_CoFlyCookie(goFly, flyCookie, i, 1, 1, GAGE_UP_POINT, toX, toY));
			break;
		}
	}

	/// <summary>
	/// How many targets a skill has now: the cookies on open cells of the play window. Zero (the
	/// skill cannot act) for an empty slot, a character that may not move, or a boss slot with no
	/// boss (iCharIdx -1).
	/// </summary>
	private int BM_CanUseCharSkill(int iCharIdx) {
		if (iCharIdx == -1) {
			if (sIngameBossChar.aiCharDeck <= 0) {
				return 0;
			}
		}
		else if (asIngameChar[iCharIdx].aiCharDeck <= -1 || asIngameChar[iCharIdx].iDontMove > 0) {
			return 0;
		}
		// Five deck ids share one skill type; type 0 (miki) only hits blocks 1 to 3 not under a
		// layer-6 block, and its target search in BM_coStartCharSkill ends only on such a tile
		int iType = (iCharIdx == -1) ? -1 : asIngameChar[iCharIdx].aiCharDeck / 5;
		int iCount = 0;
		// Only the 9 by 9 window starting at m_iStartTile1 and m_iStartTile2 is counted.
		for (int y = m_iStartTile2; y < m_iStartTile2 + 9; y++) {
			for (int x = m_iStartTile1; x < m_iStartTile1 + 9; x++) {
				if (iType == 0) {
					if (m_asTile[y, x].i4B_123 >= 1 && m_asTile[y, x].i4B_123 <= 3 && m_asTile[y, x].i6B_123 == 0) {
						iCount++;
					}
				}
				else if (m_acCookie[y, x] != null && !BM_IsBlockTile(y, x)) {
					iCount++;
				}
			}
		}
		return iCount;
	}

	/// <summary>
	/// Invoked once the dark background has faded in for a character's skill: the skill-in-use
	/// effect goes up over the board.
	/// </summary>
	private void BM_InvCharSkillBgBlack() {
		// The null check keeps a second effect from being started over one that is still up.
		if (m_goUsingSkillEf == null) {
			StartCoroutine(BM_CoStartCharEf((int)BM_eCharEffIndex.CANDY_DESTROY, m_iCurUsingCharOrder, 0, 0, 0, 0f, 0f));
		}
	}

	/// <summary>
	/// The same for the boss's skill and for a versus attack.
	/// </summary>
	private void BM_InvBossSkillBgBlack() {
		if (m_goUsingBossSkillEf == null) {
			StartCoroutine(BM_CoStartCharEf((int)BM_eCharEffIndex.LIGHTNING_LINE, -1, 0, 0, 0, 0f, 0f));
		}
	}

	/// <summary>
	/// Invoked once the dark background has faded out: it is switched off, unless another skill
	/// has been queued meanwhile.
	/// </summary>
	private void BM_InvSkillBgBlack2() {
		// The background is checked after the fade has finished, so a skill queued during the fade
		// keeps it visible.
		if (m_lUsingCharOrder.Count <= 0) {
			m_goBgBlack.SetActive(false);
		}
	}
}

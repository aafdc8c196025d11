/*
 * Spawns the board's visual effects by integer effect index and clears single board cells.
 * BM_CoStartInGameEf is a coroutine that waits, then picks a draw position from the selected
 * cookie or from explicit coordinates. It then takes the effect object from a pool or instantiates
 * a prefab, sets its parent, layer, sorting orders and lifetime, and finishes with per-index work
 * such as tweens, storing the object in shared fields or lists, or chaining further coroutines.
 * Effect 12 stores rainbow centers in m_agoRainbowCenter that effect 11 reads, so slot iTempValue
 * must be filled before effect 11 uses it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

public partial class BM_cGameController : MonoSingleton<BM_cGameController> {
	/// <summary>
	/// Four rainbow-center slots, filled by effect 12 and read by effect 11, indexed by iTempValue,
	/// so that value must be 0 to 3.
	/// </summary>
	GameObject[] m_agoRainbowCenter = new GameObject[4];



	/// <summary>
	/// nTarIdx2 serves as the row (first index of m_acCookie) and nTarIdx1 as the column;
	/// iDrawX/iDrawY override the position unless both are zero, and a positive fDurTime overrides
	/// the default lifetime.
	/// </summary>
	public IEnumerator BM_CoStartInGameEf(int iEffIdx, BM_cCookie cSelCookie, int nTarIdx2 = -1, int nTarIdx1 = -1, int iDrawX = 0, int iDrawY = 0, float fWaitTime = 0f, float fDurTime = 0f, int iTempValue = 0) {
		Vector3 v3Scale = Vector3.zero;

		float fDuration = 0.5f;
		int iSortingOrder = 0;

		// The wait is shortened by 0.01 s, so 0.5 becomes 0.49, and any value of 0.01 or less ends
		// up with no wait at all.
		if(fWaitTime > 0f) fWaitTime -= 0.01f;

		if(fWaitTime > 0f) {
			yield return new WaitForSeconds(fWaitTime);
		}

		int nSelIdx1, nSelIdx2;
		if(cSelCookie == null) {
			nSelIdx1 = -1; nSelIdx2 = -1;
		} else {
			nSelIdx1 = cSelCookie.iCol; nSelIdx2 = cSelCookie.iRow;
		}

		float fX, fY;
		// The cookie's cell is used only when both draw coordinates are zero and a cookie was
		// given; y is negated because rows run downward, so column 3, row 2 gives (3*TILE_SIZE,
		// -2*TILE_SIZE).
		if(iDrawX == 0 && iDrawY == 0 && nSelIdx2 != -1 && nSelIdx1 != -1) {
			if(cSelCookie == null) { yield break; }
			
			fX = cSelCookie.iCol * TILE_SIZE;
			fY = -cSelCookie.iRow * TILE_SIZE;
		} else {
			fX = iDrawX;
			fY = iDrawY;
		}

		switch(iEffIdx) {
		// Effect 11 discards the computed position and starts from the stored rainbow center of
		// slot iTempValue.
		case 11:
			fX = m_agoRainbowCenter[iTempValue].transform.localPosition.x;
			fY = m_agoRainbowCenter[iTempValue].transform.localPosition.y;
			break;
		}

		// A missing prefab table or entry ends the coroutine with nothing spawned, also for effect
		// 18 even though it comes from a pool.
		if(m_agoIngameEffect == null || m_agoIngameEffect[iEffIdx] == null) {
			yield break;
		}
		GameObject tempGo;
		switch(iEffIdx) {
		case 18:
			tempGo = m_opIngame18Ef.OPool_NewItem();
			break;
		case 91:
		case 92:
			if(m_agoIngameEffect[iEffIdx] == null) { yield break; }
			tempGo = Instantiate(m_agoIngameEffect[iEffIdx]) as GameObject;
			// Effects 91 and 92 start the Animation on the first grandchild as soon as they are
			// created.
			tempGo.transform.GetChild(0).GetChild(0).GetComponent<Animation>().Play();
			break;
		default:
			if(m_agoIngameEffect[iEffIdx] == null) { yield break; }
			tempGo = Instantiate(m_agoIngameEffect[iEffIdx]) as GameObject;
			break;
		}


		// Parent and layer decide which camera draws the effect; layer 5 is Unity's built-in UI
		// layer, and unlisted indexes go under trCookieRoot on layer 10.
		switch(iEffIdx) {
		case 18:
			tempGo.transform.parent = trCharCam;
			tempGo.layer = eSCOOKIE_CHGC_RAINBOW;
			break;
		case 20:
			tempGo.transform.parent = MonoSingleton<BM_cUI_Ingame>.Instance.goPvpSkillIcon[nTarIdx2].transform;
			tempGo.layer = 5;
			break;
		case 56:
		case 57:
		case 58:
		case 59:
		case 60:
		case 61:
			tempGo.transform.parent = trCharCam;
			tempGo.layer = eSCOOKIE_CHGC_RAINBOW;
			// The effect and its first child use order 22; further children are placed below it by
			// the loop after the particle block.
			iSortingOrder = 22;
			tempGo.GetComponent<SpriteRenderer>().sortingOrder = iSortingOrder;
			tempGo.transform.GetChild(0).gameObject.layer = tempGo.layer;
			tempGo.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = iSortingOrder;
			break;
		case 69:
		case 70:
		case 112:
		case 8:
		case 75:
		case 93:
			tempGo.transform.parent = MonoSingleton<BM_cUI_Ingame>.Instance.trIngameEvent;
			tempGo.layer = 5;
			break;
		case 111:
			tempGo.transform.parent = MonoSingleton<BM_cUI_Ingame>.Instance.trIngameEvent;
			tempGo.layer = 5;
			tempGo.GetComponent<SpriteRenderer>().sortingOrder = 1;
			break;
		default:
			tempGo.layer = 10;
			tempGo.transform.parent = trCookieRoot; 
			break;
		}
		BM_cAppController.SetLayerRecursive(tempGo, tempGo.layer);
		// Set after parenting, so the coordinates are local to the new parent.
		tempGo.transform.localPosition = new Vector3(fX, fY, 0f);


		if(tempGo.GetComponent<ParticleSystem>() != null) {
			switch(iEffIdx) {
			case 18:
				// Effect 18 draws 20 orders above the UIPanel that holds character nTarIdx2.
				iSortingOrder = asIngameChar[nTarIdx2].goCharacter.transform.parent.GetComponent<UIPanel>().sortingOrder + 20;
				tempGo.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = iSortingOrder;
				break;
			case 35:
			case 36:
			case 37:
			case 38:
			case 39:
			case 40:
			case 41:
				iSortingOrder = -7500;
				tempGo.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = iSortingOrder;
				break;
			case 42:
			case 43:
			case 44:
			case 45:
			case 46:
			case 47:
			case 48:
			case 49:	
			case 50:
			case 51:
				iSortingOrder = -2499;
				tempGo.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = iSortingOrder;
				break;
			case 69:
			case 70:
			case 20:
			case 93:
			case 8:
			case 75:
				iSortingOrder = 21;
				tempGo.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = iSortingOrder;
				break;
			case 91:
			case 92:
			case 111:
			case 112:
				break;
			default:
				// Other particle effects sort at -1, but iSortingOrder stays 0 for them, which the
				// child loop below then uses.
				tempGo.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = -1;
				break;
			}
		}

		// Children are numbered from iSortingOrder: for 56 to 61 they step downward (22 gives 21,
		// 20, ...), otherwise upward (21 gives 22, 23, ..., or 0 gives 1, 2, ...). Every child is
		// expected to carry a Renderer.
		switch(iEffIdx) {
		case 56:
		case 57:
		case 58:
		case 59:
		case 60:
		case 61:
			for(int i = 0; i < tempGo.transform.childCount; i ++) {
				tempGo.transform.GetChild(i).gameObject.GetComponent<Renderer>().sortingOrder = iSortingOrder - (1 + i);
			}
			break;
		case 91:
		case 92:
		case 111:
		case 112:
			break;
		default:
			for(int i = 0; i < tempGo.transform.childCount; i ++) {
				tempGo.transform.GetChild(i).gameObject.GetComponent<Renderer>().sortingOrder = iSortingOrder + (1 + i);
			}
			break;
		}

		// Without an explicit duration, per-index defaults apply; the default case takes the
		// particle system's duration and otherwise keeps 0.5 s.
		if(fDurTime > 0f) {
			fDuration = fDurTime;
		} else {
			switch(iEffIdx) {
			case 21:
			case 23:
			case 25:
			case 27:
			case 29:
			case 31:
			case 33:
			case 2:
				fDuration = 0.5f;
				break;
			case 11:
				fDuration = 1f;
				break;
			case 13:
			case 73:
				fDuration = 15f;
				break;
			default:
				if(tempGo.GetComponent<ParticleSystem>() != null)
					fDuration = tempGo.GetComponent<ParticleSystem>().duration;
				break;
			}
		}



		// The listed indexes get no BM_cSelfDestroy, so their objects outlive fDuration and are
		// kept in the pool, fields or lists set below; 111 instead hands fDurTime to its sprite
		// animation as fMidWaitTime.
		switch(iEffIdx) {
		case 42:
		case 43:
		case 44:
		case 45:
		case 46:
		case 47:
		case 48:
		case 49:
		case 50:
		case 51:
		case 63:
		case 18:
		case 19:
		case 20://pvp skill
		case 8://pvp skill
		case 86:
		case 93:
			break;
		case 111:
			tempGo.GetComponent<BM_cSpriteAnimation>().fMidWaitTime = fDurTime;
			break;
		default:
			tempGo.AddComponent<BM_cSelfDestroy>().BM_SelfDestroy(fDuration);
			break;
		}
		BM_cCookie cTarCookie;
		switch(iEffIdx) {
		case 2:
		case 21:
		case 23:
		case 25:
		case 27:
		case 29:
		case 31:
		case 33:
			// These effects slide from the start cell to the target cookie's cell over fDuration,
			// 0.5 s unless overridden; a missing index or empty target leaves them in place.
			if(nTarIdx2 != -1 && nTarIdx1 != -1) {
				cTarCookie = m_acCookie[nTarIdx2, nTarIdx1];
				if(cTarCookie != null) {
					TweenPosition cTweenpos = tempGo.AddComponent<TweenPosition>();
					cTweenpos.from = tempGo.transform.localPosition;
					cTweenpos.to = new Vector3(cTarCookie.iCol * TILE_SIZE, -cTarCookie.iRow * TILE_SIZE, 0f);
					cTweenpos.duration = fDuration;
				}
			}
			break;
		case 3:
			// Dividing a Color divides alpha as well, so Color.red / 2f is (0.5, 0, 0, 0.5), while
			// the constructed colors keep alpha 1.
			if(cSelCookie != null) {
				BM_eCookieColor eCookieColor = GetCookieColor(cSelCookie.eMyKind);
				Color color;
				switch(eCookieColor) {
				case BM_eCookieColor.eCOOKIE_RED:
					color = Color.red / 2f;
					break;
				case BM_eCookieColor.eCOOKIE_ORANGE:
					color = new Color(0.5f, 0.25f, 0f);
					break;
				case BM_eCookieColor.eCOOKIE_YELLOW:
					color = Color.yellow / 2f;
					break;
				case BM_eCookieColor.eCOOKIE_GREEN:
					color = Color.green / 2f;
					break;
				case BM_eCookieColor.eCOOKIE_BLUE:
					color = Color.blue / 2f;
					break;
				case BM_eCookieColor.eCOOKIE_DARKBLUE:
					color = new Color(0.35f, 0f, 1f);
					break;
				case BM_eCookieColor.eCOOKIE_PINK:
					color = new Color(0.5f, 0f, 0.5f);
					break;
				default:
					color = Color.white;
					break;
				}
				tempGo.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetColor("_TintColor", color);
			}
			break;						
		case 8://pvp skill
			m_agoPVPAttFullGageEf[nTarIdx2] = tempGo;
			break;
		case 11:
			if(nTarIdx2 != -1 && nTarIdx1 != -1) {
				cTarCookie = m_acCookie[nTarIdx2, nTarIdx1];
				if(cTarCookie == null) break;
				// The beam's y scale grows from 0 to the center-to-target distance in 0.15 s.
				// Atan2(dx, dy) measures the angle from the +y axis, so a target straight above
				// gives 0 degrees and one directly to the right gives 90.
				float y = Vector3.Distance(m_agoRainbowCenter[iTempValue].transform.localPosition, cTarCookie.trCookie.localPosition);

				v3Scale = tempGo.transform.localScale;
				TweenScale cTWScale = tempGo.AddComponent<TweenScale>();
				cTWScale.from = new Vector3(v3Scale.x, 0f, v3Scale.z);
				cTWScale.to = new Vector3(v3Scale.x, y, v3Scale.z);
				cTWScale.duration = 0.15f;
				cTWScale.PlayForward();
				float fdx = cTarCookie.trCookie.localPosition.x - m_agoRainbowCenter[iTempValue].transform.localPosition.x;
				float fdy = cTarCookie.trCookie.localPosition.y - m_agoRainbowCenter[iTempValue].transform.localPosition.y;
				float fRad = Mathf.Atan2(fdx, fdy);
				float fAngle = fRad * 180f / Mathf.PI;
				tempGo.transform.Rotate(0f, 0f - 180f, 0f - 90f + fAngle);
			}
			break;
		case 12:
			m_agoRainbowCenter[iTempValue] = tempGo;
			break;
		case 13:
			cSelCookie.BM_OcilScale(true);
			cSelCookie.goRainbowHit = tempGo;
			break;
		case 18:
			cSelCookie.go18Ef = tempGo;
			break;
		case 19:
			// The entry is read, changed and written back to the list, which is needed for the
			// change to stick if the element type is a struct; the same pattern is used for the
			// volcano and mug entries.
			_sMirrorInfo sMirror = m_lMirrorInfo[nTarIdx2];
			sMirror.goMirrorActiveEf = tempGo;
			m_lMirrorInfo[nTarIdx2] = sMirror;
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(8, 0, false);
			break;
		case 20://pvp skill
			m_goPVPAttFlyObjEf = tempGo;
			break;
		case 42:
		case 43:
		case 44:
		case 45:
		case 46:
		case 47:
		case 48:
		case 49:
		case 50:
		case 51:
			m_lIngameObj.Add(tempGo);
			break;
		case 56:
		case 57:
		case 58:
		case 59:
		case 60:
		case 61:
			// When nTarIdx1 is the last of nine columns from m_iStartTile1 (column 8 if it starts
			// at 0), the effect moves 20 units left and is mirrored about the y axis.
			if(nTarIdx1 + 1 == m_iStartTile1 + 9) {
				tempGo.transform.localPosition = new Vector3(fX - 20, fY, 0f);
				tempGo.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
			}
			break;
		case 63://rainbow
			cSelCookie.goRainbowEf = tempGo;
			break;
		case 73:
			_sVolcaChocoInfo sVol = m_lVolcaChocoInfo[nTarIdx2];
			sVol.agoVolcaChocoFireObj[nTarIdx1] = tempGo;
			m_lVolcaChocoInfo[nTarIdx2] = sVol;
			break;
		case 86:
			_sMugInfo sMug = m_lMugInfo[nTarIdx2];
			sMug.goMugEfObj = tempGo;
			m_lMugInfo[nTarIdx2] = sMug;
			break;
		case 90:
			// Each of the first four children slides 800 units up, right, left or down over 1 s;
			// any extra child gets a tween with no target set here.
			float FMOVE_LINE_GAP = 800f;
			float FROW_COL_SPEED = 1f;
			float fTemp1 = 0f - FMOVE_LINE_GAP;
			float fTemp2 = FMOVE_LINE_GAP;
			for(int i = 0; i < tempGo.transform.childCount; i ++) {
				TweenPosition cTWMove = tempGo.transform.GetChild(i).gameObject.AddComponent<TweenPosition>();
				cTWMove.from = new Vector3(0f, 0f, 0f);
				switch(i) {
				case 0:
					cTWMove.to = new Vector3(0f, fTemp2, 0f);
					break;
				case 1:
					cTWMove.to = new Vector3(fTemp2, 0f, 0f);
					break;
				case 2:
					cTWMove.to = new Vector3(fTemp1, 0f, 0f);
					break;
				case 3:
					cTWMove.to = new Vector3(0f, fTemp1, 0f);
					break;
				}
				cTWMove.duration = FROW_COL_SPEED;
				cTWMove.delay = 0f;
				cTWMove.PlayForward();
			}
			BM_CharSkillModifyBlock(-1, nTarIdx1, nTarIdx2, 0, 0,0f);
			if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial) {
				MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouchCheckTime = true;
				MonoSingleton<BM_cAppController>.Instance.goTutoObject.GetComponent<BM_cTutoTalk>().DisableFinger();
			}
			break;
		case 91:
			// After the effect plays, the cookie now in the target cell is either scored and
			// exploded or its block is removed. Effect 88 is then drawn on that cell, and item
			// state 1 is passed to BM_BtnItem.
			yield return new WaitForSeconds(fDuration);
			cSelCookie = m_acCookie[nTarIdx2, nTarIdx1];
			if(AbleCookieExplode(cSelCookie)) {
				BM_SetGameScoreValue(cSelCookie, m_iAutoMatchingCnt, BM_GetScoreBonusSCookieTpye(3));
				StartCoroutine(cSelCookie.ShowtimeCookie(0, 0f));
			} else {
				StartCoroutine(ShowtimeRemoveBlock(2, nTarIdx2, nTarIdx1, 0f));
			}
			iDrawX = nTarIdx1 * TILE_SIZE;
			iDrawY = -nTarIdx2 * TILE_SIZE;
			StartCoroutine(BM_CoStartInGameEf(88, null, nTarIdx2, nTarIdx1, iDrawX, iDrawY, 0f, 0f));
			m_iItemState = 1;
			BM_BtnItem(0, new Vector3(0f, 0f, 0f));
			if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial) {
				MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouchCheckTime = true;
				MonoSingleton<BM_cAppController>.Instance.goTutoObject.GetComponent<BM_cTutoTalk>().DisableFinger();
			}
			break;
		case 92:
			// After the effect plays, a sound is played and a SCORE_BLOCK effect with a 2 s
			// lifetime is drawn at the same coordinates.
			yield return new WaitForSeconds(fDuration);
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(82, 0, false);
			StartCoroutine(BM_CoStartInGameEf(SCORE_BLOCK, null, nTarIdx2, nTarIdx1, iDrawX, iDrawY, 0f, 2f));
			break;
		case 93:
			m_goItemSelEf = tempGo;
			break;
		case 111:
			break;
		case 112:
			// The effect flies to the mission slot selected by m_iUIMissionChkCnt, which must be a
			// valid index into arrv3MissionSlot.
			StartCoroutine(BM_CoStartFlyObjectEf(tempGo, 3, 0, 1, MonoSingleton<BM_cUI_Ingame>.Instance.arrv3MissionSlot[m_iUIMissionChkCnt].x, MonoSingleton<BM_cUI_Ingame>.Instance.arrv3MissionSlot[m_iUIMissionChkCnt].y, 1, 0f, 0f));
			break;
		}
	}



	/// <summary>
	/// Coordinates outside the map are ignored; iTarIdx2 is checked against the height and iTarIdx1
	/// against the width before the cell is touched.
	/// </summary>
	void BM_RemoveSkillTile(int iTarIdx2, int iTarIdx1) {
		if(iTarIdx1 < 0 || iTarIdx1 >= m_iMapSizeW) {
			return;
		}
		if(iTarIdx2 < 0 || iTarIdx2 >= m_iMapSizeH) {
			return;
		}
		if(m_acCookie[iTarIdx2, iTarIdx1] != null) {
			DieCookie(1, m_acCookie[iTarIdx2, iTarIdx1], 1, 1);
		} else {
			// Block removal with mode 2 is tried first, and mode 0 is used only when that returns
			// false.
			if(!BM_RemoveTileBlock(2, iTarIdx2, iTarIdx1, 0)) {
				BM_RemoveTileBlock(0, iTarIdx2, iTarIdx1, 0);
			}
		}
	}
}

/*
 * Plays character skill effects on the puzzle board. BM_CoStartCharEf creates one prefab from
 * m_agoCharEffect under trCharCam, sets its position, sorting order and layers, and gives most
 * effects a self-destroy timer. It then runs that effect's own behaviour. Flying effects pass
 * their object to BM_CoFlySkillObj, which moves it along a curve and then starts a matching hit
 * effect on the target cell through BM_CoStartCharEf; other effects start their follow-ups
 * directly, with waits worked out from fDurTime. Board changes go through cookie and tile helpers,
 * line sweeps go through BM_coModifyBlock, and BM_CoMapEf shakes the camera. The play window is 9
 * by 9 cells, starting at column m_iStartTile1 and row m_iStartTile2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	/// <summary>
	/// iTarIdx2 is the board row and iTarIdx1 the column, matching m_acCookie[row, column].
	/// fDrawX/fDrawY place the effect and fTarX/fTarY are where moving effects head, both in local
	/// space under trCharCam. Each effect reads iValue its own way: as a mode, a strength, a time
	/// amount or a ring count. Several branches yield, so a call can outlive the frame it started
	/// in, and a few branches read their cell again after a wait.
	/// </summary>
	public System.Collections.IEnumerator BM_CoStartCharEf(int iEffIdx, int iCharIdx, int iValue, int iTarIdx2, int iTarIdx1, float fDrawX, float fDrawY, float fTarX = 0f, float fTarY = 0f, float fWaitTime = 0f, float fDurTime = 0f, float fGapTime = 0f)
	{
		// Line sweeps run from 800 units on one side to 800 on the other, and their prefab first
		// sits 800 above the draw point.
		float FMOVE_LINE_GAP = 800f;
		// Used as a tween duration in seconds: every row, column and potion sweep takes 1.5 s to
		// cross.
		float FROW_COL_SPEED = 1.5f;
		// Fallback lifetime: it is used only when fDurTime is not positive and the root has no
		// ParticleSystem.
		float fDuration = 0.5f;
		// Only ROINBOW_THROW writes these, when it works out the four diagonal cells of each ring.
		int iMvIdx1 = 0;
		int iMvIdx2 = 0;
		// Returns before any wait or Instantiate, so a missing prefab slot creates nothing and
		// starts no follow-up.
		if (this.m_agoCharEffect == null || this.m_agoCharEffect[iEffIdx] == null)
		{
			yield break;
		}
		if (fWaitTime > 0f)
		{
			// The wait comes before Instantiate, so a delayed effect holds no object while it
			// waits. Chained effects rely on this to appear late instead of sitting idle on
			// screen.
			yield return new WaitForSeconds(fWaitTime);
		}
		float fX = fDrawX;
		float fY = fDrawY;
		GameObject tempGo = UnityEngine.Object.Instantiate<GameObject>(this.m_agoCharEffect[iEffIdx]);
		// Everything below uses localPosition, which is relative to trCharCam once the parent is
		// set here.
		tempGo.transform.parent = this.trCharCam;
		BM_eCharEffIndex eCharEff = (BM_eCharEffIndex)iEffIdx;
		switch (eCharEff)
		{
		case BM_eCharEffIndex.ROWDOT_L:
		case BM_eCharEffIndex.ROWDOT_R:
		case BM_eCharEffIndex.DOT_ROW_L:
		case BM_eCharEffIndex.DOT_ROW_R:
			// Row and dot sweeps start raised by 800 and stay there until their TweenPosition
			// begins after its delay.
			tempGo.transform.localPosition = new Vector3(fX, fY + FMOVE_LINE_GAP, 0f);
			break;
		case BM_eCharEffIndex.POTION_SMASH:
			tempGo.transform.localPosition = new Vector3(fX, fY, 0f);
			// With iValue 1 the first child's particles start fully transparent. The odd-iValue
			// branch of POTION_SMASH makes them visible again 0.4 s later.
			if (iValue == 1)
			{
				tempGo.transform.GetChild(0).GetComponent<ParticleSystem>().startColor = new Color(1f, 1f, 1f, 0f);
			}
			break;
		default:
			tempGo.transform.localPosition = new Vector3(fX, fY, 0f);
			break;
		}
		int iSortingOrder;
		// The order is taken from the idle panel's UIPanel. With a panel order of 50, ROWDOT_UP
		// gets 71, the four listed effects get 40, most others get 70, and the three fixed effects
		// always get 1000.
		switch (eCharEff)
		{
		case BM_eCharEffIndex.ROWDOT_UP:
			iSortingOrder = this.m_cIdlePanel.GetComponent<UIPanel>().sortingOrder + 21;
			break;
		case BM_eCharEffIndex.SPOON_OPEN:
		case BM_eCharEffIndex.COOKIE_LOCK_OPEN:
		case BM_eCharEffIndex.BOMB_ITEM_R:
		case BM_eCharEffIndex.CANDY_START:
			iSortingOrder = this.m_cIdlePanel.GetComponent<UIPanel>().sortingOrder - 10;
			break;
		case BM_eCharEffIndex.CANDY_DESTROY:
		case BM_eCharEffIndex.ATTACK_CLOUD:
		case BM_eCharEffIndex.LIGHTNING_LINE:
			iSortingOrder = 1000;
			break;
		default:
			iSortingOrder = this.m_cIdlePanel.GetComponent<UIPanel>().sortingOrder + 20;
			break;
		}
		if (tempGo.GetComponent<Renderer>() != null)
		{
			tempGo.GetComponent<Renderer>().sortingOrder = iSortingOrder;
		}
		// The root starts on the layer held in eSCOOKIE_CHGC_RAINBOW. The switch below moves some
		// effects and their children to layer 5, Unity's built-in UI layer.
		tempGo.gameObject.layer = BM_cGameController.eSCOOKIE_CHGC_RAINBOW;
		switch (eCharEff)
		{
		case BM_eCharEffIndex.PUZZLE_ORDER:
			if (iValue == 1)
			{
				tempGo.gameObject.layer = 5;
				// Children are ordered below the root: with a root order of 70, child 0 gets 69
				// and child 1 gets 68. Every child needs a Renderer, or this line throws.
				for (int i = 0; i < tempGo.transform.childCount; i++)
				{
					tempGo.transform.GetChild(i).gameObject.GetComponent<Renderer>().sortingOrder = iSortingOrder - (1 + i);
					tempGo.transform.GetChild(i).gameObject.layer = 5;
				}
			}
			break;
		case BM_eCharEffIndex.CURRENT_FALL:
		case BM_eCharEffIndex.CURRENT_TIME_DECREASE:
		case BM_eCharEffIndex.CURRENT_TIME_DECREASE_TXT:
		case BM_eCharEffIndex.BOMB_CURRENT_TIME_INCREASE:
		case BM_eCharEffIndex.BOMB_CURRENT_TIME_INCREASE_TXT:
		case BM_eCharEffIndex.GUM_DOT:
		case BM_eCharEffIndex.CURRENT_TIME_INCREASE:
		case BM_eCharEffIndex.CURRENT_TIME_INCREASE_TXT:
		case BM_eCharEffIndex.GUM_DOT_2:
		case BM_eCharEffIndex.PIECE_SMASH:
			tempGo.gameObject.layer = 5;
			// These time, gum and piece effects always go to the UI layer, whatever iValue is,
			// with children stacked under the root.
			for (int i = 0; i < tempGo.transform.childCount; i++)
			{
				tempGo.transform.GetChild(i).gameObject.GetComponent<Renderer>().sortingOrder = iSortingOrder - (1 + i);
				tempGo.transform.GetChild(i).gameObject.layer = 5;
			}
			break;
		case BM_eCharEffIndex.POTION_SMASH:
		case BM_eCharEffIndex.POTION_SMASH_CHORAR:
			// Potion children also stack under the root but stay on the eSCOOKIE_CHGC_RAINBOW
			// layer.
			for (int i = 0; i < tempGo.transform.childCount; i++)
			{
				tempGo.transform.GetChild(i).gameObject.GetComponent<Renderer>().sortingOrder = iSortingOrder - (1 + i);
				tempGo.transform.GetChild(i).gameObject.layer = BM_cGameController.eSCOOKIE_CHGC_RAINBOW;
			}
			break;
		default:
			// Every other effect puts its children above the root: with a root order of 70, they
			// get 71, 72 and so on.
			for (int i = 0; i < tempGo.transform.childCount; i++)
			{
				tempGo.transform.GetChild(i).gameObject.GetComponent<Renderer>().sortingOrder = iSortingOrder + 1 + i;
				tempGo.transform.GetChild(i).gameObject.layer = BM_cGameController.eSCOOKIE_CHGC_RAINBOW;
			}
			break;
		}
		// A ParticleSystem root gets its own renderer set to the same order as well.
		if (tempGo.GetComponent<ParticleSystem>() != null)
		{
			tempGo.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = iSortingOrder;
		}
		// Lifetime order of preference: fDurTime if positive, then the root ParticleSystem's
		// duration, then the 0.5 s default.
		if (fDurTime > 0f)
		{
			fDuration = fDurTime;
		}
		else
		{
			if (tempGo.GetComponent<ParticleSystem>() != null)
			{
				fDuration = tempGo.GetComponent<ParticleSystem>().duration;
			}
		}
		// The listed effects get no self-destroy timer. Each one is either stored in a field
		// further down, destroyed by its own branch, or destroyed by BM_CoFlySkillObj (ROWDOT_UP).
		switch (eCharEff)
		{
		case BM_eCharEffIndex.COOKIE_LOCK_OPEN:
		case BM_eCharEffIndex.CANDY_DESTROY:
		case BM_eCharEffIndex.LIGHTNING_LINE:
		case BM_eCharEffIndex.BOMB_ITEM_R:
		case BM_eCharEffIndex.CURRENT_LINE:
		case BM_eCharEffIndex.BOSSHEAD_BIGBOOM:
		case BM_eCharEffIndex.BOMB_FIREWORK_SYSTEM:
		case BM_eCharEffIndex.CONCEPT:
		case BM_eCharEffIndex.CANDY_START:
		case BM_eCharEffIndex.FEVER_START_CHILDEF1:
		case BM_eCharEffIndex.BOSSHEAD_EX_BIGBOOM:
		case BM_eCharEffIndex.FEVER_START_CHILDEF2:
		case BM_eCharEffIndex.ROWDOT_UP:
		case BM_eCharEffIndex.GUM_CHOCO:
		case BM_eCharEffIndex.CURRENT_FALL:
		case BM_eCharEffIndex.MAGE_BULLET_DIE:
			break;
		// PIECE_SMASH is timed only with iValue 1. With iValue 0 it stays alive, kept in
		// m_goPVPAttShield.
		case BM_eCharEffIndex.PIECE_SMASH:
			if (iValue == 1)
			{
				tempGo.AddComponent<BM_cSelfDestroy>().BM_SelfDestroy(fDuration);
			}
			break;
		default:
			tempGo.AddComponent<BM_cSelfDestroy>().BM_SelfDestroy(fDuration);
			break;
		}
		// These locals are declared once and reused by many branches, so no value carries over
		// from one effect's branch to another's.
		TweenPosition cTWMove;
		float fTemp1;
		float fTemp2;
		int iTemp;
		float fAngle;
		switch (eCharEff)
		{
		// Each fly branch hands its object to BM_CoFlySkillObj, which picks the effect that plays
		// on landing (here DIOCOOKIE_SWEETJELLY).
		case BM_eCharEffIndex.FLY_PACK:
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(98, 0f, false);
			base.StartCoroutine(this.BM_CoFlySkillObj(iEffIdx, tempGo, iCharIdx, iValue, iTarIdx2, iTarIdx1, fX, fY, fTarX, fTarY, 1));
			break;
		case BM_eCharEffIndex.DIOCOOKIE_SWEETJELLY:
			this.BM_RemoveSkillTile(iTarIdx2, iTarIdx1);
			break;
		case BM_eCharEffIndex.DIOCOOKIE_STRIPED_R:
		case BM_eCharEffIndex.DIOCOOKIE_STRIPED_VERTICAL:
		case BM_eCharEffIndex.DIOCOOKIE_WRAPPED:
		case BM_eCharEffIndex.DIOCOOKIE_CHOCO_BALL:
		case BM_eCharEffIndex.DIOCOOKIE_FISH:
		case BM_eCharEffIndex.DIOCOOKIE_COIN:
		case BM_eCharEffIndex.DIOCOOKIE_FEVER:
			// Nothing flies if the target cell is empty now. The created object still expires on
			// its self-destroy timer.
			if (this.m_acCookie[iTarIdx2, iTarIdx1] != null)
			{
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(100, 0f, false);
				base.StartCoroutine(this.BM_CoFlySkillObj(iEffIdx, tempGo, iCharIdx, iValue, iTarIdx2, iTarIdx1, fX, fY, fTarX, fTarY, 1));
			}
			break;
		case BM_eCharEffIndex.DIOCOOKIE_LINE_R:
		case BM_eCharEffIndex.DIOCOOKIE_LINE_H:
		case BM_eCharEffIndex.DIOCOOKIE_WRAPPED_R:
		case BM_eCharEffIndex.DIOCOOKIE_CHOCO_BALL_R:
		case BM_eCharEffIndex.DIOCOOKIE_FISH_R:
		case BM_eCharEffIndex.DIOCOOKIE_COIN_R:
		case BM_eCharEffIndex.DIOCOOKIE_FEVER_R:
			if (this.m_acCookie[iTarIdx2, iTarIdx1] != null)
			{
				// The target cookie's sprite is cleared at once. The board can change during the
				// 0.7 s wait, so the cell is checked again before it is changed.
				this.m_acCookie[iTarIdx2, iTarIdx1].SetSpriteRendererValue();
				this.m_acCookie[iTarIdx2, iTarIdx1].sprrdrCookie.sprite = null;
				yield return new WaitForSeconds(0.7f);
				if (this.m_acCookie[iTarIdx2, iTarIdx1] == null)
				{
					break;
				}
				int iOffset = 0;
				// The new kind is built from the effect's colour and the target's special type.
				// Types 2 and 7 map to offset 1, 3 and 8 to 2, 1 and 11 to 3, 4 and 12 to 4, and
				// anything else to 0.
				int iTarType = this.GetCookieSpecialType(this.m_acCookie[iTarIdx2, iTarIdx1].eMyKind);
				// Integer division pairs effect indices: indices 9 and 10 both give colour 3.
				BM_eCookieColor eCookieColor = (BM_eCookieColor)((iEffIdx - 3) / 2);
				switch (iTarType)
				{
				case 2:
					iOffset = 1;
					break;
				case 3:
					iOffset = 2;
					break;
				case 1:
					iOffset = 3;
					break;
				case 4:
					iOffset = 4;
					break;
				case 7:
					iOffset = 1;
					break;
				case 8:
					iOffset = 2;
					break;
				case 11:
					iOffset = 3;
					break;
				case 12:
					iOffset = 4;
					break;
				default:
					iOffset = 0;
					break;
				}
				// Kinds are laid out in blocks of m_iCookieColorCnt. For colour 2, offset 3 and
				// six colours, the result is 2 + 1 + 3 × 6 = 21.
				BM_eCookieKind eCookieKind = (BM_eCookieKind)((int)eCookieColor + 1 + iOffset * this.m_iCookieColorCnt);
				this.m_acCookie[iTarIdx2, iTarIdx1].eChangeCookie = eCookieKind;
				this.ChangeCookie(this.m_acCookie[iTarIdx2, iTarIdx1], -1);
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(60, 0f, false);
				// After a second wait, a cookie that is still there is marked with iMatching 2. If
				// the cell was emptied in the meantime, the branch ends.
				yield return new WaitForSeconds(BM_cGameController.SKILL_EF_BG_BLACK_TIME);
				if (this.m_acCookie[iTarIdx2, iTarIdx1] == null)
				{
					break;
				}
				this.m_acCookie[iTarIdx2, iTarIdx1].iMatching = 2;
			}
			break;
		case BM_eCharEffIndex.ROWDOT_L:
		{
			// The effect crosses the row from x -800 to +800 after the black-background delay. The
			// cell sweep starts 0.5 s after that delay, rightward (direction 1), with iTarIdx1 as
			// the line.
			cTWMove = tempGo.AddComponent<TweenPosition>();
			fTemp1 = -FMOVE_LINE_GAP;
			fTemp2 = FMOVE_LINE_GAP;
			cTWMove.from = new Vector3(fTemp1, fY, 0f);
			cTWMove.to = new Vector3(fTemp2, fY, 0f);
			cTWMove.duration = FROW_COL_SPEED;
			cTWMove.delay = BM_cGameController.SKILL_EF_BG_BLACK_TIME;
			cTWMove.PlayForward();
			this.BM_CharSkillModifyBlock(1, iTarIdx1, 1, 0, 0, cTWMove.delay + 0.5f);
			break;
		}
		case BM_eCharEffIndex.ROWDOT_R:
		{
			// This is the mirror of ROWDOT_L: the effect crosses from +800 to -800 and the sweep
			// runs leftward (direction 0).
			cTWMove = tempGo.AddComponent<TweenPosition>();
			fTemp1 = FMOVE_LINE_GAP;
			fTemp2 = -FMOVE_LINE_GAP;
			cTWMove.from = new Vector3(fTemp1, fY, 0f);
			cTWMove.to = new Vector3(fTemp2, fY, 0f);
			cTWMove.duration = FROW_COL_SPEED;
			cTWMove.delay = BM_cGameController.SKILL_EF_BG_BLACK_TIME;
			cTWMove.PlayForward();
			this.BM_CharSkillModifyBlock(1, iTarIdx1, 0, 0, 0, cTWMove.delay + 0.5f);
			break;
		}
		case BM_eCharEffIndex.RAINBOWCANDY_ATTACK:
			// The sound index passed here is the value of MAX_EFF_CHAR_CNT.
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(BM_cGameController.MAX_EFF_CHAR_CNT, 0f, false);
			base.StartCoroutine(this.BM_CoFlySkillObj(iEffIdx, tempGo, iCharIdx, iValue, iTarIdx2, iTarIdx1, fX, fY, fTarX, fTarY, 1));
			break;
		case BM_eCharEffIndex.RAINBOWCANDY_FIRE:
			this.BM_RemoveSkillTile(iTarIdx2, iTarIdx1);
			break;
		case BM_eCharEffIndex.CMBALL_HIT:
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(98, 0f, false);
			base.StartCoroutine(this.BM_CoFlySkillObj(iEffIdx, tempGo, iCharIdx, iValue, iTarIdx2, iTarIdx1, fX, fY, fTarX, fTarY, 1));
			break;
		case BM_eCharEffIndex.CMBALL_DIE:
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(64, 0f, false);
			// Row -1 means no board cell: the character's FEVER_START_CHILDEF2 effect plays at the
			// same spot. Otherwise a kind-5 block with strength iValue is made on the cell.
			if (iTarIdx2 == -1)
			{
				base.StartCoroutine(this.BM_CoStartCharEf((int)BM_eCharEffIndex.FEVER_START_CHILDEF2, iCharIdx, iValue, iTarIdx2, iTarIdx1, fX, fY, 0f, 0f, 0f, 0f, 0f));
			}
			else
			{
				this.BM_CreateTileBlock(5, iTarIdx2, iTarIdx1, iValue, true);
			}
			break;
		case BM_eCharEffIndex.DOT_ROW_L:
		{
			cTWMove = tempGo.AddComponent<TweenPosition>();
			fTemp1 = -FMOVE_LINE_GAP;
			fTemp2 = FMOVE_LINE_GAP;
			cTWMove.from = new Vector3(fX, fTemp1, 0f);
			cTWMove.to = new Vector3(fX, fTemp2, 0f);
			cTWMove.duration = FROW_COL_SPEED;
			cTWMove.delay = BM_cGameController.SKILL_EF_BG_BLACK_TIME;
			cTWMove.PlayForward();
			this.BM_CharSkillModifyBlock(0, iTarIdx1, 0, 0, 0, cTWMove.delay + 0.5f);
			break;
		}
		case BM_eCharEffIndex.DOT_ROW_R:
		{
			cTWMove = tempGo.AddComponent<TweenPosition>();
			fTemp1 = FMOVE_LINE_GAP;
			fTemp2 = -FMOVE_LINE_GAP;
			cTWMove.from = new Vector3(fX, fTemp1, 0f);
			cTWMove.to = new Vector3(fX, fTemp2, 0f);
			cTWMove.duration = FROW_COL_SPEED;
			cTWMove.delay = BM_cGameController.SKILL_EF_BG_BLACK_TIME;
			cTWMove.PlayForward();
			this.BM_CharSkillModifyBlock(0, iTarIdx1, 1, 0, 0, cTWMove.delay + 0.5f);
			break;
		}
		case BM_eCharEffIndex.RAINBOW_START_CLONE:
			// The clone slides to the target over SKILL_EF_BG_BLACK_TIME after
			// fRainBowStartWaitTime. The drop there waits fDurTime minus the slide minus 0.1 s:
			// with fDurTime 2 and a 0.5 s slide, that is 1.4 s. A result of zero or less starts it
			// at once.
			cTWMove = tempGo.AddComponent<TweenPosition>();
			cTWMove.from = new Vector3(fX, fY, 0f);
			cTWMove.to = new Vector3(fTarX, fTarY, 0f);
			cTWMove.duration = BM_cGameController.SKILL_EF_BG_BLACK_TIME;
			cTWMove.delay = fRainBowStartWaitTime;
			cTWMove.PlayForward();
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(98, 0f, false);
			base.StartCoroutine(this.BM_CoStartCharEf((int)BM_eCharEffIndex.ROWDOT_DN, -1, iValue, iTarIdx2, iTarIdx1, fTarX, fTarY, 0f, 0f, fDurTime - cTWMove.duration - 0.1f, 0f, 0f));
			break;
		case BM_eCharEffIndex.ROWDOT_DN:
			// The cookie goes back to the pool only when the block was made and a cookie is
			// present.
			if (this.BM_CreateTileBlock(0, iTarIdx2, iTarIdx1, iValue, true) && this.m_acCookie[iTarIdx2, iTarIdx1] != null)
			{
				this.m_opCookie.OPool_RemoveCookieItem(this.m_acCookie[iTarIdx2, iTarIdx1].gameObject);
			}
			break;
		case BM_eCharEffIndex.ROINBOW_THROW:
		{
			// After 1 s the effect throws in rings. Ring 0 is the centre cell, and ring k is the
			// four diagonal cells (±k, ±k). The loop stops once iTemp exceeds iValue / 2, so
			// iValue 5 gives rings 0, 1 and 2.
			yield return new WaitForSeconds(1f);
			fTemp1 = 0f;
			fTemp2 = 0.1f;
			iTemp = 0;
			while (true)
			{
				// fTemp1 is both the extra wait handed to each THROW_R and the growing ring delay.
				// Ring 1 starts at 0.1 s with a 0.1 s wait and lands at 0.2 s; ring 2 lands at 0.4
				// s.
				if (iTemp == 0)
				{
					MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(21, 0f, false);
					base.StartCoroutine(this.BM_CoStartCharEf((int)BM_eCharEffIndex.THROW_R, -1, 0, iTarIdx2, iTarIdx1, fTarX, fTarY, 0f, 0f, fTemp1, 0f, 0f));
				}
				else
				{
					// The cases give the diagonals down-right, down-left, up-right and up-left of
					// the centre. Each in-window cell that is not a block tile gets four THROW_R
					// effects with the same wait.
					for (int i = 0; i < 4; i++)
					{
						switch (i)
						{
						case 0:
							iMvIdx1 = iTarIdx1 + iTemp;
							iMvIdx2 = iTarIdx2 + iTemp;
							break;
						case 1:
							iMvIdx1 = iTarIdx1 - iTemp;
							iMvIdx2 = iTarIdx2 + iTemp;
							break;
						case 2:
							iMvIdx1 = iTarIdx1 + iTemp;
							iMvIdx2 = iTarIdx2 - iTemp;
							break;
						case 3:
							iMvIdx1 = iTarIdx1 - iTemp;
							iMvIdx2 = iTarIdx2 - iTemp;
							break;
						}
						// A cell outside the 9 by 9 window, or on a block tile, is skipped without
						// ending the ring.
						if (iMvIdx1 >= this.m_iStartTile1 && iMvIdx1 < this.m_iStartTile1 + 9)
						{
							if (iMvIdx2 >= this.m_iStartTile2 && iMvIdx2 < this.m_iStartTile2 + 9)
							{
								if (!this.BM_IsBlockTile(iMvIdx2, iMvIdx1))
								{
									fDrawX = this.BM_PosCookie2Char(0, iMvIdx1, 0f);
									fDrawY = this.BM_PosCookie2Char(1, iMvIdx2, 0f);
									base.StartCoroutine(this.BM_CoStartCharEf((int)BM_eCharEffIndex.THROW_R, -1, 0, iMvIdx2, iMvIdx1, fDrawX, fDrawY, 0f, 0f, fTemp1, 0f, 0f));
									base.StartCoroutine(this.BM_CoStartCharEf((int)BM_eCharEffIndex.THROW_R, -1, 0, iMvIdx2, iMvIdx1, fDrawX, fDrawY, 0f, 0f, fTemp1, 0f, 0f));
									base.StartCoroutine(this.BM_CoStartCharEf((int)BM_eCharEffIndex.THROW_R, -1, 0, iMvIdx2, iMvIdx1, fDrawX, fDrawY, 0f, 0f, fTemp1, 0f, 0f));
									base.StartCoroutine(this.BM_CoStartCharEf((int)BM_eCharEffIndex.THROW_R, -1, 0, iMvIdx2, iMvIdx1, fDrawX, fDrawY, 0f, 0f, fTemp1, 0f, 0f));
									MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(21, fTemp1, false);
								}
							}
						}
					}
				}
				iTemp++;
				if (iTemp > iValue / 2)
				{
					break;
				}
				fTemp1 += fTemp2;
				yield return new WaitForSeconds(fTemp2);
			}
			break;
		}
		case BM_eCharEffIndex.THROW_R:
			// A thrown piece clears only the cell it was aimed at, and only after its wait has
			// passed.
			this.BM_RemoveSkillTile(iTarIdx2, iTarIdx1);
			break;
		case BM_eCharEffIndex.ROWDOT_UP:
			// ROWDOT_UP lands as ROWDOT_DN_CREATE, which makes a kind-1 block on the target cell.
			base.StartCoroutine(this.BM_CoFlySkillObj(iEffIdx, tempGo, iCharIdx, iValue, iTarIdx2, iTarIdx1, fX, fY, fTarX, fTarY, 1));
			break;
		case BM_eCharEffIndex.ROWDOT_DN_CREATE:
			this.BM_CreateTileBlock(1, iTarIdx2, iTarIdx1, iValue, true);
			break;
		case BM_eCharEffIndex.GUM_READY:
		{
			// Stretches a beam from the draw point to the centre of the target cell: its local y
			// scale grows from 0 to the distance over 0.15 s.
			Vector3 v3Center = new Vector3(fDrawX, fDrawY);
			fTemp1 = this.BM_PosCookie2Char(0, iTarIdx1, 0f);
			fTemp2 = this.BM_PosCookie2Char(1, iTarIdx2, 0f);
			Vector3 v3Tar = new Vector3(fTemp1, fTemp2);
			float y = Vector3.Distance(v3Center, v3Tar);
			Vector3 v3Scale = tempGo.transform.localScale;
			TweenScale cTWScale = tempGo.AddComponent<TweenScale>();
			cTWScale.from = new Vector3(v3Scale.x, 0f, v3Scale.z);
			cTWScale.to = new Vector3(v3Scale.x, y, v3Scale.z);
			cTWScale.duration = 0.15f;
			cTWScale.PlayForward();
			float fdx = v3Tar.x - v3Center.x;
			float fdy = v3Tar.y - v3Center.y;
			// Atan2 takes dx first, so the angle is measured from +y toward +x. A target straight
			// to the right gives 90°, and the z turn becomes -90 + 90 = 0 after the 180° flip
			// about y.
			float fRad = Mathf.Atan2(fdx, fdy);
			fAngle = fRad * 180f / 3.1415927f;
			tempGo.transform.Rotate(0f, -180f, -90f + fAngle);
			// Trail and bomb both wait the 0.15 s stretch. The trail's lifetime is fDurTime minus
			// 0.15; if that is not positive, it uses the particle duration instead.
			base.StartCoroutine(this.BM_CoStartCharEf((int)BM_eCharEffIndex.GUM_TRAIL, -1, 0, iTarIdx2, iTarIdx1, fTemp1, fTemp2, 0f, 0f, cTWScale.duration, fDurTime - cTWScale.duration, 0f));
			base.StartCoroutine(this.BM_CoStartCharEf((int)BM_eCharEffIndex.GUM_BOMB, -1, 0, iTarIdx2, iTarIdx1, fTemp1, fTemp2, 0f, 0f, cTWScale.duration, 0f, 0f));
			// Only a boss whose value for the current phase is positive also drops GUM_CHOCO,
			// through BM_CoBossSkillEf.
			if (this.sIngameBossChar.sCharStat.arriSNum[this.sIngameBossChar.iPhase] > 0)
			{
				base.StartCoroutine(this.BM_CoBossSkillEf(tempGo, v3Center, v3Tar, iTarIdx2, iTarIdx1, iValue, cTWScale.duration));
			}
			break;
		}
		case BM_eCharEffIndex.GUM_TRAIL:
			this.goSkillMoveEf = tempGo;
			break;
		case BM_eCharEffIndex.GUM_CHOCO:
			this.sIngameBossChar.goSkillWait = tempGo;
			break;
		case BM_eCharEffIndex.GUM_BOMB:
			// Clears the target cell and the cell 11 columns to its right in the same row, and
			// puts a kind-6 block of strength 7 on each.
			this.BM_RemoveSkillTile(iTarIdx2, iTarIdx1);
			this.BM_RemoveTile(iTarIdx2, iTarIdx1);
			this.BM_CreateTileBlock(6, iTarIdx2, iTarIdx1, 7, true);
			this.BM_RemoveSkillTile(iTarIdx2, iTarIdx1 + 11);
			this.BM_RemoveTile(iTarIdx2, iTarIdx1 + 11);
			this.BM_CreateTileBlock(6, iTarIdx2, iTarIdx1 + 11, 7, true);
			break;
		case BM_eCharEffIndex.SP_COOKIE_BOMB:
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(98, 0f, false);
			base.StartCoroutine(this.BM_CoFlySkillObj(iEffIdx, tempGo, iCharIdx, iValue, iTarIdx2, iTarIdx1, fX, fY, fTarX, fTarY, 1));
			break;
		case BM_eCharEffIndex.TROLLCOOKIE_CANDY_COOKIE:
			this.BM_CreateTileBlock(3, iTarIdx2, iTarIdx1, iValue, true);
			break;
		case BM_eCharEffIndex.SPOON_OPEN:
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(86, 0f, false);
			break;
		case BM_eCharEffIndex.COOKIE_LOCK_OPEN:
			// iValue picks the holder: 0 keeps the effect on the character as goSkillReady, and
			// any other value puts it in m_agoPVPAttAvatarEf at iCharIdx.
			if (iValue == 0)
			{
				this.asIngameChar[iCharIdx].goSkillReady = tempGo;
			}
			else
			{
				this.m_agoPVPAttAvatarEf[iCharIdx] = tempGo;
			}
			break;
		case BM_eCharEffIndex.COOKIE_LOCK:
		{
			// The lock rises 350 units over fRainBowStartWaitTime and then expires on its timer.
			cTWMove = tempGo.AddComponent<TweenPosition>();
			fTemp1 = fY;
			fTemp2 = fTemp1 + 350f;
			cTWMove.from = new Vector3(fX, fTemp1, 0f);
			cTWMove.to = new Vector3(fX, fTemp2, 0f);
			cTWMove.duration = fRainBowStartWaitTime;
			cTWMove.delay = 0f;
			cTWMove.PlayForward();
			break;
		}
		case BM_eCharEffIndex.CANDY_DESTROY:
			this.m_goUsingSkillEf = tempGo;
			break;
		case BM_eCharEffIndex.ATTACK_CLOUD:
			// Only character 0's cloud is kept. Other indices expire on their timer.
			if (iCharIdx == 0)
			{
				this.m_goPVPAttTakeAttEf = tempGo;
			}
			break;
		case BM_eCharEffIndex.LIGHTNING_LINE:
			this.m_goUsingBossSkillEf = tempGo;
			break;
		case BM_eCharEffIndex.BOMB_ITEM_R:
			this.asIngameChar[iCharIdx].goSkillReady2 = tempGo;
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(BM_cGameController.BIG_BOSS_STAGE_INDEX2, 0f, false);
			break;
		case BM_eCharEffIndex.CURRENT_LINE:
			this.m_goTempBoom = tempGo;
			break;
		case BM_eCharEffIndex.BOSSHEAD_BIGBOOM:
			this.sIngameBossChar.goSkillDieEf = tempGo;
			break;
		case BM_eCharEffIndex.BOMB_FIREWORK_SYSTEM:
			this.asIngameChar[iCharIdx].goFullGage = tempGo;
			break;
		case BM_eCharEffIndex.CONCEPT:
			// Marks the character as changed for iValue turns, hides its AnimObject child and
			// keeps the effect. BM_CoFlySndEf repeats the sound for as long as iDontMove stays
			// above 0.
			this.asIngameChar[iCharIdx].iDotMoveType = 0;
			this.asIngameChar[iCharIdx].iDontMove = iValue;
			this.asIngameChar[iCharIdx].bChangeBody = true;
			this.asIngameChar[iCharIdx].goCharacter.transform.FindChild("AnimObject").gameObject.SetActive(false);
			this.asIngameChar[iCharIdx].goDontMoveObj = tempGo;
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(97, 0f, false);
			base.StartCoroutine(this.BM_CoFlySndEf(iCharIdx));
			break;
		case BM_eCharEffIndex.CONCEPT_HIT:
			break;
		case BM_eCharEffIndex.PIECE_SMASH:
			if (iValue == 0)
			{
				this.m_goPVPAttShield = tempGo;
			}
			else
			{
				this.m_goPVPAttShieldShow = tempGo;
			}
			break;
		case BM_eCharEffIndex.PIECE_SMASH_CHORAR:
			// Runs only for a real character (index 0 or above). With -1 the object just expires
			// on its timer.
			if (iCharIdx > -1)
			{
				if (fGapTime > 0f)
				{
					yield return new WaitForSeconds(fGapTime);
				}
				cTWMove = tempGo.AddComponent<TweenPosition>();
				cTWMove.from = new Vector3(fX, fY, 0f);
				cTWMove.to = new Vector3(fX, fY + 5f, 0f);
				cTWMove.duration = 0.01f;
				// NGUI's SetStartToCurrentValue replaces the from set just above with the object's
				// current position, and ResetToBeginning rewinds the tween before playing.
				cTWMove.SetStartToCurrentValue();
				cTWMove.ResetToBeginning();
				cTWMove.PlayForward();
				// Child 1's particles are hidden during the 0.01 s, 5-unit hop and shown again
				// when the real flight starts.
				tempGo.transform.GetChild(1).GetComponent<ParticleSystem>().startColor = new Color(1f, 1f, 1f, 0f);
				yield return new WaitForSeconds(cTWMove.duration);
				tempGo.transform.GetChild(1).GetComponent<ParticleSystem>().startColor = new Color(1f, 1f, 1f, 1f);
				cTWMove.from = new Vector3(fX, fY, 0f);
				cTWMove.to = new Vector3(fTarX, fTarY, 0f);
				cTWMove.duration = BM_cGameController.SKILL_EF_BG_BLACK_TIME;
				cTWMove.delay = fRainBowStartWaitTime;
				cTWMove.SetStartToCurrentValue();
				cTWMove.ResetToBeginning();
				cTWMove.PlayForward();
				// Both follow-ups wait fDurTime minus the flight minus 1.25 s: with fDurTime 3 and
				// a 0.5 s flight, that is 1.25 s.
				base.StartCoroutine(this.BM_CoStartCharEf((int)BM_eCharEffIndex.CONCEPT_HIT, -1, 0, iTarIdx2, iTarIdx1, fTarX, fTarY, 0f, 0f, fDurTime - cTWMove.duration - 1.25f, 0f, 0f));
				base.StartCoroutine(this.BM_CoStartCharEf((int)BM_eCharEffIndex.CONCEPT, iCharIdx, iValue, iTarIdx2, iTarIdx1, fTarX, fTarY, 0f, 0f, fDurTime - cTWMove.duration - 1.25f, 0f, 0f));
			}
			break;
		case BM_eCharEffIndex.CANDY_START:
			this.sIngameBossChar.goCrazyEf = tempGo;
			break;
		case BM_eCharEffIndex.CANDY_BOMB:
		{
			int iPlusMinus = 1;
			// A UITexture with no flip faces +1 and any flip faces -1, which mirrors the throw
			// offset.
			if ((int)this.asIngameChar[iCharIdx].goCharacter.transform.FindChild("AnimObject").GetComponent<UITexture>().flip == 0)
			{
				iPlusMinus = 1;
			}
			else
			{
				iPlusMinus = -1;
			}
			// The boss's phase value packs several digits. For 1234 this gives iCheckValue 2 (the
			// hundreds digit, the throw count), iCheckValue2 34 (the block strength) and
			// iCheckValue3 1 (the thousands digit).
			int iCheckValue = this.sIngameBossChar.sCharStat.arriSNum[this.sIngameBossChar.iPhase] / 100 % 10;
			int iCheckValue2 = this.sIngameBossChar.sCharStat.arriSNum[this.sIngameBossChar.iPhase] % 100;
			int iCheckValue3 = this.sIngameBossChar.sCharStat.arriSNum[this.sIngameBossChar.iPhase] / 1000 % 10;
			fDrawX = (float)this.asIngameChar[iCharIdx].goCharacter.transform.localPosition.x + (float)iPlusMinus * this.asIngameChar[iCharIdx].v2CharSkill1.x;
			fDrawY = (float)this.asIngameChar[iCharIdx].goCharacter.transform.localPosition.y + this.asIngameChar[iCharIdx].v2CharSkill1.y;
			// The throw starts from the character's skill point v2CharSkill1, mirrored by facing,
			// pushed 10 more units forward and lowered by MAP_MOVE_SPEED.
			this.BM_SkillThrowBlock(0, iCharIdx, fDrawX + (float)iPlusMinus * 10f, fDrawY - (float)BM_cGameController.MAP_MOVE_SPEED, iCheckValue, iCheckValue2, iCheckValue3, 0.5f);
			// After 1.6 s the character's skill state is released and the skill use ends. Nothing
			// here waits for the thrown balls to land.
			yield return new WaitForSeconds(1.6f);
			this.asIngameChar[iCharIdx].bAfterBossStartSkill = false;
			this.BM_ReleaseCharState(iCharIdx, false);
			this.BM_EndUsingSkill();
			break;
		}
		case BM_eCharEffIndex.BOMB_CANDY_BOMB_TYPE1:
			yield return new WaitForSeconds(0.5f);
			// After 0.5 s, only a layer-6 value from 1 to 5 leads to the layer-2 block removal.
			if (this.m_asTile[iTarIdx2, iTarIdx1].i6B_123 >= 1 && this.m_asTile[iTarIdx2, iTarIdx1].i6B_123 <= 5)
			{
				this.BM_RemoveTileBlock(2, iTarIdx2, iTarIdx1, 0);
			}
			break;
		case BM_eCharEffIndex.RAINBOWCANDY_TIME:
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(98, 0f, false);
			base.StartCoroutine(this.BM_CoFlySkillObj(iEffIdx, tempGo, iCharIdx, iValue, iTarIdx2, iTarIdx1, fX, fY, fTarX, fTarY, 1));
			break;
		case BM_eCharEffIndex.COOKIEBOMB_BLAST:
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(98, 0f, false);
			base.StartCoroutine(this.BM_CoFlySkillObj(iEffIdx, tempGo, iCharIdx, iValue, iTarIdx2, iTarIdx1, fX, fY, fTarX, fTarY, 1));
			break;
		case BM_eCharEffIndex.BOMB_CANDY_BOMB_TYPE2_BOSS:
		{
			// Same beam stretch as GUM_READY. The hit on the target cell waits the 0.15 s stretch
			// and is given the full fDurTime.
			Vector3 v3Center = new Vector3(fDrawX, fDrawY);
			fTemp1 = this.BM_PosCookie2Char(0, iTarIdx1, 0f);
			fTemp2 = this.BM_PosCookie2Char(1, iTarIdx2, 0f);
			Vector3 v3Tar = new Vector3(fTemp1, fTemp2);
			float y = Vector3.Distance(v3Center, v3Tar);
			Vector3 v3Scale = tempGo.transform.localScale;
			TweenScale cTWScale = tempGo.AddComponent<TweenScale>();
			cTWScale.from = new Vector3(v3Scale.x, 0f, v3Scale.z);
			cTWScale.to = new Vector3(v3Scale.x, y, v3Scale.z);
			cTWScale.duration = 0.15f;
			cTWScale.PlayForward();
			float fdx = v3Tar.x - v3Center.x;
			float fdy = v3Tar.y - v3Center.y;
			float fRad = Mathf.Atan2(fdx, fdy);
			fAngle = fRad * 180f / 3.1415927f;
			tempGo.transform.Rotate(0f, -180f, -90f + fAngle);
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(26, 0f, false);
			base.StartCoroutine(this.BM_CoStartCharEf((int)BM_eCharEffIndex.LIGHTNING_NOMAL_HIT, -1, iValue, iTarIdx2, iTarIdx1, fTemp1, fTemp2, 0f, 0f, cTWScale.duration, fDurTime, 0f));
			break;
		}
		case BM_eCharEffIndex.LIGHTNING_NOMAL_HIT:
			// iValue -1 removes a block whose layer-4 value is 11 to 16. Any other value builds a
			// kind-4 block of that strength, if BM_CheckCreateTileBlock allows it, and sends any
			// cookie there back to the pool.
			if (iValue == -1)
			{
				if (this.m_asTile[iTarIdx2, iTarIdx1].i4B_123 >= 11 && this.m_asTile[iTarIdx2, iTarIdx1].i4B_123 <= 16)
				{
					this.BM_RemoveTileBlock(2, iTarIdx2, iTarIdx1, 0);
				}
			}
			else if (this.BM_CheckCreateTileBlock(4, iTarIdx2, iTarIdx1, 0))
			{
				this.BM_CreateTileBlock(4, iTarIdx2, iTarIdx1, iValue, true);
				if (this.m_acCookie[iTarIdx2, iTarIdx1] != null)
				{
					this.m_opCookie.OPool_RemoveCookieItem(this.m_acCookie[iTarIdx2, iTarIdx1].gameObject);
				}
			}
			break;
		case BM_eCharEffIndex.CURRENT_FALL:
		{
			// Falls into the cell along a 60° line from the upper left. The start distance is 300
			// plus one tile size per row below the window top, so a cell three rows down starts
			// 300 + 3 tiles away.
			fAngle = 60f;
			float fDist = 300f + (float)(iTarIdx2 - this.m_iStartTile2) * BM_cGameController.TILE_SIZE;
			fTemp1 = fX - fDist * this.BM_GetSCTFunc(1, fAngle);
			fTemp2 = fY + fDist * this.BM_GetSCTFunc(0, fAngle);
			cTWMove = tempGo.AddComponent<TweenPosition>();
			cTWMove.from = new Vector3(fTemp1, fTemp2, 0f);
			cTWMove.to = new Vector3(fX, fY, 0f);
			cTWMove.duration = 0.4f;
			cTWMove.PlayForward();
			yield return new WaitForSeconds(cTWMove.duration);
			// Destroyed by hand after the 0.4 s fall, since this effect has no timer. The kind-7
			// block and the volcano ash check follow, then the camera shakes.
			UnityEngine.Object.Destroy(tempGo);
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(71, 0f, false);
			this.BM_CreateTileBlock(7, iTarIdx2, iTarIdx1, BM_cGameController.SPAWNRATIO_W, true);
			this.BM_CheckVolcanoChocoAshActive(iTarIdx2, iTarIdx1, 1);
			base.StartCoroutine(this.BM_CoMapEf());
			break;
		}
		case BM_eCharEffIndex.CURRENT_TIME_DECREASE:
		{
			// The effect flies 0.4 s to the target. The text follow-up waits fDurTime minus 0.4
			// minus 0.5, so fDurTime 2 gives 1.1 s.
			cTWMove = tempGo.AddComponent<TweenPosition>();
			cTWMove.from = new Vector3(fX, fY, 0f);
			cTWMove.to = new Vector3(fTarX, fTarY, 0f);
			cTWMove.duration = 0.4f;
			cTWMove.PlayForward();
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(105, fDurTime - cTWMove.duration - fRainBowStartWaitTime, false);
			base.StartCoroutine(this.BM_CoStartCharEf((int)BM_eCharEffIndex.CURRENT_TIME_DECREASE_TXT, -1, iValue, iTarIdx2, iTarIdx1, fTarX, fTarY, 0f, 0f, fDurTime - cTWMove.duration - 0.5f, 0f, 0f));
			break;
		}
		case BM_eCharEffIndex.CURRENT_TIME_DECREASE_TXT:
			// One more second passes before BM_SetMoveCnt is called with iValue and the number is
			// shown.
			yield return new WaitForSeconds(1f);
			this.BM_SetMoveCnt(iValue, true, true);
			base.StartCoroutine(this.BM_CoEfNum(iValue, fX - 10f, fY - BM_cGameController.MAP_MOVE_SPEED, 0.4f, 1));
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(106, 0f, false);
			break;
		case BM_eCharEffIndex.BOMB_CURRENT_TIME_INCREASE:
		{
			cTWMove = tempGo.AddComponent<TweenPosition>();
			cTWMove.from = new Vector3(fX, fY, 0f);
			cTWMove.to = new Vector3(fTarX, fTarY, 0f);
			cTWMove.duration = 0.4f;
			cTWMove.PlayForward();
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(105, fDurTime - cTWMove.duration - fRainBowStartWaitTime, false);
			base.StartCoroutine(this.BM_CoStartCharEf((int)BM_eCharEffIndex.BOMB_CURRENT_TIME_INCREASE_TXT, -1, iValue, iTarIdx2, iTarIdx1, fTarX, fTarY, 0f, 0f, fDurTime - cTWMove.duration - 0.5f, 0f, 0f));
			// Fades the root and every child by 0.05 alpha per frame, about twenty frames. Every
			// child must carry a ParticleSystem. The self-destroy timer still ends the object
			// afterwards.
			fTemp1 = 1f;
			for (;;)
			{
				fTemp1 -= 0.05f;
				tempGo.GetComponent<ParticleSystem>().startColor = new Color(1f, 1f, 1f, fTemp1);
				for (int i = 0; i < tempGo.transform.childCount; i++)
				{
					tempGo.transform.GetChild(i).gameObject.GetComponent<ParticleSystem>().startColor = new Color(1f, 1f, 1f, fTemp1);
				}
				if (fTemp1 <= 0f)
				{
					break;
				}
				yield return null;
			}
			break;
		}
		case BM_eCharEffIndex.BOMB_CURRENT_TIME_INCREASE_TXT:
			// Adds iValue seconds to both the current and the maximum time: 30 of 60 plus 5
			// becomes 35 of 65, and the timer label and gauge are refreshed.
			this.m_fConceptTime += (float)iValue;
			this.m_fMaxConceptTime += (float)iValue;
			MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetLbTimer(this.m_fConceptTime);
			MonoSingleton<BM_cUI_Ingame>.Instance.BM_ReduceGage_Time(this.m_fConceptTime, this.m_fMaxConceptTime);
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(106, 0f, false);
			base.StartCoroutine(this.BM_CoEfNum(iValue, fX - 10f, fY - BM_cGameController.MAP_MOVE_SPEED, 0.4f, 1));
			break;
		case BM_eCharEffIndex.TIMEPACK:
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(98, 0f, false);
			base.StartCoroutine(this.BM_CoFlySkillObj(iEffIdx, tempGo, iCharIdx, iValue, iTarIdx2, iTarIdx1, fX, fY, fTarX, fTarY, 1));
			break;
		case BM_eCharEffIndex.CURRENT:
			if (this.m_asTile[iTarIdx2, iTarIdx1].i4B_123 >= 17 && this.m_asTile[iTarIdx2, iTarIdx1].i4B_123 <= 20)
			{
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(107, 0f, false);
				this.BM_RemoveTileBlock(2, iTarIdx2, iTarIdx1, 0);
			}
			break;
		case BM_eCharEffIndex.CURRENT_TIME_INCREASE:
		{
			cTWMove = tempGo.AddComponent<TweenPosition>();
			cTWMove.from = new Vector3(fX, fY, 0f);
			cTWMove.to = new Vector3(fTarX, fTarY, 0f);
			cTWMove.duration = 0.4f;
			cTWMove.PlayForward();
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(105, fDurTime - cTWMove.duration - fRainBowStartWaitTime, false);
			// The follow-up effect index passed here is the value of CLIP_IMG_SIZE.
			base.StartCoroutine(this.BM_CoStartCharEf(BM_cGameController.CLIP_IMG_SIZE, -1, iValue, iTarIdx2, iTarIdx1, fTarX, fTarY, 0f, 0f, fDurTime - cTWMove.duration - 0.5f, 0f, 0f));
			fTemp1 = 1f;
			for (;;)
			{
				fTemp1 -= 0.05f;
				tempGo.GetComponent<ParticleSystem>().startColor = new Color(1f, 1f, 1f, fTemp1);
				for (int i = 0; i < tempGo.transform.childCount; i++)
				{
					tempGo.transform.GetChild(i).gameObject.GetComponent<ParticleSystem>().startColor = new Color(1f, 1f, 1f, fTemp1);
				}
				if (fTemp1 <= 0f)
				{
					break;
				}
				yield return null;
			}
			break;
		}
		case BM_eCharEffIndex.CURRENT_TIME_INCREASE_TXT:
			this.m_fConceptTime += (float)iValue;
			this.m_fMaxConceptTime += (float)iValue;
			MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetLbTimer(this.m_fConceptTime);
			MonoSingleton<BM_cUI_Ingame>.Instance.BM_ReduceGage_Time(this.m_fConceptTime, this.m_fMaxConceptTime);
			base.StartCoroutine(this.BM_CoEfNum(iValue, fX - 10f, fY - BM_cGameController.MAP_MOVE_SPEED, 0.4f, 1));
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(106, 0f, false);
			break;
		case BM_eCharEffIndex.POTION_FLY:
		{
			// A 5-unit, 0.01 s hop with child 1 hidden, then a 0.6 s flight to the target. The 0.1
			// s margin lets the flight finish before the block is made.
			cTWMove = tempGo.AddComponent<TweenPosition>();
			cTWMove.from = new Vector3(fX, fY, 0f);
			cTWMove.to = new Vector3(fX, fY + 5f, 0f);
			cTWMove.duration = 0.01f;
			cTWMove.SetStartToCurrentValue();
			cTWMove.ResetToBeginning();
			cTWMove.PlayForward();
			tempGo.transform.GetChild(1).GetComponent<ParticleSystem>().startColor = new Color(1f, 1f, 1f, 0f);
			yield return new WaitForSeconds(cTWMove.duration);
			tempGo.transform.GetChild(1).GetComponent<ParticleSystem>().startColor = new Color(1f, 1f, 1f, 1f);
			cTWMove.from = new Vector3(fX, fY, 0f);
			cTWMove.to = new Vector3(fTarX, fTarY, 0f);
			cTWMove.duration = 0.6f;
			cTWMove.SetStartToCurrentValue();
			cTWMove.ResetToBeginning();
			cTWMove.PlayForward();
			yield return new WaitForSeconds(cTWMove.duration + 0.1f);
			// The cookie goes back to the pool only when a kind-2 block was made and a cookie sits
			// there.
			if (this.BM_CreateTileBlock(2, iTarIdx2, iTarIdx1, iValue, true) && this.m_acCookie[iTarIdx2, iTarIdx1] != null)
			{
				this.m_opCookie.OPool_RemoveCookieItem(this.m_acCookie[iTarIdx2, iTarIdx1].gameObject);
			}
			break;
		}
		case BM_eCharEffIndex.POTION_SMASH:
		{
			cTWMove = tempGo.AddComponent<TweenPosition>();
			// iValue 0 hops through every position in m_lCheckPos in random order and removes each
			// one, so the shared list is empty when the loop ends.
			if (iValue == 0)
			{
				bool bFirst = true;
				BM_cGameController._sPos sTempPos = default(BM_cGameController._sPos);
				for (;;)
				{
					// No cookie has been reached on the first pass. On each later pass the cell
					// just reached is handled before the list is checked, so the last cell is
					// handled too.
					if (bFirst)
					{
						bFirst = false;
					}
					else
					{
						BM_cCookie cPrevCookie = this.m_acCookie[sTempPos.iPosy, sTempPos.iPosx];
						if (cPrevCookie != null)
						{
							BM_cCookie cSelCookie = null;
							// Takes a fresh pooled cookie that copies the reached cookie's kind,
							// cell and sprite, and throws it off the board. The original then goes
							// back to the pool.
							GameObject tempCookie = this.m_opCookie.OPool_NewItem();
							BM_cCookie cNewCookie = tempCookie.GetComponent<BM_cCookie>();
							tempCookie.transform.parent = this.trCharCam;
							tempCookie.transform.localScale = new Vector3(1f, 1f, 1f);
							// Board positions are column × TILE_SIZE across and minus row ×
							// TILE_SIZE down, so rows grow downward.
							tempCookie.transform.localPosition = new Vector3((float)cPrevCookie.iCol * BM_cGameController.TILE_SIZE, -((float)cPrevCookie.iRow * BM_cGameController.TILE_SIZE), 0f);
							tempCookie.layer = BM_cGameController.eSCOOKIE_CHGC_RAINBOW;
							tempCookie.tag = "Cookie";
							cSelCookie = cNewCookie;
							cSelCookie.trCookieSprite.gameObject.layer = tempCookie.layer;
							cSelCookie.iRow = cPrevCookie.iRow;
							cSelCookie.iCol = cPrevCookie.iCol;
							cNewCookie.eMyKind = cPrevCookie.eMyKind;
							cNewCookie.eMyShuffleKind = cPrevCookie.eMyKind;
							cSelCookie.SetSpriteRendererValue();
							cPrevCookie.SetSpriteRendererValue();
							cSelCookie.sprrdrCookie.sprite = cPrevCookie.sprrdrCookie.sprite;
							cSelCookie.sprrdrCookie.sortingOrder = iSortingOrder + 1;
							cSelCookie.trCookie.localPosition = new Vector3(fX, fY, 0f);
							// Random.Range with ints excludes its upper bound, so the landing x is
							// fTarX plus an offset from -50 to 49. The landing y is 666 below the
							// target.
							float fTarX2 = fTarX + (float)UnityEngine.Random.Range(0, 100) - 50f;
							float fTarY2 = fTarY - 666f;
							MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(94, 0f, false);
							base.StartCoroutine(this.BM_CoFlyCookie(tempCookie, cSelCookie, -2, 2, -1, 0, fTarX2, fTarY2));
							this.m_opCookie.OPool_RemoveCookieItem(cPrevCookie.gameObject);
						}
					}
					if (this.m_lCheckPos.Count <= 0)
					{
						break;
					}
					int iRnd = UnityEngine.Random.Range(0, this.m_lCheckPos.Count);
					fTarX = this.BM_PosCookie2Char(0, this.m_lCheckPos[iRnd].iPosx, 0f);
					fTarY = this.BM_PosCookie2Char(1, this.m_lCheckPos[iRnd].iPosy, 0f);
					float fdx = fTarX - fX;
					float fdy = fTarY - fY;
					fAngle = this.BM_GetDegree2Point(fdy, fdx);
					tempGo.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, fAngle));
					// Each hop lasts 0.05 s per 74 units: a 148-unit hop takes 0.1 s.
					fTemp1 = 0.05f * Mathf.Sqrt(this.BM_DistSquared(fX, fY, fTarX, fTarY)) / 74f;
					cTWMove.from = new Vector3(fX, fY, 0f);
					cTWMove.to = new Vector3(fTarX, fTarY, 0f);
					cTWMove.duration = fTemp1;
					cTWMove.SetStartToCurrentValue();
					cTWMove.ResetToBeginning();
					cTWMove.PlayForward();
					sTempPos = this.m_lCheckPos[iRnd];
					this.m_lCheckPos.RemoveAt(iRnd);
					fX = fTarX;
					fY = fTarY;
					yield return new WaitForSeconds(cTWMove.duration);
				}
				// When the list is empty the effect flies 1406 units up over 0.95 s and is
				// destroyed, and BM_CoProcessCharSkill is started.
				cTWMove.from = new Vector3(fX, fY, 0f);
				cTWMove.to = new Vector3(fX, fY + 1406f, 0f);
				cTWMove.duration = 0.95f;
				cTWMove.SetStartToCurrentValue();
				cTWMove.ResetToBeginning();
				cTWMove.PlayForward();
				yield return new WaitForSeconds(cTWMove.duration);
				UnityEngine.Object.Destroy(tempGo);
				base.StartCoroutine(this.BM_CoProcessCharSkill(-1, BM_cGameController.MAX_EFF_CHAR_CNT, fRainBowStartWaitTime));
			}
			else
			{
				// An odd iValue sweeps column iTarIdx1 upward from row iTarIdx2, with the effect
				// turned 90°. An even iValue sweeps it downward, turned -90°. Either way the cells
				// are cleared from 0.6 s on.
				if (iValue % 2 == 1)
				{
					fTemp1 = -FMOVE_LINE_GAP;
					fTemp2 = FMOVE_LINE_GAP;
					cTWMove.from = new Vector3(fX, fTemp1, 0f);
					cTWMove.to = new Vector3(fX, fTemp2, 0f);
					cTWMove.duration = FROW_COL_SPEED;
					cTWMove.PlayForward();
					tempGo.transform.localPosition = new Vector3(fX, fTemp1, 0f);
					tempGo.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
					base.StartCoroutine(this.BM_coModifyBlock(2, iTarIdx1, 0, 0, iTarIdx2, 0.6f));
				}
				else
				{
					fTemp1 = FMOVE_LINE_GAP;
					fTemp2 = -FMOVE_LINE_GAP;
					cTWMove.from = new Vector3(fX, fTemp1, 0f);
					cTWMove.to = new Vector3(fX, fTemp2, 0f);
					cTWMove.duration = FROW_COL_SPEED;
					cTWMove.PlayForward();
					tempGo.transform.localPosition = new Vector3(fX, fTemp1, 0f);
					tempGo.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
					base.StartCoroutine(this.BM_coModifyBlock(2, iTarIdx1, 1, 0, iTarIdx2, 0.6f));
				}
				yield return new WaitForSeconds(0.4f);
				// Turns child 0's particles fully visible again, undoing the transparency set for
				// iValue 1.
				tempGo.transform.GetChild(0).GetComponent<ParticleSystem>().startColor = new Color(1f, 1f, 1f, 1f);
			}
			break;
		}
		case BM_eCharEffIndex.POTION_SMASH_CHORAR:
			cTWMove = tempGo.AddComponent<TweenPosition>();
			cTWMove.from = new Vector3(fX, fY, 0f);
			cTWMove.to = new Vector3(fX, fY + 5f, 0f);
			cTWMove.duration = 0.01f;
			// The hop waits fRainBowStartWaitTime through its tween delay, while the coroutine
			// waits only the 0.01 s duration before showing child 1 again.
			cTWMove.delay = fRainBowStartWaitTime;
			cTWMove.SetStartToCurrentValue();
			cTWMove.ResetToBeginning();
			cTWMove.PlayForward();
			tempGo.transform.GetChild(1).GetComponent<ParticleSystem>().startColor = new Color(1f, 1f, 1f, 0f);
			yield return new WaitForSeconds(cTWMove.duration);
			tempGo.transform.GetChild(1).GetComponent<ParticleSystem>().startColor = new Color(1f, 1f, 1f, 1f);
			if (fGapTime > 0f)
			{
				yield return new WaitForSeconds(fGapTime);
			}
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(62, 0f, false);
			// Here iTarIdx2 picks the mode (0 or 1) and is still passed on to the follow-ups as a
			// row.
			if (iTarIdx2 == 0)
			{
				cTWMove.from = new Vector3(fX, fY, 0f);
				cTWMove.to = new Vector3(fTarX, fTarY, 0f);
				cTWMove.duration = BM_cGameController.SKILL_EF_BG_BLACK_TIME;
				cTWMove.delay = fRainBowStartWaitTime;
				cTWMove.SetStartToCurrentValue();
				cTWMove.ResetToBeginning();
				cTWMove.PlayForward();
				base.StartCoroutine(this.BM_CoStartCharEf(BM_cGameController.MAX_PUZZLE_ORDER, -1, 0, iTarIdx2, iTarIdx1, fTarX, fTarY, 0f, 0f, fDurTime - cTWMove.duration - 1.25f, 0f, 0f));
				// FEVER_START_CHILDEF1 plays at the character's gauge bar, 10 units lower, after
				// fDurTime minus the flight minus 0.5 s.
				base.StartCoroutine(this.BM_CoStartCharEf((int)BM_eCharEffIndex.FEVER_START_CHILDEF1, iCharIdx, iValue, iTarIdx2, iTarIdx1, this.asIngameChar[iCharIdx].v2GaugebarPosition.x, this.asIngameChar[iCharIdx].v2GaugebarPosition.y - 10f, 0f, 0f, fDurTime - cTWMove.duration - 0.5f, 0f, 0f));
			}
			if (iTarIdx2 == 1)
			{
				tempGo.gameObject.layer = 5;
				cTWMove.from = new Vector3(fX, fY, 0f);
				cTWMove.to = new Vector3(fTarX, fTarY, 0f);
				cTWMove.duration = fRainBowStartWaitTime;
				cTWMove.delay = fRainBowStartWaitTime;
				cTWMove.SetStartToCurrentValue();
				cTWMove.ResetToBeginning();
				cTWMove.PlayForward();
				base.StartCoroutine(this.BM_CoStartCharEf(BM_cGameController.MAX_PUZZLE_ORDER, -1, 1, iTarIdx2, iTarIdx1, fTarX, fTarY, 0f, 0f, fDurTime - cTWMove.duration - 1.25f, 0f, 0f));
				// The wait reduces to fDurTime - 1.25 + 2 × fRainBowStartWaitTime, because the
				// delay equals fRainBowStartWaitTime. With 3 and 0.5 that is 2.75 s before
				// BM_SetMoveCnt(1, false, true) and the -1 number.
				yield return new WaitForSeconds(cTWMove.duration + cTWMove.delay + fDurTime - cTWMove.duration - 1.25f + fRainBowStartWaitTime);
				this.BM_SetMoveCnt(1, false, true);
				base.StartCoroutine(this.BM_CoEfNum(-1, fTarX, fTarY - BM_cGameController.MAP_MOVE_SPEED, 0.4f, 1));
			}
			break;
		case BM_eCharEffIndex.COOKIE_LOCK_CHANGE:
			if (iValue == 1)
			{
				tempGo.gameObject.layer = 5;
			}
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(63, 0f, false);
			break;
		case BM_eCharEffIndex.FEVER_START_CHILDEF1:
			// Holds the character for iValue turns with move type 1, resets its gauge and destroys
			// its skill-ready and full-gauge effects if they exist.
			this.asIngameChar[iCharIdx].iDontMove = iValue;
			this.asIngameChar[iCharIdx].goDontMoveObj2 = tempGo;
			this.asIngameChar[iCharIdx].iDotMoveType = 1;
			this.BM_SetCharGageValue(iCharIdx, -1);
			if (this.asIngameChar[iCharIdx].goSkillReady2 != null)
			{
				UnityEngine.Object.Destroy(this.asIngameChar[iCharIdx].goSkillReady2);
			}
			if (this.asIngameChar[iCharIdx].goFullGage != null)
			{
				UnityEngine.Object.Destroy(this.asIngameChar[iCharIdx].goFullGage);
			}
			break;
		case BM_eCharEffIndex.BOSSHEAD_EX_BIGBOOM:
			this.sIngameBossChar.goSkillDieEf2 = tempGo;
			break;
		case BM_eCharEffIndex.FEVER_START_CHILDEF2:
			// Same as FEVER_START_CHILDEF1 but with move type 2, and it also stops the character's
			// idle animation.
			this.asIngameChar[iCharIdx].iDontMove = iValue;
			this.asIngameChar[iCharIdx].goDontMoveObj2 = tempGo;
			this.asIngameChar[iCharIdx].iDotMoveType = 2;
			this.asIngameChar[iCharIdx].goCharacter.transform.FindChild("AnimObject").GetComponent<BM_cAnimCharacter>().StopIdleAnimation(true);
			this.BM_SetCharGageValue(iCharIdx, -1);
			if (this.asIngameChar[iCharIdx].goSkillReady2 != null)
			{
				UnityEngine.Object.Destroy(this.asIngameChar[iCharIdx].goSkillReady2);
			}
			if (this.asIngameChar[iCharIdx].goFullGage != null)
			{
				UnityEngine.Object.Destroy(this.asIngameChar[iCharIdx].goFullGage);
			}
			break;
		case BM_eCharEffIndex.POTION_SMASH_TARGET:
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(55, 0f, false);
			base.StartCoroutine(this.BM_CoFlySkillObj(iEffIdx, tempGo, iCharIdx, iValue, iTarIdx2, iTarIdx1, fX, fY, fTarX, fTarY, 1));
			// The layer-2 block is removed at launch, not when the object lands.
			if (this.m_asTile[iTarIdx2, iTarIdx1].i4B_123 == 7)
			{
				this.BM_RemoveTileBlock(2, iTarIdx2, iTarIdx1, 0);
			}
			break;
		case BM_eCharEffIndex.MAGE_BULLET_HIT:
		{
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(56, 1f, false);
			// Waits the lifetime chosen above before the bullet's fall starts at the target.
			yield return new WaitForSeconds(fDuration);
			base.StartCoroutine(this.BM_CoStartCharEf((int)BM_eCharEffIndex.MAGE_BULLET_DIE, iCharIdx, 0, iTarIdx2, iTarIdx1, fTarX, fTarY, 0f, 0f, 0f, 0f, 0f));
			break;
		}
		case BM_eCharEffIndex.MAGE_BULLET_DIE:
		{
			// The same 60° fall as CURRENT_FALL, followed by MAGE_BULLET_BOOM at the cell.
			fAngle = 60f;
			float fDist = 300f + (float)(iTarIdx2 - this.m_iStartTile2) * BM_cGameController.TILE_SIZE;
			fTemp1 = fX - fDist * this.BM_GetSCTFunc(1, fAngle);
			fTemp2 = fY + fDist * this.BM_GetSCTFunc(0, fAngle);
			cTWMove = tempGo.AddComponent<TweenPosition>();
			cTWMove.from = new Vector3(fTemp1, fTemp2, 0f);
			cTWMove.to = new Vector3(fX, fY, 0f);
			cTWMove.duration = 0.4f;
			cTWMove.PlayForward();
			yield return new WaitForSeconds(cTWMove.duration);
			UnityEngine.Object.Destroy(tempGo);
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(71, 0f, false);
			base.StartCoroutine(this.BM_CoStartCharEf((int)BM_eCharEffIndex.MAGE_BULLET_BOOM, -1, 0, iTarIdx2, iTarIdx1, fX, fY, 0f, 0f, 0f, 0f, 0f));
			// With no character, the cell and the one 11 columns right get the GUM_BOMB treatment.
			// With a character, a round blast grows from the cell.
			if (iCharIdx == -1)
			{
				this.BM_RemoveSkillTile(iTarIdx2, iTarIdx1);
				this.BM_RemoveTile(iTarIdx2, iTarIdx1);
				this.BM_CreateTileBlock(6, iTarIdx2, iTarIdx1, 7, true);
				this.BM_RemoveSkillTile(iTarIdx2, iTarIdx1 + 11);
				this.BM_RemoveTile(iTarIdx2, iTarIdx1 + 11);
				this.BM_CreateTileBlock(6, iTarIdx2, iTarIdx1 + 11, 7, true);
				base.StartCoroutine(this.BM_CoMapEf());
			}
			else
			{
				this.bSpawnStop = true;
				// The centre uses the same grid coordinates as the cookie positions: column ×
				// TILE_SIZE and minus row × TILE_SIZE.
				int iDrawX = iTarIdx1 * BM_cGameController.TILE_SIZE;
				int iDrawY = -(iTarIdx2 * BM_cGameController.TILE_SIZE);
				base.StartCoroutine(this.BM_CoStartInGameEf(6, null, -1, -1, iDrawX, iDrawY, BM_cGameController.SKILL_EF_BG_BLACK_TIME, 0f, 0));
				float fRadiusUnit = 37.68f;
				float fRadius = 0f;
				float fRealExplodeTime = BM_cGameController.SKILL_EF_BG_BLACK_TIME;
				// The flags are cleared for the whole 9 by 9 window, so each cell is hit once
				// however many rings reach it.
				for (int j = 0; j < 9; j++)
				{
					for (int i = 0; i < 9; i++)
					{
						this.m_bCheckFlag[j, i] = false;
					}
				}
				// BM_CheckWhileCnt can end the ring loop early. Its counter is reset here first.
				this.m_iRunCnt = 0;
				this.m_bRunCntCheck = true;
				// The radius grows by 37.68 per ring up to 942, about 25 rings, and each ring
				// explodes 0.05 s later than the one before. A cell 100 units away is first inside
				// ring 3 (113.04) and explodes 0.15 s after SKILL_EF_BG_BLACK_TIME.
				while (fRadius < 942f)
				{
					if (this.BM_CheckWhileCnt())
					{
						break;
					}
					for (int yy = this.m_iStartTile2; yy < this.m_iStartTile2 + 9; yy++)
					{
						for (int x = this.m_iStartTile1; x < this.m_iStartTile1 + 9; x++)
						{
							if (!this.m_bCheckFlag[yy - this.m_iStartTile2, x - this.m_iStartTile1])
							{
								int iDrawX2 = x * BM_cGameController.TILE_SIZE;
								int iDrawY2 = -yy * BM_cGameController.TILE_SIZE;
								if (this.BM_DistSquared(iDrawX2, iDrawY2, iDrawX, iDrawY) <= fRadius * fRadius)
								{
									this.m_bCheckFlag[yy - this.m_iStartTile2, x - this.m_iStartTile1] = true;
									BM_cCookie cSelCookie = this.m_acCookie[yy, x];
									// A cookie that can explode scores and plays its showtime
									// explosion. Any other cell has its block removed at the same
									// time.
									if (this.AbleCookieExplode(cSelCookie))
									{
										this.BM_SetGameScoreValue(cSelCookie, this.m_iAutoMatchingCnt, 3);
										base.StartCoroutine(cSelCookie.ShowtimeCookie(2, fRealExplodeTime));
									}
									else
									{
										base.StartCoroutine(this.ShowtimeRemoveBlock(2, yy, x, fRealExplodeTime));
									}
								}
							}
						}
					}
					fRealExplodeTime += 0.05f;
					fRadius += fRadiusUnit;
				}
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(23, BM_cGameController.SKILL_EF_BG_BLACK_TIME, false);
				this.BM_Invoke_SpawnStop(1.2f);
			}
			break;
		}
		case BM_eCharEffIndex.SPOON_OPEN_TRANSPOSE:
		{
			cTWMove = tempGo.AddComponent<TweenPosition>();
			cTWMove.from = new Vector3(fX, fY, 0f);
			cTWMove.to = new Vector3(fTarX, fTarY, 0f);
			cTWMove.duration = BM_cGameController.SKILL_EF_BG_BLACK_TIME;
			cTWMove.PlayForward();
			yield return new WaitForSeconds(cTWMove.duration);
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(86, 0f, false);
			// iValue 3 or less clears a 3 by 3 area (iTemp 1). Larger values clear 5 by 5 (iTemp
			// 2) and use the other explosion effect.
			if (iValue <= 3)
			{
				iTemp = 1;
				base.StartCoroutine(this.BM_CoStartCharEf((int)BM_eCharEffIndex.BEAM_EXPLOSION, -1, 0, iTarIdx2, iTarIdx1, fTarX, fTarY, 0f, 0f, 0f, 0f, 0f));
			}
			else
			{
				iTemp = 2;
				base.StartCoroutine(this.BM_CoStartCharEf((int)BM_eCharEffIndex.BEAM_EXPLOSION_3X3, -1, 0, iTarIdx2, iTarIdx1, fTarX, fTarY, 0f, 0f, 0f, 0f, 0f));
			}
			for (int j = -iTemp; j <= iTemp; j++)
			{
				for (int i = -iTemp; i <= iTemp; i++)
				{
					if (iTarIdx1 + i >= this.m_iStartTile1 && iTarIdx1 + i < this.m_iStartTile1 + 9)
					{
						if (iTarIdx2 + j >= this.m_iStartTile2 && iTarIdx2 + j < this.m_iStartTile2 + 9)
						{
							// A cookie dies. On an empty cell a layer-2 block is tried, and if
							// that call returns false, a layer-0 block is tried instead.
							if (this.m_acCookie[iTarIdx2 + j, iTarIdx1 + i] != null)
							{
								this.DieCookie(1, this.m_acCookie[iTarIdx2 + j, iTarIdx1 + i], 1, 1);
							}
							else if (!this.BM_RemoveTileBlock(2, iTarIdx2 + j, iTarIdx1 + i, 0))
							{
								this.BM_RemoveTileBlock(0, iTarIdx2 + j, iTarIdx1 + i, 0);
							}
						}
					}
				}
			}
			base.StartCoroutine(this.BM_CoMapEf());
			// All children but the last must carry a ParticleSystem, and the last must carry a
			// SpriteRenderer. All fade together before the object is destroyed.
			fTemp1 = 1f;
			for (;;)
			{
				fTemp1 -= 0.05f;
				tempGo.GetComponent<ParticleSystem>().startColor = new Color(1f, 1f, 1f, fTemp1);
				for (int i = 0; i < tempGo.transform.childCount - 1; i++)
				{
					tempGo.transform.GetChild(i).gameObject.GetComponent<ParticleSystem>().startColor = new Color(1f, 1f, 1f, fTemp1);
				}
				tempGo.transform.GetChild(tempGo.transform.childCount - 1).gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, fTemp1);
				if (fTemp1 <= 0f)
				{
					break;
				}
				yield return null;
			}
			UnityEngine.Object.Destroy(tempGo);
			break;
		}
		case BM_eCharEffIndex.SPOONBOM_PACK:
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(98, 0f, false);
			base.StartCoroutine(this.BM_CoFlySkillObj(iEffIdx, tempGo, iCharIdx, iValue, iTarIdx2, iTarIdx1, fX, fY, fTarX, fTarY, 1));
			break;
		case BM_eCharEffIndex.SPOONBOM_PACK_LINE:
			// Only a layer-6 value from 11 to 16 leads to the layer-2 block removal.
			if (this.m_asTile[iTarIdx2, iTarIdx1].i6B_123 >= 11 && this.m_asTile[iTarIdx2, iTarIdx1].i6B_123 <= 16)
			{
				this.BM_RemoveTileBlock(2, iTarIdx2, iTarIdx1, 0);
			}
			break;
		}
	}

	/// <summary>
	/// Flies a skill object from (fX, fY) to (fTarX, fTarY) over a quadratic curve (iFlyStyle 1
	/// arcs above the straight line, 0 keeps to it), at about 0.05 s per tile, then starts the hit
	/// effect that belongs to iEffIdx on the target cell.
	/// </summary>
	public System.Collections.IEnumerator BM_CoFlySkillObj(int iEffIdx, GameObject goFly, int iCharIdx, int iValue, int iTarIdx2, int iTarIdx1, float fX, float fY, float fTarX, float fTarY, int iFlyStyle)
	{
		float fDist = Mathf.Sqrt(this.BM_DistSquared(fX, fY, fTarX, fTarY));
		// The flight takes 0.2 s plus 0.05 s per tile of distance: four tiles take 0.4 s. A
		// zero-length flight, such as COOKIEBOMB_BLAST flying from its own target, still lasts 0.2
		// s.
		float fFlyTime = 0.2f + 0.05f * fDist / (float)BM_cGameController.TILE_SIZE;
		Vector2 v2Start = new Vector2(fX, fY);
		Vector2 v2End = new Vector2(fTarX, fTarY);
		Vector2 v2Mid = (v2Start + v2End) * 0.5f;
		if (iFlyStyle == 1)
		{
			// Style 1 lifts the control point by half the distance, so a 400-unit flight arcs
			// about 200 units up at its middle.
			v2Mid.y += fDist * 0.5f;
		}
		float fCurTime = 0f;
		while (fCurTime < fFlyTime)
		{
			fCurTime += Time.deltaTime;
			// The object may have destroyed itself on its own timer; the hit still follows.
			if (goFly != null)
			{
				// The curve parameter is clamped to 1, so the last frame lands exactly on the
				// target.
				Vector2 v2Pos = this.Bezier3(v2Start, v2Mid, v2End, Mathf.Min(fCurTime / fFlyTime, 1f));
				goFly.transform.localPosition = new Vector3(v2Pos.x, v2Pos.y, goFly.transform.localPosition.z);
			}
			yield return null;
		}
		if (goFly != null)
		{
			UnityEngine.Object.Destroy(goFly);
		}
		int iHitEff = -1;
		// Effects not listed get no hit effect. COOKIEBOMB_BLAST is both a landing effect and a
		// flier, so RAINBOWCANDY_TIME chains through two flights.
		switch ((BM_eCharEffIndex)iEffIdx)
		{
		case BM_eCharEffIndex.FLY_PACK: iHitEff = (int)BM_eCharEffIndex.DIOCOOKIE_SWEETJELLY; break;
		case BM_eCharEffIndex.DIOCOOKIE_STRIPED_R: iHitEff = (int)BM_eCharEffIndex.DIOCOOKIE_LINE_R; break;
		case BM_eCharEffIndex.DIOCOOKIE_STRIPED_VERTICAL: iHitEff = (int)BM_eCharEffIndex.DIOCOOKIE_LINE_H; break;
		case BM_eCharEffIndex.DIOCOOKIE_WRAPPED: iHitEff = (int)BM_eCharEffIndex.DIOCOOKIE_WRAPPED_R; break;
		case BM_eCharEffIndex.DIOCOOKIE_CHOCO_BALL: iHitEff = (int)BM_eCharEffIndex.DIOCOOKIE_CHOCO_BALL_R; break;
		case BM_eCharEffIndex.DIOCOOKIE_FISH: iHitEff = (int)BM_eCharEffIndex.DIOCOOKIE_FISH_R; break;
		case BM_eCharEffIndex.DIOCOOKIE_COIN: iHitEff = (int)BM_eCharEffIndex.DIOCOOKIE_COIN_R; break;
		case BM_eCharEffIndex.DIOCOOKIE_FEVER: iHitEff = (int)BM_eCharEffIndex.DIOCOOKIE_FEVER_R; break;
		case BM_eCharEffIndex.RAINBOWCANDY_ATTACK: iHitEff = (int)BM_eCharEffIndex.RAINBOWCANDY_FIRE; break;
		case BM_eCharEffIndex.CMBALL_HIT: iHitEff = (int)BM_eCharEffIndex.CMBALL_DIE; break;
		case BM_eCharEffIndex.ROWDOT_UP: iHitEff = (int)BM_eCharEffIndex.ROWDOT_DN_CREATE; break;
		case BM_eCharEffIndex.SP_COOKIE_BOMB: iHitEff = (int)BM_eCharEffIndex.TROLLCOOKIE_CANDY_COOKIE; break;
		case BM_eCharEffIndex.RAINBOWCANDY_TIME: iHitEff = (int)BM_eCharEffIndex.COOKIEBOMB_BLAST; break;
		case BM_eCharEffIndex.COOKIEBOMB_BLAST: iHitEff = (int)BM_eCharEffIndex.BOMB_CANDY_BOMB_TYPE2_BOSS; break;
		case BM_eCharEffIndex.TIMEPACK: iHitEff = (int)BM_eCharEffIndex.CURRENT; break;
		case BM_eCharEffIndex.POTION_SMASH_TARGET: iHitEff = (int)BM_eCharEffIndex.MAGE_BULLET_HIT; break;
		case BM_eCharEffIndex.SPOONBOM_PACK: iHitEff = (int)BM_eCharEffIndex.SPOONBOM_PACK_LINE; break;
		}
		if (iHitEff >= 0)
		{
			// The hit starts at the target with both its draw and target points set there, and
			// with no wait or set lifetime.
			base.StartCoroutine(this.BM_CoStartCharEf(iHitEff, iCharIdx, iValue, iTarIdx2, iTarIdx1, fTarX, fTarY, fTarX, fTarY, 0f, 0f, 0f));
		}
	}

	/// <summary>
	/// While a character stays changed (iDontMove counts its remaining turns), its buzzing sound
	/// repeats every two seconds.
	/// </summary>
	public System.Collections.IEnumerator BM_CoFlySndEf(int iCharIdx)
	{
		// The condition is checked again after each wait, so the sound stops within two seconds of
		// the game ending or the count reaching 0.
		while (this.bPlayGame && this.asIngameChar[iCharIdx].iDontMove > 0)
		{
			yield return new WaitForSeconds(2f);
			if (this.bPlayGame && this.asIngameChar[iCharIdx].iDontMove > 0)
			{
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(97, 0f, false);
			}
		}
	}

	/// <summary>
	/// Shows iValue as a number that rises a tile from (fX, fY) on the character camera over fTime
	/// seconds, written in number style iKind (BM_eNumberStyle).
	/// </summary>
	public System.Collections.IEnumerator BM_CoEfNum(int iValue, float fX, float fY, float fTime, int iKind)
	{
		// The number is drawn at once. Yielding on this coroutine resumes only after fTime.
		BM_cScoreFont.BM_DrawScoreFont(this.trCharCam, 13, iValue, BM_eFontSort.eCENTER,
		-1, (BM_eNumberStyle)iKind, 2f, new Vector2(fX, fY), new Vector2(0f, BM_cGameController.TILE_SIZE), fTime,
		new Vector2(0.5f, 0.5f), new Vector2(1.5f, 1.5f), 0f, new Vector2(0.5f, 0.5f),
		fTime, 1f, 0f, 1f);
		yield return new WaitForSeconds(fTime);
	}

	/// <summary>
	/// Shakes the board camera for eight frames around the centre of the play window, then puts it
	/// back; skipped while the camera travels between map sections.
	/// </summary>
	public System.Collections.IEnumerator BM_CoMapEf()
	{
		if (this.m_bMovingMap || Camera.main == null)
		{
			yield break;
		}
		Transform trCam = Camera.main.transform;
		// The resting point is the centre cell of the window (start plus 4 tiles each way). The
		// camera returns there, not to where it was before.
		Vector3 v3Base = new Vector3((float)((this.m_iStartTile1 + 4) * BM_cGameController.TILE_SIZE), (float)(-(this.m_iStartTile2 + 4) * BM_cGameController.TILE_SIZE), trCam.localPosition.z);
		for (int i = 0; i < 8; i++)
		{
			// The offsets shrink and alternate in sign: 12, -10.5, 9 … -1.5, and each moves x and
			// y in opposite directions.
			float fShake = (float)(8 - i) * 1.5f * ((i % 2 == 0) ? 1f : -1f);
			trCam.localPosition = v3Base + new Vector3(fShake, -fShake, 0f);
			yield return null;
		}
		trCam.localPosition = v3Base;
	}

	/// <summary>
	/// Once the boss's gum beam has stretched to its target (fWaitTime), the gum lands there.
	/// </summary>
	public System.Collections.IEnumerator BM_CoBossSkillEf(GameObject goBeam, Vector3 v3Center, Vector3 v3Tar, int iTarIdx2, int iTarIdx1, int iValue, float fWaitTime)
	{
		yield return new WaitForSeconds(fWaitTime);
		if (!this.bPlayGame)
		{
			yield break;
		}
		// The effect is drawn at the target and passed the beam's start as its target point.
		base.StartCoroutine(this.BM_CoStartCharEf((int)BM_eCharEffIndex.GUM_CHOCO, -1, iValue, iTarIdx2, iTarIdx1, v3Tar.x, v3Tar.y, v3Center.x, v3Center.y, 0f, 0f, 0f));
	}

	/// <summary>
	/// Starts the line sweep of BM_coModifyBlock.
	/// </summary>
	public void BM_CharSkillModifyBlock(int iKind, int iLine, int iDir, int iValue, int iValue2, float fWaitTime)
	{
		base.StartCoroutine(this.BM_coModifyBlock(iKind, iLine, iDir, iValue, iValue2, fWaitTime));
	}

	/// <summary>
	/// After fWaitTime, clears the cells a sweep passes, one every 0.07 s in the sweep's order:
	/// iKind 0 column iLine (iDir 0 upward, 1 downward), 1 row iLine (iDir 1 rightward, 0
	/// leftward), 2 column iLine from row iValue2 (iDir 0 upward, 1 downward), -1 the single cell
	/// at column iLine and row iDir. Each cell loses its cookie or its top block.
	/// </summary>
	public System.Collections.IEnumerator BM_coModifyBlock(int iKind, int iLine, int iDir, int iValue, int iValue2, float fWaitTime)
	{
		if (fWaitTime > 0f)
		{
			yield return new WaitForSeconds(fWaitTime);
		}
		// Kind -1 is handled before the switch, whose default exits, and it touches only the cell
		// at row iDir, column iLine.
		if (iKind == -1)
		{
			this.BM_RemoveSkillTile(iDir, iLine);
			yield break;
		}
		int iFrom = 0;
		int iTo = 0;
		switch (iKind)
		{
		case 0:
			// Rows grow downward, so direction 0 runs from the window's last row up to its first.
			// With m_iStartTile2 at 9, that is rows 17 down to 9.
			iFrom = (iDir == 0) ? (this.m_iStartTile2 + 8) : this.m_iStartTile2;
			iTo = (iDir == 0) ? this.m_iStartTile2 : (this.m_iStartTile2 + 8);
			break;
		case 1:
			iFrom = (iDir == 1) ? this.m_iStartTile1 : (this.m_iStartTile1 + 8);
			iTo = (iDir == 1) ? (this.m_iStartTile1 + 8) : this.m_iStartTile1;
			break;
		case 2:
			// Kind 2 starts at the given row. If iValue2 already equals the end row, only that one
			// cell is cleared.
			iFrom = iValue2;
			iTo = (iDir == 0) ? this.m_iStartTile2 : (this.m_iStartTile2 + 8);
			break;
		default:
			yield break;
		}
		// The step always points from iFrom toward iTo, so the loop reaches iTo. Nine cells take
		// eight 0.07 s waits, 0.56 s in all.
		int iStep = (iTo >= iFrom) ? 1 : -1;
		for (int i = iFrom; ; i += iStep)
		{
			// Kind 1 treats iLine as the row and walks the columns; the other kinds treat it as
			// the column.
			if (iKind == 1)
			{
				this.BM_RemoveSkillTile(iLine, i);
			}
			else
			{
				this.BM_RemoveSkillTile(i, iLine);
			}
			if (i == iTo)
			{
				break;
			}
			yield return new WaitForSeconds(0.07f);
		}
	}

	/// <summary>
	/// Throws iCount candy balls from the thrower at (fDrawX, fDrawY) onto different free cells of
	/// the play window, 0.05 s apart after fDelay; each becomes a block of strength iValue where it
	/// lands (iKind 0, the only kind thrown). iValue3 is the thrower's packed extra digit.
	/// </summary>
	public void BM_SkillThrowBlock(int iKind, int iCharIdx, float fDrawX, float fDrawY, int iCount, int iValue, int iValue3, float fDelay)
	{
		if (iKind != 0)
		{
			return;
		}
		// Marks the cells already picked in this call, so two balls never share a cell.
		bool[,] abUsed = new bool[BM_cGameController.MAXSCR_H, BM_cGameController.MAXSCR_W];
		int iThrown = 0;
		for (int i = 0; i < iCount; i++)
		{
			// Each throw scans every window cell once, starting at a random one and wrapping
			// around. A throw that finds no valid cell is skipped.
			int iStart = UnityEngine.Random.Range(0, BM_cGameController.MAXSCR_W * BM_cGameController.MAXSCR_H);
			for (int n = 0; n < BM_cGameController.MAXSCR_W * BM_cGameController.MAXSCR_H; n++)
			{
				// A cell index c means column c % MAXSCR_W and row c / MAXSCR_W of the window:
				// with a width of 9, c 20 is column 2, row 2.
				int iCell = (iStart + n) % (BM_cGameController.MAXSCR_W * BM_cGameController.MAXSCR_H);
				int iCheckX = this.m_iStartTile1 + iCell % BM_cGameController.MAXSCR_W;
				int iCheckY = this.m_iStartTile2 + iCell / BM_cGameController.MAXSCR_W;
				if (abUsed[iCheckY - this.m_iStartTile2, iCheckX - this.m_iStartTile1]) continue;
				if (this.BM_IsBlockTile(iCheckY, iCheckX) || this.m_asTile[iCheckY, iCheckX].i6B_123 != 0) continue;
				if (!this.BM_CheckCreateTileBlock(5, iCheckY, iCheckX, 0)) continue;

				abUsed[iCheckY - this.m_iStartTile2, iCheckX - this.m_iStartTile1] = true;
				float fTarX = this.BM_PosCookie2Char(0, iCheckX, 0f);
				float fTarY = this.BM_PosCookie2Char(1, iCheckY, 0f);
				// The delay counts only the balls actually thrown, so skipped throws leave no gap
				// in the 0.05 s spacing.
				base.StartCoroutine(this.BM_CoStartCharEf((int)BM_eCharEffIndex.CMBALL_HIT, iCharIdx, iValue, iCheckY, iCheckX, fDrawX, fDrawY, fTarX, fTarY, fDelay + 0.05f * (float)iThrown, 0f, 0f));
				iThrown++;
				break;
			}
		}
	}

	/// <summary>
	/// Clears cell (iTarIdx2, iTarIdx1) down to its ground: the cookie goes back to the pool, the
	/// milk is taken off and every stacked block of layers 0, 2 and 3 is removed.
	/// </summary>
	public void BM_RemoveTile(int iTarIdx2, int iTarIdx1)
	{
		// Coordinates outside the whole map are ignored.
		if (iTarIdx1 < 0 || iTarIdx1 >= this.m_iMapSizeW || iTarIdx2 < 0 || iTarIdx2 >= this.m_iMapSizeH)
		{
			return;
		}
		if (this.m_acCookie[iTarIdx2, iTarIdx1] != null)
		{
			this.m_opCookie.OPool_RemoveCookieItem(this.m_acCookie[iTarIdx2, iTarIdx1].gameObject);
			// The slot is set to null as the cookie goes back to the pool, so later reads of the
			// cell see it empty.
			this.m_acCookie[iTarIdx2, iTarIdx1] = null;
		}
		if (this.m_asTile[iTarIdx2, iTarIdx1].i3K_1 > 0)
		{
			// Milk is removed only when the cell's i3K_1 value is positive.
			this.BM_RemoveMilk(iTarIdx2, iTarIdx1);
		}
		while (this.BM_RemoveTileBlock(0, iTarIdx2, iTarIdx1, 0)) ;
		while (this.BM_RemoveTileBlock(2, iTarIdx2, iTarIdx1, 0)) ;
		while (this.BM_RemoveTileBlock(3, iTarIdx2, iTarIdx1, 0)) ;
	}
}

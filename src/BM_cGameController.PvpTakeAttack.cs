/*
 * Plays the receiving side of PVP special attacks on the puzzle board. BM_PVPNetSetTakeAtt turns
 * up to three attacker account indexes into _sPvpAttInfo entries appended to m_lsPvpAttInfo,
 * matching each account to one of the four sPVPUserInfo slots. BM_coPVPTakeAtt later takes the
 * head of that list and shows an enlarged attacker portrait with a speech balloon. It then either
 * spends the player's shield or scatters the attack's effect over random tiles of the 9×9 board
 * window. m_bPVPTakeAttCheck stays set for the whole run, and m_bPVPTakeAtt is set for unshielded
 * hits. The other coroutines animate block icons tied to attack types 1–6: a two-second pop-up
 * over a portrait, three icons that change once a second beside the skill icons, and a five-frame
 * slide-and-grow of one icon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	////////////////////////////////////////////////////////////////////////////////
	public void BM_PVPNetSetTakeAtt(long lAtt1, long lAtt2, long lAtt3, int iType1, int iType2, int iType3)
	{
		// Nothing is queued when all three slots are zero; a zero account index means that slot
		// carries no attack.
		if (lAtt1 == 0 && lAtt2 == 0 && lAtt3 == 0)
		{
			return;
		}
		
		long lAtt;
		int iType = 1;
		// The three (account, type) pairs are walked in argument order, so attacks are queued in
		// that order. Zero or negative account indexes are skipped one by one.
		for (int i = 0; i < 3; i++)
		{
			switch (i)
			{
				case 0:
					lAtt = lAtt1;
					iType = iType1;
					break;
				case 1:
					lAtt = lAtt2;
					iType = iType2;
					break;
				default:
					lAtt = lAtt3;
					iType = iType3;
					break;
			}
			
			if (lAtt > 0)
			{
				_sPvpAttInfo sTempInfo = new _sPvpAttInfo();
				//////////////////////////////////////////////////////////////
				for (int j = 0; j < 4; j++)
				{
					// Maps the network account index to a local player slot 0–3. If no slot
					// matches, the attacker index keeps whatever value new _sPvpAttInfo() gave it.
					if (MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].lPvpAccountIndex == lAtt)
					{
						sTempInfo.iPvpAttAttAccIdx = j;
						break;
					}
				}
				// Hit slot 0 is the local player. BM_coPVPTakeAtt plays the full presentation only
				// when the attacker slot differs from this value.
				sTempInfo.iPvpAttHitAccIdx = 0;
				sTempInfo.iPVPAttAttType = iType;
				//////////////////////////////////////////////////////////////
				m_lsPvpAttInfo.Add(sTempInfo);
				
				////////////////////////////////////////////////////////////////////
				float fDrawX, fDrawY;
				int iPanIdx = sTempInfo.iPvpAttAttAccIdx;
				GameObject goPvpPan = MonoSingleton<BM_cUI_Ingame>.Instance.goPvpSkillIcon[iPanIdx];
				// Offset in world space between the attacker's portrait and the fourth child of
				// that slot's skill icon.
				fDrawX = MonoSingleton<BM_cUI_Ingame>.Instance.arGoPortrait[iPanIdx].transform.position.x - goPvpPan.transform.GetChild(3).gameObject.transform.position.x;
				fDrawY = MonoSingleton<BM_cUI_Ingame>.Instance.arGoPortrait[iPanIdx].transform.position.y - goPvpPan.transform.GetChild(3).gameObject.transform.position.y;
				////////////////////////////////////////////////////////////////////
				// 필살기 사용 이펙트 시작..
				if (m_goPVPAttTakeAttEf == null)
				{
					// Effect 41 starts only while m_goPVPAttTakeAttEf is null. BM_coPVPTakeAtt
					// destroys that object when it begins handling an entry.
					StartCoroutine(BM_CoStartCharEf(41, 0, 0, 0, 0, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f));
				}
			}
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////
	private IEnumerator BM_coPVPTakeAtt()
	{
		// Reads the head of the list, so the list must be non-empty when this coroutine starts.
		// The entry is removed only at the very end.
		_sPvpAttInfo sPvpAttInfo = m_lsPvpAttInfo[0];
		
		int iAttIdx = sPvpAttInfo.iPvpAttAttAccIdx;
		int iAttType = sPvpAttInfo.iPVPAttAttType;
		
		// The check flag covers the whole coroutine. m_bPVPTakeAtt is raised only when no shield
		// will absorb the hit, and both flags are cleared at the end.
		m_bPVPTakeAttCheck = true;
		
		if (m_bPVPAttMyShield == false)
		{
			m_bPVPTakeAtt = true;
		}

		if (m_goPVPAttTakeAttEf != null)
		{
			Destroy(m_goPVPAttTakeAttEf);
		}
		
		////////////////////////////////////
		////////////////////////////////////
		////////////////////////////////////
		if (iAttIdx != sPvpAttInfo.iPvpAttHitAccIdx)
		{
			// The black backdrop fades from 0 to 0.8 alpha only when it is not already visible, so
			// a fade already in progress is not restarted.
			if (m_goBgBlack.activeInHierarchy == false)
			{
				////////////////////////////////////////////////////////////////////
				m_goBgBlack.SetActive(true);
				m_goBgBlack.GetComponent<TweenAlpha>().duration		= SKILL_EF_BG_BLACK_TIME;
				m_goBgBlack.GetComponent<TweenAlpha>().from			= 0.0f;
				m_goBgBlack.GetComponent<TweenAlpha>().to			= 0.8f;
				m_goBgBlack.GetComponent<TweenAlpha>().PlayForward();
				////////////////////////////////////////////////////////////////////
			}
			// BM_InvBossSkillBgBlack runs once the fade-in time has passed.
			Invoke("BM_InvBossSkillBgBlack", SKILL_EF_BG_BLACK_TIME);
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(68, 0.0f, false);
			
			////////////////////////////////////////////////////////////////////
			GameObject goPortrait = (GameObject)Instantiate(MonoSingleton<BM_cUI_Ingame>.Instance.arGoPortrait[iAttIdx]);
			// The attacker's cloned portrait is moved onto the idle panel, drawn with raised
			// depths, and placed at (0, 365).
			goPortrait.GetComponent<TweenPosition>().bWaitTween = true;
			goPortrait.transform.parent = m_cIdlePanel.transform;
			goPortrait.layer = eSCOOKIE_CHGC_RAINBOW;
			
			goPortrait.transform.GetChild(0).GetComponent<UITexture>().depth = 100;
			goPortrait.transform.GetChild(1).GetComponent<UISprite>().depth = MAX_EFF_CHAR_CNT;
			
			goPortrait.transform.localPosition = new Vector3(0, 365.0f, 0.0f);
			// Scale grows from 0 in steps of 0.5 per frame: 0.5, 1.0, 1.5, 2.0, 2.5. The loop
			// breaks on reaching 2.5 without yielding, so the pop-in takes four frames.
			goPortrait.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
			Vector3 v3Temp = goPortrait.transform.localScale;
			float fMaxScale = 2.5f;
			float fGap = 0.5f;
			while (true)
			{
				v3Temp.x += fGap;
				v3Temp.y += fGap;
				goPortrait.transform.localScale = v3Temp;
				if (v3Temp.x >= fMaxScale)
				{
					break;
				}
				
				yield return null;
			}
			
			// Pins the final scale to exactly 2.5 on x and y.
			goPortrait.transform.localScale = new Vector3(fMaxScale, fMaxScale, 0.0f);
			Vector3 v3PortRaitPos = goPortrait.transform.localPosition;
			
			////////////////////////////////////////////////////////////////////
			GameObject goDlgPvp = (GameObject)Instantiate(Resources.Load<GameObject>("Prefab/" + "CharDlgBox"));
			// The balloon takes the portrait's layer and becomes its child, so it moves and scales
			// with the portrait.
			BM_cAppController.SetLayerRecursive(goDlgPvp, eSCOOKIE_CHGC_RAINBOW);
			goDlgPvp.transform.parent = goPortrait.transform;
			goDlgPvp.transform.localScale = Vector3.one;
			
			UISprite goDlgSprite = goDlgPvp.transform.FindChild("CharDlgBox").GetComponent<UISprite>();
			goDlgSprite.depth = 102;
			goDlgSprite.spriteName = "UI_Text_Boss_Baloon";
			// The balloon is mirrored and placed to the left of the portrait further down.
			goDlgSprite.flip = UIBasicSprite.Flip.Horizontally;
			
			UILabel lbDlg = goDlgSprite.transform.FindChild("lbDlg").gameObject.GetComponent<UILabel>();
			lbDlg.fontSize = eSCOOKIE_3X3_RAINBOW;
			lbDlg.depth = 103;
			// Shows the slot 0 player's name in yellow over a white line picked at random from
			// entries 0–10 of the language table; Random.Range with ints excludes the upper bound.
			lbDlg.text = MonoSingleton<BM_cAppController>.Instance.StrbString("[ffff00]", MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].strPvpInfoUserName, "[-]\n", "[ffffff]", MonoSingleton<BM_cAppController>.Instance.sLanguage[eSCOOKIE_CHGC_RAINBOW][Random.Range(0, 11)].strOutString, "[-]");
			// The line count is printed height divided by font size. With two or more lines,
			// spacing of half the font size is added.
			int iTalkLine = (int)(lbDlg.printedSize.y / lbDlg.fontSize);
			if (iTalkLine > 1)
			{
				lbDlg.spacingY = (int)(lbDlg.fontSize * 0.5f);
			}
			// Height is printed height plus spacing per line, and width is label width × 1.44. For
			// example, a label 200 wide gives a balloon 288 wide.
			goDlgSprite.height = (int)(lbDlg.printedSize.y + (lbDlg.spacingY * iTalkLine));
			goDlgSprite.width = (int)(lbDlg.width * 1.2f * 1.2f);
			// Centres the label in the balloon, then raises it 5 units.
			lbDlg.transform.localPosition = new Vector3(goDlgSprite.width / 2, goDlgSprite.height / 2, 0.0f);
			lbDlg.transform.localPosition += Vector3.up * 5.0f;
			
			// Puts the balloon's right edge 10 units left of the portrait's origin and 10 units
			// below it.
			goDlgPvp.transform.localPosition = new Vector3(-goDlgSprite.width - 10, -10.0f, 0.0f);
			
			////////////////////////////////////////////////////////////////////
			float fDrawX = v3PortRaitPos.x;
			float fDrawY = v3PortRaitPos.y + 15.0f;
			// Effect 37, tied to the attacker slot, and effect 40 are drawn 15 and 30 units above
			// the enlarged portrait.
			StartCoroutine(BM_CoStartCharEf(37, iAttIdx, 1, 0, 0, fDrawX, fDrawY, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f));
			
			fDrawX = v3PortRaitPos.x;
			fDrawY = v3PortRaitPos.y + 30.0f;
			StartCoroutine(BM_CoStartCharEf(40, -1, 0, 0, 0, fDrawX, fDrawY, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f));
			
			////////////////////////////////////////////////////////////////////
			////////////////////////////////////////////////////////////////////
			m_lPVPAttDefAccIdx = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iAttIdx].lPvpAccountIndex;
			
			// Shield case: the attack is absorbed. The defence type becomes -1, the gauge and
			// ready state reset, and the help text hides. Over one second, shield-break effect 61
			// and sound 5 play, then the shield object is destroyed.
			if (m_bPVPAttMyShield == true)
			{
				m_iPVPAttDefType = -1;
				
				m_iPVPAttGage = 0;
				m_bPVPAttReady = false;
				
				MonoSingleton<BM_cUI_Ingame>.Instance.HelpPvpTextFullGauge(false);
				MonoSingleton<BM_cUI_Ingame>.Instance.bEnableHelp = false;
				MonoSingleton<BM_cUI_Ingame>.Instance.OpenHelpPvpText(MonoSingleton<BM_cUI_Ingame>.Instance.bEnableHelp);
				
				MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetPVPSkillGauge(0.0f);
				
				yield return new WaitForSeconds(0.5f);
				
				fDrawX = v3PortRaitPos.x;
				fDrawY = v3PortRaitPos.y + 15.0f;
				StartCoroutine(BM_CoStartCharEf(61, -1, 1, 0, 0, fDrawX, fDrawY, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f));
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(5, 0.0f, false);
				
				yield return new WaitForSeconds(0.5f);

				////////////////////////////////////////////////////////////////////
				m_bPVPAttMyShield = false;
				if (m_goPVPAttShield != null)
				{
					Destroy(m_goPVPAttShield);
				}
			}
			else
			{
				// Unshielded case: the attack type becomes the defence type, then the board
				// effects follow.
				m_iPVPAttDefType = iAttType;
				
				float fWaitTime;
				
				// On puzzle and stone-puzzle maps, in-game effect 111 plays for 5 seconds instead
				// of tiles being targeted. The wait then grows to 6.
				if (m_bPuzzleMap == true || m_bStonePuz == true)
				{
					fWaitTime = 5.0f;
					StartCoroutine(BM_CoStartInGameEf(111, null, 0, 0, 0, -114, 0.0f, fWaitTime));
					fWaitTime++;
				}
				else
				{
					// The defaults of 5 targets and step 3 apply to any type outside 1–6.
					int iSkillValue = 5;
					int iStepValue = 3;
					int iCheckCnt = 0;
					// Clears the per-window flags that stop one tile from being picked twice.
					for (int i = 0; i < 9; i++)
					{
						for (int j = 0; j < 9; j++)
						{
							m_bCheckFlag[i, j] = false;
						}
					}
					// iSkillValue is the number of tiles to hit. iStepValue is passed through to
					// each BM_CoStartCharEf call.
					switch (iAttType)
					{
						case 1:
							iSkillValue = 10;
							iStepValue = 3;
							break;
						case 2:
							iSkillValue = 5;
							iStepValue = 1;
							break;
						case 3:
							iSkillValue = 5;
							iStepValue = 1;
							break;
						case 4:
							iSkillValue = 4;
							iStepValue = 7;
							break;
						case 5:
							iSkillValue = 3;
							iStepValue = 2;
							break;
						case 6:
							iSkillValue = 5;
							iStepValue = 2;
							break;
					}
					
					float fDelay = 1.0f;
					float fTimeGap = 0.05f;
					// Example: type 1 gives 1 + SKILL_EF_BG_BLACK_TIME + 0.05 × 10, which is 1.5 s
					// + SKILL_EF_BG_BLACK_TIME.
					fWaitTime = fDelay + SKILL_EF_BG_BLACK_TIME + (fTimeGap * iSkillValue);
					
					for (int i = 0; i < iSkillValue; i++)
					{
						// Each target's search starts on a random tile of the window. X runs from
						// m_iStartTile1 and Y from m_iStartTile2, nine tiles each.
						int iCheckX = Random.Range(m_iStartTile1, m_iStartTile1 + 9);
						int iCheckY = Random.Range(m_iStartTile2, m_iStartTile2 + 9);
						int iTempCheckCnt = 0;
						m_iRunCnt = 0;
						m_bRunCntCheck = true;
						while (true)
						{
							////////////////////////////////////////////////////////////////////
							if (m_asTile[iCheckY, iCheckX].iD0_1 == 0)
							{
								if (iAttType == 1)
								{
									// Type 1 also accepts a flagged tile when its i1W_5 is 1, so
									// such a tile can be hit more than once.
									if ((m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] == false && BM_IsBlockTile(iCheckY, iCheckX) == false) || m_asTile[iCheckY, iCheckX].i1W_5 == 1)
									{
										fDrawX = v3PortRaitPos.x;
										fDrawY = v3PortRaitPos.y;
										float fTarX = BM_PosCookie2Char(0, iCheckX);
										float fTarY = BM_PosCookie2Char(1, iCheckY);
										// Each effect flies from the portrait to the tile. Its
										// delay grows by 0.05 s per successful target, so the
										// third hit (iCheckCnt 2) starts at 1.1 s.
										StartCoroutine(BM_CoStartCharEf(34, 0, iStepValue, iCheckY, iCheckX, fDrawX, fDrawY, fTarX, fTarY, fDelay + (fTimeGap * iCheckCnt), 10.0f, fTimeGap * iCheckCnt));
										m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;
										iCheckCnt ++;
										break;
									}
								}
								else if (iAttType == 2)
								{
									// Types 2, 3 and 6 also require i6B_123 == 0, while types 4
									// and 5 skip that test. BM_CheckCreateTileBlock gets 0, 1, 2,
									// 4 or 5 depending on the type.
									if (m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] == false && m_asTile[iCheckY, iCheckX].i6B_123 == 0 && BM_CheckCreateTileBlock(0, iCheckY, iCheckX) == true)
									{
										fDrawX = v3PortRaitPos.x;
										fDrawY = v3PortRaitPos.y;
										float fTarX = BM_PosCookie2Char(0, iCheckX);
										float fTarY = BM_PosCookie2Char(1, iCheckY);
										StartCoroutine(BM_CoStartCharEf(24, 0, iStepValue, iCheckY, iCheckX, fDrawX, fDrawY, fTarX, fTarY, fDelay + (fTimeGap * iCheckCnt), 1.0f, fTimeGap * iCheckCnt));
										m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;
										iCheckCnt ++;
										break;
									}
								}
								else if (iAttType == 3)
								{
									if (m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] == false && m_asTile[iCheckY, iCheckX].i6B_123 == 0 && BM_CheckCreateTileBlock(1, iCheckY, iCheckX) == true)
									{
										fDrawX = v3PortRaitPos.x;
										fDrawY = v3PortRaitPos.y;
										float fTarX = BM_PosCookie2Char(0, iCheckX);
										float fTarY = BM_PosCookie2Char(1, iCheckY);
										StartCoroutine(BM_CoStartCharEf(28, 0, iStepValue, iCheckY, iCheckX, fDrawX, fDrawY, fTarX, fTarY, fDelay + (fTimeGap * iCheckCnt), 1.0f, fTimeGap * iCheckCnt));
										m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;
										iCheckCnt ++;
										break;
									}
								}
								else if (iAttType == 4)
								{
									if (m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] == false && BM_CheckCreateTileBlock(2, iCheckY, iCheckX) == true)
									{
										fDrawX = v3PortRaitPos.x;
										fDrawY = v3PortRaitPos.y;
										float fTarX = BM_PosCookie2Char(0, iCheckX);
										float fTarY = BM_PosCookie2Char(1, iCheckY);
										StartCoroutine(BM_CoStartCharEf(74, 0, iStepValue, iCheckY, iCheckX, fDrawX, fDrawY, fTarX, fTarY, fDelay + (fTimeGap * iCheckCnt), 1.0f, fTimeGap * iCheckCnt));
										m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;
										iCheckCnt ++;
										break;
									}
								}
								else if (iAttType == 5)
								{
									if (m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] == false && BM_CheckCreateTileBlock(4, iCheckY, iCheckX) == true)
									{
										fDrawX = v3PortRaitPos.x;
										fDrawY = v3PortRaitPos.y;
										float fTarX = BM_PosCookie2Char(0, iCheckX);
										float fTarY = BM_PosCookie2Char(1, iCheckY);
										StartCoroutine(BM_CoStartCharEf(62, 0, iStepValue, iCheckY, iCheckX, fDrawX, fDrawY, fTarX, fTarY, fDelay + (fTimeGap * iCheckCnt), 1.0f, fTimeGap * iCheckCnt));
										m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;
										iCheckCnt ++;
										break;
									}
								}
								else if (iAttType == 6)
								{
									if (m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] == false && m_asTile[iCheckY, iCheckX].i6B_123 == 0 && BM_CheckCreateTileBlock(5, iCheckY, iCheckX) == true)
									{
										fDrawX = v3PortRaitPos.x;
										fDrawY = v3PortRaitPos.y;
										float fTarX = BM_PosCookie2Char(0, iCheckX);
										float fTarY = BM_PosCookie2Char(1, iCheckY);
										StartCoroutine(BM_CoStartCharEf(21 - 1, 0, iStepValue, iCheckY, iCheckX, fDrawX, fDrawY, fTarX, fTarY, fDelay + (fTimeGap * iCheckCnt), 1.0f, fTimeGap * iCheckCnt));
										m_bCheckFlag[iCheckY - m_iStartTile2, iCheckX - m_iStartTile1] = true;
										iCheckCnt ++;
										break;
									}
								}
							}
							
							// On a miss, if BM_CheckWhileCnt returns true, the search steps
							// through the window row by row. Otherwise it jumps to a new random
							// tile.
							if (BM_CheckWhileCnt() == true)
							{
								// After 81 sequential steps this target is given up unhit. A type
								// outside 1–6 matches no branch, so its targets can end only here.
								if (iTempCheckCnt >= 9 * 9)
								{
									break;
								}
								
								iCheckX ++;
								if (iCheckX >= m_iStartTile1 + 9)
								{
									iCheckX = m_iStartTile1;
									// Past the last column the search moves to the next row's
									// first column. Past the last row it wraps back to the top.
									iCheckY ++;
									if (iCheckY >= m_iStartTile2 + 9)
									{
										iCheckY = m_iStartTile2;
									}
								}
								iTempCheckCnt ++;
							}
							else
							{
								iCheckX = Random.Range(m_iStartTile1, m_iStartTile1 + 9);
								iCheckY = Random.Range(m_iStartTile2, m_iStartTile2 + 9);
							}
						}
					}
				}

				// Adds 0.1 s of margin after the last delayed effect.
				yield return new WaitForSeconds(fWaitTime + 0.1f);
			}
			////////////////////////////////////////////////////////////////////
			m_goBgBlack.GetComponent<TweenAlpha>().duration = SKILL_EF_BG_BLACK_TIME;
			// Fades the backdrop out, and BM_InvSkillBgBlack2 runs after the same duration.
			m_goBgBlack.GetComponent<TweenAlpha>().PlayReverse();
			Invoke("BM_InvSkillBgBlack2", SKILL_EF_BG_BLACK_TIME);
			
			// In the PVP tutorial, tutorial step 23 starts and the coroutine waits frame by frame
			// until m_bTutorial clears.
			if (MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame == true)
			{
				BM_CheckTutoStart(21 + 2);
				
				while (MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true)
				{
					yield return null;
				}
			}
			
			////////////////////////////////////////////////////////////////////
			if (m_goUsingBossSkillEf != null)
			{
				// Removes the boss skill effect and the attacker's avatar effect, if they exist,
				// before the portrait itself.
				Destroy(m_goUsingBossSkillEf);
			}
			if (m_agoPVPAttAvatarEf[iAttIdx] != null)
			{
				Destroy(m_agoPVPAttAvatarEf[iAttIdx]);
			}
			
			////////////////////////////////////////////////////////////////////
			Destroy(goPortrait);
		}
		
		// Runs in every case, giving the fade-out time to finish before the entry is removed and
		// the flags cleared.
		yield return new WaitForSeconds(SKILL_EF_BG_BLACK_TIME);
		
		////////////////////////////////////////////////////////////////////
		m_lsPvpAttInfo.Remove(sPvpAttInfo);
		m_bPVPTakeAtt = false;
		m_bPVPTakeAttCheck = false;
	}
	
	////////////////////////////////////////////////////////////////////////////////
	public IEnumerator BM_coPVPReceiveAtt(int iIndex, int iType, float fWaitTime = 0.0f)
	{
		// Only slots 1–3, the other players, are accepted. Slot 0 and out-of-range indexes end at
		// once.
		if (iIndex <= 0 || iIndex >3)
		{
			yield break;
		}
		
		////////////////////////////////////////////////////////////////////
		if (fWaitTime > 0.0f)
		{
			yield return new WaitForSeconds(fWaitTime);
		}
		
		////////////////////////////////////////////////////////////////////
		float fDrawX = MonoSingleton<BM_cUI_Ingame>.Instance.arGoPortrait[iIndex].transform.position.x;
		// Draw point is the portrait's world position, 10 units higher.
		float fDrawY = MonoSingleton<BM_cUI_Ingame>.Instance.arGoPortrait[iIndex].transform.position.y + 10.0f;
		
		// A type outside 1–6 plays effect 77 at that point and ends without a block.
		switch (iType)
		{
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
		case 6:
			break;
		default:
			StartCoroutine(BM_CoStartCharEf(77, -1, 0, 0, 0, fDrawX, fDrawY, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f));
			yield break;
		}

		int iStepValue;
		// Maps the attack type to a sprite index in m_asprBlocks.
		switch (iType)
		{
			case 1:
				iStepValue = 3;
				break;
			case 2:
				iStepValue = 187;
				break;
			case 3:
				iStepValue = 31;
				break;
			case 4:
				iStepValue = 8;
				break;
			case 5:
				iStepValue = eSCOOKIE_3X3_3X3;
				break;
			case 6:
				iStepValue = 27;
				break;
			default:
				iStepValue = 3;
				break;
		}

		// The clone goes on layer 5 and sorts 20 above the idle panel. An animation clip is
		// attached at runtime and played, and the clone is destroyed after 2 seconds.
		GameObject goTemp = (GameObject)Instantiate(m_goBlocks);
		goTemp.layer = 5;
		goTemp.GetComponent<SpriteRenderer>().sortingOrder = m_cIdlePanel.GetComponent<UIPanel>().sortingOrder + 20;
		goTemp.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[iStepValue];
		m_v3SetValue.Set(fDrawX, fDrawY, 0.0f);
		goTemp.transform.localPosition = m_v3SetValue;
		goTemp.AddComponent<Animation>();
		goTemp.GetComponent<Animation>().AddClip(m_animClipTempBlock, m_animClipTempBlock.name);
		goTemp.GetComponent<Animation>().Play(m_animClipTempBlock.name);
		yield return new WaitForSeconds(2.0f);
		Destroy(goTemp);
	}
	
	////////////////////////////////////////////////////////////////////////////////
	public IEnumerator BM_coPVPShowFlyEvt()
	{
		////////////////////////////////////////////////////////////////////
		int iTemp = 3;
		GameObject goTemp = null;
		// Child 3 of skill icons 1–3 serves as the anchor for the three flying icons.
		GameObject goTemp1 = MonoSingleton<BM_cUI_Ingame>.Instance.goPvpSkillIcon[1].transform.GetChild(3).gameObject;
		GameObject goTemp2 = MonoSingleton<BM_cUI_Ingame>.Instance.goPvpSkillIcon[2].transform.GetChild(3).gameObject;
		GameObject goTemp3 = MonoSingleton<BM_cUI_Ingame>.Instance.goPvpSkillIcon[3].transform.GetChild(3).gameObject;
		
		////////////////////////////////////////////////////////////////////
		for (int i = 0; i < 3; i++)
		{
			switch (i)
			{
				case 0:
					goTemp = goTemp1;
					break;
				case 1:
					goTemp = goTemp2;
					break;
				case 2:
					goTemp = goTemp3;
					break;
			}
			// Each icon is re-parented to its anchor's parent, scaled to 0.7, and placed 45 units
			// left of and 45 above the anchor.
			m_agoPVPAttFlyAttTypeObj[i].transform.parent = goTemp.transform.parent;
			m_agoPVPAttFlyAttTypeObj[i].layer = 5;
			m_agoPVPAttFlyAttTypeObj[i].GetComponent<SpriteRenderer>().sortingOrder = 1;
			Vector3 v3Temp = new Vector3(0.7f, 0.7f, 1.0f);
			m_agoPVPAttFlyAttTypeObj[i].transform.localScale = v3Temp;
			v3Temp = goTemp.transform.localPosition;
			v3Temp.x -= 45;
			v3Temp.y += 45;
			m_agoPVPAttFlyAttTypeObj[i].transform.localPosition = v3Temp;
			m_agoPVPAttFlyAttTypeObj[i].SetActive(true);
		}
		
		////////////////////////////////////////////////////////////////////
		m_aiPVPAttFlyAttType[0] = Random.Range(1, 2 + 1);
		m_aiPVPAttFlyAttType[1] += 2;
		m_aiPVPAttFlyAttType[2] += 2;
		// The loop ends only when m_bPVPAttShowFlyEvt is false. The flag is checked once per
		// second, before each update.
		while (true)
		{
			if (MonoSingleton<BM_cGameController>.Instance.m_bPVPAttShowFlyEvt == false)
			{
				yield break;
			}
			
			for (int i = 0; i < 3; i++)
			{
				// Types cycle through 1–6 and wrap: 6 becomes 7, then 1.
				m_aiPVPAttFlyAttType[i] ++;
				if (m_aiPVPAttFlyAttType[i] > 6)
				{
					m_aiPVPAttFlyAttType[i] = 1;
				}
				switch (m_aiPVPAttFlyAttType[i])
				{
					case 1:
						iTemp = 3;
						break;
					case 2:
						iTemp = 27;
						break;
					case 3:
						iTemp = 31;
						break;
					case 4:
						iTemp = 8;
						break;
					case 5:
						iTemp = eSCOOKIE_3X3_3X3;
						break;
					case 6:
						iTemp = 187;
						break;
				}
				// Shows the block sprite for the new type on that icon.
				m_agoPVPAttFlyAttTypeObj[i].GetComponent<SpriteRenderer>().sprite = m_asprBlocks[iTemp];
			}

			yield return new WaitForSeconds(1.0f);
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////
	public IEnumerator BM_coPVPShowMoveFlyObj(GameObject goFlyObj, float fLength)
	{
		// fGapPos is 45 / 5 = 9 units per frame on both axes. After five frames fCheck reaches 45
		// and the loop ends without a final yield, so the object ends 45 right and 45 up.
		float fGapTime = 5.0f;
		Vector3 v3StartPos, v3EndPos;
		v3EndPos = v3StartPos = goFlyObj.transform.localPosition;
		v3EndPos.x += 45.0f;
		v3EndPos.y += 45.0f;
		float fGapPos = 45.0f / fGapTime;
		
		Vector3 v3StartScale, v3EndScale;
		v3StartScale = goFlyObj.transform.localScale;
		v3EndScale = new Vector3(1.0f, 1.0f, 1.0f);
		// The scale step is taken from x alone and applied to x and y. For example, a start of 0.7
		// gives 0.06 per frame and reaches 1.0 after five frames; z is unchanged.
		float fGapScale = (v3EndScale.x - v3StartScale.x) / fGapTime;
		
		float fCheck = 0.0f;
		while (true)
		{
			v3StartPos.x += fGapPos;
			v3StartPos.y += fGapPos;
			goFlyObj.transform.localPosition = v3StartPos;
			
			v3StartScale.x += fGapScale;
			v3StartScale.y += fGapScale;
			goFlyObj.transform.localScale = v3StartScale;
			
			fCheck += fGapPos;
			if (fCheck >= 45.0f)
			{
				break;
			}
		
			yield return null;
		}
	}
}

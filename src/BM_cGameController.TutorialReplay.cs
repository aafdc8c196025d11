/*
 * Runs the scripted tutorial on a tile-matching board. It checks a player's selected and target
 * cell pair against the move each tutorial step expects. Two per-frame coroutines drive the
 * tutorial visuals: one animates a hint finger and clip panel, and one replays demo moves in a
 * loop. Shared state lives on the BM_cAppController singleton: m_iTutoIdx picks the branch, and
 * m_iTutoProgressCnt and m_iTutoTouchProgressCnt serve as step or frame counters. Each coroutine
 * keeps looping while m_bTutorialTouch or m_bTutorialReplay stays true. Between replay loops,
 * BM_Tuto3 rebuilds the board: it clears the milk objects and ingame objects, reloads the map and
 * effect data, and then re-seeds milk spreading through BM_StartSpreadMilk.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	/// <summary>
	/// Returns true only when the current tutorial index, stage number and map number all match one
	/// scripted case, and the selected cell (nSelIdx2, nSelIdx1) and target cell (nTarIdx2,
	/// nTarIdx1) equal that case's move. For example, tutorial 3 on stage 0, map 0 accepts only
	/// selecting (5,6) and targeting (5,5). Any tutorial index without a case returns false.
	/// </summary>
	private bool BM_TutorialCheckTouch(int nSelIdx2, int nSelIdx1, int nTarIdx2, int nTarIdx1)
	{
		bool bRet = false;

		switch (MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx)
		{
			case 3:
				if (m_iIngameStageNum == 0 && m_iIngameMapNum == 0 && nSelIdx2 == 5 && nSelIdx1 == 6 && nTarIdx2 == 5 && nTarIdx1 == 5) bRet = true; break;
			case 4:
				if (m_iIngameStageNum == 1 && m_iIngameMapNum == 0 && nSelIdx2 == 5 && nSelIdx1 == 5 && nTarIdx2 == 6 && nTarIdx1 == 5) bRet = true; break;
			case 5:
				if (m_iIngameStageNum == 2 && m_iIngameMapNum == 0 && nSelIdx2 == 4 && nSelIdx1 == 6 && nTarIdx2 == 4 && nTarIdx1 == 5) bRet = true; break;
			case 6:
				// Tutorial 6 checks only the selected cell; the target indices are ignored.
				if (m_iIngameStageNum == 2 && m_iIngameMapNum == 1 && nSelIdx2 == 12 && nSelIdx1 == 19) bRet = true; break;
			case 7:
				if (m_iIngameStageNum == 3 && m_iIngameMapNum == 0 && nSelIdx2 == 19 && nSelIdx1 == 4 && nTarIdx2 == 19 && nTarIdx1 == 3) bRet = true; break;
			case 9:
				// Tutorial 9 accepts either of two adjacent moves in column 6: from row 4 to 3, or
				// from row 5 to 4.
				if (m_iIngameStageNum == 5 && m_iIngameMapNum == 0)
				{
					if (nSelIdx2 == 6 && nSelIdx1 == 4 && nTarIdx2 == 6 && nTarIdx1 == 3) bRet = true;
					if (nSelIdx2 == 6 && nSelIdx1 == 5 && nTarIdx2 == 6 && nTarIdx1 == 4) bRet = true;
				}
				break;
			case 11:
				// This case changes state as well as testing it. It succeeds only while
				// m_iTutoProgressCnt is 3, and it advances that counter to 4. A second identical
				// touch therefore returns false. BM_coTutorialAction waits for the value 4 on
				// stage 9 and then moves the counter on to 5.
				if (m_iIngameStageNum == 9 && m_iIngameMapNum == 0 && nSelIdx2 == 7 && nSelIdx1 == 5 && MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 3)
				{
					MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt = 4;
					bRet = true;
				}
				break;
			case 12:
				if (m_iIngameStageNum == 50 && m_iIngameMapNum == 0 && nSelIdx2 == 6 && nSelIdx1 == 7 && nTarIdx2 == 6 && nTarIdx1 == 6) bRet = true; break;
			case 13:
				if (m_iIngameStageNum == 71 && m_iIngameMapNum == 0 && nSelIdx2 == 8 && nSelIdx1 == 5 && nTarIdx2 == 8 && nTarIdx1 == 4) bRet = true; break;
		}

		return bRet;
	}

	public void BM_StartGameFReadyPopup()
	{
		// The countdown coroutine starts at most once per setting of m_b321ShowDelay, because the
		// flag is cleared before the coroutine starts.
		bPlayGame = true;
		
		// TIME START PROCESSING
		if (m_b321ShowDelay)
		{
			m_b321ShowDelay = false;
			m_bConceptTimeStop = false;
            StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.TweenMissionTimeReady(3));
		}

		// TUTORIAL CHECK
		BM_CheckTutoStart(3);
		// BM_CheckTutoStart is called for indices 3, 8, 9, 12 and 13, in that order, each time the
		// ready popup finishes.
		BM_CheckTutoStart(8);
		BM_CheckTutoStart(9);
		BM_CheckTutoStart(12);
		BM_CheckTutoStart(13);
	}

	/// <summary>
	/// Resets the item selection to state 0 and index 0. It destroys the selection effect if one
	/// exists and hides the black background and the item-use text. m_goBgBlack and m_goItemUseText
	/// are dereferenced without a null check, so both must be assigned before this is called.
	/// </summary>
	void BM_ItemShowEfDestory()
	{
		m_iItemState = 0;
		m_iItemIndex = 0;
		if(m_goItemSelEf != null)		Destroy(m_goItemSelEf);
		if(m_goBgBlack.activeInHierarchy)	m_goBgBlack.SetActive(false);
		if(m_goItemUseText.activeInHierarchy)	m_goItemUseText.SetActive(false);
	}
	
	
	/// <summary>
	/// ////////// TUTORIAL ACTION COROUTINE ///////////////////
	/// </summary>

	private IEnumerator BM_coTutorialAction()
	{
		// Hint positions are written as this base point plus or minus steps of 37 units. For
		// example, case 5 places the finger at X = -296 + 37*11 = 111 and Y = 222 - 37*7.6 =
		// -59.2.
		float fStartTileX = -296.0f;
		float fStartTileY = 222.0f;

		BM_cTutoTalk cTutoTalk = MonoSingleton<BM_cAppController>.Instance.goTutoObject.GetComponent<BM_cTutoTalk>();
		// The counter starts at 0 and is incremented at the end of each pass. The first frame
		// therefore sees 0, and the finger is set up on the second frame, when the count is 1. The
		// loop runs until m_bTutorialTouch becomes false.
		MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouch = true;
		MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt = 0;


		while (MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouch)
		{
			switch (MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx)
			{
				case 5:
					// Each animation step fires only when the counter exactly equals its value
					// while m_bTutorialTouchCheckTime is false. The counter keeps rising every
					// frame even while that flag is true.
					if (!MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouchCheckTime)
					{
						if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 1)
						{
							cTutoTalk.DisableFinger();
							// Drag hint with a 60-frame cycle. At count 1 the finger appears with
							// image 0; at 20 it switches to image 1; at 30 it slides left over 0.5
							// to X = -296 + 37*8.6 = 22.2. At 60 the counter is set to 0, and the
							// increment below makes it 1, so the cycle restarts on the next frame.
							cTutoTalk.EnableFinger(new Vector2(fStartTileX + (37.0f * 11.0f), fStartTileY - (37.0f * 7.6f)), true);
							cTutoTalk.SetFingerImg(0);
						}
						else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 20)
						{
							cTutoTalk.SetFingerImg(1);
						}
						else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 30)
						{
							cTutoTalk.MoveFinger(new Vector2(fStartTileX + (37.0f * 11.0f), fStartTileY - (37.0f * 7.6f)), new Vector2(fStartTileX + (37.0f * 8.6f), fStartTileY - (37.0f * 7.6f)), UITweener.Style.Once, 0.5f);
						}
						else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 60)
						{
							MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt = 0;
						}
					}
					break;
				case 6:
					if (!MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouchCheckTime)
					{
						if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 1)
						{
							cTutoTalk.DisableFinger();
							// Tap hint with a 35-frame cycle: image 0 at count 1, image 1 at 20,
							// back to 0 at 25, then a reset at 35. The finger sits at (-296 +
							// 37*16.8, 222 - 37*8.4) = (325.6, -88.8).
							cTutoTalk.EnableFinger(new Vector2(fStartTileX + (37.0f * 16.8f), fStartTileY - (37.0f * 8.4f)), true);
							cTutoTalk.SetFingerImg(0);
						}
						else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 20)
						{
							cTutoTalk.SetFingerImg(1);
						}
						else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 25)
						{
							cTutoTalk.SetFingerImg(0);
						}
						else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 35)
						{
							MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt = 0;
						}
					}
					break;
				case 7:
					if (!MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouchCheckTime)
					{
						if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 1)
						{
							cTutoTalk.DisableFinger();
							// Same 60-frame drag pattern as case 5, at a different cell, sliding 2
							// steps (74 units) to the left.
							cTutoTalk.EnableFinger(new Vector2(fStartTileX + (37.0f * 6.8f), fStartTileY - (37.0f * 15.8f)), true);
							cTutoTalk.SetFingerImg(0);
						}
						else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 20)
						{
							cTutoTalk.SetFingerImg(1);
						}
						else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 30)
						{
							cTutoTalk.MoveFinger(new Vector2(fStartTileX + (37.0f * 6.8f), fStartTileY - (37.0f * 15.8f)), new Vector2(fStartTileX + (37.0f * 4.8f), fStartTileY - (37.0f * 15.8f)), UITweener.Style.Once, 0.5f);
						}
						else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 60)
						{
							MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt = 0;
						}
					}

					// On stage 3, map 0, at tutorial step 1, the clip panel is set every frame
					// while m_bTutorialTouchCheckTime is true. The panel's origin is (-296 - 111,
					// 222 + 22.2) = (-407, 244.2) and its size is (37*21.4, 37*19.4) = (791.8,
					// 717.8).
					if (m_iIngameStageNum == 3 && m_iIngameMapNum == 0 && MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 1)
					{
						if (MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouchCheckTime)
							cTutoTalk.SetClipPanel(new Vector2(fStartTileX - (37.0f * 3.0f), fStartTileY + (37.0f * 0.6f)), new Vector2(37.0f * 21.4f, 37.0f * 19.4f));
					}
					break;
				case 11:
					if (!MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouchCheckTime)
					{
						// Here m_iTutoProgressCnt is the tutorial step rather than a frame count.
						// Step 1 and step 3 each run their own 35-frame tap cycle at different
						// cells, and step 1 also rotates the finger image.
						if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 1)
						{
							if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 1)
							{
								cTutoTalk.DisableFinger();
								cTutoTalk.EnableFinger(new Vector2(fStartTileX + (37.0f * 14.4f), fStartTileY - (37.0f * 21.6f)), true);
								cTutoTalk.RotFingerImg(1, false);
								cTutoTalk.SetFingerImg(0);
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 20)
							{
								cTutoTalk.SetFingerImg(1);
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 25)
							{
								cTutoTalk.SetFingerImg(0);
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 35)
							{
								MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt = 0;
							}
						}
						else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 3)
						{
							if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 1)
							{
								cTutoTalk.DisableFinger();
								cTutoTalk.EnableFinger(new Vector2(fStartTileX + (37.0f * 9.2f), fStartTileY - (37.0f * 13.8f)), true);
								cTutoTalk.SetFingerImg(0);
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 20)
							{
								cTutoTalk.SetFingerImg(1);
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 25)
							{
								cTutoTalk.SetFingerImg(0);
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 35)
							{
								MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt = 0;
							}
						}
					}

					// Runs only once. After BM_TutorialCheckTouch raises the step to 4, this block
					// sets it to 5 and opens the same wide clip panel used in case 7.
					if (m_iIngameStageNum == 9 && m_iIngameMapNum == 0 && MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 4)
					{
						MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt = 5;

						cTutoTalk.SetClipPanel(new Vector2(fStartTileX - (37.0f * 3.0f), fStartTileY + (37.0f * 0.6f)), new Vector2(37.0f * 21.4f, 37.0f * 19.4f));
					}
					break;
				case 17:
					if (!MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouchCheckTime)
					{
						if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 1)
						{
							cTutoTalk.DisableFinger();
							// The Y offset is added here, so this hint sits above the base row, at
							// Y = 222 + 118.4 = 340.4.
							cTutoTalk.EnableFinger(new Vector2(fStartTileX + (37.0f * 15.0f), fStartTileY + (37.0f * 3.2f)), true);
							cTutoTalk.RotFingerImg(1, false);
							cTutoTalk.SetFingerImg(0);
						}
						else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 20)
						{
							cTutoTalk.SetFingerImg(1);
						}
						else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 25)
						{
							cTutoTalk.SetFingerImg(0);
						}
						else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 35)
						{
							MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt = 0;
						}
					}
					break;
				case 20:
					if (!MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouchCheckTime)
					{
						if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 1)
						{
							// No finger is used in this case. The clip panel jumps between two
							// fixed 150x150 spots, (-230, -490) at count 1 and (80, -490) at count
							// 20, and the cycle repeats every 35 frames.
							cTutoTalk.SetClipPanel(new Vector2(-230.0f, -490.0f), new Vector2(150.0f, 150.0f));
						}
						else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 20)
						{
							cTutoTalk.SetClipPanel(new Vector2(80.0f, -490.0f), new Vector2(150.0f, 150.0f));
						}
						else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt == 35)
						{
							MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt = 0;
						}
					}
					break;

				// Cases 22, 18, 19 and 21, like any other index, do nothing but let the counter
				// advance.
				case 22:
					break;
				case 18:
					break;
				case 19:
					break;
				case 21:
					break;
			}

			// One increment per frame, after the switch, so every step value is tied to a frame
			// count.
			MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt++;
			yield return null;
		}
	}

	/// <summary>
	/// Replays a demo for the current tutorial. iIndex picks the variant within that tutorial.
	/// m_iTutoProgressCnt is reused here as a frame counter, reset to 0 on entry and whenever a
	/// loop restarts. The exit check on m_bTutorialReplay is only inside the matched cases. For a
	/// tutorial index or iIndex without a case, the loop keeps running until the coroutine is
	/// stopped from outside.
	/// </summary>
	private IEnumerator BM_coTutorialReplay(int iIndex)
	{
		float fStartTileX = -296.0f;
		float fStartTileY = 222.0f;
		
		BM_cTutoTalk cTutoTalk = MonoSingleton<BM_cAppController>.Instance.goTutoObject.GetComponent<BM_cTutoTalk>();
		MonoSingleton<BM_cAppController>.Instance.m_bTutorialReplay = true;
		MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt = 0;
		
		while (true)
		{
			switch (MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx)
			{
				case 3:
					switch (iIndex)
					{
						// The panel alternates every 30 frames. At counts 0, 60, 120 and so on it
						// uses the top rectangle at Y = 244.2; at 30, 90 and so on it uses the
						// lower one at Y = 222 - 429.2 = -207.2. Both are 592 by 266.4.
						case 0:
							// score
							if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt % 30 == 0)
							{
								if ((MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt / 30) % 2 == 0)
									cTutoTalk.SetClipPanel(new Vector2(fStartTileX, fStartTileY + (37.0f * 0.6f)), new Vector2(37.0f * 16.0f, 37.0f * 7.2f));
								else
									cTutoTalk.SetClipPanel(new Vector2(fStartTileX, fStartTileY - (37.0f * 11.6f)), new Vector2(37.0f * 16.0f, 37.0f * 7.2f));
							}
							if (!MonoSingleton<BM_cAppController>.Instance.m_bTutorialReplay)
								yield break;

							break;
						// This plays the same move that BM_TutorialCheckTouch expects for tutorial
						// 3. Play is paused from frame 35 to frame 50. At frame 100 the board is
						// rebuilt, and at frame 120 the loop restarts. On exit bPlayGame is set
						// back to true so the game is not left paused.
						case 1:
							// move
							if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 30)
							{
								BM_Process_MoveCookie(5, 6, 5, 5);
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 35)		bPlayGame = false;
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 50)		bPlayGame = true;
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 100)
							{
								BM_Tuto3();
								BM_RemoveAllCookie();
								BM_SettingCreateCookie();
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 120)
							{
								bPlayGame = true;
								MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt = 0;
							}
							if (!MonoSingleton<BM_cAppController>.Instance.m_bTutorialReplay)
							{
								bPlayGame = true;
								yield break;
							}

							break;
					}
					break;
				// Two scripted moves, each followed by a short pause. The second move fires at the
				// frame whose count equals SCORE_BLOCK; that constant is used here as a frame
				// number.
				case 9:
					switch (iIndex)
					{
						case 0:
							// move
							if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 30)
							{
								bPlayGame = true;
								BM_Process_MoveCookie(6, 4, 6, 3);
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 35) bPlayGame = false; 
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 50) bPlayGame = true;
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == SCORE_BLOCK)
							{
								BM_Process_MoveCookie(6, 5, 6, 4);
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 95)	bPlayGame = false;
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 110) bPlayGame = true;
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt >= 145)
							{
								// From frame 145 onward the reset waits until the board has
								// settled. That means no game end, Check_DontMoveCookie(10) true,
								// m_bNoMoveNoShow true, no queued character order and no
								// auto-match in progress. Until then the counter keeps rising by
								// one each frame.
								if (!m_bCheckGameEnd && Check_DontMoveCookie(10) && m_bNoMoveNoShow && m_lUsingCharOrder.Count == 0 && m_iAutoMatchingCnt == 0)
								{
									// After the rebuild, every one of the first 100 duck entries
									// with iDuckSize above 0 has bSetting cleared, and the result
									// is saved before the loop restarts.
									BM_Tuto3();
									BM_RemoveAllCookie();
									BM_SettingCreateCookie();

									// ITEM OPEN
									for (int nindexItem = 0; nindexItem < 100; nindexItem++)	if (m_asDuckInfo[nindexItem].iDuckSize > 0)		m_asDuckInfo[nindexItem].bSetting = false;
									Setting_SaveDuck();
									MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt = 0;
								}
								else if (MonoSingleton<BM_cAppController>.Instance.m_bTutorialReplay) break;
							}
							if (!MonoSingleton<BM_cAppController>.Instance.m_bTutorialReplay)
							{
								bPlayGame = true;
								yield break;
							}
							
							break;
					}
					break;
				case 10:
					switch (iIndex)
					{
						case 0:
							// up effect
							if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt % 30 == 0)
							{
								// The panel alternates every 30 frames between (-347.8, 0) with
								// size 81.4 x 229.4 and (-125.8, 0) with size 251.6 x 229.4. These
								// cases never change bPlayGame, so they exit without restoring it.
								if ((MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt / 30) % 2 == 0)
									cTutoTalk.SetClipPanel(new Vector2(fStartTileX - (37.0f * 1.4f), fStartTileY - (37.0f * 6.0f)), new Vector2(37.0f * 2.2f, 37.0f * 6.2f));
								else
									cTutoTalk.SetClipPanel(new Vector2(fStartTileX + (37.0f * 4.6f), fStartTileY - (37.0f * 6.0f)), new Vector2(37.0f * 6.8f, 37.0f * 6.2f));
							}
							if (!MonoSingleton<BM_cAppController>.Instance.m_bTutorialReplay)
								yield break;
							
							break;
						case 1:
							// down effect
							if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt % 30 == 0)
							{
								// The mirror of iIndex 0. The panel alternates between the middle
								// rectangle and a narrow one at X = -296 + 562.4 = 266.4.
								if ((MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt / 30) % 2 == 0)
									cTutoTalk.SetClipPanel(new Vector2(fStartTileX + (37.0f * 4.6f), fStartTileY - (37.0f * 6.0f)), new Vector2(37.0f * 6.8f, 37.0f * 6.2f));
								else
									cTutoTalk.SetClipPanel(new Vector2(fStartTileX + (37.0f * 15.2f), fStartTileY - (37.0f * 6.0f)), new Vector2(37.0f * 2.2f, 37.0f * 6.2f));
							}
							if (!MonoSingleton<BM_cAppController>.Instance.m_bTutorialReplay)
								yield break;

							break;
					}
					break;
				case 12:
					switch (iIndex)
					{
						case 0:
							// move
							if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 30)
							{
								BM_Process_MoveCookie(6, 7, 6, 6);
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 35) bPlayGame = false;
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 50) bPlayGame = true;
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 100)
							{
								// m_bTutorialShow is raised at frame 100 and cleared at the frame
								// equal to MAX_EFF_CHAR_CNT. The board is rebuilt at 150, and the
								// loop restarts at 170.
								MonoSingleton<BM_cAppController>.Instance.m_bTutorialShow = true;
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == MAX_EFF_CHAR_CNT)
							{
								MonoSingleton<BM_cAppController>.Instance.m_bTutorialShow = false;
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 150)
							{
								BM_Tuto3();
								BM_RemoveAllCookie();
								BM_SettingCreateCookie();
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 170)
							{
								MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt = 0;
							}
							if (!MonoSingleton<BM_cAppController>.Instance.m_bTutorialReplay)
							{
								bPlayGame = true;
								yield break;
							}
							break;
					}
					break;
				case 13:
					switch (iIndex)
					{
						case 0:
							// swap
							if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 30)
							{
								// The clip panel narrows to the swap area, origin (-196.1, -222)
								// and size 170.2 x 244.2, while the move plays. It widens back to
								// the full board at frame 50.
								cTutoTalk.SetClipPanel(new Vector2(fStartTileX + (37.0f * 2.7f), fStartTileY - (37.0f * 12.0f)), new Vector2(37.0f * 4.6f, 37.0f * 6.6f));
								BM_Process_MoveCookie(8, 5, 8, 4);
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 35) bPlayGame = false;
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 50)
							{
								cTutoTalk.SetClipPanel(new Vector2(fStartTileX - (37.0f * 3.0f), fStartTileY + (37.0f * 0.6f)), new Vector2(37.0f * 21.4f, 37.0f * 19.4f));
								bPlayGame = true;
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 100)
							{
								MonoSingleton<BM_cAppController>.Instance.m_bTutorialShow = true;
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == MAX_EFF_CHAR_CNT)
							{
								MonoSingleton<BM_cAppController>.Instance.m_bTutorialShow = false;
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 150)
							{
								BM_Tuto3();
								BM_RemoveAllCookie();
								BM_SettingCreateCookie();
								// The panel is narrowed again after the rebuild, so the next loop
								// starts focused on the swap cells.
								cTutoTalk.SetClipPanel(new Vector2(fStartTileX + (37.0f * 2.7f), fStartTileY - (37.0f * 12.0f)), new Vector2(37.0f * 4.6f, 37.0f * 6.6f));
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 170)
							{
								MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt = 0;
							}
							if (!MonoSingleton<BM_cAppController>.Instance.m_bTutorialReplay)
							{
								bPlayGame = true;
								yield break;
							}
							break;
					}
					break;
				case 14:
					switch (iIndex)
					{
						case 0:
							// move
							if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 30)
							{
								// Frames 30 to 36 each shift the stone piece by -10 in X. At frame
								// 30 the shift happens only when m_bStonePuz is set and
								// BM_CheckTouchStonePuz(5,6) is positive; frames 31 to 36 shift
								// unconditionally. BM_DoneMoving ends the drag at frame 37. Frames
								// 60 to 67 repeat this with +10 in Y.
								if (m_bStonePuz && BM_CheckTouchStonePuz(5, 6) > 0)		BM_MovingStonePuzObj(-10, 0);
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt > 30 && MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt < 37)		BM_MovingStonePuzObj(-10, 0);
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 37)		BM_DoneMoving();
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 60)
							{
								if (m_bStonePuz && BM_CheckTouchStonePuz(4, 5) > 0)			BM_MovingStonePuzObj(0, 10);
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt > 60 && MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt < 67)		BM_MovingStonePuzObj(0, 10);
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 67)		BM_DoneMoving();
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 100) bPlayGame = false;
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 150)
							{
								// This variant reloads the map concept data instead of removing
								// and recreating cookies. bPlayGame stays false from frame 100
								// until the restart at frame 170.
								BM_Tuto3();
								BM_SettingMapConceptData();
							}
							else if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt == 170)
							{
								bPlayGame = true;
								MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt = 0;
							}
							if (!MonoSingleton<BM_cAppController>.Instance.m_bTutorialReplay)
							{
								bPlayGame = true;
								yield break;
							}
							break;
					}
					break;
				case 16:
					// This case checks for exit before touching the panel. The panel toggles every
					// 30 frames between (-370, 162.8) and (-370, -296), both 111 by 96.2.
					if (!MonoSingleton<BM_cAppController>.Instance.m_bTutorialReplay)
						yield break;
					if (MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt % 30 == 0)
					{
						if ((MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt / 30) % 2 == 0)
							cTutoTalk.SetClipPanel(new Vector2(fStartTileX - 74.0f, fStartTileY - 59.2f), new Vector2(111.0f, 96.2f));
						else
							cTutoTalk.SetClipPanel(new Vector2(fStartTileX - 74.0f, fStartTileY - (37.0f * 14.0f)), new Vector2(111.0f, 96.2f));
					}

					break;
			}

			// Shared with the touch coroutine's counter style: one increment per frame, then a
			// wait of one frame.
			MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt++;
			yield return null;
		}
	}

	/// <summary>
	/// iKind 0 destroys every milk object and empties the list. Any other kind removes only those
	/// entries whose ix or iy falls outside the 10x10 window starting at (m_iStartTile1,
	/// m_iStartTile2), so iy must lie within m_iStartTile2 to m_iStartTile2 + 9. Entries with a
	/// null goMilkObj are kept whatever their position.
	/// </summary>
	private void BM_AllClearSpreadMilk(int iKind)
	{
		if(iKind == 0)		// MILK ALL CLEAR
		{
			for(int i=0; i<m_lSpreadMilk.Count; i++)
			{
				if(m_lSpreadMilk[i].goMilkObj != null)		Destroy(m_lSpreadMilk[i].goMilkObj);
			}
			m_lSpreadMilk.Clear();
		}
		else
		{
			for(int i=0; i<m_lSpreadMilk.Count; i++)
			{
				if(m_lSpreadMilk[i].goMilkObj != null)
				{
					if(m_lSpreadMilk[i].iy < m_iStartTile2 || m_lSpreadMilk[i].iy > m_iStartTile2 + 9 || m_lSpreadMilk[i].ix < m_iStartTile1 || m_lSpreadMilk[i].ix > m_iStartTile1 + 9)
					{
						Destroy(m_lSpreadMilk[i].goMilkObj);
						m_lSpreadMilk.Remove(m_lSpreadMilk[i]);
						// Removing an entry shifts the later ones down. Setting i to -1 makes the
						// i++ restart the scan at 0, so no entry is skipped, at the cost of
						// rescanning the whole list after each removal.
						i = -1;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The milk is cleared first, before the map is reloaded. Layer 4 is hidden on every block of
	/// the m_iMapSizeH by m_iMapSizeW grid. Ingame objects are destroyed and the list is emptied.
	/// Map and effect data are then reloaded, the milk flags are reset, and spreading restarts for
	/// both the current index and the secondary index.
	/// </summary>
	private void BM_Tuto3()
	{
		// SETTING MILK RELATED SCRIPT
		BM_AllClearSpreadMilk(0);
		// SETTING MILK RELATED SCRIPT

		// TILE LAYER CLEAR
		int nLayerNum = 4;
		for (int hi = 0; hi < m_iMapSizeH; hi++)
		{
			for (int wi = 0; wi < m_iMapSizeW; wi++)
			{
				m_asBlockObj[hi, wi].atrLayer[nLayerNum].gameObject.SetActive(false);
			}
		}

		for (int i = 0; i < m_lIngameObj.Count; i++)
		{
			if (m_lIngameObj[i] != null)
				Destroy(m_lIngameObj[i]);
		}
		m_lIngameObj.Clear();
		BM_SettingMapData();
		BM_SetEfDataAfterLoad();

		// SETTING MILK RELATED SCRIPT
		m_bCheckMixMilk = false;
		m_bCheckStartSpreadMilk = false;
        bSpreadMilk = false;
		BM_StartSpreadMilk(m_iCurMilkIndex);
		BM_StartSpreadMilk(m_iCurSucMilkIndex);
		// SETTING MILK RELATED SCRIPT
	}
	
	private void BM_StartSpreadMilk(int iMilkIdx)
	{
		int a48Kind;

        // Kind 0 belongs to m_iCurMilkIndex and kind 1 to anything else. If both current indices
        // are equal, both calls in BM_Tuto3 fill kind 0.
        if (m_iCurMilkIndex == iMilkIdx) a48Kind = 0; else a48Kind = 1;

		// The scan covers an 11x11 area: one cell of margin on each side of the 10x10 window. For
		// example, m_iStartTile2 = 5 scans rows 4 through 14. m_iStartTile1 and m_iStartTile2 must
		// therefore be at least 1 for the indices to stay in range.
		for (int hi = m_iStartTile2 - 1; hi < m_iStartTile2 + 9  + 1; hi++)
		{
			for (int wi = m_iStartTile1 - 1; wi < m_iStartTile1 + 9  + 1; wi++)
			{
				// A cell is marked 3 only when its i3K_1 is positive and equals iMilkIdx. Every
				// other cell is reset to 0, so an iMilkIdx of 0 or below leaves this kind's grid
				// all zeros.
				if (m_asTile[hi, wi].i3K_1 > 0 && iMilkIdx == m_asTile[hi, wi].i3K_1)	m_aiCheckSpreadMilk[a48Kind, hi, wi] = 3;
				else																	m_aiCheckSpreadMilk[a48Kind, hi, wi] = 0;
			}
		}

        // When the previous map's move type is 1, kind 0 keeps its 3 marks but no objects are
        // created for it.
        if (a48Kind == 0 && m_iIngameMapNum > 0 && m_aiIngameMoveType[m_iIngameMapNum - 1] == 1)    return;
        
        for (int hh = m_iStartTile2 - 1; hh < m_iStartTile2 + 9  + 1; hh++)
        {
            for (int ww = m_iStartTile1 - 1; ww < m_iStartTile1 + 9  + 1; ww++)
            {
                if (m_asTile[hh, ww].i3K_1 == 0) continue;

                // Each marked cell is lowered from 3 to 1 and gets a milk object whose source and
                // destination are the same cell.
                if (m_aiCheckSpreadMilk[a48Kind, hh, ww] >= 3)
                {
                    m_aiCheckSpreadMilk[a48Kind, hh, ww] = 1;

                    BM_CreateSpreadMilkObj(hh, ww, hh, ww, a48Kind, m_asTile[hh, ww].i3K_1, 0, 0);
		        }
		    }
		}
	}

}

/*
 * Drives the mission part of the in-game UI: a countdown popup that pauses play, the row of
 * mission slot icons built from stage data, per-mission counters, the score gauges with their star
 * thresholds, animation setup for the popups, and result-screen characters. SetMissionImage fills
 * arrgoMissionSlotSet; after a short Invoke delay, InvokeSetMissionPos activates the slots and
 * records their positions in arrv3MissionSlot, which TransformMissionObject later reads as fly-to
 * targets. LoadAnimationClips must run before TweenMissionTimeReady or the result popups are used,
 * because it creates the Animation components and clip fields those methods play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class BM_cUI_Ingame : MonoSingleton<BM_cUI_Ingame>
{
	// 타임 라임 {3, 2, 1}
	public System.Collections.IEnumerator TweenMissionTimeReady(int iTimeCnt)
	{
		// 타임제 감소 정지
		BM_cGameController.Instance.bPlayGame = false;
		
		// Looks the countdown sprite up by hierarchy path, so renaming or moving these children
		// under goMissionTimeReady breaks the lookup.
		UISprite lbTimeView = goMissionTimeReady.transform.FindChild("Baloon/Mission_Pop_Baloon_01/CountNum").GetComponent<UISprite>();

		// 타임제 레이블 숨김.
		lbTimeView.enabled = false;

		// The popup is activated before its queued clips are played, so they run on a visible
		// object.
		goMissionTimeReady.SetActive(true);

		// 팝업 등장
		goMissionTimeReady.GetComponent<Animation>().PlayQueued(clSucFailCharPopupOpen.name);

		// PlayQueued returns at once; waiting for the clip length keeps the balloon from opening
		// until the popup has finished appearing.
		yield return new WaitForSeconds(clSucFailCharPopupOpen.length);

		// GetChild(1) is expected to be the "Baloon" child that LoadAnimationClips gave the
		// balloon open and close clips; changing the child order would play on the wrong object.
		goMissionTimeReady.transform.GetChild(1).GetComponent<Animation>().PlayQueued(clBaloonOpen.name);

		yield return new WaitForSeconds(clBaloonOpen.length);

		// 타임제 레이블 표시.
		lbTimeView.enabled = true;
		// Frame "3" is set before the timed loop begins so the label never shows a stale frame
		// when it is first enabled.
		lbTimeView.spriteName = "Count_time_3";
		// 3초.
		int iCntTime = iTimeCnt + 1;
		// The countdown uses wall-clock time, so Time.timeScale does not affect it. Trace with
		// iTimeCnt = 3: the target is now + 4 s. On the first frame about 3.98 s remain, iLeft is
		// 3 and differs from 4, so frame 3 is shown with sound 411. Frames 2 and 1 follow about a
		// second apart, and then 0 ends the loop.
		System.DateTime targetTime = System.DateTime.Now.AddSeconds(iCntTime);
		while (iCntTime > 0)
		{
			System.TimeSpan sTimeSpan = targetTime - System.DateTime.Now;
			// The cast truncates toward zero, so the last partial second reads as 0, and any small
			// overshoot past the target also reads as 0.
			int iLeft = (int)sTimeSpan.TotalSeconds;
			// The loop yields once per frame and reacts only when the whole-second value changes,
			// so each frame and sound plays once.
			yield return null;
			if (iLeft != iCntTime)
			{
				iCntTime = iLeft;
				// Cases 1 to 3 swap the digit sprite and play its sound. The final 0, and any
				// other value, falls to default, which hides the label.
				switch (iCntTime)
				{
					case 1:
					{
						lbTimeView.spriteName = "Count_time_1";
						BM_cAppController.Instance.BM_PlaySoundEf(413);
					}
					break;
					case 2:
					{
						lbTimeView.spriteName = "Count_time_2";
						BM_cAppController.Instance.BM_PlaySoundEf(412);
					}
					break;
					case 3:
					{
						lbTimeView.spriteName = "Count_time_3";
						BM_cAppController.Instance.BM_PlaySoundEf(411);
					}
					break;
					default:
					{
						lbTimeView.enabled = false;
					}
					break;
				}
			}
		}

		// Closing runs in reverse of opening: the balloon first, then the popup, each waited out
		// for its clip length.
		goMissionTimeReady.transform.GetChild(1).GetComponent<Animation>().PlayQueued(clBaloonOff.name);

		yield return new WaitForSeconds(clBaloonOff.length);

		goMissionTimeReady.GetComponent<Animation>().PlayQueued(clSucFailCharPopupOff.name);

		yield return new WaitForSeconds(clSucFailCharPopupOff.length);

		// The popup is deactivated only after both closing clips have had their full length.
		goMissionTimeReady.SetActive(false);

		// 타임제 감소 시작
		BM_cGameController.Instance.bPlayGame = true;
		// Play resumes through bPlayGame before this sound and the tutorial checks, so anything
		// they trigger sees the game running.
		BM_cAppController.Instance.BM_PlaySoundEf(414);

		// 튜토리얼 종료.
		BM_cGameController.Instance.BM_CheckTutoStart(6);
		// The tutorial check runs for both 6 and 14, in that order, once per completed countdown.
		BM_cGameController.Instance.BM_CheckTutoStart(14);
		yield break;
	}

	// 특정 UI 인덱스의 월드 포지션을 반환.
	public Vector3 TransformUIObjectPosition(int iObjIndex)
	{
		// Only indexes 10 (the move-count label) and 20 (the time gauge) give real world
		// positions. Every other index, including 0, 11 and 21, returns Vector3.zero.
		switch (iObjIndex)
		{
			// CP
			case (0):
			{
				return Vector3.zero;
			}
			// 이동 횟수
			case (10):
			{
				return lbCurMove.transform.position;
			}
			// 이동 제한 스코어 게이지.
			case (11):
			{
				return Vector3.zero;
			}
			// 시간제한 바 게이지
			case (20):
			{
				return cTimeGauge.transform.position;
			}
			// 시간제한 스코어 게이지.
			case (21):
			{
				return Vector3.zero;
			}
			default:
			{
				return Vector3.zero;
			}
		}
	}

	// worldPosition을 기반으로 미션 스프라이트 오브젝트 이동.
	public GameObject TransformMissionObject(out Vector3 worldPosition, int idxSprite, int iGridIndex, bool bCookieSprite = false)
	{
		// Each call clones a new mission object, and the caller owns it; nothing here keeps a
		// reference to it.
		GameObject go = Instantiate(goMissionObject) as GameObject;
		UI2DSprite uiSpriteComp = go.GetComponent<UI2DSprite>();
		// bCookieSprite picks which sprite array idxSprite indexes, so idxSprite must be in range
		// for that array.
		if (bCookieSprite)
		{
			uiSpriteComp.sprite2D = BM_cGameController.Instance.m_asprCookies[idxSprite];
		}
		else
		{
			uiSpriteComp.sprite2D = BM_cGameController.Instance.m_asprBlocks[idxSprite];
		}
		// MakePixelPerfect sizes the sprite to its native pixel size before it is placed.
		uiSpriteComp.MakePixelPerfect();

		// The clone starts at the origin of trIngameEvent, with unit scale.
		go.transform.parent = this.trIngameEvent;
		go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		go.transform.localPosition = Vector3.zero;
		// Despite the parameter name, arrv3MissionSlot holds positions in trIngameEvent local
		// space, because InvokeSetMissionPos stores them through InverseTransformPoint. It is the
		// same space as the clone's localPosition. iGridIndex must name a slot that
		// InvokeSetMissionPos has already recorded.
		worldPosition = arrv3MissionSlot[iGridIndex];

		return go;
	}

	/// <summary>
	/// 현재 미션 & 현재 관련 카운트 
	/// </summary>
	/// <param name="iMissionIndex">Mission index.</param>
	/// <param name="iCount">Count.</param>
	public void BM_SetCountNum(int iMissionIndex, int iCount)
	{
		// In tutorial mode nothing changes here, not even the slot animation.
		if (BM_cAppController.Instance.m_bTutorial)
			return;

		// The bump animation plays on every update, whether or not the count changed.
		BM_PlayMissionAni(iMissionIndex);

		// The slot at iMissionIndex must exist; FindChild on a missing slot would throw.
		arrgoMissionSlotSet[iMissionIndex].transform.FindChild("LeftCount").GetComponent<BM_cUILabel>().strText = iCount.ToString();
		// At zero or below the label is replaced by a check mark. Sound 6 plays on every such
		// call, not only the first.
		if (iCount <= 0)
		{
			BM_cAppController.Instance.BM_PlaySoundEf(6);
			arrgoMissionSlotSet[iMissionIndex].transform.FindChild("Check").gameObject.SetActive(true);
			arrgoMissionSlotSet[iMissionIndex].transform.FindChild("LeftCount").gameObject.SetActive(false);
		}
	}

	//미션 스프라이트중 해당 스프라이트 애니메이션 실행
	public void BM_PlayMissionAni(int iIndex)
	{
		// Plays the clip that BM_CreateMissionObj registered, so it only works on slots built by
		// that method.
		arrgoMissionSlotSet[iIndex].GetComponent<Animation>().Play(BM_cGameController.Instance.m_MissionanimClip.name);
	}

	/// <summary>
	/// Builds one mission slot: it clones goMissionType, sets the icon, parents it to the slot
	/// grid, and adds an Animation with the shared mission clip that does not play on its own.
	/// </summary>
	private void BM_CreateMissionObj(int iIndex, string strSpriteName, int iCnt)
	{
		arrgoMissionSlotSet[iIndex] = Instantiate(goMissionType) as GameObject;
		arrgoMissionSlotSet[iIndex].GetComponent<UISprite>().spriteName = strSpriteName;
		arrgoMissionSlotSet[iIndex].transform.parent = trMissionSlot;
		arrgoMissionSlotSet[iIndex].AddComponent<Animation>();
		arrgoMissionSlotSet[iIndex].GetComponent<Animation>().AddClip(BM_cGameController.Instance.m_MissionanimClip, BM_cGameController.Instance.m_MissionanimClip.name);
		arrgoMissionSlotSet[iIndex].GetComponent<Animation>().playAutomatically = false;
		// A count of zero or less means an icon-only slot, so the count label is hidden. Otherwise
		// the label shows the count at font size 24.
		if (iCnt <= 0)
		{
			arrgoMissionSlotSet[iIndex].transform.FindChild("LeftCount").gameObject.SetActive(false);
		}
		else
		{
			BM_cUILabel lbCount = arrgoMissionSlotSet[iIndex].transform.FindChild("LeftCount").GetComponent<BM_cUILabel>();
			lbCount.iFontSize = 24;
			lbCount.strText = iCnt.ToString();
		}
		// Slots stay inactive until InvokeSetMissionPos turns them on after the grid has laid them
		// out.
		arrgoMissionSlotSet[iIndex].SetActive(false);
	}

	// 현재 미션 관련 이미지 초기화 
	private void ClearMissionItem(GameObject[] ar_goMission)
	{
		// cellWidth is reset to 75 on every clear, so the +10 added in the default branch of
		// SetMissionImage does not pile up across stages.
		UIGrid grid = trMissionSlot.GetComponent<UIGrid>();
		grid.cellWidth = 75.0f;
		// Children are walked from last to first because DestroyImmediate removes each one at
		// once, which would shift the indexes of later children in a forward loop.
		for (int i = trMissionSlot.childCount - 1; i >= 0; i--)
		{
			if (trMissionSlot.GetChild(i).gameObject != null)
				NGUITools.DestroyImmediate(trMissionSlot.GetChild(i).gameObject);
			// Clears the array entry at the same index as each destroyed child, as far as the
			// array length allows.
			if (i < ar_goMission.Length)
				ar_goMission[i] = null;
		}
		// Reposition lays out the now-empty grid.
		grid.Reposition();
	}

	//미션 별 스프라이트 이미지 설정 
	public void SetMissionImage()
	{
		// PVP 일 때는 미션 관련 로직 무시 
		if (BM_cGameController.Instance.m_iPVPStage > 0)
			return;

		// Both arrays are sized by iMaxMissionObjNum, while the per-slot switches below fill only
		// indexes 0 to 4.
		string[] strMission = new string[iMaxMissionObjNum]; // 미션  
		int[] m_iMaxMissionObj = new int[iMaxMissionObjNum];
		int m_iMissionType = 0;
		// sGameManager is a field shared with SetPopup and holds the current stage's record.
		sGameManager = BM_cAppController.Instance.m_asGameManager[BM_cGameController.Instance.m_iIngameStageNum];


		// 미션 & 관련 텍스트 클리어 
		ClearMissionItem(arrgoMissionSlotSet);

		// iMissionKind chooses where the slot icons come from. Kinds not listed here create no
		// slots.
		switch (sGameManager.iMissionKind)
		{
			case 0:
			{
				// Boss Stage일 때, 수집해야하는 쿠키만 미션에 표시 
				BM_cGameController._sIngameBossChar sbossChar = BM_cGameController.Instance.sIngameBossChar;
				// Boss kind: slot i shows the boss's i-th attack cookie. Slot 4 is forced to -1,
				// and the first negative value stops the loop, so at most four slots appear and
				// all have hidden counts.
				for (int i = 0; i < m_iMaxMissionObj.Length; i++)
				{
					switch (i)
					{
						case 0:
							m_iMaxMissionObj[i] = sbossChar.sCharStat.iAttCookieNum_01;
							break;
						case 1:
							m_iMaxMissionObj[i] = sbossChar.sCharStat.iAttCookieNum_02;
							break;
						case 2:
							m_iMaxMissionObj[i] = sbossChar.sCharStat.iAttCookieNum_03;
							break;
						case 3:
							m_iMaxMissionObj[i] = sbossChar.sCharStat.iAttCookieNum_04;
							break;
						case 4:
							m_iMaxMissionObj[i] = -1; // 5번째 쿠키는 존재하지 않음.
							break;
					}
					if (m_iMaxMissionObj[i] < 0)
					{
						strMission[i] = string.Empty;
						break;
					}

					strMission[i] = BM_cAppController.Instance.StrbString("C00", m_iMaxMissionObj[i]);	//해당 스프라이트명
					BM_CreateMissionObj(i, strMission[i], 0);
				}
			}
			break;

			case 1:
			{
				m_iMissionType = 0;
				// Negative iType entries are skipped with continue, and m_iMissionType packs the
				// rest into consecutive slots. For example, iType1 = 3, iType2 = -1 and iType3 = 7
				// give slot 0 the "m1_" icon for 3 and slot 1 the icon for 7.
				for (int i = 0; i < m_iMaxMissionObj.Length; i++)
				{
					switch (i)
					{
						case 0:
							m_iMaxMissionObj[i] = sGameManager.iType1;
							break;
						case 1:
							m_iMaxMissionObj[i] = sGameManager.iType2;
							break;
						case 2:
							m_iMaxMissionObj[i] = sGameManager.iType3;
							break;
						case 3:
							m_iMaxMissionObj[i] = sGameManager.iType4;
							break;
						case 4:
							m_iMaxMissionObj[i] = sGameManager.iType5;
							break;
					}
					if (m_iMaxMissionObj[i] < 0)
					{
						strMission[i] = string.Empty;
						continue;
					}

					strMission[m_iMissionType]
						= BM_cAppController.Instance.StrbString(
							"m1_", m_iMaxMissionObj[i]);

					BM_CreateMissionObj(m_iMissionType, strMission[m_iMissionType], 0);
					m_iMissionType++;
				}
			}
			break;
			case 2:
			{
				m_iMissionType = 0;
				// iNum4 is read as decimal digits, lowest first. For iNum4 = 321 the digits are 1,
				// 2, 3, 0, 0, giving slots "2M_001", "2M_001_A" and "2M_001_B"; zero and 6 to 9
				// match no case and create no slot.
				for (int i = 0; i < m_iMaxMissionObj.Length; i++)
				{
					switch (i)
					{
						case 0:
							m_iMaxMissionObj[i] = sGameManager.iNum4 % 10;
							break;
						case 1:
							m_iMaxMissionObj[i] = (sGameManager.iNum4 / 10) % 10;
							break;
						case 2:
							m_iMaxMissionObj[i] = (sGameManager.iNum4 / 100) % 10;
							break;
						case 3:
							m_iMaxMissionObj[i] = (sGameManager.iNum4 / 1000) % 10;
							break;
						case 4:
							m_iMaxMissionObj[i] = (sGameManager.iNum4 / 10000) % 10;
							break;
					}

					// In C#, the remainder of a negative number is negative, so iNum4 = -1 gives
					// -1 in position 0, which is shown like 1. Higher positions then give 0 and
					// are skipped. The counts use m_aiCurMissionCnt at the digit position i, not
					// at the packed slot index.
					switch (m_iMaxMissionObj[i])
					{
						case -1:
						case 1:
							BM_CreateMissionObj(m_iMissionType++, "2M_001", BM_cGameController.Instance.m_aiCurMissionCnt[i]);

							break;
						case 2:
							BM_CreateMissionObj(m_iMissionType++, "2M_001_A", BM_cGameController.Instance.m_aiCurMissionCnt[i]);
							break;
						case 3:
							BM_CreateMissionObj(m_iMissionType++, "2M_001_B", BM_cGameController.Instance.m_aiCurMissionCnt[i]);
							break;
						case 4:
							BM_CreateMissionObj(m_iMissionType++, "2M_001_C", BM_cGameController.Instance.m_aiCurMissionCnt[i]);
							break;
						case 5:
							BM_CreateMissionObj(m_iMissionType++, "2M_001_D", BM_cGameController.Instance.m_aiCurMissionCnt[i]);
							break;
					}
				}
			}
			break;
			case 3:
			{
				m_iMissionType = 0;
				// Same digit decoding as kind 2, with the "4B_004" icon family.
				for (int i = 0; i < m_iMaxMissionObj.Length; i++)
				{
					switch (i)
					{
						case 0:
							m_iMaxMissionObj[i] = sGameManager.iNum4 % 10;
							break;
						case 1:
							m_iMaxMissionObj[i] = (sGameManager.iNum4 / 10) % 10;
							break;
						case 2:
							m_iMaxMissionObj[i] = (sGameManager.iNum4 / 100) % 10;
							break;
						case 3:
							m_iMaxMissionObj[i] = (sGameManager.iNum4 / 1000) % 10;
							break;
						case 4:
							m_iMaxMissionObj[i] = (sGameManager.iNum4 / 10000) % 10;
							break;
					}
					switch (m_iMaxMissionObj[i])
					{
						case -1:
						case 1:
							BM_CreateMissionObj(m_iMissionType++, "4B_004", BM_cGameController.Instance.m_aiCurMissionCnt[i]);
							break;
						case 2:
							BM_CreateMissionObj(m_iMissionType++, "4B_004_A", BM_cGameController.Instance.m_aiCurMissionCnt[i]);
							break;
						case 3:
							BM_CreateMissionObj(m_iMissionType++, "4B_004_B", BM_cGameController.Instance.m_aiCurMissionCnt[i]);
							break;
						case 4:
							BM_CreateMissionObj(m_iMissionType++, "4B_004_C", BM_cGameController.Instance.m_aiCurMissionCnt[i]);
							break;
						case 5:
							BM_CreateMissionObj(m_iMissionType++, "4B_004_D", BM_cGameController.Instance.m_aiCurMissionCnt[i]);
							break;
					}
				}
			}
			break;
			case 4:
			{
				// Single slot carrying the maximum cheese count.
				BM_CreateMissionObj(0, "4B_007", BM_cGameController.Instance.m_iMaxCheeseCnt);
			}
			break;
			case 5:
			{
				m_iMissionType = 0;
				int iCnt = 0;
				// Each iType divided by 100 gives a cookie number, shown as "C" with three
				// zero-padded digits (for example 1203 gives 12, then "C012"). The first value
				// below 1 stops the loop, so later types are ignored.
				for (int i = 0; i < 5; i++)
				{
					switch (i)
					{
						case 0:
							iCnt = sGameManager.iType1 / 100;
							break;
						case 1:
							iCnt = sGameManager.iType2 / 100;
							break;
						case 2:
							iCnt = sGameManager.iType3 / 100;
							break;
						case 3:
							iCnt = sGameManager.iType4 / 100;
							break;
						case 4:
							iCnt = sGameManager.iType5 / 100;
							break;
					}
					if (iCnt < 1)
						break;

					BM_CreateMissionObj(m_iMissionType++,
											BM_cAppController.Instance.StrbString("C", iCnt.ToString("D3")),
											BM_cGameController.Instance.m_aiCurMissionCnt[i]);
				}
			}
			break;
			case 6:
			{
				// Single slot carrying m_iMaxMissionCnt.
				BM_CreateMissionObj(0, "2M_011", BM_cGameController.Instance.m_iMaxMissionCnt);

			}
			break;
			case 7:
			{
				m_iMissionType = 0;
				// Same digit decoding as kind 2, with "m7_0N" icons. The counts are 0, so the
				// labels stay hidden.
				for (int i = 0; i < m_iMaxMissionObj.Length; i++)
				{
					switch (i)
					{
						case 0:
							m_iMaxMissionObj[i] = sGameManager.iNum4 % 10;
							break;
						case 1:
							m_iMaxMissionObj[i] = (sGameManager.iNum4 / 10) % 10;
							break;
						case 2:
							m_iMaxMissionObj[i] = (sGameManager.iNum4 / 100) % 10;
							break;
						case 3:
							m_iMaxMissionObj[i] = (sGameManager.iNum4 / 1000) % 10;
							break;
						case 4:
							m_iMaxMissionObj[i] = (sGameManager.iNum4 / 10000) % 10;
							break;
					}

					switch (m_iMaxMissionObj[i])
					{
						case -1:
						case 1:
							BM_CreateMissionObj(m_iMissionType++, "m7_01", 0);
							break;
						case 2:
							BM_CreateMissionObj(m_iMissionType++, "m7_02", 0);
							break;
						case 3:
							BM_CreateMissionObj(m_iMissionType++, "m7_03", 0);
							break;
						case 4:
							BM_CreateMissionObj(m_iMissionType++, "m7_04", 0);
							break;
						case 5:
							BM_CreateMissionObj(m_iMissionType++, "m7_05", 0);
							break;
					}
				}
			}
			break;
		}

		// 다음 미션 표시 
		switch (sGameManager.iMissionKind)
		{
			// 쿠키 미션 
			case 1:
			case 2:
			case 3:
			{
				// For kinds 1 to 3, a slot shows its "Next" marker only when the following slot
				// exists, and the last index never shows it. Every built slot has its check mark
				// hidden.
				for (int i = 0; i < m_iMaxMissionObj.Length; i++)
				{
					if (arrgoMissionSlotSet[i] != null)
					{
						if (i < m_iMaxMissionObj.Length - 1)
						{
							if (arrgoMissionSlotSet[i + 1] != null)
							{
								arrgoMissionSlotSet[i].transform.FindChild("Next").gameObject.SetActive(true);
							}
							else
							{
								arrgoMissionSlotSet[i].transform.FindChild("Next").gameObject.SetActive(false);
							}
						}
						else
						{
							arrgoMissionSlotSet[i].transform.FindChild("Next").gameObject.SetActive(false);
						}
						arrgoMissionSlotSet[i].transform.FindChild("Check").gameObject.SetActive(false);
					}
				}
			}
			break;
			case 5:
			case 6:
			{
				// This loop covers only the m_iMissionType packed slots and sets "Next" from the
				// sign of iNum4.
				for (int i = 0; i < 5; i++)
				{
					if (i > m_iMissionType - 1)
						break;
					if (sGameManager.iNum4 > -1)
					{
						arrgoMissionSlotSet[i].transform.FindChild("Next").gameObject.SetActive(false);
					}
					else
					{
						arrgoMissionSlotSet[i].transform.FindChild("Next").gameObject.SetActive(true);
					}

				}

				// This second pass sets "Next" again on the same non-null slots, so its result
				// stands: "Next" shows only when a later slot exists and iNum4 is negative. For
				// kind 6 only slot 0 exists, so its marker ends up hidden.
				for (int i = 0; i < m_iMaxMissionObj.Length; i++)
				{
					if (arrgoMissionSlotSet[i] != null)
					{
						if (i < m_iMaxMissionObj.Length - 1)
						{
							if (arrgoMissionSlotSet[i + 1] != null && sGameManager.iNum4 < 0)
							{
								arrgoMissionSlotSet[i].transform.FindChild("Next").gameObject.SetActive(true);
							}
							else
							{
								arrgoMissionSlotSet[i].transform.FindChild("Next").gameObject.SetActive(false);
							}
						}
						else
						{
							arrgoMissionSlotSet[i].transform.FindChild("Next").gameObject.SetActive(false);
						}
						arrgoMissionSlotSet[i].transform.FindChild("Check").gameObject.SetActive(false);
					}
				}
			}
			break;

			default:
			{
				// Kinds 0, 4 and 7 get wider cells. ClearMissionItem resets the width at the start
				// of each call.
				trMissionSlot.GetComponent<UIGrid>().cellWidth += 10.0f;
				// Both branches hide "Next", so no slot these kinds build shows the marker.
				for (int i = 0; i < m_iMaxMissionObj.Length - 1; i++)
				{
					if (arrgoMissionSlotSet[i] != null)
					{
						if (arrgoMissionSlotSet[i + 1] != null)
						{
							arrgoMissionSlotSet[i].transform.FindChild("Next").gameObject.SetActive(false);
						}
						else
						{
							arrgoMissionSlotSet[i].transform.FindChild("Next").gameObject.SetActive(false);
						}
						arrgoMissionSlotSet[i].transform.FindChild("Check").gameObject.SetActive(false);
					}
				}
			}
			break;
		}

		// Enabling the grid and delaying the position read by 0.01 s gives the grid time to place
		// the slots before InvokeSetMissionPos measures them.
		trMissionSlot.GetComponent<UIGrid>().enabled = true;
		Invoke("InvokeSetMissionPos", 0.01f);
	}
	private void InvokeSetMissionPos()
	{
		// arrv3MissionSlot must be at least as long as arrgoMissionSlotSet, since both use the
		// same index.
		for (int i = 0; i < arrgoMissionSlotSet.Length; i++)
		{
			if (arrgoMissionSlotSet[i] == null)
				continue;

			arrgoMissionSlotSet[i].SetActive(true);
			// The slot's position is converted into trIngameEvent local space.
			// TransformMissionObject returns this value, and the effect below uses it cast to
			// whole numbers.
			arrv3MissionSlot[i] = trIngameEvent.InverseTransformPoint(arrgoMissionSlotSet[i].transform.position);
			StartCoroutine(BM_cGameController.Instance.BM_CoStartInGameEf(
				70,
				null,
				-1,
				-1,
				(int)arrv3MissionSlot[i].x,
				(int)arrv3MissionSlot[i].y));
		}
	}
	/// <summary>
	/// 스테이지 시작 최초 게이지 
	/// </summary>
	/// <param name="fCurTimeValue">시간 제한 바 게이지 현재 값 </param>
	/// <param name="fMaxTimeValue">시간 제한 바 게이지 최대 값 </param>
	public void BM_FillGage(float fCurTimeValue = -1, float fMaxTimeValue = 0)
	{
		// Mode -1 draws both score gauges empty (score 0). Modes 0 and 1 draw them from the
		// current game score. Any other mode leaves them as they are. Both gauges are passed each
		// time, and BM_FillGage_Score skips whichever one is inactive.
		switch (iUIModeIdx)
		{
			// 턴제
			case -1:
				{
					BM_FillGage_Score(0, cMoveScoreGauge);
					BM_FillGage_Score(0, cTimeScoreGauge);

				}
				break;
			case 0://이동 
				{
					BM_FillGage_Score(BM_cGameController.Instance.m_iGameScore, cMoveScoreGauge);
					BM_FillGage_Score(BM_cGameController.Instance.m_iGameScore, cTimeScoreGauge);

				}
				break;
			case 1://시간 
				{
					BM_FillGage_Score(BM_cGameController.Instance.m_iGameScore, cMoveScoreGauge);
					BM_FillGage_Score(BM_cGameController.Instance.m_iGameScore, cTimeScoreGauge);
				}
				break;
		}
	}
	/// <summary>
	/// 시간 제한 바 게이지 
	/// </summary>
	/// <param name="curValue">현재 값 </param>
	/// <param name="MaxValue">최대 값 </param>
	public void BM_ReduceGage_Time(float curValue, float MaxValue)
	{
		// This is a plain ratio: 15 of 60 gives 0.25. A MaxValue of 0 gives Infinity or NaN
		// through float division rather than throwing.
		cTimeGauge.fillAmount = curValue / MaxValue;
	}

	/// <summary>
	/// 스코어 갱신 시 게이지 
	/// </summary>
	/// <param name="curValue">현재 값 </param>
	/// <param name="sprScoreGauge">스코어 게이지 </param>
	private void BM_FillGage_Score(int curValue, UISprite sprScoreGauge)
	{
		// 활성화 되어 있지 않으면 동작 안함.
		if (sprScoreGauge.gameObject.activeInHierarchy == false)
			return;
		
		// The score is mapped into a fill band from 0.3 to 0.7. With iMaxScore = 10000 and a score
		// of 5000, the fill is 0.3 + 0.5 × 0.4 = 0.5, and the fill is clamped to the band.
		float fMaxScore
			= BM_cAppController.Instance.m_asGameManager[BM_cGameController.Instance.m_iIngameStageNum].iMaxScore;
		float fValue = curValue;

		sprScoreGauge.fillAmount = 0.3f + ((fValue / fMaxScore) * 0.4f);

		if (sprScoreGauge.fillAmount < 0.3f)
		{
			sprScoreGauge.fillAmount = 0.3f;
		}
		if (sprScoreGauge.fillAmount > 0.7f)
		{
			sprScoreGauge.fillAmount = 0.7f;
		}

		//해당 스프라이트 값과 별 1개 해당 값 충돌 시 해당 별 on
		if (((sprScoreGauge.fillAmount - 0.3f) * 250.0f)
			> BM_cAppController.Instance.m_asGameManager[BM_cGameController.Instance.m_iIngameStageNum].iRank1
			&& arbOnStar[0] == false)
		{
			if (arbOnStar[0] == true)
				return;

			arbOnStar[0] = true;
			SwitchStar(0);
			++iGetStarCount;
		}
		if (((sprScoreGauge.fillAmount - 0.3f) * 250.0f)
			> BM_cAppController.Instance.m_asGameManager[BM_cGameController.Instance.m_iIngameStageNum].iRank2
			&& arbOnStar[1] == false)
		{
			if (arbOnStar[1] == true)
				return;

			arbOnStar[1] = true;
			SwitchStar(1);
			++iGetStarCount;
		}
		if (((sprScoreGauge.fillAmount - 0.3f) * 250.0f)
			> BM_cAppController.Instance.m_asGameManager[BM_cGameController.Instance.m_iIngameStageNum].iRank3
			&& arbOnStar[2] == false)
		{
			if (arbOnStar[2] == true)
				return;

			arbOnStar[2] = true;
			SwitchStar(2);
			++iGetStarCount;
		}
	}

	private void SwitchStar(int iStarIndex)
	{
		// Both the move-gauge star and the time-gauge star at the same index are switched on
		// together, so the two gauges stay in step. Each needs an Animation holding a "Score_Star"
		// clip.
		if (arGoScoreStar[iStarIndex].activeInHierarchy == false)
			arGoScoreStar[iStarIndex].SetActive(true);
		arGoScoreStar[iStarIndex].GetComponent<UISprite>().spriteName = strOnStarSpriteName;
		arGoScoreStar[iStarIndex].GetComponent<Animation>().Play("Score_Star");

		if (arGoTimeScoreStar[iStarIndex].activeInHierarchy == false)
			arGoTimeScoreStar[iStarIndex].SetActive(true);
		arGoTimeScoreStar[iStarIndex].GetComponent<UISprite>().spriteName = strOnStarSpriteName;
		arGoTimeScoreStar[iStarIndex].GetComponent<Animation>().Play("Score_Star");

		BM_cAppController.Instance.BM_PlaySoundEf(80);
	}
	private void LoadAnimationClips()
	{
		//팝업 오픈 및 팝업 오프 애니메이션 Load 
		clBottomOpen = Resources.Load<AnimationClip>("AnimationClip/" + "stage_open");
		// Resources.Load returns null for a missing clip, and the .name reads below would then
		// throw.
		clBottomOff = Resources.Load<AnimationClip>("AnimationClip/" + "stage_closed");
		clBottomAddOpen = Resources.Load<AnimationClip>("AnimationClip/" + "stage_1_open");
		clBottomAddOff = Resources.Load<AnimationClip>("AnimationClip/" + "stage_1_closed");

		// The balloon clips are shared by the ready, time-ready, success and fail balloons.
		clBaloonOpen = Resources.Load<AnimationClip>("AnimationClip/" + "InGame_Baloon_Open");
		clBaloonOff = Resources.Load<AnimationClip>("AnimationClip/" + "InGame_Baloon_closed");

		clCharPopupOpen = Resources.Load<AnimationClip>("AnimationClip/" + "InGame_cha_open");
		clCharPopupOff = Resources.Load<AnimationClip>("AnimationClip/" + "InGame_cha_closed");

		clSucFailCharPopupOpen = Resources.Load<AnimationClip>("AnimationClip/" + "InGame_Success_2");
		clSucFailCharPopupOff = Resources.Load<AnimationClip>("AnimationClip/" + "InGame_Success_1");

		// Animation Clip 설정 

		//인게임 준비 화면 스테이지 열릴 때 
		goMissionReady.AddComponent<Animation>();
		// Clips are registered under their own names because every caller plays them with
		// PlayQueued or Play by clip.name.
		goMissionReady.GetComponent<Animation>().AddClip(clCharPopupOpen, clCharPopupOpen.name);
		goMissionReady.GetComponent<Animation>().AddClip(clCharPopupOff, clCharPopupOff.name);
		goMissionReady.transform.FindChild("Mission_Pop_Baloon_01").gameObject.AddComponent<Animation>();
		goMissionReady.transform.FindChild("Mission_Pop_Baloon_01").GetComponent<Animation>().AddClip(clBaloonOpen, clBaloonOpen.name);
		goMissionReady.transform.FindChild("Mission_Pop_Baloon_01").GetComponent<Animation>().AddClip(clBaloonOff, clBaloonOff.name);

		//인게임 준비화면 OPEN , CLOSE 애니메이션 
		goSetting.AddComponent<Animation>();
		goSetting.GetComponent<Animation>().AddClip(clBottomOpen, clBottomOpen.name);
		goSetting.GetComponent<Animation>().AddClip(clBottomOff, clBottomOff.name);
		goSetting.GetComponent<Animation>().playAutomatically = false;

		//보너스 스테이지 시작전 준비 타임 이벤트
		goMissionTimeReady.transform.FindChild("Baloon").gameObject.AddComponent<Animation>();
		// This "Baloon" child is the object TweenMissionTimeReady reaches through GetChild(1).
		goMissionTimeReady.transform.FindChild("Baloon").GetComponent<Animation>().AddClip(clBaloonOpen, clBaloonOpen.name);
		goMissionTimeReady.transform.FindChild("Baloon").GetComponent<Animation>().AddClip(clBaloonOff, clBaloonOff.name);
		goMissionTimeReady.transform.FindChild("Baloon").GetComponent<Animation>().playAutomatically = false;
		goMissionTimeReady.AddComponent<Animation>();
		// The time-ready popup reuses the success-popup clips: "InGame_Success_2" opens it and
		// "InGame_Success_1" closes it.
		goMissionTimeReady.GetComponent<Animation>().AddClip(clSucFailCharPopupOpen, clSucFailCharPopupOpen.name);
		goMissionTimeReady.GetComponent<Animation>().AddClip(clSucFailCharPopupOff, clSucFailCharPopupOff.name);
		goMissionTimeReady.GetComponent<Animation>().playAutomatically = false;

		//스테이지 성공
		goMissionSuccess.AddComponent<Animation>();
		goMissionSuccess.GetComponent<Animation>().AddClip(clSucFailCharPopupOpen, clSucFailCharPopupOpen.name);
		goMissionSuccess.GetComponent<Animation>().AddClip(clSucFailCharPopupOff, clSucFailCharPopupOff.name);

		//스테이지 실패
		goMissionFail.AddComponent<Animation>();
		goMissionFail.GetComponent<Animation>().AddClip(clSucFailCharPopupOpen, clSucFailCharPopupOpen.name);
		goMissionFail.GetComponent<Animation>().AddClip(clSucFailCharPopupOff, clSucFailCharPopupOff.name);

		// 말풍선 성공시 날라감.
		goMissionSuccess.transform.FindChild("Mission_Pop_Baloon_01").gameObject.AddComponent<Animation>();
		goMissionSuccess.transform.FindChild("Mission_Pop_Baloon_01").GetComponent<Animation>().AddClip(clBaloonOpen, clBaloonOpen.name);
		goMissionSuccess.transform.FindChild("Mission_Pop_Baloon_01").GetComponent<Animation>().AddClip(clBaloonOff, clBaloonOff.name);

		// 말풍선 실패시 날라감.
		goMissionFail.transform.FindChild("Mission_Pop_Baloon_01").gameObject.AddComponent<Animation>();
		goMissionFail.transform.FindChild("Mission_Pop_Baloon_01").GetComponent<Animation>().AddClip(clBaloonOpen, clBaloonOpen.name);
		goMissionFail.transform.FindChild("Mission_Pop_Baloon_01").GetComponent<Animation>().AddClip(clBaloonOff, clBaloonOff.name);

		// 바텀 버튼.
		goStageSuccess.AddComponent<Animation>();
		goStageFail.AddComponent<Animation>();
		goStageSuccess.GetComponent<Animation>().AddClip(clBottomOpen, clBottomOpen.name);
		goStageSuccess.GetComponent<Animation>().AddClip(clBottomOff, clBottomOff.name);
		goStageFail.GetComponent<Animation>().AddClip(clBottomOpen, clBottomOpen.name);
		goStageFail.GetComponent<Animation>().AddClip(clBottomOff, clBottomOff.name);

		// 자동 재생 끔.
		goMissionReady.GetComponent<Animation>().playAutomatically = false;
		// Autoplay is turned off so the popups do not animate by themselves when they are
		// activated. goSetting and the time-ready objects were already set this way above.
		goMissionReady.transform.FindChild("Mission_Pop_Baloon_01").GetComponent<Animation>().playAutomatically = false;
		goMissionSuccess.GetComponent<Animation>().playAutomatically = false;
		goMissionSuccess.transform.FindChild("Mission_Pop_Baloon_01").GetComponent<Animation>().playAutomatically = false;
		goMissionFail.transform.FindChild("Mission_Pop_Baloon_01").GetComponent<Animation>().playAutomatically = false;
		goMissionFail.GetComponent<Animation>().playAutomatically = false;
		goStageSuccess.GetComponent<Animation>().playAutomatically = false;
		goStageFail.GetComponent<Animation>().playAutomatically = false;
	}


	public void SetPopup()
	{
		//팝업에 해당하는 텍스트들 셋팅해줌 
		sGameManager = BM_cAppController.Instance.m_asGameManager[BM_cGameController.Instance.m_iIngameStageNum];
		// sGameManager and iSelStageNum both point at the current stage before SetPopupText runs.
		BM_cAppController.Instance.iSelStageNum = BM_cGameController.Instance.m_iIngameStageNum;
		SetPopupText();
	}

	public void SetCharResultPopup(int iResult, int iDeckNum, Transform trParent)
	{
		// iResult selects the screen: 0 is success and 1 is fail, as the switch shows. Any earlier
		// character in that slot is destroyed, the panel is marked dirty so it redraws without it,
		// and the reference is cleared before reuse.
		if (ar_sResUICharset[iResult, iDeckNum].goAnimChar != null)
		{
			Destroy(ar_sResUICharset[iResult, iDeckNum].goAnimChar);
			switch (iResult)
			{
				case 0:
					goStageSuccess.GetComponent<UIPanel>().SetDirty();
					break;
				case 1:
					goStageFail.GetComponent<UIPanel>().SetDirty();
					break;
			}
			ar_sResUICharset[iResult, iDeckNum].goAnimChar = null;
		}

		// The deck slot is mapped to a bag index. A negative index means an empty deck slot, and
		// the method returns leaving no character there.
		int idx = (int)BM_cAppController.Instance.sUserInfo.alCharBagIndex[iDeckNum];
		if (idx < 0)
			return;

		// The prefab path uses charIndex / 5 padded to three digits. For example, charIndex 37
		// gives 7, so the path ends in "C007". The clone is shown at half scale, 49 units below
		// its parent's origin.
		ar_sResUICharset[iResult, iDeckNum].goAnimChar
			= Instantiate(Resources.Load(BM_cAppController.Instance.StrbString("CharAnim/AnimChar/C",
			(BM_cAppController.Instance.sUserInfo.lCharBag[idx].charIndex / 5).ToString("D3")))) as GameObject;
		ar_sResUICharset[iResult, iDeckNum].goAnimChar.transform.parent = trParent;
		ar_sResUICharset[iResult, iDeckNum].goAnimChar.transform.localScale
			= Vector3.one * 0.5f;
		ar_sResUICharset[iResult, iDeckNum].goAnimChar.transform.localPosition
			= Vector3.down * 49;

		// The clone's first child must carry BM_cAnimCharacter. It gets the full charIndex (not
		// divided by 5), is set to the UI type in idle, and is tagged with the deck slot.
		BM_cAnimCharacter animChar = ar_sResUICharset[iResult, iDeckNum].goAnimChar.transform.GetChild(0).GetComponent<BM_cAnimCharacter>();
		animChar.iCharIndex = BM_cAppController.Instance.sUserInfo.lCharBag[idx].charIndex;
		animChar.eCharType = BM_eCharacterType.eSETUI;
		animChar.eCharAnimState = BM_eCharAnimState.eIDLE;
		animChar.iIngameCharArrIdx = iDeckNum;
	}


};

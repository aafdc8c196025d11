/*
 * Decides when a numbered in-game tutorial starts and does the cleanup when one ends, using
 * tutorial state kept on the BM_cAppController singleton. BM_CheckTutoStart filters the index and
 * refuses to start if another tutorial is active or aiTuto marks this one done. It then checks the
 * current stage and map, resets the shared tutorial counters and flags, and launches the
 * BM_coTutorial coroutine. BM_TutorialEnd reads the index stored by that start, restores the
 * board, items or timers that tutorial changed, then records completion and resets tutorial state.
 * BM_TutoPvpProgress sets versus progress slot 1 relative to m_iPVPProgress.
 */
using System;
using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	public void BM_CheckTutoStart(int iTutoIdx)
	{
		// Only indices 3 and 5 through 13 pass this gate; any other index returns without touching
		// any state.
		switch (iTutoIdx)
		{
		case 3:
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
		case 10:
		case 11:
		case 12:
		case 13:
			break;
		default:
			return;
		}
		bool bStartTuto = false;
		// A tutorial that is already running blocks a new one, so two never overlap.
		if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
		{
			return;
		}
		// aiTuto holds one entry per tutorial index, and a value of 1 marks it finished, so a
		// finished tutorial is not started again from here; the index must lie within aiTuto's
		// bounds.
		if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.aiTuto[iTutoIdx] == 1)
		{
			return;
		}
		switch (iTutoIdx)
		{
		case 3:
			// Each stage case needs a non-versus game (m_iPVPStage of 0), one fixed stage and map,
			// and a score of 0 on that stage, so the tutorial appears only while the stage is
			// still unscored; for example index 6 needs stage 2 on map 1.
			if (this.m_iPVPStage == 0 && this.m_iIngameStageNum == 0 && this.m_iIngameMapNum == 0 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[this.m_iIngameStageNum].iGetScore == 0)
			{
				bStartTuto = true;
			}
			break;
		case 4:
			if (this.m_iPVPStage == 0 && this.m_iIngameStageNum == 1 && this.m_iIngameMapNum == 0 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[this.m_iIngameStageNum].iGetScore == 0)
			{
				bStartTuto = true;
			}
			break;
		case 5:
			if (this.m_iPVPStage == 0 && this.m_iIngameStageNum == 2 && this.m_iIngameMapNum == 0 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[this.m_iIngameStageNum].iGetScore == 0)
			{
				bStartTuto = true;
			}
			break;
		case 6:
			if (this.m_iPVPStage == 0 && this.m_iIngameStageNum == 2 && this.m_iIngameMapNum == 1 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[this.m_iIngameStageNum].iGetScore == 0)
			{
				bStartTuto = true;
			}
			break;
		case 7:
			if (this.m_iPVPStage == 0 && this.m_iIngameStageNum == 3 && this.m_iIngameMapNum == 0 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[this.m_iIngameStageNum].iGetScore == 0)
			{
				bStartTuto = true;
			}
			break;
		case 8:
			if (this.m_iPVPStage == 0 && this.m_iIngameStageNum == 4 && this.m_iIngameMapNum == 0 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[this.m_iIngameStageNum].iGetScore == 0)
			{
				bStartTuto = true;
			}
			break;
		case 9:
			if (this.m_iPVPStage == 0 && this.m_iIngameStageNum == 5 && this.m_iIngameMapNum == 0 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[this.m_iIngameStageNum].iGetScore == 0)
			{
				bStartTuto = true;
			}
			break;
		case 10:
			if (this.m_iPVPStage == 0 && this.m_iIngameStageNum == 8 && this.m_iIngameMapNum == 0 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[this.m_iIngameStageNum].iGetScore == 0)
			{
				bStartTuto = true;
			}
			break;
		case 11:
			if (this.m_iPVPStage == 0 && this.m_iIngameStageNum == 9 && this.m_iIngameMapNum == 0 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[this.m_iIngameStageNum].iGetScore == 0)
			{
				bStartTuto = true;
			}
			break;
		case 12:
			if (this.m_iPVPStage == 0 && this.m_iIngameStageNum == 50 && this.m_iIngameMapNum == 0 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[this.m_iIngameStageNum].iGetScore == 0)
			{
				bStartTuto = true;
			}
			break;
		case 13:
			if (this.m_iPVPStage == 0 && this.m_iIngameStageNum == 71 && this.m_iIngameMapNum == 0 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[this.m_iIngameStageNum].iGetScore == 0)
			{
				bStartTuto = true;
			}
			break;
		case 14:
			if (this.m_iPVPStage == 0 && this.m_iIngameStageNum == 94 && this.m_iIngameMapNum == 0 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[this.m_iIngameStageNum].iGetScore == 0)
			{
				bStartTuto = true;
			}
			break;
		case 16:
			// Versus cases need the in-game versus tutorial flag, a positive m_iPVPStage and the
			// listed earlier tutorials already marked 1 in aiTuto.
			if (MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame && this.m_iPVPStage > 0 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.aiTuto[15] == 1)
			{
				bStartTuto = true;
			}
			break;
		case 17:
			if (MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame && this.m_iPVPStage > 0 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.aiTuto[15] == 1 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.aiTuto[16] == 1)
			{
				bStartTuto = true;
			}
			break;
		case 19:
			if (MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame && this.m_iPVPStage > 0 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.aiTuto[15] == 1 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.aiTuto[16] == 1)
			{
				bStartTuto = true;
			}
			break;
		case 20:
			if (MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame && this.m_iPVPStage > 0 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.aiTuto[15] == 1 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.aiTuto[16] == 1)
			{
				bStartTuto = true;
			}
			break;
		case 22:
			if (MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame && this.m_iPVPStage > 0 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.aiTuto[15] == 1 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.aiTuto[16] == 1 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.aiTuto[19] == 1 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.aiTuto[20] == 1)
			{
				bStartTuto = true;
			}
			break;
		case 23:
			if (MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame && this.m_iPVPStage > 0 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.aiTuto[15] == 1 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.aiTuto[16] == 1 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.aiTuto[19] == 1 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.aiTuto[20] == 1 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.aiTuto[22] == 1)
			{
				bStartTuto = true;
			}
			break;
		}
		if (bStartTuto)
		{
			// Flags and counters are reset before m_iTutoIdx is set and InitStartTutorial runs, so
			// the coroutine begins at step zero with no touch, replay or show state left from an
			// earlier tutorial.
			MonoSingleton<BM_cAppController>.Instance.m_bTutorial = true;
			MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouch = false;
			MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouchCheckTime = false;
			MonoSingleton<BM_cAppController>.Instance.m_bTutorialReplay = false;
			MonoSingleton<BM_cAppController>.Instance.m_bTutorialShow = false;
			MonoSingleton<BM_cAppController>.Instance.goTutoObject.GetComponent<BM_cTutoTalk>().DisableFinger();
			MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx = iTutoIdx;
			MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt = 0;
			MonoSingleton<BM_cAppController>.Instance.m_iTutoTouchProgressCnt = 0;
			MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx = 0;
			MonoSingleton<BM_cAppController>.Instance.m_iTutoCharIdx = 0;
			MonoSingleton<BM_cAppController>.Instance.InitStartTutorial();
			base.StartCoroutine(this.BM_coTutorial());
		}
	}

	public void BM_TutorialEnd()
	{
		BM_cTutoTalk cTutoTalk = MonoSingleton<BM_cAppController>.Instance.goTutoObject.GetComponent<BM_cTutoTalk>();
		cTutoTalk.DisableDescTextureImg();
		// Play resumes for every index, including indices with no case below.
		this.bPlayGame = true;
		switch (MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx)
		{
		case 3:
			cTutoTalk.DisableFinger();
			this.BM_Tuto3();
			// BM_Tuto3 followed by removing and re-creating all cookies rebuilds the board after
			// the tutorial's layout; several indices repeat this sequence.
			this.BM_RemoveAllCookie();
			this.BM_SettingCreateCookie();
			this.m_bCheckGameEnd = false;
			break;
		case 4:
			// Sets the tutorial character's gauge to one above its maximum, so a maximum of 10
			// becomes 11.
			this.BM_SetCharGageValue(MonoSingleton<BM_cAppController>.Instance.m_iTutoCharIdx, this.asIngameChar[MonoSingleton<BM_cAppController>.Instance.m_iTutoCharIdx].iMaxGage + 1);
			this.BM_Tuto3();
			this.BM_RemoveAllCookie();
			this.BM_SettingCreateCookie();
			break;
		case 5:
			this.BM_Tuto3();
			this.BM_RemoveAllCookie();
			this.BM_SettingCreateCookie();
			break;
		case 6:
			// Clearing m_bConceptTimeStop lifts the concept time stop; indices 6, 7, 11 and 14 do
			// this.
			this.m_bConceptTimeStop = false;
			break;
		case 7:
			this.m_bConceptTimeStop = false;
			this.BM_Tuto3();
			this.BM_RemoveAllCookie();
			this.BM_SettingCreateCookie();
			break;
		case 8:
			break;
		case 9:
			this.BM_Tuto3();
			this.BM_RemoveAllCookie();
			this.BM_SettingCreateCookie();
			// Scans all 100 duck slots and clears bSetting on each slot with a positive size
			// before Setting_SaveDuck runs; empty slots keep their flag.
			for (int i = 0; i < 100; i++)
			{
				if (this.m_asDuckInfo[i].iDuckSize > 0)
				{
					this.m_asDuckInfo[i].bSetting = false;
				}
			}
			this.Setting_SaveDuck();
			break;
		case 10:
			this.BM_Tuto3();
			// Here the duck flags are cleared and Setting_MixDuck runs before the cookies are
			// removed and re-created, the reverse of index 9's order.
			for (int j = 0; j < 100; j++)
			{
				if (this.m_asDuckInfo[j].iDuckSize > 0)
				{
					this.m_asDuckInfo[j].bSetting = false;
				}
			}
			this.Setting_MixDuck();
			this.BM_RemoveAllCookie();
			this.BM_SettingCreateCookie();
			break;
		case 11:
			// Pre-increment adds one cross item and passes the new total to UI slot 1, so a count
			// of 2 becomes 3 and 3 is shown; the user data is then saved.
			MonoSingleton<BM_cUI_Ingame>.Instance.SetItemCount(1, ++MonoSingleton<BM_cAppController>.Instance.sUserInfo.iCrossItem);
			MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn5", false);
			this.m_bConceptTimeStop = false;
			break;
		case 12:
			MonoSingleton<BM_cAppController>.Instance.m_bTutorialReplay = false;
			this.BM_Tuto3();
			this.BM_RemoveAllCookie();
			this.BM_SettingCreateCookie();
			for (int k = 0; k < 100; k++)
			{
				if (this.m_asDuckInfo[k].iDuckSize > 0)
				{
					this.m_asDuckInfo[k].bSetting = false;
				}
			}
			this.Setting_SaveDuck();
			// Destroys each mirror effect object and empties the list, then rebuilds it by
			// scanning every row m and column n for tiles whose i4B_123 is 11 to 16 inclusive, so
			// the list matches the board as it now stands.
			for (int l = 0; l < this.m_lMirrorInfo.Count; l++)
			{
				BM_cGameController._sMirrorInfo sMirrorInfo = this.m_lMirrorInfo[l];
				UnityEngine.Object.Destroy(sMirrorInfo.goMirrorActiveEf);
			}
			this.m_lMirrorInfo.Clear();
			for (int m = 0; m < this.m_iMapSizeH; m++)
			{
				for (int n = 0; n < this.m_iMapSizeW; n++)
				{
					_sTileInfo tileInfo = this.m_asTile[m, n];
					if (tileInfo.i4B_123 >= 11 && tileInfo.i4B_123 <= 16)
					{
						this.BM_Add2MirrorInfo(m, n);
					}
				}
			}
			break;
		case 13:
			MonoSingleton<BM_cAppController>.Instance.m_bTutorialReplay = false;
			this.BM_Tuto3();
			this.BM_RemoveAllCookie();
			this.BM_SettingCreateCookie();
			break;
		case 14:
			MonoSingleton<BM_cAppController>.Instance.m_bTutorialReplay = false;
			this.BM_Tuto3();
			this.BM_SettingMapConceptData();
			this.m_bConceptTimeStop = false;
			break;
		case 15:
			break;
		case 16:
			// Versus indices only clear m_bPVPTimeStop; 15, 18 and 21 leave it unchanged.
			this.m_bPVPTimeStop = false;
			break;
		case 17:
			this.m_bPVPTimeStop = false;
			break;
		case 18:
			break;
		case 19:
			this.m_bPVPTimeStop = false;
			break;
		case 20:
			this.m_bPVPTimeStop = false;
			break;
		case 21:
			break;
		case 22:
			this.m_bPVPTimeStop = false;
			break;
		}
		// Completion is saved for the index read at the start of this method, and only then does
		// BM_InitTuto reset tutorial state; reversing the two calls would save whatever index the
		// reset leaves behind.
		MonoSingleton<BM_cAppController>.Instance.BM_TutorialSaveData(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx);
		MonoSingleton<BM_cAppController>.Instance.BM_InitTuto();
	}

	/// <summary>
	/// In the versus tutorial there is no opponent on the server: invoked after a root is completed,
	/// the tutorial opponent's portrait moves up to just behind the player's progress.
	/// </summary>
	private void BM_TutoPvpProgress()
	{
		// With m_iPVPStage of zero or below, nothing moves.
		if (m_iPVPStage <= 0)
			return;
		// The value is ten below m_iPVPProgress and clamped to at least 1, so 25 gives 15 and 8
		// gives 1.
		MonoSingleton<BM_cUI_Ingame>.Instance.BM_PVPProgress(1, Mathf.Max(1, m_iPVPProgress - 10));
	}
}

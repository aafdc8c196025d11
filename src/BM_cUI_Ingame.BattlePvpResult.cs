/*
 * Drives the in-game PvP display: player face icons, progress updates from network JSON packets,
 * and the end-of-match result screens. Every packet identifies players by account index, and each
 * method matches those indexes against the slots of BM_cAppController's sPVPUserInfo to decide
 * which slot a value belongs to. At match end, StartBattlePVPResultView fills m_aiTempIdx with
 * each slot's zero-based rank, shows the winner popup, and then calls OpenBattlePVPResult.
 * OpenBattlePVPResult reads m_aiTempIdx to update RP, build the result grid and play the outcome
 * sound, so it must run after that ranking step. It finally schedules InvResetRoom, which asks the
 * server to remove the room.
 */
using UnityEngine;
using System.Collections;
using JSONUsing;

public partial class BM_cUI_Ingame : MonoSingleton<BM_cUI_Ingame> {

/// <summary>
/// Sets up the skill icons: in four-player play it only assigns faces to icons 1 and up, while in
/// two-player play it repositions icons 0 and 1 and hides the rest.
/// </summary>
public void BM_SetPvpIconActive()
{
	if(MonoSingleton<BM_cGameController>.Instance.m_bPVP4Play == true) // 4인전
	{
		for(int i=0; i<goPvpSkillIcon.Length; i++)
		{
			if(i == 0) continue; // 0번은 기본 움직임, 그러므로 1번부터 시작.
			// Uses the player's own face when one is loaded and falls back to texUserBaseFace
			// otherwise; both go through CircleTexture, and the face widget is looked up under the
			// icon's fourth child.
			if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].sPvpData.texPvpUserFace != null) {
				goPvpSkillIcon[i].transform.GetChild(3).FindChild("UserFace").GetComponent<UITexture>().mainTexture = MonoSingleton<BM_cAppController>.Instance.CircleTexture(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].sPvpData.texPvpUserFace);
			}else{
				goPvpSkillIcon[i].transform.GetChild(3).FindChild("UserFace").GetComponent<UITexture>().mainTexture = MonoSingleton<BM_cAppController>.Instance.CircleTexture(MonoSingleton<BM_cAppController>.Instance.texUserBaseFace);
			}
		}
	}
	else
	{
		// In two-player play icon 0 is only moved and gets no face here; icon 1 is the opponent,
		// and every icon from index 2 up is deactivated.
		for(int i=0; i<goPvpSkillIcon.Length; i++)
		{
			switch(i)
			{
				case 0:
					goPvpSkillIcon[i].transform.localPosition = new Vector3(350f, -10f,0f);
					break;
				case 1:
					goPvpSkillIcon[i].transform.localPosition = new Vector3(100f, -10f, 0f);
					if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].sPvpData.texPvpUserFace != null) {
						goPvpSkillIcon[i].transform.GetChild(3).FindChild("UserFace").GetComponent<UITexture>().mainTexture = MonoSingleton<BM_cAppController>.Instance.CircleTexture(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].sPvpData.texPvpUserFace);
					}else{
						goPvpSkillIcon[i].transform.GetChild(3).FindChild("UserFace").GetComponent<UITexture>().mainTexture = MonoSingleton<BM_cAppController>.Instance.CircleTexture(MonoSingleton<BM_cAppController>.Instance.texUserBaseFace);
						
					}
					break;
				default:
					goPvpSkillIcon[i].SetActive(false);
					break;
			}
		}
	}
}

	/// <summary>
	/// Applies progress packets: iKind 0 reads the per-player "resultW" array, and any other kind
	/// reads flat account/progress keys whose layout depends on BM_cAppController.m_iPVPMode.
	/// </summary>
	public void BM_SetNetBattleProgress(JSONNode json, int iKind)
	{
		if(iKind == 0)
		{
			JSONNode jsonArray =null;
			jsonArray = json["resultW"].AsArray;

			for(int i=0; i<jsonArray.Count; i++)
			{
				JSONClass objItem = jsonArray[i].AsObject;
				
				// Stops at the first slot whose account matches, so an entry that matches no slot
				// is ignored.
				for(int j=0; j<MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; j++)
				{
					if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].lPvpAccountIndex == long.Parse((string) objItem["accountindex"]) )
					{
						BM_PVPProgress(j, int.Parse( (string) objItem["progress"]));
						break;
					}
				}
			}
		}
		else
		{
			// A mode other than 0 or 1 applies nothing.
			switch(MonoSingleton<BM_cAppController>.Instance.m_iPVPMode)
			{
				case 0:
					// Each slot is compared with account1, account2 and account3 in turn; a slot
					// matching none keeps its previous progress.
					for(int i=0; i<MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; i++)
					{
						if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex == long.Parse( (string) json["account1"]) )
						{
							BM_PVPProgress(i, int.Parse((string) json["progress1"]));
						}
						else if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex == long.Parse( (string) json["account2"]))
						{
							BM_PVPProgress(i, int.Parse((string) json["progress2"]));
						}
						else if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex == long.Parse( (string) json["account3"]))
						{
							BM_PVPProgress(i, int.Parse((string) json["progress3"]));
						}
					}
					break;
				case 1:
					for(int i=0; i<MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; i++)
					{
						if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex == long.Parse( (string) json["account1"]) )
						{
							BM_PVPProgress(i, int.Parse((string) json["progress1"]));
						}
						else if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex == long.Parse( (string) json["account2"]))
						{
							BM_PVPProgress(i, int.Parse((string) json["progress2"]));
						}
					}

					// An attacktype of 0 reports account 0 as the attacker; any other value names
					// the account in slot 1.
					long lTempAcc;

					if(int.Parse((string) json["attacktype"]) == 0)
						lTempAcc = 0; // 안당함.
					else
						lTempAcc = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[1].lPvpAccountIndex; // 상대방 인덱스.

					MonoSingleton<BM_cGameController>.Instance.BM_PVPNetSetTakeAtt(lTempAcc, 0, 0, int.Parse((string) json["attacktype"]), 0, 0);

					// Target defaults to slot 1 and is moved to slot 0 only for an empty turn.
					int iTakePlayerIdx = 1; // 상대방 인덱스
					int iPvpAttTypeNB = int.Parse((string) json["defensetype"]);

					// defensetype 0 targets slot 0 with type 0, 1 keeps slot 1 with type -1, and 2
					// uses the stored battle attack type; any other value is passed through
					// unchanged against slot 1.
					switch(iPvpAttTypeNB)
					{
						case 0: // 빈턴.
							iTakePlayerIdx = 0;
							iPvpAttTypeNB = 0;
							break;
						case 1: // 무효화
							iPvpAttTypeNB = -1;
							break;
						case 2: // 배틀 2p에서 맞는 스킬.
							iPvpAttTypeNB = MonoSingleton<BM_cGameController>.Instance.m_iPvpBattle2TempAttType;
							
							// Clamps the stored type into 1..6, so a stored 0 becomes 1 and a
							// stored 9 becomes 6.
							if(iPvpAttTypeNB < 1)
								iPvpAttTypeNB = 1;
							if(iPvpAttTypeNB > 6)
								iPvpAttTypeNB = 6;
							break;
					}
					// The hit is played after a random delay between 0.5 and 1 second.
					StartCoroutine(MonoSingleton<BM_cGameController>.Instance.BM_coPVPReceiveAtt(iTakePlayerIdx, iPvpAttTypeNB, UnityEngine.Random.Range(0.5f, 1f)));
					break;
			}
		}
	}

	/// <summary>
	/// Applies progress packets keyed by Index1..Index4; iKind 0 matches every slot, while other
	/// kinds take slot 0 from "myprogress" and can also apply rankings and attacks in mode 1.
	/// </summary>
	public void BM_SetNetProgress(JSONNode json, int iKind)
	{
		int iRank;
		if(iKind == 0)
		{
			for(int i=0; i<MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; i++)
			{
				if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex == long.Parse((string) json["Index1"]))
				{
					BM_PVPProgress(i, int.Parse((string) json["progress1"]));
				}
				else if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex == long.Parse((string) json["Index2"]))
				{
					BM_PVPProgress(i, int.Parse((string) json["progress2"]));
				}
				
				// Index3 and Index4 are parsed only with more than two players, so two-player
				// packets need not carry them.
				if(MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount > 2)	// 4인전 패킷 추가
				{
					if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex == long.Parse((string) json["Index3"]))
					{
						BM_PVPProgress(i, int.Parse((string) json["progress3"]));
					}
					else if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex == long.Parse((string) json["Index4"]))
					{
						BM_PVPProgress(i, int.Parse((string) json["progress4"]));
					}
				}
			}

			// These switches read BM_cGameController.m_iPVPMode, not the BM_cAppController field
			// used by the other methods; in mode 1 kind 0 resets every icon's ranking to 0.
			switch(MonoSingleton<BM_cGameController>.Instance.m_iPVPMode)
			{
				case 1:
					for(int i=0; i<MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; i++)
					{
						BM_SetPvpIconRanking(i, 0);
					}	

					break;
			}
		}
		else
		{
			// Slot 0 is set directly, and the loop below starts at slot 1 and never reads Index1.
			BM_PVPProgress(0, int.Parse((string) json["myprogress"]));
			for(int i=1; i<MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; i++)
			{
				if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex == long.Parse((string) json["Index2"]))
				{
					BM_PVPProgress(i, int.Parse((string) json["progress2"]));
				}

				if(MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount > 2)
				{
					if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex == long.Parse((string) json["Index3"]))
					{
						BM_PVPProgress(i, int.Parse((string) json["progress3"]));
					}	
					else if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex == long.Parse((string) json["Index4"]))
					{
						BM_PVPProgress(i, int.Parse((string) json["progress4"]));
					}	
				}
			}	


			switch(MonoSingleton<BM_cGameController>.Instance.m_iPVPMode)
			{
				case 1:
					for(int i=0; i<MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; i++)
					{
						// Rank is 1 plus the number of other slots with strictly higher target
						// progress, so ties share a rank: progress 50, 80, 50, 20 gives ranks 2,
						// 1, 2, 4.
						iRank = 1;
						for(int j=0; j<MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; j++)
						{
							if(i == j) continue;
							if(ar_fTargetProgressPlayers[i] < ar_fTargetProgressPlayers[j])
							{
								iRank++;
							}
						}
						BM_SetPvpIconRanking(i, iRank);
					}
					// Forwards three attacker accounts with their attack types in one call.
					MonoSingleton<BM_cGameController>.Instance.BM_PVPNetSetTakeAtt(long.Parse((string) json["attack1"]),long.Parse((string) json["attack2"]), long.Parse((string) json["attack3"]), int.Parse((string) json["type1"]),int.Parse((string) json["type2"]),int.Parse((string) json["type3"]));
					
					long lTempIndexAcc = long.Parse( (string) json["defenseindex"]);
					// If defenseindex matches no slot, slot 0 is used as the target.
					int iTakeAttTargetNB = 0;
						
					for(int i=0; i<MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; i++)
					{
						if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex == lTempIndexAcc)
						{
							iTakeAttTargetNB = i;
							break;
						}	
					}
					// Unlike the battle packet, defensetype is passed as is and the hit plays with
					// no delay.
					StartCoroutine(MonoSingleton<BM_cGameController>.Instance.BM_coPVPReceiveAtt(iTakeAttTargetNB, int.Parse((string) json["defensetype"]), 0f));
					

					break;
			}
		}
	}

	/// <summary>
	/// Coroutine that ends play, records final ranks, shows the winner popup for its open animation
	/// plus fViewTime seconds, then opens the result panel.
	/// </summary>
	public IEnumerator StartBattlePVPResultView(JSONNode json, float fViewTime = 2f)
	{
		MonoSingleton<BM_cGameController>.Instance.bPlayGame = false;
		MonoSingleton<BM_cGameController>.Instance.goTileGuide.SetActive(false);
		// Final progress comes from the same "resultW" array that supplies the ranks below.
		BM_SetNetBattleProgress(json, 0);

		
		// Slots 1 to 3 are cleared to -1 so a slot without a resultW entry fits no rank position
		// in the result list; slot 0 is not cleared here.
		m_aiTempIdx[1] = -1;
		m_aiTempIdx[2] = -1;
		m_aiTempIdx[3] = -1;
		

		JSONNode jsonArray =null;
		jsonArray = json["resultW"].AsArray;
		long lTempAcc = 0;
		int iRank = 0;
		

		for(int i=0; i<jsonArray.Count; i++)
		{
			JSONClass objItem = jsonArray[i].AsObject;
			
			lTempAcc = long.Parse((string) objItem["accountindex"]);

			// The server rank is 1-based and is stored 0-based, so rank 1 becomes 0.
			iRank = int.Parse((string) objItem["rank"]) - 1;
			
			for(int j=0; j<MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; j++)
			{
				// Slots with an account index of 0 or less are never matched.
				if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].lPvpAccountIndex > 0 &&
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].lPvpAccountIndex == lTempAcc)
				{
					m_aiTempIdx[j] = iRank;
					break;
				}	
			}
		}
		
		for(int i=0; i<MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; i++)
		{
			// The winner is the first slot ranked 0; if none is, m_iPvpWinIdx keeps its previous
			// value.
			if(m_aiTempIdx[i] == 0)
			{
				m_iPvpWinIdx = i;
				break;
			}
		}


		// Zeroes the account of any later slot that repeats an earlier slot's account, so
		// OpenBattlePVPResult, which ignores non-positive accounts, treats that slot as empty.
		for(int i=0; i<MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; i++)
		{
			if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex > 0)
			{
				for(int j=i+1; j<MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; j++)
				{
					if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex == MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].lPvpAccountIndex)
					{
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].lPvpAccountIndex = 0;
					}
				}
			}
		}

		bool bWinPass = false; // 승리권을 써서 승리 팝업 스킵.
		if(bWinPass == false) {
			// The popup shows the winner slot's circled face and user name.
			goPVPWinnerPopup.SetActive(true);
			Animation goPVPWinnerPopupAni = goPVPWinnerPopup.GetComponent<Animation>();
			goPVPWinnerPopupAni.AddClip(Resources.Load<AnimationClip>("AnimationClip/Popup_open"), "Popup_open"); 
			goPVPWinnerPopupAni.AddClip(Resources.Load<AnimationClip>("AnimationClip/Popup_closed"), "Popup_closed"); 	

			Texture2D texWinnerFace = MonoSingleton<BM_cAppController>.Instance.CircleTexture(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[m_iPvpWinIdx].sPvpData.texPvpUserFace);
			goPVPWinnerPopup.transform.FindChild("PVP_Winner_Face_Image").GetComponent<UITexture>().mainTexture = texWinnerFace;
			goPVPWinnerPopup.transform.FindChild("lbUserName").GetComponent<UILabel>().text =  MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[m_iPvpWinIdx].strPvpInfoUserName;
			
			goPVPWinnerPopupAni.PlayQueued("Popup_open");
			// Waits for the open clip plus the view time; a 0.5 second clip with the default 2
			// gives 2.5 seconds.
			yield return new WaitForSeconds(goPVPWinnerPopupAni["Popup_open"].length + fViewTime); // 2가 기본 대기시간.
			goPVPWinnerPopupAni.PlayQueued("Popup_closed");

			// Frees the circle texture made for the popup face once the close animation is queued.
			if(texWinnerFace != null) DestroyImmediate(texWinnerFace);

			goPVPWinnerPopup.SetActive(false);
		}

		goPVPResult.SetActive(true);
		Animation goPVPResultAni = goPVPResult.GetComponent<Animation>();
		goPVPResultAni.AddClip(Resources.Load<AnimationClip>("AnimationClip/bottom_open"), "bottom_open"); 

		// Called before the open animation is queued; the clip length is passed as the delay for
		// the rank-up display.
		OpenBattlePVPResult(json, goPVPResultAni["bottom_open"].length);
		goPVPResultAni.PlayQueued("bottom_open");
	}

	/// <summary>
	/// Fills the result panel: stores each player's RP from "resultW", splits booster bonus RP,
	/// saves, awards spring, plays the outcome sound and lists players by rank.
	/// </summary>
	public void OpenBattlePVPResult(JSONNode json, float fDelay)
	{ 
		int iTempRPBonus =0;
		// The black background is turned on before the null check, so a null json leaves it
		// showing with nothing else done.
		OpenBgBlack(true, 0);
		if(json == null)
			return;
			
		int iRoomMaxPlayer = MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount;
		// The grid's factory returns null when no scroll-view prefab is assigned.
		cItemGrid_Result.InitData( () => { if(cItemGrid_Result.m_ScrollViewPrefab == null) return null;
			GameObject o;
		  	o = GameObject.Instantiate(cItemGrid_Result.m_ScrollViewPrefab); 
		    return o; } );

		// Total RP is captured before the update so the rank step and the rank-up display can
		// compare old and new values.
		int iTempRPMe = MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPTotalRP;
		JSONNode jsonArray =null;
		jsonArray = json["resultW"].AsArray;

		long lTempAcc = 0;
		
		for(int i=0; i<jsonArray.Count; i++)
		{
			JSONClass objItem = jsonArray[i].AsObject;
			
			lTempAcc = long.Parse((string) objItem["accountindex"]);
			for(int j=0; j<MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; j++)
			{
				if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].lPvpAccountIndex > 0 &&
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].lPvpAccountIndex == lTempAcc)
				{
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].sPvpData.iPvpOneRP = int.Parse((string) objItem["RP"]);
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].sPvpData.iPvpWeeklyRP = int.Parse((string) objItem["wRP"]);
					// The "AccRank" field becomes the player's total RP.
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].sPvpData.iPVPTotalRP = int.Parse((string) objItem["AccRank"]);
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].bUseBooster = int.Parse((string) objItem["booster"])>0?true:false;					
					
					// Depends on m_aiTempIdx being filled first by StartBattlePVPResultView.
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].iCurPVPRank = (m_aiTempIdx[j] + 1);
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].sPvpData.iPvpBonusRP = 0;
					if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].bUseBooster)
					{
						// Splits booster RP into base and bonus: with RP 30 and a shop value of 50
						// the base is 3000/150 = 20 and the bonus 10; integer division rounds the
						// base down, so RP 31 gives base 20 and bonus 11.
						iTempRPBonus = (MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].sPvpData.iPvpOneRP * 100) / (100+MonoSingleton<BM_cAppController>.Instance.m_asShopData[22].iItemValue);
						iTempRPBonus = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].sPvpData.iPvpOneRP - iTempRPBonus;
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].sPvpData.iPvpOneRP = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].sPvpData.iPvpOneRP - iTempRPBonus;
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].sPvpData.iPvpBonusRP = iTempRPBonus;
					}

					// Only the local user's entry updates the saved personal total.
					if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.lAccountIndex == lTempAcc)
					{
						MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPTotalRP = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].sPvpData.iPVPTotalRP;
					}
					break;
				}
			}
		}

		// 세이브에 승급포인트 추가 ///

		MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn1_2", false);
		
		// The spring total from the packet is stored in slot 0 and then applied to the user.
		MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPvpSpring = int.Parse((string) json["spring"]);
		MonoSingleton<BM_cAppController>.Instance.BM_SetUserSpring(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPvpSpring);


		for(int i=0; i<MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; i++)
		{

			// Plays sound 415 when the local user is first and 416 for any other rank.
			if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex == MonoSingleton<BM_cAppController>.Instance.sUserInfo.lAccountIndex)
			{
				switch(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].iCurPVPRank)
				{
					case 1: // 1위
						MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(415, 0, false);
						// The blue heart win popup is shown only while no event is active.
						if(MonoSingleton<BM_cAppController>.Instance.m_sEventData.iIsActiveCurEvent == 0)
						{
							MonoSingleton<BM_cAppController>.Instance.BM_SetUserBlueHeart(true, 1, 2);// 승리팝업
						}
						break;
					case 2:
					case 3:
					default:
						MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(416, 0, false);
						break;
				}
				break;
			}
		}

		// The level-up gem count from the packet is kept only when the rank step changed between
		// the old and new total RP.
		m_iLvUpCheckGem = int.Parse((string) json["Levelup"]);
		int iTempBefStepNB = MonoSingleton<BM_cAppController>.Instance.BM_GetRankStepFRankScore(iTempRPMe);
		int iTempAftStepNB = MonoSingleton<BM_cAppController>.Instance.BM_GetRankStepFRankScore(MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPTotalRP);
		if(iTempBefStepNB == iTempAftStepNB) // 같은 티어면 승급보수 없음.
		{
			m_iLvUpCheckGem = 0;
		}
		
		m_bPvpGameEndAlone = false;
		int iTempRealIdx = 0;
		// Walks rank positions 0..count-1 and finds the slot holding each; a position with no slot
		// or a non-positive account adds no row and marks the game as ended alone.
		for(int i=0; i<MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; i++)
		{
			iTempRealIdx = -1;
			
			for(int j=0; j<MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; j++)
			{
				if(i == m_aiTempIdx[j])
				{
					iTempRealIdx = j;
					
					break;
				}
			}

			if(iTempRealIdx > -1 && MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iTempRealIdx].lPvpAccountIndex > 0)
			{
				BM_cItemPVPResult cItemPvPResultTemp = new BM_cItemPVPResult();

				cItemPvPResultTemp.iPvpRank = i + 1;
				// bMyResultItem carries the player's booster flag.
				cItemPvPResultTemp.bMyResultItem = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iTempRealIdx].bUseBooster;
				cItemPvPResultTemp.strResultUserName = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iTempRealIdx].strPvpInfoUserName;
				cItemPvPResultTemp.userTexture = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iTempRealIdx].sPvpData.texPvpUserFace;
				cItemPvPResultTemp.iPvpGetScore = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iTempRealIdx].sPvpData.iPvpOneRP;
				cItemPvPResultTemp.iPvpGetScoreBonus = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iTempRealIdx].sPvpData.iPvpBonusRP;
				cItemPvPResultTemp.iPvpGetSpring = 0;
				cItemPvPResultTemp.bWin = false;
				cItemPvPResultTemp.bBackBlueHeart = false;

				// Spring rewards by room size: two players give 2 to first, three give 6 to first,
				// four give 3, 2, 1, 0; first place, and second in four-player rooms, also get the
				// win flag and blue heart background. Other room sizes give nothing.
				switch(iRoomMaxPlayer)
				{
					case 2: // 2p 승리
						if(i == 0)
						{
							cItemPvPResultTemp.iPvpGetSpring = 2; // x > 0, 보상 승리의 기운.
							cItemPvPResultTemp.bBackBlueHeart = true;
							cItemPvPResultTemp.bWin = true;
						}
						else
							cItemPvPResultTemp.iPvpGetSpring = 0;
						break;
					case 3: // 3P 승리
						if(i == 0)
						{
							cItemPvPResultTemp.iPvpGetSpring = 6;
							cItemPvPResultTemp.bBackBlueHeart = true;
							cItemPvPResultTemp.bWin = true;
						}
						else
							cItemPvPResultTemp.iPvpGetSpring = 0;
						break;
					case 4:
						if(i == 0)// 4P 승리
						{
							cItemPvPResultTemp.iPvpGetSpring = 3;
							cItemPvPResultTemp.bBackBlueHeart = true;
							cItemPvPResultTemp.bWin = true;
						}
						else
						{
							if(i == 1)// 4P 2등
							{
								cItemPvPResultTemp.iPvpGetSpring = 2;
								cItemPvPResultTemp.bBackBlueHeart = true;
								cItemPvPResultTemp.bWin = true;
							}
							else
							{
								if(i == 2)
								{
									cItemPvPResultTemp.iPvpGetSpring = 1;
								}
								else
								{
									cItemPvPResultTemp.iPvpGetSpring = 0;
								}
							}
						}
						break;
				}

				// Medal is the rank step of the player's updated total RP.
				cItemPvPResultTemp.iPvpMedalNum = MonoSingleton<BM_cAppController>.Instance.BM_GetRankStepFRankScore(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iTempRealIdx].sPvpData.iPVPTotalRP);
				cItemGrid_Result.AddItem(cItemPvPResultTemp, false);
			}
			else
			{
				m_bPvpGameEndAlone = true;
			}
		}
		
		// Cells are refreshed once after all rows are added.
		cItemGrid_Result.UpdateAllCellData();

		UILabel lbEndAlone = goPVPResult.transform.FindChild("PVP_EndAlone/lbEndAlone").GetComponent<UILabel>();
		// Shows the localized ended-alone message only when some rank position had no live player.
		if(m_bPvpGameEndAlone == true){
			lbEndAlone.enabled = true;
			lbEndAlone.text = MonoSingleton<BM_cAppController>.Instance.sLanguage[10][123].strOutString;
		}else{
			lbEndAlone.enabled = false;
		}

		
		// Passes the old total and slot 0's base plus bonus RP, delayed by the result panel's open
		// clip length.
		StartCoroutine(SetPVPResultRankupData(iTempRPMe, (MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPvpOneRP + MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPvpBonusRP), fDelay));

		// The room reset request is sent one second after the result panel opens.
		Invoke("InvResetRoom", 1f);

	}

	/// <summary>
	/// Sends the room reset request that matches BM_cAppController.m_iPVPMode; any mode other than
	/// 0 or 1 sends nothing.
	/// </summary>
	void InvResetRoom()
	{
		// 게임 결과창 확인 후 방 없애기
		switch(MonoSingleton<BM_cAppController>.Instance.m_iPVPMode)
		{
			case 0:
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork (BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_RESET_ROOM_REQ, 0, 0, null, MonoSingleton<BM_cAppController>.Instance.m_strBattlePVPRoomNum, null, 0, 0, 0,0, null); // 방 지우기.
				break;
			case 1:
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork (BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_RESET_ROOM2_REQ, 0, 0, null, MonoSingleton<BM_cAppController>.Instance.m_strBattlePVPRoomNum, null, 0, 0, 0,0, null); // 방 지우기.
				break;
		}
	}

}

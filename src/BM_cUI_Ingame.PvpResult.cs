/*
 * Runs the in-game mini shop popup and the PVP result sequence for the ingame UI singleton.
 * SettingIngameShop fills the shop labels from the app controller's shop data and leaves the popup
 * hidden. OpenIngameShop pauses play and shows the popup, IngameIAP starts a purchase from a row
 * button, and CloseIngameShop resumes play and restores the UI for the current game-end state. For
 * results, the coroutine StartPVPResultView builds m_aiTempIdx (slot to rank) and m_iPvpWinIdx
 * from the server JSON and may show a winner popup. It then calls OpenPVPResult, which reads that
 * mapping to store server results in sPVPUserInfo, apply rewards and fill the result grid, so the
 * mapping must be built first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JSONUsing;

public partial class BM_cUI_Ingame : MonoSingleton<BM_cUI_Ingame>
{
	public void OpenIngameShop()	// 미니 상점 팝업 오픈
	{
		MonoSingleton<BM_cGameController>.Instance.bPlayGame = false;
		// Play is paused above, so the shop is shown over a stopped game.
		StartCoroutine(BM_SetUIMode(3, 3));

		goMiniShop.SetActive(true);
		// The close button may still be in its Button_Ani animation from an earlier opening, so
		// the animation is stopped and the scale is reset to one. Otherwise the button could
		// appear at a mid-animation size.
		if(goMiniShop.transform.FindChild("Popup_BG/Button_Close").GetComponent<Animation>().IsPlaying("Button_Ani"))
			goMiniShop.transform.FindChild("Popup_BG/Button_Close").GetComponent<Animation>().Stop("Button_Ani");
		goMiniShop.transform.FindChild("Popup_BG/Button_Close").transform.localScale = Vector3.one;

		OpenBgBlack(true, 1);		// 검은 반투명 배경 오픈
	}

	public void IngameIAP(GameObject go)
	{
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0.0f, false);
		// Returns before any purchase UI is shown when the network check reports a problem.
		if(MonoSingleton<BM_cAppController>.Instance.BM_CheckNetworkconnectMsgBox(true))	return;

		// The clicked row's GameObject name is the shop index. A name that is not an integer makes
		// int.Parse throw, so row objects must be named with their shop index.
		int iShopIdx = int.Parse(go.name);

		// 구글 결제 중 외 다른 알림창이 나타나지 않도록 미리 긴급 재접속 중이라 알림.. 돌아왔을 때 긴급 재접속 결과 오지 않을 수도 있으니 그에 따라 실패 처리.. 다른 어떤 initview도 안됨
		MonoSingleton<BM_cAppController>.Instance.SetSysPopup(true, "");
		// null is passed as the second argument, and the purchase runs as a coroutine on this
		// component.
		StartCoroutine(MonoSingleton<IAPBilling>.Instance.PurchaseItem(iShopIdx, null));		// 선택 아이템으로 공용 쿼리 함수로 결제
	}

	public void CloseIngameShop()
	{
		// Play resumes before the UI mode is restored, whatever iGameEnd holds.
		MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;
		goMiniShop.SetActive(false);

		// iGameEnd picks how the dim background is closed (second argument 0 for value 0, 1 for
		// values 1 and 2). Any other value only hides the shop and leaves the background and UI
		// mode unchanged.
		switch(MonoSingleton<BM_cGameController>.Instance.iGameEnd)
		{
			case 0:
				OpenBgBlack(false, 0);	// 검은 반투명 배경 닫기
				StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetUIMode(3, 0));
				break;
			case 1:
				OpenBgBlack(false, 1);	// 검은 반투명 배경 닫기
				StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetUIMode(3, 0));
				break;
			case 2:
				OpenBgBlack(false, 1);	// 검은 반투명 배경 닫기
				// After a game end of 2, the UI mode is reset only while the stage-fail screen is
				// up; otherwise only the background is closed.
				if(goStageFail.activeInHierarchy)
				{
					StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetUIMode(3, 0));
				}
				break;
		}
	}


	void SettingIngameShop()
	{
		BM_eLocalizeType	Lang	= MonoSingleton<BM_cAppController>.Instance.eLanguage;


		// Six rows show price and gem count, but only five bonus and percent label pairs exist,
		// because the first row has no bonus display.
		sMiniShop				= new _sMiniShop();
		sMiniShop.ar_lbBuyValue	= new UILabel[ 6 ];
		sMiniShop.ar_lbGemCount	= new UILabel[ 6 ];
		
		sMiniShop.ar_lbPlusGemCount	= new UILabel[ 5 ];
		sMiniShop.ar_lbPercent	= new UILabel[ 5 ];

		for(int i = 0; i < 6; i++)
		{
			// Row i is the i-th child of Popup_Back and reads shop entry i + 8, so the six rows
			// cover entries 8 through 13.
			sMiniShop.ar_lbGemCount[ i ] = goMiniShop.transform.FindChild("Popup_BG/Popup_Back").GetChild(i).FindChild("gemcnt").GetComponent<UILabel>();
			
			if( i < 5 )
			{
				// Bonus label i sits on child i + 1 and later reads entry i + 9, keeping it on the
				// same row and shop entry as that row's gem count.
				sMiniShop.ar_lbPlusGemCount[ i ]	= goMiniShop.transform.FindChild("Popup_BG/Popup_Back").GetChild(i + 1).FindChild("gemcnt/plusadd").GetComponent<UILabel>();
				sMiniShop.ar_lbPercent[ i ]	= goMiniShop.transform.FindChild("Popup_BG/Popup_Back").GetChild(i + 1).FindChild("gemcnt/percent_tag/lbPercent").GetComponent<UILabel>();
			}

			sMiniShop.ar_lbBuyValue[ i ] = goMiniShop.transform.FindChild("Popup_BG/Popup_Back").GetChild(i).FindChild("Button_Buy/lbValue").GetComponent<UILabel>();
			// Only Korean and English set a price. For any other language the price label keeps
			// whatever text it already has.
			switch(Lang)
			{
                case BM_eLocalizeType.eKOR:
                    // The won price is formatted with a comma every 3 digits.
                    sMiniShop.ar_lbBuyValue[i].text = BM_cScoreFont.BM_FormatString(MonoSingleton<BM_cAppController>.Instance.m_asShopData[i + 8].iMoneyWon.ToString(), ",", 3);
                    break;
                case BM_eLocalizeType.eENG:
                    // iMoneyDollar is a whole number in cents. It is split into a quotient and a
                    // remainder by DF_NUMBER_100, and the ".0" separator pads a one-digit
                    // remainder. For example, a remainder of 5 is written as ".0" then 5 rather
                    // than "." then 5.
                    if (MonoSingleton<BM_cAppController>.Instance.m_asShopData[i + 8].iMoneyDollar % 100 < 10)
                    {
                        sMiniShop.ar_lbBuyValue[i].text = MonoSingleton<BM_cAppController>.Instance.StrbString(MonoSingleton<BM_cAppController>.Instance.m_asShopData[i + 8].iMoneyDollar / (int)eDefine_Number.DF_NUMBER_100, ".0", MonoSingleton<BM_cAppController>.Instance.m_asShopData[i + 8].iMoneyDollar % (int)eDefine_Number.DF_NUMBER_100);
                    }
                    else
                    {
                        sMiniShop.ar_lbBuyValue[i].text = MonoSingleton<BM_cAppController>.Instance.StrbString(MonoSingleton<BM_cAppController>.Instance.m_asShopData[i + 8].iMoneyDollar / (int)eDefine_Number.DF_NUMBER_100, ".", MonoSingleton<BM_cAppController>.Instance.m_asShopData[i + 8].iMoneyDollar % (int)eDefine_Number.DF_NUMBER_100);
                    }
                    break;
			}
			
			// The bracketed hex strings are NGUI color tags, and strDefaultEndLbColor ends each
			// colored span.
			sMiniShop.ar_lbGemCount[ i ].text = MonoSingleton<BM_cAppController>.Instance.StrbString("[a87520]", MonoSingleton<BM_cAppController>.Instance.m_asShopData[i + 8].iAmount, strDefaultEndLbColor);
			if(i < 5)
			{
 				sMiniShop.ar_lbPlusGemCount[ i ].text = MonoSingleton<BM_cAppController>.Instance.StrbString("[f66ffe]", "+ ", MonoSingleton<BM_cAppController>.Instance.m_asShopData[i + 9].iBonusCount, strDefaultEndLbColor);
				// The percent is bonus over base amount, rounded. For example, a bonus of 50 on an
				// amount of 500 gives RoundToInt(5000f / 500) = 10. The float multiply avoids
				// integer truncation.
				sMiniShop.ar_lbPercent[ i ].text = MonoSingleton<BM_cAppController>.Instance.StrbString("[fff600]", Mathf.RoundToInt( MonoSingleton<BM_cAppController>.Instance.m_asShopData[i + 9].iBonusCount * 100f / MonoSingleton<BM_cAppController>.Instance.m_asShopData[i + 9].iAmount ), "%", strDefaultEndLbColor);
			}

		}
		
		// The popup stays hidden after setup until OpenIngameShop activates it.
		goMiniShop.SetActive(false);
	}

	//결과창 오픈
	public void OpenPVPResult(JSONNode json,float fDelay)
    {
		// iBonusRank is reused as scratch space for the booster split. iTempValue ends up holding
		// the total RP from before the server value overwrites it.
		int iBonusRank = 0 ;
		int iTempValue = 0;

		OpenBgBlack(true, 0);
		
		// A tutorial match skips all server parsing and, in this method, only sets up the grid,
		// records the current total RP and plays the win sound.
		if (MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame && MonoSingleton<BM_cGameController>.Instance.m_iPVPStage > 0)
		{
			//PVP 튜토리얼 결과
			cItemGrid_Result.InitData(()=>
			{ 
				// The grid's factory returns null when no prefab is set, so rows are created only
				// from an assigned prefab.
				if(cItemGrid_Result.m_ScrollViewPrefab == null)		return null;

			  	GameObject go;
                go = (GameObject)Instantiate(cItemGrid_Result.m_ScrollViewPrefab);
			  	return go;
			});

			iTempValue = MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPTotalRP;
			
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(415, 0.0f, false);	// 승리 효과음
			MonoSingleton<BM_cGameController>.Instance.BM_CheckTutoStart(17);

		}
		else
		{
			// Outside the tutorial, a null response exits right after the background opens,
			// without building the grid or starting the rank-up step.
			if(json == null)	return;
			
			cItemGrid_Result.InitData(()=>
			{ 
				if(cItemGrid_Result.m_ScrollViewPrefab == null)		return null;

			  	GameObject go;
                go = (GameObject)Instantiate(cItemGrid_Result.m_ScrollViewPrefab);
			  	return go;
			});

			iTempValue = MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPTotalRP;
			
			//서버 응답 메세지를 참조해서 local 데이터에 입력한다.
			
			for(int Loop1 = 0; Loop1 < MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; Loop1++)
			{
				// Each local slot is matched by account index against the server's Index1..Index4
				// keys. The matching key number selects that slot's progress, level, trank and
				// booster fields.
				if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].lPvpAccountIndex == long.Parse(json["Index1"]))
				{
					// 입력
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].iProgress = int.Parse(json["progress1"]);
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].sPvpData.iUserGrade = int.Parse(json["level1"]);
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].sPvpData.iPvpOneRP = int.Parse(json["trank1"]);
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].bUseBooster = (int.Parse((string)json["booster1"]) > 0) ? true : false;
				}
				else if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].lPvpAccountIndex == long.Parse(json["Index2"]))
				{
					// 입력
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].iProgress = int.Parse(json["progress2"]);
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].sPvpData.iUserGrade = int.Parse(json["level2"]);
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].sPvpData.iPvpOneRP = int.Parse(json["trank2"]);
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].bUseBooster = (int.Parse((string)json["booster2"]) > 0) ? true : false;
				}
				// Keys 3 and 4 are read only for games with more than two players, since a
				// two-player response is not read for them.
				if(MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount > 2)
				{
					if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].lPvpAccountIndex == long.Parse(json["Index3"]))
					{
						// 입력
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].iProgress = int.Parse(json["progress3"]);
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].sPvpData.iUserGrade = int.Parse(json["level3"]);
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].sPvpData.iPvpOneRP = int.Parse(json["trank3"]);
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].bUseBooster = (int.Parse((string)json["booster3"]) > 0) ? true : false;
					}
					else if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].lPvpAccountIndex == long.Parse(json["Index4"]))
					{
						// 입력
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].iProgress = int.Parse(json["progress4"]);
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].sPvpData.iUserGrade = int.Parse(json["level4"]);
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].sPvpData.iPvpOneRP = int.Parse(json["trank4"]);
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].bUseBooster = (int.Parse((string)json["booster4"]) > 0) ? true : false;
					}
				}

				// Stores the 1-based rank from the m_aiTempIdx mapping that StartPVPResultView
				// built. The bonus is cleared first so that a slot without a booster shows 0.
				MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].iCurPVPRank = m_aiTempIdx[Loop1] + 1;
				MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].sPvpData.iPvpBonusRP = 0;
				
				// 부스터 사용 시 보너스 적용
				if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].bUseBooster)
				{
					// 표준 점수
					iBonusRank = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].sPvpData.iPvpOneRP * (int)eDefine_Number.DF_NUMBER_100/((int)eDefine_Number.DF_NUMBER_100 + MonoSingleton<BM_cAppController>.Instance.m_asShopData[22].iItemValue );
					// 보너스 계산
					iBonusRank = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].sPvpData.iPvpOneRP - iBonusRank;
					
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].sPvpData.iPvpOneRP = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].sPvpData.iPvpOneRP - iBonusRank;
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].sPvpData.iPvpBonusRP = iBonusRank;
				}
			}
			
			//유저가 획득한 랭킹점수
			iTempValue = MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPTotalRP;
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPTotalRP =  int.Parse(json["accrank"]);


			// Slot 0's spring value is saved and then pushed to the user through BM_SetUserSpring.
			MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPvpSpring			= int.Parse(json["spring"]);
			MonoSingleton<BM_cAppController>.Instance.BM_cSaveData( "cmn1_2", false);
			MonoSingleton<BM_cAppController>.Instance.BM_SetUserSpring( MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPvpSpring );
			
			for(int Loop1 = 0; Loop1 < MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; Loop1++)
			{
				// Only the slot whose account matches the local user picks the sound and heart
				// reward, and the loop stops after that slot.
				if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].lPvpAccountIndex == MonoSingleton<BM_cAppController>.Instance.sUserInfo.lAccountIndex)
				{
					// With more than two players, ranks 1 and 2 count as a win. In a two-player
					// game only rank 1 wins, and any rank other than 1 or 2 plays no sound.
					if( MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount > 2 )
					{
						switch(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].iCurPVPRank)
						{
						case 1:
						case 2:
							MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(415, 0.0f, false);	// 승리 효과음
							// A blue heart is granted only when iIsActiveCurEvent is 0.
							if (MonoSingleton<BM_cAppController>.Instance.m_sEventData.iIsActiveCurEvent == 0)
							{	// 일반 상황 - 하트 채우기
								MonoSingleton<BM_cAppController>.Instance.BM_SetUserBlueHeart(true, 1, 2);	// PVP
							}
							break;
						case 3:
						case 4:
						default:
							MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(416, 0.0f, false);	// 패배 효과음
							break;							
						}
					}
					else
					{
						switch(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[Loop1].iCurPVPRank)
						{
						case 1:
							MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(415, 0.0f, false);	// 승리 효과음
							if (MonoSingleton<BM_cAppController>.Instance.m_sEventData.iIsActiveCurEvent == 0)
							{	// 일반 상황 - 하트 채우기
								MonoSingleton<BM_cAppController>.Instance.BM_SetUserBlueHeart(true, 1, 2);	// PVP
							}
							break;
						case 2:
							MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(416, 0.0f, false);	// 패배 효과음
							break;
						}
					}

					break;
				}
			}

			// The gem reward from jewel is applied right away when positive. m_iLvUpCheckGem is
			// then zeroed unless the rank step changed, so it stays non-zero only when a promotion
			// came with a gem reward.
			m_iLvUpCheckGem		= int.Parse(json["jewel"]);
			// 결과 요청 때 레벨업에 데이터를 실어서 내려보내 줌, 현재 레벨에 보상이 없을 때는 0
			if( m_iLvUpCheckGem > 0 )
			{
				MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem( m_iLvUpCheckGem );		// 보상이 있으면 결과창에서 보상 메시지 출력 후 젬 적용........
			}
			
			// 승급 판단은 이전 pvp RP값으로...로컬 랭킹 데이터 갱신 전에...
			int iBeforeRP = MonoSingleton<BM_cAppController>.Instance.BM_GetRankStepFRankScore( iTempValue );
			int iCurRP = MonoSingleton<BM_cAppController>.Instance.BM_GetRankStepFRankScore( MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyPvpData.iPVPTotalRP );
			if(iBeforeRP == iCurRP)
				m_iLvUpCheckGem = 0;
		}

		
		// Reset for each result and set below when any rank has no valid player behind it.
		m_bPvpGameEndAlone = false;

		//결과 UI setting
		int temp = 0;
		// Inverts m_aiTempIdx. For each rank i it finds the slot j with m_aiTempIdx[j] == i. For
		// example, with {1, 0, -1, -1} in a two-player game, rank 0 maps to slot 1 and rank 1 maps
		// to slot 0.
		for(int i = 0; i < MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; i++)
		{
			temp = -1;
			for(int j = 0; j < MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; j++)
			{
				if(i == m_aiTempIdx[j])
				{
					temp = j;
					break;
				}
			}

			// A rank with no slot, or with a slot whose account index is at or below DF_NUMBER_0,
			// adds no grid row and marks the game as ended alone.
			if(temp == -1 || MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[temp].lPvpAccountIndex <= (int)eDefine_Number.DF_NUMBER_0)
			{
				m_bPvpGameEndAlone = true;
			}
			else
			{
				// The booster flag is passed in as bMyResultItem, and the score is shown as the
				// base RP and the bonus RP separately.
				BM_cItemPVPResult sPvpInfo = new BM_cItemPVPResult();	// temp
				sPvpInfo.iPvpRank			= i+1;
				sPvpInfo.bMyResultItem		= MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[temp].bUseBooster;
				sPvpInfo.strResultUserName	= MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[temp].strPvpInfoUserName;
				sPvpInfo.userTexture		= MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[temp].sPvpData.texPvpUserFace;
				sPvpInfo.iPvpGetScore = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[temp].sPvpData.iPvpOneRP;
				sPvpInfo.iPvpGetScoreBonus = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[temp].sPvpData.iPvpBonusRP;
				sPvpInfo.iPvpGetSpring		= 0;
				sPvpInfo.bWin				= false;
				sPvpInfo.bBackBlueHeart		= false;
				// Spring and win flags depend only on the rank position i. Two players: 2 springs
				// for first place. Four players: 3, 2, 1 and 0, with the top two marked as winners
				// and given the blue-heart background. Any other player count keeps 0 and false.
				switch( MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount )
				{
				case 2:
					if(i == 0)
					{
						sPvpInfo.iPvpGetSpring = 2;
						sPvpInfo.bBackBlueHeart	= true;
						sPvpInfo.bWin				= true;
					}
					else
						sPvpInfo.iPvpGetSpring = 0;
					break;

				case 4:
					if(i == 0)
					{
						sPvpInfo.iPvpGetSpring = 3;
						sPvpInfo.bBackBlueHeart	= true;
						sPvpInfo.bWin				= true;
					}
					else if(i == 1)
					{
						sPvpInfo.iPvpGetSpring = 2;
						sPvpInfo.bBackBlueHeart	= true;
						sPvpInfo.bWin				= true;
					}
					else if(i == 2)
					{
						sPvpInfo.iPvpGetSpring = 1;
					}
					else
						sPvpInfo.iPvpGetSpring = 0;
					break;
				}
				// The medal comes from the slot's own iPVPTotalRP through
				// BM_GetRankStepFRankScore.
				sPvpInfo.iPvpMedalNum		= MonoSingleton<BM_cAppController>.Instance.BM_GetRankStepFRankScore( MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[temp].sPvpData.iPVPTotalRP );
				cItemGrid_Result.AddItem(sPvpInfo,false);
			}
		}
		
		// All rows are added first, with AddItem's second argument false, and the grid cells are
		// refreshed once here.
		cItemGrid_Result.UpdateAllCellData();
		UILabel goEndAlonetext = goPVPResult.transform.FindChild("PVP_EndAlone/lbEndAlone").GetComponent<UILabel>();
		if(m_bPvpGameEndAlone == true)
		{
			goEndAlonetext.enabled = true;
			// When a player was missing, the label shows localized string 123 of table 10;
			// otherwise the label is hidden.
			goEndAlonetext.text = MonoSingleton<BM_cAppController>.Instance.sLanguage[10][123].strOutString;
		}
		else
		{
			goEndAlonetext.enabled = false;
		}

		// The old total RP and slot 0's full gain (base plus bonus) go to the rank-up coroutine.
		// fDelay is the result panel's open-animation length, passed in by StartPVPResultView.
		StartCoroutine( SetPVPResultRankupData( iTempValue, MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPvpOneRP + MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].sPvpData.iPvpBonusRP, fDelay ) );
	}

	//결과 오픈 페이드 아웃으로 만들기
	public IEnumerator StartPVPResultView(JSONNode json, float fViewTime = 2.0f)
	{
		// PVP 튜토리얼 테스트
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame && MonoSingleton<BM_cGameController>.Instance.m_iPVPStage > 0)
		{
			// The tutorial always has two players with slot 0 first, so the mapping and the winner
			// are fixed.
			m_aiTempIdx[0]		= 0;
			m_aiTempIdx[1]		= 1;
			m_aiTempIdx[2]		= -1;
			m_aiTempIdx[3]		= -1;

			m_iPvpWinIdx		= 0;
		}
		else
		{
			MonoSingleton<BM_cGameController>.Instance.bPlayGame = false;
			MonoSingleton<BM_cGameController>.Instance.goTileGuide.SetActive(false);
			
			// DF_NUMBER_0 is passed as the second argument.
			BM_SetNetProgress( json, (int)eDefine_Number.DF_NUMBER_0 );
			
			// After a replay (m_bNetPlayAgain) every slot is cleared and refilled below. Otherwise
			// only slots 2 and 3 are cleared, so slots 0 and 1 keep their earlier values when the
			// server does not match them.
			if(MonoSingleton<BM_cAppController>.Instance.m_bNetPlayAgain)
			{
				for(int i = 0; i < MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; i++)
				{
					m_aiTempIdx[i] = -1;
				}
			}
			else
			{
				m_aiTempIdx[2] = -1;
				m_aiTempIdx[3] = -1;
			}
			
			//정렬된 유저 정보의 편지와 길이를 보고 랭킹에 상응하는 유저를 찾아내어 배열에 넣는다.
			for(int j = 0; j < MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; j++)
			{
				// Slots with an account index of 0 or less get no rank from the server keys.
				if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].lPvpAccountIndex > 0)
				{
					if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].lPvpAccountIndex == long.Parse(json["Index1"]))
					{
						m_aiTempIdx[j] = 0;
					}
					else if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].lPvpAccountIndex == long.Parse(json["Index2"]))
					{
						m_aiTempIdx[j] = 1;
					}
					
					if(MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount > 2)
					{
						if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].lPvpAccountIndex == long.Parse(json["Index3"]))
						{
							m_aiTempIdx[j] = 2;
						}
						else if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].lPvpAccountIndex == long.Parse(json["Index4"]))
						{
							m_aiTempIdx[j] = 3;
						}
					}
				}
			}
			
			// After a replay, each rank that no slot received is given to the first slot still at
			// -1. This way every rank up to the player count is used, even for unmatched players.
			if(MonoSingleton<BM_cAppController>.Instance.m_bNetPlayAgain)
			{
				bool bFlag = false;
				for(int i = 0; i < MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; i++)
				{
					bFlag = false;
					for(int j = 0; j < MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; j++)
					{
						if(m_aiTempIdx[j] == i)
						{
							bFlag = true;
							break;
						}
					}
					
					if(!bFlag)
					{
						for(int j = 0; j < MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; j++)
						{
							if(m_aiTempIdx[j] == -1)
							{
								m_aiTempIdx[j] = i;
								break;
							}
						}
					}
				}
			}
			
			// The winner is the first slot mapped to rank 0. If none is found, m_iPvpWinIdx keeps
			// its previous value.
			for(int i = 0; i < MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; i++)
			{
				if(m_aiTempIdx[i] == 0)
				{
					m_iPvpWinIdx = i;
					break;
				}
			}
		}
		
		//UI에 중복된 인덱스를 가진 유저가 있는지 판단한다.
		for(int i = 0; i < MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; i++)
		{
			// A later slot with the same account index as an earlier one is set to 0. The result
			// grid then treats it as an empty place.
			if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex > 0)
			{
				for(int j = i + 1; j < MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; j++)
				{
					if(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex == MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].lPvpAccountIndex)
					{
						MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[j].lPvpAccountIndex = 0;
					}
				}
			}
		}
		bool bWinPass = false;
		if(MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount > 2)
		{
			// If the server reports any of the expected Index keys as 0, every slot but slot 0 is
			// emptied and the winner popup is marked to be skipped.
			if(long.Parse(json["Index1"]) == 0 || long.Parse(json["Index2"]) == 0 || long.Parse(json["Index3"]) == 0 || long.Parse(json["Index4"]) == 0)
			{
				bWinPass = true;
				for(int i = 1; i < MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; i++)
				{
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex = 0;
				}
			}
		}
		else
		{
			if(long.Parse(json["Index1"]) == 0 || long.Parse(json["Index2"]) == 0)
			{
				bWinPass = true;
				for(int i = 1; i < MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; i++)
				{
					MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[i].lPvpAccountIndex = 0;
				}
			}
		}
		// The winner popup is still shown when slot 0 is the server's first-place account.
		if(bWinPass && MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[0].lPvpAccountIndex == long.Parse(json["Index1"]))
		{
			bWinPass = false;
		}
		if(!bWinPass)
		{
			//승자 팝업을 보여준다.
			goPVPWinnerPopup.SetActive(true);
			Animation ao = goPVPWinnerPopup.GetComponent<Animation>();
			// The open and close clips are loaded from Resources and added each time this runs.
			ao.AddClip((AnimationClip)Resources.Load("AnimationClip/Popup_open"), "Popup_open");
			ao.AddClip((AnimationClip)Resources.Load("AnimationClip/Popup_closed"), "Popup_closed");

			// CircleTexture's result is destroyed after the popup closes, so this popup owns that
			// texture.
			Texture2D texWinnerFace = MonoSingleton<BM_cAppController>.Instance.CircleTexture(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[m_iPvpWinIdx].sPvpData.texPvpUserFace);
			goPVPWinnerPopup.transform.FindChild("PVP_Winner_Face_Image").GetComponent<UITexture>().mainTexture = texWinnerFace;
			goPVPWinnerPopup.transform.FindChild("lbUserName").GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[m_iPvpWinIdx].strPvpInfoUserName;
			ao.PlayQueued("Popup_open");
			
			// The coroutine waits for the open clip plus fViewTime (2 seconds by default) before
			// queueing the close clip.
			yield return new WaitForSeconds(ao["Popup_open"].length + fViewTime);
			ao.PlayQueued("Popup_closed");
			
			if (texWinnerFace != null)
			{
				DestroyImmediate( texWinnerFace );
			}
			
			// The popup is deactivated right after the close clip is queued.
			goPVPWinnerPopup.SetActive(false);
		}
		
		goPVPResult.SetActive(true);
		Animation ao1 = goPVPResult.GetComponent<Animation>();
		ao1.AddClip((AnimationClip)Resources.Load("AnimationClip/bottom_open"), "bottom_open");

		// The result data is built before bottom_open plays, and the clip length is passed on as
		// the delay for the rank-up step.
		OpenPVPResult(json,ao1["bottom_open"].length);
		ao1.PlayQueued("bottom_open");
	}
}

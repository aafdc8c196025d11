/*
 * Turns a back-button press into dismissing the topmost open UI layer, in a fixed priority order,
 * and asks whether to quit the app only when nothing else takes the press. Each branch closes,
 * skips or toggles one thing and returns, so one press removes one layer. Global overlays (message
 * boxes, tutorial, gacha, evolution, roulette) are checked first. Scene-specific panels come next,
 * chosen by strSceneName. Any path that falls through without returning ends at the quit
 * confirmation, whose yes callback calls BM_cAppQuit.
 */
using UnityEngine;

public partial class BM_cAppController : MonoSingleton<BM_cAppController> {

	void BM_cPushBackButton () {
		// While the network layer waits for a reply the press is dropped entirely, before
		// bPushBackButton is set.
		if (MonoSingleton<BM_cNetwork>.Instance.bWaitResponse) return;

		// Set before any branch runs, so it is true even when the press only closes a popup.
		bPushBackButton = true;
		if (lMsgBox.Count > 0) {
			// Only the last entry of lMsgBox, the most recently added box, is looked at. If it has
			// no BM_cMessageBox, the press falls through to the checks below.
			BM_cMessageBox msgbox = lMsgBox[lMsgBox.Count-1].GetComponent<BM_cMessageBox>();
			if (msgbox != null) {
				// A cancel-type box is left open and the press goes on down the chain as if no box
				// were shown.
				if (msgbox.eMsgType.Equals(BM_eMsgboxType.eMSG_CANCEL)) {

				}else{
					msgbox.ClosePopup();
					return;
				}
			}
		}

		// With the tutorial talk visible, the press skips the whole tutorial. If m_bTutorial is
		// set but the object is inactive, the checks continue.
		if (m_bTutorial) {
			if (goTutoObject.activeInHierarchy) {
				goTutoObject.GetComponent<BM_cTutoTalk>().BTN_SkipTutorial();
				return;
			}
		} 

		if (FindObjectOfType<BM_cGachaPopupBox>() != null) {
			BM_cGachaPopupBox gachabox = FindObjectOfType<BM_cGachaPopupBox>();

			// A visible info window inside the gacha box closes first, so closing the gacha itself
			// takes a second press.
			if(gachabox.cInfoUI.isActiveAndEnabled)
			{
				StartCoroutine(gachabox.cInfoUI.closeWindow());
				return;
			}
			gachabox.BTN_CloseGacha();
			return;
		}

		if (FindObjectOfType<BM_cEvolutionCharBox>() != null) {
			FindObjectOfType<BM_cEvolutionCharBox>().Close();
			return;
		}

		// cRoulet may be unassigned, so it is null-checked before its enabled state is read.
		if (cRoulet != null && cRoulet.isActiveAndEnabled) {
			cRoulet.Close();
			return;
		}

		switch (strSceneName) {
		case "0_InGame":{

				// In a PVP stage only the result screen is handled. With any other PVP state the
				// case breaks and the quit prompt opens.
				if (MonoSingleton<BM_cGameController>.Instance.m_iPVPStage > 0) {
					if (MonoSingleton<BM_cUI_Ingame>.Instance.goPVPResult.activeInHierarchy) {
						// bPlayNewPVPStage is cleared before matching is cancelled and the game
						// moves back to the PVP screen.
						bPlayNewPVPStage = false;
						StartCoroutine(BM_DelayPvpCancelMatching(BM_GetPvpType(),m_iPvpServerAttMode));
						BM_GoPvpNet();
						return;
					}
				} else {
					if (MonoSingleton<BM_cUI_Ingame>.Instance.goPopupTalkBoss.activeInHierarchy) {
						MonoSingleton<BM_cUI_Ingame>.Instance.goPopupTalkBoss.GetComponent<BM_cIngameTalk>().BTN_SKIP();
						return;
					} else if (MonoSingleton<BM_cUI_Ingame>.Instance.goMissionFail.activeInHierarchy) {
						MonoSingleton<BM_cUI_Ingame>.Instance.BTN_DropGame();
						return;
					} else if (MonoSingleton<BM_cUI_Ingame>.Instance.goStageFail.activeInHierarchy) {
						MonoSingleton<BM_cUI_Ingame>.Instance.BTN_GoWorldMap(MonoSingleton<BM_cUI_Ingame>.Instance.goStageFail.transform.FindChild("Popup_BG/Button_Close").gameObject);
						return;
					} else if (MonoSingleton<BM_cUI_Ingame>.Instance.goStageSuccess.activeInHierarchy) {
						MonoSingleton<BM_cUI_Ingame>.Instance.BTN_GoWorldMap(MonoSingleton<BM_cUI_Ingame>.Instance.goStageSuccess.transform.FindChild("Popup_BG/Button_Close").gameObject);
						return;
					} else if (MonoSingleton<BM_cUI_Ingame>.Instance.goRankup.activeInHierarchy) {
						MonoSingleton<BM_cUI_Ingame>.Instance.BM_IngameGoWorld();
						return;
					} else if (MonoSingleton<BM_cUI_Ingame>.Instance.bOpenItemPopup && cItemBuyBox != null) {
						cItemBuyBox.BtnClose();
						return;
					} else {
						// When no in-game popup is open, the press toggles the options panel. It
						// opens settings if closed and resumes if open, so outside PVP the in-game
						// scene never reaches the quit prompt.
						if (MonoSingleton<BM_cUI_Ingame>.Instance.bOpenOption == false) {
							MonoSingleton<BM_cUI_Ingame>.Instance.BM_SettingButton();
						} else {
							MonoSingleton<BM_cUI_Ingame>.Instance.BTN_Resume();
						}
						return;
					}
				}
				break;
			}
		case "0_PVP":{

				// Without a BM_cUIPVPController in the scene, the case breaks straight to the quit
				// prompt.
				BM_cUIPVPController pvpUI = (BM_cUIPVPController)FindObjectOfType(typeof(BM_cUIPVPController));
				if (pvpUI != null) {
					if (pvpUI.goReward.activeInHierarchy) {
						pvpUI.BTN_Close(pvpUI.goReward);
						return;
					} else if (pvpUI.cShopUI.isActiveAndEnabled) {
						StartCoroutine(pvpUI.cShopUI.transform.FindChild("Shop_BG/Button_Close").GetComponent<BM_cButtonClose>().clickAction());
						return;
					} else if (pvpUI.cMsgUI.isActiveAndEnabled) {
						StartCoroutine(pvpUI.cMsgUI.transform.FindChild("Popup_BG/Button_Close").GetComponent<BM_cButtonClose>().clickAction());
						return;
					} else if (cItemBuyBox != null && cItemBuyBox.isActiveAndEnabled) {
						cItemBuyBox.BtnClose();
						return;
					} else if (cPVPUserInfo.isActiveAndEnabled) {
						cPVPUserInfo.BtnClose();
						return;
					} else if (pvpUI.cCharUI != null && pvpUI.cCharUI.isActiveAndEnabled) {
						// Nested character windows close innermost first: detail, then collection,
						// then the character list.
						if (pvpUI.cCharInfoUI != null && pvpUI.cCharInfoUI.isActiveAndEnabled) {
							StartCoroutine(pvpUI.cCharInfoUI.transform.FindChild("Button_Close").GetComponent<BM_cButtonClose>().clickAction());
						} else if (pvpUI.cCollectionUI != null && pvpUI.cCollectionUI.isActiveAndEnabled) {
							StartCoroutine(pvpUI.cCollectionUI.transform.FindChild("Popup_BG/Button_Close").GetComponent<BM_cButtonClose>().clickAction());
						} else {
							StartCoroutine(pvpUI.cCharUI.transform.FindChild("Popup_BG/Button_Close").GetComponent<BM_cButtonClose>().clickAction());
						}
						return;
					} else if (pvpUI.goBeforeReady.activeInHierarchy) {
						if (pvpUI.goPlayReady.activeInHierarchy) {
							if (cPVPUserInfo.isActiveAndEnabled) {
								cPVPUserInfo.BtnClose();
								return;
							}
						} else {
							if (pvpUI.goUiPVPMsgBox != null) {
								// While m_NetPvpCancelMatchingPos is set, the press is ignored and
								// no quit prompt appears.
								if (m_NetPvpCancelMatchingPos) return;
								// With a PVP message box up, the press cancels the running match
								// search. Without one, it closes the before-ready panel.
								StartCoroutine(pvpUI.coCancelFindPVP());
							} else {
								pvpUI.BTN_Close(pvpUI.goBeforeReady);
							}
							return;
						}
					}
				}
				break;
			}
		case "0_Lobby":
		case "0_World_Map":{
				if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode == BM_eWindowMode.eSETTING) {
					// Settings is only closed from the back button in the lobby. On the world map
					// the press does nothing.
					if (strSceneName.Equals("0_World_Map")) return;
					StartCoroutine(MonoSingleton<BM_cUIController>.Instance.cSettingUI.transform.FindChild("Popup_BG/Button_Close").GetComponent<BM_cButtonClose>().clickAction());
					return;
				} else if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode == BM_eWindowMode.eFRIEND) {
					StartCoroutine(MonoSingleton<BM_cUIController>.Instance.cFriendUI.transform.FindChild("Popup_BG/Button_Close").GetComponent<BM_cButtonClose>().clickAction());
					return;
				} else if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode == BM_eWindowMode.eMESSAGE) {
					StartCoroutine(MonoSingleton<BM_cUIController>.Instance.cMessageUI.transform.FindChild("Popup_BG/Button_Close").GetComponent<BM_cButtonClose>().clickAction());
					return;
				} else if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode == BM_eWindowMode.eSTAGEVIEW) {
					// Stage view and minimap are only closed this way on the world map. In the
					// lobby the press is ignored.
					if (strSceneName.Equals("0_Lobby")) return;
					StartCoroutine(MonoSingleton<BM_cUIController>.Instance.cStageInfoUI.transform.FindChild("Popup_BG/Popup_BG/Button_Close").GetComponent<BM_cButtonClose>().clickAction());
					return;
				} else if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode == BM_eWindowMode.eMINIMAP) {
					if (strSceneName.Equals("0_Lobby")) return;
					StartCoroutine(MonoSingleton<BM_cUIController>.Instance.cMinimap.transform.FindChild("Popup_BG/Button_Close").GetComponent<BM_cButtonClose>().clickAction());
					return;
				} else if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode == BM_eWindowMode.eSHOP) {
					StartCoroutine(MonoSingleton<BM_cUIController>.Instance.cShopUI.transform.FindChild("Shop_BG/Button_Close").GetComponent<BM_cButtonClose>().clickAction());
					return;
				} else if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode == BM_eWindowMode.eCHARMANAGER) {
					if (MonoSingleton<BM_cUIController>.Instance.CharacterDetailUI.isActiveAndEnabled) {
						StartCoroutine(MonoSingleton<BM_cUIController>.Instance.CharacterDetailUI.transform.FindChild("Button_Close").GetComponent<BM_cButtonClose>().clickAction());
					} else {
						StartCoroutine(MonoSingleton<BM_cUIController>.Instance.cCharacterUI.transform.FindChild("Popup_BG/Button_Close").GetComponent<BM_cButtonClose>().clickAction());
					}
					return;
				} else if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode == BM_eWindowMode.eCHARCOLLECT) {
					StartCoroutine(MonoSingleton<BM_cUIController>.Instance.cCollectionUI.transform.FindChild("Popup_BG/Button_Close").GetComponent<BM_cButtonClose>().clickAction());
					return;
				} else if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode == BM_eWindowMode.eNOTOPENED) {
					// eNOTOPENED means no main window mode is active. The daily gift, the
					// world-map talk and the heart purchase box are tried in that order before
					// falling through to the quit prompt.
					if (MonoSingleton<BM_cUIController>.Instance.goDailyGift.activeInHierarchy) {
						MonoSingleton<BM_cUIController>.Instance.CloseDailyWnd();
						return;
					} else if (strSceneName.Equals("0_World_Map") && MonoSingleton<BM_cWorldMapController>.Instance.cTalk.isActiveAndEnabled) {
						MonoSingleton<BM_cWorldMapController>.Instance.cTalk.BTN_SKIP();
						return;
					} else if (MonoSingleton<BM_cUIController>.Instance.cHeartBuyBox != null && MonoSingleton<BM_cUIController>.Instance.cHeartBuyBox.isActiveAndEnabled) {
						// The heart box is closed by clearing its bOpen flag rather than by
						// calling a close method.
						MonoSingleton<BM_cUIController>.Instance.cHeartBuyBox.bOpen = false;
						return;
					}
				}
				break;
			}
		default:
			break;
		}

		// 종료시키고자 할 때..
		OpenMsgBox(80, 81, null, BM_eMsgboxType.eMSG_YESNO, null, () => {
			// Reached only when no branch above returned. The yes callback quits through
			// BM_cAppQuit.
			BM_cAppQuit();}, null, false, 0, 0);
	}

	/// <summary>
	/// Public so other code can end the app the same way. Application.Quit has no effect inside the
	/// Unity editor.
	/// </summary>
	public void BM_cAppQuit () {
		Application.Quit();
	}
}

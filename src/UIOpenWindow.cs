/*
 * Two NGUI-style buttons. BM_cShopWndOpenButton opens the shop at a chosen item index after
 * checking that no window, message box or rank view blocks it. During one tutorial step it instead
 * opens the linked shop UI directly on the gacha tab. BM_cSwitchMode toggles a pair of navigation
 * buttons, lobby and PVP, that expand and collapse in a staggered order. Its clickAction filters
 * blocked states, handles two tutorial steps, and otherwise calls SwitchBtnAction, which flips
 * bIsActivated and runs OpenSwitch or CloseSwitch. BM_BacktoLobby and BM_BacktoPVP change scene,
 * or only advance the tutorial while it is on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BM_cShopWndOpenButton : BM_cButtonBase
{
	/// <summary>
	/// Passed to OpenShop on a normal click.
	/// </summary>
	public int					iItemIndex	=0;
	void Awake()
	{
		eActivateState	= BM_eWindowMode.eSHOP;
	}
	// Use this for initialization
	void Start () {
		switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
			case "0_Lobby":
			case "0_World_Map":
				// The button is linked to the shop UI only in lobby and world map scenes;
				// elsewhere cConnectedUI is left as it was.
				if (MonoSingleton<BM_cUIController>.Instance.cShopUI != null)
				{
					cConnectedUI	=MonoSingleton<BM_cUIController>.Instance.cShopUI;	//Toggle On
				}
				break;
		}
	}

	public override IEnumerator clickAction()
	{
		switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
			case "0_Lobby":
			case "0_World_Map":
				// While the tutorial is on, the normal open path is never reached; only step 2
				// with resume 0 does anything.
				if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
				{
					if ((MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx == 2) && (MonoSingleton<BM_cSceneController>.Instance.iTutorialResume == 0))
					{
						yield return new WaitForEndOfFrame();

						// The shop's toggle value is reset and the gacha tab is forced on before
						// bWaitAct is cleared to let the tutorial continue.
						MonoSingleton<BM_cUIController>.Instance.cShopUI.iToggledValue	=0;
						cConnectedUI.gameObject.SetActive(true);
						cConnectedUI.bOpenedByButton	=true;

						cConnectedUI.transform.FindChild("Shop_BG/Button_Tab/Button_Tab_Gacha_Off").GetComponent<UIToggle>().value	=true;
					
						MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66 ,0, false);
						MonoSingleton<BM_cSceneController>.Instance.bWaitAct	=false;
					}
					yield break;
				}
				
				// In lobby and world map, the click is ignored while any window mode is open.
				if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode != BM_eWindowMode.eNOTOPENED)
					yield break;
				break;
		}
		
		// These blocks apply in every scene: an open message box, an open heart purchase box, or a
		// rank view (iRankViewType > 0).
		if (MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox)
			yield break;
		
		if (MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox)
			yield break;
		
		if (MonoSingleton<BM_cAppController>.Instance.iRankViewType > 0)
			yield break;
		
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66 ,0, false);
		MonoSingleton<BM_cAppController>.Instance.OpenShop(iItemIndex);
	}
}

public class BM_cSwitchMode : BM_cButtonBase {
	public float delayTime			=0.1f;
	public bool bIsActivated;
	public GameObject btnDeactive	=null;
	public GameObject btnActive		=null;

	public GameObject goMoveLobby	=null;
	public GameObject goMovePVP		=null;

	/// <summary>
	/// Stops the tutorial expansion from running twice in one step; it is set when the expansion
	/// ends and cleared by SwitchBtnAction while the tutorial is on.
	/// </summary>
	bool bTutoTouch					=false;

	/// <summary>
	/// goButtonImg follows the visible image, so SwitchBtnAction can stop the press animation on
	/// the right object.
	/// </summary>
	void BM_SwitchButton(bool bToggle)
	{
		if (bToggle)
			goButtonImg	=btnActive;
		else
			goButtonImg	=btnDeactive;
		
		btnActive.SetActive(bToggle);
		btnDeactive.SetActive(!bToggle);
	}
	
	/// <summary>
	/// Only the press-down event plays the press animation; the release does nothing here.
	/// </summary>
	public override void OnPress(bool bPress)
	{
		if (bPress)
		{
			BM_SwitchImgButton(bIsActivated);
		}
	}

	public override IEnumerator clickAction()
	{
		switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
			case "0_World_Map":
				// In the world map the click is ignored whenever bStopDrag() returns true.
				if (MonoSingleton<BM_cWorldMapController>.Instance.bStopDrag())
					yield break;
				break;
		}
		
		if (MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox)
			yield break;
		
		if (MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox)
			yield break;
		
		// The in-game scene never switches; outside PVP, the click also requires that no window
		// mode is open.
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("0_InGame"))
			yield break;
		
		if (!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("0_PVP"))
		{
			if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode != BM_eWindowMode.eNOTOPENED)
				yield break;
		}
		
		if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
		{
			// Tutorial step 15 with resume 0 and step 18 with resume 1 both run the same expansion
			// as OpenSwitch without changing bIsActivated, then clear bWaitAct. Any other tutorial
			// state does nothing.
			if ((MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx == 15) && (MonoSingleton<BM_cSceneController>.Instance.iTutorialResume == 0))
			{
				if (bTutoTouch)
					yield break;
				
				yield return new WaitForEndOfFrame();
				
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66 ,0, false);
				
				goMoveLobby.SetActive(true);
				goMoveLobby.GetComponent<TweenScale>().ResetToBeginning();
				goMoveLobby.transform.FindChild("Button_Home_UISprite").GetComponent<Animation>().Play("Button_Ani_chain");
				
				yield return new WaitForSeconds(delayTime);
				
				goMovePVP.SetActive(true);
				goMovePVP.GetComponent<TweenScale>().ResetToBeginning();
				goMovePVP.transform.FindChild("Button_ToPVP_UISprite").GetComponent<Animation>().Play("Button_Ani_chain");
				
				// The wait lasts one chain clip, so bWaitAct is cleared only after the PVP
				// button's animation ends.
				yield return new WaitForSeconds(goMovePVP.transform.FindChild("Button_ToPVP_UISprite").GetComponent<Animation>()["Button_Ani_chain"].clip.length);
				
				MonoSingleton<BM_cSceneController>.Instance.bWaitAct	=false;
				
				bTutoTouch	=true;
			}
			
			if ((MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx == 18) && (MonoSingleton<BM_cSceneController>.Instance.iTutorialResume == 1))
			{
				if (bTutoTouch)
					yield break;
				
				yield return new WaitForEndOfFrame();

				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66 ,0, false);

				goMoveLobby.SetActive(true);
				goMoveLobby.GetComponent<TweenScale>().ResetToBeginning();
				goMoveLobby.transform.FindChild("Button_Home_UISprite").GetComponent<Animation>().Play("Button_Ani_chain");
				
				yield return new WaitForSeconds(delayTime);
				
				goMovePVP.SetActive(true);
				goMovePVP.GetComponent<TweenScale>().ResetToBeginning();
				goMovePVP.transform.FindChild("Button_ToPVP_UISprite").GetComponent<Animation>().Play("Button_Ani_chain");
				
				yield return new WaitForSeconds(goMovePVP.transform.FindChild("Button_ToPVP_UISprite").GetComponent<Animation>()["Button_Ani_chain"].clip.length);
				
				MonoSingleton<BM_cSceneController>.Instance.bWaitAct	=false;
				
				bTutoTouch	=true;
			}
			yield break;
		}
		
		yield return new WaitForEndOfFrame();
		
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66 ,0, false);
    	// The current state is passed in, and SwitchBtnAction inverts it.
    	yield return StartCoroutine(SwitchBtnAction(bIsActivated));
	}
	
	public IEnumerator SwitchBtnAction(bool bActive)
	{
		bool bValid	=true;
		
		if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)	bTutoTouch	=false;
		
		// A leftover press animation is stopped and the scale reset to 1, so the image doesn't
		// stay mid-scale.
		if (goButtonImg.GetComponent<Animation>().IsPlaying("Button_Ani"))
		{
			goButtonImg.GetComponent<Animation>().Stop("Button_Ani");
			goButtonImg.transform.localScale	=new Vector3(1f, 1f, 1f);
		}
		
		// With bActive true, bIsActivated becomes false, btnActive is shown and CloseSwitch
		// collapses the buttons. With bActive false, bIsActivated becomes true, btnDeactive is
		// shown and OpenSwitch expands them.
		bIsActivated	=!bActive;
		BM_SwitchButton(!bIsActivated);

		if (!bIsActivated)
		{
			yield return StartCoroutine(CloseSwitch());
		}
		else if (bIsActivated == bValid)
		{
			yield return StartCoroutine(OpenSwitch());
		}
	}
	
	IEnumerator OpenSwitch()
	{
		// The lobby button appears first and the PVP button follows after delayTime (0.1 s by
		// default).
		goMoveLobby.SetActive(true);
		goMoveLobby.GetComponent<TweenScale>().ResetToBeginning();
		goMoveLobby.transform.FindChild("Button_Home_UISprite").GetComponent<Animation>().Play("Button_Ani_chain");
		
		yield return new WaitForSeconds(delayTime);
		
		goMovePVP.SetActive(true);
		goMovePVP.GetComponent<TweenScale>().ResetToBeginning();
		goMovePVP.transform.FindChild("Button_ToPVP_UISprite").GetComponent<Animation>().Play("Button_Ani_chain");
		
		yield return new WaitForSeconds(goMovePVP.transform.FindChild("Button_ToPVP_UISprite").GetComponent<Animation>()["Button_Ani_chain"].clip.length);
	}
	
	IEnumerator CloseSwitch()
	{
		// The buttons collapse in reverse order, PVP then lobby, so the total wait is the sum of
		// the two tween durations.
		goMovePVP.GetComponent<TweenScale>().PlayForward();
		
		yield return new WaitForSeconds(goMovePVP.GetComponent<TweenScale>().duration);
		
		goMoveLobby.GetComponent<TweenScale>().PlayForward();
		
		yield return new WaitForSeconds(goMoveLobby.GetComponent<TweenScale>().duration);
	}

	void BM_SwitchImgButton(bool bActive)
	{
		// The Down child is used when activated and the Up child otherwise.
		if (bActive)
			goButtonImg	=transform.FindChild("Button_Move_Down").gameObject;
		else
			goButtonImg	=transform.FindChild("Button_Move_Up").gameObject;

		goButtonImg.GetComponent<Animation>().Play("Button_Ani");
	}
	
	void BM_BacktoLobby()
	{
		// During the tutorial only step 18 with resume 2 reacts, and even then it never loads the
		// lobby.
		if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
		{
			if ((MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx == 18) && (MonoSingleton<BM_cSceneController>.Instance.iTutorialResume == 2))
			{
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66 ,0, false);			
				MonoSingleton<BM_cSceneController>.Instance.bWaitAct	=false;
			}
			return;
		}
		
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66 ,0, false);
		MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eLOBBY, true);
	}
	
	void BM_BacktoPVP()
	{
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66 ,0, false);
		switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
			case "0_World_Map":
				if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
				{
					if ((MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx == 15) && (MonoSingleton<BM_cSceneController>.Instance.iTutorialResume == 1))
					{
						MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66 ,0, false);			
						MonoSingleton<BM_cAppController>.Instance.BM_GoPvpNet();
						MonoSingleton<BM_cSceneController>.Instance.bWaitAct	=false;
					}
					return;
				}

				// When online, an eCHKBIT2_REQ request is sent with a callback that starts
				// ChkPVPEnter(1). When offline, an OK-only message box is shown whose callback
				// clears the system popup.
				if (MonoSingleton<BM_cAppController>.Instance.m_bConnectNetwork)
				{				
					MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHKBIT2_REQ, 0, 0, 
				                                                   () => { 
						StartCoroutine(MonoSingleton<BM_cAppController>.Instance.ChkPVPEnter(1));
						return;
					}, null, null);
				}
				else
				{
					MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(182, 161, null, BM_eMsgboxType.eMSG_ONLYOK, null, () => { 
						MonoSingleton<BM_cAppController>.Instance.SetSysPopup(false, string.Empty);
						return;
					}, null, false);
				}

				break;
			case "0_PVP":
				// In PVP during the tutorial, only step 18 with resume 2 reacts; it also sets
				// bTutoTouch.
				if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
				{
					if ((MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx == 18) && (MonoSingleton<BM_cSceneController>.Instance.iTutorialResume == 2))
					{
						MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66 ,0, false);			
						MonoSingleton<BM_cSceneController>.Instance.bWaitAct	=false;
						bTutoTouch	=true;
					}
					return;
				}
				// When not in the tutorial, leaving PVP loads the world map set to its PVP type.
				MonoSingleton<BM_cSceneController>.Instance.eWorldmapType	=BM_cSceneController.eWorldMapSetType.ePVP;
				MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eWORLDMAP, true);
				break;
		}
	}
	
	public void BM_CompleteCheckPvpBackToPvp()
	{
		// 1 enters PVP through BM_GoPvpNet, 2 clears bClickBook, and any other value does nothing.
		switch (MonoSingleton<BM_cAppController>.Instance.m_iCheckPvpEnter)
		{
		case 1:
			MonoSingleton<BM_cAppController>.Instance.BM_GoPvpNet();
			break;
		case 2:
			MonoSingleton<BM_cSceneController>.Instance.bClickBook	=false;
			break;
		}
	}
}

/*
 * A reusable scroll-list cell for one character in the character list. UpdateData copies a
 * BM_cCharacterItems record into labels, textures, condition icons and deck-button state and keeps
 * its bag, item and character indices for later taps. BM_OpenCharInfo opens the detail window for
 * the current scene and registers SendSetDeckIndex on a shared delegate list. BM_AutoSetDeck walks
 * the user's alCharBagIndex slots to put the character into the deck, take it out, or leave a slot
 * pick pending. Both find the character window by scene name and return when none applies.
 */
using UnityEngine;


public class BM_cReUseCharIcon : UIReuseScrollViewCell 
{
	public BM_cCharacterItems 	cItem;
	public UITexture		cAnimChar;
	public GameObject		goSetBtn;
	public UISprite 		cSlotBack;
	public UILabel			lbRankCount;
	public UILabel			lbCharName;
//charbooklet
	public GameObject		goRecommend;
	public UISprite			cSkill_Icon;
	public UISprite			cPrimaryCookie;
	public UISprite			cSecondaryCookie;
	/// <summary>
	/// These three stay -1 until UpdateData fills them; lBagIndex indexes sUserInfo.lCharBag and
	/// iItemIndex is the cell data index.
	/// </summary>
	public int				lBagIndex = -1;
	public int				iItemIndex = -1;
	public int				iCharIndex = -1;

	public BM_eWindowMode eActivateState;

	/// <summary>
	/// Reports 0 while no data is bound.
	/// </summary>
	public override int Index { get { if(cItem == null) return 0; return cItem.Index; } }
	/// <summary>
	/// In tutorial mode only the first tap on this cell is handled.
	/// </summary>
	private bool bAct = false;
	
	public void SendSetDeckIndex()
	{
		BM_AutoSetDeck();
	}
	/// <summary>
	/// Ignored during the tutorial and while a message box or heart purchase box is open.
	/// </summary>
	public void BM_AutoSetDeck()
	{
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
			return;
		
		
		if(MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox)
			return;
		if(MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox)
			return;
		
		BM_cCharacterUI cChartWnd = null;
		// Only the map, lobby and PVP scenes set a window here; in "0_InGame" or any other scene
		// cChartWnd stays null and the call is ignored.
		switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
		case "0_World_Map":
		case "0_Lobby":
			cChartWnd = MonoSingleton<BM_cUIController>.Instance.cCharacterUI;
			break;
		case "0_InGame":
			break;
		case "0_PVP":
			cChartWnd = (GameObject.FindObjectOfType( typeof(BM_cUIPVPController) ) as BM_cUIPVPController).cCharUI;
			break;
		}
		if( cChartWnd == null || cChartWnd.cSortPopup.bOpenPopup )
			return;
		
		bool bFreeSlot = false;
		bool bExistSlot = false;
		int	iSlotIndex = -1;


		BM_sUserInfo userInfo = MonoSingleton<BM_cAppController>.Instance.sUserInfo;
		// For each filled slot, compares character groups (charIndex/5, so charIndex 12 and 14 are
		// both group 2). A same-group match counts as this character's slot if the item is in the
		// deck; otherwise message 69/70 is shown and nothing changes. A slot holding this exact
		// bag index also counts.
		for(int i=0; i<userInfo.alCharBagIndex.Length; i++)
		{
			if(userInfo.alCharBagIndex[i] > -1)
			{
				{
					if( (userInfo.lCharBag[ (int)userInfo.alCharBagIndex[i] ].charIndex / 5) 
					   == (userInfo.lCharBag[ lBagIndex ].charIndex / 5))
					{
						if(cItem.bSetDeck)
						{
							iSlotIndex = i;
							bExistSlot = true;
							break;
						}
						else
						{
							MonoSingleton<BM_cAppController>.Instance.OpenMsgBox( 69/*"같은 캐릭터 그룹"*/, 70/*"다른 캐릭터가 배치되어 있습니다"*/, null, BM_eMsgboxType.eMSG_OK );
							return;
						}
					}
				}
			}
			if( userInfo.alCharBagIndex[i] == lBagIndex )
			{
				bExistSlot = true;
				iSlotIndex = i;
				break;
			}
		}
		// An existing slot is emptied through BM_OutBagChar, unless a slot pick is already pending
		// in the window.
		if(bExistSlot)
		{
			if(cChartWnd.iItemIndex > -1)
			{
				return;
			}
			
			cChartWnd.BM_OutBagChar( iSlotIndex );
			return;
		}

		// Only the first empty slot reaches the open-slot check; later empty slots are skipped. An
		// open empty slot is taken at once. With iOpenCharSlotCnt zero each open filled slot
		// becomes the target, so the last one seen wins; otherwise a filled slot clears bFreeSlot.
		for(int i=0; i<userInfo.alCharBagIndex.Length; i++)
		{
			if(userInfo.alCharBagIndex[i] < 0)
			{
				if(iSlotIndex < 0)
					iSlotIndex = i;
				else
					continue;
			}
			if(userInfo.alCharBagIndex[i] <0 && MonoSingleton<BM_cCharacter>.Instance.IsOpenCharSlot[i] )
			{
				iSlotIndex = i;
				bFreeSlot = true;
				break;
			}
			else if(userInfo.alCharBagIndex[i] >-1 && MonoSingleton<BM_cCharacter>.Instance.IsOpenCharSlot[i])
			{
				if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt == 0)
				{
					iSlotIndex = i;
					bFreeSlot = true;
				}
				else
				{
					bFreeSlot = false;
				}
			}
		}
		
		if(bFreeSlot)
		{
			// When replacing, the bag already in the slot loses bSetDeck both in the user data and
			// in its grid item.
			if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt == 0)
			{
				long iRemoveCharBagSlot = MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[iSlotIndex];
				BM_sCharacterBag removeCharBag = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[ (int)iRemoveCharBagSlot ];
				removeCharBag.bSetDeck = false;
				for(int i=0; i<cChartWnd.cItemGrid.m_listData.Count; i++)
				{
					if( (cChartWnd.cItemGrid.m_listData[i] as BM_cCharacterItems).lBagIndex  == (int) iRemoveCharBagSlot )
					{
						(cChartWnd.cItemGrid.m_listData[i] as BM_cCharacterItems).bSetDeck = false;
						break;
					}
				}
				MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[ (int)iRemoveCharBagSlot ] = removeCharBag;
			}





			// The slot takes this bag, the bag is marked as in the deck, and the slot view shows
			// its group image at 128 by 128 with the idle_01 clip, adding an Animation component
			// and loading the clip if it is missing.
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[ iSlotIndex ] = lBagIndex;

			BM_sCharacterBag charSet = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[ lBagIndex ];
			charSet.bSetDeck = true;
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[ lBagIndex ] = charSet;

			BM_cCharacterSet cSetChar = cChartWnd.ArrgoJoinCharacter[iSlotIndex].GetComponent<BM_cCharacterSet>();
			cSetChar.cCharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[(userInfo.lCharBag[ (int)userInfo.alCharBagIndex[iSlotIndex] ].charIndex/ 5) ].texture;
			cSetChar.cCharTexture.width = 128;
			cSetChar.cCharTexture.height = 128;
			if(cSetChar.cCharTexture.GetComponent<Animation>() == null)
			{
				cSetChar.cCharTexture.gameObject.AddComponent<Animation>();
				cSetChar.cCharTexture.GetComponent<Animation>().AddClip(Resources.Load<AnimationClip>("AnimationClip/Character/Ani/idle_01"), "idle_01");
			}
			cSetChar.cCharTexture.GetComponent<Animation>().Play("idle_01");

			
			cItem.bSetDeck = true;
			cChartWnd.cItemGrid.UpdateCellData(cItem.Index);
			
			// Clears any pending pick now that the slot is filled.
			cChartWnd.iWaitCharSetIndex = -1;
			cChartWnd.iItemIndex = -1;

		}
		else
		{
			// No free slot: the pick is stored in the window. With iOpenCharSlotCnt zero the
			// target slot is changed directly; otherwise indicators light on slots 0 to
			// iOpenCharSlotCnt within the first three, so a count of 1 lights slots 0 and 1.
			cChartWnd.iWaitCharSetIndex = lBagIndex;
			cChartWnd.iItemIndex = iItemIndex;


			if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt == 0)
				cChartWnd.BM_ChangeBagChar(iSlotIndex);
			else
			{
				for(int i=0; i<3; i++)
				{
					if(i <= MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt)
					{
						cChartWnd.ar_sCharViewSet[i].sprSettingIndicator.gameObject.SetActive(true);
						cChartWnd.ar_sCharViewSet[i].sprSettingIndicator.enabled = true;
						cChartWnd.ar_sCharViewSet[i].sprSettingIndicator.depth = 1100;
						cChartWnd.ar_sCharViewSet[i].sprSettingIndicator.GetComponent<Animation>().Play("Cha_select");	
					}
				}
				cChartWnd.SetButtonAnimControl(cItem.Index, true);
			}
		}
		
		cChartWnd.cItemGrid.UpdateAllCellData();
		
		
	}
	
	/// <summary>
	/// In the tutorial only the cell with item index 0 opens the detail window, using the tutorial
	/// path, and clears the scene controller's wait flag.
	/// </summary>
	public void BM_OpenCharInfo()
	{
		BM_cCharacterUI cCharWnd = null;
		BM_cCharacterInfoUI cInfoWnd = null;
		
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
		{
			if( bAct )
				return;
			else
				bAct = true;
			
			
			if(cItem.Index != 0)
				return;
			
			cCharWnd = MonoSingleton<BM_cUIController>.Instance.cCharacterUI;
			MonoSingleton<BM_cUIController>.Instance.eCurrentMode = BM_eWindowMode.eCHARINFO;
			
			MonoSingleton<BM_cUIController>.Instance.CharacterDetailUI.gameObject.SetActive(true);
			
			StartCoroutine(MonoSingleton<BM_cUIController>.Instance.CharacterDetailUI.openWindow());
			
			MonoSingleton<BM_cUIController>.Instance.CharacterDetailUI.bHaveCharacter = cItem.bHaveCharacter;
			MonoSingleton<BM_cUIController>.Instance.CharacterDetailUI.BM_SetCharInfoData( iCharIndex, cItem.bSetDeck, false );
			
			MonoSingleton<BM_cSceneController>.Instance.bWaitAct = false;
			
			return;
		}
		
		switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
		case "0_World_Map":
		case "0_Lobby":
			cCharWnd = MonoSingleton<BM_cUIController>.Instance.cCharacterUI;
			break;
		case "0_InGame":
			break;
		case "0_PVP":
			cCharWnd = (GameObject.FindObjectOfType( typeof(BM_cUIPVPController) ) as BM_cUIPVPController).cCharUI;
			break;
		}

		
		// Blocked while a slot pick is pending or the sort popup is open, and where no window is set.
		if(cCharWnd == null || cCharWnd.iItemIndex > -1)
			return;
		
		if( cCharWnd.cSortPopup.bOpenPopup )
			return;
		
		switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
		case "0_World_Map":
		case "0_Lobby":
			cInfoWnd = MonoSingleton<BM_cUIController>.Instance.CharacterDetailUI;
			break;
		case "0_InGame":
			break;
		case "0_PVP":
			cInfoWnd = (GameObject.FindObjectOfType( typeof(BM_cUIPVPController) ) as BM_cUIPVPController).cCharInfoUI;
			break;
		}
		// Registers this cell's deck action on the shared auto-set list before the window opens.
		EventDelegate.Add( MonoSingleton<BM_cCharacter>.Instance.lAutoSetChar, SendSetDeckIndex );
		
		switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
		case "0_World_Map":
		case "0_Lobby":
			// Nothing opens while the detail window's modal is active. The mode is set to
			// eCHARINFO for the open and then to this cell's eActivateState.
			if(cInfoWnd.goModal != null && cInfoWnd.goModal.activeSelf)
				return;
			MonoSingleton<BM_cUIController>.Instance.eCurrentMode = BM_eWindowMode.eCHARINFO;
			cInfoWnd.gameObject.SetActive(true);
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66,0,false);
			StartCoroutine(cInfoWnd.openWindow());
			MonoSingleton<BM_cUIController>.Instance.eCurrentMode = eActivateState;
			
			break;
		case "0_InGame":
			if(cInfoWnd.goModal != null && cInfoWnd.goModal.activeSelf)
				return;
			cInfoWnd.gameObject.SetActive(true);
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66,0,false);
			StartCoroutine(cInfoWnd.openWindow());
			break;
		case "0_PVP":
			BM_cUIPVPController cPVPUI = ( GameObject.FindObjectOfType( typeof(BM_cUIPVPController)) as BM_cUIPVPController);
			// In PVP the controller's UI depth is raised by one before the window opens.
			cPVPUI.UIDepth++;
			cInfoWnd.gameObject.SetActive(true);
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66,0,false);
			StartCoroutine(cInfoWnd.openWindow());
			break;
		}

		cInfoWnd.bHaveCharacter = cItem.bHaveCharacter;
		cInfoWnd.BM_SetCharInfoData( iCharIndex, cItem.bSetDeck, false );
		
		// The window keeps the bag and item indices so later actions there can reach this cell's
		// character.
		cInfoWnd.iCharBagIndex = lBagIndex;
		cInfoWnd.iReuseScrollItemIndex = iItemIndex;
	}

	/// <summary>
	/// Data of another type leaves the cell unchanged. The object is renamed to the item index.
	/// </summary>
	public override void UpdateData (IReuseCellData CellData) 
	{
		cItem = CellData as BM_cCharacterItems;
		
		if(cItem == null)
			return;

		gameObject.name = cItem.Index.ToString();
		iItemIndex = cItem.Index;
		
		cAnimChar.mainTexture = cItem.cCharTexture;
		
		lbRankCount.text = cItem.iRankCount.ToString();

		
		lbCharName.text = cItem.strCharName;
		
		goRecommend.SetActive(cItem.bRecommend);
		goSetBtn.SetActive(cItem.bHaveCharacter);
		iCharIndex = cItem.iCharIndex;
 

		Animation anim = cAnimChar.GetComponent<Animation>();
		Animation swingAnim = goSetBtn.GetComponent<Animation>();
		
		// The swing animation runs only while bSetClick is set; otherwise the button scale is
		// reset to one.
		swingAnim.enabled = cItem.bSetClick;
		if(!cItem.bSetClick)
		{
			goSetBtn.transform.localScale = Vector3.one;
		}
		
		// A character not owned uses its group image tinted to 0.15 with the idle animation off
		// and the "Off" slot back; a missing image throws. An owned one gets an idle speed between
		// 0.8 and 1.0 and a down or up button by deck state.
		if (cItem.bHaveCharacter == false)
		{
			cSlotBack.spriteName = "UI_CharBook_Slot_Back_Off";
			Texture2D texGray = MonoSingleton<BM_cAppController>.Instance.sprCharImage[cItem.iCharIndex / 5].texture;
			if(texGray != null)
				cAnimChar.mainTexture = texGray;
			else
				throw new System.NullReferenceException("리소스에 그레이 스케일 이미지가 없습니다.");
			cAnimChar.color = new Color(0.15f, 0.15f, 0.15f, 1f);
			anim.enabled = false;
			anim.transform.localScale = Vector3.one;
			
		}
		else
		{
			cAnimChar.color = Color.white;
			anim.enabled = true;	
			anim["idle_01"].speed = Random.Range(0.8f,1.0f);
			
			if(cItem.bSetDeck)
			{
				goSetBtn.GetComponent<UISprite>().spriteName = "UI_CharBook_Char_Down";
				cSlotBack.spriteName = "UI_CharBook_Slot_Back_On";
			}
			else
			{
				goSetBtn.GetComponent<UISprite>().spriteName = "UI_CharBook_Char_Up";
				cSlotBack.spriteName = "UI_CharBook_Slot_Back_Normal";
			}
		}
			
		if(string.IsNullOrEmpty(cItem.strPrimaryCookie))
		{
			// The primary icon is hidden here and reactivated in the other branch, like
			// the secondary icon below.
			cPrimaryCookie.gameObject.SetActive(false);
		}
		else
		{
			if(cPrimaryCookie.gameObject.activeSelf == false)
				cPrimaryCookie.gameObject.SetActive(true);
			cPrimaryCookie.spriteName = cItem.strPrimaryCookie;
		}
		// An empty name hides the secondary icon; a non-empty one shows it and sets its sprite.
		if(string.IsNullOrEmpty(cItem.strSecondaryCookie))
		{
			cSecondaryCookie.gameObject.SetActive(false);
		}
		else
		{
			if(cSecondaryCookie.gameObject.activeSelf == false)
				cSecondaryCookie.gameObject.SetActive(true);
			cSecondaryCookie.spriteName = cItem.strSecondaryCookie;
		}

		cSkill_Icon.spriteName = cItem.cSkill_IconName;
		
		// Stored last, so a deck action uses the bag index of the data bound most recently.
		lBagIndex = cItem.lBagIndex;
	}
}

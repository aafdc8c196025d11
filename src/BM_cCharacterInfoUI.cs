/*
 * Drives a popup that shows one character's portrait, rank, name, skill icon, skill texts and
 * condition icons, with buttons to join or leave the deck, evolve or sell. BM_SetCharInfoData
 * fills the widgets and decides which buttons show from the context flags bHaveCharacter,
 * bGachaOpen, bCollectionOpen and bOpenAtCollection. The same flags block the action handlers, and
 * closeWindow clears them. Most steps branch on the scene name: Lobby and World Map use
 * BM_cUIController's character UI, PVP looks up BM_cUIPVPController, and InGame does nothing.
 * BM_cCharacterItems is a serializable per-cell data record for the reusable scroll list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BM_cCharacterInfoUI : BM_cUIBase
{
	public bool		bSetonInfoUI		= false;

	/// <summary>
	/// When any of these three flags is true, BM_SetCharInfoData hides the action buttons, and
	/// closeWindow resets all three to false.
	/// </summary>
	public bool		bGachaOpen			= false;
	public bool		bCollectionOpen		= false;
	/// <summary>
	/// When true, BTN_SetDeck, BM_RevoCharINInfoUI and BM_SellCharacter return at once.
	/// </summary>
	public bool		bOpenAtCollection	= false;

	public UITexture cCharTexture;
	public UISprite cSkill_Icon;
	public UILabel lbCharRank;
	public UILabel lbCharRankViewNum;
	public UILabel lbCharName;
	public UILabel lbCharSkillCondTitle;
	public UILabel lbCharSkillCond;
	public UILabel lbCharSkillInfo;
	public UILabel lbCharInfo;

	/// <summary>
	/// Three slots filled by position in BM_SetCharInfoData: slot 0 shows the first condition or a
	/// default sprite, slot 1 shows the second condition or is hidden, and slot 2 is always hidden.
	/// </summary>
	public UISprite[] cConditionIcon = new UISprite[3];

	public GameObject goBtnSetDeck;
	public GameObject goBtnEvolChar;
	public GameObject goBtnSellChar;
	

	/// <summary>
	/// Position of the shown character in sUserInfo.lCharBag; the evolution rank check, the sale
	/// checks and the deck-removal lookup in alCharBagIndex all read it.
	/// </summary>
	public int iCharBagIndex;
	/// <summary>
	/// Status-table index currently drawn; ViewOtherRank steps it by plus or minus one to browse
	/// neighbouring entries.
	/// </summary>
	private int iCharIndex;
	/// <summary>
	/// Compared with each grid cell's iItemIndex to pick the cell that sends the join request;
	/// closeWindow sets it back to -1.
	/// </summary>
	public int iReuseScrollItemIndex;
	public bool bHaveCharacter = false;
	public UIGrid cGridSillCond;

	/// <summary>
	/// Backing field; assign through bSetDeckCharInfo so the button label changes too.
	/// </summary>
	public bool bSetDeckChar;

	//덱에 포함되었을때.
	public bool bSetDeckCharInfo
	{
		// Swaps the deck button's text sprite between join and out, then resizes it to the new
		// sprite. The child is always found by the join sprite's name, so that child object must
		// keep that name even while it shows the out sprite.
		set
		{
			bSetDeckChar = value;
			UISprite goSpTemp = goBtnSetDeck.transform.FindChild("Popup_Button_CharJoin_Text").GetComponent<UISprite>();
			
			if( bSetDeckChar )
			{
				goSpTemp.spriteName = "Popup_Button_CharOut_Text";
			}
			else
			{
				goSpTemp.spriteName = "Popup_Button_CharJoin_Text";
			}
			goSpTemp.MakePixelPerfect();
		}
		get
		{
			return bSetDeckChar;
		}
	}
	
	/// <summary>
	/// Loads the open and close clips the base class plays, then stops the list behind the popup
	/// from scrolling. Awake runs once per object, so later openings rely on closeWindow having
	/// restored scrolling.
	/// </summary>
	void Awake() 
	{
		// Open/Close Animation 설정
		aclWndOpen	= Resources.Load("AnimationClip/Popup_open") as AnimationClip;
		aclWndClose	= Resources.Load("AnimationClip/Popup_closed") as AnimationClip;

		switch(BM_cAppController.Instance.strSceneName)
		{
		case	"0_World_Map"	:
		case	"0_Lobby"		:
		{
			BM_cUIController.Instance.cCharacterUI.cScrollView.bEnableScroll = false;
		}
			break;
		case	"0_InGame"		:
		{
		}
			break;
		case	"0_PVP"			:
		{			
			FindObjectOfType<BM_cUIPVPController>().cCharUI.cScrollView.bEnableScroll = false;
		}
			break;
		default	:
			break;
		}
	}
	 
	/// <summary>
	/// If the character is not in the deck, the grid cell whose iItemIndex matches
	/// iReuseScrollItemIndex sends the join request. If it is in the deck, its slot in
	/// alCharBagIndex goes to BM_OutBagChar. Either way a sound plays and the window closes. In
	/// InGame no script is chosen, so only the sound and the close happen.
	/// </summary>
	public void BTN_SetDeck()
	{
		if (BM_cAppController.Instance.m_bTutorial)	return;
		if (bOpenAtCollection)						return;

		BM_cCharacterUI cScriptTemp = null;
		
		switch(BM_cAppController.Instance.strSceneName)
		{
		case	"0_World_Map"	:
		case	"0_Lobby"		:
		{
			cScriptTemp = BM_cUIController.Instance.cCharacterUI;
		}
			break;
		case	"0_InGame"		:
		{
		}
			break;
		case	"0_PVP"			:
		{
			cScriptTemp = FindObjectOfType<BM_cUIPVPController>().cCharUI;		
		}
			break;
		default	:
			break;
		}

		int iTemp;

		//슬롯에 빈자리가 있으면.

		if( cScriptTemp != null && !bSetDeckCharInfo )
		{
			// Only MaxCellList cells are scanned; if none matches, nothing is sent but the window
			// still closes.
			for( iTemp = 0; iTemp < cScriptTemp.cItemGrid.MaxCellList; ++iTemp  )
			{
				if( iReuseScrollItemIndex == ( cScriptTemp.cItemGrid.CellListData[iTemp] as BM_cReUseCharIcon ).iItemIndex )
				{
					( cScriptTemp.cItemGrid.CellListData[iTemp] as BM_cReUseCharIcon ).SendSetDeckIndex( );
					break;
				}
			}
		}
		else if( cScriptTemp != null )
		{
			if( bSetDeckCharInfo  == true)
			{
				int iOutIndex = -1;

				for( iTemp = 0; iTemp < BM_cAppController.Instance.sUserInfo.alCharBagIndex.Length; ++iTemp  )
				{
					if( iCharBagIndex == BM_cAppController.Instance.sUserInfo.alCharBagIndex[iTemp] )
					{
						iOutIndex = iTemp;
						break;
					}
				}
				// The bag index is in no deck slot, so return before the sound and the close,
				// leaving the popup open.
				if( iOutIndex < 0 )
				{
					return;
				}

				// Passes the deck slot, not the bag index: with alCharBagIndex {7, 12, 3} and
				// iCharBagIndex 12, iOutIndex is 1.
				cScriptTemp.BM_OutBagChar( iOutIndex );
			}
		}		

		BM_cAppController.Instance.BM_PlaySoundEf( 66, 0f, false );

		switch(BM_cAppController.Instance.strSceneName)
		{
		case	"0_PVP"			:
			// In PVP the controller's depth count drops by one before the popup closes.
			FindObjectOfType<BM_cUIPVPController>().UIDepth--;
			break;
		default	:
			break;
		}
		StartCoroutine( closeWindow( ) );
	}

	/// <summary>
	/// The override's whole open action is a 0.01 second wait.
	/// </summary>
	public override IEnumerator BM_OpenWndAction( )
	{
		yield return new WaitForSeconds( 0.01f );
	}

	/// <summary>
	/// Reads the rank of the bag entry's status row; a rank above 4 shows an OK message box and
	/// stops, and any other rank opens the evolution popup for iCharBagIndex.
	/// </summary>
	public void BM_RevoCharINInfoUI()
	{
		if (BM_cAppController.Instance.m_bTutorial)	return;
		if (bOpenAtCollection)						return;

		int iCheckRank = BM_cAppController.Instance.sCharacterStatus[BM_cAppController.Instance.sUserInfo.lCharBag[iCharBagIndex].charIndex].iRank;

		if( iCheckRank > 4 )
		{
			BM_cAppController.Instance.OpenMsgBox( (int)TidalTableManager.eTID.STRING__6, (int)TidalTableManager.eTID.STRING__7,
			                          null, BM_eMsgboxType.eMSG_OK, null,null, null, false, 0, 0 );
			return;
		}

		BM_cAppController.Instance.BM_PlaySoundEf( 66, 0f, false );
		BM_cCharacter.Instance.BM_OpenPopupRevolution( iCharBagIndex );
	}

	/// <summary>
	/// Clears lAutoSetChar and resets the window mode, then runs the base close. In Lobby or World
	/// Map it fades the modal backdrop and re-enables scrolling on the active character or
	/// collection UI, setting the matching mode. It waits out the fade, hides the backdrop and
	/// calls setInit. The flag resets and deactivation at the end run on both branches.
	/// </summary>
	public override IEnumerator closeWindow( )
	{
		//다른 화면으로 넘어가는 경우거나 혹은 까는 경우에 사용한다.
		if( BM_cCharacter.Instance.lAutoSetChar.Count > 0 )
		{
			BM_cCharacter.Instance.lAutoSetChar.Clear();
		}

		if( bGachaOpen == false || bCollectionOpen == false )
		{
			switch(BM_cAppController.Instance.strSceneName)
			{
			case	"0_World_Map"	:
			case	"0_Lobby"		:
			{
				BM_cUIController.Instance.eCurrentMode = BM_eWindowMode.eNOTOPENED;
			}
				break;
			case	"0_InGame"		:
			{
			}
				break;
			case	"0_PVP"			:
			{
			}
				break;
			default	:
				break;
			}

			yield return StartCoroutine( base.closeWindow( ) );

			switch(BM_cAppController.Instance.strSceneName)
			{
			case	"0_World_Map"	:
			case	"0_Lobby"		:
			{
				if( goModal != null )
				{
					goModal.GetComponent<TweenAlpha>().PlayReverse();
				}
				// The collection UI is only checked when the cCharacterUI reference is null, not
				// when that UI is merely inactive.
				if( BM_cUIController.Instance.cCharacterUI != null)
				{
					if( BM_cUIController.Instance.cCharacterUI.isActiveAndEnabled )
					{
						BM_cUIController.Instance.cCharacterUI.cScrollView.bEnableScroll = true;
						BM_cUIController.Instance.eCurrentMode = BM_eWindowMode.eCHARMANAGER;
					}
				}
				else if ( BM_cUIController.Instance.cCollectionUI != null )
				{
					if( BM_cUIController.Instance.cCollectionUI.isActiveAndEnabled )
					{
						BM_cUIController.Instance.cCollectionUI.cItemGrid.m_ReuseScrollView.bEnableScroll = true;
						BM_cUIController.Instance.eCurrentMode = BM_eWindowMode.eCHARCOLLECT;
					}
				}

				if( goModal != null )
				{
					// Waiting the tween's duration lets the backdrop finish fading before it is
					// deactivated.
					yield return new WaitForSeconds( goModal.GetComponent<TweenAlpha>().duration );
					goModal.SetActive(false);
				}
				BM_cUIController.setInit( this );
			}
				break;
			case	"0_InGame"		:
			{
			}
				break;
			case	"0_PVP"			:
			{
				if( FindObjectOfType<BM_cUIPVPController>().cCharUI != null )
				{
					if( FindObjectOfType<BM_cUIPVPController>().cCharUI.isActiveAndEnabled )
					{
						FindObjectOfType<BM_cUIPVPController>().cCharUI.cScrollView.bEnableScroll = true;
					}
				}
				if( FindObjectOfType<BM_cCharacterCollectUI>() != null )
				{
					FindObjectOfType<BM_cCharacterCollectUI>().cItemGrid.m_ReuseScrollView.bEnableScroll = true;
				}
			}
				break;
			default	:
				break;
			}

			// -1 so no grid cell matches until the next open sets a real index.
			iReuseScrollItemIndex = -1;

			cGridSillCond.enabled = false;
		}
		else
		{
			yield return null;
		}
		bGachaOpen = false;
		bCollectionOpen = false;
		bOpenAtCollection = false;
		BM_cAppController.Instance.bPushBackButton = false;
		this.gameObject.SetActive( false );
	}
	
	/// <summary>
	/// Plays a sound, stops if the network check returns true, then refuses in three cases, each
	/// with an OK box: charIndex below 5, charIndex / 5 equal to 46, or the bag entry is in the
	/// deck. Otherwise a YES/NO box asks to confirm.
	/// </summary>
	public void BM_SellCharacter()
	{
		if (BM_cAppController.Instance.m_bTutorial)	return;
		if (bOpenAtCollection)						return;

		BM_cAppController.Instance.BM_PlaySoundEf( 66, 0f, false );
		if( BM_cAppController.Instance.BM_CheckNetworkconnectMsgBox( true ) )
		{
			return;
		}


		if( BM_cAppController.Instance.sUserInfo.lCharBag[iCharBagIndex].charIndex < 5 )
		{
			BM_cAppController.Instance.OpenMsgBox( (int)TidalTableManager.eTID.STRING__73, (int)TidalTableManager.eTID.STRING__75,
			                          null, BM_eMsgboxType.eMSG_OK, null,null, null, false, 0, 0 );
			return;
		}

		// Integer division groups five consecutive indices: 232 / 5 = 46 is refused, while 235 / 5
		// = 47 passes.
		if( BM_cAppController.Instance.sUserInfo.lCharBag[iCharBagIndex].charIndex / 5 == 46 )	//백작님 판매불가
		{
			BM_cAppController.Instance.OpenMsgBox( (int)TidalTableManager.eTID.STRING__73, (int)TidalTableManager.eTID.STRING__287,
			                          null, BM_eMsgboxType.eMSG_OK, null,null, null, false, 0, 0 );
			return;
		}

		if( BM_cAppController.Instance.sUserInfo.lCharBag[iCharBagIndex].bSetDeck )
		{
			BM_cAppController.Instance.OpenMsgBox( (int)TidalTableManager.eTID.STRING__73, (int)TidalTableManager.eTID.STRING__74,
			                          null, BM_eMsgboxType.eMSG_OK, null,null, null, false, 0, 0 );
			return;
		}

		BM_cAppController.Instance.OpenMsgBox( (int)TidalTableManager.eTID.STRING__2, (int)TidalTableManager.eTID.STRING__3,(( int )BM_cAppController.Instance.sUserInfo.lCharBag[iCharBagIndex].charIndex),
		                          BM_eMsgboxType.eMSG_YESNO, null,()=>{
			// The sell request is sent only from the completion callback of eCHKBIT2_REQ, so the
			// two requests always go out in that order.
			BM_cNetwork.Instance.StartNetwork( BM_cNetwork._eNET_ProtocolType.eCHKBIT2_REQ, 0, 0, ()=>{
				BM_cNetwork.Instance.StartNetwork( BM_cNetwork._eNET_ProtocolType.eSHOP_CHARACTER_SELL_REQ,iCharBagIndex, 0, null );
			});
		}, null, false, 0, 0 );
	}

	/// <summary>
	/// Shows and labels the buttons only for an owned character opened outside gacha and collection
	/// contexts; otherwise the buttons are hidden and bSetDeck is ignored. With bNextView true,
	/// lbCharRank keeps the first rank shown while lbCharRankViewNum follows the browsed one.
	/// </summary>
	public void BM_SetCharInfoData( int charIndex, bool bSetDeck , bool bNextView = false )
	{
		//캐릭터 획득화면과 , 캐릭터 콜렉션 화면에서 띄우는 정보UI에서는 버튼이 다르지만.
		//캐릭터매니저나 콜렉션에서는 버튼이 다르다.
		//사실 콜렉션과 훈련소에서의 이 버튼이 다른정도

		if( bHaveCharacter == true
			&& bGachaOpen == false && bCollectionOpen == false && bOpenAtCollection == false )
		{
			goBtnSetDeck.SetActive( true );
			if( goBtnEvolChar != null )
			{
				goBtnEvolChar.SetActive( true );
			}
			if( goBtnSellChar != null )
			{
				goBtnSellChar.SetActive( true );
			}
			bSetDeckCharInfo = bSetDeck; 
		}	
		else
		{
			goBtnSetDeck.SetActive( false );
			if( goBtnEvolChar != null )
			{
				goBtnEvolChar.SetActive( false );
			}
			if( goBtnSellChar != null )
			{
				goBtnSellChar.SetActive( false );
			}
		}

		// Stored before the range check, so ViewOtherRank steps from this value even when drawing
		// stops below.
		iCharIndex = charIndex;

		//	우선순위 퀘스트 완료조건 출력 원래는 연계효과
		lbCharSkillCondTitle.text = BM_cAppController.Instance.sLanguage[BM_cAppController.LANG_CHARUI_TEXT][(int)TidalTableManager.eTID.STRING__0].strOutString;
		
		// An index outside 0 to 300 returns here, after the buttons and title are set, so the
		// other widgets keep the previous character's content.
		if( charIndex < 0 || charIndex > 300 )
		{
			return;
		}

		BM_sCharacterStatus sCharRankTalbe = BM_cAppController.Instance.sCharacterStatus[charIndex];
		//	캐릭터의 사진부터 스킬아이콘
		cCharTexture.mainTexture =  BM_cAppController.Instance.sprCharImage[charIndex/5].texture;
		cCharTexture.MakePixelPerfect();
		
		if( bHaveCharacter == false )
		{
			// Unowned characters are shown darkened; owned ones get the normal color back.
			cCharTexture.color = new Color( 0.15f, 0.15f, 0.15f, 1.0f );
		}
		else
		{
			cCharTexture.color = Color.white;
		}	
		
		// The skill index is formatted with "D3", which pads it to three digits (7 becomes "007"),
		// and is joined to the "si" prefix.
		cSkill_Icon.spriteName = BM_cAppController.Instance.StrbString( "si", BM_cAppController.Instance.sCharacterStatus[ charIndex ].iIndexOfSkill.ToString( "D3" ) );
		cSkill_Icon.width = 100;
		cSkill_Icon.height = 100;
		
		lbCharName.text = BM_cAppController.Instance.BM_GetCharName( charIndex );

		if( bNextView == false )
		{
			lbCharRank.text = sCharRankTalbe.iRank.ToString();
		}
		lbCharRankViewNum.text = sCharRankTalbe.iRank.ToString();

		// A zero or negative count shows the table's "none" text; a positive count shows "X n"
		// inside NGUI color tags.
		if( sCharRankTalbe.iConditionNum <= 0 )
		{
			//없음
			lbCharSkillCond.text = BM_cAppController.Instance.sLanguage[BM_cAppController.LANG_CHARUI_TEXT][(int)TidalTableManager.eTID.STRING__8].strOutString;
		}
		else
		{
			lbCharSkillCond.text = BM_cAppController.Instance.StrbString( "[" + "4a4a4a" + "]X ",  sCharRankTalbe.iConditionNum, "[-]" );
		}
		
		lbCharSkillInfo.text = BM_cAppController.Instance.sLanguage[BM_cAppController.LANG_SKILL_DESC][sCharRankTalbe.iIndexOfSkill].strOutString;

		// The detail text sits 70 entries after the skill's name entry. Literal "\n" pairs become
		// line breaks, #01 and #02 take the two skill values and #03 is removed, so "Heals #01"
		// with iSkillValue_1 30 becomes "Heals 30".
		string strTemp = BM_cAppController.Instance.sLanguage[BM_cAppController.LANG_SKILL_DESC][sCharRankTalbe.iIndexOfSkill + 70].strOutString.Replace( "\\n", "\n" );
		
		if (strTemp.Contains("#01"))
		{
			strTemp = strTemp.Replace("#01", sCharRankTalbe.iSkillValue_1.ToString());
		}
		if (strTemp.Contains("#02"))
		{
			strTemp = strTemp.Replace("#02", sCharRankTalbe.iSkillValue_2.ToString());
		}
		if (strTemp.Contains("#03"))
		{
			strTemp = strTemp.Replace("#03", string.Empty);
		}
		
		lbCharSkillInfo.text = BM_cAppController.Instance.sLanguage[BM_cAppController.LANG_SKILL_DESC][sCharRankTalbe.iIndexOfSkill].strOutString;	
		lbCharInfo.text = strTemp;	

		//축약해서 표현할 수 있지만 계속 바뀔거 같아서 그냥 정보에 관련한 부분만 3줄로 배치했다.
		//추후 변경이라도 하게되면 참고용자료로 쓰일수 있겠지.
		
		for (int i = 0; i < cConditionIcon.Length; ++i)
		{
			// Each call clears the sprite and reactivates the slot, so a slot hidden for a
			// previous character can show again.
			cConditionIcon[i].spriteName = string.Empty;		//초기화
			
			cConditionIcon[i].gameObject.SetActive(true);
			
			switch(i)
			{
			case( 0 ):
			{
				if (sCharRankTalbe.iFirstSkillCondition > 0)
				{
					// The condition id is padded the same way, so 15 gives a name built from "C"
					// and "015".
					cConditionIcon[i].spriteName = BM_cAppController.Instance.StrbString( "C", ( sCharRankTalbe.iFirstSkillCondition ).ToString( "D3" ));
				}
				else
				{
					cConditionIcon[ i ].spriteName = "equip_skill_icon";
				}
			}
				break;
			case( 1 ):
			{
				if (sCharRankTalbe.iSecondSkillCondition > 0)
				{
					cConditionIcon[i].spriteName = BM_cAppController.Instance.StrbString( "C", ( sCharRankTalbe.iSecondSkillCondition ).ToString( "D3" ));
				}
				else
				{
					cConditionIcon[i].gameObject.SetActive(false);
				}
			}
				break;
			case( 2 ):
			{
				cConditionIcon[i].gameObject.SetActive(false);
			}
				break;
				
			}
			
			// Width and height are set after MakePixelPerfect, so every icon ends up 50 by 50
			// whatever its sprite size.
			cConditionIcon[i].depth = 5;
			
			cConditionIcon[i].MakePixelPerfect();
			cConditionIcon[i].width = 50;
			cConditionIcon[i].height = 50;
		}

		// Enabled here at the end of the fill; closeWindow disables it again.
		cGridSillCond.enabled = true;
	}


	/// <summary>
	/// Moves the index by iViewNum. Forward stops at a rank above 4 and backward at a rank below 2,
	/// so from index 11 at rank 2, +1 gives 12 and -1 gives 10. The stored index changes even when
	/// the character is not owned, but only owned characters are redrawn.
	/// </summary>
	private void ViewOtherRank( int iViewNum )
	{
		if (BM_cAppController.Instance.m_bTutorial)	return;

		int charIndex = iCharIndex;

		BM_cAppController.Instance.BM_PlaySoundEf( 66, 0f, false );

		if( iViewNum > 0 )
		{
			//진화끝 버튼
			if( BM_cAppController.Instance.sCharacterStatus[ charIndex ].iRank > 4 )
			{
				return;
			}
			charIndex += iViewNum;
		}
		else if( iViewNum < 0 )
		{
			//진화끝 버튼
			if( BM_cAppController.Instance.sCharacterStatus[ charIndex ].iRank < 2 )
			{
				return;
			}
			charIndex += iViewNum;
		}
		
		iCharIndex = charIndex;

		if (bHaveCharacter)
		{
			BM_SetCharInfoData( iCharIndex, bSetDeckCharInfo, true );
		}
	}

	/// <summary>
	/// Browsing is ignored during the tutorial or while a message box or the heart-buy box is open.
	/// </summary>
	public void BTN_ViewNext()
	{
		if (BM_cAppController.Instance.m_bTutorial)				return;
		if (BM_cAppController.Instance.bOpenMsgBox)				return;
		if (BM_cAppController.Instance.bOpenHeartBuyBox)		return;

		ViewOtherRank( 1 );
	}

	public void BTN_ViewPreview()
	{
		if (BM_cAppController.Instance.m_bTutorial)				return;
		if (BM_cAppController.Instance.bOpenMsgBox)				return;
		if (BM_cAppController.Instance.bOpenHeartBuyBox)		return;

		ViewOtherRank( -1 );
	}


}

/// <summary>
/// 캐릭터 매니저
/// REUSE SCROOLL VIEW를 사용하는데에 캐릭터 목록을 저장하기에 
/// 원활하게 필요한 데이터를 한 곳으로 묶는다.
/// datasource
/// </summary>
[System.Serializable]
public class BM_cCharacterItems: IReuseCellData
{
	/// <summary>
	/// Cached display data for one list cell, so the cell can be drawn without another table
	/// lookup.
	/// </summary>
	public Texture2D	cCharTexture;
	public string		strBackSpriteName;
	public int			iRankCount;

	public string		strCharName;
	public string		cSkill_IconName;
	
	public string		strPrimaryCookie;
	public string		strSecondaryCookie;

	public bool			bRecommend;			//추천아이콘
	public bool			bHaveCharacter;		//현재인덱스내 캐릭터가 가진것인지.

	/// <summary>
	/// -1 means the cell has no bag entry.
	/// </summary>
	public int			lBagIndex = -1;		//여러개의 캐릭터를 보유했을수 있으므로.

	public bool			bSetDeck;		//포함여부

	public bool			bSetClick;		//가방의칸과 셋팅 정보가 맞지 않을 수 있으니 이 정보를 가지고 있는다.
	/// <summary>
	/// Status-table index of the cell's character; -1 means none is assigned.
	/// </summary>
	public int			iCharIndex = -1;

	public int			Index		//인덱스
	{
		get;set;
	} 


	
}

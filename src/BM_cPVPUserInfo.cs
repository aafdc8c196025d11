/*
 * Shows a popup with one ranked player's details and character list, reused rather than destroyed
 * between showings. OnEnable empties and resets the character grid. SetData then parents the popup
 * under the current scene's popup root and stores rank, total RP and the character bag. If
 * cRankItem is set, SetData reads name, score and face from it and passes them to GetButtonData.
 * GetButtonData plays the opening animation and fills the labels and grid. BtnClose plays the
 * closing animation and waits for the fade to finish; OnClose then resets the fields and hands the
 * popup back to the app controller.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BM_cPVPUserInfo : MonoBehaviour
{

	string strPvpUserName;
	int iUserRank;
	int iWeeklyRP;
	int iAccRP;
	Texture2D texUSerFaceImg;

	#region 오브젝트 컴포넌트 변수
	Animation			animObject;
	UISprite 			sprScoreIcon;
	UIPanel				panel;
	TweenAlpha 			cTa;
	UILabel				lbUserName;
	UILabel				lbUserRank;
	UILabel				lbWeeklyRP;
	UISprite			sprUserRankTropy;
	UISprite			sprMedal;
	UITexture			texUserFace;
	UIEventTrigger		trig;
	#endregion

	#region 각종 리스트 변수
	/// <summary>
	/// After GetButtonData this holds a sorted copy. If GetButtonData was skipped, it still refers
	/// to the caller's list, and InitData will clear that list.
	/// </summary>
	List<BM_sCharacterBag> lPVPUserBag;
	#endregion

	/// <summary>
	/// Row the popup was opened from. It must be set before SetData, or the popup never opens or
	/// fills, and its concrete type has to match the scene checks in SetData.
	/// </summary>
	public IReuseCellData		cRankItem;
	public UIReuseGrid			cPVPUserCharGrid;

	void Awake()
	{
		panel		= GetComponent<UIPanel>();
		// The popup panel uses 23 and the character grid's scroll panel gets 24 in OnEnable, so
		// the list draws above the popup background.
		panel.sortingOrder = 23;
		panel.depth = 23;

		cTa			= transform.FindChild("bgBlack").GetComponent<TweenAlpha>();
		animObject	= transform.FindChild("AnimObject").GetComponent<Animation>();

		Transform goAnimObject	= animObject.transform;
		// The first child of AnimObject acts as the close button: a click starts BtnClose and a
		// press plays its button animation.
		trig			= goAnimObject.GetChild(0).gameObject.AddComponent<UIEventTrigger>();
		trig.onClick.Add(new EventDelegate(BtnClose));
		trig.onPress.Add(new EventDelegate(UIButtonAni));

		lPVPUserBag		= new List<BM_sCharacterBag>();

		Transform goInfo		= goAnimObject.GetChild(1);
		lbUserName		= goInfo.FindChild("lbUserName").			GetComponent<UILabel>();
		lbUserRank		= goInfo.FindChild("lbPVPRank_num").		GetComponent<UILabel>();
		sprUserRankTropy= goInfo.FindChild("sprPVPTropy").			GetComponent<UISprite>();
		texUserFace		= goInfo.FindChild("User_Portrate/User_Portrate_UserFacw").			GetComponent<UITexture>();
		lbWeeklyRP		= goInfo.FindChild("lbRankScore").			GetComponent<UILabel>();
		sprMedal		= goInfo.FindChild("Icon_RankMedal").		GetComponent<UISprite>();
		sprUserRankTropy.enabled		= false;
		sprScoreIcon	= goInfo.FindChild("Icon_BlueBerry").		GetComponent<UISprite>();
	}

	void OnEnable()
	{
		// Scenes not listed keep whatever icon sprite was set last.
		switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
			case "0_Lobby":
			case "0_World_Map":
				sprScoreIcon.spriteName = "Stage_Icon";
				break;

			case "0_PVP":
				sprScoreIcon.spriteName = "UI_PVP_Blueberry";
				break;
		}

		// The grid is emptied on every enable because the popup object is reused and would
		// otherwise still show the previous player's characters.
		cPVPUserCharGrid.ClearItem(true);
		cPVPUserCharGrid.RemoveCellAll();

		cPVPUserCharGrid.m_ReuseScrollView.ResetPosition();

		transform.FindChild("AnimObject/Button_Close").localScale	= Vector3.one;

		// Cell factory for the grid; it yields null while no scroll view prefab is assigned.
		cPVPUserCharGrid.InitData(() => 
		          {
			if (cPVPUserCharGrid.m_ScrollViewPrefab == null)
			{
				return null;
			}

			return Instantiate(cPVPUserCharGrid.m_ScrollViewPrefab);
		});

		animObject.transform.FindChild("Button_Close").localScale	= Vector3.one;

		cPVPUserCharGrid.m_ReuseScrollView.GetComponent<UIPanel>().depth = 24;
		cPVPUserCharGrid.m_ReuseScrollView.GetComponent<UIPanel>().sortingOrder = 24;
	}

	public void UIButtonAni()
	{
		// The press animation is played only if the close button has an Animation, and only when
		// it is not already playing, so repeated presses don't restart it.
		if(trig.GetComponent<Animation>() == null)
		{
			return;
		}
		
		/*************************************************************************************************************    
             * 애니메이션이 실행하고 있는지 확인한다.
             * 재생 중이지 않을 때만 실행한다.
             */
		if (!trig.GetComponent<Animation>().IsPlaying("Button_Ani"))
		{
			trig.GetComponent<Animation>().Play("Button_Ani");
		}
	}

	/***************************************************************************************************************
     * @function    BtnClose
     * @brief       정보창을 아래로 내리며 현재 인터페이스를 제거한다.
     *              또한 PVP 대전 메인 페이지화면을 볼 수 있다.
     ***************************************************************************************************************/
	public void BtnClose()
	{
		//기존 애니메이션을 재생 시킨다.
        animObject.Play("bottom_closed");
		// The fade uses the slide's length so both finish together, and its onFinished fires when
		// the slide ends.
		cTa.duration	= animObject["bottom_closed"].length;
		cTa.PlayReverse();

		// OnClose runs once, when the reversed fade finishes, and then unregisters itself.
		EventDelegate.Add(cTa.onFinished, OnClose);
	}

	public void OnClose()
	{
		InitData();
		// Unregistering matters because the next opening plays the same tween forward; a handler
		// left in place would close the popup again as soon as it opened.
		EventDelegate.Remove(cTa.onFinished, OnClose);
		MonoSingleton<BM_cAppController>.Instance.bPushBackButton	= false;
		/****************************************************
         * @note   종료 시 바로 오브젝트를 삭제하지 않고 재사용하도록  변경
         */
		MonoSingleton<BM_cAppController>.Instance.BM_ReturnPVPUserInfo();
	}
	/***************************************************************************************************************    
     * @function    SetData
     * @brief       순위 리스트 item 중 하나를 클릭을 했을때 불러온 data를 표현 한다.
     *              정보창의 Label,sprite,Texture 이미지에 data를 표시 한다.
     ***************************************************************************************************************/
	public void SetData(int iPVPUDIPVPRank, long lPvpUDIAccountIndex, int iPvpUDITotalRP, int iPvpUDIWinCount, 
	                    int iPvpUDILoseCount, int iPvpUDIYunaGrade, List<BM_sCharacterBag> lPvpUDICharBag)
	{
		// In scenes other than these four, the popup keeps its current parent.
		switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
			case "0_PVP":
				transform.parent	= FindObjectOfType<BM_cUIPVPController>().transform.FindChild("Popup");
				break;

			case "0_World_Map":
			case "0_Lobby":
				transform.parent	= MonoSingleton<BM_cUIController>.Instance.transform.FindChild("Popup");
				break;

			case "0_InGame":
				transform.parent	=MonoSingleton<BM_cUI_Ingame>.Instance.transform;
				break;
		}

		// Reparenting can carry over the old transform, so position and scale are reset to sit at
		// the new parent's origin.
		transform.localPosition		= Vector3.zero;
		transform.localScale		= Vector3.one;

		iUserRank			= iPVPUDIPVPRank;
		iAccRP				= iPvpUDITotalRP;

		// The list is stored without copying; GetButtonData later replaces it with a sorted copy.
		lPVPUserBag			= lPvpUDICharBag;

		if(cRankItem != null)
		{
			switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
			{
				case "0_Lobby":
				case "0_World_Map":
					BM_cFriendItem	itemFriend	= cRankItem as BM_cFriendItem;
					// In map scenes the score slot shows a stage number: iMaxStageNum 5 gives 4,
					// and 0 or 1 both give 0 after clamping.
					int iStageNum		= itemFriend.iMaxStageNum -1;

					if (iStageNum < 0)
					{
						iStageNum = 0;
					}
					
					GetButtonData(itemFriend.strFriendUserName, iStageNum, itemFriend.texUserFace);
					break;
					
				case "0_PVP":
					BM_cItemPVPPlayerRank	itemPVP	= cRankItem as BM_cItemPVPPlayerRank;
					// In PVP the weekly rank score fills the score slot, so lbWeeklyRP shows
					// different kinds of value per scene.
					GetButtonData(itemPVP.strPvpUserName, itemPVP.iWeeklyRankScore, itemPVP.PvpUserTexture);
					break;
			}
		}
	}

	
	 /* @function    GetButtonData
     * @brief       ListView에서 유져의 Face img 와 Name을 받아온다.
     */
	public void GetButtonData(string strName, int iWeeklyRp, Texture2D texFace)
	{
		strPvpUserName	= strName;
		texUSerFaceImg	= null;
		texUSerFaceImg	= texFace;
		iWeeklyRP		= iWeeklyRp;

		BM_sCharacterStatus[] sCharStat = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus;

		animObject.Play("bottom_open");
		cTa.duration		= animObject["bottom_open"].length;
		cTa.PlayForward();			

		lbUserName.text		= strPvpUserName;

		// The rank read from cRankItem replaces the one passed to SetData.
		if(cRankItem != null)
		{
			if (cRankItem is BM_cItemPVPPlayerRank)
			{
				iUserRank		= (cRankItem as BM_cItemPVPPlayerRank).iUserRank;
			}
			else if (cRankItem is BM_cFriendItem)
			{
				iUserRank		= (cRankItem as BM_cFriendItem).iFriendRank;
			}
		}

		// Ranks 1 to 3 get a trophy sprite, and so do 0 and negative ranks. Its name comes from
		// StrbString with the prefix and rank, and the number label is blanked.
		if(iUserRank > 3)
		{
			sprUserRankTropy.enabled= false;
			lbUserRank.text			= iUserRank.ToString();
		}
		else
		{
			sprUserRankTropy.enabled= true;
			lbUserRank.text			= string.Empty;
			sprUserRankTropy.spriteName	= MonoSingleton<BM_cAppController>.Instance.StrbString("UI_PVP_Trophy_0", iUserRank);
		}

		texUserFace.mainTexture	= texUSerFaceImg;
		lbWeeklyRP.text			= iWeeklyRP.ToString();
		// The medal is chosen from the accumulated RP (iAccRP), not from the weekly score shown
		// beside it.
		MonoSingleton<BM_cAppController>.Instance.BM_SetRankGrade(sprMedal.gameObject, MonoSingleton<BM_cAppController>.Instance.BM_GetRankStepFRankScore(iAccRP));

		//특정 필드를 기준으로 내림차순으로 정렬한다.
		lPVPUserBag	= lPVPUserBag.OrderByDescending(sel => sCharStat[sel.charIndex].iRank).ToList();

		// Before this loop the bag is re-sorted by descending iRank, read from this client's
		// status table. The sort is stable, so equal ranks keep the incoming order.
		for(int i = 0; i < lPVPUserBag.Count; i ++)
		{
			BM_cCharacterItems	cItem	= new BM_cCharacterItems();
			cItem.Index					= i;
			cItem.iCharIndex			= lPVPUserBag[i].charIndex;
			// Integer division makes five consecutive character indices share one image: indices
			// 0–4 use image 0 and 7 uses image 1.
			cItem.cCharTexture			= MonoSingleton<BM_cAppController>.Instance.sprCharImage[cItem.iCharIndex/ 5].texture;
			cItem.iRankCount			= sCharStat[cItem.iCharIndex].iRank;
			cItem.strCharName			= MonoSingleton<BM_cAppController>.Instance.BM_GetCharName(cItem.iCharIndex);
									
			// Skill numbers are zero-padded to three digits, so 7 becomes "007". A condition of 0
			// or less falls back to "equip_skill_icon".
			if(sCharStat[cItem.iCharIndex].iFirstSkillCondition > 0)
			{
				cItem.strPrimaryCookie	= MonoSingleton<BM_cAppController>.Instance.StrbString("C", sCharStat[cItem.iCharIndex].iFirstSkillCondition.ToString("D3"));
			}
			else
			{
				cItem.strPrimaryCookie	=  "equip_skill_icon";
			}

			// A negative second condition leaves the secondary icon blank. A condition of 0 still
			// builds a name.
			if(sCharStat[cItem.iCharIndex].iSecondSkillCondition < 0)
			{
				cItem.strSecondaryCookie= string.Empty;
			}
			else
			{
				cItem.strSecondaryCookie	= MonoSingleton<BM_cAppController>.Instance.StrbString("C", sCharStat[cItem.iCharIndex].iSecondSkillCondition.ToString("D3"));
			}

			// If this lookup throws IndexOutOfRangeException, cSkill_IconName keeps its default
			// and the item is still added.
			try
			{
				cItem.cSkill_IconName		= MonoSingleton<BM_cAppController>.Instance.StrbString("si", sCharStat[cItem.iCharIndex].iIndexOfSkill.ToString("D3"));
			}
			catch (System.IndexOutOfRangeException)
			{

			}

			cPVPUserCharGrid.AddItem(cItem, false);
		}
		// The cells are refreshed once, after all items have been added.
		cPVPUserCharGrid.UpdateAllCellData();
	}

	void InitData()
	{
		strPvpUserName		= string.Empty;
		texUSerFaceImg		= null;
		iUserRank			= 0;
		iWeeklyRP			= 0;
		iAccRP				= 0;
		// The grid cells are left alone here; OnEnable clears them on the next showing.
		lPVPUserBag.Clear();
		cRankItem			= null;
	}
}

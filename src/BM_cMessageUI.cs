/*
 * Shows the player's mailbox as two tabbed lists, one for entries whose bMsgBoxHeart is true and
 * one for the rest, and sends claim requests for them. Opening the window calls BM_ChangeMode,
 * which goes through MsgUICreateItem and SetMsgItem to rebuild one grid from the lMessageList held
 * by BM_cAppController. A claim goes through BM_NetRecieveMsg, which first sends eCHKBIT2_REQ and
 * chooses the follow-up request by item index in its callback. RecieveAll starts
 * coNetRecieveMsgAll, which sends one claim at a time and waits for m_bMsgTakeSending to clear
 * between them. Several methods read cGridCurrent and assume MsgUICreateItem has already set it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BM_cMessageUI : BM_cUIBase
{
	/// <summary>
	/// Selects the active tab. Any value other than eHEART is handled as the gift tab.
	/// </summary>
	public enum _eMessageType
	{
		eHEART,
		eGIFT
	}

	/// <summary>
	/// Both counters are counted over the whole message list, not only the grid on screen.
	/// </summary>
	private int iCntHeart;

	private int iCntGift;

	public BM_cMessageUI._eMessageType eSlotType;

	public GameObject goCountHeart;

	public GameObject goCountGift;

	public GameObject goNoMsg;

	public UIToggle toggleHeart;

	public UIToggle toggleGift;

	public UIReuseGrid cItemGridHeart;

	public UIReuseGrid cItemGridGift;

	/// <summary>
	/// Points at either cItemGridHeart or cItemGridGift. It is set only in MsgUICreateItem.
	/// </summary>
	private UIReuseGrid cGridCurrent;

	/// <summary>
	/// Found in Awake. SetScrollbar attaches it to the scroll view or detaches it.
	/// </summary>
	private UIScrollBar cScrollbarHeart;

	private UIScrollBar cScrollbarGift;

	private void Awake()
	{
		this.aclWndOpen = Resources.Load<AnimationClip>("AnimationClip/bottom_open");
		this.aclWndClose = Resources.Load<AnimationClip>("AnimationClip/bottom_closed");
		base.transform.FindChild("Popup_BG/lbAcceptAllMessage").GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.sLanguage[10][23].strOutString;
		this.goNoMsg.transform.FindChild("TextBox/lbNoMsgText").GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.sLanguage[10][244].strOutString;
		// Depends on the hierarchy: the second child of the scroll view's parent must carry a
		// UIScrollBar, or these fields end up null.
		this.cScrollbarHeart = this.cItemGridHeart.m_ReuseScrollView.transform.parent.GetChild(1).GetComponent<UIScrollBar>();
		this.cScrollbarGift = this.cItemGridGift.m_ReuseScrollView.transform.parent.GetChild(1).GetComponent<UIScrollBar>();
	}

	/// <summary>
	/// A null goTouch comes from BM_OpenWndAction and always resets to the heart tab. Otherwise the
	/// touched object's name picks the tab, and an unmatched name keeps the current eSlotType.
	/// </summary>
	public void BM_ChangeMode(GameObject goTouch = null)
	{
		if (goTouch == null)
		{
			this.eSlotType = BM_cMessageUI._eMessageType.eHEART;
			switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
			{
			case "0_Lobby":
			case "0_World_Map":
				break;
			case "0_PVP":
				// Only the PVP scene forces the window depth. Lobby, world map and any other scene
				// keep the depth they have.
				base.GetComponent<UIPanel>().depth = 10;
				break;
			}
			this.MsgUICreateItem(BM_cMessageUI._eMessageType.eHEART);
			// Puts the list one layer above the window. For example, depth 10 in PVP gives the
			// scroll panel 11, so the cells draw over the window background.
			this.cGridCurrent.m_ReuseScrollView.panel.depth = base.GetComponent<UIPanel>().depth + 1;
		}
		else
		{
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);
			switch (goTouch.name)
			{
			case "Button_Togle_Heart_Off":
				this.eSlotType = BM_cMessageUI._eMessageType.eHEART;
				break;
			case "Button_Togle_Gift_Off":
				this.eSlotType = BM_cMessageUI._eMessageType.eGIFT;
				break;
			}
			this.MsgUICreateItem(this.eSlotType);
			switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
			{
			case "0_Lobby":
			case "0_World_Map":
				break;
			case "0_PVP":
				base.GetComponent<UIPanel>().depth = 10;
				break;
			}
			this.cGridCurrent.m_ReuseScrollView.panel.depth = base.GetComponent<UIPanel>().depth + 1;
		}
	}

	/// <summary>
	/// Any type other than eHEART selects the gift grid. The grid gets a factory that copies
	/// m_ScrollViewPrefab for each cell, or returns null when no prefab is set.
	/// </summary>
	public void MsgUICreateItem(BM_cMessageUI._eMessageType type)
	{
		this.cGridCurrent = ((type != BM_cMessageUI._eMessageType.eHEART) ? this.cItemGridGift : this.cItemGridHeart);
		if (this.cGridCurrent == null)
		{
			return;
		}
		this.cGridCurrent.InitData(delegate
		{
			GameObject goCell;
			if (this.cGridCurrent.m_ScrollViewPrefab == null)
			{
				goCell = null;
			}
			else
			{
				goCell = UnityEngine.Object.Instantiate<GameObject>(this.cGridCurrent.m_ScrollViewPrefab);
			}
			return goCell;
		});
		this.SetMsgItem();
	}

	/// <summary>
	/// Rebuilds the current grid from scratch. Each mailbox entry is copied into a BM_cMessageItem
	/// that keeps its list position as Index, and only entries matching the grid are added. For
	/// example, with entries heart, gift, heart and the heart grid current, two items are added
	/// with Index 0 and 2.
	/// </summary>
	public void SetMsgItem()
	{
		this.cGridCurrent.ClearItem(true);
		// Hidden before the rebuild and shown again below only if the grid ends up empty.
		this.goNoMsg.SetActive(false);
		List<BM_sMailBox> lMessageList = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList;
		this.iCntGift = 0;
		this.iCntHeart = 0;
		for (int i = 0; i < lMessageList.Count; i++)
		{
			BM_cMessageItem cItem = new BM_cMessageItem();
			cItem.Index = i;
			cItem.lMsgID = lMessageList[i].lMsgBoxID;
			cItem.lMsgType = lMessageList[i].lMsgBoxType;
			cItem.iItemType = lMessageList[i].iMsgBoxItemType;
			cItem.iIconIndex = lMessageList[i].iMsgBoxIconindex;
			cItem.iItemGrade = lMessageList[i].iMsgBoxItemgrade;
			cItem.iGetItemCount = lMessageList[i].iMsgBoxItemcount;
			cItem.iItemIndex = lMessageList[i].iMsgBoxItemIndex;
			cItem.strSendUserName = lMessageList[i].strMsgBoxSendusername;
			cItem.dtExpiredDate = lMessageList[i].lMsgBoxExpiretime;
			cItem.bMsgBoxHeart = lMessageList[i].bMsgBoxHeart;
			if (cItem.bMsgBoxHeart)
			{
				if (this.cGridCurrent == this.cItemGridHeart)
				{
					this.cGridCurrent.AddItem(cItem, false);
				}
			}
			else if (this.cGridCurrent == this.cItemGridGift)
			{
				this.cGridCurrent.AddItem(cItem, false);
			}
		}
		this.SetMsgItemCount();
		this.cGridCurrent.UpdateAllCellData();
		// SetScrollbar runs only in the empty case, where it detaches the bar of the active tab.
		if (this.cGridCurrent.MaxCellData < 1)
		{
			this.goNoMsg.SetActive(true);
			this.SetScrollbar();
		}
	}

	/// <summary>
	/// Counts hearts and gifts over the whole list, so both tab badges stay right whichever tab is
	/// open. A badge is hidden when its count is zero.
	/// </summary>
	public void SetMsgItemCount()
	{
		this.iCntGift = 0;
		this.iCntHeart = 0;
		for (int i = 0; i < MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList.Count; i++)
		{
			if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList[i].bMsgBoxHeart)
			{
				this.iCntHeart++;
			}
			else
			{
				this.iCntGift++;
			}
		}
		if (this.iCntGift > 0)
		{
			this.goCountGift.SetActive(true);
			this.goCountGift.GetComponentInChildren<UILabel>().text = this.iCntGift.ToString();
		}
		else
		{
			this.goCountGift.SetActive(false);
		}
		if (this.iCntHeart > 0)
		{
			this.goCountHeart.SetActive(true);
			this.goCountHeart.GetComponentInChildren<UILabel>().text = this.iCntHeart.ToString();
		}
		else
		{
			this.goCountHeart.SetActive(false);
		}
	}

	/// <summary>
	/// In PVP it raises the controller's UIDepth by one before building the heart tab. It then
	/// yields a single frame.
	/// </summary>
	public override IEnumerator BM_OpenWndAction()
	{
		switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
		case "0_Lobby":
		case "0_World_Map":
			break;
		case "0_PVP":
			UnityEngine.Object.FindObjectOfType<BM_cUIPVPController>().UIDepth++;
			break;
		}
		this.BM_ChangeMode(null);
		yield return null;
		yield break;
	}

	/// <summary>
	/// Attaches the tab's bar and enables its UIPanel when the grid holds data. Otherwise it
	/// detaches the bar and disables the panel.
	/// </summary>
	public void SetScrollbar()
	{
		switch (this.eSlotType)
		{
		case BM_cMessageUI._eMessageType.eHEART:
			if (this.cItemGridHeart.m_listData.Count > 0)
			{
				this.cItemGridHeart.m_ReuseScrollView.verticalScrollBar = this.cScrollbarHeart;
				this.cScrollbarHeart.GetComponent<UIPanel>().enabled = true;
			}
			else
			{
				this.cItemGridHeart.m_ReuseScrollView.verticalScrollBar = null;
				this.cScrollbarHeart.GetComponent<UIPanel>().enabled = false;
			}
			break;
		case BM_cMessageUI._eMessageType.eGIFT:
			if (this.cItemGridGift.m_listData.Count > 0)
			{
				this.cItemGridGift.m_ReuseScrollView.verticalScrollBar = this.cScrollbarGift;
				this.cScrollbarGift.GetComponent<UIPanel>().enabled = true;
			}
			else
			{
				this.cItemGridGift.m_ReuseScrollView.verticalScrollBar = null;
				this.cScrollbarGift.GetComponent<UIPanel>().enabled = false;
			}
			break;
		}
	}

	/// <summary>
	/// In the lobby and world map the window mode is cleared before the base close animation runs.
	/// Afterwards the toggles, eSlotType and the grid are reset so the next open starts on an empty
	/// heart tab.
	/// </summary>
	public override IEnumerator closeWindow()
	{
		switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
		case "0_Lobby":
		case "0_World_Map":
			MonoSingleton<BM_cUIController>.Instance.eCurrentMode = BM_eWindowMode.eNOTOPENED;
			break;
		case "0_PVP":
			break;
		}
		yield return base.StartCoroutine(base.closeWindow());
		this.toggleHeart.value = true;
		this.toggleGift.value = false;
		this.eSlotType = BM_cMessageUI._eMessageType.eHEART;
		this.cGridCurrent.ClearItem(true);
		MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;
		switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
		case "0_Lobby":
		case "0_World_Map":
			// The lobby and world map hand the window back through setInit, while PVP just
			// deactivates the object.
			BM_cUIController.setInit(this);
			break;
		case "0_PVP":
			MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;
			base.gameObject.SetActive(false);
			break;
		}
		yield break;
	}

	/// <summary>
	/// Does nothing while a network response is pending, or while the message window is not the
	/// current mode in the lobby or world map. It also stops when BM_CheckNetworkconnectMsgBox
	/// returns true.
	/// </summary>
	public void RecieveAll()
	{
		if (MonoSingleton<BM_cNetwork>.Instance.bWaitResponse)
		{
			return;
		}
		switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
		case "0_Lobby":
		case "0_World_Map":
			if (!MonoSingleton<BM_cUIController>.Instance.eCurrentMode.Equals(BM_eWindowMode.eMESSAGE))
			{
				return;
			}
			break;
		case "0_PVP":
			break;
		}
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);
		if (MonoSingleton<BM_cAppController>.Instance.BM_CheckNetworkconnectMsgBox(true))
		{
			return;
		}
		// Cleared before the coroutine starts so its first frame is free to send.
		MonoSingleton<BM_cAppController>.Instance.m_bMsgTakeSending = false;
		base.StartCoroutine(this.coNetRecieveMsgAll());
	}

	/// <summary>
	/// A non-positive id clears the sending flag and shows an error box without contacting the
	/// network. Otherwise eCHKBIT2_REQ goes first and the callback picks the real request. bAuto is
	/// true from coNetRecieveMsgAll and skips the event and bonus-cap checks for indexes 15 and 16.
	/// </summary>
	public void BM_NetRecieveMsg(BM_cMessageItem cItem, bool bAuto)
	{
		if (cItem.lMsgID <= 0L)
		{
			MonoSingleton<BM_cAppController>.Instance.m_bMsgTakeSending = false;
			MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(182, 164, null, BM_eMsgboxType.eMSG_OK, null, null, null, false, 0, 0);
			return;
		}
		MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHKBIT2_REQ, 0, 0, delegate
		{
			// Indexes 1, 2, 18, 29 and 30 send eSHOP_GACHA_REQ with second arguments 3 through 7.
			// The listed plain indexes send eMESSAGE_TAKE_MESSAGE_ITEM_REQ.
			switch (cItem.iItemIndex)
			{
			case 1:
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eSHOP_GACHA_REQ, 3, 0, null, null, null, cItem.lMsgID, 0L, 0, 0L, null);
				break;
			case 2:
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eSHOP_GACHA_REQ, 4, 0, null, null, null, cItem.lMsgID, 0L, 0, 0L, null);
				break;
			case 18:
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eSHOP_GACHA_REQ, 5, 0, null, null, null, cItem.lMsgID, 0L, 0, 0L, null);
				break;
			case 29:
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eSHOP_GACHA_REQ, 6, 0, null, null, null, cItem.lMsgID, 0L, 0, 0L, null);
				break;
			case 30:
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eSHOP_GACHA_REQ, 7, 0, null, null, null, cItem.lMsgID, 0L, 0, 0L, null);
				break;
			case 3:
			case 9:
			case 20:
			case 21:
			case 22:
			case 23:
			case 31:
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eMESSAGE_TAKE_MESSAGE_ITEM_REQ, 0, 0, null, null, null, cItem.lMsgID, 0L, 0, 0L, null);
				break;
			case 17:
				// Index 17 is refused while iIsActiveCurEvent is positive or bTimeLimitHeart is
				// set.
				if (MonoSingleton<BM_cAppController>.Instance.m_sEventData.iIsActiveCurEvent > 0)
				{
					MonoSingleton<BM_cAppController>.Instance.OpenMsgBox("알림", "하트 무료 이벤트 중에는 받을 수 없어요.", BM_eMsgboxType.eMSG_OK, null, null);
				}
				else if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.bTimeLimitHeart)
				{
					MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(182, 178, null, BM_eMsgboxType.eMSG_OK, null, null, null, false, 0, 0);
				}
				else
				{
					MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eMESSAGE_TAKE_MESSAGE_ITEM_REQ, 0, 0, null, null, null, cItem.lMsgID, 0L, 0, 0L, null);
				}
				break;
			case 15:
			case 16:
				// Icon index 11 sends eMESSAGE_ADD_HEART_REQ with the message type and id, and
				// skips every check below for both 15 and 16.
				if (cItem.iIconIndex == 11)
				{
					MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eMESSAGE_ADD_HEART_REQ, 3, 0, null, null, null, cItem.lMsgType, cItem.lMsgID, 0, 0L, null);
					break;
				}
				if (cItem.iItemIndex == 15)
				{
					if (!bAuto)
					{
						if (MonoSingleton<BM_cAppController>.Instance.m_sEventData.iIsActiveCurEvent > 0)
						{
							MonoSingleton<BM_cAppController>.Instance.OpenMsgBox("알림", "하트 무료 이벤트 중에는 받을 수 없어요.", BM_eMsgboxType.eMSG_OK, null, null);
							break;
						}
						// Cap of 5: iRedBonusHeart 4 plus a count of 2 gives 6 and is refused,
						// while 3 plus 2 gives 5 and passes.
						if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iRedBonusHeart + cItem.iGetItemCount > 5 || MonoSingleton<BM_cAppController>.Instance.sUserInfo.bTimeLimitHeart)
						{
							MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(143, 144, null, BM_eMsgboxType.eMSG_OK, null, null, null, false, 0, 0);
							break;
						}
					}
				}
				else if (cItem.iItemIndex == 16)
				{
					if (!bAuto)
					{
						if (MonoSingleton<BM_cAppController>.Instance.m_sEventData.iIsActiveCurEvent > 0)
						{
							MonoSingleton<BM_cAppController>.Instance.OpenMsgBox("알림", "하트 무료 이벤트 중에는 받을 수 없어요.", BM_eMsgboxType.eMSG_OK, null, null);
							break;
						}
						if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBlueBonusHeart + cItem.iGetItemCount > 5 || MonoSingleton<BM_cAppController>.Instance.sUserInfo.bTimeLimitHeart)
						{
							MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(147, 148, null, BM_eMsgboxType.eMSG_OK, null, null, null, false, 0, 0);
							break;
						}
					}
				}
				// Reached by 15 and 16 when no check above broke out of the case.
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eMESSAGE_TAKE_MESSAGE_ITEM_REQ, 0, 0, null, null, null, cItem.lMsgID, 0L, 0, 0L, null);
				break;
			// Any other index sends nothing after the check request.
			default:
				break;
			}
		}, null, null, 0L, 0L, 0, 0L, null);
	}

	/// <summary>
	/// While no claim is pending, each pass first checks whether the current grid has a claimable
	/// item. If one exists, it sends the first such item. Claimable means index 15 or 16 under the
	/// bonus cap, or one of 3, 9, 20 to 23 and 31, so 17 and the gacha indexes are never claimed
	/// here. When nothing is left, a tab-specific box appears only if this run sent nothing.
	/// </summary>
	private IEnumerator coNetRecieveMsgAll()
	{
		bool bSend = false;
		for (;;)
		{
			if (!MonoSingleton<BM_cAppController>.Instance.m_bMsgTakeSending)
			{
				if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList.Count <= 0)
				{
					yield break;
				}
				if (this.cGridCurrent.m_listData.Count <= 0)
				{
					yield break;
				}
				bool bEnd = true;
				for (int i = 0; i < this.cGridCurrent.m_listData.Count; i++)
				{
					BM_cMessageItem cItem = this.cGridCurrent.m_listData[i] as BM_cMessageItem;
					switch (cItem.iItemIndex)
					{
					case 15:
					case 16:
						if (cItem.iItemIndex == 15)
						{
							if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iRedBonusHeart + cItem.iGetItemCount > 5)
							{
								// This break leaves only the switch, so bEnd stays true and the
								// scan moves on to the next item.
								break;
							}
						}
						else if (cItem.iItemIndex == 16 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBlueBonusHeart + cItem.iGetItemCount > 5)
						{
							break;
						}
						bEnd = false;
						break;
					case 3:
					case 9:
					case 20:
					case 21:
					case 22:
					case 23:
					case 31:
						bEnd = false;
						break;
					}
					if (!bEnd)
					{
						break;
					}
				}
				if (bEnd)
				{
					if (!bSend)
					{
						if (this.eSlotType == BM_cMessageUI._eMessageType.eHEART)
						{
							MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(182, 121, null, BM_eMsgboxType.eMSG_OK, null, null, null, false, 0, 0);
						}
						else
						{
							MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(182, 122, null, BM_eMsgboxType.eMSG_OK, null, null, null, false, 0, 0);
						}
					}
					yield break;
				}
				// Repeats the same test as the first pass, and bEnd now means one item was sent,
				// which stops the loop after a single request.
				bEnd = false;
				for (int j = 0; j < this.cGridCurrent.m_listData.Count; j++)
				{
					BM_cMessageItem cItem = this.cGridCurrent.m_listData[j] as BM_cMessageItem;
					switch (cItem.iItemIndex)
					{
					case 15:
					case 16:
						if (cItem.iItemIndex == 15)
						{
							if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iRedBonusHeart + cItem.iGetItemCount > 5)
							{
								break;
							}
						}
						else if (cItem.iItemIndex == 16 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.iBlueBonusHeart + cItem.iGetItemCount > 5)
						{
							break;
						}
						// Set before sending so the following frames wait until the flag is
						// cleared again.
						MonoSingleton<BM_cAppController>.Instance.m_bMsgTakeSending = true;
						this.BM_NetRecieveMsg(cItem, true);
						bSend = true;
						bEnd = true;
						break;
					case 3:
					case 9:
					case 20:
					case 21:
					case 22:
					case 23:
					case 31:
						MonoSingleton<BM_cAppController>.Instance.m_bMsgTakeSending = true;
						this.BM_NetRecieveMsg(cItem, true);
						bSend = true;
						bEnd = true;
						break;
					}
					if (bEnd)
					{
						break;
					}
				}
			}
			// Polls once per frame until there is nothing left to claim or no list remains.
			yield return null;
		}
	}

	/// <summary>
	/// Acts only while the heart grid is current. iIndex is a position in m_listData, and the cell
	/// is redrawn half a second after the sender name is replaced.
	/// </summary>
	public void BM_UpdateMessageItemText(int iIndex, BM_sMailBox sBox)
	{
		if (this.cGridCurrent == null || this.cGridCurrent != this.cItemGridHeart)
		{
			return;
		}
		BM_cMessageItem cItem = this.cGridCurrent.m_listData[iIndex] as BM_cMessageItem;
		cItem.strSendUserName = sBox.strMsgBoxSendusername;
		base.StartCoroutine(this.coUpdateMsgItemDelay(iIndex));
	}

	private IEnumerator coUpdateMsgItemDelay(int iIndex)
	{
		yield return new WaitForSeconds(0.5f);
		this.cGridCurrent.UpdateCellData(iIndex);
		yield break;
	}
}

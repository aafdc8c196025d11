/*
 * Displays one message-box entry inside a reusable scroll list. The list hands the cell a
 * BM_cMessageItem through UpdateData, which copies the item's fields and then fills in the expiry
 * label, the item count, the item sprite, the visible send-button sprite and a localized message
 * body. Awake must run first, because UpdateData writes through the label, sprite and button
 * references that Awake caches. Send and PlayTouchAnim are touch handlers that route to the UI
 * controller belonging to the current scene name, and Send forwards the bound item. All text comes
 * from table 10 of the app controller's sLanguage, with #-numbered placeholders replaced from the
 * item.
 */
using UnityEngine;
using System;
using P31;


/// <summary>
/// A cell that the scroll view recycles. Index exposes the bound item's index, or 0 while no item
/// is bound.
/// </summary>
public class BM_cReuseMessageItem : UIReuseScrollViewCell
{
    #region const
    #endregion

    #region variable
    //====================================================================================
	public BM_cMessageItem	cItem		= null;
	/// <summary>
	/// Copied from the item in UpdateData. Minus one, it is passed to BM_GetThemeNumFStage to fill
	/// the #32 placeholder.
	/// </summary>
	public int		iItemType		;
	
	/// <summary>
	/// These public fields are taken from the bound item each time UpdateData runs with a
	/// BM_cMessageItem.
	/// </summary>
	public long		lMsgID			;
	public long		lMsgType		;
	public int		iItemGrade		;
	public int		iGetItemCount	;
	public int		iItemIndex		;
	public int		iIconIndex		;
	public string	strMsgText		= null;
	public string	strSendUser		= null;
	/// <summary>
	/// Remaining time until expiry, built in UpdateData from a tick difference. It decides whether
	/// days, hours or minutes are shown.
	/// </summary>
	public TimeSpan	tsExpire		= new TimeSpan(0);
	
	/// <summary>
	/// Child components found by path in Awake. UpdateData dereferences all of them without
	/// checking.
	/// </summary>
	UILabel			lbMsgText		= null;
	UILabel			lbItemCount		= null;
	UISprite		sprItemImgbyType= null;
	UILabel			lbExpireDate	= null;
    GameObject      goSendBtn       = null;

    //====================================================================================

    #endregion

    public override int Index
    {
        get
        {
            // Before any data is bound, or after UpdateData received data that is not a
            // BM_cMessageItem, the index reads as 0.
            if (this.cItem == null)
            {
                return 0;
            }
            return this.cItem.Index;
        }
    }

    #region init
    // Exacute on game object be created.
    void Awake()
    {
		// Paths are relative to this cell's transform. If a child is missing, FindChild yields
		// null and the chained GetComponent call fails.
		this.lbMsgText		= this.transform.FindChild("Positioner/Slot_Back/lbMessageText").GetComponent<UILabel>();
		this.lbItemCount	= this.transform.FindChild("Positioner/lbItemCount").GetComponent<UILabel>();
		this.sprItemImgbyType=this.transform.FindChild("Positioner/ItemImage").GetComponent<UISprite>();
		this.lbExpireDate	= this.transform.FindChild("Positioner/lbDayCount").GetComponent<UILabel>();
        // Only the button's GameObject is kept, because UpdateData toggles the sprites on its
        // children by position.
        this.goSendBtn      = this.transform.FindChild("Positioner/Button_Message").gameObject;
    }

    public void Send(GameObject goTouch)
    {
        // The click sound plays before the network check, so it is heard even when sending stops
        // there.
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);
		// When this check returns true the method returns at once and nothing is forwarded.
		if(MonoSingleton<BM_cAppController>.Instance.BM_CheckNetworkconnectMsgBox(true))
			return;
		// The receiving UI depends on the scene. Lobby and world map share the global UI
		// controller, PVP looks up its own controller, and any other scene name does nothing.
		switch( MonoSingleton<BM_cAppController>.Instance.strSceneName )
		{
			case "0_Lobby":
			case "0_World_Map":
				MonoSingleton<BM_cUIController>.Instance.cMessageUI.BM_NetRecieveMsg(this.cItem, false);
				break;
			case "0_PVP":
				// FindObjectOfType searches the loaded objects on every tap and assumes a PVP
				// controller is present in that scene.
				FindObjectOfType<BM_cUIPVPController>().cMsgUI.BM_NetRecieveMsg(this.cItem, false);			
				break;
		}

    }

    /// <summary>
    /// Uses the same scene routing as Send, but plays the press animation on the touched object
    /// instead of forwarding the item.
    /// </summary>
    public void PlayTouchAnim(GameObject goTouch)
    {
		switch( MonoSingleton<BM_cAppController>.Instance.strSceneName )
		{
			case "0_Lobby":
			case "0_World_Map":
				MonoSingleton<BM_cUIController>.Instance.UIButtonAni(goTouch);
				break;
			case "0_PVP":
				FindObjectOfType<BM_cUIPVPController>().UIButtonAni(goTouch);			
				break;
		}
    }

    #endregion
    /// <summary>
    /// Rebinds this recycled cell to a row's data. Every label, sprite and button state is
    /// rewritten, so nothing from the previous row stays visible once a message item is bound.
    /// </summary>
    public override void UpdateData(IReuseCellData CellData)
    {
		this.cItem = CellData as BM_cMessageItem;
		
        // Data of another type leaves cItem null and returns before touching the labels, so they
        // keep what the previous row showed.
        if (this.cItem == null)
        {
            return;
        }
        // Naming the object after the row index makes each recycled cell identifiable in the
        // hierarchy.
        this.gameObject.name = this.cItem.Index.ToString();

		this.iItemType = cItem.iItemType;
		this.lMsgID = cItem.lMsgID;
		this.lMsgType = cItem.lMsgType;
		this.iItemGrade = cItem.iItemGrade;
		this.iGetItemCount = cItem.iGetItemCount;
		this.iItemIndex = cItem.iItemIndex;
		this.lbMsgText.text = cItem.strMesText;
		this.iIconIndex = cItem.iIconIndex;
		this.strSendUser = cItem.strSendUserName;
		// The difference goes to the single-argument TimeSpan constructor, so it is read as ticks.
		// Both values must therefore be on the same tick scale.
		this.tsExpire = new TimeSpan( cItem.dtExpiredDate - MonoSingleton<BM_cAppController>.Instance.m_lServerTime );
		
		
		string strExpireDate = string.Empty;
		// Casts truncate toward zero, so whole days are checked first. 2.7 days shows 2 via entry
		// 241; 0.9 days is 21.6 hours and shows 21 via entry 242; under an hour shows minutes via
		// entry 243. Each token (#35, #36, #37) is replaced only when the template contains it.
		if((int)this.tsExpire.TotalDays != 0 )
		{
			strExpireDate = MonoSingleton<BM_cAppController>.Instance.sLanguage[10][241].strOutString;
			if(strExpireDate.Contains("#35"))
			{
				strExpireDate = strExpireDate.Replace("#35", ((int)this.tsExpire.TotalDays).ToString() );
			}
		}
		else
		{
			if((int)this.tsExpire.TotalHours != 0)
			{
				strExpireDate = MonoSingleton<BM_cAppController>.Instance.sLanguage[10][242].strOutString;
			if(strExpireDate.Contains("#36"))
			{
				strExpireDate = strExpireDate.Replace("#36", ((int)this.tsExpire.TotalHours).ToString() );
			}
			}
			else
			{
				strExpireDate = MonoSingleton<BM_cAppController>.Instance.sLanguage[10][243].strOutString;
				if(strExpireDate.Contains("#37"))
				{
					strExpireDate = strExpireDate.Replace("#37", ((int)this.tsExpire.TotalMinutes).ToString() );
				}
			}
		}

		this.lbExpireDate.text	= strExpireDate;
		// The count starts blank, and only item indexes other than 1, 2, 17, 29 and 30 show it.
		// The sprite switch's default case blanks it again for unmapped indexes.
		this.lbItemCount.text = string.Empty;
		
		switch(this.iItemIndex)
		{
			case 1:
			case 2:
			case 29:
            case 30:
            case 17:
				break;
			default:
				this.lbItemCount.text = this.cItem.iGetItemCount.ToString();
				break;						
		}

		// All child sprites of the send button are hidden first, so exactly one is visible after
		// the index below is chosen.
		int i = 0;
		for (i = 0; i < this.goSendBtn.transform.childCount; i++)
		{
            this.goSendBtn.transform.GetChild(i).GetComponent<UISprite>().enabled = false;
		}
		int iLabelNum = 0;

        // The choice is child 1 for a heart message with icon 11, child 2 for a non-heart message
        // whose item index is 1, 2, 29 or 30, and child 0 otherwise. The button therefore needs at
        // least three children when those cases occur.
        if (this.cItem.bMsgBoxHeart && this.cItem.iIconIndex == 11)
        {
            iLabelNum = 1;
        }
        else if (!this.cItem.bMsgBoxHeart)
        {
            switch (this.iItemIndex)
            {
                case 1:
                case 2:
                case 29:
                case 30:
                    iLabelNum = 2; ;
                    break;
            }
        }

        this.goSendBtn.transform.GetChild(iLabelNum).GetComponent<UISprite>().enabled = true;

		// Maps the item index to the item sprite. Index 15 uses Heart_Ask_Icon when iIconIndex is
		// 11, and any unlisted index gets the Recieve_Msg_Refuse sprite with an empty count.
		switch( this.iItemIndex )
		{
			case 1:
				this.sprItemImgbyType.spriteName = "UI_Item_Gacha01";
				break;
			
			case 2:
				this.sprItemImgbyType.spriteName = "UI_Item_Gacha02";
				break;

			case 3:
				this.sprItemImgbyType.spriteName = "UI_Lobby_Top_Gold";
				break;
			case 9:
				this.sprItemImgbyType.spriteName = "UI_Lobby_Top_Diamond";
				break;
			case 15:
                if (this.iIconIndex == 11)
                {
                    this.sprItemImgbyType.spriteName = "Heart_Ask_Icon";
                }
                else
                {
				    this.sprItemImgbyType.spriteName = "UI_Lobby_Top_Heart";
                }
				break;
			case 16:
				this.sprItemImgbyType.spriteName = "UI_PVP_BlueHeart";
				break;
            case 17:
                this.sprItemImgbyType.spriteName = "UI_Item_HeartTimer";
                break;
            case 18:
                this.sprItemImgbyType.spriteName = "UI_Item_Boss01";
                break;
			case 20:
				this.sprItemImgbyType.spriteName = "UI_Item_PVPTime";
				break;
				
			case 21:
				this.sprItemImgbyType.spriteName = "UI_Item_Fork";
				break;
				
			case 22:
				this.sprItemImgbyType.spriteName = "UI_Item_Whistle";
				break;
				
			case 23:
				this.sprItemImgbyType.spriteName = "UI_PVP_BoosterPotion";
				break;
			case 29:
				this.sprItemImgbyType.spriteName = "UI_Item_Gacha03";
				break;
			
			case 30:
				this.sprItemImgbyType.spriteName = "UI_Item_Gacha05";
				break;
			
			
			case 31:
			this.sprItemImgbyType.spriteName = "UI_Button_Ingame_Item_Shuffle";
                break;

            default:
                this.sprItemImgbyType.spriteName = "Recieve_Msg_Refuse";
                this.lbItemCount.text = string.Empty;
                break;
	
		}
		
		// Stays 0 when the pair of item index and message type has no entry below, and 0 selects
		// the fixed fallback text.
		int iLanguageNum = 0;

		// The outer switch is on item index and the inner one on message type, and each pair names
		// one entry of language table 10. For example, item 3 with type 9 selects entry 32, while
		// item 3 with type 1 has no case and keeps 0.
		switch(this.cItem.iItemIndex)
		{

			case 1:
                switch (this.cItem.lMsgType)
                {
                    case 1L:
                        iLanguageNum = 212;
                        break;
                    case 2L:
                        iLanguageNum = 216;
                        break;
                    case 3L:
                        iLanguageNum = 225;
                        break;
                    case 4L:
                        iLanguageNum = 234;
                        break;
                    case 5L:
                        iLanguageNum = 253;
                        break;
                    case 7L:
                        iLanguageNum = 43;
                        break;
                    case 9L:
                        iLanguageNum = 34;
                        break;
                    case 13L:
                        iLanguageNum = 289;
                        break;
                    case 14L:
                        iLanguageNum = 266;
                        break;
                }				
				break;
				
			case 2:
                switch (this.cItem.lMsgType)
                {
                    case 1L:
                        iLanguageNum = 213;
                        break;
                    case 2L:
                        iLanguageNum = 217;
                        break;
                    case 3L:
                        iLanguageNum = 226;
                        break;
                    case 4L:
                        iLanguageNum = 235;
                        break;
                    case 9L:
                        iLanguageNum = 35;
                        break;
                    case 11L:
                        iLanguageNum = 177;
                        break;
                    case 12L:
                        iLanguageNum = 261;
                        break;
                    case 13L:
                        iLanguageNum = 290;
                        break;
                    case 14L:
                        iLanguageNum = 267;
                        break;
                }
                break;
				
			case 3:

                switch (this.cItem.lMsgType)
                {
                    case 2L:
                        iLanguageNum = 214;
                        break;
                    case 3L:
                        iLanguageNum = 223;
                        break;
                    case 4L:
                        iLanguageNum = 232;
                        break;
                    case 5L:
                        iLanguageNum = 251;
                        break;
                    case 9L:
                        iLanguageNum = 32;
                        break;
                    case 13L:
                        iLanguageNum = 291;
                        break;
                    case 14L:
                        iLanguageNum = 264;
                        break;
                }
                break;
			
			case 9:
                switch (this.cItem.lMsgType)
                {
                    case 2L:
                        iLanguageNum = 222;
                        break;
                    case 3L:
                        iLanguageNum = 231;
                        break;
                    case 4L:
                        iLanguageNum = 240;
                        break;
                    case 5L:
                        iLanguageNum = 249;
                        break;
                    case 8L:
                        iLanguageNum = 41;
                        break;
                    case 9L:
                        iLanguageNum = 39;
                        break;
                    case 10L:
                        iLanguageNum = 210;
                        break;
                    case 11L:
                        iLanguageNum = 175;
                        break;
                    case 13L:
                        iLanguageNum = 292;
                        break;
                    case 14L:
                        iLanguageNum = 271;
                        break;
                }
                break;
			
			case 15:
                // Types 5 and 13 are checked first. Otherwise only heart-box messages with icon 11
                // or 12 get text, so every other combination falls back.
                if (cItem.lMsgType == 5L)
                {
                    iLanguageNum = 250;
                }
                else if (cItem.lMsgType == 13L)
                {
                    iLanguageNum = 293;
                }
                else if (this.cItem.bMsgBoxHeart)
                {
                    if (this.cItem.iIconIndex == 11)
                    {
                        iLanguageNum = 208;
                    }
                    else if (this.cItem.iIconIndex == 12)
                    {
                        iLanguageNum = 209;
                    }
                }

                break;
			
			// Follows the same order as case 15 and shares entry 208 for icon 11, but uses 211 for
			// icon 12.
			case 16:

                if (cItem.lMsgType == 5L)
                {
                    iLanguageNum = 252;
                }
                else if (cItem.lMsgType == 13L)
                {
                    iLanguageNum = 294;
                }
                else if (this.cItem.bMsgBoxHeart)
                {
                    if (this.cItem.iIconIndex == 11)
                    {
                        iLanguageNum = 208;
                    }
                    else if (this.cItem.iIconIndex == 12)
                    {
                        iLanguageNum = 211;
                    }
                }
                break;

            // Item 17 uses one entry whatever the message type.
            case 17:
                iLanguageNum = 302;
                break;
				
			case 18:
                switch (this.cItem.lMsgType)
                {
                    case 1L:
                        iLanguageNum = 212;
                        break;
                    case 2L:
                        iLanguageNum = 218;
                        break;
                    case 3L:
                        iLanguageNum = 227;
                        break;
                    case 4L:
                        iLanguageNum = 236;
                        break;
                    case 13L:
                        iLanguageNum = 295;
                        break;
                }
                break;
			
			case 20:
                switch (this.cItem.lMsgType)
                {
                    case 2L:
                        iLanguageNum = 221;
                        break;
                    case 3L:
                        iLanguageNum = 230;
                        break;
                    case 4L:
                        iLanguageNum = 239;
                        break;
                    case 9L:
                        iLanguageNum = 38;
                        break;
                    case 13L:
                        iLanguageNum = 296;
                        break;
                    case 14L:
                        iLanguageNum = 270;
                        break;
                }
                break;
			
			case 21:
                switch (this.cItem.lMsgType)
                {
                    case 2L:
                        iLanguageNum = 219;
                        break;
                    case 3L:
                        iLanguageNum = 228;
                        break;
                    case 4L:
                        iLanguageNum = 237;
                        break;
                    case 7L:
                        iLanguageNum = 44;
                        break;
                    case 9L:
                        iLanguageNum = 36;
                        break;
                    case 13L:
                        iLanguageNum = 297;
                        break;
                    case 14L:
                        iLanguageNum = 268;
                        break;
                }
                break;
			
			case 22:
                switch (this.cItem.lMsgType)
                {
                    case 2L:
                        iLanguageNum = 220;
                        break;
                    case 3L:
                        iLanguageNum = 229;
                        break;
                    case 4L:
                        iLanguageNum = 238;
                        break;
                    case 7L:
                        iLanguageNum = 45;
                        break;
                    case 9L:
                        iLanguageNum = 37;
                        break;
                    case 13L:
                        iLanguageNum = 298;
                        break;
                    case 14L:
                        iLanguageNum = 269;
                        break;
                }
                break;
			
			case 23:
                switch (this.cItem.lMsgType)
                {
                    case 2L:
                        iLanguageNum = 215;
                        break;
                    case 3L:
                        iLanguageNum = 224;
                        break;
                    case 4L:
                        iLanguageNum = 233;
                        break;
                    case 5L:
                        iLanguageNum = 254;
                        break;
                    case 9L:
                        iLanguageNum = 33;
                        break;
                    case 13L:
                        iLanguageNum = 299;
                        break;
                    case 14L:
                        iLanguageNum = 265;
                        break;
                }
                break;
				
			case 29:
                switch (this.cItem.lMsgType)
                {
                    case 6L:
                        iLanguageNum = 247;
                        break;
                    case 8L:
                        iLanguageNum = 42;
                        break;
                    case 11L:
                        iLanguageNum = 176;
                        break;
                    case 12L:
                        iLanguageNum = 262;
                        break;
                    case 13L:
                        iLanguageNum = 300;
                        break;
                }
                break;
			
			case 30:

                switch (this.cItem.lMsgType)
                {
                    case 12L:
                        iLanguageNum = 263;
                        break;
                    case 13L:
                        iLanguageNum = 301;
                        break;
                }
                break;
			
			
			case 31:
                switch (this.cItem.lMsgType)
                {
                    case 2L:
                        iLanguageNum = 304;
                        break;
                    case 3L:
                        iLanguageNum = 305;
                        break;
                    case 4L:
                        iLanguageNum = 306;
                        break;
                    case 7L:
                        iLanguageNum = 307;
                        break;
                    case 9L:
                        iLanguageNum = 308;
                        break;
                    case 13L:
                        iLanguageNum = 309;
                        break;
                    case 14L:
                        iLanguageNum = 310;
                        break;
                }
                break;
				

		}

        // The fallback is a fixed, color-tagged string that is shown directly, with no placeholder
        // replacement.
        if (iLanguageNum == 0)
        {
            this.strMsgText = "[ff3300]사용 할 수 없어요.[-]\n업데이트 후에 사용 가능해요.";
        }
        else
        {
            // Each placeholder is replaced only if present: #31 by the sender's name, #32 by a
            // theme number derived from iItemType, #33 by the icon index and #34 by the item
            // count.
            this.strMsgText = MonoSingleton<BM_cAppController>.Instance.sLanguage[10][iLanguageNum].strOutString;
            if (this.strMsgText.Contains("#31"))
            {
                this.strMsgText = this.strMsgText.Replace("#31", this.strSendUser);
            }
		
            if (this.strMsgText.Contains("#32"))
            {
                // iItemType is shifted down by one for the lookup, and the returned theme number
                // is shifted up by one for display. For example, iItemType 5 queries 4, and a
                // result of 0 prints as 1.
                this.strMsgText = this.strMsgText.Replace("#32", (MonoSingleton<BM_cAppController>.Instance.BM_GetThemeNumFStage(this.iItemType - 1) + 1).ToString());
            }
		
            if (this.strMsgText.Contains("#33"))
            {
                this.strMsgText = this.strMsgText.Replace("#33", this.iIconIndex.ToString());
            }
		
            if (this.strMsgText.Contains("#34"))
            {
                this.strMsgText = this.strMsgText.Replace("#34", this.iGetItemCount.ToString());
            }

        }

        this.lbMsgText.text = this.strMsgText;

        // printedSize.y divided by fontSize approximates the number of printed lines. With
        // fontSize 20, a block 80 high gives 4, so spacing drops to 4; a block 60 high gives
        // exactly 3, which is not greater than 3, so spacing stays 10.
        if (this.lbMsgText.printedSize.y / this.lbMsgText.fontSize > 3)
        {
            this.lbMsgText.spacingY = 4;
        }
        else
        {
            this.lbMsgText.spacingY = 10;
        }
    }
	

    #region main update
    #endregion

}

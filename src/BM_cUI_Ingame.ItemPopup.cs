/*
 * Handles the in-game item buttons. A tap on a named button sends an item index (0 to 3) and the
 * button's position to the game controller and stores that position. The player's count for that
 * item can mark play as started. SetItemCount refreshes the label for each of the same four
 * indices.
 */
using UnityEngine;

public partial class BM_cUI_Ingame : MonoSingleton<BM_cUI_Ingame> {
	//=========================================
	public void OpenItempPopup(GameObject goItemBtn = null)
	{
		// Taps are ignored until the tutorial-touch flag is set, and while either mission-ready
		// panel is visible.
		if (!MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouch)
			return;
		if (this.goMissionReady.activeInHierarchy)
		{
			return;
		}
		if (this.goMissionTimeReady.activeInHierarchy)
		{
			return;
		}
		// The button's GameObject name picks the item. A name outside the four cases skips
		// straight to the animation.
		switch (goItemBtn.name)
		{
		case "One":
			MonoSingleton<BM_cGameController>.Instance.BM_BtnItem(0, goItemBtn.transform.position);
			this.v3ItemOne = goItemBtn.transform.position;
			// bPlayGame is set only when the player already holds at least one of this item. The
			// Shuffle case never sets it.
			if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSingleItem > 0)
			{
				MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;
			}
			break;
		case "Cross":
			MonoSingleton<BM_cGameController>.Instance.BM_BtnItem(1, goItemBtn.transform.position);
			this.v3ItemCross = goItemBtn.transform.position;
			if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iCrossItem > 0)
			{
				MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;
			}
			break;
		case "Time":
			MonoSingleton<BM_cGameController>.Instance.BM_BtnItem(2, goItemBtn.transform.position);
			this.v3ItemTime = goItemBtn.transform.position;
			if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iTimeItem > 0)
			{
				MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;
			}
			break;
		case "Shuffle":
			MonoSingleton<BM_cGameController>.Instance.BM_BtnItem(3, goItemBtn.transform.position);
			this.v3ItemTime = goItemBtn.transform.position;
			break;
		}
		goItemBtn.GetComponent<Animation>().Play("Button_item");
	}

	//=========================================
	public void SetItemCount(int iItemIndex, int iItemCount)
	{
		bool bShowPlus = false;
		// Any count below 1, including negatives, shows "+" instead of a number. For example, 0
		// shows "+" and 3 shows "3".
		if (iItemCount < 1)
		{
			bShowPlus = true;
		}
		switch (iItemIndex)
		{
		case 0:
			if (bShowPlus)
			{
				this.lbItemOne.strText = "+";
			}
			else
			{
				this.lbItemOne.strText = iItemCount.ToString();
			}
			break;
		case 1:
			if (bShowPlus)
			{
				this.lbItemCross.strText = "+";
			}
			else
			{
				this.lbItemCross.strText = iItemCount.ToString();
			}
			break;
		case 2:
			if (bShowPlus)
			{
				this.lbItemTime.strText = "+";
			}
			else
			{
				this.lbItemTime.strText = iItemCount.ToString();
			}
			break;
		case 3:
			// Shuffle has two labels. When m_iPVPStage is 0 the stage label is updated, and for
			// any other value the regular label is updated.
			if (MonoSingleton<BM_cGameController>.Instance.m_iPVPStage == 0)
			{
				if (bShowPlus)
				{
					this.lbItemStageShuffle.strText = "+";
				}
				else
				{
					this.lbItemStageShuffle.strText = iItemCount.ToString();
				}
			}
			else if (bShowPlus)
			{
				this.lbItemShuffle.strText = "+";
			}
			else
			{
				this.lbItemShuffle.strText = iItemCount.ToString();
			}
			break;
		}
	}
}

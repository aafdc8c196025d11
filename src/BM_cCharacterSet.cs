/*
 * Handles a click on one deck slot. A locked slot opens the slot purchase unless the tutorial is
 * running; an open slot goes to the scene's character UI, which Start looks up.
 */
using UnityEngine;

public class BM_cCharacterSet : MonoBehaviour
{
	private BM_cCharacterUI cCharUI;

	public int iIndex = 0;
	public int lBagIndex;

	public UITexture cCharTexture;

	void Start()
	{
		switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
		case "0_World_Map":
		case "0_Lobby":
			cCharUI = MonoSingleton<BM_cUIController>.Instance.cCharacterUI;
			break;
		case "0_InGame":
			break;
		case "0_PVP":
			cCharUI = FindObjectOfType<BM_cUIPVPController>().cCharUI;
			break;
		}
	}

	void OnClick()
	{
		#region Open Slot
		if(!MonoSingleton<BM_cCharacter>.Instance.IsOpenCharSlot[iIndex])
		{
			//	Is it Tutorial
			if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
				return;

			MonoSingleton<BM_cCharacter>.Instance.BM_BuyCharSlot(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt);
			return;
		}

		if (cCharUI == null)
			return;
		// Both checks run in order, so if BM_OutBagChar sets a waiting index, the swap also runs
		// on the same click.
		if (cCharUI.iWaitCharSetIndex == -1)
		{
			cCharUI.BM_OutBagChar(iIndex);
		}
		if (cCharUI.iWaitCharSetIndex > -1)
		{
			cCharUI.BM_ChangeBagChar(iIndex);
		}
		#endregion
	}
}

/*
 * Handles one entry in a BM_ImagePopup list. Start finds the parent popup and records this
 * object's index in lGoItems as iListNumber. On click, after the tutorial, message box and
 * heart-buy gates, ClickAction is attached to the popup's OnClickItem only for the duration of
 * OnItemClick. ClickAction applies a sort for list 1, then shows this entry's SortText sprite in
 * the popup's CondText.
 */
using UnityEngine;

public class BM_cPopupListButton : MonoBehaviour {

	private BM_ImagePopup cPopup;
	/// <summary>
	/// Selects what ClickAction does. Only list 1 has a sort action here.
	/// </summary>
	public int iPopupListNumber = 0;
	/// <summary>
	/// Overwritten in Start with the index in lGoItems. IndexOf gives -1 if this object is not in
	/// the list.
	/// </summary>
	public int iListNumber = 0;
	
	void OnClick()
	{
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true)
			return;
		
		if(MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox == true)
			return;
		
		if(MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox == true)
			return;
		
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);
		
		// Attaching just around the call keeps ClickAction from staying subscribed after this
		// click.
		cPopup.OnClickItem += ClickAction;
		cPopup.OnItemClick();
		cPopup.OnClickItem -= ClickAction;
	}

	void Start () 
	{
		cPopup = transform.parent.GetComponent<BM_ImagePopup>();
		iListNumber = cPopup.lGoItems.IndexOf(gameObject);
	}
	
	public void ClickAction()
	{
        if (MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox == true)
            return;

        if (MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox == true)
            return;

        switch (iPopupListNumber)
		{
        case 1:
            {
				BM_cCharacterUI cCharUI = null;
                // For list 1, the character UI comes from the UI controller in the lobby and world
                // map and from the PVP controller in PVP.
                switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
				{
                // In-game, cCharUI stays null, so the sort below is skipped.
                case "0_InGame":
						{
						break;
						}
                case "0_Lobby":
                case "0_World_Map":
						{
                            cCharUI = MonoSingleton<BM_cUIController>.Instance.cCharacterUI;
						break;
						}
				case "0_PVP":
						{
						cCharUI = FindObjectOfType<BM_cUIPVPController>().cCharUI;
						break;
						}
				}
                if (cCharUI != null)
                switch (iListNumber)
				{
				case 0:
					cCharUI.CreateByBag(BM_eSortType.eBOOK, true);
					break;

				case 1:
					cCharUI.CreateByBag(BM_eSortType.eRECOM, true);
					break;

				case 2:
					cCharUI.CreateByBag(BM_eSortType.eRANKH, true);
					break;

				case 3:
					cCharUI.CreateByBag(BM_eSortType.eRANKL, true);
					break;

				default:
					break;
				}

			}
			break;
		}
        
		// Runs for every list number. It records the chosen index and copies the entry's sprite
		// into the popup's CondText.
		cPopup.iButtonValue = iListNumber;
        cPopup.goViewState.transform.FindChild("CondText").GetComponent<UISprite>().spriteName = transform.FindChild("SortText").GetComponent<UISprite>().spriteName;
	}
}

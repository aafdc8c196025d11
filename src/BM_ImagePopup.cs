/*
 * Runs a dropdown list: OnClick opens it with ShowPopupList or closes it with the Close coroutine,
 * and OnItemClick runs the OnClickItem callback and then closes it. Opening springs each item from
 * one shared start point to its own stacked slot and grows the background height tween. Closing
 * hides the items and plays that tween in reverse. Taps are ignored during the tutorial or while
 * the background tweener is enabled. When iStartValue is 1, character list scrolling is turned off
 * while the list is open and back on when it closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Image PopupList")]
public class BM_ImagePopup : MonoBehaviour
{
	public int iItemWidth;
	public int iItemHeight;
	public bool bOpenPopup;								// 팝업 활성 여부
	public int iStartValue;
	public int iButtonValue;
	public ClickPopupItem OnClickItem;
	public UITweener cBgTweener;
	public GameObject goViewState;

	public List<GameObject> lGoItems = new List<GameObject>();

	void Awake()
	{
		// Raises the parent panel's depth and sorting order by one each, so it draws above panels
		// that were at the old values.
		GetComponentInParent<UIPanel>().depth++;
		GetComponentInParent<UIPanel>().sortingOrder++;
	}

	void OnEnable()
	{
		if(iStartValue == 1)
		{
			// iButtonValue indexes lGoItems directly, so it must be in range, and that item needs
			// a SortText child with a UISprite.
			goViewState.transform.FindChild("CondText").GetComponent<UISprite>().spriteName = lGoItems[iButtonValue].transform.FindChild("SortText").GetComponent<UISprite>().spriteName;
			goViewState.transform.FindChild("CondText").GetComponent<UISprite>().MakePixelPerfect();
		}
	}

	// 팝업 버튼 On/OFF
	public void OpenPopupList()
	{

	}

	//팝업 리스트 토글
	public void OnClick()
	{
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
		return;

		// The tweener is enabled while its tween is running, so taps during the open or close
		// animation are dropped.
		if(cBgTweener.isActiveAndEnabled)
		return;

		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);

		if(bOpenPopup)
		StartCoroutine(Close());
		else
		ShowPopupList();
	}

	public void OnItemClick()
	{
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
		return;

		if(cBgTweener.isActiveAndEnabled)
		return;

		OnClickItem();

		StartCoroutine(Close());
	}

	// 팝업 리스트 활성
	public void ShowPopupList()
	{
		for(int i = 0; i < lGoItems.Count; ++i)
		{
			lGoItems[i].transform.localPosition = new Vector3(0, -45.0f, 0);
			lGoItems[i].SetActive(true);

			// Item i springs to y = -(i+1)*iItemHeight - 45; with iItemHeight 40, item 0 goes to
			// -85 and item 1 to -125.
			SpringPosition.Begin(lGoItems[i], new Vector3(0.0f, (-(i + 1) * iItemHeight) - 45), 15.0f);
		}

		TweenHeight th = (TweenHeight)cBgTweener;
		// Leaves room for one extra row plus 25; for example, 3 items at height 40 give 40*4+25 =
		// 185.
		th.to = (iItemHeight * (lGoItems.Count + 1)) + 25;
		th.PlayForward();

		bOpenPopup = true;

		if(iStartValue == 1)
		{
			BM_cCharacterUI cCharUI = null;

			switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
			{
				case "0_InGame":
				break;

				case "0_Lobby":
				case "0_World_Map":
				cCharUI = MonoSingleton<BM_cUIController>.Instance.cCharacterUI;
				break;

				case "0_PVP":
				cCharUI = Object.FindObjectOfType<BM_cUIPVPController>().cCharUI;
				break;
			}
			
			if(cCharUI != null)
			cCharUI.cScrollView.bEnableScroll = false;
		}
	}

	// 팝업 리스트 비활성
	public IEnumerator Close()
	{
		// Waits one frame before hiding the items.
		yield return null;

		for(int i=0 ; i < lGoItems.Count ; i++)
		{
			lGoItems[i].transform.localPosition = Vector3.zero;
			lGoItems[i].SetActive(false);
		}

		goViewState.transform.FindChild("CondText").GetComponent<UISprite>().MakePixelPerfect();

		TweenHeight th = (TweenHeight)cBgTweener;
		th.PlayReverse();

		bOpenPopup = false;

		if(iStartValue == 1)
		{
			BM_cCharacterUI cCharUI = null;

			switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
			{
				case "0_InGame":
				break;

				case "0_Lobby":
				case "0_World_Map":
				cCharUI = MonoSingleton<BM_cUIController>.Instance.cCharacterUI;
				break;

				case "0_PVP":
				cCharUI = Object.FindObjectOfType<BM_cUIPVPController>().cCharUI;
				break;
			}
			
			if(cCharUI != null)
			cCharUI.cScrollView.bEnableScroll = true;
		}

		// The coroutine only finishes after the reverse tween's duration has passed.
		yield return new WaitForSeconds(th.duration);
	}
}

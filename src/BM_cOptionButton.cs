/*
 * Opens the settings window as eSETTING after the tutorial, message box, heart-buy, in-game and
 * open-window gates. clickAction waits to the end of the frame and plays the sound before
 * OpenSettingUI writes the mode and activates cConnectedUI. So the mode is claimed a frame later
 * than in the minimap and friend buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BM_cOptionButton : BM_cButtonBase {

    void Awake()
    {
        eActivateState = BM_eWindowMode.eSETTING;
    }

	public override IEnumerator clickAction()
	{
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true)
			yield break;
		
		if(MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox == true)
			yield break;
		
		if(MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox == true)
			yield break;
		
		// 인게임 default return문
		if(Application.loadedLevelName == "0_InGame")
			yield break;
		
		if(MonoSingleton<BM_cUIController>.Instance.eCurrentMode != BM_eWindowMode.eNOTOPENED)
			yield break;

        yield return new WaitForEndOfFrame();
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);
        OpenSettingUI();
    }

    /// <summary>
    /// Public and ungated, so calling it directly opens the window without any of clickAction's
    /// checks.
    /// </summary>
    public void OpenSettingUI()
    {
        MonoSingleton<BM_cUIController>.Instance.eCurrentMode = eActivateState;
        cConnectedUI.gameObject.SetActive(true);
    }

	
	protected override void pressButton()
	{
		base.pressButton();
	}
	
	protected override void leaveButton()
	{
        base.leaveButton();
	}
}

/*
 * Starts a Google+ share through a google component found in the scene, after the same gates as
 * the achievement and leaderboard buttons. eActivateState is set to eSETTING, but this clickAction
 * never writes it to the UI controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BM_cGooglePlusShare : BM_cButtonBase {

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
		
		if(Application.loadedLevelName == "0_InGame")
			yield break;
		
		if(MonoSingleton<BM_cUIController>.Instance.eCurrentMode != BM_eWindowMode.eNOTOPENED)
			yield break;
		
        yield return new WaitForEndOfFrame();
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);
        OpenSettingUI();
	}

    public void OpenSettingUI()
    {
        // When BM_CheckNetworkconnectMsgBox(true) returns true, the share is skipped. The message
        // button passes false to the same check.
        if (MonoSingleton<BM_cAppController>.Instance.BM_CheckNetworkconnectMsgBox(true) == true)
            return;
		if(FindObjectOfType<google>() != null)
			FindObjectOfType<google>().GPlusShare();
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

/*
 * Shows the leaderboard through a google component in the scene. It uses the tutorial, message
 * box, heart-buy, in-game and open-window gates of the other settings-group buttons. The sound
 * plays after an end-of-frame wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BM_cLeaderboard : BM_cButtonBase {

    void Awake()
    {
        eActivateState = BM_eWindowMode.eSETTING;
    }

	public override IEnumerator clickAction()
	{		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true)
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
		// With no google component in the scene, the click ends after the sound.
		if(FindObjectOfType<google>() != null)
			FindObjectOfType<google>().ShowLeaderboard();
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

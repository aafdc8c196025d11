/*
 * Shows achievements through a google component found in the scene. It is a button that reuses
 * BM_cButtonBase's click filtering and press animation. OnClick in the base starts clickAction,
 * which bails out during the tutorial, while a message or heart-buy box is open, in the in-game
 * scene, or while any window mode other than eNOTOPENED is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BM_cAchievement : BM_cButtonBase {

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
		// The scene is searched twice. If no google component exists, the click ends after the
		// sound.
		if(FindObjectOfType<google>() != null)
			FindObjectOfType<google>().ShowAchievement();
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

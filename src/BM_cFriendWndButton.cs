/*
 * Opens the friend window under mode eFRIEND. After the tutorial, message box, heart-buy and
 * open-window gates, it claims the mode at once. It then waits to the end of the frame, activates
 * cConnectedUI and plays the sound. Unlike the character and settings buttons, it has no in-game
 * scene check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BM_cFriendWndButton : BM_cButtonBase {

    void Awake()
    {
        eActivateState = BM_eWindowMode.eFRIEND;
    }

	public override IEnumerator clickAction()
	{
        // 튜토리얼 특수케이스 처리
        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true)
			yield break;
		
		// 알림창 default return문
		if(MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox == true)
			yield break;
		
		// 하트구매창 default return문
		if(MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox == true)
			yield break;

		// UI 활성화 Default return문
		if(MonoSingleton<BM_cUIController>.Instance.eCurrentMode != BM_eWindowMode.eNOTOPENED)
			yield break;
		
		MonoSingleton<BM_cUIController>.Instance.eCurrentMode = eActivateState;

        yield return new WaitForEndOfFrame();
		cConnectedUI.gameObject.SetActive(true);
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);
	}

	protected override void leaveButton()
	{
		base.leaveButton();
	}
    
	protected override void pressButton()
	{
		base.pressButton();
	}
}

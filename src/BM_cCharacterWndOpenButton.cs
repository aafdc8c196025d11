/*
 * Opens the character manager window, with eCHARMANAGER set in Awake. In the tutorial it acts only
 * at step 1 with resume 0, where it clears bWaitAct one frame after the window is activated.
 * Outside the tutorial it applies the usual gates, then sets the mode, plays the sound, waits a
 * frame and activates cConnectedUI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BM_cCharacterWndOpenButton : BM_cButtonBase {

    void Awake()
    {
        eActivateState = BM_eWindowMode.eCHARMANAGER;
    }

	public override IEnumerator clickAction()
	{
        // 튜토리얼 특수케이스 처리  
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true)
		{
            if (MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx == 1 && MonoSingleton<BM_cSceneController>.Instance.iTutorialResume == 0)
            {
				// The tutorial path skips the eNOTOPENED check. It still claims the mode before
				// the wait, so buttons that require eNOTOPENED reject clicks meanwhile.
				MonoSingleton<BM_cUIController>.Instance.eCurrentMode = eActivateState;
                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);
                yield return null;
                cConnectedUI.gameObject.SetActive(true);
                yield return new WaitForEndOfFrame();
                MonoSingleton<BM_cSceneController>.Instance.bWaitAct = false;
            }

			yield break;
		}
		
		// 알림창 default return문
		if(MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox == true)
			yield break;
		
		// 하트구매창 default return문
		if(MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox == true)
			yield break;
		
		// 인게임 default return문
		if(Application.loadedLevelName == "0_InGame")
			yield break;
        
        // UI 활성화 Default return문
		if(MonoSingleton<BM_cUIController>.Instance.eCurrentMode != BM_eWindowMode.eNOTOPENED)
			yield break;
		
		MonoSingleton<BM_cUIController>.Instance.eCurrentMode = eActivateState;
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);

        yield return null;
		cConnectedUI.gameObject.SetActive(true);
		
		yield return new WaitForEndOfFrame();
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

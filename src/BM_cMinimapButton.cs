/*
 * Opens the minimap window taken from the UI controller, replacing any cConnectedUI set in the
 * inspector. After the usual gates it claims eMINIMAP as the current mode, waits one frame,
 * activates the window and plays the sound. It overrides neither press nor release, so it keeps
 * the base behaviour for both.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BM_cMinimapButton : BM_cButtonBase {

    void Awake()
    {
        eActivateState = BM_eWindowMode.eMINIMAP;
    }

	public override IEnumerator clickAction()
	{

		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true)
			yield break;
		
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
		
        cConnectedUI = MonoSingleton<BM_cUIController>.Instance.cMinimap;

		MonoSingleton<BM_cUIController>.Instance.eCurrentMode = eActivateState;

        yield return null;
		cConnectedUI.gameObject.SetActive(true);
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);
    }
}

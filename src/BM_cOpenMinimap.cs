/*
 * Applies the tutorial, message box, heart-buy and in-game gates, then plays the click sound and
 * waits to the end of the frame. It sets no window mode and activates no window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BM_cOpenMinimap : BM_cButtonBase {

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
		
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);

        yield return new WaitForEndOfFrame();
	}

}

/*
 * Closes the connected window. During the tutorial it acts only at specific step and resume
 * combinations, clearing the scene controller's bWaitAct and starting closeWindow. Outside the
 * tutorial, after the message box and heart-buy checks, it schedules the window on top of stkBase
 * to reopen after the close clip. It then adjusts the mode and sort popups for the scene and
 * starts cConnectedUI.closeWindow. InvokeOpenStackWnd is the delayed step that pops stkBase.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class BM_cButtonClose : BM_cButtonBase {

	public override IEnumerator clickAction()
	{
        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true)
        {
            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);

            // Tutorial step 1 closes character info at resume 2 and the character manager at
            // resume 3. Step 2 closes the shop at resume 1. Any other combination plays the sound
            // and ends without closing anything.
            int iCurTuto = MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx;
            switch (iCurTuto)
            {
                case 1:
                    {
                        if (MonoSingleton<BM_cSceneController>.Instance.iTutorialResume == 2 && MonoSingleton<BM_cUIController>.Instance.eCurrentMode == BM_eWindowMode.eCHARINFO)
                        {
                            MonoSingleton<BM_cSceneController>.Instance.bWaitAct = false;
                            StartCoroutine(cConnectedUI.closeWindow());
                        }
						if (MonoSingleton<BM_cSceneController>.Instance.iTutorialResume == 3 && MonoSingleton<BM_cUIController>.Instance.eCurrentMode == BM_eWindowMode.eCHARMANAGER)
						{
                            MonoSingleton<BM_cSceneController>.Instance.bWaitAct = false;
                            StartCoroutine(cConnectedUI.closeWindow());
                        }


                    }
                    break;
                case 2:
                    if (MonoSingleton<BM_cSceneController>.Instance.iTutorialResume == 1 && MonoSingleton<BM_cUIController>.Instance.eCurrentMode == BM_eWindowMode.eSHOP)
                    {
                        MonoSingleton<BM_cSceneController>.Instance.bWaitAct = false;
                        StartCoroutine(cConnectedUI.closeWindow());
                    }
                    break;
            }

            yield break;
        }

        // 알림창 default return문
        if(MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox == true)
			yield break;
		
        // 하트구매창 default return문
        if(MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox == true)
			yield break;

		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);

        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_World_Map":
            case "0_Lobby":
                {
					// Unless the parent is Popup_CharInfo_Detail, the previous window is reopened
					// from stkBase after the close clip length plus 0.2 s. For example, a 0.5 s
					// clip reopens it after 0.7 s.
					if(transform.parent.name != "Popup_CharInfo_Detail")
						Invoke("InvokeOpenStackWnd", cConnectedUI.aclWndClose.length + 0.2f);

                    // If the character detail view is still active, the mode is set back to
                    // eCHARINFO.
                    if (MonoSingleton<BM_cUIController>.Instance.CharacterDetailUI.gameObject.activeSelf)
                        MonoSingleton<BM_cUIController>.Instance.eCurrentMode = BM_eWindowMode.eCHARINFO;
                    
					// For a button under Popup_CharBook, the shelf is rebuilt and an open sort
					// popup is closed. The close waits for that popup's coroutine before the
					// window itself closes.
					if (transform.parent.parent.gameObject.name == ("Popup_CharBook"))
					{
                        MonoSingleton<BM_cCharacter>.Instance.BM_SetCharShelf();
						
                        if (MonoSingleton<BM_cUIController>.Instance.cCharacterUI.cSortPopup.bOpenPopup == true)
							yield return StartCoroutine(MonoSingleton<BM_cUIController>.Instance.cCharacterUI.cSortPopup.Close());
					}
				}
				break;
            case "0_PVP":
                {
					BM_cUIPVPController cPvpController = FindObjectOfType<BM_cUIPVPController>();
					// In PVP, UIDepth drops by one on each close. When the window being closed is
					// the character UI, the close also waits for the depth-1 modal tween's
					// duration first.
					cPvpController.UIDepth--;
					if (cPvpController.cCharUI.cSortPopup.bOpenPopup == true)
						yield return StartCoroutine(cPvpController.cCharUI.cSortPopup.Close());
					if(cConnectedUI.Equals(cPvpController.cCharUI))
					{
						yield return new WaitForSeconds(cPvpController.taModal_depth1.duration);
					}
				}
                break;
        }

        // 애니메이션 재생시 invoke로 나중에 처리
		StartCoroutine(cConnectedUI.closeWindow());
		
		yield break;
	}

    private void InvokeOpenStackWnd()
    {
        // The count check means nothing is popped when no window was stored.
        if (MonoSingleton<BM_cAppController>.Instance.stkBase.Count > 0)
        {
            BM_cUIBase cBase = MonoSingleton<BM_cAppController>.Instance.stkBase.Pop();
            cBase.gameObject.SetActive(true);
        }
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

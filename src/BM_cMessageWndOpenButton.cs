/*
 * Opens the message window in the lobby, world map or PVP scene. clickAction picks the window for
 * the scene, plays the sound and checks connectivity. It then sends a check request whose callback
 * requests the message list. OpenMessegeUI sets the mode, activates the window and starts
 * BM_GetNameNetMsgMox. That method fills in missing sender names on heart messages, either by
 * copying a name from another message of the same type or by sending an account search whose
 * callback calls it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BM_cMessageWndOpenButton : BM_cButtonBase {

    void Awake()
    {
        // Only the lobby and world map set eMESSAGE. In PVP, eActivateState keeps its inspector or
        // default value, and OpenMessegeUI never writes it.
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_Lobby":
            case "0_World_Map":
                eActivateState = BM_eWindowMode.eMESSAGE;
                break;
            case "0_PVP":
                break;

        }
    }

	public override IEnumerator clickAction()
	{
		// 튜토리얼 특수케이스 처리
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true)
			yield break;
		
		// 알림창 default return문
		if(MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox == true)
			yield break;
		
		// 하트구매창 default return문
		if(MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox == true)
			yield break;

        // 서버 응답 바라는 카운트 default return문
		if(MonoSingleton<BM_cNetwork>.Instance.bWaitResponse == true)
			yield break;
		
        // UI 활성화 Default return문
        switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            // The lobby and world map require that no window is open. PVP skips that check. Any
            // other scene ends the click here.
            case "0_Lobby":
            case "0_World_Map":
		            if(MonoSingleton<BM_cUIController>.Instance.eCurrentMode != BM_eWindowMode.eNOTOPENED)
			            yield break;
                break;
            case "0_PVP":
                break;
            default:
                yield break;
        }

        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_Lobby":
            case "0_World_Map":
		        // cConnectedUI is overwritten on each click for these scenes, so any inspector
		        // value is replaced.
		        cConnectedUI = MonoSingleton<BM_cUIController>.Instance.cMessageUI;
                break;
            case "0_PVP":
                cConnectedUI = FindObjectOfType<BM_cUIPVPController>().cMsgUI;
                break;
        }
		
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);
		
		// If BM_CheckNetworkconnectMsgBox(false) returns true, no request is sent and the click
		// ends here.
		if(MonoSingleton<BM_cAppController>.Instance.BM_CheckNetworkconnectMsgBox(false) == true)
			yield break;

        // 서버에 쪽지함 갱신 요청
        MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHKBIT2_REQ, 0, 0,
            delegate ()
            {
                // The list request is sent only from the check request's callback, so the two
                // requests go out in that order.
                MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eMESSAGE_SELECT_MESSAGE_INFO_REQ);
            }
        );
        // The window opens when the list arrives (NetRes_MessageSelectMessageInfo calls OpenMessegeUI).
	}

    public void OpenMessegeUI()
    {
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_Lobby":
            case "0_World_Map":    
                MonoSingleton<BM_cUIController>.Instance.eCurrentMode = eActivateState;
                break;
            case "0_PVP":
                break;
        }
        
        cConnectedUI.gameObject.SetActive(true);

        BM_GetNameNetMsgMox();
    }

	/// <summary>
	/// iKind 0 is the first call from OpenMessegeUI and always scans. Any other value comes from a
	/// search callback, which stops if the scene's message window has been closed meanwhile.
	/// </summary>
	private void BM_GetNameNetMsgMox(int iKind = 0)
	{
        switch (iKind)
        {
            case 0:
                break;
            default:
                switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
                {
                    case "0_Lobby":
            case "0_World_Map":
                        if(MonoSingleton<BM_cUIController>.Instance.cMessageUI.isActiveAndEnabled != true)
                            return;
                        break;
                    case "0_PVP":
                        if(FindObjectOfType<BM_cUIPVPController>().cMsgUI.isActiveAndEnabled != true)
                            return;
                        break;
                }
                break;
        }

		// Scans for heart messages with lMsgBoxType above 100 and no sender name. For each one, it
		// looks for another heart message with the same lMsgBoxType and a known name to copy from.
		for(int i = 0; i < MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList.Count; i++)// 이름 불러 올것 찾기.
		{
			if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList[i].bMsgBoxHeart == true)
			{
				if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList[i].lMsgBoxType > 100)
				{
					if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList[i].strMsgBoxSendusername == null)
					{
						bool bNameCheck = false;
						for(int j = 0; j < MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList.Count; j++)
						{
							if(i == j)
								continue;

							if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList[j].bMsgBoxHeart == false)
                                continue;
                            
                            if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList[j].strMsgBoxSendusername == null)
								continue;

							if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList[i].lMsgBoxType != MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList[j].lMsgBoxType)
								continue;
							//질의된 이름이 있으면
							BM_sMailBox mailBOX = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList[i]; //지난 루프의 구조체를 임시로 가져옴.
						    // The element is copied, given the name and written back to slot i.
						    // The row at index i in the scene's message window is then refreshed.
						    mailBOX.strMsgBoxSendusername = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList[j].strMsgBoxSendusername; // 가져온 구조체의 이름변경
						    MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList[i] = mailBOX; //구조체를 변경했으니 다시 구조체로 만들어줌.
							
                            switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
                            {
                                case "0_Lobby":
            case "0_World_Map":
									MonoSingleton<BM_cUIController>.Instance.cMessageUI.BM_UpdateMessageItemText(i, mailBOX); //UI update
                                    break;
                                case "0_PVP":
                                    FindObjectOfType<BM_cUIPVPController>().cMsgUI.BM_UpdateMessageItemText(i, mailBOX); //UI update
                                    break;
                            }

							bNameCheck = true;
							break;
						}
						
						// With no message to copy from, an account search is sent for this entry's
						// lMsgBoxType, with 2 and i as the other arguments. The break leaves the
						// outer loop, so each call sends at most one search. Example: two unnamed
						// messages of type 105 give one search. If the rerun finds the first one
						// named, the second copies that name without a request.
						if(bNameCheck == false)
						{
							MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKind = 0;

                            MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eACCOUNT_SEARCH_ID_REQ, 2, i, delegate()
                            {
                                // The rerun passes iKind 1, so it scans again only while the
                                // message window is still active.
                                BM_GetNameNetMsgMox(1);
                            }, null, null, MonoSingleton<BM_cAppController>.Instance.sUserInfo.lMessageList[i].lMsgBoxType);
                            break;
                        }
				    }
				}
			}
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

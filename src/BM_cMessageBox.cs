/*
 * Shows a modal dialog whose buttons depend on BM_eMsgboxType and runs callbacks supplied by the
 * caller. BM_OpenMsgBox adds the box to the app controller's lMsgBox list, sets bOpenMsgBox, turns
 * on the matching buttons and chains each callback with a click sound. Each Click method runs its
 * callback once, clears it and closes the box. Close and ClosePopup run a fallback (Check, or No
 * when no positive button was pressed) so closing also answers the dialog. ClosePopup removes the
 * box from the list, clears bOpenMsgBox once the list is empty and destroys the object after its
 * animations. While bWaitClose is true, the box can't be closed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 메시지 박스
/// </summary>
public class BM_cMessageBox : MonoBehaviour
{
	/// <summary>
    /// 메시지 박스의 타입
    /// </summary>
    public BM_eMsgboxType eMsgType;
    
    /// <summary>
    /// 입력 종료시까지 메세지 닫기 방지
    /// </summary>
    bool bWaitClose = false;
    
    /// <summary>
    /// 메시지 박스 버튼 콜백
    /// </summary>
    ButtonCallback Yes;
    /// <summary>
    /// No is the negative answer for YESNO, the second callback for OK, ONLYOK and OKNO, and the
    /// only callback for CANCEL. Close also uses it as the fallback answer.
    /// </summary>
    ButtonCallback No;

    ButtonCallback Accept;
    ButtonCallback Refuse;

    /// <summary>
    /// Callback for the single Check button used by the OK, ONLYOK and OKNO types.
    /// </summary>
    ButtonCallback Check;

    public GameObject goBtnYes;
    public GameObject goBtnNo;
    public GameObject goBtnAccept;
    public GameObject goBtnRefuse;
    public GameObject goBtnCheck;

    /// <summary>
    /// Hidden for ONLYOK, SERVERCLOSE and NONE and shown for CANCEL; the other types leave it as
    /// the prefab sets it.
    /// </summary>
    public GameObject goBtnClose;

    public GameObject thisObject;


    // 제목 라벨
    UILabel lbTitle;

    // 메시지 라벨
    public UILabel lbMsg;

    /// <summary>
    /// Set by ClickYes, ClickAccept and ClickCheck. It stops Close and ClosePopup from also firing
    /// No after a positive answer.
    /// </summary>
    private bool bInvokedYes;

    public int iMsgIndex = 0;

    protected virtual void Awake()
    {
        lbTitle = transform.FindChild("Popup_BG/MsgText_Title").GetComponent<UILabel>();
        lbMsg = transform.FindChild("Popup_BG/MsgText").GetComponent<UILabel>();

        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_InGame":
                // Pauses play only outside PVP stages, i.e. when m_iPVPStage is 0.
                if (MonoSingleton<BM_cGameController>.Instance.m_iPVPStage == 0)
                {
                    MonoSingleton<BM_cGameController>.Instance.bPlayGame = false;
                }
                break;
        }
    }

    /// <summary>
    /// 메시지 박스 open
    /// </summary>
    public void BM_OpenMsgBox(string strTitle, string strMsg, BM_eMsgboxType eMsgType, ButtonCallback param1 = null, ButtonCallback param2 = null, bool bNetworkPopup = false, bool bWaitClose = false)
    {
        // Moves network popups one step above the prefab's depth and sorting order so they draw
        // over a box created from the same prefab.
        if (bNetworkPopup == true)
        {
            UIPanel cPanel=this.GetComponent<UIPanel>();
            cPanel.depth += 1;
            cPanel.sortingOrder += 1;
        }

        // Global list of open boxes; bOpenMsgBox stays true until ClosePopup removes the last one.
        MonoSingleton<BM_cAppController>.Instance.lMsgBox.Add(gameObject);

        if (!MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox)
        {
            MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox = true;
        }

        transform.FindChild("Modal").GetComponent<TweenAlpha>().PlayForward();
        transform.FindChild("Popup_BG").GetComponent<Animation>().Play("Popup_open");

        this.eMsgType = eMsgType;

        // Every answer button starts hidden, and the switch below turns on only the ones the type
        // needs.
        goBtnYes.SetActive(false);
        goBtnNo.SetActive(false);
        goBtnAccept.SetActive(false);
        goBtnRefuse.SetActive(false);
        goBtnCheck.SetActive(false);

        if (eMsgType.Equals(BM_eMsgboxType.eMSG_ONLYOK) ||
            eMsgType.Equals(BM_eMsgboxType.eMSG_SERVERCLOSE))
        {
            goBtnClose.SetActive(false);
        }

        switch (this.eMsgType)
        {
            case BM_eMsgboxType.eMSG_YESNO:

                goBtnYes.SetActive(true);
                goBtnNo.SetActive(true);

                // += appends, so the caller's callback runs before the click sound. Opening the
                // same box twice would stack the callbacks.
                Yes += param1;
                No += param2;

                Yes += delegate()
                {
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);
                };

                No += delegate()
                {
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);
                };
                break;

            case BM_eMsgboxType.eMSG_ACCEPTREFUSE:
            case BM_eMsgboxType.eMSG_SERVERCLOSE:

                goBtnAccept.SetActive(true);
                goBtnRefuse.SetActive(true);

                // ACCEPTREFUSE and SERVERCLOSE share the two buttons and differ only in the label
                // sprites.
                if (this.eMsgType == BM_eMsgboxType.eMSG_ACCEPTREFUSE)
                {
                    goBtnAccept.transform.GetChild(0).GetComponent<UISprite>().spriteName = "UI_Button_DialogBox_Text_Accept";
                    goBtnRefuse.transform.GetChild(0).GetComponent<UISprite>().spriteName = "UI_Button_DialogBox_Text_Reject";
                } else {
                    goBtnAccept.transform.GetChild(0).GetComponent<UISprite>().spriteName = "UI_Button_DialogBox_Text_Quit";
                    goBtnRefuse.transform.GetChild(0).GetComponent<UISprite>().spriteName = "UI_Button_DialogBox_Text_Cafe";
                }

                Accept += param1;
                Refuse += param2;

                Accept += delegate()
                {
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);
                };

                Refuse += delegate()
                {
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);
                };
                break;

            case BM_eMsgboxType.eMSG_OK:
            case BM_eMsgboxType.eMSG_ONLYOK:
            case BM_eMsgboxType.eMSG_OKNO:

                goBtnCheck.SetActive(true);

                // OKNO shows only the Check button, so its No callback runs only as the close
                // fallback when Check was not pressed.
                Check += param1;
                No += param2;

                Check += delegate()
                {
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);
                };

                No += delegate()
                {
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);
                };
                break;

            // NONE wires no callbacks, so it closes only when code calls Close or CloseMsgBox.
            case BM_eMsgboxType.eMSG_NONE:

                goBtnClose.SetActive(false);
                break;

            case BM_eMsgboxType.eMSG_CANCEL:

                goBtnClose.SetActive(true);
                // CANCEL binds param1 to No and ignores param2.
                No += param1;

                No += delegate()
                {
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);
                };
                break;

        }

        lbTitle.text = strTitle;
        lbMsg.text = strMsg;
        this.bWaitClose = bWaitClose;

        thisObject = gameObject;
    }

    public void ClosePopup()
    {
        transform.FindChild("Popup_BG").GetComponent<Animation>().Play("Popup_closed");
        transform.FindChild("Modal").GetComponent<TweenAlpha>().PlayReverse();

        // Waits for the longer of the two close animations, e.g. a 0.3 s clip and a 0.5 s fade
        // give 0.5 s.
        float delay = transform.FindChild("Popup_BG").GetComponent<Animation>()["Popup_closed"].length > transform.FindChild("Modal").GetComponent<TweenAlpha>().duration ?
            transform.FindChild("Popup_BG").GetComponent<Animation>()["Popup_closed"].length : transform.FindChild("Modal").GetComponent<TweenAlpha>().duration;

        if (bWaitClose == false)
        {
            switch (this.eMsgType)
            {
                case BM_eMsgboxType.eMSG_OK:
                case BM_eMsgboxType.eMSG_ONLYOK:

                    // The Click methods null their delegate before closing, so a callback already
                    // run is not fired again here.
                    if (Check != null) { Check(); }
                    Check = null;
                    break;

                case BM_eMsgboxType.eMSG_YESNO:
                case BM_eMsgboxType.eMSG_ACCEPTREFUSE:
                case BM_eMsgboxType.eMSG_CANCEL:
                case BM_eMsgboxType.eMSG_OKNO:
                case BM_eMsgboxType.eMSG_SERVERCLOSE:

                    if (bInvokedYes == false)
                    {
                        if (No != null) { No(); }
                        No = null;
                    }
                    break;
            }
        }

        MonoSingleton<BM_cAppController>.Instance.lMsgBox.Remove(gameObject);

        // Clears the global open flag only when no other box is still listed.
        if (MonoSingleton<BM_cAppController>.Instance.lMsgBox.Count < 1)
        {
            if (MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox == true)
            {
                MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox = false;
            }
        }

        thisObject = null;
        MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;
        // Destruction is delayed so the close animations finish.
        Destroy(gameObject, delay);
    }

    public void ButtonAni(GameObject goBtn)
    {
        goBtn.GetComponent<Animation>().Play("Button_Ani");
    }

    /// <summary>
    /// 메시지 박스 닫을 때 각각의 타입에 따른 콜백을 실행시켜줌
    /// </summary>
    public void Close()
    {
        // Runs the fallback first, and ClosePopup checks it again. Because the delegate is nulled
        // here, each callback fires at most once. With bWaitClose set, the fallback still runs but
        // the box stays open.
        switch (this.eMsgType)
        {
            case BM_eMsgboxType.eMSG_OK:
            case BM_eMsgboxType.eMSG_ONLYOK:

                if (Check != null) { Check(); }
                Check = null;
                break;

            case BM_eMsgboxType.eMSG_YESNO:
            case BM_eMsgboxType.eMSG_ACCEPTREFUSE:
            case BM_eMsgboxType.eMSG_CANCEL:
            case BM_eMsgboxType.eMSG_OKNO:
            case BM_eMsgboxType.eMSG_SERVERCLOSE:

                if(bInvokedYes == false)
                {
                    if (No != null) { No(); }
                    No = null;
                }
                break;
        }

        // 입력 종료시까지 메세지박스를 닫지 못함
        if (!bWaitClose)
        {
            CloseMsgBox();
        }
    }

    public void CloseMsgBox()
    {
        if (!bWaitClose)
        {
            ClosePopup();
        }
    }

    public void ClickNo()
    {
        // If No is null (already run, or never wired for this type), the click does nothing and
        // the box stays open; the other Click methods behave the same way.
        if (No != null)
        {
            No();
            No = null;

            CloseMsgBox();
        }
    }

    public void ClickYes()
    {
        // Set before the null check, so even with no Yes callback a later Close skips the No
        // fallback.
        bInvokedYes = true;

        if (Yes != null)
        {
            Yes();
            Yes = null;

            CloseMsgBox();
        }
    }

    public void ClickAccept()
    {
        bInvokedYes = true;
        if (Accept != null)
        {
            Accept();
            Accept = null;

            CloseMsgBox();
        }
    }

    public void ClickRefusal()
    {
        if (Refuse != null)
        {
            Refuse();
            Refuse = null;

            CloseMsgBox();
        }
    }

    public void ClickCheck()
    {
        bInvokedYes = true;
        if (Check != null)
        {
            Check();
            Check = null;

            CloseMsgBox();
        }
    }
}

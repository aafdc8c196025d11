/*
 * Sends one form-encoded POST request per protocol value and chooses one of two base addresses by
 * the protocol's position in the enum. It then waits, yielding once per frame, up to a time limit
 * set per protocol, and either hands the response text to BM_NetRes or reports a timeout or error
 * through CheckNetworkState. bWaitResponse is the flag shared between the send path and
 * RotateLoading: RotateLoading spins the wait indicator for as long as the flag stays true, and
 * each failure path here clears it. The two timer helpers branch on the app controller's
 * iSearchIDNetKindIndex.
 */
using Prime31;
using System;
using System.Collections;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class BM_cNetwork : MonoSingleton<BM_cNetwork>
{
    /// <summary>
    /// Declaration order matters because BM_SendServer compares the numeric value against
    /// ePVP_4BATTLE_PROGRESS_WRITE_REQ. Every member from that one onward goes to the second base
    /// address, and every earlier member goes to the first. For example, ePVP_PVP_STATUS_REQ sits
    /// before the threshold and so uses the first address, while eEVENT_PVP_FREEHEART_REQ sits
    /// after it and uses the second. Inserting or reordering members changes the routing of the
    /// members after them.
    /// </summary>
    public enum _eNET_ProtocolType
    {
        eCHKBIT_REQ,
        eCHKBIT2_REQ,
        eCHKBIT_NETSTART_REQ,
        eCHKBITFRIENDS_REQ,
        eACCOUNT_LOGOUT_REQ,
        eNOTFI_SELECTNOTIFICATION_REQ,
        eACCOUNT_VERSION_UPDATE_CHECK_REQ,
        eNEW_LOGIN,
        eNEW_MEMBERJOIN,
        eNEW_SELECTGAMERECORD,
        eNEW_UPDATESINGLERECORD,
        eNEW_UPDATEMULTIRECORD,
        eNEW_UPDATEJEWEL,
        eNEW_NORETRY,
        eACCOUNT_NEWLOGIN_REQ,
        eACCOUNT_LOGIN1_MAIN_REQ,
        eACCOUNT_LOGIN2_ITEM_REQ,
        eACCOUNT_LOGIN3_SEVERTIME_REQ,
        eUINFO_LOGIN4_GETUSERINFO_REQ,
        eACCOUNT_LOGIN5_COLLECT_REQ,
        eEVENT_LOGIN_FREEHEART_REQ,
        eACCOUNT_FBLOGIN_REQ,
        eSHOP_CHARACTERBAG_REQ,
        eUINFO_SETUSERINFO_REQ,
        eACCOUNT_MEMBERJOIN_REQ,
        eACCOUNT_GUESTMEMBERJOIN_REQ,
        eACCOUNT_NEWMEMBERJOIN_REQ,
        eACCOUNT_FBSEARCH_STAGE_REQ,
        eACCOUNT_FBSEARCH10_REQ,
        eACCOUNT_NEW_FBSEARCH_STAGE_REQ,
        eACCOUNT_NEW_FB_GET_STAGE_REQ,
        eMESSAGE_FBBOAST_REQ,
        eMESSAGE_REWARD_INVITE_FRIENDS,
        eSTAGEINFO_SEND_SCORE_REQ,
        eMESSAGE_STAGE_CLEAR_REWARD_REQ,
        eMESSAGE_BOSS_CLEAR_REWARD_REQ,
        eSHOP_BUY_CASH_REQ,
        eSHOP_GACHA_REQ,
        eSHOP_CHARACTER_SELL_REQ,
        eSHOP_BUYITEM_REQ,
        eSHOP_CHARACTER_UPGRADE_REQ,
        eMESSAGE_ASK_HEART_REQ,
        eMESSAGE_ADD_HEART_REQ,
        eFRIENDS_INFO_REQ,
        eFRIENDS_CHARINFO_REQ,
        eMESSAGE_DAY_REQ,
        eITEM_SHOW_AD_CNT_REQ,
        eCHAR_GET_SERVERTIME_REQ,
        eITEM_GET_AD_TABLE_REQ,
        eCHAR_GET_COLLECTION_REQ,
        eITEM_REWARD_ADV_ADDITEM_REQ,
        eMESSAGE_REWARD_COLLECTION_REQ,
        eITEM_SELECT_ITEM_INFO_REQ,
        eMESSAGE_SELECT_MESSAGE_INFO_REQ,
        eMESSAGE_TAKE_MESSAGE_ITEM_REQ,
        eMESSAGE_SELECT_MESSAGE_CNT_REQ,
        eSHOP_BUYITEM_SHUFFLE_REQ,
        eITEM_SELECT_ITEM_SHUFFLE_REQ,
        eITEM_USE_INGAME_ITEM_SHUFFLE_REQ,
        eACCOUNT_SEARCH_ID_REQ,
        eACCOUNT_SET_PUSH_REQ,
        eACCOUNT_ADD_KAKAO_BUDDY_REQ,
        eACCOUNT_KAKAO_BUDDY_COUNT_REQ,
        eACCOUNT_KAKAO_BUDDY_CNT_REQ,
        eACCOUNT_KAKAO_NOINSTALL_BUDDY_CHECK_REQ,
        eITEM_REWARD_INSTALLED_KAKAO_TEM_REQ,
        eACCOUNT_MEMBER_SECESSION_REQ,
        eITEM_USE_INGAME_ITEM_REQ,
        eCHARACTER_SELECT_PERSONAL_STATE_REQ,
        eCHARACTER_UPDATE_CHARACTER_NICKNAME_REQ,
        eRANK_ACCRANK_REQ,
        eRANK_MAXSTAGE_REQ,
        eEVENT_STAGE_FREEHEART_REQ,
        ePVP_PVP_STATUS_REQ,
        ePVP_GET_WEEKLY_ENDTIME_REQ,
        ePVP_4BATTLE_PROGRESS_WRITE_REQ,
        ePVP_4BATTLE_START_REQ,
        ePVP_4MACHING_REQ,
        ePVP_4LOWBATTLE_PROGRESS_WRITE_REQ,
        ePVP_4LOWBATTLE_START_REQ,
        ePVP_4LOWMACHING_REQ,
        ePVP_2BATTLE_PROGRESS_WRITE_REQ,
        ePVP_2BATTLE_START_REQ,
        ePVP_2MACHING_REQ,
        ePVP_2LOWBATTLE_PROGRESS_WRITE_REQ,
        ePVP_AI2LOWBATTLE_PROGRESS_WRITE_REQ,
        ePVP_AI2HIGHBATTLE_PROGRESS_WRITE_REQ,
        ePVP_2LOWBATTLE_START_REQ,
        ePVP_2LOWMACHING_REQ,
        ePVP_AI2LOWMACHING_REQ,
        ePVP_AI2HIHGMACHING_REQ,
        ePVP_4MATCHING_PREROOM_CHECK_REQ,
        ePVP_4MATCHING_PREROOM_GETDATA_REQ,
        ePVP_ATTMACHING_REQ,
        ePVP_ATTBATTLE_START_REQ,
        ePVP_CANCEL_ATTMATCHING_REQ,
        ePVP_ATTBATTLE_PROGRESS_WRITE_REQ,
        ePVP_GET_MY_RANK_REQ,
        ePVP_GET_WEEKLY_DATA_REQ,
        ePVP_GET_WEEKLY_DATA_FBID_REQ,
        ePVP_DECK_WRITE_REQ,
        ePVP_DECK_READ4_REQ,
        ePVP_DECK_READ2_REQ,
        ePVP_CANCEL_MATCHING_REQ,
        ePVP_OTHERUSER_INFO_REQ,
        ePVP_OTHERUSER_CHARINFO_REQ,
        ePVP_CHECKPVPSTATUS_REQ,
        ePVP_GETMAPNO_REQ,
        ePVP_GETATTMAPNO_REQ,
        eEVENT_PVP_FREEHEART_REQ,
        ePVP_BATTLE_CHECKBATTLE_REQ,
        ePVP_BATTLE_MATCHING_REQ,
        ePVP_BATTLE_START_REQ,
        ePVP_BATTLE_WRITE_REQ,
        ePVP_BATTLE_RESET_ROOM_REQ,
        ePVP_BATTLE_TIMEUPDATE_REQ,
        ePVP_BATTLE_MATCHING2_REQ,
        ePVP_BATTLE_START2_REQ,
        ePVP_BATTLE_WRITE2_REQ,
        ePVP_BATTLE_RESET_ROOM2_REQ,
        ePVP_BATTLE_TIMEUPDATE2_REQ,
        ePVP_BATTLE_DECK_READ3_REQ,
    }

    /// <summary>
    /// This is a coroutine. param holds field names and data holds values in matching positions, so
    /// both arrays must be the same length. The callback is passed on only when a response arrives
    /// without error.
    /// </summary>
    public IEnumerator BM_SendServer(_eNET_ProtocolType eProtocolType, string[] param, object[] data, NetworkCallback callback = null)
    {
        // A length mismatch aborts before any request is built. The wait flag is cleared so a
        // running RotateLoading stops, and the event is logged with the protocol name.
        if (param.Length != data.Length)
        {
            AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "인자 갯수가 다릅니다.");
            bWaitResponse = false;
            MonoSingleton<BM_cSceneController>.Instance.BM_FlurryLogEventOnce("Check_NetSendError", "wrong Param!!!", eProtocolType.ToString());
            yield break;
        }

        WWWForm wForm = new WWWForm();
        for (int i = 0; i < param.Length; i++)
        {
            // The first null or empty name, or null value, ends field collection, so every pair
            // after it is dropped as well. For example, names {"a", "", "c"} send only field a.
            if (param[i] == null || string.IsNullOrEmpty(param[i]) || data[i] == null)
                break;

            wForm.AddField(param[i].ToString(), data[i].ToString());
        }

        WWW wWeb = null;

        // The shared builder is emptied before each use; without this, base addresses and paths
        // from earlier calls would pile up in the URL.
        m_strbNetString.Remove(0, m_strbNetString.Length);
        if ((int)eProtocolType >= (int)_eNET_ProtocolType.ePVP_4BATTLE_PROGRESS_WRITE_REQ)
            m_strbNetString.Append("http://pvp-server.example/");
        else
            m_strbNetString.Append("http://puzzle-server.example/");
        // The path after the base address comes from the instance's m_strProtocol, not from
        // eProtocolType, so it must be set before this coroutine reaches this point.
        m_strbNetString.Append(m_strProtocol);
        wWeb = new WWW(m_strbNetString.ToString(), wForm);

        // Logs the full URL and the form body, decoded as UTF-8 text, to the Android log.
        AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "url -> " + wWeb.url + "\nparam -> " + Encoding.UTF8.GetString(wForm.data));

        wWeb.threadPriority = ThreadPriority.High;

        DateTime dtWaitTime = System.DateTime.Now;
        TimeSpan spWaitTime = TimeSpan.Zero;
        // The limit defaults to 3 seconds. eSHOP_BUY_CASH_REQ and the login and member-join group
        // take their limits from the two constants, and eNEW_UPDATEJEWEL gets 7 seconds. Every
        // other protocol keeps 3.
        float fWaitTime = 3;
        switch (eProtocolType)
        {
            case _eNET_ProtocolType.eSHOP_BUY_CASH_REQ:
                fWaitTime = NET_RES_BUY_CASH_WAIT_TIME;
                break;
            case _eNET_ProtocolType.eACCOUNT_NEWLOGIN_REQ:
            case _eNET_ProtocolType.eACCOUNT_LOGIN1_MAIN_REQ:
            case _eNET_ProtocolType.eACCOUNT_LOGIN2_ITEM_REQ:
            case _eNET_ProtocolType.eACCOUNT_LOGIN3_SEVERTIME_REQ:
            case _eNET_ProtocolType.eUINFO_LOGIN4_GETUSERINFO_REQ:
            case _eNET_ProtocolType.eACCOUNT_LOGIN5_COLLECT_REQ:
            case _eNET_ProtocolType.eEVENT_LOGIN_FREEHEART_REQ:
            case _eNET_ProtocolType.eACCOUNT_FBLOGIN_REQ:
            case _eNET_ProtocolType.eSHOP_CHARACTERBAG_REQ:
            case _eNET_ProtocolType.eUINFO_SETUSERINFO_REQ:
            case _eNET_ProtocolType.eACCOUNT_MEMBERJOIN_REQ:
            case _eNET_ProtocolType.eACCOUNT_GUESTMEMBERJOIN_REQ:
            case _eNET_ProtocolType.eACCOUNT_NEWMEMBERJOIN_REQ:
            case _eNET_ProtocolType.eCHKBIT_NETSTART_REQ:
            case _eNET_ProtocolType.eITEM_SELECT_ITEM_INFO_REQ:
            case _eNET_ProtocolType.eITEM_SELECT_ITEM_SHUFFLE_REQ:
            case _eNET_ProtocolType.eACCOUNT_MEMBER_SECESSION_REQ:
                fWaitTime = NET_RES_CHECKVER_WAIT_TIME;
                break;
                case _eNET_ProtocolType.eNEW_UPDATEJEWEL:
                fWaitTime = 7.0f;
                break;
        }
        // Elapsed time is measured from dtWaitTime by the wall clock, so frame rate does not
        // change the limit. The loop can exit on time without checking isDone on the last frame,
        // which is why the check below reads isDone again before treating the request as timed
        // out.
        while (spWaitTime.TotalSeconds < fWaitTime)
        {
            if (wWeb.isDone)
                break;
            spWaitTime = System.DateTime.Now - dtWaitTime;
            yield return null;
        }


        // On timeout the wait flag is cleared. Only in the intro, logo or lobby scenes, and only
        // for eNEW_LOGIN, StartNetwork is called to send the login again, and this happens before
        // CheckNetworkState. Every timed-out protocol then reports ePAUSE_RES_TIME.
        if (!wWeb.isDone)
        {          
            AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "통신시간 초과 eProtocolType : " + eProtocolType + ", spWaitTime.TotalSeconds : " + spWaitTime.TotalSeconds);
            bWaitResponse = false;
            switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
            {
                case "0_Intro":
                case "0_Logo":
                case "0_Lobby":
                    if (eProtocolType == _eNET_ProtocolType.eNEW_LOGIN)
                    {
                        // 로그인을 최초 통신이니까 연결 되도록 한다.
                        AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "통신시간 초과로 다시 보내기");
                        StartNetwork(_eNET_ProtocolType.eNEW_LOGIN);
                    }
                    break;
            }
            CheckNetworkState(eProtocolType, (int)_eNetState.ePAUSE_RES_TIME);
            yield break;
        }

        StartCoroutine(WaitForRequest(wWeb));

        // A finished request that carries an error string is logged and reported as eERROR_OPEN.
        // Otherwise the body text and the callback go to BM_NetRes.
        if (wWeb.error != null)
        {
            bWaitResponse = false;
            MonoSingleton<BM_cSceneController>.Instance.BM_FlurryLogEventOnce("Check_NetSendError_Start", wWeb.error, eProtocolType.ToString());
            CheckNetworkState(eProtocolType, (int)_eNetState.eERROR_OPEN);
            yield break;
        }

        else
        {
            BM_NetRes(eProtocolType, wWeb.text, callback);
        }
    }

    /// <summary>
    /// Yielding the WWW object makes Unity resume this coroutine only once the request has
    /// completed.
    /// </summary>
    private IEnumerator WaitForRequest(WWW www)
    {
        yield return www;
    }

    /// <summary>
    /// Shows the wait indicator at v3Pos and spins it until bWaitResponse goes false. The flag
    /// should therefore be set before this coroutine starts, or the loop ends at once.
    /// </summary>
    public IEnumerator RotateLoading(Vector3 v3Pos)
    {
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_Logo":
            case "0_Intro":
            case "0_Lobby":
                // In the logo, intro and lobby scenes, a zero position means no indicator is shown
                // at all. In any other scene the indicator appears even at the origin.
                if (v3Pos.x == 0 && v3Pos.y == 0 && v3Pos.z == 0)
                    yield break;
                break;
        }
        goWait.SetActive(true);

        // Rotation starts from the first child's current angle, so a new spin carries on from
        // where the last one stopped.
        Vector3 rot = goWait.transform.GetChild(0).localRotation.eulerAngles;
        goWait.transform.localPosition = v3Pos;

        while (bWaitResponse)
        {
            // Vector3.back lowers the Z Euler angle by one degree per frame, so at 60 frames per
            // second the child turns 60 degrees a second.
            rot += Vector3.back;
            goWait.transform.GetChild(0).localRotation = Quaternion.Euler(rot);
            yield return null;
        }

        goWait.SetActive(false);
    }

    private void Inv_AutoCloseMsgBox()
    {
        // Closes whichever message box is first in lMsgBox, so the list needs at least one entry
        // when this runs.
        MonoSingleton<BM_cAppController>.Instance.lMsgBox[0].GetComponent<BM_cMessageBox>().Close();
    }

    /// <summary>
    /// 타이머를 네트워크 통신 없이 만드는 함수
    /// </summary>
    private static void Inv_TimerWithoutNetwork()
    {
        // Only index 20 does anything: it switches off the item timer through
        // BM_ActiveItemTime(false). Indexes 21 and 22, and any other value, leave state unchanged.
        switch (MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex)
        {
            case 20:
                MonoSingleton<BM_cGameController>.Instance.BM_ActiveItemTime(false);
                break;
            case 21:
            case 22:
                break;
        }
    }

    private static void Inv_TimerNetwork()
    {
        // Branches the same way as Inv_TimerWithoutNetwork: index 20 calls
        // BM_ActiveItemTime(false), and every other index does nothing.
        switch (MonoSingleton<BM_cAppController>.Instance.iSearchIDNetKindIndex)
        {
            case 20:
                MonoSingleton<BM_cGameController>.Instance.BM_ActiveItemTime(false);
                break;
            case 21:
            case 22:
                break;
        }
    }
}

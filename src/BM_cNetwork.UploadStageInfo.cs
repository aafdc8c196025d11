/*
 * Finds the stages whose locally saved score beats the score last known from the server and starts
 * one network request to upload them, as a single index or a first-to-last range that also covers
 * unimproved stages in between. ResetParams blanks the request parameter arrays.
 */
using System;
using UnityEngine;

public partial class BM_cNetwork : MonoSingleton<BM_cNetwork>
{
    private void UploadAllStageInfo()
    {
        BM_sStageInfo kStageInfo;
        Int32 iStartIndex = -1;
        Int32 iLastIndex = -1;

        for (Int32 i = 0; i < 320; ++i)
        {
            kStageInfo = MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[i];

            // Only a positive score that beats the server copy counts.
            if ((kStageInfo.iGetScore > 0) &&
                (kStageInfo.iGetScore >
                 MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsNetStageProgress[i].iGetScore))
            {
                // The first match fixes the start; every later match overwrites the end, so stages
                // 3 and 7 give start 3 and end 7.
                if (iStartIndex == -1)
                {
                    iStartIndex = i;
                }
                else
                {
                    iLastIndex = i;
                }
            }
        }

        AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "startstage :" + iStartIndex.ToString());
        AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "laststage :" + iLastIndex.ToString());

        if (iStartIndex != -1)
        {
            BM_cLogo _cLogo = (BM_cLogo)GameObject.FindObjectOfType(typeof(BM_cLogo));
            _cLogo.bCheckWaitCo = true;

            // No second match means a single stage, sent with the single-record request.
            if (iLastIndex == -1)
            {
                MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eNEW_UPDATESINGLERECORD,
                    iStartIndex);
            }
            else
            {
                MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eNEW_UPDATEMULTIRECORD,
                    iStartIndex, iLastIndex);
            }
        }
    }

    private void ResetParams()
    {
        for (Int32 i = 0; i < PARAM_CNT; ++i)
        {
            arStrParams[i] = String.Empty;
            arObjParamData[i] = null;
        }
    }
}

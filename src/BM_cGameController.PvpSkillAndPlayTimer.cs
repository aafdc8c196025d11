/*
 * Runs the PVP skill action, the per-frame play timers and the PVP progress reports for the game
 * controller, all as coroutines that have to be started with StartCoroutine. The skill routine
 * reads and clears shared flags such as m_bPVPAttReady, m_iPVPAttGage and the full-gauge effect
 * array. After its animation delay it sets m_iPVPAttAttType, which the network routine sends in
 * time-attack mode. The timer coroutine never ends on its own, while the network coroutine ends
 * once the stage ends or full progress has been sent.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
    // PVP 공격, Skill1 사용
    public IEnumerator BM_coPVPSet_Att(int iIndex)
    {
        // Both guards must pass: nothing happens until the attack is ready, and once the shield is
        // up every later call returns here, whether it asks for the shield or an attack.
        if(m_bPVPAttReady == false)
            yield break;
        
        if(m_bPVPAttMyShield == true)
            yield break;
        
        // These hold screen positions: the spawn point of the shield effect in case 0, and the
        // offset for the flying icon in the attack cases.
        float fX;
        float fY;
        
        // Index 0 is the shield, and 1 to 3 are attacks that map to slots 0 to 2 of the fly-type
        // arrays by subtracting one; any other index matches no case and does nothing.
        switch(iIndex)
        {
            // Shield
            case 0:
                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(3, 0.0f);
                
                // The shield leaves m_bPVPAttReady and the gauge as they are, so the shield flag
                // alone blocks later calls.
                m_bPVPAttMyShield = true;
                
                // 도움말 off
                MonoSingleton<BM_cUI_Ingame>.Instance.HelpPvpTextFullGauge(false);
                
                fX = MonoSingleton<BM_cUI_Ingame>.Instance.goPvpSkillIcon[iIndex].transform.position.x;
                fY = MonoSingleton<BM_cUI_Ingame>.Instance.goPvpSkillIcon[iIndex].transform.position.y;
                
                // The effect runs as its own coroutine, so this routine does not wait for it.
                StartCoroutine(BM_CoStartCharEf(52, -1, 0, 0, 0, fX, fY, 0.0f, 0.0f, 0.0f, 0, 0));
                
                // Icons that are inactive in the hierarchy are skipped, so their full-gauge
                // effects stay in place; m_agoPVPAttFullGageEf must be at least as long as
                // goPvpSkillIcon.
                for(int n = 0; n < MonoSingleton<BM_cUI_Ingame>.Instance.goPvpSkillIcon.Length; n++)
                {
                    if(MonoSingleton<BM_cUI_Ingame>.Instance.goPvpSkillIcon[n].activeInHierarchy == false)
                        continue;
                    
                    if(MonoSingleton<BM_cUI_Ingame>.Instance.goPvpSkillIcon[n].GetComponent<Animation>().isPlaying == true)
                        MonoSingleton<BM_cUI_Ingame>.Instance.goPvpSkillIcon[n].GetComponent<Animation>().Stop();
                    
                    // 게이지 풀 + 스킬2 이펙트 있으면 제거
                    if(m_agoPVPAttFullGageEf[n] != null)
                        Destroy(m_agoPVPAttFullGageEf[n]);
                }
                
                MonoSingleton<BM_cGameController>.Instance.m_bPVPAttShowFlyEvt = false;
                
                // All three fly-type objects are hidden here, whereas an attack keeps the chosen
                // one as it is.
                for(int n = 0; n < 3; n++)
                {
                    m_agoPVPAttFlyAttTypeObj[n].SetActive(false);
                }
                
                break;
            
            // Attack
            case 1:
            case 2:
            case 3:
                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(1, 0.0f);

                // Spending an attack empties the gauge and clears the ready flag, so a second call
                // returns at the first guard until m_bPVPAttReady is true again.
                m_iPVPAttGage = 0;
                m_bPVPAttReady = false;
                
                // Ready 문구 off
                MonoSingleton<BM_cUI_Ingame>.Instance.HelpPvpTextFullGauge(false);
                MonoSingleton<BM_cUI_Ingame>.Instance.bEnableHelp = false;
                MonoSingleton<BM_cUI_Ingame>.Instance.OpenHelpPvpText(MonoSingleton<BM_cUI_Ingame>.Instance.bEnableHelp);
                
                for(int n = 0; n < MonoSingleton<BM_cUI_Ingame>.Instance.goPvpSkillIcon.Length; n++)
                {
                    if(MonoSingleton<BM_cUI_Ingame>.Instance.goPvpSkillIcon[n].activeInHierarchy == false)
                        continue;
                        
                    if(MonoSingleton<BM_cUI_Ingame>.Instance.goPvpSkillIcon[n].GetComponent<Animation>().isPlaying == true)
                        MonoSingleton<BM_cUI_Ingame>.Instance.goPvpSkillIcon[n].GetComponent<Animation>().Stop();
                    
                    // 게이지 풀 + 스킬2 이펙트 있으면 제거
                    if(m_agoPVPAttFullGageEf[n] != null)
                        Destroy(m_agoPVPAttFullGageEf[n]);
                }
                
                // 먼저 생선 날리기
                GameObject goTemp;
                GameObject FlyAttTypeObj;
                goTemp = MonoSingleton<BM_cUI_Ingame>.Instance.goPvpSkillIcon[iIndex].transform.GetChild(3).gameObject;
                
                MonoSingleton<BM_cGameController>.Instance.m_bPVPAttShowFlyEvt = false;
                // For iIndex 2 the chosen object is slot 1, and the loop below hides slots 0 and 2
                // while slot 1 stays as it is.
                FlyAttTypeObj = m_agoPVPAttFlyAttTypeObj[iIndex - 1];
                
                // 날릴때 까지 3개 끄기
                for(int n = 0; n < 3; n++)
                {
                    if(n != iIndex - 1)
                        m_agoPVPAttFlyAttTypeObj[n].SetActive(false);
                }
                
                float fLength;
                
                // The clip length is read before playing, so the move coroutine and the wait below
                // both last as long as the animation.
                fLength = goTemp.GetComponent<Animation>()["PvP_Ginger"].length;
                StartCoroutine(BM_coPVPShowMoveFlyObj(FlyAttTypeObj, fLength));
                
                goTemp.GetComponent<Animation>().Play("PvP_Ginger");
                
                // The results below are only set after this delay, so anything that reads
                // m_iPVPAttAttType in the meantime sees the older value.
                yield return new WaitForSeconds(fLength);
                
                // 마지막에 UIObj 를 움직인다
                goTemp = MonoSingleton<BM_cUI_Ingame>.Instance.goPvpSkillIcon[iIndex];

                // The offset is the portrait position minus the position of the icon's child at
                // index 3, shifted a further 100 down in y; for example, a portrait at (500, 300)
                // and a child at (200, 100) give fX 300 and fY 100.
                fX = MonoSingleton<BM_cUI_Ingame>.Instance.arGoPortrait[iIndex].transform.position.x  - goTemp.transform.GetChild(3).gameObject.transform.position.x;
                fY = MonoSingleton<BM_cUI_Ingame>.Instance.arGoPortrait[iIndex].transform.position.y  - goTemp.transform.GetChild(3).gameObject.transform.position.y - 100.0f;

                StartCoroutine(BM_CoStartFlyObjectEf(goTemp.transform.GetChild(3).gameObject, 4, iIndex, -1, fX, fY, 1, 1.0f, 0.0f));
                
                // 생선 종류
                m_lPVPAttAccountIdx = MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iIndex].lPvpAccountIndex;
                // The attack type is taken from slot iIndex - 1, while the account index above
                // uses iIndex directly.
                m_iPVPAttAttType = m_aiPVPAttFlyAttType[iIndex - 1];
                
                // PVP 씬2,3
                m_iPvpBattle2TempAttType = m_iPVPAttAttType;
                
                break;
        }
        
        yield break;
    }
    
    
    // 플레이 시간
    IEnumerator BM_CoProcess_PlayTimer()
    {
        // One pass runs each frame, and each block tests its own conditions, so both timers can
        // update in the same frame.
        while(true)
        {
            // 컨셉타임 시작
            if(bPlayGame == true
            && m_bConceptTimeStop == false
            && m_fConceptTime > 0.0f)
            {
                // The countdown clamps at zero, and on the next frame the outer condition fails,
                // so the label and gauge stay at their last value of 0.
                m_fConceptTime -= Time.deltaTime;
                
                if(m_fConceptTime < 0.0f)
                    m_fConceptTime = 0.0f;
                
                // The check flag plays the warning sound once, when under 5 seconds remain: going
                // from 5.01 to 4.99 triggers it on the second frame only, and the flag is never
                // reset here.
                if(m_fConceptTime < 5.0f && m_bConceptTimeCheck == false)
                {
                    m_bConceptTimeCheck = true;
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(61, 0.0f);
                }
                
                MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetLbTimer(m_fConceptTime);
                MonoSingleton<BM_cUI_Ingame>.Instance.BM_ReduceGage_Time(m_fConceptTime, m_fMaxConceptTime);
            }


            // PVP 모드 타이머 시작
            if(m_iPVPStage > 0
            && bPlayGame == true
            && m_bPVPTimeStop == false)
            {
                // Elapsed time comes from the wall clock rather than Time.deltaTime, so while
                // bPlayGame is false or m_bPVPTimeStop is set, only the label stops; after
                // resuming, it shows the full time since the start.
                if(m_bPVPTimerStart == true)
                {
                    // TimeSpan = System.Timespan(오늘 DateTime - 이전 DateTime)
                    m_tsPVPTime = (System.DateTime.Now - m_dtPVPStartDatetime);
                }
                else
                {
                    // The first qualifying frame records the start and shows zero, and since the
                    // flag is not cleared here, that start time holds for all later frames.
                    m_bPVPTimerStart = true;
                    m_dtPVPStartDatetime = System.DateTime.Now;

                    m_tsPVPTime = TimeSpan.Zero;
                }

                MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetLbTimer((float)m_tsPVPTime.TotalSeconds);
            }

                
            yield return null;
        }
    }

    /// <summary>
    /// Versus stages report their progress to the battle room: each time the previous report has
    /// been answered (m_bPVPNetSendEnd), the current progress is sent, with the attack and
    /// defence types in the attack battle. The answers bring the other players' progress. It
    /// stops once 100 has been sent or the stage has ended.
    /// </summary>
    IEnumerator BM_CoProcess_PVPNet()
    {
        // On a stage that is not PVP the loop never runs, and the coroutine ends at once.
        while (m_iPVPStage > 0)
        {
            if (iGameEnd > 0)
                yield break;

            // Clearing m_bPVPNetSendEnd before sending keeps at most one report outstanding; no
            // new report goes out until the flag becomes true again.
            if (bPlayGame && m_bPVPNetSendEnd)
            {
                m_bPVPNetSendEnd = false;
                // The sent value is kept, so the check below uses what was actually sent even if
                // m_iPVPProgress changes meanwhile.
                m_iPVPTempSendProgress = m_iPVPProgress;
                m_bFirstNetSendProgress = false;
                switch (m_iPVPMode)
                {
                    case (int)ePVPMode.TIME_ATTACK:
                        // Time-attack mode sends through the second write protocol and adds the
                        // attack and defence types; every other mode sends progress only.
                        MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_WRITE2_REQ, m_iPVPProgress, 0, null, MonoSingleton<BM_cAppController>.Instance.m_strBattlePVPRoomNum, null, m_iPVPAttAttType, m_iPVPAttDefType);
                        break;
                    default:
                        MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.ePVP_BATTLE_WRITE_REQ, m_iPVPProgress, 0, null, MonoSingleton<BM_cAppController>.Instance.m_strBattlePVPRoomNum);
                        break;
                }
                // Stopping at 100 or more means only one report at full progress is sent; for
                // example, sending 100 ends the coroutine, while sending 99 waits for the next
                // answer.
                if (m_iPVPTempSendProgress >= 100)
                    yield break;
            }
            yield return null;
        }
    }
}

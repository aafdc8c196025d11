using UnityEngine;
using System.Collections;

public class BM_cStageInfoStart : BM_cButtonBase
{
	bool bClick = false;
	
	void Awake()
	{
		cConnectedUI = MonoSingleton<BM_cUIController>.Instance.cStageInfoUI;
	}
	
	protected override void pressButton()
	{
		if(bClick)	return;
		MonoSingleton<BM_cUIController>.Instance.UIButtonAni(this.gameObject);
	}
	
	void OnEnable()
	{
		bClick = false;
	}
	
	public override IEnumerator clickAction()
	{
		// 튜토리얼
		if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial == true)
		{
			if(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx == 0 &&
				MonoSingleton<BM_cSceneController>.Instance.iTutorialResume == 2)
			{
					
				if( MonoSingleton<BM_cSceneController>.Instance.bWaitAct == false )
				{
					yield break;
				}

				bClick = true;
				
				MonoSingleton<BM_cAppController>.Instance.iSelStageNum = 0;

				MonoSingleton<BM_cSceneController>.Instance.bWaitAct = false;
			}
			

			yield break;
		}

		
		if(MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox)	yield break;
		
		if(MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox)	yield break;
		
		if(!bClick)	
		{
			bClick = true;
			
			if (MonoSingleton<BM_cAppController>.Instance.cRankview != null && MonoSingleton<BM_cAppController>.Instance.cRankview.isActiveAndEnabled)
			{
				MonoSingleton<BM_cAppController>.Instance.cRankview.bGoloading = true;
			}
			            
            MonoSingleton<BM_cAppController>.Instance.iSelStageNum = cConnectedUI.GetComponent<BM_cStageViewUI>().selectStage - 1;

            bool bOpenPopup = true;

            if ((MonoSingleton<BM_cAppController>.Instance.m_sEventData.iIsActiveCurEvent) > 0 || MonoSingleton<BM_cAppController>.Instance.BM_SetUserRedHeart(false))
            {
                bOpenPopup = false;
            }
			
			if (bOpenPopup == true)
			{
				MonoSingleton<BM_cUIController>.Instance.OpenBuyHeartPopup();
				bClick = false;
                yield break;
			}
			
#if PLATFORM_ANDROID
            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(BM_cAppController.BM_SOUNDLIST_SE.STAGESTART, 0, false);
#else
             MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(BM_cAppController.BM_SOUNDLIST_SE.GAMESTART, 0, false);
#endif

			MonoSingleton<BM_cAppController>.Instance.iSaveBeforePlayStar = MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[MonoSingleton<BM_cAppController>.Instance.iSelStageNum].iGetStar;
			
			MonoSingleton<BM_cAppController>.Instance.iSaveBeforeScore = MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[MonoSingleton<BM_cAppController>.Instance.iSelStageNum].iGetScore;
			
			StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_CreateUIParticle((int)BM_cAppController.BM_eParticleKind.STAGESTART, transform, 100.0f, 0.0f, 0.0f, 100, 1.0f, 5));
			yield return new WaitForSeconds(1.0f);

			MonoSingleton<BM_cAppController>.Instance.m_iPVPSelStage = 0;
			
			//로딩씬으로 이동
			MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eINGAME, true);
			
		}
	}
	
	
}

/*
 * Draws a world-map stage button and opens the stage info window when it is tapped. The stage
 * number comes from the GameObject name plus a theme offset, and it selects this stage's progress
 * record. Awake caches the child transforms and then calls InitBottleSetting. That fills the star
 * array before BM_BottleSetting and BM_SetStageNum use it to choose the cover, boss chain, clear
 * tag, stars, digit sprites and reward badge. clickAction decides whether a tap may open the stage
 * info UI. BM_PlayClearAnim raises the static bPlayClearShow flag, which the world camera polls to
 * suspend dragging.
 */
using UnityEngine;
using System.Collections;

public class BM_cStageSelector : BM_cButtonBase
{
	public int iStageNum;
	
	Transform		trCap;
	Transform		trClearTag;
	Transform		trBody;
	Transform		trStageFont;

	// Stage Info Variable.
	public BM_sStageInfo sStageInfo;

	/// <summary>
	/// Holds three star slots, filled from the StarCounter children in InitBottleSetting; every
	/// star loop in this class runs over this array's length.
	/// </summary>
	Transform[]		arrTrStars = new Transform[3];

	// True while the clear animation plays; the world camera does not drag meanwhile.
	public static bool bPlayClearShow = false;

	public Sprite sprCoverBoss;
	public Sprite sprClearCover;
	public Sprite sprNonClearCover;
	public Sprite sprBossChain;

	void Awake()
	{
		trCap = transform.FindChild("Cover");
		trBody = transform.FindChild("Body");
		trClearTag = transform.FindChild("ClearTag");
		trStageFont = transform.FindChild("StageFont");
		
		trBody.GetComponent<SpriteRenderer>().sortingOrder = 0;
		trClearTag.GetComponent<SpriteRenderer>().sortingOrder = 5;
		trCap.GetComponent<SpriteRenderer>().sortingOrder = 6;

		// Strips the six-character name prefix and parses the rest, then adds 160 per block of
		// eight themes using integer division. For example, "Stage_12" with iThemaIdx 8 gives 12 +
		// (8/8)*160 = 172 and is renamed "Stage_172". The stage number is 1-based, so progress
		// records use iStageNum-1.
		iStageNum = int.Parse(gameObject.name.Remove(0, 6));
		iStageNum += (MonoSingleton<BM_cSceneController>.Instance.iThemaIdx /8)*160;
		gameObject.name = "Stage_"+iStageNum.ToString();

		sStageInfo = MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[iStageNum-1];
		cConnectedUI = MonoSingleton<BM_cUIController>.Instance.cStageInfoUI;
		
		InitBottleSetting();
	}
	
	/// <summary>
	/// Re-reads the progress record on every access, so it sees stars earned after Awake; this also
	/// refreshes sStageInfo, which BM_SetClearStar and BM_PlayClearAnim read. A stage counts as
	/// cleared with one or more stars.
	/// </summary>
	bool BM_IsClear{
		get{
			sStageInfo = MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[iStageNum-1];
			if (sStageInfo.iGetStar>0)
			{
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// Playable means either the first stage of the current theme range or a stage whose
	/// predecessor has a star. For example, with iThmStartStageNum 40 in theme 0, stage 41
	/// qualifies. The iStageNum&gt;1 test keeps the index iStageNum-2 from going negative.
	/// </summary>
	bool BM_IsPlayable{
		get{
			if (iStageNum<1)
			{
				return false;
			}
			if (iStageNum==MonoSingleton<BM_cWorldMapController>.Instance.sWorldManager.iThmStartStageNum+1+(MonoSingleton<BM_cSceneController>.Instance.iThemaIdx/8)*160)
			{
				return true;
			}

			if (iStageNum>1&&MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[iStageNum-2].iGetStar>0)
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// A stage is a boss stage when its mission kind is 0.
	/// </summary>
	bool BM_IsBossStage{
		get{
			if (MonoSingleton<BM_cAppController>.Instance.m_asGameManager[iStageNum-1].iMissionKind == 0)
			{
				return true;
			}
			return false;
		}
	}

	public override IEnumerator clickAction()
	{
		// Tutorial Action!!
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
		{
			// During the tutorial, only stage 1 at tutorial step 0 opens the info UI; that path
			// also zeroes iSelStageNum and clears bWaitAct. Every other tutorial tap exits.
			if (MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx == 0)
			{
				if (iStageNum == 1)
				{
					MonoSingleton<BM_cUIController>.Instance.eCurrentMode = eActivateState;
					yield return new WaitForEndOfFrame();

					MonoSingleton<BM_cUIController>.Instance.cStageInfoUI.selectStage = iStageNum;
					MonoSingleton<BM_cAppController>.Instance.iSelStageNum = 0;
					cConnectedUI.gameObject.SetActive(true);
					MonoSingleton<BM_cSceneController>.Instance.bWaitAct = false;

				}
			}

			yield break;
		}

		// Stage numbers above 320 (two 160-stage blocks) are ignored.
		if(iStageNum > 320){
			yield break;
		}

		if (MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox)
		{
			yield break;
		}

		if (MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox)
		{
			yield break;
		}

		// In free play mode every stage can be opened.
		if (!MonoSingleton<BM_cAppController>.Instance.m_bFreePlay && !BM_IsPlayable && !BM_IsClear)
		{
			yield break;
		}

		// No tap opens the window while the world map reports a drag-stop state.
		if(MonoSingleton<BM_cWorldMapController>.Instance.bStopDrag())
		{
			yield break;
		}
		
		// Switching eCurrentMode away from eNOTOPENED first makes the world camera halt dragging
		// on its next LateUpdate. The UI activates one frame later.
		MonoSingleton<BM_cUIController>.Instance.eCurrentMode = eActivateState;
		yield return null;

		MonoSingleton<BM_cUIController>.Instance.cStageInfoUI.selectStage = iStageNum;
		cConnectedUI.gameObject.SetActive(true);
	}
	
	protected override void pressButton ()
	{
		GetComponent<Animation>().Play("Button_Ani");
		StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_CreateUIParticle(2, gameObject.transform, 0.0f,0.0f,0,30,5f,11));
	}

	/// <summary>
	/// iType is passed through to BM_SetClearStar, and init passes 0. Boss stages always get the
	/// boss cover. A chain child is added while the stage is uncleared and destroyed once it is
	/// cleared, and the FindChild checks keep repeated calls from adding duplicates. Playable but
	/// uncleared stages share the clear cover.
	/// </summary>
	public void BM_BottleSetting(int iType)
	{
		// The Case of NonClear, BossStage.
		if (BM_IsBossStage)
		{
			if (BM_IsClear)
			{
				if (transform.FindChild("Chain") != null)
				{
					Destroy(transform.FindChild("Chain").gameObject);
				}

			}
			else
			{
				if (transform.FindChild("Chain") == null)
				{
					GameObject gChain = new GameObject("Chain");
					gChain.transform.parent = transform;
					gChain.transform.localPosition = Vector3.zero;
					SpriteRenderer sChain = gChain.AddComponent<SpriteRenderer>();
					gChain.transform.localScale = new Vector3(1,1,1);
					gChain.layer = 11;
					sChain.sprite = sprBossChain;
					sChain.sortingOrder = 5;
				}
			}

			trCap.GetComponent<SpriteRenderer>().sprite = sprCoverBoss;
		}
		else if (BM_IsClear)
		{
			trCap.GetComponent<SpriteRenderer>().sprite = sprClearCover;
		}
		else if (BM_IsPlayable)
		{
			trCap.GetComponent<SpriteRenderer>().sprite = sprClearCover;
		}
		else
		{
			trCap.GetComponent<SpriteRenderer>().sprite = sprNonClearCover;
		}
		
		trClearTag.gameObject.SetActive(BM_IsClear);
		
		BM_SetClearStar(iType);
		BM_SetStageClearRewardInfo();
	}
	
	/// <summary>
	/// Shows a reward badge only on every tenth stage that has not been earned yet. The child named
	/// "gogoTempReward" acts as the marker, so repeated calls neither duplicate the badge nor keep
	/// it after clearing. Indexes outside 0..319 are skipped.
	/// </summary>
	void BM_SetStageClearRewardInfo()
	{
		int iIndex = iStageNum-1;
		
		if (iIndex<0)
		{
			return;
		}
		
		if(iIndex>=320)
		{
			return;
		}
		
		if (BM_IsClear)
		{
			if (transform.FindChild("gogoTempReward") != null)
			{
				Destroy(transform.FindChild("gogoTempReward").gameObject);
			}
			return;
		}
		
		if (transform.FindChild("gogoTempReward") != null)
		{
			return;
		}

            switch (MonoSingleton<BM_cAppController>.Instance.m_asGameManager[iIndex].iMissionKind)
            {
            case 0:
                if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[iIndex].iGetStar >= 3)
                {
                    return;
                }
                break;
            default:
                if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[iIndex].iGetStar > 0)
                {
                    return;
                }
                break;
            }
		
		// (iIndex+1)%10 selects stages 10, 20, 30 and so on.
		if((iIndex+1)%10==0)
		{
			int iRewardCount = (iIndex+1)/10;
			iRewardCount = iRewardCount%4;
			iRewardCount = 0;
			string[] strImgName = {"UI_Item_Fork", "UI_Item_Whistle",  "UI_Item_Fork", "UI_Item_Whistle"};
			
			GameObject gTempRewardInfo;
			gTempRewardInfo = (GameObject)Instantiate(Resources.Load<GameObject>("Prefab/StageClearRewardInfo"));
			gTempRewardInfo.name = "gogoTempReward";
			gTempRewardInfo.transform.parent = this.transform;
			gTempRewardInfo.transform.localPosition = new Vector3(170f, 30f, 1f);
			gTempRewardInfo.transform.localScale = new Vector3(1, 1, 1);
			gTempRewardInfo.layer = 11;
			gTempRewardInfo.GetComponent<UIPanel>().sortingOrder = 110;
			
			gTempRewardInfo.transform.GetChild(0).GetChild(1).GetComponent<UILabel>().text = "+1";
			// RewardType(iIndex) indexes a four-entry name array, so it must return a value from 0
			// to 3.
			gTempRewardInfo.transform.GetChild(0).GetChild(0).GetComponent<UISprite>().spriteName = strImgName[MonoSingleton<BM_cAppController>.Instance.RewardType(iIndex)];
		}
	}
	
	/// <summary>
	/// When a new stage has just been cleared and this is the viewed stage, all stars are hidden so
	/// BM_PlayClearAnim can reveal them. Otherwise the first iGetStar stars are eligible; for
	/// example, 2 stars makes slots 0 and 1 eligible and hides slot 2. Type 0 shows eligible stars
	/// only while bClearNewStage is set, while other types show them unconditionally, and both
	/// require iStageNum at most iProgressStageNum. An eligible star that fails these tests keeps
	/// its current active state.
	/// </summary>
	public void BM_SetClearStar(int iType)
	{
		if( BM_IsClear )
		{
			for (int i=0; i<arrTrStars.Length; i++)
			{
				if(MonoSingleton<BM_cAppController>.Instance.bClearNewStage && iStageNum.Equals(MonoSingleton<BM_cWorldMapController>.Instance.ViewStageNum))
				{
					arrTrStars[i].gameObject.SetActive(false);
				}
				else if ( i <sStageInfo.iGetStar)
				{
					if (iType==0)
					{					
						if (MonoSingleton<BM_cAppController>.Instance.bClearNewStage && iStageNum < (MonoSingleton<BM_cAppController>.Instance.iProgressStageNum+1))
							arrTrStars[i].gameObject.SetActive(true);
					}
					else
					{
						if (iStageNum < (MonoSingleton<BM_cAppController>.Instance.iProgressStageNum+1))
							arrTrStars[i].gameObject.SetActive(true);
					}
					arrTrStars[i].localScale = Vector3.one;
				}
				else
				{
					arrTrStars[i].gameObject.SetActive(false);
				}
			}
		}
		else
		{
			for (int i=0; i<arrTrStars.Length; i++)
			{
				arrTrStars[i].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Builds one sprite per digit under a FontParent on the cover, using the boss, clear/playable
	/// or locked digit set. Each digit is placed after the running sum of sprite widths, so the
	/// first digit already sits one width right of the origin. The parent is then shifted left by a
	/// fixed amount per digit count; for example, stage 172 has three digits and gets -58. Lengths
	/// outside 1 to 3 leave the offset at 0.
	/// </summary>
	void BM_SetStageNum()
	{
		GameObject gTemp = trCap.gameObject;
		GameObject gFont = new GameObject("FontParent");
		gFont.layer = 11;
		
		gFont.transform.parent = gTemp.transform;
		
		string strTemp = iStageNum.ToString();
		char[] chTemp = strTemp.ToCharArray();
		
		GameObject[] grNumber = new GameObject[strTemp.Length];
		
		Vector3 v3Movestack = Vector3.zero;
		
		float fX = 0.0f;
		
		for (int i=0;i<grNumber.Length;i++)
		{
			grNumber[i] = new GameObject("StageDigit");
			grNumber[i].transform.parent = gFont.transform;
			grNumber[i].layer = 11;
			
			SpriteRenderer srTemp = grNumber[i].AddComponent<SpriteRenderer>();
			
			if (BM_IsBossStage)
			{
				srTemp.sprite = MonoSingleton<BM_cAppController>.Instance.sprStageBossNum[int.Parse(chTemp[i].ToString())];
			}
			else if (BM_IsClear||BM_IsPlayable)
			{
				srTemp.sprite = MonoSingleton<BM_cAppController>.Instance.sprStageClearNum[int.Parse(chTemp[i].ToString())];
			}
			else
			{
				srTemp.sprite = MonoSingleton<BM_cAppController>.Instance.sprStageNonClearNum[int.Parse(chTemp[i].ToString())];
			}
			srTemp.sortingOrder = 10;
			
			if ( srTemp != null){
				v3Movestack += new Vector3(srTemp.sprite.bounds.size.x, 0, 0);
			}
			grNumber[i].transform.localPosition = v3Movestack;
		}
		
		switch(grNumber.Length)
		{
		case(1):
			fX = -27.0f;
			break;
		case(2):
			fX = -40.0f;
			break;
		case(3):
			fX = -58.0f;
			break;
		}
		
		gFont.transform.localPosition = new Vector3(fX, 7.0f, 0.0f);
	}

	public void InitBottleSetting()
	{
		// Star sorting orders 1 to 3 place the stars above the body (0) and below the clear tag
		// (5) and cover (6).
		for (int i=0;i<transform.FindChild("StarCounter").childCount;i++)
		{
			arrTrStars[i] = transform.FindChild("StarCounter").GetChild(i) as Transform;
			arrTrStars[i].GetComponent<SpriteRenderer>().sortingOrder = i+1;
		}
		
		BM_BottleSetting(0);
		BM_SetStageNum();
	}

	/// <summary>
	/// iStartIndex counts stars already on screen. Those stars are shown at full scale without
	/// animation, and after one frame the remaining stars up to iGetStar animate with a sound each.
	/// For example, with iStartIndex 1 and 3 stars, star 0 appears statically and stars 1 and 2
	/// animate. Case 0 animates from the first star without the extra frame, and values above 3
	/// match no case.
	/// </summary>
	public IEnumerator BM_PlayClearAnim(int iStartIndex = 0)
	{
		yield return new WaitForSeconds(0.5f);

		bPlayClearShow = true;

		int iCnt = sStageInfo.iGetStar;
		
		switch(iStartIndex)
		{
		case(0):
			for(int i=0; i<iCnt; i++)
			{
				arrTrStars[i].gameObject.SetActive(true);
				arrTrStars[i].GetComponent<Animation>().Play();
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(92);
				
			}
			break;
		case(1):
			for(int j=0; j<iStartIndex; j++)
			{
				arrTrStars[j].gameObject.SetActive(true);
				arrTrStars[j].localScale = Vector3.one;
			}
			
			yield return null;
			
			for(int i=iStartIndex; i<iCnt; i++)
			{
				arrTrStars[i].gameObject.SetActive(true);
				arrTrStars[i].GetComponent<Animation>().Play();
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(92); 
				
			}
			break;
		case(2):
			for(int j=0; j<iStartIndex; j++)
			{
				arrTrStars[j].gameObject.SetActive(true);
				arrTrStars[j].localScale = Vector3.one;
			}
			
			yield return null;
			
			for(int i=iStartIndex; i<iCnt; i++)
			{
				arrTrStars[i].gameObject.SetActive(true);
				arrTrStars[i].GetComponent<Animation>().Play();
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(92);
			}
			break;
		case(3):
			for(int j=0; j<iStartIndex; j++)
			{
				arrTrStars[j].gameObject.SetActive(true);
				arrTrStars[j].localScale = Vector3.one;
			}
			
			yield return null;
			
			for(int i=iStartIndex; i<iCnt; i++)
			{
				arrTrStars[i].gameObject.SetActive(true);
				arrTrStars[i].GetComponent<Animation>().Play();
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(92); 
			}
			break;
		}

		// Waits for the length of star 0's clip before releasing the camera-drag block.
		yield return new WaitForSeconds(arrTrStars[0].GetComponent<Animation>().clip.length);
		bPlayClearShow = false;
	}
}

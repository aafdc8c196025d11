using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Class Name : BM_cIngameTalk
/// Class Desc : 맵 필드에서 일어나는 보스나 머메이드 일러스트아 대화스크립트 컨트롤 클래스
/// 		   : MapField에서의 보스몬스터, Mermaid 실루엣 일러스트 및 대화스크립트 Control Class
/// </summary>
public class BM_cIngameTalk : MonoBehaviour {
	
	public List<_sScnarioTalk>[] lTalkList;
	private List<int>[] lTalkData;
	private List<_sScnarioTalk> lTalkWorldList;
	
	[System.NonSerialized] public int iTalkDepth = 2;		// 대화가 진행되는 Depth
	[System.NonSerialized] public int iWaitDepth;			// 대기 상태 Depth
	private Vector2 v2LeftImgDefault;						// 왼쪽 컷 기본 좌표
	private Vector2 v2RightImgDefault;						// 오른쪽 컷 기본 좌표
	public float fUpPos = 30.0f;							// 대화 진행중 컷 올라가는 높이
	
	private bool bSkipText;									// 스킵이 트리거가 들어왔을 때 이 변수로 텍스트 출력을 조절한다.	
	private bool bSkipTalk;									// 여기 아래의 변수: 다음 텍스트 보기로 넘어가는 게 아니라 대화 자체를 스킵하기 위해
	private bool bNextTalk;
	private bool bEndTalk;									// 대화가 끝나면 출력되는 아래, 넘어가기 버튼을 보이게 하기 위해
	
	public GameObject goModal;								// 대화가 나오면 뒤의 화면을 어둡게 하는 배경
	public GameObject goFingerNextText;						// 대화가 끝나고 보일 다음 대화 보기를 할 수 있는 손가락 표시 오브젝트
	
	public UITexture cLeftImg;								// 좌측의 캐릭터(이미지) 오브젝트
	public UITexture cRightImg;								// 우측의 캐릭터(이미지) 오브젝트
	
	public UILabel lbName;									// 캐릭터의 이름
	public UILabel lbText;									// 캐릭터가 하는 대화
	
	//================================================== Intialize ==========================================================//
	// WorldMap에서 보여줄 맨 처음 대화 스크립트 설정 InitTalk
	public void InitTalk()
	{
		// 엔딩을 본 이후 : 대화를 보지 않도록 세팅
		if(MonoSingleton<BM_cWorldMapController>.Instance.m_iClearThemaIndex > 2)
			return;
		
		lTalkWorldList = new List<_sScnarioTalk>();
		lTalkData = new List<int>[17];
			
		v2LeftImgDefault = cLeftImg.transform.localPosition;
		v2RightImgDefault = cRightImg.transform.localPosition;
		
		_sScnarioTalk sScnarioTalk = new _sScnarioTalk();

		// Sized 16 rows by 128 columns before the reader overwrites it through its out parameter.
		string[,] strArray = new string[16,128];
		// CSV 파일을 읽는다.
		BM_cFileManager.BM_CSVFileReader(out strArray, "data/worldtalk");
		
		for(int i=0; i<strArray.GetLength(0); i++)
		{
			// Only rows 0 to 6 are kept; any later CSV row is ignored, so lTalkData entries from 7
			// on stay null.
			if(i > 6) break;
			lTalkData[i] = new List<int>();
			
			for(int j=0; j<strArray.GetLength(1); j++)
			{
				if(string.IsNullOrEmpty(strArray[i,j]) == false) lTalkData[i].Add(int.Parse(strArray[i, j]));
			}
		}
		
		// 테마 별 값을 더해주어 그 해당 ThemaIndex의 대화를 읽는다.
		
		int iCurrentScene = MonoSingleton<BM_cAppController>.Instance.iWldSceneNum;	// 지금 Scene
		// Each scene owns three consecutive rows, one per clear thema index; for example scene 1
		// with thema index 2 reads row 5.
		int iDataIndex = MonoSingleton<BM_cWorldMapController>.Instance.m_iClearThemaIndex + (iCurrentScene * 3);
		// The loop runs at most once, for the single row iDataIndex; a null or out-of-range row
		// leaves lTalkWorldList empty.
		for(int i=iDataIndex; i<iDataIndex+1; i++)
		{
			if(i >= lTalkData.Length) break;
			if(lTalkData[i] == null) break;
				
			for(int j=0; j<lTalkData[i].Count; j++)
			{
				// A value of -1 ends the row's talk, so later cells in the same row are never
				// read.
				if(lTalkData[i][j] == -1) break;
				
				// Each line is three cells in order: position and team code, character index, then
				// a text index into sLanguage[11].
				switch(j%3)	// 3개가 한 단위
				{
					case 0:
						// Codes 0 and 1 are left and right for team 0, and 10 and 11 are left and
						// right for team 1; any other code keeps the previous line's values.
						switch((int)lTalkData[i][j])
						{
							case 0: sScnarioTalk.iPosition = 0; sScnarioTalk.iTeam = 0; break;
							case 1: sScnarioTalk.iPosition = 1; sScnarioTalk.iTeam = 0; break;
							case 10: sScnarioTalk.iPosition = 0; sScnarioTalk.iTeam = 1; break;
							case 11: sScnarioTalk.iPosition = 1; sScnarioTalk.iTeam = 1; break;
						}
					break;
					case 1:
						sScnarioTalk.iTalkCharIndex = (int)lTalkData[i][j];
					break;
					case 2:
						sScnarioTalk.strTalk = MonoSingleton<BM_cAppController>.Instance.sLanguage[11][lTalkData[i][j]].strOutString;
						// 1 line 끝났으니 담기
						lTalkWorldList.Add(sScnarioTalk);
					break;
				}
			}
		}
	}
	
	// Coroutine : 대화를 시작한다.(코루틴)
	public IEnumerator StartTalk()
	{
		// Set while the talk is running and cleared again on both exit paths below.
		MonoSingleton<BM_cUIController>.Instance.bCamDragMoveValid = true;
		
		int iTalkCnt = 0;
		while(iTalkCnt < lTalkWorldList.Count)
		{
			bEndTalk = false;
			bNextTalk = false;
			
			// 텍스트 파일에서 읽어온 Talk를 sTalk 이라는 구조체에 입력시킨다.
			_sScnarioTalk sTalk = lTalkWorldList[iTalkCnt];
			
			// Set Talk Char Image : 대사 시, 캐릭터의 이미지를 표시해 준다.
			SetTalkCharImage(sTalk.iPosition, sTalk.iTeam, sTalk.iTalkCharIndex, 0);
			
			switch(sTalk.iTeam)
			{
				case 0:
					lbName.text = MonoSingleton<BM_cAppController>.Instance.BM_GetCharName(sTalk.iTalkCharIndex);
				break;
				case 1:
					lbName.text = MonoSingleton<BM_cAppController>.Instance.sLanguage[1][sTalk.iTalkCharIndex].strOutString;
				break;
			}
			
			// 대화 출력
			yield return StartCoroutine(TalkTween(sTalk.strTalk));
			
			// 대화가 끝나면 넘길 수 있는 버튼을 보이게!
			bEndTalk = true;
			// Counted before waiting for input, so the skip branch's override still ends the outer
			// loop.
			++iTalkCnt;
			
			// 마우스 다음 클릭을 기다리며 보기로 넘김
			while(!bNextTalk)
			{
				// The 0.2 second pause only applies while the finger hint is hidden, which is
				// before its first display.
				if(goFingerNextText.activeSelf == false)
				{
					yield return new WaitForSeconds(0.2f);			// 대화 속도를 위해 줌
				}
				
				if(bSkipTalk)	// 대화 스킵을 눌렀을 경우
				{
					// Pushed past Count so the outer loop cannot continue even though this branch
					// exits at once.
					iTalkCnt = lTalkWorldList.Count + 1;
					
					// The modal fades out and the object is disabled only after the tween's
					// duration, and OnDisable then clears the flags.
					goModal.GetComponent<TweenAlpha>().PlayReverse();
					yield return new WaitForSeconds(goModal.GetComponent<TweenAlpha>().duration);
					MonoSingleton<BM_cUIController>.Instance.bCamDragMoveValid = false;
					this.gameObject.SetActive(false);
					yield break;
				}
				
				if(bSkipTalk == false)
				{
					goFingerNextText.SetActive(true);
					yield return StartCoroutine(FingerAnimation());
				}

				yield return null;	// 계속 기다림
			}
			
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66); // 효과음
			bSkipText = false;
			goFingerNextText.SetActive(false);
		}
		
		goModal.GetComponent<TweenAlpha>().PlayReverse();
		yield return new WaitForSeconds(goModal.GetComponent<TweenAlpha>().duration);
			
		MonoSingleton<BM_cUIController>.Instance.bCamDragMoveValid = false;
		this.gameObject.SetActive(false);
	}
	
	// 두 번째 Talk는 보스와 머메이드 클리어 이후, 나지니 & 보스몬스터 주체 미니던젼 배치
	// 보스 몬스터의 일러스트와 대화 스크립트는 보스 웨이브 인식에 맞춰 실행 시킬 예정이다.
	public void InitTalk(int iBossStage)
	{
		// Four talk lists, filled in order as each -1 in lBossTalk is reached.
		lTalkList = new List<_sScnarioTalk>[4];
		
		v2LeftImgDefault = (Vector2)cLeftImg.transform.localPosition;
		v2RightImgDefault = (Vector2)cRightImg.transform.localPosition;
		
		// 할당해 주어야 함수 컨트롤이 따로 가능하다.
		for(int i=0; i<lTalkList.Length; i++)
		{
			lTalkList[i] = new List<_sScnarioTalk>();
		}
		
		_sScnarioTalk sScnarioTalk = new _sScnarioTalk();
		
		int iTalkListCnt = 0;
		int iTalkScnCnt = 0;
		
		for(int i=0; i<MonoSingleton<BM_cAppController>.Instance.sBossStage[iBossStage].lBossTalk.Count; i++)
		{
			// 한 talk list이 끝! -1 : 0을 처리해주기 위해
			if(MonoSingleton<BM_cAppController>.Instance.sBossStage[iBossStage].lBossTalk[i] == -1)
			{
				// A -1 in lBossTalk closes the current list and starts the next; a fifth list
				// would fall outside lTalkList.
				++iTalkListCnt;
				iTalkScnCnt = 0;
				
				continue;
			}
			
			switch(iTalkScnCnt%3)
			{
				case 0:
					switch(MonoSingleton<BM_cAppController>.Instance.sBossStage[iBossStage].lBossTalk[i])
					{
						case 0: sScnarioTalk.iPosition = 0; sScnarioTalk.iTeam = 0; break;
						case 1: sScnarioTalk.iPosition = 1; sScnarioTalk.iTeam = 0; break;
						case 10: sScnarioTalk.iPosition = 0; sScnarioTalk.iTeam = 1; break;
						case 11: sScnarioTalk.iPosition = 1; sScnarioTalk.iTeam = 1; break;
					}
				break;
				case 1:
					sScnarioTalk.iTalkCharIndex = MonoSingleton<BM_cAppController>.Instance.sBossStage[iBossStage].lBossTalk[i];
				break;
				case 2:
					sScnarioTalk.strTalk = MonoSingleton<BM_cAppController>.Instance.sLanguage[11][MonoSingleton<BM_cAppController>.Instance.sBossStage[iBossStage].lBossTalk[i]].strOutString;
				break;
			}
			
			++iTalkScnCnt;
			
			// 1 line 끝났으니
			if(iTalkScnCnt > 2)
			{
				lTalkList[iTalkListCnt].Add(sScnarioTalk);
				iTalkScnCnt = 0;
			}
		}
	}
	
	// Scene 바뀌고 시작하는 게 아니라 InGame 상단 미니던전 시점에서 시작
	public IEnumerator StartTalk(int iTalkIndex)
	{
		// Marked as ended so a text tap during this call advances instead of flushing text.
		bEndTalk = true;
		
		this.gameObject.SetActive(false);
		
		// Index 0 returns to the mini dungeon, index 3 is the win case, and every other index
		// starts or resumes the boss fight.
		if(iTalkIndex == 0)
		{
			// 스킬 티칭. 미니 던전으로 올려보내 준다.
			MonoSingleton<BM_cUI_Ingame>.Instance.EndTalkEvent();
		}
		else if(iTalkIndex == 3)	// 이긴 경우
		{
			MonoSingleton<BM_cGameController>.Instance.Invoke_WaitGameEnd3();
		}
		else	// 보스전
		{
			// A boss fight with mission kind 0 is switched to stage kind (1, 1) before play
			// resumes.
			if(MonoSingleton<BM_cGameController>.Instance.m_iMissionKind == 0)
				MonoSingleton<BM_cGameController>.Instance.Setting_StageKind(1, 1);
			MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;
		}
		
		MonoSingleton<BM_cGameController>.Instance.m_bBossWaitStartTalk = false;

		yield break;
	}
	//================================================== Intialize ==========================================================//

	//=================================================== Others =============================================================//

	// 캐릭터 이미지는 DB 상 iCharIndex로 읽는다.
	private void SetTalkCharImage(int iPos, int iTeam, int iCharIndex, int iTalkIndex = 0, int iBossStageNum = -1, int iBossMapNum = 0)
	{
		// Position 0 raises the left cut by fUpPos at the talk depth; the other side drops to the
		// wait depth at its default spot.
		if(iPos == 0)
		{
			cLeftImg.depth = iTalkDepth;
			
			switch(iTeam)
			{
				// NPC : 캐릭터 이미지
				case 0:
					cLeftImg.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[iCharIndex].texture;
				break;
				// 보스 : 보스 일러스트
				case 1:
					switch(iCharIndex)
					{
						// 나지니
						case 0:
							// Talk index 3 picks the destroyed illustration; the stage numbers
							// select which boss texture set to load.
							if(iTalkIndex == 3)
							{
								switch(iBossStageNum)
								{
									case 4:
										cLeftImg.mainTexture = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_1/c000_1_Destroy") as Texture2D;
									break;
									
									case 89: case 319:
										cLeftImg.mainTexture = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_2/c000_1_1_Destroy") as Texture2D;
									break;
									
									case 169:
										cLeftImg.mainTexture = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_3/c000_1_2_Destroy") as Texture2D;
									break;
								}
							}
							else
							{
								switch(iBossStageNum)
								{
									case 4:
										cLeftImg.mainTexture = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_1/c000_1") as Texture2D;
									break;
									
									case 89: case 319:
										cLeftImg.mainTexture = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_2/c000_1_1") as Texture2D;
									break;
									
									case 169:
										cLeftImg.mainTexture = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_3/c000_1_2") as Texture2D;
									break;
								}
							}
						break;
						// 기본 보스 일러스트
						default:
							// Every other boss index takes its illustration from sprCharBoss.
							cLeftImg.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharBoss[iCharIndex].texture;
						break;
					}
					break;
			}
			cLeftImg.transform.localPosition = new Vector3 (v2LeftImgDefault.x, v2LeftImgDefault.y + fUpPos, 0.0f);
			
			cRightImg.depth = iWaitDepth;
			cRightImg.transform.localPosition = v2RightImgDefault;
		}
		else
		{
			cLeftImg.depth = iWaitDepth;
			cLeftImg.transform.localPosition = v2LeftImgDefault;
				
			cRightImg.depth = iTalkDepth;
			
			switch(iTeam)
			{
				case 0:	// NPC : 캐릭터 이미지
					cRightImg.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[iCharIndex].texture;
				break;
				case 1:	// 보스 : 보스 일러스트
					switch(iCharIndex)
					{
						// 나지니
						case 0:
							if(iTalkIndex == 3)
							{
								switch(iBossStageNum)
								{
									case 4:
										cRightImg.mainTexture = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_1/c000_1_Destroy") as Texture2D;
									break;
									
									case 89: case 319:
										cRightImg.mainTexture = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_2/c000_1_1_Destroy") as Texture2D;
									break;
									
									case 169:
										cRightImg.mainTexture = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_3/c000_1_2_Destroy") as Texture2D;
									break;
								}
							}
							else
							{
								switch(iBossStageNum)
								{
									case 4:
										cRightImg.mainTexture = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_1/c000_1") as Texture2D;
									break;
									
									case 89: case 319:
										cRightImg.mainTexture = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_2/c000_1_1") as Texture2D;
									break;
									
									case 169:
										cRightImg.mainTexture = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_3/c000_1_2") as Texture2D;
									break;
								}
							}
						break;
						default:
							cRightImg.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharBoss[iCharIndex].texture;
						break;
					}
					break;
			}
			cRightImg.transform.localPosition = new Vector3 (v2RightImgDefault.x, v2RightImgDefault.y + fUpPos, 0.0f);
		}
	}
	//=================================================== Others =============================================================//
	
	
	//================================================== Button ==========================================================//
	// BTN_SKIP // 대화 다음 넘어가기
	public void BTN_SKIP()
	{
		// Clears the pending back-button press so the skip does not also count as a back action.
		MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;
		
		bSkipTalk = true;
			
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66);
	}
	
	/// <summary>
	/// BM_SKIP_TALKTEXT: 대화창 넘어가기 : 끝나면 다음 대화창
	/// </summary>
	public void BTN_SKIPTEXT()
	{
		// A tap during typing shows the whole line at once; a tap after the line ends moves to the
		// next one.
		if(bEndTalk) bNextTalk = true;
		else		 bSkipText = true;
	}
	
	//================================================== Button ==========================================================//
	
	
	
	//================================================== Coroutine ==========================================================//
	private IEnumerator TalkTween(string strTalk)
	{
		string arCharTalk = strTalk;
		int iStringIdx = 0;
		StringBuilder strText = new StringBuilder();
		
		while(iStringIdx < arCharTalk.Length)
		{
			if(bSkipTalk) yield break;

			if(bSkipText)
			{
				for(int i=iStringIdx; i<arCharTalk.Length; i++)
				{
					strText.Append(arCharTalk[i]);
				}
				break;
			}
			
			// Colour tags are copied whole so the label never shows a half tag: three characters
			// for a closing tag starting with a dash, eight for a colour tag.
			if(arCharTalk[iStringIdx] == '[')
			{
				// This index is read without a bounds check, so a '[' as the last character would
				// go past the string.
				if(arCharTalk[iStringIdx + 1] == '-')	// White
				{
					for(int i=iStringIdx; i<iStringIdx+3; i++)
					{
						strText.Append(arCharTalk[i]);
					}
					iStringIdx += 3;
				}
				else					// Blue
				{
					for(int i=iStringIdx; i<iStringIdx+8; i++)
					{
						strText.Append(arCharTalk[i]);
					}
					iStringIdx += 8;
				}
			}
			else
			{
				strText.Append(arCharTalk[iStringIdx]);
				// The label is refreshed only for plain characters, so a tag alone shows up with
				// the next character.
				lbText.text = strText.ToString();
				iStringIdx++;
			}
			
			yield return new WaitForSeconds(0.02f);
		}	// while 끝
		
		// The skip branch breaks out before updating the label, so the full text is written here.
		if(bSkipText) lbText.text = strText.ToString();
	}
	
	// 다음 대화를 기다리는 마우스 커서 애니메이션
	private IEnumerator FingerAnimation()
	{
		int iAnimIndex = 0;
		float fWatiSec = 0.0f;
		
		while(goFingerNextText.activeInHierarchy)
		{
			if(!bNextTalk && !bSkipTalk)
			{
				goFingerNextText.GetComponent<UISprite>().spriteName = MonoSingleton<BM_cAppController>.Instance.StrbString("UI_Ingame_Finger_", iAnimIndex);
					
				// Frame 0 shows for 0.2 seconds and frame 1 for 0.4, alternating until the next or
				// skip flag is set.
				if(iAnimIndex == 0)
					fWatiSec = 0.2f;
				else fWatiSec = 0.4f;
				
				yield return new WaitForSeconds(fWatiSec);
				iAnimIndex++;
				
				if(iAnimIndex > 1)
					iAnimIndex = 0;
			}
			else yield break;
		}
	}
	//================================================== Coroutine ==========================================================//

	
	//================================================ Event Function =========================================================//
	void OnEnable()
	{
		goFingerNextText.SetActive(false);
		// 대화는 Scene 전환이 아니라 OnEnable때 불러야 함
		goModal.GetComponent<TweenAlpha>().PlayForward();
	}
	
	void OnDisable()
	{
		// All four flags are cleared so a later talk does not start already skipped or ended.
		bEndTalk = false;
		bSkipText = false;
		bSkipTalk = false;
		bNextTalk = false;
	}
	//================================================ Event Function =========================================================//
}

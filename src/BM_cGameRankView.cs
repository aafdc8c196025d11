using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class BM_cGameRankView : MonoBehaviour
{
	/// <summary>
	/// 토글된 메인 탭 header 이미지의 depth 값
	/// </summary>
	private const int TOGGLED_ICON_DEPTH = 4;

	/// <summary>
	/// 메인 탭간 헤더 이미지를 토글할 때 사용하는변수.
	/// TOGGLE_SPRITE_NAME[0] : 토글된 상태
	/// TOGGLE_SPRITE_NAME[1] : 토글되지 않은 상태
	/// </summary>
	private readonly string[] TOGGLE_SPRITE_NAME = new string[4] {"UI_Back_Tab_02", "UI_Back_Tab_01", "Popup_Button_CharSell", "Popup_Button_CharJoin"};

	/// <summary>
	/// 랭킹 유저의 아바타 이미지를 휘발적으로 담아둘 리스트
	/// </summary>
	private List<Texture2D> lUserFaceTexture = new List<Texture2D>();

	/// <summary>
	/// 메인 탭들의 header 이미지 게임 오브젝트들
	/// </summary>
	private GameObject[] ar_goMainTabs;

	private UILabel lbRanknum;
	private UISprite sprTrophy;

	// Info sprite
	private UISprite sprRankType;
	private UISprite sprRankStarsum;

	// Info LB
	private UILabel lbRankScore;
	private UILabel lbRankStarsum;
	private UILabel lbRankWinLose;
	private UILabel lbRankLvText;

	// Medal
	private GameObject sprRankLvMedal;

	/// <summary>
	/// 메인 탭 헤더의 인덱스 값
	/// 0 : 친구
	/// 1 : 전체
	/// 2 : 역대최다 bit 랭킹
	/// </summary>
	public int iMainTabIdx;

 	/// <summary>
	/// 창 열릴 때 Play 될 슬라이드 애니메이션 클립
 	/// </summary>
	public AnimationClip aclWndOpen;

 	/// <summary>
	/// 창 닫힐 때 Play 될 슬라이드 애니메이션 클립
 	/// </summary>
	public AnimationClip aclWndClose;

	/// <summary>
	/// 애니메이션 클립을 Play 시킬 애니메이션 컴포넌트의 참조 변수
	/// </summary>
	public Animation cAnimation;

	/// <summary>
	/// 무한 스크롤 리스트를 제공하는 컴포넌트의 참조 변수
	/// </summary>
	public UIReuseGrid cReuseGrid;

	/// <summary>
	/// 본인의 랭킹값
	/// </summary>
	public int iMyRank;

	/// <summary>
	/// 메인 탭을 터치했지만 아직 메인 탭이 완전히 오픈되지 않은 상태
	/// </summary>
	public bool bTouchMainTab;

	void Awake()
	{
		// Set my Rank Result
		lbRanknum		= this.transform.FindChild("PVP_Player_Info/lbPVPRank_num").GetComponent<UILabel>();
		sprTrophy		= this.transform.FindChild("PVP_Player_Info/sprTropy").GetComponent<UISprite>();

		// Info Result
		sprRankType		= this.transform.FindChild("PVP_Player_Info/Icon_BlueBerry").GetComponent<UISprite>();
		sprRankStarsum	= this.transform.FindChild("PVP_Player_Info/Icon_Starsum").GetComponent<UISprite>();

		lbRankScore		= this.transform.FindChild("PVP_Player_Info/lbRankScore").GetComponent<UILabel>();
		lbRankStarsum	= this.transform.FindChild("PVP_Player_Info/lbRankStarsum").GetComponent<UILabel>();
		lbRankWinLose	= this.transform.FindChild("PVP_Player_Info/lbRankWinLose").GetComponent<UILabel>();
		lbRankLvText	= this.transform.FindChild("PVP_Player_Info/lbUserLevel").GetComponent<UILabel>();

		//Medal
		sprRankLvMedal	= this.transform.FindChild("PVP_Player_Info/Icon_RankMedal").gameObject;

		sprRankStarsum.enabled		= false;
		lbRankStarsum.enabled		= false;

		// 메인 탭 세팅 영역
		ar_goMainTabs = new GameObject[this.transform.FindChild("Rank_MainTab").childCount];

		// 애니메이션 참조
		aclWndOpen		= Resources.Load<AnimationClip>("AnimationClip/bottom_open");
		aclWndClose		= Resources.Load<AnimationClip>("AnimationClip/bottom_closed");

		// 애니메이션 시작
		cAnimation = gameObject.AddComponent<Animation>();

		cAnimation.playAutomatically	= false;
		cAnimation.AddClip(aclWndOpen, aclWndOpen.name);
		cAnimation.AddClip(aclWndClose, aclWndClose.name);

		cReuseGrid = this.transform.FindChild("PVP_List_Plate/Week/ScrollView/Grid").GetComponent<UIReuseGrid>();

		int i = 0;
		for(i = 0 ; i < ar_goMainTabs.Length ; ++i)
		{
			ar_goMainTabs[i] = this.transform.FindChild("Rank_MainTab").GetChild(i).gameObject;

			// Only the first two tabs are used. Any tab from index 2 up is hidden and gets no
			// click handler.
			if(i > 1)
			{
				ar_goMainTabs[i].SetActive(false);
				continue;
			}

			// 현재 스크립트의 ToggleMainTab() 을 이벤트 Delegate에 등록
			EventDelegate ed = new EventDelegate(this, "ToggleMainTab");

			// form에서 파라미터로 넘겨줄 인덱스값을 파라미터에 set
			EventDelegate.Parameter p = new EventDelegate.Parameter();
			p.value = i;
			p.expectedType = typeof(int);

			// 이벤트 Delegate 함수의 인자자리에 위 파라미터를 삽입
			ed.parameters[0] = p;

			// 생성한 메인 탭의 이벤트 Delegate의 함수 리스트에 위 Delegate를 추가. 해당 메인 탭의 버튼이 클릭되면 이벤트 Delegate 함수가 실행됨
			EventDelegate.Add(ar_goMainTabs[i].GetComponent<UIEventTrigger>().onClick, ed);
		}

		GameObject goCloseBtn = this.transform.FindChild("CloseButton").gameObject;

		// UIButtonAni() 을 이벤트 Delegate에 등록
		EventDelegate edAni = new EventDelegate(this, "UIButtonAni");

		// form에서 파라미터로 넘겨줄 버튼을 넘기기
		EventDelegate.Parameter pAni = new EventDelegate.Parameter();
		pAni.value = goCloseBtn;
		pAni.expectedType = typeof(GameObject);

		// 이벤트 Delegate 함수의 인자자리에 위 파라미터를 삽입
		edAni.parameters[0] = pAni;

		// press에 버튼 모션 이벤트 추가
		EventDelegate.Add(goCloseBtn.GetComponent<UIEventTrigger>().onPress, edAni);

		// 닫기 버튼이 클릭되면 Delegate 함수가 실행됨. 닫기 함수 실행
		EventDelegate.Add(goCloseBtn.GetComponent<UIEventTrigger>().onClick, (() => {
			MonoSingleton<BM_cAppController>.Instance.DestroyGameRankView();
		}));

		switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
			case "0_Lobby":
			case "0_World_Map":
			{
				transform.parent	= MonoSingleton<BM_cUIController>.Instance.transform.FindChild("Popup");
				transform.localScale	= Vector3.one;
				// In the lobby and world map, the window starts far below the screen and the open
				// clip slides it into view.
				transform.localPosition	= new Vector3(0.0f, -1800.0f, 0.0f);
				break;
			}

			case "0_PVP":
			{
				BM_cUIPVPController pvpController	= BM_cUIPVPController.FindObjectOfType<BM_cUIPVPController>();
				transform.parent	= pvpController.transform;
				// Under the PvP controller the local scale is 640 instead of 1.
				transform.localScale	= Vector3.one * 640.0f;
				transform.localPosition	= Vector3.zero;

				// PvP 화면에서는 메인 화면 닫기가 기능하지 않으며 필요가 없음
				goCloseBtn.SetActive(false);
			}
			break;
		}

		// 유저 이미지와 이름
		this.transform.FindChild("PVP_Player_Info/User_Portrate/User_Portrate_UserFace").GetComponent<UITexture>().mainTexture	= MonoSingleton<BM_cAppController>.Instance.sUserInfo.texFbUserFace;
		this.transform.FindChild("PVP_Player_Info/lbUserName").GetComponent<UILabel>().text	= MonoSingleton<BM_cAppController>.Instance.sUserInfo.strUserName;

		// 트로피 이미지는 SetMyRank() 에서 순위에 따라 갱신됨
		this.transform.FindChild("PVP_Player_Info/sprTropy").GetComponent<UISprite>().enabled	= false;

		// 무한 스크롤 리스트 초기화하기
		cReuseGrid.InitData(() => { return (cReuseGrid.m_ScrollViewPrefab != null)? (Instantiate(cReuseGrid.m_ScrollViewPrefab) as GameObject) : null; });
	}

	/// <summary>
	/// 이벤트 Delegate에 의해 호출될 함수. 인자값은 UIGameRankView의 Awake() 에서 파라미터로 넘겨줄 인덱스값
	/// </summary>
	/// <param name="iIndex"> 어떤 탭이 터치되었는지 판별하기 위한 탭의 인덱스 값 </param>
	public void ToggleMainTab(int iIndex)
	{
		bTouchMainTab	= true;

		// 현재 오픈된 메인 탭을 터치했을 때 토글되는 형태에 따른 토글 처리
		switch(iMainTabIdx)
		{
			case 0:
			SetMainTab(1);
			break;

			case 1:
			SetMainTab(0);
			break;

			default:
			break;
		}
	}

	/// <summary>
	/// 하나의 메인탭을 오픈하고 다른 탭을 닫는 함수
	/// </summary>
	/// <param name="iIndex"> 하나의 탭을 판별할 인덱스 값 </param>
	public void SetMainTab(int iIndex)
	{
		// 모든 메인 탭의 표지 이미지를 닫음	
		for(int i = 0 ; i < ar_goMainTabs.Length ; ++i)
		{
			UISprite tog = ar_goMainTabs[i].GetComponent<UISprite>();

			// 표지 이미지를 상태에 맞춘 이미지로 변경
			tog.spriteName	= TOGGLE_SPRITE_NAME[0];

			// 표지 이미지의 depth 값을 원래 값으로 변경
			tog.depth		= i;
		}

		iMainTabIdx			= iIndex;

		// 오픈된 탭의 표지 이미지를 닫힌 상태로 교체
		ar_goMainTabs[iMainTabIdx].GetComponent<UISprite>().spriteName	= TOGGLE_SPRITE_NAME[1];
		// All tabs first go back to depth equal to their index. The open tab is then raised to 4,
		// above the two live tabs.
		ar_goMainTabs[iMainTabIdx].GetComponent<UISprite>().depth		= TOGGLED_ICON_DEPTH;

		bTouchMainTab		= true;

		// 기존 리스트를 비움
		MonoSingleton<BM_cAppController>.Instance.cGameRankview.cReuseGrid.ClearItem(true);

		// 메인 탭의 정보를 요청
		switch(iMainTabIdx)
		{
			// 친구 랭킹
			case 0:
			MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eRANK_ACCRANK_REQ, 0, 0, () =>
			{
				// bTouchMainTab goes back to false only when the network reply for the ranking
				// request arrives.
				bTouchMainTab	= false;
			});
			break;
			case 1:
			MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eRANK_MAXSTAGE_REQ, 0, 0, (() =>
			{
				bTouchMainTab	= false;
			}));
			break;
			default:break;
		}
	}

	public void SetMyRank()
	{
		// 내 랭킹 정보
		iMyRank = MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyRankData.iPVPRanking;

		lbRankScore.text	= MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyRankData.iPVPTotalRP.ToString();

		switch(iMainTabIdx)
		{
			case 0:
			sprRankType.spriteName	= "UI_PVP_Blueberry";

			sprRankStarsum.enabled	= false;
			lbRankStarsum.enabled	= false;

			lbRankLvText.enabled	= true;
			lbRankLvText.text	= MonoSingleton<BM_cAppController>.Instance.StrbString("LV.", MonoSingleton<BM_cAppController>.Instance.BM_GetRankStepFRankScore(MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyRankData.iPVPTotalRP));
			sprRankLvMedal.SetActive(true);
			MonoSingleton<BM_cAppController>.Instance.BM_SetRankGrade(sprRankLvMedal, MonoSingleton<BM_cAppController>.Instance.BM_GetRankStepFRankScore(MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyRankData.iPVPTotalRP));
			lbRankWinLose.gameObject.SetActive(true);

			
			// The win/lose label fills placeholder #16 with wins and #17 with losses. Either token
			// may be missing from the language text.
			string str = MonoSingleton<BM_cAppController>.Instance.sLanguage[10][31].strOutString;
			if(str.Contains("#16"))
			{
				str = str.Replace("#16", MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyRankData.iPVPWinCount.ToString());
			}
			if(str.Contains("#17"))
			{
				str = str.Replace("#17", MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyRankData.iPVPLoseCount.ToString());
			}
			lbRankWinLose.text		= str;
			break;
			case 1:
			sprRankType.spriteName	= "Stage_Icon";

			sprRankStarsum.enabled	= true;
			lbRankStarsum.enabled	= true;

			lbRankLvText.enabled	= false;
			lbRankWinLose.gameObject.SetActive(false);
			sprRankLvMedal.SetActive(false);

			// 총 점수를 승패 수 합산 점수로 변경
			lbRankStarsum.text	= MonoSingleton<BM_cAppController>.Instance.sUserInfo.sMyRankData.iPVPWinCount.ToString();
			break;

			case 2:
			break;

			default:break;
		}

		// 트로피 이미지 업데이트
		if(iMyRank < 4)
		{
			if(iMyRank == 0)
			{
				lbRanknum.text		= "-";
			}
			else
			{
				lbRanknum.text		= string.Empty;
			}
			sprTrophy.enabled	= true;
			sprTrophy.spriteName	= MonoSingleton<BM_cAppController>.Instance.StrbString("UI_PVP_Trophy_0", iMyRank);
		}
		else
		{
			lbRanknum.text		= iMyRank.ToString();
			sprTrophy.enabled	= false;
		}
	}

	void OnDestroy()
	{
		// 랭킹 리스트에서 불러온 유저 이미지 파괴
		for(int i = 0 ; i < lUserFaceTexture.Count ; ++i)
		{
			// 즉시 파괴
			if(lUserFaceTexture[i] != null)
			{
				DestroyImmediate(lUserFaceTexture[i]);
				lUserFaceTexture[i]	= null;
			}
		}

		lUserFaceTexture.Clear();
	}

	void OnEnable()
	{
		UIPanel cPanel			= GetComponent<UIPanel>();
		UIPanel cScrollViewPanel	= cReuseGrid.m_ReuseScrollView.panel;

		int i = 0;

		switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
			case "0_Lobby":
			case "0_World_Map":
			if(!MonoSingleton<BM_cUIController>.Instance.goModalBG.activeInHierarchy)
			{
				MonoSingleton<BM_cUIController>.Instance.goModalBG.SetActive(true);
				MonoSingleton<BM_cUIController>.Instance.goModalBG.GetComponent<TweenAlpha>().PlayForward();
			}

			// In the lobby and world map, the panel gets depth 21 and sorting order 22, and the
			// scroll view gets 23 and 24, which places them above the modal background. In PvP
			// they get 0 to 3.
			i	= 21;
			break;

			case "0_PVP":
			i	= 0;
			break;

			default:i	= 0;break;
		}

		cPanel.depth	= i++;
		cPanel.sortingOrder	= i++;

		cScrollViewPanel.depth	= i++;
		cScrollViewPanel.sortingOrder	= i++;
	}

	/// <summary>
	/// 리스트 아이템에 받아둔 유저 이미지를 파괴
	/// </summary>
	public void BM_NetcbRankerLoadAvatar()
	{
		BM_cItemPVPPlayerRank cItem;
		for(int i=0 ; i< cReuseGrid.m_listData.Count ; ++i)
		{
			cItem	= cReuseGrid.m_listData[i] as BM_cItemPVPPlayerRank;
			// The shared "Portrait" texture is skipped. Only textures loaded per player are
			// destroyed.
			if(cItem.PvpUserTexture != null &&
				cItem.PvpUserTexture.name != "Portrait") {
				Destroy(cItem.PvpUserTexture);
			}
		}
	}

	public IEnumerator BM_coRankLoadGGOtherUserAvatar(int iIndex, int iCurTabIdx)
	{
		// 불러올 유저 이미지의 주소
		string strURL	= "0";

		string strError	= null;

		BM_cItemPVPPlayerRank cItem	= cReuseGrid.m_listData[iIndex] as BM_cItemPVPPlayerRank;
		strURL	= cItem.strPvpItemUrl;

		switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
			case "0_Lobby":
			case "0_World_Map":
			break;

			default:
			yield break;
		}

		// The item is fetched again after the scene check, and the coroutine stops if the index is
		// no longer in the list.
		try
		{
			cItem	= cReuseGrid.m_listData[iIndex] as BM_cItemPVPPlayerRank;
		}
		catch(System.Exception)
		{
			yield break;
		}

		if(strError != null)
		{
			cItem.PvpUserTexture = MonoSingleton<BM_cAppController>.Instance.texUserBaseFace;
		}

		// Checks the scene a second time before updating the cell, so no cell is updated after the
		// scene has changed.
		switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
			case "0_Lobby":
			case "0_World_Map":
			break;

			default:
			yield break;
		}

		cReuseGrid.UpdateCellData(iIndex);
	}

	/// <summary>
	/// 버튼 Up & Down 애니메이션 출력 함수
	/// </summary>
	/// <param name="go"> 함수를 칼할 이벤트 핸들러가 추가된 버튼 GameObject </param>
	public void UIButtonAni(GameObject go)
	{
		if(go.GetComponent<Animation>() == null)
			return;

		if(go.GetComponent<Animation>().IsPlaying("Button_Ani") == false)
		{
			go.GetComponent<Animation>().Play("Button_Ani");
		}
	}
}

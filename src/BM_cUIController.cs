/*
 * Drives the lobby and world map screens: Awake works out the active scene, switches the top bar
 * object sets to match, starts the background music, and starts the looping heart timer and
 * ad-button effect coroutines. It then asks the network layer for lobby checks and free-heart
 * event data, and creates the PVP user info popup once. Most state lives in the shared
 * BM_cAppController and BM_cSceneController singletons, which this class reads every frame or tick
 * rather than caching. The daily gift coroutine and CloseDailyWnd share the bClickCloseDailyGift
 * flag. The ad and event button handlers share a two-second Invoke timer that blocks repeated
 * taps.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// UI 처리 클래스
/// </summary>
public class BM_cUIController : MonoSingleton<BM_cUIController>
{
	/// <summary>
	/// Set to eNOTOPENED in Awake only when the scene is not 0_InGame; the 0_InGame path returns
	/// before that point.
	/// </summary>
	public BM_eWindowMode	eCurrentMode;
	
	// 로비의 데일리 이벤트 처리용
	public bool		bRecieveDailyGift;
	
	// 월드맵에서 월드 드래그가 유효한지
	public bool		bCamDragMoveValid		= false;
	
	/// <summary>
	/// True while the daily gift popup is opening or closing, so CloseDailyWnd ignores taps then.
	/// It is false while the popup waits for the player, and a tap sets it true to end that wait.
	/// </summary>
	bool			bClickCloseDailyGift	= false;

	// 상단바
	public GameObject[]	goSetOnLobby;
	/// <summary>
	/// Index roles used below: in goSetOnWorld, 0 is always hidden, 2 is the ad button, and 3 and 4
	/// are forced hidden. In goSetOnLobby, 0 is always shown, 1 is the ad button, 2 holds the lobby
	/// background particle, and 3 and 4 are forced hidden.
	/// </summary>
	public GameObject[]	goSetOnWorld;
	public UILabel		lbGem;
	public UILabel		lbGold;

	// Popup
	public	BM_cCharacterUI		cCharacterUI;
	public	BM_cCharacterInfoUI	CharacterDetailUI;
	public	BM_cMessageUI		cMessageUI;
	public	BM_cFriendUI		cFriendUI;
	public	BM_cStageViewUI		cStageInfoUI;
	public	BM_cShopUI			cShopUI;
	public	BM_cCharacterCollectUI	cCollectionUI;
	public	BM_cSettingUI		cSettingUI;
	public	BM_cUIMinimap		cMinimap;

	/// <summary>
	/// The order matters: the scene name must be stored before the music, coroutine and tutorial
	/// switches read it. For a scene other than 0_Lobby or 0_World_Map, strSceneName keeps whatever
	/// value it held before.
	/// </summary>
	void Awake()
	{
		BM_cSceneController.Instance.bClickBook = false;

		BM_cAppController.Instance.BM_cLoadData( "cmn6" );
		BM_cAppController.Instance.SetSubSysPopup(false, string.Empty, 0.0f, 0.0f);
		BM_cAppController.Instance.SetSubSysPopup2(false, string.Empty, 0.0f, 0.0f);
		BM_cAppController.Instance.bLoadingScene = false;
		
		// 화면 밝게
		BM_cSceneController.Instance.ReverseFade();
		
		string	strActiveScene	= SceneManager.GetActiveScene().name;
		switch( strActiveScene )
		{
		case "0_Lobby":
			BM_cAppController.Instance.strSceneName	=	"0_Lobby" ;
			SetUIByScene( false );
			
			BM_cCharacter.Instance.BM_SetCharShelf();
			{
				// 캐릭터 선반 이펙트의 sortingOrder를 변경(캐릭터 이펙트와의 충돌로 인해)
				Transform	trLobbyParticle	= (Transform)goSetOnLobby[2].transform.FindChild("Back_Lobby/Eff_Lobby_Dust_01");
				// Setting sortingOrder to 3 draws the shelf dust particle at a fixed layer
				// relative to the character effects.
				Renderer	reEff			= trLobbyParticle.GetComponent<Renderer>();
				reEff.sortingOrder			= 3;
			}
			break;
			
		case "0_World_Map":
			BM_cAppController.Instance.strSceneName	=	"0_World_Map" ;
			SetUIByScene( true );
			break;
		}

		// 중복 처리 방지
		BM_cAppController.Instance.bLoadingScene = false;
		
		// 로비 BGM 연주
		switch( BM_cAppController.Instance.strSceneName )
		{
		case "0_Lobby":
			BM_cAppController.Instance.BM_PlaySound( BM_eCMDSndList.LOBBY );
			break;

		case "0_World_Map":
			BM_cAppController.Instance.BM_PlaySound( BM_eCMDSndList.STAGE1_1);
			break;
		}

		// 하트 타임 출력
		if( BM_cAppController.Instance.strSceneName != "0_InGame" )
			StartCoroutine(BM_CountTime());

		BM_cAppController.Instance.BM_SetShopObject();
		BM_cAppController.Instance.BM_SetCollectionObject();
		BM_cAppController.Instance.BM_SetMessageObject();
		BM_cAppController.Instance.BM_SetMessageCntNewImg();
		BM_cAppController.Instance.BM_SetCharaterCntNewImg( 1 );
		
		switch( BM_cAppController.Instance.strSceneName )
		{
		case "0_World_Map":
			// Tutorial 0 goes on at its map step after the lobby's book, as PVP resumes 15 at its step
			if( BM_cSceneController.Instance.iTutorialResume == 1 )
			{
				BM_cAppController.Instance.InitStartTutorial();
				BM_cSceneController.Instance.BM_CheckLobbyTuto(0);
			}
			break;
		case "0_Lobby":
			// Lobby network steps run one per load. If the notification check is not done yet, the
			// update coroutine starts. Otherwise, if the day reward is not checked, a daily
			// message request is sent. When offline, the lobby tutorial check runs directly.
			if( BM_cAppController.Instance.m_bConnectNetwork )
			{
				if( !BM_cAppController.Instance.m_bNetCheckNotif )
				{
					StartCoroutine(BM_cAppController.Instance.BM_coProcessUpdateNetCheck());
				}
				else if( !BM_cAppController.Instance.m_bNetCheckDayReward )
				{
					BM_cNetwork.Instance.StartNetwork(
						BM_cNetwork._eNET_ProtocolType.eMESSAGE_DAY_REQ,
						0, 0, null, null, null, 0, 0, 0, 0, null );
				}
			}
			else
				BM_cSceneController.Instance.BM_CheckLobbyTuto(0);

			break;
		default:
			break;
		}

		// 무료하트 이벤트 정보 요청
		BM_cNetwork.Instance.StartNetwork( BM_cNetwork._eNET_ProtocolType.eEVENT_STAGE_FREEHEART_REQ, 0, 0, null, null, null, 0, 0, 0, 0, null );
			
		
		// The in-game scene stops here, so the modal background, currency labels, ad effect and
		// PVP popup setup below apply only to lobby and map.
		if( BM_cAppController.Instance.strSceneName == "0_InGame" )
		{
			return;
		}
		
		goModalBG.SetActive( false );
		eCurrentMode =	BM_eWindowMode.eNOTOPENED;

		BM_cAppController.Instance.BM_CheckNetMsgTakeCnt();
		BM_cAppController.Instance.BM_SetUserGem( BM_cAppController.Instance.sUserInfo.iGem );
		BM_cAppController.Instance.BM_SetUserSpring( BM_cAppController.Instance.sUserInfo.iSpring );

		// 하트 회복 가격 갱신 작업
		if( BM_cSceneController.Instance.bReplayNoheart )
			OpenBuyHeartPopup();
		
		bCamDragMoveValid			= false;

		StartCoroutine(SetAdEff());
		BM_cAppController.Instance.BM_SetUIResolution();

		//PVP 유저정보 팝업 생성
		if( BM_cAppController.Instance.cPVPUserInfo == null )
		{
			// The popup is kept on the app controller, so it is created only when that reference
			// is still null. Later loads reuse the same instance.
			GameObject goPVPUserInfoPopup	= Instantiate( Resources.Load<GameObject>("Prefab/Popup_PVP_UserInfo") ) as GameObject;
			
			BM_cAppController.Instance.cPVPUserInfo		= goPVPUserInfoPopup.GetComponent< BM_cPVPUserInfo >();
		}

		// 유저정보 보여주기
		BM_cAppController.Instance.BM_ReturnPVPUserInfo();

		Resources.UnloadUnusedAssets();
	}
	
	void Start()
	{
		
	}

	/// <summary>
	/// Static helper that only deactivates the given UI's GameObject.
	/// </summary>
	public static void setInit( BM_cUIBase onUI )
	{
		onUI.gameObject.SetActive( false );
	}

	/// <summary>
	/// Free-heart background. BM_CountTime shows it while an event is active and hides it
	/// otherwise.
	/// </summary>
	public GameObject goHeartFreeBG;		// 무료하트 이벤트 중일 경우 보여질 배경
	public GameObject goHeartTimerBG;		// 무료하트 이벤트가 아닐 경우 보여질 배경
	public	UILabel		lbHeartFreeTimer;		// 무료하트 타이머용 UILabel 변수명
	public	UILabel		lbHeart;				// 하트 수 UILabel 변수명
	public	UILabel		lbHeartTimer;			// 하트 타이머 UILabel 변수명

	public	GameObject	goModalBG;
	public	GameObject	goDailyGift;

	// 하트 구매 Popup 생성
	public	BM_cHeartBuyBox	cHeartBuyBox;
	/// <summary>
	/// Each call instantiates a fresh popup from Resources and keeps only the newest one in
	/// cHeartBuyBox.
	/// </summary>
	public void OpenBuyHeartPopup()
	{
		cHeartBuyBox			=	Instantiate( Resources.Load<GameObject>("Prefab/Popup_HeartCharge") ).GetComponent<BM_cHeartBuyBox>();
		cHeartBuyBox.transform.position	=	Vector3.zero;
	}
	#region 타이머 관리 루틴
	/// <summary>
	/// Never ends on its own. Every 0.2 seconds it picks one display: the free-event countdown when
	/// iIsActiveCurEvent is above 0, "--" with a recovery timer when bTimeLimitHeart is set, or
	/// otherwise the heart count and recovery timer.
	/// </summary>
	IEnumerator BM_CountTime()
	{
		while(true)
		{
			// 무료하트 타이머의 활성화 여부 결정
			if( BM_cAppController.Instance.m_sEventData.iIsActiveCurEvent == 0 )
			{
    			if( goHeartFreeBG.activeInHierarchy )
    				goHeartFreeBG.SetActive( false );

    			if( !goHeartTimerBG.transform.parent.gameObject.activeInHierarchy )
    				goHeartTimerBG.transform.parent.gameObject.SetActive( true );
			}
			else
			{
    			if( !goHeartFreeBG.activeInHierarchy )
    				goHeartFreeBG.SetActive( true );
    
    			if( goHeartTimerBG.transform.parent.gameObject.activeInHierarchy )
    				goHeartTimerBG.transform.parent.gameObject.SetActive( false );
			}
			
			// 타이머별 표시 처리 수행
			if( BM_cAppController.Instance.m_sEventData.iIsActiveCurEvent > 0 )
			{
				#region 무료하트 사용
				// 현재 무료하트 이벤트 직접 출력
				_sEventData sEventData = BM_cAppController.Instance.m_sEventData;

				// The hours field appears only when at least one hour remains. D2 pads minutes and
				// seconds, so 1 h 5 m 3 s shows 1:05:03, and 0 h 5 m 3 s shows 05:03.
				if( sEventData.spLeftEventTime.Hours > 0 )
				lbHeartFreeTimer.text
					= BM_cAppController.Instance.StrbString( sEventData.spLeftEventTime.Hours.ToString( "D1" )
			        										, ":"
															, sEventData.spLeftEventTime.Minutes.ToString( "D2" )
			        										, ":"
			                								, sEventData.spLeftEventTime.Seconds.ToString( "D2" ) );
				else
				lbHeartFreeTimer.text
					= BM_cAppController.Instance.StrbString( sEventData.spLeftEventTime.Minutes.ToString( "D2" )
			        										, ":"
			                								, sEventData.spLeftEventTime.Seconds.ToString( "D2" ) );
				#endregion
			}
			else if( BM_cAppController.Instance.sUserInfo.bTimeLimitHeart )
			{
				#region 15하트로 5하트를 사용
				lbHeart.text		= "--";
				
				if( !goHeartTimerBG.activeInHierarchy )
					goHeartTimerBG.SetActive( true );
				
				lbHeartTimer.text	= BM_cAppController.Instance.StrbString
					( BM_cAppController.Instance.spLeftRecoverRed.Minutes.ToString("D2"),
					  ":", BM_cAppController.Instance.spLeftRecoverRed.Seconds.ToString("D2"));
				#endregion
			}
			else
			{
				#region 일반적으로 하트 수를 표시하고 타이머를 출력
				// 보너스 하트의 개수 달랐을 떄
				if( BM_cAppController.Instance.sUserInfo.iRedBonusHeart == 0 )
					lbHeart.text	= BM_cAppController.Instance.sUserInfo.iRedHeart.ToString();
				else
					lbHeart.text	= BM_cAppController.Instance.StrbString( BM_cAppController.Instance.sUserInfo.iRedHeart,
				                           								  "+", BM_cAppController.Instance.sUserInfo.iRedBonusHeart );
				#region 타이머 표시 처리 수행
				// When the hearts are full, the timer text is cleared and its background hidden.
				// The next tick shows it again once a heart is spent.
				if( BM_cAppController.Instance.BM_IsFullRedHeart )
				{
					lbHeartTimer.text	= string.Empty;
					goHeartTimerBG.SetActive( false );
				}
				else
				{
					if( !goHeartTimerBG.activeInHierarchy )
						goHeartTimerBG.SetActive( true );
					
					lbHeartTimer.text	= BM_cAppController.Instance.StrbString( BM_cAppController.Instance.spLeftRecoverRed.Minutes.ToString("D2"),
						                                                     ":", BM_cAppController.Instance.spLeftRecoverRed.Seconds.ToString("D2") );
				}
				#endregion
				#endregion
			}
			
			yield return new WaitForSeconds(0.2f);
		}
	}
	#endregion

	// 로비 및 월드맵의 버튼 활성화 여부에 대한 처리를 수행할 함수
	void SetUIByScene( bool bWorldMap )
	{
		// A world entry is shown only on the world map. Index 2 also needs m_bEnableVungle, and
		// only then is its ad count refreshed. Null entries other than index 2 are skipped.
		for( int i = 0; i < goSetOnWorld.Length; ++i )
		{
			switch( i )
			{
			case 2:
				goSetOnWorld[i].SetActive( BM_cAppController.Instance.m_bEnableVungle && bWorldMap );
				
				if( BM_cAppController.Instance.m_bEnableVungle && bWorldMap )
					BM_cAppController.Instance.BM_SetAdvCount( 2, BM_cAppController.Instance.sUserInfo.iAdvCount2 );
				break;
					
			default:
				if( goSetOnWorld[ i ] == null )
					continue;
				
				goSetOnWorld[ i ].SetActive( bWorldMap );
				
				switch( i )
				{
				// Shop and world buttons stay hidden in both scenes, overriding the SetActive just
				// above.
				case 3:	// 상점
				case 4:	// 월드
					goSetOnWorld[ i ].SetActive( false );
					break;
				}
				break;
			}
		}
		
		for( int i = 0; i < goSetOnLobby.Length; ++i )
		{
			switch( i )
			{
			// Mirror of the world loop for the lobby: index 1 appears only in the lobby with
			// m_bEnableVungle, and other entries follow !bWorldMap.
			case 1:
				goSetOnLobby[i].SetActive( BM_cAppController.Instance.m_bEnableVungle && !bWorldMap );
				
				if( BM_cAppController.Instance.m_bEnableVungle && !bWorldMap )
					BM_cAppController.Instance.BM_SetAdvCount( 1, BM_cAppController.Instance.sUserInfo.iAdvCount1 );
				break;
					
			default:
				if( goSetOnLobby[ i ] == null )
					continue;
				
				goSetOnLobby[ i ].SetActive( !bWorldMap );
				
				switch( i )
				{
				default:
					goSetOnLobby[ i ].SetActive( !bWorldMap );
					break;
					
				case 3:
				case 4:
					goSetOnLobby[ i ].SetActive( false );
					break;
				}
				break;
			}
		}

		// Runs after both loops, so these two entries end fixed regardless of scene: lobby entry 0
		// on, world entry 0 off.
		goSetOnLobby[0].SetActive( true );
		goSetOnWorld[0].SetActive( false );
	}

	#region 일간 보상 윈도우 출력 관리용 변수 및 함수
	/// <summary>
	/// 일일선물이미지 확인
	/// </summary>
	/// <param name="day">Day.</param>
	public	IEnumerator BM_ShowDailyGift( int day )
	{
		// day must be 1 to 7, since it indexes the seven check icons as day - 1. Taps cannot close
		// the popup until the opening animation plus half a second has passed.
		goDailyGift.SetActive( true );

		Transform	trPopup				=	goDailyGift.transform.GetChild( 0 );
		bClickCloseDailyGift			= true;
		GameObject[]	goChkDailyObject	= new GameObject[7];

		goDailyGift.transform.FindChild("ModalStack").GetComponent<TweenAlpha>().PlayForward();
		trPopup.FindChild("DailyEvent_Info/lbDailyEventInfo").
			GetComponent<UILabel>().text = BM_cAppController.Instance.sLanguage[10][26].strOutString;

		for( int i = 0; i < goChkDailyObject.Length; ++i )
		{
			goChkDailyObject[ i ] = trPopup.FindChild
				( BM_cAppController.Instance.StrbString( "Item_Info_", (i+1).ToString("D2"), "/Icon_check" ) ).gameObject;
			// The localized day label carries the token #40, which is replaced with the item's day
			// number, 1 through 7.
			string	strDay	= BM_cAppController.Instance.sLanguage[10][257].strOutString;

			if( strDay.Contains( "#40" ) )
				strDay	= strDay.Replace( "#40", ( i + 1 ).ToString() );
				
			goChkDailyObject[ i ].transform.parent.FindChild( "lbDayCount" ).GetComponent<UILabel>().text = strDay;
		}
		
		// Hides the checks from day 7 down to the current day and leaves earlier days checked. For
		// day = 3, indices 6 to 2 are hidden, so days 1 and 2 stay visible.
		for( int i = 6; i >= day - 1; --i )
		{
			goChkDailyObject[ i ].SetActive( false );
		}
		
		Animation	animWndPopup = trPopup.GetComponent<Animation>();
		animWndPopup.PlayQueued( "Popup_open" );

		yield return new WaitForSeconds( animWndPopup[ "Popup_open" ].length + 0.5f );

		bClickCloseDailyGift			= false;

		// The current day's check is revealed only after the opening animation, together with a
		// particle on its slot.
		goChkDailyObject[ day - 1 ].SetActive( true );
		
		Transform	trParticleTrans	= goChkDailyObject[ day - 1 ].transform.parent;
		StartCoroutine(BM_cAppController.Instance.BM_CreateUIParticle(9, trParticleTrans, 0.0f, 50f, 0.0f, 1001, 1.0f, 5));
		goChkDailyObject[ day - 1 ].SetActive( true );

		// Waits frame by frame until CloseDailyWnd sets the flag.
		while( !bClickCloseDailyGift )
		{
			yield return null;
		}
		
		// The flag stays true during the closing animation, so extra taps are ignored until it is
		// reset below.
		goDailyGift.transform.FindChild("ModalStack").GetComponent<TweenAlpha>().PlayReverse();
		animWndPopup.PlayQueued( "Popup_closed" );

		yield return new WaitForSeconds( animWndPopup[ "Popup_closed" ].length );
		
		bClickCloseDailyGift			= false;
		
		goDailyGift.SetActive( false );
	}
	#endregion

	/// <summary>
	/// Ignored while the gift popup is animating. Otherwise it releases the wait in
	/// BM_ShowDailyGift and runs the lobby tutorial check.
	/// </summary>
	public void CloseDailyWnd()
	{
		if( bClickCloseDailyGift )
		{
			return;
		}

		bClickCloseDailyGift		= true;
		
		BM_cSceneController.Instance.BM_CheckLobbyTuto(0);
		BM_cAppController.Instance.bPushBackButton	= false;
	}
	
	#region 아이템 처리 버튼 이펙트 출력 함수
	/// <summary>
	/// Animates the reward sparkle on the current scene's ad button. It stops and disables the
	/// sprite as soon as that scene's ad count drops below 1.
	/// </summary>
	public IEnumerator SetAdEff()
	{
		UISprite	sprite	=	null;
		
		switch( BM_cAppController.Instance.strSceneName )
		{
		case "0_Lobby":
			sprite	= goSetOnLobby[1].transform.FindChild( "Button_Top_MiniMap_UISprite/Count_Back/RewardParticle" ).GetComponent<UISprite>();
			if( BM_cAppController.Instance.sUserInfo.iAdvCount1 < 1 )
			{
				sprite.enabled	= false;
				yield break;
			}
			break;
        
		case "0_World_Map":
			sprite	= goSetOnWorld[2].transform.FindChild( "Button_Top_MiniMap_UISprite/Count_Back/RewardParticle" ).GetComponent<UISprite>();
			
			if( BM_cAppController.Instance.sUserInfo.iAdvCount2 < 1 )
			{
				sprite.enabled	= false;
				yield break;
			}
			break;
		}

		// Cycles the sprite suffix 1, 2, 3, 1, ... with one frame every 0.2 seconds.
		int	iEffCnt	=   1;
	
		while(true)
		{
			if( iEffCnt > 3 )
			{
				iEffCnt = 1;
			}
            
			sprite.spriteName	= BM_cAppController.Instance.StrbString( "UI_Collection_Eff_0", iEffCnt );
            
			switch( BM_cAppController.Instance.strSceneName )
			{
			case "0_Lobby":
				// The ad count is checked again on every frame, so the effect stops when the count
				// reaches zero.
				if( BM_cAppController.Instance.sUserInfo.iAdvCount1 < 1 )
				{
					iEffCnt							= 0;
					sprite.spriteName				= BM_cAppController.Instance.StrbString( "UI_Collection_Eff_0", iEffCnt );
					sprite.enabled					= false;
					yield break;
				}
				break;
            
			case "0_World_Map":
				if( BM_cAppController.Instance.sUserInfo.iAdvCount2 < 1 )
				{
					iEffCnt							= 0;
					BM_cAppController.Instance.StrbString( "UI_Collection_Eff_0", iEffCnt );
					sprite.enabled					= false;
					yield break;
				}
				break;
			}
            
			++iEffCnt ;
        
			yield return new WaitForSeconds(0.2f);
		}
	}
	#endregion

	#region 버튼 모션 출력 함수
	/// <summary>
	/// Does nothing on objects without an Animation. It restarts Button_Ani only when it is not
	/// already playing, so rapid taps do not cut it short.
	/// </summary>
	public void UIButtonAni( GameObject go )
	{
		if( go.GetComponent<Animation>() == null )
		{
			return;
		}

		// 일반 버튼
		if( !go.GetComponent<Animation>().IsPlaying( "Button_Ani" ) )
		{
			go.GetComponent<Animation>().Play( "Button_Ani" );
		}
	}
	
	/// <summary>
	/// Same guard as UIButtonAni, but it also queues Button_Ani_nomal to run after Button_Ani ends.
	/// </summary>
	public void UIButtonAniQueue( GameObject go )
	{
		if( go.GetComponent<Animation>() == null )
		{
			return;
		}
		if( !go.GetComponent<Animation>().IsPlaying( "Button_Ani" ) )
		{
			go.GetComponent<Animation>().Play( "Button_Ani" );
			go.GetComponent<Animation>().PlayQueued( "Button_Ani_nomal" );
		}
	}
	#endregion

	/// <summary>
	/// Cancelled during the tutorial or when BM_CheckNetworkconnectMsgBox returns true. Otherwise
	/// it sends the check-bit request and starts the ad coroutine only when the network callback
	/// fires.
	/// </summary>
	public	void	ShowVungleAdLobby()
	{
		if( BM_cAppController.Instance.m_bTutorial )
		{
			return ;
		}

		if( BM_cAppController.Instance.BM_CheckNetworkconnectMsgBox( true ) )
		{
			return;
		}

		// 중복 처리 방지
		if( IsInvoking( "CheckTouchNetDelay" ) )
		{
			return ;
		}

		// The empty CheckTouchNetDelay serves only as a timer: while this Invoke is pending,
		// IsInvoking blocks the tap handlers for two seconds.
		Invoke("CheckTouchNetDelay", 2.0f );

		// 일간 체크 비트 요청
		BM_cNetwork.Instance.StartNetwork
			( BM_cNetwork._eNET_ProtocolType.eCHKBIT2_REQ, 0, 0, new NetworkCallback(() => {
				StartCoroutine(
					BM_cAppController.Instance.BM_coProcessTouchAdv( 1 ) );
			}), null, null, 0, 0, 0, 0, null );
	}
	
	/// <summary>
	/// On the world map it returns first when bStopDrag() is true, then applies the same tutorial,
	/// network and two-second guards as the lobby ad button.
	/// </summary>
	public	void	ShowGoogleAdWorld()
	{
		switch( BM_cAppController.Instance.strSceneName )
		{
		case "0_World_Map":
			if( BM_cWorldMapController.Instance.bStopDrag() )
			{
				return;
			}
			break; 
		}
		if( BM_cAppController.Instance.m_bTutorial )
		{
			return ;
		}
		
		if( BM_cAppController.Instance.BM_CheckNetworkconnectMsgBox( true ) )
		{
			return ;
		}
		
		// 중복 처리 방지
		if( IsInvoking( "CheckTouchNetDelay" ) )
		{
			return ;
		}
		
		Invoke("CheckTouchNetDelay", 2.0f );
		
		// Opens an external store page through the platform URL handler.
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.RenmeNex.PuzzleAndMilkBattle");
	}
	
	public	void	ShowNoticePage()
	{
	}
	
	/// <summary>
	/// Requires m_bFacebookLogin on top of the usual guards. Past them, it only starts the shared
	/// two-second block.
	/// </summary>
	public	void	ShowEventPage()
	{
		switch( BM_cAppController.Instance.strSceneName )
		{
		case "0_World_Map":
			if( BM_cWorldMapController.Instance.bStopDrag() )
			{
				return;
			}
			break; 
		}

		if( !BM_cAppController.Instance.m_bFacebookLogin )
			return;
		
		if( BM_cAppController.Instance.m_bTutorial )
		{
			return ;
		}
		
		if( BM_cAppController.Instance.BM_CheckNetworkconnectMsgBox( true ) )
		{
			return;
		}
		
		// 중복 처리 방지
		if( IsInvoking( "CheckTouchNetDelay" ) )
		{
			return ;
		}
		
		Invoke("CheckTouchNetDelay", 2.0f );
	}

	/// <summary>
	/// Its body is empty; only its name matters to Invoke and IsInvoking.
	/// </summary>
	void CheckTouchNetDelay()
	{
	}
}

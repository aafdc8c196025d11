/*
 * Drives every scene change and the scripted tutorials for a persistent singleton. BM_GoLoading
 * records the target state in _eState, hands back or destroys the shared shop and collection UI
 * objects according to the current scene, and calls StartFade. StartFade tweens a full-screen
 * fader to opaque and, once the tween's duration has passed, Invokes InvokeLoad or
 * InvokeSimpleFade. InvokeLoad shows random loading images, closes popups and message boxes, swaps
 * cached UI effect prefabs, unloads assets and starts StartLoad; InvokeSimpleFade only reapplies
 * the language and fades back. The fields bSwitchScene, bNotChageScene and bStopTouch carry state
 * between these steps. The file also wraps Flurry analytics calls and runs tutorial scripts that
 * resume by stage through iTutorialResume and wait on bWaitAct, which is cleared outside these
 * methods when the player acts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Analytics;

/// <summary>
/// Awake calls DontDestroyOnLoad, so this object and every child it creates survive each scene
/// load. The tutorial and scene code reads and writes most of its game state on
/// BM_cAppController.Instance.
/// </summary>
public class BM_cSceneController : MonoSingleton<BM_cSceneController> {
	/// <summary>
	/// StartFade uses this value as the tween duration in seconds when iSlow is 1. BM_GoLoading
	/// picks iSlow 1 when leaving the intro scene or when going from the in-game scene to PVP.
	/// </summary>
	public const float FADETIME = 2f;		// ÆäÀÌµðÀÎ¾Æ¿ô Áö¼ÓÀÛ½Ã°£
	/// <summary>
	/// These names are compared with SceneManager.GetActiveScene().name and with strSceneName, and
	/// are passed to LoadSceneAsync, so each must match a scene name in the build exactly.
	/// </summary>
	public const string INTRO = "0_Intro";	// ÃÊ±âÀÎÆ®·Î ¾ÀÀÌ¸§
	public const string LOGO = "0_Logo";	// ·Î°í½ÃÀÛ¾À ¾ÀÀÌ¸§
	public const string LOBBY = "0_Lobby";	// ·Îºñ¾À ¾ÀÀÌ¸§
	public const string WORLDMAP = "0_World_Map";	// ¿ùµå¸Ê ¾ÀÀÌ¸§
	public const string INGAME = "0_InGame";		// ÀÎ°ÔÀÓ¾À ¾ÀÀÌ¸§
	public const string PVP = "0_PVP";		// ÀÎ°ÔÀÓ¾À ¾ÀÀÌ¸§
	public bool bTempIntro;
	public int[] arriLastStageScene;
	public int iRememberMinimapStage;		// ¹Ì´Ï¸ÊÀ¸·Î ³ª°¡±â Àü ÇÏÀÌ¶óÀÌÆ®·Î µÇ»õÄ¡¸£´Â ½ºÅ×ÀÌÁöºÐ±â¸¦ À§ÇÑ º¯¼ö
	public int iThemaIdx;	// Å×¸¶ÀÎµ¦½º
	public bool bReplayNoheart;
	/// <summary>
	/// StartFade sets this to true at the start of each fade. ReverseFade's onFinished delegate
	/// sets it back to false.
	/// </summary>
	public bool bStopTouch;
	/// <summary>
	/// InvokeLoad resets this to false whenever the target is the world map or PVP.
	/// </summary>
	public bool bClickBook;
	/// <summary>
	/// When true, StartFade schedules InvokeSimpleFade instead of InvokeLoad even if bSwitchScene
	/// is set. InvokeLoad and InvokeSimpleFade both reset it to false afterwards.
	/// </summary>
	public bool bNotChageScene;

	/// <summary>
	/// This is the instance of Prefab/FadeModal built by CreateFader. It is parented under this
	/// persistent object, and the loading images are parented under it in turn.
	/// </summary>
	public GameObject goFaderObject;
	/// <summary>
	/// InvokeLoad creates these two objects only when they are null. StartLoad destroys them once
	/// the scene has loaded, so every load makes a fresh random pick.
	/// </summary>
	private GameObject goLoadingImg;
	private GameObject goLoadingTextImg;
	/// <summary>
	/// This TweenAlpha sits on the fader's first child. While it is null the fader has not been
	/// built, so StartFade and ReverseFade call CreateFader first.
	/// </summary>
	public TweenAlpha twAlphaFadeOut;
	/// <summary>
	/// BM_GoLoading raises this flag when its own bSwitchScene argument is true but never lowers
	/// it. InvokeLoad and InvokeSimpleFade lower it after they run.
	/// </summary>
	public bool bSwitchScene;		// ¾À ´Ù¿îÀÌ ÀÖ´ÂÁö ¾øÀ¸Áö ÇÃ·¡±×
	public GUITexture guiFadeInOut;
	public bool bIsLoadComplete;

	/// <summary>
	/// BM_GoLoading stores the target scene here. InvokeLoad reads it after the fade delay to
	/// choose the scene name and which UI effect prefabs to cache.
	/// </summary>
	public BM_eSceneState _eState;
	/// <summary>
	/// The skip-tutorial paths set this to eINGAME just before they load the world map from PVP.
	/// </summary>
	public eWorldMapSetType eWorldmapType;

	/// <summary>
	/// Holds the stage at which BM_LobbyTutorial resumes for the current tutorial. Some stages end
	/// the coroutine with yield break after incrementing it, so a later run, usually in a new
	/// scene, continues from the next stage. It goes back to 0 when a tutorial finishes and in
	/// SkipTutorial.
	/// </summary>
	public int iTutorialResume;
	/// <summary>
	/// Each tutorial wait loop sets this to true and spins once per frame until something else sets
	/// it to false.
	/// </summary>
	public bool bWaitAct;

	/// <summary>
	/// Awake runs before Start, so the 30 fps cap, persistence, analytics session and file manager
	/// setup are all in place before the intro polling begins.
	/// </summary>
	void Awake() {
		Application.targetFrameRate = 30;
		DontDestroyOnLoad (this);
		BM_FlurryInit();
		BM_cFileManager.BM_Init_FileManager ();
	}
	// Intro: once the first load (BM_coAppController_LoadData(0)) is through, go to the logo scene.
	IEnumerator Start() {
		// The condition is checked once per frame. Both parts must hold together: the intro scene
		// is active and m_iStarLoadPro has reached STARTAPP_FIRST_LOAD_DELAY_FRM.
		while (SceneManager.GetActiveScene().name != INTRO || BM_cAppController.Instance.m_iStarLoadPro < BM_cAppController.STARTAPP_FIRST_LOAD_DELAY_FRM)
			yield return null;
		// The active scene is INTRO here, so BM_GoLoading picks iType 1 and the fade to the logo
		// scene takes FADETIME, 2 seconds.
		BM_GoLoading(BM_eSceneState.eLOGO);
	}
	// ÇÃ·ç¸®¸®¼­ init
	public void BM_FlurryInit()
	{
		// Turns off Android log output and then starts the session with one key for iOS and one
		// for Android.
		FlurryAndroid.SetLogEnabled(false);
		Analytics.MonoSingleton<Flurry>.Instance.StartSession("FLURRY_IOS_API_KEY", "FLURRY_ANDROID_API_KEY");
	}
	/// <summary>
	/// Passes the user id unchanged to the Flurry instance.
	/// </summary>
	public void BM_FlurryLogUserID(string strUserID)
	{
		Analytics.MonoSingleton<Flurry>.Instance.LogUserID(strUserID);
	}
	// ÇÃ·ç¸®¸®¼­¿¡ È¸¿øÀÇ ¼ºº° ÀÎÀÚ¸¦ Enum ¾²Áö ¾Ê°í string ÀÎÀÚ·Î ³Ñ°ÜÁÖ´Âµ¥, male ¸¦ ³Ñ°ÜÁÖ¸é ³²ÀÚ·Î, female ÀÌ¸é ¿©ÀÚ ·Î ±¸ºÐÇÏ°Ô ÀúÀå.
	public void BM_FlurryLogUserGender(string strGender)
	{
		// The match is exact and case-sensitive. For example, "Male" or "" is logged as
		// UserGender.None.
		UserGender enGender = UserGender.None;
		if(strGender.Equals("male")) enGender = UserGender.Male;
		else if(strGender.Equals("female")) enGender = UserGender.Female;
		Analytics.MonoSingleton<Flurry>.Instance.LogUserGender(enGender);
	} 

	// ÇÃ·ç¸®¸®¼­¿¡ ÇÑ¹ø ¼³Á¤ÇÑ ÇÁ·Î¼¼½º¸¦ ºñµ¿±âÈ­·Î °è¼Ó ÀÌ¾î °¡¸é¼­ ÁøÇà½ÃÅ°µµ·Ï ÇÏ´Â µ¥ ¾²ÀÌ´Â ÇÔ¼ö ÂüÁ¶¸¸ ÇÏµµ·Ï ÇÏÀÚ.
	public void BM_FlurryLogEventOnce(string strEventName, string strEventValue = null, string strEventValue2 = null)
	{
		// Both keys are added on every call. A null or empty value becomes "None", so
		// ("StageStart", "3") logs status=3 and Detail=None.
		Dictionary<string, string> outData = new Dictionary<string, string>();
		if ( strEventValue == null || strEventValue.Equals(string.Empty) ) 
			outData.Add("status", "None");
		else 
			outData.Add("status", strEventValue);

		if ( strEventValue2 == null || strEventValue2.Equals(string.Empty) ) 
			outData.Add("Detail", "None");
		else 
			outData.Add("Detail", strEventValue2);

		// The event name is passed through unchanged, together with the two-entry parameter
		// dictionary.
		Analytics.MonoSingleton<Flurry>.Instance.LogEvent(strEventName, outData);
	}

	/// <summary>
	/// Loads and instantiates the fade prefab, then caches the TweenAlpha on child 0. That same
	/// child later gets its sprite swapped by ChangeFadeImg.
	/// </summary>
	public void CreateFader(bool bStart) {
		goFaderObject = Instantiate( Resources.Load<GameObject>("Prefab/FadeModal") );

		twAlphaFadeOut = goFaderObject.transform.GetChild(0).GetComponent<TweenAlpha>();
		// Resetting moves a new tween to its starting value, so the first StartFade begins from a
		// defined state.
		twAlphaFadeOut.ResetToBeginning();

		// Parenting to the DontDestroyOnLoad controller keeps the fader alive across the scene
		// load it covers. Unit scale and zero local position put it on the controller's origin.
		goFaderObject.transform.parent = transform;
		goFaderObject.transform.localScale = Vector3.one;
		goFaderObject.transform.localPosition = Vector3.zero;		// ½ºÅ©¸°¹æÇâÀ¸·Î
	}

	/// <summary>
	/// This is the single entry point for leaving a scene. If bSwitchScene is false, the scene
	/// cleanup is skipped and the field is left as it was, so StartFade takes the InvokeSimpleFade
	/// path unless the field was already true. iType stays 0 (1 s fade) except from the intro scene
	/// and from in-game to PVP, which use 1 (2 s).
	/// </summary>
	public void BM_GoLoading( BM_eSceneState eState, bool bSwitchScene = true ) {
		// Cancels any InvokeLoad or InvokeSimpleFade still pending from an earlier fade. Without
		// this, the old callback could still fire, and StartFade's IsInvoking check would ignore
		// the new request.
		CancelInvoke();
		_eState = eState;
		
		BM_cAppController.Instance.m_bTouchBtn = false;
		BM_cAppController.Instance.m_bBM_NetSetDataFriend = false;

		string currentName = SceneManager.GetActiveScene().name;

		int iType = 0;

		BM_cAppController.Instance.ReturnTutoObject();

		// In the lobby, world map and in-game scenes, the shop and collection objects are returned
		// only when both the app controller's object and the scene UI controller's reference
		// exist.
		if (bSwitchScene) {
			switch (currentName) {
			case INTRO:
				iType = 1;
				break;
			case LOBBY:
			case WORLDMAP:
				if (BM_cAppController.Instance.cShopUIObject != null && BM_cUIController.Instance.cShopUI != null)
					BM_cAppController.Instance.BM_ReturnShopObject ();
				if (BM_cAppController.Instance.cCollectionUIObject != null && BM_cUIController.Instance.cCollectionUI != null)
					BM_cAppController.Instance.BM_ReturnCollectObject ();
				break;
			// From PVP to in-game, the shop and collection objects are destroyed and their
			// references cleared instead of returned. Any other target from PVP checks the
			// references on the BM_cUIPVPController found in the scene.
			case PVP:
				if (eState.Equals (BM_eSceneState.eINGAME)) {
					Destroy (BM_cAppController.Instance.cShopUIObject.gameObject);
					Destroy (BM_cAppController.Instance.cCollectionUIObject.gameObject);
					BM_cAppController.Instance.cShopUIObject = null;
					BM_cAppController.Instance.cCollectionUIObject = null;
				} else {
					BM_cUIPVPController inGameUI = FindObjectOfType<BM_cUIPVPController>();
					if (BM_cAppController.Instance.cShopUIObject != null && inGameUI.cShopUI != null)
						BM_cAppController.Instance.BM_ReturnShopObject ();
					if (BM_cAppController.Instance.cCollectionUIObject != null && inGameUI.cCollectionUI != null)
						BM_cAppController.Instance.BM_ReturnCollectObject ();
				}
				break;
			// Going from in-game to PVP uses the slow 2-second fade. The shop and collection
			// handling is the same as in the lobby.
			case INGAME:
				if (eState.Equals (BM_eSceneState.ePVP)) {
					iType = 1;
				}
				if (BM_cAppController.Instance.cShopUIObject != null && BM_cUIController.Instance.cShopUI != null)
					BM_cAppController.Instance.BM_ReturnShopObject ();
				if (BM_cAppController.Instance.cCollectionUIObject != null && BM_cUIController.Instance.cCollectionUI != null)
					BM_cAppController.Instance.BM_ReturnCollectObject ();
				break;
			default:
				break;
			}
		}

		BM_cAppController.Instance.BM_StopSound(true);	// true = ÆäÀÌµå¾Æ¿ô, false=ÆäÀÌµåÀÎ, ±âº»°ªÀº ¾øÀÌ false·Î

		// This can only raise the field. A call with false keeps a true value left by an earlier
		// call until InvokeLoad or InvokeSimpleFade clears it.
		if (bSwitchScene) {
			this.bSwitchScene = bSwitchScene;
		}
		GC.Collect();
		// bLoadAsyncScene takes its default of true, so StartFade always schedules a callback from
		// here, unless an Invoke is still pending.
		StartFade(iType);
	}

	/// <summary>
	/// Does nothing until both the fader and its tween exist. itype 1 selects the sprite
	/// UI_Back_Yellow, and any other value selects UI_Back_Black.
	/// </summary>
	public void ChangeFadeImg(int itype) {
		if (goFaderObject == null)
			return;
		if (twAlphaFadeOut == null)
			return;

		string sFileName = "UI_Back_Black";
		if (itype == 1) {
			sFileName = "UI_Back_Yellow";
		}
		goFaderObject.transform.GetChild (0).GetComponent<UISprite> ().spriteName = sFileName;
	}

	/// <summary>
	/// iSlow sets the tween duration: 0 gives 1 s, 1 gives FADETIME (2 s), 2 gives 0 s, and any
	/// other value keeps the previous duration. The callback is delayed by that same duration, so
	/// it runs once the screen is covered.
	/// </summary>
	public void StartFade(int iSlow = 0, bool bLoadAsyncScene = true) {
		// Returns while any Invoke on this behaviour is pending, so a second fade request during a
		// running fade is dropped.
		if (IsInvoking())
			return;

		if (twAlphaFadeOut == null) {
			CreateFader(true);
		}

		switch (iSlow) {
		case 0:
			twAlphaFadeOut.duration = 1f;
			break;
		case 1:
			twAlphaFadeOut.duration = FADETIME;
			break;
		case 2:
			twAlphaFadeOut.duration = 0f;
			break;
		}

		// from and to are set on every call because ReverseFade plays the same tween backwards.
		twAlphaFadeOut.from = 0f;
		twAlphaFadeOut.to = 1f;
		twAlphaFadeOut.PlayForward();

		bStopTouch = true;

		// With bLoadAsyncScene false, the screen fades out and touch is blocked, but nothing is
		// scheduled. Only ReverseFade's finish callback clears bStopTouch again.
		if (bLoadAsyncScene) {
			if (bSwitchScene && bNotChageScene == false)
				Invoke("InvokeLoad", twAlphaFadeOut.duration);
			else
				Invoke("InvokeSimpleFade", twAlphaFadeOut.duration);
		}
	}

	/// <summary>
	/// Plays the fade tween backwards to transparent, building the fader first if needed. Touch
	/// input stays blocked until that reverse tween reports finished.
	/// </summary>
	public void ReverseFade() {
		if (twAlphaFadeOut == null) {
			CreateFader(false);
		}

		twAlphaFadeOut.PlayReverse();

		EventDelegate.Add(twAlphaFadeOut.onFinished, delegate() {   
			bStopTouch = false;
		});
	}

	/// <summary>
	/// Runs once the fader is fully opaque. It builds the loading art, tears down popups and
	/// message boxes, swaps cached effects, frees assets and starts the async load. Both flags are
	/// reset at the end so the next BM_GoLoading starts clean.
	/// </summary>
	void InvokeLoad() {
		// Random.Range with int bounds excludes the upper bound, so iRand is 0 to 5.
		int iRand = UnityEngine.Random.Range(0, 6);

		if (goLoadingImg == null) {
			goLoadingImg = new GameObject();
			goLoadingImg.transform.parent = goFaderObject.transform;
			goLoadingImg.transform.localPosition = new Vector3(0, 50f, 0);
			goLoadingImg.transform.localScale = Vector3.one;
			goLoadingImg.layer = 5;
			// The tip image number is iRand + 1, from 1 to 6. Layer 5 is Unity's built-in UI
			// layer.
			goLoadingImg.AddComponent<UITexture>().mainTexture = Resources.Load<Texture2D>(BM_cAppController.Instance.StrbString ("texture/Loading/loding_game_tip_0", iRand + 1));
			goLoadingImg.GetComponent<UITexture>().MakePixelPerfect();
		}

		if (goLoadingTextImg == null) {
			goLoadingTextImg = new GameObject();
			goLoadingTextImg.transform.parent = goFaderObject.transform;
			// Only when iRand is 3 does the text image sit lower, at y -200 instead of -150.
			if (iRand == 3)
				goLoadingTextImg.transform.localPosition = new Vector3(0, -200f, 0);
			else
				goLoadingTextImg.transform.localPosition = new Vector3(0, -150f, 0);
			goLoadingTextImg.transform.localScale = Vector3.one;
			goLoadingTextImg.layer = 5;
			// The text image number is (iRand % 3) + 1, from 1 to 3. For example, iRand 4 gives
			// tip image 5 and text image 2.
			goLoadingTextImg.AddComponent<UITexture>().mainTexture = Resources.Load<Texture2D>(BM_cAppController.Instance.StrbString ("texture/Loading/Loading_Text_0", (iRand % 3) + 1));
			goLoadingTextImg.GetComponent<UITexture>().MakePixelPerfect();
		}

		GC.Collect();

		// ÆË¾÷Ã¢ ´Ý±â
		BM_cAppController.Instance.SetSubSysPopup(false, string.Empty, 0f, 0f);
		BM_cAppController.Instance.SetSubSysPopup2(false, string.Empty, 0f, 0f);
		BM_cAppController.Instance.SetSysPopup(false, string.Empty);

		// Set before the load starts. StartLoad clears it when the async operation completes.
		BM_cAppController.Instance.bLoadingScene = true;
		// Destroys each non-null message box from the last index down, then clears the list and
		// resets bOpenMsgBox and bPushBackButton. With an empty list, those two flags are left
		// unchanged.
		if (BM_cAppController.Instance.lMsgBox.Count > 0) {
			for (int i = BM_cAppController.Instance.lMsgBox.Count - 1; i >= 0; i--) {
				if (BM_cAppController.Instance.lMsgBox[i] != null)
					Destroy(BM_cAppController.Instance.lMsgBox[i].gameObject);
			}
			BM_cAppController.Instance.lMsgBox.Clear();
			BM_cAppController.Instance.bOpenMsgBox = false;
			BM_cAppController.Instance.bPushBackButton = false;
		}

		// Maps each of the six BM_eSceneState values to its scene name.
		string sSceneName = string.Empty;
		switch(_eState) {
		case BM_eSceneState.eINTRO:
			sSceneName = INTRO;
			break;
		case BM_eSceneState.eLOGO:
			sSceneName = LOGO;
			break;
		case BM_eSceneState.eWORLDMAP:
			BM_cSceneController.Instance.bClickBook = false;
			sSceneName = WORLDMAP;
			break;
		case BM_eSceneState.eLOBBY:
			sSceneName = LOBBY;
			break;
		case BM_eSceneState.eINGAME:
			sSceneName = INGAME;
			break;
		case BM_eSceneState.ePVP:
			BM_cSceneController.Instance.bClickBook = false;
			sSceneName = PVP;
			break;
		}
		// The in-game target loads effect slots 0, 1, 10 and 14 if they are missing and drops the
		// references in slots 2, 17 and 18. Every other target does the reverse and also drops
		// slots 15 and 16. Dropping references before Resources.UnloadUnusedAssets lets those
		// prefabs be freed.
		switch (_eState) {
		case BM_eSceneState.eINGAME:
			if (BM_cAppController.Instance.goUIEffect [0] == null)
				BM_cAppController.Instance.goUIEffect [0] = Resources.Load<GameObject> ("Eff_Prepebs/UI/Eff_000_StageInfo_Stamp_Success");
			if (BM_cAppController.Instance.goUIEffect [1] == null)
				BM_cAppController.Instance.goUIEffect [1] = Resources.Load<GameObject> ("Eff_Prepebs/UI/Eff_001_StageInfo_Stamp_Fail");
			if (BM_cAppController.Instance.goUIEffect [10] == null)
				BM_cAppController.Instance.goUIEffect [10] = Resources.Load<GameObject> ("Eff_Prepebs/UI/Eff_010_StageInfo_Stamp_MiddleSuccess");
			if (BM_cAppController.Instance.goUIEffect [14] == null)
				BM_cAppController.Instance.goUIEffect [14] = Resources.Load<GameObject> ("Eff_Prepebs/UI/Eff_014_StageRankUp");
			
			if (BM_cAppController.Instance.goUIEffect [2] != null) {
				BM_cAppController.Instance.goUIEffect [2] = null;
			}
			if (BM_cAppController.Instance.goUIEffect [17] != null) {
				BM_cAppController.Instance.goUIEffect [17] = null;
			}
			if (BM_cAppController.Instance.goUIEffect [18] != null) {
				BM_cAppController.Instance.goUIEffect [18] = null;
			}
			break;
		default:
			if (BM_cAppController.Instance.goUIEffect [2] == null)
				BM_cAppController.Instance.goUIEffect [2] = Resources.Load<GameObject> ("Eff_Prepebs/UI/Eff_002_WorldMap_StageIcon_Click");
			if (BM_cAppController.Instance.goUIEffect [17] == null)
				BM_cAppController.Instance.goUIEffect [17] = Resources.Load<GameObject> ("Eff_Prepebs/UI/Eff_017_Stage_Open");
			if (BM_cAppController.Instance.goUIEffect [18] == null)
				BM_cAppController.Instance.goUIEffect [18] = Resources.Load<GameObject> ("Eff_Prepebs/UI/Eff_018_CharExchange_Cloud");
			
			if (BM_cAppController.Instance.goUIEffect [0] != null) {
				BM_cAppController.Instance.goUIEffect [0] = null;
			}
			if (BM_cAppController.Instance.goUIEffect [1] != null) {
				BM_cAppController.Instance.goUIEffect [1] = null;
			}
			if (BM_cAppController.Instance.goUIEffect [10] != null) {
				BM_cAppController.Instance.goUIEffect [10] = null;
			}
			if (BM_cAppController.Instance.goUIEffect [14] != null) {
				BM_cAppController.Instance.goUIEffect [14] = null;
			}

			if (BM_cAppController.Instance.goUIEffect [15] != null) {
				BM_cAppController.Instance.goUIEffect [15] = null;
			}
			if (BM_cAppController.Instance.goUIEffect [16] != null) {
				BM_cAppController.Instance.goUIEffect [16] = null;
			}

			break;
		}

		// This runs after the effect references are dropped, so the prefabs cleared above count as
		// unused. StartCoroutine then runs StartLoad up to its first yield, which begins
		// LoadSceneAsync.
		Resources.UnloadUnusedAssets();
		StartCoroutine(StartLoad(sSceneName));
		// The flags are reset right after the load starts, so a BM_GoLoading call from the new
		// scene is not affected by this one.
		bNotChageScene = false;
		bSwitchScene = false;
	}

	/// <summary>
	/// Yielding the AsyncOperation resumes this coroutine only after the scene has finished
	/// loading. It keeps running because this object survives the load.
	/// </summary>
	IEnumerator StartLoad(string targetName) {
		AsyncOperation async = SceneManager.LoadSceneAsync(targetName);
		yield return async;

		BM_cAppController.Instance.bLoadingScene = false;

		// Destroying the loading images here lets the next InvokeLoad create new ones with a new
		// random pick.
		Destroy(goLoadingImg);
		Destroy(goLoadingTextImg);
	}

	/// <summary>
	/// This is the path when no scene is loaded. It reapplies the language and its sound effects,
	/// clears the switch flags and fades the screen back in.
	/// </summary>
	public void InvokeSimpleFade() {
		ReloadLanguage();
		BM_cAppController.Instance.BM_LoadSndEfLang();
		bNotChageScene = false;
		bSwitchScene = false;
		ReverseFade();
	}

	/// <summary>
	/// Re-sets the current language and calls BM_cSaveData with "cmn2". It then plays sound 4 in
	/// the lobby or sound 0 in the world map; other scenes play nothing.
	/// </summary>
	public void ReloadLanguage() {
		BM_cAppController.Instance.BM_SetLanguage(BM_cAppController.Instance.eLanguage);
		BM_cAppController.Instance.BM_cSaveData ("cmn2", false);
		switch( BM_cAppController.Instance.strSceneName) {
		case LOBBY:
			BM_cAppController.Instance.BM_PlaySound (4);
			break;
		case WORLDMAP:
			BM_cAppController.Instance.BM_PlaySound (0);
			break;
		}
	}

	/// <summary>
	/// Checks the message box list once per frame and waits until it is empty. Only the lobby then
	/// starts anything, through BM_CheckLobbyTuto(0).
	/// </summary>
	public IEnumerator StartTutorial() {
		while( BM_cAppController.Instance.lMsgBox.Count > 0) {
			yield return null;
		}
		switch( BM_cAppController.Instance.strSceneName) {
		case LOBBY:
			BM_CheckLobbyTuto(0);
			break;
		case WORLDMAP:
			break;
		case PVP:
			break;
		}
	}

	public void BM_CheckLobbyTuto(int iTutoIdx) {
		// An aiTuto entry of 0 means that tutorial is not done. m_bTutorial is set true only for
		// index 0, and BM_LobbyTutorial exits at once when m_bTutorial is false.
		if (BM_cAppController.Instance.sUserInfo.aiTuto[iTutoIdx] == 0) {
			if (iTutoIdx == 0)
				BM_cAppController.Instance.m_bTutorial = true;
			else
				BM_cAppController.Instance.m_bTutorial = false;
			BM_cAppController.Instance.m_iTutoIdx = iTutoIdx;
			StartCoroutine(BM_LobbyTutorial());
		}
		else {
			// Tutorial 0 is already done here, so entries 0, 1, 14 and 17 are marked done, and
			// each one that changes is saved. For example, with aiTuto[1] == 0 only entry 1 is
			// changed and saved.
			if (BM_cAppController.Instance.sUserInfo.aiTuto[0] == 0) {
				BM_cAppController.Instance.sUserInfo.aiTuto[0] = 1;
				BM_cAppController.Instance.BM_TutorialSaveData(0);
			}
			if (BM_cAppController.Instance.sUserInfo.aiTuto[1] == 0) {
				BM_cAppController.Instance.sUserInfo.aiTuto[1] = 1;
				BM_cAppController.Instance.BM_TutorialSaveData(1);
			}
			if (BM_cAppController.Instance.sUserInfo.aiTuto[14] == 0) {
				BM_cAppController.Instance.sUserInfo.aiTuto[14] = 1;
				BM_cAppController.Instance.BM_TutorialSaveData(14);
			}
			if (BM_cAppController.Instance.sUserInfo.aiTuto[17] == 0) {
				BM_cAppController.Instance.sUserInfo.aiTuto[17] = 1;
				BM_cAppController.Instance.BM_TutorialSaveData(17);
			}
			
			BM_cAppController.Instance.m_bTutorial = false;
			
			if (BM_cAppController.Instance.sUserInfo.aiTuto[2] == 0) {
				if (BM_cAppController.Instance.m_iTutoIdx != 15) {
					
					BM_cAppController.Instance.BM_InitTuto();
					return;
				}
			}
			BM_cAppController.Instance.BM_InitTuto();
		}
	}
	
	/// <summary>
	/// Runs the script for m_iTutoIdx 0, 1, 2, 15 or 18. Each step highlights a region with
	/// SetClipPanel, plays talk lines whose index advances through m_iTutoTalkIdx++, shows a finger
	/// pointer, and waits on bWaitAct. Reaching the tail after the switch saves the tutorial and
	/// calls BM_InitTuto; paths that end with yield break skip the tail and resume on a later run.
	/// </summary>
	IEnumerator BM_LobbyTutorial() {
		if ( BM_cAppController.Instance.m_bTutorial == false)
			yield break;
		
		// These values are the screen positions passed to StartTutorialTalk for the talking
		// character. X is -250, and Y is -450 or 350.
		float fLBCharX = -250f;
		float fLBCharY = -450f;
		float fLTCharY = 350f;
		
		// goTutoObject must carry a BM_cTutoTalk component. Every step in the script goes through
		// this reference.
		BM_cTutoTalk cTutoTalk = BM_cAppController.Instance.goTutoObject.GetComponent<BM_cTutoTalk>();
		switch (BM_cAppController.Instance.m_iTutoIdx) {
		case 0:
			// Stage 0 plays three talk lines, points at a button, waits for the press, and then
			// ends this run. Stage 1 needs the world map scene.
			if (iTutorialResume == 0) {
				BM_cAppController.Instance.InitStartTutorial();
				// "·¹°¡³óÀÌ´Ù! ¹°·Õ ²È±ú¾ÚÀº ÀÌ°Í³ª Á»¸ÅÀçÇÏ´Âµ¥", "Àß ¿Íµû·ÁÁØ °ÍÀº Á» °í¸¶¿ö!"
				BM_cAppController.Instance.m_iTutoTalkIdx = 0;
				cTutoTalk.SetClipPanel(new Vector2(0f, 0f), new Vector2(0.1f,0.1f));
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
				// °³±¸¸® ÀÎ°ÔÀÓ¾ÀÀ¸·Î °¡´Â ¹öÆ°À» ¶ç¿öÁØ´Ù.
				cTutoTalk.SetClipPanel(new Vector2(-360f, -180f), new Vector2(320f, 320f));
				cTutoTalk._sSelectedBody.goBody.SetActive(false);
				// EnableFinger shows the pointer at the given position. The body object is hidden
				// both before and after the call.
				cTutoTalk.EnableFinger(new Vector2( -60f, -400f), true);
				cTutoTalk._sSelectedBody.goBody.SetActive(false);
				
				bWaitAct = true;
				// bWaitAct is true here, so the UI buttons are disabled during the wait. The
				// matching call after the loop passes true again once bWaitAct has been cleared.
				cTutoTalk.EnableUIButton(!bWaitAct);
				// Finger animation: the counter increases by one each frame. At 1 it shows finger
				// image 0, at 20 image 1, and at 35 it resets to 0. That gives a 35-frame cycle:
				// 19 frames of image 0 and 16 of image 1, about 1.2 s at 30 fps. The other wait
				// loops in this method repeat this pattern.
				while (bWaitAct) {
					BM_cAppController.Instance.m_iTutoProgressCnt++;
					yield return null;
					
					// ¼Õ°¡¶ôI ¸ð¾ç ¼¼ÆÃ
					if (BM_cAppController.Instance.m_iTutoProgressCnt == 1) {
						cTutoTalk.SetFingerImg(0);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 20) {
						cTutoTalk.SetFingerImg(1);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 35) {
						BM_cAppController.Instance.m_iTutoProgressCnt = 0;
					}
				}
				// Resets the counter and the pointer so the next wait loop starts at frame 1 with
				// image 0.
				BM_cAppController.Instance.m_iTutoProgressCnt = 0;
				cTutoTalk.SetFingerImg(0);
				cTutoTalk.DisableFinger();
				
				cTutoTalk.EnableUIButton(!bWaitAct);
				
				iTutorialResume ++;
				
				BM_cAppController.Instance.ReturnTutoObject();
				
				// Ends this run after stage 0, skipping the tail, so tutorial 0 is not saved yet.
				// The next run starts at stage 1.
				yield break;
			} else if (iTutorialResume == 1) {
				// This loop body yields break straight away, so it works as a check: unless the
				// scene is the world map, the run ends without advancing.
				while( BM_cAppController.Instance.strSceneName.Equals( WORLDMAP) == false) {
					yield break;
				}
				
				// If stage 0 already has at least one star, tutorial 0 is marked done, saved and
				// closed without showing stage 1.
				if (BM_cAppController.Instance.sUserInfo.ArrsStageProgress[0].iGetStar > 0) {
					BM_cAppController.Instance.sUserInfo.aiTuto[BM_cAppController.Instance.m_iTutoIdx] = 1;
					BM_cAppController.Instance.BM_TutorialSaveData(BM_cAppController.Instance.m_iTutoIdx);
					BM_cAppController.Instance.BM_InitTuto();
					yield break;
				}	
				
				cTutoTalk.SetClipPanel(new Vector2(-100f, 100f), new Vector2(200f, 400f));
				cTutoTalk._sSelectedBody.goBody.SetActive(false);
				cTutoTalk.EnableFinger(new Vector2(50f, -245f), true);
				cTutoTalk._sSelectedBody.goBody.SetActive(false);
				
				bWaitAct = true;
				cTutoTalk.EnableUIButton(!bWaitAct);
				while (bWaitAct) {
					BM_cAppController.Instance.m_iTutoProgressCnt++;
					yield return null;
					
					// ¼Õ°¡¶ôI ¸ð¾ç ¼¼ÆÃ
					if (BM_cAppController.Instance.m_iTutoProgressCnt == 1) {
						cTutoTalk.SetFingerImg(0);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 20) {
						cTutoTalk.SetFingerImg(1);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 35) {
						BM_cAppController.Instance.m_iTutoProgressCnt = 0;
					}
				}
				BM_cAppController.Instance.m_iTutoProgressCnt = 0;
				cTutoTalk.SetFingerImg(0);
				cTutoTalk.DisableFinger();
				cTutoTalk.EnableUIButton(!bWaitAct);
				BM_cAppController.Instance.ReturnTutoObject();
				
				yield return new WaitForSeconds(0.5f);
				iTutorialResume ++;
			}
			
			// This is a separate if, not an else, so after stage 1 finishes and its 0.5 s wait is
			// over, the same run goes straight on to stage 2.
			if (iTutorialResume == 2) {
				BM_cAppController.Instance.InitStartTutorial();
				
				cTutoTalk.SetClipPanel(new Vector2(-180f, -160f), new Vector2(350f, 100f));
				
				yield return new WaitForSeconds(0.5f);
				
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
				
				cTutoTalk._sSelectedBody.goBody.SetActive(false);
				cTutoTalk.EnableFinger(new Vector2(80f, -250f), true);
				cTutoTalk._sSelectedBody.goBody.SetActive(false);
				
				bWaitAct = true;
				cTutoTalk.EnableUIButton(!bWaitAct);
				while (bWaitAct) {
					BM_cAppController.Instance.m_iTutoProgressCnt++;
					yield return null;
					
					// ¼Õ°¡¶ôI ¸ð¾ç ¼¼ÆÃ
					if (BM_cAppController.Instance.m_iTutoProgressCnt == 1) {
						cTutoTalk.SetFingerImg(0);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 20) {
						cTutoTalk.SetFingerImg(1);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 35) {
						BM_cAppController.Instance.m_iTutoProgressCnt = 0;
					}
				}
				BM_cAppController.Instance.m_iTutoProgressCnt = 0;
				cTutoTalk.SetFingerImg(0);
				cTutoTalk.DisableFinger();
				
				// ±× ¼Ò°í±âÀÇ Á¤¾î¸®µîµî
				BM_cAppController.Instance.iSelStageNum = 0;
				// Uses stage 0 as the selected stage and records its current star count and score
				// before play starts.
				BM_cAppController.Instance.iSaveBeforePlayStar =
					BM_cAppController.Instance.sUserInfo.ArrsStageProgress[BM_cAppController.Instance.iSelStageNum].iGetStar;
				BM_cAppController.Instance.iSaveBeforeScore =
					BM_cAppController.Instance.sUserInfo.ArrsStageProgress[BM_cAppController.Instance.iSelStageNum].iGetScore;
				// Transform.Find walks the child names
				// Popup_BG/Popup_BG/Button/Popup_Button_StartGame. Renaming any of them in the
				// stage info UI breaks this lookup.
				StartCoroutine (BM_cAppController.Instance.BM_CreateUIParticle(3, BM_cUIController.Instance.cStageInfoUI.transform.Find("Popup_BG").Find("Popup_BG").Find("Button").Find("Popup_Button_StartGame"), 100f, 0, 0f, 100, 1.0f, 5));
				BM_cAppController.Instance.BM_PlaySoundEf(403);
					
				// This heart call runs only when iIsActiveCurEvent is 0.
				if (BM_cAppController.Instance.m_sEventData.iIsActiveCurEvent == 0)
					BM_cAppController.Instance.BM_SetUserRedHeart( false, 1, 0 );
				
				yield return new WaitForSeconds(1f);
				cTutoTalk.EnableUIButton(!bWaitAct);
				// The stage counter goes back to 0 before the in-game load, so tutorial 0 does not
				// resume mid-script. After the break, the tail saves it as done.
				iTutorialResume = 0;
				
				// ½ÇÁ¦ ·Îºñ¿¡¼­ ½ÃÀÛ, ¾À ÀüÈ¯ÇÏ±â, ¼¼ÀÌºê ÇÏ°í forÃ¼Å©ÇÏ±â
				BM_cAppController.Instance.m_iPVPSelStage = 0;
				BM_cAppController.Instance.m_iPVPMode = 1;	// 0=°ø°Ý, 1=¹æ¾î
				
				BM_cSceneController.Instance.BM_GoLoading( BM_cSceneController.BM_eSceneState.eINGAME, true );
			}

			break;
			
		case 1:	
			// Tutorial 1 runs stages 0 to 3 in a single run, since each stage is a separate if.
			// The stages are separated by 1 s and 0.5 s waits.
			if (iTutorialResume == 0) {
				BM_cAppController.Instance.m_iTutoTalkIdx = 0;

				cTutoTalk.SetClipPanel(new Vector2(-220f, -480f), new Vector2(150f, 145f), true);
				
				// "3.ÀÐÈûÆÄ ÀÌ¾Æ±â", "½ºÅ×ÀÌÁö¸¦ Å¬¸¯ÇØº¸ÀÚ", "¾î¶²ÀÏÀÌ ÀÏ¾î³¯±î?"
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));

				cTutoTalk._sSelectedBody.goBody.SetActive(false);
				cTutoTalk.EnableFinger(new Vector2(-70f, -600f), true, true);
				cTutoTalk._sSelectedBody.goBody.SetActive(false);
				
				bWaitAct = true;
				cTutoTalk.EnableUIButton(!bWaitAct);
				while (bWaitAct) {
					BM_cAppController.Instance.m_iTutoProgressCnt++;
					yield return null;
					
					// ¼Õ°¡¶ôI ¸ð¾ç ¼¼ÆÃ
					if (BM_cAppController.Instance.m_iTutoProgressCnt == 1) {
						cTutoTalk.SetFingerImg(0);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 20) {
						cTutoTalk.SetFingerImg(1);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 35) {
						BM_cAppController.Instance.m_iTutoProgressCnt = 0;
					}
				}
				
				BM_cAppController.Instance.m_iTutoProgressCnt = 0;
				cTutoTalk.SetFingerImg(0);
				cTutoTalk.DisableFinger();
				
				cTutoTalk.EnableUIButton(!bWaitAct);
				
				BM_cAppController.Instance.ReturnTutoObject();
				yield return new WaitForSeconds(1f);
				iTutorialResume ++;
			}
			if (iTutorialResume == 1) {
				BM_cAppController.Instance.InitStartTutorial();
				
				// ¿ùµå¸Ê Á¤º¸
				cTutoTalk._sSelectedBody.goBody.SetActive(false);
				cTutoTalk.SetClipPanel(new Vector2(-315f, 260f), new Vector2(220f, 250f));
				cTutoTalk.EnableFinger(new Vector2(-135f, 70f), true);
				cTutoTalk._sSelectedBody.goBody.SetActive(false);
				
				bWaitAct = true;
				cTutoTalk.EnableUIButton(!bWaitAct);
				while (bWaitAct) {
					BM_cAppController.Instance.m_iTutoProgressCnt++;
					yield return null;
					
					// ¼Õ°¡¶ôI ¸ð¾ç ¼¼ÆÃ
					if (BM_cAppController.Instance.m_iTutoProgressCnt == 1) {
						cTutoTalk.SetFingerImg(0);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 20) {
						cTutoTalk.SetFingerImg(1);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 35) {
						BM_cAppController.Instance.m_iTutoProgressCnt = 0;
					}
				}
				BM_cAppController.Instance.m_iTutoProgressCnt = 0;
				cTutoTalk.SetFingerImg(0);
				cTutoTalk.DisableFinger();
				
				cTutoTalk.EnableUIButton(!bWaitAct);
				BM_cAppController.Instance.ReturnTutoObject();
				yield return new WaitForSeconds(0.5f);
				iTutorialResume ++;
			}
			
			if (iTutorialResume == 2) {
				yield return new WaitForSeconds(0.5f);
				BM_cAppController.Instance.InitStartTutorial();
				
				// µé¾î°¡¸é ¸¸³ª´Â ´Ù¸¥ NPC
				cTutoTalk.SetClipPanel(new Vector2(-100f, -270f), new Vector2(200f, 75f));
				// "ÀÌ·±! ¾Æ¾¾°¡ ÀÌ´Ü°è ±ú¾î ¾Æ¾¾´ë ÇÏÀÚ?"
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
				
				cTutoTalk._sSelectedBody.goBody.SetActive(false);
				cTutoTalk.SetClipPanel(new Vector2(200f, 330f), new Vector2(100f, 100f));
				cTutoTalk.EnableFinger(new Vector2(300f, 230f), true);
				cTutoTalk._sSelectedBody.goBody.SetActive(false);
				
				bWaitAct = true;
				cTutoTalk.EnableUIButton(!bWaitAct);
				while (bWaitAct) {
					BM_cAppController.Instance.m_iTutoProgressCnt++;
					yield return null;
					
					// ¼Õ°¡¶ôI ¸ð¾ç ¼¼ÆÃ
					if (BM_cAppController.Instance.m_iTutoProgressCnt == 1) {
						cTutoTalk.SetFingerImg(0);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 20) {
						cTutoTalk.SetFingerImg(1);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 35) {
						BM_cAppController.Instance.m_iTutoProgressCnt = 0;
					}
				}
				BM_cAppController.Instance.m_iTutoProgressCnt = 0;
				cTutoTalk.SetFingerImg(0);
				cTutoTalk.DisableFinger();
				
				cTutoTalk.EnableUIButton(!bWaitAct);
				iTutorialResume ++;
			}
			if( iTutorialResume == 3) {
				cTutoTalk.SetClipPanel(new Vector2(260f, 520f), new Vector2(100f, 100f));
				cTutoTalk.EnableFinger(new Vector2(260f, 420f), true);
				bWaitAct = true;
				cTutoTalk.EnableUIButton(!bWaitAct);
				// RotFingerImg(1) is also called on every frame of this loop. RotFingerImg(0)
				// after the loop puts the pointer back to normal.
				cTutoTalk.RotFingerImg(1);
				
				while (bWaitAct) {
					BM_cAppController.Instance.m_iTutoProgressCnt++;
					yield return null;
					
					// ¼Õ°¡¶ôI ¸ð¾ç ¼¼ÆÃ
					if (BM_cAppController.Instance.m_iTutoProgressCnt == 1) {
						cTutoTalk.SetFingerImg(0);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 20) {
						cTutoTalk.SetFingerImg(1);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 35) {
						BM_cAppController.Instance.m_iTutoProgressCnt = 0;
					}
					cTutoTalk.RotFingerImg(1);
				}
				BM_cAppController.Instance.m_iTutoProgressCnt = 0;
				cTutoTalk.SetFingerImg(0);
				cTutoTalk.RotFingerImg(0);
				cTutoTalk.DisableFinger();
				
				iTutorialResume = 0;
			}
			break;
			
		case 2:
			// Tutorial 2 runs two stages in one run. Stage 0 is mostly talk lines over moving
			// highlights; stage 1 waits for a drag-style pointer prompt.
			if (iTutorialResume == 0) {
				BM_cAppController.Instance.m_iTutoTalkIdx = 0;
				
				cTutoTalk.SetClipPanel(new Vector2(0f, 0f), new Vector2(0.1f,0.1f));
				
				// "3.ÀÐÈûÆÄ ÀÌ¾Æ±â", "½ºÅ×ÀÌÁö¸¦ Å¬¸¯ÇØº¸ÀÚ", "¾î¶²ÀÏÀÌ ÀÏ¾î³¯±î?"
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));

				cTutoTalk.SetClipPanel(new Vector2(210f, -500f), new Vector2(150f, 150f), true);
				
				// "ÀÐÈûÆÄ´Â ¿ì¸®ÀÇ Á¶¿ë£¤È­¸éÀ» µÎ·ÎÁú³¢ÀÇ ¿ø¼ö·Î ¸¸µé¾î¹ö·È¾î.", "¿©±â´Ù°¡,
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));

				cTutoTalk.EnableFinger(new Vector2(220f, -600f), true, true);
				cTutoTalk.RotFingerImg(1, true);
				cTutoTalk._sSelectedBody.goBody.SetActive(false);
				
				bWaitAct = true;
				cTutoTalk.EnableUIButton(!bWaitAct);
				while (bWaitAct) {
					BM_cAppController.Instance.m_iTutoProgressCnt++;
					yield return null;
					
					// ¼Õ°¡¶ôI ¸ð¾ç ¼¼ÆÃ
					if (BM_cAppController.Instance.m_iTutoProgressCnt == 1) {
						cTutoTalk.SetFingerImg(0);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 20) {
						cTutoTalk.SetFingerImg(1);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 35) {
						BM_cAppController.Instance.m_iTutoProgressCnt = 0;
					}
				}
				BM_cAppController.Instance.m_iTutoProgressCnt = 0;
				cTutoTalk.SetFingerImg(0);
				cTutoTalk.RotFingerImg(0);
				cTutoTalk.DisableFinger();
				
				yield return new WaitForSeconds(0.5f);
				
				// Ã¤ºñ·Î º¸³»¾ß ÇÏ´Â Áø³¢· È¿°ú°¡ ÀÖ´Ù
				cTutoTalk.SetClipPanel(new Vector2(-300f, 150f), new Vector2(600f, 320f));
				
				// "500¿ø°úÀÚ¿Í 50°³ÀÇ ±ú¾Æ~¾Æ~¾Æ~¾Æ~", "(»ó±â±æ¢®µ¿·ù~) Ã¤ºñ·Î ¼ö°îÀÌ ¼»»»(!)ÇßÀÌ~"
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
				cTutoTalk.SetClipPanel(new Vector2(-300f, -300f), new Vector2(600f, 320f));
				
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
				
				// "ÀÌ¹ø¿¡ ´Ù¸¥ City¿¡¼­ ÇÁ¸®Æä¾î´Â »óÁ¡ÀÌ ¿¡½Ç. ÇÑ¹ø °¡º»±î?", "Ä³¸¯ÅÍ¸¦ ÅÍÄ¡ÇØ¼­ ÀÌµ¿½ÃÄÑ¼­ »óÁ¡À¸·Î, ´Ù¿ò°¡Áîµé·Î, °¡ÀÚ!"
				cTutoTalk.SetClipPanel(new Vector2(0f, 0f), new Vector2(0.1f,0.1f));
				
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));

				iTutorialResume ++;
			}
			if (iTutorialResume == 1) {
				
				cTutoTalk.SetClipPanel(new Vector2(250f, 520f), new Vector2(100f, 100f));
				// µå·¡±× ¸ð¾ç ±¸Çö(¿Þ>¿À¸¥ÂÊ)
				cTutoTalk.EnableFinger(new Vector2(240f, 410f), true);
				cTutoTalk.RotFingerImg(1);
				cTutoTalk._sSelectedBody.goBody.SetActive(false);
				
				bWaitAct = true;
				cTutoTalk.EnableUIButton(!bWaitAct);
				while (bWaitAct) {
					BM_cAppController.Instance.m_iTutoProgressCnt++;
					yield return null;
					
					// ¼Õ°¡¶ôI ¸ð¾ç ¼¼ÆÃ
					if (BM_cAppController.Instance.m_iTutoProgressCnt == 1) {
						cTutoTalk.SetFingerImg(0);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 20) {
						cTutoTalk.SetFingerImg(1);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 35) {
						BM_cAppController.Instance.m_iTutoProgressCnt = 0;
					}
				}
				BM_cAppController.Instance.m_iTutoProgressCnt = 0;
				cTutoTalk.SetFingerImg(0);
				cTutoTalk.RotFingerImg(0);
				cTutoTalk.DisableFinger();
				cTutoTalk.EnableUIButton(!bWaitAct);
				
				iTutorialResume = 0;
			}
			
			break;
		
		case 15:
			// Tutorial 15 clears bOpenNextStageView, then runs stages 0 and 1 together. Stage 1
			// ends the run with yield break, so stages 2 and 3 run on a later call.
			if (iTutorialResume == 0) {
				BM_cAppController.Instance.m_iTutoTalkIdx = 0;
				BM_cAppController.Instance.bOpenNextStageView = false;
				
				cTutoTalk.SetClipPanel(new Vector2(0f, 0f), new Vector2(0.1f,0.1f));
				
				// "¹«´ýÀ» Å¬¸¯ÇØºÁ~! °Å±â¼­ ´ÙÀ½¹ø½ÃµµÇÏ·Á¸é"
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
				cTutoTalk.SetClipPanel(new Vector2(-355f, -480f), new Vector2(150f, 145f), true);
				
				// ¹öÆ° ¸ð¾çÁÖ¸ç ÀÌµ¿½ÃÄÑÁà¾ßÇÔ
				cTutoTalk.EnableFinger(new Vector2(-230f, -600f), true, true);
				cTutoTalk._sSelectedBody.goBody.SetActive(false);
				
				bWaitAct = true;
				cTutoTalk.EnableUIButton(!bWaitAct);
				while (bWaitAct) {
					BM_cAppController.Instance.m_iTutoProgressCnt++;
					yield return null;
					
					// ¼Õ°¡¶ôI ¸ð¾ç ¼¼ÆÃ
					if (BM_cAppController.Instance.m_iTutoProgressCnt == 1) {
						cTutoTalk.SetFingerImg(0);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 20) {
						cTutoTalk.SetFingerImg(1);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 35) {
						BM_cAppController.Instance.m_iTutoProgressCnt = 0;
					}
				}
				BM_cAppController.Instance.m_iTutoProgressCnt = 0;
				cTutoTalk.EnableUIButton(!bWaitAct);
				
				
				cTutoTalk.SetFingerImg(0);
				cTutoTalk.DisableFinger();
				
				iTutorialResume ++;
			}
			if (iTutorialResume == 1) {
				cTutoTalk.SetClipPanel(new Vector2(-340f, -260f), new Vector2(120f, 120f), true);
				
				cTutoTalk.EnableFinger(new Vector2(-230f, -360f), true, true);
				
				bWaitAct = true;
				cTutoTalk.EnableUIButton(!bWaitAct);
				while (bWaitAct) {
					BM_cAppController.Instance.m_iTutoProgressCnt++;
					yield return null;
					
					// ¼Õ°¡¶ôI ¸ð¾ç ¼¼ÆÃ
					if (BM_cAppController.Instance.m_iTutoProgressCnt == 1) {
						cTutoTalk.SetFingerImg(0);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 20) {
						cTutoTalk.SetFingerImg(1);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 35) {
						BM_cAppController.Instance.m_iTutoProgressCnt = 0;
					}
				}
				BM_cAppController.Instance.m_iTutoProgressCnt = 0;
				iTutorialResume ++;
				cTutoTalk.EnableUIButton(!bWaitAct);
				BM_cAppController.Instance.ReturnTutoObject();
				yield break;
			}
			
			if (iTutorialResume == 2) {
				BM_cAppController.Instance.InitStartTutorial();
				// Stage 2 expects a BM_cUIPVPController in the scene and sets its bWaitTimeStop to
				// true during the explanation. Stage 3 sets it back to false.
				BM_cAppController.Instance.m_bTutorialPvpInGame = true;
				FindObjectOfType<BM_cUIPVPController> ().bWaitTimeStop = true;

				cTutoTalk.SetClipPanel(new Vector2(0f, 0f), new Vector2(0.1f,0.1f));
				// "±×·¬·Î ¿ÔÀ¸´Ï Ã¤ºñ 1¹øÀÌ»êÀ» ÀâÀ¸¹Ç·Î, ÇÑÆëÅõ´Â ¸·±ú¾ÚÀ» ¹ÞÀ¸¸é¼­ Ã¤ºñ·Î Áý±ú¾ÚÀ» ÇÑ¹ø Â÷¼®ÇÒ"
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
				
				cTutoTalk.SetClipPanel(new Vector2(-350f, 620f), new Vector2(210f, 80f), true);
				
				// "ÃµÀÇ ¸ö½Ã°è¿¡ 110¸¶¸®³ª ¾ÆÆÄÆ® µÈ´Ù¹«.",
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
				
				cTutoTalk.SetClipPanel(new Vector2(0f, 0f), new Vector2(0.1f,0.1f));
				cTutoTalk.SetClipPanel(new Vector2(-150f, -500f), new Vector2(300f, 100f));
				
				// Ã¤ºñ ¸ð¾çÀ» ¸¸µé¾î ÁÖÀÚ.
				cTutoTalk.EnableFinger(new Vector2(150f, -580f), true);
				cTutoTalk._sSelectedBody.goBody.SetActive(false);
				
				bWaitAct = true;
				cTutoTalk.EnableUIButton(!bWaitAct);
				while (bWaitAct) {
					BM_cAppController.Instance.m_iTutoProgressCnt++;
					yield return null;
					
					// ¼Õ°¡¶ôI ¸ð¾ç ¼¼ÆÃ
					if (BM_cAppController.Instance.m_iTutoProgressCnt == 1) {
						cTutoTalk.SetFingerImg(0);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 20) {
						cTutoTalk.SetFingerImg(1);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 35) {
						BM_cAppController.Instance.m_iTutoProgressCnt = 0;
					}
				}

				cTutoTalk.SetClipPanel(new Vector2(0f, 0f), new Vector2(0.1f,0.1f));

				BM_cAppController.Instance.m_iTutoProgressCnt = 0;
				cTutoTalk.SetFingerImg(0);
				cTutoTalk.DisableFinger();
				cTutoTalk.EnableUIButton(!bWaitAct);
				iTutorialResume ++;
			}

			if(iTutorialResume == 3 ) {
				BM_cAppController.Instance.InitStartTutorial();
				// "Ã¹¹øÂ° Å©¸® Ã£°í, ÀâÀ»¶§ »Û Â÷¼®", "µÎ¹øÂ° »¡°£Â£", "ÀÌ·¸°Ô Â÷¼®ÇÏ½Ê"
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
				cTutoTalk.SetClipPanel(new Vector2(-270f, -260f), new Vector2(250f, 100f));
				
				// Ã¹¹øÂ°¿¡ °ÔÀÓÇÔ
				cTutoTalk.EnableFinger(new Vector2(-50f, -365f), true);
				cTutoTalk._sSelectedBody.goBody.SetActive(false);
				
				bWaitAct = true;
				cTutoTalk.EnableUIButton(!bWaitAct);
				while (bWaitAct) {
					BM_cAppController.Instance.m_iTutoProgressCnt++;
					yield return null;
					
					// ¼Õ°¡¶ôI ¸ð¾ç ¼¼ÆÃ
					if (BM_cAppController.Instance.m_iTutoProgressCnt == 1) {
						cTutoTalk.SetFingerImg(0);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 20) {
						cTutoTalk.SetFingerImg(1);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 35) {
						BM_cAppController.Instance.m_iTutoProgressCnt = 0;
					}
				}
				BM_cAppController.Instance.m_iTutoProgressCnt = 0;
				cTutoTalk.SetFingerImg(0);
				
				cTutoTalk.DisableFinger();
				cTutoTalk.EnableUIButton(!bWaitAct);
				cTutoTalk.SetClipPanel(new Vector2(0f, 0f), new Vector2(0.1f,0.1f));
				
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
				
				BM_cAppController.Instance.ReturnTutoObject();
				
				// bWaitAct is raised with no pointer shown, so the loop below holds the coroutine
				// until bWaitAct is cleared elsewhere. Only then is tutorial 15 finished and the
				// in-game scene loaded.
				bWaitAct = true;
				FindObjectOfType<BM_cUIPVPController> ().bWaitTimeStop = false;
			}
			// If bWaitAct is already false, the loop ends at once and the in-game load follows
			// immediately.
			while (bWaitAct) {
				yield return null;
			}
			iTutorialResume = 0;
			
			BM_cSceneController.Instance.BM_GoLoading( BM_cSceneController.BM_eSceneState.eINGAME, true );

			break;

		case 18:
			// Tutorial 18 runs stages 0 to 2 in a single run. Its last stage saves, closes the
			// tutorial and loads the world map itself, so it does not reach the shared tail.
			if (iTutorialResume == 0) {
				BM_cAppController.Instance.m_iTutoTalkIdx = 0;
				
				if (cTutoTalk._sSelectedBody.goBody != null)
					cTutoTalk._sSelectedBody.goBody.SetActive(false);
				cTutoTalk.DisableFinger();
				
				// SwitchRegion keeps alternating the highlight between two regions while the first
				// talk line plays. It is stopped as soon as that talk coroutine returns.
				Coroutine coSwitchRegion = StartCoroutine(
					SwitchRegion(
						new Vector2( -115f, 380f), new Vector2( 200f, 50f), new Vector2( 210f, 370f), new Vector2( 80f, 80f), false, false));
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
				StopCoroutine(coSwitchRegion);
				
				// After the alternating highlight, each region is shown on its own for one talk
				// line.
				cTutoTalk.SetClipPanel(new Vector2( -115f, 380f), new Vector2( 200f, 50f));
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
				cTutoTalk.SetClipPanel(new Vector2( 210f, 370f), new Vector2( 80f, 80f));
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
				
				cTutoTalk.SetClipPanel(new Vector2( 240f, 460f), new Vector2( 100f, 100f));
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
				
				cTutoTalk.SetClipPanel(new Vector2(0f, 0f), new Vector2(0.1f,0.1f));
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
				cTutoTalk.SetClipPanel(new Vector2(-355f, -480f), new Vector2(150f, 145f), true);
				yield return StartCoroutine(cTutoTalk.StartTutorialTalk(BM_cAppController.Instance.m_iTutoIdx, BM_cAppController.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
				
				iTutorialResume ++;
			}
			if (iTutorialResume == 1) {
				cTutoTalk.SetClipPanel(new Vector2(-355f, -480f), new Vector2(150f, 145f), true);	// ¿ùµå¸Ê
				
				cTutoTalk.EnableFinger(new Vector2(-230f, -600f), true, true);
				cTutoTalk._sSelectedBody.goBody.SetActive(false);
				
				bWaitAct = true;
				cTutoTalk.EnableUIButton(!bWaitAct);
				while (bWaitAct) {
					BM_cAppController.Instance.m_iTutoProgressCnt++;
					yield return null;
					
					// ¼Õ°¡¶ôI ¸ð¾ç ¼¼ÆÃ
					if (BM_cAppController.Instance.m_iTutoProgressCnt == 1) {
						cTutoTalk.SetFingerImg(0);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 20) {
						cTutoTalk.SetFingerImg(1);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 35) {
						BM_cAppController.Instance.m_iTutoProgressCnt = 0;
					}
				}
				BM_cAppController.Instance.m_iTutoProgressCnt = 0;
				cTutoTalk.EnableUIButton(!bWaitAct);
				cTutoTalk.SetFingerImg(0);
				cTutoTalk.DisableFinger();
				
				iTutorialResume ++;
			}
			if (iTutorialResume == 2) {
				cTutoTalk.SetClipPanel(new Vector2(-340f, -260f), new Vector2(120f, 120f), true);
				
				cTutoTalk.EnableFinger(new Vector2(-230f, -360f), true, true);
				
				bWaitAct = true;
				cTutoTalk.EnableUIButton(!bWaitAct);
				while (bWaitAct) {
					BM_cAppController.Instance.m_iTutoProgressCnt++;
					yield return null;
					
					// ¼Õ°¡¶ôI ¸ð¾ç ¼¼ÆÃ
					if (BM_cAppController.Instance.m_iTutoProgressCnt == 1) {
						cTutoTalk.SetFingerImg(0);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 20) {
						cTutoTalk.SetFingerImg(1);
					} else if (BM_cAppController.Instance.m_iTutoProgressCnt == 35) {
						BM_cAppController.Instance.m_iTutoProgressCnt = 0;
					}
				}
				BM_cAppController.Instance.m_iTutoProgressCnt = 0;
				iTutorialResume = 0;
				cTutoTalk.EnableUIButton(!bWaitAct);
				BM_cAppController.Instance.ReturnTutoObject();
				// Saves here because the yield break below skips the shared tail. bClearNewStage
				// is cleared and the tutorial closed before the world map load.
				BM_cAppController.Instance.BM_TutorialSaveData(BM_cAppController.Instance.m_iTutoIdx);
				BM_cAppController.Instance.bClearNewStage = false;
				BM_cAppController.Instance.BM_InitTuto();

				BM_GoLoading( BM_cSceneController.BM_eSceneState.eWORLDMAP, true );
				yield break;
			}
			break;
		}

		// Tutorials 0, 1, 2 and 15 reach this tail by break, and so does any index without a case.
		// It waits one frame, saves m_iTutoIdx, clears bClearNewStage unless the index is 2, and
		// closes the tutorial.
		yield return null;
		BM_cAppController.Instance.BM_TutorialSaveData(BM_cAppController.Instance.m_iTutoIdx);
		if (BM_cAppController.Instance.m_iTutoIdx != 2)
			BM_cAppController.Instance.bClearNewStage = false;
		BM_cAppController.Instance.BM_InitTuto();
	}

	/// <summary>
	/// Finishes the current tutorial at once, per index. It re-enables the tutorial UI buttons,
	/// saves progress, calls BM_InitTuto and closes windows the tutorial had opened. An index
	/// without a case does nothing but yield once.
	/// </summary>
	IEnumerator coSkipTutorial() {

		switch( BM_cAppController.Instance.m_iTutoIdx) {
		case 0:
			// SkipTutorial sets iTutorialResume to 0 before starting this coroutine, so when
			// called that way, the end-of-frame wait depends only on being in the lobby.
			if( iTutorialResume == 0 && BM_cAppController.Instance.strSceneName.Equals(LOBBY))
				yield return new WaitForEndOfFrame();
			BM_cAppController.Instance.goTutoObject.GetComponent<BM_cTutoTalk>().EnableUIButton( true);
			
			// 1.½ºÅ×ÀÌÁöÀÇ Á¤º¸
			BM_cAppController.Instance.iSelStageNum = 0;
			BM_cAppController.Instance.BM_TutorialSaveData(BM_cAppController.Instance.m_iTutoIdx);
			BM_cAppController.Instance.BM_InitTuto();
			break;
			
		case 1:
			// "ÀÌ·±! ¾Æ¾¾°¡..."
			BM_cAppController.Instance.goTutoObject.GetComponent<BM_cTutoTalk>().EnableUIButton( true);
			
			// 2.½ºÅ×ÀÌÁöÀÇ Á¤º¸¸¦ È®ÀÎÇØ º¸ÀÚ
			// 2-2.Ä³¸¯ÅÍ UI¸¦ ºôµå¾÷ ½ÃÅ°°í Å¬·ÎÁîÇØÁÖÀÚ
			BM_cAppController.Instance.BM_TutorialSaveData(BM_cAppController.Instance.m_iTutoIdx);
			BM_cAppController.Instance.BM_InitTuto();

			switch( BM_cAppController.Instance.strSceneName) {
			case WORLDMAP:
				// In the world map, the character detail window is closed first and the character
				// window after it. Each closeWindow coroutine is awaited.
				if(BM_cUIController.Instance.cCharacterUI.isActiveAndEnabled) {
					if(BM_cUIController.Instance.CharacterDetailUI.isActiveAndEnabled) {
						yield return StartCoroutine( BM_cUIController.Instance.CharacterDetailUI.closeWindow());
					}
					yield return StartCoroutine( BM_cUIController.Instance.cCharacterUI.closeWindow());
				}
				break;
			}
			break;
			
		case 2:
			// "·ÎºñÀÇ »ó±â±ú¾Æ Á¤¸» ¸¹À¸´Ù¹«.
			// "»ó±â±ú¾î<½ºÇÁ¶óÀÌÆ® ¿©±â?>" ÀÌ°Å ÇÊ¿äÇÕ´Ï´Ù
			BM_cAppController.Instance.goTutoObject.GetComponent<BM_cTutoTalk>().EnableUIButton( true);
			
			// =-= »óÁ¡À» ´ÝÀ¸¼¼¿ä
			BM_cAppController.Instance.BM_TutorialSaveData( BM_cAppController.Instance.m_iTutoIdx);
			BM_cAppController.Instance.BM_InitTuto();
			switch( BM_cAppController.Instance.strSceneName) {
			case WORLDMAP:
				// Skipping tutorial 2 in the world map waits for the shop window to close if it is
				// active.
				if(BM_cUIController.Instance.cShopUI.isActiveAndEnabled) {
					yield return StartCoroutine( BM_cUIController.Instance.cShopUI.closeWindow());
				}
				break;
			}
			break;
			
		case 15:
			// "ÀÌ·±! ¾Æ¾¾°¡~ ÇöÀç ¹«´ýÀÌ Àá°ÜÀÖ´ÙÁÒ~"
			BM_cAppController.Instance.goTutoObject.GetComponent<BM_cTutoTalk>().EnableUIButton( true);
			// ´ñ±Û ÀÖ´Â »óÅÂ·Î ±×´ÙÀ½ ÆÛ½º Ã£±â µî µîÀÇ È¿°úÀ»..
			
			BM_cAppController.Instance.BM_TutorialSaveData( BM_cAppController.Instance.m_iTutoIdx);
			// With m_iTutoIdx 15, entries 16, 17 and 18 are set to 1 and saved. Entry 15 is saved
			// without being changed here.
			BM_cAppController.Instance.sUserInfo.aiTuto[ BM_cAppController.Instance.m_iTutoIdx + 1] = 1;
			BM_cAppController.Instance.BM_TutorialSaveData( BM_cAppController.Instance.m_iTutoIdx + 1);
			BM_cAppController.Instance.sUserInfo.aiTuto[ BM_cAppController.Instance.m_iTutoIdx + 2] = 1;
			BM_cAppController.Instance.BM_TutorialSaveData( BM_cAppController.Instance.m_iTutoIdx + 2);
			BM_cAppController.Instance.sUserInfo.aiTuto[ BM_cAppController.Instance.m_iTutoIdx + 3] = 1;
			BM_cAppController.Instance.BM_TutorialSaveData( BM_cAppController.Instance.m_iTutoIdx + 3);
			BM_cAppController.Instance.BM_InitTuto();

			switch( BM_cAppController.Instance.strSceneName) {
			case PVP:
				// The world map type is set before BM_GoLoading so it is in place when that scene
				// loads.
				eWorldmapType = BM_cSceneController.eWorldMapSetType.eINGAME;
				BM_GoLoading( BM_cSceneController.BM_eSceneState.eWORLDMAP, true );
				break;
			}
			break;

		case 18:
			switch( BM_cAppController.Instance.strSceneName) {
			case PVP:
				// Tutorial 18 is skipped only in PVP. In any other scene this case does nothing.
				BM_cAppController.Instance.sUserInfo.aiTuto[ BM_cAppController.Instance.m_iTutoIdx] = 1;
				BM_cAppController.Instance.goTutoObject.GetComponent<BM_cTutoTalk>().EnableUIButton( true);
				BM_cAppController.Instance.BM_TutorialSaveData( BM_cAppController.Instance.m_iTutoIdx);
				BM_cAppController.Instance.BM_InitTuto();
				eWorldmapType = BM_cSceneController.eWorldMapSetType.eINGAME;
				BM_GoLoading( BM_cSceneController.BM_eSceneState.eWORLDMAP, true );
				break;
			}

			break;
		}
		yield return null;
	}

	/// <summary>
	/// Resets the stage counter before skipping, so a later tutorial run starts from stage 0.
	/// </summary>
	public void SkipTutorial() {
		iTutorialResume = 0;
		StartCoroutine( coSkipTutorial());
	}

	/// <summary>
	/// Alternates the highlight between two regions on a per-frame counter. m_iTutoProgressCnt is
	/// shared with the finger loops. The loop ends when m_bTutorialReplay turns false or when the
	/// caller stops this coroutine.
	/// </summary>
	IEnumerator SwitchRegion( 
		Vector2 offeset1, Vector2 size1, Vector2 offset2, Vector2 size2, bool bReposition = false, bool bEnableGap=false ) {
		BM_cTutoTalk cTutoTalk = BM_cAppController.Instance.goTutoObject.GetComponent<BM_cTutoTalk>();

		// Setting this flag to true starts the loop. The back-button check below, or any other
		// code, ends it by setting it to false.
		BM_cAppController.Instance.m_bTutorialReplay = true;
		// 120¿ø º¸»óÄ·ÆäÀÎ¿¡ ÁöÁ¤¾òÀ¸·Î ¿Ã·È½À´Ï´Ù.
		// Àß¾Ò¾î~
		while (BM_cAppController.Instance.m_bTutorialReplay) {
			BM_cAppController.Instance.m_iTutoProgressCnt++;
			// The counter is checked before the frame yield. Region 1 is shown for counts 1 to 19,
			// region 2 for 20 to 39, and at 39 the counter resets, giving a 39-frame cycle.
			if( BM_cAppController.Instance.m_iTutoProgressCnt == 1) {
				cTutoTalk.SetClipPanel(offeset1, size1, bReposition, bEnableGap);
			}
			else if( BM_cAppController.Instance.m_iTutoProgressCnt == 20) {
				cTutoTalk.SetClipPanel(offset2, size2, bReposition, bEnableGap);
			}
			else if (BM_cAppController.Instance.m_iTutoProgressCnt == 39) {
				BM_cAppController.Instance.m_iTutoProgressCnt = 0;
			}
			yield return null;
		
			if( Input.GetMouseButtonDown(0)) {
				Ray ray;
				RaycastHit hit;
				Camera cam = BM_cAppController.Instance.goTutoObject.GetComponent<Camera>();
				// The ray is cast from the Camera on the tutorial object, at the mouse position at
				// the moment of the left-button press.
				ray = cam.ScreenPointToRay(Input.mousePosition);
				// ±íÀÌ°¡ cameraFar/2 º¸´Ù ÀÛÀ¸¸é °ÔÀÓÁß¿¡ ¾àÁ¡°´ÃºÀÌ ·¹ÀÌ¿¡ °É·Á¹ö·Ú±â¶§¹®ÀÌ´Ù.
				if (Physics.Raycast(ray, out hit)) {
					// Only a hit on a collider named exactly "BackBtn" ends the loop.
					if(hit.collider != null && hit.collider.gameObject.name.Equals("BackBtn")) {
						BM_cAppController.Instance.m_bTutorialReplay = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// InvokeLoad maps each value to one scene-name constant, and BM_GoLoading compares targets
	/// against eINGAME and ePVP.
	/// </summary>
	public enum BM_eSceneState {
		eLOGO = 0,
		eLOBBY = 1,
		eWORLDMAP = 2,
		eINGAME = 3,
		ePVP = 4,
		eINTRO = 5,
	}

	/// <summary>
	/// Of these values, only eINGAME is set in this class, by the skip paths that go from PVP to
	/// the world map.
	/// </summary>
	public enum eWorldMapSetType {
		eWORLDMOVE_NONE = 0,
		eLOBBY = 1,
		eINGAME = 2,
		ePVP = 3,
		eSceneBackward = 4,
		eSceneForward = 5,
		eGOTOINNER = 6,
		eGOTOMAIN = 7,
		eTHEMACLEAR = 8,
		eMINIMAPMOVE = 9,
	}
}

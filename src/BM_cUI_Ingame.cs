/*
 * Drives the in-game UI: it sets up the scene in Awake, switches between the UI mode roots, and
 * runs the PVP race display and the PVP skill icons. Awake must run first, because it builds the
 * per-player portrait sprite table and finds the four skill icons that the other PVP methods index
 * into. BM_PVPProgress only records a target progress and raises a change flag. One
 * BM_AutoMovePVPIcon coroutine per player polls those shared arrays every 0.05 s and tweens that
 * player's portrait toward the target. The skill gauge, help text and ranking methods then update
 * the icons that Awake found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BM_cUI_Ingame : MonoSingleton<BM_cUI_Ingame>
{
	/// <summary>
	/// Starts at -1 so that the first InitUIMode call never hits its same-index early return.
	/// </summary>
	public int iUIModeIdx = -1;

	bool bChangeUIMode;
	public bool bButtonPlay = true;
	public int iMaxMissionObjNum = 5;
	public int m_iLvUpCheckGem;

	public bool bStartCombo = false;
	public float fTweenWaitTime = 1f;

	public GameObject goBgBlack;
	public GameObject goBossFace;
	public GameObject goFiveLeftPopup;
	public GameObject goMissionFail;
	public GameObject goMissionObject;
	public GameObject goMissionReady;
	public GameObject goMissionSuccess;
	public GameObject goMissionTimeReady;
	public GameObject goMissionType;
	public GameObject goPVPResult;
	public GameObject goPVPWinnerPopup;
	public GameObject goPopupTalkBoss;
	public GameObject goRankup;
	public GameObject goSetting;
	public GameObject goStageFail;
	public GameObject goStageSuccess;
	public GameObject goMiniShop;

	public GameObject[] ar_goUIMode;
	public GameObject[] arGoScoreStar = new GameObject[3];
	public GameObject[] arGoTimeScoreStar = new GameObject[3];
	public GameObject[] arGoPortrait;
	public SpriteRenderer goEventTexture;

	public Camera camBG;

	public Transform trIngameEvent;
	public Transform trMissionSlot;

	public Vector3 v3ItemOne;
	public Vector3 v3ItemCross;
	public Vector3 v3ItemTime;
	public Vector3[] arrv3MissionSlot = new Vector3[5];

	public GameObject[] arrgoMissionSlotSet = new GameObject[5];

	public bool[] arbOnStar = new bool[3];

	public bool bSettingOn;

	public bool bOpenOption = false;

	public bool bOpenItemPopup;

	public bool bPlaySettingAnim;

	public bool bUiIngameResetClick;

	public bool bUiIngameDropClick;

	public bool m_bWinPopEnd;

	public bool m_bNextReset;

	public Texture2D texOverOtherPlayer;
	Dictionary<int, string[]> dictPVPUserPortraitAnim;
	public GameObject[] goPvpSkillIcon;

	/// <summary>
	/// NGUI colour tags: the first sets a grey text colour and "[-]" closes the most recent colour
	/// tag, so the two wrap label text.
	/// </summary>
	public const string strDefaultLbColor = "[4a4a4a]";
	public const string strDefaultEndLbColor = "[-]";
	const string strOnStarSpriteName = "UI_Ingame_Top_Gage_StarOn";
	const string strOffStarSpriteName = "UI_Ingame_Top_Gage_StarOff";

	_sGameManager sGameManager;
	public sResUICharSetting[,] ar_sResUICharset;
	const float POPUPSHOWTIME = 1.5f;

	private int iGetStarCount;

	public bool bClickGoWldMap;

	GameObject m_goFailFinger;

	const int FAILADDNUM = 2;
	public int m_iRankUpIdx;
	public int m_iRankUpLoseIdx;
	public int m_iPvpWinIdx;

	public bool bScoreShowSkip;
	public bool bRankupScore;
	public int[] m_aiTempIdx;

	public bool m_bPvpGameEndAlone;

	BM_sLanguage[][] ar_sLanguage;

	_sMiniShop sMiniShop;

	public BM_cUILabel lbCurMove;
	public BM_cUILabel lbItemCross;
	public BM_cUILabel lbItemOne;
	public BM_cUILabel lbItemTime;
	public BM_cUILabel lbItemStageShuffle;
	public BM_cUILabel lbItemShuffle;

	AnimationClip clBaloonOff;
	AnimationClip clBaloonOpen;
	AnimationClip clBottomAddOpen;
	AnimationClip clBottomOpen;
	AnimationClip clCharPopupOff;
	AnimationClip clCharPopupOpen;
	AnimationClip clSucFailCharPopupOff;
	AnimationClip clSucFailCharPopupOpen;
	public AnimationClip clBottomAddOff;
	public AnimationClip clBottomOff;

	public UILabel lbPVPTimer;
	public UILabel lbTimeLabel;
	public UILabel lbMilisecLabel;
	public UISprite cMoveScoreGauge;
	public UISprite cTimeGauge;
	public UISprite cTimeScoreGauge;
	public UISlider cMyProgressGauge;
	public UIReuseGrid cItemGrid_Result;

	/// <summary>
	/// Sets the root to ConstrainedOnMobiles each time the object is enabled, so the UI is scaled
	/// against the constraint on mobile devices.
	/// </summary>
	private void OnEnable()
	{
		UIRoot uiRoot = GetComponent<UIRoot>();
		uiRoot.scalingStyle = UIRoot.Scaling.ConstrainedOnMobiles;
	}

	void Awake()
	{
		// On the first entry, while this tutorial slot is still 0, sets it to 1 and saves the user
		// data. It also arms bEnablePvpText, which is the only place the code shown ever sets it,
		// so HelpPvpTextFullGauge does nothing in later sessions.
		if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.aiTuto[21] == 0)
		{
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.aiTuto[21] = 1;
			MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn8", false);
			bEnablePvpText = true;
		}

		MonoSingleton<BM_cSceneController>.Instance.ReverseFade();

		MonoSingleton<BM_cAppController>.Instance.strSceneName = "0_InGame";

		// Allocated as 2 by 3 before SetResultUICharset runs.
		ar_sResUICharset = new sResUICharSetting[2, 3];

		SetResultUICharset();

		goFiveLeftPopup.transform.FindChild("Anchor").localPosition = -620f * Vector2.right + -200f * Vector2.up;

		ar_sLanguage = MonoSingleton<BM_cAppController>.Instance.sLanguage;

		MonoSingleton<BM_cGameController>.Instance.sprNetCheck = base.transform.FindChild("NetCheck").GetChild(0).GetComponent<UISprite>();

		// Four slots, matching the four PVP players handled elsewhere in this class.
		m_aiTempIdx = new int[4];

		lbPVPTimer.text = string.Empty;
		bUiIngameResetClick = false;
		bUiIngameDropClick = false;

		// The portrait sprite table and the skill icons exist only when a PVP stage is selected,
		// so the PVP methods below must not run outside PVP.
		if (MonoSingleton<BM_cAppController>.Instance.m_iPVPSelStage > 0)
		{
			dictPVPUserPortraitAnim = new Dictionary<int, string[]>();

			// Key i holds player i's sprite names: element 0 is the idle frame and elements 1 to 4
			// are run frames. Only player 0 gets a sixth, overtake frame, at index 5, which
			// BM_AutoMovePVPIcon reads only through key 0.
			for (int i = 0; i < MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount; i++)
			{
				string[] arrnamePortraitAnim = null;
				switch (i)
				{
					case 0:
						arrnamePortraitAnim = new string[]{"UI_PVP_Race_Face_User_Idle", 
						"UI_PVP_Race_Face_User_Run_1", 
						"UI_PVP_Race_Face_User_Run_2", 
						"UI_PVP_Race_Face_User_Run_3", 
						"UI_PVP_Race_Face_User_Run_4", 
						"UI_PVP_Race_Face_User_Overtake"};
						break;
					case 1:
						arrnamePortraitAnim = new string[]{"UI_PVP_Race_Face_Guest_Idle", 
						"UI_PVP_Race_Face_Guest_Run_1", 
						"UI_PVP_Race_Face_Guest_Run_2", 
						"UI_PVP_Race_Face_Guest_Run_3", 
						"UI_PVP_Race_Face_Guest_Run_4"};
						break;
					case 2:
						arrnamePortraitAnim = new string[]{"UI_PVP_Race_Face_Guest2_Idle", 
						"UI_PVP_Race_Face_Guest2_Run_1", 
						"UI_PVP_Race_Face_Guest2_Run_2", 
						"UI_PVP_Race_Face_Guest2_Run_3", 
						"UI_PVP_Race_Face_Guest2_Run_4"};
						break;
					case 3:
						arrnamePortraitAnim = new string[]{"UI_PVP_Race_Face_Guest3_Idle", 
						"UI_PVP_Race_Face_Guest3_Run_1", 
						"UI_PVP_Race_Face_Guest3_Run_2",
						"UI_PVP_Race_Face_Guest3_Run_3",
						"UI_PVP_Race_Face_Guest3_Run_4"};
						break;
				}
				dictPVPUserPortraitAnim.Add(i, arrnamePortraitAnim);
			}
		
			if (MonoSingleton<BM_cAppController>.Instance.m_iPVPMode == 1)
			{
				// The four icons come from children Player_00 to Player_03, since "D2" pads the
				// index to two digits; BTN_PVPSkillButton later parses that suffix back out of the
				// name.
				goPvpSkillIcon = new GameObject[4];
				for (int i = 0; i < goPvpSkillIcon.Length; i++)
				{
					goPvpSkillIcon[i] = base.transform.FindChild("Ingame_UI/PVP/Ingame_BotSetting_Def/Ingame_Item/Player_" + i.ToString("D2")).gameObject;
				}
				
				if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.aiTuto[21] != 0)
				{
					base.transform.FindChild("Ingame_UI/PVP/Ingame_BotSetting_Def/Ingame_Item/HelpBtn").gameObject.SetActive(false);
				}
			}
			
			// The ordinary settings panel is hidden for every PVP stage.
			base.transform.FindChild("Ingame_UI/Ingame_Setting").gameObject.SetActive(false);
		}

		goFiveLeftPopup.transform.FindChild("Anchor").localPosition = -620f * Vector2.right + -200f * Vector2.up;

		MonoSingleton<BM_cAppController>.Instance.BM_SetUIResolution();
	}

	void OnDestroy()
	{
		// Assumes at least four portraits. It destroys whatever texture the first child of each
		// portrait holds; in PVP these are the textures that BM_AutoMovePVPIcon set from
		// CircleTexture.
		for (int i = 0; i < 4; i++)
		{
			if (arGoPortrait[i].transform.GetChild(0).GetComponent<UITexture>().mainTexture != null)
			{
				Destroy(arGoPortrait[i].transform.GetChild(0).GetComponent<UITexture>().mainTexture);
			}
		}
	}
	
	void Start()
	{

	}

	/// <summary>
	/// Returns at once when iIdx is already the current mode, so the state animation or position is
	/// applied only on a change. iState 0 and 1 queue the open or close animations, 2 puts the top
	/// (and bottom) child at the origin, and 3 moves the top up 300 and the bottom down 300. Mode 2
	/// has only its top child handled.
	/// </summary>
	public void InitUIMode(int iIdx, int iState)
	{
		if (iUIModeIdx == iIdx) { return; }

		iUIModeIdx = iIdx;

		switch (iState)
		{
			case 0:
				ar_goUIMode[iUIModeIdx].transform.GetChild(0).GetComponent<Animation>().PlayQueued("UI_Top_Open");
				if (iUIModeIdx != 2)
				{
					ar_goUIMode[iUIModeIdx].transform.GetChild(1).GetComponent<Animation>().PlayQueued("UI_Bottom_Open");
				}
				break;

			case 1:
				ar_goUIMode[iUIModeIdx].transform.GetChild(0).GetComponent<Animation>().PlayQueued("UI_Top_Closed");
				if (iUIModeIdx != 2)
				{
					ar_goUIMode[iUIModeIdx].transform.GetChild(1).GetComponent<Animation>().PlayQueued("UI_Bottom_Closed");
				}
				break;

			case 2:
				ar_goUIMode[iUIModeIdx].transform.GetChild(0).transform.localPosition = Vector3.zero;
				if (iUIModeIdx != 2)
				{
					ar_goUIMode[iUIModeIdx].transform.GetChild(1).transform.localPosition = Vector3.zero;
				}
				break;

			case 3:
				ar_goUIMode[iUIModeIdx].transform.GetChild(0).transform.localPosition = Vector3.up * 300f;
				if (iUIModeIdx != 2)
				{
					ar_goUIMode[iUIModeIdx].transform.GetChild(1).transform.localPosition = Vector3.down * 300f;
				}
				break;
		}

		// Visibility does not depend on iIdx: outside PVP, modes 0 and 1 are shown, and in PVP
		// only mode 2 is shown. Mode 3 is always hidden.
		ar_goUIMode[0].SetActive(MonoSingleton<BM_cAppController>.Instance.m_iPVPSelStage > 0 ? false : true);
		ar_goUIMode[1].SetActive(MonoSingleton<BM_cAppController>.Instance.m_iPVPSelStage > 0 ? false : true);
		ar_goUIMode[2].SetActive(MonoSingleton<BM_cAppController>.Instance.m_iPVPSelStage > 0 ? true : false);
		ar_goUIMode[3].SetActive(false);
	}

	/// <summary>
	/// Per-player flags set by BM_PVPProgress and cleared by BM_AutoMovePVPIcon once it has started
	/// a tween toward the new target.
	/// </summary>
	public bool[] ar_bIsChangeProgress = new bool[4];
	[Range(0f, 1f)]
	public float[] ar_fCurProgressPlayers = new float[4];
	[Range(0f, 1f)]
	public float[] ar_fTargetProgressPlayers = new float[4];

	public UISprite[] sprProgressPerc = new UISprite[4];

	string pvpProgressReponse = null;

	/// <summary>
	/// iProgress is a percentage and is stored as a fraction from 0 to 1. The target only moves
	/// forward: after 45 is stored as 0.45, a later 40 (0.40) returns early and is ignored, while
	/// another 45 passes and raises the change flag again.
	/// </summary>
	public void BM_PVPProgress(int iIndex, int iProgress)
	{
		// The first report of 67 or more sets the controller's fast-send flag, whatever the player
		// index is.
		if (!MonoSingleton<BM_cGameController>.Instance.m_bPVPFastSendDelay
		 && iProgress >= 67)
		{
			MonoSingleton<BM_cGameController>.Instance.m_bPVPFastSendDelay = true;
		}

		if (ar_fTargetProgressPlayers[iIndex] > (iProgress * 0.01f)) { return; }

		ar_fTargetProgressPlayers[iIndex] = iProgress * 0.01f;
		ar_bIsChangeProgress[iIndex] = true;
	}

	/// <summary>
	/// Runs for the life of one race, moving one player's portrait along x from -280 to 280 as that
	/// player's target progress rises. When bMyCharacter is true it also drives the gauge, the
	/// progress marks and the overtake face.
	/// </summary>
	IEnumerator BM_AutoMovePVPIcon(int iIndex, bool bMyCharacter = false)
	{
		arGoPortrait[iIndex].SetActive(true);

		UISprite sprBGFace = arGoPortrait[iIndex].transform.GetChild(1).GetComponent<UISprite>();
		UITexture texUserFace = arGoPortrait[iIndex].transform.GetChild(0).GetComponent<UITexture>();
		Transform trFaceTexture = arGoPortrait[iIndex].transform.GetChild(0);

		// Falls back to the shared base face when this player has no face texture.
		if (MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iIndex].sPvpData.texPvpUserFace != null)
		{
			texUserFace.mainTexture = MonoSingleton<BM_cAppController>.Instance.CircleTexture(MonoSingleton<BM_cAppController>.Instance.sPVPUserInfo[iIndex].sPvpData.texPvpUserFace);
		}
		else
		{
			texUserFace.mainTexture = MonoSingleton<BM_cAppController>.Instance.CircleTexture(MonoSingleton<BM_cAppController>.Instance.texUserBaseFace);
		}

		sprBGFace.spriteName = dictPVPUserPortraitAnim[iIndex][0];

		Vector2 v2InitLocalFaceBGPos = Vector2.up * 15;
		Vector2 v2InitLocalFaceBGSize = Vector2.one;

		Vector2 v2OverRankLocalFaceBGPos = Vector2.up * 6;
		Vector2 v2OverRankLocalFaceBGSize = Vector2.one * 1.3f;

		Vector3 v3Start = new Vector3(-280, 590, 0);
		Vector3 v3End = new Vector3(280, 590, 0);

		// Mark 0 is lit at once; later marks are lit as the gauge passes each third.
		int iOnMark = 0;
		sprProgressPerc[iOnMark].spriteName = "UI_PVP_Race_On";

		arGoPortrait[iIndex].transform.localPosition = v3Start;

		int iPreOnMark = iOnMark;

		TweenPosition cTpos = arGoPortrait[iIndex].GetComponent<TweenPosition>();

		cTpos.from = arGoPortrait[iIndex].transform.localPosition;
		cTpos.to = arGoPortrait[iIndex].transform.localPosition;

		bool bPlayTweening = false;

		int iAnimTexIndex = 0;

		// One slot for each other player, so the arrays have iPVPPlayerCount - 1 entries.
		float[] fOtherPlayerPosX = new float[MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount - 1];
		bool[] bOverOtherPlayer = new bool[MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount - 1];
		bool[] bOverOtherPlayerThisPage = new bool[MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount - 1];
		for (int i = 0; i < MonoSingleton<BM_cAppController>.Instance.iPVPPlayerCount - 1; i++)
		{
			fOtherPlayerPosX[i] = 0;
			bOverOtherPlayer[i] = false;
			bOverOtherPlayerThisPage[i] = false;
		}

		texUserFace.transform.localPosition = v2InitLocalFaceBGPos;
		texUserFace.transform.localScale = v2InitLocalFaceBGSize;

		trFaceTexture.localPosition = v2InitLocalFaceBGPos;
		trFaceTexture.localScale = v2InitLocalFaceBGSize;

		sprBGFace.MakePixelPerfect();

		// The target is clamped to 1 inside the loop, so current progress settles at 1 at most.
		// The loop then keeps polling every 0.05 s.
		while (ar_fCurProgressPlayers[iIndex] <= 1f)
		{
			if (ar_fTargetProgressPlayers[iIndex] >= 1f)
			{
				ar_fTargetProgressPlayers[iIndex] = 1f;
			}

			// Compares this portrait with portraits 1 onward, which treats portrait 0 as the own
			// character. A rival counts as overtaken while this portrait's x is greater than
			// theirs.
			if (bMyCharacter)
			{
				for (int i = 0; i < bOverOtherPlayer.Length; i++)
				{
					fOtherPlayerPosX[i] = arGoPortrait[i + 1].transform.localPosition.x;
					if (arGoPortrait[iIndex].transform.localPosition.x > fOtherPlayerPosX[i])
					{
						bOverOtherPlayer[i] = true;
					}
					else
					{
						bOverOtherPlayer[i] = false;
					}
				}
			}

			if (ar_fCurProgressPlayers[iIndex] < ar_fTargetProgressPlayers[iIndex])
			{
				// 진행도가 들어온 시점이라면
				if (ar_bIsChangeProgress[iIndex])
				{
					// A new target restarts the tween from where the portrait is now. Duration is
					// x distance / 50: a 0.1 step covers 56 of the 560 units, so it takes 1.12 s.
					// Any jump over 0.2 is capped at 1 s; for example, 0 to 0.5 would otherwise
					// take 5.6 s.
					cTpos.from = arGoPortrait[iIndex].transform.localPosition;
					cTpos.to = Vector3.Lerp(v3Start, v3End, ar_fTargetProgressPlayers[iIndex]);

					cTpos.duration = (cTpos.to.x - cTpos.from.x) / 50;

					if (ar_fTargetProgressPlayers[iIndex] - ar_fCurProgressPlayers[iIndex] > 0.2f)
					{
						cTpos.duration = 1f;
					}

					cTpos.SetStartToCurrentValue();
					cTpos.ResetToBeginning();
					cTpos.PlayForward();

					// Clearing these lets each rival trigger the overtake face again during the
					// new tween.
					for (int i = 0; i < bOverOtherPlayerThisPage.Length; i++)
					{
						bOverOtherPlayerThisPage[i] = false;
					}

					bPlayTweening = true;

					ar_bIsChangeProgress[iIndex] = false;
				}
				
				// Restarts a tween when no change flag is pending and no tween is running, for
				// example after a tween was snapped to its end while the target was still ahead.
				if (!bPlayTweening)
				{
					cTpos.from = arGoPortrait[iIndex].transform.localPosition;
					cTpos.to = Vector3.Lerp(v3Start, v3End, ar_fTargetProgressPlayers[iIndex]);

					cTpos.duration = (cTpos.to.x - cTpos.from.x) / 50;

					if (ar_fTargetProgressPlayers[iIndex] - ar_fCurProgressPlayers[iIndex] > 0.2f)
					{
						cTpos.duration = 1f;
					}

					cTpos.ResetToBeginning();
					cTpos.PlayForward();

					for (int i = 0; i < bOverOtherPlayerThisPage.Length; i++)
					{
						bOverOtherPlayerThisPage[i] = false;
					}

					bPlayTweening = true;
				}

				// Snaps the tween once it is 95% done, sets current progress to the target, and
				// returns the face to the idle frame (index 0).
				if (cTpos.tweenFactor > 0.95f)
				{
					ar_fCurProgressPlayers[iIndex] = ar_fTargetProgressPlayers[iIndex];
					arGoPortrait[iIndex].transform.localPosition = cTpos.to;
					cTpos.tweenFactor = 1f;
					bPlayTweening = false;

					iAnimTexIndex = 0;
					sprBGFace.spriteName = dictPVPUserPortraitAnim[iIndex][iAnimTexIndex];
				}
				else
				{
					// Reset before the increment, so the run frames cycle 1, 2, 3, 4, 1, ... and
					// never use idle index 0 while moving.
					if (iAnimTexIndex > 3)
					{
						iAnimTexIndex = 0;
					}

					iAnimTexIndex++;

					if (bMyCharacter)
					{
						for (int i = 0; i < bOverOtherPlayer.Length; i++)
						{
							// Each rival newly passed during this tween shows the overtake frame
							// (index 5) for 0.2 s, with the face raised and scaled up 1.3 times.
							// It then goes back to the normal size and position.
							if (bOverOtherPlayer[i] && !bOverOtherPlayerThisPage[i])
							{
								sprBGFace.spriteName = dictPVPUserPortraitAnim[0][5];
								
								texUserFace.transform.localPosition = v2OverRankLocalFaceBGPos;
								texUserFace.transform.localScale = v2OverRankLocalFaceBGSize;
								trFaceTexture.localPosition = v2OverRankLocalFaceBGPos;
								trFaceTexture.localScale = v2OverRankLocalFaceBGSize;

								bOverOtherPlayerThisPage[i] = true;

								sprBGFace.MakePixelPerfect();

								yield return new WaitForSeconds(0.2f);

								sprBGFace.spriteName = dictPVPUserPortraitAnim[0][iAnimTexIndex];

								texUserFace.transform.localPosition = v2InitLocalFaceBGPos;
								texUserFace.transform.localScale = v2InitLocalFaceBGSize;
								trFaceTexture.localPosition = v2InitLocalFaceBGPos;
								trFaceTexture.localScale = v2InitLocalFaceBGSize;

								sprBGFace.MakePixelPerfect();
							}
							else
							{
								sprBGFace.spriteName = dictPVPUserPortraitAnim[0][iAnimTexIndex];
							}
						}
					}
					else
					{
						sprBGFace.spriteName = dictPVPUserPortraitAnim[iIndex][iAnimTexIndex];
					}
				}

				if (bMyCharacter)
				{
					// Current progress is read back from position, not from the tween: x = 0 gives
					// (0 + 280) / 560 = 0.5.
					ar_fCurProgressPlayers[iIndex] = (arGoPortrait[iIndex].transform.localPosition.x - v3Start.x) / (v3End.x - v3Start.x);
					cMyProgressGauge.value = ar_fCurProgressPlayers[iIndex];

					// Thirds of the gauge pick the mark: 0.7 / 0.33 = 2.12 gives mark 2, and 1.0
					// gives 3. Marks are only ever lit here, never unlit.
					iOnMark = (int)((cMyProgressGauge.value) / 0.33f);
					if (iPreOnMark < iOnMark)
					{
						sprProgressPerc[iOnMark].spriteName = "UI_PVP_Race_On";
						iPreOnMark = iOnMark;
					}
				}
			}

			yield return new WaitForSeconds(0.05f);
		}

		yield break;
	}

	public void BTN_PVPSkillButton(GameObject goTarget)
	{
		if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial) { return; }

		int iIndex = 0;
		// The icon name is parsed after its first seven characters: "Player_02" gives 2. If
		// parsing fails, TryParse leaves iIndex at 0.
		int.TryParse(goTarget.name.Substring(7), out iIndex);

		StartCoroutine(MonoSingleton<BM_cGameController>.Instance.BM_coPVPSet_Att(iIndex));
	}
	
	/// <summary>
	/// fValue is the charge from 0 to 1, and the dark overlay shows the rest: 0.25 leaves a fill of
	/// 0.75. Icons that are inactive in the hierarchy are skipped.
	/// </summary>
	public void BM_SetPVPSkillGauge(float fValue)
	{
		int iIndex;
		for (iIndex = 0; iIndex < goPvpSkillIcon.Length; iIndex++)
		{
			if (!goPvpSkillIcon[iIndex].activeInHierarchy) { continue; }

			goPvpSkillIcon[iIndex].transform.FindChild("GaugeBG").GetComponent<UISprite>().fillAmount = 1f - fValue;
			
			if (MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame)
			{
				if (fValue > 0.7f)
				{
					MonoSingleton<BM_cGameController>.Instance.BM_CheckTutoStart(19);
				}
			}

			// Ready effects fire only when the value is exactly 1. The arrow animation is not
			// restarted while it is still playing.
			if (fValue == 1f)
			{
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSoundEffect.SOUND_SELECT);

				if (!goPvpSkillIcon[iIndex].GetComponent<Animation>().isPlaying)
				{
					goPvpSkillIcon[iIndex].GetComponent<Animation>().Play("Cha_select_arrow");
				}

				StartCoroutine(MonoSingleton<BM_cGameController>.Instance.BM_CoStartInGameEf((int)DefineDataManager.DEF_ETC_EFFECT.InGameEffect_SkillReady, null, iIndex, -1, (int)goPvpSkillIcon[iIndex].transform.position.x, (int)goPvpSkillIcon[iIndex].transform.position.y, 0, 0, 0));

				if (MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame)
				{
					MonoSingleton<BM_cGameController>.Instance.BM_CheckTutoStart(20);
				}

				// The controller flag lets the fly event start only once, even though every active
				// icon reaches this branch.
				if (!MonoSingleton<BM_cGameController>.Instance.m_bPVPAttShowFlyEvt)
				{
					MonoSingleton<BM_cGameController>.Instance.m_bPVPAttShowFlyEvt = true;
					StartCoroutine(MonoSingleton<BM_cGameController>.Instance.BM_coPVPShowFlyEvt());
				}
			}
		}
	}

	public bool bEnableHelp;
	/// <summary>
	/// Clicks always play the sound, but the help view toggles only while no attack is ready or
	/// while the player's own shield is active.
	/// </summary>
	public void BTN_PVPModeHelp()
	{
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);

		if (!MonoSingleton<BM_cGameController>.Instance.m_bPVPAttReady
			|| MonoSingleton<BM_cGameController>.Instance.m_bPVPAttMyShield)
		{
			bEnableHelp = !bEnableHelp;
			OpenHelpPvpText(bEnableHelp);
		}
	}

	/// <summary>
	/// All four icons show their Helpdesc text. Icon 0 uses one text on its own; icons 1 to 3 pass
	/// a shared text, a space and their one-based number (iIndex + 1) to StrbString. Icon 1 also
	/// shows the extra rank description.
	/// </summary>
	public void OpenHelpPvpText(bool bEnable)
	{
		for (int iIndex = 0; iIndex < goPvpSkillIcon.Length; iIndex++)
		{
			switch (iIndex)
			{
				case 0:
					goPvpSkillIcon[iIndex].transform.FindChild("Helpdesc").gameObject.SetActive(bEnable);
					goPvpSkillIcon[iIndex].transform.FindChild("Helpdesc/lbText").GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.sLanguage[13][15].strOutString;

					break;

				case 2:
				case 3:
					goPvpSkillIcon[iIndex].transform.FindChild("Helpdesc").gameObject.SetActive(bEnable);
					goPvpSkillIcon[iIndex].transform.FindChild("Helpdesc/lbText").GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.StrbString(
						MonoSingleton<BM_cAppController>.Instance.sLanguage[13][13].strOutString,
						" ",
						iIndex + 1
						);

					break;

				case 1:
					goPvpSkillIcon[iIndex].transform.FindChild("Helpdesc").gameObject.SetActive(bEnable);
					goPvpSkillIcon[iIndex].transform.FindChild("Helpdesc/lbText").GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.StrbString(
						MonoSingleton<BM_cAppController>.Instance.sLanguage[13][13].strOutString,
						" ",
						iIndex + 1
						);

					goPvpSkillIcon[iIndex].transform.FindChild("HelpdescRank").gameObject.SetActive(bEnable);
					goPvpSkillIcon[iIndex].transform.FindChild("HelpdescRank/lbText").GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.sLanguage[13][14].strOutString;
					break;
			}
		}
	}

	bool bEnablePvpText;

	/// <summary>
	/// Works the opposite way to OpenHelpPvpText: passing true hides the per-icon help and shows
	/// the shared text box, with its two labels wrapped in a black colour tag.
	/// </summary>
	public void HelpPvpTextFullGauge(bool bEnable)
	{
		if (!bEnablePvpText) { return; }

		for (int iIndex = 0; iIndex < goPvpSkillIcon.Length; iIndex++)
		{
			switch (iIndex)
			{
				case 0:
				case 2:
				case 3:
					goPvpSkillIcon[iIndex].transform.FindChild("Helpdesc").gameObject.SetActive(!bEnable);
					break;

				case 1:
					goPvpSkillIcon[iIndex].transform.FindChild("Helpdesc").gameObject.SetActive(!bEnable);
					goPvpSkillIcon[iIndex].transform.FindChild("HelpdescRank").gameObject.SetActive(!bEnable);
					break;
			}
		}

		Transform trTextBox = base.transform.FindChild("Ingame_UI/PVP/Ingame_BotSetting_Def/Ingame_Item/textBox");
		trTextBox.gameObject.SetActive(bEnable);
		trTextBox.GetChild(0).GetChild(0).GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.StrbString("[000000]",
			MonoSingleton<BM_cAppController>.Instance.sLanguage[13][11].strOutString,
			strDefaultEndLbColor);
		trTextBox.GetChild(1).GetChild(0).GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.StrbString("[000000]",
			MonoSingleton<BM_cAppController>.Instance.sLanguage[13][12].strOutString,
			strDefaultEndLbColor);
	}

	/// <summary>
	/// A ranking of 0 is shown as "-". Icons that are inactive in the hierarchy are left unchanged.
	/// </summary>
	public void BM_SetPvpIconRanking(int iIndex, int iRanking)
	{
		if (!goPvpSkillIcon[iIndex].activeInHierarchy) { return; }

		string strRanking = null;
		if (iRanking == 0)
		{
			strRanking = "-";
		}
		else
		{
			strRanking = iRanking.ToString();
		}
		goPvpSkillIcon[iIndex].transform.FindChild("Ingame_Itemcount/lbItemCount").GetComponent<BM_cUILabel>().strText = strRanking;
	}
}

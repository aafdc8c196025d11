// The start: does the engine player's part for the game's scripts. It sets the engine stand-in's
// settings, starts the game server stand-in on 127.0.0.1, loads the first scene and runs frames,
// creating each scene's root behaviours when the scene loads (scenes themselves are not written).
//
// dotnet run --project host -- [--frames N] [--until SCENE] [--consent] [--guest] [--data DIR]
//                                [--level-balance [--start-stage N] [--play-count N]]
//   --frames N     frames to run at most (3000)      --until SCENE  stop with 0 once SCENE is loaded (1 if never)
//   --consent      tap both consents on the title      --guest        press the title's guest button if shown
//   --data DIR     the saves' folder (a later start with the same folder finds consent and saves)
//   --level-balance  the level-balance auto-play mode (BM_cAppController's switch, set before it wakes, as
//                  its scene object holds it); in the lobby the host starts a stage, the mode plays its
//                  start stage and appends each cleared run to the report z_TestLvBlc in the saves' folder
//   --start-stage N  the mode's stage, as numbered on the map (45)   --play-count N  its runs (1000)
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
	// Scene name -> the root behaviours that the code shows live in that scene.
	public static readonly Dictionary<string, Type[]> SceneRoots = new Dictionary<string, Type[]>
	{
		{ "0_CI", new[] { typeof(BM_cCIScene) } },
		{ "0_Intro", new[] { typeof(BM_cAppController), typeof(BM_cSceneController), typeof(google), typeof(CloudMessage) } },
		{ "0_Logo", new[] { typeof(BM_cLogo) } },
		{ "0_Lobby", new[] { typeof(BM_cUIController), typeof(BM_cMessageWndOpenButton) } },
		{ "0_World_Map", new[] { typeof(BM_cUIController), typeof(BM_cMessageWndOpenButton), typeof(BM_cSwitchMode), typeof(BM_cWorldMapController) } },
		{ "0_InGame", new[] { typeof(BM_cGameController), typeof(BM_cUI_Ingame), typeof(BM_cTouch) } },
		{ "0_PVP", new[] { typeof(BM_cMessageWndOpenButton), typeof(BM_cUIPVPController) } },
	};

	// Roots whose parts the code makes itself (nothing of theirs is set in a scene): plain objects
	public static readonly HashSet<Type> PlainRoots = new HashSet<Type> { typeof(BM_cAppController), typeof(BM_cSceneController) };

	// Fields of a root that the code fills itself when needed (empty in the scene): no blank for them
	public static readonly Dictionary<Type, string[]> CodeMadeFields = new Dictionary<Type, string[]>
	{
		{ typeof(BM_cUIController), new[] { "cHeartBuyBox" } },
		{ typeof(BM_cWorldMapController), new[] { "ar_cSelector" } },
		{ typeof(BM_cUIPVPController), new[] { "goUiPVPMsgBox", "goUiPVPMatchingBox", "goMemUIObject", "cHeartBuyBoxPVP" } },
	};

	// Roots whose windows (BM_cUIBase parts) start closed in the scene, until a button opens them
	public static readonly HashSet<Type> ClosedWindows = new HashSet<Type> { typeof(BM_cUIController), typeof(BM_cMessageWndOpenButton), typeof(BM_cSwitchMode), typeof(BM_cUIPVPController) };

	// Windows of a root that are plain objects and start closed in the scene, until the code opens them
	public static readonly Dictionary<Type, string[]> ClosedFields = new Dictionary<Type, string[]>
	{
		{ typeof(BM_cUIPVPController), new[] { "goReward", "goBeforeReady", "goPlayReady" } },
		{ typeof(BM_cUIController), new[] { "goDailyGift" } },	// the lobby's day's gift, shown by its check
		{ typeof(BM_cUI_Ingame), new[] { "goPVPWinnerPopup", "goPVPResult", "goPopupTalkBoss", "goRankup" } },	// opened at a PVP battle's result, a boss's talk, a rank-up
	};

	public static int Main(string[] args)
	{
		int iFrames = 3000;
		string strUntil = null;
		bool bConsent = false, bGuest = false;
		Dictionary<string, object> dApp = new Dictionary<string, object>();
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--frames": iFrames = int.Parse(args[++i]); break;
				case "--until": strUntil = args[++i]; break;
				case "--consent": bConsent = true; break;
				case "--guest": bGuest = true; break;
				case "--data": StandIn.PersistentDataPath = args[++i]; break;
				case "--level-balance": dApp["m_bTestLvBlc"] = true; break;
				case "--start-stage": dApp["m_iTettLvBlcStartStage"] = int.Parse(args[++i]) - 1; break;
				case "--play-count": dApp["m_iTestLvBlcMaxPlayCnt"] = int.Parse(args[++i]); break;
				default: Console.Error.WriteLine("unknown argument: " + args[i]); return 2;
			}
		}
		Directory.CreateDirectory(StandIn.PersistentDataPath);
		Start(bConsent, bGuest, dApp);
		for (int iFrame = 0; iFrame < iFrames; iFrame++)
		{
			Frame();
			if (StandIn.Quit)	// the game quit (its quit box's Yes): the player stops there
			{
				Console.WriteLine("[host] quit at frame " + iFrame);
				GameServer.Server.Stop();
				return 0;
			}
			if (strUntil != null && SceneManager.GetActiveScene().name == strUntil)
			{
				Console.WriteLine("[host] reached " + strUntil + " at frame " + iFrame);
				GameServer.Server.Stop();
				return 0;
			}
		}
		Console.WriteLine("[host] stopped after " + iFrames + " frames in " + SceneManager.GetActiveScene().name);
		GameServer.Server.Stop();
		return strUntil == null ? 0 : 1;
	}

	// One frame of the player loop; a millisecond's pause lets the server's replies arrive while
	// the game waits on them, as they would between a device's frames
	public static void Frame()
	{
		StandIn.RunFrame();
		System.Threading.Thread.Sleep(1);
	}

	// Starts the server stand-in, maps the game's server hosts to it and loads the first scene.
	// dApp: BM_cAppController's fields as its scene object sets them (name -> value), set before it wakes
	public static void Start(bool bConsent, bool bGuest, Dictionary<string, object> dApp = null)
	{
		// A fresh start takes the saves' folder anew (tests start the game many times in one process)
		BM_cFileManager.BM_Init_FileManager();
		int iPort = GameServer.Server.Start();
		StandIn.HostMap["puzzle-server.example"] = "127.0.0.1:" + iPort;
		StandIn.HostMap["pvp-server.example"] = "127.0.0.1:" + iPort;
		StandIn.SignedIn = true;
		StandIn.SceneLoaded = strName =>
		{
			Type[] aRoots;
			if (!SceneRoots.TryGetValue(strName, out aRoots)) return;
			StandIn.LoadRoots(() =>
			{
				foreach (Type tRoot in aRoots)
				{
					string strRoot = tRoot == typeof(BM_cUIPVPController) ? "UI_PVP" : tRoot.Name;	// the code finds the PVP root as "UI_PVP"
					Component cRoot = (PlainRoots.Contains(tRoot) ? new GameObject(strRoot) : StandIn.SceneObject(strRoot)).AddComponent(tRoot);
					string[] aFields;
					if (CodeMadeFields.TryGetValue(tRoot, out aFields))
						foreach (string strField in aFields)
						{
							System.Reflection.FieldInfo fField = tRoot.GetField(strField);
							object oBlank = fField.GetValue(cRoot);
							foreach (object o in oBlank as Array ?? new[] { oBlank })
								UnityEngine.Object.DestroyImmediate(o is Component ? ((Component)o).gameObject : (GameObject)o);
							fField.SetValue(cRoot, null);
						}
					if (ClosedWindows.Contains(tRoot))
						foreach (System.Reflection.FieldInfo fField in tRoot.GetFields())
							if (fField.GetValue(cRoot) is BM_cUIBase cWindow) cWindow.gameObject.SetActive(false);
					if (ClosedFields.TryGetValue(tRoot, out aFields))
						foreach (string strField in aFields) ((GameObject)tRoot.GetField(strField).GetValue(cRoot)).SetActive(false);
					if (cRoot is BM_cAppController && dApp != null)
						foreach (KeyValuePair<string, object> kv in dApp) tRoot.GetField(kv.Key).SetValue(cRoot, kv.Value);
					// The sign-in plug-in's object lives across scenes, as its own prefab does
					if (cRoot is google) UnityEngine.Object.DontDestroyOnLoad(cRoot);
				}
				if (strName == "0_Lobby") Books();
				// The map's talk window (the UI root's Popup/Popup_Talk), opened by the map when it talks
				if (strName == "0_World_Map") UnityEngine.Object.FindObjectOfType<BM_cUIController>().transform.FindChild("Popup/Popup_Talk").gameObject.SetActive(false);
			});
			if (strName == "0_InGame") StandIn.SceneObject("EventTexture").AddComponent<SpriteRenderer>();	// the combo banner the puzzle finds by name
			if (strName == "0_PVP")	// the ready window's player panels carry their number in their names, as the code reads it
			{
				Transform trPanels = UnityEngine.Object.FindObjectOfType<BM_cUIPVPController>().goPlayReady.transform.GetChild(0).FindChild("Player_Info_Back");
				for (int i = 0; i < 4; i++) trPanels.GetChild(i).name = "Player_Info_0" + (i + 1);
			}
			if (strName == "0_Logo") Title(bConsent, bGuest);
			// The tester's press of a stage: the mode plays its start stage whichever is pressed
			if (strName == "0_Lobby" && MonoSingleton<BM_cAppController>.Instance.m_bTestLvBlc)
				MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eINGAME, true);
		};
		SceneManager.LoadScene("0_CI");
	}

	// The lobby's two books (left: the map, right: PVP), the book script on each knowing both, and
	// the book cameras and shadow that the script finds by name
	static void Books()
	{
		foreach (string strObject in new[] { "Book_Camera_L", "Book_Camera_R", "Book_shadow_robby_R" }) StandIn.SceneObject(strObject);
		GameObject goLeft = StandIn.SceneObject("BookDP_L"), goRight = StandIn.SceneObject("BookDP_R");
		foreach (GameObject goBook in new[] { goLeft, goRight })
		{
			BM_cSceneLobby cBook = goBook.AddComponent<BM_cSceneLobby>();
			cBook.bookLeft = goLeft;
			cBook.bookRight = goRight;
			cBook.eSelectType = goBook == goLeft ? BM_cSceneLobby.BM_eSelectGameType.eNORMAL : BM_cSceneLobby.BM_eSelectGameType.ePVP;
		}
	}

	// The title screen's presses, delivered through the code's own handlers.
	static void Title(bool bConsent, bool bGuest)
	{
		BM_cLogo cLogo = UnityEngine.Object.FindObjectOfType<BM_cLogo>();
		if (bConsent)
		{
			foreach (string strPage in new[] { "Kakao_Yakgwan", "Kakao_PersonalInfo" })
				cLogo.AgreeTermAndCondition(new GameObject(strPage), new GameObject("DisAgree"));
		}
		// The guest button can't be pressed while the consent panel covers it
		if (bGuest && !cLogo.goKakaoObject.activeInHierarchy) cLogo.Logo_LocalLogin();
	}
}

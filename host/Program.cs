// The start: does the engine player's part for the game's scripts. It sets the engine stand-in's
// settings, starts the game server stand-in on 127.0.0.1, loads the first scene and runs frames,
// creating each scene's root behaviours when the scene loads (scenes themselves are not written).
//
// dotnet run --project host -- [--frames N] [--until SCENE] [--consent] [--guest] [--data DIR]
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
		{ "0_Intro", new[] { typeof(BM_cAppController), typeof(BM_cSceneController), typeof(google) } },
		{ "0_Logo", new[] { typeof(BM_cLogo) } },
		{ "0_Lobby", new[] { typeof(BM_cUIController), typeof(BM_cSceneLobby) } },
		{ "0_World_Map", new[] { typeof(BM_cWorldMapController), typeof(BM_cUIController) } },
		{ "0_InGame", new[] { typeof(BM_cGameController), typeof(BM_cUI_Ingame), typeof(BM_cTouch) } },
		{ "0_PVP", new[] { typeof(BM_cUIPVPController) } },
	};

	public static int Main(string[] args)
	{
		int iFrames = 3000;
		string strUntil = null;
		bool bConsent = false, bGuest = false;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--frames": iFrames = int.Parse(args[++i]); break;
				case "--until": strUntil = args[++i]; break;
				case "--consent": bConsent = true; break;
				case "--guest": bGuest = true; break;
				case "--data": StandIn.PersistentDataPath = args[++i]; break;
				default: Console.Error.WriteLine("unknown argument: " + args[i]); return 2;
			}
		}
		Directory.CreateDirectory(StandIn.PersistentDataPath);
		Start(bConsent, bGuest);
		for (int iFrame = 0; iFrame < iFrames; iFrame++)
		{
			Frame();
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
	public static void Start(bool bConsent, bool bGuest)
	{
		int iPort = GameServer.Server.Start();
		StandIn.HostMap["puzzle-server.example"] = "127.0.0.1:" + iPort;
		StandIn.HostMap["pvp-server.example"] = "127.0.0.1:" + iPort;
		StandIn.SignedIn = true;
		StandIn.SceneLoaded = strName =>
		{
			Type[] aRoots;
			if (!SceneRoots.TryGetValue(strName, out aRoots)) return;
			foreach (Type tRoot in aRoots)
			{
				Component cRoot = StandIn.SceneObject(tRoot.Name).AddComponent(tRoot);
				// The sign-in plug-in's object lives across scenes, as its own prefab does
				if (cRoot is google) UnityEngine.Object.DontDestroyOnLoad(cRoot);
			}
			if (strName == "0_Logo") Title(bConsent, bGuest);
		};
		SceneManager.LoadScene("0_CI");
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
		if (bGuest) cLogo.Logo_LocalLogin();
	}
}

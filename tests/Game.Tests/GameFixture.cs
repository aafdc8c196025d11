// Boots the game for a test as the host does: fresh stand-in state, a data folder of its own, the
// server stand-in, the first scene, then frames until a condition holds.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameFixture
{
	// A first start with consent and guest login given, run to the lobby or on through it to the map
	public static void Boot(string strUntil = "0_World_Map")
	{
		Fresh();
		Host.Start(true, true);
		string strFirst = strUntil == "0_World_Map" ? "0_Lobby" : strUntil;
		Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == strFirst), "never reached " + strFirst);
		if (strFirst == strUntil) return;
		// then the left book to the map
		SettleLobby();
		Touch(GameObject.Find("BookDP_L"));
		Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == strUntil), "never reached " + strUntil);
	}

	// The lobby of a first start: the day's gift (online) closed, the first tutorial that follows
	// it skipped as the player can, until nothing is open
	public static void SettleLobby()
	{
		BM_cAppController cApp = MonoSingleton<BM_cAppController>.Instance;
		CloseTheDaysGift();
		cApp.goTutoObject.GetComponent<BM_cTutoTalk>().BTN_SkipTutorial();
		cApp.lMsgBox[0].GetComponent<BM_cMessageBox>().ClickYes();
		Assert.True(RunUntil(() => !cApp.m_bTutorial && !MonoSingleton<BM_cUIController>.Instance.goDailyGift.activeInHierarchy && cApp.lMsgBox.Count == 0));
	}

	// Fresh stand-in state and a data folder of its own, for a start of the game
	public static void Fresh()
	{
		StandIn.Reset();
		StandIn.ResourcesPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Here()), "../../src/Resources"));
		StandIn.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(StandIn.PersistentDataPath);
	}

	// The lobby's day's gift, once it shows, closed by its button, which starts the first tutorial
	// (offline there is no gift and the tutorial starts by itself)
	public static void CloseTheDaysGift()
	{
		BM_cAppController cApp = MonoSingleton<BM_cAppController>.Instance;
		Assert.True(RunUntil(() => MonoSingleton<BM_cUIController>.Instance.goDailyGift.activeInHierarchy || cApp.m_bTutorial), "no day's gift");
		Assert.True(RunUntil(() => { if (!cApp.m_bTutorial) MonoSingleton<BM_cUIController>.Instance.CloseDailyWnd(); return cApp.m_bTutorial; }), "no first tutorial");
	}

	// NGUI's touch: the OnClick message sent to the touched object's scripts
	public static void Touch(GameObject go)
	{
		foreach (MonoBehaviour c in go.GetComponentsInChildren<MonoBehaviour>())
		{
			if (c.gameObject != go) continue;
			System.Reflection.MethodInfo m = c.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
			if (m != null) m.Invoke(c, null);
		}
	}

	static string Here([System.Runtime.CompilerServices.CallerFilePath] string strPath = "") { return strPath; }

	public static bool RunUntil(Func<bool> fDone, int iMaxFrames = 3000)
	{
		for (int i = 0; i < iMaxFrames; i++)
		{
			if (fDone()) return true;
			Host.Frame();
		}
		return fDone();
	}

	public static void Frames(int iCount)
	{
		for (int i = 0; i < iCount; i++) Host.Frame();
	}
}

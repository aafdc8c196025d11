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
	// A first start with consent and guest login given, run to the world map
	public static void Boot(string strUntil = "0_World_Map")
	{
		Fresh();
		Host.Start(true, true);
		Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == strUntil), "never reached " + strUntil);
	}

	// Fresh stand-in state and a data folder of its own, for a start of the game
	public static void Fresh()
	{
		StandIn.Reset();
		StandIn.ResourcesPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Here()), "../../src/Resources"));
		StandIn.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(StandIn.PersistentDataPath);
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

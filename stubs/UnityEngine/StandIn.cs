// Stands in for the Unity engine: the player's controls, for the host and tests (resources folder, data folder, host map, scene hook, frames).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class StandIn
	{
		public static string ResourcesPath = FindResources();
		public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-standin-data");
		public static Dictionary<string, string> HostMap = new Dictionary<string, string>();
		public static Action<string> SceneLoaded;
		// Whether the device has a platform account signed in (Social.localUser); none by default
		public static bool SignedIn;

		// A root object of a scene that isn't there: a blank placeholder, like the art
		public static GameObject SceneObject(string name) { return new GameObject(name) { m_bBlank = true }; }

		public static void RunFrame() { PlayerLoop.RunFrame(); }
		public static void Reset() { PlayerLoop.Reset(); }

		static string FindResources()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string p = Path.Combine(d.FullName, "src", "Resources");
					if (Directory.Exists(p)) return p;
				}
			return Path.Combine(Directory.GetCurrentDirectory(), "src", "Resources");
		}
	}
}

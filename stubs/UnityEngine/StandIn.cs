// Stands in for the Unity engine: the player's controls, for the host and tests (resources folder, data folder, host map, scene hook, pointer, keys, quitting, frames).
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
		// That account's id, which the sign-in plug-in answers while signed in
		public static string AccountId = "device-account";
		// The pointer: its screen position and whether it is pressed (Input's mouse and first button)
		public static Vector3 Pointer;
		public static bool Pressed;
		// A key the player releases (the device's back key is Escape): Input.GetKeyUp reports it for the next frame only
		public static KeyCode KeyReleased;
		// Set once the game has quit (Application.Quit), for the host to end its run
		public static bool Quit;

		// A root object of a scene that isn't there: a blank placeholder, like the art
		public static GameObject SceneObject(string name) { return new GameObject(name) { m_bBlank = true }; }

		// Runs make, which builds a scene's roots, holding back their behaviours' Awake and OnEnable
		// until it's done: as in a loaded scene, all of them are there before the first one awakes
		public static void LoadRoots(Action make)
		{
			HashSet<GameObject> before = new HashSet<GameObject>(PlayerLoop.Objects());
			PlayerLoop.s_bLoading = true;
			try { make(); }
			finally { PlayerLoop.s_bLoading = false; }
			foreach (GameObject go in PlayerLoop.Objects())
				if (!before.Contains(go) && go.transform.parent == null) PlayerLoop.RefreshActive(go);
		}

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

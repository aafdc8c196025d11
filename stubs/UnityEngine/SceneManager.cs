// Stands in for the Unity engine: SceneManager (a scene is loaded at the end of the frame; StandIn.SceneLoaded builds it).
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string m_strName;
		public string name { get { return m_strName; } }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { m_strName = PlayerLoop.s_strScene }; }
		public static void LoadScene(string sceneName) { PlayerLoop.s_strPendingScene = sceneName; }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			PlayerLoop.s_strPendingScene = sceneName;
			PlayerLoop.s_lPendingOps.Add(op);
			return op;
		}
	}
}

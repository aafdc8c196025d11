using UnityEngine;

/// <summary>
/// Passes calls to the game's Java side: the current activity of the Unity player.
/// </summary>
public class AndroidManager
{
	private static AndroidManager m_Instance = null;
	private AndroidJavaObject m_joActivity = null;

	public static AndroidManager GetInstance()
	{
		if (m_Instance == null)
		{
			m_Instance = new AndroidManager();
		}
		return m_Instance;
	}

	private AndroidManager()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		m_joActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
	}

	// e.g. CallJavaFunc("LogAndroid", "save DAT_STAGEINFO") writes the text to the device log.
	public void CallJavaFunc(string strFuncName, string strParam)
	{
		m_joActivity.Call(strFuncName, strParam);
	}
}

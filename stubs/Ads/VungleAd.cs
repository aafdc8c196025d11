// Stands in for the Vungle video-ad plug-in's singleton: the SDK never starts, so no ad is ever shown or rewarded.
using UnityEngine;

public class VungleAd : MonoBehaviour
{
	public enum _eAdType
	{
		eNORMAL,
		eROULLET,
	}

	private static VungleAd m_Instance;

	// Found or made the same way as the game's MonoSingleton, so both reach one object.
	public static VungleAd Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType<VungleAd>();
				if (m_Instance == null)
					m_Instance = new GameObject(typeof(VungleAd).Name).AddComponent<VungleAd>();
			}
			return m_Instance;
		}
	}

	public bool bIsInit = false;
	public bool bEnableVungleAD = true;
	public _eAdType eAdType = _eAdType.eNORMAL;

	// No ad is ever downloaded, unless a test says one is.
	public bool IsAdvertAvailable { get; set; }

	public void PlayAd()
	{
		Debug.Log("VungleAd: ad not shown (" + eAdType + ")");
	}
}

using UnityEngine;

/// <summary>
/// Base of every game singleton. Instance is the live component of type T; when the scene holds
/// none, a GameObject named after the type is made to carry one.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_Instance;

	public static T Instance
	{
		get
		{
			if( m_Instance == null )
			{
				m_Instance = FindObjectOfType<T>();
				if( m_Instance == null )
				{
					GameObject go = new GameObject( typeof(T).Name );
					m_Instance = go.AddComponent<T>();
				}
			}
			return m_Instance;
		}
	}
}

// Stands in for the Flurry analytics plug-in (namespace Analytics): it records what it is given and sends nothing.
using System.Collections.Generic;

namespace Analytics
{
	public enum UserGender
	{
		Male,
		Female,
		None,
	}

	/// <summary>
	/// Holds one instance of T, made on first use.
	/// </summary>
	public class MonoSingleton<T> where T : class, new()
	{
		private static T s_Instance;

		public static T Instance
		{
			get
			{
				if (s_Instance == null)
					s_Instance = new T();
				return s_Instance;
			}
		}
	}

	public class Flurry
	{
		public string UserID { get; private set; }
		public UserGender Gender { get; private set; }
		// Each logged event: its name and its parameters.
		public readonly List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

		public Flurry()
		{
			Gender = UserGender.None;
		}

		public void StartSession(string iOSApiKey, string androidApiKey)
		{
			FlurryAndroid.OnStartSession(androidApiKey);
		}

		public void LogUserID(string userID)
		{
			UserID = userID;
		}

		public void LogUserGender(UserGender gender)
		{
			Gender = gender;
		}

		public void LogEvent(string eventName, Dictionary<string, string> parameters)
		{
			Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, new Dictionary<string, string>(parameters)));
			if (FlurryAndroid.LogEnabled)
				UnityEngine.Debug.Log("Flurry: " + eventName);
		}
	}

	public static class FlurryAndroid
	{
		public static bool LogEnabled { get; private set; }
		public static bool SessionActive { get; private set; }
		public static string ApiKey { get; private set; }

		public static void SetLogEnabled(bool enabled)
		{
			LogEnabled = enabled;
		}

		internal static void OnStartSession(string apiKey)
		{
			ApiKey = apiKey;
			SessionActive = true;
		}

		public static void OnEndSession()
		{
			SessionActive = false;
		}
	}
}

// Stands in for the Unity engine: Time, Debug, Application, Screen, Input (the pointer), Physics, Social, Android bridge, attributes and enums.
using System;

namespace UnityEngine
{
	public static class Time
	{
		internal const float STEP = 1f / 30f;
		internal static int s_iFrame;
		internal static double s_dTime, s_dReal;
		internal static float time { get { return (float)s_dTime; } }
		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get { return STEP * timeScale; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
		public static void LogError(object message) { Console.WriteLine("[error] " + message); }
		internal static void LogException(Exception e) { Console.WriteLine("[exception] " + e); }
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum SystemLanguage
	{
		Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9,
		English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Icelandic = 19,
		Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27,
		Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35,
		Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42, Hungarian = 18
	}

	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Application
	{
		public static string persistentDataPath { get { System.IO.Directory.CreateDirectory(StandIn.PersistentDataPath); return StandIn.PersistentDataPath; } }
		public static string loadedLevelName { get { return PlayerLoop.s_strScene; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool isMobilePlatform { get { return true; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static void OpenURL(string url) { Console.WriteLine("[openurl] " + url); }
		// As the engine does: the live behaviours get OnApplicationQuit, then the player stops (StandIn.Quit)
		public static void Quit() { Console.WriteLine("[quit]"); PlayerLoop.Quit(); }
	}

	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	// The pointer (one touch, as the mouse's first button) where the host or a test puts it
	// (StandIn.Pointer, StandIn.Pressed), and a released key (StandIn.KeyReleased), read once at each frame's start
	public static class Input
	{
		internal static Vector3 s_v3Pos;
		internal static bool s_bHeld, s_bWasHeld;
		internal static KeyCode s_eKeyUp;
		public static Vector3 mousePosition { get { return s_v3Pos; } }
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool GetMouseButton(int button) { return button == 0 && s_bHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_bHeld && !s_bWasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !s_bHeld && s_bWasHeld; }
		public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && key == s_eKeyUp; }
	}

	// No colliders are hit
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
	}

	// Social sign-in: the local user is never authenticated
	public static class Social
	{
		public static ILocalUser localUser { get; } = new LocalUser();
		class LocalUser : ILocalUser
		{
			public bool authenticated { get { return StandIn.SignedIn; } }
			public void Authenticate(Action<bool> callback) { if (callback != null) callback(StandIn.SignedIn); }
		}
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	// A device with no Java side: calls do nothing and return defaults (a Java object answers an
	// object of the same kind, so that calls on it also do nothing)
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
		public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName); }
		static T Answer<T>(string name) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public class TouchScreenKeyboard
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

// Stands in for Prime31's Google Cloud Messaging (push) plug-in: no push service is reachable, so registration fails.
#pragma warning disable CS0067 // events only a working push service would raise
using System.Collections;
using System.Collections.Generic;

namespace Prime31
{
	public static class GoogleCloudMessaging
	{
		private static Dictionary<string, string> s_dicAlternateKeys = new Dictionary<string, string>();
		private static Dictionary<string, string> s_dicDefaultValues = new Dictionary<string, string>();

		public static void register(string gcmSenderId)
		{
			// Registration fails at once, inside this call, whatever the sender id; with the
			// plug-in, a result comes later from the push service, and success raises
			// registrationSucceededEvent with the device's registration id.
			GoogleCloudMessagingManager.RaiseRegistrationFailed("SERVICE_NOT_AVAILABLE");
		}

		public static void unRegister()
		{
			GoogleCloudMessagingManager.RaiseUnregistrationFailed("Not registered");
		}

		// A notification arrives only through a push service, so none is ever pending.
		public static void checkForNotifications()
		{
		}

		public static void setPushNotificationAlternateKey(string originalKey, string alternateKey)
		{
			s_dicAlternateKeys[originalKey] = alternateKey;
		}

		public static void setPushNotificationDefaultValueForKey(string key, string value)
		{
			s_dicDefaultValues[key] = value;
		}

		public static IEnumerator registerDeviceWithPushIO(string deviceId, string pushIOApiKey, List<string> pushIOCategories, System.Action<bool, string> completionHandler)
		{
			yield return null;
			if (completionHandler != null)
				completionHandler(false, "Push service unavailable");
		}
	}

	public static class GoogleCloudMessagingManager
	{
		public static event System.Action<Dictionary<string, object>> notificationReceivedEvent;
		public static event System.Action<string> registrationSucceededEvent;
		public static event System.Action<string> registrationFailedEvent;
		public static event System.Action unregistrationSucceededEvent;
		public static event System.Action<string> unregistrationFailedEvent;

		internal static void RaiseRegistrationFailed(string error)
		{
			if (registrationFailedEvent != null) registrationFailedEvent(error);
		}

		internal static void RaiseUnregistrationFailed(string error)
		{
			if (unregistrationFailedEvent != null) unregistrationFailedEvent(error);
		}
	}
}

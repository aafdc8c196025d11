/*
 * Registers the device with Google Cloud Messaging through the Prime31 plugin when the component
 * starts, and copies the registration id into BM_cAppController.m_strRegID. The plugin reports
 * back through static manager events that OnEnable subscribes to and OnDisable removes, so
 * callbacks arrive only while the component is enabled. A failed registration stores "1" in
 * m_strRegID. The remaining public methods pass straight through to the plugin.
 */
using UnityEngine;
using Prime31;

public class CloudMessage : MonoSingleton<CloudMessage>
{
    /// <summary>
    /// Holds the value the success callback receives and stays at its initial empty value until
    /// that callback runs. The failure callback does not change it.
    /// </summary>
    public string _registrationId = string.Empty;
    public const string SENDERID = "YOUR_GCM_SENDER_ID";
    void Awake()
    {
        // Surviving scene loads keeps the event subscriptions alive, because destroying the object
        // would run OnDisable and remove them.
        DontDestroyOnLoad(this);
    }
    // The device registers for push as the app starts, so the login can send its id
    void Start()
    {
        register();
    }
    private void notificationReceivedEventCallback(System.Collections.Generic.Dictionary<string, object> dict)
    {
        // Received payloads are only written to the log; nothing else here reacts to a
        // notification.
        Utils.logObject(dict);
    }

    public void register()
    {
        GoogleCloudMessaging.register(SENDERID);
    }
    private void registrationSucceededEventCallback(string registrationId)
    {
        _registrationId = registrationId;
        MonoSingleton<BM_cAppController>.Instance.m_strRegID = _registrationId;
        // The default small and large icon keys for push notifications are set only after a
        // successful registration.
        setPushNotificationDefaultValueforKey("smallIcon", "smallicon");
        setPushNotificationDefaultValueforKey("largeIcon", "largeicon");
    }
    private void registrationFailedEventCallback(string error)
    {
        MonoSingleton<BM_cSceneController>.Instance.BM_FlurryLogEventOnce("Check_GoogleRegister_Fail", error, null);
        // On failure m_strRegID is still assigned, to the literal "1", so it no longer holds its
        // earlier value, while _registrationId is left unchanged.
        MonoSingleton<BM_cAppController>.Instance.m_strRegID = "1";
    }

    public void unregister()
    {
        GoogleCloudMessaging.unRegister();
    }
    private void unregistrationSucceededEventCallback()
    {
    }
    private void unregistrationFailedEventCallback(string error)
    {
    }
    public void checkForNotification()
    {
        GoogleCloudMessaging.checkForNotifications();
    }

    public void setpushNotificationAlternateKey(string origin, string altern)
    {
        GoogleCloudMessaging.setPushNotificationAlternateKey(origin, altern);
    }
    public void setPushNotificationDefaultValueforKey(string key, string value)
    {
        GoogleCloudMessaging.setPushNotificationDefaultValueForKey(key, value);
    }

    /// <summary>
    /// PUSH.CO 서버에서 메세지 보내줄 준비가 되었는지 확인
    /// </summary>
    public System.Collections.IEnumerator registerDeviceWithPushIO(string devID, string pushIOApikey, System.Collections.Generic.List<string> lpushIOCate, System.Action<bool, string> Callback)
    {
        // Runs the plugin's coroutine on this component and resumes only once it has finished.
        // Callback receives a bool and a string from the plugin.
        yield return StartCoroutine(GoogleCloudMessaging.registerDeviceWithPushIO(devID, pushIOApikey, lpushIOCate, Callback));
    }
    /// <summary>
    /// All five handlers are added here and removed in OnDisable in matching pairs, so disabling
    /// and re-enabling the component does not subscribe any handler twice.
    /// </summary>
    void OnEnable()
    {
        // Listen to all events for illustration purposes
        GoogleCloudMessagingManager.notificationReceivedEvent += notificationReceivedEventCallback;
        GoogleCloudMessagingManager.registrationSucceededEvent += registrationSucceededEventCallback;
        GoogleCloudMessagingManager.unregistrationFailedEvent += unregistrationFailedEventCallback;
        GoogleCloudMessagingManager.registrationFailedEvent += registrationFailedEventCallback;
        GoogleCloudMessagingManager.unregistrationSucceededEvent += unregistrationSucceededEventCallback;
    }

    void OnDisable()
    {
        // Remove all event handlers
        GoogleCloudMessagingManager.notificationReceivedEvent -= notificationReceivedEventCallback;
        GoogleCloudMessagingManager.registrationSucceededEvent -= registrationSucceededEventCallback;
        GoogleCloudMessagingManager.unregistrationFailedEvent -= unregistrationFailedEventCallback;
        GoogleCloudMessagingManager.registrationFailedEvent -= registrationFailedEventCallback;
        GoogleCloudMessagingManager.unregistrationSucceededEvent -= unregistrationSucceededEventCallback;
    }
}

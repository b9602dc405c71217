// Stand-in for the Google Analytics plugin for Unity (GoogleAnalyticsV4): a plain version that logs every hit with Debug.Log.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    private static GoogleAnalyticsV4 instance;

    public string IOSTrackingCode;
    public string androidTrackingCode;
    public string otherTrackingCode;
    public string productName;
    public string bundleIdentifier;
    public string bundleVersion;
    public bool enableAdId;
    public bool sendLaunchEvent;

    private string userId;

    public static GoogleAnalyticsV4 getInstance()
    {
        return instance;
    }

    /// <summary>
    /// The tracker starts when its object becomes active, with the settings given while it was
    /// inactive.
    /// </summary>
    void Awake()
    {
        instance = this;
        // Unlike the plugin, which uses the Android or iOS code on those platforms, this stub logs
        // only otherTrackingCode and starts no tracker.
        Debug.Log("GoogleAnalyticsV4: tracking " + otherTrackingCode + " for " + productName + " " + bundleIdentifier + " " + bundleVersion + " (ad id " + enableAdId + ")");
        if (sendLaunchEvent)
        {
            Debug.Log("GoogleAnalyticsV4: launch event");
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void SetUserIDOverride(string userID)
    {
        userId = userID;
        Debug.Log("GoogleAnalyticsV4.SetUserIDOverride: " + userID);
    }

    public void LogScreen(AppViewHitBuilder builder)
    {
        Send("screen", builder);
    }

    public void LogEvent(EventHitBuilder builder)
    {
        Send("event", builder);
    }

    public void LogTransaction(TransactionHitBuilder builder)
    {
        Send("transaction", builder);
    }

    public void LogException(ExceptionHitBuilder builder)
    {
        Send("exception", builder);
    }

    public void LogSocial(SocialHitBuilder builder)
    {
        Send("social", builder);
    }

    public void LogTiming(TimingHitBuilder builder)
    {
        Send("timing", builder);
    }

    /// <summary>
    /// No hit reaches Google Analytics: the builder's ToString is logged with the user id last
    /// given to SetUserIDOverride.
    /// </summary>
    private void Send(string hitType, object builder)
    {
        Debug.Log("GoogleAnalyticsV4 " + hitType + " hit (user " + userId + "): " + builder);
    }
}

// Stand-in for Stan's iOS Native plug-in (iCloudManager, iCloudData): plain; iCloud is not available here, so init answers a failure.
using System;
using UnityEngine;

public class iCloudData
{
    public string key { get; private set; }

    public string stringValue { get; private set; }

    public bool IsEmpty
    {
        get { return string.IsNullOrEmpty(stringValue); }
    }
}

public class iCloudManager : ISN_Singleton<iCloudManager>
{
    public static event Action<ISN_Result> OnCloundInitAction = delegate { };
    public static event Action<iCloudData> OnCloudDataReceivedAction = delegate { };

    public void init()
    {
        OnCloundInitAction(new ISN_Result("1|iCloud is not available on this device"));
    }

    public void requestDataForKey(string key)
    {
        Debug.LogWarning("iCloudManager: iCloud is not available, nothing read for " + key);
    }

    public void setString(string key, string val)
    {
        Debug.LogWarning("iCloudManager: iCloud is not available, nothing stored for " + key);
    }
}

// Stand-in for Stan's iOS Native plug-in (IOSNativeSettings): plain; the plug-in's settings with their defaults.
public class IOSNativeSettings
{
    private static readonly IOSNativeSettings instance = new IOSNativeSettings();

    public bool DisablePluginLogs = false;

    public static IOSNativeSettings Instance
    {
        get { return instance; }
    }
}

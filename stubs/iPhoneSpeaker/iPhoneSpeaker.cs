// Stand-in for the iPhoneSpeaker native plug-in: plain; there is no iOS audio session to route here.
public static class iPhoneSpeaker
{
    public static void ForceToSpeaker()
    {
    }

    public static void IgnoreMuteSwitch()
    {
    }
}

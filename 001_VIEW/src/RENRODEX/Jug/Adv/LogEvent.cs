namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Values logged with a completed script element (ScriptActionBase.LogComplete).
    /// </summary>
    public enum LogEvent
    {
        PROMPT_OK = 1
    }
}

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// The adventure's own tag names, beside the shared ones of CommonTags; each must also be
    /// defined in the project's tag settings.
    /// </summary>
    public class Tags : CommonTags
    {
        public static readonly string ClickBlocker = "ClickBlocker";
        public static readonly string Conversable = "Conversable";
        public static readonly string IndicatorPanel = "IndicatorPanel";
        public static readonly string LevelSetup = "LevelSetup";
    }
}

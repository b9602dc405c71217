namespace VIEW.RENRODEX.Common.Model
{
    /// <summary>
    /// Globals keys of run-time values, spelled as the code that sets them writes them.
    /// </summary>
    public class SheetHeaders
    {
        public const string RUNTIME_TOUCHTAG_ENABLED = "runtime.touchtag.enabled";
        public const string RUNTIME_TOUCHTAG_3DPOS = "runtime.touchtag.3dpos";
        public const string RUNTIME_ADV_AVAILABLE_TAGS = "runtime.adv.available_tags";
        public const string RUNTIME_ADV_LEVEL_NAME = "runtime.adv.level_name";
    }
}

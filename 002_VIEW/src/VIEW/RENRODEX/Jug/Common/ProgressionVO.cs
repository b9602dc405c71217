namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// A level step: once the source resource reaches sourceThreshold, the level shown is the
    /// target resource's count (e.g. xp thresholds driving a level resource).
    /// </summary>
    public class ProgressionVO : BaseVO
    {
        public ResourceVO sourceResource { get; set; }
        public int sourceThreshold { get; set; }
        public ResourceVO targetResource { get; set; }
    }
}

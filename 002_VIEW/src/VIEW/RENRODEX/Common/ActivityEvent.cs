namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// Events of an activity's life. DIE is bound to the activity's DieCommand, which ends it.
    /// </summary>
    public class ActivityEvent
    {
        public const string DIE = "DIE";
    }
}

namespace VIEW.RENRODEX.Common.Model
{
    /// <summary>
    /// Messages of general meaning; MODEL_READY is sent once a module's model is set up.
    /// </summary>
    public class GlobalMessage
    {
        public const string MODEL_READY = "MODEL_READY";
    }
}

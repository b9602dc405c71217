namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// Events of the objectives model's dispatcher.
    /// </summary>
    public class ObjectivesEvent
    {
        /// <summary>
        /// The launch sheet is loaded and every model built from it is ready.
        /// </summary>
        public const string READY = "READY";
    }
}

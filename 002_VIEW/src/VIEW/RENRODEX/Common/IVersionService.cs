using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Common
{
    /**
     * An interface for something that provides version information
     * of the build.
     */
    public interface IVersionService
    {
        string Version { get; }
        string Date { get; }
        string Commit { get; }
        /// <summary>
        /// DataVersion is the only settable value. The others are read-only.
        /// </summary>
        string DataVersion { get; set; }
        string ColoredVersion { get; }

        void VersionOutOfDate();
        IEventDispatcher dispatcher { get; }
    }
}

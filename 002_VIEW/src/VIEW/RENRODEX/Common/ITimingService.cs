/**
 * An abstraction for something tracking time.
 */
namespace VIEW.RENRODEX.Common
{
    public interface ITimingService
    {
        void Start(string name);
        void Stop(string name);
        string ToVCD();
        void CreateVCDFile();
        /// <summary>
        /// Timers are keyed by name. Start, Stop and this method all take the same name.
        /// </summary>
        double GetElapsedTime(string name);
    }
}

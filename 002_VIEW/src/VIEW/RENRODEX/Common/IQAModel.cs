/*
 * Declares QA state: whether tools are allowed, UI visibility, a password-based unlock, a
 * staging-manifest flag with its setter, and a dispatcher.
 */
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Common
{
    public interface IQAModel
    {
        bool allowQATools { get; }
        bool qaUIVisible { get; set; }
        void UnlockQA(string password);
        bool ForceStagingManifest { get; }
        void SetStagingManifest(bool forceStaging);
        IEventDispatcher dispatcher { get; }
    }
}

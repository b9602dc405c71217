using strange.extensions.context.api;
using strange.extensions.context.impl;

namespace VIEW.RENRODEX.Jug.Loader
{
    /// <summary>
    /// The Loader scene's root: builds LoaderContext, whose START runs LoaderStartCommand.
    /// MANUAL_LAUNCH creates the context in Awake but holds it back until Start.
    /// </summary>
    public class LoaderRoot : ContextView
    {
        void Awake()
        {
            context = new LoaderContext(this, ContextStartupFlags.MANUAL_LAUNCH);
        }

        void Start()
        {
            context.Launch();
        }
    }
}

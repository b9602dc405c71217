/*
 * Holds the tutorial module's name, which the constructor sets to Tutorial. The start and quit
 * commands read it.
 */
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Tutorial
{
    public class TutorialModel : ITutorialModel
    {
        [Inject]
        public IEventDispatcher dispatcher { get; set; }

        public TutorialModel()
        {
            moduleName = "Tutorial";
        }

        public string moduleName { get; set; }
    }
}

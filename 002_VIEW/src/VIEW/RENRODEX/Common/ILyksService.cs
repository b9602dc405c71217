/*
 * Declares a service that exposes an event dispatcher, a share call taking SocialShareParams, and
 * a rewards request.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Common
{
    public interface ILyksService
    {
        IEventDispatcher dispatcher { get; set; }

        void Share(SocialShareParams p);
        void GetRewards();
    }
}

/*
 * Takes six face strings, one per signed axis direction, and exposes a settable event dispatcher.
 */
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Adv
{
	public interface ISkyboxService
	{
		void Request(string posZ, string negZ, string posX, string negX, string posY, string negY);
		IEventDispatcher dispatcher { get; set; }
	}
}

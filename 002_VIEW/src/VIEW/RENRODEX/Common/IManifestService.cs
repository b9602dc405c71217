/*
 * Declares a manifest lookup by name, with readiness, connection-failure and update flags, a retry
 * call and a dispatcher.
 */
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Common
{
	public interface IManifestService
	{
		string Get(string name);

		bool Ready { get; }
		bool ConnectionFailure { get; }
		bool ForceUpdate { get; }
		bool SuggestUpdate { get; }

		void Retry();

		IEventDispatcher dispatcher { get; }
	}
}

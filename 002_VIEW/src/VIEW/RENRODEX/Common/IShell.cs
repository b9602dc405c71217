/*
 * Declares a shell that exposes a read-only event dispatcher and an IJobs instance.
 */
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Common
{
	public interface IShell
	{
		IEventDispatcher dispatcher { get; }
		IJobs jobs { get; }
	}
}

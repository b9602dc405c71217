/*
 * Declares a callback delegate whose only argument is the dispatched IEvent.
 */
namespace strange.extensions.dispatcher.eventdispatcher.api
{
	public delegate void EventCallback(IEvent payload);
}

/*
 * Declares an event with a settable type, an IEventDispatcher target and a data payload.
 */
using strange.extensions.dispatcher.api;
namespace strange.extensions.dispatcher.eventdispatcher.api
{
	public interface IEvent
	{
		object type{get; set;}
		IEventDispatcher target{get; set;}
		object data{get; set;}
		
	}
}

/*
 * Declares a callback delegate that takes no arguments and returns nothing.
 */
namespace strange.extensions.dispatcher.eventdispatcher.api
{
	public delegate void EmptyCallback();
}

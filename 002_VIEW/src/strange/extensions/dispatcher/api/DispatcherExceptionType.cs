/*
 * Declares two dispatcher error kinds: a null factory and an illegal callback handler.
 */
namespace strange.extensions.dispatcher.api
{
	public enum DispatcherExceptionType
	{
		NULL_FACTORY,
		ILLEGAL_CALLBACK_HANDLER
	}
}

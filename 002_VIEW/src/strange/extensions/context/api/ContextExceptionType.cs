/*
 * Declares two context error kinds: no context view and no mediation binder.
 */
namespace strange.extensions.context.api
{
	public enum ContextExceptionType
	{
		NO_CONTEXT_VIEW,
		NO_MEDIATION_BINDER
	}
}

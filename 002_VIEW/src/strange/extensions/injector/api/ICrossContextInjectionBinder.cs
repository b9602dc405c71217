/*
 * Combines IInjectionBinder and IInstanceProvider and adds a settable binder for cross-context
 * bindings.
 */
using strange.framework.api;

namespace strange.extensions.injector.api
{
	public interface ICrossContextInjectionBinder : IInjectionBinder, IInstanceProvider
	{
		IInjectionBinder CrossContextBinder {get;set;}
	}
}

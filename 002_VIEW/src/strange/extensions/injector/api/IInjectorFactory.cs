/*
 * Declares instance creation from an injection binding, either alone or with an object array of
 * arguments.
 */
namespace strange.extensions.injector.api
{
	public interface IInjectorFactory
	{
		object Get(IInjectionBinding binding);
		object Get(IInjectionBinding binding, object[] args);
	}
}

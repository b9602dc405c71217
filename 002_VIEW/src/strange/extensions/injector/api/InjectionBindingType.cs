/*
 * Declares three binding types, default, singleton and value, numbered 0 to 2.
 */
namespace strange.extensions.injector.api
{
	public enum InjectionBindingType
	{
		DEFAULT,
		SINGLETON,
		VALUE
	}
}

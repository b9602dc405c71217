/*
 * Declares a delegate building an object from variable arguments; T is absent from its signature.
 */
namespace Newtonsoft.Json.Serialization
{
	public delegate object ObjectConstructor<T>(params object[] args);
}

/*
 * Declares a public parameterless delegate type whose invocation returns an object.
 */
namespace Newtonsoft.Json.Utilities
{
	public delegate object D1();
}

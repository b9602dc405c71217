namespace Newtonsoft.Json.Utilities
{
	/// <summary>
	/// Generates a method call for a given <see cref="T:System.Reflection.MethodCall`2" />.
	/// </summary>
	/// <typeparam name="T">The type the delegate will be generated for.</typeparam>
	/// <typeparam name="TResult">The method's return type.</typeparam>
	/// <param name="target">Target instance of the method. Null if static method.</param>
	/// <param name="args">Method arguments.</param>
	/// <returns>The result of the method call.</returns>
	internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
}

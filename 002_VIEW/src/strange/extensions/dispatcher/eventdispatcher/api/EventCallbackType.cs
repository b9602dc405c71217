namespace strange.extensions.dispatcher.eventdispatcher.api
{
	///
	/// Encapsulates the callback types available in the API: with no arguments or with one argument.
	/// 
	public enum EventCallbackType
	{
		NO_ARGUMENTS,
		ONE_ARGUMENT,
		/// <summary>
		/// NOT_FOUND is neither callback form.
		/// </summary>
		NOT_FOUND
	}
}

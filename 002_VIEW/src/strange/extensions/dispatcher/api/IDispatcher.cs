namespace strange.extensions.dispatcher.api
{
	/// <summary>
	/// Event types are plain objects, so any value can serve as a key.
	/// </summary>
	public interface IDispatcher
	{
		/// <summary>
		/// Dispatch an event based on its type.
		/// </summary>
		/// <param name="eventType">The event to be dispatched</param>
		void Dispatch(object eventType);

		/// <summary>
		/// Dispatch an event together with a data object.
		/// </summary>
		void Dispatch(object eventType, object data);
	}
}

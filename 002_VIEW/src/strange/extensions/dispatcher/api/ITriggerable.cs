namespace strange.extensions.dispatcher.api
{
	/// <summary>
	/// An object that can be triggered with a data object.
	/// </summary>
	public interface ITriggerable
	{
		/// <summary>
		/// The generic form takes only data, while the other takes an explicit key.
		/// </summary>
		bool Trigger<T>(object data);

		bool Trigger(object key, object data);
	}
}

namespace strange.extensions.dispatcher.api
{
	/// <summary>
	/// A provider of triggerable objects.
	/// </summary>
	public interface ITriggerProvider
	{
		/// Add a triggerable
		void AddTriggerable(ITriggerable target);
		/// Remove a triggerable
		void RemoveTriggerable(ITriggerable target);
		/// Get all triggerables currently in memory
		int Triggerables{ get;}
	}
}

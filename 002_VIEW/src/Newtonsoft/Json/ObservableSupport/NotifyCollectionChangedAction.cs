namespace Newtonsoft.Json.ObservableSupport
{
	/// <summary>
	/// Describes the action that caused a <see cref="E:System.Collections.Specialized.INotifyCollectionChanged.CollectionChanged" /> event.
	/// </summary>
	public enum NotifyCollectionChangedAction
	{
		/// <summary>
		/// Once an item has been added to a collection.
		/// </summary>
		Add,
		/// <summary>
		/// When an item is removed or when its value is changed.
		/// </summary>
		Remove,
		/// <summary>
		/// When an item has been replaced in the collection.
		/// </summary>
		Replace,
		/// <summary>
		/// When an item's ordinal position in the collection changed.
		/// </summary>
		Move,
		/// <summary>
		/// The content of the collection changed dramatically.
		/// </summary>
		Reset
	}
}

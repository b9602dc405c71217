/*
 * Requires implementers to expose one CollectionChanged event of
 * NotifyCollectionChangedEventHandler type.
 */
namespace Newtonsoft.Json.ObservableSupport
{
	public interface INotifyCollectionChanged
	{
		event NotifyCollectionChangedEventHandler CollectionChanged;
	}
}

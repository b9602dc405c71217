/*
 * Requires implementers to expose one PropertyChanging event of PropertyChangingEventHandler type.
 */
namespace Newtonsoft.Json.ObservableSupport
{
	public interface INotifyPropertyChanging
	{
		event PropertyChangingEventHandler PropertyChanging;
	}
}

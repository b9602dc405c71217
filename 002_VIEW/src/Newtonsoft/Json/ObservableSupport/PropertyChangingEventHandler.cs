/*
 * Declares a callback type that takes a sender object and PropertyChangingEventArgs.
 */
namespace Newtonsoft.Json.ObservableSupport
{
	public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}

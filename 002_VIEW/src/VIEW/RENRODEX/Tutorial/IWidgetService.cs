/*
 * Declares a registry of UIWidget instances keyed by string id, in which one Remove variant also
 * takes the widget itself.
 */
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Tutorial
{
	public interface IWidgetService
	{
		IEventDispatcher dispatcher { get; }
		void Add(string id, UIWidget w);
		UIWidget Get(string id);
		void Remove(string id);
		void Remove(string id, UIWidget w);
		bool Contains(string id);
		void Clear();
	}
}

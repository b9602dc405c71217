/*
 * Declares a read-only dispatcher and settable moduleName and label strings.
 */
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Template
{
    public interface ITemplateModel
    {
        IEventDispatcher dispatcher { get; }
        string moduleName { get; set; }
        string label { get; set; }
    }
}

/*
 * Declares a registry of BaseMenuView instances keyed by string id, with add, lookup, removal,
 * membership tests, clearing, showing or hiding by id, and a dispatcher.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Common
{
    public interface IMenuService
    {
        IEventDispatcher dispatcher { get; }

        void Add(string id, BaseMenuView menu);
        BaseMenuView Get(string id);
        void Remove(string id);
        bool Contains(string id);
        void Clear();
        void Show(string id);
        void Hide(string id);
    }
}

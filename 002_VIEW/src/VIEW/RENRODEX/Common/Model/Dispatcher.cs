using System;
using System.Collections.Generic;
using strange.extensions.context.impl;

namespace VIEW.RENRODEX.Common.Model
{
    /// <summary>
    /// An event bus keyed by event name. Instance is the game-wide bus that views in different
    /// scenes use to reach each other; a Shell keeps its own. A listener with a type gets the
    /// event's data when it is of that type, and the type's default otherwise (also when the event
    /// carries no data). An event on the game-wide bus that the first context binds to a command
    /// also runs that command, as if dispatched there.
    /// </summary>
    public class Dispatcher
    {
        private static Dispatcher instance;

        public static Dispatcher Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Dispatcher();
                }
                return instance;
            }
        }

        private class Listener
        {
            public Delegate original;
            public Action<object> call;
        }

        private readonly Dictionary<string, List<Listener>> listeners = new Dictionary<string, List<Listener>>();

        public Dispatcher()
        {
        }

        public void AddListener(string evt, Action listener)
        {
            Add(evt, listener, data => listener());
        }

        public void AddListener<T>(string evt, Action<T> listener)
        {
            Add(evt, listener, data => listener(data is T ? (T)data : default(T)));
        }

        public void RemoveListener<T>(string evt, Action<T> listener)
        {
            Remove(evt, listener);
        }

        public void Dispatch(string evt)
        {
            Dispatch(evt, null);
        }

        /// <summary>
        /// Listeners run in the order they were added; one added or removed during the dispatch
        /// takes effect from the next one. A listener whose object (a view) has been destroyed is
        /// dropped: views add theirs and never remove them.
        /// </summary>
        public void Dispatch(string evt, object data)
        {
            List<Listener> list;
            if (evt != null && listeners.TryGetValue(evt, out list))
            {
                foreach (Listener l in list.ToArray())
                {
                    if (Globals.OwnerDestroyed(l.original))
                    {
                        list.Remove(l);
                        continue;
                    }
                    l.call(data);
                }
            }
            MVCSContext root = Context.firstContext as MVCSContext;
            if (this == instance && evt != null && root != null && root.commandBinder.GetBinding(evt) != null)
            {
                root.dispatcher.Dispatch(evt, data);
            }
        }

        private void Add(string evt, Delegate original, Action<object> call)
        {
            List<Listener> list;
            if (!listeners.TryGetValue(evt, out list))
            {
                list = new List<Listener>();
                listeners[evt] = list;
            }
            Listener l = new Listener();
            l.original = original;
            l.call = call;
            list.Add(l);
        }

        private void Remove(string evt, Delegate original)
        {
            List<Listener> list;
            if (evt == null || !listeners.TryGetValue(evt, out list))
            {
                return;
            }
            int index = list.FindIndex(l => l.original.Equals(original));
            if (index >= 0)
            {
                list.RemoveAt(index);
            }
        }
    }
}

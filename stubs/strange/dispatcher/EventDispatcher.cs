// Stand-in for StrangeIoC (strange.extensions.dispatcher.eventdispatcher): a small working replacement written from the game's calls.
using System;
using System.Collections.Generic;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace strange.extensions.dispatcher.eventdispatcher.api
{
    public interface IEventDispatcher : IDispatcher
    {
        void AddListener(object evt, EventCallback callback);
        void AddListener(object evt, EmptyCallback callback);
        void RemoveListener(object evt, EventCallback callback);
        void RemoveListener(object evt, EmptyCallback callback);
        bool HasListener(object evt, EventCallback callback);
        bool HasListener(object evt, EmptyCallback callback);
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
    /// The event a dispatcher hands to its listeners and triggerables.
    public class TmEvent : IEvent
    {
        public object type { get; set; }
        public IEventDispatcher target { get; set; }
        public object data { get; set; }

        public TmEvent(object type, IEventDispatcher target, object data)
        {
            this.type = type;
            this.target = target;
            this.data = data;
        }
    }

    /// Dispatches keyed events to its listeners and to its triggerables (a command binder, other
    /// dispatchers, the cross-context bridge).
    public class EventDispatcher : IEventDispatcher, ITriggerProvider, ITriggerable
    {
        readonly Dictionary<object, List<Delegate>> listeners = new Dictionary<object, List<Delegate>>();
        readonly List<ITriggerable> triggerables = new List<ITriggerable>();

        public int Triggerables
        {
            get { return triggerables.Count; }
        }

        public void AddTriggerable(ITriggerable target)
        {
            if (!triggerables.Contains(target))
            {
                triggerables.Add(target);
            }
        }

        public void RemoveTriggerable(ITriggerable target)
        {
            triggerables.Remove(target);
        }

        public void Dispatch(object eventType)
        {
            Dispatch(eventType, null);
        }

        public void Dispatch(object eventType, object data)
        {
            // Even when data is already an IEvent, this stub wraps it in a new TmEvent whose
            // target is this dispatcher; StrangeIoC's EventDispatcher passes an IEvent on as it
            // is.
            Deliver(eventType, new TmEvent(eventType, this, data));
        }

        public bool Trigger<T>(object data)
        {
            return Trigger(typeof(T), data);
        }

        /// Called by another dispatcher with its event, which goes on to this one's listeners and
        /// triggerables.
        public bool Trigger(object key, object data)
        {
            // StrangeIoC's Trigger dispatches only an IEvent whose target is another dispatcher;
            // this stub also delivers events that target itself, and wraps any other data in a new
            // TmEvent.
            IEvent evt = data as IEvent ?? new TmEvent(key, this, data);
            Deliver(key, evt);
            return true;
        }

        void Deliver(object key, IEvent evt)
        {
            foreach (ITriggerable t in triggerables.ToArray())
            {
                if (triggerables.Contains(t))
                {
                    // The bool each triggerable returns is ignored here, so the listeners still
                    // run; in StrangeIoC a triggerable that returns false stops the dispatch.
                    t.Trigger(key, evt);
                }
            }
            List<Delegate> list;
            if (!listeners.TryGetValue(key, out list))
            {
                return;
            }
            foreach (Delegate callback in list.ToArray())
            {
                // A listener removed by an earlier one during this dispatch is not called.
                if (!list.Contains(callback))
                {
                    continue;
                }
                EventCallback withEvent = callback as EventCallback;
                if (withEvent != null)
                {
                    withEvent(evt);
                }
                else
                {
                    ((EmptyCallback)callback)();
                }
            }
        }

        void Add(object evt, Delegate callback)
        {
            List<Delegate> list;
            if (!listeners.TryGetValue(evt, out list))
            {
                list = new List<Delegate>();
                listeners[evt] = list;
            }
            if (!list.Contains(callback))
            {
                list.Add(callback);
            }
        }

        void Remove(object evt, Delegate callback)
        {
            List<Delegate> list;
            if (listeners.TryGetValue(evt, out list))
            {
                list.Remove(callback);
            }
        }

        bool Has(object evt, Delegate callback)
        {
            List<Delegate> list;
            return listeners.TryGetValue(evt, out list) && list.Contains(callback);
        }

        public void AddListener(object evt, EventCallback callback)
        {
            Add(evt, callback);
        }

        public void AddListener(object evt, EmptyCallback callback)
        {
            Add(evt, callback);
        }

        public void RemoveListener(object evt, EventCallback callback)
        {
            Remove(evt, callback);
        }

        public void RemoveListener(object evt, EmptyCallback callback)
        {
            Remove(evt, callback);
        }

        public bool HasListener(object evt, EventCallback callback)
        {
            return Has(evt, callback);
        }

        public bool HasListener(object evt, EmptyCallback callback)
        {
            return Has(evt, callback);
        }
    }
}

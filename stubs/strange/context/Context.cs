// Stand-in for StrangeIoC (strange.extensions.context): a small working replacement written from the game's calls.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.framework.api;
using strange.framework.impl;
using UnityEngine;

namespace strange.extensions.context.api
{
    public interface IContext
    {
        void Launch();
        void AddView(object view);
        void RemoveView(object view);
        void OnRemove();
    }
}

namespace strange.extensions.context.impl
{
    /// Binds its mappings when created (unless MANUAL_MAPPING) and launches at once unless
    /// MANUAL_LAUNCH, in which case Launch() is called later. The first context made is the root
    /// whose cross-context bindings every later context shares.
    public class Context : IContext
    {
        public static IContext firstContext;

        public object contextView { get; private set; }

        protected ContextStartupFlags startupFlags;

        public Context(object view, ContextStartupFlags flags)
        {
            if (firstContext == null)
            {
                firstContext = this;
            }
            contextView = view;
            startupFlags = flags;
            addCoreComponents();
            if ((flags & ContextStartupFlags.MANUAL_MAPPING) != ContextStartupFlags.MANUAL_MAPPING)
            {
                Start();
            }
        }

        public Context(object view) : this(view, ContextStartupFlags.AUTOMATIC)
        {
        }

        /// Instantiates the core parts and maps the bindings; launches unless MANUAL_LAUNCH.
        public void Start()
        {
            instantiateCoreComponents();
            mapBindings();
            if ((startupFlags & ContextStartupFlags.MANUAL_LAUNCH) != ContextStartupFlags.MANUAL_LAUNCH)
            {
                Launch();
            }
        }

        public virtual void Launch()
        {
        }

        protected virtual void addCoreComponents()
        {
        }

        protected virtual void instantiateCoreComponents()
        {
        }

        protected virtual void mapBindings()
        {
        }

        public virtual void AddView(object view)
        {
        }

        public virtual void RemoveView(object view)
        {
        }

        /// Called when the context view goes away; the root lets the next context become the root.
        public virtual void OnRemove()
        {
            if (firstContext == this)
            {
                firstContext = null;
            }
        }
    }

    /// Relays the events bound in it from the dispatcher of the context they were dispatched in to
    /// the dispatchers of the other contexts. One bridge is shared by every context.
    public class CrossContextBridge : Binder, ITriggerable
    {
        readonly List<IEventDispatcher> dispatchers = new List<IEventDispatcher>();
        readonly HashSet<IEvent> relaying = new HashSet<IEvent>();

        internal void Join(IEventDispatcher dispatcher)
        {
            dispatchers.Add(dispatcher);
            ((ITriggerProvider)dispatcher).AddTriggerable(this);
        }

        internal void Leave(IEventDispatcher dispatcher)
        {
            dispatchers.Remove(dispatcher);
            ((ITriggerProvider)dispatcher).RemoveTriggerable(this);
        }

        public bool Trigger<T>(object data)
        {
            return Trigger(typeof(T), data);
        }

        public bool Trigger(object key, object data)
        {
            IEvent evt = data as IEvent;
            if (evt == null || GetBinding(key) == null || !dispatchers.Contains(evt.target) || relaying.Contains(evt))
            {
                return true;
            }
            relaying.Add(evt);
            try
            {
                foreach (IEventDispatcher other in dispatchers.ToArray())
                {
                    if (other != evt.target)
                    {
                        ((ITriggerable)other).Trigger(key, evt);
                    }
                }
            }
            finally
            {
                relaying.Remove(evt);
            }
            return true;
        }
    }

    /// A context with its own injection binder backed by the cross-context binder of the root, the
    /// shared cross-context dispatcher and the shared bridge.
    public class CrossContext : Context
    {
        public ICrossContextInjectionBinder injectionBinder { get; private set; }

        public IEventDispatcher crossContextDispatcher { get; private set; }

        public IBinder crossContextBridge { get; private set; }

        public CrossContext(object view, ContextStartupFlags flags) : base(view, flags)
        {
        }

        public CrossContext(object view) : base(view)
        {
        }

        protected override void addCoreComponents()
        {
            base.addCoreComponents();
            CrossContextInjectionBinder binder = new CrossContextInjectionBinder();
            injectionBinder = binder;
            CrossContext root = firstContext as CrossContext;
            if (root == null || root == this)
            {
                binder.CrossContextBinder = new InjectionBinder();
                injectionBinder.Bind<IEventDispatcher>().To<EventDispatcher>().ToSingleton()
                    .ToName(ContextKeys.CROSS_CONTEXT_DISPATCHER).CrossContext();
                injectionBinder.Bind<CrossContextBridge>().ToValue(new CrossContextBridge()).CrossContext();
            }
            else
            {
                binder.CrossContextBinder = root.injectionBinder.CrossContextBinder;
            }
            injectionBinder.Bind<IInjectionBinder>().ToValue(injectionBinder);
            injectionBinder.Bind<IContext>().ToValue(this).ToName(ContextKeys.CONTEXT);
        }

        protected override void instantiateCoreComponents()
        {
            base.instantiateCoreComponents();
            crossContextDispatcher = injectionBinder.GetInstance<IEventDispatcher>(ContextKeys.CROSS_CONTEXT_DISPATCHER);
            crossContextBridge = injectionBinder.GetInstance<CrossContextBridge>();
        }

        /// The context's own single instances are torn down with it; cross-context ones stay.
        public override void OnRemove()
        {
            ((InjectionBinder)injectionBinder).DeconstructSingletons();
            base.OnRemove();
        }
    }

    /// The context the game's contexts extend: commands bound to events of its dispatcher, views
    /// bound to mediators, and the engine's root GameObject as CONTEXT_VIEW.
    public class MVCSContext : CrossContext
    {
        public ICommandBinder commandBinder { get; private set; }

        public IEventDispatcher dispatcher { get; private set; }

        public IMediationBinder mediationBinder { get; private set; }

        public MVCSContext(MonoBehaviour view) : base(view)
        {
        }

        public MVCSContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
        {
        }

        protected override void addCoreComponents()
        {
            base.addCoreComponents();
            injectionBinder.Bind<IEventDispatcher>().To<EventDispatcher>();
            injectionBinder.Bind<IEventDispatcher>().To<EventDispatcher>().ToSingleton().ToName(ContextKeys.CONTEXT_DISPATCHER);
            injectionBinder.Bind<ICommandBinder>().To<CommandBinder>().ToSingleton();
            injectionBinder.Bind<IMediationBinder>().To<MediationBinder>().ToSingleton();
            // CONTEXT_VIEW is the root GameObject; one service asks for the ContextView behaviour itself.
            MonoBehaviour view = contextView as MonoBehaviour;
            injectionBinder.Bind<GameObject>().ToValue(view == null ? null : view.gameObject).ToName(ContextKeys.CONTEXT_VIEW);
            injectionBinder.Bind<MonoBehaviour>().ToValue(view).ToName(ContextKeys.CONTEXT_VIEW);
        }

        protected override void instantiateCoreComponents()
        {
            base.instantiateCoreComponents();
            dispatcher = injectionBinder.GetInstance<IEventDispatcher>(ContextKeys.CONTEXT_DISPATCHER);
            commandBinder = injectionBinder.GetInstance<ICommandBinder>();
            mediationBinder = injectionBinder.GetInstance<IMediationBinder>();
            ((ITriggerProvider)dispatcher).AddTriggerable((ITriggerable)commandBinder);
            ((ITriggerProvider)crossContextDispatcher).AddTriggerable((ITriggerable)dispatcher);
            ((CrossContextBridge)crossContextBridge).Join(dispatcher);
        }

        /// Dispatches ContextEvent.START on this context's dispatcher.
        public override void Launch()
        {
            dispatcher.Dispatch(ContextEvent.START);
        }

        public override void AddView(object view)
        {
            mediationBinder.Trigger(MediationEvent.AWAKE, (IView)view);
        }

        public override void RemoveView(object view)
        {
            mediationBinder.Trigger(MediationEvent.DESTROYED, (IView)view);
        }

        /// The context's dispatcher stops hearing the cross-context dispatcher and the bridge.
        public override void OnRemove()
        {
            ((ITriggerProvider)crossContextDispatcher).RemoveTriggerable((ITriggerable)dispatcher);
            ((CrossContextBridge)crossContextBridge).Leave(dispatcher);
            base.OnRemove();
        }
    }

    /// The MonoBehaviour at the root of a module that holds its context.
    public class ContextView : MonoBehaviour, IContextView
    {
        public IContext context { get; set; }

        public bool requiresContext { get; set; }

        public bool registeredWithContext { get; set; }

        public bool autoRegisterWithContext
        {
            get { return false; }
        }

        protected virtual void OnDestroy()
        {
            if (context != null)
            {
                context.OnRemove();
            }
        }
    }
}

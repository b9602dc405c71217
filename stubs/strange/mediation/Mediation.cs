// Stand-in for StrangeIoC (strange.extensions.mediation): a small working replacement written from the game's calls.
using System;
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.framework.api;
using strange.framework.impl;
using UnityEngine;

namespace strange.extensions.mediation.impl
{
    public class MediationBinding : Binding, IMediationBinding
    {
        public IMediationBinding ToMediator<T>()
        {
            return (IMediationBinding)To<T>();
        }
    }

    /// Gives each registered view the mediators bound to its type: added to the view's GameObject,
    /// injected (with the view) and told OnRegister; OnRemove when the view is destroyed.
    public class MediationBinder : Binder, IMediationBinder
    {
        readonly Dictionary<IView, List<IMediator>> mediators = new Dictionary<IView, List<IMediator>>();

        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        protected override Binding CreateBinding()
        {
            return new MediationBinding();
        }

        public IMediationBinding BindView<T>() where T : MonoBehaviour
        {
            return (IMediationBinding)Bind<T>();
        }

        public void Trigger(MediationEvent evt, IView view)
        {
            if (evt == MediationEvent.AWAKE)
            {
                injectionBinder.injector.Inject(view);
                Binding binding = (Binding)GetBinding(view.GetType());
                if (binding != null)
                {
                    List<IMediator> list = new List<IMediator>();
                    mediators[view] = list;
                    foreach (object mediatorType in binding.values)
                    {
                        list.Add(AddMediator((MonoBehaviour)view, view, (Type)mediatorType));
                    }
                }
            }
            else if (evt == MediationEvent.DESTROYED)
            {
                List<IMediator> list;
                if (mediators.TryGetValue(view, out list))
                {
                    mediators.Remove(view);
                    foreach (IMediator mediator in list)
                    {
                        mediator.OnRemove();
                    }
                }
            }
        }

        IMediator AddMediator(MonoBehaviour behaviour, IView view, Type mediatorType)
        {
            IMediator mediator = (IMediator)behaviour.gameObject.AddComponent(mediatorType);
            mediator.contextView = contextView;
            // The mediator's [Inject] view property, typed as the view's class or one of its bases,
            // is filled with this view (already injected, so not injected again).
            List<Type> viewTypes = new List<Type>();
            for (Type t = view.GetType(); t != typeof(View) && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                viewTypes.Add(t);
                ((InjectionBinding)injectionBinder.Bind(t).ToValue(view)).injected = true;
            }
            try
            {
                injectionBinder.injector.Inject(mediator);
            }
            finally
            {
                foreach (Type t in viewTypes)
                {
                    injectionBinder.Unbind(t, null);
                }
            }
            mediator.PreRegister();
            mediator.OnRegister();
            return mediator;
        }
    }

    public class Mediator : MonoBehaviour, IMediator
    {
        public GameObject contextView { get; set; }

        public virtual void PreRegister()
        {
        }

        public virtual void OnRegister()
        {
        }

        public virtual void OnRemove()
        {
        }
    }

    public class EventMediator : Mediator
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }
    }

    /// A MonoBehaviour that registers with the context of the nearest ContextView above it in Awake
    /// (or in Start when that context did not exist yet) and unregisters when destroyed.
    public class View : MonoBehaviour, IView
    {
        public bool requiresContext { get; set; }

        public bool registeredWithContext { get; set; }

        public bool autoRegisterWithContext
        {
            get { return true; }
        }

        IContext registeredContext;

        protected virtual void Awake()
        {
            if (!registeredWithContext)
            {
                bubbleToContext();
            }
        }

        protected virtual void Start()
        {
            if (!registeredWithContext)
            {
                bubbleToContext();
            }
        }

        protected virtual void OnDestroy()
        {
            if (registeredContext != null)
            {
                registeredContext.RemoveView(this);
                registeredContext = null;
                registeredWithContext = false;
            }
        }

        /// Walks up the transform parents, starting at this object, to the nearest ContextView and
        /// registers with its context; when that context is not made yet, Start tries again.
        void bubbleToContext()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                ContextView contextView = t.GetComponent<ContextView>();
                if (contextView != null)
                {
                    if (contextView.context != null)
                    {
                        registeredContext = contextView.context;
                        registeredWithContext = true;
                        registeredContext.AddView(this);
                    }
                    return;
                }
            }
        }
    }

    public class EventView : View
    {
        [Inject]
        public IEventDispatcher dispatcher { get; set; }
    }
}

// Stand-in for StrangeIoC (strange.extensions.injector.impl): a small working replacement written from the game's calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
    public class InjectionBinding : IInjectionBinding
    {
        internal readonly List<object> keys = new List<object>();
        internal InjectionBinder owner;
        internal bool injected;
        internal object instance;

        public InjectionBinding(InjectionBinder owner)
        {
            this.owner = owner;
        }

        internal object key { get { return keys[0]; } }
        internal object name { get; private set; }
        internal object value { get; private set; }
        internal InjectionBindingType type { get; private set; }

        public IInjectionBinding Bind<T>()
        {
            if (!keys.Contains(typeof(T)))
            {
                keys.Add(typeof(T));
            }
            return this;
        }

        public IInjectionBinding To<T>()
        {
            value = typeof(T);
            return this;
        }

        public IInjectionBinding ToValue(object value)
        {
            this.value = value;
            type = InjectionBindingType.VALUE;
            injected = false;
            return this;
        }

        public IInjectionBinding ToSingleton()
        {
            if (type != InjectionBindingType.VALUE)
            {
                type = InjectionBindingType.SINGLETON;
            }
            return this;
        }

        public IInjectionBinding ToName(object name)
        {
            this.name = name;
            return this;
        }

        /// Moves the binding into the cross-context binder shared by every context.
        public IInjectionBinding CrossContext()
        {
            owner.MoveToCrossContext(this);
            return this;
        }

        internal bool Matches(object key, object name)
        {
            return keys.Contains(key) && Equals(this.name, name);
        }

        /// The concrete type to build: the To type, or the key itself when no To was given.
        internal Type ConcreteType()
        {
            Type t = value as Type ?? key as Type;
            if (t == null || t.IsInterface || t.IsAbstract)
            {
                // Throws InvalidOperationException where StrangeIoC throws its own
                // InjectionException; an interface or abstract key bound with no To type fails
                // here.
                throw new InvalidOperationException("StrangeIoC stand-in: binding of " + key + " has no concrete type to build");
            }
            return t;
        }
    }

    /// Builds the instance a binding gives: a new one each time, the lazy single one, or the value.
    public class InjectorFactory : IInjectorFactory
    {
        public object Get(IInjectionBinding binding)
        {
            return Get(binding, null);
        }

        public object Get(IInjectionBinding binding, object[] args)
        {
            InjectionBinding b = (InjectionBinding)binding;
            switch (b.type)
            {
                case InjectionBindingType.VALUE:
                    return b.value;
                case InjectionBindingType.SINGLETON:
                    if (b.instance == null)
                    {
                        // Activator.CreateInstance with no arguments needs a public parameterless
                        // constructor, unlike StrangeIoC, which picks a constructor and injects
                        // its parameters, so this stub does no constructor injection.
                        b.instance = Activator.CreateInstance(b.ConcreteType(), args);
                    }
                    return b.instance;
                default:
                    // The same parameterless-constructor rule holds here, and each call builds a
                    // fresh object.
                    return Activator.CreateInstance(b.ConcreteType(), args);
            }
        }
    }

    /// Fills the [Inject] properties of an object from a binder, then calls its [PostConstruct] methods.
    public class Injector : IInjector
    {
        static readonly Dictionary<Type, List<KeyValuePair<PropertyInfo, object>>> points = new Dictionary<Type, List<KeyValuePair<PropertyInfo, object>>>();
        static readonly Dictionary<Type, List<MethodInfo>> postConstructors = new Dictionary<Type, List<MethodInfo>>();

        readonly IInjectionBinder binder;

        public Injector(IInjectionBinder binder)
        {
            this.binder = binder;
        }

        public object Inject(object target)
        {
            // A null target gives null in this stub, unlike StrangeIoC, which throws an
            // InjectionException.
            if (target == null)
            {
                return null;
            }
            Type t = target.GetType();
            foreach (KeyValuePair<PropertyInfo, object> point in InjectionPoints(t))
            {
                object v;
                try
                {
                    v = binder.GetInstance(point.Key.PropertyType, point.Value);
                }
                catch (InvalidOperationException e)
                {
                    throw new InvalidOperationException("StrangeIoC stand-in: cannot inject " + t.Name + "." + point.Key.Name + ": " + e.Message, e);
                }
                point.Key.SetValue(target, v, null);
            }
            // Methods run in reflection order, unlike StrangeIoC, which orders [PostConstruct]
            // methods by a priority argument that this stub's attribute lacks.
            foreach (MethodInfo m in PostConstructors(t))
            {
                m.Invoke(target, null);
            }
            return target;
        }

        /// Calls the object's [Deconstruct] methods.
        internal void Deconstruct(object target)
        {
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (m.GetParameters().Length == 0 && Attribute.IsDefined(m, typeof(Deconstruct), true))
                {
                    m.Invoke(target, null);
                }
            }
        }

        static List<KeyValuePair<PropertyInfo, object>> InjectionPoints(Type t)
        {
            lock (points)
            {
                List<KeyValuePair<PropertyInfo, object>> list;
                if (!points.TryGetValue(t, out list))
                {
                    list = new List<KeyValuePair<PropertyInfo, object>>();
                    foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    {
                        Inject attr = (Inject)Attribute.GetCustomAttribute(p, typeof(Inject), true);
                        if (attr != null && p.CanWrite)
                        {
                            list.Add(new KeyValuePair<PropertyInfo, object>(p, attr.name));
                        }
                    }
                    points[t] = list;
                }
                return list;
            }
        }

        static List<MethodInfo> PostConstructors(Type t)
        {
            lock (postConstructors)
            {
                List<MethodInfo> list;
                if (!postConstructors.TryGetValue(t, out list))
                {
                    list = new List<MethodInfo>();
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Instance))
                    {
                        if (m.GetParameters().Length == 0 && Attribute.IsDefined(m, typeof(PostConstruct), true))
                        {
                            list.Add(m);
                        }
                    }
                    postConstructors[t] = list;
                }
                return list;
            }
        }
    }

    public class InjectionBinder : IInjectionBinder
    {
        protected readonly List<InjectionBinding> bindings = new List<InjectionBinding>();
        readonly InjectorFactory factory = new InjectorFactory();

        public InjectionBinder()
        {
            injector = new Injector(this);
        }

        public IInjector injector { get; private set; }

        public IInjectionBinding Bind<T>()
        {
            return Bind(typeof(T));
        }

        public IInjectionBinding Bind(Type key)
        {
            InjectionBinding binding = new InjectionBinding(this);
            binding.keys.Add(key);
            bindings.Add(binding);
            return binding;
        }

        internal void Add(InjectionBinding binding)
        {
            binding.owner = this;
            bindings.Add(binding);
        }

        internal virtual void MoveToCrossContext(InjectionBinding binding)
        {
        }

        public IInjectionBinding GetBinding<T>()
        {
            return GetBinding(typeof(T), null);
        }

        public IInjectionBinding GetBinding<T>(object name)
        {
            return GetBinding(typeof(T), name);
        }

        public virtual IInjectionBinding GetBinding(object key, object name)
        {
            for (int i = bindings.Count - 1; i >= 0; i--)
            {
                if (bindings[i].Matches(key, name))
                {
                    return bindings[i];
                }
            }
            return null;
        }

        public T GetInstance<T>()
        {
            return (T)GetInstance(typeof(T), null);
        }

        public T GetInstance<T>(object name)
        {
            return (T)GetInstance(typeof(T), name);
        }

        /// The instance is injected through this binder, so it sees this context's bindings and the
        /// cross-context ones. A single instance is stored before it is injected, so two singletons
        /// can inject each other.
        public object GetInstance(Type key, object name)
        {
            InjectionBinding binding = GetBinding(key, name) as InjectionBinding;
            if (binding == null)
            {
                // A missing binding throws InvalidOperationException here, where StrangeIoC throws
                // an InjectionException.
                throw new InvalidOperationException("StrangeIoC stand-in: no binding for " + key + (name == null ? "" : " named " + name));
            }
            bool created = binding.type == InjectionBindingType.DEFAULT
                || (binding.type == InjectionBindingType.SINGLETON && binding.instance == null);
            object instance = factory.Get(binding);
            if (created || (binding.type == InjectionBindingType.VALUE && !binding.injected))
            {
                binding.injected = true;
                injector.Inject(instance);
            }
            return instance;
        }

        public void Unbind<T>()
        {
            Unbind(typeof(T), null);
        }

        public virtual void Unbind(object key, object name)
        {
            bindings.RemoveAll(b => b.Matches(key, name));
        }

        internal void Remove(InjectionBinding binding)
        {
            bindings.Remove(binding);
        }

        /// Tears down the single instances this binder made for its own (not cross-context)
        /// bindings: their [Deconstruct] methods run.
        internal void DeconstructSingletons()
        {
            foreach (InjectionBinding binding in bindings.ToArray())
            {
                if (binding.type == InjectionBindingType.SINGLETON && binding.instance != null)
                {
                    ((Injector)injector).Deconstruct(binding.instance);
                }
            }
        }
    }

    /// A context's binder: its own bindings first, then the cross-context binder shared by all contexts.
    public class CrossContextInjectionBinder : InjectionBinder, ICrossContextInjectionBinder
    {
        public IInjectionBinder CrossContextBinder { get; set; }

        internal override void MoveToCrossContext(InjectionBinding binding)
        {
            InjectionBinder shared = CrossContextBinder as InjectionBinder;
            if (shared == null || shared == this)
            {
                return;
            }
            Remove(binding);
            shared.Add(binding);
        }

        public override IInjectionBinding GetBinding(object key, object name)
        {
            IInjectionBinding binding = base.GetBinding(key, name);
            if (binding == null && CrossContextBinder != null)
            {
                binding = CrossContextBinder.GetBinding(key, name);
            }
            return binding;
        }

        /// Removes this context's binding of the key and name, or the cross-context one when this
        /// context has none.
        public override void Unbind(object key, object name)
        {
            if (base.GetBinding(key, name) != null)
            {
                base.Unbind(key, name);
            }
            else if (CrossContextBinder != null)
            {
                CrossContextBinder.Unbind(key, name);
            }
        }
    }
}

// Stand-in for StrangeIoC (strange.framework): a small working replacement written from the game's calls.
using System;
using System.Collections.Generic;

namespace strange.framework.api
{
    /// A key tied to values.
    public interface IBinding
    {
        IBinding To<T>();
    }

    /// Holds bindings by key.
    public interface IBinder
    {
        IBinding Bind<T>();
        IBinding Bind(object key);
        IBinding GetBinding(object key);
    }

    /// Gives instances by type.
    public interface IInstanceProvider
    {
        T GetInstance<T>();
    }
}

namespace strange.framework.impl
{
    using strange.framework.api;

    public class Binding : IBinding
    {
        public object key { get; internal set; }
        public readonly List<object> values = new List<object>();

        public IBinding To<T>()
        {
            return To(typeof(T));
        }

        public IBinding To(object value)
        {
            values.Add(value);
            return this;
        }
    }

    /// Bindings kept in order; a later binding of the same key hides an earlier one.
    public class Binder : IBinder
    {
        readonly List<Binding> bindings = new List<Binding>();

        protected virtual Binding CreateBinding()
        {
            return new Binding();
        }

        public IBinding Bind<T>()
        {
            return Bind(typeof(T));
        }

        public IBinding Bind(object key)
        {
            Binding binding = CreateBinding();
            binding.key = key;
            bindings.Add(binding);
            return binding;
        }

        public IBinding GetBinding(object key)
        {
            return bindings.FindLast(b => Equals(b.key, key));
        }
    }
}

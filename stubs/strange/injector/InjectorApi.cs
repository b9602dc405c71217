// Stand-in for StrangeIoC (strange.extensions.injector.api): a small working replacement written from the game's calls.
using System;
using strange.framework.api;

namespace strange.extensions.injector.api
{
    public interface IInjectionBinding
    {
        IInjectionBinding Bind<T>();
        IInjectionBinding To<T>();
        IInjectionBinding ToValue(object value);
        IInjectionBinding ToSingleton();
        IInjectionBinding ToName(object name);
        IInjectionBinding CrossContext();
    }

    public interface IInjector
    {
        object Inject(object target);
    }

    /// <summary>
    /// Declares fewer members than StrangeIoC's IInjectionBinder, which also offers calls such as
    /// ReflectAll.
    /// </summary>
    public interface IInjectionBinder : IInstanceProvider
    {
        IInjector injector { get; }
        IInjectionBinding Bind<T>();
        IInjectionBinding Bind(Type key);
        IInjectionBinding GetBinding<T>();
        IInjectionBinding GetBinding<T>(object name);
        IInjectionBinding GetBinding(object key, object name);
        T GetInstance<T>(object name);
        object GetInstance(Type key, object name);
        void Unbind<T>();
        void Unbind(object key, object name);
    }
}

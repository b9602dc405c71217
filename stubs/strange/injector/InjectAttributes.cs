// Stand-in for StrangeIoC (injection attributes): a small working replacement written from the game's calls.
using System;

/// Marks a property to be filled by the injector, optionally with a named binding.
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class Inject : Attribute
{
    public Inject()
    {
    }

    public Inject(object name)
    {
        this.name = name;
    }

    public object name { get; private set; }
}

/// Marks a method the injector calls once the object's injections are done.
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
public class PostConstruct : Attribute
{
}

// Stand-in for StrangeIoC (the [Deconstruct] attribute): marks a method to run when its object's injections are torn down.
using System;

/// Marks a method to call when the object is un-injected.
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
public class Deconstruct : Attribute
{
}

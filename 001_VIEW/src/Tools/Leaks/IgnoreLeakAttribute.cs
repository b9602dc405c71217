/*
 * Marker attribute; LeakFinder skips static fields that carry it when summing sizes.
 */
using System;

namespace VIEW.Tools.Leaks
{
	[AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = false)]
	public sealed class IgnoreLeakAttribute : Attribute { }
}

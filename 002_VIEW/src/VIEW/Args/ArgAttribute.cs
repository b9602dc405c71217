/*
 * Marks a field or property as a settable argument. Required defaults to true.
 */
using System;

namespace VIEW.Args
{
	[AttributeUsage(AttributeTargets.All)]
	public class ArgAttribute : Attribute
	{
		public bool Required
		{
			get;
			private set;
		}

		public ArgAttribute(bool required)
		{
			Required = required;
		}

		public ArgAttribute()
		{
			Required = true;
		}
	}
}

/*
 * Marks fields or properties for spreadsheet configuration. The parameterless form sets Required,
 * and the string form supplies a DefaultValue instead.
 */
using System;

[AttributeUsage(AttributeTargets.Field |
	AttributeTargets.Property)]
public class SpreadsheetConfigAttribute : Attribute
{
	public SpreadsheetConfigAttribute(string defaultValue)
	{
		this.Required = false;
		this.DefaultValue = defaultValue;
	}
	
	public SpreadsheetConfigAttribute()
	{
		this.Required = true;
	}
	
	public readonly bool Required;
	
	public readonly string DefaultValue;
}

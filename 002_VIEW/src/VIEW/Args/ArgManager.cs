/*
 * Fills fields and properties of any object from name/value string pairs using reflection.
 * ParseArgs passes each pair to AddArg, which converts the string to the member's type and sets
 * it. ParseArgs then checks that every Required member marked with ArgAttribute was named.
 * Problems come back as error strings, while a name that matches no member only logs a warning.
 * GetArgNames lists the members a caller may set.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace VIEW.Args
{
	public class ArgManager
	{
		private static ArgManager instance = new ArgManager();

		/// <summary>
		/// Public, private, instance and static members are all searched. Name matching is
		/// case-sensitive because IgnoreCase is not set.
		/// </summary>
		private const BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

		public static ArgManager Instance
		{
			get
			{
				return instance;
			}
		}

		public void ParseArgs(object container, List<KeyValuePair<string, string>> rawArgs, out string[] errors)
		{
			List<string> list = new List<string>();
			HashSet<string> hashSet = new HashSet<string>();
			foreach (KeyValuePair<string, string> rawArg in rawArgs)
			{
				// A repeated key is reported but still applied, so the later value overwrites the
				// earlier one.
				if (!hashSet.Contains(rawArg.Key))
				{
					hashSet.Add(rawArg.Key);
				}
				else
				{
					list.Add(rawArg.Key + " is defined more than once!!!");
				}
				string error;
				AddArg(container, rawArg.Key, rawArg.Value, out error);
				if (!string.IsNullOrEmpty(error))
				{
					list.Add(error);
				}
			}
			Type type = container.GetType();
			PropertyInfo[] properties = type.GetProperties(bindingFlags);
			FieldInfo[] fields = type.GetFields(bindingFlags);
			List<MemberInfo> list2 = new List<MemberInfo>();
			list2.AddRange(properties);
			list2.AddRange(fields);
			foreach (MemberInfo item in list2)
			{
				object[] customAttributes = item.GetCustomAttributes(typeof(ArgAttribute), true);
				if (customAttributes.Length > 0)
				{
					ArgAttribute argAttribute = customAttributes[0] as ArgAttribute;
					// A required member counts as defined once its name appears as a key, even if
					// converting its value failed. That failure is already in the list from
					// AddArg.
					if (argAttribute.Required && !hashSet.Contains(item.Name))
					{
						list.Add(item.Name + " must be defined, but isn't");
					}
				}
			}
			errors = list.ToArray();
		}

		public void AddArg(object container, string name, string value, out string error)
		{
			error = null;
			Type type = container.GetType();
			PropertyInfo property = type.GetProperty(name, bindingFlags);
			FieldInfo field = null;
			MemberInfo memberInfo = null;
			// A property takes precedence over a field with the same name.
			if (property != null)
			{
				memberInfo = property;
			}
			else
			{
				field = type.GetField(name, bindingFlags);
				if (field != null)
				{
					memberInfo = field;
				}
			}
			if (memberInfo != null)
			{
				object[] customAttributes = memberInfo.GetCustomAttributes(typeof(ArgAttribute), true);
				if (customAttributes.Length > 0)
				{
					Type type2 = (property == null) ? field.FieldType : property.PropertyType;
					try
					{
						if (property != null)
						{
							// Convert.ChangeType parses the string for the target type. For
							// example, "300" for a byte member throws OverflowException and "abc"
							// for an int throws FormatException. Exceptions other than the three
							// caught below reach the caller.
							property.SetValue(container, Convert.ChangeType(value, type2), null);
						}
						else
						{
							field.SetValue(container, Convert.ChangeType(value, type2));
						}
					}
					catch (FormatException)
					{
						error = name + " error: Cannot convert " + value + " to " + type2.Name + " Try: " + GetExamples(type2);
					}
					catch (OverflowException)
					{
						error = name + " error. " + value + " cannot fit into " + type2.Name;
					}
					catch (InvalidCastException)
					{
						// Convert.ChangeType raises this, for example, when value is null and the
						// target is a value type.
						error = name + " error. Must specify a value";
					}
					return;
				}
				// A member that exists but lacks the attribute is an error, whereas an unknown
				// name is only a warning.
				error = name + " is missing the attribute. Did you forget [" + typeof(ArgAttribute).FullName + "]?";
			}
			else
			{
				Debug.LogWarning((object)(name + " is not a valid config name. Skipped"));
			}
		}

		public string[] GetArgNames(object container)
		{
			List<string> list = new List<string>();
			Type type = container.GetType();
			PropertyInfo[] properties = type.GetProperties(bindingFlags);
			FieldInfo[] fields = type.GetFields(bindingFlags);
			List<MemberInfo> list2 = new List<MemberInfo>();
			list2.AddRange(properties);
			list2.AddRange(fields);
			foreach (MemberInfo item in list2)
			{
				if (item.IsDefined(typeof(ArgAttribute), true))
				{
					list.Add(item.Name);
				}
			}
			return list.ToArray();
		}

		private string GetExamples(Type type)
		{
			string result = "No Examples Found";
			// The checks run in order. A type that none of them match, such as decimal or char,
			// gets "No Examples Found".
			if (SignedInteger(type))
			{
				result = "a whole number, such as 0, -236, 128, 5000, etc...";
			}
			else if (UnsignedInteger(type))
			{
				result = "a positive whole number, such as 0, 128, 5000, etc...";
			}
			else if (type == typeof(bool))
			{
				result = "TRUE or FALSE";
			}
			else if (Real(type))
			{
				result = "real numbers, such as 0, 2.5, -4.7, 1000.0, etc...";
			}
			return result;
		}

		private bool SignedInteger(Type type)
		{
			switch (Type.GetTypeCode(type))
			{
			case TypeCode.SByte:
			case TypeCode.Int16:
			case TypeCode.Int32:
			case TypeCode.Int64:
				return true;
			default:
				return false;
			}
		}

		private bool UnsignedInteger(Type type)
		{
			switch (Type.GetTypeCode(type))
			{
			case TypeCode.Byte:
			case TypeCode.UInt16:
			case TypeCode.UInt32:
			case TypeCode.UInt64:
				return true;
			default:
				return false;
			}
		}

		private bool Real(Type type)
		{
			TypeCode typeCode = Type.GetTypeCode(type);
			if (typeCode == TypeCode.Single || typeCode == TypeCode.Double)
			{
				return true;
			}
			return false;
		}
	}
}

/*
 * Estimates the memory held through static fields of types whose namespace starts with VIEW in the
 * Assembly-CSharp assemblies, and through every loaded MonoBehaviour. It walks field values with
 * reflection and adds rough byte sizes, keeps totals per type, and logs the 20 largest of each
 * group. The shared seen set makes each reference object count in full once and as a pointer
 * afterwards. Statics are scanned first, so they take the charge for objects also reachable from
 * behaviours. Reset clears all shared tables before and after a run.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace VIEW.Tools.Leaks
{
	public class LeakFinder
	{
		/// <summary>
		/// Pointer size of the process, 4 in 32-bit and 8 in 64-bit; it is the cost of a null, an
		/// enum or a repeated reference.
		/// </summary>
		public static int PTR = IntPtr.Size;

		/// <summary>
		/// These tables sit in a VIEW namespace themselves, so the attribute keeps the scan from
		/// counting its own working state.
		/// </summary>
		[IgnoreLeakAttribute]
		public static HashSet<object> seen = new HashSet<object>();

		[IgnoreLeakAttribute]
		public static Dictionary<Type, int> monoBehaviourSizes = new Dictionary<Type, int>();

		[IgnoreLeakAttribute]
		public static Dictionary<Type, int> staticSizes = new Dictionary<Type, int>();

		[IgnoreLeakAttribute]
		public static Dictionary<object, int> individualSizes = new Dictionary<object, int>();

		public static void FindLeaks()
		{
			Reset();

			// find all static variables
			var assemblies = AppDomain.CurrentDomain.GetAssemblies();
			for (int i = 0; i < assemblies.Length; ++i)
			{
				// The trailing comma matches only the exact Assembly-CSharp name, not other names
				// that begin with it.
				if (assemblies[i].FullName.Contains("Assembly-CSharp,") ||
					assemblies[i].FullName.Contains("Assembly-CSharp-firstpass"))
				{
					FindStaticSizesWithinAssembly(assemblies[i]);
				}
			}

			// find all MonoBehaviour
			UnityEngine.Object[] objs = GameObject.FindObjectsOfType(typeof(MonoBehaviour));
			FindMonoBehaviourFieldSizes(objs);

			Debug.Log(GetTop(staticSizes));
			Debug.Log(GetTop(monoBehaviourSizes));

			Reset();
		}

		private static void Reset()
		{
			seen.Clear();
			monoBehaviourSizes.Clear();
			staticSizes.Clear();
			individualSizes.Clear();
		}

		private static void FindStaticSizesWithinAssembly(Assembly assembly)
		{
			Type[] types = assembly.GetTypes();
			FindStaticFieldSizes(types);
		}

		private static void FindStaticFieldSizes(Type[] types)
		{
			for (int i = 0; i < types.Length; ++i)
			{
				Type t = types[i];
				if (!t.IsEnum && !t.IsGenericType)
				{
					int sizeRecord = 0;
					if(t.Namespace == null || !t.Namespace.StartsWith("VIEW"))
					{
						continue;
					}

					var fields = t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
					foreach (FieldInfo field in fields)
					{
						IgnoreLeakAttribute[] attrs = (IgnoreLeakAttribute[])field.GetCustomAttributes(typeof(IgnoreLeakAttribute), false);

						if (attrs == null || attrs.Length == 0)
						{
							sizeRecord += ReportFieldInfoRecursively(null, field);				
						}
					}

					staticSizes.Add(t, sizeRecord);
				}
			}
		}

		private static void FindMonoBehaviourFieldSizes(UnityEngine.Object[] objs)
		{
			for (int i = 0; i < objs.Length; ++i)
			{
				object obj = (object)objs[i];
				Type t = obj.GetType() as Type;

				int size = ReportObjectInstanceRecursively(obj);

				// Sizes add up per concrete type, so three instances of 100 bytes each record 300.
				if (!monoBehaviourSizes.ContainsKey(t))
				{
					monoBehaviourSizes.Add(t, 0);
				}

				monoBehaviourSizes[t] += size;
			}
		}

		private static int ReportFieldInfoRecursively(object obj, FieldInfo field)
		{
			try
			{
				object v = field.GetValue(obj);
				return ReportFieldRecursively(v);
			}
			catch
			{
				return 0; //  Unhandled Exception: System.FieldAccessException: Field
			}
		}

		private static int ReportFieldRecursively(object v)
		{
			if (v == null)
			{
				return PTR;
			}

			Type t = v == null ? null : v.GetType();
			// Boxed primitives return before the seen check, so each one counts its full size
			// every time.
			if (t.IsPrimitive)
			{
				return GetPrimitiveSize(t);
			}

			if (t.IsEnum)
			{
				return PTR;
			}

			// make sure we don't double count the various kinds of boxed struct fields
			if (t.IsValueType && !t.IsPrimitive && !t.IsEnum)
			{
				ReportObjectInstanceRecursively(v);
			}

			// Make sure we don't double count !!!
			if (seen.Contains(v))
			{
				return PTR;
			}

			seen.Add(v);

			if (t == typeof(string))
			{
				return GetStringSize(v);
			}

			if (t.IsArray)
			{
				return ReportArrayInstanceRecursively(v, t);
			}

			int size = ReportObjectInstanceRecursively(v);
			if (!individualSizes.ContainsKey(v))
			{
				individualSizes.Add(v, size);
			}

			return size;
		}

		private static int ReportObjectInstanceRecursively(object obj)
		{
			// The result is a base pointer plus every instance field. On 64-bit, an object with
			// one int and one null reference counts 8 + 4 + 8 = 20.
			int size = LeakFinder.PTR; // 4 or 8 bytes per pointer I believe
			Type t = obj.GetType();
			FieldInfo[] fields = t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);


			for (int i = 0; i < fields.Length; ++i)
			{
				size += ReportFieldInfoRecursively(obj, fields[i]);
			}

			return size;
		}

		private static int ReportArrayInstanceRecursively(object obj, Type arrayType)
		{
			// On 64-bit an int[3] counts 8 + 3 × 4 = 20.
			int size = LeakFinder.PTR; // 4 or 8 bytes per pointer I believe

			Array arr = obj as Array;
			foreach (object o in arr)
			{
				size += ReportFieldRecursively(o);
			}

			return size;
		}

		private static int GetStringSize(object obj)
		{
			int size = LeakFinder.PTR; // 4 or 8 bytes per pointer I believe
			string s = obj as string;
			// Two bytes per UTF-16 character plus 4, so on 64-bit "abc" counts 8 + 6 + 4 = 18.
			size += 2 * s.Length + 4;
			return size;
		}

		private static int GetPrimitiveSize(Type t)
		{
			//Bool			1 Byte
			//Byte			1 Byte
			//SByte			1 Byte
			//Int16			2 Bytes
			//UInt16		2 Bytes
			//Int32			4 Bytes
			//UInt32		4 Bytes
			//Int64			8 Bytes
			//UInt64		8 Bytes
			//Double		8 Bytes
			//Single		4 Bytes

			if (t == typeof(bool)) return 1;
			if (t == typeof(byte)) return 1;
			if (t == typeof(sbyte)) return 1;
			if (t == typeof(Int16)) return 2;
			if (t == typeof(UInt16)) return 2;
			if (t == typeof(Int32)) return 4;
			if (t == typeof(UInt32)) return 4;
			if (t == typeof(Int64)) return 8;
			if (t == typeof(UInt64)) return 8;
			if (t == typeof(float)) return 4;
			if (t == typeof(double)) return 8;

			// The remaining primitives, char, IntPtr and UIntPtr, count as one pointer.
			return LeakFinder.PTR;
		}

		private static string GetTop(Dictionary<Type, int> sizes, int count = 20)
		{
			StringBuilder sb = new StringBuilder();
			SortableSize[] arr = new SortableSize[sizes.Count];
			int ii = 0;
			foreach(KeyValuePair<Type, int> kv in sizes)
			{
				SortableSize sortableSize = new SortableSize();
				sortableSize.size = kv.Value;
				sortableSize.t = kv.Key;
				arr[ii] = sortableSize;
				++ii;
			}
			Array.Sort(arr);

			// Array.Sort orders ascending, so reading from the end lists the largest first. With
			// 25 entries i runs from 24 down to 5, giving 20 lines, and an empty table gives an
			// empty string.
			for (int i = arr.Length - 1; i >= 0 && i > (arr.Length-1) - count; --i)
			{				
				sb.Append(arr[i].t.ToString() + "\t" + arr[i].size + "\n");
			}
			return sb.ToString();
		}

		private class SortableSize : IComparable
		{
			public int size;
			public Type t;
			public int CompareTo(object obj)
			{
				SortableSize a = obj as SortableSize;
				// Anything that is not a SortableSize sorts below this one.
				if (a == null) return 1;
				return size.CompareTo(a.size);
			}
		}
	}
}

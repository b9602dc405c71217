using System;
using System.Collections.Generic;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
	/// <summary>
	/// A wrapper for any basic data type.
	/// </summary>
	public class GlobalVar
	{
		public GlobalVar ()
		{
		}

		public bool boolVar { get; set; }
		public string stringVar { get; set; }
		public int intVar { get; set; }
		public float floatVar { get; set; }
		public Type theType { get; set; }
	}

	/// <summary>
	/// Global var service.  Allows you to set and get variables of several types.
	/// </summary>
	public class GlobalVarService : IGlobalVarService
	{
		/// <summary>
		/// Only one instance of the dictionary should exist.
		/// </summary>
		private Dictionary<string,GlobalVar> vars;

		/// <summary>
		/// Constructor, just creates the void* var dictionary.
		/// </summary>
		public GlobalVarService ()
		{
			vars = new Dictionary<string, GlobalVar>();
		}

		#region Accessors

		/// <summary>
		/// Sets the value of the var based on a key and a string
		/// </summary>
		/// <param name='key'>
		/// Key. 
		/// </param>
		/// <param name='value'>
		/// Value.
		/// </param>
		public void Set(string key, string value)
		{
			if (string.IsNullOrEmpty(key)) 
			{
				Debug.LogError("GlobalVarService: Set(string): Key cannot be null or empty, sorry.");
				return;
			}
			
			if (vars.ContainsKey(key)) 
			{
				vars[key].stringVar = value;
			}
			else 
			{
				vars.Add(key, new GlobalVar{stringVar = value});
			}
			// The type is updated on every write, so theType shows which field is current.
			vars[key].theType = typeof(string);
		}

		/// <summary>
		/// Sets the value of the var based on a key and a bool
		/// </summary>
		/// <param name='key'>
		/// Key.
		/// </param>
		/// <param name='value'>
		/// Value.
		/// </param>
		public void Set(string key, bool value)
		{
			if (string.IsNullOrEmpty(key)) 
			{
				Debug.LogError("GlobalVarService: Set(bool): Key cannot be null or empty, sorry.");
				return;
			}
			
			if (vars.ContainsKey(key)) 
			{
				vars[key].boolVar = value;
			}
			else 
			{
				vars.Add(key, new GlobalVar{boolVar = value});
			}
			vars[key].theType = typeof(bool);
		}

		/// <summary>
		/// Sets the value of the var based on a key and an int
		/// </summary>
		/// <param name='key'>
		/// Key.
		/// </param>
		/// <param name='value'>
		/// Value.
		/// </param>
		public void Set(string key, int value)
		{
			if (string.IsNullOrEmpty(key)) 
			{
				Debug.LogError("GlobalVarService: Set(int): Key cannot be null or empty, sorry.");
				return;
			}
			
			if (vars.ContainsKey(key)) 
			{
				vars[key].intVar = value;
			}
			else 
			{
				vars.Add(key, new GlobalVar{intVar = value});
			}
			vars[key].theType = typeof(int);
		}

		/// <summary>
		/// Sets the value of the var based on a key and a float
		/// </summary>
		/// <param name='key'>
		/// Key.
		/// </param>
		/// <param name='value'>
		/// Value.
		/// </param>
		public void Set(string key, float value)
		{
			if (string.IsNullOrEmpty(key)) 
			{
				Debug.LogError("GlobalVarService: Set(float): Key cannot be null or empty, sorry.");
				return;
			}
			
			if (vars.ContainsKey(key)) 
			{
				vars[key].floatVar = value;
			}
			else 
			{
				vars.Add(key, new GlobalVar{floatVar = value});
			}
			vars[key].theType = typeof(float);
		}

		/// <summary>
		/// Get the GlobalVar with the specific key.
		/// </summary>
		/// <returns>The global variable.</returns>
		/// <param name="key">Key.</param>
		public GlobalVar Get(string key)
		{
			// An empty key logs an error and a missing key logs a warning; both return null, so
			// callers must check for null.
			if (string.IsNullOrEmpty(key)) 
			{
				Debug.LogError("GlobalVarService: Get: Key cannot be null or empty, sorry.");
				return null;
			}

			if (!vars.ContainsKey(key)) 
			{
				Debug.LogWarning("GlobalVarService: Get: Global var does not exist: " + key);
				return null;
			}

			return vars[key];
		}

		/// <summary>
		/// This will clear the items in the dictionary.
		/// </summary>
		public void Clear()
		{
			vars.Clear();
		}

		/// <summary>
		/// Remove the specified key.
		/// </summary>
		/// <param name="key">Key.</param>
		public void Remove(string key)
		{
			if (string.IsNullOrEmpty(key)) 
			{
				Debug.LogError("GlobalVarService: Remove: Key cannot be null or empty, sorry.");
				return;
			}
			
			if (!vars.ContainsKey(key)) 
			{
				Debug.LogWarning("GlobalVarService: Remove: Global var does not exist, but trying to remove: " + key);
				return;
			}
						
			vars.Remove(key);
		}
		#endregion

	}
}

using System.Collections.Generic;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
	/// <summary>
	/// Flat string store for config values; keys must be non-empty, and a later Add for the same
	/// key replaces the earlier value.
	/// </summary>
	public class ConfigDataService : IConfigDataService 
	{
		private Dictionary<string,string> entries;
				
		/// <summary>
		/// Constructor
		/// </summary>
		public ConfigDataService ()
		{
			entries = new Dictionary<string, string>();
		}
		
		/// <summary>
		/// Add Key & value to the dictionary of strings.
		/// Should add config values from all sheet manifests with a key like "file.sheet.column".
		/// </summary>
		/// <param name='key'>
		/// Key.
		/// </param>
		/// <param name='value'>
		/// Value.
		/// </param>
		public void Add (string key, string value)
		{
			if (string.IsNullOrEmpty(key)) 
			{
				Debug.LogError("Key cannot be null or empty, sorry.");
				return;
			}
			
			if (entries.ContainsKey(key)) 
			{
				Debug.LogWarning("Overwritting existing entry: " + key);
				entries[key] = value;
			}
			else 
			{
				entries.Add(key, value);
			}
		}

		/// <summary>
		/// Gets the config value stored for the key, or null.
		/// </summary>
		/// <param name='key'>
		/// Key.
		/// </param>
		public string Get(string key)
		{
			// An empty store returns null without logging, so lookups made before loading stay
			// quiet.
			if (entries.Count == 0)
			{
				 return null;
			}

			if (string.IsNullOrEmpty(key)) 
			{
				Debug.LogError("Key cannot be null or empty, sorry.");
				return null;
			}
			
			if (!entries.ContainsKey(key))
			{
				Debug.LogError("String does not exist: " + key);
				return null;
			}
			return entries[key];
		}

		/// <summary>
		/// Missing or empty values give 0; a non-numeric string makes Convert throw.
		/// </summary>
		public float GetFloat(string key)
		{
			string val = Get(key);
			if (!string.IsNullOrEmpty(val))
			{
				return System.Convert.ToSingle(val, System.Globalization.CultureInfo.InvariantCulture);
			}
			return 0.0f;
		}

		/// <summary>
		/// Missing values give false; strings other than true or false make Convert throw.
		/// </summary>
		public bool GetBool(string key)
		{
			string val = Get(key);
			if (!string.IsNullOrEmpty(val))
			{
				return System.Convert.ToBoolean(val);
			}
			return false;
		}

		public void Clear()
		{
			entries.Clear();
		}
	}
}

/*
 * Sends ILog info, warning and error messages to the Unity console at the matching severity. The
 * private constructor leaves Instance as the only way to reach the single shared object.
 */
using UnityEngine;

namespace VIEW.RENRODEX.ACC
{
	public class UnityDebugLog : ILog
	{
		private static UnityDebugLog instance = new UnityDebugLog();
	
		private UnityDebugLog()
		{
	
		}
	
		public static UnityDebugLog Instance { get { return instance; } }
	
		public void Info(string message)
		{
			Debug.Log(message);
		}
		public void Warning(string message)
		{
			Debug.LogWarning(message);
		}
		public void Error(string message)
		{
			Debug.LogError(message);
		}
	}
}

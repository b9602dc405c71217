/*
 * Gives each component type T one shared instance, found in the scene or created on a new
 * GameObject named after the type on first access. Once that instance is destroyed or the
 * application quits, a static flag makes Instance return null for the rest of the run instead of
 * recreating it.
 */
using UnityEngine;


public abstract class ISN_Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T _instance;
	
	/// <summary>
	/// Static fields in a generic class exist once per closed type, so quitting one singleton type
	/// does not block the others.
	/// </summary>
	private static bool applicationIsQuitting = false;
	
	protected ISN_Singleton() { }
	
	/// <summary>
	/// Access singleton instance through this propriety.
	/// </summary>

	[System.Obsolete("instance is deprecated, please use Instance instead.")]
	public static T instance {
		get {
		return Instance;
	}
	}
	
	public static T Instance {
		get {
			
			if(applicationIsQuitting) {
				if(!IOSNativeSettings.Instance.DisablePluginLogs) {
					Debug.Log("[" + typeof(T) + "] is already destroyed. Returning null. Please check HasInstance first before accessing instance in destructor.");
				}
				return null;
			}
			
			// The scene search and creation run only while the cached instance is null, so later
			// calls return the cached object directly.
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(T)) as T;
				
				if (_instance == null) {
					_instance = new GameObject().AddComponent<T>();
					_instance.gameObject.name = _instance.GetType().Name;
				}
			}
			
			return _instance;
		}
	} 
	
	public static bool HasInstance {
		get {
			return !IsDestroyed;
		}
	}
	
	public static bool IsDestroyed {
		get {
			if (_instance == null) {
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// Setting the flag on any destruction, not only at quit, keeps Instance from building a new
	/// object while the scene is torn down.
	/// </summary>
	protected void OnDestroy ()  {
		_instance = null;
		applicationIsQuitting = true;
	}
	
	protected virtual void OnApplicationQuit() {
		_instance = null;
		applicationIsQuitting = true;
	}
}

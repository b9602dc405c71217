using UnityEngine;

/// <summary>
/// Hides the listed objects while this object's z lies outside zCullBoundaries (x is min, y is max)
/// and shows them again once it is back inside.
/// </summary>
public class MapCullCWObjects : MonoBehaviour {
	
	public Transform[] cullObjects;
	public bool cullOn = false;
	
	public Vector2 zCullBoundaries = Vector2.zero;
	
	public bool debugPos = false;
	
	private bool isCulling = false;
	
	
	void Start(){
		// An empty list turns culling off for the whole lifetime.
		if (cullObjects.Length == 0){
			cullOn = false;
		}
	}
	
	
	void Update(){
		
		if (!cullOn){
			return;
		}
		
		if (transform.position.z < zCullBoundaries.x || transform.position.z > zCullBoundaries.y){
			//  then we're out of the camera's view, so start culling
			if (!isCulling){
				foreach(Transform transformItem in cullObjects){
					transformItem.gameObject.SetActive(false);
				}
				isCulling = true;
			}
		} else {
			//  then we're back in the camera's view, so stop culling
			if (isCulling){
				foreach(Transform transformItem in cullObjects){
					transformItem.gameObject.SetActive(true);
				}
				isCulling = false;
			}
		}
		
		if (debugPos){
			Debug.Log(transform.position);
		}
	}
}

using UnityEngine;

/// <summary>
/// Scrolls this cloud left in local space and wraps it between resetBounds.x (left edge) and
/// resetBounds.y (right edge).
/// </summary>
public class mapcloudscroll : MonoBehaviour {

	public float scrollSpeed = 1.0f;
	public float scrollMultiplier = 1.0f;
	
	public Vector2 resetBounds;
	
	
	//  vanilla engine function
	void Start(){
		
		ChangeAllCloudSpeeds();
	}
	
	
	//  this function is used to adjust the speed of each individual cloud
	void ChangeAllCloudSpeeds(){
		
		//  early escape if the multiplier is 1
		if (scrollMultiplier == 1.0f){
			return;
		}
		
		// Every sibling with this script, including this one, has its speed multiplied, so several
		// clouds with a non-1 multiplier compound, e.g. two with 2 make each sibling four times
		// faster.
		foreach(Transform transformObj in transform.parent){
			
			mapcloudscroll scrollScript = transformObj.GetComponent<mapcloudscroll>();
			if (scrollScript != null){
				scrollScript.scrollSpeed = scrollScript.scrollSpeed * scrollMultiplier;
			}
		}
	}
	


	//  vanilla engine function
	void Update(){
		
		//  move the cloud position to the left at a certain speed
		transform.Translate(Vector3.left * scrollSpeed * Time.deltaTime);
		
		// Passing the left edge wraps to the right edge; the second check covers negative speeds
		// moving right.
		if (transform.localPosition.x < resetBounds.x){
			transform.localPosition = new Vector3(resetBounds.y, transform.localPosition.y, transform.localPosition.z);
		}
		
		if (transform.localPosition.x > resetBounds.y){
			transform.localPosition = new Vector3(resetBounds.x, transform.localPosition.y, transform.localPosition.z);
		}
		
	}
}

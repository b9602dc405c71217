using UnityEngine;

/// <summary>
/// Clamps the object's world position each frame to per-axis ranges, where each Vector2 holds the
/// minimum in x and the maximum in y; LateUpdate runs after other movement scripts so their motion
/// is clamped before render.
/// </summary>
public class mapcameralimitdolly : MonoBehaviour {
	
	public bool limitX;
	public Vector2 xLimits;
	public bool limitY;
	public Vector2 yLimits;
	public bool limitZ;
	public Vector2 zLimits;
	
	/// <summary>
	/// Recorded in Start but not read by the clamping.
	/// </summary>
	private Vector3 camStartPosition;
	
	
	//  vanilla engine function
	void Start(){
		//  record the original position
		camStartPosition = transform.position;
	}

	
	//  vanilla engine function
	void LateUpdate(){
		
		//  if no limits are turned on, no need to change the position
		if (!limitX && !limitY && !limitZ){
			return;
		}
		
		//  create an initial position of the current position
		Vector3 finalPos = transform.position;

		//  adjust the x-position based on set limits
		if (limitX){
			// With min above max both checks fire and the max wins, e.g. limits (5,2) at x=3 gives
			// 2.
			if (transform.position.x < xLimits.x){
				
				finalPos.x = xLimits.x;
			}
			if (transform.position.x > xLimits.y){
				
				finalPos.x = xLimits.y;
			}
		}
		
		//  adjust the y-position based on set limits
		if (limitY){
			if (transform.position.y < yLimits.x){
				
				finalPos.y = yLimits.x;
			}
			if (transform.position.y > yLimits.y){
				
				finalPos.y = yLimits.y;
			}
		}
		
		//  adjust the z-position based on set limits
		if (limitZ){
			if (transform.position.z < zLimits.x){
				
				finalPos.z = zLimits.x;
			}
			if (transform.position.z > zLimits.y){
				
				finalPos.z = zLimits.y;
			}
		}
		
		transform.position = finalPos;
	}
}

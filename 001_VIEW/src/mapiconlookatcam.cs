using UnityEngine;

/// <summary>
/// Turns the icon towards the camera only around the enabled axes; enabled axes keep the icon's own
/// coordinate, so the default turns it around the vertical axis only.
/// </summary>
public class mapiconlookatcam : MonoBehaviour {

	public GameObject cam;	
	public float minDistance = 0.01f;
	public bool lookXAxis = false;
	public bool lookYAxis = true;
	public bool lookZAxis = false;
	
	
	
	
	//  vanilla engine function
	void Start(){
		if (cam == null){
			// Falls back to the scene object by this exact name; if none exists the icon never
			// rotates.
			cam = GameObject.Find("3DMapCamera");
		}
	}
	
	
	//  vanilla engine function
	void Update(){
		//  no cam? no look at... sorry cam
		if (cam == null){
			return;
		}
		
		//  early return if this item is off-map
		if (transform.position.z <= cam.transform.position.z){
			return;
		}
		
		//  if we're still too close to our target, don't change the rotation yet
		Vector3 lookTo;
		lookTo = new Vector3();
		lookTo.x = lookXAxis ? transform.position.x : cam.transform.position.x;
		lookTo.y = lookYAxis ? transform.position.y : cam.transform.position.y;
		lookTo.z = lookZAxis ? transform.position.z : cam.transform.position.z;
		
		// Avoids LookAt at near-zero distance, where the direction is undefined.
		if (Vector3.Distance(transform.position, cam.transform.position) > minDistance){
			transform.LookAt(lookTo);
		}
	}
}

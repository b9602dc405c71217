/*
 * Holds a camera pose in this object's local space. GetPosition and GetTarget convert the stored
 * points to world space, GetRotation looks from one to the other, and FOV gives the wanted field
 * of view.
 */
using UnityEngine;

public class FaceCamTarget : MonoBehaviour {
	public Vector3 cameraPosition;
	public Vector3 cameraLookTarget;
	
	public float FOV = 60f;
	
	public Vector3 GetPosition () {
		return transform.TransformPoint (cameraPosition);
	}
	
	public Vector3 GetTarget () {
		return transform.TransformPoint (cameraLookTarget);
	}
	
	public Quaternion GetRotation () {
		return Quaternion.LookRotation (GetTarget () - GetPosition (), Vector3.up);
	}
	
	void OnDrawGizmos() {		
		Gizmos.color = Color.cyan;		
		Gizmos.DrawWireSphere (GetPosition (), 0.1f);		
		Gizmos.color = Color.red;		
		Gizmos.DrawLine (GetPosition (), GetTarget ());
	}

}

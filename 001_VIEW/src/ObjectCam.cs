using UnityEngine;


/// <summary>
/// Orbit camera driven by the mouse around a target point, with scroll zoom.
/// </summary>
public class ObjectCam : MonoBehaviour {
	
	public GameObject target; //Target object that the camera will orbit
	private float xPos; //Horizontal angle
	private float yPos; //Vertical angle
	
	float maxRadius = 1000f; //max camera distance from target
	float minRadius = .75f; //min camera distance
	float radius = 15.0f; //default camera distance
	float rangeOfMotion = 90f; //The difference between the min and max vertical angles the user can orbit
	float centerVerticalAngle = 85f; //The exact middle of the max and min vertical angles the user can orbit
	float centerHorizontalAngle = -90f; //The exact center of the max and min horizontal angles the user can orbit
	float sensitivity = 2f; //Speed at which the player can look around the object when using the mouse
	float zoomSensitivity = .16f; //Speed at which the player can zoom with the mouse
	
	void Start() {
		// Check for a default orbit target. Create one if there is none.
		if (target == null) {
			// The made-up target sits at the parent's origin, so the orbit centers on the parent.
			target = new GameObject();
			target.name = "Look Target";
			target.transform.parent = transform.parent;
			target.transform.localPosition = Vector3.zero;
			target.transform.localRotation = Quaternion.identity;
		}
	}
	
	void Update() {
		// Check Keyboard and Mouse Input
		UserInput();
		// Move and Spin the camera using the Orbit function.
		MoveToOribit();
	}
	
	// User input function.
	// Controls Orbit of the camera
	void UserInput () {
		// Right or left click rotation
		if (Input.GetMouseButton (1) || Input.GetMouseButton (0)) {
			float h = Input.GetAxis ("Mouse X"); // how far did we move the mouse ("Horizontal" also works)
			float v = Input.GetAxis ("Mouse Y"); // how far did we move the mouse ("Vertical" also works)
			// Mouse Y drives xPos, the vertical angle, and Mouse X drives yPos, the horizontal
			// angle; the names are swapped.
			xPos += v * sensitivity;
			yPos += h * sensitivity;
			ClampVerticalAngle ();
			ModHorizontalAngle ();
		}
		
		float zoomSpeed = 1.0f;
		if (Input.GetKey (KeyCode.LeftShift) || Input.GetKey (KeyCode.RightShift)) {
			zoomSpeed *= 2.0f;
		}
		if (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl)) {
			zoomSpeed *= 0.5f;
		}
		float scroll = -Input.GetAxis ("Camera Zoom"); // forward(up) = -1, backwards(down) = 1 (positive change = move away from player)
		// Zoom is proportional to the current radius, so every scroll step changes the distance by
		// the same percentage: 16% of 15 is 2.4.
		radius += radius * scroll * zoomSensitivity * zoomSpeed;
		radius = Mathf.Clamp (radius,minRadius, maxRadius); // set zoom limits
		
		
				
		// rotateSpeed is computed but not used.
		float rotateSpeed = Input.GetAxis ("Vertical");
		if (Input.GetKey (KeyCode.LeftShift) || Input.GetKey (KeyCode.RightShift)) {
			rotateSpeed *= 2.0f;
		}
		if (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl)) {
			rotateSpeed *= 0.5f;
		}
	}
	
	// This function keeps the camera from flipping over
	void ClampVerticalAngle () {
		// rangeOfMotion 90 gives a clamp of plus or minus 45 degrees around centerVerticalAngle.
		float maximum = rangeOfMotion / 2;
		// Clamp - if(xPos > vertical limit & xPos is (clampVal) behind the camera) || if rotated too far forward
		if ((xPos > maximum && xPos < 180f) || xPos <= -180f)
			xPos = maximum;
		
		// Clamp - if(xPos < vertical limit & xPos is (clampVal) behind the camera) || if rotated too far backwards
		if ((xPos < -maximum && xPos > -180f) || xPos >= 180f)
			xPos = -maximum;
	}
	
	// This function wraps the horizontal angle so it will not go outside values that can be represented by a float
	void ModHorizontalAngle() {
		//If the horizontal angle goes over 180, the value becomes 180 - (180 - horizontal angle), negative 180.  When it should swing to positive 180
		if (yPos > 180f) {yPos -= 360f;}; 

		// Keeps yPos in [-180, 180] so the angle does not grow without bound.
		if (yPos < -180f) {yPos += 360f;};	 
	}
	
	// This function orbits the camera about the target object.
	void MoveToOribit() {
		// Default camera position. We do not want to modify this value from the target object
		Vector3 targetCamPos = Vector3.zero;
		
		// Return hArtific rotation calcuated from the horizontal angle
		float range = this.radius; // Distance from the target
		// Spherical coordinates: hRotPrp is the polar angle from +Y. At xPos 0 it is 85 degrees,
		// so the camera sits just above the horizon.
		float hRotRad = (this.centerHorizontalAngle - this.yPos) * Mathf.Deg2Rad; // Convert horizonital angle to Radian
		float hRotPrp = (this.xPos + this.centerVerticalAngle) * Mathf.Deg2Rad; // Angle that counters the artifical rotation inherint with hRot
		
		// Calcluate and set the camera position at the correct location on the surface of a sphere.
		float xDelta = range * Mathf.Cos (hRotRad) * Mathf.Sin (hRotPrp);
		// With yPos 0 and centerHorizontalAngle -90, cos is 0 and sin is -1, so the camera starts
		// on the target's -Z side.
		float zDelta = range * Mathf.Sin (hRotRad) * Mathf.Sin (hRotPrp);
		float yDelta = range * Mathf.Cos (hRotPrp);
		
		// Calculate the new camera rotation based on the horizonital and vertical angles.
		// LookAt cannot be used since that would conflict with the inupt produced by the "Mouse X" axis.
		Vector3 targetRotationDelta = new Vector3 (xDelta, yDelta, zDelta);
		
		// The new position of target positionOffset.
		// Move the new target position to the positionOffset of the target object, or what ever locationOffset is current
		Vector3 newTargetPosition = targetCamPos + targetRotationDelta;
		// The offset is taken in the target's local space, so its rotation and scale change the
		// orbit.
		Vector3 targetWorldPosition = target.transform.TransformPoint(newTargetPosition);
		Vector3 targetLookPosition = target.transform.TransformPoint(targetCamPos);
		
		
		transform.position = targetWorldPosition;
		// Aims at the target's origin each frame after the position is set.
		transform.LookAt(targetLookPosition, Vector3.up);

	}
	
}

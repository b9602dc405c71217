/*
 * Rotates its transform in steps, adding rotateDegStep to the local Euler angles every rotSpeed
 * seconds. The defaults give 30° about z every 0.1 s.
 */
using UnityEngine;


public class RotateSetDegrees : MonoBehaviour {

	float timeToRotate;
	public Vector3 rotateDegStep = new Vector3(0, 0, 30);
	public float rotSpeed = 0.1f;

	void OnEnable () {
		timeToRotate = Time.time + rotSpeed;
	}
	
	void Update() {
			if (Time.time >= timeToRotate) {
				Vector3 currRot = transform.localEulerAngles;
				Vector3 targetRot = currRot + rotateDegStep;
				transform.localEulerAngles = targetRot;
				timeToRotate = Time.time + rotSpeed;
			}
		}
	
}

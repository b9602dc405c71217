/*
 * Orbits a camera at a fixed radius of 4 around a point 1.6 units above CamControl's target, in
 * the target's local space. Each Update adds right-mouse-drag movement to xPos, clamped to ±90,
 * and to yPos, wrapped to -180..180. It then places the camera and aims it at that point.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class ThirdPersonCam : MonoBehaviour
	{
		// flags
		private bool userInputActive = false;

		// script variables
		public Vector3 offset = new Vector3(0, 4, -3);
		public float rotationSpring = 1.0f;
		public float lookSpring = 0.5f;
		public float lookReturn = 1.0f;
		public float maxDistance = 20;

		// cached variables
		private CamControl camControl;
		private GameObject target;

		// offset variables
		public float FOV = 60;
		private float sensitivity = 2.0f;
		private float xPos = 0;
		private float yPos = 0;

		// camera
		private new Camera camera;

		private void Start()
		{
			camera = GetComponentInChildren<Camera>();
			camControl = GetComponent<CamControl>();
		}

		private void Update()
		{
			target = camControl.target;
			UserInput(); // where is the user input?
			MoveToOribit(); // move to orbit
		}

		private void OnEnable()
		{
			if (camera != null)
			{
				camera.fieldOfView = FOV;
			}
		}

		private void UserInput()
		{
			// userInputActive is true only while the right button is held, and LookSpring uses it
			// to decide when the offsets decay.
			if (Input.GetMouseButton(1))
			{
				// Input
				float tempYPos = Input.GetAxis("Mouse X");
				float tempXPos = Input.GetAxis("Mouse Y");

				xPos += tempXPos * sensitivity;
				yPos += tempYPos * sensitivity;

				if (xPos > 90) { xPos = 90; }
				if (xPos < -90) { xPos = -90; }

				if (yPos > 180.0f) { yPos -= 360; }
				if (yPos < -180.0f) { yPos += 360; }
				userInputActive = true;
			}
			else
			{
				userInputActive = false;
			}
		}

		/// <summary>
		/// Jumps straight to the goal when farther than maxDistance, so the following lerp starts
		/// from there.
		/// </summary>
		private void SnapDistance(Vector3 targetPostion)
		{
			// snap if too far away
			if (Vector3.Distance(transform.position, targetPostion) > maxDistance)
			{
				transform.position = targetPostion;
			}
		}

		private void MoveSpring()
		{
			// define rotation
			Quaternion rot = Quaternion.Euler(0.0f, yPos, 0);
			rot *= target.transform.rotation;

			// get target position
			Vector3 targetPosition = target.transform.TransformPoint(offset);
			SnapDistance(targetPosition);

			transform.position = Vector3.Lerp(transform.position, targetPosition, lookSpring * Time.deltaTime);
		}

		private void LookSpring()
		{
			// define rotation
			Quaternion targetRot = target.transform.rotation;
			// The offsets are applied after the target's rotation, so pitch and yaw are relative
			// to the target. Without a drag they decay by lookReturn × deltaTime of the remainder
			// each frame.
			Quaternion orbit = Quaternion.Euler(-xPos, yPos, 0);
			targetRot *= orbit;

			transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, rotationSpring * Time.deltaTime);

			if (!userInputActive) // if no mouse input
			{
				xPos = Mathf.Lerp(xPos, 0.0f, lookReturn * Time.deltaTime);
				yPos = Mathf.Lerp(yPos, 0.0f, lookReturn * Time.deltaTime);
			}
		}

		private void MoveToOribit()
		{
			// polar coordinate based
			float r = 4;
			float t = -yPos * Mathf.Deg2Rad;
			float p = xPos * Mathf.Deg2Rad;
			Vector3 targetOffset = Vector3.up * 1.6f;

			// At xPos 0, p is 0, so the camera sits 4 units straight above the look point. At xPos
			// 90 and yPos 0 it sits 4 units along local +x at the look point's height.
			float x = r * Mathf.Cos(t) * Mathf.Sin(p);
			float z = r * Mathf.Sin(t) * Mathf.Sin(p);
			float y = r * Mathf.Cos(p);

			Vector3 relativePos = new Vector3(x, y, z);

			// offset and trasform to world pos
			Vector3 dirOffset = targetOffset + relativePos;
			Vector3 targetPosition = target.transform.TransformPoint(dirOffset);
			Vector3 lookTarget = target.transform.TransformPoint(targetOffset);

			transform.position = targetPosition;
			transform.LookAt(lookTarget, Vector3.up);
		}
	}
}

/*
 * Keeps a camera on a sphere around a look point on CamControl's target, working in the target's
 * local space. Each Update reads the target, applies the zoom axis to the radius, eases the angle
 * offsets back to zero when no drag is active, then places and aims the camera. Drags arrive from
 * outside through ProcessDrag and ProcessDragEnd. The first drag after a release rebuilds the
 * angles from the camera's current position, so the view does not jump. xPos is the vertical
 * offset in degrees from centerVerticalAngle, and yPos is the horizontal offset from
 * centerHorizontalAngle.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class OrbitalCam : MonoBehaviour
	{
		// flags
		private bool userInputActive = false;

		// cached variables
		private CamControl camControl;
		private GameObject target;

		// script variables
		public float FOV = 60;

		// orbital variables
		public float maxRadius = 1.3f;
		public float minRadius = 0.75f;
		private float radius = 1.3f;
		public float rangeOfMotion = 70;
		public float centerVerticalAngle = 91;
		public float centerHorizontalAngle = -90;

		// clamp and offset variables
		private float sensitivity = 2.0f;
		private float zoomSensitivity = 0.16f;

		private ThirdCamTarget thirdCamTarget;

		// addvance movement
		public float moveSpring = 5.0f;
		public float lookSpring = 5.0f;

		public float moveSpringWhileNavigating = 1.0f;
		public float lookSpringWhileNavigating = 1.0f;

		public float moveSpringWhilePanning = 8.0f;
		public float lookSpringWhilePanning = 8.0f;

		private float xPos = 0;
		private float yPos = 0;
		private bool isTouch = false;

		// camera
		private new Camera camera;

		private bool isNavigating { get { return false; } }
		private bool previouslyNavigating = false;

		// autoreturn
		private Vector3 previousTargetPosition = Vector3.zero;
		private float autoReturnSpring = 4.0f;
		private float autoReturnDistance = 0.5f;
		
		private void Start()
		{
			camera = GetComponentInChildren<Camera>();
			camControl = GetComponent<CamControl>();
			// The editor counts as touch, so mouse drags there skip the touch-ID check in
			// ProcessDrag.
			isTouch = Input.touchSupported || Application.isEditor;
		}

		private void Update()
		{
			target = camControl.target;
			// Fetched every frame so a new target's look point is used at once.
			thirdCamTarget = target.GetComponentInChildren<ThirdCamTarget>(); // set target look point
			
			UserInput();

			if (!userInputActive)
			{
				AutoReturn();
			}

			MoveToOrbit();
		}

		private void OnEnable()
		{
			// The camera is cached in Start, which Unity runs after the first OnEnable, so FOV is
			// applied here on later enables.
			if (camera != null)
			{
				camera.fieldOfView = FOV;
			}
		}

		public void ProcessDragEnd()
		{
			userInputActive = false;
			previousTargetPosition = target.transform.position;
		}

		public void ProcessDrag(Vector2 touchDeltaPosition)
		{
			if ((!isTouch && UICamera.currentTouchID != -2) || camera == null)
			{
				return;
			}

			if (!userInputActive)
			{
				CalculateCurrentPos();
			}

			userInputActive = true;

			// The delta is normalised by screen size and scaled by the field of view. A 96 px
			// horizontal drag on a 1920 px wide 16:9 screen gives 0.05 × 106.7 × 2 ≈ 10.7 degrees
			// added to yPos, and 54 px vertical on 1080 px gives 0.05 × 60 × 2 = 6 degrees added
			// to xPos.
			float mouseVertical = touchDeltaPosition.x / Screen.width;
			float mouseHorizontal = touchDeltaPosition.y / Screen.height;

			float halfV = camera.fieldOfView;
			float halfH = halfV * camera.aspect;

			float tempYPos = mouseHorizontal * halfV * sensitivity;
			float tempXPos = mouseVertical * halfH * sensitivity;

			xPos += tempYPos;
			yPos += tempXPos;
			ClampVerticalAngle();

			ModHorizontalAngle();
		}

		private void CalculateCurrentPos()
		{

			Vector3 targetOffset = Vector3.up * 1.6f;

			if (thirdCamTarget != null)
			{
				targetOffset = thirdCamTarget.cameraLookTarget;
			}

			// calculate angles
			Vector3 relativePos = target.transform.InverseTransformPoint(transform.position);
			Vector3 sub = relativePos - targetOffset;

			float offsetLength = Mathf.Sqrt(sub.x * sub.x + sub.y * sub.y + sub.z * sub.z);

			// This is the inverse of MoveToOrbit: theta is the angle from local up and phi the
			// angle in the x-z plane. Before clamping, MoveToOrbit's t equals phi and p equals
			// theta, so the camera stays where it was.
			float theta = Mathf.Acos(sub.y / offsetLength) * Mathf.Rad2Deg;
			float phi = Mathf.Atan2(sub.z, sub.x) * Mathf.Rad2Deg;

			xPos = theta - centerVerticalAngle;
			yPos = -phi + centerHorizontalAngle;

			ClampVerticalAngle();
			ModHorizontalAngle();
			previouslyNavigating = false;
		}

		private void UserInput()
		{
			float delta = -Input.GetAxis("Camera Zoom");
			// The zoom axis is inverted and scaled, so an axis value of 1 shrinks the radius by
			// 0.16 before the limits apply.
			radius += delta * zoomSensitivity;
			radius = Mathf.Clamp(radius, minRadius, maxRadius);
		}

		private void AutoReturn()
		{
			// previousTargetPosition is set at drag end. Each frame covers deltaTime × 4 of the
			// remaining offset, about 6.7% at 60 fps, so 30 degrees becomes about 28.
			if (Vector3.Distance(target.transform.position, previousTargetPosition) > autoReturnDistance)
			{
				if (xPos != 0)
				{
					xPos = Mathf.Lerp(xPos, 0, Time.deltaTime * autoReturnSpring);
				}

				if (yPos != 0)
				{
					yPos = Mathf.Lerp(yPos, 0, Time.deltaTime * autoReturnSpring);
				}
			}
		}

		private void ClampVerticalAngle()
		{
			float halfRange = rangeOfMotion / 2.0f;
			// With rangeOfMotion 70 the limit is 35, so 50 becomes 35 and -40 becomes -35. Values
			// at or beyond ±180 snap to the opposite limit.
			if ((xPos > halfRange && xPos < 180.0f) || xPos <= -180.0f)
			{
				xPos = halfRange;
			}

			if ((xPos < -halfRange && xPos > -180.0f) || xPos >= 180.0f)
			{
				xPos = -halfRange;
			}
		}

		private void ModHorizontalAngle()
		{
			if (yPos > 180.0f)
			{
				yPos -= 360.0f;
			}

			if (yPos < -180.0f)
			{
				yPos += 360.0f;
			}
		}

		private void MoveToOrbit()
		{
			Vector3 targetOffset = Vector3.up * 1.6f;

			if (thirdCamTarget != null) // handling 3rd person
			{
				targetOffset = thirdCamTarget.cameraLookTarget;
			}


			// convert from polar to euclidean
			float tmpRadius = radius;

			float t = (centerHorizontalAngle - yPos) * Mathf.Deg2Rad;
			float p = (xPos + centerVerticalAngle) * Mathf.Deg2Rad;

			// At zero offsets t is -90° and p is 91°, so with radius 1.3 the camera sits about 1.3
			// units along local -z and 0.02 below the look point.
			float x = tmpRadius * Mathf.Cos(t) * Mathf.Sin(p);
			float z = tmpRadius * Mathf.Sin(t) * Mathf.Sin(p);
			float y = tmpRadius * Mathf.Cos(p);

			Vector3 relativePos = new Vector3(x, y, z);

			// offset and trasform to world pos
			Vector3 dirOffset = targetOffset + relativePos;
			Vector3 tempTargetPosition = target.transform.TransformPoint(dirOffset);
			Vector3 lookTarget = target.transform.TransformPoint(targetOffset);

			if (isNavigating || previouslyNavigating)
			{
				tempTargetPosition = Vector3.Lerp(transform.position, tempTargetPosition, moveSpringWhileNavigating * Time.deltaTime);
			}

			if (isNavigating)
			{
				previouslyNavigating = true;
			}

			Quaternion rot = Quaternion.LookRotation(lookTarget - tempTargetPosition);
			transform.position = tempTargetPosition;
			transform.rotation = rot;
		}
	}
}

/*
 * Each Update eases the camera's position toward CamControl's camPosition plus offset at rate
 * lookSpring, and its rotation toward camRotation at rate rotationSpring. CamControl must be on
 * the same object.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class StationaryCam : MonoBehaviour
	{
		// cached variables
		private CamControl camControl;
		private Vector3 target;
		private Quaternion lookAt;

		// target locations
		private ThirdCamTarget thirdCamTarget;
		private FaceCamTarget faceCamTarget;

		// script variables
		public float FOV = 60;
		public float rotationSpring = 1f;
		public float lookSpring = 1f;

		// movement and rotation parameters
		public Vector3 offset = new Vector3(0, 0, 0);
	
		// camera
		private new Camera camera;

		private void OnEnable()
		{
			camera = GetComponentInChildren<Camera>();
			camera.fieldOfView = FOV;
		}

		private void Start()
		{
			camControl = GetComponent<CamControl>();
		}

		private void Update()
		{
			target = camControl.camPosition;
			lookAt = camControl.camRotation;

			MoveSpring(); // move
			LookSpring(); // look
		}

		private void MoveSpring()
		{
			// get target position and offset
			transform.position = Vector3.Lerp(transform.position, target + offset, lookSpring * Time.deltaTime);
		}

		private void LookSpring()
		{
			// Covers rotationSpring × deltaTime of the remaining angle per frame, about 1.7% at 60
			// fps with the default 1, so the rotation eases out at a rate that depends on frame
			// rate.
			transform.rotation = Quaternion.Slerp(transform.rotation, lookAt, rotationSpring * Time.deltaTime);
		}
	}
}

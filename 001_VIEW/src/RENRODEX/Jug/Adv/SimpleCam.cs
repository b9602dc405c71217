using UnityEngine;
using System.Collections;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class SimpleCam : MonoBehaviour
	{
		// cached variables
		private CamControl camControl;
		private Vector3 target;
		private GameObject lookAt;

		// target locations
		private ThirdCamTarget thirdCamTarget;
		private FaceCamTarget faceCamTarget;

		// script variables
		public float FOV = 60;
		public float rotationSpring = 1f;
		public float moveSpring = 4f;

		// movement and rotation parameters
		private bool isSlerping = false;
		private bool newTarget = false;
		public Vector3 offset = new Vector3(0, 0, 0);
		[Range(0.0f, 1.0f)] public float lookAtClamp = 0.25f;

		// camera
		private new Camera camera;

		private void OnEnable()
		{
			camera = GetComponentInChildren<Camera>();
			camera.fieldOfView = FOV;
			isSlerping = false;
		}

		private void OnDisable()
		{
			StopAllCoroutines();
			lookAt = null;
		}

		private void Start()
		{
			camControl = GetComponent<CamControl>();
		}

		private void Update()
		{
			// Compared before lookAt is overwritten; a target change stays flagged until a look
			// transition starts.
			newTarget = (newTarget || lookAt != camControl.target) ? true : false;
			target = camControl.camPosition;
			lookAt = camControl.target;

			// is there a specific target associated with this target gameobject?
			thirdCamTarget = lookAt.GetComponentInChildren<ThirdCamTarget>();
			faceCamTarget = lookAt.GetComponentInChildren<FaceCamTarget>();

			MoveSpring(); // move
			// While a slerp runs a new target waits, and is looked at once the slerp ends.
			if (newTarget && !isSlerping) // new target?
			{
				newTarget = false;
				StartLookSpring(); // look
			}
		}

		private void MoveSpring()
		{
			// get target position and offset
			transform.position = Vector3.Lerp(transform.position, target + offset, moveSpring * Time.deltaTime);
		}

		private void StartLookSpring()
		{
			// get target position and offset
			Vector3 targetPosition = lookAt.transform.position;

			if (faceCamTarget != null)
			{
				targetPosition = lookAt.transform.TransformPoint(faceCamTarget.cameraLookTarget);
			}
			else if (thirdCamTarget != null)
			{
				targetPosition = lookAt.transform.TransformPoint(thirdCamTarget.cameraLookTarget);
			}

			// define rotation
			Quaternion targetRot = Quaternion.LookRotation(targetPosition - transform.position, Vector3.up);

			// starset transition rotation
			Quaternion transisitonRot = Quaternion.Slerp(camControl.camRotation, targetRot, lookAtClamp);
			StartCoroutine(RunLoopSpring(transisitonRot)); // do spring
		}

		private IEnumerator RunLoopSpring(Quaternion targetRot)
		{
			isSlerping = true;
			float startT = Time.time;

			do
			{
				// norm grows past 1 after rotationSpring seconds, and Slerp clamps it, so the loop
				// ends with an exact match.
				float norm = (Time.time - startT) / rotationSpring;
				transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, norm);
				yield return null;
			}
			while (transform.rotation != targetRot);
			isSlerping = false;
		}
	}
}

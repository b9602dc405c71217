/*
 * Trails CamControl's target each Update. The base point is the FaceCamTarget camera position if
 * one exists, else the ThirdCamTarget look target, else the target's origin. Stored points are
 * read in the target's own space. The offset is added in the target's axes and the position lerps
 * there, while the rotation slerps toward the matching look point. The components are looked up
 * every frame, so an actor switch takes effect at once.
 */
using UnityEngine;

namespace VIEW {
	namespace RENRODEX {
		namespace Jug {
			namespace Adv {
				public class FollowCam : MonoBehaviour {
					CamControl camControl;
					GameObject target;
					GameObject lookAt;
					ThirdCamTarget thirdCamTarget;
					FaceCamTarget faceCamTarget;
					
					public float rotationSpring = 1.0f;
					public float lookSpring = 1.0f;
					
					public Vector3 offset = new Vector3(0,0.2f,-1.5f);
					
					void Start () {
						camControl = GetComponent<CamControl> ();
					}
					
					void Update () {
						target = camControl.target;
						lookAt = camControl.target;
						thirdCamTarget = target.GetComponentInChildren<ThirdCamTarget> ();
						faceCamTarget = target.GetComponentInChildren<FaceCamTarget> ();
						
						MoveSpring ();
						LookSpring ();
					}
					
					void MoveSpring () {
						Vector3 position = target.transform.position;
						
						if (faceCamTarget != null) {
							position = target.transform.TransformPoint (faceCamTarget.cameraPosition);
						} else if (thirdCamTarget != null) {
							// With only a ThirdCamTarget, the base is its look target, the same
							// point the view aims at.
							position = target.transform.TransformPoint (thirdCamTarget.cameraLookTarget);
						}
						
						// The defaults put the camera 1.5 behind and 0.2 above the base point.
						Vector3 localGoal = position + (target.transform.forward * offset.z + target.transform.up * offset.y + target.transform.right * offset.x);
						
						transform.position = Vector3.Lerp (transform.position, localGoal, lookSpring * Time.deltaTime);
					}
					
					void LookSpring () {
						
						Vector3 lookAtPos = Vector3.zero;
						
						if (lookAt != null) {
							lookAtPos = lookAt.transform.position;
						}
						
						if (faceCamTarget != null) {
							lookAtPos = target.transform.TransformPoint (faceCamTarget.cameraLookTarget);
						} else if (thirdCamTarget != null) {
							lookAtPos = target.transform.TransformPoint (thirdCamTarget.cameraLookTarget);
						}
						
						Quaternion lookAtRot = target.transform.rotation;
					
						if (lookAt != null) {
							lookAtRot = Quaternion.LookRotation (lookAtPos - transform.position, Vector3.up);
						}
						
						
						transform.rotation = Quaternion.Slerp (transform.rotation, lookAtRot, rotationSpring * Time.deltaTime);
					}
				}
			}
		}
	}
}

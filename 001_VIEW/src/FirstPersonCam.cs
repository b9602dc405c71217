/*
 * Each Update reads CamControl's target and eases the camera toward a point at offset (by default
 * 1.6 up) in the target's local axes. At the same time it slerps the rotation to face the target's
 * position. Both easings scale by deltaTime, so spring 1 closes about one frame's deltaTime of the
 * gap per frame.
 */
using UnityEngine;

namespace VIEW {
	namespace RENRODEX {
		namespace Jug {
			namespace Adv {
				public class FirstPersonCam : MonoBehaviour {
					CamControl camControl;
					GameObject target;
					GameObject lookAt;
					
					public float rotationSpring = 1.0f;
					public float lookSpring = 1.0f;
					
					public Vector3 offset = new Vector3(0,1.6f,0f);
					
					void Start () {
						camControl = GetComponent<CamControl> ();
					}
					
					void Update () {
						target = camControl.target;
						lookAt = camControl.target;
						
						MoveSpring ();
						LookSpring ();
					}
					
					void MoveSpring () {
						Vector3 localGoal = target.transform.position + (target.transform.forward * offset.z + target.transform.up * offset.y + target.transform.right * offset.x);
						
						// Position eases with lookSpring; rotationSpring drives only the turn.
						transform.position = Vector3.Lerp (transform.position, localGoal, lookSpring * Time.deltaTime);
					}
					
					void LookSpring () {
						Quaternion lookAtRot = target.transform.rotation ;
						if (lookAt != null) {
							lookAtRot = Quaternion.LookRotation (lookAt.transform.position - transform.position, Vector3.up);
						}
						
						transform.rotation = Quaternion.Slerp (transform.rotation, lookAtRot, rotationSpring * Time.deltaTime);
					}
				}
			}
		}
	}
}

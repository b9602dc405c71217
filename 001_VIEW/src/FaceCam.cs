/*
 * Eases the camera toward a view of a character's face. CamControl calls LookAt with the character
 * and a look offset, and LookAt caches any FaceCamTarget on it. Each Update eases FOV, position
 * and rotation toward goals. With a FaceCamTarget, the goals are its FOV and pose, with the turn
 * shifted so the face sits at faceScreenPosition. Without one, they are a fixed offset in the
 * character's axes and the FOV field.
 */
using UnityEngine;

namespace VIEW {
	namespace RENRODEX {
		namespace Jug {
			namespace Adv {
				public class FaceCam : MonoBehaviour {
					CamControl camControl;
					GameObject lookAt;
					FaceCamTarget lookAtTarget;
					Vector3 lookOffset;
					
					public float rotationSpring = 1.0f;
					public float lookSpring = 1.0f;
					public float FOVSpring = 1.0f;
					public Vector3 offset = new Vector3(0f, 1.6f, 0.75f);
					
					public float FOV = 60f;
					
					public Vector2 faceScreenPosition = new Vector2(0,0);
					
					Camera cam;
					
					void Start () {
						cam = GetComponentInChildren<Camera> ();
					}
					
					void Update () {
						FieldOfView ();				
						MoveSpring ();
						LookSpring ();
					}
					
					void FieldOfView () {
						if (lookAtTarget != null) {
							if (cam.fieldOfView != lookAtTarget.FOV) {
								// Lerp by spring times deltaTime: spring 1 at 0.02 s per frame
								// closes 2% of the remaining gap each frame.
								cam.fieldOfView = Mathf.Lerp (cam.fieldOfView, lookAtTarget.FOV, FOVSpring * Time.deltaTime);
							}
						} else {
							if (cam.fieldOfView != FOV) {
								cam.fieldOfView = FOV;
							}
						}
					}
					
					void MoveSpring () {
						if (lookAt != null) {
							Vector3 targetPos;
							
							if (lookAtTarget != null) {						
								targetPos = lookAtTarget.GetPosition ();						
							} else {
								// The defaults place the camera 0.75 ahead of and 1.6 above the
								// character, in its own axes.
								targetPos = lookAt.transform.position + (lookAt.transform.forward * offset.z + lookAt.transform.up * offset.y + lookAt.transform.right * offset.x);
							}
							
							
							transform.position = Vector3.Lerp (transform.position, targetPos, lookSpring * Time.deltaTime);
						}
					}
					
					void LookSpring () {
						if (lookAt != null) {					
							Quaternion newRotation;
							
							if (lookAtTarget != null) {
								newRotation = lookAtTarget.GetRotation ();
								
								//apply face target position offsets
								//Calculate screen to camera space rotation from face target screen position and normalized
								Vector3[] nearClipCorners = NGUITools.GetWorldCorners (cam, cam.nearClipPlane);
								// The edges from corner 0 to corner 1 and from 0 to 3 give the
								// near plane's height and width.
								Vector3 yAxis = nearClipCorners [1] - nearClipCorners [0];
								Vector3 xAxis = nearClipCorners [3] - nearClipCorners [0];

								float yLength = yAxis.magnitude;
								float xLength = xAxis.magnitude;

								float nearClip = cam.nearClipPlane;

								Vector3 center = new Vector3 (0, 0, nearClip);
								// faceScreenPosition scales the full width and height, so (0.5,0)
								// reaches the right edge with (0,0) at the centre.
								Vector3 point = new Vector3 (xLength * faceScreenPosition.x, yLength * faceScreenPosition.y, nearClip);

								Quaternion targetRotationOffset = Quaternion.FromToRotation (point.normalized, center.normalized);

								// The offset maps that screen point onto forward, so the target's
								// look direction appears at that screen point; (0,0) adds no turn.
								newRotation = newRotation * targetRotationOffset; 
							} else {
								// lookOffset is an offset from the character (CamControl gives its
								// look height), so the look runs from the camera's offset to it.
								newRotation = Quaternion.LookRotation (lookOffset - (lookAt.transform.forward * offset.z + lookAt.transform.up * offset.y + lookAt.transform.right * offset.x), Vector3.up);
							}
							
							
							transform.rotation = Quaternion.Slerp (transform.rotation, newRotation, rotationSpring * Time.deltaTime);
						}
					}
					
					public void LookAt (GameObject gameObject, Vector3 lookPoint) {
						lookAt = gameObject;
						// Searches the object and its children; a null result selects the offset
						// fallback.
						lookAtTarget = gameObject.GetComponentInChildren<FaceCamTarget> ();
						lookOffset = lookPoint;
					}
				}
			}
		}
	}
}

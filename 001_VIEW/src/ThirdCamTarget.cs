/*
 * Local-space camera look point, converted to world space and drawn as a cyan gizmo.
 */
using UnityEngine;

public class ThirdCamTarget : MonoBehaviour
{
	public Vector3 cameraLookTarget;

	public Vector3 GetTarget() {
		return transform.TransformPoint(cameraLookTarget);
	}

	void OnDrawGizmosSelected() {
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(GetTarget(), 0.1f);
	}
}

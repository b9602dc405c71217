/*
 * Draws a 0.25-radius sphere gizmo at the object, tinted by GetColor, with a green arrow at the
 * sphere's top. When no ArtCodeContract is present it draws the error marker instead.
 */
using UnityEngine;

namespace VIEW.RENRODEX.ACC
{
	public class GizmoStandard : GizmoBase
	{
		void OnDrawGizmos()
		{
			if (!enabled)
				return;

			if (artCodeContract == null)
				artCodeContract = GetComponent<ArtCodeContract>();

			if (artCodeContract != null)
			{
				Gizmos.color = GetColor();

				float radius = 0.25f;
				Gizmos.DrawSphere(transform.position, radius);

				Gizmos.color = Color.green;
				// The lift uses world Vector3.up rather than transform.up, so the arrow stays at
				// the sphere's top even when the object is tilted.
				DrawGizmoArrow(transform.position + Vector3.up * radius + transform.forward, transform.position + Vector3.up * radius, transform.right, 0.1f);
			}
			else
			{
				DrawError(transform.position, 0.25f);
			}
		}
	}
}

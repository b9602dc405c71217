/*
 * Draws a small 0.07-radius sphere at the object, tinted by GetColor, or the error marker when no
 * ArtCodeContract is present.
 */
using UnityEngine;

namespace VIEW.RENRODEX.ACC
{
	public class GizmoLabel : GizmoBase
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

				float radius = 0.07f;
				Gizmos.DrawSphere(transform.position, radius);
			}
			else
			{
				DrawError(transform.position, 0.25f);
			}
		}
	}
}

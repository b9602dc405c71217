/*
 * Draws an editor gizmo of three stacked spheres standing on the object's origin, tinted by
 * GetColor, plus a green arrow between the origin and a point one unit along its forward axis. If
 * no ArtCodeContract is cached or found on the object, an error marker is drawn instead.
 */
using UnityEngine;

namespace VIEW.RENRODEX.ACC
{
	public class GizmoHuman : GizmoBase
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
				DrawSnowman();

				Gizmos.color = Color.green;
				DrawGizmoArrow(transform.position + transform.forward, transform.position, transform.right, 0.1f);
			}
			else
			{
				DrawError(transform.position, 0.25f);
			}
		}

		void DrawSnowman()
		{
			float ySoFar = 0;
			float radius = 0.5f;

			// Legs
			Gizmos.DrawSphere(transform.position + transform.up * (radius + ySoFar), radius);

			// Each sphere rests on the previous one, with an overlap because the step is 1.75
			// radii rather than 2: legs centre at 0.5, then ySoFar becomes 0.875 and the torso
			// centre sits at 1.205, then ySoFar becomes 1.4525 and the head centre sits at 1.7025.
			ySoFar += (radius * 1.75f);
			radius = 0.33f;

			// Torso
			Gizmos.DrawSphere(transform.position + transform.up * (radius + ySoFar), radius);

			ySoFar += (radius * 1.75f);
			radius = 0.25f;

			// Head
			Gizmos.DrawSphere(transform.position + transform.up * (radius + ySoFar), radius);
		}
	}
}

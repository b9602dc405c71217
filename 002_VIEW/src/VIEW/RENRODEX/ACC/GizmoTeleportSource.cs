/*
 * Draws the object's BoxCollider as a half-transparent cube in the contract's colour, or the error
 * marker when no ArtCodeContract is present.
 */
using UnityEngine;

namespace VIEW.RENRODEX.ACC
{
	public class GizmoTeleportSource : GizmoBase
	{
		void OnDrawGizmos()
		{
			if (!enabled)
				return;


			if (artCodeContract == null)
				artCodeContract = GetComponent<ArtCodeContract>();

			if (artCodeContract != null)
			{
				Color color = GetColor();
				color.a = 0.5f;
				Gizmos.color = color;

				BoxCollider col = GetComponent<Collider>() as BoxCollider;
				// With this matrix, the collider's centre and size are used in local space, so the
				// cube follows the object's position, rotation and scale.
				Gizmos.matrix = transform.localToWorldMatrix;

				// If the collider is missing or is not a BoxCollider, the cast yields null and
				// nothing is drawn.
				if (col != null)
				{
					Gizmos.DrawCube(col.center, col.size);
				}
			}
			else
			{
				DrawError(transform.position, 0.25f);
			}
		}
	}
}

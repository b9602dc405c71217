/*
 * Forwards each render callback for this tile, along with the current camera, to a WaterBase. The
 * WaterBase is looked up on the parent, or on the tile itself when it has no parent.
 */
using UnityEngine;

namespace VacuumShaders.CurvedWorld.Water
{
	[AddComponentMenu("VacuumShaders/Curved World/Water/WaterTile")]
	[ExecuteInEditMode]
	public class WaterTile : MonoBehaviour
	{			
		public WaterBase waterBase;

		public void Start()
		{
			AcquireComponents();
		}

		void AcquireComponents()
		{
			// A WaterBase assigned in the inspector is kept; the lookup runs only when the field
			// is unset.
			if (!waterBase)
			{
				if (transform.parent)
					waterBase = transform.parent.GetComponent<WaterBase>();
				else
					waterBase = transform.GetComponent<WaterBase>();
			}
		}

		public void OnWillRenderObject()
		{
			// If no WaterBase was found, rendering proceeds without notifying anything.
			if (waterBase)
				waterBase.WaterTileBeingRendered(transform, Camera.current);
		}
	}
}

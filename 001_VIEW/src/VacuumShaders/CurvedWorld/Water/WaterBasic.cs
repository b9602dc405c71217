/*
 * Runs every frame, including in the editor, to scroll a water material's wave offset using time,
 * wave speed and wave scale. Each offset component is wrapped into the range 0 to 1.
 */
using UnityEngine;

namespace VacuumShaders.CurvedWorld.Water
{
	[AddComponentMenu("VacuumShaders/Curved World/Water/WaterBasic")]
	[ExecuteInEditMode]
	public class WaterBasic : MonoBehaviour
	{
		/// <summary>
		/// Because this writes to sharedMaterial, every renderer using that material sees the
		/// change.
		/// </summary>
		private void Update()
		{
			Renderer r = GetComponent<Renderer>();
			if (!r)
				return;

			Material mat = r.sharedMaterial;
			if (!mat)
				return;

			Vector4 waveSpeed = mat.GetVector("WaveSpeed");
			float waveScale = mat.GetFloat("_WaveScale");
	
			// Dividing by 20 slows the scroll: at 40 seconds, t is 2.
			float t = Time.time / 20.0f;
		
			Vector4 offsetVector = waveSpeed * (t * waveScale);
			// Mathf.Repeat wraps each component, so 2.3 becomes 0.3, which keeps the offsets small
			// as time grows.
			Vector4 offsetNormalScaled = new Vector4(Mathf.Repeat(offsetVector.x, 1.0f), Mathf.Repeat(offsetVector.y, 1.0f), Mathf.Repeat(offsetVector.z, 1.0f), Mathf.Repeat(offsetVector.w, 1.0f));		
		
			mat.SetVector("_WaveOffset", offsetNormalScaled);
		}
	}
}

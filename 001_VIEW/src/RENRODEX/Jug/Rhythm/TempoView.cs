/*
 * Draws a brief 3D bar along the stream, from the current time's position to a judged moment's
 * position, coloured from green to red by timing error. The bar then fades out over fade seconds
 * of model time.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	
	public class TempoView : View
	{
		
		public GameObject indicator;
		
		[Inject]public IRhythmModel model { get; set; }
		
		[Inject]
		public IStreamModel streamModel { get; set; }
		
		private double startTime = 0f;
		private Material mat;
		public float fade = 1f;
		
		private Color Bad = new Color(1, 0, 0);
		private Color Good = new Color(0, 1, 0);
		
		public void init () {
			mat = indicator.GetComponentInChildren<MeshRenderer>().material;
			indicator.SetActive(false);
		}

		private void Update () {
			// A negative diff means model time moved back before the bar was drawn; in that case,
			// or past the fade, the bar is hidden.
			double diff = model.time - startTime;
			if ( diff < 0 || diff > fade ) {
				if ( indicator.activeSelf ) {
					indicator.SetActive(false);
					return;
				}
			}
			if ( indicator.activeSelf ) {
				// Alpha follows 1 - r³ with r = diff/fade, so the bar stays solid early and drops
				// off late: at r = 0.5, alpha is 0.875.
				float faderatio = (float)(diff/fade);
				Color a = mat.color;
				faderatio *= faderatio*faderatio;
				float val = 1f - faderatio;
				a.a = val;
				mat.color = a;
				return;
			}
		}

		public void DisplayTempo (double time) {
			Vector3 origin;
			streamModel.GetPosition(model.time, out origin);
			Vector3 mod;
			streamModel.GetPosition(time, out mod);
			
			// Error is the offset in units of half the hit window, capped at 1: 0.1 seconds off
			// with a hit window of 0.4 gives 0.5.
			float error = Mathf.Abs((float)((time - model.time)/(model.hitWindow/2)));
			if ( error > 1 ) error = 1;
			
			DrawIndication(origin, mod, error);
		}

		private void DrawIndication (Vector3 a, Vector3 b, float error) {
			
			Vector3 diff = b-a;
			
			indicator.transform.position = a;

			// The bar points from a to b and is stretched along its local z by the distance
			// between the two points.
			indicator.transform.LookAt (b);
			
			float scale = diff.magnitude;
			
			indicator.transform.localScale = new Vector3(1, 1, scale);
			
			// Squaring keeps small errors green: error 0.5 becomes 0.25, giving 25% red and 75%
			// green.
			error *= error;
			
			mat.color = Bad*error + Good*(1-error);
			
			startTime = model.time;
			
			indicator.SetActive(true);
		}
	}
}

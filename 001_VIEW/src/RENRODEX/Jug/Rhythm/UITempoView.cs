/*
 * Shows timing feedback on an NGUI texture through shader parameters. DisplayTempo sets a band
 * from the texture's middle to the judged moment's projected height, coloured by timing error, and
 * Update fades it through _Blend over fade seconds of model time. ClearInitial hides the band once
 * NGUI has created the draw call's material.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	
	public class UITempoView : View
	{
		
		public UITexture indicator;
		
		[Inject]public IRhythmModel model { get; set; }
		
		[Inject]
		public IStreamModel streamModel { get; set; }
		
		private double startTime = 0f;
		private Material mat;
		public float fade = 1f;
		
		private bool visible = false;
		private bool cleared = false;
		
		private Color Bad = new Color(1, 0, 0);
		private Color Good = new Color(0, 1, 0);
		
		public void init () {
		}

		private void Update () {
			
			ClearInitial();
			
			double diff = model.time - startTime;
			// The band is hidden when model time moved back before it was drawn, or once the fade
			// has passed while it is showing.
			if ( diff < 0 || ( diff > fade && visible)) {
				indicator.drawCall.dynamicMaterial.SetFloat("_Blend", 0);
				visible = false;
			}
			else if ( visible ) {
				float faderatio = (float)(diff/fade);
				// Same curve as the 3D tempo bar: _Blend = 1 - r³ with r = diff/fade.
				faderatio *= faderatio*faderatio;
				float val = 1f - faderatio;
				indicator.drawCall.dynamicMaterial.SetFloat("_Blend", val);
			}
		}
		
		private void ClearInitial () {
			// because it is a shader blend and not a color, it starts out fully visible
			if ( !cleared && indicator.drawCall != null && indicator.drawCall.dynamicMaterial != null ) {
				indicator.drawCall.dynamicMaterial.SetFloat("_Blend", 0);
				cleared = true;
			}
		}

		public void DisplayTempo (double time) {
			
			float off = (float)((time - model.time)/(model.hitWindow/2));
			float error = Mathf.Abs(off);
			if ( error > 1 ) error = 1;
			
			off = off/2f + 0.5f;
			
			off = Mathf.Clamp(off, 0, 1);
			
			float entry = GetUVEndPoint (time);
			
			DrawIndication(error, entry);
		}
		
		/// <summary>
		/// The stream position at the given time is projected with the main camera. Its viewport y
		/// is remapped to -1..1 and then expressed relative to the widget's bottom (corners[0]) and
		/// top (corners[1]): with the widget spanning -1..1, viewport y 0.75 gives 0.75.
		/// </summary>
		private float GetUVEndPoint (double time) {
			Vector3 mods;
			streamModel.GetPosition(time, out mods);
			
			Vector3 viewPort = Camera.main.WorldToViewportPoint(mods);
			
			float y = viewPort.y*2-1;
			
			Vector3[] worldCorners = indicator.worldCorners;
			
			float UVpoint = (y-worldCorners[0].y)/(worldCorners[1].y-worldCorners[0].y);
			
			return UVpoint;
		}

		private void DrawIndication (float error, float offset) {
			
			// _Upper stays at or above _Lower, so the band always runs from the midpoint 0.5
			// toward the moment: offset 0.75 gives 0.5 to 0.75, and offset 0.2 gives 0.2 to 0.5.
			if ( offset > 0.5f ) {
				indicator.drawCall.dynamicMaterial.SetFloat("_Upper", offset);
				indicator.drawCall.dynamicMaterial.SetFloat("_Lower", 0.5f);
			}
			else {
				indicator.drawCall.dynamicMaterial.SetFloat("_Upper", 0.5f);
				indicator.drawCall.dynamicMaterial.SetFloat("_Lower", offset);
			}
			
			indicator.drawCall.dynamicMaterial.SetFloat("_Blend", 1);
			
			// The colour mixes linearly by error, without the squaring used in the 3D tempo view.
			indicator.drawCall.dynamicMaterial.SetColor("_Color", Bad*error + Good*(1-error));
			
			startTime = model.time;
			
			visible = true;
		}
	}
}

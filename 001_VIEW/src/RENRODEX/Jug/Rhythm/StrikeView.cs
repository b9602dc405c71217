/*
 * Flashes a UI sprite briefly after a strike or a miss. Strike and Miss turn the sprite on and
 * restart a countdown, and Update fades the sprite from the chosen colour to transparent before
 * turning it off again.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Jug.Rhythm;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class StrikeView : View {
		
		private float timer = 0f;
		public UISprite sprite;
		private bool strike = false;
		/// <summary>
		/// Length of the flash in seconds; timer counts down from this value.
		/// </summary>
		private float strikeFade = .3f;
		private Color orig = new Color(0f, 0f, 0f, 0f);
		private Color strikeColor = new Color(.7f, 0f, 0f, 1f);
		private Color missColor = new Color(.4f, .4f, .4f, 1f);
		
		public void init () {
			timer = 0;
			if ( sprite == null ) Debug.LogError("Must provide a UISprite to "+GetType());
		}
		
		private void Update () {
			if ( sprite != null ) {
				if ( timer > 0 ) {
					Color color = strike ? strikeColor : missColor;
					// t runs from 1 down to 0, so the colour blends from the flash colour to
					// transparent: at timer 0.15, t is 0.5 and a strike shows (0.35, 0, 0, 0.5).
					float t = timer / strikeFade;
					sprite.color = t*color + (1-t)*orig;
					timer -= Time.deltaTime;
				}
				else if ( sprite.gameObject.activeSelf ) {
					sprite.color = orig;
					NGUITools.SetActive(sprite.gameObject, false);
				}
			}
		}
		
		public void Strike () {
			NGUITools.SetActive(sprite.gameObject, true);
			timer = strikeFade;
			strike = true;
		}
		
		public void Miss () {
			NGUITools.SetActive(sprite.gameObject, true);
			timer = strikeFade;
			strike = false;
		}
		
	}
	
}

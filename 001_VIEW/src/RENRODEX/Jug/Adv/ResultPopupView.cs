/*
 * Confirm popup that shows a reward's icon and amount and closes itself after lifetime seconds.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv {
	public class ResultPopupView : ConfirmView {
		
		public UITexture icon;
		public UILabel count;

		public float lifetime = 3f;
		
		private float timer = 0f;
		
		private string iconUrl;

		public override void init() {
			base.init();
			
			// The icon URL comes from SetParams, so the download happens only if parameters were
			// set before init.
			if (iconUrl != null) {
				DownloadImage(iconUrl, icon);	
			}
		}
		
		public override void SetParams(System.Object parameters) {
			base.SetParams(parameters);
			
			ResultPopupParameters popupParams = parameters as ResultPopupParameters;
			if (popupParams != null) {
				ResourceRequirement reward = popupParams.reward;
				if (reward != null) {
					iconUrl = reward.vo.iconURL;
					count.text = "" + reward.amount;
				}							
			}
		}

		public override void Update() {
			// Close runs once, on the frame the timer reaches lifetime; with the default of 3,
			// that is about three seconds in. A lifetime of 0 or less never closes the popup here.
			if (timer < lifetime) {
				timer += Time.deltaTime;
				if (timer >= lifetime) {
					Close();
				}
			}
			base.Update();
		}
	}
}

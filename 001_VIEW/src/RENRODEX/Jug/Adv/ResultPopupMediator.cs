/*
 * Hooks the result popup view into the shared confirm mediator logic by passing it to the base
 * register and remove methods.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Adv {
	public class ResultPopupMediator : ConfirmBaseMediator {
		
		[Inject]
		public ResultPopupView view { get; set; }

		public override void OnRegister() {
			base.OnRegister(view);
		}

		public override void OnRemove() {
			base.OnRemove(view);
		}
	}

}

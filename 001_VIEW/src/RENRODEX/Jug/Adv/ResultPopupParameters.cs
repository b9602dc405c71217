/*
 * Confirm parameters plus the reward whose icon and amount the result popup shows.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Adv {
	public class ResultPopupParameters : ConfirmParameters{
		public ResourceRequirement reward;
	}
}

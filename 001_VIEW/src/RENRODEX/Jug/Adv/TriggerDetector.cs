/*
 * Dispatches ENGAGE when an object tagged exactly "Player" enters this trigger and DISENGAGE when
 * it leaves; dispatchDisengage lets other code send DISENGAGE without any trigger exit.
 */
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class TriggerDetector : EventView
	{
        public const string ENGAGE = "ENGAGE";
		public const string DISENGAGE = "DISENGAGE";

		void OnTriggerEnter(Collider other)
		{
			if (other.gameObject.tag == "Player")
			{
				dispatcher.Dispatch(ENGAGE);
			}
		}

		void OnTriggerExit(Collider other)
		{
			if (other.gameObject.tag == "Player")
			{
				dispatcher.Dispatch(DISENGAGE);
			}
		}

		public void dispatchDisengage()
		{
			dispatcher.Dispatch(DISENGAGE);
		}
	}
}

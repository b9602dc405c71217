/*
 * Shows a health fraction on a UIProgressBar and toggles the healthParent object. init only logs
 * an error when the bar is missing.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class HealthView : View
	{
		[Inject]
		public IEventDispatcher dispatcher { get; set; }

		public UIProgressBar health;
		public GameObject healthParent;

		public void init()
		{
			if (health == null) {
				Debug.LogError ("Must provide a health UIProgressBar refernce to " + GetType ());
				return;
			}
		}

		public void SetHealth(float t)
		{
			// t is the health/maxHealth fraction computed by HealthMediator.
			health.value = t;
		}

		public void SetVisible(bool visible)
		{
			NGUITools.SetActiveSelf(healthParent, visible);
		}
	}
}

/*
 * Holds the multiplier label and its parent object. init only logs an error when the label is
 * missing.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class MultiplierView : View
	{
		[Inject]
		public IEventDispatcher dispatcher { get; set; }

		public UILabel label;
		public GameObject multiplierParent;

		public void init()
		{
			if (label == null) {
				Debug.LogError ("Must provide a label refernce to " + GetType ());
				return;
			}
		}

		public void SetText(string text)
		{

			label.text = text;
		}

		public void SetVisible(bool visible)
		{
			// Toggles multiplierParent itself, so the label hides along with it.
			NGUITools.SetActiveSelf(multiplierParent, visible);
		}
	}
}

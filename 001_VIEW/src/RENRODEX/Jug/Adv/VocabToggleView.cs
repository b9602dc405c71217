/*
 * Button view with three mutually exclusive state objects for foreign, native and hidden, plus a
 * container whose visibility is gated by a config flag. init hooks the first UIButton found in
 * children so a click dispatches CLICKED on the injected dispatcher, and it applies the config
 * flag. The mediator then sets the state and visibility.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class VocabToggleView : View
	{
		public static readonly string CLICKED = "CLICKED";
		[Inject]
		public IEventDispatcher dispatcher{get; set;}

		private UIButton button;
		public GameObject container;

		public GameObject labelsCurrentlyVisibleForeignState;
		public GameObject labelsCurrentlyVisibleNativeState;
		public GameObject labelsCurrentlyHiddenState;

		public void init()
		{
			button = this.gameObject.GetComponentInChildren<UIButton>();
			// Clicks are reported only after init, since the NGUI onClick delegate is added here.
			EventDelegate.Add(button.onClick, ToggleLabels);
			SetVisible(VIEW.RENRODEX.Common.Model.Globals.Instance.Get<bool>("sheet.config.show_tag_system.value"));
		}

		private void ToggleLabels()
		{
			dispatcher.Dispatch(CLICKED);
		}

		public void SetToForeign()
		{
			NGUITools.SetActive(labelsCurrentlyVisibleForeignState, true);
			NGUITools.SetActive(labelsCurrentlyVisibleNativeState, false);
			NGUITools.SetActive(labelsCurrentlyHiddenState, false);
		}

		public void SetToNative()
		{
			NGUITools.SetActive(labelsCurrentlyVisibleForeignState, false);
			NGUITools.SetActive(labelsCurrentlyVisibleNativeState, true);
			NGUITools.SetActive(labelsCurrentlyHiddenState, false);
		}

		public void SetToHidden()
		{
			NGUITools.SetActive(labelsCurrentlyVisibleForeignState, false);
			NGUITools.SetActive(labelsCurrentlyVisibleNativeState, false);
			NGUITools.SetActive(labelsCurrentlyHiddenState, true);
		}

		public void SetVisible(bool visible)
		{
			// The container shows only when visible and sheet.config.show_tag_system.value are
			// both true, so with the flag off the button stays hidden whatever the model asks.
			NGUITools.SetActive(container, visible && VIEW.RENRODEX.Common.Model.Globals.Instance.Get<bool>("sheet.config.show_tag_system.value"));
		}
	}
}

/*
 * A menu button view and its mediator that toggle the game menu. Both assigned buttons route to
 * the same OnClick, which dispatches PRESSED on the view's dispatcher; the mediator, subscribing
 * after init has wired the buttons, answers by dispatching COMMAND_TOGGLE_GAME_MENU with the
 * opposite of model.showGameMenu.
 */
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Manager {
	public class MenuButtonView : BaseMenuView {
		public static readonly string PRESSED = "PRESSED";

		public UIButton button;						// assign in editor
		public UIButton toggleDockBackgroundButton; //toggles game menu, assign in editor
		
		public override void init() {
			if(button == null) {
				// A missing reference only logs an error and leaves the other button wired.
				Debug.LogError("Must provide a UIButton refernce to " + GetType());
			} else {
				EventDelegate.Add(button.onClick, OnClick);
			}

			//event delegate add for onClick for the toggle background button
			if (toggleDockBackgroundButton == null) {
				Debug.LogError("Must provide a exitBackgroundButton refernce to " + GetType());
			} else {
				EventDelegate.Add(toggleDockBackgroundButton.onClick, OnClick);
			}

			base.init();
		}

		private void OnClick() {
			dispatcher.Dispatch(PRESSED);
		}
	}
	
	public class MenuButtonMediator : EventMediator {
		[Inject]
		public MenuButtonView view { get; set; }
		
		[Inject]
		public IManagerModel model { get; set; }

		[Inject(AnalyticsServiceType.ALL)]
		public IAnalyticsService analytics { get;set; }

		public override void OnRegister() {
			view.init();
			view.dispatcher.AddListener(MenuButtonView.PRESSED, OnPress);
		}
		
		public override void OnRemove() {
			view.dispatcher.RemoveListener(MenuButtonView.PRESSED, OnPress);
		}
		
		private void OnPress() {
			dispatcher.Dispatch("COMMAND_TOGGLE_GAME_MENU", !model.showGameMenu);

			// Read after the dispatch, so the analytics event is logged only if the flag is true
			// at this point.
			if (model.showGameMenu) {
				analytics.LogEvent("SETTINGS", "CLICK_IN", "InGameMenu", 0L, null);
			}
		}
	}
}

/*
 * Mediates the in-game menu. The account button opens account settings and logs a click event. The
 * model's visibility event shows or hides the menu and logs a screen view on each show. Tutorial
 * colouring follows the config model's change event.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Manager
{
	public class JugUIGameMenuMediator : EventMediator
	{
		[Inject]
		public JugUIGameMenuView view { get; set; }

		[Inject]
		public IManagerModel model { get; set; }

		[Inject]
		public IManagerConfigModel configModel {get;set;}
		
		[Inject(AnalyticsServiceType.ALL)]
		public IAnalyticsService analytics { get; set; }

		public override void OnRegister()
		{
			view.init();
			view.dispatcher.AddListener(JugUIGameMenuView.PRESSED_ACCOUNT, OnAccount);
			dispatcher.AddListener("MODEL_GAME_MENU_VISIBILITY", OnVisibilityChange);
			configModel.dispatcher.AddListener(ManagerConfigEvents.ENABLE_TUTORIAL_BUTTON_VIEWS_CHANGED, OnEnableTutorialViewChange);
			// Initial visibility comes from the model, and no screen is logged for this first
			// state.
			view.SetVisible(model.showGameMenu);
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(JugUIGameMenuView.PRESSED_ACCOUNT, OnAccount);
			dispatcher.RemoveListener("MODEL_GAME_MENU_VISIBILITY", OnVisibilityChange);
			configModel.dispatcher.RemoveListener(ManagerConfigEvents.ENABLE_TUTORIAL_BUTTON_VIEWS_CHANGED, OnEnableTutorialViewChange);
		}

		private void OnAccount()
		{
			// Passing true asks for the account settings menu to become visible.
			dispatcher.Dispatch("COMMAND_SET_ACCOUNT_SETTINGS_VISIBILITY", true);
			analytics.LogEvent("SETTINGS", "CLICK_IN", "AccountSettings", 0L, null);
		}

		private void OnVisibilityChange()
		{
			if(model.showGameMenu)
			{
				view.Show();
				// Logged only on show, so hiding records nothing.
				analytics.LogScreen("InGameMenu", null);
			}
			else
			{
				view.Hide();
			}
		}

		private void OnEnableTutorialViewChange()
		{
			view.setTutorialView(configModel.enableTutorialButtonViews);
		}

	}
}

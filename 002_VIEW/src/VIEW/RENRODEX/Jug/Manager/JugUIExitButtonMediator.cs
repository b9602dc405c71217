/*
 * Mediates the exit button. A press dispatches a module exit and closes the game menu, while model
 * and config events drive the button's visibility, enabled state and tutorial colouring.
 * OnRegister initialises the view before adding listeners and copies visibility and the enabled
 * state from the models; OnRemove removes the same four listeners.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using VIEW;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Manager
{
	public class JugUIExitButtonMediator : EventMediator
	{
		[Inject]
		public JugUIExitButtonView view { get; set; }
		
		[Inject]
		public IManagerModel model { get; set; }

		[Inject]
		public IManagerConfigModel configModel { get; set; }

		[Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
		public IEventDispatcher crossDispatcher { get; set; }

		public override void OnRegister()
		{
			view.init();
			view.dispatcher.AddListener(JugUIExitButtonView.PRESSED_EXIT, OnExit);
			dispatcher.AddListener("MODEL_EXIT_BUTTON_VISIBILITY_CHANGED", OnVisibilityChange);
			configModel.dispatcher.AddListener(ManagerConfigEvents.ENABLE_EXIT_BUTTON_CHANGED, OnEnabledChange);
			configModel.dispatcher.AddListener(ManagerConfigEvents.ENABLE_TUTORIAL_BUTTON_VIEWS_CHANGED, OnEnableTutorialViewChange);
			// Visibility and the enabled state are copied once here; tutorial colouring is applied
			// only when its change event fires.
			view.SetVisible(model.showExitButton);
			view.setButtonEnabled(configModel.enableExitButton);
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(JugUIExitButtonView.PRESSED_EXIT, OnExit);
			dispatcher.RemoveListener("MODEL_EXIT_BUTTON_VISIBILITY_CHANGED", OnVisibilityChange);
			configModel.dispatcher.RemoveListener(ManagerConfigEvents.ENABLE_EXIT_BUTTON_CHANGED, OnEnabledChange);
			configModel.dispatcher.RemoveListener(ManagerConfigEvents.ENABLE_TUTORIAL_BUTTON_VIEWS_CHANGED, OnEnableTutorialViewChange);
		}

		private void OnExit()
		{
			// The module exit goes out first, then the game menu is told to close by passing
			// false.
			dispatcher.Dispatch("MODULE_MENU_EXIT");
			dispatcher.Dispatch("COMMAND_TOGGLE_GAME_MENU", false);
		}

		private void OnVisibilityChange()
		{
			// Reads the model flag rather than the event payload.
			if(model.showExitButton)
			{
				view.Show();
			}
			else
			{
				view.Hide();
			}
		}

		private void OnEnabledChange()
		{
			view.setButtonEnabled(configModel.enableExitButton);
		}

		private void OnEnableTutorialViewChange()
		{
			view.setTutorialView(configModel.enableTutorialButtonViews);
		}

	}
}

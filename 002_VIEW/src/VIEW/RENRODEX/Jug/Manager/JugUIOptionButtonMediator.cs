/*
 * Keeps the option button's visibility in step with the model's showOptionButton flag. The flag is
 * applied once on register and again on each MODEL_OPTION_BUTTON_VISIBILITY_CHANGED event, and the
 * mediator also listens for the view's PRESSED_OPTION event.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Manager
{
	public class JugUIOptionButtonMediator : EventMediator
	{

		
		[Inject]
		public JugUIOptionButtonView view
		{
			get;
			set;
		}

		[Inject]
		public IManagerModel model
		{
			get;
			set;
		}

		
		public override void OnRegister()
		{
			view.init();
			view.dispatcher.AddListener(JugUIOptionButtonView.PRESSED_OPTION, OnOption);
			dispatcher.AddListener("MODEL_OPTION_BUTTON_VISIBILITY_CHANGED", OnVisibilityChange);
			
			view.SetVisible(model.showOptionButton);
		}
		
		public override void OnRemove()
		{
			// Removes exactly the two listeners added in OnRegister.
			view.dispatcher.RemoveListener(JugUIOptionButtonView.PRESSED_OPTION, OnOption);
			dispatcher.RemoveListener("MODEL_OPTION_BUTTON_VISIBILITY_CHANGED", OnVisibilityChange);
		}
		
		private void OnOption()
		{
		}
		
		
		
		private void OnVisibilityChange()
		{
			if(model.showOptionButton)
			{
				view.Show();	
			}
			else
			{
				view.Hide();
			}
		}
		
		
	}
}

/*
 * Links the share menu view to the models: visibility follows the model's showShareMenu flag on
 * register and on each change event. An account button press builds a one-item purchasable list
 * and dispatches COMMAND_PURCHASE_POPUP with it.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;

using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Manager
{
	public class JugUIShareMenuMediator : EventMediator
	{
		
		
		[Inject]
		public JugUIShareMenuView view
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

		[Inject]
		public IResourceModel resourceModel
		{
			get;
			set;
		}
		

		public override void OnRegister()
		{
			view.init();
			view.dispatcher.AddListener(JugUIShareMenuView.PRESSED_ACCOUNT, OnAccount);
			view.dispatcher.AddListener(JugUIShareMenuView.PRESSED_FACEBOOK, OnFacebook);
			dispatcher.AddListener("MODEL_SHARE_MENU_VISIBILITY_CHANGED", OnVisibilityChange);
			
			view.SetVisible(model.showShareMenu);
		}
		
		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(JugUIShareMenuView.PRESSED_ACCOUNT, OnAccount);
			view.dispatcher.RemoveListener(JugUIShareMenuView.PRESSED_FACEBOOK, OnFacebook);
			dispatcher.RemoveListener("MODEL_SHARE_MENU_VISIBILITY_CHANGED", OnVisibilityChange);
		}

		private void OnAccount()
		{
			var purchParam = new List<PurchasableVO>();
			// The list always holds exactly one entry, the purchasable stored under
			// FIRST_PURCHASE_KEY; the popup command receives the list, not the single item.
			purchParam.Add(resourceModel.purchasables["FIRST_PURCHASE_KEY"]);
			dispatcher.Dispatch("COMMAND_PURCHASE_POPUP" ,purchParam);

		}


		private void OnFacebook()
		{
		}
		


		private void OnVisibilityChange()
		{
			if(model.showShareMenu)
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

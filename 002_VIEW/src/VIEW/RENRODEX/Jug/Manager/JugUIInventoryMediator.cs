/*
 * Shows and fills the inventory panel when the model's panel flag turns on and hides it when the
 * flag turns off. Item selections from the view are relayed to the cross-context dispatcher as
 * INVENTORY_SELECTED with the item id string.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;


namespace VIEW.RENRODEX.Jug.Manager
{
	public class JugUIInventoryMediator : EventMediator
	{

		[Inject]
		public JugUIInventoryView view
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

		[Inject (ContextKeys.CROSS_CONTEXT_DISPATCHER)]
		public IEventDispatcher crossDispatcher
		{
			get;
			set;
		}
		

		
		public override void OnRegister()
		{
			view.init();
			dispatcher.AddListener("MODEL_INV_PANEL_VISIBILITY_CHANGED",      OnVisibilityChange);
			view.dispatcher.AddListener(JugUIInventoryView.INVENTORY_VIEW_SELECTED, OnSelection);
			view.SetVisible(model.showInventoryPanel);
		}
		
		public override void OnRemove()
		{
			dispatcher.RemoveListener("MODEL_INV_PANEL_VISIBILITY_CHANGED", OnVisibilityChange);
			view.dispatcher.RemoveListener(JugUIInventoryView.INVENTORY_VIEW_SELECTED, OnSelection);
		}

		private void OnSelection(IEvent evt)
		{
			// The cast assumes the view sends a string id, as its _handleClick does.
			crossDispatcher.Dispatch("INVENTORY_SELECTED", (string)evt.data);
		}

		private void OnVisibilityChange()
		{
			if(model.showInventoryPanel)
			{
				view.Show ();	
				// drawInv is called only from here, so the list is rebuilt each time the panel
				// opens.
				view.drawInv();

			}
			else
			{
				view.Hide();
			}
		}
		
		
	}
}

/*
 * Mediates the hard currency popup: it initialises and shows the view, and on exit or on a
 * purchase choice it dispatches COMMAND_PURCHASE with the view's pending purchase, then closes the
 * view.
 */
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using VIEW;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Manager
{
	public class JugUIHardCurrencyPopupMediator : EventMediator
	{
		[Inject]
		public JugUIHardCurrencyPopupView view { get; set; }

		[Inject]
		public IManagerModel model { get; set; }

		public override void OnRegister()
		{
			// init builds the choices from the data passed to SetData, which must already be set.
			view.init();
			view.dispatcher.AddListener(JugUIHardCurrencyPopupView.PRESSED_EXIT, OnExit);
			view.dispatcher.AddListener(JugUIHardCurrencyPopupView.PRESSED_PURCHASE, OnPurchase);
			view.Show();
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(JugUIHardCurrencyPopupView.PRESSED_EXIT, OnExit);
			view.dispatcher.RemoveListener(JugUIHardCurrencyPopupView.PRESSED_PURCHASE, OnPurchase);
		}

		private void OnExit()
		{
			dispatcher.Dispatch("COMMAND_PURCHASE", view.purchase);
			view.Close();
		}
		
		private void OnPurchase(IEvent evt)
		{
			// evt.data is the HardPriceVO the view attached; the currency purchase is dispatched
			// before the pending purchase.
			dispatcher.Dispatch("COMMAND_PURCHASE_HARD_CURRENCY", evt.data);
			dispatcher.Dispatch("COMMAND_PURCHASE", view.purchase);
			view.Close();
		}
	}
}

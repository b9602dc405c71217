using System.Collections.Generic;
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Manager {
	/// <summary>
	/// COMMAND_PURCHASE_POPUP (the share menu's account button): opens the hard-currency popup
	/// with the hard-currency packs and the first purchase passed, given before it shows.
	/// </summary>
	public class JugUIPurchasePopupCommand : EventCommand {

		public const string POPUP = "JugUIHardCurrencyPopup";

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		[Inject]
		public IResourceModel resourceModel { get; set; }

		public override void Execute() {
			List<PurchasableVO> purchases = (List<PurchasableVO>)evt.data;
			GameObject popup = NGUITools.AddChild(contextView, Resources.Load(POPUP) as GameObject);
			popup.GetComponent<JugUIHardCurrencyPopupView>().SetData(new List<HardPriceVO>(resourceModel.hardPrices.Values), purchases[0]);
			popup.SetActive(true);
		}
	}
}

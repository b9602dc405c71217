/*
 * Buys the PurchasableVO passed as event data, or shows a cancel popup when it cannot be bought.
 */
using strange.extensions.command.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
	public class PurchaseCommand : EventCommand
	{
		[Inject]
		public IObjectivesModel model { get; set; }
		[Inject]
		public IObjectPacksModel objectPacksModel { get; set; }
		[Inject]
		public IPopupFactoryService popupFactory { get; set; }

		public override void Execute()
		{
			PurchasableVO item = evt.data as PurchasableVO;

			if (item == null)
			{
				Debug.LogError("Cannot purchase a null item, or non-purchasable item.");
				return;
			}

			// Soft is checked first, so an item with both options is always bought softly; with
			// neither, the popup resource is registered before the popup is created.
			if (item.softAvailable)
			{
				item.SoftPurchase();
			}
			else if (item.hardAvailable)
			{
				item.HardPurchase();
			}
			else
			{
				popupFactory.RegisterResource("JugUIPurchaseCancelPopup");
				popupFactory.createAndAddPopup("JugUIPurchaseCancelPopup");
			}
		}
	}
}

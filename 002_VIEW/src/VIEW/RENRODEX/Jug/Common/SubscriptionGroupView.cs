/*
 * Builds one product button per subscription group in ProductGrid from ProductButtonPrefab.
 * Discount percentages come from the global runtime.purchasing.subscription_discounts dictionary,
 * which is filled from the InAppPurchase group data when it is found empty. Each button gets a
 * sale stamp when its group has a discount, a label expression combining the group's display
 * string and price, and a subscribeUser command with the group's product id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
	public class SubscriptionGroupView : RENRODEX.Common.BaseMenuView
	{
		public UIGrid ProductGrid;
		public GameObject ProductButtonPrefab;
		object exitEventType;
		
		public override void init()
        {
            base.init();

			Dictionary<string, Dictionary<string, object>> ids = Jug.Common.InAppPurchase.GetSubscriptionGroupIds();
			Dictionary<string, string> discounts = VIEW.RENRODEX.Common.Model.Globals.Instance.Get<Dictionary<string, string>> ("runtime.purchasing.subscription_discounts");
			// Discounts are only copied when the stored dictionary is empty, and groups without a
			// discount key are skipped, so later init calls reuse the filled dictionary.
			if (discounts.Count == 0) {
				foreach (KeyValuePair<string, Dictionary<string, object>> group in ids) {
                    if (group.Value.ContainsKey("discount")) {
						discounts.Add(group.Key, (string)group.Value["discount"]);
                    }
                }
				VIEW.RENRODEX.Common.Model.Globals.Instance.Set("runtime.purchasing.subscription_discounts", discounts);
			}

			// loop through the subscription group 
			foreach (KeyValuePair<string, Dictionary<string, object>> group in VIEW.RENRODEX.Common.Model.Globals.Instance.Get<Dictionary<string, Dictionary<string, object>>> ("runtime.purchasing.subscription_group"))
            {
				GameObject gob = NGUITools.AddChild(ProductGrid.gameObject, ProductButtonPrefab);
				if (discounts.ContainsKey(group.Key))
				{
					ProductButtonShowSale saleButton = gob.GetComponentInChildren<ProductButtonShowSale>();
					saleButton.ShowSaleSprite();
					Transform saleTransform = saleButton.saleStamp;
					// A discount of 20 makes the stamp's expression 20%.
					saleTransform.GetComponentInChildren<VIEW.RENRODEX.Common.Views.StringExpressionView>().expression = discounts[group.Key] + "%";
				}
				// get the sheet for the display name, and set the price string
				VIEW.RENRODEX.Common.Views.StringExpressionView textView = gob.GetComponentInChildren<VIEW.RENRODEX.Common.Views.StringExpressionView>();
				// For group key gold with id sub_gold this gives #[sheet.strings.gold.text]# -
				// #[iap.subscription.sub_gold.price_string]#.
				textView.expression = "#[sheet.strings." + group.Key + ".text]# - #[iap.subscription." + (string)group.Value["id"] + ".price_string]#";
				VIEW.RENRODEX.Common.Views.CommandView cmdView = gob.GetComponentInChildren<VIEW.RENRODEX.Common.Views.CommandView>();
				cmdView.command = "subscribeUser " + (string)group.Value["id"];
            }
        }
    }
}

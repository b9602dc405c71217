/*
 * Adds the chosen HardPriceVO's count to the resource tagged as hard currency and, when the VO has
 * a reward expression, runs it through ee with GRANT_RESOURCES.
 */
using strange.extensions.command.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
	public class PurchaseHardCurrencyCommand : EventCommand
	{
		[Inject]
		public IResourceModel resourceModel { get; set; }
		[Inject]
		public IExpressionEngine ee { get; set; }

		public override void Execute()
		{
			HardPriceVO hardVO = evt.data as HardPriceVO;
			if (hardVO == null)
			{
				Debug.LogError("Must pass the HardPriceVO choice");
				return;
			}

			if (resourceModel.hard == null)
			{
				Debug.LogError("No resource taged as hard");
				return;
			}

			// The currency is credited before the reward runs, and a false boolResult is only
			// logged, so the added count stands either way.
			resourceModel.hard.currentCount += hardVO.hardCount;

			if (!string.IsNullOrEmpty(hardVO.reward))
			{
				bool success = ee.parse(hardVO.reward).execute(ExpressionOptions.GRANT_RESOURCES).boolResult;
				if (!success)
				{
					Debug.LogError("Error giving reward for hard purchase: " + hardVO.id + " rewasr: " + hardVO.reward);
				}
			}
		}
	}
}

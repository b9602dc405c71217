/*
 * Applies a resource's tag string to its ResourceVO: purchasable(...) links purchase options from
 * the resource model, hard(...) makes it the model's single hard currency, and inventory(...)
 * marks it as inventory. When tags are empty, Execute returns before FindPurchases, so
 * purchasables is then left unset rather than emptied.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
	public class ResourceTagsCommand : EventCommand
	{
		public static readonly string PURCHASABLE_TAG = "purchasable";
		public static readonly string HARD_CURRENCY_TAG = "hard";
		public static readonly string INVENTORY_TAG = "inventory";

		public class ResourceTagSet
		{
			public string tags;
			public ResourceVO vo;
		}

		[Inject]
		public IObjectivesModel objectives { get; set; }
		[Inject]
		public IStringIndirectionService stringIndirectionService { get; set; }
		[Inject]
		public IResourceModel resourceModel { get; set; }
		[Inject]
		public IExpressionEngine ee { get; set; }

		public override void Execute()
		{
			ResourceTagSet rtSet = evt.data as ResourceTagSet;
			if (rtSet == null)
			{
				Debug.LogError("Must pass ResourceTagSet");
				return;
			}

			if (rtSet.vo == null)
			{
				Debug.LogError("ResourceTagSet must conatin valid ResourceVO");
				return;
			}

			string tags = rtSet.tags;
			if (string.IsNullOrEmpty(tags))
			{
				return;
			}

			FindPurchases(rtSet.vo, tags);
			FindHardCurrency(rtSet.vo, tags);
			FindInventory(rtSet.vo, tags);
		}

		private void FindHardCurrency(ResourceVO vo, string tags)
		{
			string htargs = GetParams(HARD_CURRENCY_TAG, tags);
			if (htargs == null)
			{
				return;
			}

			// Only the presence of hard(...) matters and its contents are ignored; the first hard
			// resource wins, and any later one is logged and not assigned.
			if (resourceModel.hard != null)
			{
				Debug.LogError("Cannot have 2 hard currencies. Existing: " + resourceModel.hard.id + " New: " + vo.id);
				return;
			}

			resourceModel.hard = vo;
		}

		private void FindInventory(ResourceVO vo, string tags)
		{
			string htargs = GetParams(INVENTORY_TAG, tags);
			if (htargs == null)
			{
				return;
			}

			vo.isInventory = true;
		}

		private void FindPurchases(ResourceVO vo, string tags)
		{
			List<PurchasableVO> purchases = new List<PurchasableVO>();

			string purch = GetParams(PURCHASABLE_TAG, tags);
			if (purch == null)
			{
				vo.purchasables = purchases;
				return;
			}

			// Ids are pipe-separated and trimmed, and unknown ids are skipped silently:
			// "purchasable(gem5 | nope)" keeps only gem5, and only if the model has it.
			string[] ids = purch.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
			foreach (string id in ids)
			{
				string trimmedId = id.Trim();
				if (resourceModel.purchasables.ContainsKey(trimmedId))
				{
					purchases.Add(resourceModel.purchasables[trimmedId]);
				}
			}

			vo.purchasables = purchases;
		}

		private string GetParams(string command, string tags)
		{
			// The lazy group stops at the first ")", and the tag name can match inside a longer
			// word; "inventory()" yields "" rather than null, which still counts as present.
			Match m = Regex.Match(tags, command + @"\s*[(](?<params>.*?)[)]");
			if (!m.Success)
			{
				return null;
			}

			return m.Groups["params"].Value;
		}
	}
}

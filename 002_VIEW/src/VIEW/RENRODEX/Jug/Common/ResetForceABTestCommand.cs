/*
 * Clears forced A/B test segments when the event data is a string array of at most one element;
 * otherwise it logs and stops.
 */
using strange.extensions.command.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
	public class ResetForceABTestCommand : EventCommand
	{
		public override void Execute()
		{
			string[] split = evt.data as string[];
			if (split == null || split.Length > 1)
			{
				Debug.LogError("Must provide 0 args to " + this.GetType().ToString());
				return;
			}

			GetPatchesHelper.resetABTests();
		}
	}
}

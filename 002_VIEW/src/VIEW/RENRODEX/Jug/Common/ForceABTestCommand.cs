/*
 * Forces an A/B test segment from a string array: element 0 is skipped, and elements 1 and 2 go to
 * GetPatchesHelper.
 */
using strange.extensions.command.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
	public class ForceABTestCommand : EventCommand
	{
		public override void Execute()
		{
			string[] split = evt.data as string[];
			if (split == null || split.Length < 3)
			{
				Debug.LogError("Must provide 2 args to " + this.GetType().ToString());
				return;
			}

			GetPatchesHelper.forceABTestSegment(split[1], split[2]);
		}
	}
}

using UnityEngine;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
	public class DontForceABTestCommand : EventCommand 
	{
		/// <summary>
		/// Expects the command name and one string, the test id, as event data.
		/// </summary>
		public override void Execute ()
		{
			string[] data = evt.data as string[];
			if (data == null || data.Length != 2)
			{
				Debug.LogError("Must provide exactly 1 arg (testID) to " + GetType());
				return;
			}
			
			string testID = data[1];
			GetPatchesHelper.dontForceABTestSegment(testID);
		}
	}
}

/*
 * Shell command that adds a signed count to a persisted resource counter in Globals. It first
 * marks the key for persistence, then reads the current value, adds the count and writes the sum
 * back.
 */
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common
{
	// grant_resource <count> <id>
	public class GrantResourceCommand : ShellCommand
	{
		public override void ShellExec(string[] args)
		{
			MyArgs myArgs = ArgParse<MyArgs>(args);

			// prepare progress counter
			PersistenceShim.Instance.Persist("progress.resources." + myArgs.resourceId, null, false);
			// The key is "progress.resources." plus the id. For example, a stored 5 with a count
			// of 3 becomes 8, and a negative count subtracts.
			int count = Globals.Instance.Get<int>("progress.resources." + myArgs.resourceId);
			
			// adjust by count    		
			count += myArgs.count;
			
			// commit to globals
			Globals.Instance.Set("progress.resources." + myArgs.resourceId, count);
		}
		
		public class MyArgs
		{
			[ShellArg(1)] public int count;
			[ShellArg(2)] public string resourceId;
		}
	}
}

/*
 * Event command that loads the "Empty" scene to drop the current level and then asks Unity to
 * unload assets that are no longer referenced. It expects a string array holding exactly one item,
 * the command name.
 */
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace VIEW.RENRODEX.Common
{
	public class CleanupLevelResourcesCommand : EventCommand
	{
		public override void Execute ()
		{
			string[] args = evt.data as string[];
			if (args == null || args.Length == 0)
			{
				Debug.LogError("Must provide args to " + typeof(CleanupLevelResourcesCommand));
				return;
			}

			// args[0] is the command name, so exactly one item means no extra arguments were
			// given.
			if (args.Length != 1)
			{
				Debug.LogError("Incorrect number of args\n" + "Usage: " + args[0]);
				return;
			}
			 
			if (!Application.CanStreamedLevelBeLoaded("Empty"))
			{
				Debug.LogError("Cannot find the Empty scene. Is it included in the build settings?");
			}
			else
			{
				SceneManager.LoadScene("Empty");
			}
			// This runs even when the Empty scene could not be loaded.
			Resources.UnloadUnusedAssets();
		}
	}
}

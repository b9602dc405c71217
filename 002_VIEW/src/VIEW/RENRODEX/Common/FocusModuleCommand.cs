/*
 * Event command that asks the module manager to focus the module named in its arguments.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
	public class FocusModuleCommand : EventCommand
	{
		[Inject]
		public IModuleManagerService moduleManagerService { get; set; }

		public override void Execute ()
		{
			string[] args = evt.data as string[];
			if (args == null || args.Length == 0)
			{
				Debug.LogError("Must provide args to " + typeof(FocusModuleCommand));
				return;
			}
			
			// args[0] is the command name and args[1] is the module, so any other count is
			// rejected with a usage message.
			if (args.Length != 2)
			{
				Debug.LogError("Incorrect number of args\n" + "Usage: " + args[0] + " [module]");
				return;
			}
			
			string moduleName = args[1];
			
			moduleManagerService.Focus(moduleName);
		}
	}
}

/*
 * Shell command that stays open until the named module is registered, active in the hierarchy and
 * shown with no loading screen visible. It checks these conditions through the event timer
 * service.
 */
namespace VIEW.RENRODEX.Jug.Autobot
{
	using System;
	using VIEW.RENRODEX.Common;
	using UnityEngine;
	using strange.extensions.command.impl;

	/// <summary>
	/// Wait for module to have {name} and be active 
	/// Usage: autobot_wait_module name
	/// </summary>
	public class WaitModule : ShellCommand
	{
		public class MyArgs
		{
			[ShellArg(1)]
			public string name;
		}

		private string name;

		[Inject] public IModuleManagerService modules { get; set; }
		[Inject] public IEventTimerService eventTimerService { get; set; }
		[Inject] public ILoadingService loading { get; set; }

		public override void ShellExec(string[] args)
		{
			MyArgs a = ArgParse<MyArgs>(args);
			this.name = a.name;
			// Retain keeps the command open after ShellExec returns. The matching Release is
			// called only from CheckForModule once the module is ready.
			this.Retain();
			this.eventTimerService.Add(this.CheckForModule, 0, 0);
		}

		public void CheckForModule()
		{
			// The callback stays registered with the timer until all three checks pass together.
			// The timer entry is then removed and the command released.
			if(!loading.visible && modules.Contains(name)){
				GameObject m = modules.Get(this.name);
				if(m.activeInHierarchy){
					this.eventTimerService.Remove(this.CheckForModule);
					this.Release();
				}
			}
		}
	}
}

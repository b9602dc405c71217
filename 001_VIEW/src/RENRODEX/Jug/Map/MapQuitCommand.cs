namespace VIEW.RENRODEX.Jug.Map
{
	using UnityEngine;
	using strange.extensions.command.impl;
	using VIEW.RENRODEX.Common;

	/// <summary>
	/// COMMAND_QUIT and RESTART: takes the map's console commands away and reports the module
	/// complete, which removes it (and its root) from the running modules.
	/// </summary>
	public class MapQuitCommand : EventCommand
	{
		[Inject] public IMapModel model { get; set; }
		[Inject] public IConsoleRegisterService consoleRegisterService { get; set; }

		public override void Execute()
		{
			Debug.Log("Quitting " + model.moduleName);
			consoleRegisterService.UnRegisterAll(new MapCommands());
			dispatcher.Dispatch(RENRODEXEvent.MODULE_COMPLETE, new string[] { RENRODEXEvent.MODULE_COMPLETE, model.moduleName });
		}
	}
}

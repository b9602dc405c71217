/*
 * Ends a pronunciation activity. It logs a complete or early exit depending on whether the state
 * machine reached Complete, then deletes the sheet.pronunciation and runtime.pronunciation global
 * trees. It also turns off the exit button, asks for the background scene to be unloaded, reports
 * MODULE_COMPLETE, and removes the console commands that PronunciationStartCommand registered.
 */
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.dispatcher.api;
using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	public class PronunciationQuitCommand : EventCommand
	{
		[Inject]
		public Manager.IManagerConfigModel managerConfigModel { get; set; }

		[Inject]
		public Common.IBackgroundSceneModel backgroundSceneModel { get; set; }

		[Inject]
		public IConsoleService consoleService { get; set; }

		[Inject]
		public IConsoleRegisterService consoleRegisterService { get; set; }

		public override void Execute()
		{
			// The analytics call has to come before the runtime tree is deleted, because ExitEarly
			// and the activity id read values from runtime.pronunciation.
			if (Globals.Instance.Get<StateMachine.State>("runtime.pronunciation.state") == StateMachine.State.Complete)
			{
				PronunciationAnalytics.Instance.ExitComplete();
			}
			else
			{
				PronunciationAnalytics.Instance.ExitEarly();
			}
			GlobalsLookupX.DeleteTree(Globals.Instance, "sheet.pronunciation");
			GlobalsLookupX.DeleteTree(Globals.Instance, "runtime.pronunciation");
			managerConfigModel.enableExitButton = false;
			backgroundSceneModel.backgroundSceneLoaded = true;
			dispatcher.Dispatch("COMMAND_UNLOAD_BACKGROUND_SCENE");
			dispatcher.Dispatch("MODULE_COMPLETE", new string[] { "MODULE_COMPLETE", "Pronunciation" });
			consoleRegisterService.UnRegisterAll(new PronunciationCommands());
			consoleService.UnRegister("exit_pronunciation");
			Data.Clear();
		}
	}
}

/*
 * Closes the first time menu. It unregisters the menu's console commands, runs the configured
 * new-game init expression and reports the player's gender to analytics. It then allocates loading
 * tokens, requests the Manager and Map modules, and announces this module complete.
 */
namespace VIEW.RENRODEX.Jug.FTM
{
	using UnityEngine;
	using strange.extensions.command.impl;
	using strange.extensions.context.api;
	using strange.extensions.mediation.impl;
	using strange.extensions.command.api;
	using VIEW.RENRODEX.Common;
	using VIEW.RENRODEX.Jug.Common;

	/// <summary>
	/// First time menu quit command.
	/// </summary>
	public class FTMQuitCommand : EventCommand
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VIEW.RENRODEX.Jug.FTM.FTMQuitCommand"/> class.
		/// </summary>
		public FTMQuitCommand()
		{

		}
		[Inject] public IFTMModel model { get; set; }
		[Inject] public IConfigDataService configDataService { get; set; }
		[Inject] public IGameConfigModel gameConfigModel { get; set; }
		[Inject] public IExpressionEngine ee { get; set; }
		[Inject] public ILoadingService loadingService { get; set; }
		[Inject] public IConsoleRegisterService consoleRegisterService { get; set; }
		[Inject(AnalyticsServiceType.ALL)]
		public IAnalyticsService analyticsA { get; set; }


		public override void Execute ()
		{
			Debug.Log ("Quitting " + model.moduleName);

			// A new FTMCommands instance is passed here, matching the RegisterAll that
			// FTMStartCommand makes with its own instance.
			consoleRegisterService.UnRegisterAll (new FTMCommands ());

			// This config value is an expression string, which ee parses and then executes
			// straight away.
			string newGameInitAction = configDataService.Get ("newGameInitAction");

			//Sets new user stuf, such as setting the default CourseId
			ee.parse (newGameInitAction).execute();

			// Gender is sent as a single letter: "m" when isMale is true, otherwise "f".
			string gender = gameConfigModel.isMale ? "m" : "f";
			analyticsA.UpdateUser ("gender", gender);

			this.loadingService.AllocateTokens (5);
			dispatcher.Dispatch("COMMAND_START_MODULE", new string[]{"COMMAND_START_MODULE", "Manager"});
			dispatcher.Dispatch ("COMMAND_START_MODULE", new string[]{ "COMMAND_START_MODULE", "Map"});
			// Completion of this module is dispatched last, after both module starts have been
			// requested.
			dispatcher.Dispatch(EventConfig.MODULE_COMPLETE, new string[]{EventConfig.MODULE_COMPLETE, model.moduleName});
		}
	}
}

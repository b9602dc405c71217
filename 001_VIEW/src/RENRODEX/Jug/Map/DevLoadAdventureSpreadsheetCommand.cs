/*
 * Developer command that launches the Adventure module on a spreadsheet given by its hash. It
 * builds two small JSON documents that declare one activity named load_adventure_spreadsheet, with
 * one of them linking that activity to the hash. It patches both over the objectives model's
 * current JSON and selects that activity for the mini game. It then sets the gender and dispatches
 * the module start.
 */
namespace VIEW.RENRODEX.Jug.Map
{
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using VIEW.RENRODEX.Jug.Adv;
	using VIEW.RENRODEX.Jug.Common;
	using VIEW.RENRODEX.Common;
	using UnityEngine;
	using Newtonsoft.Json.Linq;
	using strange.extensions.command.impl;
	using strange.extensions.context.api;
	using strange.extensions.dispatcher.eventdispatcher.api;

	public class DevLoadAdventureSpreadsheetCommand : EventCommand
	{
		public DevLoadAdventureSpreadsheetCommand()
		{

		}

		/// <summary>
		/// Cross module dispatche
		/// </summary>
		[Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
		public IEventDispatcher crossDispatcher{ get; set;}

		[Inject] public IObjectivesModel objModel {get; set;}
		[Inject] public IMiniGameDataModel miniGameDataModel { get; set; }
		[Inject] public IGameConfigModel gameConfigModel { get; set; }
		[Inject] public IPatchesService patchesService { get; set; }

		public override void Execute()
		{
			string[] args = this.evt.data as string[];

			if(args == null || args.Length == 0)
			{
				Debug.LogError("Must provide args to " + this.GetType());
				return;
			}

			// args[0] is the command name, so a hash needs at least two entries. isMale is an
			// optional third entry parsed with bool.Parse, and it defaults to true.
			if(args.Length == 1)
			{
				Debug.LogError("Incorrect number of args\nUsage: " + args [0] + " [spreadsheet hash] [isMale]");
				return;
			}

			//Toggle console
			crossDispatcher.Dispatch("COMMAND_TOGGLE_CONSOLE");

			string hash = args [1];
			bool isMale = true;
			if(args.Length > 2)
			{
				isMale = bool.Parse(args[2]);
			}

			JsonSerializerSettings sets = new JsonSerializerSettings ();
			// Ignoring default values keeps unset fields out of both JSON documents.
			sets.DefaultValueHandling = DefaultValueHandling.Ignore;

			string activityId = "load_adventure_spreadsheet";
			AdventureSpreadsheetJSON obj = new AdventureSpreadsheetJSON ();
			obj.adventure_activities = new List<AdventureActivitiesJSON> ();
			AdventureActivitiesJSON activity = new AdventureActivitiesJSON();
			activity.id = activityId;
			activity.json_data_sheet = hash;
			obj.adventure_activities.Add (activity);

			string json = JsonConvert.SerializeObject (obj, Formatting.None, sets);

			ActivitiesJSON activityJSON = new ActivitiesJSON ();
			activityJSON.id = activityId;
			LaunchSpreadsheetJSON launch = new LaunchSpreadsheetJSON();
			launch.activities = new List<ActivitiesJSON> ();
			launch.activities.Add (activityJSON);

			string activitiesJSON = JsonConvert.SerializeObject (launch, Formatting.None, sets);


			// Patch receives the current objectives JSON first, then the activities list, then the
			// adventure entry.
			var list = new string[]{this.objModel.json, activitiesJSON, json};
			var overrideJSON = this.patchesService.Patch (list, null);
			this.objModel.OverrideJSON (overrideJSON);

			// Both values are set before the start dispatch below.
			miniGameDataModel.activity = activityId;
			gameConfigModel.isMale = isMale;

			dispatcher.Dispatch("COMMAND_START_MODULE", new string[]{"COMMAND_START_MODULE", "Adventure"});
		}
	}
}

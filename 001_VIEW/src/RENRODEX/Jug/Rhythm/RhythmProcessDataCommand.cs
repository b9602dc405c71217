/*
 * Picks the current activity's settings out of the objectives spreadsheet JSON. Execute
 * deserializes objectives.json into RhythmSpreadsheetJSON and stores the row whose id equals
 * rhythmModel.activity in rhythmModel.settings. A null sheet, a parse error or a missing row
 * leaves settings untouched.
 */
#region Using Statements
using System;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common;
using UnityEngine;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
#endregion

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class RhythmProcessDataCommand : EventCommand
	{

		public RhythmProcessDataCommand() : base()
		{

		}

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		[Inject]
		public IRhythmModel rhythmModel { get; set; }

		[Inject]
		public IObjectivesModel objectives { get; set; }

		public override void Execute()
		{
			string JSON = objectives.json;
			if (JSON == null)
			{
				Debug.Log("Blank spreadsheet loaded.");
				return;
			}
			Debug.Log("Load rhythm specific spreadsheet data.");
			ParseJSON(JSON);
		}

		private void ParseJSON(string JSON)
		{
			RhythmSpreadsheetJSON spreadsheetData;
			// A malformed sheet is logged and swallowed here rather than thrown.
			try
			{
				spreadsheetData = Newtonsoft.Json.JsonConvert.DeserializeObject<RhythmSpreadsheetJSON>(JSON);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				string message = "Error loading spreadsheet.";
				Debug.LogError(message);
				return;
			}
			ResolveActivities(spreadsheetData);
		}

		private void ResolveActivities(RhythmSpreadsheetJSON spreadsheetData)
		{
			foreach(RhythmActivitiesJSON data in spreadsheetData.rhythm_activities)
			{
				// The first row with an equal id wins; later rows with the same id are never
				// reached.
				if(data.id == rhythmModel.activity)
				{
					rhythmModel.settings = data;
					break;
				}
			}
		}
		
	}
}

/*
 * Finds this adventure's data sheet in the objectives spreadsheet JSON. The JSON is deserialized
 * with Newtonsoft, adventure_activities is walked, and the json_data_sheet of the first entry
 * whose id equals model.id is copied into model.sheet. Missing objectives or JSON, a
 * deserialization error, or no matching id all leave model.sheet as it was.
 */
using UnityEngine;
using Newtonsoft.Json;
using strange.extensions.command.api;
using strange.extensions.context.api;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class AdventureProcessDataCommand : EventCommand
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject]
        public IAdvModel model { get; set; }

        [Inject]
        public IObjectivesModel objectives { get; set; }

        public override void Execute()
        {
            if (objectives == null || objectives.json == null)
            {
                return;
            }
            else
            {
                var JSON = objectives.json;
                if(JSON == null)
                {
                    Debug.Log("Blank spreadsheet loaded.");
                    return;
                }
                else
                {
                    Debug.Log("Load adventure specific spreadsheet data.");
                    ParseJSON(JSON);
                }
                
            }
        }

        void ParseJSON (string JSON) {
            AdventureSpreadsheetJSON spreadsheetData;

            // Malformed JSON is logged here and processing stops, so ResolveActivities is never
            // reached after a failed parse.
            try {
                spreadsheetData = JsonConvert.DeserializeObject<AdventureSpreadsheetJSON>(JSON);
            } catch (System.Exception e) {

                Debug.LogException (e);
                string messageToDispatch = "Error loading spreadsheet.";

                Debug.LogError(messageToDispatch);
                return;
            }

            ResolveActivities(spreadsheetData);
        }

        void ResolveActivities(AdventureSpreadsheetJSON spreadsheetData)
        {
            foreach (AdventureActivitiesJSON item in spreadsheetData.adventure_activities)
            {
                if (item.id == model.id)
                {
                    Debug.Log("Setting adventure data: " + item.json_data_sheet);
                    model.sheet = item.json_data_sheet;
                    // Breaking out keeps the first match when several entries share the same id.
                    break;
                }
            }
        }
    }
}

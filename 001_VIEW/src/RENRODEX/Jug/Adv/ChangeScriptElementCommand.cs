/*
 * Moves the active goal's current script element, either to a given index or by a step. It then
 * marks every element before the new index as complete and the rest as incomplete.
 */
using System;
using strange.extensions.command.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class ChangeScriptElementCommand : EventCommand {

        
        

        [Inject]
        public IAdvModel model { get; set; }

        public override void Execute()
        {
            ChangeScriptElementParams p = evt.data as ChangeScriptElementParams;

            if (p == null)
            {
                Debug.LogError("Could not find change script element params in ChangeScriptElementCommand");
                return;
            }

            GoalVO activeGoal = model.activeGoal;

            // With no active goal, a fatal log is sent with the active mod, or NORMAL when there
            // is no activity state, and with the model's id.
            if (activeGoal == null)
            {
                string modName = "NORMAL";

                if(model.activityState != null)
                    modName = model.activityState.GetActiveMod();

                string activityID = "UNKNOWN";
                
                activityID = model.id;

                dispatcher.Dispatch("COMMAND_LOG_FATAL", new VIEW.RENRODEX.Common.LogFatalParams
                { DebugMessage = "Could not find active goal!", 
                    AdventureModType = modName, 
                    AdventureActivityID = activityID });
                return;
            }

            // Absolute moves take min(val, maxIndex): with 5 elements maxIndex is 4, so val 9
            // gives 4. Relative moves add val, and a result above maxIndex is capped there.
            int maxIndex = activeGoal.scriptElements.Count - 1;

            if (p.absolute)
            {
                activeGoal.currentScriptElementIndex = Math.Min(p.val, maxIndex);
            }
            else
            {
                activeGoal.currentScriptElementIndex += p.val;

                if (activeGoal.currentScriptElementIndex > maxIndex)
                    activeGoal.currentScriptElementIndex = maxIndex;
            }

            SetIsCompletes(activeGoal);
        }

        /// <summary>
        /// Completion follows the index both ways: index 2 marks elements 0 and 1 complete and
        /// clears the rest, so stepping back un-completes elements.
        /// </summary>
        private void SetIsCompletes(GoalVO gvo)
        {
            for (int i = 0; i < gvo.scriptElements.Count; i++)
            {
                ScriptElementVO sevo = gvo.scriptElements[i];
                sevo.isComplete = i < gvo.currentScriptElementIndex;
            }
        }
    }

    public class ChangeScriptElementParams
    {
        public int val; //if incremental, 1 or -1 else index of script element
        public bool absolute;
    }
}

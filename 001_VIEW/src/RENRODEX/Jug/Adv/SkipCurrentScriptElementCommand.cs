using strange.extensions.command.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Console skip_current_script_element (also sent for a goal marked skipGoal): stops the
    /// running element and completes it without its on-complete actions, so the next element runs.
    /// </summary>
    public class SkipCurrentScriptElementCommand : EventCommand
    {
        [Inject]
        public IAdvModel model { get; set; }

        public override void Execute()
        {
            if (model.activeGoal == null || model.activeScriptElement == null)
            {
                Debug.LogError("skip_current_script_element: no script element is running");
                return;
            }

            model.activeScriptElement.action.Abort();
            dispatcher.Dispatch("MODEL_SCRIPT_ELEMENT_COMPLETE", true);
        }
    }
}

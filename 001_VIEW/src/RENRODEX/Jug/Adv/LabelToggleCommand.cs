/*
 * Toggles the vocabulary label of the payload GameObject, choosing between showing it alone and
 * hiding every label.
 */
using UnityEngine;
using VIEW.RENRODEX.ACC;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class LabelToggleCommand : strange.extensions.command.impl.EventCommand
    {
        [Inject]
        public IVocabLabelModel model { get; set; }

        public override void Execute()
        {
            GameObject target = evt.data as GameObject;
            // A tap hides everything only when not all labels are visible and this target is
            // already enabled. For example, if all labels are visible, a tap leaves only this one
            // showing.
            bool wantOnlyThisOne = !model.AllLabelsVisible && model.Enabled(target);
            if (!wantOnlyThisOne)
            {
                model.SetOnlyOn(target);
            }
            else
            {
                model.TurnOffAll();
            }
        }
    }
}

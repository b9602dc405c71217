/*
 * Hides the vocabulary label for the GameObject carried as the event payload by asking the label
 * model to turn it off.
 */
using UnityEngine;
using VIEW.RENRODEX.ACC;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class LabelHideCommand : strange.extensions.command.impl.EventCommand
    {
        [Inject]
        public IVocabLabelModel model { get; set; }

        public override void Execute()
        {
            GameObject target = evt.data as GameObject;
            model.TurnOff(target);
        }
    }
}

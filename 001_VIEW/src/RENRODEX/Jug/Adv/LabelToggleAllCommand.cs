/*
 * Moves the label model on to its next display mode through RotateMode; the event payload is
 * ignored.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
    public class LabelToggleAllCommand : strange.extensions.command.impl.EventCommand
    {
        [Inject]
        public IVocabLabelModel model { get; set; }

        public override void Execute()
        {
            model.RotateMode();
        }
    }
}

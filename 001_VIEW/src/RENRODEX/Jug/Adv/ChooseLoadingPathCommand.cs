/*
 * Dispatches COMMAND_START_WITH_RHYTHM when configValues.play_rhythm_first is set, and
 * COMMAND_LOAD_FULL_ADVENTURE otherwise.
 */
using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class ChooseLoadingPathCommand : EventCommand
    {

        [Inject]
        public IAdvModel model { get; set; }

        public override void Execute()
        {
            if (model.configValues.play_rhythm_first)
            {
                dispatcher.Dispatch("COMMAND_START_WITH_RHYTHM");
            }
            else
            {
                dispatcher.Dispatch("COMMAND_LOAD_FULL_ADVENTURE");
            }
           

        }



    }
}

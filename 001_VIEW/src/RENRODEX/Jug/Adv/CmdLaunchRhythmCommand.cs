/*
 * Starts a rhythm activity by parsing a fixed expression with the injected expression engine and
 * executing it at once.
 */
using strange.extensions.command.impl;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Adv
{

    public class CmdLaunchRhythmCommand : EventCommand
    {

        [Inject]
        public IMiniGameDataModel minigame { get; set; }

        [Inject]
        public IExpressionEngine ee { get; set; }

        public override void Execute()
        {
            ee.parse("rhythm(words1_task2)").execute();
        }
    }
}

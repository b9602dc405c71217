using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// First step of COMMAND_LOAD_FULL_ADVENTURE: builds the quest (status and steps) from the
    /// adventure's goals, so the quest UI shows them while the rest loads.
    /// </summary>
    public class AdvStartQuestUICommand : EventCommand
    {
        public override void Execute()
        {
            dispatcher.Dispatch("COMMAND_POPULATE_QUESTS");
        }
    }
}

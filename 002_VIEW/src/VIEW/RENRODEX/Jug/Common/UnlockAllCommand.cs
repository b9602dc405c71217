using strange.extensions.command.impl;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// COMMAND_UNLOCK_ALL (QA): turns on the persisted "progress.QA.unlock_all", which makes
    /// every activity available (ActivityVO.Available).
    /// </summary>
    public class UnlockAllCommand : EventCommand
    {
        public override void Execute()
        {
            Globals.Instance.Set(Progress.QA.UNLOCK_ALL, true);
        }
    }
}

/*
 * Pushes the shared PersistenceModel state to its remote store. It takes no arguments.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class PauseCommand : strange.extensions.command.impl.EventCommand
    {
        public override void Execute()
        {
            PersistenceModel.main.RemotePush();
        }
    }
}

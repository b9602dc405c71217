/*
 * Logs the shared Cache's Size. Only the command name is accepted; missing or extra arguments log
 * an error instead.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class TestCacheSizeCommand : strange.extensions.command.impl.EventCommand
    {
        public override void Execute()
        {
            string[] args = evt.data as string[];

            if (args == null || args.Length == 0)
            {
                Debug.LogError("Must provide args to " + GetType());
                return;
            }

            // Any argument beyond the command name is rejected, and the size is then not logged.
            if (args.Length != 1)
            {
                Debug.LogError("Incorrect number of args\nUsage: " + args[0]);
                return;
            }

            Debug.Log("Cache size: " + VIEW.RENRODEX.Common.Cache.Instance.Size);
        }
    }
}

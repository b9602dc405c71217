/*
 * Clears the shared Cache. Only the command name is accepted; missing or extra arguments log an
 * error and change nothing.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class TestCacheClearCommand : strange.extensions.command.impl.EventCommand
    {
        public override void Execute()
        {
            string[] args = evt.data as string[];

            if (args == null || args.Length == 0)
            {
                Debug.LogError("Must provide args to " + GetType());
                return;
            }

            // Anything after args[0], the command name, is rejected with a usage line.
            if (args.Length != 1)
            {
                Debug.LogError("Incorrect number of args\nUsage: " + args[0]);
                return;
            }

            VIEW.RENRODEX.Common.Cache.Instance.Clear();
        }
    }
}
